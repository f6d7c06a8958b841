/*
 * Draws a fitted line as a line series: each setting passes straight through to a trend-line
 * calculator, whose property changes invalidate the series. GetValues reruns the calculation on
 * the series' base values and returns the computed values instead, and a data source change clears
 * the calculator's cache.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace C1.Win.Chart
{
	public class TrendLine : Series, DorviRo.IDataLabelProvider
	{
		private DorviRo.TrendLineCalculator _calc;

		public TrendLine()
		{
			_calc = new DorviRo.TrendLineCalculator();
			_calc.PropertyChanged += (s, e) =>
			{
				this.Invalidate();
			};
		}

		public DorviRo.FitType FitType
		{
			get { return _calc.FitType; }
			set
			{
				_calc.FitType = value;
			}
		}

		public int Order
		{
			get { return _calc.Order; }
			set
			{
				_calc.Order = value;
			}
		}

		public int SampleCount
		{
			get { return _calc.SampleCount; }
			set
			{
				_calc.SampleCount = value;
			}
		}

		public double MinX
		{
			get { return _calc.MinX; }
			set
			{
				_calc.MinX = value;
			}
		}

		public double MaxX
		{
			get { return _calc.MaxX; }
			set
			{
				_calc.MaxX = value;
			}
		}

		public double[] Coefficients
		{
			get { return _calc.Coeffs; }
		}

		public override double[] GetValues(int dim)
		{
			// Recalculated on every call; base dimension 1 is passed first, then dimension 0, and
			// any dim other than 0 or 1 gets null.
			_calc.Calculate(base.GetValues(1), base.GetValues(0));

			if (dim == 0)
				return _calc.YVals;
			else if (dim == 1)
				return _calc.XVals;
			return null;
		}

		protected override void OnDataSourceChanged()
		{
			this._calc.ClearCache();
			base.OnDataSourceChanged();
		}
		protected override DorviRo.ChartType? GetChartType()
		{
			return DorviRo.ChartType.Line;
		}

		#region IDataLabelProvider
		bool DorviRo.IDataLabelProvider.IsDataLabel(DorviRo.DataPoint pt)
		{
			var vals = base.GetValues(1);
            // A label shows only where the point's X, rounded to six decimals, equals a base
            // dimension-1 value exactly.
            return vals != null &&
				   vals.Contains(Math.Round(pt.DataX, 6));
		}
		#endregion
	}
}
