using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Drawing;
using System.Xml;
using System.Xml.Serialization;
using C1.Util.Localization;
using C1.Win.DorviRoBase;

namespace C1.Win.DorviRo
{
	#region ChartGroup

	/// <summary>
	/// Defines a group of chart series drawn with a common chart type
	/// </summary>
	[TypeConverter(typeof(ChartGroupTypeConverter))]
	public class ChartGroup
	{
		#region Private Members

		private ChartGroups owner = null;
		private ChartData chartdata = null;
		private string groupName = "";

		private Pie  pie = null;
		private Bar  bar = null;
		private HiLoData  hilodata = null;
		private Bubble  bubble = null;
		private Polar  polar = null;
		private Radar  radar = null;
		private Gantt  gantt = null;
		private Histogram histogram = null;

		private bool use3D = true;
		private bool visible = true;
		private bool reversed = false;
		private bool is100Per = false;
		/// <summary>
		/// This is set from outside once the group is laid out. All pixel and data conversions
		/// return false while it is null.
		/// </summary>
		internal iPlotCache plotCache = null;

		internal ChartDataSerializer cachedDataSerializer = null;
		internal bool outlineEnabled = true;
		internal bool isStacked = false;
		protected Chart2DTypeEnum m_chartType = Chart2DTypeEnum.XYPlot;
		#endregion

		#region Constructors

		/// <summary>
		/// All members stay null here. CopyFrom is expected to fill them, and it creates ChartData
		/// if needed.
		/// </summary>
		internal ChartGroup()
		{
		}

		/// <summary>
		/// Create a ChartGroup
		/// </summary>
		public ChartGroup(ChartGroups groups, string name)
		{
			// Every type-specific settings object is created up front, so switching ChartType
			// never finds one missing.
			owner = groups;
			chartdata = new ChartData(this);
			groupName = name;

			pie = new Pie(this);
			bar = new Bar(this);
			hilodata = new HiLoData(this);
			bubble = new Bubble(this);
			polar = new Polar(this);
			radar = new Radar(this);
			gantt = new Gantt(this);
			histogram = new Histogram(this);
		}

		/// <summary>
		/// This copies settings and clones each type-specific object, with this group as the new
		/// owner. A null object on the source leaves this group's current object in place rather
		/// than clearing it. The owner and plot cache are not copied.
		/// </summary>
		internal void CopyFrom(ChartGroup group)
		{
			groupName = group.groupName;
			outlineEnabled = group.outlineEnabled;
			isStacked = group.isStacked;
			m_chartType = group.m_chartType;
			is100Per = group.is100Per;
			if (group.pie != null)
			{
				pie = (Pie)group.pie.Clone(this);
			}
			if (group.bar != null)
			{
				bar = (Bar)group.bar.Clone(this);
			}
			if (group.hilodata != null)
			{
				hilodata = (HiLoData)group.hilodata.Clone(this);
			}
			if (group.bubble != null)
			{
				bubble = (Bubble)group.bubble.Clone(this);
			}
			if (group.polar != null)
			{
				polar = (Polar)group.polar.Clone(this);
			}
			if (group.radar != null)
			{
				radar = (Radar)group.radar.Clone(this);
			}
			if (group.gantt != null)
			{
				gantt = (Gantt)group.gantt.Clone(this);
			}
			if (group.histogram != null)
			{
				histogram = (Histogram)group.histogram.Clone(this);
			}

			// The internal constructor leaves chartdata null, so it is created here before the
			// pending serializer data can be saved into it.
			if (chartdata == null)
			{
				chartdata = new ChartData(this);
			}
			// The source's pending serializer is consumed. Its data is written into this group's
			// ChartData and then cleared on the source, so copying from the same group again will
			// not reapply it.
			if (group.cachedDataSerializer != null)
			{
				group.cachedDataSerializer.WriteTo(chartdata);
				group.cachedDataSerializer = null;
			}

			use3D = group.use3D;
			visible = group.visible;
			reversed = group.reversed;
		}

		#endregion

		#region Internal Properties

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		internal ChartDataSerializer DataSerializer
		{
			// Each read builds a fresh serializer from the current ChartData and replaces any
			// previous cached one. With no ChartData, it returns null.
			get
			{
				if (cachedDataSerializer != null)
				{
					cachedDataSerializer = null;
				}
				if (chartdata != null)
				{
					cachedDataSerializer = new ChartDataSerializer(chartdata);
				}
				return cachedDataSerializer;
			}
			// A serializer set here is held until CopyFrom applies it to a group's ChartData.
			set
			{
				cachedDataSerializer = value;
			}
		}


