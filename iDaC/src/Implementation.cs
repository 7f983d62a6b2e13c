/*
 * Encodes an image by splitting each of its three colour planes into a binary tree of blocks and
 * storing each leaf block as fuzzy-transform components, then decodes such a stream back into an
 * image. A block is halved while its byte range exceeds Settings.MaxRange and it is longer than
 * Settings.MinimumBlockLength; otherwise it becomes a leaf. Each tree node is written as a 4-byte
 * length prefix followed by its payload, and a negative prefix marks an inner node whose payload
 * is its two children. Decoding walks the same tree and repeats the encoder's halving and
 * points-per-base rule, so both sides need the same settings, which travel in the stream header.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Text;
using iDaC;
using CALVITRO.FIC.Lib.Basic.Classes;
using System.Drawing;
using CALVITRO.FIC.Lib;
using CALVITRO.FIC.Lib.Basic.ArrayOps;
using CALVITRO.FIC.Lib.Basic;

namespace iDaC
{
    public class Implementation : CALVITRO.FIC.Lib.Basic.Classes.Implementation
    {
        #region constants
        /// <summary>
        /// Width in bytes of the Int32 read back from each length prefix.
        /// </summary>
        public const int INT_LENGTH = 4;

        /// <summary>
        /// Bytes of the length prefix in front of every tree node; it matches INT_LENGTH because
        /// prefixes are Int32 values.
        /// </summary>
        private const int PREFIX_LENGTH = 4;

        #endregion
        public override string Author
        {
            get { return "Jan Sample"; }
        }

        public override string Name
        {
            get { return "Divide & Conquer"; }
        }

        public override string Description
        {
            get { return "Whole image is taken as one part and then splitted into smaller parts until the reconstructed copy is similar to origin enough."; }
        }
        /// <summary>
        /// Lengths of every leaf block in encoding order, across all three planes; cleared at the
        /// start of each encode.
        /// </summary>
        private List<int> splitSizes = new List<int>();

        /// <summary>
        /// Typed view of the base class settings; the cast throws InvalidCastException if they are
        /// another Settings type, and assigning null throws as well.
        /// </summary>
        protected Settings Settings { get { return (Settings)_Settings; } set { if (value == null) { throw new InvalidCastException(); } _Settings = value; } }

        protected override byte[] GetComponentsFromImage(Image image, bool calculateStatistics, out CALVITRO.FIC.Lib.Basic.Classes.ForwardStatistics stats)
        {
            List<byte> compOut = new List<byte>();
            splitSizes.Clear();
           
            byte[] wholeData = null;

            byte[] aArray = null;
            byte[] bArray = null;
            byte[] cArray = null;

            // Stays null when statistics are off; otherwise one instance is shared by all three
            // planes, so its sums cover the whole image.
            LeafStats leafStats = null;

            // With UseYUV the three planes are Y, Cb and Cr instead of R, G and B; the decoder
            // checks the same flag to rebuild the image.
            if (Settings.UseYUV)
            {
                ImageToArrayProcessor.GetYCbCrArraysFromColorImage(image, ref aArray, ref bArray, ref cArray);
            }
            else
                ImageToArrayProcessor.GetRGBArraysFromColorImage(image, ref aArray, ref bArray, ref cArray);

            if (calculateStatistics)
                leafStats = new LeafStats();

            OnProgress("Analysing R - component");
            aArray = _GetComponentsFromDataArray(aArray, ref leafStats);

            OnProgress("Analysing G - component");
            bArray = _GetComponentsFromDataArray(bArray, ref leafStats);

            OnProgress("Analysing B - component");
            cArray = _GetComponentsFromDataArray(cArray, ref leafStats);

            bool combineAllComponents = true;
            // Packs the three encoded planes into one array, which GetImageFromComponents later
            // splits back with SplitArrays, expecting at least three parts.
            CALVITRO.FIC.Lib.Basic.ArrayOps.ArrOperator.JoinArrays(ref wholeData, combineAllComponents, new Array[] { aArray, bArray, cArray });

            
            // Header pushes go settings first, then width and height; the decoder pops them in the
            // reverse order, so both sequences have to change together.
            PushSettingsToArray(ref wholeData);
            PushImageSizeToArray(image.Width, image.Height, ref wholeData);

            OnProgress("Done", eIndentLevel.Inner);
            if (calculateStatistics)
            {
                stats = new ForwardStatistics(Name, leafStats);
            }
            else
                stats = null;

            return wholeData;
        }



        #region inverse
        protected override Image GetImageFromComponents(byte[] components, bool calculateStatistics, out CALVITRO.FIC.Lib.Basic.Classes.InverseStatistics stats)
        {
            int width = 0;
            int height = 0;
            // Pops the size before the settings, mirroring the pushes; this runs before the first
            // read of Settings below, which relies on UseYUV and ExpectedNumberOfComponents.
            PopImageSizeFromArray(ref components, ref width, ref height);
            PopSettingsFromArray(ref components);

            Image returnImage = null;

            OnProgress("Restoring components", eIndentLevel.Inner);

            if (width < 0 || height < 0)
                throw new ArgumentException("Image size is invalid.", "components");

            byte[][] decomposedArrays = CALVITRO.FIC.Lib.Basic.ArrayOps.ArrOperator.SplitArrays(components);
            if (decomposedArrays == null || decomposedArrays.Length < 3)
                throw new ArgumentException("Component data are corrupted.", "components");
            // Each plane holds one byte per pixel; checked makes an overflowing product throw
            // OverflowException instead of wrapping.
            int toLength = checked(width * height);

            byte[] aArray = decomposedArrays[0];
            byte[] bArray = decomposedArrays[1];
            byte[] cArray = decomposedArrays[2];

            // The pixel count is the root block size; decoding halves it the way the encoder
            // halved the plane, e.g. 11 becomes 5 and 6.
            aArray = _GetDataArrayFromComponents(aArray, toLength);
            bArray = _GetDataArrayFromComponents(bArray, toLength);
            cArray = _GetDataArrayFromComponents(cArray, toLength);

            if (Settings.UseYUV)
            {
                returnImage = ImageToArrayProcessor.GetImageFromYCbCrArrays(aArray, bArray, cArray, width, height);
            }
            else
                returnImage = ImageToArrayProcessor.GetImageFromRGBArrays(aArray, bArray, cArray, width, height);


            OnProgress("Done", eIndentLevel.Inner);
            if (calculateStatistics)
            {
                stats = new InverseStatistics(Name);
            }
            else
                stats = null;
            OnProgress("Done", eIndentLevel.Inner);
            return returnImage;
        }

        #endregion



        #region private
        /// <summary>
        /// Encodes a whole plane as the root block at level 0.
        /// </summary>
        private byte[] _GetComponentsFromDataArray(byte[] data, ref LeafStats leafStats)
        {
           return _GetComponentsFromDataArray(data, 0, data.Length, 0, ref leafStats);
        }

        /// <summary>
        /// Recursive encoder for count bytes starting at from. With the defaults MaxRange 50 and
        /// MinimumBlockLength 5, a 12-byte block with range 60 splits into two 6-byte blocks at
        /// level 1, while a 5-byte block with range 60 becomes a leaf and is counted as
        /// over-ranged.
        /// </summary>
        private byte[] _GetComponentsFromDataArray(byte[] data, int from, int count, int currentLevel, ref LeafStats leafStats)
        {
            byte[] process = null;
            int range = GetRange(data, from, count);

            if (range > Settings.MaxRange && count > Settings.MinimumBlockLength)
            {
                byte[] leftResult = null;
                byte[] rightResult = null;
                int leftCount = count / 2;
                leftResult = _GetComponentsFromDataArray(data, from, leftCount, currentLevel + 1, ref leafStats);
                rightResult = _GetComponentsFromDataArray(data, from + leftCount, count - leftCount, currentLevel + 1, ref leafStats);

                // Inner node layout: a prefix holding the negated total length of both child
                // records, then the left record, then the right; the sign alone tells the decoder
                // this node has children.
                process = new byte[leftResult.Length + rightResult.Length + PREFIX_LENGTH];
                int length = -(leftResult.Length + rightResult.Length);

                byte[] lengthSection = GetLengthAsArray(length);
                Array.Copy(lengthSection, 0, process, 0, PREFIX_LENGTH); 

                Array.Copy(leftResult, 0, process, PREFIX_LENGTH, leftResult.Length);
                Array.Copy(rightResult, 0, process, leftResult.Length + PREFIX_LENGTH, rightResult.Length);
            }
            else
            {
                byte[] part = new byte[count];
                byte[] ftResult = null;

                // Leaf path: the block's range is within MaxRange, or it is too short to split
                // further.
                int pointsPerBase = GetPointsPerBase(count, Settings.ExpectedNumberOfComponents);


                Array.Copy(data, from, part, 0, count); // Get part for FT

                splitSizes.Add(count);
                try
                {
                    // On failure the points-per-base value is written to the console and the
                    // exception is rethrown with its stack intact.
                    ftResult = CALVITRO.FTransformDLLProxy.FTransformByte.DirectFuzzyTransformation(part, pointsPerBase);
                }
                catch 
                {
                    Console.WriteLine("real: " + pointsPerBase.ToString());
                    throw;
                }

              
                 
                // Leaf layout: a non-negative prefix holding the component count, then the
                // components.
                process = new byte[ftResult.Length + PREFIX_LENGTH];

                byte[] lengthSection = GetLengthAsArray(ftResult.Length);
                Array.Copy(lengthSection, 0, process, 0, PREFIX_LENGTH); // Copy length of component
                Array.Copy(ftResult, 0, process, PREFIX_LENGTH, ftResult.Length);

                if (leafStats != null)
                {
                    leafStats.Count++;
                    leafStats.LengthSum += part.Length;
                    leafStats.ComponentsLengthSum += ftResult.Length;
                    leafStats.LevelMax = Math.Max(leafStats.LevelMax, currentLevel);
                    leafStats.LevelSum += currentLevel;
                    // Counts leaves kept only because they reached MinimumBlockLength.
                    if (range > Settings.MaxRange)
                        leafStats.OverRangedCount++;
                    leafStats.RangeSum += range;
                }
            }
            return process;
           
        }

        /// <summary>
        /// Returns max minus min over the block, between 0 and 255 for a non-empty block; e.g.
        /// bytes 10, 70 and 40 give 60.
        /// </summary>
        private int GetRange(byte[] data, int from, int count)
        {
            double minValue = double.MaxValue;
            double maxValue = double.MinValue;
            int index = 0;
            for (int i = 0; i < count; i++)
            {
                index = i + from;
                if (data[index] < minValue)
                    minValue = data[index];
                if (data[index] > maxValue)
                    maxValue = data[index];
            }
            return (int)(maxValue - minValue);
        }

        /// <summary>
        /// Maps a block length to the points-per-base argument of the fuzzy transform, never below
        /// 2. For a 100-byte block, 4 expected components give 25, 1 gives 400, 2 gives 200 and 3
        /// gives 100; a 3-byte block with 4 gives 0, raised to 2. Encoder and decoder call it with
        /// the same block size so their transforms agree.
        /// </summary>
        private int GetPointsPerBase(int dataSize, int expectedNumberOfComponents)
        {
            int returnValue;
            switch (expectedNumberOfComponents)
            {
                case 1: returnValue = dataSize * 4; break;
                case 2: returnValue = dataSize * 2; break;
                case 3: returnValue = dataSize; break;
                default: returnValue = dataSize / expectedNumberOfComponents; break;
            }
            if (returnValue < 2)
                returnValue = 2;
            return returnValue;
        }

        /// <summary>
        /// Prefixes use BitConverter, so their byte order follows the machine's endianness on both
        /// encode and decode.
        /// </summary>
        private byte[] GetLengthAsArray(int length)
        {
            return System.BitConverter.GetBytes(length);
        }

        private int GetLengthFromByteArray(byte[] array)
        {
            return System.BitConverter.ToInt32(array, 0);
        }

        /// <summary>
        /// Reads an Int32 at startIndex by first copying INT_LENGTH bytes out.
        /// </summary>
        private int GetLengthFromByteArray(byte[] array, int startIndex)
        {
            byte[] copy = new byte[INT_LENGTH];
            Array.Copy(array, startIndex, copy, 0, INT_LENGTH);
            return GetLengthFromByteArray(copy);
        }

        /// <summary>
        /// Running sums that each leaf adds to during encoding, later turned into averages by
        /// ForwardStatistics.
        /// </summary>
        internal class LeafStats
        {
            public int Count;
            public int RangeSum;
            public int LengthSum;
            public int ComponentsLengthSum;
            public int LevelMax;
            public int LevelSum;
            public int OverRangedCount;
        }

 

        /// <summary>
        /// Decodes a whole plane: the root record spans the full components array and expands to
        /// imageSize bytes.
        /// </summary>
        private byte[] _GetDataArrayFromComponents(byte[] components, int imageSize)
        {
            return _GetDataArrayFromComponents(components, 0, components.Length, imageSize);
        }

        /// <summary>
        /// Recursive decoder: count is the byte length of this node's record starting at from, and
        /// partSize is the number of output bytes it must yield. Bounds are checked before each
        /// read, so a malformed record throws ArgumentException instead of reading past the array.
        /// </summary>
        private byte[] _GetDataArrayFromComponents(byte[] components, int from, int count, int partSize)
        {
            byte[] returnValue;
            if (components == null || from < 0 || partSize < 0 || count < PREFIX_LENGTH || count > components.Length - from)
                throw new ArgumentException("Component data are corrupted.", "components");
            byte[] tempLengthSection = new byte[PREFIX_LENGTH];
            Array.Copy(components, from, tempLengthSection, 0, PREFIX_LENGTH);

            int tempCmpLength = GetLengthFromByteArray(tempLengthSection);
            if (tempCmpLength < 0) // sizeof component must be negative - when composed
            {
                // An inner node needs at least two output bytes to halve and room for its own
                // prefix plus both child prefixes, 12 bytes in all.
                if (partSize < 2 || count < PREFIX_LENGTH * 3)
                    throw new ArgumentException("Component data are corrupted.", "components");
                tempCmpLength = -tempCmpLength;
                // Same split as the encoder's count / 2, so the left and right sizes match those
                // used when encoding.
                int newPartSize = partSize / 2;
                int tempOffset = 0;
                int tempOffset2 = 0;
                Array.Copy(components, from + PREFIX_LENGTH, tempLengthSection, 0, PREFIX_LENGTH);
                // The magnitude of the left child's prefix is its payload length, whether that
                // child is a leaf or an inner node, which locates the right child's prefix just
                // after it.
                tempOffset = Math.Abs(GetLengthFromByteArray(tempLengthSection));
                if (tempOffset > count - PREFIX_LENGTH * 3)
                    throw new ArgumentException("Component data are corrupted.", "components");
                Array.Copy(components, from + PREFIX_LENGTH * 2 + tempOffset, tempLengthSection, 0, PREFIX_LENGTH);
                tempOffset2 = Math.Abs(GetLengthFromByteArray(tempLengthSection));
                if (tempOffset2 > count - PREFIX_LENGTH * 3 - tempOffset)
                    throw new ArgumentException("Component data are corrupted.", "components");

                // Adding the prefix turns payload lengths into full record lengths; e.g. a left
                // payload of 20 makes a 24-byte left record at from + 4, and the right record
                // starts at from + 28.
                tempOffset += PREFIX_LENGTH;
                tempOffset2 += PREFIX_LENGTH;
                byte[] leftResult = _GetDataArrayFromComponents(components, from + PREFIX_LENGTH, tempOffset, newPartSize);
                byte[] rightResult = _GetDataArrayFromComponents(components, from + PREFIX_LENGTH + tempOffset, tempOffset2, partSize - newPartSize);
                returnValue = new byte[leftResult.Length + rightResult.Length];
                Array.Copy(leftResult, 0, returnValue, 0, leftResult.Length);
                Array.Copy(rightResult, 0, returnValue, leftResult.Length, rightResult.Length);
            }
            else
            {
                byte[] tempComponents = new byte[count - PREFIX_LENGTH];
                // Points per base is not stored, so it is recomputed from the leaf size and must
                // come out as it did in the encoder.
                int pointsPerBase = GetPointsPerBase(partSize, Settings.ExpectedNumberOfComponents);

                Array.Copy(components, from + PREFIX_LENGTH, tempComponents, 0, count - PREFIX_LENGTH);

                returnValue = CALVITRO.FTransformDLLProxy.FTransformByte.InverseFuzzyTransformation(tempComponents, pointsPerBase, 0, partSize);
            }
            return returnValue;
        }

        #endregion
        #region abstract class implementation
        /// <summary>
        /// Supplies this encoder's own Settings type with its default values.
        /// </summary>
        public override CALVITRO.FIC.Lib.Basic.Classes.Settings GetEmptySettings()
        {
            return new Settings();
        }
      

        #endregion
    }
}
