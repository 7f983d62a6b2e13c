/*
 * Adds a start time and a finish time to a described statistic and derives the time between them.
 */
using System;
using CALVITRO.FIC.Lib.Basic.ArrayOps;

namespace CALVITRO.FIC.Lib.Basic.Classes
{
    /// <summary>
    /// Class represents time statistics
    /// </summary>
    public abstract class ProceedStatistics : Statistics
    {
        #region PRIVATE VARIABLES
        
        private DateTime _StartTime;
        private DateTime _FinishTime;

        #endregion

        #region PROPERTIES

        /// <summary>
        /// The setters are public, so times can be filled in after the description-only
        /// constructor. RunTime is zero while both times are unset and negative if the finish comes
        /// before the start.
        /// </summary>
        public DateTime StartTime { get { return _StartTime; } set { _StartTime = value; } }
        public DateTime FinishTime { get { return _FinishTime; } set { _FinishTime = value; } }

        /// <summary>
        /// Count of inner proceed time
        /// </summary>
        public TimeSpan RunTime { get { return _FinishTime - _StartTime; } }

        #endregion
       
        public ProceedStatistics(string description) : base(description) { }

        public ProceedStatistics(string description, DateTime startTime, DateTime finishTime)
            : base(description) { _StartTime = startTime; _FinishTime = finishTime; }
    }
}
