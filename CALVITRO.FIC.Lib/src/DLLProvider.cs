using System;
using CALVITRO.FTransformDLLProxy;
using System.Windows.Forms;
using System.IO.IsolatedStorage;

namespace CALVITRO.FIC.Lib
{
    /// <summary>
    /// Static wrapper over the native fuzzy-transform proxy. The static constructor locates the
    /// native library before the first call through any member.
    /// </summary>
    public class DLLProvider
    {
        #region STATIC VARIABLES

        /// <summary>
        /// Candidate folders searched for the native library in addition to the application startup
        /// folder; the relative entry resolves against the current working directory.
        /// </summary>
        private static string[] otherDLLPaths = new string[]
        {
            @"C:\Documents and Settings\Jane Doe\My Documents\Visual Studio 2008\Projects\FIC\CALVITRO.FIC.Lib\DLLSource\",
            @"..\..\..\CALVITRO.FIC.Lib\DLLSource\"
        };

        /// <summary>
        /// Holds the path found by the access manager; it stays empty until the static constructor
        /// has run.
        /// </summary>
        private static string _DLLFilePath = "";
        public static string DLLFilePath
        {
            get { return _DLLFilePath; }
        }

        #endregion

        /// <summary>
        /// Provider class for DLL functions
        /// </summary>
        static DLLProvider()
        {
            // Runs once per application domain before any static member is used, so every wrapper
            // below can rely on the library having been located.
            MakeDLLAccessible();
        }

        /// <summary>
        /// Perform of one level direct FT on given data array/matrix, uses pointsPerBase per base
        /// </summary>
        /// <param name="dataArray">given source data</param>
        /// <param name="pointsPerBase">count of points per one base</param>
        /// <returns>byte array of components</returns>
        public static byte[] DirectFuzzyTransformation(byte[] dataArray, int pointsPerBase)
        {
            byte[] components = FTransformDLLProxy.FTransformByte.DirectFuzzyTransformation(dataArray, pointsPerBase);
            return components;
        }

        /// <summary>
        /// Perform of one level direct FT on given 2D data array/matrix, uses pointsPerBase per base
        /// </summary>
        /// <param name="dataArray">given source data</param>
        /// <param name="rows">number of rows in image/matrix</param>
        /// <param name="columns">number of columns in image/matrix</param>
        /// <param name="pointsPerBase">count of points per one base</param>
        /// <returns>byte array of components</returns>
        public static byte[] DirectFuzzyTransformation2D(byte[] dataArray, int rows, int columns, int pointsPerBase)
        {
            byte[] components = FTransformDLLProxy.FTransformByte.DirectFuzzyTransformation2DByPointsPerBase(dataArray, rows, columns, pointsPerBase);
            return components;
        }

        /// <summary>
        /// byte unsafe function
        /// </summary>
        public static byte[] DirectFuzzyTransformation2DByNumberOfComponents(byte[] dataArray, int rows, int columns, int numberOfComponentsPerDimension)
        {
            // The byte overload widens each value to double, runs the double transform, and then
            // narrows the result back with a plain cast. Results outside 0..255 are not clamped,
            // and fractions are truncated.
            byte[] components;
            double[] tmpData = new double[dataArray.Length];
            for (int i = 0; i < dataArray.Length; i++)
            {
                tmpData[i] = dataArray[i];
            }
            double[] tmpComps = DirectFuzzyTransformation2DByNumberOfComponents(tmpData, rows, columns, numberOfComponentsPerDimension);

            components = new byte[tmpComps.Length];
            for (int i = 0; i < components.Length; i++)
            {
                components[i] = (byte)tmpComps[i];
            }
            return components;
        }

        /// <summary>
        /// Perform of one level direct FT on given 2D data array/matrix, uses given number of components per dimension
        /// </summary>
        /// <param name="dataArray">given source data</param>
        /// <param name="rows">number of rows in image/matrix</param>
        /// <param name="columns">number of columns in image/matrix</param>
        /// <param name="numberOfComponentsPerDimension">number of components per one dimension</param>
        /// <returns>double array of components</returns>
        public static double[] DirectFuzzyTransformation2DByNumberOfComponents(double[] dataArray, int rows, int columns, int numberOfComponentsPerDimension)
        {
            // Fewer than two components per dimension is rejected here, before the native call.
            if (numberOfComponentsPerDimension < 2)
                throw new ArgumentException("Number of components per dimension must be >= 2!", "numberOfComponentsPerDimension");

            double[] components = FTransformDLLProxy.FTransformDouble.DirectFuzzyTransformation2DByNumberOfComponents(dataArray, rows, columns, numberOfComponentsPerDimension);
            return components;
        }
        
        /// <summary>
        /// Perform of one level inverse FT on given data array/matrix, uses pointsPerBase per base
        /// </summary>
        /// <param name="componentsArray">given components</param>
        /// <param name="pointsPerBase">count of points per one base</param>
        /// <returns>byte array of approximates</returns>
        public static byte[] InverseFuzzyTransformation(byte[] componentsArray, int pointsPerBase, int fromValue, int toValue)
        {
            // The approximation covers the half-open range fromValue..toValue; for example, 10 and
            // 20 give 10 values.
            int arrayLength = toValue - fromValue;
            if (arrayLength <= 0) throw new ArgumentException("toValue must be greater than fromValue");

            // The native call alone decides the returned length.
            byte[] approxsArray = FTransformDLLProxy.FTransformByte.InverseFuzzyTransformation(componentsArray, pointsPerBase, fromValue, toValue);
            return approxsArray;
        }

