using System;
using System.Drawing;

namespace CALVITRO.FIC.Lib.Basic.ArrayOps
{
    /// <summary>
    /// Class serves for working with image represented as arrays
    /// </summary>
    public static class ArrImage
    {
        /// <summary>
        /// Converts raster with double values with interval <0,255> to values in interval <0,1>
        /// </summary>
        /// <param name="data">interval <0,255> raster as a result</param>
        public static void ConvertDoubleArray0_255IntervalTo0_1Interval(double[] data)
        {
            // Divides in place; for example, 51 becomes 0.2.
            for (int i = 0; i < data.Length; i++)
            {
                data[i] = data[i] / 255;
            }
        }

        /// <summary>
        /// Converts raster with double values with interval <0,1> to values in interval <0,255>
        /// </summary>
        /// <param name="data">interval <0,1> raster as a result</param>
        public static void ConvertDoubleArray0_1IntervalTo0_255Interval(double[] data)
        {
            for (int i = 0; i < data.Length; i++)
            {
                data[i] = data[i] * 255;
            }
        }

        /// <summary>
        /// Save raster to file
        /// </summary>
        /// <param name="data">raster</param>
        /// <param name="file">destination file</param>
        public static void SaveDoubleArrayToFile(double[] data, string file)
        {
            // The number format uses the current culture, so the decimal separator can vary. The
            // file is left open if a write throws.
            System.IO.StreamWriter outputStream = new System.IO.StreamWriter(file, false);
            for (int i = 0; i < data.Length; i++)
            {
                outputStream.WriteLine(data[i].ToString("0.0000000"));
            }
            outputStream.Close();
        }

        #region CONVERTING DOUBLE <-> BYTE ARRAYS

        /// <summary>
        /// Converts double array (with range 0..255) to common byte array 
        /// (if its values are out of range, it cuts them to 0..255)
        /// </summary>
        /// <param name="source">double array</param>
        /// <param name="target">byte array as a result</param>
        public static void DoubleArrayToByteArray(double[] source, ref byte[] target)
        {
            target = new byte[source.Length];
            for (int i = 0; i < source.Length; i++)
            {
                if (source[i] > 255)
                {
                    target[i] = 255;
                }
                else if (source[i] < 0)
                {
                    target[i] = 0;
                }
                else
                {
                    // Values inside the range are truncated, not rounded, so 254.9 becomes 254.
                    target[i] = (byte)source[i];
                }
            }
        }
        
        /// <summary>
        /// Converts byte array to double array (just from range 0..255)
        /// </summary>
        /// <param name="source">byte array</param>
        /// <param name="target">double array as a result</param>
        public static void ByteArrayToDoubleArray(byte[] source, out double[] target)
        {
            target = new double[source.Length];
            for (int i = 0; i < source.Length; i++)
            {
                target[i] = source[i];
            }
        }

        #endregion

        #region IMAGE CONVERTING
        
        /// <summary>
        /// Convert color to gray color as the average of its R, G and B values
        /// </summary>
        /// <param name="color">to be converted</param>
        /// <returns>gray value</returns>
        private static int ColorToGray(Color color)
        {
            double gray = 0;

            gray += color.R;
            gray += color.G;
            gray += color.B;

            // This is a plain average rather than a luminance weighting; for example, (255,0,0)
            // gives 85.
            gray /= 3;

            return (int)gray;
        }


        /// <summary>
        /// Converts integer value <0,256> to color shade of black and white
        /// </summary>
        /// <param name="grayVal">grayscale value</param>
        /// <returns>color as a grayscale color from white to black</returns>
        private static Color GrayIntToColor(int grayVal)
        {
            return Color.FromArgb(grayVal, grayVal, grayVal);
        }

        /// <summary>
        /// Converts passed image to gray color scale image,
        /// source is not modified!
        /// </summary>
        /// <param name="source">source image</param>
        /// <returns>gray scale image(copy of source passed)</returns>
        public static Image ConvertImageToGrayScale(Image source)
        {
            Bitmap srcBmp = new Bitmap(source);
            Bitmap resultBmp = new Bitmap(srcBmp.Width, srcBmp.Height);

            Color pixelColor;
            int pixelGray;
            // Iterating by columns first is fine here, because each pixel is handled
            // independently.
            for (int x = 0; x < srcBmp.Width; x++)
            {
                for (int y = 0; y < srcBmp.Height; y++)
                {
                    pixelColor = srcBmp.GetPixel(x, y);
                    pixelGray = ColorToGray(pixelColor);
                    resultBmp.SetPixel(x, y, GrayIntToColor(pixelGray));
                }
            }

            srcBmp.Dispose();
            return resultBmp;
        }

        #endregion
    }
}
