/*
 * Holds the histogram settings of one chart data series (display type, interval creation method,
 * interval count, start and width) and passes each change to the owning series. Each interval
 * setter asks the series to recalculate and then, through NotifyDataSeriesChanged, raises the
 * series-changed event only when the changed value is used by the current creation method. The
 * read-only results are copied from the series' computed histogram intervals, and
 * ComputeIntervalStartAndWidth derives automatic intervals from the series statistics. The same
 * file holds a type converter that hides series properties by chart type, and the event arguments
 * for series drawing.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Xml.Serialization;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using C1.Win.DorviRoBase;
using C1.Util.Localization;

namespace C1.Win.DorviRo
{
	/// <summary>
	/// The ChartHistogram class contains properties that relate specifically to 
	/// the histogram display type.
	/// </summary>
	[TypeConverterAttribute(typeof(HiddenPropsTypeConverter))]
	public class ChartHistogram
	{
		/// <summary>
		/// Owning series; it stays null after the parameterless constructor, in which case
		/// NotifyChanges and NotifyDataSeriesChanged do nothing.
		/// </summary>
		internal ChartDataSeries DataSeries = null;
		private IntervalMethodEnum _intervalCreationMethod = IntervalMethodEnum.Automatic;
		private DisplayTypeEnum _type = DisplayTypeEnum.Histogram;
		/// <summary>
		/// Seven matches the DefaultValue on IntervalNumber and the constant tested in
		/// ShouldSerializeIntervalNumber, so those three must change together.
		/// </summary>
		private int _intervalNumber = 7;
		private double _intervalStart = 0;
		private double _intervalWidth = 1;

		/// <summary>
		/// The ChartHistogram constructor.
		/// </summary>
		internal ChartHistogram() { }

		/// <summary>
		/// The ChartHistogram constructor.
		/// </summary>
		internal ChartHistogram(ChartDataSeries owner)
		{
			DataSeries = owner;
		}

		internal bool IsDefault
		{
			get
			{
				// True only when nothing would be serialized and both enums keep their defaults;
				// with Automatic, start and width never serialize, so a non-default IntervalNumber
				// alone makes this false.
				return 
					!ShouldSerializeIntervalNumber() &&
					!ShouldSerializeIntervalStart() &&
					!ShouldSerializeIntervalWidth() &&
					_type == DisplayTypeEnum.Histogram &&
					_intervalCreationMethod == IntervalMethodEnum.Automatic;
			}
		}

		/// <summary>
		/// Gets or sets the method used to display the frequency data.
		/// </summary>
		[
		DefaultValue(DisplayTypeEnum.Histogram),
		RefreshProperties(RefreshProperties.Repaint),
		Localized("Gets or sets the method used to display the frequency data."),
		XmlAttributeAttribute()
		]
		public DisplayTypeEnum DisplayType
		{
			get { return _type; }
			set
			{
				// Unlike the interval setters, this setter does nothing when the value is
				// unchanged and never raises the series-changed event; it only asks the series to
				// recalculate.
				if (!_type.Equals(value))
				{
					_type = value;
					NotifyChanges();
				}
			}
		}

		/// <summary>
		/// Gets or sets the method used to specify the histogram intervals.
		/// </summary>
		[
		DefaultValue(IntervalMethodEnum.Automatic),
		RefreshProperties(RefreshProperties.All),
		Localized("Gets or sets the method used to specify the histogram intervals."),
		XmlAttributeAttribute()
		]
		public IntervalMethodEnum IntervalCreationMethod
		{
			get { return _intervalCreationMethod; }
			set
			{
				_intervalCreationMethod = value;
				NotifyChanges();
				// Passing 0 always raises the series-changed event when a series is attached,
				// because switching methods changes which intervals are used.
				NotifyDataSeriesChanged(0);
			}
		}

		/// <summary>
		/// Gets or sets the number of intervals in the histogram.
		/// </summary>
		[
		DefaultValue(7),
		RefreshProperties(RefreshProperties.Repaint),
		Localized("Gets or sets the number of intervals in the histogram."),
		XmlAttributeAttribute()
		]
		public int IntervalNumber
		{
			get { return _intervalNumber; }
			set
			{
				_intervalNumber = value;
				NotifyChanges();
				// Passing 1 raises the event under Automatic or SemiAutomatic, where the interval
				// count matters, but not under XDataBoundaries.
				NotifyDataSeriesChanged(1);
			}
		}
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public bool ShouldSerializeIntervalNumber()
		{
			// Under XDataBoundaries the count is hidden and unused, so it is never written out
			// even when it differs from 7.
			return !(_intervalCreationMethod == IntervalMethodEnum.XDataBoundaries) 
				&& _intervalNumber != 7;
		}

		/// <summary>
		/// Gets or sets the numeric value of the beginning of the first interval.
		/// </summary>
		[
		RefreshProperties(RefreshProperties.Repaint),
		Localized("Gets or sets the numeric value of the beginning of the first interval."),
		XmlAttributeAttribute()
		]
		public double IntervalStart
		{
			get { return _intervalStart; }
			set
			{
				_intervalStart = value;
				NotifyChanges();
				// Passing 2 raises the event only under SemiAutomatic, the one method that uses a
				// user-given start and width.
				NotifyDataSeriesChanged(2);
			}
		}
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public bool ShouldSerializeIntervalStart()
		{
			// Start and width are written out only for SemiAutomatic, which matches
			// GetHiddenProperties hiding them for the other two methods.
			return _intervalCreationMethod == IntervalMethodEnum.SemiAutomatic;
		}

		/// <summary>
		/// Gets or sets the numeric value of the width of the each interval.
		/// </summary>
		[
		RefreshProperties(RefreshProperties.Repaint),
		Localized("Gets or sets the numeric value of the width of the each interval."),
		XmlAttributeAttribute()
		]
		public double IntervalWidth
		{
			get { return _intervalWidth; }
			set
			{
				_intervalWidth = value;
				NotifyChanges();
				NotifyDataSeriesChanged(2);
			}
		}
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public bool ShouldSerializeIntervalWidth()
		{
			return _intervalCreationMethod == IntervalMethodEnum.SemiAutomatic;
		}

		/// <summary>
		/// Gets the numeric count of values less than the first interval.
		/// </summary>
		[Localized("Gets the numeric count of values less than the first interval.")]
		public double BelowIntervalCount
		{
			get
			{
				// Index 0 of the outside counts holds the values below the first interval; index
				// 1, read by AboveIntervalCount, holds those above the last.
				if(DataSeries._isHistogram)
					return DataSeries.histogramIntervals.GetOutsideCounts()[0];
				else
					return 0;
			}
		}

		/// <summary>
		/// Gets the boundary values of each interval used for the histogram.
		/// </summary>
		[Localized("Gets the boundary values of each interval used for the histogram.")]
		public double[] IntervalBounds
		{
			get
			{
				if(DataSeries._isHistogram)
					return (double[])DataSeries.histogramIntervals.GetIntervalBounds().Clone();
				else
					return null;
			}
		}

		/// <summary>
		/// Gets the numeric count of values in each interval.
		/// </summary>
		[Localized("Gets the numeric count of values in each interval.")]
		public double[] IntervalCounts
		{
			get
			{
				if (DataSeries._isHistogram)
					return (double[])DataSeries.histogramIntervals.GetIntervalCounts().Clone();
				else
					return null;
			}
		}

		/// <summary>
		/// Gets the numeric count of values greater than the last interval.
		/// </summary>
		[Localized("Gets the numeric count of values greater than the last interval.")]
		public double AboveIntervalCount
		{
			get
			{
				if(DataSeries != null && DataSeries._isHistogram)
					return DataSeries.histogramIntervals.GetOutsideCounts()[1];
				else
					return 0;
			}
		}

		/// <summary>
		/// The code says whether the changed value affects the current method and raises the event
		/// only when it ends at 0. Traced: 1 under Automatic becomes 0 and fires; 2 under Automatic
		/// becomes 1 and does not; SemiAutomatic forces 0; XDataBoundaries leaves 1 or 2, so
		/// nothing fires.
		/// </summary>
		private void NotifyDataSeriesChanged(int gids)
		{
			if(gids != 0)
			{
				switch(_intervalCreationMethod)
				{
					case IntervalMethodEnum.XDataBoundaries:
						break;
					case IntervalMethodEnum.Automatic:
						gids--;
						break;
					case IntervalMethodEnum.SemiAutomatic:
						gids = 0;
						break;
				}
			}
			// A creation method not matched by the switch also leaves a nonzero code unchanged, so
			// no event is raised for it.
			if(gids == 0 && DataSeries != null)
				DataSeries.OnDataSeriesChanged(new ChartDataSeriesEventArgs());
		}

		/// <summary>
		/// Computes the start and the width of the intervals.
		/// </summary>
		internal void ComputeIntervalStartAndWidth(out double min, out double width)
		{
			StatisticalData ps = this.DataSeries._itemData.Statistics;
			double mean = ps.Mean;
			double stdev = ps.StdDev;
			double max = ps.DataMax;
			double min_ = ps.DataMin;
			// With no elements the statistics are ignored and everything becomes 0, which the
			// equal-bounds branch below widens to -0.5..0.5.
			if(ps.ElementCount == 0)
			{
				max = min_ = mean = stdev = 0;
			}
			// A NaN deviation, for example from a single value, is treated as 0, so the range
			// collapses to the mean and is widened below.
			if(double.IsNaN(stdev))
				stdev = 0;
			// The range is mean ± 3.5 standard deviations, clipped to the actual data. Example:
			// mean 10, deviation 2, data 0..30 gives 3..17, and with 7 intervals a width of 2.
			double overallmin = mean - 3.5 * stdev;
			if(overallmin < min_) overallmin = min_;
			double overallmax = mean + 3.5 * stdev;
			if(overallmax > max) overallmax = max;
			// Equal bounds would give a zero width, so the range is padded by 0.5 on each side
			// into a span of 1.
			if(overallmin == overallmax)
			{
				overallmin -= 0.5;
				overallmax += 0.5;
			}
			min = overallmin;
			width = (overallmax - overallmin)/ _intervalNumber;
			// Rounding to the digits in use happens only when the plot area has no grid style. The
			// digit count is forced into 0..15 because Math.Round rejects values outside that
			// range.
			if(!(this.DataSeries._group._chart._chartarea.GetPlotArea().HaveGridStyle()))
			{
				int digits = ChartPainter.FindDecimalDigitsUsed(overallmax-overallmin);
				if(digits < 0 || digits > 15) digits = 0;
				min = Math.Round(min, digits);
				digits = ChartPainter.FindDecimalDigitsUsed(width);
				if(digits < 0 || digits > 15) digits = 0;
				width = Math.Round(width, digits);
			}
		}

		/// <summary>
		/// Notifies underlying series to trigger appropriate data calculation.
		/// </summary>
		private void NotifyChanges()
		{
			if(this.DataSeries != null)
			{
				this.DataSeries.NotifyChanges();
			}
		}

		/// <summary>
		/// Gets the names of the properties hidden for the current interval creation method.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public string[] GetHiddenProperties()
		{
			// SemiAutomatic, and any value not listed, leaves this null, meaning no property is
			// hidden.
			string[] names = null;
			switch(_intervalCreationMethod)
			{
				case IntervalMethodEnum.Automatic:
					names = new string[] {"IntervalStart", "IntervalWidth"};
					break;
				case IntervalMethodEnum.XDataBoundaries:
					names = new string[] {"IntervalStart", "IntervalWidth", "IntervalNumber"};
					break;
			}
			return names;
		}
	}

	#region Type converter for custom serialization
	/// <summary>
	/// Hides ChartDataSeries properties that do not apply to the chart type of the series' group.
	/// </summary>
	internal class ChartDataSeriesTypeConverter : dorviRoTypeConverter
	{
		/// <summary>
		/// Returns the names to remove, not to keep. Every chart type except Histogram lists
		/// "Histogram", so the Histogram property shows only for histogram charts.
		/// </summary>
		private string[] _getPropertiesNamesByChartType(Chart2DTypeEnum chartType)
		{
			switch(chartType)
			{
				case Chart2DTypeEnum.Area:
					return new string[] {"LineStyle", "SymbolStyle", "Offset", "Y1", "Y2", "Y3", "PlotFilter", "PlotFilterMethod", "Histogram"};
				case Chart2DTypeEnum.Bar:
					return new string[] {"LineStyle", "FitType", "SymbolStyle", "Offset", "Y1", "Y2", "Y3", "PlotFilter", "PlotFilterMethod", "Histogram"};
				case Chart2DTypeEnum.Bubble:
					return new string[] {"FillStyle", "Offset", "Y2", "Y3", "PlotFilter", "PlotFilterMethod", "Histogram"};
				case Chart2DTypeEnum.HiLo:
					return new string[] {"FillStyle", "FitType", "Offset", "SymbolStyle", "Y2", "Y3", "PlotFilter", "PlotFilterMethod", "Histogram"};
				case Chart2DTypeEnum.Candle:
					return new string[] {"FillStyle", "FitType", "Offset", "PlotFilter", "PlotFilterMethod", "Histogram"};
				case Chart2DTypeEnum.HiLoOpenClose:
					return new string[] {"FillStyle", "FitType", "Offset", "SymbolStyle", "PlotFilter", "PlotFilterMethod", "Histogram"};
				case Chart2DTypeEnum.Pie:
					return new string[] { "LineStyle", "FitType", "SymbolStyle", "Y1", "Y2", "Y3", "PlotFilter", "PlotFilterMethod", "Histogram" };
				case Chart2DTypeEnum.Polar:
					return new string[] {"FillStyle", "Offset", "Y1", "Y2", "Y3", "PlotFilter", "PlotFilterMethod", "Histogram"};
				case Chart2DTypeEnum.Radar:
					return new string[] {"Offset", "Y1", "Y2", "Y3", "PlotFilter", "PlotFilterMethod", "Histogram"};
				case Chart2DTypeEnum.Gantt:
					return new string[] {"LineStyle", "FitType", "Offset", "X", "Y2", "Y3", "PlotFilter", "PlotFilterMethod", "Histogram"};
				case Chart2DTypeEnum.Histogram:
					return new string[] {"LineStyle", "SymbolStyle", "Offset", "Y1", "Y2", "Y3", "PlotFilter", "PlotFilterMethod"};
				case Chart2DTypeEnum.Step:
					return new string[] {"FillStyle", "Offset", "Y1", "Y2", "Y3", "PlotFilter", "PlotFilterMethod", "Histogram"};
				default:
					return new string[] {"FillStyle", "Offset", "Y1", "Y2", "Y3", "Histogram"};
			}
		}

		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
		{
			// Filtering applies only when a context and attribute filter are given, the filter
			// holds Browsable(true), and the value is a series with a group; every other case
			// falls through to the base converter.
			if(context != null && attributes != null)
			{
				//first, check whether Browsable(true) explicitly specified
				bool search = false;
				foreach (Attribute attr in attributes)
				{
					if (attr is BrowsableAttribute)
					{
						BrowsableAttribute attr2 = (BrowsableAttribute)attr;
						if (attr2.Browsable)
						{
							search = true;
							break;
						}
					}
				}
				if(search)
				{
					ChartDataSeries cds = null;
					if(value is ChartDataSeries)
					{
						cds = (ChartDataSeries)value;
						if(cds != null && cds._group != null)
						{
							//get properties by chart type
							string[] names = _getPropertiesNamesByChartType(cds._group.ChartType);

							//rebuild collection
							PropertyDescriptorCollection props = new PropertyDescriptorCollection(null);
							// Starts from the descriptors the attributes already allow and copies
							// those not named in the list into the new collection.
							PropertyDescriptorCollection props2 = TypeDescriptor.GetProperties(value, attributes);

							foreach (PropertyDescriptor prop in props2)
							{
								bool add = false;
									
								if(names != null)
								{
									foreach(string name in names)
									{
										if(name.Equals(prop.Name))
										{
											add = true;
											break;
										}
									}
								}
									
								if(!add)
								{
									props.Add(prop);
								}
							}
							return props;
						}
					}
				}
			}
			return base.GetProperties (context, value, attributes);
		}

		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			// Returning true tells callers such as a property grid that this type exposes
			// sub-properties through GetProperties.
			return true;
		}
	}
	#endregion

	#region PostDrawSeriesEventArgs class
	/// <summary>
	/// Provides data for the <see cref="DorviRo.PostDrawSeries"/> events.
	/// </summary>
	public class PostDrawSeriesEventArgs : System.EventArgs
	{
		/// <summary>
		/// Graphics surface being drawn to; it is handed out as given through the Graphics
		/// property.
		/// </summary>
		private Graphics _g;
		private ChartDataSeries _ds;

		internal PostDrawSeriesEventArgs(ChartDataSeries ds, Graphics g)
		{
			_ds = ds;
			_g = g;
		}

		/// <summary>
		/// Graphics object.
		/// </summary>
		public Graphics Graphics
		{
			get { return _g; }
		}

		/// <summary>
		/// DorviRo series which has been drawn.
		/// </summary>
		public ChartDataSeries Series
		{
			get { return _ds; }
		}
	}
	#endregion

	#region DrawSeriesEventArgs class
	/// <summary>
	/// Provides data for the <see cref="DorviRo.DrawSeries"/> events.
	/// </summary>
	public class DrawSeriesEventArgs : PostDrawSeriesEventArgs
	{
		/// <summary>
		/// Starts false, so painting goes ahead unless a handler sets Cancel.
		/// </summary>
		private bool _cancel = false;

		/// <summary>
		/// Adds only the Cancel flag to the series and graphics held by the base post-draw
		/// arguments.
		/// </summary>
		internal DrawSeriesEventArgs(ChartDataSeries ds, Graphics g) : base(ds, g)
		{
		}

		/// <summary>
		/// When true stops series paint from actually happening.
		/// </summary>
		public bool Cancel
		{
			get { return _cancel; }
			set { _cancel = value; }
		}
	}
	#endregion
}
