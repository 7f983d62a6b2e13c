/*
 * Holds timing statistics for the inverse step, adding a fixed " - inverse calculation statistics"
 * suffix to the given description before passing it to the base class.
 */
using System;

namespace CALVITRO.FIC.Lib.Basic.Classes
{
    public class InverseStatistics : ProceedStatistics
    {
        public InverseStatistics(string description) : base(description + " - inverse calculation statistics") { }
        public InverseStatistics(string description, DateTime startTime, DateTime finishTime)
            : base(description + " - inverse calculation statistics", startTime, finishTime) { }

    }
}
