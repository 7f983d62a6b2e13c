/*
 * Wraps a native two-dimensional fuzzy transform as an image codec. The forward path turns an
 * image into one byte array per channel (three for color, one for grayscale), transforms each one,
 * joins the results and appends the settings and then the image size. The inverse path takes the
 * size and then the settings back off the array, splits the remaining bytes into channels, inverts
 * each one and rebuilds the image. Settings holds the transform options, and only the points per
 * base and the grayscale flag travel inside the component array.
 */
using System;
using System.Collections.Generic;
using CALVITRO.FIC.Lib.Basic.Classes;
using CALVITRO.FIC.Lib.Basic.ArrayOps;
using CALVITRO.FIC.Lib;
using System.ComponentModel;
using System.IO;
namespace iBasic2D
{
    /// <summary>
    /// Provides informations about the implementation and contains settings.
    /// </summary>
    public class Implementation : CALVITRO.FIC.Lib.Basic.Classes.Implementation
    {
        public override string Author
        {
            get
            {
                return "Jan Novak";
            }
        }

        public override string Name
        {
            get
            {
                return "2D Basic algorithm via two-dimensional fuzzy transformation";
            }
        }

        public override string Description
        {
            get
            {
                return "Image is converted into two-dimensional double array in interval 0-255. Then forward/inverse 2D fuzzy transformation is applied."; 
            }
        }

        /// <summary>
        /// Casts the base settings object to this implementation's type. Assigning null throws
        /// InvalidCastException, and the getter throws if the base holds a settings object of
        /// another type.
        /// </summary>
        protected Settings Settings
        {
            get
            {
                return (Settings)_Settings;
            }
            set
            {
                if (value == null)
                {
                    throw new InvalidCastException();
                }
                _Settings = value;
            }
        }

        /// <summary>
        /// Gives a fresh Settings whose constructor sets points per base to 4, color mode and no
        /// text dumps.
        /// </summary>
        public override CALVITRO.FIC.Lib.Basic.Classes.Settings GetEmptySettings()
        {
            return new Settings();
        }

        protected override byte[] GetComponentsFromImage(System.Drawing.Image image, bool calculateStats, out ForwardStatistics stats)
        {

            byte[] rgbBytes = null;
            byte[] singleByte;
            // Read once so that all channels use the same value. Because this value is stored with
            // the components, the inverse can reproduce it.
            int PointsPerBase = Settings.PointsPerBase;
            bool isColor = !Settings.IsGrayscale;
            int width = image.Width;
            int height = image.Height;

            OnProgress("Starting", eIndentLevel.Constant);

            if (isColor)
            {
                byte[] chanelR = null;
                byte[] chanelG = null;
                byte[] chanelB = null;
                    
                byte[] r = null;
                byte[] g = null;
                byte[] b = null;

                OnProgress("Image to array...", eIndentLevel.Constant);
                // Fills r, g and b through ref, one byte per pixel for each channel.
                ImageToArrayProcessor.GetRGBArraysFromColorImage(image, ref r, ref g, ref b);
                
                OnProgress("Forward fuzzy transformation (R)...", eIndentLevel.Constant);
                // The rows argument is the height and the columns argument is the width, and the
                // inverse calls keep that pairing.
                chanelR = ByteArrayToFT(r, height,width, PointsPerBase);

                OnProgress("Forward fuzzy transformation (G)...", eIndentLevel.Constant);
                chanelG = ByteArrayToFT(g, height, width, PointsPerBase);


                OnProgress("Forward fuzzy transformation (B)...", eIndentLevel.Constant);
                chanelB = ByteArrayToFT(b, height, width, PointsPerBase);
                // The dumps run only after all three transforms. Each one is a no-op unless
                // SaveResultsAsTXTFiles is on.
                SaveResult(r, "R_ImageArray");
                SaveResult(chanelR, "R_Components");
                SaveResult(g, "G_ImageArray");
                SaveResult(chanelG, "G_Components");
                SaveResult(b, "B_ImageArray");
                SaveResult(chanelB, "B_Components");

                // Lays the channels out as R, then G, then B. The inverse path recovers them by
                // dividing the remaining length by three, so the layout relies on the three blocks
                // having equal length.
                rgbBytes = new byte[chanelR.Length * 3];
                chanelR.CopyTo(rgbBytes, 0);
                chanelG.CopyTo(rgbBytes, chanelR.Length);
                chanelB.CopyTo(rgbBytes, chanelR.Length + chanelG.Length);
            }
            else
            {
                
                OnProgress("Image to array...", eIndentLevel.Constant);
                singleByte = ImageToArrayProcessor.GetByteArrayFromGrayscaledImage(image);


                OnProgress("Forward fuzzy transformation...", eIndentLevel.Constant);
                rgbBytes = ByteArrayToFT(singleByte,height, width ,PointsPerBase);
                SaveResult(singleByte, "ImageArray");
                SaveResult(rgbBytes, "Components");

            }
            
            OnProgress("Storing settings", eIndentLevel.Constant);
            
            // Settings are appended before the size. The inverse takes the size off first and the
            // settings second, so this order must stay mirrored.
            PushSettingsToArray(ref rgbBytes);
            PushImageSizeToArray(image.Width, image.Height, ref rgbBytes);

            OnProgress("Done", eIndentLevel.Constant);

            // The statistics object carries only the implementation name, and nothing is measured
            // here.
            if (calculateStats)
            {
                stats = new ForwardStatistics(Name);
            }
            else
            {
                stats = null;
            }
            
            return rgbBytes;
        }

