using System;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using C1.Util.Licensing;
using C1.Win.DorviRo.Designer;
using C1.Win.DorviRoBase;

namespace C1.Win.DorviRo
{
	/// <summary>
	/// Interval settings of a histogram series. Bounds and counts come from the series' histogram
	/// cache and are null or zero when the series is not a histogram.
	/// </summary>
	[TypeConverter(typeof(C1.Win.DorviRoBase.HiddenPropsTypeConverter))]
	public class ChartHistogram
	{
		internal ChartDataSeries Series;

		/// <summary>
		/// IntervalCreationMethod determines whether the client has set the width and number of intervals for the histogram (SemiAutomatic) or if he wants
		/// the chart to do it for him (Automatic) or if you want the histogram to come from user defined boundaries stored in the X array.
		/// </summary>
		IntervalMethodEnum _intervalCreationMethod = IntervalMethodEnum.Automatic;

		/// <summary>
		/// DisplayType determines whether to display the relative frequency plot or the true histogram.
		/// </summary>
		DisplayTypeEnum _displayType = DisplayTypeEnum.Histogram;

		/// <summary>
		/// Interval Number is the count of bars in the final histogram.
		/// </summary>
		int _intervalNumber = 7;
		/// <summary>
		/// Interval start, used when the histogram is SemiAutomatic.
		/// </summary>
		double _intervalStart = 0;
		/// <summary>
		/// Interval width, used when the histogram is SemiAutomatic.
		/// </summary>
		double _intervalWidth = 1.0;

		internal ChartHistogram()
		{
		}

		internal ChartHistogram(ChartDataSeries ser)
		{
			Series = ser;
		}
		internal bool IsDefault
		{
			get
			{
				// Under SemiAutomatic, start and width always count as set, so the settings are
				// never default, whatever their values.
				return (!ShouldSerializeIntervalNumber() && 
					!ShouldSerializeIntervalStart() && 
					!ShouldSerializeIntervalWidth() && 
					DisplayType == DisplayTypeEnum.Histogram && 
					_intervalCreationMethod == IntervalMethodEnum.Automatic);
			}
		}


		/// <summary>
		/// Finds or sets the value of the _displayType member.
		/// </summary>
		[XmlAttribute]
		[ChartDescription("Gets or sets the method used to display the frequency data.")]
		[DefaultValue(DisplayTypeEnum.Histogram)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public DisplayTypeEnum DisplayType
		{
			get
			{
				return _displayType;
			}
			set
			{
				// Setting the same value returns without notifying.
				if(_displayType.Equals(value))
					return;
				_displayType = value;
				NotifyChange();
			}
		}

		/// <summary>
		/// Finds or sets the value of _intervalCreationMethod member. Used to choose either SemiAutomatic or Automatic creation method.
		/// By default is Automatic.
		/// </summary>
		[XmlAttribute]
		[ChartDescription("Gets or sets the method used to specify the histogram intervals.")]
		[RefreshProperties(RefreshProperties.All)]
		[DefaultValue(IntervalMethodEnum.Automatic)]
		public IntervalMethodEnum IntervalCreationMethod
		{
			get
			{
				return(_intervalCreationMethod);
			}

			set
			{
				// Unlike DisplayType, repeating a value still notifies and recomputes.
				_intervalCreationMethod = value;
				NotifyChange();
				DataPropChange(0);
			}
		}

		/// <summary>
		/// Sets or finds the value of the _intervalNumber member.
		/// </summary>
		[ChartDescription("Gets or sets the number of intervals in the histogram.")]
		[XmlAttribute]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue(7)]
		public int IntervalNumber
		{
			get
			{
				return _intervalNumber;
			}

			set
			{
				_intervalNumber = value;
				NotifyChange();
				DataPropChange(1); 
			}
		}

		/// <summary>
		/// Determines whether IntervalNumber is serialized, based on the setting for IntervalCreationMethod property.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeIntervalNumber()
		{
			// IntervalNumber is unused with XDataBoundaries, so it is never saved then.
			if(_intervalCreationMethod.Equals(IntervalMethodEnum.XDataBoundaries)) return false;

			if(_intervalNumber == 7) return false;

			return true;
		}
		/// <summary>
		/// Sets or finds the value of _intervalStart. The value of this member is only used if interval creation method
		/// is SemiAutomatic.
		/// </summary>

		[RefreshProperties(RefreshProperties.Repaint)]
		[XmlAttribute]
		[ChartDescription("Gets or sets the numeric value of the beginning of the first interval.")]
		public double IntervalStart
		{
			get
			{
				return _intervalStart;
			}

			set	
			{
				_intervalStart = value;
				NotifyChange();
				DataPropChange(2);
			}
		}

		/// <summary>
		/// Determines whether IntervalStart is serialized, based on the interval method.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeIntervalStart()
		{
			return _intervalCreationMethod.Equals(IntervalMethodEnum.SemiAutomatic);
		}

