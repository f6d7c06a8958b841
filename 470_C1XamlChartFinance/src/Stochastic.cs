using DorviRo;
using DorviRo.Finance;
using C1.Xaml;
using System;
using System.Collections.Generic;
using System.Dynamic;
using Windows.UI.Xaml;

namespace C1.Xaml.Chart.Finance
{
	/// <summary>
	/// Represents the Stochastic financial technical indicator.
	/// </summary>
	public class Stochastic : IndicatorBase, IStochastic, IOverlayIndicator, IFinancialSeries, ISeries, IStyleProvider
	{
		/// <summary>
		/// Identifies the <see cref="KPeriod" /> dependency property.
		/// </summary>
		public static readonly DependencyProperty KPeriodProperty =
			DependencyProperty.Register("KPeriod", typeof(int), typeof(Stochastic), 
				new PropertyMetadata(14, new PropertyChangedCallback(OnKPeriodChanged)));
		/// <summary>
		/// Identifies the <see cref="DPeriod" /> dependency property.
		/// </summary>
		public static readonly DependencyProperty DPeriodProperty =
			DependencyProperty.Register("DPeriod", typeof(int), typeof(Stochastic),
				new PropertyMetadata(3, new PropertyChangedCallback(OnDPeriodChanged)));
		/// <summary>
		/// Identifies the <see cref="SmoothingPeriod" /> dependency property.
		/// </summary>
		public static readonly DependencyProperty SmoothingPeriodProperty =
			DependencyProperty.Register("SmoothingPeriod", typeof(int), typeof(Stochastic),
				new PropertyMetadata(1, new PropertyChangedCallback(OnSmoothingPeriodChanged)));
		/// <summary>
		/// Identifies the <see cref="KLineStyle" /> dependency property.
		/// </summary>
		public static readonly DependencyProperty KLineStyleProperty =
			DependencyProperty.Register("KLineStyle", typeof(ChartStyle), typeof(Stochastic), new PropertyMetadata(null));
		/// <summary>
		/// Identifies the <see cref="DLineStyle" /> dependency property.
		/// </summary>
		public static readonly DependencyProperty DLineStyleProperty =
			DependencyProperty.Register("DLineStyle", typeof(ChartStyle), typeof(Stochastic), new PropertyMetadata(null));

		/// <summary>
		/// Initializes a new instance of the <see cref="Stochastic" /> class.
		/// </summary>
		public Stochastic()
			: base()
		{
		}

		/// <summary>
		/// Gets or sets the k period.
		/// </summary>
		public int KPeriod
		{
			get { return (int)GetValue(KPeriodProperty); }
			set { SetValue(KPeriodProperty, value); }
		}

		/// <summary>
		/// Gets or sets the d period.
		/// </summary>
		public int DPeriod
		{
			get { return (int)GetValue(DPeriodProperty); }
			set { SetValue(DPeriodProperty, value); }
		}

		/// <summary>
		/// Gets or sets the smoothing period.
		/// </summary>
		public int SmoothingPeriod
		{
			get { return (int)GetValue(SmoothingPeriodProperty); }
			set { SetValue(SmoothingPeriodProperty, value); }
		}

		/// <summary>
		/// Gets or sets the style applied to %K line.
		/// </summary>
		public ChartStyle KLineStyle
		{
			get { return (ChartStyle)GetValue(KLineStyleProperty); }
			set { SetValue(KLineStyleProperty, value); }
		}

		/// <summary>
		/// Gets or sets the style applied to %D line.
		/// </summary>
		public ChartStyle DLineStyle
		{
			get { return (ChartStyle)GetValue(DLineStyleProperty); }
			set { SetValue(DLineStyleProperty, value); }
		}

		private static void OnKPeriodChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var indicator = d as Stochastic;
			// The calculator may be absent or of another type when the period changes, for example
			// during construction. The change is then not forwarded, so the value has to be pushed
			// again once the calculator exists.
			var calculator = indicator._calc as DorviRo.Finance.StochasticCalculator;
			if (calculator != null)
			{
				calculator.KPeriod = indicator.KPeriod;
			}
		}