        protected override System.Drawing.Image GetImageFromComponents(byte[] components, bool calculateStats, out InverseStatistics stats)
        {
            int imageArraySize;
            System.Drawing.Image outputImage = null;
          
            OnProgress("Restoring settings", eIndentLevel.Constant);

            int width = 0;
            int height = 0;
            
            // The size is read first because it was appended last. Both values arrive through ref,
            // and components is replaced by what remains.
            PopImageSizeFromArray(ref components, ref width, ref height);
            // Rejects sizes that are not positive and sizes whose pixel count would overflow int.
            // For example, 50000 by 50000 gives 2.5 billion, which is above int.MaxValue, so the
            // later width * height products cannot overflow.
            if (width <= 0 || height <= 0 || (long)width * height > int.MaxValue)
            {
                throw new InvalidDataException("Stored image size is not valid.");
            }
            // After this call, PointsPerBase and IsGrayscale come from the data, not from the
            // caller. SaveResultsAsTXTFiles is not stored, so it keeps its current value.
            PopSettingsFromArray(ref components);
            
            bool isColor = !Settings.IsGrayscale;

            OnProgress("Analysing components", eIndentLevel.Constant);

            if (isColor)
            {
                // Uses integer division. For example, 3000 remaining bytes give 1000 per channel,
                // and any remainder bytes at the end are ignored.
                int componentLength = components.Length / 3;
                int imageArrayLength = width * height;

                        byte[] chanelR = new byte[componentLength];
                        byte[] chanelG = new byte[componentLength];
                        byte[] chanelB = new byte[componentLength];
                        
                        byte[] r = null; 
                        byte[] g = null; 
                        byte[] b = null;

                        Array.Copy(components, 0, chanelR, 0, componentLength);
                        Array.Copy(components, componentLength, chanelG, 0, componentLength);
                        Array.Copy(components, 2 * componentLength, chanelB, 0, componentLength);
                        
                        OnProgress("Inverse fuzzy transformation (R)...", eIndentLevel.Constant);
                        // imageArrayLength tells the inverse transform how many pixel bytes to
                        // produce for one channel.
                        r = IFTToByteArray(chanelR, imageArrayLength, Settings.PointsPerBase, height, width);

                        OnProgress("Inverse fuzzy transformation (G)...", eIndentLevel.Constant);
                        g = IFTToByteArray(chanelG, imageArrayLength, Settings.PointsPerBase, height, width);

                        OnProgress("Inverse fuzzy transformation (B)...", eIndentLevel.Constant);
                        b = IFTToByteArray(chanelB, imageArrayLength, Settings.PointsPerBase, height, width);

                        OnProgress("Array to image...", eIndentLevel.Constant);
                        outputImage = ImageToArrayProcessor.GetImageFromRGBArrays(r, g, b, width, height);
            }
                else
            {
                // In grayscale mode the whole remaining array is treated as a single channel.
                imageArraySize = width * height;
                OnProgress("Inverse fuzzy transformation...", eIndentLevel.Constant);
                byte[] singleArray = IFTToByteArray(components, imageArraySize, Settings.PointsPerBase, height, width);

                OnProgress("Array to image...", eIndentLevel.Constant);
                outputImage = ImageToArrayProcessor.GetImageFromByteArrayGrayscaledImage(singleArray, width, height);
            }

            OnProgress("Done...", eIndentLevel.Constant);
            // Sends an empty progress message after the final step.
            OnProgress("");

            if (calculateStats)
            {
                stats = new InverseStatistics(Name);
            }
            else
            {
                stats = null;
            }

            return outputImage;
        }

