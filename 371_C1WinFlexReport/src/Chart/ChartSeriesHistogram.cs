/*
 * Holds the histogram settings of a chart series: how frequency data is displayed, how intervals
 * are created, and the interval count, start and width. Setters store a changed value and raise
 * OnPropertyChanged with the property name. IsDefault, AssignFrom and the static PropsTable all
 * work on the same private fields, so a new setting has to be added to each of them.
 */
using C1.Win.BeldaTor.Serialization;
using C1.Win.Localization;

namespace C1.Win.FlexReport.Chart
{
	/// <summary>
	/// Series histogram settings.
	/// </summary>
	public class ChartSeriesHistogram : ChartObject
	{
		#region ** fields & initialization

		/// <summary>
		/// Names used for change notifications and as the names PropsTable registers and writes.
		/// </summary>
		private const string c_DisplayType = "DisplayType";
		private const string c_IntervalCreationMethod = "IntervalCreationMethod";
		private const string c_IntervalNumber = "IntervalNumber";
		private const string c_IntervalStart = "IntervalStart";
		private const string c_IntervalWidth = "IntervalWidth";

		/// <summary>
		/// These must match the field initializers and the DefaultValue attributes. For example, 7
		/// appears as c_DefIntervalNumber, in the _intervalNumber initializer and in
		/// DefaultValue(7); changing only one of them makes a new series report a non-default
		/// value.
		/// </summary>
		private const ChartHistogramDisplayType c_DefDisplayType = ChartHistogramDisplayType.Histogram;
		private const ChartHistogramIntervalMethod c_DefIntervalCreationMethod = ChartHistogramIntervalMethod.Automatic;
		private const int c_DefIntervalNumber = 7;
		private const double c_DefIntervalStart = 0.0;
		private const double c_DefIntervalWidth = 1.0;

		/// <summary>
		/// _displayType, _intervalCreationMethod and _intervalStart start at their type's zero
		/// value. A new instance counts as default only if c_DefDisplayType and
		/// c_DefIntervalCreationMethod are the zero members of their enums, as 0.0 is for the
		/// start.
		/// </summary>
		private ChartHistogramDisplayType _displayType;
		private ChartHistogramIntervalMethod _intervalCreationMethod;
		private int _intervalNumber = 7;
		private double _intervalStart;
		private double _intervalWidth = 1.0;
		#endregion

		#region ** properties
		/// <summary>
		/// Gets or sets the method used by a histogram to display the frequency data for each interval.
		/// </summary>
		[C1Description(typeof(AttrStrings), "ChartSeriesHistogram.DisplayType", "The method used to display the frequency data.")]
		[System.ComponentModel.DefaultValue(ChartHistogramDisplayType.Histogram)]
		[System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)]
		[System.ComponentModel.NotifyParentProperty(true)]
		public ChartHistogramDisplayType DisplayType
		{
			get
			{
				return _displayType;
			}
			set
			{
				// Reassigning the current value is ignored and raises no notification; every
				// setter in this class follows this pattern.
				if (_displayType != value)
				{
					_displayType = value;
					OnPropertyChanged(c_DisplayType);
				}
			}
		}

