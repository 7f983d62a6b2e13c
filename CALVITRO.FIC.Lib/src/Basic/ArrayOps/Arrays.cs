/*
 * Packs integers, floats, bytes and booleans into byte sequences, reads them back, and splices,
 * cuts, joins and splits byte arrays. ArrConverter writes integers most significant byte first in
 * fixed widths of 2, 3 or 4 bytes, and throws OverflowException above each width's limit. Readers
 * that take startIndex by ref move it past what they consumed, so several fields can be read with
 * one cursor. ArrOperator builds new arrays and points the caller's ref variable at them.
 * JoinArrays and SplitArrays share one layout: a 2-byte count, 3-byte lengths, then the raw
 * contents.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace CALVITRO.FIC.Lib.Basic.ArrayOps
{
    public static class ArrConverter
    {
        #region STATIC VARIABLES

        #region NUMBER LIMITS
        /// <summary>
        /// Largest unsigned values that fit in 1, 2, 3 and 4 bytes; the 4-byte limit needs a long
        /// because it is above int.MaxValue.
        /// </summary>
        private const int INT1_MAX = 255;
        private const int INT2_MAX = 65535;
        private const int INT3_MAX = 16777215;
        private const long INT4_MAX = 4294967295;

        private const int INT3_LENGTH = 3;
        #endregion

        #endregion

        #region INT4
        public static int IntFrom4ByteArray(byte[] block, int startIndex)
        {
            // Bytes are combined most significant first, so 18, 52, 86, 120 gives 305419896;
            // startIndex is taken by value and nothing advances.
            int result = (block[startIndex] << 24) + (block[startIndex + 1] << 16) + (block[startIndex + 2] << 8) + block[startIndex + 3];
            return result;
        }
        public static void IntTo4ByteArray(ref byte[] block, ref int startIndex, long value)
        {
            // Values above 4294967295 are rejected before any byte is written.
            if (value > INT4_MAX) throw new OverflowException();

            // Division peels off base-256 digits from the top: 305419896 gives 18 with remainder
            // 3430008, then 52 with remainder 22136, then 86 and 120. Unlike the 2- and 3-byte
            // writers, startIndex is not advanced.
            block[startIndex] = (byte)(value / 16777216);
            // The long literal keeps the product in 64-bit arithmetic, because a top byte of 128
            // or more times 16777216 does not fit in an int.
            value -= block[startIndex] * 16777216L;
            block[startIndex + 1] = (byte)(value / 65536);
            value -= block[startIndex + 1] * 65536;

            block[startIndex + 2] = (byte)(value / 256);
            block[startIndex + 3] = (byte)(value % 256);
        }

        #endregion


        #region INT3

        public static int IntFrom3ByteArray(byte[] block, int startIndex)
        {
            // Works on a copy of the index, so the caller's value stays where it was.
            int start = startIndex;
            return IntFrom3ByteArray(block, ref start);
        }
        public static int IntFrom3ByteArray(byte[] block, ref int startIndex)
        {
            // The bytes 1, 2, 3 give 65536 + 512 + 3 = 66051, and then the cursor moves past all
            // three.
            int result = (block[startIndex] << 16) + (block[startIndex + 1] << 8) + block[startIndex + 2];
            startIndex += INT3_LENGTH;
            return result;
        }
        public static void IntTo3ByteArray(ref byte[] block, ref int startIndex, int value)
        {
            // The range check and byte order come from IntTo3ByteList. The block is not resized,
            // so it needs three free bytes at startIndex or Array.Copy throws.
            byte[] tmpBlock = ArrConverter.IntTo3ByteList(value).ToArray();
            Array.Copy(tmpBlock, 0, block, startIndex, tmpBlock.Length);
            startIndex += tmpBlock.Length;
        }

        public static List<byte> IntTo3ByteList(int value)
        {
            List<byte> block = new List<byte>();
            // Values above 16777215 throw. For 66051: 66051 / 65536 = 1 with remainder 515, then
            // 515 / 256 = 2 and 515 % 256 = 3.
            if (value > INT3_MAX) throw new OverflowException();
            block.Add((byte)(value / 65536)); 
            value -= block[0] * 65536;
            block.Add((byte)(value / 256));
            block.Add((byte)(value % 256));
            return block;
        }
        #endregion

        #region INT2
        public static int IntFrom2ByteArray(byte[] block, int startIndex)
        {
            int start = startIndex;
            return IntFrom2ByteArray(block, ref start);
        }
        public static int IntFrom2ByteArray(byte[] block, ref int startIndex)
        {
            // The bytes 1 and 44 give 256 + 44 = 300, and the cursor moves on by two.
            int result = (block[startIndex] << 8) + block[startIndex + 1];
            startIndex += 2;
            return result;
        }
        public static void IntTo2ByteArray(ref byte[] block, ref int startIndex, int value)
        {
            // The target needs two free bytes at startIndex.
            byte[] tmpBlock = ArrConverter.IntTo2ByteList(value).ToArray();
            Array.Copy(tmpBlock, 0, block, startIndex, tmpBlock.Length);
            startIndex += tmpBlock.Length;
        }
        public static List<byte> IntTo2ByteList(int value)
        {
            // Values above 65535 throw; 300 encodes as 1, 44.
            if (value > INT2_MAX) throw new OverflowException();
            List<byte> block = new List<byte>();
            block.Add((byte)(value / 256));
            block.Add((byte)(value % 256));
            return block;
        }

        #endregion

        #region SINGLE
        public static List<byte> SingleToByteList(float value)
        {
            List<byte> list = new List<byte>();
            // BitConverter uses the machine's byte order, not the fixed most-significant-first
            // order of the integer encodings. SingleFromByteArray reads with the same converter.
            byte[] tmpList = BitConverter.GetBytes(value);
            list.AddRange(tmpList);
            return list;
        }
        public static float SingleFromByteArray(byte[] block, ref int startIndex)
        {
            float result = BitConverter.ToSingle(block, startIndex);
            startIndex += 4;
            return result;
        }
        #endregion

        #region BYTE
        public static List<byte> ByteToByteList(byte value)
        {
            List<byte> list = new List<byte>();
            list.Add(value);
            return list;
        }
        public static byte ByteFromByteArray(byte[] block, ref int startIndex)
        {
            byte result = block[startIndex];
            startIndex += 1;
            return result;
        }
        #endregion

        #region BOOL
        public static List<byte> BoolToByteList(bool value)
        {
            List<byte> list = new List<byte>();
            if (value)
            {
                list.Add(1);
            }
            else
            {
                list.Add(0);
            }
            return list;
        }
        public static bool BoolFromByteArray(byte[] array, ref int startIndex)
        {
            bool result;
            // Any nonzero byte reads as true; BoolToByteList itself writes only 1 or 0.
            if (array[startIndex] == 0)
            {
                result = false;
            }
            else
            {
                result = true;
            }
            startIndex += 1;
            return result;
        }
        #endregion

    }



    /// <summary>
    /// Class serves for operating witch arrays
    /// </summary>
    public class ArrOperator
    {
        /// <summary>
        /// Changes resizes targetArray for list and inserts it to positon startPosition
        /// </summary>
        /// <param name="list">List of bytes for insertion</param>
        /// <param name="targetArray">array where the list will be included</param>
        /// <param name="startIndex">position in targetArray where the inclusion will start</param>
        public static void InsertToArray(List<byte> list, ref byte[] targetArray, int startIndex)
        {
            InsertToArray(list.ToArray(), ref targetArray, startIndex);
        }

        /// <summary>
        /// Changes resizes targetArray for sourceArray and inserts it to positon startPosition in targetArray
        /// </summary>
        /// <param name="sourceArray">byte array for insertion</param>
        /// <param name="targetArray">array where the list will be included</param>
        /// <param name="startIndex">position in targetArray where the inclusion will start</param>
        public static void InsertToArray(byte[] sourceArray, ref byte[] targetArray, int startIndex)
        {
            // A fresh array of the combined size is filled with the prefix, then the inserted
            // bytes, then the suffix. Inserting X,Y into A,B,C at index 1 gives A,X,Y,B,C.
            // startIndex must lie between 0 and targetArray.Length.
            byte[] tmpArray = new byte[sourceArray.Length + targetArray.Length];
            Array.Copy(targetArray, 0, tmpArray, 0, startIndex);
            Array.Copy(sourceArray, 0, tmpArray, startIndex, sourceArray.Length);
            Array.Copy(targetArray, startIndex, tmpArray, startIndex + sourceArray.Length, targetArray.Length - startIndex);
            // Only the caller's variable is redirected; the old array keeps its contents for any
            // other reference to it.
            targetArray = tmpArray;
        }

        /// <summary>
        /// Removes and resizes targetArray for from startIndex to the and of its length
        /// </summary>
        /// <param name="array">target array</param>
        /// <param name="startIndex">start index</param>
        public static void RemoveFromArray(ref byte[] array, int startIndex)
        {
            RemoveFromArray(ref array, startIndex, array.Length - startIndex);
        }

        /// <summary>
        /// Removes and resizes targetArray for from startIndex to startIndex + length
        /// </summary>
        /// <param name="array">target array</param>
        public static void RemoveFromArray(ref byte[] array, int startIndex, int length)
        {
            byte[] removedPart;
            RemoveFromArray(ref array, startIndex, length, out removedPart);
        }

        /// <summary>
        /// Removes and resizes targetArray for from startIndex to startIndex + length and stores result to array removedPart 
        /// </summary>
        /// <param name="array">target array</param>
        public static void RemoveFromArray(ref byte[] array, int startIndex, int length, out byte[] removedPart)
        {
            removedPart = new byte[length];

            byte[] tmpStart = new byte[startIndex];
            // startIndex + length must not exceed array.Length; otherwise this size is negative
            // and the allocation throws.
            byte[] tmpEnd = new byte[array.Length - (length + startIndex)];
            byte[] result = new byte[array.Length - length];

            Array.Copy(array, startIndex, removedPart, 0, length);
            
            Array.Copy(array, 0, tmpStart, 0, startIndex);
            Array.Copy(array, startIndex + length, tmpEnd, 0, array.Length - (startIndex + length));

            // For bytes 0 to 5 with startIndex 2 and length 3, removedPart is 2,3,4, the kept
            // parts are 0,1 and 5, and the result is 0,1,5.
            Array.Copy(tmpStart, 0, result, 0, tmpStart.Length);
            Array.Copy(tmpEnd, 0, result, tmpStart.Length, tmpEnd.Length);
           
            array = result;
        }

        /// <summary>
        /// Two arrays of 3 and 2 bytes with length info give 5 + 2 + 6 = 13 bytes. SplitArrays
        /// always reads the lengths, so it can only take apart results built with includeLengthInfo
        /// true.
        /// </summary>
        public static void JoinArrays(ref byte[] result, bool includeLengthInfo, params Array[] arrayList)
        {
            int size = 0;

            // Compute size of whole array
            foreach (Array array in arrayList)
            {
                // Length counts elements, so the sum is a byte count only for byte arrays.
                size += array.Length;
            }

            // Add bytes for the count and for each length information
            size += /* 2 byte */ 2;
            // The converters throw OverflowException for more than 65535 arrays or for an array
            // longer than 16777215.
            if (includeLengthInfo)
            {
                size += /* 3 bytes  */ 3 * arrayList.Length;
            }

            // Create array with appropriate size
            result = new byte[size];
            
            // Fill up created array
            int position = 0;
                // The count is always written, into the 2 bytes reserved above.
                ArrConverter.IntTo2ByteArray(ref result, ref position, arrayList.Length);

                if (includeLengthInfo)
                {
                    foreach (Array array in arrayList)
                    {
                        ArrConverter.IntTo3ByteArray(ref result, ref position, array.Length);
                    }
                }

                foreach (Array array in arrayList)
                {
                    // The contents follow each other with no separators; only the lengths mark
                    // where one ends and the next begins.
                    Array.Copy(array, 0, result, position, array.Length);
                    position += array.Length;
                }
        }

        /// <summary>
        /// Reads the count and then all the lengths before copying any slice, because the lengths
        /// sit together in the header. The 13-byte example gives back arrays of 3 and 2 bytes; any
        /// bytes after the last slice are ignored.
        /// </summary>
        public static byte[][] SplitArrays(byte[] source)
        {
            List<byte[]> resultList = new List<byte[]>();
            int position = 0;
            int count = ArrConverter.IntFrom2ByteArray(source, ref position);
            List<int> lengths = new List<int>();
            for (int i = 0; i < count; i++)            
            {
                lengths.Add(ArrConverter.IntFrom3ByteArray(source, ref position));
            }

            byte[] tmpArr;
            for (int i = 0; i < count; i++)
            {
                tmpArr = new byte[lengths[i]];
                Array.Copy(source, position, tmpArr, 0, lengths[i]);
                position += lengths[i];
                resultList.Add(tmpArr);
            }
            return resultList.ToArray();
        }
    }
}