		private static void OnDPeriodChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var indicator = d as Stochastic;
			var calculator = indicator._calc as DorviRo.Finance.StochasticCalculator;
			if (calculator != null)
			{
				calculator.DPeriod = indicator.DPeriod;
			}
		}

		private static void OnSmoothingPeriodChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var indicator = d as Stochastic;
			var calculator = indicator._calc as DorviRo.Finance.StochasticCalculator;
			if (calculator != null)
			{
				calculator.SmoothingPeriod = indicator.SmoothingPeriod;
			}
		}

		int IOverlayIndicator.OriginalLength
		{
			get
			{
				return _calc.OriginalLength;
			}
		}

		/// <summary>
		/// Gets the Y values of %K.
		/// </summary>
		public double[] KValues
		{
			get
			{
				return (_calc as DorviRo.Finance.StochasticCalculator).KValues;
			}
		}

		/// <summary>
		/// Gets the X values of %K.
		/// </summary>
		public double[] KXValues
		{
			get
			{
				return (_calc as DorviRo.Finance.StochasticCalculator).KXValues;
			}
		}

		/// <summary>
		/// Gets the Y values of %D.
		/// </summary>
		public double[] DValues
		{
			get
			{
				return (_calc as DorviRo.Finance.StochasticCalculator).DValues;
			}
		}

		/// <summary>
		/// Gets the X values of %D.
		/// </summary>
		public double[] DXValues
		{
			get
			{
				return (_calc as DorviRo.Finance.StochasticCalculator).DXValues;
			}
		}

		int ISeries.GetLegendItemLength()
		{
			// The two legend entries correspond to the D line and the K line.
			return 2;
		}

		string ISeries.GetLegendItemName(int index)
		{
			// Unlike Macd, an empty SeriesName is treated the same as null.
			if (!string.IsNullOrEmpty(this.SeriesName))
			{
				var names = this.SeriesName.Split(',');
				if (names != null && names.Length > index)
				{
					return names[index];
				}
			}
			return null;
		}

		DorviRo._Style ISeries.GetLegendItemStyle(int index)
		{
			// The legend order is D first, then K, which is the reverse of the KValues/DValues
			// property order.
			if (index == 0)
			{
				return this.GetStyle("DLine");
			}
			else
			{
				return this.GetStyle("KLine");
			}
		}

		internal override DorviRo.Finance.BaseIndicatorCalculator CreateCalculator()
		{
			return new DorviRo.Finance.StochasticCalculator();
		}

		protected override DorviRo._Style GetStyle(string name = null)
		{
			if (name == "DLine")
			{
				return DLineStyle == null ? null : DLineStyle.ToStyle();
			}
			else if (name == "KLine")
			{
				return KLineStyle == null ? null : KLineStyle.ToStyle();
			}
			else
			{
				return base.GetStyle(name);
			}
		}

		/// <summary>
		/// Returns a dynamic copy of the source item's public properties with K and D added where
		/// the offsets are non-negative. A null source item gives an empty object.
		/// </summary>
		protected override object GetItem(int index)
		{
			var item = this.GetOriginalItem(index);
			var kValues = (this as IStochastic).KValues;
			var dValues = (this as IStochastic).DValues;
			int kLength = kValues.Length;
			int dLength = dValues.Length;
			int originalLength = _calc.OriginalLength;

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

				int i;
				// K and D arrays are aligned to the end of the source data. With 50 items and 37 K
				// values, item 20 reads kValues[7], and items before 13 get no K member.
				i = kLength + index - originalLength;
				if (i >= 0)
				{
					// add indicator's values
					(dic as dynamic).K = kValues[i];
				}
				// D is a moving average of K and is usually shorter, so it needs its own offset;
				// the two members can appear at different starting items.
				i = dLength + index - originalLength;
				if (i >= 0)
				{
					// add indicator's values
					(dic as dynamic).D = dValues[i];
				}
			}

			return exp;
		}

	}
}
