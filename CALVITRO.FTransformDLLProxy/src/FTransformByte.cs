using CALVITRO.FTransformDLLProxy;
using System;

namespace CALVITRO.FTransformDLLProxy
{
	/// <summary>
	/// A wrapper around the C++, unmanaged, fast implemenation of F-Transform
	/// <para>
	/// This class is a wrapper around the native F-Transform Library. Lots of care of integer values was taken using the the P/Invoke... 
	/// Conversion of integers is mostly not a prblem in most cases.
	/// </para>
	/// <para>
	/// The most important this to know about this class is the DLL inclusion strategy. For this class the .dll should be located somewhere in the PATH environment. 
	/// Alternatively .dll file may be located in either the application startup path or any of the pats avaliable in the paths array.
	/// Dictated by the .NET type loader policies the AccessManager.MakeDLLAccessable() is not executed automatically. It must be called before any attempt to call any methods of this class. See it's documentation for details.
	/// </para>
	/// </summary>
	public class FTransformByte
	{
		private const int EMPTY = 0;

		/// <summary>
		/// This is static shared state, so setting it affects every caller in the process. When
		/// true, every byte method ends with a full GC.Collect to reclaim the temporary double
		/// buffers.
		/// </summary>
		private static bool _ForceGarbageCollector;
		public static bool ForceGarbageCollector
		{
			get { return FTransformByte._ForceGarbageCollector; }
			set { FTransformByte._ForceGarbageCollector = value; }
		}

		#region Direct F-Transform
		/// <summary>
		/// Conducts F-Transdorm on one dimensional byte array given the points per base.
		/// </summary>
		/// <param name="dataArray">Original data byte array used to for the direct F-Transform</param>
		/// <param name="pointsPerBase">Number of data points that should used to for one component, PointsPerBaseMIN given in CALVITRO.FTransformDLLProxy.AlgorithmParametersAllowedValues class</param>
		/// <returns>F-transformed data as a byte array</returns>
		public static byte[] DirectFuzzyTransformation(byte[] dataArray, int pointsPerBase)
		{
			int statusCode;

			// Obtain the number of components, which caluclate how the data should be divided into half-overlapping intervals
			int numberOfComponents = FTransformByte.CountNumberOfComponents(dataArray.Length, pointsPerBase);

			// Create the storage for the transformed byte array and c++ unmanaged's level double array and invoke the unmanaged code
			byte[] transformedArray = null;
			double[] doubleTransformedArray = null;

			// The native library works only on double, so the byte data is widened to a temporary
			// double copy of the same length.
			double[] doubleDataArray = ByteArrayToDoubleArray(dataArray);

			doubleTransformedArray = new double[numberOfComponents];

			// dataArray.Length equals doubleDataArray.Length, because the conversion keeps the
			// length.
			statusCode = Proxy._directFTransform(ref doubleDataArray[0], dataArray.Length, pointsPerBase, ref doubleTransformedArray[0],
				doubleTransformedArray.Length);

			// See documentation to CALVITRO.FTransformDLLProxy.Proxy for more information about exception
			Proxy.CheckForExceptions(statusCode, "FTransformByte.DirectFuzzyTransformation");

			// Convert the transformed data back to a byte array, which will later be encoded to png
			transformedArray = DoubleArrayToByteArray(doubleTransformedArray);

			// The locals are set to null only so that the optional GC.Collect below can reclaim
			// the double buffers before the method returns.
			doubleDataArray = null;
			doubleTransformedArray = null;
			if (_ForceGarbageCollector)
			{
				GC.Collect();
			}
			
			return transformedArray;
		}

		/// <summary>
		/// Conducts F-Transdorm on two dimensional byte array given the points per base.
		/// </summary>
		/// <param name="dataArray">Original data byte array used to for the direct F-Transform</param>
		/// <param name="rows">Number of rows</param>
		/// <param name="columns">Number of columsn</param>
		/// <param name="pointsPerBase">Number of data points that should used to for one component, PointsPerBaseMIN given in CALVITRO.FTransformDLLProxy.AlgorithmParametersAllowedValues class</param>
		/// <returns>F-transformed data as a byte array</returns>
		public static byte[] DirectFuzzyTransformation2DByPointsPerBase(byte[] dataArray, int rows, int columns, int pointsPerBase)
		{
			int statusCode;

			// Obtain the number of components, which caluclate how the data should be divided into half-overlapping intervals
			int numberOfComponents = FTransformByte.CountNumberOfComponents2D(rows, columns, pointsPerBase);

			// Create the storage for the transformed byte array and c++ unmanaged's level double array and invoke the unmanaged code
			byte[] transformedArray = null;
			double[] doubleTransformedArray = null;

			double[] doubleDataArray = ByteArrayToDoubleArray(dataArray);

			doubleTransformedArray = new double[numberOfComponents];

			// Because component count depends on the points per base (which is an input to _directFTransform2D()), 
			// we pass 0 for n_parts input
			statusCode = Proxy._directFTransform2D(ref doubleDataArray[0], ref doubleTransformedArray[0], rows, columns, 0, pointsPerBase, dataArray.Length, doubleTransformedArray.Length);

			// See documentation to CALVITRO.FTransformDLLProxy.Proxy for more information about exception
			Proxy.CheckForExceptions(statusCode, "FTransformByte.DirectFuzzyTransformation2DByPointsPerBase");

			// Convert the transformed data back to a byte array, which will later be encoded to png
			transformedArray = DoubleArrayToByteArray(doubleTransformedArray);

			doubleDataArray = null;
			doubleTransformedArray = null;
			if (_ForceGarbageCollector)
			{
				GC.Collect();
			}
			
			// Return the result
			return transformedArray;
		}

