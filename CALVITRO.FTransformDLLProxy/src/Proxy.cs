using System;

namespace CALVITRO.FTransformDLLProxy
{
	/// <summary>
	/// These entry points are the mangled C++ names, so the native functions are bound by exact
	/// signature. Changing a parameter type on either side breaks the lookup at first call with
	/// EntryPointNotFoundException.
	/// </summary>
	internal class Proxy
	{
		internal const string DLLFILENAME = "f_transform.dll";

		#region Low level native code methods
		/// <summary>
		/// Direct F-Transform the array with given points per base
		/// </summary>
		/// <remarks>
		///	Forward F-transform. Input data <code>data_array</code> must be of dimension <code>size_of_data_array</code>; pointsPerBase 
		///	is the equidistance of the intervals; output of the forward F-transform is assigned to 
		///	<code>components_array</code>. <code>components_array</code> is always of larger size than ceil(<code>size_of_data_array</code>/<code>pointsPerBase</code>) 
		///	(due to the overlapping intervals). Last input integer argument <code>size_of_component_array</code> must be of dimension 
		///	<code>size_of_component_array</code> = (1+ ceil(<code>size_of_data_array</code>/<code>pointsPerBase</code>))*(<code>pointsPerBase</code> +1).
		///	The forward transform can be computed only if <code>pointsPerBase</code> >= <code>PointsPerBaseMIN</code>.
		///	</remarks>
		///	<param name='data_array'>Data arrayto be F-transformed</param>
		/// <param name='size_of_data_array'>Size of the data array to be F-ransformed</param>
		/// <param name='points_per_base'>Number of points per component base</param>
		/// <param name='components_array'>Resulting F-transformed data</param>
		/// <param name='size_of_components_array'>Size of the component array</param>
		/// <return>Returns 0 if the transform is conducted correctly. Otherwise, it returns 1.</return>
		[System.Runtime.InteropServices.DllImport(DLLFILENAME, EntryPoint = "_Z16directFTransformPdiiS_i")]
		internal static extern int _directFTransform(ref double data_array
			, int size_of_data_array
			, int points_per_base
			, ref double components_array
			, int size_of_components_array);

		/// <summary>
		/// Inverse F-Transform the array with given points per base
		/// </summary>
		/// <remarks>
		///	Inverse F-transform. Input data <code>componentsArray</code> must be of dimension <code>number_of_components</code>; pointsPerBase 
		///	is the equidistance of the intervals; output of the inverse F-transform is assigned to 
		///	<c>x</c>. The inverse transform can be computed only if <code>pointsPerBase</code> >= <code>PointsPerBaseMIN</code>..
		///	</remarks>
		/// <param name="components_array">Components array of F-transformed data</param>
		/// <param name="number_of_components">Size of the component array to be inverse F-ransformed</param>
		/// <param name="points_per_base">Number of points per component base</param>
		/// <param name="x">Point for which to compute the inverse transformation</param>
		/// <returns>The inverse F-tranform value for point <code>x</code></returns>
		[System.Runtime.InteropServices.DllImport(DLLFILENAME, EntryPoint = "_Z17inverseFTransformPdiid")]
		internal static extern double _inverseFTransform(ref double components_array
			, int number_of_components
			, int points_per_base
			, double x);

		/// <summary>
		/// This method conducts image filtering F-transform for a gray-scale image data
		///	with given points per base
		/// </summary>
		/// <remarks>
		///	The matrix data_array must be a gray scale image of dimensions n_rows times n_cols, where n_rows and n_cols are multiples of pointsPerBase.
		///	The image filter is computed and is stored into the matrix data_array (that is why the data_array input is not const).
		///	Function returns 0 if everything went OK, otherwise returns 1.
		///	</remarks>
		/// <param name="data_array">Image data that wil be processed</param>
		/// <param name="n_rows">Number of image rows</param>
		/// <param name="n_cols">Number of image columns</param>
		/// <param name="points_per_base">Number of points per component base</param>
		/// <returns>Returns 0 if everything went OK, otherwise returns 1.</returns>
		[System.Runtime.InteropServices.DllImport(DLLFILENAME, EntryPoint = "_Z13imageFTFilterPdiii")]
		internal static extern int _imageFTFilter(ref double data_array
		, int n_rows
		, int n_cols
		, int points_per_base);