        /// <summary>
        /// Saves a middle result of the transformation into the current folder when
        /// SaveResultsAsTXTFiles is on.
        /// </summary>
        private void SaveResult(byte[] data, string step)
        {
            // Returns early so that nothing is converted unless dumping is enabled. Each dump
            // writes a text file whose name is built from the step label, into the current folder.
            if (!Settings.SaveResultsAsTXTFiles) return;
            double[] values;
            ArrImage.ByteArrayToDoubleArray(data, out values);
            ArrImage.SaveDoubleArrayToFile(values, "iBasic2D_" + step + ".txt");
        }

        /// <summary>
        /// Passes its arguments straight to the native forward transform and returns that
        /// transform's result array.
        /// </summary>
        private static byte[] ByteArrayToFT(byte[] source, int rows, int columns, int pointsPerBase)
        {
            byte[] result = DLLProvider.DirectFuzzyTransformation2D(source, rows, columns, pointsPerBase);
            return result;
        }

        /// <summary>
        /// The parameter order here (pointsPerBase before rows and columns) differs from the native
        /// call. Callers must pass height and then width after pointsPerBase.
        /// </summary>
        private static byte[] IFTToByteArray(byte[] components, int imageArraySize, int pointsPerBase, int rows, int columns)
        {
            byte[] result = DLLProvider.InverseFuzzyTransformation2D(components, imageArraySize, rows, columns, pointsPerBase);
            return result;
        }
    }

    /// <summary>
    /// Options for the 2D fuzzy transform. Store and Restore serialize only PointsPerBase and
    /// IsGrayscale, in that order.
    /// </summary>
    public class Settings: CALVITRO.FIC.Lib.Basic.Classes.Settings
    {
        public Settings()
            : base()
        {
            PointsPerBase = 4;
            IsGrayscale = false;
            SaveResultsAsTXTFiles = false;
        }
        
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
                // Values below 2 are clamped, so 0, 1 or a negative number become 2. This clamp
                // also applies to values restored from data.
                if (value < 2)
                {
                    _PointsPerBase = 2;
                }
                else
                {
                    _PointsPerBase = value;
                }
            }
        }

        [Description("Is image processed as grayscaled. This may not work in all implementations.")]
        public bool IsGrayscale
        {
            get;
            set;
        }

        [Description("Are middle-results of transformation saved during transformation? Files are saved in actual user folder (last accessed).")]
        public bool SaveResultsAsTXTFiles 
        { 
            get; 
            set; 
        }

        /// <summary>
        /// Writes PointsPerBase as two bytes, then IsGrayscale. Restore must read them in this same
        /// sequence.
        /// </summary>
        public override List<byte> Store()
        {
            List<byte> bList = new List<byte>();
            bList.AddRange(ArrConverter.IntTo2ByteList(PointsPerBase));
            bList.AddRange(ArrConverter.BoolToByteList(IsGrayscale));
            return bList;
        }

        public override void Restore(byte[] storedData, ref int startIndex)
        {
            // Each read advances startIndex past the bytes it consumed, so the next field is read
            // from the right position.
            PointsPerBase = ArrConverter.IntFrom2ByteArray(storedData, ref startIndex);
            IsGrayscale = ArrConverter.BoolFromByteArray(storedData, ref startIndex);

        }
    }
}