		/// <summary>
		/// Conducts F-Transdorm on two dimensional byte array given the number of components per dimension.
		/// </summary>
		/// <param name="dataArray">Original data byte array used to for the direct F-Transform</param>
		/// <param name="rows">Number of rows</param>
		/// <param name="columns">Number of columsn</param>
		/// <param name="numberOfComponentsPerDimension">a  = 2^a, a = number of components per row, a = number of components per column</param>
		/// <returns>F-transformed data as a byte array</returns>
		public static byte[] DirectFuzzyTransformation2DByNumberOfComponents(byte[] dataArray, int rows, int columns, int numberOfComponentsPerDimension)
		{
			int statusCode;

			// Obtain the number of components, which caluclate how the data should be divided into half-overlapping intervals
			int numberOfComponents = (int)Math.Pow(numberOfComponentsPerDimension, 2);

			// Create the storage for the transformed byte array and c++ unmanaged's level double array and invoke the unmanaged code
			byte[] transformedArray = null;
			double[] doubleTransformedArray = null;

			// The byte data is converted before the argument check, so invalid input still costs
			// one full copy before the exception.
			double[] doubleDataArray = ByteArrayToDoubleArray(dataArray);

			// Zero components wouldn't make sense, less than 2 is wrong since we don't use points per base here...
			if (numberOfComponentsPerDimension < 2)
			{
				throw new ArgumentException("Number of components per dimension must be >= 2!", "numberOfComponentsPerDimension");
			}
			doubleTransformedArray = new double[numberOfComponents];

			statusCode = Proxy._directFTransform2D(ref doubleDataArray[0], ref doubleTransformedArray[0], rows, columns, numberOfComponentsPerDimension - 1, 0,
				dataArray.Length, doubleTransformedArray.Length);

			// See documentation to CALVITRO.FTransformDLLProxy.Proxy for more information about exception
			Proxy.CheckForExceptions(statusCode, "FTransformByte.DirectFuzzyTransformation2DByNumberOfComponents");

			// Convert the transformed data back to a byte array, which will later be encoded to png
			transformedArray = DoubleArrayToByteArray(doubleTransformedArray);

			doubleDataArray = null;
			doubleTransformedArray = null;
			if (_ForceGarbageCollector)
			{
				GC.Collect();
			}
			
			// Return the result
			return transformedArray;
		}
		#endregion

		#region Inverse F-Transform
		/// <summary>
		/// Conducts Inverse-F-Transdorm on one dimensional byte arrayof components given the points per base and range.
		/// </summary>
		/// <param name="componentsArray">Components byte array resulted from direct F-Transform</param>
		/// <param name="pointsPerBase">Number of data points that must have been used originally to for one component, PointsPerBaseMIN given in CALVITRO.FTransformDLLProxy.AlgorithmParametersAllowedValues class</param>
		/// <param name="fromValue">Lower bound of numerical range</param>
		/// <param name="toValue">Upper bound of numerical range</param>
		/// <returns>Transformed back data as a byte array</returns>
		public static byte[] InverseFuzzyTransformation(byte[] componentsArray, int pointsPerBase, int fromValue, int toValue)
		{
			int rangeSize = toValue - fromValue;
			byte[] inverseTransformedArray = null;
			if (rangeSize <= 0)
			{
				throw new ArgumentException("toValue must be greater than fromValue");
			}
			// The same half-open range rule applies as in the double version. Each point is
			// computed in double and converted to byte only once at the end, so there is no
			// rounding between points.
			double[] doubleComponentsArray = ByteArrayToDoubleArray(componentsArray);
			double[] doubleTransformedArray = new double[rangeSize];
			for (int i = 0; i < rangeSize; i++)
			{
				doubleTransformedArray[i] = FTransformDouble.InverseFuzzyTransformation(doubleComponentsArray, pointsPerBase, i + fromValue);
			}

			// Convert the transformed data back to a byte array, which is to be written not encoded in DG, which is the end of the process
			inverseTransformedArray = DoubleArrayToByteArray(doubleTransformedArray);

			doubleComponentsArray = null;
			doubleTransformedArray = null;
			if (_ForceGarbageCollector)
			{
				GC.Collect();
			}
			
			return inverseTransformedArray;
		}

