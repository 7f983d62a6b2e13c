using System.Drawing;
using CALVITRO.FIC.Lib.Basic.ArrayOps;

namespace CALVITRO.FIC.Lib
{
    /// <summary>
    /// Converts between images and flat value arrays in row-major order (row by row, left to
    /// right). Colour arrays are either planar, with all R then all G then all B, or split into one
    /// array per channel.
    /// </summary>
    public class ImageToArrayProcessor
    {
        #region STATIC VARIABLES

        private const string CREATE_BYTE_ARRAY_INFO = "Creating byte array from image";
        private const string CREATE_IMAGE_INFO = "Creating image from byte array";

        #endregion

        #region MONOCHROMATIC IMAGE OPERATION


        /// <summary>
        /// Get double raster from gray scale image source image, R vakue of pixel is used only
        /// </summary>
        /// <param name="source">source image</param>
        /// <returns>double raster as result</returns>
        public static double[] GetDoubleArrayFromGrayscaledImage(Image source)
        {
            double[] output;
            int newI = 0;
            Color tmpColor;
            int length = source.Width * source.Height;
            // The copy gives GetPixel access to any image type. Per-pixel GetPixel and SetPixel
            // calls are slow on large images.
            Bitmap srcBmp = new Bitmap(source);

            output = new double[length];
            for (int i = 0; i < source.Height; i++)
            {
                for (int j = 0; j < source.Width; j++)
                {
                    tmpColor = srcBmp.GetPixel(j, i);
                    // Only the red channel is read, so the input is assumed to be already gray.
                    output[newI++] = tmpColor.R;
                }
            }
            srcBmp.Dispose();
            return output;
        }

        /// <summary>
        /// Get byte raster from gray scale image source image, R vakue of pixel is used only
        /// </summary>
        /// <param name="source">source image</param>
        /// <returns>byte raster as result</returns>
        public static byte[] GetByteArrayFromGrayscaledImage(Image source)
        {
            byte[] output;
            int newI = 0;
            Color tmpColor;
            int length = source.Width * source.Height;
            Bitmap srcBmp = new Bitmap(source);
            output = new byte[length];
            for (int i = 0; i < source.Height; i++)
            {
                for (int j = 0; j < source.Width; j++)
                {
                    tmpColor = srcBmp.GetPixel(j, i);
                    output[newI++] = tmpColor.R;
                }
            }
            srcBmp.Dispose();
            return output;
        }

        /// <summary>
        /// Create gray scale image from given double gray scale image using RGB color scheel
        /// </summary>
        /// <param name="source">source double array</param>
        /// <param name="width">width of source image</param>
        /// <param name="height">height of source image</param>
        /// <returns>image as result</returns>
        public static Image GetImageFromDoubleArrayGrayscaledImage(double[] source, int width, int height)
        {
            Color newColor;
            int val;
            int newI = 0;
            Bitmap output = new Bitmap(width, height);

            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < width; j++)
                {
                    // The cast truncates toward zero first, and the value is then clamped, because
                    // Color.FromArgb throws outside 0..255.
                    val = (int)source[newI++];
                    if (val < 0) val = 0;
                    if (val > 255) val = 255;
                    newColor = Color.FromArgb(val, val, val);
                    output.SetPixel(j, i, newColor);
                }
            }