		/// <summary>
		/// Direct F-Transform the array with given points per base
		/// </summary>
		/// <remarks>
		///	For given two-dimensional F-transform components there is a direct F-transform of a matrix M for indices i = 1, ..., n and 
		///	j = 1, ..., n, the F-transform components are defined by formula:
		///	<code> 
		///	F_ij = (\sum_{k=1}^n \sum_{l=1}^n M_(kl) A_i(k) B_j(l)) / (\sum_{k=1}^n \sum_{l=1}^n A_i(k) B_j(l)) 
		///	</code>
		///	<para> Here, A_i are one-dimensional triangular shaped functions (see Manual of the project, Section 3). </para>
		///	<para> Here, the forward 2-dimensional transform is given. The input matrix is <code>data_array</code> and it is forward transformed into
		///	tn <code>components_array</code>. </para>
		///	<para> Input argument <code>n_rows</code> specifies the dimension of the input matrix - the number of rows, 
		///	<code>n_cols</code> specifies the dimension of the input matrix - the number of cols - Input data <code>data_array</code> must be of dimension <code>n_rows*n_cols</code>. </para>
		///	<para> Input argument <code>points_per_base</code> specifies the number of data points that will be used to define one component 
		///	with triangular shaped base function. </para>
		///	<para> If <code>points_per_base</code> is less than 2, function will return 1. </para>
		///	<para> <code>points_per_base</code> should be divisor of integers <code>n_rows</code> and <code>n_cols</code> - 1. The result computed with
		///	<code>points_per_base</code> being non-divisor should not be overall worse, but no tests currently exist to support this statement. </para>
		///	<para> <code>components_array</code> must have dimension n_comp * n_comp. </para>
		///	<para> Input argument <code>size_of_component_array</code> is simply & should ALWAYS be: <code>n_comp[i]_ * n_comp[i]_</code>. </para>
		///	<para> Input argument <code>size_of_data_array</code> is simply & should ALWAYS be: <code>n_rows*n_cols.</code> </para>
		///	</remarks>
		///	<param name='data_array'>Data arrayto be F-transformed</param>
		/// <param name='components_array'>Resulting F-transformed data, which will have smaller dimesions than the original one</param>
		/// <param name='n_rows'>Number of image rows</param>
		/// <param name='n_cols'>Number of image columns</param>
		/// <param name='n_parts'>Number of components per dimension minus one, or 0 when points per base is given</param>
		/// <param name='points_per_base'>Number of points per component base</param>
		/// <param name='size_of_data_array'>Size of the data to be F-ransformed, = rows * columns; A check</param>
		/// <param name='size_of_component_array'>Size of the component array; A check</param>
		/// <return>Returns 0 if the transform is conducted correctly. Otherwise, it returns 1.</return>
		[System.Runtime.InteropServices.DllImport(DLLFILENAME, EntryPoint = "_Z18directFTransform2DPdS_iiiiii")]
		internal static extern int _directFTransform2D(ref double data_array
			, ref double components_array
			, int n_rows
			, int n_cols
			, int n_parts
			, int points_per_base
			, int size_of_data_array
			, int size_of_component_array);

		/// <summary>
		/// Inverse F-Transform the array with given points per base
		/// </summary>
		/// <remarks>
		///	For given two-dimensional F-transform components, there is an inverse two-dimensional F-transform defined.
		///	For all i, l = 1,…, n and j,k = 1,…, m again using components of the "inner" one-dimensional F-transform vectors
		///	we define:
		///	<code>
		///	F_ij ^^k F^l_ij ^^. A_i(k) B_j(l)
		///	</code>
		///	where F_ij are F-transform components corresponding to the matrix M. We refer to the computed n × m matrix <c>M^^k</c> as
		///	the k-th inverse F-transform of matrix M with respect to the set of basic functions A (with cardinality n).
		///	<para> Here, the inverse 2-dimensional F-transform is given. The input matrix is <code>components_array</code> and it is inverse transformed into
		///	tn <code>data_array</code>. </para>
		///	<para> Input argument <code>n_rows</code> specifies the dimension of the input matrix - the number of rows,
		///	<code>n_cols</code> specifies the dimension of the input matrix - the number of cols - Input data <code>data_array</code> must be of dimension <code>n_rows*n_cols</code>. </para>
		///	<para> Input argument <code>points_per_base</code> specifies the number of data points that will be used to define one component 
		///	with triangular shaped base function. </para>
		///	<para> If <code>points_per_base</code> is less than 2, function will return 1. </para>
		///	<para> <code>points_per_base</code> should be divisor of integers <code>n_rows</code> and <code>n_cols</code> - 1. The result computed with
		///	<code>points_per_base</code> being non-divisor should not be overall worse, but no tests currently exist to support this statement. </para>
		///	<para> <code>components_array</code> must have dimension n_comp * n_comp. </para>
		///	<para> Input argument <code>size_of_component_array</code> is simply & should ALWAYS be: <code>n_comp[i]_ * n_comp[i]_</code>. </para>
		///	<para> Input argument <code>size_of_data_array</code> is simply & should ALWAYS be: <code>n_rows*n_cols.</code> </para>
		///	</remarks>
		///	<param name='data_array'>Resulting inverse F-transformed data</param>
		/// <param name='components_array'>F-transformed components to be transformed back</param>
		/// <param name='n_rows'>Number of image rows</param>
		/// <param name='n_cols'>Number of image columns</param>
		/// <param name='n_parts'>Number of components per dimension minus one, or 0 when points per base is given</param>
		/// <param name='points_per_base'>Number of points per component base</param>
		/// <param name='size_of_data_array'>Size of the inverse transformed data, = rows * columns; A check</param>
		/// <param name='size_of_component_array'>Size of the component array; A check</param>
		/// <return>Returns 0 if the transform is conducted correctly. Otherwise, it returns 1.</return>
		[System.Runtime.InteropServices.DllImport(DLLFILENAME, EntryPoint = "_Z19inverseFTransform2DPdS_iiiiii")]
		internal static extern int _inverseFTransform2D(ref double data_array
			, ref double components_array
			, int n_rows
			, int n_cols
			, int n_parts
			, int points_per_base
			, int size_of_data_array
			, int size_of_component_array);