		/// <summary>
		/// Conducts Inverse-F-Transdorm on two dimensional byte array given the points per base and component count inforamtion.
		/// </summary>
		/// <param name="componentsArray">Components data byte array used to for the inverse F-Transform</param>
		/// <param name="resultImageArraySize">Size of the inverse transformed data, simply rows X columns</param>
		/// <param name="rows">Number of rows</param>
		/// <param name="columns">Number of columsn</param>
		/// <param name="pointsPerBase">Number of data points that should used to for one component, PointsPerBaseMIN given in CALVITRO.FTransformDLLProxy.AlgorithmParametersAllowedValues class</param>
		/// <returns>Inverse F-transformed data as a byte array</returns>
		public static byte[] InverseFuzzyTransformation2DByPointsPerBase(byte[] componentsArray, int resultImageArraySize, int rows, int columns, int pointsPerBase)
		{
			// Create an arrays for the inverse-F-Transformed data, both byte and c++ unmanaged's level double (reason for the latter see below)
			double[] initialData = new double[resultImageArraySize];

			int statusCode = 0;

			// The components stored as bytes were already truncated by the direct transform, so
			// the reconstruction works from those truncated values.
			double[] doubleComponentsArray = ByteArrayToDoubleArray(componentsArray);

			// Invoke the unmanaged code for Inverse-F-Transform
			statusCode = Proxy._inverseFTransform2D(ref initialData[0]
				, ref doubleComponentsArray[0]
				, rows
				, columns
				, 0
				, pointsPerBase
				, initialData.Length
				, doubleComponentsArray.Length);

			// See documentation to CALVITRO.FTransformDLLProxy.Proxy for more information about exception
			Proxy.CheckForExceptions(statusCode, "FTransformByte.InverseFuzzyTransformation2DByPointsPerBase");

			// Convert the transformed data back to a byte array, which is to be written not encoded in DG, which is the end of the process
			byte[] inverseTransformedArray = DoubleArrayToByteArray(initialData);

			initialData = null;
			doubleComponentsArray = null;
			if (_ForceGarbageCollector)
			{
				GC.Collect();
			}
			
			return inverseTransformedArray;
		}

		/// <summary>
		/// Conducts Inverse-F-Transdorm on two dimensional byte array given the points per base and component count inforamtion.
		/// </summary>
		/// <param name="componentsArray">Components data byte array used to for the inverse F-Transform</param>
		/// <param name="resultImageArraySize">Size of the inverse transformed data, simply rows X columns</param>
		/// <param name="rows">Number of rows</param>
		/// <param name="columns">Number of columsn</param>
		/// <returns>Inverse F-transformed data as a byte array</returns>
		public static byte[] InverseFuzzyTransformation2DByNumberOfComponents(byte[] componentsArray, int resultImageArraySize, int rows, int columns)
		{
			// Create an arrays for the inverse-F-Transformed data, both byte and c++ unmanaged's level double (reason for the latter see below)
			double[] initialData = new double[resultImageArraySize];

			int statusCode = 0;

			// Calculate the number of components per dimension (row and col) to pass for the Proxy._inverseFTransform2D
			int numberOfComponentsPerDimension;

			// The square check runs on the byte array length before any conversion. There is no
			// single-component constant shortcut here as there is in the double version, so a
			// length of 1 reaches the native call with n_parts = 0.
			double tempValue = Math.Sqrt(componentsArray.Length);
			if (Math.Ceiling(tempValue) != tempValue)
			{
				throw new ArgumentException("Component array size must be a square power.", "componentsArray");
			}
			else
			{
				numberOfComponentsPerDimension = (int)tempValue;
			}

			double[] doubleComponentsArray = ByteArrayToDoubleArray(componentsArray);

			// Invoke the unmanaged code for Inverse-F-Transform
			statusCode = Proxy._inverseFTransform2D(ref initialData[0]
				, ref doubleComponentsArray[0]
				, rows
				, columns
				, numberOfComponentsPerDimension - 1
				, 0
				, initialData.Length
				, doubleComponentsArray.Length);

			// See documentation to CALVITRO.FTransformDLLProxy.Proxy for more information about exception
			Proxy.CheckForExceptions(statusCode, "FTransformByte.InverseFuzzyTransformation2DByNumberOfComponents");

			// Convert the transformed data back to a byte array, which is to be written not encoded in DG, which is the end of the process
			byte[] inverseTransformedArray = DoubleArrayToByteArray(initialData);

			initialData = null;
			doubleComponentsArray = null;
			if (_ForceGarbageCollector)
			{
				GC.Collect();
			}
			
			return inverseTransformedArray;
		}