		/// <summary>
		/// This does nothing for a group without an owner. Otherwise it marks the chart dirty,
		/// drops generated chart labels so they are rebuilt, and repaints.
		/// </summary>
		internal void RefreshChart()
		{
			if (owner != null)
			{
				((baseChart)_chart).Dirty = true;
				if (_chart.ChartLabels != null)
				{
					_chart.ChartLabels.InvalidateChart();
				}
				_chart.Invalidate();
			}
		}

		internal DorviRo _chart
		{
			get
			{
				return (owner == null) ? null : owner._chart;
			}
		}

		internal void RefreshIfDataChanged()
		{
			// The chart-wide cache is cleaned only when the group's own data reports that its
			// cache was cleaned.
			if (chartdata._cleanCache())
			{
				_chart._cleanCache();
			}
		}

		/// <summary>
		/// False when the group has neither series nor functions. Otherwise true only for the
		/// listed types, so Pie and any type not named give false.
		/// </summary>
		internal bool isAxisType
		{
			get
			{
				bool ret = false;
				if (ChartData.SeriesList.Count > 0 || ChartData.FunctionsList.Count > 0)
				{
					switch(m_chartType)
					{
						case Chart2DTypeEnum.XYPlot:
						case Chart2DTypeEnum.Bar:
						case Chart2DTypeEnum.Area:
						case Chart2DTypeEnum.Polar:
						case Chart2DTypeEnum.Radar:
						case Chart2DTypeEnum.Bubble:
						case Chart2DTypeEnum.HiLo:
						case Chart2DTypeEnum.HiLoOpenClose:
						case Chart2DTypeEnum.Candle:
						case Chart2DTypeEnum.Gantt:
						case Chart2DTypeEnum.Step:
						case Chart2DTypeEnum.Histogram:
							ret = true;
							break;
					}
				}
				return ret;
			}
		}

		/// <summary>
		/// Written from its caller (ChartGroups.ResetGroup0): makes the group current again, its axes' scales and
		/// the chart recomputed and drawn anew.
		/// </summary>
		internal void _activate()
		{
			ClearAreaCaches();
			RefreshChart();
		}

		internal void ClearAreaCaches()
		{
			if (_chart != null)
			{
				// This detaches graphics from all three axes of the area. It does nothing when
				// the group is not attached to a chart.
				ChartAreaWithAxes area = _chart.ChartArea.NativeArea;
				area.GetAxisX().UpdateScale(null);
				area.GetAxisY().UpdateScale(null);
				area.GetAxisY2().UpdateScale(null);
			}
		}
		#endregion

		#region Public Properties

