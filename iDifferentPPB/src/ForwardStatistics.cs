/*
 * Extends the base forward statistics with three per-component counts.
 * Implementation.GetComponentsFromImage fills them from the byte lengths of the R/Y, G/U and B/V
 * parts after the forward fuzzy transformation.
 */
using System.Xml.Serialization;

namespace iDifferentPPB
{
    public class ForwardStatistics : CALVITRO.FIC.Lib.Basic.Classes.ForwardStatistics
    {

        /// <summary>
        /// Holds Rpart.Length, the size in bytes of the first transformed component. It is not a
        /// pixel count.
        /// </summary>
        public int RorYComponentCount
        {
            get { return _RorYComponentCount; }
            set { _RorYComponentCount = value; }
        }
        public int GorUComponentCount
        {
            get { return _GorUComponentCount; }
            set { _GorUComponentCount = value; }
        }
        public int BorVComponentCount
        {
            get { return _BorVComponentCount; }
            set { _BorVComponentCount = value; }
        }

        int _RorYComponentCount;
        int _GorUComponentCount;
        int _BorVComponentCount;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="description">Description of transformation.</param>
        public ForwardStatistics(string description)
            : base(description)
        {
        }
    }
}
