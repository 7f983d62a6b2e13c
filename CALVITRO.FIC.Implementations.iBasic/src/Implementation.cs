/*
 * Turns an image into a byte array of forward fuzzy-transform components and rebuilds an image
 * from such an array. On the forward path the image is flattened to bytes and transformed with
 * PointsPerBase, then the settings and the image size are appended to the result. The inverse path
 * pops the size first and then the settings, in reverse of the push order. It sizes the output
 * from width, height and channel count, then inverts the transform and rebuilds the image. Both
 * paths read the shared Settings, and the statistics objects they return hold only the
 * implementation name.
 */
using System;
using System.Drawing;

namespace CALVITRO.FIC.Implementations.iBasic
{
    using CALVITRO.FIC.Lib;
    using CALVITRO.FIC.Lib.Basic.Classes;
    using CALVITRO.FIC.Lib.Basic.ArrayOps;

    public class Implementation : CALVITRO.FIC.Lib.Basic.Classes.Implementation
    {
        public override string Author { get { return "Jan Novak"; } }

        public override string Name { get { return "1D Basic algorithm via fuzzy transformation"; } }

        public override string Description
        {
            get { return "Image is converted into onedimensional double array in interval 0-255. Then forward/inverse fuzzy transformation is applied."; }
        }

        /// <summary>
        /// Typed view over the base _Settings: the getter's cast throws if the stored object is
        /// another settings type, and the setter rejects null.
        /// </summary>
        protected Settings Settings
        {
            get
            {
                return ((Settings)this._Settings);
            }
            set
            {
                if (value == null) { throw new System.InvalidCastException(); }
                this._Settings = value;
            }
        }

        public Implementation()
        {
            
        }

        protected override byte[] GetComponentsFromImage(Image image, bool calculateStatistics, out ForwardStatistics stats)
        {
            byte[] result = null;
            byte[] img;
            // Settings' setter clamps this to at least 2.
            var PPB = Settings.PointsPerBase;
            var ColorImage = !Settings.IsGrayscale;
            if (ColorImage)
            {
                OnProgress("Image to array", eIndentLevel.Level1);
                img = ImageToArrayProcessor.GetByteArrayFromColorImage(image);
                OnProgress("Forward fuzzy transformation", eIndentLevel.Level1);
                result = ArrFT.ByteArrayToFT(img, PPB);
            }
            else
            {
                OnProgress("Image to array", eIndentLevel.Level1);
                img = ImageToArrayProcessor.GetByteArrayFromGrayscaledImage(image);
                OnProgress("Forward fuzzy transformation", eIndentLevel.Level1);
                result = ArrFT.ByteArrayToFT(img, PPB);
            }
            // Both intermediate arrays reach disk only when SaveResultsAsTXTFiles is set;
            // otherwise SaveResult returns at once.
            SaveResult(img, "ImageArray");
            SaveResult(result, "Components");

            OnProgress("Storing settings", eIndentLevel.Level1);
            // Settings are pushed before the size, and GetImageFromComponents pops the size before
            // the settings, so these two calls and the two pops there must change together.
            PushSettingsToArray(ref result);

            PushImageSizeToArray(image.Width, image.Height, ref result);

            OnProgress("Done", eIndentLevel.Level1);

            // No measurements are gathered; when requested, the statistics object carries only the
            // name.
            if (calculateStatistics)
            {
                stats = new ForwardStatistics(this.Name);
            }
            else
            {
                stats = null;
            }
            return result;
        }

        protected override Image GetImageFromComponents(byte[] components, bool calculateStatistics, out InverseStatistics stats)
        {
            int lengthOfArray;
            byte[] data;
            Image image = null;
            int height = 0, width = 0;
            // After both pops, components should hold only the transform coefficients that
            // IFTToByteArray consumes.
            PopImageSizeFromArray(ref components, ref width, ref height);

            // This pop happens before the branch, so the IsGrayscale and PointsPerBase read below
            // are whatever it leaves in Settings.
            PopSettingsFromArray(ref components);
            if (!Settings.IsGrayscale)
            {
                // The expected sample count drives the inverse transform; for example, a 100 by 50
                // colour image needs 100*50*3 = 15000 bytes.
                lengthOfArray = GetDataLength(width, height, 3);

                OnProgress("Inverse fuzzy transformation", eIndentLevel.Level1);
                data = ArrFT.IFTToByteArray(components, Settings.PointsPerBase, 0, lengthOfArray);
                OnProgress("Array to image", eIndentLevel.Level1);
                image = ImageToArrayProcessor.GetImageFromByteArrayColorImage(data, width, height);
            }
            else
            {
                lengthOfArray = GetDataLength(width, height, 1);

                OnProgress("Inverse fuzzy transformation", eIndentLevel.Level1);
                data = ArrFT.IFTToByteArray(components, Settings.PointsPerBase, 0, lengthOfArray);
                OnProgress("Array to image", eIndentLevel.Level1);
                image = ImageToArrayProcessor.GetImageFromByteArrayGrayscaledImage(data, width, height);
            }

            OnProgress("Done", eIndentLevel.Level1);

            if (calculateStatistics)
            {
                stats = new InverseStatistics(this.Name);
            }
            else
            {
                stats = null;
            }
            
            return image;
        }

        public override CALVITRO.FIC.Lib.Basic.Classes.Settings GetEmptySettings()
        {
            return new Settings();
        }

        /// <summary>
        /// Saves a middle result of the transformation into the current folder when
        /// SaveResultsAsTXTFiles is on.
        /// </summary>
        private void SaveResult(byte[] data, string step)
        {
            if (!Settings.SaveResultsAsTXTFiles) return;
            double[] values;
            ArrImage.ByteArrayToDoubleArray(data, out values);
            ArrImage.SaveDoubleArrayToFile(values, "iBasic_" + step + ".txt");
        }

        /// <summary>
        /// Rejects zero or negative sizes and multiplies in long so that large sizes cannot wrap.
        /// For example, 50000*50000*3 = 7.5e9 exceeds int.MaxValue, so it throws
        /// InvalidDataException instead of returning a negative length.
        /// </summary>
        private static int GetDataLength(int width, int height, int channels)
        {
            if (width <= 0 || height <= 0)
            {
                throw new System.IO.InvalidDataException("Invalid image size.");
            }
            long length = (long)width * height * channels;
            if (length > int.MaxValue)
            {
                throw new System.IO.InvalidDataException("Invalid image size.");
            }
            return (int)length;
        }
    }
}
