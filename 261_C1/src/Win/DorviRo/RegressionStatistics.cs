using System;
using System.ComponentModel;
using C1.Util.Localization;

namespace C1.Win.DorviRo
{
	/// <summary>
	/// Provides regression analysis statistics.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class RegressionStatistics
	{
		#region Object Model
		/// <summary>
		/// Gets the sum of squares due to regression.
		/// </summary>
		[c("Gets the sum of squares due to regression.")]
		public double Ssr {get{return regressionSumSquares;}}

		/// <summary>
		/// Gets the sum of squares due to error.
		/// </summary>
		[c("Gets the sum of squares due to error.")]
		public double Sse {get{return errorSumSquares;}}

		/// <summary>
		/// Gets the standard error for the y estimate.
		/// </summary>
		[c("Gets the standard error for the y estimate.")]
		public double Sey {get{return standardError;}}

		/// <summary>
		/// Gets the coefficients of regression equation.
		/// </summary>
		[c("Gets the coefficients of regression equation.")]
		public double[] Coeffs { get { return coefficientValues; } }

		/// <summary>
		/// Gets the degrees of freedom.
		/// </summary>
		[c("Gets the degrees of freedom.")]
		public int DF { get { return degreesOfFreedomValue; } }

		/// <summary>
		/// Gets the coefficient of determination(R-squared).
		/// </summary>
		[c("Gets the coefficient of determination(R-squared).")]
		public double Rsq {get{return rSquared;}}

		/// <summary>
		/// Gets the F-observed(F-statistic) value.
		/// </summary>
		[c("Gets the F-observed(F-statistic) value.")]
		public double F {get{return fObserved;}}
		#endregion

		#region Implementation
		/// <summary>
		/// The same array instance the regression holds, so a later fit on that regression
		/// overwrites these values.
		/// </summary>
		internal double[] coefficientValues; //coefficient of regression equation
		internal double regressionSumSquares; // sum of squares due to regression
		internal double errorSumSquares; // sum of squares due to error
		/// <summary>
		/// Filled from the fitter's sse output.
		/// </summary>
		internal double standardError; // standard error for the y estimate
		/// <summary>
		/// Computed differently when a linear fit has a fixed intercept; see RegressionFit.TryFit.
		/// </summary>
		internal double rSquared; // coefficient of determination
		/// <summary>
		/// Count minus fitted parameters, plus one when the linear intercept is fixed.
		/// </summary>
		internal int degreesOfFreedomValue; // degrees of freedom
		internal double fObserved; // F-observed
		#endregion
	}
}
