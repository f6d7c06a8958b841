using C1.Xaml;
using System;
using System.Collections.Generic;
using System.Dynamic;
using Windows.UI.Xaml;

namespace C1.Xaml.Chart.Finance
{
	/// <summary>
	/// Represents the Moving Average Convergence Divergence (MACD) financial technical indicator.
	/// </summary>
	public class Macd : MacdBase, DorviRo.Finance.IMacd, DorviRo.Finance.IOverlayIndicator, DorviRo.Finance.IFinancialSeries, DorviRo.ISeries, DorviRo.IStyleProvider
	{
		/// <summary>
		/// Identifies the <see cref="MacdLineStyle" /> dependency property.
		/// </summary>
		public static readonly DependencyProperty MacdLineStyleProperty =
			DependencyProperty.Register("MacdLineStyle", typeof(ChartStyle), typeof(Macd), new PropertyMetadata(null));
		/// <summary>
		/// Identifies the <see cref="SignalLineStyle" /> dependency property.
		/// </summary>
		public static readonly DependencyProperty SignalLineStyleProperty =
			DependencyProperty.Register("SignalLineStyle", typeof(ChartStyle), typeof(Macd), new PropertyMetadata(null));

		/// <summary>
		/// Initializes a new instance of the <see cref="Macd" /> class.
		/// </summary>
		public Macd()
			: base()
		{

		}

		/// <summary>
		/// Gets or sets the chart style applied to macd line.
		/// </summary>
		public ChartStyle MacdLineStyle
		{
			get { return (ChartStyle)GetValue(MacdLineStyleProperty); }
			set { SetValue(MacdLineStyleProperty, value); }
		}

		/// <summary>
		/// Gets or sets the chart style applied to signal line.
		/// </summary>
		public ChartStyle SignalLineStyle
		{
			get { return (ChartStyle)GetValue(SignalLineStyleProperty); }
			set { SetValue(SignalLineStyleProperty, value); }
		}

		/// <summary>
		/// Gets the X values of the MACD line.
		/// </summary>
		public double[] MacdXVals
		{
			get
			{
				// Throws NullReferenceException unless the calculator created by CreateCalculator
				// is a MacdCalculator.
				return (_calc as DorviRo.Finance.MacdCalculator).MacdXVals;
			}
		}

		/// <summary>
		/// Gets the Y values of the MACD line.
		/// </summary>
		public double[] MacdVals
		{
			get
			{
				return (_calc as DorviRo.Finance.MacdCalculator).MacdVals;
			}
		}

		/// <summary>
		/// Gets the X values of the signal line.
		/// </summary>
		public double[] SignalXVals
		{
			get
			{
				return (_calc as DorviRo.Finance.MacdCalculator).SignalXVals;
			}
		}

		/// <summary>
		/// Gets the Y values of the signal line.
		/// </summary>
		public double[] SignalVals
		{
			get
			{
				return (_calc as DorviRo.Finance.MacdCalculator).SignalVals;
			}
		}

		int DorviRo.Finance.IOverlayIndicator.OriginalLength
		{
			get { return _calc.OriginalLength; }
		}

		int DorviRo.ISeries.GetLegendItemLength()
		{
			// The two legend entries are the MACD line (index 0) and the signal line (index 1).
			return 2;
		}

		string DorviRo.ISeries.GetLegendItemName(int index)
		{
			// SeriesName may hold comma-separated names, one for each legend entry. An index with
			// no matching name yields null.
			if (this.SeriesName != null)
			{
				var names = this.SeriesName.Split(',');
				if (names != null && names.Length > index)
				{
					return names[index];
				}
			}
			return null;
		}

		DorviRo._Style DorviRo.ISeries.GetLegendItemStyle(int index)
		{
			// Any index other than 0 falls through to the signal line style.
			if (index == 0)
			{
				return this.GetStyle("MacdLine");
			}
			else
			{
				return this.GetStyle("SignalLine");
			}
		}

		internal override DorviRo.Finance.BaseIndicatorCalculator CreateCalculator()
		{
			return new DorviRo.Finance.MacdCalculator();
		}

		protected override DorviRo._Style GetStyle(string name = null)
		{
			if (name == "MacdLine")
			{
				return MacdLineStyle == null ? null : MacdLineStyle.ToStyle();
			}
			else if (name == "SignalLine")
			{
				return SignalLineStyle == null ? null : SignalLineStyle.ToStyle();
			}
			else
			{
				return base.GetStyle(name);
			}
		}

		/// <summary>
		/// Returns a dynamic copy of the source item's public instance properties plus the
		/// indicator values for that index. When the source item is null, the result is an empty
		/// object.
		/// </summary>
		protected override object GetItem(int index)
		{
			var item = this.GetOriginalItem(index);
			var macd = (this as DorviRo.Finance.IMacd).MacdVals;
			var signal = (this as DorviRo.Finance.IMacd).SignalVals;
			int macdLength = macd.Length;
			int signalLength = signal.Length;
			int originalLength = _calc.OriginalLength;

			var exp = new ExpandoObject();
			if (item != null)
			{
				var properties = item.GetType().GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);
				var dic = exp as IDictionary<string, object>;
				foreach (var property in properties) // copy the original properties values
				{
					var value = DorviRo.DataUtils.GetValue(item, property.Name);
					dic.Add(property.Name, value);
				}

				int i;
				// The indicator arrays are shorter than the source data and aligned to its end, so
				// the offset maps a source index onto them. With 100 items and 67 MACD values,
				// item 40 reads macd[7]; items before 33 give a negative offset and get no Macd
				// member.
				i = macdLength + index - originalLength;
				if (i >= 0)
				{
					// add indicator's values
					(dic as dynamic).Macd = macd[i];
				}
				// The signal line is computed from the MACD line and is usually shorter, so it
				// gets its own offset. With 100 items and 59 signal values, items before 41 have
				// no Signal member.
				i = signalLength + index - originalLength;
				if (i >= 0)
				{
					// add indicator's values
					(dic as dynamic).Signal = signal[i];
				}
			}

			return exp;
		}
	}
}
