using System;

using CALVITRO.FIC.Lib.Basic;

namespace CALVITRO.FIC.Lib.Basic.ArrayOps
{
    /// <summary>
    /// Static wrappers that pass byte arrays straight to the native fuzzy transform calls.
    /// </summary>
    public static class ArrFT
    {
        /// <summary>
        /// Convert array of bytes to array after fuzzy transform.
        /// </summary>
        /// <param name="source">Source array</param>
        /// <param name="pointsPerBase">Points per basic function</param>
        /// <returns></returns>
        public static byte[] ByteArrayToFT(byte[] source, Int32 pointsPerBase)
        {
            // pointsPerBase sets how many source points each basic function covers, so it controls
            // the compressed length.
            byte[] ret = DLLProvider.DirectFuzzyTransformation(source, pointsPerBase);
            return ret;
        }

        /// <summary>
        /// Convert array after fuzzy transform to bytes array
        /// </summary>
        /// <param name="components">Source array</param>
        /// <param name="pointsPerBase">Points per basic function</param>
        /// <returns></returns>
        public static byte[] IFTToByteArray(byte[] components, Int32 pointsPerBase, Int32 fromValue, Int32 toValue)
        {
            // The inverse call needs the same pointsPerBase used for the forward call, plus the
            // value range fromValue..toValue.
            byte[] ret = DLLProvider.InverseFuzzyTransformation(components, pointsPerBase, fromValue, toValue);
            return ret;
        }

    }
}
