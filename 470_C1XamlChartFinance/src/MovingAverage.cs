using DorviRo;
using DorviRo.Finance;
using Windows.UI.Xaml;

namespace C1.Xaml.Chart.Finance
{
	/// <summary>
	/// Represents the Moving Average financial technical indicator.
	/// </summary>
	public class MovingAverage : FinancialSeries, ISeries, IStyleProvider
	{
		/// <summary>
		/// Identifies the <see cref="Type" /> dependency property.
		/// </summary>
		public static readonly DependencyProperty TypeProperty =
			DependencyProperty.Register("Type", typeof(MovingAverageType), 
				typeof(MovingAverage), new PropertyMetadata(MovingAverageType.Simple, new PropertyChangedCallback(OnTypeChanged)));
		/// <summary>
		/// Identifies the <see cref="Period" /> dependency property.
		/// </summary>
		public static readonly DependencyProperty PeriodProperty =
			DependencyProperty.Register("Period", typeof(int), typeof(MovingAverage), 
				new PropertyMetadata(2, new PropertyChangedCallback(OnPeriodChanged)));

		private MovingAverageCalculator _calc;

		/// <summary>
		/// Initializes a new instance of the <see cref="MovingAverage" /> class.
		/// </summary>
		public MovingAverage()
			: base()
		{
			_calc = new MovingAverageCalculator();
			// Changes to the calculator, such as Period or Type, trigger a redraw.
			_calc.PropertyChanged += (s, e) =>
			{
				this.Invalidate();
			};
			this.ChartType = FinancialChartType.Line;
		}

		/// <summary>
		/// Gets or sets the type of calculating moving average.
		/// </summary>
		public MovingAverageType Type
		{
			get { return (MovingAverageType)GetValue(TypeProperty); }
			set { SetValue(TypeProperty, value); }
		}

		/// <summary>
		/// Gets or sets the period when calculating moving average.
		/// </summary>
		public int Period
		{
			get { return (int)GetValue(PeriodProperty); }
			set { SetValue(PeriodProperty, value); }
		}

		/// <summary>
		/// Gets the values defined in data related to this series.
		/// </summary>
		/// <param name="dim"> Index of array of values bound to this series.
		/// For example, <b>Y</b> array is bound to the index 1
		/// </param>
		/// <returns>Sequence of values defined in data</returns>
		public override double[] GetValues(int dim)
		{
			// prepare calculator
			_calc.Calculate(base.GetValues(1), base.GetValues(0));

			// The dimensions are swapped on return: dim 0 yields the calculator's Y values and dim
			// 1 yields its X values.
			if (dim == 0)
			{
				return _calc.YVals;
			}
			else if (dim == 1)
			{
				return _calc.XVals;
			}
			return null;
		}

		protected override void OnItemsSourceChanged()
		{
			// The cache is cleared before the base handler runs, so the new source is never drawn
			// from averages computed on the old data.
			_calc.ClearCache();
			base.OnItemsSourceChanged();
		}

		private static void OnTypeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var self = d as MovingAverage;
			self._calc.Type = self.Type;
		}

		private static void OnPeriodChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var indicator = d as MovingAverage;
			indicator._calc.Period = indicator.Period;
		}

		DorviRo.ChartType? ISeries.ChartType
		{
			// Reported as Scatter to the core chart regardless of the financial chart type; the
			// setter ignores assignments.
			get { return DorviRo.ChartType.Scatter; }
			set { }
		}
	}
}
