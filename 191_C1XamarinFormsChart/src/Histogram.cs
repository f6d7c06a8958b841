using System;
using System.Linq;
using Xamarin.Forms;

namespace C1.Xamarin.Forms.Chart
{
	/// <summary>
	/// A histogram series class. Histogram is a "bar chart" that segments a range of continuous data into groups called bins or buckets, 
	/// each bar represents the number of points (y-Axis) that fall into each of these bins along the x-axis. 
	/// For example – given a series of test scores, one could assign each letter grade to a bucket 
	/// (A, B, C, D and F) and then the bar chart would show how many students receive each grade.
	/// </summary>
	public class Histogram : ChartSeries, IChartSeries, IDataLabelProvider, IHistogramSeries
	{
		HistogramCalculator _calc;

		/// <summary>
		/// Initializes a new instance of the <see cref="Histogram"/> class.
		/// </summary>
		public Histogram()			
		{
			_calc = new HistogramCalculator();
			// Any calculator property change, such as BinWidth, notifies BinWidthChanging
			// listeners and then invalidates the series.
			_calc.PropertyChanged += (s, e) =>
			{
				InvalidateHistogram();
			};
		}

		private void InvalidateHistogram()
		{
			if (BinWidthChanging != null)
				BinWidthChanging(this, new System.EventArgs());
			Invalidate();
		}

		/// <summary>
		/// Overrides the <see cref="ChartSeries.GetValues()"/>
		/// </summary>
		/// <param name="dim">
		/// 0: y axis
		/// 1: x axis
		/// </param>
		public override double[] GetValues(int dim)
		{
			// Only the raw X values are read. They are passed as both inputs, and the bins are
			// recalculated on every call.
			var xs = base.GetValues(1);
			Calculate(xs, xs);
			// Dimension 0 returns the calculator's Y values and dimension 1 its X values. Any
			// other dimension returns null.
			if (dim == 0)
				return _calc.YVals;
			else if (dim == 1)
				return _calc.XVals;
			return null;
		}

		private void Calculate(double[] xs, double[] ys)
		{
			_calc.Calculate(xs, ys, C1.Xamarin.Forms.Chart.ChartType.Histogram);
		}

		protected internal override void OnItemsSourceChanged()
		{
			// The calculator cache is cleared before the base handles the new source.
			_calc.ClearCache();
			base.OnItemsSourceChanged();
		}

		#region IChartSeries

		ChartType? IChartSeries.ChartType 
		{
			get { return C1.Xamarin.Forms.Chart.ChartType.Histogram; }
			// The chart type is always Histogram, and assignments are ignored.
			set { }
		}

		#endregion

		#region IDataLabelProvider

		bool IDataLabelProvider.IsDataLabel(ChartDataPoint pt)
		{
			// The point's X is looked up among the computed bin positions, rounded alike.
			var vals = GetValues(1);
			if (vals != null)
				return vals.Select(v => Math.Round(v, 6)).Contains(Math.Round(pt.DataX, 6));
			else
				return false;
		}

		#endregion

		#region Histogram		

		/// <summary>
		/// Gets or sets the width of the histogram bars.
		/// </summary>
		public double BinWidth
		{
			get { return _calc.BinWidth; }
			set { _calc.BinWidth = value; }
		}
		#endregion

		internal event EventHandler<EventArgs> BinWidthChanging;
	}
}
