using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Collections;
using System.Data;
using System.Data.Common;
using System.Windows.Forms;
using System.Xml;
using System.Drawing.Design;
using System.IO;
using C1.Win.DorviRo.DataEditor;
using C1.Win.DorviRoBase;

namespace C1.Win.DorviRo
{
	/// <summary>
	/// <para>Specifies a series of data that is used to create a chart.</para>
	/// </summary>
	[TypeConverter(typeof(C1.Win.DorviRo.ChartDataSeriesTypeConverter))]
	public class ChartDataSeries:iNotifyChanges,System.ICloneable, ILabeled
	{
#region Drawing Draw and PostDraw events here
		/// <summary>
		/// <para>Occurs when the series is drawing.</para>
		/// </summary>
		[ChartDescription("Occurs when the series is drawing.")]
		public event DrawSeriesEventHandler Draw;

		/// <summary>
		/// <para>Occurs after the series was drawn.</para>
		/// </summary>
		[ChartDescription("Occurs after the series was drawn.")]
		public event PostDrawSeriesEventHandler PostDraw;
		
		internal bool HasDraw 
		{
			get 
			{
				return (Draw != null);
			}
		}
		
		internal bool HasPostDraw 
		{
			get 
			{
				return (PostDraw != null);
			}
		}

		/// <summary>
		/// Callers must check HasDraw first, because the event is invoked without a null check. The
		/// counter raised by BeginDelayRenderer is lowered directly after the handler returns.
		/// Returns the handler's Cancel flag.
		/// </summary>
		internal bool RaiseDraw(DrawSeriesEventArgs e)
		{
			// Requires a parent with a group and a chart; _group is null when ParentData is null.
			DorviRo ch = this._group._chart;						
			ch.BeginDelayRenderer();			
			Draw(this, e); 
			ch._delayrendererrefcount--;
			return e.Cancel;
		}

		/// <summary>
		/// Callers must check HasPostDraw first, for the same reason as RaiseDraw.
		/// </summary>
		internal void RaisePostDraw(PostDrawSeriesEventArgs e)
		{
			DorviRo ch =  this._group._chart;
			ch.BeginDelayRenderer();
			PostDraw(this, e);
			ch._delayrendererrefcount--;			
		}
#endregion
		#region Fields and constructor

		internal ChartData ParentData;
		internal ChartLineStyle LineStyleState;
		internal ChartSymbolStyle SymbolStyleState;
		internal ChartSeriesData SeriesPoints;
		internal ChartDataArray PointDataArray;
		// the intervals a histogram group caches for the series (261's Histogram2, filled by _isHistogram); the group
		// drops them when its type switches to or from Histogram, the series when its data change
		internal Histogram2 histogramIntervals;
		internal ChartHistogram HistogramStore;
		internal ChartDataArray XDataArray;
		internal ChartDataArray YDataArray;
		internal ChartDataArray Y1DataArray;
		internal ChartDataArray Y2DataArray;
		internal ChartDataArray Y3DataArray;
		internal FitTypeEnum CurveFit;
		internal SeriesDisplayEnum DisplayMode;	
		internal FillStyle FillStyleState;

