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
	public class FTransformDouble
	{
		private const int EMPTY = 0;


		#region Direct F-Transform
		/// <summary>
		/// Conducts F-Transdorm on one dimensional double array given the points per base.
		/// </summary>
		/// <param name="dataArray">Original data array used to for the direct F-Transform</param>
		/// <param name="pointsPerBase">Number of data points that should used to for one component, PointsPerBaseMIN given in CALVITRO.FTransformDLLProxy.AlgorithmParametersAllowedValues class</param>
		/// <returns>F-transformed data as a double array</returns>
		public static double[] DirectFuzzyTransformation(double[] dataArray, int pointsPerBase)
		{
			// The status code is checked right after the native call, so a nonzero code is turned
			// into an exception and no partly filled array is returned.
			int statusCode;

			// Obtain the number of components, which caluclate how the data should be divided into half-overlapping intervals
			int numberOfComponents = FTransformDouble.CountNumberOfComponents(dataArray.Length, pointsPerBase);

			// Create the storage for the transformed double array and invoke the unmanaged code
			double[] transformedArray = null;
			transformedArray = new double[numberOfComponents];

			// Passing ref to element 0 pins the array and hands the native side its start address,
			// so an empty dataArray throws IndexOutOfRangeException here before any native call.
			// transformedArray must already have the length reported by the native component
			// count, because that length is passed as a size the native code checks.
			statusCode = Proxy._directFTransform(ref dataArray[0], dataArray.Length, pointsPerBase, ref transformedArray[0], transformedArray.Length);

			// See documentation to CALVITRO.FTransformDLLProxy.Proxy for more information about exception
			Proxy.CheckForExceptions(statusCode, "FTransformDouble.DirectFuzzyTransformation");

			// Return the result
			return transformedArray;
		}

		/// <summary>
		/// Conducts F-Transdorm on two dimensional double array given the points per base.
		/// </summary>
		/// <param name="dataArray">Original data array used to for the direct F-Transform</param>
		/// <param name="rows">Number of rows</param>
		/// <param name="columns">Number of columsn</param>
		/// <param name="pointsPerBase">Number of data points that should used to for one component, PointsPerBaseMIN given in CALVITRO.FTransformDLLProxy.AlgorithmParametersAllowedValues class</param>
		/// <returns>F-transformed data as a double array</returns>
		public static double[] DirectFuzzyTransformation2DByPointsPerBase(double[] dataArray, int rows, int columns, int pointsPerBase)
		{
			// The component count is the product of the per-dimension counts, e.g. if rows and
			// columns each give 5 components, the output holds 25 values in one flat array.
			int statusCode;

			// Obtain the number of components, which caluclate how the data should be divided into half-overlapping intervals
			int numberOfComponents = FTransformDouble.CountNumberOfComponents2D(rows, columns, pointsPerBase);

			// Create the storage for the transformed double array and invoke the unmanaged code
			double[] transformedArray = null;
			// The array is sized before the call because the native side writes into managed
			// memory and does not allocate. A wrong length is reported as a nonzero status, not as
			// a resize.
			transformedArray = new double[numberOfComponents];

			// Because component count depends on the points per base (which is an input to _directFTransform2D()), 
			// we pass 0 for n_parts input
			statusCode = Proxy._directFTransform2D(ref dataArray[0], ref transformedArray[0], rows, columns, 0, pointsPerBase, dataArray.Length, transformedArray.Length);

			// See documentation to CALVITRO.FTransformDLLProxy.Proxy for more information about exception
			Proxy.CheckForExceptions(statusCode, "FTransformDouble.DirectFuzzyTransformation2DByPointsPerBase");

			// Return the result
			return transformedArray;
		}

		/// <summary>
		/// Conducts F-Transdorm on two dimensional double array given the number of components per dimension.
		/// </summary>
		/// <param name="dataArray">Original data array used to for the direct F-Transform</param>
		/// <param name="rows">Number of rows</param>
		/// <param name="columns">Number of columsn</param>
		/// <param name="numberOfComponentsPerDimension">a  = 2^a, a = number of components per row, a = number of components per column</param>
		/// <returns>F-transformed data as a double array</returns>
		public static double[] DirectFuzzyTransformation2DByNumberOfComponents(double[] dataArray, int rows, int columns, int numberOfComponentsPerDimension)
		{
			int statusCode;

			// Obtain the number of components, which caluclate how the data should be divided into half-overlapping intervals
			int numberOfComponents = (int)Math.Pow(numberOfComponentsPerDimension, 2);
			double[] transformedArray = null;

			// Zero components wouldn't make sense, one component is ok but special case in unamanaged code.
			if (numberOfComponentsPerDimension < 1)
			{
				// This check comes after the Pow call, but Pow does not throw, so the order has no
				// effect. Zero or negative input is rejected before any array is allocated.
				throw new ArgumentException("Number of components per dimension must be >= 1!", "numberOfComponentsPerDimension");
			}
			else if (numberOfComponentsPerDimension == 1)
			{
				// With one component the result is the plain mean of all values, e.g. data {2, 4,
				// 6} gives 4. The native call is skipped because n_parts would be 0, and 0 means
				// "use points per base" to the native side.
				transformedArray = new double[1];
				double sum = 0;
				foreach (double dataValue in dataArray)
				{
					sum += dataValue;
				}
				// An empty dataArray gives 0/0, which is NaN for doubles. No exception is thrown
				// on this path.
				transformedArray[0] = sum / dataArray.Length;
			}
			else
			{
				// Create the storage for the transformed double array and invoke the unmanaged code
				transformedArray = new double[numberOfComponents];

				// n_parts is the number of components per dimension minus one, and points_per_base
				// is 0, so the native side derives the intervals from the parts count. For
				// example, 4 components per dimension passes n_parts = 3.
				statusCode = Proxy._directFTransform2D(ref dataArray[0]
					, ref transformedArray[0]
					, rows
					, columns
					, numberOfComponentsPerDimension - 1
					, 0
					, dataArray.Length
					, transformedArray.Length);

				// See documentation to CALVITRO.FTransformDLLProxy.Proxy for more information about exception
				Proxy.CheckForExceptions(statusCode, "FTransformDouble.DirectFuzzyTransformation2DByNumberOfComponents");
			}

			// Return the result
			return transformedArray;
		}
		#endregion

		#region Inverse F-Transform
		/// <summary>
		/// Conducts Inverse-F-Transdorm on one dimensional double arrayof components given the points per base and range.
		/// </summary>
		/// <param name="componentsArray">Components double array resulted from direct F-Transform</param>
		/// <param name="pointsPerBase">Number of data points that must have been used originally to for one component, PointsPerBaseMIN given in CALVITRO.FTransformDLLProxy.AlgorithmParametersAllowedValues class</param>
		/// <param name="fromValue">Lower bound of numerical range</param>
		/// <param name="toValue">Upper bound of numerical range</param>
		/// <returns>Transformed back data as a double array</returns>
		public static double[] InverseFuzzyTransformation(double[] componentsArray, int pointsPerBase, int fromValue, int toValue)
		{
			// The range is half-open, [fromValue, toValue), e.g. 3..7 evaluates points 3, 4, 5 and
			// 6. Any range that is empty or reversed is rejected.
			int rangeSize = toValue - fromValue;
			if (rangeSize <= 0)
			{
				throw new ArgumentException("toValue must be greater than fromValue");
			}
			double[] inverseTransformedArray = new double[rangeSize];
			for (int i = 0; i < rangeSize; i++)
			{
				// Each point makes a separate native call, so the cost grows linearly with
				// rangeSize.
				inverseTransformedArray[i] = FTransformDouble.InverseFuzzyTransformation(componentsArray, pointsPerBase, i + fromValue);
			}
			return inverseTransformedArray;
		}

		/// <summary>
		/// Conducts Inverse-F-Transdorm on one dimensional double arrayof components given the points per base and range.
		/// </summary>
		/// <param name="componentsArray">Components double array resulted from direct F-Transform</param>
		/// <param name="pointsPerBase">Number of data points that must have been used originally to for one component, PointsPerBaseMIN given in CALVITRO.FTransformDLLProxy.AlgorithmParametersAllowedValues class</param>
		/// <param name="value">value for which to conduct the transformation</param>
		/// <returns>Transformed back data point</returns>
		public static double InverseFuzzyTransformation(double[] componentsArray, int pointsPerBase, int value)
		{
			// This native function returns the value directly and has no status code, so no error
			// check is possible here. An empty componentsArray throws at the ref to element 0.
			return Proxy._inverseFTransform(ref componentsArray[0], componentsArray.Length, pointsPerBase, value);
		}

		/// <summary>
		/// Conducts Inverse-F-Transdorm on two dimensional double array given the points per base and component count inforamtion.
		/// </summary>
		/// <param name="componentsArray">Components data array used to for the inverse F-Transform</param>
		/// <param name="resultImageArraySize">Size of the inverse transformed data, simply rows X columns</param>
		/// <param name="rows">Number of rows</param>
		/// <param name="columns">Number of columsn</param>
		/// <param name="pointsPerBase">Number of data points that should used to for one component, PointsPerBaseMIN given in CALVITRO.FTransformDLLProxy.AlgorithmParametersAllowedValues class</param>
		/// <returns>Inverse F-transformed data as a double array</returns>
		public static double[] InverseFuzzyTransformation2DByPointsPerBase(double[] componentsArray, int resultImageArraySize, int rows, int columns, int pointsPerBase)
		{
			// The caller supplies the output size, and it should be rows*columns. The native side
			// receives this length as a check and reports a mismatch through the status code.
			double[] initialData = new double[resultImageArraySize];
			int statusCode = 0;
			statusCode = Proxy._inverseFTransform2D(ref initialData[0]
				, ref componentsArray[0]
				, rows
				, columns
				, 0
				, pointsPerBase
				, initialData.Length
				, componentsArray.Length);

			// See documentation to CALVITRO.FTransformDLLProxy.Proxy for more information about exception
			Proxy.CheckForExceptions(statusCode, "FTransformDouble.InverseFuzzyTransformation2DByPointsPerBase");

			return initialData;
		}

		/// <summary>
		/// Conducts Inverse-F-Transdorm on two dimensional double array given the points per base and component count inforamtion.
		/// </summary>
		/// <param name="componentsArray">Components data array used to for the inverse F-Transform</param>
		/// <param name="resultImageArraySize">Size of the inverse transformed data, simply rows X columns</param>
		/// <param name="rows">Number of rows</param>
		/// <param name="columns">Number of columsn</param>
		/// <returns>Inverse F-transformed data as a double array</returns>
		public static double[] InverseFuzzyTransformation2DByNumberOfComponents(double[] componentsArray, int resultImageArraySize, int rows, int columns)
		{
			// A single component means a constant image, so every pixel gets that value. This
			// mirrors the one-component case in the direct transform and skips the native call,
			// which cannot take n_parts = 0 for this meaning.
			double[] initialData = new double[resultImageArraySize];
			int statusCode = 0;
			if (componentsArray.Length == 1)
			{
				for (int i = 0; i < resultImageArraySize; i++)
				{
					initialData[i] = componentsArray[0];
				}
			}
			else
			{
				int numberOfComponentsPerDimension;
				// The components per dimension are recovered from the array length, e.g. 16
				// components gives 4 per dimension, which is passed as n_parts = 3. A non-square
				// length such as 12 is rejected.
				double tempValue = Math.Sqrt(componentsArray.Length);
				if (Math.Ceiling(tempValue) != tempValue)
				{
					throw new ArgumentException("Component array size must be a square power.", "componentsArray");
				}
				else
				{
					numberOfComponentsPerDimension = (int)tempValue;
				}
				statusCode = Proxy._inverseFTransform2D(ref initialData[0]
					, ref componentsArray[0]
					, rows
					, columns
					, numberOfComponentsPerDimension - 1
					, 0
					, initialData.Length
					, componentsArray.Length);

				// See documentation to CALVITRO.FTransformDLLProxy.Proxy for more information about exception
				Proxy.CheckForExceptions(statusCode, "FTransformDouble.InverseFuzzyTransformation2DByNumberOfComponents");
			}
			return initialData;
		}

		#endregion

		#region Image Filter
		/// <summary>
		/// Conducts Image Filter F-Transdorm on two dimensional double array given the points per base and component count inforamtion.
		/// </summary>
		/// <param name="dataArray">Data array used to for the Image Filter F-Transform, filtered in place</param>
		/// <param name="rows">Number of rows</param>
		/// <param name="cols">Number of columsn</param>
		/// <param name="pointsPerBase">Number of data points that should used to for one component, PointsPerBaseMIN given in CALVITRO.FTransformDLLProxy.AlgorithmParametersAllowedValues class</param>
		/// <returns>Status code of the unmanaged call</returns>
		public static int ImageFTFilter(double[] dataArray, int rows, int cols, int pointsPerBase)
		{
			int statusCode;
			// The native filter overwrites dataArray in place. The returned status is always 0,
			// because CheckForExceptions throws on any other value.
			statusCode = Proxy._imageFTFilter(ref dataArray[0], rows, cols, pointsPerBase);
			// See documentation to CALVITRO.FTransformDLLProxy.Proxy for more information about exception
			Proxy.CheckForExceptions(statusCode, "ImageFTFilter");

			return statusCode;
		}
		#endregion

		#region Components count computaiton
		/// <summary>
		/// Calculates how many components will exist given the size of data array and the number of points per component.
		/// </summary>
		/// <param name="dataArraySize">Size of the data array, which will be F-transformed</param>
		/// <param name="pointsPerBase">Number of data points that should used to for one component, PointsPerBaseMIN given in CALVITRO.FTransformDLLProxy.AlgorithmParametersAllowedValues class</param>
		/// <returns>Size of the component F-transformed data array</returns>
		public static int CountNumberOfComponents(int dataArraySize, int pointsPerBase)
		{
			// The count comes from the native library so that managed buffers match exactly what
			// the native transform expects.
			return Proxy._computeNumberOfComponents(dataArraySize, pointsPerBase);
		}

		/// <summary>
		/// Calculates how many components will exist given two dimenions, and the number of points per component.
		/// Rows and Columns should be the original image dimensions
		/// </summary>
		/// <param name="rows">Rows dimension</param>
		/// <param name="cols">Cols dimension</param>
		/// <param name="pointsPerBase">Number of data points that should used to for one component, PointsPerBaseMIN given in CALVITRO.FTransformDLLProxy.AlgorithmParametersAllowedValues class</param>
		/// <returns>Size of the component F-transformed data array</returns>
		public static int CountNumberOfComponents2D(int rows, int cols, int pointsPerBase)
		{
			// 1 dimension first
			int rowCount = CountNumberOfComponents(rows, pointsPerBase);
			int colCount = CountNumberOfComponents(cols, pointsPerBase);

			// Rows and columns are counted independently with the same pointsPerBase, and the 2D
			// component count is their product.
			return rowCount * colCount;
		}
		#endregion
	}
}
