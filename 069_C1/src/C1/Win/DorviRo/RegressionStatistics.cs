using System.ComponentModel;

namespace C1.Win.DorviRo
{
	/// <summary>
	/// The <b>RegressionStatistics</b> object has properties that define the linear regression for the tool line.
	/// <para>They may be also used to obtain this regression for the data points.</para>
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class RegressionStatistics
	{
		/// <summary>
		/// Returned by reference from Coeffs, so a caller can change the stored values.
		/// </summary>
		internal double[] coeffs;
		internal double ssr;
		internal double sse;
		internal double sey;
		internal double rsq;
		/// <summary>
		/// Degrees of freedom, used together with Ssr and Sse to form the F value.
		/// </summary>
		internal int df;
		internal double fStatistic;

		/// <summary>
		/// The sum of squares due to regression.
		/// </summary>
		[Summary("Gets the sum of squares due to regression.")]
		public double Ssr
		{
			get { return ssr; }
		}

		/// <summary>
		/// The sum of squares due to error (variation about the regression line).
		/// </summary>
		[Summary("Gets the sum of squares due to error.")]
		public double Sse
		{
			get { return sse; }
		}

		/// <summary>
		/// The standard error for the y estimate. This is circa equal to standard deviation.
		/// </summary>
		[Summary("Gets the standard error for the y estimate.")]
		public double Sey
		{
			get { return sey; }
		}

		/// <summary>
		/// The coefficients of regression equation.
		/// </summary>
		[Summary("Gets the coefficients of regression equation.")]
		public double[] Coeffs
		{
			get { return coeffs; }
		}

		/// <summary>
		/// The degrees of freedom.
		/// </summary>
		[Summary("Gets the degrees of freedom.")]
		public int DF
		{
			get { return df; }
		}

		/// <summary>
		/// The coefficient of determination (R-squared).
		/// <para>Describes the proportion of the variation in the dependent variable accounted for by the regression line. If all data points lie on the regression line, then rsq is 1.</para>
		/// </summary>
		[Summary("Gets the coefficient of determination(R-squared).")]
		public double Rsq
		{
			// Equals Ssr / (Ssr + Sse); for example Ssr 8 and Sse 2 give 0.8. It reaches 1 only
			// when Sse is zero.
			get { return rsq; }
		}

		/// <summary>
		/// The F-observed (F-statistic) value is used to test the significance of the regression as a whole.
		/// <para>The significance level of the F-observed value. If the value of let's "Alpha" - significance level is less than or equal to the corresponding probability then the regression is significant. If it equals to 0.05 and the corresponding value returned is less than or equal to 0.05, then the regression is significant. If it equals to 0.01 and the corresponding value returned is less than or equal to 0.01, then the regression is significant.</para>
		/// </summary>
		[Summary("Gets the F-observed(F-statistic) value.")]
		public double F
		{
			// With one predictor, F is (Ssr / 1) / (Sse / DF); for example Ssr 8, Sse 2 and DF 4
			// give 16.
			get { return fStatistic; }
		}
	}
}
