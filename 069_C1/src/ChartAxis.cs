/*
 * Models one axis (X, Y or Y2) of a chart area. It works out the axis bounds and tick steps from
 * the chart groups' data, places itself on one compass side, maps data values to pixels, and draws
 * the axis line, grids, tick marks and labels for both straight (cartesian) and circular (polar or
 * radar) charts. In a layout pass, AutoPosition clears the data bounds cached on the owning area
 * so that GetMinMax recomputes them. It then picks a compass side and hands off to
 * LayoutAnnotationRect for straight axes or Layout for circular ones; these call UpdateScale or
 * CalcCircularMaxMin. Draw later reads the shared fields UpperBound, LowerBound, MajorStep,
 * MinorStep, m_compass, m_location, m_size and PlotRect through ScaleFactor and ScreenOffset, then
 * calls DrawContent or DrawGridAndTicks. Most setters write a field and call NotifyChanges, which
 * forwards to the owning area. While no owner is attached, many setters only store the value.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using C1.Win.DorviRo;
using C1.Win.DorviRoBase;
using AxisCompass = C1.Win.DorviRoBase.CompassEnum;
using ChartCompass = C1.Win.DorviRo.CompassEnum;
using RotationEnum = C1.Util.Styles.RotationEnum;
using AlignHorzEnum = C1.Util.Styles.AlignHorzEnum;
using AlignVertEnum = C1.Util.Styles.AlignVertEnum;
using BorderStyleEnum = C1.Win.DorviRoBase.BorderStyleEnum;
using iNotifyChanges = C1.Win.DorviRo.iNotifyChanges;
using iChartRect = C1.Win.DorviRoBase.iChartRect;

#region class ChartAxis.

/// <summary>
/// Axis element of a chart area; the attribute makes the component model use dorviRoTypeConverter
/// when converting this type.
/// </summary>
[TypeConverter(typeof(dorviRoTypeConverter))]
internal class ChartAxis : baseChartRect, iNotifyChanges, iChartRect
{
	#region Class Members

	private const int	DEFAULT_COVER				=	3;
	private const int	MINIMUM_COVER				=	2;
	private const float	MINIMUM_GAP					=	1.0f;
	private const int	MAX_INTERVAL_COUNT			=	8;

	#region Protected

	/// <summary>
	/// Chooses which cached data bounds GetMinMax returns, where the axis is placed by default, and
	/// which chart group GetValueType and Is100PercentStacked consult.
	/// </summary>
	protected AxisIdEnum	AxisId;
	protected bool			Reversed;
	/// <summary>
	/// Three-state depth setting. A positive value means depth is on. Zero means automatic, and
	/// HasDepth then decides from the 3D view and area fill. A negative value is written by
	/// SetDepth(false) to force depth off.
	/// </summary>
	protected int			DepthState;
	protected bool			LogScale;
	/// <summary>
	/// UpdateScale and CalcCircularMaxMin fill this from GetDataMax, so it holds the largest data
	/// value, not the smallest.
	/// </summary>
	protected double		DataMinimum;
	/// <summary>
	/// Filled from GetDataMin, so it holds the smallest data value.
	/// </summary>
	protected double		DataMaximum;
	/// <summary>
	/// Top of the visible range; Maximum() returns it. In UpdateScale, the AutoMinimum flag is the
	/// one that lets data replace this bound.
	/// </summary>
	protected double		UpperBound;
	/// <summary>
	/// Bottom of the visible range; Minimum() returns it. The AutoMaximum flag is the one that lets
	/// data replace it.
	/// </summary>
	protected double		LowerBound;
	/// <summary>
	/// Spacing between major ticks in data units. On an automatic log axis it becomes LogBase; on a
	/// radar X axis GetMajorTickValues resets it to CircularMax divided by the point-group count.
	/// </summary>
	protected double		MajorStep;
	protected double		MinorStep;

	protected ChartGridStyle MajorGrid;
	protected ChartGridStyle MinorGrid;
	/// <summary>
	/// When set to ValueLabels, tick positions and texts come from ValueLabelSet instead of evenly
	/// stepped values.
	/// </summary>
	protected AnnotationMethodEnum m_annoMethod;
	protected ValueLabelsCollection ValueLabelSet;

	/// <summary>
	/// For straight axes, DrawContent sets this to the filled strip that forms the axis line. For
	/// circular axes, Layout sets it to the square plot circle's bounds, and the X axis shares it
	/// with Y.
	/// </summary>
	protected Rectangle		PlotRect			=	Rectangle.Empty;
	/// <summary>
	/// Axis line thickness in pixels; tick lengths are multiples of it.
	/// </summary>
	protected int			LineWidth			=	2;
	/// <summary>
	/// AutoMinimum governs UpperBound and AutoMaximum governs LowerBound, as UpdateScale and the
	/// SetMaximum/SetMinimum pair show.
	/// </summary>
	protected bool			AutoMinimum			=	true;
	protected bool			AutoMaximum			=	true;
	protected bool			AutoMajorStep		=	true;
	protected bool			AutoMinorStep		=	true;
	protected bool			AutoCompass			=	true;
	/// <summary>
	/// Values of 1 or less, or exactly Math.E, make LogTransform and ExpTransform use natural
	/// logarithms.
	/// </summary>
	protected double		LogBase				=	10.0;
	protected TickMarksEnum	MajorTickMarkStyle	=	TickMarksEnum.Outside;
	protected TickMarksEnum	MinorTickMarkStyle	=	TickMarksEnum.Outside;
	/// <summary>
	/// None suppresses labels. CalcCircularMaxMin then measures a fixed 8 by 8 box instead of real
	/// text.
	/// </summary>
	protected TickLabelsEnum TickLabelStyle		=	TickLabelsEnum.NextToAxis;
	protected baseChartAnnotation	Annotation	=	new baseChartAnnotation();
	/// <summary>
	/// NaN unless UpdateScale pads an X axis for bars, high-low or candle charts. It then keeps the
	/// lower bound from before the padding.
	/// </summary>
	protected double		BaseValue			=	double.NaN;
	/// <summary>
	/// Precision of the current range from GetPrecision; negated, it becomes the digit position
	/// that CeilTo and FloorTo round the bounds to.
	/// </summary>
	protected int			DecimalPlaces		=	1;
	/// <summary>
	/// Passed to ScaleUtil.LinearTicks alongside the step. The step calculations set it from
	/// GetPrecision, and CalcCircularMaxMin sets it to 6 for the angle axis.
	/// </summary>
	protected int			DivisionCount		=	1;
	/// <summary>
	/// Cleared by AutoPosition when no data bound was found; Draw and DrawAxisLine then draw
	/// nothing.
	/// </summary>
	protected bool			HasData				=	true;

	#endregion

	#region Private

	private string		m_Id;
	/// <summary>
	/// Number of major ticks counted in the last DrawContent or DrawGridAndTicks call. MajorUnit
	/// and MinorUnit divide the full circle by it on a radar X axis.
	/// </summary>
	private int			m_majorCount;
	/// <summary>
	/// Symbol font for pi-ratio angle labels. Layout creates it, replaces it when the style font
	/// size changes, and disposes it when pi labels are off.
	/// </summary>
	private Font		m_fontAnnoPi;
	/// <summary>
	/// Set by ApplyDepthOffset when the 3D shift points toward this axis's side. ScreenOffset and
	/// DrawContent then account for the view's depth deltas.
	/// </summary>
	private bool		m_depthShifted;
	private double		m_crossingValue;

	/// <summary>
	/// Location before ApplyDepthOffset shrinks the axis. Draw puts it back for the title when the
	/// title would not fit the 3D-reduced box.
	/// </summary>
	private Point m_locationTemp;
	private Size m_sizeTemp;
	private AxisScrollBar m_sb;

	private bool		m_autoCrossing		=	true;
	/// <summary>
	/// Box size found by LayoutAnnotationRect for a manually placed crossing; Draw adopts it before
	/// positioning the axis at the crossing.
	/// </summary>
	private Size		m_crossingSize		=	Size.Empty;
	/// <summary>
	/// Size the axis had when LayoutAnnotationRect started. Draw compares title extents against it,
	/// and LayoutScrollBar uses it to place a center-aligned bar.
	/// </summary>
	private Size		m_layoutSize		=	Size.Empty;

	/// <summary>
	/// Extra pixels reserved by MeasureAnnotations when this axis's scroll bar is center-aligned.
	/// </summary>
	private int m_scrollbarYOffset = 2;

	/// <summary>
	/// True if any of the area's three axes shows a scroll bar. MeasureAnnotations then clamps the
	/// cross-axis extent of the label bounds to the axis strip, so all axes reserve space the same
	/// way.
	/// </summary>
	private bool hasSB()
	{
		return (this.GetChartRectArea().GetAxisX().ScrollBar().IsVisible
			|| this.GetChartRectArea().GetAxisY().ScrollBar().IsVisible
			|| this.GetChartRectArea().GetAxisY2().ScrollBar().IsVisible);
	}

	/// <summary>
	/// Used by the lightweight constructors. The label collection is created without a change
	/// listener, unlike in the three-argument constructor.
	/// </summary>
	internal void InitializeLabels()
	{
		this.m_visible = true;
		this.ValueLabelSet = new ValueLabelsCollection();
	}
	#endregion

	#endregion

	#region CTOR

	/// <summary>
	/// Creates a bare axis with no grid styles and no scroll bar. Those arrive through CopyFrom,
	/// and only when the source has them.
	/// </summary>
	internal ChartAxis()
	{
		this.InitializeLabels();
	}

	internal ChartAxis(AxisIdEnum ax)
	{
		this.AxisId = ax;
		this.InitializeLabels();
	}

	/// <summary>
	/// Full constructor. Per axis id, it sets the label rotation, text alignment, default compass
	/// side, RegionCode and the id string returned by GetAxisName.
	/// </summary>
	public ChartAxis(baseChartStyle cs, ChartAreaWithAxes ca, AxisIdEnum ax)
		: base(cs, (iChartRect)ca)
	{
		// Axes draw no frame around their box.
		this.m_ChartStyle.Border.BorderStyle = BorderStyleEnum.None;
		this.AxisId = ax;

		switch(ax)
		{
			// X: unrotated text along the bottom (South).
			case AxisIdEnum.X:
				this.m_ChartStyle.Rotation	= RotationEnum.Rotate0;
				this.m_ChartStyle.HorizontalAlignment = AlignHorzEnum.Center;
				this.m_ChartStyle.VerticalAlignment = AlignVertEnum.Bottom;
				this.m_compass				= AxisCompass.South;
				this.RegionCode				= 6;
				this.m_Id	= "X";
				break;
			// Y: text rotated 270 degrees on the left (West) side.
			case AxisIdEnum.Y:
				this.m_ChartStyle.Rotation	= RotationEnum.Rotate270;
				this.m_ChartStyle.HorizontalAlignment = AlignHorzEnum.Near;
				this.m_ChartStyle.VerticalAlignment = AlignVertEnum.Center;
				this.m_compass				= AxisCompass.West;
				this.RegionCode				= 7;
				this.m_Id	= "Y";
				break;
			// Y2: text rotated 90 degrees on the right (East) side.
			case AxisIdEnum.Y2:
				this.m_ChartStyle.Rotation	= RotationEnum.Rotate90;
				this.m_ChartStyle.HorizontalAlignment = AlignHorzEnum.Far;
				this.m_ChartStyle.VerticalAlignment = AlignVertEnum.Center;
				this.m_compass				= AxisCompass.East;
				this.RegionCode				= 8;
				this.m_Id	= "Y2";
				break;
		}

		// Grid styles and value labels report edits back to this axis, which relays them through
		// NotifyChanges to the owning area.
		this.MajorGrid  = new ChartGridStyle((iNotifyChanges)this);
		this.MinorGrid  = new ChartGridStyle((iNotifyChanges)this);
		this.ValueLabelSet = new ValueLabelsCollection((iNotifyChanges)this);

		this.m_visible = true;
		// The scroll bar's parent is the chart reached through the owning area; ParentChart gives
		// null when the owner is not a ChartAreaWithAxes.
		this.m_sb = new AxisScrollBar();
		this.m_sb.Parent = this.ParentChart();
		this.m_sb.Axis = this;
	}

	#endregion

	#region NotifyChanges

	/// <summary>
	/// Forwards a change to the owning area; on a detached axis nothing happens.
	/// </summary>
	public override void NotifyChanges()
	{
		if(GetChartRectArea() != null)
			GetChartRectArea().NotifyChanges();
	}
	/// <summary>
	/// Routes the interface call to the class override so grid and label edits take the same path.
	/// </summary>
	void iNotifyChanges.NotifyChanges()
	{
		((baseChartRect)this).NotifyChanges();
	}
	#endregion

	#region Initialization

	/// <summary>
	/// Copies every scale and appearance setting from another axis. The grid styles taken from it
	/// are re-registered so they notify this axis. Value labels are copied into this axis's own
	/// collection through ValueLabelsCollection.CopyFrom.
	/// </summary>
	internal void CopyFrom(ChartAxis a)
	{
		base.CopyFrom(a);

		this.PlotRect			= a.PlotRect;
		this.LineWidth			= a.LineWidth;
		this.Reversed			= a.Reversed;
		this.DepthState			= a.DepthState;
		this.AutoMinimum		= a.AutoMinimum;
		this.AutoMaximum		= a.AutoMaximum;
		this.AutoMajorStep		= a.AutoMajorStep;
		this.AutoMinorStep		= a.AutoMinorStep;
		this.AutoCompass		= a.AutoCompass;
		this.MajorTickMarkStyle	= a.MajorTickMarkStyle;
		this.MinorTickMarkStyle	= a.MinorTickMarkStyle;
		this.TickLabelStyle		= a.TickLabelStyle;
		this.Annotation			= a.Annotation;
		this.DataMinimum		= a.DataMinimum;
		this.DataMaximum		= a.DataMaximum;
		this.UpperBound			= a.UpperBound;
		this.LowerBound			= a.LowerBound;
		this.MajorStep			= a.MajorStep;
		this.MinorStep			= a.MinorStep;
		this.BaseValue			= a.BaseValue;
		this.DecimalPlaces		= a.DecimalPlaces;
		this.DivisionCount		= a.DivisionCount;
		this.HasData			= a.HasData;

		// A null grid on the source leaves this axis's current grid in place.
		if (a.MajorGrid != null)
		{
			this.MajorGrid = a.MajorGrid;
			this.MajorGrid.SetChangeListener(this);
		}

		if (a.MinorGrid != null)
		{
			this.MinorGrid = a.MinorGrid;
			this.MinorGrid.SetChangeListener(this);
		}

		this.m_fontAnnoPi		= a.m_fontAnnoPi;

		this.ValueLabelSet.CopyFrom(a.ValueLabelSet);

		this.m_annoMethod		= a.m_annoMethod;
		this.LogScale			= a.LogScale;
		this.LogBase			= a.LogBase;
		this.m_autoCrossing		= a.m_autoCrossing;
		this.m_crossingValue	= a.m_crossingValue;

		// When the source has a scroll bar, this axis adopts it, binds it to itself and re-applies
		// its scroll position. Otherwise this axis's own scroll bar is reset to defaults.
		if (a.m_sb != null)
		{
			m_sb = a.m_sb;
			m_sb.Axis = this;
			m_sb.ApplyScrollPosition();
			return;
		}
		m_sb.ResetToDefaults();
	}
	#endregion

	#region General utilities

	/// <summary>
	/// Null when the owner is not a ChartAreaWithAxes. Callers that follow the result with a member
	/// access need an attached owner.
	/// </summary>
	private ChartAreaWithAxes GetChartRectArea()
	{
		return m_owner as ChartAreaWithAxes;
	}

	internal C1.Win.DorviRo.DorviRo ParentChart()
	{
		if(GetChartRectArea() == null)
			return null;
		return GetChartRectArea().GetChart();
	}

	/// <summary>
	/// Null while the axis is detached or the area has no chart.
	/// </summary>
	private ChartGroups GetChartGroups()
	{
		if(GetChartRectArea() == null || ParentChart() == null)
			return null;
		return ParentChart().ChartGroups;
	}

	/// <summary>
	/// Only the first chart group's type decides whether the whole axis is polar or radar.
	/// </summary>
	internal bool IsPolar()
	{
		return GetChartGroups()[0].ChartType == Chart2DTypeEnum.Polar;
	}

	internal bool IsRadar()
	{
		return GetChartGroups()[0].ChartType == Chart2DTypeEnum.Radar;
	}

	/// <summary>
	/// Get whether the axis is circular: radar or polar
	/// </summary>
	internal bool IsCircular()
	{
		return (IsPolar() || IsRadar());
	}

	/// <summary>
	/// Get whether the axis is NOT circular: NOT radar or polar
	/// </summary>
	internal bool IsCartesian()
	{
		return (!IsCircular());
	}

	/// <summary>
	/// Whether the axis is an X axis
	/// </summary>
	internal bool IsXAxis()
	{
		return (AxisId == AxisIdEnum.X);
	}

	/// <summary>
	/// Whether the axis is an Y axis
	/// </summary>
	internal bool IsYAxis()
	{
		return (AxisId == AxisIdEnum.Y);
	}

	/// <summary>
	/// Whether the axis is an Y2 axis
	/// </summary>
	internal bool IsY2Axis()
	{
		return (AxisId == AxisIdEnum.Y2);
	}

	/// <summary>
	/// An inverted area swaps the roles of width and height: the X axis moves to a vertical side,
	/// and ExtentSize measures height.
	/// </summary>
	internal bool IsOwnerRotated()
	{
		return GetChartRectArea().GetInverted();
	}

	internal ChartGroup FirstChartGroup()
	{
		return GetChartGroups()[0];
	}

	/// <summary>
	/// Returns the polar or radar settings of the first group, or null for a cartesian chart.
	/// StartAngle, IsDegrees and CircularMax therefore need a circular chart.
	/// </summary>
	internal Circular CircularChart()
	{
		// get polar or radar chart
		Circular c = null;
		if (this.IsPolar())
			c = FirstChartGroup().Polar;
		else if (this.IsRadar())
			c = FirstChartGroup().Radar;

		return c;
	}

	internal double StartAngle()
	{
		return CircularChart().Start;
	}

	internal bool IsDegrees()
	{
		return CircularChart().Degrees;
	}

	internal double CircularMax()
	{
		return CircularChart()._circularMax;
	}

	/// <summary>
	/// Length along the axis direction: height when the area is inverted, width otherwise.
	/// </summary>
	internal int ExtentSize()
	{
		if (this.IsOwnerRotated())
			return _height;
		return _width;
	}

	internal void SetExtent(int value)
	{
		if (this.IsOwnerRotated())
		{
			_height = value;
			return;
		}
		_width = value;
	}

	/// <summary>
	/// The &amp;&amp; binds tighter than ||. The result is true for any Area group, or for a Radar
	/// group when the first group's radar fill is on.
	/// </summary>
	internal bool HasAreaFill()
	{
		bool isFilled = this.GetChartGroups().HasChartType(Chart2DTypeEnum.Area)
			|| this.GetChartGroups().HasChartType(Chart2DTypeEnum.Radar) && this.GetChartGroups()[0].Radar.Filled;
		return isFilled;
	}

	/// <summary>
	/// After attaching, the scale is rebuilt without a Graphics. PerformMajorDivValueCalcs then
	/// tries to create one from the chart, or else uses the whole range as a single major step.
	/// </summary>
	internal void Attach(ChartAreaWithAxes ir)
	{
		base.SetOwner((iChartRect)ir);
		UpdateScale(null);
	}

	internal RotationEnum GetRotation()
	{
		return m_ChartStyle.Rotation;
	}

	internal void SetRotation(RotationEnum re)
	{
		m_ChartStyle.Rotation = re;
	}

	// get the axis corresponding to this one
	internal ChartAxis OppositeAxis()
	{
		if(IsXAxis())
			return GetChartRectArea().GetAxisY();
		return GetChartRectArea().GetAxisX();
	}

	/// <summary>
	/// Get the val with respect to the log base of the axis
	/// </summary>
	internal double LogTransform(double val)
	{
		if(!(LogBase <= 1d) && LogBase != Math.E)
			return Math.Log(val, LogBase);
		return Math.Log(val);
	}

	/// <summary>
	/// Undo LogTransform
	/// </summary>
	internal double ExpTransform(double val)
	{
		if(!(LogBase <= 1d) && LogBase != Math.E)
			return Math.Pow(LogBase, val);
		return Math.Exp(val);
	}

	public double GetLogBase()
	{
		return this.LogBase;
	}

	/// <summary>
	/// Rejects negative bases and bases above float.MaxValue. The scale is rebuilt only when
	/// attached, but listeners are always notified.
	/// </summary>
	public void SetLogBase(double value)
	{
		if (value < 0d || value > (double)float.MaxValue)
			throw new Exception(C1.Util.Localization.LocalizationManager.GetString("Any value in the range 0 <= value <= float.MaxValue can be specified.  Less than or equal to 1 specifies natural logs."));
		this.LogBase = value;
		if (this.m_owner != null)
			UpdateScale(null);
		this.NotifyChanges();
	}

	// intervalDelta = division on X axis for bar charts
	private double GetIntervalDelta(ChartGroup cg)
	{
		int maxDataLength = 0;
		if(cg.ChartType == Chart2DTypeEnum.Bar)
		{
			for(int i = 0; i < cg.ChartData.SeriesList.Count; i++)
			{
				// Excluded series do not count toward the longest series.
				if(cg.ChartData[i].Display != SeriesDisplayEnum.Exclude && maxDataLength < cg.ChartData[i].PointData.Length)
					maxDataLength = cg.ChartData[i].PointData.Length;
			}
		}

		if(maxDataLength > 1)
			return (UpperBound - LowerBound) / maxDataLength * cg.Bar.ClusterWidth * 0.0125;
		if(maxDataLength == 1)
		{
			if (LowerBound == 0d && UpperBound == 1d)
				LowerBound = -1d;
			return (UpperBound - LowerBound) * 0.0125;
		}
		return 0d;
	}

	// return whether a non-numeric format (dates, times) is used for the annotations
	private bool UsesNonNumericFormat()
	{
		if(UseValueLabels())
			return false;
		switch(AnnotationFormat())
		{
			case FormatEnum.NumericManual:
			case FormatEnum.NumericCurrency:
			case FormatEnum.NumericGeneral:
			case FormatEnum.NumericExponential:
			case FormatEnum.NumericPercentage:
			case FormatEnum.NumericRoundtrip:
			case FormatEnum.NumericHexadecimal:
				return false;
			default:
				return true;
		}
	}

	// performs the majorDivValue calculations
	private void PerformMajorDivValueCalcs(Graphics g, bool nonNumeric,
										   string annoFormat, double minStep)
	{
		if(AutoMajorStep || AutoMinorStep)
		{
			if(!AutoMajorStep)
			{
				MinorStep = MajorStep / 2d;
				return;
			}

			double adjustedRange = UpperBound - LowerBound;

			bool destroyG = false;
			// A Graphics created here is disposed right after measuring. A failure to create one
			// is swallowed and treated as having none.
			if(g == null && ParentChart() != null)
			{
				try
				{
					g = ParentChart().CreateGraphics();
				}
				catch
				{
					g = null;
				}
				if(g != null)
					destroyG = true;
			}

			if(g == null)
			{
				MajorStep = adjustedRange;
			}
			else
			{
				SizeF szMax;
				SizeF szMin;
				int digits;
				double zoom;
				if(nonNumeric)
				{
					szMax = g.MeasureString(Annotation.getAnnoFormatString(UpperBound,
						LogScale ? LogBase : -1d), m_ChartStyle.Font);
					szMin = g.MeasureString(Annotation.getAnnoFormatString(LowerBound,
						LogScale ? LogBase : -1d), m_ChartStyle.Font);
				}
				else
				{
					// Math.Round accepts only 0 to 15 digits, so any precision outside that range
					// falls back to 0.
					digits = C1.Win.DorviRoBase.ChartDrawing.GetPrecision(adjustedRange) + 1;
					if(digits < 0 || digits > 15)
						digits = 0;

					// With a visible scroll bar, the labels measured sit inward from each bound by
					// range/100*e. Example: a range of 100 measures labels near 97.28 and 2.72
					// instead of 100 and 0.
					if(this.m_sb.IsVisible)
					{
						zoom = adjustedRange / 100d * Math.E;
						szMax = g.MeasureString(Annotation.getAnnoFormatString(Math.Round(UpperBound - zoom, digits)), m_ChartStyle.Font);
						szMin = g.MeasureString(Annotation.getAnnoFormatString(Math.Round(LowerBound + zoom, digits)), m_ChartStyle.Font);
					}
					else
					{
						szMax = g.MeasureString(Annotation.getAnnoFormatString(Math.Round(UpperBound, digits)), m_ChartStyle.Font);
						szMin = g.MeasureString(Annotation.getAnnoFormatString(Math.Round(LowerBound, digits)), m_ChartStyle.Font);
					}
				}
				if(destroyG)
				{
					g.Dispose();
					g = null;
					destroyG = false;
				}

				// get max width and height of min or max annotation
				if(szMax.Width < szMin.Width)
					szMax.Width = szMin.Width;
				if(szMax.Height < szMin.Height)
					szMax.Height = szMin.Height;

				// adjust size according to the rotation
				double angle;
				// For rotated labels the slot becomes the projected box. Near 90 degrees the width
				// and height swap. Otherwise the width is max(h/2*sin a, w*cos a)+2 and the height
				// is max(h/2*cos a, w*sin a)+2. Example at 45 degrees with w=40 and h=12: both
				// become about 30.3.
				if(Annotation.AnnotationRotation != 0)
				{
					angle = Math.Abs(Annotation.AnnotationRotation % 180);
					szMin = szMax;
					if(angle > 89d && angle < 91d)
					{
						szMax.Width  = szMin.Height;
						szMax.Height = szMin.Width;
					}
					else
					{
						angle %= 90d;
						angle *= Math.PI / 180d;
						szMax.Width = (float)Math.Max(0.5 * szMin.Height * Math.Sin(angle), szMin.Width * Math.Cos(angle)) + 2f;
						szMax.Height = (float)Math.Max(0.5 * szMin.Height * Math.Cos(angle), szMin.Width * Math.Sin(angle)) + 2f;
					}
				}

				// figure the number (approx) of annotations that can fit
				int	numAnnosFit = 0;
				double projectedGap = 0d;
				// IsHorizontal is true for West and East, where the axis runs down the screen. So
				// North/South axes divide m_size.Width by label width, and side axes divide
				// m_size.Height by label height. A zero label size gives infinity and a count of
				// 0, and MajorStep then keeps its previous value.
				if(!this.IsHorizontal())
				{
					projectedGap = m_size.Width / szMax.Width;
					if(double.IsInfinity(projectedGap))
						numAnnosFit = 0;
					else
						numAnnosFit = ToPixels(projectedGap);
				}
				else
				{
					projectedGap = m_size.Height / szMax.Height;
					if(double.IsInfinity(projectedGap))
						numAnnosFit = 0;
					else
						numAnnosFit = ToPixels(projectedGap);
				}

				// projectedGap is reused from here on as the candidate step.
				projectedGap = adjustedRange;

				// get majDivValue
				if(numAnnosFit > 0)
				{
					// Range per label. Date and time axes get at least the smallest step their
					// format can show. Numeric axes try a gradation of twice the per-label range
					// first, and fall back to the other two getGradation forms only while the
					// candidate stays below the per-label range.
					adjustedRange /= numAnnosFit;
					if(nonNumeric)
					{
						if(adjustedRange < minStep)
							MajorStep = minStep;
						else
							MajorStep = C1.Win.DorviRoBase.DateTimeAnnotation.getMinDt(adjustedRange,
								(AnnotationFormatEnum)AnnotationFormat(), annoFormat);
					}
					else
					{
						// force a good division
						DivisionCount = C1.Win.DorviRoBase.ChartDrawing.GetPrecision(adjustedRange);
						projectedGap = C1.Win.DorviRoBase.ChartDrawing.getGradation(2d * adjustedRange, -DecimalPlaces, true);
						if(projectedGap < adjustedRange)
							projectedGap = C1.Win.DorviRoBase.ChartDrawing.getGradation(adjustedRange, -DecimalPlaces + 1, false);
						if(projectedGap < adjustedRange)
							projectedGap = C1.Win.DorviRoBase.ChartDrawing.getGradation(adjustedRange);

						if(AutoMajorStep)
							MajorStep = projectedGap;
					}
				}
			}

			if(AutoMinorStep)
				MinorStep = MajorStep / 2d;
		}
	}

	/// <summary>
	/// Rebuilds the bounds and steps of a straight axis; circular charts use CalcCircularMaxMin. In
	/// order, it reads the data extremes, repairs bounds a log axis cannot show, copies automatic
	/// bounds from the data, widens a zero-width range, rounds bounds outward, picks the steps,
	/// snaps the bounds to step multiples, and finally pads the X axis for bar, high-low and candle
	/// charts.
	/// </summary>
	internal void UpdateScale(Graphics g)
	{
		if(this.IsCircular())
		{
			CalcCircularMaxMin(g);
			return;
		}

		bool nonNumeric = UsesNonNumericFormat();
		bool valueLabels = UseValueLabels();

		// BaseValue is cleared on every rescale and set again only by the bar and high-low padding
		// below.
		BaseValue			= double.NaN;
		DataMinimum			= GetDataMax();
		DataMaximum			= GetDataMin();

		// a log axis needs positive bounds
		if(LogScale)
		{
			// A non-positive LowerBound turns on AutoMaximum, the flag that governs LowerBound. A
			// non-positive UpperBound turns on AutoMinimum. The data then replaces the bound that
			// a logarithm cannot take.
			if(LowerBound <= 0d)
				AutoMaximum = true;
			if(UpperBound <= 0d)
				AutoMinimum = true;
		}

		// DataMinimum holds the data maximum, so this sets the top bound from the data. An extreme
		// equal to double.MinValue or double.MaxValue is taken as missing and leaves the bound as
		// it is.
		if(AutoMinimum && DataMinimum != double.MinValue)
			UpperBound = DataMinimum;
		if(AutoMaximum && DataMaximum != double.MaxValue)
			LowerBound = DataMaximum;

		// A single distinct value would give a zero range. Example: 5..5 becomes 4..6, and 0..0
		// becomes 0..1, so a zero baseline is kept.
		if(UpperBound == LowerBound && !LogScale)
		{
			if(LowerBound != 0d)
				LowerBound--;
			UpperBound++;
		}

		double range = UpperBound - LowerBound;
		double minStep = 0d;
		string annoFormat = null;
		// Cleared each time; for a DateManual format with no string, a default date format fitted
		// to the bounds is stored and used.
		Annotation.DefaultAnnoFormatString = "";
		if(nonNumeric)
		{
			annoFormat = AnnotationFormatString();
			if(AnnotationFormat() == FormatEnum.DateManual && annoFormat.Length == 0)
			{
				annoFormat = C1.Win.DorviRoBase.DateTimeAnnotation.getDefDateFormatString(UpperBound, LowerBound);
				Annotation.DefaultAnnoFormatString = annoFormat;
			}
			minStep = C1.Win.DorviRoBase.DateTimeAnnotation.getMinDt(0d, (AnnotationFormatEnum)AnnotationFormat(), annoFormat);
		}

		DecimalPlaces = C1.Win.DorviRoBase.ChartDrawing.GetPrecision(range);

		if(AutoMinimum)
		{
			if(LogScale)
			{
				// Log bounds move outward to whole powers of the base. Example with base 10: an
				// upper bound of 350 becomes 1000, and a lower bound of 0.35 becomes 0.1 (floor of
				// -0.456 is -1).
				UpperBound = ExpTransform(Math.Ceiling(LogTransform(UpperBound)));
			}
			else if(nonNumeric)
			{
				// Date bounds snap to the format's time grid. If the closest time lies below the
				// bound, one minStep is added so the data stays inside.
				double rounded = C1.Win.DorviRoBase.DateTimeAnnotation.getClosestTime(UpperBound, minStep, true);
				if(rounded < UpperBound)
					UpperBound = rounded + minStep;
				else
					UpperBound = rounded;
			}
			else
			{
				// Rounding is skipped when it yields infinity or NaN, which leaves the raw bound.
				double rounded = ScaleUtil.CeilTo(-DecimalPlaces, UpperBound);
				if(!double.IsInfinity(rounded) && !double.IsNaN(rounded))
					UpperBound = rounded;
			}
		}

		if(AutoMaximum)
		{
			if(LogScale)
			{
				LowerBound = ExpTransform(Math.Floor(LogTransform(LowerBound)));
			}
			else if(nonNumeric)
			{
				double rounded = C1.Win.DorviRoBase.DateTimeAnnotation.getClosestTime(LowerBound, minStep, false);
				if(rounded > LowerBound)
					LowerBound = rounded - minStep;
				else
					LowerBound = rounded;
			}
			else
			{
				double rounded = ScaleUtil.FloorTo(-DecimalPlaces, LowerBound);
				if(!double.IsInfinity(rounded) && !double.IsNaN(rounded))
					LowerBound = rounded;
			}
		}

		// If a log range collapses to one power (for example 100..100), it spreads one factor each
		// way, to 10..1000 with base 10.
		if(LogScale)
		{
			// set values and interval to pretty values
			if(UpperBound == LowerBound)
			{
				UpperBound *= LogBase;
				LowerBound /= LogBase;
			}
			if(AutoMajorStep)
				MajorStep = LogBase;
			if(AutoMinorStep)
				MinorStep = 1d;
		}
		else if(AutoMajorStep || AutoMinorStep)
		{
			range = UpperBound - LowerBound;
			PerformMajorDivValueCalcs(g, nonNumeric, annoFormat, minStep);

			// Extends the top bound to the next multiple of MajorStep. Example: upper 97 with step
			// 20 gives 97-4*20 = 17, so upper becomes 97+3 = 100. Only numeric axes without value
			// labels are snapped.
			if(AutoMinimum && MajorStep != 0d && !nonNumeric && !valueLabels)
			{
				range = UpperBound - (long)(UpperBound / MajorStep) * MajorStep;
				if(range != 0d)
				{
					UpperBound += MajorStep - range;
					UpperBound = ScaleUtil.CeilTo(-DecimalPlaces, UpperBound);
				}
			}

			if(AutoMaximum && MajorStep != 0d && !nonNumeric && !valueLabels)
			{
				// Extends the bottom bound down to a multiple of MajorStep. Example: -7 with step
				// 5 gives a remainder of -2, shifted to 3, so the bound becomes -10. A lower bound
				// of 7 gives a remainder of 2 and becomes 5.
				range = LowerBound - (long)(LowerBound / MajorStep) * MajorStep;
				if(range != 0d)
				{
					if(range < 0d)
						range += MajorStep;
					LowerBound -= Math.Abs(range);
					LowerBound = ScaleUtil.FloorTo(-DecimalPlaces, LowerBound);
				}
			}
		}

		// Bar X axes get half a cluster of room at each end. The padding is the larger interval
		// delta of groups 0 and 1, or MinorStep when both are 0. Otherwise it is rounded down to a
		// multiple of a smaller MinorStep: 2.5 with MinorStep 1 gives 2. The steps are then
		// recomputed for the widened range.
		if(this.IsXAxis() && !LogScale)
		{
			if(GetChartGroups().HasChartType(Chart2DTypeEnum.Bar))
			{
				double indLevel = Math.Max(GetIntervalDelta(GetChartGroups()[0]),
					GetIntervalDelta(GetChartGroups()[1]));
				if(indLevel == 0d)
					indLevel = MinorStep;
				else if(MinorStep < indLevel && MinorStep != 0d)
					indLevel = Math.Floor(indLevel / MinorStep) * MinorStep;

				if(AutoMaximum)
				{
					BaseValue = LowerBound;
					LowerBound -= indLevel;
				}
				if(AutoMinimum)
					UpperBound += indLevel;

				PerformMajorDivValueCalcs(g, nonNumeric, annoFormat, minStep);
				return;
			}

			// High-low and candle X axes get one MinorStep of room at each automatic end, with
			// BaseValue keeping the unpadded lower bound.
			if(GetChartGroups().HasChartType(Chart2DTypeEnum.HiLoOpenClose)
				|| GetChartGroups().HasChartType(Chart2DTypeEnum.Candle))
			{
				if(AutoMaximum)
				{
					BaseValue = LowerBound;
					LowerBound -= MinorStep;
				}
				if(AutoMinimum)
					UpperBound += MinorStep;

				PerformMajorDivValueCalcs(g, nonNumeric, annoFormat, minStep);
				return;
			}
		}
		else if(this.IsXAxis() && LogScale)
		{
			if(AutoMinimum || AutoMaximum)
			{
				if(GetChartGroups().HasChartType(Chart2DTypeEnum.Bar))
				{
					if(AutoMinimum && DataMinimum + UpperBound / LogBase >= UpperBound)
						UpperBound *= LogBase;
					if(AutoMaximum && DataMaximum - LowerBound / LogBase <= LowerBound)
						LowerBound /= LogBase;
				}
			}
		}
	}

	/// <summary>
	/// Bounds and steps for polar and radar charts. A polar angle axis spans 0 to CircularMax. A
	/// radius axis spans 0 (or the smallest value, when that is non-negative) up to the largest
	/// magnitude. Example: data -30..20 gives 0..30.
	/// </summary>
	private void CalcCircularMaxMin(Graphics g)
	{
		bool isX = this.IsXAxis();
		BaseValue = double.NaN;
		DataMinimum = GetDataMax();
		DataMaximum = GetDataMin();

		if(isX && this.IsPolar())
		{
			UpperBound = CircularMax();
			LowerBound = 0d;
		}
		else
		{
			if(AutoMinimum)
			{
				UpperBound = DataMinimum;
				if(Math.Abs(DataMaximum) > UpperBound)
					UpperBound = Math.Abs(DataMaximum);
			}
			if(AutoMaximum)
			{
				if(DataMaximum >= 0d)
					LowerBound = DataMaximum;
				else
					LowerBound = 0d;
			}
		}

		double adjustedRange = UpperBound - LowerBound;
		DecimalPlaces = C1.Win.DorviRoBase.ChartDrawing.GetPrecision(adjustedRange);

		// Only the radius axis is rounded outward; the angle range stays exact.
		if(!isX)
		{
			if(AutoMinimum)
				UpperBound = ScaleUtil.CeilTo(-DecimalPlaces, UpperBound);
			if(AutoMaximum)
				LowerBound = ScaleUtil.FloorTo(-DecimalPlaces, LowerBound);
		}

		if(AutoMajorStep || AutoMinorStep)
		{
			bool destroyG = false;
			if(g == null && ParentChart() != null)
			{
				g = ParentChart().CreateGraphics();
				if(g != null)
					destroyG = true;
			}

			if(g == null)
				MajorStep = adjustedRange;
			else
			{
				SizeF szMax = SizeF.Empty;
				SizeF szMin = SizeF.Empty;
				// With labels off, a fixed 8 by 8 slot stands in for the text size.
				if(TickLabelStyle != TickLabelsEnum.None)
				{
					szMax = g.MeasureString(Annotation.getAnnoFormatString(UpperBound), m_ChartStyle.Font);
					szMin = g.MeasureString(Annotation.getAnnoFormatString(LowerBound), m_ChartStyle.Font);
				}
				else
				{
					szMax = new SizeF(8f, 8f);
					szMin = new SizeF(8f, 8f);
				}

				if(destroyG)
				{
					g.Dispose();
					g = null;
					destroyG = false;
				}

				if(szMax.Width < szMin.Width)
					szMax.Width = szMin.Width;
				if(szMax.Height < szMin.Height)
					szMax.Height = szMin.Height;

				double adjustedSize = adjustedRange;
				// Starts from how many label heights fit in the plot's height.
				int numDivsFit = ToPixels(PlotRect.Height / szMax.Height);
				if(numDivsFit > 0)
				{
					// Angle axis in degrees: the first table entry not above the fitting count n
					// is picked, and (n-1)*2 majors are used. Example: 10 labels fit, 7 is picked,
					// 12 divisions result, which is 30 each on a 360 circle. Below 3 the table's
					// final 0 yields -2, and the range is then not divided. Pi-ratio labels use 9,
					// 5 or 3: 6 fitting gives 8 eighths.
					if(isX) // only do partitions on the R not the angle in a polar chart
					{
						int [] annoDivVals = null;
						if(this.IsDegrees())
						{
							annoDivVals = new int[] {19, 13, 7, 5, 3, 0};
						}
						else if(this.IsPiRatioAnnotations())
						{
							annoDivVals = new int[] {9, 5, 3, 0};
						}

						if(annoDivVals != null)
						{
							int iDivIdx = 0;
							for(; iDivIdx < annoDivVals.Length; iDivIdx++)
							{
								if(numDivsFit >= annoDivVals[iDivIdx])
									break;
							}
							// convert int to major div count
							numDivsFit = (annoDivVals[iDivIdx] - 1)*2;
						}
						else
						{
							// Other angle axes use at most 5 divisions by height, or more if that
							// many fit across the width. The count becomes (n-1)*2, is pulled down
							// to a multiple of 4 when 6 or more, and is capped at 36. Example: 6
							// gives 10, then 8.
							if(numDivsFit > 5)
							{
								numDivsFit = 5;
								int width = ToPixels(PlotRect.Width / szMax.Width);
								if(width > 5)
								{
									numDivsFit = width;
								}
							}

							numDivsFit = (numDivsFit - 1)*2;

							if(numDivsFit >= 6 && (numDivsFit%4) != 0)
							{
								numDivsFit -= 2;
							}

							if(numDivsFit > 36)
							{
								numDivsFit = 36;
							}
						}
					}
					else
					{
						if(m_compass == AxisCompass.East || m_compass == AxisCompass.West)
						{
							numDivsFit = ToPixels(PlotRect.Width / szMax.Width);
						}
						numDivsFit /= 4;
					}

					if(numDivsFit > 0)
					{
						adjustedRange /= numDivsFit;
					}

					// The angle step is used as divided; the radius step is rounded to a gradation
					// the same way cartesian axes are.
					if(isX)
					{
						adjustedSize = adjustedRange;
						DivisionCount = 6;
					}
					else
					{
						DivisionCount = C1.Win.DorviRoBase.ChartDrawing.GetPrecision(adjustedRange);
						adjustedSize = C1.Win.DorviRoBase.ChartDrawing.getGradation(2d * adjustedRange, -DecimalPlaces, true);
						if(adjustedSize < adjustedRange)
							adjustedSize = C1.Win.DorviRoBase.ChartDrawing.getGradation(adjustedRange, -DecimalPlaces + 1, false);
						if(adjustedSize < adjustedRange)
							adjustedSize = C1.Win.DorviRoBase.ChartDrawing.getGradation(adjustedRange);
					}

					if(AutoMajorStep)
						MajorStep = adjustedSize;
				}
			}

			if(AutoMinorStep)
				MinorStep = MajorStep / 2d;
		}
	}

	/// <summary>
	/// The non-short-circuit &amp; evaluates both flags; the result is true only for a visible axis
	/// with data.
	/// </summary>
	internal bool AnnotationFormatter()
	{
		return HasData & Visible;
	}

	/// <summary>
	/// Folds one value into a running bound. NaN and values the chart data marks as holes are
	/// skipped. A NaN bound takes the first value. On a cartesian log axis, the starting value and
	/// any new minimum must be positive to count.
	/// </summary>
	private double MergeBound(ChartGroup cg, double current, double value, bool isMax)
	{
		if(!double.IsNaN(value) && !cg.ChartData.IsHole(value))
		{
			if(double.IsNaN(current))
			{
				if(LogScale && IsCartesian())
				{
					if(value > 0d)
						current = value;
				}
				else
				{
					current = value;
				}
			}
			else if(isMax)
			{
				if(value > current)
					current = value;
			}
			else if(value < current)
			{
				if(LogScale && IsCartesian())
				{
					if(value > 0d)
						current = value;
				}
				else
				{
					current = value;
				}
			}
		}
		return current;
	}

	/// <summary>
	/// Fills the owning area's extraLayout cache with X, Y and Y2 bounds for all axis-type chart
	/// groups, then returns this axis's pair. The cache persists until AutoPosition clears it, so
	/// the first axis to ask computes bounds for all three. Its own LogScale flag decides whether
	/// filtered ranges are used.
	/// </summary>
	private double GetMinMax(bool isMax)
	{
		double dReturn = double.NaN;
		ChartGroup baseChartGroup = null;
		DataBounds c = GetChartRectArea().extraLayout;
		if(c == null)
		{
			c = new DataBounds();
			GetChartRectArea().extraLayout = c;
			for(int chartgroupCount = GetChartGroups().Count, iChartGroupsIndex = 0;
				iChartGroupsIndex < chartgroupCount;
				iChartGroupsIndex++)
			{
				baseChartGroup = GetChartGroups()[iChartGroupsIndex];
				if(baseChartGroup.isAxisType)
				{
					ChartData cd = baseChartGroup.ChartData;
					double maxX = 0d;
					double minX = 0d;
					double maxY = 0d;
					double minY = 0d;

					if(LogScale && IsCartesian())
					{
						// Group 0 pairs X with the Y axis's log setting; any later group pairs it
						// with Y2's.
						if(iChartGroupsIndex == 0)
							cd.GetDataRangeFiltered(ref maxX, ref minX, ref maxY, ref minY,
								GetChartRectArea().GetAxisX().IsLogScale(), GetChartRectArea().GetAxisY().IsLogScale());
						else
							cd.GetDataRangeFiltered(ref maxX, ref minX, ref maxY, ref minY,
								GetChartRectArea().GetAxisX().IsLogScale(), GetChartRectArea().GetAxisY2().IsLogScale());
					}
					else
					{
						cd.GetDataRange(ref maxX, ref minX, ref maxY, ref minY);
					}

					// Gantt bars widen the X range by half a bar. Example: 4 series, Width 80,
					// index labels: overlap 0.4, so X runs -0.4..3.4. On a log axis a negative
					// minimum becomes 1 percent of the maximum.
					if(baseChartGroup.ChartType == Chart2DTypeEnum.Gantt)
					{
						int seriesCount = baseChartGroup.ChartData.SeriesList.CountNonExcluded;
						double overlap = baseChartGroup.Gantt.Width/200d;
						if(seriesCount == 1)
						{
							overlap = 0.5;
						}
						if(baseChartGroup.Gantt.AxisLabelsSource == AxisLabelsSourceEnum.XValues)
						{
							maxX += overlap;
							minX -= overlap;
						}
						else
						{
							maxX = seriesCount - 1 + overlap;
							minX = -overlap;
						}
						if(LogScale && minX < 0d)
						{
							minX = 0.01 * maxX;
						}
					}

					// X bounds merge across every axis-type group.
					c.maxX = MergeBound(baseChartGroup, c.maxX, maxX, true);
					c.minX = MergeBound(baseChartGroup, c.minX, minX, false);

					// Group 0 sets the Y bounds, and each later group overwrites the Y2 (Z)
					// bounds. A 100 percent stacked group fixes its range to 0..1, or 0.01..1 on a
					// log axis.
					if(iChartGroupsIndex == 0)
					{
						if(baseChartGroup._is100PcStacked)
						{
							c.maxY = 1d;
							c.minY = LogScale ? 0.01 : 0d;
						}
						else
						{
							c.maxY = maxY;
							c.minY = minY;
						}
					}
					else if(baseChartGroup._is100PcStacked)
					{
						c.maxZ = 1d;
						c.minZ = LogScale ? 0.01 : 0d;
					}
					else
					{
						c.maxZ = maxY;
						c.minZ = minY;
					}
				}
			}
		}

		switch (AxisId)
		{
			case AxisIdEnum.X:
				if (isMax)
					dReturn = c.maxX;
				else
					dReturn = c.minX;
				break;
			case AxisIdEnum.Y:
				if (isMax)
					dReturn = c.maxY;
				else
					dReturn = c.minY;
				break;
			case AxisIdEnum.Y2:
				if (isMax)
					dReturn = c.maxZ;
				else
					dReturn = c.minZ;
				break;
		}
		return dReturn;
	}

	private double GetDataMax()
	{
		return GetMinMax(true);
	}

	private double GetDataMin()
	{
		return GetMinMax(false);
	}

	private ChartAreaWithAxes GetOwnerArea()
	{
		return m_owner as ChartAreaWithAxes;
	}

	protected override int GetContentWidth(Graphics g,
		int availableHeight)
	{
		int value = base.GetContentWidth(g, availableHeight);
		return value;
	}
	protected override int GetContentHeight(Graphics g,
		int availableWidth)
	{
		int value = base.GetContentHeight(g, availableWidth);
		return value;
	}

	/// <summary>
	/// True on the West or East side, where the axis is drawn as a vertical strip and ScaleFactor
	/// works along m_size.Height.
	/// </summary>
	internal bool IsHorizontal()
	{
		return m_compass == AxisCompass.West || m_compass == AxisCompass.East;
	}

	/// <summary>
	/// Maps the style's vertical alignment to a StringAlignment: Bottom to Near, Top to Far.
	/// SetVerticalAlignment applies the reverse mapping.
	/// </summary>
	internal StringAlignment VerticalStringAlignment()
	{
		if(Style.VerticalAlignment == AlignVertEnum.Bottom)
		{
			return StringAlignment.Near;
		}
		if(Style.VerticalAlignment == AlignVertEnum.Top)
		{
			return StringAlignment.Far;
		}
		return StringAlignment.Center;
	}

	internal StringAlignment HorizontalStringAlignment()
	{
		if(Style.HorizontalAlignment == AlignHorzEnum.Near)
		{
			return StringAlignment.Near;
		}
		if(Style.HorizontalAlignment == AlignHorzEnum.Far)
		{
			return StringAlignment.Far;
		}
		return StringAlignment.Center;
	}

	internal void SetVerticalAlignment(StringAlignment sa)
	{
		if(sa == StringAlignment.Near)
		{
			Style.VerticalAlignment = AlignVertEnum.Bottom;
			return;
		}
		if(sa == StringAlignment.Far)
		{
			Style.VerticalAlignment = AlignVertEnum.Top;
			return;
		}
		Style.VerticalAlignment = AlignVertEnum.Center;
	}

	internal void SetHorizontalAlignment(StringAlignment sa)
	{
		if(sa == StringAlignment.Near)
		{
			Style.HorizontalAlignment = AlignHorzEnum.Near;
			return;
		}
		if(sa == StringAlignment.Far)
		{
			Style.HorizontalAlignment = AlignHorzEnum.Far;
			return;
		}
		Style.HorizontalAlignment = AlignHorzEnum.Center;
	}

	/// <summary>
	/// Side axes report their vertical alignment; top and bottom axes report their horizontal one.
	/// </summary>
	internal StringAlignment TextAlignment()
	{
		if(IsHorizontal())
		{
			return VerticalStringAlignment();
		}
		return HorizontalStringAlignment();
	}

	internal void SetTextAlignment(StringAlignment sa)
	{
		if(IsHorizontal())
		{
			SetVerticalAlignment(sa);
			return;
		}
		SetHorizontalAlignment(sa);
	}

	/// <summary>
	/// Uses the rotation's integer value as an index into the enum's values, so it expects
	/// RotationEnum to be numbered 0..n-1 in declaration order. The last value wraps to the first.
	/// </summary>
	internal void RotateNext()
	{
		// get constants
		RotationEnum[] reValues = (RotationEnum[])Enum.GetValues(typeof(RotationEnum));
		// get current value
		int reCur = (int)GetRotation();
		// get size
		int reSiz = reValues.Length;

		// calculate
		reCur = (reCur + 1)%reSiz;
		SetRotation(reValues[reCur]);
	}

	/// <summary>
	/// Adding reSiz before the modulo keeps the index non-negative when stepping back from the
	/// first value.
	/// </summary>
	internal void RotatePrevious()
	{
		// get constants
		RotationEnum[] reValues = (RotationEnum[])Enum.GetValues(typeof(RotationEnum));
		// get current value
		int reCur = (int)this.GetRotation();
		// get size
		int reSiz = reValues.Length;
		// calculate
		reCur = ((reCur - 1) + reSiz)%reSiz;
		SetRotation(reValues[reCur]);
	}

	/// <summary>
	/// When the flag matches whether this is the X axis, North moves to East and South to West;
	/// otherwise East moves to North and West to South. Each move sets an alignment and rotates the
	/// text one step. The alignment saved beforehand is then re-applied in the new orientation.
	/// </summary>
	internal void ToggleCompass(bool Axis)
	{
		ChartCompass ceVal, ceCur;
		StringAlignment saCur;
		ceVal = (ChartCompass)m_compass;
		saCur = TextAlignment();
		ceCur = ceVal;
		if (Axis.Equals(IsXAxis()))
		{
			if (ceVal == ChartCompass.North)
			{
				ceVal = ChartCompass.East;
				SetTextAlignment(StringAlignment.Far);
				RotateNext();
			}
			else if(ceVal == ChartCompass.South)
			{
				ceVal = ChartCompass.West;
				SetTextAlignment(StringAlignment.Near);
				RotatePrevious();
			}
		}
		else if (ceVal == ChartCompass.East)
		{
			ceVal = ChartCompass.North;
			SetTextAlignment(StringAlignment.Far);
			RotatePrevious();
		}
		else if(ceVal == ChartCompass.West)
		{
			ceVal = ChartCompass.South;
			SetTextAlignment(StringAlignment.Near);
			RotateNext();
		}

		// The saved alignment is re-applied only after the compass changed, so TextAlignment now
		// targets the other alignment property.
		if(!ceVal.Equals(ceCur))
		{
			m_compass = (AxisCompass)ceVal;
			SetTextAlignment(saCur);
		}
	}

	public double Maximum()
	{
		return UpperBound;
	}

	/// <summary>
	/// Detached axes just store the value. Attached ones turn off AutoMinimum, the flag that
	/// governs UpperBound. With a visible scroll bar only the thumb moves, and a target outside the
	/// bar's range is ignored. Example: bar range 0..100, Scale 0.2, new maximum 60: the window
	/// start is 40, so Value = 40/100/0.8 = 0.5.
	/// </summary>
	public void SetMaximum(double axisMax)
	{
		if(this.m_owner == null)
		{
			UpperBound = axisMax;
			return;
		}
		AutoMinimum = false;
		if(UpperBound != axisMax)
		{
			if (this.m_sb.IsVisible)
			{
				if (axisMax >= m_sb.Min && axisMax <= m_sb.Max)
				{
					double min = axisMax - (m_sb.Max - m_sb.Min) * m_sb.Scale;
					m_sb.Value = (min - m_sb.Min) / (m_sb.Max - m_sb.Min) / (1d - m_sb.Scale);
				}
				return;
			}
			// A maximum at or below the lower bound drags the lower bound along, keeping the
			// width. Example: 10..20 with a new maximum of 5 gives -5..5. The lower bound is
			// clamped to double.MinValue where the subtraction would pass it.
			if (axisMax <= LowerBound)
			{
				if(axisMax > double.MinValue + (UpperBound - LowerBound))
					LowerBound = axisMax - (UpperBound - LowerBound);
				else
					LowerBound = double.MinValue;
			}
			UpperBound = axisMax;
			UpdateScale(null);
			NotifyChanges();
		}
	}

	public double Minimum()
	{
		return LowerBound;
	}

	/// <summary>
	/// Mirror of SetMaximum that turns off AutoMaximum. Example with bar range 0..100 and Scale
	/// 0.2: a new minimum of 40 gives Value 0.5.
	/// </summary>
	public void SetMinimum(double axisMin)
	{
		if(this.m_owner == null)
		{
			LowerBound = axisMin;
			return;
		}
		AutoMaximum = false;
		if(LowerBound != axisMin)
		{
			if (this.m_sb.IsVisible)
			{
				if (axisMin >= m_sb.Min && axisMin <= m_sb.Max)
					m_sb.Value = (axisMin - m_sb.Min) / (m_sb.Max - m_sb.Min) / (1d - m_sb.Scale);
				return;
			}
			// A minimum at or above the upper bound pushes the upper bound along. Example: 10..20
			// with a new minimum of 25 gives 25..35, clamped at double.MaxValue.
			if (axisMin >= UpperBound)
			{
				if (axisMin < double.MaxValue - (UpperBound - LowerBound))
					UpperBound = axisMin + (UpperBound - LowerBound);
				else
					UpperBound = double.MaxValue;
			}
			LowerBound = axisMin;
			UpdateScale(null);
			NotifyChanges();
		}
	}

	private ArgumentException UnsupportedValue()
	{
		return new ArgumentException(C1.Util.Localization.LocalizationManager.GetString("Arrays cannot be used for min and max axis values"));
	}

	/// <summary>
	/// Turns off both automatic bounds and takes min and max as given before rescaling;
	/// SetRangeFromObjects is the variant that orders them.
	/// </summary>
	public void SetRange(double min, double max)
	{
		AutoMaximum = false;
		AutoMinimum = false;
		LowerBound = min;
		UpperBound = max;
		UpdateScale(null);
		NotifyChanges();
	}

	/// <summary>
	/// Same bounds change with no rescale and no notification, for callers that rebuild later.
	/// </summary>
	internal void SetRangeSilently(double min, double max)
	{
		AutoMaximum = false;
		AutoMinimum = false;
		LowerBound = min;
		UpperBound = max;
	}

	/// <summary>
	/// A null argument keeps the current bound and leaves its automatic flag alone. An array is
	/// rejected. Other values go through DorviRoDataConverter.DoubleVal. Reversed arguments are
	/// swapped, so (10, 2) gives 2..10.
	/// </summary>
	public void SetRangeFromObjects(object min, object max)
	{
		double	maximum = 0d;
		double	minimum = 0d;

		if(min == null)
			minimum = LowerBound;
		else
		{
			if(min is Array)
				throw UnsupportedValue();

			DorviRoDataConverter cdcMin = new DorviRoDataConverter(min);
			minimum = cdcMin.DoubleVal;
			AutoMaximum = false;
		}

		if(max == null)
			maximum = UpperBound;
		else
		{
			if(max is Array)
				throw UnsupportedValue();
			DorviRoDataConverter cdcMax = new DorviRoDataConverter(max);
			maximum = cdcMax.DoubleVal;
			AutoMinimum = false;
		}

		if(minimum > maximum)
		{
			double tmp = minimum;
			minimum = maximum;
			maximum = tmp;
		}

		LowerBound = minimum;
		UpperBound = maximum;

		UpdateScale(null);
		NotifyChanges();
	}

	/// <summary>
	/// A null type falls back to double before converting LowerBound.
	/// </summary>
	public object GetMinimumValue(Type t)
	{
		if(t == null)
			t = typeof(double);
		DorviRoDataConverter cdcMin = new DorviRoDataConverter(LowerBound);
		return cdcMin.ConvertTo(t);
	}

	public object GetMaximumValue(Type t)
	{
		if(t == null)
			t = typeof(double);
		DorviRoDataConverter cdcMax = new DorviRoDataConverter(UpperBound);
		return cdcMax.ConvertTo(t);
	}

	/// <summary>
	/// The data type of the first series' X values (for X) or Y values (for Y and Y2) decides the
	/// type returned by MinimumValue and MaximumValue. Y2 looks at group 1 and the others at group
	/// 0. Without series it is double.
	/// </summary>
	private Type GetValueType()
	{
		// default
		Type typeReturn = typeof(double);
		ChartGroup cg = (IsY2Axis()) ? this.GetChartGroups()[1]
			: this.GetChartGroups()[0];

		if(cg != null)
		{
			ChartDataSeriesCollection cdsc = cg.ChartData.SeriesList;
			if(cdsc.Count > 0)
			{
				if(this.IsXAxis())
				{
					typeReturn = cdsc[0].X.DataType;
				}
				else
				{
					typeReturn = cdsc[0].Y.DataType;
				}
			}
		}
		return typeReturn;
	}

	public object MinimumValue()
	{
		return GetMinimumValue(GetValueType());
	}

	public object MaximumValue()
	{
		return GetMaximumValue(GetValueType());
	}

	public string GetAxisName()
	{
		return m_Id;
	}

	public virtual string GetDisplayName()
	{
		return string.Concat("Axis", m_Id);
	}

	public int AnnotationRotation()
	{
		return Annotation.AnnotationRotation;
	}

	public void SetAnnotationRotation(int value)
	{
		Annotation.AnnotationRotation = value;
		NotifyChanges();
	}

	public virtual FormatEnum AnnotationFormat()
	{
		return (FormatEnum)Annotation.AnnoFormat;
	}

	public virtual void SetAnnotationFormat(FormatEnum anno)
	{
		Annotation.AnnoFormat = (AnnotationFormatEnum)anno;
		NotifyChanges();
	}

	public virtual string AnnotationFormatString()
	{
		return Annotation.AnnoFormatString;
	}

	public virtual void SetAnnotationFormatString(string value)
	{
		Annotation.AnnoFormatString = value;
		NotifyChanges();
	}

	public int GetLineWidth()
	{
		return LineWidth;
	}

	/// <summary>
	/// Widths of zero or less are stored as 1.
	/// </summary>
	public void SetLineWidth(int thicknessValue)
	{
		if (thicknessValue > 0)
		{
			LineWidth = thicknessValue;
		}
		else
		{
			LineWidth = 1;
		}
		NotifyChanges();
	}

	public bool IsReversed()
	{
		return Reversed;
	}

	public void SetReversed(bool value)
	{
		Reversed = value;
		NotifyChanges();
	}

	/// <summary>
	/// On a radar X axis that has drawn ticks, one major unit is the full circle divided by the
	/// tick count. Example: 360 with 6 spokes gives 60. MinorUnit returns half of that, 30.
	/// </summary>
	public double MajorUnit()
	{
		if (this.IsRadar() && this.IsXAxis() && m_majorCount > 0)
			return CircularMax() / m_majorCount;
		return MajorStep;
	}

	/// <summary>
	/// Attached axes switch to a fixed major step. The scale itself is not rebuilt until the next
	/// layout.
	/// </summary>
	public void SetMajorUnit(double value)
	{
		MajorStep = value;
		if (m_owner != null)
		{
			AutoMajorStep = false;
			NotifyChanges();
		}
	}

	public double MinorUnit()
	{
		if (this.IsRadar() && this.IsXAxis() && m_majorCount > 0)
			return CircularMax() / (2 * m_majorCount);
		return MinorStep;
	}

	public void SetMinorUnit(double value)
	{
		MinorStep = value;
		if (m_owner != null)
		{
			AutoMinorStep = false;
			NotifyChanges();
		}
	}

	public bool AutoMajorUnit()
	{
		return AutoMajorStep;
	}

	public void SetAutoMajorUnit(bool value)
	{
		AutoMajorStep = value;
		NotifyChanges();
	}

	public bool AutoMinorUnit()
	{
		return AutoMinorStep;
	}

	public void SetAutoMinorUnit(bool value)
	{
		AutoMinorStep = value;
		NotifyChanges();
	}

	public bool AutoMin()
	{
		return AutoMinimum;
	}

	/// <summary>
	/// On an attached axis, only switching automatic mode on triggers a rescale. Switching it off
	/// keeps the current bound.
	/// </summary>
	public void SetAutoMin(bool value)
	{
		if (m_owner == null)
		{
			AutoMinimum = value;
			return;
		}
		if (value != AutoMinimum)
		{
			AutoMinimum = value;
			if (value)
			{
				UpdateScale(null);
				NotifyChanges();
			}
		}
	}

	public bool AutoMax()
	{
		return AutoMaximum;
	}

	public void SetAutoMax(bool value)
	{
		if (m_owner == null)
		{
			AutoMaximum = value;
			return;
		}
		if (value != AutoMaximum)
		{
			AutoMaximum = value;
			if (value)
			{
				UpdateScale(null);
				NotifyChanges();
			}
		}
	}

	public TickMarksEnum MajorTickMarks()
	{
		return MajorTickMarkStyle;
	}

	public void SetMajorTickMarks(TickMarksEnum value)
	{
		MajorTickMarkStyle = value;
		NotifyChanges();
	}

	public TickMarksEnum MinorTickMarks()
	{
		return MinorTickMarkStyle;
	}

	public void SetMinorTickMarks(TickMarksEnum value)
	{
		MinorTickMarkStyle = value;
		NotifyChanges();
	}

	public TickLabelsEnum TickLabels()
	{
		return TickLabelStyle;
	}

	public void SetTickLabels(TickLabelsEnum value)
	{
		TickLabelStyle = value;
		NotifyChanges();
	}

	public ChartGridStyle MajorGridStyle()
	{
		return MajorGrid;
	}

	/// <summary>
	/// The listener is registered before the style is stored, so later edits to the style reach
	/// this axis.
	/// </summary>
	public void SetMajorGridStyle(ChartGridStyle value)
	{
		value.SetChangeListener(this);
		MajorGrid = value;
		NotifyChanges();
	}

	public ChartGridStyle MinorGridStyle()
	{
		return MinorGrid;
	}

	public void SetMinorGridStyle(ChartGridStyle value)
	{
		value.SetChangeListener(this);
		MinorGrid = value;
		NotifyChanges();
	}

	public AnnotationMethodEnum AnnotationMethod()
	{
		return m_annoMethod;
	}

	public void SetAnnotationMethod(AnnotationMethodEnum value)
	{
		m_annoMethod = value;
		NotifyChanges();
	}

	public ValueLabelsCollection ValueLabelsList()
	{
		return ValueLabelSet;
	}

	/// <summary>
	/// Circular charts never report a log scale, whatever the stored flag says. A detached axis
	/// reports the stored flag.
	/// </summary>
	public bool IsLogScale()
	{
		if (GetChartGroups() != null && this.IsCircular())
			return false;
		return LogScale;
	}

	public void SetLogScale(bool value)
	{
		if (m_owner == null)
		{
			LogScale = value;
			return;
		}
		if (LogScale != value)
		{
			LogScale = value;
			if (!this.IsCircular())
			{
				UpdateScale(null);
				NotifyChanges();
			}
		}
	}

	/// <summary>
	/// In automatic mode the axis crosses the opposite axis (Y for X, X for Y and Y2) at its
	/// minimum on the South or West side and at its maximum on the North or East side. Reversed
	/// swaps the two.
	/// </summary>
	public double CrossingValue()
	{
		if (m_autoCrossing)
		{
			ChartAxis axis = GetChartRectArea().GetAxisX();
			if (this.IsXAxis())
				axis = GetChartRectArea().GetAxisY();
			switch (this.Compass2())
			{
				case ChartCompass.South:
				case ChartCompass.West:
					if (Reversed)
						return axis.Maximum();
					return axis.Minimum();
				case ChartCompass.North:
				case ChartCompass.East:
					if (Reversed)
						return axis.Minimum();
					return axis.Maximum();
			}
		}
		return m_crossingValue;
	}

	/// <summary>
	/// A manual crossing is accepted only inside the opposite axis's range. Other values are
	/// ignored without changing the automatic mode.
	/// </summary>
	public void SetCrossingValue(double value)
	{
		if (m_owner == null)
		{
			m_crossingValue = value;
			return;
		}
		if (CrossingValue() != value)
		{
			ChartAxis axis = GetChartRectArea().GetAxisX();
			if (this.IsXAxis())
				axis = GetChartRectArea().GetAxisY();
			if (value >= axis.Minimum() && value <= axis.Maximum())
			{
				m_autoCrossing = false;
				m_crossingValue = value;
				NotifyChanges();
			}
		}
	}

	public bool IsAutoCrossing()
	{
		return m_autoCrossing;
	}

	public void SetAutoCrossing(bool value)
	{
		if (m_owner == null)
		{
			m_autoCrossing = value;
			return;
		}
		if (m_autoCrossing != value)
		{
			m_autoCrossing = value;
			NotifyChanges();
		}
	}

	internal int LayerState()
	{
		return DepthState;
	}

	internal void SetLayerState(int value)
	{
		DepthState = value;
	}

	/// <summary>
	/// In automatic mode (0) on an attached axis, depth follows area fill when the view is not 3D.
	/// With a 3D view, automatic mode yields no depth.
	/// </summary>
	public bool HasDepth()
	{
		if (DepthState == 0 && m_owner != null)
		{
			bool is3D = GetChartGroups().Is3DPlot && GetChartRectArea().GetPlotAreaCore().view3D.Is3D;
			if (!is3D)
				return HasAreaFill();
		}
		return DepthState > 0;
	}

	/// <summary>
	/// Attached: true raises the state to at least 1, and false lowers it to -1, overriding
	/// automatic mode. A detached axis stores only 1 or 0.
	/// </summary>
	public void SetDepth(bool value)
	{
		if (m_owner == null)
		{
			if (value)
			{
				DepthState = 1;
				return;
			}
			DepthState = 0;
			return;
		}
		if (value)
		{
			if (DepthState <= 0)
				DepthState = 1;
		}
		else if (DepthState >= 0)
		{
			DepthState = -1;
		}
		NotifyChanges();
	}

	public ChartCompass Compass2()
	{
		return (ChartCompass)Compass;
	}

	/// <summary>
	/// Turns off automatic placement. AdjustCompass may still move a side that does not suit the
	/// chart orientation.
	/// </summary>
	public void SetCompass(ChartCompass value)
	{
		AutoCompass = false;
		Compass = (AxisCompass)value;
	}

	/// <summary>
	/// Pixels per data unit. Side axes use lower minus upper, so values grow upward on screen.
	/// Example: height 300 over 0..100 gives -3, and width 400 over 0..100 on a bottom axis gives
	/// 4. A zero range becomes -1 or 1. Reversed negates the result. Circular charts scale the Y
	/// range against the plot width.
	/// </summary>
	internal double ScaleFactor()
	{
		double range;
		double size = 1d;
		if (this.IsCartesian())
		{
			if (this.IsHorizontal())
			{
				if (LogScale)
					range = LogTransform(LowerBound) - LogTransform(UpperBound);
				else
					range = LowerBound - UpperBound;
				if (range == 0d)
					range = -1d;
				size = m_size.Height;
			}
			else
			{
				if (LogScale)
					range = LogTransform(UpperBound) - LogTransform(LowerBound);
				else
					range = UpperBound - LowerBound;
				if (range == 0d)
					range = 1d;
				size = m_size.Width;
			}
			if (Reversed)
				range = -range;
		}
		else
		{
			range = GetChartRectArea().GetAxisY().UpperBound - GetChartRectArea().GetAxisY().LowerBound;
			if (range == 0d)
				range = 1d;
			size = ToPixels(PlotRect.Width);
		}
		size /= range;
		return size;
	}

	/// <summary>
	/// Pixel = value * ScaleFactor + ScreenOffset. On side axes the top bound lands on
	/// m_location.Y. Example: top 50, height 300, range 0..100: factor -3 and offset 350, so 100
	/// maps to 50 and 0 to 350. Bottom axes put the lower bound at m_location.X. Circular axes
	/// start from the plot center.
	/// </summary>
	internal double ScreenOffset()
	{
		double offset = 0d;
		if (this.IsCartesian())
		{
			if (this.IsHorizontal())
			{
				offset = m_location.Y;
				// When m_depthShifted is set, a term derived from the view's DeltaY is subtracted
				// as well.
				if (m_depthShifted)
					offset -= C1.Win.DorviRoBase.ChartDrawing.c(GetChartRectArea().GetPlotAreaCore().view3D.DeltaY);
				if (LogScale)
				{
					if (Reversed)
						offset -= ScaleFactor() * LogTransform(LowerBound);
					else
						offset -= ScaleFactor() * LogTransform(UpperBound);
				}
				else if (Reversed)
					offset -= ScaleFactor() * LowerBound;
				else
					offset -= ScaleFactor() * UpperBound;
			}
			else
			{
				offset = m_location.X;
				if (m_depthShifted)
					offset -= C1.Win.DorviRoBase.ChartDrawing.c(GetChartRectArea().GetPlotAreaCore().view3D.DeltaX);
				if (!LogScale)
				{
					if (Reversed)
						offset -= ScaleFactor() * UpperBound;
					else
						offset -= ScaleFactor() * LowerBound;
				}
				else if (Reversed)
					offset -= ScaleFactor() * LogTransform(UpperBound);
				else
					offset -= ScaleFactor() * LogTransform(LowerBound);
			}
		}
		else if (this.IsXAxis())
		{
			Point center = PlotCenter();
			offset = center.X;
		}
		else
		{
			offset = PlotCenter().Y;
		}
		return offset;
	}

	// keeps a manually placed axis on a side that fits the chart orientation
	private void AdjustCompass()
	{
		switch (AxisId)
		{
			case AxisIdEnum.X:
				if (IsOwnerRotated())
				{
					if (m_compass == AxisCompass.North || m_compass == AxisCompass.South)
						m_compass = AxisCompass.West;
				}
				else if (m_compass == AxisCompass.West || m_compass == AxisCompass.East)
				{
					m_compass = AxisCompass.South;
				}
				break;
			case AxisIdEnum.Y:
				if (IsOwnerRotated())
				{
					if (m_compass == AxisCompass.West || m_compass == AxisCompass.East)
						m_compass = AxisCompass.South;
				}
				else if (m_compass == AxisCompass.North || m_compass == AxisCompass.South)
				{
					m_compass = AxisCompass.West;
				}
				break;
			case AxisIdEnum.Y2:
				if (IsOwnerRotated())
				{
					if (m_compass == AxisCompass.West || m_compass == AxisCompass.East)
						m_compass = AxisCompass.North;
				}
				else if (m_compass == AxisCompass.North || m_compass == AxisCompass.South)
				{
					m_compass = AxisCompass.East;
				}
				break;
		}
	}

	/// <summary>
	/// For straight axes, fixes the compass side and sets the axis thickness to size while keeping
	/// the edge that faces away from the plot. North and West also shift PlotRect by the change.
	/// South and West re-assign the saved _bottom or _right after resizing.
	/// </summary>
	internal void LayoutAxis(int size)
	{
		if (!this.IsCartesian())
			return;

		if (AutoCompass)
		{
			switch (AxisId)
			{
				case AxisIdEnum.X:
					if (IsOwnerRotated())
						m_compass = AxisCompass.West;
					else
						m_compass = AxisCompass.South;
					break;
				case AxisIdEnum.Y:
					if (IsOwnerRotated())
						m_compass = AxisCompass.South;
					else
						m_compass = AxisCompass.West;
					break;
				case AxisIdEnum.Y2:
					if (IsOwnerRotated())
						m_compass = AxisCompass.North;
					else
						m_compass = AxisCompass.East;
					break;
			}
		}
		else
		{
			AdjustCompass();
		}

		int saved = 0;
		switch (m_compass)
		{
			case AxisCompass.North:
				PlotRect.Y += size - _height;
				_height = size;
				break;
			case AxisCompass.South:
				saved = _bottom;
				_height = size;
				_bottom = saved;
				break;
			case AxisCompass.East:
				_width = size;
				break;
			case AxisCompass.West:
				PlotRect.X += size - _width;
				saved = _right;
				_width = size;
				_right = saved;
				break;
		}
	}

	/// <summary>
	/// Starts a layout pass. Clearing extraLayout forces GetMinMax to recompute bounds from current
	/// data. A maximum equal to double.MinValue is taken as no data, and the axis collapses to a
	/// zero size at rc. Circular charts put X at South, Y at North and Y2 at East. Straight axes
	/// continue in LayoutAnnotationRect, circular ones in Layout.
	/// </summary>
	public override void AutoPosition(Graphics g, Rectangle rc)
	{
		GetChartRectArea().extraLayout = null;
		HasData = !(GetMinMax(true) == double.MinValue);
		if (!HasData)
		{
			m_location = rc.Location;
			m_size = Size.Empty;
			return;
		}

		if (AutoCompass)
		{
			if (this.IsCartesian())
			{
				switch (AxisId)
				{
					case AxisIdEnum.X:
						if (IsOwnerRotated())
							m_compass = AxisCompass.West;
						else
							m_compass = AxisCompass.South;
						break;
					case AxisIdEnum.Y:
						if (IsOwnerRotated())
							m_compass = AxisCompass.South;
						else
							m_compass = AxisCompass.West;
						break;
					case AxisIdEnum.Y2:
						if (IsOwnerRotated())
							m_compass = AxisCompass.North;
						else
							m_compass = AxisCompass.East;
						break;
				}
			}
			else
			{
				switch (AxisId)
				{
					case AxisIdEnum.X:
						m_compass = AxisCompass.South;
						break;
					case AxisIdEnum.Y:
						m_compass = AxisCompass.North;
						break;
					case AxisIdEnum.Y2:
						m_compass = AxisCompass.East;
						break;
				}
			}
		}
		else if (this.IsCartesian())
		{
			AdjustCompass();
		}

		base.AutoPosition(g, rc);
		if (this.IsCartesian())
		{
			LayoutAnnotationRect(g, rc);
			return;
		}
		Layout(g, rc);
	}

	/// <summary>
	/// Axes take no margin around their box.
	/// </summary>
	internal override int _calculateRectMargin(int a, int b)
	{
		return 0;
	}

	/// <summary>
	/// In a 3D view the axis is shortened by the depth delta along its length and shifted past the
	/// back face, depending on the signs of dx and dy. The unshifted location and size are saved
	/// first. Example: South with dx=10 and dy=5 loses 10 pixels of width, moves right by 10 and is
	/// marked depth-shifted.
	/// </summary>
	internal void ApplyDepthOffset()
	{
		m_depthShifted = false;
		if (GetChartRectArea().GetPlotAreaCore().Is3DActive())
		{
			m_locationTemp = m_location;
			m_sizeTemp = m_size;
			View3D view = GetChartRectArea().GetPlotAreaCore().view3D;
			int dx = ToPixels(view.DeltaX);
			int dy = ToPixels(view.DeltaY);
			switch (m_compass)
			{
				case AxisCompass.North:
					m_size.Width -= Math.Abs(dx);
					if (dx > 0 && dy <= 0)
						m_location.X += dx;
					else if (dx < 0 && dy > 0)
						m_location.X -= dx;
					if (dy < 0)
						m_depthShifted = true;
					break;
				case AxisCompass.South:
					m_size.Width -= Math.Abs(dx);
					if (dx > 0 && dy > 0)
						m_location.X += dx;
					else if (dx < 0 && dy <= 0)
						m_location.X -= dx;
					if (dy > 0)
						m_depthShifted = true;
					break;
				case AxisCompass.East:
					m_size.Height -= Math.Abs(dy);
					if (dx >= 0 && dy > 0)
						m_location.Y += dy;
					else if (dx < 0 && dy < 0)
						m_location.Y -= dy;
					if (dx >= 0)
						m_depthShifted = true;
					break;
				case AxisCompass.West:
					m_size.Height -= Math.Abs(dy);
					if (dx >= 0 && dy < 0)
						m_location.Y -= dy;
					else if (dx < 0 && dy > 0)
						m_location.Y += dy;
					if (dx < 0)
						m_depthShifted = true;
					break;
			}
		}
	}

	/// <summary>
	/// Sizes a straight axis box inside rc. The thickness is the title height (if there is text)
	/// plus the outside tick, the line and the measured labels, unless m_sizeDefault gives a fixed
	/// size (-1 means automatic). Length and position are set before UpdateScale because the step
	/// choice counts labels against m_size.
	/// </summary>
	public void LayoutAnnotationRect(Graphics g, Rectangle rc)
	{
		m_layoutSize = m_size;
		int top = rc.Top;
		int left = rc.Left;
		int width = rc.Width;
		int height = rc.Height;

		switch (m_compass)
		{
			case AxisCompass.North:
			case AxisCompass.South:
			{
				// One pixel shorter than rc so the axis ends inside the area.
				width--;
				Rectangle axisRect = new Rectangle(left, top, width, LineWidth);
				Rectangle annoRect = GetTickRect(true, true, axisRect);
				if (Text == null || Text.Length == 0)
					height = 0;
				else
					height = m_size.Height;
				if (m_sizeDefault.Height == -1)
				{
					height += annoRect.Height;
					height += axisRect.Height;
				}
				else
				{
					height = m_sizeDefault.Height;
				}
				m_location.X = left;
				m_size.Width = width;
				// The scale must be rebuilt before the labels are measured, and the scroll bar's
				// range applied on top of it.
				UpdateScale(g);
				m_sb.ApplyRangeToAxis(false);
				annoRect = MeasureAnnotations(g, axisRect);
				if (m_sizeDefault.Height == -1)
					height += annoRect.Height;
				// pendingRect collects, across axes, the leftmost label X and the largest label
				// right edge; its Width field holds a right coordinate, not a width.
				if (GetOwnerArea().pendingRect.X == 0 || GetOwnerArea().pendingRect.X > annoRect.X)
					GetOwnerArea().pendingRect.X = annoRect.X;
				if (GetOwnerArea().pendingRect.Width == 0 || GetOwnerArea().pendingRect.Width < annoRect.Right)
					GetOwnerArea().pendingRect.Width = annoRect.Right;

				// For a manual crossing without 3D depth, the box size is kept for Draw. The
				// thickness then drops by the crossing's distance from this side. Example: rc
				// height 300, opposite range 0..100, crossing at 25 on South: the offset is 75
				// pixels.
				if (!m_autoCrossing && GetChartRectArea().GetPlotAreaCore().view3D.Depth == 0)
				{
					m_crossingSize.Width = width;
					m_crossingSize.Height = height;
					ChartAxis opposite = OppositeAxis();
					if (m_crossingValue >= opposite.LowerBound && m_crossingValue <= opposite.UpperBound)
					{
						int offset = 0;
						if (m_compass == AxisCompass.South && !opposite.Reversed || m_compass == AxisCompass.North && opposite.Reversed)
							offset = C1.Win.DorviRoBase.ChartDrawing.RoundToInt((m_crossingValue - opposite.LowerBound) / (opposite.UpperBound - opposite.LowerBound) * rc.Height);
						else
							offset = C1.Win.DorviRoBase.ChartDrawing.RoundToInt((opposite.UpperBound - m_crossingValue) / (opposite.UpperBound - opposite.LowerBound) * rc.Height);
						if (m_sizeDefault.Height == -1)
							height -= offset;
					}
				}

				// South boxes hang from rc's bottom; North boxes start at its top.
				if (m_compass == AxisCompass.South)
					top = rc.Bottom - height;
				else
					top = rc.Y;
				break;
			}
			case AxisCompass.East:
			case AxisCompass.West:
			{
				height--;
				Rectangle axisRect = new Rectangle(left, top, LineWidth, height);
				Rectangle annoRect = GetTickRect(true, true, axisRect);
				if (Text == null || Text.Length == 0)
					width = 0;
				else
					width = m_size.Width;
				if (m_sizeDefault.Width == -1)
				{
					width += annoRect.Width;
					width += axisRect.Width;
				}
				else
				{
					width = m_sizeDefault.Width;
				}
				m_location.Y = top;
				m_size.Height = height;
				UpdateScale(g);
				m_sb.ApplyRangeToAxis(false);
				annoRect = MeasureAnnotations(g, axisRect);
				if (m_sizeDefault.Width == -1)
					width += annoRect.Width;
				if (GetOwnerArea().pendingRect.Y == 0 || GetOwnerArea().pendingRect.Y > annoRect.Y)
					GetOwnerArea().pendingRect.Y = annoRect.Y;
				if (GetOwnerArea().pendingRect.Height == 0 || GetOwnerArea().pendingRect.Height < annoRect.Bottom)
					GetOwnerArea().pendingRect.Height = annoRect.Bottom;

				if (!m_autoCrossing && GetChartRectArea().GetPlotAreaCore().view3D.Depth == 0)
				{
					m_crossingSize.Height = height;
					m_crossingSize.Width = width;
					ChartAxis opposite = OppositeAxis();
					if (m_crossingValue >= opposite.LowerBound && m_crossingValue <= opposite.UpperBound)
					{
						int offset = 0;
						if (m_compass == AxisCompass.West && !opposite.Reversed || m_compass == AxisCompass.East && opposite.Reversed)
							offset = C1.Win.DorviRoBase.ChartDrawing.RoundToInt((m_crossingValue - opposite.LowerBound) / (opposite.UpperBound - opposite.LowerBound) * rc.Width);
						else
							offset = C1.Win.DorviRoBase.ChartDrawing.RoundToInt((opposite.UpperBound - m_crossingValue) / (opposite.UpperBound - opposite.LowerBound) * rc.Width);
						if (m_sizeDefault.Width == -1)
							width -= offset;
					}
				}

				if (m_compass == AxisCompass.West)
					left = rc.X;
				else
					left = rc.Right - width;
				break;
			}
		}

		// A crossing offset larger than the box would give a negative size, so both sizes are
		// clamped at 0.
		if (width < 0)
			width = 0;
		if (height < 0)
			height = 0;

		m_location.X = left;
		m_location.Y = top;
		m_size.Width = width;
		m_size.Height = height;
	}

	/// <summary>
	/// Returns false when Gantt labels come from X values, so numeric ticks are used instead. None
	/// clears all labels. SeriesLabels puts each non-excluded series label at index 0, 1, 2 and so
	/// on, matching the Gantt index slots that GetMinMax spans.
	/// </summary>
	private bool LoadGanttLabels(ChartGroup cg)
	{
		ChartDataSeriesCollection seriesList = cg.ChartData.SeriesList;
		if (cg.Gantt.AxisLabelsSource == AxisLabelsSourceEnum.XValues)
			return false;

		if (cg.Gantt.AxisLabelsSource == AxisLabelsSourceEnum.None)
		{
			ValueLabelSet.ClearAll();
			return true;
		}

		if (cg.Gantt.AxisLabelsSource == AxisLabelsSourceEnum.SeriesLabels)
		{
			int index = 0;
			foreach (ChartDataSeries series in seriesList)
			{
				if (series.Display != SeriesDisplayEnum.Exclude)
					ValueLabelSet.SetLabelAt(index++, series.Label);
			}
		}
		return true;
	}

	/// <summary>
	/// True for the ValueLabels method. It is also true on an X axis when group 0 or 1 is a Gantt
	/// chart whose labels do not come from X values.
	/// </summary>
	private bool UseValueLabels()
	{
		if (m_annoMethod == AnnotationMethodEnum.ValueLabels)
			return true;

		if (this.IsXAxis() && GetChartGroups() != null && GetChartGroups().HasChartType(Chart2DTypeEnum.Gantt))
		{
			if (GetChartGroups()[0].ChartType == Chart2DTypeEnum.Gantt && GetChartGroups()[0].Gantt.AxisLabelsSource != AxisLabelsSourceEnum.XValues)
				return true;
			if (GetChartGroups()[1].ChartType == Chart2DTypeEnum.Gantt && GetChartGroups()[1].Gantt.AxisLabelsSource != AxisLabelsSourceEnum.XValues)
				return true;
		}
		return false;
	}

	/// <summary>
	/// Tick values for labels and major ticks. Value labels give the values inside the scroll
	/// window (or the bounds); a radar X axis still falls through to point groups. Polar X runs
	/// from 0 to one step short of the full circle, so the closing angle is not repeated. Radar X
	/// gives one tick per point group and resets both steps to the circle divided by that count.
	/// </summary>
	internal virtual double[] GetMajorTickValues()
	{
		double[] values;
		if (m_annoMethod == AnnotationMethodEnum.ValueLabels)
		{
			if (m_sb != null && m_sb.IsVisible && m_sb.Min != m_sb.Max)
				values = ValueLabelSet.GetValuesInRange(m_sb.Min, m_sb.Max);
			else
				values = ValueLabelSet.GetValuesInRange(LowerBound, UpperBound);
			if (!this.IsRadar() || !this.IsXAxis())
				return values;
		}

		bool labelsLoaded;
		if (this.IsXAxis() && GetChartGroups() != null && GetChartGroups().HasChartType(Chart2DTypeEnum.Gantt))
		{
			labelsLoaded = false;
			if (GetChartGroups()[0].ChartType == Chart2DTypeEnum.Gantt)
				labelsLoaded = LoadGanttLabels(GetChartGroups()[0]);
			else
				labelsLoaded = LoadGanttLabels(GetChartGroups()[1]);
			if (labelsLoaded)
				return ValueLabelSet.GetValuesInRange(LowerBound, UpperBound);
		}

		bool nonNumeric = UsesNonNumericFormat();
		double lower = LowerBound;
		if (this.IsPolar() && this.IsXAxis())
		{
			values = ScaleUtil.LinearTicks(CircularMax() - MajorStep, 0d, MajorStep, DivisionCount);
		}
		else if (this.IsRadar() && this.IsXAxis())
		{
			SeriesPointIndex index = new SeriesPointIndex(FirstChartGroup().ChartData);
			int count = index.GroupCount();
			values = new double[count];
			for (int i = 0; i < count; i++)
			{
				SeriesPointIndex.PointGroup group = index.GetGroupByIndex(i);
				values[i] = group.XValue;
			}
			MajorStep = CircularMax() / count;
			MinorStep = MajorStep;
		}
		else if (LogScale && this.IsCartesian())
		{
			values = ScaleUtil.LogTicks(UpperBound, LowerBound, MajorStep, LogBase);
		}
		else
		{
			values = ScaleUtil.LinearTicks(UpperBound, lower, MajorStep, DivisionCount, !nonNumeric);
		}
		return values;
	}

	/// <summary>
	/// Log axes use the minor step as LogTicks' step argument; otherwise GetTickValues builds them.
	/// </summary>
	internal virtual double[] GetMinorTickValues()
	{
		double[] values;
		if (LogScale && this.IsCartesian())
			values = ScaleUtil.LogTicks(UpperBound, LowerBound, MinorStep, LogBase);
		else
			values = GetTickValues(MinorStep, false);
		return values;
	}

	/// <summary>
	/// Builds ticks for an arbitrary step, as used for grids with fixed spacing. For polar X a
	/// major step ends one step short of the full circle. Radar X returns null because its spokes
	/// come from the major points.
	/// </summary>
	internal virtual double[] GetTickValues(double step, bool major)
	{
		double[] values;
		bool nonNumeric = UsesNonNumericFormat();
		if (this.IsPolar() && this.IsXAxis())
		{
			double max = CircularMax();
			if (major)
				max -= step;
			values = ScaleUtil.LinearTicks(max, 0d, step, DivisionCount);
		}
		else if (this.IsRadar() && this.IsXAxis())
		{
			values = null;
		}
		else if (LogScale && this.IsCartesian())
		{
			values = ScaleUtil.LogTicks(UpperBound, LowerBound, step, LogBase);
		}
		else
		{
			values = ScaleUtil.LinearTicks(UpperBound, LowerBound, step, DivisionCount, !nonNumeric);
		}
		return values;
	}

	/// <summary>
	/// Log values are transformed first; zero or negative values bypass the transform and are
	/// scaled as they are. The result is rounded up. Example: 50 on the side axis described at
	/// ScreenOffset gives -150+350 = 200.
	/// </summary>
	protected virtual int ToPixel(double value)
	{
		if (LogScale && this.IsCartesian() && value > 0d)
			value = LogTransform(value);
		double pos = value * ScaleFactor() + ScreenOffset();
		return (int)Math.Ceiling(pos);
	}

	/// <summary>
	/// The offset is subtracted in log space, and only on that branch; linear callers subtract half
	/// widths before calling ToPixel.
	/// </summary>
	protected virtual int ToPixelWithOffset(double value, double offset)
	{
		if (LogScale && this.IsCartesian() && value > 0d)
			value = LogTransform(value) - offset;
		double pos = value * ScaleFactor() + ScreenOffset();
		return (int)Math.Ceiling(pos);
	}

	/// <summary>
	/// Tick rectangle for major (3 times the thickness) or minor (2 times) marks. None, or Inside
	/// when only outside parts are wanted, gives length 0. For side axes the Y stays -1 and callers
	/// fill it per tick. For top and bottom axes the X stays -1, which callers test to tell the
	/// orientation. With outsideOnly the rectangle starts beyond the axis strip. Otherwise it
	/// covers the strip, and Cross doubles the length.
	/// </summary>
	protected virtual Rectangle GetTickRect(bool major, bool outsideOnly, Rectangle axisRect)
	{
		int length = 0;
		TickMarksEnum marks;
		if (major)
		{
			marks = MajorTickMarkStyle;
			length = 3;
		}
		else
		{
			marks = MinorTickMarkStyle;
			length = 2;
		}
		if (marks == TickMarksEnum.None || marks == TickMarksEnum.Inside && outsideOnly)
			length = 0;

		int thickness = LineWidth;
		if (thickness <= 0)
			thickness = 1;

		Rectangle rect;
		if (this.IsHorizontal())
		{
			rect = new Rectangle(0, -1, length * thickness, thickness);
			if (m_compass == AxisCompass.East && (marks == TickMarksEnum.Outside || marks == TickMarksEnum.Cross && outsideOnly)
				|| m_compass == AxisCompass.West && marks == TickMarksEnum.Inside)
			{
				rect.X = axisRect.X;
				if (outsideOnly)
					rect.X += axisRect.Width;
				else
					rect.Width += axisRect.Width;
			}
			else
			{
				rect.X = axisRect.X - length * thickness;
				if (!outsideOnly)
				{
					if (marks == TickMarksEnum.Cross)
						rect.Width <<= 1;
					rect.Width += axisRect.Width;
				}
			}
		}
		else
		{
			rect = new Rectangle(-1, 0, thickness, length * thickness);
			if (m_compass == AxisCompass.South && (marks == TickMarksEnum.Outside || marks == TickMarksEnum.Cross && outsideOnly)
				|| m_compass == AxisCompass.North && marks == TickMarksEnum.Inside)
			{
				rect.Y = axisRect.Y;
				if (outsideOnly)
					rect.Y += axisRect.Height;
				else
					rect.Height += axisRect.Height;
			}
			else
			{
				rect.Y = axisRect.Y - length * thickness;
				if (!outsideOnly)
				{
					if (marks == TickMarksEnum.Cross)
						rect.Height <<= 1;
					rect.Height += axisRect.Height;
				}
			}
		}
		return rect;
	}

	/// <summary>
	/// Builds the label box next to a tick: an anchor one pixel beyond the tick's outer side, the
	/// measured text size, and a rotation about the anchor. Log text containing ** is measured
	/// without the marker, with 1.25 font heights to leave room for the raised exponent. For top
	/// and bottom axes the sign of the angle picks which side of the anchor the text hangs from.
	/// </summary>
	private baseChartAnnotation.baseAnnoTextRectData CreateTextRectData(Graphics g, string text, float angle, Rectangle tickRect)
	{
		RectangleF rect = base.ToRectangleF(tickRect);
		PointF anchor;
		string plainText;
		bool leftAligned;
		baseChartAnnotation.baseAnnoTextRectData data;

		switch (m_compass)
		{
			case AxisCompass.West:
				rect.X -= 1f;
				rect.Y += rect.Height / 2f;
				break;
			case AxisCompass.East:
				rect.X += rect.Width + 1f;
				rect.Y += rect.Height / 2f;
				break;
			case AxisCompass.North:
				rect.X += rect.Width / 2f;
				rect.Y -= 1f;
				break;
			case AxisCompass.South:
				rect.X += rect.Width / 2f;
				rect.Y += rect.Height + 1f;
				break;
		}
		anchor = rect.Location;

		if (this.IsLogScale() && text.IndexOf("**") >= 0)
		{
			plainText = text.Replace("**", "");
			rect.Size = g.MeasureString(plainText, Style.Font, 10000);
			rect.Size = new SizeF(rect.Size.Width, Style.Font.Height * 1.25f);
		}
		else
		{
			rect.Size = g.MeasureString(text, Style.Font, 10000);
		}

		leftAligned = true;
		switch (m_compass)
		{
			case AxisCompass.West:
				rect.X -= rect.Width + 1f;
				rect.Y -= rect.Height / 2f;
				leftAligned = false;
				break;
			case AxisCompass.East:
				rect.X += 1f;
				rect.Y -= rect.Height / 2f;
				leftAligned = true;
				break;
			case AxisCompass.North:
				rect.Y -= rect.Height + 1f;
				if (angle > 0f)
				{
					rect.X -= rect.Width;
					anchor.Y -= rect.Height / 2f;
					leftAligned = false;
				}
				else if (angle == 0f)
				{
					rect.X -= rect.Width / 2f;
				}
				else
				{
					anchor.Y -= rect.Height / 2f;
					leftAligned = true;
				}
				break;
			case AxisCompass.South:
				rect.Y += 1f;
				if (angle < 0f)
				{
					rect.X -= rect.Width;
					anchor.Y += rect.Height / 2f;
					leftAligned = false;
				}
				else if (angle == 0f)
				{
					rect.X -= rect.Width / 2f;
				}
				else
				{
					anchor.Y += rect.Height / 2f;
					leftAligned = true;
				}
				break;
		}

		data = new baseChartAnnotation.baseAnnoTextRectData(leftAligned, anchor, rect);
		data.Matrix.RotateAt(angle, anchor);
		return data;
	}

	/// <summary>
	/// Unrotated labels use their text box; rotated ones use the extents of the rotated box.
	/// Rectangle.Ceiling rounds outward to whole pixels.
	/// </summary>
	protected virtual RectangleF MeasureAnnotation(Graphics g, string text, Rectangle tickRect)
	{
		baseChartAnnotation.baseAnnoTextRectData data = CreateTextRectData(g, text, (float)Annotation.AnnotationRotation, tickRect);
		RectangleF bounds;
		if (Annotation.AnnotationRotation == 0)
			bounds = data.TextRectangle;
		else
			bounds = Annotation.getAnnoExtents(data);
		data.Dispose();
		return base.ToRectangleF(Rectangle.Ceiling(bounds));
	}

	/// <summary>
	/// For log labels such as 10**3, the part before ** is drawn a quarter font height lower, and
	/// the exponent follows in a 75 percent font at the original height, shifted right by the
	/// base's width. Save and Restore confine the label's rotation to this call.
	/// </summary>
	protected virtual void DrawAnnotation(Graphics g, Rectangle rc, Brush brushText, string text, Rectangle tickRect)
	{
		if (TickLabelStyle == TickLabelsEnum.None)
			return;

		baseChartAnnotation.baseAnnoTextRectData data = CreateTextRectData(g, text, (float)Annotation.AnnotationRotation, tickRect);
		GraphicsState state = g.Save();
		g.MultiplyTransform(data.Matrix, MatrixOrder.Prepend);

		int powerIndex = -1;
		if (this.IsLogScale())
			powerIndex = text.IndexOf("**");

		if (powerIndex >= 0)
		{
			// draw the exponent smaller and raised
			data.TextRectangle.Y += Style.Font.Height / 4;
			g.DrawString(text.Substring(0, powerIndex), Style.Font, brushText, data.TextRectangle);
			SizeF szBase = g.MeasureString(text.Substring(0, powerIndex), Style.Font);
			Font fontPower = new Font(Style.Font.FontFamily, 0.75f * Style.Font.Size, Style.Font.Style);
			data.TextRectangle.Y -= Style.Font.Height / 4;
			data.TextRectangle.X += szBase.Width;
			g.DrawString(text.Substring(powerIndex + 2), fontPower, brushText, data.TextRectangle);
			fontPower.Dispose();
		}
		else
		{
			g.DrawString(text, Style.Font, brushText, data.TextRectangle);
		}

		g.Restore(state);
		data.Dispose();
	}

	/// <summary>
	/// Union of all in-range label boxes, each placed at its tick pixel; the scroll bar window
	/// replaces the bounds when one is shown. GetCachedText is indexed by tick position. With
	/// labels off, only the axis strip and its scroll bar are reserved. When any axis has a scroll
	/// bar, the cross-axis extent is reset to the axis strip before adding this axis's bar size.
	/// </summary>
	private Rectangle MeasureAnnotations(Graphics g, Rectangle axisRect)
	{
		Rectangle tickRect = GetTickRect(true, true, axisRect);
		Rectangle result;
		if (TickLabelStyle == TickLabelsEnum.None)
		{
			result = axisRect;
			if (this.IsHorizontal())
			{
				if (m_sb.IsVisible)
					result.Width += m_sb.Size;
			}
			else if (m_sb.IsVisible)
			{
				result.Height += m_sb.Size;
			}
			return result;
		}

		double[] values = GetMajorTickValues();
		// Top and bottom axes leave the tick rectangle's X at -1, so this flags them.
		bool vertical = tickRect.X == -1;
		RectangleF bounds = RectangleF.Empty;
		if (values != null)
		{
			bool stacked = Is100PercentStacked();
			double min = LowerBound;
			double max = UpperBound;
			if (m_sb != null && m_sb.IsVisible && m_sb.Min != m_sb.Max)
			{
				min = m_sb.Min;
				max = m_sb.Max;
			}
			for (int i = 0; i < values.Length; i++)
			{
				double value = values[i];
				if (value >= min && value <= max)
				{
					int pos = ToPixel(value);
					if (vertical)
						tickRect.X = pos - ToPixels(tickRect.Width);
					else
						tickRect.Y = pos - ToPixels(tickRect.Height);

					RectangleF rcLabel = RectangleF.Empty;
					if (UseValueLabels())
						rcLabel = MeasureAnnotation(g, ValueLabelSet.GetCachedText(i), tickRect);
					else if (stacked && AnnotationFormat() == FormatEnum.NumericGeneral)
						rcLabel = MeasureAnnotation(g, FormatPercent(value), tickRect);
					else
						rcLabel = MeasureAnnotation(g, Annotation.getAnnoFormatString(value, LogScale ? LogBase : -1d), tickRect);

					if (bounds.IsEmpty)
						bounds = rcLabel;
					else
						bounds = RectangleF.Union(bounds, rcLabel);
				}
			}
		}

		if (bounds.IsEmpty)
			bounds = axisRect;

		if (hasSB())
		{
			if (this.IsHorizontal())
			{
				bounds.Y = (float)axisRect.Y;
				bounds.Height = (float)axisRect.Height;
				if (m_sb.Visible)
				{
					bounds.Width += m_sb.Size;
					if (m_sb.Alignment == StringAlignment.Center)
						bounds.Width += m_scrollbarYOffset;
				}
			}
			else
			{
				bounds.X = (float)axisRect.X;
				bounds.Width = (float)axisRect.Width;
				if (m_sb.Visible)
				{
					bounds.Height += m_sb.Size;
					if (m_sb.Alignment == StringAlignment.Center)
						bounds.Height += m_scrollbarYOffset;
				}
			}
		}
		return Rectangle.Ceiling(bounds);
	}

	// Written from its callers (in no part): an integer length halved, as for a center (the sum of two edges) or
	// for centering on a line (a width or a thickness), the other lengths truncated to whole pixels.
	internal int ToPixels(int value)
	{
		return base.ToPixel(value);
	}

	internal int ToPixels(double value)
	{
		return ToInt(value);
	}

	/// <summary>
	/// Center of the circular plot used by polar and radar drawing.
	/// </summary>
	internal Point PlotCenter()
	{
		return new Point(
			ToPixels(PlotRect.Left + PlotRect.Right),
			ToPixels(PlotRect.Top + PlotRect.Bottom));
	}

	internal PointF PlotCenterF()
	{
		return new PointF(
			(float)ToPixels(PlotRect.Left + PlotRect.Right),
			(float)ToPixels(PlotRect.Top + PlotRect.Bottom));
	}

	/// <summary>
	/// Only circular axes expose PlotRect here; on straight axes it is just the axis line strip.
	/// </summary>
	internal Rectangle PlotRectangle()
	{
		if(this.IsCircular())
			return PlotRect;
		return Rectangle.Empty;
	}

	internal RectangleF PlotRectangleF()
	{
		if(this.IsCircular())
			return base.ToRectangleF(PlotRect);
		return RectangleF.Empty;
	}

	/// <summary>
	/// Y follows group 0 and Y2 follows group 1; X is never 100 percent stacked. Stacked axes with
	/// NumericGeneral labels are annotated through FormatPercent.
	/// </summary>
	internal bool Is100PercentStacked()
	{
		if(this.IsYAxis())
		{
			if(GetChartGroups() != null)
			{
				return GetChartGroups()[0]._is100PcStacked;
			}
		}
		else if(this.IsY2Axis() && GetChartGroups() != null)
		{
			return GetChartGroups()[1]._is100PcStacked;
		}
		return false;
	}

	/// <summary>
	/// Straight axes fill the strip that DrawContent stored in PlotRect. A circular X axis draws
	/// the outer circle. A polar radius axis draws two perpendicular diameters turned by the start
	/// angle, with sine negated for screen coordinates and flipped again when X is reversed.
	/// Swapping (w, h) to (h, -w) gives the second diameter.
	/// </summary>
	public void DrawAxisLine(Graphics g)
	{
		if (Visible && HasData && LineWidth > 0)
		{
			Brush brush;
			if (this.IsCartesian())
			{
				brush = new SolidBrush(Style.ForeColor);
				g.FillRectangle(brush, PlotRect);
				brush.Dispose();
				return;
			}

			Pen pen = new Pen(Style.ForeColor, (float)LineWidth);
			if (this.IsXAxis())
			{
				g.DrawEllipse(pen, PlotRect);
			}
			else if (this.IsPolar())
			{
				double start = CircularChart().GetStartRadians();
				double radius = PlotRect.Width / 2;
				double cos = Math.Cos(start);
				double sin = -Math.Sin(start);
				if (GetChartRectArea().GetAxisX().Reversed)
					sin = -sin;

				Point center = PlotCenter();
				Size end1 = new Size(ToPixels(radius * cos), ToPixels(radius * sin));
				Size end2 = new Size(ToPixels(-radius * cos), ToPixels(-radius * sin));
				g.DrawLine(pen, center.X + end1.Width, center.Y + end1.Height, center.X + end2.Width, center.Y + end2.Height);

				int w = end1.Width;
				end1 = new Size(end1.Height, -w);
				if (this.IsRadar())
					end2 = new Size(0, 0);
				else
					end2 = new Size(end2.Height, w);
				g.DrawLine(pen, center.X + end1.Width, center.Y + end1.Height, center.X + end2.Width, center.Y + end2.Height);
			}
			pen.Dispose();
		}
	}

	/// <summary>
	/// With a manual crossing and no 3D depth, the box takes the crossing size and moves to the
	/// opposite axis's pixel for the crossing value. North and West boxes end there, and South and
	/// East boxes start there. The size is grown by one pixel around the base draw and shrunk back
	/// afterwards. Straight axes then draw their content, and circular ones their grids and ticks.
	/// </summary>
	public override void Draw(Graphics g, Rectangle rc)
	{
		if (!Visible || !HasData)
			return;

		if (m_ChartStyle != null)
			m_ChartStyle.Opaque = false;

		ChartAxis opposite;
		bool is3D, farScrollBar;
		Point savedLocation;
		Size savedSize;

		if (this.IsCartesian() && !m_autoCrossing && GetChartRectArea().GetPlotAreaCore().view3D.Depth == 0)
		{
			m_size = m_crossingSize;
			opposite = OppositeAxis();
			if (m_crossingValue >= opposite.LowerBound && m_crossingValue <= opposite.UpperBound)
			{
				switch (m_compass)
				{
					case AxisCompass.North:
						m_location.Y = C1.Win.DorviRoBase.ChartDrawing.RoundToInt(m_crossingValue * opposite.ScaleFactor() + opposite.ScreenOffset()) - m_size.Height;
						break;
					case AxisCompass.South:
						m_location.Y = C1.Win.DorviRoBase.ChartDrawing.RoundToInt(m_crossingValue * opposite.ScaleFactor() + opposite.ScreenOffset());
						break;
					case AxisCompass.East:
						m_location.X = C1.Win.DorviRoBase.ChartDrawing.RoundToInt(m_crossingValue * opposite.ScaleFactor() + opposite.ScreenOffset());
						break;
					case AxisCompass.West:
						m_location.X = C1.Win.DorviRoBase.ChartDrawing.RoundToInt(m_crossingValue * opposite.ScaleFactor() + opposite.ScreenOffset()) - m_size.Width;
						break;
				}
			}
		}

		m_size.Width += 1;
		m_size.Height += 1;

		is3D = GetChartRectArea().GetPlotAreaCore().Is3DActive();
		farScrollBar = m_sb.Visible && m_sb.Alignment == StringAlignment.Far;

		// In 3D, a title that no longer fits the reduced box is drawn in the box saved before
		// ApplyDepthOffset. A far-side scroll bar pushes the title inward by the bar's size.
		// Location and size are restored afterwards.
		if (Text != null && Text.Length > 0 && (is3D || farScrollBar))
		{
			savedLocation = m_location;
			savedSize = m_size;
			if (is3D)
			{
				if (this.IsHorizontal())
				{
					if (GetContentWidth(g, m_size.Height) > m_layoutSize.Width)
					{
						m_location = m_locationTemp;
						m_size = m_sizeTemp;
					}
				}
				else if (GetContentHeight(g, m_size.Width) > m_layoutSize.Height)
				{
					m_location = m_locationTemp;
					m_size = m_sizeTemp;
				}
			}

			if (farScrollBar)
			{
				switch (m_compass)
				{
					case AxisCompass.West:
						m_location.X += m_sb.Size;
						break;
					case AxisCompass.East:
						m_location.X -= m_sb.Size;
						break;
					case AxisCompass.South:
						m_location.Y -= m_sb.Size;
						break;
					case AxisCompass.North:
						m_location.Y += m_sb.Size;
						break;
				}
			}

			base.Draw(g, new Rectangle(m_location, m_size));
			m_location = savedLocation;
			m_size = savedSize;
		}
		else
		{
			base.Draw(g, rc);
		}

		m_size.Width -= 1;
		m_size.Height -= 1;

		if (this.IsCartesian())
		{
			DrawContent(g, rc);
			return;
		}
		DrawGridAndTicks(g, rc);
	}

	void iChartRect.Draw(Graphics g, Rectangle rc)
	{
		((baseChartRect)this).Draw(g, rc);
	}

	/// <summary>
	/// Largest label size over the major ticks. Only the Values and ValueLabels methods measure
	/// text. Adding 0.5 before the truncating ToSize rounds to the nearest pixel: 12.6 gives 13,
	/// 12.4 gives 12.
	/// </summary>
	private Size GetMaxAnnotationSize(Graphics g)
	{
		SizeF szMax = SizeF.Empty;
		double[] values = GetMajorTickValues();
		if (values != null)
		{
			for (int count = values.Length, i = 0; i < count; i++)
			{
				double value = values[i];
				SizeF szText = SizeF.Empty;
				switch (m_annoMethod)
				{
					case AnnotationMethodEnum.Values:
						szText = g.MeasureString(Annotation.getAnnoFormatString(value), Style.Font);
						break;
					case AnnotationMethodEnum.ValueLabels:
						szText = g.MeasureString(ValueLabelSet.GetCachedText(i), Style.Font);
						break;
				}
				if (szMax.Width < szText.Width)
					szMax.Width = szText.Width;
				if (szMax.Height < szText.Height)
					szMax.Height = szText.Height;
			}
		}
		szMax.Width += 0.5f;
		szMax.Height += 0.5f;
		return szMax.ToSize();
	}

	private bool InRange(double min, double value, double max)
	{
		return min <= value && value <= max;
	}

	// places a label rectangle next to its anchor point depending on the angle
	private void AlignLabelToAngle(double angle, ref RectangleF rcText)
	{
		if (GetChartRectArea().GetAxisX().Reversed && this.IsPolar())
			angle = 360d - angle;

		if (this.IsRadar())
		{
			angle -= CircularChart().GetStartDegrees();
			if (angle < 0d)
				angle += 360d;
		}

		if (InRange(0d, angle, 30d) || InRange(330d, angle, 360d))
		{
			rcText.X += 1f;
			rcText.Y -= rcText.Height / 2f;
			return;
		}
		if (InRange(30d, angle, 74d))
		{
			rcText.X += 1f;
			rcText.Y -= rcText.Height;
			return;
		}
		if (InRange(74d, angle, 105d))
		{
			rcText.X -= rcText.Width / 2f;
			rcText.Y -= rcText.Height + 1f;
			return;
		}
		if (InRange(105d, angle, 150d))
		{
			rcText.X -= rcText.Width + 1f;
			rcText.Y -= rcText.Height;
			return;
		}
		if (InRange(150d, angle, 210d))
		{
			rcText.X -= rcText.Width + 1f;
			rcText.Y -= rcText.Height / 2f;
			return;
		}
		if (InRange(210d, angle, 254d))
		{
			rcText.X -= rcText.Width + 1f;
			return;
		}
		if (InRange(254d, angle, 285d))
		{
			rcText.X -= rcText.Width / 2f;
			rcText.Y += 1f;
			return;
		}
		if (InRange(285d, angle, 330d))
		{
			rcText.X += 1f;
		}
	}

	/// <summary>
	/// Whether the polar chart annotates its angles as fractions of pi
	/// </summary>
	internal bool IsPiRatioAnnotations()
	{
		return this.IsPolar() && !this.IsDegrees() &&
			((Polar)this.CircularChart()).PiRatioAnnotations;
	}

	/// <summary>
	/// Draws an angle label at a spoke's outer end. Radar charts take the angle from the spoke
	/// direction, with the screen y flipped. Pi-ratio polar labels receive eighths of pi, rebuilt
	/// here into radians. The fraction is reduced while its numerator is even and shown as a
	/// fraction followed by p in the Symbol font, which renders as pi. An index of 0 is formatted
	/// as a plain number.
	/// </summary>
	protected void DrawPolarLabel(Brush brushText,
								Graphics g,
								PointF ptLocation,
								double dCoord,
								double dirX,
								double dirY)
	{
		double	dAngleRad = 0d;
		double	dAngleDeg = 0d;
		int		iPointsIdx = 0;
		int		iPoints = 8;

		if(IsRadar())
		{
			dAngleRad = Math.Atan2(-dirY, dirX);
			dAngleDeg = CircularChart().RadiansToDegrees(dAngleRad);
		}
		else
		{
			if(IsPiRatioAnnotations() && m_annoMethod != AnnotationMethodEnum.ValueLabels)
			{
				iPointsIdx = (int)Math.Round(dCoord);
				dCoord = iPointsIdx * Math.PI / iPoints;
			}
			if(IsDegrees())
			{
				dAngleDeg = dCoord;
				dAngleRad = CircularChart().DegreesToRadians(dAngleDeg);
			}
			else
			{
				dAngleRad = dCoord;
				dAngleDeg = CircularChart().RadiansToDegrees(dAngleRad);
			}
		}

		double dAngle = (dAngleDeg + CircularChart().GetStartDegrees()) % 360d;
		if(dAngle < 0d)
			dAngle += 360d;

		RectangleF	rcText = RectangleF.Empty;
		string		sAnno = "";
		bool		bTempColor = false;

		// A value label's own color is applied to the shared brush and reset to the style's fore
		// color at the end.
		if(this.m_annoMethod == AnnotationMethodEnum.ValueLabels)
		{
			iPointsIdx = 0;
			ValueLabel vl1 = ValueLabelSet.FindByValue(dCoord, false);
			if(vl1 != null)
			{
				if(!vl1.Color.IsEmpty)
				{
					((SolidBrush)brushText).Color = vl1.Color;
					bTempColor = true;
				}
				sAnno = vl1.Text;
			}

			SizeF szText = g.MeasureString(sAnno, Style.Font);
			rcText = new RectangleF(ptLocation, szText);
		}
		else if(iPointsIdx == 0)
		{
			sAnno = Annotation.getAnnoFormatString(dCoord);
			SizeF szText		= g.MeasureString(sAnno, Style.Font);
			rcText				= new RectangleF(ptLocation, szText);
		}
		else
		{
			while(iPointsIdx % 2 == 0)
			{
				iPointsIdx = ToPixels(iPointsIdx);
				iPoints = ToPixels(iPoints);
			}
			// A numerator equal to the denominator leaves only the pi symbol.
			if(iPointsIdx != iPoints)
				sAnno = iPointsIdx.ToString() + "/" + iPoints.ToString();

			sAnno += " ";
			SizeF	szPi		= g.MeasureString(sAnno, Style.Font);
			// iPoints is reused as the pixel offset of the pi symbol after the fraction text.
			iPoints				= ToPixels(szPi.Width + 1f);
			szPi				= g.MeasureString(sAnno + "p", Style.Font);
			rcText				= new RectangleF(ptLocation, szPi);
		}

		AlignLabelToAngle(dAngle, ref rcText);
		g.DrawString(sAnno, Style.Font, brushText, rcText);
		if(iPointsIdx != 0)
		{
			rcText.X += iPoints;
			rcText.Y -= rcText.Height / 4f;
			g.DrawString("p", m_fontAnnoPi, brushText, rcText);
		}

		if(bTempColor)
			((SolidBrush)brushText).Color = Style.ForeColor;
	}

	/// <summary>
	/// Circular layout. The X axis refreshes the pi font, shrinks rc by the largest label plus the
	/// tick length on every side, and squares the result around its center. Example: 500 by 300 at
	/// X 0 becomes X 100, width 300. The Y axis shares this PlotRect. Other axes collapse to a
	/// point at a corner of rc. Bounds and steps are computed last, since they depend on the plot
	/// size.
	/// </summary>
	public void Layout(Graphics g, Rectangle rc)
	{
		if(this.IsXAxis())
		{
			if(this.IsPiRatioAnnotations())
			{
				if(this.m_fontAnnoPi != null && this.m_fontAnnoPi.Size != Style.Font.Size)
				{
					this.m_fontAnnoPi.Dispose();
					this.m_fontAnnoPi = null;
				}
				if(this.m_fontAnnoPi == null)
				{
					// get Symbol font for pi
					m_fontAnnoPi = new Font("Symbol", Style.Font.Size);
				}
			}
			else if(this.m_fontAnnoPi != null)
			{
				m_fontAnnoPi.Dispose();
				m_fontAnnoPi = null;
			}

			this.PlotRect = rc;
			AdjustContainingRect(ref this.PlotRect, m_location, m_size);

			// Example: LineWidth 2 gives (1+2)*3 = 9 pixels of tick room.
			int lenTick			=	ToPixels((1f + LineWidth) * 3f);
			Size szAnno			=	GetMaxAnnotationSize(g);
			szAnno.Width		=	-(szAnno.Width + lenTick);
			szAnno.Height		=	-(szAnno.Height + lenTick);

			// Negative inflation shrinks each side by the label size plus the tick length.
			PlotRect.Inflate(szAnno);

			if(PlotRect.Width >= PlotRect.Height)
			{
				PlotRect.X = (PlotRect.Left + PlotRect.Right) / 2
					- (PlotRect.Height + 1) / 2;
				PlotRect.Width = PlotRect.Height;
			}
			else
			{
				PlotRect.Y = (PlotRect.Top + PlotRect.Bottom) / 2
					- (PlotRect.Width + 1) / 2;
				PlotRect.Height = PlotRect.Width;
			}
			GetChartRectArea().GetAxisY().PlotRect = this.PlotRect;
		}
		else
		{
			switch(m_compass)
			{
				case AxisCompass.North:
				case AxisCompass.West:
					this.m_location = rc.Location;
					break;
				case AxisCompass.South:
				case AxisCompass.East:
					this.m_location = new Point(rc.Right, rc.Bottom);
					break;
			}
			this.m_size = Size.Empty;
		}

		CalcCircularMaxMin(g);
	}

	/// <summary>
	/// Exact pixel match, used to skip minor marks that land on a major spoke.
	/// </summary>
	private bool ContainsPoint(Point pt, Point[] points)
	{
		bool found = false;
		if (points != null)
		{
			for (int count = points.Length, i = 0; i < count; i++)
			{
				if (pt.X == points[i].X && pt.Y == points[i].Y)
				{
					found = true;
					break;
				}
			}
		}
		return found;
	}

	/// <summary>
	/// Draws a tick along a spoke and, for majors, its label. The tick runs along the unit vector
	/// from the center, 3.5 (major) or 2.5 (minor) line widths long. Inside and None reach inward,
	/// Outside outward, and Cross both ways. Example: LineWidth 2, Outside major: the tick ends 7
	/// pixels past the rim. None draws no line, but the label still goes at the computed end. A
	/// zero-length spoke is skipped.
	/// </summary>
	private void DrawRadialTick(Brush brushText, Pen pen, Graphics g, Point pt, double value, bool major, Point[] skipPoints)
	{
		TickMarksEnum marks;
		if (major)
			marks = MajorTickMarkStyle;
		else
			marks = MinorTickMarkStyle;

		if (ContainsPoint(pt, skipPoints))
			return;

		PointF ptStart = PlotCenterF();
		PointF ptEnd = base.ToPointF(pt);
		double dx = ptEnd.X - ptStart.X;
		double dy = ptEnd.Y - ptStart.Y;
		double inner = Math.Sqrt(dx * dx + dy * dy);
		double outer = inner;
		if (inner == 0d)
			return;

		double ux = dx / inner;
		double uy = dy / inner;
		double len = 0.5;
		if (major)
			len += 3d;
		else
			len += 2d;

		switch (marks)
		{
			case TickMarksEnum.Cross:
				inner -= LineWidth * len;
				outer += LineWidth * len;
				break;
			case TickMarksEnum.None:
			case TickMarksEnum.Inside:
				inner -= LineWidth * len;
				break;
			case TickMarksEnum.Outside:
				outer += LineWidth * len;
				break;
		}

		ptEnd = ptStart;
		ptStart.X += (float)(inner * ux);
		ptStart.Y += (float)(inner * uy);
		ptEnd.X += (float)(outer * ux);
		ptEnd.Y += (float)(outer * uy);

		if (marks != TickMarksEnum.None)
			g.DrawLine(pen, ptStart, ptEnd);

		if (major && TickLabelStyle != TickLabelsEnum.None && !double.IsNaN(value) && !double.IsInfinity(value))
			DrawPolarLabel(brushText, g, ptEnd, value, ux, uy);
	}

	private void DrawTransformedLine(Graphics g, Pen pen, Point p1, Point p2, Matrix matrix)
	{
		if (matrix == null)
		{
			g.DrawLine(pen, p1, p2);
			return;
		}
		Point[] points = new Point[2];
		points[0] = p1;
		points[1] = p2;
		matrix.TransformPoints(points);
		g.DrawLine(pen, points[0], points[1]);
	}

	/// <summary>
	/// Draws radius ticks at the four compass points of one circle, turned by the start angle, and
	/// a label on the tick facing this axis's compass side. Values outside the bounds are skipped,
	/// while the NaN passed for minor ticks passes the range test. Radar charts draw no tick lines.
	/// The label angle accumulates per side, and +90 then mod 360 feeds AlignLabelToAngle. Example:
	/// North with start 0 gives 180, so the text sits left of the tick, centered.
	/// </summary>
	private void DrawRadiusTick(Brush brushText, Pen pen, Graphics g, int radius, double value, bool major)
	{
		if (value > UpperBound || value < LowerBound)
			return;

		TickMarksEnum marks;
		if (major)
			marks = MajorTickMarkStyle;
		else
			marks = MinorTickMarkStyle;

		bool drawTicks = marks != TickMarksEnum.None && !this.IsRadar();
		RectangleF rcText = RectangleF.Empty;
		Matrix matrix = null;
		Point center = PlotCenter();
		int tickLength = 0;
		if (!this.IsRadar())
		{
			if (major)
				tickLength = 3;
			else
				tickLength = 2;
			tickLength = ToPixels(LineWidth * (tickLength + 0.5));
		}

		int sign;
		if (GetChartRectArea().GetAxisX().Reversed)
			sign = 1;
		else
			sign = -1;

		double angle = CircularChart().GetStartDegrees();
		if (angle != 0d)
		{
			matrix = new Matrix();
			matrix.RotateAt((float)(sign * angle), base.ToPointF(center), MatrixOrder.Append);
		}

		string text = null;
		bool bTempColor = false;
		if (!double.IsNaN(value) && !double.IsInfinity(value) && TickLabelStyle != TickLabelsEnum.None)
		{
			if (m_annoMethod == AnnotationMethodEnum.ValueLabels)
			{
				ValueLabel vl = ValueLabelSet.FindByValue(value, false);
				if (vl != null)
				{
					if (!vl.Color.IsEmpty)
					{
						((SolidBrush)brushText).Color = vl.Color;
						bTempColor = true;
					}
					text = vl.Text;
				}
			}
			else
			{
				text = Annotation.getAnnoFormatString(value);
			}
			if (text != null && text.Length > 0)
			{
				SizeF szText = g.MeasureString(text, Style.Font);
				rcText = new RectangleF(PointF.Empty, szText);
			}
		}

		bool reversed = GetChartRectArea().GetAxisX().Reversed;
		Point p1 = new Point(center.X - tickLength, center.Y + radius);
		Point p2 = p1;
		p2.X = p1.X + tickLength + tickLength;
		if (drawTicks)
			DrawTransformedLine(g, pen, p1, p2, matrix);
		if (m_compass == AxisCompass.South)
		{
			rcText.Location = base.ToPointF(p2);
			angle += 270d;
		}

		p1.Y = center.Y - radius;
		p2.Y = p1.Y;
		if (drawTicks)
			DrawTransformedLine(g, pen, p1, p2, matrix);
		if (m_compass == AxisCompass.North)
		{
			rcText.Location = base.ToPointF(p1);
			angle += 90d;
		}

		p1.X = center.X + radius;
		p2.X = p1.X;
		p1.Y = center.Y - tickLength;
		p2.Y = center.Y + tickLength;
		if (drawTicks)
			DrawTransformedLine(g, pen, p1, p2, matrix);
		if (m_compass == AxisCompass.East)
		{
			if (reversed)
				rcText.Location = base.ToPointF(p2);
			else
				rcText.Location = base.ToPointF(p1);
		}

		p1.X = center.X - radius;
		p2.X = p1.X;
		if (drawTicks)
			DrawTransformedLine(g, pen, p1, p2, matrix);
		if (m_compass == AxisCompass.West)
		{
			if (reversed)
				rcText.Location = base.ToPointF(p1);
			else
				rcText.Location = base.ToPointF(p2);
			angle += 180d;
		}

		// A location still at (0,0) means no side matched and no label is drawn.
		if (!rcText.Location.IsEmpty)
		{
			if (matrix != null)
			{
				PointF[] points = new PointF[1];
				points[0] = rcText.Location;
				matrix.TransformPoints(points);
				rcText.Location = points[0];
			}
			angle += 90d;
			angle %= 360d;
			AlignLabelToAngle(angle, ref rcText);
			g.DrawString(text, Style.Font, brushText, rcText);
		}

		if (bTempColor)
			((SolidBrush)brushText).Color = Style.ForeColor;

		if (matrix != null)
			matrix.Dispose();
	}

	/// <summary>
	/// Pixel points on the circle for tick values, or null for minor radar ticks. Radar majors are
	/// spread evenly regardless of their values. Angles add the start and are converted when in
	/// degrees. Screen y is flipped. Reversed mirrors x on radar and y on polar charts. Example:
	/// polar in degrees, start 0, radius 100, value 90 gives a point 100 pixels above the center.
	/// </summary>
	private Point[] GetCircularPoints(double[] values, bool major, bool radar, double radius, double start, double circularMax, PointF center)
	{
		if (values == null || !major && radar)
			return null;

		int count = values.Length;
		Point[] points = new Point[count];
		double value = 0d;
		double angle = 0d;
		double x = 0d;
		double y = 0d;
		PointD point = PointD.Zero;
		for (int i = 0; i < count; i++)
		{
			if (major && radar)
				value = i * (circularMax / count);
			else
				value = values[i];

			angle = value + start;
			angle = CircularChart().ToRadiansIfDegrees(angle);
			x = radius * Math.Cos(angle);
			y = radius * Math.Sin(angle);
			if (Reversed)
			{
				if (radar)
					x = -x;
				else
					y = -y;
			}
			point = new PointD(center);
			point.X = point.X + x;
			point.Y = point.Y - y;
			points[i] = point.ToPoint();
		}
		return points;
	}

	/// <summary>
	/// Draws the grid, tick marks and labels of a polar or radar axis.
	/// </summary>
	protected void DrawGridAndTicks(Graphics g, Rectangle rc)
	{
		bool	piRatio = IsPiRatioAnnotations();
		bool	radar = IsRadar();
		Pen		p1 = new Pen(Style.ForeColor, (float)LineWidth);
		SolidBrush sBrush = new SolidBrush(Style.ForeColor);
		Pen		penMjGrid = MajorGrid._createPen();
		Pen		penMnGrid = MinorGrid._createPen();
		int		arcIndex = 0;
		int		numArcs = 0;
		double	value = 0d;
		double	width = PlotRect.Width / 2;
		PointF	centerF = PlotCenterF();
		Point	pP = PlotCenter();
		double[] annoValues = GetMajorTickValues();
		double[] minorValues = GetMinorTickValues();

		m_majorCount = 0;
		double circularMax = CircularMax();
		double start = StartAngle();
		// Radar charts add a quarter turn to the start angle; with a circular maximum of 360 that
		// is 90.
		if (this.IsRadar())
			start += circularMax / 4d;

		if (this.IsXAxis())
		{
			Point[] majorPoints = null;
			Point[] minorPoints = null;
			if (annoValues != null)
			{
				m_majorCount = annoValues.Length;
				majorPoints = GetCircularPoints(annoValues, true, radar, width, start, circularMax, centerF);
			}
			if (minorValues != null)
			{
				minorPoints = GetCircularPoints(minorValues, false, radar, width, start, circularMax, centerF);
			}

			double[] majorGridValues = null;
			Point[] majorGridPoints = null;
			if (MajorGrid.Visible)
			{
				// The || applies last: radar charts always use the major points for grid spokes,
				// and other charts do so only with automatic spacing and existing points.
				if (MajorGrid.AutoSpace && majorPoints != null || radar)
				{
					majorGridValues = annoValues;
					majorGridPoints = majorPoints;
					MajorGrid.spacingValue = MajorUnit();
				}
				else if (!MajorGrid.AutoSpace && MajorGrid.Spacing > 0d)
				{
					majorGridValues = GetTickValues(MajorGrid.Spacing, true);
					majorGridPoints = GetCircularPoints(majorGridValues, false, radar, width, start, circularMax, centerF);
				}
			}

			if (MinorGrid.Visible && !radar)
			{
				double[] minorGridValues = null;
				Point[] minorGridPoints = null;
				if (MinorGrid.AutoSpace && minorPoints != null)
				{
					minorGridValues = minorValues;
					minorGridPoints = minorPoints;
					MinorGrid.spacingValue = MinorUnit();
				}
				else if (!MinorGrid.AutoSpace && MinorGrid.Spacing > 0d)
				{
					minorGridValues = GetTickValues(MinorGrid.Spacing, false);
					minorGridPoints = GetCircularPoints(minorGridValues, false, radar, width, start, circularMax, centerF);
				}

				if (penMnGrid != null && minorGridPoints != null)
				{
					numArcs = minorGridPoints.Length;
					for (arcIndex = 0; arcIndex < numArcs; arcIndex++)
					{
						Point pt = minorGridPoints[arcIndex];
						if (!ContainsPoint(pt, majorGridPoints))
							g.DrawLine(penMnGrid, pP, pt);
					}
				}
			}

			if (penMjGrid != null && MajorGrid.Visible && majorGridPoints != null)
			{
				numArcs = majorGridPoints.Length;
				for (arcIndex = 0; arcIndex < numArcs; arcIndex++)
				{
					g.DrawLine(penMjGrid, pP, majorGridPoints[arcIndex]);
				}
			}

			if (MinorTickMarkStyle != TickMarksEnum.None && minorPoints != null)
			{
				numArcs = minorPoints.Length;
				for (arcIndex = 0; arcIndex < numArcs; arcIndex++)
				{
					DrawRadialTick(sBrush, p1, g, minorPoints[arcIndex], double.NaN, false, majorPoints);
				}
			}

			if (majorPoints != null)
			{
				numArcs = majorPoints.Length;
				for (arcIndex = 0; arcIndex < numArcs; arcIndex++)
				{
					value = annoValues[arcIndex];
					if (piRatio && !this.IsRadar() && m_annoMethod != AnnotationMethodEnum.ValueLabels)
						value = value / Math.PI * 8d;
					DrawRadialTick(sBrush, p1, g, majorPoints[arcIndex], value, true, null);
				}
			}
		}
		else
		{
			int[] arValC = null;
			int[] arValT = null;
			if (annoValues != null)
			{
				numArcs = annoValues.Length;
				arValC = new int[numArcs];
				for (arcIndex = 0; arcIndex < numArcs; arcIndex++)
				{
					value = annoValues[arcIndex] - LowerBound;
					if (Reversed)
						value = UpperBound - LowerBound - value;
					arValC[arcIndex] = (int)Math.Round(value * ScaleFactor());
				}
			}

			if (minorValues != null)
			{
				numArcs = minorValues.Length;
				arValT = new int[numArcs];
				for (arcIndex = 0; arcIndex < numArcs; arcIndex++)
				{
					value = minorValues[arcIndex] - LowerBound;
					if (Reversed)
						value = UpperBound - LowerBound - value;
					arValT[arcIndex] = (int)Math.Round(value * ScaleFactor());
				}
			}

			int cGC, diameter;
			Rectangle rcEllipse;
			double[] majorGridValues = null;
			int[] majorGridPixels = null;
			if (MajorGrid.Visible)
			{
				if (MajorGrid.AutoSpace && arValC != null)
				{
					majorGridValues = annoValues;
					majorGridPixels = arValC;
					MajorGrid.spacingValue = MajorUnit();
				}
				else if (!MajorGrid.AutoSpace && MajorGrid.Spacing > 0d)
				{
					majorGridValues = GetTickValues(MajorGrid.Spacing, true);
					numArcs = majorGridValues.Length;
					majorGridPixels = new int[numArcs];
					for (arcIndex = 0; arcIndex < numArcs; arcIndex++)
					{
						value = majorGridValues[arcIndex] - LowerBound;
						if (Reversed)
							value = UpperBound - LowerBound - value;
						majorGridPixels[arcIndex] = (int)Math.Round(value * ScaleFactor());
					}
				}
			}

			if (MinorGrid.Visible)
			{
				double[] minorGridValues = null;
				int[] minorGridPixels = null;
				if (MinorGrid.AutoSpace && arValT != null)
				{
					minorGridValues = minorValues;
					minorGridPixels = arValT;
					MinorGrid.spacingValue = MinorUnit();
				}
				else if (!MinorGrid.AutoSpace && MinorGrid.Spacing > 0d)
				{
					minorGridValues = GetTickValues(MinorGrid.Spacing, false);
					numArcs = minorGridValues.Length;
					minorGridPixels = new int[numArcs];
					for (arcIndex = 0; arcIndex < numArcs; arcIndex++)
					{
						value = minorGridValues[arcIndex] - LowerBound;
						if (Reversed)
							value = UpperBound - LowerBound - value;
						minorGridPixels[arcIndex] = (int)Math.Round(value * ScaleFactor());
					}
				}

				if (penMnGrid != null && minorGridPixels != null)
				{
					numArcs = minorGridPixels.Length;
					for (arcIndex = 0; arcIndex < numArcs; arcIndex++)
					{
						if (majorGridValues == null || Array.BinarySearch<double>(majorGridValues, minorGridValues[arcIndex]) < 0)
						{
							cGC = minorGridPixels[arcIndex];
							if (majorGridPixels == null || Array.BinarySearch<int>(majorGridPixels, cGC) < 0)
							{
								diameter = cGC + cGC;
								rcEllipse = new Rectangle(pP.X - cGC, pP.Y - cGC, diameter, diameter);
								g.DrawEllipse(penMnGrid, rcEllipse);
							}
						}
					}
				}
			}

			if (penMjGrid != null && MajorGrid.Visible && majorGridPixels != null)
			{
				numArcs = majorGridPixels.Length;
				for (arcIndex = 0; arcIndex < numArcs; arcIndex++)
				{
					cGC = majorGridPixels[arcIndex];
					diameter = cGC + cGC;
					rcEllipse = new Rectangle(pP.X - cGC, pP.Y - cGC, diameter, diameter);
					g.DrawEllipse(penMjGrid, rcEllipse);
				}
			}

			if (MinorTickMarkStyle != TickMarksEnum.None && arValT != null)
			{
				numArcs = arValT.Length;
				for (arcIndex = 0; arcIndex < numArcs; arcIndex++)
				{
					int pixel = arValT[arcIndex];
					if (arValC == null || Array.BinarySearch<int>(arValC, pixel) < 0)
						DrawRadiusTick(sBrush, p1, g, pixel, double.NaN, false);
				}
			}

			if (arValC != null)
			{
				numArcs = arValC.Length;
				for (arcIndex = 0; arcIndex < numArcs; arcIndex++)
				{
					DrawRadiusTick(sBrush, p1, g, arValC[arcIndex], annoValues[arcIndex], true);
				}
			}
		}

		DrawAxisLine(g);

		if (penMnGrid != null)
			penMnGrid.Dispose();
		if (penMjGrid != null)
			penMjGrid.Dispose();
		sBrush.Dispose();
		p1.Dispose();
	}

	// draws a grid line shifted into the depth of a 3D plot
	private void Draw3DGridLine(Graphics g, Pen pen, Point pt1, Point pt2, int dx, int dy)
	{
		ChartPanel plotArea = GetChartRectArea().GetPlotArea();
		if (this.IsHorizontal())
		{
			int x1 = pt1.X + dx;
			if (x1 < plotArea._left || x1 > plotArea._right)
				x1 = pt1.X;
			int x2 = pt2.X + dx;
			if (x2 < plotArea._left || x2 > plotArea._right)
				x2 = pt2.X;
			int y = pt1.Y + dy;
			if (y > plotArea._top && y < plotArea._bottom)
			{
				g.DrawLine(pen, x1, y, x2, y);
				if (dx < 0)
				{
					g.DrawLine(pen, pt2.X, pt2.Y, x2, y);
					return;
				}
				g.DrawLine(pen, pt1.X, pt1.Y, x1, y);
				return;
			}
		}
		else
		{
			int y1 = pt1.Y + dy;
			if (y1 < plotArea._top || y1 > plotArea._bottom)
				y1 = pt1.Y;
			int y2 = pt2.Y + dy;
			if (y2 < plotArea._top || y2 > plotArea._bottom)
				y2 = pt2.Y;
			int x = pt1.X + dx;
			if (x > plotArea._left && x < plotArea._right)
			{
				g.DrawLine(pen, x, y1, x, y2);
				if (dy < 0)
				{
					g.DrawLine(pen, pt2.X, pt2.Y, x, y2);
					return;
				}
				g.DrawLine(pen, pt1.X, pt1.Y, x, y1);
			}
		}
	}

	/// <summary>
	/// p0 gives a whole-number percent in the current culture, so 0.25 shows as 25 percent. A
	/// FormatException falls back to the default format.
	/// </summary>
	private string FormatPercent(double value)
	{
		string text = "";
		try
		{
			text = value.ToString("p0");
		}
		catch (FormatException)
		{
			text = value.ToString();
		}
		return text;
	}

	/// <summary>
	/// Draws the line, grid, tick marks and labels of a straight axis.
	/// </summary>
	protected void DrawContent(Graphics g, Rectangle rc)
	{
		int x = m_location.X;
		int y = m_location.Y;
		int width = m_size.Width;
		int height = m_size.Height;
		int lineWidth = LineWidth;
		bool empty = width < 0 || height < 0;
		if (empty)
			return;

		int deltaX = 0;
		int deltaY = 0;
		// The depth deltas are truncated to whole pixels for grid shifts and tick offsets.
		bool is3D = GetChartRectArea().GetPlotAreaCore().Is3DActive();
		if (is3D)
		{
			deltaX = (int)GetChartRectArea().GetPlotAreaCore().view3D.DeltaX;
			deltaY = (int)GetChartRectArea().GetPlotAreaCore().view3D.DeltaY;
		}

		switch (m_compass)
		{
			case AxisCompass.North:
				y += height - lineWidth;
				height = lineWidth;
				break;
			case AxisCompass.South:
				height = lineWidth;
				break;
			case AxisCompass.East:
				width = lineWidth;
				break;
			case AxisCompass.West:
				x += width - lineWidth;
				width = lineWidth;
				break;
		}

		SolidBrush sBrush = new SolidBrush(Style.ForeColor);

		// A manual crossing strictly inside the opposite range moves the strip to the crossing
		// pixel.
		if (!m_autoCrossing && GetChartRectArea().GetPlotAreaCore().view3D.Depth == 0)
		{
			ChartAxis opposite = OppositeAxis();
			if (m_crossingValue > opposite.LowerBound && m_crossingValue < opposite.UpperBound)
			{
				switch (m_compass)
				{
					case AxisCompass.North:
					case AxisCompass.South:
						y = C1.Win.DorviRoBase.ChartDrawing.RoundToInt(m_crossingValue * opposite.ScaleFactor() + opposite.ScreenOffset());
						break;
					case AxisCompass.East:
					case AxisCompass.West:
						x = C1.Win.DorviRoBase.ChartDrawing.RoundToInt(m_crossingValue * opposite.ScaleFactor() + opposite.ScreenOffset());
						break;
				}
			}
		}

		LayoutScrollBar(g, x, y, width, height);
		PlotRect = new Rectangle(x, y, width, height);

		if (LineWidth > 0 && !empty)
		{
			// A near-aligned scroll bar sits between the line and the plot, so the line moves
			// outward by the bar's size.
			if (m_sb.Visible && m_sb.Alignment == StringAlignment.Near)
			{
				switch (m_compass)
				{
					case AxisCompass.West:
						PlotRect.Offset(-m_sb.Size, 0);
						break;
					case AxisCompass.East:
						PlotRect.Offset(m_sb.Size, 0);
						break;
					case AxisCompass.South:
						PlotRect.Offset(0, m_sb.Size);
						break;
					case AxisCompass.North:
						PlotRect.Offset(0, -m_sb.Size);
						break;
				}
			}
			g.FillRectangle(sBrush, PlotRect);
		}

		Rectangle majorTick = GetTickRect(true, false, PlotRect);
		Rectangle minorTick = GetTickRect(false, false, PlotRect);
		bool vertical = majorTick.X == -1;
		double[] annoValues = GetMajorTickValues();
		double[] minorValues = GetMinorTickValues();
		double halfWidth = 0d;
		if (annoValues != null)
			m_majorCount = annoValues.Length;
		else
			m_majorCount = 0;

		int[] majorPixels = null;
		int i = 0;
		double value = 0d;
		int pixel = 0;
		ChartPanel plotArea = GetChartRectArea().GetPlotArea();
		Point pt1 = Point.Empty;
		Point pt2 = Point.Empty;
		bool visible = true;
		Pen pen = null;

		if (MajorGrid.Visible || MinorGrid.Visible)
		{
			if (this.IsHorizontal())
			{
				pt1.X = plotArea._left;
				pt2.X = plotArea._right;
			}
			else
			{
				pt1.Y = plotArea._top;
				pt2.Y = plotArea._bottom;
			}
		}

		double[] majorGridValues = null;
		int[] majorGridPixels = null;
		// Grid lines count as visible only between the plot edges less the border. A plot without
		// a border widens the limits by the border thickness on each side.
		int border = plotArea.Style.Border.Thickness;
		int top = plotArea._top;
		int bottom = plotArea._bottom - border;
		int left = plotArea._left;
		int right = plotArea._right - border;
		if (plotArea.Style.Border.BorderStyle == BorderStyleEnum.None)
		{
			top -= border;
			left -= border;
			bottom += border;
			right += border;
		}

		if (MajorGrid.Visible)
		{
			if (MajorGrid.AutoSpace && annoValues != null)
			{
				MajorGrid.spacingValue = MajorStep;
				majorGridValues = annoValues;
			}
			else if (!MajorGrid.AutoSpace && MajorGrid.Spacing > 0d)
			{
				majorGridValues = GetTickValues(MajorGrid.Spacing, true);
			}

			if (majorGridValues != null)
			{
				// Half the grid thickness in data units. Example: thickness 2 with 4 pixels per
				// unit gives 0.25. A zero ScaleFactor makes this infinite, and the grid is then
				// dropped.
				halfWidth = 0.5f * MajorGrid.Thickness / ScaleFactor();
				if (double.IsInfinity(halfWidth) || double.IsNaN(halfWidth))
				{
					majorGridValues = null;
				}
				else
				{
					majorGridPixels = new int[majorGridValues.Length];
					for (i = 0; i < majorGridValues.Length; i++)
					{
						if (LogScale)
						{
							value = majorGridValues[i];
							pixel = ToPixelWithOffset(value, halfWidth) + ToPixels(MajorGrid.Thickness);
						}
						else
						{
							value = majorGridValues[i] - halfWidth;
							pixel = ToPixel(value) + ToPixels(MajorGrid.Thickness);
						}
						majorGridPixels[i] = pixel;
					}
				}
			}
		}

		double[] minorGridValues = null;
		if (MinorGrid.Visible && !empty)
		{
			if (MinorGrid.AutoSpace && minorValues != null)
			{
				MinorGrid.spacingValue = MinorStep;
				minorGridValues = minorValues;
			}
			else if (!MinorGrid.AutoSpace && MinorGrid.Spacing > 0d)
			{
				minorGridValues = GetTickValues(MinorGrid.Spacing, false);
			}

			if (minorGridValues != null)
			{
				halfWidth = 0.5f * MinorGrid.Thickness / ScaleFactor();
				if (double.IsInfinity(halfWidth) || double.IsNaN(halfWidth))
				{
					minorGridValues = null;
				}
				else
				{
					pen = MinorGrid._createPen();
					if (pen != null)
					{
						for (i = 0; i < minorGridValues.Length; i++)
						{
							value = minorGridValues[i];
							if (value >= LowerBound && value <= UpperBound)
							{
								// Minor grid lines that land on a major grid value or pixel are
								// skipped so lines do not draw twice.
								if (majorGridValues == null || Array.BinarySearch<double>(majorGridValues, value) < 0)
								{
									if (LogScale)
									{
										pixel = ToPixelWithOffset(value, halfWidth) + ToPixels(MinorGrid.Thickness);
									}
									else
									{
										value -= halfWidth;
										pixel = ToPixel(value) + ToPixels(MinorGrid.Thickness);
									}

									if (this.IsHorizontal())
									{
										visible = pixel >= top && !(pixel > bottom);
										pt1.Y = pixel;
										pt2.Y = pixel;
									}
									else
									{
										visible = pixel >= left && !(pixel > right);
										pt1.X = pixel;
										pt2.X = pixel;
									}

									if (visible)
									{
										if (majorGridPixels == null || Array.BinarySearch<int>(majorGridPixels, pixel) < 0)
										{
											if (is3D)
												Draw3DGridLine(g, pen, pt1, pt2, deltaX, deltaY);
											else
												g.DrawLine(pen, pt1, pt2);
										}
									}
								}
							}
						}
						pen.Dispose();
					}
				}
			}
		}

		if (majorGridPixels != null && !empty)
		{
			pen = MajorGrid._createPen();
			if (pen != null)
			{
				for (i = 0; i < majorGridPixels.Length; i++)
				{
					value = majorGridValues[i];
					if (value >= LowerBound && value <= UpperBound)
					{
						pixel = majorGridPixels[i];
						if (this.IsHorizontal())
						{
							visible = pixel >= top && !(pixel > bottom);
							pt1.Y = pixel;
							pt2.Y = pixel;
						}
						else
						{
							visible = pixel >= left && !(pixel > right);
							pt1.X = pixel;
							pt2.X = pixel;
						}

						if (visible)
						{
							if (is3D)
								Draw3DGridLine(g, pen, pt1, pt2, deltaX, deltaY);
							else
								g.DrawLine(pen, pt1, pt2);
						}
					}
				}
				pen.Dispose();
			}
		}

		majorGridValues = null;
		minorGridValues = null;
		majorGridPixels = null;

		// Same half-width offset for tick marks, based on the axis line width; an unusable scale
		// drops all ticks.
		halfWidth = 0.5f * LineWidth / ScaleFactor();
		if (double.IsInfinity(halfWidth) || double.IsNaN(halfWidth))
		{
			annoValues = null;
			minorValues = null;
		}

		if (annoValues != null)
		{
			majorPixels = new int[annoValues.Length];
			for (i = 0; i < annoValues.Length; i++)
			{
				if (LogScale)
				{
					value = annoValues[i];
					pixel = ToPixelWithOffset(value, halfWidth) + ToPixels(LineWidth);
				}
				else
				{
					value = annoValues[i] - halfWidth;
					pixel = ToPixel(value) + ToPixels(LineWidth);
				}

				// Depth-shifted axes move their ticks by the depth delta along the axis.
				if (is3D && m_depthShifted)
				{
					if (this.IsHorizontal())
						pixel += deltaY;
					else
						pixel += deltaX;
				}
				majorPixels[i] = pixel;
			}
		}

		if (minorValues != null)
		{
			for (i = 0; i < minorValues.Length; i++)
			{
				value = minorValues[i];
				if (value >= LowerBound && value <= UpperBound)
				{
					if (annoValues == null || Array.BinarySearch<double>(annoValues, value) < 0)
					{
						if (LogScale)
						{
							pixel = ToPixelWithOffset(value, halfWidth);
						}
						else
						{
							value -= halfWidth;
							pixel = ToPixel(value);
						}

						if (is3D && m_depthShifted)
						{
							if (this.IsHorizontal())
								pixel += deltaY;
							else
								pixel += deltaX;
						}

						if (vertical)
							minorTick.X = pixel;
						else
							minorTick.Y = pixel;

						// The line width is added so minor pixels compare against major pixels,
						// which include it.
						pixel += ToPixels(GetLineWidth());
						if (majorPixels == null || Array.BinarySearch<int>(majorPixels, pixel) < 0)
						{
							if (!empty)
								g.FillRectangle(sBrush, minorTick);
						}
					}
				}
			}
		}

		if (majorPixels != null && !empty)
		{
			bool stacked = Is100PercentStacked();
			for (i = 0; i < majorPixels.Length; i++)
			{
				// The line width added for comparison is removed before positioning the major
				// tick.
				pixel = majorPixels[i] - ToPixels(LineWidth);
				if (vertical)
					majorTick.X = pixel;
				else
					majorTick.Y = pixel;

				value = annoValues[i];
				if (value >= LowerBound && value <= UpperBound)
				{
					if (majorTick.Width != 0 && majorTick.Height != 0)
						g.FillRectangle(sBrush, majorTick);

					// A value label's own color is applied for its text only, then reset.
					if (UseValueLabels())
					{
						ValueLabel vl = ValueLabelSet.FindByValue(value, false);
						if (vl != null)
						{
							Color color = vl.Color;
							if (!color.IsEmpty)
								sBrush.Color = vl.Color;
						}
						DrawAnnotation(g, rc, sBrush, ValueLabelSet.GetCachedText(i), majorTick);
						if (vl != null)
						{
							if (!vl.Color.IsEmpty)
								sBrush.Color = Style.ForeColor;
						}
					}
					else if (stacked && AnnotationFormat() == FormatEnum.NumericGeneral)
					{
						DrawAnnotation(g, rc, sBrush, FormatPercent(value), majorTick);
					}
					else
					{
						DrawAnnotation(g, rc, sBrush, Annotation.getAnnoFormatString(value, LogScale ? LogBase : -1d), majorTick);
					}
				}
			}
		}

		sBrush.Dispose();
	}

	public AxisScrollBar ScrollBar()
	{
		return m_sb;
	}

	public void SetScrollBar(AxisScrollBar value)
	{
		m_sb = value;
	}

	/// <summary>
	/// Lays out and paints this axis's scroll bar, except on log axes. Side axes get a vertical bar
	/// across the strip. Near places it at the plot-facing edge, Far at the outer edge, and Center
	/// just beyond the box width recorded at layout. Top and bottom axes follow the same rule
	/// vertically.
	/// </summary>
	private void LayoutScrollBar(Graphics g, int x, int y, int width, int height)
	{
		if (m_sb.Visible && !this.IsLogScale())
		{
			m_sb.Parent = this.ParentChart();
			m_sb.Axis = this;
			Rectangle rcBar = Rectangle.Empty;
			if (this.IsHorizontal())
			{
				rcBar.Y = y;
				rcBar.Height = height;
				rcBar.Width = m_sb.Size;
				switch (m_compass)
				{
					case AxisCompass.West:
						switch (m_sb.Alignment)
						{
							case StringAlignment.Near:
								rcBar.X = m_location.X + m_size.Width - m_sb.Size;
								break;
							case StringAlignment.Center:
								rcBar.X = m_location.X + m_layoutSize.Width;
								break;
							case StringAlignment.Far:
								rcBar.X = m_location.X;
								break;
						}
						break;
					case AxisCompass.East:
						switch (m_sb.Alignment)
						{
							case StringAlignment.Near:
								rcBar.X = m_location.X;
								break;
							case StringAlignment.Center:
								rcBar.X = m_location.X + m_size.Width - m_layoutSize.Width - m_sb.Size;
								break;
							case StringAlignment.Far:
								rcBar.X = m_location.X + m_size.Width - m_sb.Size;
								break;
						}
						break;
				}
			}
			else
			{
				rcBar.X = x;
				rcBar.Width = width;
				rcBar.Height = m_sb.Size;
				switch (m_compass)
				{
					case AxisCompass.South:
						switch (m_sb.Alignment)
						{
							case StringAlignment.Near:
								rcBar.Y = m_location.Y;
								break;
							case StringAlignment.Center:
								rcBar.Y = m_location.Y + m_size.Height - m_sb.Size - m_layoutSize.Height;
								break;
							case StringAlignment.Far:
								rcBar.Y = m_location.Y + m_size.Height - m_sb.Size;
								break;
						}
						break;
					case AxisCompass.North:
						switch (m_sb.Alignment)
						{
							case StringAlignment.Near:
								rcBar.Y = m_location.Y + m_size.Height - m_sb.Size;
								break;
							case StringAlignment.Center:
								rcBar.Y = m_location.Y + m_layoutSize.Height;
								break;
							case StringAlignment.Far:
								rcBar.Y = m_location.Y;
								break;
						}
						break;
				}
			}

			m_sb.IsVertical = this.IsHorizontal();
			m_sb.LayoutParts(rcBar);
			m_sb.Paint(g);
		}
	}

	/// <summary>
	/// True only for a visible scroll bar that has scroll keys assigned.
	/// </summary>
	internal bool HasActiveScrollBar()
	{
		return m_sb != null && m_sb.ScrollKeys != ScrollKeyFlags.None && m_sb.IsVisible;
	}

	#endregion
}

#endregion
