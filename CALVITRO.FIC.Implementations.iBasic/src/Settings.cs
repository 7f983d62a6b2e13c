/*
 * Holds this implementation's options: PointsPerBase, clamped to at least 2 with a default of 4, a
 * grayscale flag and a flag for saving intermediate results. Store and Restore serialise only
 * PointsPerBase and IsGrayscale, in the same order, so SaveResultsAsTXTFiles is not carried inside
 * the component array.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace CALVITRO.FIC.Implementations.iBasic
{
    using CALVITRO.FIC.Lib.Basic.Classes;
    using CALVITRO.FIC.Lib.Basic.ArrayOps;

    public class Settings : CALVITRO.FIC.Lib.Basic.Classes.Settings
    {
        private int _PointsPerBase;
        [Description("Points per base used for transformation.")]
        public int PointsPerBase
        {
            get
            {
                
                return _PointsPerBase; 
            }
            set
            {
                // Any value below 2, including zero and negatives, is stored as 2; for example, 1
                // becomes 2.
                if (value < 2) { this._PointsPerBase = 2; }
                else
                {
                    this._PointsPerBase = value; 
                }
                
            }
        }
        [Description("Is image processed as grayscaled. This may not work in all implementations.")]
        public bool IsGrayscale { get; set; }

        [Description("Are middle-results of transformation saved during transformation? Files are saved in actual user folder (last accessed).")]
        public bool SaveResultsAsTXTFiles { get; set; }

        public Settings()
        {
            PointsPerBase = 4;
            IsGrayscale = false;
            SaveResultsAsTXTFiles = false;
        }

        public override List<byte> Store()
        {
 	        // The capacity is only a starting size. Bytes are appended as PointsPerBase and then
 	        // IsGrayscale, and Restore must read them in that order.
 	        List<byte> list = new List<byte>(4);
            list.AddRange(ArrConverter.IntTo2ByteList(this.PointsPerBase));
            list.AddRange(ArrConverter.BoolToByteList(this.IsGrayscale));
            return list;
        }
        public override void Restore(byte[] storedData, ref int startIndex)
        {
 	        // Each read advances startIndex past its bytes, and assigning through the property
 	        // applies the clamp again, so a stored 0 restores as 2.
 	        PointsPerBase = ArrConverter.IntFrom2ByteArray(storedData,ref startIndex);
            IsGrayscale = ArrConverter.BoolFromByteArray(storedData, ref startIndex);
        }
    }
}
