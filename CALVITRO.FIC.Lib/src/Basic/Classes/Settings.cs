/*
 * Base for settings that serialize to bytes and restore themselves from a byte cursor.
 */
using System;
using System.Collections.Generic;

namespace CALVITRO.FIC.Lib.Basic.Classes
{
    public abstract class Settings
    {
        /// <summary>
        /// Copies the bytes from Store into the existing array without resizing it, so it needs
        /// room from startIndex.
        /// </summary>
        public void Store(ref byte[] targetArray, int startIndex)
        {
            byte[] tmp = Store().ToArray();
            Array.Copy(tmp, 0, targetArray, startIndex, tmp.Length);
        }

        public abstract List<byte> Store();
        public abstract void Restore(byte[] storedData, ref int startIndex);

        public void CloneTo(Settings cloneToSettings)
        {

        }
    }
}