        /// <summary>
        /// Perform of one level inverse FT on given 2D data array/matrix, uses pointsPerBase per base
        /// </summary>
        /// <param name="componentsArray">given components</param>
        /// <param name="pointsPerBase">count of points per one base</param>
        /// <returns>byte array of approximates</returns>
        public static byte[] InverseFuzzyTransformation2D(byte[] componentsArray, int resultImageArraySize, int rows, int columns, int pointsPerBase)
        {
            byte[] approxsArray = FTransformDLLProxy.FTransformByte.InverseFuzzyTransformation2DByPointsPerBase(componentsArray, resultImageArraySize, rows, columns, pointsPerBase);
            return approxsArray;
        }

        /// <summary>
        /// byte unsafe function
        /// </summary>
        public static byte[] InverseFuzzyTransformation2DByNumberOfComponents(byte[] componentsArray, int rows, int columns)
        {
            byte[] approxsArray;

            double[] tmpComps = new double[componentsArray.Length];
            for (int i = 0; i < componentsArray.Length; i++)
            {
                tmpComps[i] = componentsArray[i];
            }

            double[] finalResult = InverseFuzzyTransformation2DByNumberOfComponents(tmpComps, rows, columns);

            approxsArray = new byte[finalResult.Length];
            for (int i = 0; i < finalResult.Length; i++)
            {
                // Approximations are narrowed with a plain cast, without clamping to 0..255.
                approxsArray[i] = (byte)finalResult[i];
            }

            return approxsArray;
        }

        /// <summary>
        /// Perform of one level inverse FT on given 2D components array, number of components per dimension is taken from its size
        /// </summary>
        /// <param name="componentsArray">given components</param>
        /// <param name="rows">number of rows in image/matrix</param>
        /// <param name="columns">number of columns in image/matrix</param>
        /// <returns>double array of approximates</returns>
        public static double[] InverseFuzzyTransformation2DByNumberOfComponents(double[] componentsArray, int rows, int columns)
        {
            int resultImageArraySize = rows * columns;
            double[] approxsArray;
            // The component count per dimension is inferred from the array length, so the
            // components must form a square grid; for example, 16 components give 4 per dimension.
            double numberOfComponentsPerDimension = Math.Sqrt(componentsArray.Length);

            // This rejects non-square lengths such as 15, whose square root is not a whole number.
            if (Math.Ceiling(numberOfComponentsPerDimension) != numberOfComponentsPerDimension)
                throw new ArgumentException("Component array size must be a square power.", "componentsArray");

            approxsArray = FTransformDouble.InverseFuzzyTransformation2DByNumberOfComponents(componentsArray, resultImageArraySize, rows, columns);
            return approxsArray;
        }

        /// <summary>
        /// Does forward FT on given image and do HeightBound biggest coeficients, retruns mundber of components after performance
        /// Algorithm terminates after desired HeightBound biggest coeficients achieved
        /// </summary>
        /// <param name="dataArray">Unsigned image</param>
        /// <param name="cols">count of columns in image/matrix</param>
        /// <param name="rows">count of rows in image/matrix</param>
        /// <param name="pointsPerBase">Number of points used per one dimension</param>
        /// <returns>number of components achieved</returns>
        public static int ImageFTFilter(byte[] dataArray, int rows, int cols, int pointsPerBase)
        {
            return FTransformDLLProxy.FTransformByte.ImageFTFilter(dataArray, rows, cols, pointsPerBase);
        }

        /// <summary>
        /// Counts number of components for given given data array from FT with given pointsPerBase
        /// </summary>
        /// <param name="dataArraySize">Size of data array</param>
        /// <param name="pointsPerBase">pointsPerBase determining number of result components</param>
        /// <returns>expected number of components</returns>
        public static int CountNumberOfComponents(int dataArraySize, int pointsPerBase)
        {
            return FTransformByte.CountNumberOfComponents(dataArraySize, pointsPerBase);
        }

        /// <summary>
        /// Counts number of components for given given 2D data array from FT with given pointsPerBase
        /// </summary>
        /// <param name="rows">number of rows in image/matrix</param>
        /// <param name="cols">number of columns in image/matrix</param>
        /// <param name="pointsPerBase">pointsPerBase determining number of result components</param>
        /// <returns>expected number of components</returns>
        public static int CountNumberOfComponents2D(int rows, int cols, int pointsPerBase)
        {
            return FTransformByte.CountNumberOfComponents2D(rows, cols, pointsPerBase);
        }

        private static void MakeDLLAccessible()
        {
            // Searches the startup folder first and then the fallback paths; the returned path is
            // stored for DLLFilePath.
            _DLLFilePath = AccessManager.MakeDLLAccessable(Application.StartupPath, otherDLLPaths);
        }
    }
}
