/*
 * Holds the three per-component ppb values and the colour-space flag used by Implementation. Store
 * writes them as three 2-byte integers followed by the bytes for the bool. Restore reads them back
 * in that exact order, advancing startIndex past each one so the caller can continue reading after
 * them. The field initializers are overwritten by the constructor.
 */
using System.Collections.Generic;

using CALVITRO.FIC.Lib.Basic.ArrayOps;

using System.ComponentModel;

namespace iDifferentPPB
{
    /// <summary>
    /// Holds the content of Settings. All settings are public and can be defined with default values.
    /// </summary>
    public class Settings : CALVITRO.FIC.Lib.Basic.Classes.Settings
    {
        /// <summary>
        /// The System.ComponentModel Description attribute attaches this text as metadata to the
        /// property.
        /// </summary>
        [Description("Multiplier of R / Y part of image.")]
        public int Rppb
        {
            get { return _Rppb; }
            set { _Rppb = value; }
        }
        [Description("Multiplier of G / Cb part of image.")]
        public int Gppb
        {
            get { return _Gppb; }
            set { _Gppb = value; }
        }
        [Description("Multiplier of B / Cr part of image.")]
        public int Bppb
        {
            get { return _Bppb; }
            set { _Bppb = value; }
        }
        /// <summary>
        /// True makes Implementation use YCbCr arrays instead of RGB in both directions.
        /// </summary>
        public bool UseYUV
        {
            get { return _UseYUV; }
            set { _UseYUV = value; }
        }

        /// <summary>
        /// These values of 1 never survive construction, because the constructor assigns 4, 15 and
        /// 25.
        /// </summary>
        private int _Rppb = 1;
        private int _Gppb = 1;
        private int _Bppb = 1;
        private bool _UseYUV;

        /// <summary>
        /// Default constructor. Defines default values.
        /// </summary>
        public Settings()
        {
            Rppb = 4;
            Gppb = 15;
            Bppb = 25;
            UseYUV = true;
        }

        /// <summary>
        /// (see abstract implementation)
        /// </summary>
        public override List<byte> Store()
        {
            List<byte> retVal = new List<byte>();
            // Each ppb is stored in two bytes, which is why Restore advances startIndex by 2 after
            // each one.
            retVal.AddRange(ArrConverter.IntTo2ByteList(Rppb));
            retVal.AddRange(ArrConverter.IntTo2ByteList(Gppb));
            retVal.AddRange(ArrConverter.IntTo2ByteList(Bppb));
            retVal.AddRange(ArrConverter.BoolToByteList(UseYUV));
            return retVal;
        }

        /// <summary>
        /// (see abstract implementation)
        /// </summary>
        public override void Restore(byte[] storedData, ref int startIndex)
        {
            // Fields are read in the same order Store wrote them: R, G, B, then the flag. Any
            // change in one method needs the same change in the other.
            Rppb = ArrConverter.IntFrom2ByteArray(storedData, startIndex);
            startIndex += 2;
            Gppb = ArrConverter.IntFrom2ByteArray(storedData, startIndex);
            startIndex += 2;
            Bppb = ArrConverter.IntFrom2ByteArray(storedData, startIndex);
            startIndex += 2;
            // This call takes startIndex by ref, so it advances the index itself instead of using
            // a separate increment.
            UseYUV = ArrConverter.BoolFromByteArray(storedData, ref startIndex);
        }
    }
}
