/*
 * Compresses an image by converting it to Y, Cb and Cr byte arrays and cutting each plane into
 * runs whose values stay near the run's average. Each run is passed to
 * DLLProvider.DirectFuzzyTransformation and written as a small record. Decompression walks those
 * records and calls the inverse transformation. The forward path joins the planes and then pushes
 * settings and image size. The inverse path pops size first, then settings, so the two orders must
 * stay mirrored. Y uses PointsPerBase alone, while Cr and Cb use PointsPerBase times
 * PointsPerBaseDivider in both directions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using CALVITRO.FIC.Lib.Basic.ArrayOps;
using CALVITRO.FIC.Lib;
using CALVITRO.FIC.Lib.Basic;
using CALVITRO.FIC.Lib.Basic.Classes;

namespace iSimilarBlock
{
    public class Implementation : CALVITRO.FIC.Lib.Basic.Classes.Implementation
    {
        private const int INT_LENGTH = 3;
        #region Required properties

        public override string Author
        {
            get { return "Belrodor Lansarex"; }
        }

        public override string Name
        {
            get { return "Similar block compression"; }
        }

        public override string Description
        {
            get { return "The whole image is taken and transposed into YUV components. All the component is then processed separately. For each component the continuous block with minor value changes is selected. The whole block is processed via FFT with fixed number of components. This is done for all YUV components. Finally, in the file: first each \"start value\" and length of the block is written (for all blocks), then changes of the values in the block accordingly to the block first value."; }
        }

        #endregion

        /// <summary>
        /// Casts the base-class settings object to this plugin's Settings; GetEmptySettings
        /// supplies that type, so the cast holds for settings created there.
        /// </summary>
        protected Settings Settings
        {
            get
            {
                return (Settings)this._Settings;
            }
            set
            {
                if (value == null) throw new InvalidCastException();
                this._Settings = value;
            }
        }

        #region Required methods

        protected override byte[] GetComponentsFromImage(Image image, bool calculateStatistics, out CALVITRO.FIC.Lib.Basic.Classes.ForwardStatistics stats)
        {
            this.OnProgress("Image to array", Implementation.eIndentLevel.Child);
            byte[] result = null;

            byte[] YArray = null;
            byte[] CrArray = null;
            byte[] CbArray = null;

            int[] blockCounts = new int[3];
            int blockCount = 0;

            ImageToArrayProcessor.GetYCbCrArraysFromColorImage(image, ref YArray, ref CbArray, ref CrArray);
            this.OnProgress("Analysing Y part", Implementation.eIndentLevel.Child);
            // Y keeps the plain PointsPerBase, which is 4 by default.
            YArray = GetComponentsFromPart(YArray, Settings.PointsPerBase, out blockCount);
            blockCounts[0] = blockCount;

            this.OnProgress("Analysing Cr part", Implementation.eIndentLevel.Child);
            // The chroma planes multiply the two settings, so the defaults of 4 and 4 give 16
            // points per base for Cr and Cb.
            CrArray = GetComponentsFromPart(CrArray, this.Settings.PointsPerBase * this.Settings.PointsPerBaseDivider, out blockCount); 
            blockCounts[1] = blockCount;

            this.OnProgress("Analysing Cb part", Implementation.eIndentLevel.Child); 
            CbArray = GetComponentsFromPart(CbArray, this.Settings.PointsPerBase * this.Settings.PointsPerBaseDivider, out blockCount);
            blockCounts[2] = blockCount;

            // The planes are joined in the order Y, Cr, Cb, and GetImageFromComponents reads them
            // back by index in that same order.
            ArrOperator.JoinArrays(ref result, true, YArray, CrArray, CbArray);
            base.PushSettingsToArray(ref result);
            // The image size is pushed after the settings, so it is the first thing popped when
            // decoding.
            base.PushImageSizeToArray(image.Width, image.Height, ref result);
            this.OnProgress("Done", Implementation.eIndentLevel.Child);

            if (calculateStatistics)
            {
                // The full pixel count is passed for every plane when the average block lengths
                // are computed.
                stats = new ForwardStatistics(Name, blockCounts, image.Width * image.Height);
            }
            else
            {
                stats = null;
            }


            return result;
        }

        protected override Image GetImageFromComponents(byte[] components, bool calculateStatistics, out InverseStatistics stats)
        {
            int imgWidth = 0; int imgHeight = 0;
            // Pops in reverse push order: size first, then settings, leaving only the joined plane
            // data in components.
            base.PopImageSizeFromArray(ref components, ref imgWidth, ref imgHeight);
            base.PopSettingsFromArray(ref components);
            Image image = null;

            byte[] YArray = null;
            byte[] CrArray = null;
            byte[] CbArray = null;

            this.OnProgress("Restoring components", Implementation.eIndentLevel.Child); 

            byte[][] joinedArrays = ArrOperator.SplitArrays(components);
            YArray = joinedArrays[0];
            CrArray = joinedArrays[1];
            CbArray = joinedArrays[2];

            YArray = GetPartFromComponents(YArray, Settings.PointsPerBase);

            CrArray = GetPartFromComponents(CrArray, this.Settings.PointsPerBase * this.Settings.PointsPerBaseDivider);

            CbArray = GetPartFromComponents(CbArray, this.Settings.PointsPerBase * this.Settings.PointsPerBaseDivider);

            this.OnProgress("Array to image", Implementation.eIndentLevel.Child);

            // The argument order here is Y, Cb, Cr, matching GetYCbCrArraysFromColorImage, even
            // though the split order above is Y, Cr, Cb.
            image = ImageToArrayProcessor.GetImageFromYCbCrArrays(YArray, CbArray, CrArray, imgWidth, imgHeight);

            if (calculateStatistics)
            {
                stats = new InverseStatistics(Name);
            }
            else
            {
                stats = null;
            }

            this.OnProgress("Done", Implementation.eIndentLevel.Child); 

            return image;
        }

        /// <summary>
        /// Splits a plane into runs and encodes each run as one record: a zero byte, the 3-byte
        /// component count, the 3-byte original run length, then the components. An empty plane
        /// yields no records and a block count of 0.
        /// </summary>
        private byte[] GetComponentsFromPart(byte[] part, int pointsPerBase, out int blockCount)
        {
            List<List<byte>> partitions = new List<List<byte>>();
            List<byte> result = new List<byte>();
            byte[] tempArray;
            // Integer halving, so the default 20 gives a tolerance of 10, and 21 also gives 10.
            byte tolerance = (byte)(this.Settings.MinimalCutValue / 2);
            int runCount = 0;
            int runSum = 0;
            int avg;
            int runStart = 0;
            int len;
            for (int i = 0; i < part.Length; i++)
            {
                // At the start runCount is 0, so the first value is compared with itself and never
                // starts a run.
                if (runCount == 0) avg = part[i];
                else avg = runSum / runCount;

                // The last element closes the current run and is included in it without a
                // tolerance check. For [10,10,50] with tolerance 10, the whole array becomes a
                // single run of length 3.
                if (i == part.Length - 1) // end of array
                {
                    len = i - runStart + 1;
                    tempArray = new byte[len];
                    Array.Copy(part, runStart, tempArray, 0, len);
                    List<byte> txList = new List<byte>();
                    txList.AddRange(tempArray);
                    partitions.Add(txList);
                }
                else if (Math.Abs(avg - part[i]) > tolerance) // new partition available
                {
                    len = i - runStart;
                    tempArray = new byte[len];
                    Array.Copy(part, runStart, tempArray, 0, len);
                    List<byte> txList = new List<byte>();
                    txList.AddRange(tempArray);
                    partitions.Add(txList);
                    runCount = 1;
                    runSum = part[i];
                    runStart = i;
                }
                else
                {
                    runSum += part[i];
                    runCount++;
                }
            }

            foreach (List<byte> partition in partitions)
            {
                // Each run is transformed on its own, so the number of components depends on the
                // run and on pointsPerBase rather than on the plane.
                byte[] components = DLLProvider.DirectFuzzyTransformation(partition.ToArray(), pointsPerBase);
                
                int j = 0; // normaliser
                // normalizer
                for (int i = 0; i < components.Length; i++)
                {
                    // Rounds each component down to a multiple of Normalizer; with 8, a value of
                    // 61 becomes 56. A Normalizer of 1 leaves values unchanged, and 0 makes the
                    // modulo throw.
                    components[i] = (byte)(components[i] - (components[i] % Settings.Normalizer));
                }


                // j is always 0 here; GetPartFromComponents reads this byte and ignores it.
                result.Add((byte)j);
                result.AddRange(ArrConverter.IntTo3ByteList(components.Length));
                // The original run length is stored so the inverse transformation can rebuild
                // exactly that many values.
                result.AddRange(ArrConverter.IntTo3ByteList(partition.Count));
                result.AddRange(components);
            }

            blockCount = partitions.Count;

            return result.ToArray();
        }

        /// <summary>
        /// Reads records back to back until the array ends, relying on the exact record layout
        /// written by GetComponentsFromPart.
        /// </summary>
        private byte[] GetPartFromComponents(byte[] components, int pointsPerBase)
        {
            List<byte> result = new List<byte>();
            int i = 0;

            while (i < components.Length)
            {
                byte unused = components[i]; i++; // skip normalizer
                // i is passed by ref and is moved past each length field, so after the two reads
                // it points at the first component.
                int arrLen = ArrConverter.IntFrom3ByteArray(components, ref i);
                int realLen = ArrConverter.IntFrom3ByteArray(components, ref i);
                byte[] input = new byte[arrLen];
                Array.Copy(components, i, input, 0, arrLen);

                byte[] original = DLLProvider.InverseFuzzyTransformation(input, pointsPerBase, 0, realLen);
                result.AddRange(original);

                // Skips the components just copied, which puts i at the next record's leading
                // byte.
                i += arrLen;
            }


            return result.ToArray();
        }

        #endregion

        /// <summary>
        /// Returning this plugin's Settings type is what lets the cast in the Settings property
        /// succeed.
        /// </summary>
        public override CALVITRO.FIC.Lib.Basic.Classes.Settings GetEmptySettings()
        {
            return new Settings();
        }
    }
}