        /// <summary>
        /// <para>Gets or sets the fill style.</para>
        /// </summary>
        [ChartDescription("Gets or sets the fill style.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public FillStyle FillStyle 
        {
            get 
            { 
                return FillStyleState; 
            }
            set 
            {
                if (FillStyleState != value)
                {
                    // The old style is detached first so that it no longer points back at this
                    // series.
                    if (FillStyleState != null)
                    {
                        FillStyleState.changeNotifier = null;
                    }
                    FillStyleState = value; 
                    if (FillStyleState != null)
                    {
                        FillStyleState.changeNotifier = this;
                    }
                    this.NotifyChanges();
                }
            }
        }
		internal string LabelText = "";
		internal bool ShowInLegend = true;

		internal int OffsetValue;
		internal object UserData;
		internal bool AutoEnumerateEnabled;
		internal string TooltipTextValue = String.Empty;
		/// <summary>
		/// <para>Gets or sets the tooltip text.</para>
		/// </summary>
		[ChartDescription("Gets or sets the tooltip text.")]
		public string TooltipText
		{
			get
			{
				return TooltipTextValue;
			}
			set
			{
				if (TooltipTextValue != value)
				{
					// Null is stored as an empty string, so the getter never returns null. Setting
					// this property raises no change notice.
					if (value == null)
					{
						TooltipTextValue = String.Empty;
						return;
					}
					TooltipTextValue = value;
				}
			}
		}
		
		internal string LegendTooltipTextValue = String.Empty;
		/// <summary>
		/// <para>Gets or sets the legend tooltip text.</para>
		/// </summary>
		[ChartDescription("Gets or sets the legend tooltip text.")]
		public string TooltipTextLegend
		{
			get
			{
				return LegendTooltipTextValue;
			}
			set
			{
				if (LegendTooltipTextValue != value)
				{
					// Null is stored as an empty string. Setting this property raises no change
					// notice.
					if (value == null)
					{
						LegendTooltipTextValue = String.Empty;
						return;
					}
					LegendTooltipTextValue = value;
				}
			}
		}

		internal double Hole 
		{
			get 
			{
				if (ParentData == null)
					return double.NaN;
				return ParentData.Hole;
			}
		}

		private void SetupSeries(ChartData parent)
		{
			ParentData = parent;		
			SeriesPoints = new ChartSeriesData(this);
			LineStyleState = new ChartLineStyle(this);
			SymbolStyleState = new ChartSymbolStyle(this);
			PointDataArray = new ChartDataArray(this,ChartSeriesData.ValueSlot.Point);
			XDataArray = new ChartDataArray(this,ChartSeriesData.ValueSlot.First);
			YDataArray = new ChartDataArray(this,ChartSeriesData.ValueSlot.Second);
			Y1DataArray = new ChartDataArray(this,ChartSeriesData.ValueSlot.Third);
			Y2DataArray = new ChartDataArray(this,ChartSeriesData.ValueSlot.Fourth);
			Y3DataArray = new ChartDataArray(this,ChartSeriesData.ValueSlot.Fifth);
			FillStyleState = new FillStyle(this);
			HistogramStore = new ChartHistogram(this);
		}

		/// <summary>
		/// Gets or sets the histogram settings of the series.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ChartHistogram Histogram
		{
			get { return HistogramStore; }
			set
			{
				HistogramStore = value;
				HistogramStore.Series = this;
				NotifyChanges();
			}
		}

		// True when the series' group draws a histogram; the first call builds the intervals from the Y values
		// (joined from 261_C1's copy of this class).
		internal bool _isHistogram
		{
			get
			{
				if (_group == null)
					return false;
				bool result = _group._isHistogram;
				if (result && histogramIntervals == null)
				{
					// -1: the counts are not normalized
					double normalizedTo = _group.Histogram.Normalized ? _group.Histogram.NormalizationInterval : -1;
					ChartHistogram h = Histogram;
					switch (h.IntervalCreationMethod)
					{
						case IntervalMethodEnum.Automatic:
							double wdt, st;
							h.ComputeIntervals(out st, out wdt);
							histogramIntervals = new Histogram2(SeriesPoints.GetYValues(), st, wdt, h.IntervalNumber, normalizedTo);
							break;
						case IntervalMethodEnum.SemiAutomatic:
							histogramIntervals = new Histogram2(SeriesPoints.GetYValues(), h.IntervalStart, h.IntervalWidth, h.IntervalNumber, normalizedTo);
							break;
						case IntervalMethodEnum.XDataBoundaries:
							histogramIntervals = new Histogram2(SeriesPoints.GetYValues(), SeriesPoints.GetXValues(), normalizedTo);
							break;
						default:
							result = false;
							break;
					}
				}
				return result;
			}
		}
		
		/// <summary>
		/// Default ChartDataSeries constructor
		/// </summary>
		public ChartDataSeries()
		{
			SetupSeries(null);
		}

		/// <summary>
		/// Constructor used internally by DorviRo
		/// </summary>
		/// <param name="parent"></param>
		public ChartDataSeries(ChartData parent)
		{
			SetupSeries(parent);
		}
#endregion
#region DataSeriesChanged here
		/// <summary>
		/// <para>Fires when DorviRo resets. Only internal.</para>
		/// </summary>
		public event ChartDataSeriesEventHandler DataSeriesChanged;

		/// <summary>
		/// <para>Fires notification to parent that data is changed. Only internal.</para>
		/// </summary>
		/// <param name="e">
		/// The ChartDataSeriesEventArgs event args.
		/// </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void OnDataSeriesChanged(ChartDataSeriesEventArgs e)
		{			
			// the arrays' statistics and the histogram intervals are computed again from the changed data (joined from
			// 261_C1's copy)
			InvalidateArrayStatistics();
			histogramIntervals = null;
			if (DataSeriesChanged != null)
			{
				DataSeriesChanged(this, e);
			}
			if (this.ParentData != null)
			{
				this.ParentData.NotifyChanges();
			}
		}

		private void InvalidateArrayStatistics()
		{
			ChartDataArray[] arrays = { XDataArray, YDataArray, Y1DataArray, Y2DataArray, Y3DataArray, PointDataArray };
			foreach (ChartDataArray a in arrays)
			{
				if (a != null)
					a.ResetStatistics();
			}
		}

		/// <summary>
		/// <para>Fires notification to parent that data is changed. Only internal.</para>
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void NotifyChanges()
		{
			// The event arguments are built only when something will receive them: an event
			// subscriber or a parent.
			if (this.DataSeriesChanged != null || ParentData != null)
			{
				ChartDataSeriesEventArgs e = new ChartDataSeriesEventArgs();
				this.OnDataSeriesChanged(e);
			}			
		}
#endregion
#region Events
		internal ChartData _parent
		{
			get
			{
				return ParentData;
			}
			set
			{
				ParentData = value;
			}
		}
#endregion
#region Drawing Group
		internal C1.Win.DorviRo.ChartGroup _group
		{
			get
			{
				if (ParentData == null)
				{
					return null;
				}
				return ParentData._group;
			}
		}

		/// <summary>
		/// <para>Gets the chart group.</para>
		/// </summary>
		[Browsable(false)]
		[ChartDescription("Gets the chart group.")]
		public ChartGroup Group
		{
			get
			{
				return _group;
			}
		}
#endregion
#region Label
		/// <summary>
		/// <para>Gets or sets the series label.</para>
		/// </summary>
		[ChartDescription("Gets or sets the series label.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public string Label
		{
			get
			{
				return LabelText;
			}
			set
			{
				LabelText = value;
				NotifyChanges();
			}
		}
#endregion
#region Offset
		/// <summary>
		/// <para>Gets or sets the series offset for appropriate charts</para>
		/// </summary>
		[ChartDescription("Gets or sets the series offset for appropriate charts")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int Offset
		{
			get
			{
				return OffsetValue;
			}
			set
			{
				// Clamps the offset to the range 0..120. For example, -5 becomes 0 and 150 becomes
				// 120. Listeners are notified only when the stored value changes.
				if(value<0)
				{
					value = 0;
				}
				else
				{
					if(value>120)
					{
						value = 120;
					}
				}
				if(value != OffsetValue)
				{
					OffsetValue = value;
					NotifyChanges();
				}
			}
		}
#endregion
#region Functions to plot charts
		internal PointD[] GetDataPoints()
		{
			return SeriesPoints.GetSortedPoints();
		}
		internal double[,] GetValueMatrix()
		{
			return SeriesPoints.GetValueMatrix();
		}
		internal double[] GetDoubleValues(int idx)
		{
			return new C1.Win.DorviRo.DorviRoDataConverter(SeriesPoints.GetPointValues(idx)).DoubleValArray;
		}
#endregion
#region Drawing  Length
		/// <summary>
		/// <para>Gets the number of points in the series</para>
		/// </summary>
		[ChartDescription("Gets the number of points in the series")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[ChartCategory("Data")]
		public int Length
		{
			get
			{
				return SeriesPoints.GetLength();
			}
		}
#endregion
#region Data
		/// <summary>
		/// <para>Gets the current series</para>
		/// </summary>
		[ChartDescription("Gets the current series")]
		[ChartCategory("Data")]
		[Editor(typeof(Chart2dDataTypeEditor), typeof(UITypeEditor))]
		[Browsable(true)]
		[TypeConverter(typeof(TypeConverter))]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public ChartDataSeries SeriesData
		{
			get
			{
				return this;
			}
		}
#endregion
		/// <summary>
		/// <para>Gets the ChartDataArray object for the PointF data</para>
		/// </summary>
		[ChartDescription("Gets the ChartDataArray object for the PointF data")]
		[ChartCategory("Data")]
		public ChartDataArray PointData
		{
			get
			{
				return this.PointDataArray;
			}
		}

		/// <summary>
		/// <para>Gets the ChartDataArray object for the X data</para>
		/// </summary>
		[ChartDescription("Gets the ChartDataArray object for the X data")]
		[ChartCategory("Data")]
		public ChartDataArray X
		{
			get
			{
				return this.XDataArray;
			}
		}

		/// <summary>
		/// <para>Gets the ChartDataArray object for the Y data</para>
		/// </summary>
		[ChartDescription("Gets the ChartDataArray object for the Y data")]
		[ChartCategory("Data")]
		public ChartDataArray Y
		{
			get
			{
				return this.YDataArray;
			}
		}

		/// <summary>
		/// <para>Gets the ChartDataArray object for the Y1 data</para>
		/// </summary>
		[ChartDescription("Gets the ChartDataArray object for the Y1 data")]
		[ChartCategory("Data")]
		public ChartDataArray Y1
		{
			get
			{
				return this.Y1DataArray;
			}
		}

		/// <summary>
		/// <para>Gets the ChartDataArray object for the Y2 data</para>
		/// </summary>
		[ChartDescription("Gets the ChartDataArray object for the Y2 data")]
		[ChartCategory("Data")]
		public ChartDataArray Y2
		{
			get
			{
				return this.Y2DataArray;
			}
		}

		/// <summary>
		/// <para>Gets the ChartDataArray object for the Y3 data</para>
		/// </summary>
		[ChartDescription("Gets the ChartDataArray object for the Y3 data")]
		[ChartCategory("Data")]
		public ChartDataArray Y3
		{
			get
			{
				return this.Y3DataArray;
			}
		}
#region Drawing for Hole and Max Value & Min Values
		/// <summary>
		/// <para>Indicates whether the specified value represents a null value in the series</para>
		/// </summary>
		/// <param name="x"></param>
		/// <returns></returns>
		public bool IsHole(double x)
		{
			// Throws when ParentData is null, because its Hole is read directly. NaN and both
			// infinities always count as holes.
			return (Double.IsNaN(x) || Double.IsInfinity(x) || x == this.ParentData.Hole);
		}

		/// <summary>
		/// Returns NaN when there is no parent, so the range of a detached series is NaN.
		/// </summary>
		internal double ComputeMax(double []a,Object obj)
		{
			if(this.SeriesPoints ==null || this.ParentData == null)
				return Double.NaN;
			return this.SeriesPoints.FindMaximum(a, obj);
		}

		internal double ComputeMin(double[] a, Object obj)
		{
			if (this.SeriesPoints == null || this.ParentData == null)
			{
				return Double.NaN;
			}
			return this.SeriesPoints.FindMinimum(a, obj);
		}

		/// <summary>
		/// <para>Returns the maximum X value of the series point data array</para>
		/// </summary>
		[ChartDescription("Returns the maximum X value of the series point data array")]
		[ChartCategory("Data")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public double MaxX
		{
			get
			{
				// a histogram spans its intervals (joined from 261_C1's copy)
				if (this._isHistogram)
					return histogramIntervals.GetUpperBound();
				return ComputeMax(this.SeriesPoints.GetXValues(),this.XDataArray.Hole);
			}
		}

		/// <summary>
		/// <para>Returns the minimum X value of the series point data array</para>
		/// </summary>
		[ChartDescription("Returns the minimum X value of the series point data array")]
		[ChartCategory("Data")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public double MinX
		{
			get
			{
				if (this._isHistogram)
					return histogramIntervals.GetLowerBound();
				return ComputeMin(this.SeriesPoints.GetXValues(),this.XDataArray.Hole);
			}
		}

		/// <summary>
		/// <para>Returns the maximum Y value of the series point data array</para>
		/// </summary>
		[ChartDescription("Returns the maximum Y value of the series point data array")]
		[ChartCategory("Data")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public double MaxY
		{
			get
			{
				// a histogram's Y range is that of its interval counts
				if (this._isHistogram)
					return histogramIntervals.GetMaxCount();
				double max = 0.0;
				max = this.ComputeMax(SeriesPoints.GetYValues(),this.YDataArray.Hole);

				// The number of effective dimensions decides which value slots count. With 3
				// dimensions, Y, Y1 and Y2 are compared; with 4 or more, Y3 is compared as well.
				int nDetaField = this.SeriesPoints.GetEffectiveDimensions();
                if ((ParentData != null) && (nDetaField >1))
				{
					double max2 = ComputeMax(SeriesPoints.GetThirdValues(),this.Y1DataArray.Hole);
					// A NaN result for a slot compares false, so it never replaces the running
					// maximum.
					if(max2> max)
						max = max2;
					if (nDetaField >2)
					{
						max2 = ComputeMax(SeriesPoints.GetFourthValues(),this.Y2DataArray.Hole);
						if(max2> max) max = max2;
						if (nDetaField >3)
						{
							max2 = ComputeMax(SeriesPoints.GetFifthValues(),this.Y3DataArray.Hole);
							if(max2> max) max = max2;
						}
					}
				}
				return max; 
			}
		}


		/// <summary>
		/// <para>Returns the minimum Y value of the series point data array</para>
		/// </summary>
		[ChartDescription("Returns the minimum Y value of the series point data array")]
		[ChartCategory("Data")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public double MinY
		{
			get
			{
				if (this._isHistogram)
					return histogramIntervals.GetMinCount();
				double min = this.ComputeMin(SeriesPoints.GetYValues(),this.YDataArray.Hole);

				int nDetaField = this.SeriesPoints.GetEffectiveDimensions();
                if ((ParentData != null) && (nDetaField >1))
				{
					double min2 = ComputeMin(SeriesPoints.GetThirdValues(),this.Y1DataArray.Hole);

					// A NaN result for a slot compares false, so it never replaces the running
					// minimum.
					if (min2 < min) min = min2;
					if (nDetaField >2)
					{
						min2 = ComputeMin(SeriesPoints.GetFourthValues(),this.Y2DataArray.Hole);
						if (min2<min) min = min2;
						if (nDetaField >3)
						{
							min2 = ComputeMin(SeriesPoints.GetFifthValues(),this.Y2DataArray.Hole);
							if (min2<min) min = min2;
						}
					}
				}
				return min;
			}
		}
#endregion
#region LineStyle
		/// <summary>
		/// <para>Gets or sets the line style</para>
		/// </summary>
		[ChartDescription("Gets or sets the line style")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public ChartLineStyle LineStyle
		{
			get 
			{
				return this.LineStyleState; 
			}
			set 
			{ 
				if (LineStyleState != value)
				{
					if (LineStyleState != null)
					{
						// The old style stops reporting its changes to this series before it is
						// replaced.
						LineStyleState.changeListener = null;
					}
					LineStyleState = value;
					if (LineStyleState != null)
					{
						LineStyleState.changeListener = this;
					}
					NotifyChanges();
				}
			}
		}
#endregion
#region SymbolStyle
		/// <summary>
		/// <para>Gets or sets the symbol style</para>
		/// </summary>
		[ChartDescription("Gets or sets the symbol style")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public ChartSymbolStyle SymbolStyle
		{
			get 
			{ 
				return this.SymbolStyleState; 
			}
			set 
			{
				if (SymbolStyleState != value)
				{
					if (SymbolStyleState != null)
					{
						// The old symbol style's parent is cleared before the new style is
						// attached.
						SymbolStyleState.m_notify = null;
					}
					SymbolStyleState = value;
					if (SymbolStyleState != null)
					{
						SymbolStyleState.m_notify = this;
					}
					NotifyChanges();				
				}
			}
		}
#endregion
#region FitType
		/// <summary>
		/// <para>Gets or sets the curve fit type</para>
		/// </summary>
		[ChartDescription("Gets or sets the curve fit type")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue(FitTypeEnum.Line)]
		public FitTypeEnum FitType
		{
			get
			{
				return CurveFit;
			}
			set
			{
				CurveFit = value;
				NotifyChanges();
			}
		}
#endregion
#region Display
		/// <summary>
		/// <para>Get or sets the display of the series</para>
		/// </summary>
		[ChartDescription("Get or sets the display of the series")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue(SeriesDisplayEnum.Show)]
		public SeriesDisplayEnum Display
		{
			get
			{
				return DisplayMode;
			}
			set
			{
				DisplayMode = value;
				NotifyChanges();
			}
		}
		/// <summary>
		/// <para>Gets or sets whether the series appears in the legend</para>
		/// </summary>
		[ChartDescription("Gets or sets whether the series appears in the legend")]
		[DefaultValue(true)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public bool LegendEntry
		{
			get
			{
				return ShowInLegend;
			}
			set
			{
				if (ShowInLegend != value)
				{
					ShowInLegend = value;
					NotifyChanges();
				}
			}
		}
#endregion
#region UserTag
		/// <summary>
		/// <para>Gets or sets user data for the series.</para>
		/// </summary>
		[ChartDescription("Gets or sets user data for the series.")]
		[TypeConverter(typeof(StringConverter))]
		[ChartCategory("Data")]
		public object Tag
		{
			get 
			{
				return UserData;
			}
			set 
			{
				UserData = value;
			}
		}
#endregion
#region ToString
		/// <summary>
		/// <para>Data series name for display purpose.</para>
		/// </summary>
		/// <returns>
		/// The name of this ChartDataSeries instance.
		/// </returns>
		public override string ToString()
		{
			return this.LabelText;
		}

#endregion
#region ICloneable for Series
		/// <summary>
		/// <para>Creates a duplicate of the DorviRo object.</para>
		/// </summary>
		/// <returns>
		/// A copy of this ChartDataSeries instance.
		/// </returns>
		public virtual object Clone()
		{
			// The clone copies styles, labels and display settings only. Point values, Tag, event
			// handlers and the parent are not copied.
			ChartDataSeries s = new ChartDataSeries();
			s.LineStyleState.Color = LineStyleState.lineColor;
			s.LineStyleState.linePattern = LineStyleState.linePattern;
			s.LineStyleState.lineThickness = LineStyleState.lineThickness;
			// Marking the colour as set makes InitDataSeries keep this colour rather than
			// assigning a palette colour.
			s.LineStyleState.colorSet = true;
			s.SymbolStyleState.Color = SymbolStyleState.Color;
			s.SymbolStyleState.Shape = SymbolStyleState.Shape;
			s.SymbolStyleState.Size = SymbolStyleState.Size;
			s.SymbolStyleState.OutlineColor = SymbolStyleState.OutlineColor;
			// Each of these goes through the public setters of the fresh clone's symbol style.
			s.SymbolStyleState.OutlineWidth = SymbolStyleState.OutlineWidth;
			s.CurveFit = CurveFit;
			s.LabelText = LabelText;
			s.ShowInLegend = ShowInLegend;
			s.OffsetValue = OffsetValue;
			s.DisplayMode = DisplayMode;
			s.AutoEnumerateEnabled = AutoEnumerateEnabled;
			s.FillStyleState.CopyFrom(this.FillStyleState);
			return s;
		}
#endregion
#region AutoEnumerate
		/// <summary>
		/// <para>Gets or sets whether the X values of the series are automatically set to their index value</para>
		/// </summary>
		[ChartDescription("Gets or sets whether the X values of the series are automatically set to their index value")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue(false)]
		public bool AutoEnumerate
		{
			get
			{
				return AutoEnumerateEnabled;
			}
			set
			{
				if (AutoEnumerateEnabled != value)
				{
					AutoEnumerateEnabled = value;
					this.NotifyChanges();			
				}
			}	
		}
#endregion

		#region Methods for the editor
		// The following methods are provided for the dataeditor only.
		// They allow the dataeditor to get/save data from/in this data-series.
		internal Form CreateEditorForm()
		{
			Chart2dDataEditor f = new Chart2dDataEditor();
			Chart2dDataTypeEditor.LoadSeriesData(this, f);
			return f;
		}

		internal void ApplyEditorForm(Form f)
		{
			if (f is Chart2dDataEditor)
				Chart2dDataTypeEditor.SaveSeriesData(this, (Chart2dDataEditor)f);
			// Requires the series to belong to a group and a chart, because _group is dereferenced
			// before the null check.
			DorviRo c = this._group._chart;
			if (c != null && c.m_Designer != null)
				c.m_Designer.changed = true;
		}

		/// <summary>
		/// Serializes this series to an XML string, which the collection editor uses to restore the
		/// series when editing is cancelled.
		/// </summary>
		internal string SerializeData()
		{
			DataSeriesSerializer dser = new DataSeriesSerializer(this);
			MemoryStream strm = new MemoryStream();
			Serializer szer = new Serializer();
			XmlTextWriter xr;
			string s = "";
			szer.Serialize(strm, dser, null, out xr);
			// The stream is rewound after writing; otherwise ReadToEnd would return nothing.
			strm.Seek(0,SeekOrigin.Begin);
			StreamReader sr = new StreamReader(strm);
			s = sr.ReadToEnd();
			sr.Close();
			xr.Close();
			return s;
		}

		internal void DeserializeData(string source)
		{
			// A null or empty source leaves the series unchanged.
			if (source != null && source.Length > 0)
			{
				MemoryStream ms = new MemoryStream();
				StreamWriter sw = new StreamWriter(ms);
				sw.Write(source);
                sw.Flush();
				// The stream is rewound so that the deserializer reads from the first character.
				ms.Seek(0, SeekOrigin.Begin);

				Serializer szer = new Serializer();
				DataSeriesSerializer dser = (DataSeriesSerializer) szer.Deserialize(ms, typeof(DataSeriesSerializer));
				
				sw.Close();				
				ms.Close();
				if (dser != null)
				{
					// If deserialization produces no object, the series is left as it was.
					dser.ApplyTo(this);
				}
			}
		}
		#endregion
	}

	/// <summary>
	/// <para>Represents a collection of ChartDataSeries objects.</para>
	/// </summary>
	[Editor(typeof(C1.Win.DorviRo.ChartDataSeriesCollection.Editor), typeof(System.Drawing.Design.UITypeEditor))]
	public class ChartDataSeriesCollection : System.Collections.CollectionBase
	{
#region constructors
		private ChartData _owner;
		/// <summary>
		/// <para>Default ChartDataSeriesCollection constructor</para>
		/// </summary>
		public ChartDataSeriesCollection()
		{
			this._owner = null;
		}

		/// <summary>
		/// <para>Constructor that is used internally by DorviRo</para>
		/// </summary>
		/// <param name="parent"></param>
		public ChartDataSeriesCollection(ChartData parent)
		{
			this._owner = parent;
		}
#endregion

		internal ChartData _parent
		{
			get
			{
				return _owner;
			}
			set
			{
				_owner = value;
			}
		}

		internal void NotifyParent()
		{
			if (this._owner != null)
			{
				this._owner.NotifyChanges();
			}
		}

		/// <summary>
		///<para>Gets the specified ChartDataSeries from the collection by numeric index</para>
		/// </summary>
		/// <param name="index">
		/// The ordinal index of the ChartDataSeries. The index is zero-based.
		/// </param>
		[RefreshProperties(RefreshProperties.Repaint)]
		[ChartDescription("Gets the specified ChartDataSeries from the collection by numeric index")]
		public ChartDataSeries this[int index]
		{
			get
			{
				return (ChartDataSeries) this.InnerList[index];
			}
		}

#region Color & worksheet type
		/// <summary>
		/// Picks an enum position that cycles through every value except the first. With 10 values
		/// and currentCount 12, the result is 12 % 9 + 1 = 4. The result is a position in the value
		/// list, and the caller casts it straight to the enum, so the enum's values are assumed to
		/// equal their positions.
		/// </summary>
		internal static int GetEnumValueIndex(Type enumType, int currentCount)
		{
			Array SymbolArray = Enum.GetValues(enumType);
			
			int nMax = SymbolArray.Length;
			// This needs at least two enum values; with only one, the modulus is zero and the line
			// throws.
			int curIndex = (currentCount % (nMax-1)) + 1;
			return(curIndex);
		}	
			
	
		/// <summary>
		/// Takes the k-th public static property of Color through reflection. k always lies in
		/// 1..140, so position 0 is never used. For currentCount 0, k = 17; for currentCount 124, k
		/// = 1. The colour therefore depends on the order in which reflection returns those
		/// properties.
		/// </summary>
		internal static Color GetPaletteColor(int currentCount)
		{
			Color colorNew = Color.Black;
			// Adding 16 shifts the start, so the first series (count 0) uses position 17 rather
			// than 1.
			int k = (currentCount + 16) % 140 + 1;
			colorNew = (Color)(colorNew.GetType().GetProperties()[k].GetValue(null,null));
			return colorNew;
		}
		/// <summary>
		/// Joined from 261's copy: gives each series the palette's next colour for its line and symbol when the
		/// chart's ColorGeneration names a palette; under Custom the series keep their colours.
		/// </summary>
		internal void ApplyColorMode()
		{
			ColorPalette palette = ColorPalette.GetPalette(_owner._chart.ColorGeneration);
			if (palette == null)
				return;
			foreach (ChartDataSeries s in this.InnerList)
			{
				Color color = palette.NextColor();
				s.LineStyle.lineColor = color;
				s.LineStyle.colorSet = true;
				s.SymbolStyle.m_color = color;
				s.SymbolStyle.m_colorModified = true;
			}
			this.NotifyParent();
		}
#endregion
		/// <summary>
		/// <para>Removes the specified ChartDataSeries from the collection.</para>
		/// </summary>
		/// <param name="s">
		/// The ChartDataSeries to remove from the collection.
		/// </param>
		public void Remove(ChartDataSeries s)
		{
			(this.InnerList as IList).Remove(s);
			this.NotifyParent();
		}

		/// <summary>
		/// <para>Removes all ChartDataSeriesCollection items from the collection.</para>
		/// </summary>
		public void RemoveAll()
		{
			this.InnerList.RemoveRange(0, this.Count);
			this.NotifyParent();
		}
#region Add & Insert
		/// <summary>
		/// Requires _owner to be non-null, since both the point count and the chart are read from
		/// it. Labels, shapes and colours that the caller has already set are kept.
		/// </summary>
		private void InitDataSeries(ChartDataSeries s)
		{			
			// point to the container
			int count = _owner.GetChartPointCount();
			if (s._parent == null)
				s._parent = _owner;
			if (s.Label.Length == 0)
				s.LabelText = _owner._chart.ChartGroups.NextSeriesName();
			// set symbol style color and shape
            if (!s.SymbolStyle.m_shapeModified)
			{
				// The shape is chosen from the chart's point count and then marked as user-set, so
				// re-inserting the same series keeps its shape.
				s.SymbolStyle.m_shape = (SymbolShapeEnum)GetEnumValueIndex(s.SymbolStyle.Shape.GetType(), count);
				s.SymbolStyle.m_shapeModified = true;
			}

			// Colours are only assigned when the line colour or the symbol colour is still unset.
			// A cloned series has both flags set, so it keeps its colours.
			bool bAdjustStyles = s.LineStyle.colorSet && s.SymbolStyle.m_colorModified;
			// Adjust if necessary
			// under a palette (the chart's ColorGeneration, joined from 261's copy) the line and the symbol share
			// the palette's next colour
			ColorPalette palette = bAdjustStyles ? null : ColorPalette.GetPalette(_owner._chart.ColorGeneration);
			if (palette != null)
			{
				Color color = palette.NextColor();
				if (!s.LineStyle.colorSet)
				{
					s.LineStyle.lineColor = color;
					s.LineStyle.colorSet = true;
				}
				if (!s.SymbolStyle.m_colorModified)
				{
					s.SymbolStyle.m_color = color;
					s.SymbolStyle.m_colorModified = true;
				}
				bAdjustStyles = true;
			}
			if (!bAdjustStyles)
			{
				Color chartareacolor = _parent._chart.ChartArea.Style.BackColor;
				Color chartcolor = _parent._chart.Style.BackColor;
			
				while(!bAdjustStyles)
				{
					if (!s.LineStyle.colorSet)
					{
						// The line colour uses count + 7, so the line and symbol colours of one
						// series come from different palette positions. For count 0, that is
						// positions 24 and 17.
						s.LineStyle.lineColor = GetPaletteColor(count+7);
						s.LineStyle.colorSet = true;
					}
					if (!s.SymbolStyle.m_colorModified)
					{
						s.SymbolStyle.m_color = GetPaletteColor(count);
						s.SymbolStyle.m_colorModified = true;
					}
					
					bool newcolorisBackColor = (!s.LineStyle.colorSet) && (s.LineStyle.Color.Equals(chartareacolor) || s.LineStyle.Color.Equals(chartcolor));
					bool newSymbColorIsBackColor = (!s.SymbolStyle.m_colorModified) && (s.SymbolStyle.Color.Equals(chartareacolor) || s.SymbolStyle.Color.Equals(chartcolor));

					if ( newcolorisBackColor || newSymbColorIsBackColor)
					{
						count = _owner.GetChartPointCount();
					}
					else
					{
						bAdjustStyles = true;
						s.LineStyle.colorSet = true;
						s.SymbolStyle.m_colorModified = true;
					}
				}
			}
		}
		/// <summary>
		/// <para>Appends a specified ChartDataSeries object to the end of the collection.</para>
		/// </summary>
		/// <param name="Series">
		/// The ChartDataSeries object to add to the collection.
		/// </param>
		/// <returns>
		/// Returns the index of the object added.
		/// </returns>
		public int Add(ChartDataSeries Series)
		{
			InitDataSeries(Series);
			// Adding through InnerList bypasses OnInsert, so InitDataSeries runs exactly once, on
			// the line above. Adding through the IList interface runs it from OnInsert instead.
			int nRetval = this.InnerList.Add(Series);
			this.NotifyParent();
			return nRetval;
		}

		/// <summary>
		/// <para>Inserts a specified ChartDataSeries object into the collection at a specified indexed location.</para>
		/// </summary>
		/// <param name="index">
		/// The location in the collection where the item should be inserted.
		/// </param>
		/// <param name="Series">
		/// The ChartDataSeries object to add to the collection.
		/// </param>
		public void Insert(int index, ChartDataSeries Series)
		{
			InitDataSeries(Series);
			// Like Add, this bypasses OnInsert, so initialization is not repeated, and notifies
			// the parent.
			this.InnerList.Insert(index, (object) Series);
			this.NotifyParent();
		}
#endregion
#region Add & InsertNewSeries
		/// <summary>
		/// <para>Appends a new ChartDataSeries object to the collection.</para>
		/// </summary>
		/// <returns>
		/// The ChartDataSeries instance added to the collection.
		/// </returns>
		public ChartDataSeries AddNewSeries()
		{
			ChartDataSeries newser = new ChartDataSeries();
			this.Add(newser);
			return (ChartDataSeries) newser;
		}

		/// <summary>
		/// <para> Inserts a new ChartDataSeries object into the collection.</para>
		/// </summary>
		/// <param name="index">
		/// The location in the collection where the item should be inserted.
		/// </param>
		/// <returns>
		/// The ChartDataSeries instance added to the collection.
		/// </returns>
		public ChartDataSeries InsertNewSeries(int index)
		{
			ChartDataSeries newser = new ChartDataSeries();
			this.Insert(index, newser);
			return (ChartDataSeries) newser;
		}
#endregion
		protected override void OnInsert(int index, object value)
		{
			// Inserts made through the IList interface (for example by a collection editor) reach
			// this hook. It sets the parent, label, shape and colours before the item is stored.
			this.InitDataSeries((ChartDataSeries) value);
			base.OnInsert(index, value);
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			base.OnRemoveComplete(index, value);
			this.NotifyParent();
		}

		internal string[] GetLabels()
		{
			int len = this.Count;
			// The result has one label per series, in collection order; an empty collection gives
			// an empty array.
			string[] s = (string[]) Array.CreateInstance(typeof(string), len);
			for (int i = 0; i < len; ++i)
			{
				s[i] = this[i].Label;
			}
			return s;
		}

		/// <summary>
		/// <para>Determines the index of a specific item in the ChartDataSerieCollection.</para>
		/// </summary>
		/// <param name="ser">
		/// An ChartDataSeries that contains the item.
		/// </param>
		/// <returns>
		/// The index of ser if found in the list; otherwise, -1. 
		/// </returns>
		public int IndexOf(ChartDataSeries ser)
		{
			return this.InnerList.IndexOf(ser);
		}

		/// <summary>
		/// Counts only the series whose Display is not Exclude. Hidden series are included.
		/// </summary>
		internal int CountNonExcluded
		{
			get
			{
				int nRetval = 0;
				foreach (ChartDataSeries ds in this)
				{
					if (ds.Display != SeriesDisplayEnum.Exclude) nRetval ++;
				}
				return nRetval;
			}
		}

		protected override void OnClearComplete()
		{
			base.OnClearComplete ();
			this.NotifyParent();
		}

    #region Editor
		public class Editor : c1CollectionEditor
		{
			private ChartDataSeriesCollection col;
			private string[] series;

			public Editor(Type type) : base (type)
			{

			}

			protected override void OnEditObjectChanged(object value)
			{
				if (value != null && value is ChartDataSeriesCollection)
				{
					ChartDataSeriesCollection series = (ChartDataSeriesCollection)value;
					// Any change made through the editor is passed up to the owning chart data.
					series.NotifyParent();
				}
			}

			protected override object CreateInstance(Type type)
			{
				// New series are added to the edited collection here, so they receive automatic
				// label, shape and colours straight away.
				if (type.Equals(typeof(ChartDataSeries)) && m_value != null)
				{
					ChartDataSeriesCollection seriesCollection = (ChartDataSeriesCollection)m_value;
					return (seriesCollection.AddNewSeries());
				}
				else
				{
					return base.CreateInstance (type);
				}
			}
			/// <summary>
			/// Undocumented.
			/// </summary>
			public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
			{
				// Clearing the snapshot here means a cancel with no collection restores nothing;
				// an empty collection is stored as empty, so a cancel removes the series added.
				this.series = null;
				if (value is ChartDataSeriesCollection)
				{
					this.col = (ChartDataSeriesCollection)value;
					this.series = new string[0];
					if (col.Count > 0)
					{
						this.series = new string[col.Count];
						for (int i=0; i < col.Count; i++)
						{
							// Each series is stored as serialized text, so a cancel can rebuild it
							// even after the live objects have been edited.
							series[i] = col[i].SerializeData();
						}
					}
				}
				return base.EditValue (context, provider, value);
			}
			/// <summary>
			/// Undocumented.
			/// </summary>
			protected override void OnCancelButtonClick(object sender, EventArgs e)
			{
				if (m_value is ChartDataSeriesCollection)
				{
					ChartDataSeriesCollection col = (ChartDataSeriesCollection)m_value;
					if (this.series != null)
					{
						// On cancel, the collection is rebuilt from the snapshot. The restored
						// series are new instances, so references held to the old ones no longer
						// belong to the collection.
						col.Clear();
						for (int i = 0; i < series.Length; i++)
						{
							ChartDataSeries s = new ChartDataSeries();
							s.DeserializeData(series[i]);
							// Add runs InitDataSeries on each restored series, so a series whose
							// label came back empty gets a new generated name.
							col.Add(s);
						}
						// The snapshot is used at most once per edit.
						this.series = null;
					}
				}
			}

			/// <summary>
			/// Undocumented.
			/// </summary>
			protected override bool CanRemoveInstance(object inst)
			{
				// The series is removed from the collection at once, and removal is never refused.
				if (this.col !=null && inst is ChartDataSeries)
					this.col.Remove((ChartDataSeries)inst);
				
				return true;
			}

			/// <summary>
			/// Undocumented.
			/// </summary>
			protected override void DestroyInstance(object inst)
			{
				base.DestroyInstance (inst);
				// Removing a series that is already gone changes nothing, so reaching this after
				// CanRemoveInstance does no harm.
				if (this.col !=null && inst is ChartDataSeries)
					this.col.Remove((ChartDataSeries)inst);
			}
		}
	#endregion
	}
	/// <summary>
	/// <para>Default EventArgs for chart events.</para>
	/// </summary>
	public class ChartDataEventArgs:System.EventArgs
	{
		/// <summary>
		/// <para>Default ChartDataEventArgs constructor</para>
		/// </summary>
		public ChartDataEventArgs()
		{

		}
	}

}
