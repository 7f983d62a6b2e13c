/*
 * Holds the tuning values of the divide-and-conquer encoder and serialises them into the image
 * stream, so the decoder works with the same values. Store writes the colour-model flag followed
 * by four integers in two-byte form. Restore reads them back in the same order, advancing
 * startIndex, so the two methods must stay in step.
 */
using System;
using System.Collections.Generic;
using CALVITRO.FIC.Lib.Basic.ArrayOps;

namespace iDaC
{
    public class Settings : CALVITRO.FIC.Lib.Basic.Classes.Settings
    {
        /// <summary>
        /// Defaults are a range of 50, a minimum block of 5, four expected components and RGB
        /// planes.
        /// </summary>
        private int _MaxRange = 50;
        private bool _UseYUV = false;
        private int _MinimumBlockLength = 5;
        private int _ExpectedNumberOfComponents = 4;
        private int _IgnorePercentageInMaxRange = 0;

        [System.ComponentModel.Description("Use YUV color model instead of RGB model.")]
        public bool UseYUV { get { return _UseYUV; } set { _UseYUV = value; } }

        /// <summary>
        /// Compared with the byte range of each block; a block is split only when its range exceeds
        /// this value.
        /// </summary>
        [System.ComponentModel.Description("Maximum range in interval to forward block to fuzzy transformation. Default is 50. Higher value means image will be more fuzzy in almost-the same passages.")]
        public int MaxRange { get { return _MaxRange; } set { _MaxRange = value; } }
        /// <summary>
        /// A block at or below this length is never split further, whatever its range.
        /// </summary>
        [System.ComponentModel.Description("!!! NEW MEANING !!! Represents minimum block length used for FT.Higher value means image will be more fuzzy in complicated passages.")]
        public int MinimumBlockLength { get { return _MinimumBlockLength; } set { _MinimumBlockLength = value; } }

        /// <summary>
        /// Values 1, 2 and 3 take fixed multipliers in GetPointsPerBase and other values divide the
        /// block length, so 0 throws DivideByZeroException there.
        /// </summary>
        [System.ComponentModel.Description("Expected number of components per used block. Default is 4.Higher value means more components used to represent split, so improved image quality.")]
        public int ExpectedNumberOfComponents { get { return _ExpectedNumberOfComponents; } set { _ExpectedNumberOfComponents = value; } }
        /// <summary>
        /// The setter rejects values outside 0 to 100, so Restore also throws when it reads such a
        /// stored value.
        /// </summary>
        [System.ComponentModel.Description("Not used yet! Will be used to trim extreme values.")]
        public int IgnorePercentageInMaxRange { get { return _IgnorePercentageInMaxRange; } set { if (value > 100 || value < 0) { throw new ArgumentOutOfRangeException("IgnorePercentageInMaxRange", "IgnorePercentageInMaxRange must be between 0 - 100"); } _IgnorePercentageInMaxRange = value; } }

        /// <summary>
        /// The field order here is the stream format; any new field has to be appended in the same
        /// position in Restore.
        /// </summary>
        public override List<byte> Store()
        {
            List<byte> output = new List<byte>();
            output.AddRange(CALVITRO.FIC.Lib.Basic.ArrayOps.ArrConverter.BoolToByteList(UseYUV));
            output.AddRange(CALVITRO.FIC.Lib.Basic.ArrayOps.ArrConverter.IntTo2ByteList(MaxRange));
            output.AddRange(CALVITRO.FIC.Lib.Basic.ArrayOps.ArrConverter.IntTo2ByteList(MinimumBlockLength));
            output.AddRange(CALVITRO.FIC.Lib.Basic.ArrayOps.ArrConverter.IntTo2ByteList(ExpectedNumberOfComponents));
            output.AddRange(CALVITRO.FIC.Lib.Basic.ArrayOps.ArrConverter.IntTo2ByteList(IgnorePercentageInMaxRange));
            return output;
        }

        /// <summary>
        /// Reads the fields in Store's order, each call moving startIndex past the bytes it
        /// consumed, so the caller can keep reading after the settings.
        /// </summary>
        public override void Restore(byte[] storedData, ref int startIndex)
        {
            UseYUV = CALVITRO.FIC.Lib.Basic.ArrayOps.ArrConverter.BoolFromByteArray(storedData, ref startIndex);
            MaxRange = CALVITRO.FIC.Lib.Basic.ArrayOps.ArrConverter.IntFrom2ByteArray(storedData, ref startIndex);
            MinimumBlockLength = CALVITRO.FIC.Lib.Basic.ArrayOps.ArrConverter.IntFrom2ByteArray(storedData, ref startIndex);
            ExpectedNumberOfComponents = CALVITRO.FIC.Lib.Basic.ArrayOps.ArrConverter.IntFrom2ByteArray(storedData, ref startIndex);
            IgnorePercentageInMaxRange = CALVITRO.FIC.Lib.Basic.ArrayOps.ArrConverter.IntFrom2ByteArray(storedData, ref startIndex);
        }
    }

   
}
