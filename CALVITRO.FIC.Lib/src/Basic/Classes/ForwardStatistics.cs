/*
 * Records the input size and output size of a forward transform run, next to its start and finish
 * times, and derives the ratio of the two. The reflection-based ToInfoString lists these values
 * with the description.
 */
using System;
using System.Drawing;

namespace CALVITRO.FIC.Lib.Basic.Classes
{
    /// <summary>
    /// Class is designed for gathering statistics during forward FT calculation
    /// </summary>
    public class ForwardStatistics : ProceedStatistics
    {
        #region PRIVATE VARIABLES

        private int _OriginLength;
        private int _CompressedLength;

        #endregion

        #region PROPERTIES

        public int OriginLength
        {
            get { return _OriginLength; }
            internal set { _OriginLength = value; }
        }

        public int CompressedLength
        {
            get { return _CompressedLength; }
            internal set { _CompressedLength = value; }
        }

        /// <summary>
        /// Output size divided by input size: 4096 component bytes from a 256 × 256 image give 4096
        /// / 65536 = 0.0625. An input length of zero yields 0 instead of a division.
        /// </summary>
        public double CompressRatio
        {
            get 
            {
                if (OriginLength == 0) 
                    return 0;
                return (double)CompressedLength / (double)OriginLength;
            }
        }

        #endregion

        public ForwardStatistics(string description) : base(description + " - forward calculation statistics") { }
        public ForwardStatistics(string description, DateTime startTime, DateTime finishTime, Image sourceImage, byte[] resultComponents) 
                : base(description + " - forward calculation statistics", startTime, finishTime)
        {
            // The origin length is the pixel count, Width × Height, and does not depend on how
            // many bytes each pixel uses.
            _OriginLength = sourceImage.Width * sourceImage.Height;
            _CompressedLength = resultComponents.Length;
        }

        public ForwardStatistics(string description, DateTime startTime, DateTime finishTime, int sourceImageBytesSize, int resultComponentsByteSize) 
                : base(description + " - forward calculation statistics", startTime, finishTime)
        {
            _OriginLength = sourceImageBytesSize;
            _CompressedLength = resultComponentsByteSize;
        }
    }
}