		#endregion

		#region Image Filter
		/// <summary>
		/// Conducts Image Filter F-Transdorm on two dimensional byte array given the points per base and component count inforamtion.
		/// </summary>
		/// <param name="dataArray">Data byte array used to for the Image Filter F-Transform, filtered in place</param>
		/// <param name="rows">Number of rows</param>
		/// <param name="cols">Number of columsn</param>
		/// <param name="pointsPerBase">Number of data points that should used to for one component, PointsPerBaseMIN given in CALVITRO.FTransformDLLProxy.AlgorithmParametersAllowedValues class</param>
		/// <returns>Status code of the unmanaged call</returns>
		public static int ImageFTFilter(byte[] dataArray, int rows, int cols, int pointsPerBase)
		{
			int statusCode = 0;
			// Convert to double datawhe for the C++ incompatiable with .NET Byte array
			double[] doubleArray = ByteArrayToDoubleArray(dataArray);

			// Invoke the Image Filter F-Transform unmanaged code
			statusCode = Proxy._imageFTFilter(ref doubleArray[0], rows, cols, pointsPerBase);

			// See documentation to CALVITRO.FTransformDLLProxy.Proxy for more information about exception
			Proxy.CheckForExceptions(statusCode, "ImageFTFilter");

			// Convert the transformed data back into the caller's byte array
			DoubleArrayToByteArray(doubleArray).CopyTo(dataArray, 0);

			doubleArray = null;
			if (_ForceGarbageCollector)
			{
				GC.Collect();
			}
			
			return statusCode;
		}
		#endregion

		#region Components count computaiton
		/// <summary>
		/// Calculates how many components will exist given the size of data array and the number of points per component.
		/// </summary>
		/// <param name="dataArraySize">Size of the data array, which will be F-transformed</param>
		/// <param name="pointsPerBase">Number of data points that should used to for one component, PointsPerBaseMIN given in CALVITRO.FTransformDLLProxy.AlgorithmParametersAllowedValues class</param>
		/// <returns>Size of the component F-transformed data byte array</returns>
		public static int CountNumberOfComponents(int dataArraySize, int pointsPerBase)
		{
			return Proxy._computeNumberOfComponents(dataArraySize, pointsPerBase);
		}

		/// <summary>
		/// Calculates how many components will exist given two dimenions, and the number of points per component.
		/// Rows and Columns should be the original image dimensions
		/// </summary>
		/// <param name="rows">Rows dimension</param>
		/// <param name="cols">Cols dimension</param>
		/// <param name="pointsPerBase">Number of data points that should used to for one component, PointsPerBaseMIN given in CALVITRO.FTransformDLLProxy.AlgorithmParametersAllowedValues class</param>
		/// <returns>Size of the component F-transformed data byte array</returns>
		public static int CountNumberOfComponents2D(int rows, int cols, int pointsPerBase)
		{
			// 1 dimension first
			int rowCount = CountNumberOfComponents(rows, pointsPerBase);
			int colCount = CountNumberOfComponents(cols, pointsPerBase);

			return rowCount * colCount;
		}
		#endregion

		#region Byte <--> double conversion 
		/// <summary>
		/// Byte <--> double conversion isn't really significant, since the data information doesn't really decrease in resolution (it seems)
		/// The max - min value though can be quite large, thus byte will not be able to hold it. The double array size of component must match the byte array size
		/// </summary>
		/// <param name="source">The array of doubles to be converted to byte array</param>
		/// <returns>Byte array, where the double array has been cast to byte</returns>
		private static byte[] DoubleArrayToByteArray(double[] source)
		{
			byte[] target = new byte[source.Length];
			for (int i = 0; i < source.Length; i++)
			{
				// Casting through int truncates the fraction, and the byte cast keeps the low 8
				// bits without a check in the default unchecked context, e.g. 300.7 becomes 300
				// and then 44. NaN and out-of-range doubles give an unspecified int.
				target[i] = (byte)(int)source[i];
			}
			return target;
		}

		/// <summary>
		/// Byte <--> double conversion isn't really significant, since the data information doesn't really decrease in resolution (it seems)
		/// The max - min value though can be quite large, thus byte will not be able to hold it. The double array size of component must match the byte array size
		/// </summary>
		/// <param name="source">The array of bytes to be converted to double array</param>
		/// <returns>Double array, constructed by simply dumping the byte values into the double array, no decimal numbers produced</returns>
		private static double[] ByteArrayToDoubleArray(byte[] source)
		{
			double[] target = new double[source.Length];
			for (int i = 0; i < source.Length; i++)
			{
				// The conversion is exact, because every byte value from 0 to 255 fits in a
				// double.
				target[i] = source[i];
			}
			return target;
		}
		#endregion
	}
}
