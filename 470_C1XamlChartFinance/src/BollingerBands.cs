using DorviRo;
using DorviRo.Finance;
using C1.Xaml;
using System.Collections.Generic;
using System.Dynamic;
using Windows.UI.Xaml;

namespace C1.Xaml.Chart.Finance
{
	/// <summary>
	/// Represents the Bollinger Bands financial technical indicator.
	/// </summary>
	public class BollingerBands : IndicatorBase, IBollingerBands, IOverlayIndicator, IFinancialSeries, ISeries, IStyleProvider
	{
		/// <summary>
		/// Identifies the <see cref="Multiplier" /> dependency property.
		/// </summary>
		public static readonly DependencyProperty MultiplierProperty =
			DependencyProperty.Register("Multiplier", typeof(int), typeof(BollingerBands), 
				new PropertyMetadata(2, new PropertyChangedCallback(OnMultiplierChanged)));

		/// <summary>
		/// Initializes a new instance of the <see cref="BollingerBands" /> class.
		/// </summary>
		public BollingerBands()
			: base()
		{

		}

		/// <summary>
		/// Gets or sets the multiplier used to calculate the Bollinger Bands upper and lower limits.
		/// </summary>
		public int Multiplier
		{
			get { return (int)GetValue(MultiplierProperty); }
			set { SetValue(MultiplierProperty, value); }
		}

		private static void OnMultiplierChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((d as BollingerBands)._calc as BollingerBandsCalculator).Multiplier = (int)e.NewValue;
		}

		internal override DorviRo.Finance.BaseIndicatorCalculator CreateCalculator()
		{
			return new BollingerBandsCalculator();
		}

		FinancialChartType? IFinancialSeries.ChartType
		{
			get { return FinancialChartType.Line; }
		}

		/// <summary>
		/// Gets the Y values of Lower band.
		/// </summary>
		public double[] LowerYVals
		{
			get
			{
				// Returns null instead of throwing when the calculator is absent or of another
				// type.
				var calculator = _calc as BollingerBandsCalculator;
				if (calculator != null)
				{
					return calculator.LowerYVals;
				}
				return null;
			}
		}

		/// <summary>
		/// Gets the values index.
		/// </summary>
		public double[] XVals
		{
			get
			{
				var calculator = _calc as BollingerBandsCalculator;
				if (calculator != null)
				{
					return calculator.XVals;
				}
				return null;
			}
		}

		/// <summary>
		/// Gets the Y values of Upper band.
		/// </summary>
		public double[] UpperYVals
		{
			get
			{
				var calculator = _calc as BollingerBandsCalculator;
				if (calculator != null)
				{
					return calculator.UpperYVals;
				}
				return null;
			}
		}

		/// <summary>
		/// Gets the Y values of Middle band.
		/// </summary>
		public double[] MiddleYVals
		{
			get
			{
				var calculator = _calc as BollingerBandsCalculator;
				if (calculator != null)
				{
					return calculator.MiddleYVals;
				}
				return null;
			}
		}

		int IOverlayIndicator.OriginalLength
		{
			get
			{
				// Unlike the band properties, this throws if the calculator is not a
				// BollingerBandsCalculator.
				return (_calc as BollingerBandsCalculator).OriginalLength;
			}
		}

		/// <summary>
		/// Returns a dynamic copy of the source item's public properties with Upper, Middle and
		/// Lower added. A null source item gives an empty object.
		/// </summary>
		protected override object GetItem(int index)
		{
			var item = this.GetOriginalItem(index);
			var upperValues = (this as IBollingerBands).UpperYVals;
			var middleValues = (this as IBollingerBands).MiddleYVals;
			var lowerValues = (this as IBollingerBands).LowerYVals;
			int originalLength = _calc.OriginalLength;
			// The shortest band decides the alignment, so all three bands use a single offset.
			// With 30 items and 11 values per band, item 25 reads index 6.
			int bandLength = (int)MathUtils.Min(upperValues.Length, lowerValues.Length, middleValues.Length);

			var exp = new ExpandoObject();
			if (item != null)
			{
				var properties = item.GetType().GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);
				var dic = exp as IDictionary<string, object>;
				foreach (var property in properties) // copy the original properties values
				{
					var value = DataUtils.GetValue(item, property.Name);
					dic.Add(property.Name, value);
				}

				// add indicator's values
				int i = index + bandLength - originalLength;
				// Items before the first full period get no band members. All three members are
				// always added together or not at all.
				if (i >= 0)
				{
					(dic as dynamic).Upper = upperValues[i];
					(dic as dynamic).Middle = middleValues[i];
					(dic as dynamic).Lower = lowerValues[i];
				}
			}

			return exp;
		}
	}
}