            return output;
        }

        /// <summary>
        /// Create gray scale image from given byte gray scale image using RGB color scheel
        /// </summary>
        /// <param name="source">source byte array</param>
        /// <param name="width">width of source image</param>
        /// <param name="height">height of source image</param>
        /// <returns>image as result</returns>
        public static Image GetImageFromByteArrayGrayscaledImage(byte[] source, int width, int height)
        {
            Color newColor;
            int val;
            int newI = 0;
            Bitmap output = new Bitmap(width, height);

            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < width; j++)
                {
                    val = source[newI++];
                    newColor = Color.FromArgb(val, val, val);
                    output.SetPixel(j, i, newColor);
                }
            }

            return output;
        }


        #endregion

        #region RGB IMAGE OPERATION

        /// <summary>
        /// Get RGB double raster from RGB image source image
        /// </summary>
        /// <param name="source">source image</param>
        /// <returns>double raster as result</returns>
        public static double[] GetDoubleArrayFromColorImage(Image source)
        {
            double[] output;
            Color tmpColor;

            int newI = 0;
            int length = source.Width * source.Height;
            int totalLength = length * 3;
            Bitmap srcBmp = new Bitmap(source);
            // Planar layout: G starts at offset width*height and B at 2*width*height. For example,
            // a 2x2 image puts G at index 4 and B at index 8.
            output = new double[totalLength];
            for (int i = 0; i < source.Height; i++)
            {
                for (int j = 0; j < source.Width; j++)
                {
                    tmpColor = srcBmp.GetPixel(j, i);
                    output[newI] = tmpColor.R;
                    output[newI + length] = tmpColor.G;
                    output[newI + 2 * length] = tmpColor.B;
                    newI++;
                }
            }
            srcBmp.Dispose();
            return output;
        }

        /// <summary>
        /// Get RGB byte raster from RGB image source image
        /// </summary>
        /// <param name="source">source image</param>
        /// <returns>byte raster as result</returns>
        public static byte[] GetByteArrayFromColorImage(Image source)
        {
            byte[] output;
            Color tmpColor;

            int newI = 0;
            int length = source.Width * source.Height;
            int totalLength = length * 3;
            Bitmap srcBmp = new Bitmap(source);

            output = new byte[totalLength];
            for (int i = 0; i < source.Height; i++)
            {
                for (int j = 0; j < source.Width; j++)
                {
                    tmpColor = srcBmp.GetPixel(j, i);
                    output[newI] = tmpColor.R;
                    output[newI + length] = tmpColor.G;
                    output[newI + 2 * length] = tmpColor.B;
                    newI++;
                }
            }
            srcBmp.Dispose();
            return output;
        }

        /// <summary>
        /// Create RGB image from given double RGB image
        /// </summary>
        /// <param name="source">source double array</param>
        /// <param name="width">width of source image</param>
        /// <param name="height">height of source image</param>
        /// <returns>image as result</returns>
        public static Image GetImageFromDoubleArrayColorImage(double[] source, int width, int height)
        {
            Color newColor;
            int newI = 0;
            int length = width * height;
            int r, g, b;
            Bitmap output = new Bitmap(width, height);

            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < width; j++)
                {
                    r = (int)source[newI];
                    // The source must hold 3*width*height values in the planar layout described
                    // above.
                    g = (int)source[newI + length];
                    b = (int)source[newI + 2 * length];

                    if (r > 255) r = 255;
                    if (r < 0) r = 0;
                    if (g > 255) g = 255;
                    if (g < 0) g = 0;
                    if (b > 255) b = 255;
                    if (b < 0) b = 0;

                    newColor = Color.FromArgb(r, g, b);
                    output.SetPixel(j, i, newColor);
                    newI++;
                }
            }

            return output;
        }

        /// <summary>
        /// Create RGB image from given byte RGB image
        /// </summary>
        /// <param name="source">source byte array</param>
        /// <param name="width">width of source image</param>
        /// <param name="height">height of source image</param>
        /// <returns>image as result</returns>
        public static Image GetImageFromByteArrayColorImage(byte[] source, int width, int height)
        {
            Color newColor;
            int newI = 0;
            int length = width * height;
            int r, g, b;
            Bitmap output = new Bitmap(width, height);

            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < width; j++)
                {
                    r = source[newI];
                    g = source[newI + length];
                    b = source[newI + 2 * length];

                    newColor = Color.FromArgb(r, g, b);
                    output.SetPixel(j, i, newColor);
                    newI++;
                }
            }

            return output;
        }

        /// <summary>
        /// Gets byte R, G and B sources from given colored image
        /// </summary>
        /// <param name="source">source image in RGB format</param>
        /// <param name="R">red channel byte array as a result</param>
        /// <param name="G">green channel byte array as a result</param>
        /// <param name="B">blue channel byte array as a result</param>
        public static void GetRGBArraysFromColorImage(Image source, ref byte[] R, ref byte[] G, ref byte[] B)
        {
            int length = source.Width * source.Height;
            R = new byte[length];
            G = new byte[length];
            B = new byte[length];


            Color tmpColor;

            int i = 0;
            Bitmap srcBmp = new Bitmap(source);
            for (int r = 0; r < source.Height; r++)
            {
                for (int c = 0; c < source.Width; c++)
                {
                    tmpColor = srcBmp.GetPixel(c, r);
                    R[i] = tmpColor.R;
                    G[i] = tmpColor.G;
                    B[i] = tmpColor.B;
                    i++;
                }
            }
            srcBmp.Dispose();
        }

        /// <summary>
        /// Gets byte R, G and B sources from given colored image
        /// </summary>
        /// <param name="source">source image in RGB format</param>
        /// <param name="R">red channel double array as a result</param>
        /// <param name="G">green channel double array as a result</param>
        /// <param name="B">blue channel double array as a result</param>
        public static void GetRGBArraysFromColorImage(Image source, out double[] R, out double[] G, out double[] B)
        {
            byte[] linkedR = null;
            byte[] linkedG = null;
            byte[] linkedB = null;
            GetRGBArraysFromColorImage(source, ref linkedR, ref linkedG, ref linkedB);
            ArrImage.ByteArrayToDoubleArray(linkedR, out R);
            ArrImage.ByteArrayToDoubleArray(linkedG, out G);
            ArrImage.ByteArrayToDoubleArray(linkedB, out B);
        }

        /// <summary>
        /// Gets RGB image from given byte R, G and B sources
        /// </summary>
        /// <param name="R">red channel byte source</param>
        /// <param name="G">green channel byte source</param>
        /// <param name="B">blue channel byte source</param>
        public static Image GetImageFromRGBArrays(byte[] R, byte[] G, byte[] B, int width, int height)
        {
            Color tmpColor;
            int i = 0;
            int r, g, b;
            Bitmap resultBmp = new Bitmap(width, height);
            for (int row = 0; row < height; row++)
            {
                for (int col = 0; col < width; col++)
                {
                    r = R[i];
                    g = G[i];
                    b = B[i];
                    // Byte values already lie in 0..255, so these clamps never change anything
                    // here.
                    if (r > 255) r = 255;
                    if (r < 0) r = 0;
                    if (g > 255) g = 255;
                    if (g < 0) g = 0;
                    if (b > 255) b = 255;
                    if (b < 0) b = 0;
                    tmpColor = Color.FromArgb(r, g, b);
                    resultBmp.SetPixel(col, row, tmpColor);
                    i++;
                }
            }
            return resultBmp;
        }

        /// <summary>
        /// Gets RGB image from given double R, G and B sources
        /// </summary>
        /// <param name="R">red channel double source</param>
        /// <param name="G">green channel double source</param>
        /// <param name="B">blue channel double source</param>
        public static Image GetImageFromRGBArrays(double[] R, double[] G, double[] B, int width, int height)
        {
            byte[] linkedR = null;
            byte[] linkedG = null;
            byte[] linkedB = null;
            // Values are clamped to 0..255 and truncated before the image is built.
            ArrImage.DoubleArrayToByteArray(R, ref linkedR);
            ArrImage.DoubleArrayToByteArray(G, ref linkedG);
            ArrImage.DoubleArrayToByteArray(B, ref linkedB);
            return GetImageFromRGBArrays(linkedR, linkedG, linkedB, width, height);
        }

        #endregion

        #region YCbCr IMAGE OPERATION

        /// <summary>
        /// Gets byte Y, Cb and Cr sources from given colored image
        /// </summary>
        /// <param name="source">source image in RGB format</param>
        /// <param name="Y">Y channel byte array as a result</param>
        /// <param name="Cb">Cb channel byte array as a result</param>
        /// <param name="Cr">Cr channel byte array as a result</param>
        public static void GetYCbCrArraysFromColorImage(Image source, ref byte[] Y, ref byte[] Cb, ref byte[] Cr)
        {
            int length = source.Width * source.Height;
            Y = new byte[length];
            Cb = new byte[length];
            Cr = new byte[length];

            byte R, G, B;

            Color tmpColor;

            int i = 0;
            Bitmap srcBmp = new Bitmap(source);
            for (int r = 0; r < source.Height; r++)
            {
                for (int c = 0; c < source.Width; c++)
                {
                    tmpColor = srcBmp.GetPixel(c, r);
                    R = tmpColor.R;
                    G = tmpColor.G;
                    B = tmpColor.B; 

                    // Uses the full-range JPEG-style RGB to YCbCr coefficients. The results are
                    // truncated, not rounded. Example: pure white (255,255,255) gives Y 255, Cb
                    // 128 and Cr 128.
                    Y[i]  = (byte)( 0.299    * R + 0.587   * G + 0.114  * B);
                    // The 128 offset centres the chroma channels so they fit in an unsigned byte.
                    Cb[i] = (byte)(-0.1687   * R - 0.3313  * G + 0.5    * B + 128.0);
                    Cr[i] = (byte)( 0.5      * R - 0.4187  * G - 0.0813 * B + 128.0);

                    i++;
                }
            }
            srcBmp.Dispose();
        }

        /// <summary>
        /// Gets byte Y, Cb and Cr sources from given colored image
        /// </summary>
        /// <param name="source">source image in RGB format</param>
        /// <param name="Y">Y channel double array as a result</param>
        /// <param name="Cb">Cb channel double array as a result</param>
        /// <param name="Cr">Cr channel double array as a result</param>
        public static void GetYCbCrArraysFromColorImage(Image source, out double[] Y, out double[] Cb, out double[] Cr)
        {
            byte[] linkedY = null;
            byte[] linkedCb = null;
            byte[] linkedCr = null;
            GetYCbCrArraysFromColorImage(source, ref linkedY, ref linkedCb, ref linkedCr);
            ArrImage.ByteArrayToDoubleArray(linkedY, out Y);
            ArrImage.ByteArrayToDoubleArray(linkedCb, out Cb);
            ArrImage.ByteArrayToDoubleArray(linkedCr, out Cr);
        }

        /// <summary>
        /// Gets RGB image from given byte Y, Cb and Cr sources
        /// </summary>
        /// <param name="Y">Y channel byte array source</param>
        /// <param name="Cb">Cb channel byte array source</param>
        /// <param name="Cr">Cr channel byte array source</param>
        public static Image GetImageFromYCbCrArrays(byte[] Y, byte[] Cb, byte[] Cr, int width, int height)
        {
            Color tmpColor;
            int i = 0;
            int r, g, b;
            Bitmap resultBmp = new Bitmap(width, height);
            for (int row = 0; row < height; row++)
            {
                for (int col = 0; col < width; col++)
                {
                    // This is the inverse of the forward coefficients above. Because the forward
                    // step truncated, a round trip can be off by one or two levels.
                    r = (int)(Y[i] + 1.402   * (Cr[i] - 128.0));
                    g = (int)(Y[i] - 0.34414 * (Cb[i] - 128.0) - 0.71414 * (Cr[i] - 128.0));
                    b = (int)(Y[i] + 1.772   * (Cb[i] - 128.0));
                    
                    // Clamping is needed here, because out-of-gamut combinations of Y, Cb and Cr
                    // give values outside 0..255.
                    if (r > 255) r = 255;
                    if (r < 0) r = 0;
                    if (g > 255) g = 255;
                    if (g < 0) g = 0;
                    if (b > 255) b = 255;
                    if (b < 0) b = 0;

                    tmpColor = Color.FromArgb(r, g, b);
                    resultBmp.SetPixel(col, row, tmpColor);
                    i++;
                }
            }
            return resultBmp;
        }

        /// <summary>
        /// Gets RGB image from given double Y, Cb and Cr sources
        /// </summary>
        /// <param name="Y">Y channel double source</param>
        /// <param name="Cb">Cb channel double source</param>
        /// <param name="Cr">Cr channel double source</param>
        public static Image GetImageFromYCbCrArrays(double[] Y, double[] Cb, double[] Cr, int width, int height)
        {
            byte[] linkedY = null;
            byte[] linkedCb = null;
            byte[] linkedCr = null;
            // Clamping to bytes happens before the colour conversion, so out-of-range chroma
            // values are lost before the inverse is applied.
            ArrImage.DoubleArrayToByteArray(Y,  ref linkedY);
            ArrImage.DoubleArrayToByteArray(Cb, ref linkedCb);
            ArrImage.DoubleArrayToByteArray(Cr, ref linkedCr);
            return GetImageFromYCbCrArrays(linkedY, linkedCb, linkedCr, width, height);
        }

        #endregion
    }
}
