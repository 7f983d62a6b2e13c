/*
 * Converts a colour image to one byte array and back through a fuzzy transformation that uses a
 * separate ppb value for each of the three components. The forward path splits the image into
 * YCbCr or RGB arrays depending on Settings.UseYUV, transforms each array with its own ppb, and
 * joins the parts. It then appends the settings and image size. The inverse path reads the size
 * and settings back in the reverse order, splits the parts, inverse-transforms each one and
 * rebuilds the image in the same colour space.
 */
using System;
using System.Drawing;

using CALVITRO.FIC.Lib;
using CALVITRO.FIC.Lib.Basic.ArrayOps;
using CALVITRO.FIC.Lib.Basic.Classes;

namespace iDifferentPPB
{
    public class Implementation : CALVITRO.FIC.Lib.Basic.Classes.Implementation
    {
        /// <summary>
        /// Gets the settings.
        /// </summary>
        protected Settings Settings
        {
            // Casts the base field, so a settings object of any other type makes this getter throw
            // InvalidCastException.
            get { return (Settings)_Settings; }
            set
            {
                if (value == null) { throw new InvalidCastException(); }
                _Settings = value;
            }
        }

        /// <summary>
        /// (see abstract implementation)
        /// </summary>
        protected override byte[] GetComponentsFromImage(Image image, bool calculateStatistics,
            out CALVITRO.FIC.Lib.Basic.Classes.ForwardStatistics stats)
        {
            byte[] retVal = null;

            // One variable is reused for all three components and is reassigned before each
            // transform.
            int ppb = 0;

            byte[] Rpart = null;
            byte[] Gpart = null;
            byte[] Bpart = null;

            byte[] r = null;
            byte[] g = null;
            byte[] b = null;

            OnProgress("Image to array", eIndentLevel.Component);
            if (this.Settings.UseYUV)
            {
                // In this branch r, g and b hold Y, Cb and Cr despite their names.
                ImageToArrayProcessor.GetYCbCrArraysFromColorImage(image, ref r, ref g, ref b);
            }
            else
            {
                ImageToArrayProcessor.GetRGBArraysFromColorImage(image, ref r, ref g, ref b);
            }

            OnProgress("Forward fuzzy transformation (R/Y)", eIndentLevel.Component);
            // Each component gets its own ppb. With the default settings these are 4, 15 and 25.
            ppb = Settings.Rppb;
            Rpart = ArrFT.ByteArrayToFT(r, ppb);

            OnProgress("Forward fuzzy transformation (G/U)", eIndentLevel.Component);
            ppb = Settings.Gppb;
            Gpart = ArrFT.ByteArrayToFT(g, ppb);

            OnProgress("Forward fuzzy transformation (B/V)", eIndentLevel.Component);
            ppb = Settings.Bppb;
            Bpart = ArrFT.ByteArrayToFT(b, ppb);

            OnProgress("Joining final result", eIndentLevel.Component);
            // The parts are joined in the order R, G, B, and GetImageFromComponents relies on that
            // order when it reads Splited[0], [1] and [2].
            ArrOperator.JoinArrays(ref retVal, true, new Array[] { Rpart, Gpart, Bpart });

            OnProgress("Done", eIndentLevel.Component);
            // Settings are appended before the image size. The inverse therefore pops the size
            // first and then the settings.
            PushSettingsToArray(ref retVal);
            PushImageSizeToArray(image.Width, image.Height, ref retVal);

            if (calculateStatistics)
            {
                ForwardStatistics FStats = new ForwardStatistics(Name);
                // Counts are the lengths of the transformed parts, taken separately because the
                // joined array also holds the trailing settings and size.
                FStats.RorYComponentCount = Rpart.Length;
                FStats.GorUComponentCount = Gpart.Length;
                FStats.BorVComponentCount = Bpart.Length;
                stats = FStats;
            }
            else
            {
                stats = null;
            }

            return retVal;
        }

        /// <summary>
        /// (see abstract implementation)
        /// </summary>
        protected override Image GetImageFromComponents(byte[] components,
            bool calculateStatistics,
            out CALVITRO.FIC.Lib.Basic.Classes.InverseStatistics stats)
        {
            int image_x_size = 0;
            int image_y_size = 0;

            // The size and settings must be removed first, before SplitArrays sees the array. This
            // mirrors the push order in GetComponentsFromImage.
            PopImageSizeFromArray(ref components, ref image_x_size, ref image_y_size);
            PopSettingsFromArray(ref components);

            int ppb;
            Image RetVal = null;
            // For example, a 640 x 480 image gives 307200. This value is passed to each inverse
            // transform.
            int pixels_count = image_x_size * image_y_size;

            OnProgress("Restoring components", eIndentLevel.Component);

            // Assumes exactly three parts in the R, G, B order written by JoinArrays.
            byte[][] Splited = ArrOperator.SplitArrays(components);

            byte[] Rpart = Splited[0];
            byte[] Gpart = Splited[1];
            byte[] Bpart = Splited[2];

            byte[] r = null;
            byte[] g = null;
            byte[] b = null;

            OnProgress("Inverse fuzzy transformation (R/Y)", eIndentLevel.Component);
            // The ppb values are read here, after PopSettingsFromArray. They must equal those used
            // for the same component during the forward pass.
            ppb = Settings.Rppb;
            r = ArrFT.IFTToByteArray(Rpart, ppb, 0, pixels_count);

            OnProgress("Inverse fuzzy transformation (G/U)", eIndentLevel.Component);
            ppb = Settings.Gppb;
            g = ArrFT.IFTToByteArray(Gpart, ppb, 0, pixels_count);

            OnProgress("Inverse fuzzy transformation (B/V)", eIndentLevel.Component);
            ppb = Settings.Bppb;
            b = ArrFT.IFTToByteArray(Bpart, ppb, 0, pixels_count);

            OnProgress("Array to image", eIndentLevel.Component);
            // The same UseYUV flag that selected the colour space on the forward pass is checked
            // again here, so the image is rebuilt from the matching arrays.
            if (this.Settings.UseYUV)
            {
                RetVal = ImageToArrayProcessor.GetImageFromYCbCrArrays(r, g, b, image_x_size, image_y_size);
            }
            else
            {
                RetVal = ImageToArrayProcessor.GetImageFromRGBArrays(r, g, b, image_x_size, image_y_size);
            }

            if (calculateStatistics)
            {
                // Inverse statistics carry only the transformation name, with no per-component
                // data.
                stats = new CALVITRO.FIC.Lib.Basic.Classes.InverseStatistics(Name);
            }
            else
            {
                stats = null;
            }

            OnProgress("Done", eIndentLevel.Component);
            return RetVal;
        }

        /// <summary>
        /// (see abstract implementation)
        /// </summary>
        public override CALVITRO.FIC.Lib.Basic.Classes.Settings GetEmptySettings()
        {
            // The new Settings object starts with ppb values 4, 15 and 25 and UseYUV set to true.
            return new Settings();
        }

        /// <summary>
        /// (see abstract implementation)
        /// </summary>
        public override string Author
        {
            get { return "Tomas Kral"; }
        }
        /// <summary>
        /// (see abstract implementation)
        /// </summary>
        public override string Name
        {
            get { return "Variable points per base"; }
        }
        /// <summary>
        /// (see abstract implementation)
        /// </summary>
        public override string Description
        {
            get
            {
                return "Image is converted into onedimensional double array in interval 0-255. "
                    + "Then forward/inverse fuzzy transformation is applied, differend ppb number "
                    + "is used for each part R-G-B.";
            }
        }
    }
}