		/// <summary>
		/// Sets or finds the value of _intervalWidth. The value of this member is only used if interval creation method
		/// is SemiAutomatic.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[XmlAttribute]
		[ChartDescription("Gets or sets the numeric value of the width of the each interval.")]			
		public double IntervalWidth
		{
			get
			{
				return _intervalWidth;
			}

			set				
			{
				_intervalWidth = value;
				NotifyChange();
				DataPropChange(2);

			}
		}

		/// <summary>
		/// Determines whether IntervalWidth is serialized, based on the interval method.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeIntervalWidth()
		{
			return _intervalCreationMethod.Equals(IntervalMethodEnum.SemiAutomatic);
		}

		/// <summary>
		/// Gets the count of values below the first interval.
		/// </summary>
		[ChartDescription("Gets the numeric count of values less than the first interval.")]
		public double BelowIntervalCount
		{
			get
			{
				if(Series._isHistogram)
				{
					return(Series.histogramIntervals.GetOutOfRangeCounts()[0]);
				}
				return 0;
			}

		}

		[ChartDescription("Gets the boundary values of each interval used for the histogram.")]
		public double[] IntervalBounds
		{
			get
			{
				if(Series._isHistogram)
				{
					return((double[])Series.histogramIntervals.GetBounds().Clone());
				}
				return null;
			}
		}

		[ChartDescription("Gets the numeric count of values in each interval.")]
		public double[] IntervalCounts
		{
			get
			{
				if(Series._isHistogram)
				{
					return((double[])Series.histogramIntervals.GetCounts().Clone());
				}
				return null;
			}
		}

		[ChartDescription("Gets the numeric count of values greater than the last interval.")]
		public double AboveIntervalCount
		{
			get
			{
				if(Series != null && Series._isHistogram)
				{
					return(Series.histogramIntervals.GetOutOfRangeCounts()[1]);
				}
				return 0;
			}
			
		}

		/// <summary>
		/// Raises the series-changed event only when the change alters the intervals. 0 always
		/// does. Under Automatic, 1 (IntervalNumber) does and 2 (start or width) does not. Under
		/// SemiAutomatic every change does, and under XDataBoundaries only 0 does.
		/// </summary>
		void DataPropChange(int index)
		{
			if(index != 0)
			{
				switch(_intervalCreationMethod)
				{
					
					case IntervalMethodEnum.XDataBoundaries:
						break;
					case IntervalMethodEnum.Automatic:
						index--;
						break;
					case IntervalMethodEnum.SemiAutomatic:
						index = 0;
						break;
				}
			}
			if(index == 0 && Series != null)
				Series.OnDataSeriesChanged(new ChartDataSeriesEventArgs());
		}

		/// <summary>
		/// The range is the mean plus or minus 3.5 deviations, clipped at the data minimum.
		/// Example: mean 10, deviation 2, min 4, max 20, 7 intervals give start 4 and width 13/7,
		/// about 1.857, before rounding.
		/// </summary>
		internal void ComputeIntervals(out double intStart, out double n)
		{

			StatisticalData s = Series.Y.Statistics;
			
			double mean = s.Mean;
			double dev = s.StdDev;
			double max = s.DataMax;
			double min = s.DataMin;

			// With no samples everything is zero, and the widening below gives the range -0.5 to
			// 0.5.
			if(s.SampleCount == 0)
				max = dev = mean = min = 0;

			// A zero spread makes both ends equal, which the widening turns into a range one unit
			// wide.
			if(Double.IsNaN(dev))
				dev = 0;

			double hiEnd = mean - 3.5 * dev;
			
			if(hiEnd < min)
				hiEnd = min;
			
			double lowEnd = mean + 3.5 * dev;
			
			if(lowEnd > max)
				if(max + Math.Abs(max)/_intervalNumber < lowEnd)
					lowEnd = max + Math.Abs(max)/_intervalNumber;

			if(hiEnd == lowEnd)
			{
				hiEnd -= .5;
				lowEnd += .5;
			}

			intStart = hiEnd;
			n = ((lowEnd - hiEnd)/_intervalNumber);


			// Digit counts are kept within 0 to 15 because Math.Round rejects any other count.
			if(!Series._group._chart._chartarea.GetAxisX().IsLogScale())
			{
				int ua = C1.Win.DorviRoBase.ChartDrawing.GetPrecision(lowEnd - hiEnd);
				if(ua < 0 || ua > 15)
					ua = 0;

				intStart = Math.Round(intStart, ua);

				ua = C1.Win.DorviRoBase.ChartDrawing.GetPrecision(n);
				if(ua < 0 || ua > 15)
					ua = 0;

				n = Math.Round(n, ua);
			}
		}


		private void NotifyChange()
		{
			if(Series != null)
			{
				Series.NotifyChanges();
			}

		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public string[] GetHiddenProperties()
		{
			// SemiAutomatic hides nothing and returns null.
			string[] retVal = null;
			switch(_intervalCreationMethod)
			{
				case IntervalMethodEnum.Automatic:
					retVal = new string[]{"IntervalStart", "IntervalWidth"};
					break;
				case IntervalMethodEnum.XDataBoundaries:
					retVal = new string[]{"IntervalStart", "IntervalWidth", "IntervalNumber"};
					break;
			}

			return(retVal);
		}


	}
}
