/*
 * Turns the raw sums gathered while encoding one image into per-leaf figures: the leaf count, the
 * deepest split level, the over-ranged leaf count, and integer averages of range, block length,
 * component length and level. The encoder builds it once after all three colour planes are
 * processed, so the figures cover every leaf of all three planes.
 */
using CALVITRO.FIC.Lib.Basic.ArrayOps;
using CALVITRO.FIC.Lib.Basic.Classes;

namespace iDaC
{
    public class ForwardStatistics : CALVITRO.FIC.Lib.Basic.Classes.ForwardStatistics
    {
        private int _TotalLeafCount;
        private int _AverageLeafRange;
        private int _AverageLeafBlockLength;
        private int _AverageLeafComponentsLength;
        private int _MaxLeafLevel;
        private int _AverageLeafLevel;
        private int _OverRangedLeafCount;
        private double _OverRangedLeafPercentage;

        public int TotalLeafCount { get { return _TotalLeafCount; } set { _TotalLeafCount = value; } }
        public int AverageLeafRange { get { return _AverageLeafRange; } set { _AverageLeafRange = value; } }
        public int AverageLeafBlockLength { get { return _AverageLeafBlockLength; } set { _AverageLeafBlockLength = value; } }
        public int AverageLeafComponentsLength { get { return _AverageLeafComponentsLength; } set { _AverageLeafComponentsLength = value; } }
        public int MaxLeafLevel { get { return _MaxLeafLevel; } set { _MaxLeafLevel = value; } }
        public int AverageLeafLevel { get { return _AverageLeafLevel; } set { _AverageLeafLevel = value; } }
        public int OverRangedLeafCount { get { return _OverRangedLeafCount; } set { _OverRangedLeafCount = value; } }
        public double OverRangedLeafPercentage { get { return _OverRangedLeafPercentage; } set { _OverRangedLeafPercentage = value; } }


        /// <summary>
        /// Integer division truncates each average, e.g. a RangeSum of 130 over 3 leaves gives 43;
        /// with zero leaves these divisions throw DivideByZeroException.
        /// </summary>
        internal ForwardStatistics(string description, Implementation.LeafStats stats)
            : base(description)
        {
            TotalLeafCount = stats.Count;
            AverageLeafRange = stats.RangeSum / TotalLeafCount;
            AverageLeafBlockLength = stats.LengthSum / TotalLeafCount;
            AverageLeafComponentsLength = stats.ComponentsLengthSum / TotalLeafCount;
            MaxLeafLevel = stats.LevelMax;
            AverageLeafLevel = stats.LevelSum / TotalLeafCount;
            OverRangedLeafCount = stats.OverRangedCount;
            // This is a fraction from 0 to 1, not a percent: 1 over-ranged leaf out of 4 gives
            // 0.25.
            OverRangedLeafPercentage = (double)stats.OverRangedCount / (double)TotalLeafCount;
        }

   

    }
}
