using System.Drawing.Drawing2D;
using System.Linq;
using DorviRo;

namespace C1.Win.Chart
{
	/// <summary>
	/// Represents a series to display data trends.
	/// </summary>
	public class TrendLine : Series, IDataLabelProvider
	{
		TrendLineCalculator calculator;

		/// <summary>
		/// Initializes a new instance of the TrendLine class.
		/// </summary>
		public TrendLine()
		{
			calculator = new TrendLineCalculator();
			calculator.PropertyChanged += (s, e) =>
				{
					Invalidate();
				};
		}

		/// <summary>
		/// Gets or sets the fit type of trend line.
		/// </summary>
		[Localization.C1Description("TrendLine.FitType", "Gets or sets the fit type of trend line.")]
		public FitType FitType
		{
			get { return calculator.FitType; }
			set { calculator.FitType = value; }
		}

		/// <summary>
		/// Gets or sets the order of trend line. The order defines number of terms in polynom equation.
		/// </summary>
		[Localization.C1Description("TrendLine.Order", "Gets or sets the order of trend line. The order defines number of terms in polynom equation.")]
		public int Order
		{
			get { return calculator.Order; }
			set { calculator.Order = value; }
		}

		/// <summary>
		/// Gets or sets the sample count for function calculation.
		/// </summary>
		[Localization.C1Description("TrendLine.SampleCount", "Gets or sets the sample count for function calculation.")]
		public int SampleCount
		{
			get { return calculator.SampleCount; }
			set { calculator.SampleCount = value; }
		}

		/// <summary>
		/// Gets or sets the minimal x-value.
		/// </summary>
		[Localization.C1Description("TrendLine.MinX", "Gets or sets the minimal x-value.")]
		public double MinX
		{
			get { return calculator.MinX; }
			set { calculator.MinX = value; }
		}

		/// <summary>
		/// Gets or sets the maximal x-value.
		/// </summary>
		[Localization.C1Description("TrendLine.MaxX", "Gets or sets the maximal x-value.")]
		public double MaxX
		{
			get { return calculator.MaxX; }
			set { calculator.MaxX = value; }
		}

		/// <summary>
		/// Gets the coefficients of equation.
		/// </summary>
		[Localization.C1Description("TrendLine.Coefficients", "Gets the coefficients of equation.")]
		public double[] Coefficients
		{
			get { return calculator.Coeffs; }
		}

		/// <summary>
		/// Retrieves the Y values or X values as an array of <see cref="System.Double"/>.
		/// </summary>
		/// <param name="dim">The dimension to get values. 0 means Y values and 1 means X values.</param>
		/// <returns>An array of <see cref="System.Double"/> of specified dimension.</returns>
		public override double[] GetValues(int dim)
		{
			// base dimension 1 is X and 0 is Y, so the calculator gets (x, y). The fit is
			// recomputed on every call and returns sampled points, not the source data.
			calculator.Calculate(base.GetValues(1), base.GetValues(0));
			if (dim == 0)
				return calculator.YVals;
			else if (dim == 1)
				return calculator.XVals;
			else return null;
		}

		/// <summary>
		/// Estimates the y-value of the trend line function.
		/// </summary>
		/// <param name="x">The x-value of function.</param>
		/// <returns>The estimated y-value of the function.</returns>
		public double Approximate(double x)
		{
			// Calculates only when no coefficients exist yet, so stale coefficients are reused
			// until the cache is cleared.
			if (calculator.Coeffs == null)
				calculator.Calculate(base.GetValues(1), base.GetValues(0));
			return LeastSquaresMethod.Aproximate(FitType, calculator.Coeffs, x);
		}

		/// <summary>
		/// Returns the regression statistics.
		/// </summary>
		/// <returns>The regression statistics.</returns>
		public RegressionStatistics GetRegressionStatistics()
		{
			var x = base.GetValues(1);
			var y = base.GetValues(0);
			calculator.Calculate(x, y);

			int count = x.Length;
			var yPredicted = new double[count];
			for (int i = 0; i < count; i++)
			{
				yPredicted[i] = Approximate(x[i]);
			}

			// Fitted parameters subtracted from the sample count; e.g. 10 points and a polynomial
			// of Order 2 give 10 - 3 = 7 residual degrees of freedom. Two-parameter fits keep the
			// default 2.
			int degreesOfFreedom = 2;
			switch (FitType)
			{
				case FitType.Exponent:
					degreesOfFreedom = 2;
					break;
				case FitType.Polynom:
					degreesOfFreedom = Order + 1;
					break;
				case FitType.MinX:
				case FitType.MinY:
				case FitType.MaxX:
				case FitType.MaxY:
				case FitType.AverageX:
				case FitType.AverageY:
					degreesOfFreedom = 1;
					break;
			}

			return new RegressionStatistics(y, yPredicted, count - degreesOfFreedom);
		}

		/// <summary>
		/// Raised when <see cref="Series.DataSource"/> changed.
		/// </summary>
		protected override void OnDataSourceChanged()
		{
			// The cache is cleared before the base reacts, so the next calculation uses the new
			// data.
			calculator.ClearCache();
			base.OnDataSourceChanged();
		}

		/// <summary>
		/// Gets a value indicating the type of this series.
		/// </summary>
		/// <returns>Always returns <see cref="DorviRo.ChartType.Scatter"/>.</returns>
		protected override DorviRo.ChartType? GetChartType()
		{
			return DorviRo.ChartType.Scatter;
		}

		bool IDataLabelProvider.IsDataLabel(DataPoint dp)
		{
			// A data label is shown only for points whose X equals one of the source X values, not
			// for sampled curve points.
			var values = base.GetValues(1);
			return values != null && values.Contains(dp.DataX);
		}
	}
}