		/// <summary>
		/// Gets or sets the ChartGroup's name.  Must be unique within the ChartGroups collection.
		/// </summary>
		[
		XmlAttribute,
		MergableProperty(false),
		Localized("Gets or sets the name of the ChartGroup.  Used for indexing and identification."),
		RefreshProperties(RefreshProperties.Repaint)
		]
		public string Name
		{
			get
			{
				return groupName;
			}
			set
			{
				// The uniqueness check runs only when the name actually changes, so this group's
				// current name never counts as a clash. A duplicate leaves the old name in place
				// and throws.
				if (!String.Equals(groupName,value))
				{
					if (owner != null)
					{
						foreach (ChartGroup group in owner.ChartGroupsCollection)
						{
							if (String.Equals(group.Name,value))
							{
								throw new ArgumentException(C1.Util.Localization.LocalizationManager.GetString("Groups must have unique names."));
							}
						}
					}
					groupName = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets whether the chart stacks its data (if possible, based on the chart type)
		/// </summary>
		[
		XmlAttribute,
		DefaultValue(false),
		Localized("Gets or sets whether the chart should stack the data (for appropriate chart types)"),
		RefreshProperties(RefreshProperties.All)
		]
		public bool Stacked
		{
			get
			{
				return isStacked;
			}
			set
			{
				if (isStacked != value)
				{
					// The area bounds are cleared before the flag changes so the next layout
					// recomputes them with the new stacking. A repeat of the current value does
					// nothing.
					ClearAreaBounds();
					isStacked = value;
					RefreshChart();
				}
			}
		}

		internal bool _isHistogram
		{
			get
			{
				return m_chartType.Equals(Chart2DTypeEnum.Histogram);
			}
		}

		/// <summary>
		/// This is the effective stacking flag. Stacked is honoured only for XY, Bar, Area, Step,
		/// Polar and Radar, and is false for every other type even when set.
		/// </summary>
		internal bool _isStacked
		{
			get
			{
				bool isStacked = this.isStacked;
				if (isStacked)
				{
					switch (m_chartType)
					{
						case Chart2DTypeEnum.XYPlot:
						case Chart2DTypeEnum.Bar:
						case Chart2DTypeEnum.Area:
						case Chart2DTypeEnum.Step:
						case Chart2DTypeEnum.Polar:
						case Chart2DTypeEnum.Radar:
							break;
						default:
							isStacked = false;
							break;
					}
				}
				return isStacked;
			}
		}

		/// <summary>
		/// 100% stacking needs Stacked and Is100Percent together, and applies only to Bar and Area.
		/// For example, a stacked XYPlot with Is100Percent set gives false.
		/// </summary>
		internal bool _is100PcStacked
		{
			get
			{
				bool is100Stacked = isStacked;

				if (is100Stacked)
				{
					switch (m_chartType)
					{
						case Chart2DTypeEnum.Bar:
						case Chart2DTypeEnum.Area:
							is100Stacked = is100Per;
							break;
						default:
							is100Stacked = false;
							break;
					}
				}
				return is100Stacked;
			}
		}

		/// <summary>
		/// Gets or sets whether the stacked chart should stack as a 100% chart. Applies only for bar and area charts.
		/// </summary>
		[
		XmlAttribute,
		DefaultValue(false),
		Localized("Gets or sets whether the stacked chart is 100% chart. Applies only for bar and area charts."),
		RefreshProperties(RefreshProperties.Repaint)
		]
		public bool Is100Percent
		{
			get
			{
				return is100Per;
			}
			set
			{
				if (is100Per != value)
				{
					ClearAreaBounds();
					is100Per = value;
					RefreshChart();
				}
			}
		}

		/// <summary>
		/// Gets or sets the type of charts that are rendered by the ChartGroup
		/// </summary>
		[
		XmlAttribute,
		DefaultValue(Chart2DTypeEnum.XYPlot),
		Localized("Gets or sets the type of chart to display"),
		RefreshProperties(RefreshProperties.All)
		]
		public Chart2DTypeEnum ChartType
		{
			get
			{
				return m_chartType;
			}
			set
			{
				if (m_chartType != value)
				{
					// The custom labels are refreshed and the chart labels cleared before the type
					// changes. The area bounds are then dropped so layout is recomputed for the
					// new type.
					DorviRo owner = _chart;
					if  (owner != null)
					{
						owner.RefreshCustomLabels();
						if (owner.ChartLabels != null)
						{
							owner.ChartLabels.InvalidateChart();
						}
					}
					ClearAreaBounds();
					// Switching to or from Histogram assigns the new type before resetting series
					// data. This way the change notifications raised by ResetSeriesData see the
					// new type. Other type changes keep the series data as it is.
					if (m_chartType.Equals(Chart2DTypeEnum.Histogram) || value.Equals(Chart2DTypeEnum.Histogram))
					{
						m_chartType = value;
						ResetSeriesData();
					}
					else
					{
						m_chartType = value;
					}
					// The chart is marked dirty and notified only after m_chartType holds the new
					// value.
					if (owner != null)
					{
						((baseChart)owner).Dirty = true;
						owner.OnChartTypeChanged();
					}
				}
			}
		}

		/// <summary>
		/// Gets the ChartData collection of Series containing all data in the chart
		/// </summary>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		RefreshProperties(RefreshProperties.Repaint),
		Localized("Gets the ChartData object.  The ChartData object contains the numerical series to be charted and display information for each series")
		]
		public ChartData ChartData
		{
			get
			{
				return chartdata;
			}
		}

		/// <summary>
		/// Gets or sets the Pie object
		/// </summary>
		[
		XmlAttribute,
		RefreshProperties(RefreshProperties.Repaint),
		Localized("Get or sets the Pie object.  The Pie object contains properties specific to Pie charts")
		]
		public Pie Pie
		{
			get
			{
				return pie;
			}
			set
			{
				// A Pie that already has a _group keeps it. Only an unowned object is adopted by
				// this group. The same rule applies to the other type-specific setters below.
				if (value._group == null)
				{
					value._group = this;
				}
				pie = value;
				RefreshChart();
			}
		}

        /// <summary>
        /// Determines if the Pie should be serialized.
        /// </summary>
        /// <returns></returns>
        [EditorBrowsable(EditorBrowsableState.Never),Browsable(false)]
        public bool ShouldSerializePie()
        {
            // This is written only when present and not at its defaults. The other ShouldSerialize
            // methods follow the same rule.
            return ((pie != null) && (!pie.IsDefault));
        }

		/// <summary>
		/// Gets or sets the Bar object
		/// </summary>
		[
		XmlAttribute,
		RefreshProperties(RefreshProperties.Repaint),
		Localized("Get or sets the Bar object.  The Bar object contains properties specific to Bar charts")
		]
		public Bar Bar
		{
			get
			{
				return bar;
			}
			set
			{
				if (value._group == null)
				{
					value._group = this;
				}
				bar = value;
				RefreshChart();
			}
		}

        /// <summary>
        /// Determines if the Bar should be serialized.
        /// </summary>
        /// <returns></returns>
        [EditorBrowsable(EditorBrowsableState.Never),Browsable(false)]
        public bool ShouldSerializeBar()
        {
            return ((bar != null) && (!bar.IsDefault));
        }

		/// <summary>
		/// Gets or sets the Histogram object
		/// </summary>
		[
		RefreshProperties(RefreshProperties.Repaint),
		Localized("Get or sets the Histogram object. The Histogram object contains properties specific to Histogram charts.")
		]
		public Histogram Histogram
		{
			get
			{
				return histogram;
			}
			set
			{
				if (value._group == null)
				{
					value._group = this;
				}
				histogram = value;
				RefreshChart();
			}
		}

        /// <summary>
        /// Determines if the Histogram should be serialized.
        /// </summary>
        /// <returns></returns>
        [EditorBrowsable(EditorBrowsableState.Never),Browsable(false)]
        public bool ShouldSerializeHistogram()
        {
            return ((histogram != null) && (!histogram.IsDefault));
        }

		/// <summary>
		/// Gets or sets the Gantt object
		/// </summary>
		[
		XmlAttribute,
		RefreshProperties(RefreshProperties.Repaint),
		Localized("Get or sets the Gantt object. The Gantt object contains properties specific to Gantt charts.")
		]
		public Gantt Gantt
		{
			get
			{
				return gantt;
			}
			set
			{
				if (value._group == null)
				{
					value._group = this;
				}
				gantt = value;
				RefreshChart();
			}
		}

        /// <summary>
        /// Determines if the Gantt should be serialized.
        /// </summary>
        /// <returns></returns>
        [EditorBrowsable(EditorBrowsableState.Never),Browsable(false)]
        public bool ShouldSerializeGantt()
        {
            return ((gantt != null) && (!gantt.IsDefault));
        }

        /// <summary>
        /// Gets or sets the HiLoData object.  This object contains the data for all HiLo types of charts
        /// </summary>
        [
        XmlAttribute,
        RefreshProperties(RefreshProperties.Repaint),
        Localized("Get or sets the HiLoData object.  The HiLoData object contains properties specific to Hi-Lo chart types, including Hi-Lo, Hi-Lo-Open-Close and Candle charts")
        ]
        public HiLoData HiLoData
        {
            get
            {
                return hilodata;
            }
            set
            {
                if (value._group == null)
                {
                    value._group = this;
                }
                hilodata = value;
                RefreshChart();
            }
        }

        /// <summary>
        /// Determines if the HiLoData should be serialized.
        /// </summary>
        /// <returns></returns>
        [EditorBrowsable(EditorBrowsableState.Never),Browsable(false)]
        public bool ShouldSerializeHiLoData()
        {
            return ((hilodata != null) && (!hilodata.IsDefault));
        }

		/// <summary>
		/// Gets or sets the Bubble object
		/// </summary>
		[
		XmlAttribute,
		RefreshProperties(RefreshProperties.Repaint),
		Localized("Get or sets the Bubble object.  The Bubble object contains properties specific to Bubble charts")
		]
		public Bubble Bubble
		{
			get
			{
				return bubble;
			}
			set
			{
				if (value._group == null)
				{
					value._group = this;
				}
				bubble = value;
				RefreshChart();
			}
		}

        /// <summary>
        /// Determines if the Bubble should be serialized.
        /// </summary>
        /// <returns></returns>
        [EditorBrowsable(EditorBrowsableState.Never),Browsable(false)]
        public bool ShouldSerializeBubble()
        {
            return ((bubble != null) && (!bubble.IsDefault));
        }

		/// <summary>
		/// Gets or sets the Polar object
		/// </summary>
		[
		XmlAttribute,
		RefreshProperties(RefreshProperties.Repaint),
		Localized("Get or sets the Polar object.  The Polar object contains properties specific to Polar charts")
		]
		public Polar Polar
		{
			get
			{
				return polar;
			}
			set
			{
				if (value._group == null)
				{
					value._group = this;
				}
				polar = value;
				RefreshChart();
			}
		}

        /// <summary>
        /// Determines if the Polar should be serialized.
        /// </summary>
        /// <returns></returns>
        [EditorBrowsable(EditorBrowsableState.Never),Browsable(false)]
        public bool ShouldSerializePolar()
        {
            return ((polar != null) && (!polar.IsDefault));
        }

		/// <summary>
		/// Gets or sets the Radar object
		/// </summary>
		[
		XmlAttribute,
		RefreshProperties(RefreshProperties.Repaint),
		Localized("Get or sets the Radar object.  The Radar object contains properties specific to Radar charts")
		]
		public Radar Radar
		{
			get
			{
				return radar;
			}
			set
			{
				if (value._group == null)
				{
					value._group = this;
				}
				radar = value;
				RefreshChart();
			}
		}

        /// <summary>
        /// Determines if the Radar should be serialized.
        /// </summary>
        /// <returns></returns>
        [EditorBrowsable(EditorBrowsableState.Never),Browsable(false)]
        public bool ShouldSerializeRadar()
        {
            return ((radar != null) && (!radar.IsDefault));
        }


		/// <summary>
		/// Gets or sets whether the ChartGroup is drawn with 3d effects (if it can be 3d),
		/// if false it will be drawn in 2d
		/// </summary>
		[
		XmlAttribute,
		DefaultValue(true),
		Localized("Use 3D effects for the group."),
		RefreshProperties(RefreshProperties.Repaint)
		]
		public bool Use3D
		{
			get
			{
				return use3D;
			}
			set
			{
				// Unlike Stacked, this refreshes even when the value is unchanged. Visible,
				// ShowOutline and LegendReversed behave the same way.
				use3D = value;
				RefreshChart();
			}
		}

		/// <summary>
		/// Gets or sets whether the ChartGroup is displayed
		/// </summary>
		[
		XmlAttribute,
		DefaultValue(true),
		Localized("Gets or sets whether the chart group is visible."),
		RefreshProperties(RefreshProperties.Repaint)
		]
		public bool Visible
		{
			get
			{
				return visible;
			}
			set
			{
				visible = value;
				RefreshChart();
			}
		}
		#endregion

		#region Methods

		/// <summary>
		/// Convert the coordinates in pixels of a given point in the plotting area
		/// into the coordinates of the given ChartGroup
		/// </summary>
		/// <param name="XCoord">The X coordinate of the point in the plotting area.</param>
		/// <param name="YCoord">The Y coordinate of the point in the plotting area.</param>
		/// <param name="XDataCoord">On return the X coordinate of the input point in the given chart group's coordinate system.</param>
		/// <param name="YDataCoord">On return the Y coordinate of the input point in the given chart group's coordinate system.</param>
		/// <returns></returns>
		public bool CoordToDataCoord(int XCoord, int YCoord, ref float XDataCoord, ref float YDataCoord)
		{
			// The caller's values seed the double overload. If it fails, the float arguments are
			// left unchanged, rather than set to Double.MinValue.
			double x = XDataCoord;
			double y = YDataCoord;
			if (CoordToDataCoord(XCoord, YCoord, ref x, ref y))
			{
				XDataCoord = (float)x;
				YDataCoord = (float)y;
				return true;
			}
			return false;
		}

		#region CoordToDataCoord


		/// <summary>
		/// Convert the coordinates in pixels of a given point in the plotting area
		/// into the coordinates of the given ChartGroup
		/// </summary>
		/// <param name="XCoord">The X coordinate of the point in the plotting area.</param>
		/// <param name="YCoord">The Y coordinate of the point in the plotting area.</param>
		/// <param name="XDataCoord">On return the X coordinate of the input point in the given chart group's coordinate system.</param>
		/// <param name="YDataCoord">On return the Y coordinate of the input point in the given chart group's coordinate system.</param>
		/// <returns></returns>
		public bool CoordToDataCoord(int XCoord, int YCoord, ref double XDataCoord, ref double YDataCoord)
		{
			// There is no plot cache until the group has been laid out, so both outputs are set to
			// Double.MinValue and false is returned.
			if (_plotCache == null)
			{
				XDataCoord = Double.MinValue;
				YDataCoord = Double.MinValue;
				return false;
			}
			// the cache's pixel-to-data conversion (GetScreenPoint(x, y)) is reached through the interface's GetRawPoint;
			// its PixelToData gives a series point's data
			PointD pt = _plotCache.GetRawPoint(XCoord, YCoord);
			XDataCoord = pt.X;
			YDataCoord = pt.Y;
			return true;
		}
		#endregion
		#region DataCoordToCoord

		/// <summary>
		/// Convert the coordinates of a given point of the given ChartGroup 
		/// into the coordinates of the plotting area
		/// </summary>
		/// <param name="XDataCoord">The X coordinate of a point in the given chart group's coordinate system.</param>
		/// <param name="YDataCoord">The Y coordinate of a point in the given chart group's coordinate system.</param>
		/// <param name="XCoord">On return the X coordinate of the input point in the plot area.</param>
		/// <param name="YCoord">On return the Y coordinate of the input point in the plot area.</param>
		/// <returns></returns>
		public bool DataCoordToCoord(double XDataCoord, double YDataCoord, ref int XCoord, ref int YCoord)
		{
			// With no plot cache, or a NaN input, both outputs are -1 and the result is false.
			if (_plotCache == null ||  Double.IsNaN(XDataCoord) || Double.IsNaN(YDataCoord))
			{
				XCoord = -1;
				YCoord = -1;
				return false;
			}
			Point coord = _plotCache.DataToPoint(XDataCoord,YDataCoord);
			XCoord = coord.X;
			YCoord = coord.Y;

			GroupPlotCache cache = _plotCache as GroupPlotCache;
			// This returns false when the X value is zero or less and the X graph's _isBelowX()
			// reports true, or likewise for Y. The pixel coordinates have already been written by
			// then, so the caller gets a position together with a false result.
			if (cache != null && ((XDataCoord <= 0 && cache.xLogarithmic) || (YDataCoord <= 0 && cache.yLogarithmic)))
			{
				return false;
			}
			return true;
		}
		/// <summary>
		/// Convert the coordinates of a given point of the given ChartGroup 
		/// into the coordinates of the plotting area
		/// </summary>
		/// <param name="XDataCoord">The X coordinate of a point in the given chart group's coordinate system.</param>
		/// <param name="YDataCoord">The Y coordinate of a point in the given chart group's coordinate system.</param>
		/// <param name="XCoord">On return the X coordinate of the input point in the plot area.</param>
		/// <param name="YCoord">On return the Y coordinate of the input point in the plot area.</param>
		/// <returns></returns>
		public bool DataCoordToCoord(double XDataCoord, double YDataCoord, ref float XCoord, ref float YCoord)
		{
			if (_plotCache == null ||  Double.IsNaN(XDataCoord) || Double.IsNaN(YDataCoord))
			{
				XCoord = -1;
				YCoord = -1;
				return false;
			}

			// Unlike the int overload, the zero-or-less checks run before any conversion. A false
			// result here leaves XCoord and YCoord exactly as the caller passed them. When the
			// cache is a PointHitTester, the fractional PointF position is used instead of the
			// rounded Point.
			GroupPlotCache cache = _plotCache as GroupPlotCache;
			if (cache != null)
			{
				if (XDataCoord <= 0 && cache.xLogarithmic)
				{
					return false;
				}
				if (YDataCoord <= 0 && cache.yLogarithmic)
				{
					return false;
				}
				PointF coord = cache.DataToPointF(XDataCoord,YDataCoord);
				XCoord = coord.X;
				YCoord = coord.Y;
			}
			else
			{
				Point coord = _plotCache.DataToPoint(XDataCoord,YDataCoord);
				XCoord = coord.X;
				YCoord = coord.Y;
			}
			return true;
		}
		#endregion
		#region CoordToDataIndex

		/// <summary>
		/// Convert the coordinates in pixels of a given point in the plotting area
		/// into the index of the data,
		/// </summary>
		/// <param name="XCoord">The X coordinate of the point.</param>
		/// <param name="YCoord">The Y coordinate of the point.</param>
		/// <param name="focus">Defines the focus of the coordinates given to the coordToDataIndex method.</param>
		/// <param name="SeriesIndex">On return, the index of the data series that has the closest point to the input point.  If the focus is set to XCoord only, then the match will only consider the X value of the input point.</param>
		/// <param name="PointIndex">On return, the index of the data point that has the closest distance to the input point.  If the focus is set to XCoord only, then the match will only consider the X value of the input point.</param>
		/// <param name="Distance">On return the distance between the given point and the point at SeriesIndex[PointIndex]</param>
		/// <returns></returns>
		public bool CoordToDataIndex(int XCoord, int YCoord, CoordinateFocusEnum focus, ref int SeriesIndex, ref int PointIndex, ref int Distance)
		{
			// SeriesIndex is reset before the call because it is passed by ref into the hit test.
			// Without a plot cache, all three outputs are -1.
			SeriesIndex = -1;
			if (_plotCache == null)
			{
				PointIndex = -1;
				Distance = -1;
				return false;
			}
			else
			{
				return _plotCache.HitTest(XCoord,YCoord,focus,ref SeriesIndex,out PointIndex,out Distance);
			}
		}
		#endregion

		#region DataIndexToCoord

		/// <summary>
		/// Convert the coordinate of the data point [SeriesIndex,PointIndex] into
		/// pixels (relative to the plotting area),
		/// </summary>
		/// <param name="SeriesIndex">The series index</param>
		/// <param name="PointIndex">The Point index</param>
		/// <param name="XCoord">On return the x coordinate of the data point in the plot area.</param>
		/// <param name="YCoord">On return the y coordinate of the data point in the plot area.</param>
		/// <returns></returns>
		public bool DataIndexToCoord(int SeriesIndex, int PointIndex, ref int XCoord, ref int YCoord)
		{
			if (_plotCache == null)
			{
				XCoord = -1;
				YCoord = -1;
				return false;
			}
			Point coords = _plotCache.GetScreenPoint(SeriesIndex, PointIndex);
			XCoord = coords.X;
			YCoord = coords.Y;
			return true;
		}

		/// <summary>
		/// Convert the coordinate of the data point [SeriesIndex,PointIndex] into
		/// pixels (relative to the plotting area),
		/// </summary>
		/// <param name="SeriesIndex">The series index</param>
		/// <param name="PointIndex">The Point index</param>
		public Rectangle DataIndexToRect(int SeriesIndex, int PointIndex)
		{
			// Without a plot cache, this returns Rectangle.Empty. Otherwise the bar bounds are
			// rounded to whole pixels.
			Rectangle rc = Rectangle.Empty;
			if (_plotCache != null)
			{
				rc = Rectangle.Round(_plotCache.GetPointBounds(SeriesIndex, PointIndex));
			}
			return rc;
		}

		internal RectangleF GetDataRectangle(int SeriesIndex, int PointIndex)
		{
			// This is the unrounded form of DataIndexToRect, and is empty without a plot cache.
			RectangleF rc = RectangleF.Empty;
			if (_plotCache != null)
			{
				rc = _plotCache.GetPointBounds(SeriesIndex, PointIndex);
			}
			return rc;
		}
		#endregion

		#region Misc Properties

		/// <summary>
		/// Indicates the drawing order of the ChartGroup
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		RefreshProperties(RefreshProperties.All),
		Browsable(false)
		]
		public int DrawingOrder
		{
			get
			{
				// This is the group's position in the owner's collection, so it needs an owner.
				return owner.ChartGroupsCollection.IndexOfItem(this);
			}
			set
			{
				// The bounds are cleared before reordering so that layout reflects the new order.
				ClearAreaBounds();
				owner.ChartGroupsCollection.MoveItem(this,value);
			}
		}

		/// <summary>
		/// Gets or sets whether outlines are drawn around figures
		/// </summary>
		[
		XmlAttribute,
		DefaultValue(true),
		RefreshProperties(RefreshProperties.Repaint),
		Localized("Gets or sets whether figures drawn should be outlined in the PlotArea ForeColor.  Such figures include Bars, Pies, Areas, etc.")
		]
		public bool ShowOutline
		{
			get
			{
				return outlineEnabled;
			}
			set
			{
				outlineEnabled = value;
				RefreshChart();
			}
		}

		/// <summary>
		/// Gets or sets whether the chart lables are reversed
		/// </summary>
		[
		XmlAttribute,
		RefreshProperties(RefreshProperties.Repaint),
		DefaultValue(false),
		Localized("Gets or sets whether the series order in legend is reversed for this group.")
		]
		public bool LegendReversed
		{
			get
			{
				return reversed;
			}
			set
			{
				reversed = value;
				RefreshChart();
			}
		}

		internal iPlotCache _plotCache
		{
			get {return this.plotCache;}
			set {this.plotCache = value;}
		}

		/// <summary>
		/// Only XY, Step, Histogram, Bar, Area and Gantt groups can be drawn in 3D. The group also
		/// needs at least one series (functions alone are not enough) and Use3D set.
		/// </summary>
		internal bool Is3DPlot
		{
			get
			{
				return (((m_chartType == Chart2DTypeEnum.XYPlot) || 
							(m_chartType == Chart2DTypeEnum.Step) || 
							(m_chartType == Chart2DTypeEnum.Histogram) || 
							(m_chartType == Chart2DTypeEnum.Bar) || 
							(m_chartType == Chart2DTypeEnum.Area) ||
							(m_chartType == Chart2DTypeEnum.Gantt)) &&
							(ChartData.SeriesList.Count > 0) && 
							use3D);
			}
		}

		#endregion

		#region Series methods
		/// <summary>
		/// Convert the coordinates in pixels of a given point of the plotting area
		/// into the index of the data series of the given ChartGroup that is closest to the given point
		/// </summary>
		/// <param name="XCoord">The X coordinate of the point.</param>
		/// <param name="YCoord">The Y coordinate of the point.</param>
		/// <param name="element">Defines the kind of PlotElement to which the coordGroup.</param>
		/// <param name="SeriesIndex">On return the index of the data series of the given ChartGroup that is closest to the given point</param>
		/// <param name="Distance">On return the distance between the given point and the point at SeriesIndex[PointIndex]</param>
		public bool CoordToSeriesIndex(int XCoord, int YCoord, PlotElementEnum element, ref int SeriesIndex, ref int Distance)
		{
			SeriesIndex = -1;
			if (_plotCache == null)
			{
				Distance = -1;
				return false;
			}
			else
			{
				// For label text only the X position is matched. The point index found is
				// discarded.
				if (element == PlotElementEnum.Points)
				{
					int PointIndex;
					return _plotCache.HitTest(XCoord,YCoord,CoordinateFocusEnum.XCoord,ref SeriesIndex,out PointIndex,out Distance);
				}
				else
				{
					return _plotCache.HitTestLine(XCoord,YCoord,ref SeriesIndex,out Distance);
				}
			}
		}

		/// <summary>
		/// Convert the coordinates in pixels of a given point of the plotting area
		/// into the index of the data a point of the given ChartGroup that is closest to the given point
		/// </summary>
		/// <param name="XCoord">The X coordinate of the point.</param>
		/// <param name="YCoord">The Y coordinate of the point.</param>
		/// <param name="element">Defines the kind of PlotElement to which the coordGroup.</param>
		/// <param name="SeriesIndex">The index of the data series of the given ChartGroup.</param>
		/// <param name="PointIndex">On return the index of the data point within the given series that is closest to the given point</param>
		/// <param name="Distance">On return the distance between the given point and the point at SeriesIndex[PointIndex]</param>
		public bool CoordToPointIndex(int XCoord, int YCoord, PlotElementEnum element, int SeriesIndex, ref int PointIndex, ref int Distance)
		{
			// The series index must lie within SeriesList, otherwise only Distance is set (-1).
			// PointIndex is written only on the LabelText path, so for other elements it keeps the
			// caller's value.
			if (_plotCache == null || SeriesIndex < 0 || SeriesIndex >= ChartData.SeriesList.Count)
			{
				Distance = -1;
				return false;
			}
			else
			{
				if (element == PlotElementEnum.Points)
				{
					// The caller's SeriesIndex is passed by ref, so the hit test may change it as
					// well as PointIndex.
					return _plotCache.HitTest(XCoord,YCoord,CoordinateFocusEnum.XandYCoord,ref SeriesIndex,out PointIndex,out Distance);
				}
				else
				{
					return _plotCache.HitTestLine(XCoord,YCoord,ref SeriesIndex,out Distance);
				}
			}
		}
		#endregion
	
		/// <summary>
		/// Dropping the plot caches (which hold the groups' data bounds) makes the chart area recompute them on the
		/// next layout. It is skipped when there is no chart or chart area.
		/// </summary>
		private void ClearAreaBounds()
		{
			if (_chart != null && _chart._chartarea != null)
			{
				_chart._cleanCache();
			}
		}

		internal void ResetSeriesData()
		{
			if (this.ChartData != null && this.ChartData.SeriesList!=null && this.ChartData.SeriesList.Count>0)
			{
				// Histogram intervals are dropped so they are rebuilt, and each series raises a
				// change event. An empty or missing series list does nothing.
				foreach (ChartDataSeries cds in this.ChartData.SeriesList)
				{
					cds.histogramIntervals = null;
					cds.OnDataSeriesChanged(new ChartDataSeriesEventArgs());
				}
			}			
		}

		#endregion
	}

	#endregion
}