		/// <summary>
		/// Computes the number of components in one dimension, because direct F-Transform in one dimension results in number of components where each component has a constant PointsPerBase, but the component count depends on the implementation.
		///	</summary>
		/// <remarks>
		///	Calculates the number of components (intervals & base functions) needed to represent the data array with given points per base.
		///	</remarks>
		/// <param name="size_of_array">Size of the data array to be F-ransformed</param>
		/// <param name="points_per_base">Number of points per component base</param>
		/// <returns>Returns the count of components necessary for the 1-dimension F0transform of an equally specified data array</returns>
		[System.Runtime.InteropServices.DllImport(DLLFILENAME, EntryPoint = "_Z22computeNumOfComponentsii")]
		internal static extern int _computeNumberOfComponents(int size_of_array, int points_per_base);

		/// <summary>
		/// Computes the number of components for a two dimensional F-Transform by counting each dimension separately.
		/// </summary>
		/// <param name="rows">Rows dimesion</param>
		/// <param name="cols">Cols dimesion</param>
		/// <param name="pointsPerBase">Points per base dimesion</param>
		/// <returns>Product of the component counts of both dimensions</returns>
		internal static int _computeNumberOfComponents(int rows, int cols, int pointsPerBase)
		{
			// 1 dimension first
			int rowCount = _computeNumberOfComponents(rows, pointsPerBase);
			// This repeats FTransformDouble.CountNumberOfComponents2D: the count for each
			// dimension is computed separately and then multiplied.
			int colCount = _computeNumberOfComponents(cols, pointsPerBase);

			return rowCount * colCount;
		}
		#endregion
	
		#region Proxy Exceptions
		/// <summary>
		/// Checks if any errors occuredand it throws an exception
		/// </summary>
		/// <param name="errorCode">Erro code returned from the unmanaged code</param>
		/// <param name="methodName">Name of teh method from which this error check was called</param>
		internal static void CheckForExceptions(int errorCode, string methodName)
		{
			// This maps native status codes to exceptions: 1 is the component array size, 2 is the
			// arguments, 3 is the data array size, and any other nonzero code is unknown. Only 0
			// returns normally.
			switch (errorCode)
			{
				case 1:
					throw new InvalidComponentArraySizeException(methodName);
				case 2:
					throw new InvalidArgumentsException(methodName);
				case 3:
					throw new InvalidDataArraySizeException(methodName);
				case 0:
					// All good, keep calling the execution path
					return;
				default:
					// Not know, something wrong
					throw new UnknownErrorException(methodName);
			}
		}

		/// <summary>
		/// The exception types are nested inside the internal Proxy class, so outside code can
		/// catch them only through their base type Exception.
		/// </summary>
		public abstract class FTransformException : Exception
		{
			/// <summary>
			/// The method name is appended to the message so that the wrapper method that made the
			/// failing native call can be identified.
			/// </summary>
			public FTransformException(string errorMessage, string methodName)
				: base(errorMessage + " Error raised in method >>" + methodName + "<<.")
			{

			}
		}
		public class InvalidArgumentsException : FTransformException
		{
			public InvalidArgumentsException(string methodName)
				: base("Invalid argument(s) passed for transformation.", methodName)
			{

			}
		}

		public class InvalidComponentArraySizeException : FTransformException
		{
			public InvalidComponentArraySizeException(string methodName)
				: base("Invalid size of component array passed for transformation.", methodName)
			{

			}
		}

		public class InvalidDataArraySizeException : FTransformException
		{
			public InvalidDataArraySizeException(string methodName)
				: base("Invalid size of data array passed for transformation.", methodName)
			{

			}
		}

		public class UnknownErrorException : FTransformException
		{
			public UnknownErrorException(string methodName)
				: base("Unknown internal error.", methodName)
			{

			}
		}
		#endregion
	}
}
