/*
 * Holds the four tuning values for the similar-block codec and serializes them. Store writes six
 * bytes in a fixed order: PointsPerBase in 2 bytes, MinimalCutValue in 1, PointsPerBaseDivider in
 * 2 and Normalizer in 1. Restore reads them back in that same order.
 */
using System.Collections.Generic;
using System.ComponentModel;
using CALVITRO.FIC.Lib.Basic.ArrayOps;

namespace iSimilarBlock
{
    public class Settings : CALVITRO.FIC.Lib.Basic.Classes.Settings
    {
        private int _PointsPerBase = 4;
        [Description("Points per base used for transformation.")]
        public int PointsPerBase
        {
            get { return _PointsPerBase; }
            // Values below 2 are raised to 2, so 0 becomes 2. Restore assigns through this setter,
            // so restored values are clamped too.
            set { if (value < 2) { _PointsPerBase = 2; } else _PointsPerBase = value; }
        }

        /// <summary>
        /// Halved by integer division in GetComponentsFromPart to give the run tolerance; the
        /// default 20 allows a difference of 10.
        /// </summary>
        private byte _MinimalCutValue = 20;
        [Description("Minimal value to cut off sequence and process it")]
        public byte MinimalCutValue
        {
            get { return _MinimalCutValue; }
            set { _MinimalCutValue = value; }
        }

        /// <summary>
        /// Implementation multiplies PointsPerBase by this value for Cr and Cb, so the defaults
        /// give 16.
        /// </summary>
        private int _PointsPerBaseDivider = 4;
        [Description("How much will be points-per-base value divided for CbCr components.")]
        public int PointsPerBaseDivider
        {
            get { return _PointsPerBaseDivider; }
            set { _PointsPerBaseDivider = value; }
        }

        /// <summary>
        /// Used as a modulo divisor on every component; the default 1 leaves components unchanged,
        /// and 0 throws.
        /// </summary>
        private byte _Normalizer = 1;
        [Description("Components after FFT will be rounded to this values multiple.")]
        public byte Normalizer
        {
            get { return _Normalizer; }
            set { _Normalizer = value; }
        }
        public Settings()
        {

        }


        public override List<byte> Store()
        {
            List<byte> result = new List<byte>();

            result.AddRange(ArrConverter.IntTo2ByteList(PointsPerBase));
            result.AddRange(ArrConverter.ByteToByteList(MinimalCutValue));
            result.AddRange(ArrConverter.IntTo2ByteList(PointsPerBaseDivider));
            result.AddRange(ArrConverter.ByteToByteList(Normalizer));

            return result;

        }

        /// <summary>
        /// Reads must follow Store's order and widths exactly, because startIndex advances past
        /// each field and the next setting starts where the last one ended.
        /// </summary>
        public override void Restore(byte[] storedData, ref int startIndex)
        {
            PointsPerBase = ArrConverter.IntFrom2ByteArray(storedData, ref startIndex);
            MinimalCutValue = ArrConverter.ByteFromByteArray(storedData, ref startIndex);
            PointsPerBaseDivider = ArrConverter.IntFrom2ByteArray(storedData, ref startIndex);
            Normalizer = ArrConverter.ByteFromByteArray(storedData, ref startIndex);
        }

    }
}