		/// <summary>
		/// Gets or sets the method used to determine the position of intervals within a histogram.
		/// </summary>
		[C1Description(typeof(AttrStrings), "ChartSeriesHistogram.IntervalCreationMethod", "The method used to specify the histogram intervals.")]
		[System.ComponentModel.DefaultValue(ChartHistogramIntervalMethod.Automatic)]
		[System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)]
		[System.ComponentModel.NotifyParentProperty(true)]
		public ChartHistogramIntervalMethod IntervalCreationMethod
		{
			get
			{
				return _intervalCreationMethod;
			}
			set
			{
				if (_intervalCreationMethod != value)
				{
					_intervalCreationMethod = value;
					OnPropertyChanged(c_IntervalCreationMethod);
				}
			}
		}

		/// <summary>
		/// Gets or sets the number of intervals in a histogram.
		/// </summary>
		[C1Description(typeof(AttrStrings), "ChartSeriesHistogram.IntervalNumber", "The number of intervals in the histogram.")]
		[System.ComponentModel.DefaultValue(7)]
		[System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)]
		[System.ComponentModel.NotifyParentProperty(true)]
		public int IntervalNumber
		{
			get
			{
				return _intervalNumber;
			}
			set
			{
				// Any int is stored as given; no range check is made here.
				if (_intervalNumber != value)
				{
					_intervalNumber = value;
					OnPropertyChanged(c_IntervalNumber);
				}
			}
		}

		/// <summary>
		/// Gets or sets the value where the histogram will begin calculating.
		/// </summary>
		[C1Description(typeof(AttrStrings), "ChartSeriesHistogram.IntervalStart", "The numeric value of the beginning of the first interval.")]
		[System.ComponentModel.DefaultValue(0d)]
		[System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)]
		[System.ComponentModel.NotifyParentProperty(true)]
		public double IntervalStart
		{
			get
			{
				return _intervalStart;
			}
			set
			{
				if (_intervalStart != value)
				{
					_intervalStart = value;
					OnPropertyChanged(c_IntervalStart);
				}
			}
		}

		/// <summary>
		/// Gets or sets the width of each interval in the histogram.
		/// </summary>
		[C1Description(typeof(AttrStrings), "ChartSeriesHistogram.IntervalWidth", "The numeric value of the width of each interval.")]
		[System.ComponentModel.DefaultValue(1d)]
		[System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)]
		[System.ComponentModel.NotifyParentProperty(true)]
		public double IntervalWidth
		{
			get
			{
				return _intervalWidth;
			}
			set
			{
				// This is an exact double comparison, so setting 1.0 over 1.0 is ignored while
				// 1.0000001 counts as a change. Zero or negative widths are stored as given.
				if (_intervalWidth != value)
				{
					_intervalWidth = value;
					OnPropertyChanged(c_IntervalWidth);
				}
			}
		}
		#endregion

		internal override bool IsDefault
		{
			get
			{
				// Example: a new series with only IntervalNumber set to 8 fails the third
				// comparison and reports non-default; setting it back to 7 makes it true again.
				return base.IsDefault &&
					_displayType == c_DefDisplayType &&
					_intervalCreationMethod == c_DefIntervalCreationMethod &&
					_intervalNumber == c_DefIntervalNumber &&
					_intervalStart == c_DefIntervalStart &&
					_intervalWidth == c_DefIntervalWidth;
			}
		}

		#region ** assignment

		/// <summary>
		/// Copies properties from specified object.
		/// </summary>
		/// <param name="source">Source object.</param>
		public override void AssignFrom(ChartObject source)
		{
			base.AssignFrom(source);
			// Passing a ChartDataLabel copies only the base properties above; the cast then yields
			// null and the histogram fields keep their values.
			ChartSeriesHistogram c = source as ChartSeriesHistogram;
			if (c == null) return;

			// copy all properties
			_displayType = c._displayType;
			// Fields are assigned directly, bypassing the setters, so the copied values raise no
			// OnPropertyChanged.
			_intervalCreationMethod = c._intervalCreationMethod;
			this._intervalNumber = c._intervalNumber;
			_intervalStart = c._intervalStart;
			_intervalWidth = c._intervalWidth;
		}

		#endregion

		#region ** serialization

		/// <summary>
		/// Shared by all instances; the lambdas act only on the object passed as o.
		/// </summary>
		private static readonly PropsTable s_PropsTable = new PropsTable();

		internal override IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}

		private class PropsTable : C1PropsTable<ChartSeriesHistogram>
		{
			public PropsTable()
			{
				// Each writer gets the field value and its c_Def constant. Each reader assigns the
				// field directly, so loading raises no change notifications.
				RegisterProp(c_DisplayType, (w, o) => w.WriteEnum(ChartSeriesHistogram.c_DisplayType, o._displayType, c_DefDisplayType),
					  (r, o) => o._displayType = r.ReadEnum<ChartHistogramDisplayType>());

				RegisterProp(c_IntervalCreationMethod, (w, o) => w.WriteEnum(ChartSeriesHistogram.c_IntervalCreationMethod, o._intervalCreationMethod, c_DefIntervalCreationMethod),
					  (r, o) => o._intervalCreationMethod = r.ReadEnum<ChartHistogramIntervalMethod>());

				RegisterProp(c_IntervalNumber, (w, o) => w.WriteInt(c_IntervalNumber, o._intervalNumber, c_DefIntervalNumber),
					(r, o) => o._intervalNumber = r.ReadInt());

				RegisterProp(c_IntervalStart, (w, o) => w.WriteDouble(ChartSeriesHistogram.c_IntervalStart, o._intervalStart, c_DefIntervalStart),
					  (r, o) => o._intervalStart = r.ReadDouble());

				RegisterProp(c_IntervalWidth, (w, o) => w.WriteDouble(ChartSeriesHistogram.c_IntervalWidth, o._intervalWidth, c_DefIntervalWidth),
					  (r, o) => o._intervalWidth = r.ReadDouble());
			}
		}
		#endregion
	}
}
