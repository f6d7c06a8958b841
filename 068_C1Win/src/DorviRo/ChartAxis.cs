/*
 * Models one axis of a chart area. It derives the axis range and tick spacing from the chart
 * groups' data, maps data values to pixels, sizes and places itself beside the plot, and paints
 * ticks, labels, grids and value-label markers. UpdateScale does the scaling: it reads cached data
 * extents through GetDataLimit, rounds the ends outward, lets CalculateUnits pick spacing from
 * measured label sizes, and pads for bar, financial and histogram charts. LayoutAxis calls
 * UpdateScale during layout, after which ScaleFactor and PixelOffset convert values to pixels for
 * ticks, labels and crossings. Polar and radar charts take a separate path that draws spokes and
 * rings in DrawContents, and value labels marked Moveable hook the chart's mouse events so the
 * user can drag them.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using C1.Win.DorviRoBase;
using BaseCompassEnum = C1.Win.DorviRoBase.CompassEnum;

namespace C1.Win.DorviRo 
{
	[TypeConverter(typeof(dorviRoTypeConverter))]
	internal partial class ChartAxis : baseChartRect, global::C1.Win.DorviRo.iNotifyChanges
	{
		/// <summary>
		/// Length of a major tick in multiples of LineWidth. GetTickRectangle, DrawRadialTick and
		/// DrawCircularTick use it, so with LineWidth 2 a major tick is 6 pixels long on each side
		/// it is drawn.
		/// </summary>
		private const int MajorTickFactor = 3;
		/// <summary>
		/// Minor tick length in multiples of LineWidth; with LineWidth 2 a minor tick is 4 pixels
		/// long.
		/// </summary>
		private const int MinorTickFactor = 2;
		private const float LabelGap = 1f;
		/// <summary>
		/// Pi-ratio labels on polar axes are counted in eighths of pi: DrawContents turns a radian
		/// value into a count of eighths, and DrawPolarLabel turns that count back into a fraction
		/// over this denominator.
		/// </summary>
		private const int PiDenominator = 8;

		//---------------------------------------------------------------------
		// Data Members

		protected AxisIdEnum			AxisId;

		/// <summary>
		/// Rectangle used for the circular geometry (Center, ScaleFactor, DrawAxis ellipse) and, on
		/// cartesian axes, filled as the axis line itself; SetLayoutSize moves its X or Y when the
		/// axis grows on the North or West side.
		/// </summary>
		protected Rectangle			Bounds; 
		/// <summary>
		/// Axis line thickness in pixels; the Thickness setter never stores less than 1, and tick
		/// lengths are multiples of it.
		/// </summary>
		protected int				LineWidth;  
		protected bool				Reversed;
		/// <summary>
		/// Three-state visibility read by AxisVisible: a positive value forces the axis on, a
		/// negative value forces it off, and 0 lets AxisVisible decide from the plot type.
		/// </summary>
		protected int				VisibilityState;

		/// <summary>
		/// When true, UpdateScale recomputes CurrentMax from the data; Maximum(value), SetRange and
		/// SetRangeValues with a maximum clear it.
		/// </summary>
		protected bool				MinAutoFlag;
		/// <summary>
		/// When true, UpdateScale recomputes CurrentMin from the data; Minimum(value), SetRange and
		/// SetRangeValues with a minimum clear it.
		/// </summary>
		protected bool				MaxAutoFlag;
		/// <summary>
		/// When true, CalculateUnits chooses MajorUnitValue from label sizes; on logarithmic axes
		/// UpdateScale sets it to the log base instead.
		/// </summary>
		protected bool				MajorAutoFlag;
		/// <summary>
		/// When true, MinorUnitValue is set to half the major unit (or 1 on logarithmic axes).
		/// </summary>
		protected bool				MinorAutoFlag;
		/// <summary>
		/// When set, layout forces the default side for this axis id and transposition instead of
		/// keeping the side the user chose; AxisCompass(value) clears it.
		/// </summary>
		protected bool				CompassLocked;
		protected bool				LogarithmicFlag;
		/// <summary>
		/// Values of 1 or less mean natural logarithms; see ToLogScale and EffectiveLogBase.
		/// </summary>
		protected double			LogBaseValue;

		protected TickMarksEnum			MajorTickValue;
		protected TickMarksEnum			MinorTickValue;
		protected TickLabelsEnum		TickLabelsValue;
		protected baseChartAnnotation		Annotation;
		/// <summary>
		/// Receives the upper data limit from GetUpperDataLimit in UpdateScale; double.MinValue
		/// there counts as no data.
		/// </summary>
		protected double			DataMin;
		/// <summary>
		/// Receives the lower data limit from GetLowerDataLimit; double.MaxValue counts as no data.
		/// </summary>
		protected double			DataMax;
		/// <summary>
		/// Upper end of the displayed range, returned by Maximum and used by every value-to-pixel
		/// conversion.
		/// </summary>
		protected double			CurrentMax;
		/// <summary>
		/// Lower end of the displayed range, returned by Minimum.
		/// </summary>
		protected double			CurrentMin;
		protected double			MajorUnitValue; // tickmark spacing
		protected double			MinorUnitValue; // minor tickmark spacing
		/// <summary>
		/// UpdateScale resets this to NaN and fills it with CurrentMin just before bar or financial
		/// padding lowers CurrentMin.
		/// </summary>
		protected double			SavedMin; // initial value of Min
		/// <summary>
		/// Taken from the current range through ChartPainter.b in UpdateScale and passed negated to
		/// the rounding helpers that snap the range ends.
		/// </summary>
		protected int				Digits; // significant digits in datarange
		/// <summary>
		/// Used as the precision argument when tick values are generated; starts equal to Digits
		/// and is raised by CalculateUnits or by manual units.
		/// </summary>
		protected int				MaxDigits; // significant digits in spacing

		/// <summary>
		/// Set by AutoPosition; false when the data has no upper limit, in which case Draw and
		/// DrawAxis paint nothing and the axis collapses to zero size.
		/// </summary>
		protected bool				IsDrawn; // axis has data to draw
		protected ChartGridStyle		MajorGridStyle;
		protected ChartGridStyle		MinorGridStyle;
		/// <summary>
		/// Chooses the label source: Values formats numbers, ValueLabels uses only LabelItems,
		/// Mixed draws both.
		/// </summary>
		protected AnnotationMethodEnum		AnnotationMode;

		//---------------------------------------------------------------------
		protected ValueLabelsCollection		LabelItems;
		private string				title;
		/// <summary>
		/// Count of major spokes drawn on the circular X axis, set by DrawContents and read by
		/// MajorUnit and MinorUnit on radar charts.
		/// </summary>
		private int				annotationCount; // number of annotations on axis
		/// <summary>
		/// Font for the symbol drawn after the fraction in pi-ratio polar labels.
		/// </summary>
		private Font				symbolFont;
		/// <summary>
		/// Set by Apply3DOffset when the axis lies on the side that the 3D depth offset pushes;
		/// label, marker and drag positions then add the offset.
		/// </summary>
		private bool				shiftedFor3D; // axis is shifted by the 3D offset
		private double				crossingValue; // user defined best fit position for crossing
		private bool				crossingAuto; // auto calculate best fit crossing position
		/// <summary>
		/// Captured by LayoutAxis when a manual crossing is used on a flat plot; Draw restores
		/// m_size from it before moving the axis to the crossing.
		/// </summary>
		private Size				crossingSize; // size of the axis rectangle used for crossing
		/// <summary>
		/// Axis size at the start of LayoutAxis; Draw compares title size with it and
		/// LayoutScrollBar uses it for centre alignment.
		/// </summary>
		private Size				previousSize; // previous size of the axis
		/// <summary>
		/// Location before Apply3DOffset shrank the axis; Draw restores it when the title would not
		/// fit in the shrunken size.
		/// </summary>
		private Point				savedLocation; 
		/// <summary>
		/// Size before Apply3DOffset shrank the axis, restored together with savedLocation.
		/// </summary>
		private Size				savedSize; 
		/// <summary>
		/// Largest marker among value labels in range, set during LayoutAxis; it enlarges the axis
		/// and pushes labels away from the tick marks.
		/// </summary>
		private int				markerSize; // largest value label marker size
		private AxisScrollBar			scrollBar; // scroll bar associated with this axis
		/// <summary>
		/// Annotation rectangle from the last layout, merged with the axis rectangle by
		/// GetOuterBounds.
		/// </summary>
		private Rectangle			labelBounds; // actual text rectangle
		/// <summary>
		/// MouseHookCount subscribes the mouse handlers when this goes from 0 to positive and
		/// unsubscribes when it returns to 0.
		/// </summary>
		private int				mouseHookCount; // number of value labels the user can move
		private ValueLabel			movingLabel; // value label being moved
		/// <summary>
		/// Screen coordinates of the rubber-band line last drawn while dragging; redrawn with
		/// reversible painting to erase it.
		/// </summary>
		private Point				lineStart; // last point where line is drawn
		private Point				lineEnd; 
		/// <summary>
		/// Axis-direction pixel of the last drag update; OnMouseMove does nothing while it is
		/// unchanged, and the marker outline is drawn there.
		/// </summary>
		private int				lastDragPosition; // position of plot when moved
		/// <summary>
		/// Added to the annotation extent when a scroll bar is centre-aligned, see
		/// GetAnnotationBounds.
		/// </summary>
		private int				scrollBarSpacing;

		/// <summary>
		/// True if any of the area's X, Y or Z axes shows a scroll bar; GetAnnotationBounds then
		/// keeps label extents along the axis to the tick bounds. Needs an owning area.
		/// </summary>
		private bool AnyScrollBarVisible()
		{
			return this.Area().GetXAxis().ScrollBar().IsVisible || this.Area().GetYAxis().ScrollBar().IsVisible || this.Area().GetZAxis().ScrollBar().IsVisible;
		}
		/// <summary>
		/// Marks the axis visible and replaces the value-label collection with an empty one,
		/// dropping all existing labels.
		/// </summary>
		internal void Reset()
		{
			m_visible = true;
			LabelItems = new ValueLabelsCollection();
		}
		/// <summary>
		/// Forwards a change notification to the owning area; does nothing while the axis has no
		/// owner.
		/// </summary>
		public override void NotifyOwner()
		{
			if (this.Area() != null)
			{
				((baseChartRect)this.Area()).NotifyChanges();
			}
		}

		/// <summary>
		/// Copies all settings from another axis. Grid styles, annotation, symbol font and scroll
		/// bar are taken over as the same objects rather than duplicated, and the grid styles and
		/// scroll bar are re-pointed at this axis. LabelItems must already exist because items are
		/// copied into it. Finally the mouse hooks are rebuilt from the number of moveable labels.
		/// </summary>
		internal void CopyFrom(ChartAxis source)
		{
			base.a((baseChartRect)source);
			this.Bounds = source.Bounds;
			this.LineWidth = source.LineWidth;
			this.Reversed = source.Reversed; 
			this.VisibilityState = source.VisibilityState;
			this.MinAutoFlag = source.MinAutoFlag;
			this.MaxAutoFlag = source.MaxAutoFlag;
			this.MajorAutoFlag = source.MajorAutoFlag;
			this.MinorAutoFlag = source.MinorAutoFlag;
			this.CompassLocked = source.CompassLocked;
			this.MajorTickValue = source.MajorTickValue;
			this.MinorTickValue = source.MinorTickValue;
			this.TickLabelsValue = source.TickLabelsValue;
			this.Annotation = source.Annotation; 
			this.DataMin = source.DataMin;
			this.DataMax = source.DataMax;
			this.CurrentMax = source.CurrentMax;
			this.CurrentMin = source.CurrentMin;
			this.MajorUnitValue = source.MajorUnitValue; 
			this.MinorUnitValue = source.MinorUnitValue;
			this.SavedMin = source.SavedMin;
			this.Digits = source.Digits; 
			this.MaxDigits = source.MaxDigits; 
			this.IsDrawn = source.IsDrawn; 
			// A null grid style in the source leaves this axis's own style in place.
			if (source.MajorGridStyle != null) 
			{
				this.MajorGridStyle = source.MajorGridStyle; 
				this.MajorGridStyle.a(this); 
			} 
			if (source.MinorGridStyle != null) 
			{
				this.MinorGridStyle = source.MinorGridStyle; 
				this.MinorGridStyle.a(this); 
			}
			this.symbolFont = source.symbolFont; 
			this.LabelItems.CopyItemsFrom(source.LabelItems);
			this.AnnotationMode = source.AnnotationMode; 
			this.LogarithmicFlag = source.LogarithmicFlag;
			this.LogBaseValue = source.LogBaseValue;
			this.crossingAuto = source.crossingAuto; 
			this.crossingValue = source.crossingValue; 
			if (source.scrollBar != null) 
			{
				this.scrollBar = source.scrollBar; 
				this.scrollBar.Axis = this; 
				// Re-applies the stored scroll position so the shared bar matches this axis.
				this.scrollBar.ApplyScrollPosition(); 
			}
			else
			{
				this.scrollBar.ResetToDefaults();
			}
			// Setting zero first unsubscribes any handlers this axis already had, so the next call
			// subscribes exactly once when moveable labels exist.
			this.MouseHookCount(0);
			int moveableCount = 0;
			foreach (ValueLabel label in this.ValueLabels())
			{
				if (label.Moveable)
				{
					moveableCount++;
				}
			}
			this.MouseHookCount(moveableCount);
		}
		/// <summary>
		/// The owner cast to the 3D chart area; null while the axis is unowned.
		/// </summary>
		private ChartArea3D Area()
		{
			return (ChartArea3D)m_owner;
		}
		/// <summary>
		/// Owning chart control, or null when the axis has no area.
		/// </summary>
		internal DorviRo Chart()
		{
			if (this.Area() == null)
			{
				return null;
			}
			return this.Area().GetOwnerChart();
		}
		/// <summary>
		/// Chart groups of the owning chart, or null when there is no area or chart.
		/// </summary>
		private ChartGroups Groups()
		{
			if (this.Area() == null || this.Chart() == null)
			{
				return null;
			}
			return this.Chart().ChartGroups;
		}
		/// <summary>
		/// Decided only by the first chart group's type.
		/// </summary>
		internal bool IsPolar()
		{
			return this.Groups()[0].ChartType == Chart2DTypeEnum.Polar;
		}
		internal bool IsRadar()
		{
			return this.Groups()[0].ChartType == Chart2DTypeEnum.Radar;
		}
		internal bool IsCircular()
		{
			return this.IsPolar() || this.IsRadar();
		}	
		/// <summary>
		/// Any chart whose first group is neither polar nor radar.
		/// </summary>
		internal bool IsCartesian()
		{
			return !this.IsCircular();
		}

		internal bool IsXAxis()
		{
			return this.AxisId == AxisIdEnum.X;
		}
		internal bool IsYAxis()
		{
			return this.AxisId == AxisIdEnum.Y;
		}
		internal bool IsY2Axis()
		{
			return this.AxisId == AxisIdEnum.Y2;
		}

		/// <summary>
		/// True when the area is inverted, which swaps the default sides of X and Y in
		/// NormalizeCompass, SetLayoutSize and AutoPosition.
		/// </summary>
		internal bool IsTransposed()
		{
			return this.Area().GetInverted();
		}
		/// <summary>
		/// The first chart group, which drives circular settings and radar slice counts.
		/// </summary>
		internal ChartGroup PrimaryGroup()
		{
			return this.Groups()[0];
		}
		/// <summary>
		/// Polar or radar settings of the primary group, or null for cartesian charts; StartAngle,
		/// UsesDegrees and CircularMaximum depend on a non-null result, so callers use them only on
		/// circular charts.
		/// </summary>
		internal Circular CircularSettings()
		{
			Circular settings = null;
			if (this.IsPolar())
			{
				settings = this.PrimaryGroup().Polar;
			}
			else if (this.IsRadar())
			{
				settings = this.PrimaryGroup().Radar;
			}
			return settings;
		}
		internal double StartAngle()
		{
			return this.CircularSettings().Start;
		}
		internal bool UsesDegrees()
		{
			return this.CircularSettings().Degrees;
		}
		internal double CircularMaximum()
		{
			return this.CircularSettings()._circularMax;
		}

		/// <summary>
		/// Length of the axis rectangle along the axis: the height when the area is inverted,
		/// otherwise the width.
		/// </summary>
		internal int ExtentLength()
		{
			if (this.IsTransposed())
			{
				return this._height;
			}
			return this._width;
		}		
		/// <summary>
		/// Sets the length along the axis, choosing height or width the same way as ExtentLength.
		/// </summary>
		internal void SetExtent(int length) 
		{
			if (this.IsTransposed())
			{
				this._height = length;
			}
			else
			{
				this._width = length;
			}
		}
		/// <summary>
		/// Because &amp;&amp; binds tighter than ||, this is true for any area group, or for a
		/// radar first group that is filled.
		/// </summary>
		internal bool HasFilledSeries()
		{
			bool filled = this.Groups().HasChartType(Chart2DTypeEnum.Area) || this.Groups().HasChartType(Chart2DTypeEnum.Radar) && this.Groups()[0].Radar.Filled;
			return filled;
		}
		/// <summary>
		/// Attaches to the area and rescales at once; passing no Graphics lets CalculateUnits
		/// create one from the chart or fall back to a single interval.
		/// </summary>
		internal void AttachToPlot(ChartArea3D area) 
		{
			base.a((iChartRect)area);
			this.UpdateScale(null);
		}
		internal C1.Util.Styles.RotationEnum Rotation()
		{
			return this.m_ChartStyle.Rotation;
		}
		internal void Rotation(C1.Util.Styles.RotationEnum rotation)
		{
			this.m_ChartStyle.Rotation = rotation;		
		}
		/// <summary>
		/// X pairs with Y; any other axis, Y2 included, pairs with X. Crossing positions are
		/// measured on the companion.
		/// </summary>
		internal ChartAxis CompanionAxis()
		{
			if (this.IsXAxis())
			{
				return this.Area().GetYAxis();
			}
			return this.Area().GetXAxis();
		}
		/// <summary>
		/// Bases above 1 other than e use Math.Log(value, base); everything else uses natural logs.
		/// With base 10, 1000 maps to 3.
		/// </summary>
		internal double ToLogScale(double value)
		{
			if (!(this.LogBaseValue <= 1d) && this.LogBaseValue != Math.E)
			{
				return Math.Log(value, this.LogBaseValue);
			}
			return Math.Log(value);
		}
		/// <summary>
		/// Inverse of ToLogScale: with base 10, 3 maps back to 1000; bases of 1 or less use
		/// Math.Exp.
		/// </summary>
		internal double FromLogScale(double value)
		{
			if (!(this.LogBaseValue <= 1d) && this.LogBaseValue != Math.E)
			{
				return Math.Pow(this.LogBaseValue, value);
			}
			return Math.Exp(value);
		}
		/// <summary>
		/// The base actually in force: e whenever the stored base is 1 or less, so 0.5 yields e and
		/// 10 yields 10.
		/// </summary>
		internal double EffectiveLogBase()
		{
			if (!(this.LogBaseValue > 1d))
			{
				return Math.E;
			}
			return this.LogBaseValue;
		}
		public double LogBase()
		{
			return this.LogBaseValue;
		}
		/// <summary>
		/// Rejects values below 0 or above float.MaxValue; rescales only when owned, so a value set
		/// before attaching is applied later by AttachToPlot.
		/// </summary>
		public void LogBase(double value)
		{
			if (value < 0d || value > float.MaxValue)
			{
				throw new Exception(C1.Util.Localization.LocalizationManager.GetString("Any value in the range 0 <= value <= float.MaxValue can be specified.  Less than or equal to 1 specifies natural logs."));
			}
			this.LogBaseValue = value;
			if (m_owner != null)
			{
				this.UpdateScale(null);
			}
			NotifyChanges();
		}
		/// <summary>
		/// Extra room at both X ends so bars are not cut in half. With several points the padding
		/// is range divided by the longest non-excluded series length, times ClusterWidth times
		/// 0.0125: range 10, 5 points, cluster 80 gives 2. With one point a 0..1 range is first
		/// widened to -1..1, then the padding is 1.25 percent of the range, 0.025. Non-bar groups
		/// give 0.
		/// </summary>
		private double GetBarPadding(ChartGroup group)
		{
			int maxPoints = 0;
			if (group.ChartType == Chart2DTypeEnum.Bar)
			{
				for (int i = 0; i < group.ChartData.SeriesList.Count; i++)
				{
					if (group.ChartData[i].Display != SeriesDisplayEnum.Exclude && maxPoints < group.ChartData[i].PointData.Length)
					{
						maxPoints = group.ChartData[i].PointData.Length;
					}
				}
			}
			if (maxPoints > 1)
			{
				return (this.CurrentMax - this.CurrentMin) / maxPoints * group.Bar.ClusterWidth * 0.0125;
			}
			if (maxPoints == 1)
			{
				if (this.CurrentMin == 0d && this.CurrentMax == 1d)
				{
					this.CurrentMin = -1d;
				}
				return (this.CurrentMax - this.CurrentMin) * 0.0125;
			}
			return 0d;
		}
		/// <summary>
		/// Any format outside the numeric set counts as a date or time format, unless text labels
		/// replace numbers.
		/// </summary>
		private bool IsTimeFormat()
		{
			if (this.UsesTextLabels())
			{
				return false;
			}
			switch (this.AnnotationFormat())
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
		/// <summary>
		/// Chooses tick spacing from the space labels need. The labels for both range ends are
		/// measured, the larger size is rotated if needed, and the axis length divided by that size
		/// gives how many labels fit; the range split by that count is rounded to a tidy step. With
		/// only the minor unit automatic it just halves the major unit.
		/// </summary>
		private void CalculateUnits(Graphics g, bool isTime, string format, double timeUnit)
		{
			if (this.MajorAutoFlag || this.MinorAutoFlag)
			{
				if (!this.MajorAutoFlag)
				{
					this.MinorUnitValue = this.MajorUnitValue / 2d;
					return;
				}
				double range = this.CurrentMax - this.CurrentMin;
				// Tracks whether the Graphics below was created here, so only that one is
				// disposed.
				bool ownsGraphics = false;
				if (g == null && this.Chart() != null)
				{
					// CreateGraphics can fail, for example before the control has a handle; the
					// result is then treated as no Graphics.
					try
					{
						g = this.Chart().CreateGraphics();
					}
					catch
					{
						g = null;
					}
					if (g != null)
					{
						ownsGraphics = true;
					}
				}
				if (g == null)
				{
					// Without a Graphics nothing can be measured, so one interval spans the whole
					// range.
					this.MajorUnitValue = range;
				}
				else
				{
					SizeF maxSize;
					SizeF minSize;
					if (isTime)
					{
						maxSize = g.MeasureString(this.Annotation.getAnnoFormatString(this.CurrentMax, this.LogarithmicFlag ? this.LogBaseValue : -1d), m_ChartStyle.Font);
						minSize = g.MeasureString(this.Annotation.getAnnoFormatString(this.CurrentMin, this.LogarithmicFlag ? this.LogBaseValue : -1d), m_ChartStyle.Font);
					}
					else
					{
						// Decimal places used when rounding the end values before measuring;
						// Math.Round accepts only 0 to 15 digits, so anything outside falls back
						// to 0.
						int decimals = ChartPainter.b(range) + 1;
						if (decimals < 0 || decimals > 15)
						{
							decimals = 0;
						}
						if (this.scrollBar.IsVisible)
						{
							// With a scroll bar the measured values are pulled inward by range
							// times e over 100, about 2.7 percent: for range 100 the margin is
							// about 2.72.
							double margin = range / 100d * Math.E;
							maxSize = g.MeasureString(this.Annotation.getAnnoFormatString(Math.Round(this.CurrentMax - margin, decimals)), m_ChartStyle.Font);
							minSize = g.MeasureString(this.Annotation.getAnnoFormatString(Math.Round(this.CurrentMin + margin, decimals)), m_ChartStyle.Font);
						}
						else
						{
							maxSize = g.MeasureString(this.Annotation.getAnnoFormatString(Math.Round(this.CurrentMax, decimals)), m_ChartStyle.Font);
							minSize = g.MeasureString(this.Annotation.getAnnoFormatString(Math.Round(this.CurrentMin, decimals)), m_ChartStyle.Font);
						}
					}
					if (ownsGraphics)
					{
						g.Dispose();
					}
					if (maxSize.Width < minSize.Width)
					{
						maxSize.Width = minSize.Width;
					}
					if (maxSize.Height < minSize.Height)
					{
						maxSize.Height = minSize.Height;
					}
					// The footprint of rotated text. Near 90 degrees width and height swap;
					// otherwise each side takes the larger of two projections plus 2. At 45
					// degrees with a 40 by 10 label both sides become max(3.5, 28.3) + 2, about
					// 30.3. The angle is reduced modulo 180 and then 90, so 135 behaves like 45.
					if (this.Annotation.AnnotationRotation != 0)
					{
						double angle = Math.Abs(this.Annotation.AnnotationRotation % 180);
						minSize = maxSize;
						if (angle > 89d && angle < 91d)
						{
							maxSize.Width = minSize.Height;
							maxSize.Height = minSize.Width;
						}
						else
						{
							angle %= 90d;
							angle *= Math.PI / 180d;
							maxSize.Width = (float)Math.Max(0.5 * minSize.Height * Math.Sin(angle), minSize.Width * Math.Cos(angle)) + 2f;
							maxSize.Height = (float)Math.Max(0.5 * minSize.Height * Math.Cos(angle), minSize.Width * Math.Sin(angle)) + 2f;
						}
					}
					int labelCount = 0;
					double ratio = 0d;
					if (!this.IsVerticalAxis())
					{
						// A zero label width makes the ratio infinite; the count then stays 0 and
						// the fallback below uses the whole range.
						ratio = m_size.Width / maxSize.Width;
						if (double.IsInfinity(ratio))
						{
							labelCount = 0;
						}
						else
						{
							labelCount = this.l(ratio);
						}
					}
					else
					{
						ratio = m_size.Height / maxSize.Height;
						if (double.IsInfinity(ratio))
						{
							labelCount = 0;
						}
						else
						{
							labelCount = this.l(ratio);
						}
					}
					// The ratio variable is reused to hold the full range for the case where no
					// label fits.
					ratio = range;
					if (labelCount > 0)
					{
						// Range per label. Time axes never step below timeUnit; otherwise a time
						// step is chosen for the format.
						range /= labelCount;
						if (isTime)
						{
							if (range < timeUnit)
							{
								this.MajorUnitValue = timeUnit;
							}
							else
							{
								this.MajorUnitValue = C1.Win.DorviRoBase.w.a(range, (C1.Win.DorviRoBase.AnnotationFormatEnum)this.AnnotationFormat(), format);
							}
						}
						else
						{
							// Three roundings through ChartPainter.a are tried in turn, each only
							// when the previous candidate is smaller than the per-label range.
							this.MaxDigits = ChartPainter.b(range);
							ratio = ChartPainter.a(2d * range, -this.Digits, true);
							if (ratio < range)
							{
								ratio = ChartPainter.a(range, -this.Digits + 1, false);
							}
							if (ratio < range)
							{
								ratio = ChartPainter.a(range);
							}
							if (this.MajorAutoFlag)
							{
								this.MajorUnitValue = ratio;
							}
						}
					}
					else if (this.MajorAutoFlag)
					{
						this.MajorUnitValue = ratio;
					}
				}
				// Minor spacing is half the major spacing: major 20 gives minor 10.
				if (this.MinorAutoFlag)
				{
					this.MinorUnitValue = this.MajorUnitValue / 2d;
				}
			}
		}
		/// <summary>
		/// Recomputes the displayed range and units. Circular axes go to b. Otherwise data limits
		/// are read, automatic ends are taken from the data and rounded outward (to whole powers on
		/// log axes, to time units, or by digit rounding), units are chosen, ends are snapped to
		/// multiples of the major unit, and bar, financial or histogram padding is applied. Callers
		/// must have an owner with chart groups.
		/// </summary>
		internal void UpdateScale(Graphics g)
		{
			if (this.IsCircular())
			{
				this.b(g);
				return;
			}
			bool isTime = this.IsTimeFormat();
			bool textLabels = this.UsesTextLabels();
			this.SavedMin = double.NaN;
			// DataMin receives the upper limit and DataMax the lower one; the automatic flags
			// below use them accordingly.
			this.DataMin = this.GetUpperDataLimit();
			this.DataMax = this.GetLowerDataLimit();
			// A non-positive end cannot be shown on a log axis, so the flag that recomputes that
			// end from data is forced on: CurrentMin <= 0 sets MaxAutoFlag.
			if (this.LogarithmicFlag)
			{
				if (this.CurrentMin <= 0d)
				{
					this.MaxAutoFlag = true;
				}
				if (this.CurrentMax <= 0d)
				{
					this.MinAutoFlag = true;
				}
			}
			// The MinValue and MaxValue sentinels mean there is no data, and the current ends are
			// kept.
			if (this.MinAutoFlag && this.DataMin != double.MinValue)
			{
				this.CurrentMax = this.DataMin;
			}
			if (this.MaxAutoFlag && this.DataMax != double.MaxValue)
			{
				this.CurrentMin = this.DataMax;
			}
			// A zero-width linear range is widened: 5..5 becomes 4..6, while 0..0 becomes 0..1
			// because a zero minimum is left in place.
			if (this.CurrentMax == this.CurrentMin && !this.LogarithmicFlag)
			{
				if (this.CurrentMin != 0d)
				{
					this.CurrentMin--;
				}
				this.CurrentMax++;
			}
			double range = this.CurrentMax - this.CurrentMin;
			double timeUnit = 0d;
			string format = null;
			// Cleared on every pass so a date format chosen for an earlier range is not reused.
			this.Annotation.DefaultAnnoFormatString = "";
			if (isTime)
			{
				format = this.AnnotationFormatString();
				// A manual date format with an empty pattern gets one picked from the current
				// range, which is also recorded as the annotation's default.
				if (this.AnnotationFormat() == FormatEnum.DateManual && format.Length == 0)
				{
					format = C1.Win.DorviRoBase.w.a(this.CurrentMax, this.CurrentMin);
					this.Annotation.DefaultAnnoFormatString = format;
				}
				// timeUnit is the smallest step for the format; it rounds time ends below and is
				// the lower bound for time spacing in CalculateUnits.
				timeUnit = C1.Win.DorviRoBase.w.a(0d, (C1.Win.DorviRoBase.AnnotationFormatEnum)this.AnnotationFormat(), format);
			}
			this.Digits = ChartPainter.b(range);
			this.MaxDigits = this.Digits;
			if (this.MinAutoFlag)
			{
				if (this.LogarithmicFlag)
				{
					// The upper end moves up to a whole power of the base: with base 10, 730 has
					// log 2.86, ceiling 3, giving 1000.
					this.CurrentMax = this.FromLogScale(Math.Ceiling(this.ToLogScale(this.CurrentMax)));
				}
				else if (isTime)
				{
					// The upper end is rounded by time unit and moved up one unit if rounding went
					// below it.
					double rounded = C1.Win.DorviRoBase.w.a(this.CurrentMax, timeUnit, true);
					if (rounded < this.CurrentMax)
					{
						this.CurrentMax = rounded + timeUnit;
					}
					else
					{
						this.CurrentMax = rounded;
					}
				}
				else
				{
					// Digit-based rounding of the upper end; infinite or NaN results are ignored
					// and the value stays.
					double rounded = ChartPainter.b(-this.Digits, this.CurrentMax);
					if (!double.IsInfinity(rounded) && !double.IsNaN(rounded))
					{
						this.CurrentMax = rounded;
					}
				}
			}
			if (this.MaxAutoFlag)
			{
				if (this.LogarithmicFlag)
				{
					// The lower end moves down to a whole power: with base 10, 0.03 has log -1.52,
					// floor -2, giving 0.01.
					this.CurrentMin = this.FromLogScale(Math.Floor(this.ToLogScale(this.CurrentMin)));
				}
				else if (isTime)
				{
					double rounded = C1.Win.DorviRoBase.w.a(this.CurrentMin, timeUnit, false);
					if (rounded > this.CurrentMin)
					{
						this.CurrentMin = rounded - timeUnit;
					}
					else
					{
						this.CurrentMin = rounded;
					}
				}
				else
				{
					// Digit-based rounding of the lower end, again ignoring infinite or NaN
					// results.
					double rounded = ChartPainter.a(-this.Digits, this.CurrentMin);
					if (!double.IsInfinity(rounded) && !double.IsNaN(rounded))
					{
						this.CurrentMin = rounded;
					}
				}
			}
			if (this.LogarithmicFlag)
			{
				// Equal ends on a log axis are widened by one power each way: 10..10 with base 10
				// becomes 1..100. Major spacing is one power of the base and minor spacing 1.
				if (this.CurrentMax == this.CurrentMin)
				{
					this.CurrentMax *= this.EffectiveLogBase();
					this.CurrentMin /= this.EffectiveLogBase();
				}
				if (this.MajorAutoFlag)
				{
					this.MajorUnitValue = this.EffectiveLogBase();
				}
				if (this.MinorAutoFlag)
				{
					this.MinorUnitValue = 1d;
				}
			}
			else if (this.MajorAutoFlag || this.MinorAutoFlag)
			{
				// After units are chosen, automatic ends are snapped outward to multiples of the
				// major unit. The cast to long truncates toward zero: max 47 with unit 10 leaves
				// remainder 7 and becomes 50; min -13 gives remainder -3, corrected to 7, so min
				// becomes -20; min 13 becomes 10.
				this.CalculateUnits(g, isTime, format, timeUnit);
				if (this.MinAutoFlag && this.MajorUnitValue != 0d && !isTime && !textLabels)
				{
					range = this.CurrentMax - (long)(this.CurrentMax / this.MajorUnitValue) * this.MajorUnitValue;
					if (range != 0d)
					{
						this.CurrentMax += this.MajorUnitValue - range;
						this.CurrentMax = ChartPainter.b(-this.Digits, this.CurrentMax);
					}
				}
				if (this.MaxAutoFlag && this.MajorUnitValue != 0d && !isTime && !textLabels)
				{
					range = this.CurrentMin - (long)(this.CurrentMin / this.MajorUnitValue) * this.MajorUnitValue;
					if (range != 0d)
					{
						if (range < 0d)
						{
							range += this.MajorUnitValue;
						}
						this.CurrentMin -= Math.Abs(range);
						this.CurrentMin = ChartPainter.a(-this.Digits, this.CurrentMin);
					}
				}
			}
			if (this.IsXAxis() && !this.LogarithmicFlag)
			{
				if (this.Groups().HasChartType(Chart2DTypeEnum.Bar))
				{
					// Uses the larger padding of the first two groups. Zero padding falls back to
					// one minor unit; otherwise padding is floored to whole minor units, so 2.3
					// with minor 0.5 becomes 2.0.
					double padding = Math.Max(this.GetBarPadding(this.Groups()[0]), this.GetBarPadding(this.Groups()[1]));
					if (padding == 0d)
					{
						padding = this.MinorUnitValue;
					}
					else if (this.MinorUnitValue < padding && this.MinorUnitValue != 0d)
					{
						padding = Math.Floor(padding / this.MinorUnitValue) * this.MinorUnitValue;
					}
					if (this.MaxAutoFlag)
					{
						// The unpadded minimum is kept in SavedMin before padding is subtracted.
						this.SavedMin = this.CurrentMin;
						this.CurrentMin -= padding;
					}
					if (this.MinAutoFlag)
					{
						this.CurrentMax += padding;
					}
					// Padding changed the range, so units are recalculated.
					this.CalculateUnits(g, isTime, format, timeUnit);
				}
				else if (this.Groups().HasChartType(Chart2DTypeEnum.HiLoOpenClose) || this.Groups().HasChartType(Chart2DTypeEnum.Candle))
				{
					// Financial charts are padded by one minor unit at each automatic end so the
					// first and last bars are not clipped.
					if (this.MaxAutoFlag)
					{
						this.SavedMin = this.CurrentMin;
						this.CurrentMin -= this.MinorUnitValue;
					}
					if (this.MinAutoFlag)
					{
						this.CurrentMax += this.MinorUnitValue;
					}
					this.CalculateUnits(g, isTime, format, timeUnit);
				}
			}
			else if (this.IsXAxis() && this.LogarithmicFlag && (this.MinAutoFlag || this.MaxAutoFlag))
			{
				if (this.Groups().HasChartType(Chart2DTypeEnum.Bar))
				{
					// On a log bar X axis an end moves one more power out when the data lies close
					// to it: base 10, max 100 and upper data 95 gives 95 + 10 >= 100, so max
					// becomes 1000; upper data 50 gives 60 and no change.
					if (this.MinAutoFlag && this.DataMin + this.CurrentMax / this.EffectiveLogBase() >= this.CurrentMax)
					{
						this.CurrentMax *= this.EffectiveLogBase();
					}
					if (this.MaxAutoFlag && this.DataMax - this.CurrentMin / this.EffectiveLogBase() <= this.CurrentMin)
					{
						this.CurrentMin /= this.EffectiveLogBase();
					}
				}
			}
			else if (!this.IsXAxis() && this.MaxAutoFlag && this.Groups().HasChartType(Chart2DTypeEnum.Histogram))
			{
				// A histogram value axis with an automatic minimum above zero drops by one major
				// unit, but not below zero: min 12 with unit 5 becomes 7, min 3 becomes 0.
				if (this.IsYAxis() && this.Groups()[0].ChartType == Chart2DTypeEnum.Histogram || this.IsY2Axis() && this.Groups()[1].ChartType == Chart2DTypeEnum.Histogram)
				{
					if (this.CurrentMin > 0d)
					{
						if (this.CurrentMin - this.MajorUnitValue > 0d)
						{
							this.CurrentMin -= this.MajorUnitValue;
						}
						else
						{
							this.CurrentMin = 0d;
						}
					}
				}
			}
			// With both units manual, MaxDigits is raised to cover both the range and the major
			// unit, so tick values are generated with enough precision.
			if (!this.MajorAutoFlag && !this.MinorAutoFlag)
			{
				int digits = ChartPainter.b(this.CurrentMax - this.CurrentMin);
				if (this.MaxDigits < digits)
				{
					this.MaxDigits = digits;
				}
				digits = ChartPainter.b(this.MajorUnitValue);
				if (this.MaxDigits < digits)
				{
					this.MaxDigits = digits;
				}
			}
		}
		/// <summary>
		/// True only when the axis has data and is visible; the non-short-circuit &amp; evaluates
		/// both sides.
		/// </summary>
		internal bool IsRenderable()
		{
			return this.IsDrawn & this.Visible;
		}
		/// <summary>
		/// Folds one candidate into a running extreme. NaN values and values the data marks as
		/// holes are skipped. On a cartesian log axis non-positive candidates cannot set a first
		/// value or lower a minimum. With takeMaximum false a smaller candidate replaces the
		/// current value, otherwise a larger one does.
		/// </summary>
		private double UpdateExtreme(ChartGroup group, double current, double candidate, bool takeMaximum)
		{
			if (!double.IsNaN(candidate) && !group.ChartData.IsHole(candidate))
			{
				if (double.IsNaN(current))
				{
					if (this.LogarithmicFlag && this.IsCartesian())
					{
						if (candidate > 0d)
						{
							current = candidate;
						}
					}
					else
					{
						current = candidate;
					}
				}
				else if (takeMaximum)
				{
					if (candidate > current)
					{
						current = candidate;
					}
				}
				else if (candidate < current)
				{
					if (this.LogarithmicFlag && this.IsCartesian())
					{
						if (candidate > 0d)
						{
							current = candidate;
						}
					}
					else
					{
						current = candidate;
					}
				}
			}
			return current;
		}
		/// <summary>
		/// Returns the upper or lower data limit for this axis. Extents of all groups are computed
		/// once and cached in the area's bounds; setting Logarithmic clears the cache. X limits are
		/// folded across groups, group 0 fills the Y limits and any later group assigns the Y2 (Z)
		/// limits directly rather than merging them.
		/// </summary>
		private double GetDataLimit(bool upper)
		{
			double result = double.NaN;
			ChartGroup group = null;
			ValueBounds limits = this.Area().bounds;
			if (limits == null)
			{
				limits = new ValueBounds();
				this.Area().bounds = limits;
				int groupCount = this.Groups().Count;
				for (int i = 0; i < groupCount; i++)
				{
					group = this.Groups()[i];
					if (group.isAxisType)
					{
						ChartData data = group.ChartData;
						double maxX = 0d;
						double minX = 0d;
						double maxY = 0d;
						double minY = 0d;
						bool logScale = this.LogarithmicFlag;
						// A group counts as logarithmic if this axis is, or if X or that group's
						// value axis is; cartesian log groups read their extents through
						// GetFitExtents, told which of the two axes are logarithmic.
						if (!logScale)
						{
							if (i == 0)
							{
								logScale = this.Area().GetXAxis().Logarithmic() || this.Area().GetYAxis().Logarithmic();
							}
							else
							{
								logScale = this.Area().GetXAxis().Logarithmic() || this.Area().GetZAxis().Logarithmic();
							}
						}
						if (logScale && this.IsCartesian())
						{
							if (i == 0)
							{
								data.GetFitExtents(ref maxX, ref minX, ref maxY, ref minY, this.Area().GetXAxis().Logarithmic(), this.Area().GetYAxis().Logarithmic());
							}
							else
							{
								data.GetFitExtents(ref maxX, ref minX, ref maxY, ref minY, this.Area().GetXAxis().Logarithmic(), this.Area().GetZAxis().Logarithmic());
							}
						}
						else
						{
							data.GetDataExtents(ref maxX, ref minX, ref maxY, ref minY);
						}
						// Gantt bars need half a bar of room on each side. The half width is Width
						// / 200, for example 0.4 for Width 80, or 0.5 with one series. With series
						// labels the X range is -0.4 to count - 1 + 0.4, so three series give
						// -0.4..2.4. On a log axis a negative minimum becomes 1 percent of the
						// maximum.
						if (group.ChartType == Chart2DTypeEnum.Gantt)
						{
							int seriesCount = group.ChartData.SeriesList.CountNonExcluded;
							double halfWidth = group.Gantt.Width / 200d;
							if (seriesCount == 1)
							{
								halfWidth = 0.5;
							}
							if (group.Gantt.AxisLabelsSource == AxisLabelsSourceEnum.XValues)
							{
								maxX += halfWidth;
								minX -= halfWidth;
							}
							else
							{
								maxX = seriesCount - 1 + halfWidth;
								minX = -halfWidth;
							}
							if (this.LogarithmicFlag && minX < 0d)
							{
								minX = 0.01 * maxX;
							}
						}
						limits.MaxX = this.UpdateExtreme(group, limits.MaxX, maxX, true);
						limits.MinX = this.UpdateExtreme(group, limits.MinX, minX, false);
						// Inconsistent X limits fall back to 0..1.
						if (limits.MinX > limits.MaxX)
						{
							limits.MinX = 0d;
							limits.MaxX = 1d;
						}
						if (i == 0)
						{
							// 100 percent stacked values always span 0..1, with 0.01 in place of 0
							// on log axes because log 0 is undefined.
							if (group._is100PcStacked)
							{
								limits.MaxY = 1d;
								limits.MinY = this.LogarithmicFlag ? 0.01 : 0d;
							}
							else
							{
								limits.MaxY = maxY;
								limits.MinY = minY;
							}
						}
						else if (group._is100PcStacked)
						{
							limits.MaxZ = 1d;
							limits.MinZ = this.LogarithmicFlag ? 0.01 : 0d;
						}
						else
						{
							limits.MaxZ = maxY;
							limits.MinZ = minY;
						}
					}
				}
			}
			// Picks the cached limit that belongs to this axis id; any other id returns NaN.
			switch (this.AxisId)
			{
				case AxisIdEnum.X:
					if (upper)
					{
						result = limits.MaxX;
					}
					else
					{
						result = limits.MinX;
					}
					break;
				case AxisIdEnum.Y:
					if (upper)
					{
						result = limits.MaxY;
					}
					else
					{
						result = limits.MinY;
					}
					break;
				case AxisIdEnum.Y2:
					if (upper)
					{
						result = limits.MaxZ;
					}
					else
					{
						result = limits.MinZ;
					}
					break;
			}
			return result;
		}
		private double GetUpperDataLimit()
		{
			return this.GetDataLimit(true);
		}
		private double GetLowerDataLimit()
		{
			return this.GetDataLimit(false);
		}
		private ChartArea3D OwnerArea()
		{
			return (ChartArea3D)m_owner;
		}
		protected override int GetContentWidth(Graphics g, int height)
		{
			int width = base.GetContentWidth(g, height);
			return width;
		}
		protected override int GetContentHeight(Graphics g, int width)
		{
			int height = base.GetContentHeight(g, width);
			return height;
		}
		/// <summary>
		/// Orientation depends on the side the axis is placed on, not its id, so an X axis on the
		/// West side of an inverted chart is vertical.
		/// </summary>
		internal bool IsVerticalAxis()
		{
			return m_compass == BaseCompassEnum.West || m_compass == BaseCompassEnum.East;
		}
		/// <summary>
		/// Maps Bottom to Near and Top to Far; anything else is Center.
		/// </summary>
		internal StringAlignment GetVerticalAlignment()
		{
			if (this.Style.VerticalAlignment == C1.Util.Styles.AlignVertEnum.Bottom)
			{
				return StringAlignment.Near;
			}
			if (this.Style.VerticalAlignment == C1.Util.Styles.AlignVertEnum.Top)
			{
				return StringAlignment.Far;
			}
			return StringAlignment.Center;
		}
		/// <summary>
		/// Maps the horizontal style alignment to a string alignment; anything but Near or Far is
		/// Center.
		/// </summary>
		internal StringAlignment GetHorizontalAlignment()
		{
			if (this.Style.HorizontalAlignment == C1.Util.Styles.AlignHorzEnum.Near)
			{
				return StringAlignment.Near;
			}
			if (this.Style.HorizontalAlignment == C1.Util.Styles.AlignHorzEnum.Far)
			{
				return StringAlignment.Far;
			}
			return StringAlignment.Center;
		}
		/// <summary>
		/// Reverse of GetVerticalAlignment: Near is stored as Bottom, Far as Top.
		/// </summary>
		internal void SetVerticalAlignment(StringAlignment alignment)
		{
			if (alignment == StringAlignment.Near)
			{
				this.Style.VerticalAlignment = C1.Util.Styles.AlignVertEnum.Bottom;
				return;
			}
			if (alignment == StringAlignment.Far)
			{
				this.Style.VerticalAlignment = C1.Util.Styles.AlignVertEnum.Top;
				return;
			}
			this.Style.VerticalAlignment = C1.Util.Styles.AlignVertEnum.Center;
		}
		internal void SetHorizontalAlignment(StringAlignment alignment)
		{
			if (alignment == StringAlignment.Near)
			{
				this.Style.HorizontalAlignment = C1.Util.Styles.AlignHorzEnum.Near;
				return;
			}
			if (alignment == StringAlignment.Far)
			{
				this.Style.HorizontalAlignment = C1.Util.Styles.AlignHorzEnum.Far;
				return;
			}
			this.Style.HorizontalAlignment = C1.Util.Styles.AlignHorzEnum.Center;
		}
		/// <summary>
		/// Reads the vertical alignment on a West or East axis and the horizontal one otherwise, so
		/// the result depends on the current side.
		/// </summary>
		internal StringAlignment Alignment()
		{
			if (this.IsVerticalAxis())
			{
				return this.GetVerticalAlignment();
			}
			return this.GetHorizontalAlignment();
		}
		internal void Alignment(StringAlignment alignment)
		{
			if (this.IsVerticalAxis())
			{
				this.SetVerticalAlignment(alignment);
				return;
			}
			this.SetHorizontalAlignment(alignment);
		}
		 
		/// <summary>
		/// Steps to the next rotation, wrapping at the end. The current enum value is used as an
		/// index into the value array, so the values are expected to run 0 to n-1; with 4 values, 3
		/// wraps to 0.
		/// </summary>
		internal void NextRotation()
		{
			C1.Util.Styles.RotationEnum[] values = (C1.Util.Styles.RotationEnum[]) Enum.GetValues(typeof(C1.Util.Styles.RotationEnum));
			int index = (int)this.Rotation();
			int length = values.Length;
			index = (index + 1) % length;
			this.Rotation(values[index]);
		}

		/// <summary>
		/// Steps back one rotation; adding the length first keeps the modulo positive, so 0 with 4
		/// values becomes 3.
		/// </summary>
		internal void PreviousRotation()
		{
			C1.Util.Styles.RotationEnum[] values = (C1.Util.Styles.RotationEnum[]) Enum.GetValues(typeof(C1.Util.Styles.RotationEnum));
			int index = (int)this.Rotation();
			int length = values.Length;
			index = (index - 1 + length) % length;
			this.Rotation(values[index]);
		}
		/// <summary>
		/// Turns the axis a quarter when the chart is inverted. An axis whose X-ness matches the
		/// flag moves from North to East or South to West; the other moves East to North or West to
		/// South, adjusting alignment and rotation. The alignment is read before the move and
		/// written again after it, so the value carries over from the horizontal to the vertical
		/// setting or back; the intermediate Alignment calls happen while the old side is still in
		/// force.
		/// </summary>
		internal void RotateCompass(bool matchesXAxis) 
		{
			CompassEnum compass = (CompassEnum) this.m_compass; 
			StringAlignment alignment = this.Alignment(); 
			CompassEnum originalCompass = compass;
			if (matchesXAxis == this.IsXAxis())
			{
				if (compass == CompassEnum.North)
				{
					compass = CompassEnum.East;
					this.Alignment(StringAlignment.Far);
					this.NextRotation();
				}
				else if (compass == CompassEnum.South)
				{
					compass = CompassEnum.West;
					this.Alignment(StringAlignment.Near);
					this.PreviousRotation();
				}
			}
			else
			{
				if (compass == CompassEnum.East)
				{
					compass = CompassEnum.North;
					this.Alignment(StringAlignment.Far);				 
					this.PreviousRotation();
				}
				else if (compass == CompassEnum.West)
				{
					compass = CompassEnum.South;
					this.Alignment(StringAlignment.Near);
					this.NextRotation();
				}
			}
			if (compass != originalCompass) 
			{
				this.m_compass = (BaseCompassEnum)compass; 
				this.Alignment(alignment); 
			}
		}
		
		public double Maximum() 
		{
			return this.CurrentMax;
		}
		/// <summary>
		/// Sets the upper end. Unowned axes just store it. Otherwise the automatic maximum is
		/// switched off and a visible scroll bar moves its window instead of changing the range.
		/// </summary>
		public void Maximum(double value)
		{
			if (m_owner == null)
			{
				CurrentMax = value;
				return;
			}
			MinAutoFlag = false;
			if (CurrentMax != value)
			{
				if (scrollBar.IsVisible)
				{
					if (value >= scrollBar.Min && value <= scrollBar.Max)
					{
						// The window's start is the new end minus the visible span, and Value is
						// that start as a fraction of the movable distance: bar 0..100 with Scale
						// 0.2 and value 60 gives start 40 and Value 0.4 / 0.8 = 0.5. Values
						// outside the bar's range are ignored.
						double start = value - (scrollBar.Max - scrollBar.Min) * scrollBar.Scale;
						scrollBar.Value = (start - scrollBar.Min) / (scrollBar.Max - scrollBar.Min) / (1 - scrollBar.Scale);
					}
				}
				else
				{
					// A new maximum at or below the minimum drags the minimum down with the same
					// width: 10..20 with max 5 becomes -5..5. Log axes keep one power of the base
					// below, and the subtraction is guarded against going under double.MinValue.
					if (value <= CurrentMin)
					{
						if (this.LogarithmicFlag)	
							this.CurrentMin = value / this.EffectiveLogBase();
						else if (value > double.MinValue + (CurrentMax - CurrentMin)) 
							this.CurrentMin = value - (CurrentMax - CurrentMin);
						else
							this.CurrentMin = double.MinValue;
						MaxAutoFlag = false;
					}

					CurrentMax = value;
					this.UpdateScale(null);
					NotifyChanges();
				}
			}
		}
		public double Minimum() 
		{
			return this.CurrentMin;
		}		
		/// <summary>
		/// Sets the lower end, mirroring Maximum: it clears the automatic minimum, moves a visible
		/// scroll bar, or keeps the range width when the new minimum reaches the maximum.
		/// </summary>
		public void Minimum(double value)
		{
			if (m_owner == null)
			{
				CurrentMin = value;
				return;
			}
			MaxAutoFlag = false;
			if (CurrentMin != value)
			{
				if (scrollBar.IsVisible)
				{
					if (value >= scrollBar.Min && value <= scrollBar.Max)
					{
						// The window start equals the new value: bar 0..100, Scale 0.2, value 40
						// gives Value 0.4 / 0.8 = 0.5.
						scrollBar.Value = (value - scrollBar.Min) / (scrollBar.Max - scrollBar.Min) / (1 - scrollBar.Scale);
					}
				}
				else
				{
					// A minimum at or above the maximum pushes the maximum up by the old width,
					// one power on log axes, and saturates at double.MaxValue.
					if (value >= CurrentMax)
					{
						if (this.LogarithmicFlag)	
							this.CurrentMax = value * this.EffectiveLogBase();
						else if (value < double.MaxValue - (CurrentMax - CurrentMin))
							this.CurrentMax = value + (CurrentMax - CurrentMin);
						else
							this.CurrentMax = double.MaxValue;
						MinAutoFlag = false;
					}

					CurrentMin = value;
					UpdateScale(null);
					NotifyChanges();
				}
			}
		}
		private ArgumentException ArraysNotAllowed() 
		{
			return new ArgumentException(C1.Util.Localization.LocalizationManager.GetString("Arrays cannot be used for min and max axis values"));
		}
		/// <summary>
		/// Fixes both ends without checking their order, then rescales and notifies.
		/// </summary>
		public void SetRange(double minimum, double maximum)
		{
			MaxAutoFlag = false;
			MinAutoFlag = false;
			CurrentMin = minimum;
			CurrentMax = maximum;
			this.UpdateScale(null);
			NotifyChanges(); 
		}
		/// <summary>
		/// Fixes both ends with no rescale and no notification; the caller must rescale itself.
		/// </summary>
		internal void SetRangeSilent(double minimum, double maximum)
		{
			MaxAutoFlag = false;
			MinAutoFlag = false;
			CurrentMin = minimum;
			CurrentMax = maximum;
		}
		/// <summary>
		/// Sets either end from any value the data converter accepts. A null argument keeps that
		/// end and leaves its automatic flag unchanged; arrays are rejected; reversed ends are
		/// swapped, so (10, 2) becomes 2..10.
		/// </summary>
		public void SetRangeValues(object minimumValue, object maximumValue)
		{
			double maximum = 0;
			double minimum = 0;
			if (minimumValue == null)
			{
				minimum = this.CurrentMin;
			}
			else
			{
				if (minimumValue is Array)
				{
					throw this.ArraysNotAllowed();
				}
				DorviRoDataConverter minimumConverter = new DorviRoDataConverter(minimumValue);
				minimum = minimumConverter.DoubleVal;
				MaxAutoFlag = false;
			}
			if (maximumValue == null)
			{
				maximum = this.CurrentMax;
			}
			else
			{
				if (maximumValue is Array)
				{
					throw this.ArraysNotAllowed();
				}
				DorviRoDataConverter maximumConverter = new DorviRoDataConverter(maximumValue);
				maximum = maximumConverter.DoubleVal;				
				MinAutoFlag = false;
			}
			if (minimum > maximum)
			{
				double swap = minimum;
				minimum = maximum;
				maximum = swap;
			}
			this.CurrentMin = minimum;
			this.CurrentMax = maximum;
			this.UpdateScale(null);
			NotifyChanges();
		}
		/// <summary>
		/// Converts the minimum to the requested type, double when none is given.
		/// </summary>
		public object ConvertMinimum(Type type)
		{
			if (type == null)
			{
				type = typeof(double);
			}
			DorviRoDataConverter converter = new DorviRoDataConverter(this.CurrentMin);
			return converter.a(type);
		}
		public object ConvertMaximum(Type type)
		{
			if (type == null)
			{
				type = typeof(double);
			}
			DorviRoDataConverter converter = new DorviRoDataConverter(this.CurrentMax);
			return converter.a(type);
		}
		/// <summary>
		/// Type of the data behind this axis: the X or Y data type of the first series in group 1
		/// for Y2 or group 0 otherwise, double when there are no series.
		/// </summary>
		private Type GetValueType()
		{
			Type type = typeof(double);
			ChartGroup chartGroup = this.IsY2Axis() ? this.Groups()[1] : this.Groups()[0];
			if (chartGroup != null)
			{
				ChartDataSeriesCollection seriesList = chartGroup.ChartData.SeriesList;
				if (seriesList.Count > 0)
				{
					type = (this.IsXAxis() ? seriesList[0].X.DataType : seriesList[0].Y.DataType);
				}
			}
			return type;
		}
		public object MinimumValue()
		{
			return this.ConvertMinimum(this.GetValueType());
		}
		public object MaximumValue()
		{
			return this.ConvertMaximum(this.GetValueType());
		}
		public string Title()
		{
			return this.title;
		}
		/// <summary>
		/// Prefixes the title, so title X gives AxisX and a null title gives Axis.
		/// </summary>
		public override string GetDisplayName()
		{
			return "Axis" + this.title;
		}
	 		
		public int AnnotationRotation()
		{
			return this.Annotation.AnnotationRotation;
		}
		public void AnnotationRotation(int rotation)
		{
			this.Annotation.AnnotationRotation = rotation;
			NotifyChanges();		
		}

		public virtual FormatEnum AnnotationFormat()
		{
			return (FormatEnum) (this.Annotation.AnnoFormat);
		}

		public virtual void AnnotationFormat(FormatEnum format)
		{
			this.Annotation.AnnoFormat = (C1.Win.DorviRoBase.AnnotationFormatEnum) format;
			NotifyChanges();		
		}

		public virtual string AnnotationFormatString()
		{
			return this.Annotation.AnnoFormatString;
		}

		public virtual void AnnotationFormatString(string format)
		{
			this.Annotation.AnnoFormatString = format;
			NotifyChanges();		
		}

		public int Thickness()
		{
			return this.LineWidth;
		}

		/// <summary>
		/// Non-positive thickness is stored as 1, so the axis line never disappears by thickness
		/// alone.
		/// </summary>
		public  void Thickness(int thickness)
		{
			if (thickness > 0)
			{
				LineWidth = thickness;
			}
			else
			{
				LineWidth = 1;
			}
			NotifyChanges();		
		}

		public bool IsReversed()
		{
			return this.Reversed;
		}
		public void IsReversed(bool reversed)
		{
			Reversed = reversed;
			NotifyChanges();		
		}
		/// <summary>
		/// On a radar X axis the spacing follows the spokes last drawn: maximum 360 with 8 spokes
		/// gives 45. Before DrawContents has counted spokes the stored value is returned.
		/// </summary>
		public double MajorUnit()
		{
			if (this.IsRadar() && this.IsXAxis() &&  this.annotationCount > 0)
			{
				return this.CircularMaximum()/ this.annotationCount;
			}
			return this.MajorUnitValue;
		}

		/// <summary>
		/// Before the axis is owned the automatic flag stays on, so UpdateScale can still override
		/// the value later.
		/// </summary>
		public void MajorUnit(double unit)
		{
			this.MajorUnitValue = unit;
			if (m_owner != null)
			{
				this.MajorAutoFlag = false;
				NotifyChanges();
			}
		}
		/// <summary>
		/// Radar X minor spacing is half the spoke spacing: 360 and 8 spokes give 22.5.
		/// </summary>
		public double MinorUnit()
		{
			if (this.IsRadar() && this.IsXAxis() &&  this.annotationCount > 0)
			{
				return this.CircularMaximum()/ (2* this.annotationCount);
			}
			return this.MinorUnitValue;
		}
		public void MinorUnit(double unit)
		{
			this.MinorUnitValue = unit;
			if (m_owner != null)
			{
				this.MinorAutoFlag = false;
				NotifyChanges();
			}
		}

		public bool AutoMajorUnit()
		{
			return this.MajorAutoFlag;
		}
		/// <summary>
		/// Changes the flag only; the new spacing takes effect at the next UpdateScale.
		/// </summary>
		public void AutoMajorUnit(bool auto)
		{
			this.MajorAutoFlag = auto;
			NotifyChanges();
		}

		public bool AutoMinorUnit()
		{
			return this.MinorAutoFlag;
		}
		public void AutoMinorUnit(bool auto)
		{
			this.MinorAutoFlag = auto;
			NotifyChanges();
		}
		public  bool AutoMinimum()
		{
			return this.MinAutoFlag;
		}
		/// <summary>
		/// Switching the automatic maximum end on rescales at once; switching it off keeps the
		/// current value as a fixed end.
		/// </summary>
		public  void AutoMinimum(bool auto)
		{
			if (m_owner == null)
			{
				MinAutoFlag = auto;
				return;
			}
			if (auto != MinAutoFlag)
			{
				MinAutoFlag = auto;
				if (auto)
				{
					UpdateScale(null);
					NotifyChanges();				
				}
			}
		}
		public  bool AutoMaximum()
		{
			return this.MaxAutoFlag;
		}
		/// <summary>
		/// Same as AutoMinimum but for the flag that controls CurrentMin.
		/// </summary>
		public  void AutoMaximum(bool auto)
		{
			if (m_owner == null)
			{
				MaxAutoFlag = auto;
				return;
			}
			if (auto != MaxAutoFlag)
			{
				MaxAutoFlag = auto;
				if (auto)
				{
					UpdateScale(null);
					NotifyChanges();				
				}
			}
		}

		public TickMarksEnum MajorTickMarks()
		{
			return this.MajorTickValue;
		}

		public void MajorTickMarks(TickMarksEnum tickMarks)
		{
			MajorTickValue = tickMarks;
			NotifyChanges();
		}

		public TickMarksEnum MinorTickMarks()
		{
			return this.MinorTickValue;
		}

		public void MinorTickMarks(TickMarksEnum tickMarks)
		{
			MinorTickValue = tickMarks;
			NotifyChanges();
		}

		public TickLabelsEnum TickLabels()
		{
			return this.TickLabelsValue;
		}

		public void TickLabels(TickLabelsEnum tickLabels)
		{
			TickLabelsValue = tickLabels;
			NotifyChanges();
		}
		
		public ChartGridStyle MajorGrid()
		{
			return this.MajorGridStyle;
		}

		public void MajorGrid(ChartGridStyle grid)
		{
			grid.a(this);
			this.MajorGridStyle = grid;
			NotifyChanges();
		}

		public ChartGridStyle MinorGrid()
		{
			return this.MinorGridStyle;
		}

		public void MinorGrid(ChartGridStyle grid)
		{
			grid.a(this);
			this.MinorGridStyle = grid;
			NotifyChanges();
		}
		public AnnotationMethodEnum AnnotationMethod()
		{
			return this.AnnotationMode;
		}
		public void AnnotationMethod(AnnotationMethodEnum method)
		{
			this.AnnotationMode = method;
			NotifyChanges();
		}
		public ValueLabelsCollection ValueLabels()
		{
			return this.LabelItems;
		}
		/// <summary>
		/// Circular charts never report a logarithmic axis even if the flag is set.
		/// </summary>
		public bool Logarithmic()
		{
			if (this.Groups() != null && this.IsCircular())
			{
				return false;
			}
			return this.LogarithmicFlag;
		}
		/// <summary>
		/// The cached area extents depend on log settings (fit extents, positive-only values), so
		/// they are dropped before rescaling. On circular charts the flag is only stored.
		/// </summary>
		public void Logarithmic(bool logarithmic)
		{
			if (m_owner == null)
			{
				LogarithmicFlag = logarithmic;
				return;
			}
			if (LogarithmicFlag != logarithmic)
			{
				LogarithmicFlag = logarithmic;
				if (!this.IsCircular())
				{
					this.Area().bounds = null;
					UpdateScale(null);
					NotifyChanges();
				}
			}
		}
		/// <summary>
		/// With automatic crossing the axis sits at the companion's end nearest its own side: South
		/// or West uses the companion minimum, North or East the maximum, swapped when the
		/// companion is reversed. Other sides fall back to the stored value.
		/// </summary>
		public double EffectiveCrossingValue()
		{
			if (this.crossingAuto)
			{
				ChartAxis axis = this.Area().GetXAxis();
				if (this.IsXAxis())	
					axis = this.Area().GetYAxis();
				switch (this.AxisCompass())
				{
					case CompassEnum.South:
					case CompassEnum.West:
					{
						if (axis.IsReversed())
						{
							return axis.Maximum();
						}
						return axis.Minimum();
					}
					case CompassEnum.North:
					case CompassEnum.East:
					{
						if (axis.IsReversed())
						{
							return axis.Minimum();
						}
						return axis.Maximum();
					}
				}

			}
			return this.crossingValue;
		}
		/// <summary>
		/// Accepts a crossing only inside the companion axis range, silently ignoring others, and
		/// switches automatic crossing off when accepted.
		/// </summary>
		public void CrossingValue(double value)
		{
			if (m_owner == null)
			{
				crossingValue = value;
				return;
			}
			if (EffectiveCrossingValue() != value)
			{
				ChartAxis axis = this.Area().GetXAxis();
				if (IsXAxis())	
					axis = this.Area().GetYAxis();
				if (value >= axis.Minimum() && value <= axis.Maximum())
				{
					crossingAuto = false;
					crossingValue = value;
					NotifyChanges();
				} // Crossing needs to be between min and max of an axis
			}
		
		}

		public bool CrossingAuto()
		{
			return this.crossingAuto;
		}
		public void CrossingAuto(bool auto)
		{
			if (m_owner == null)
			{
				crossingAuto = auto;
				return;
			}
			if (crossingAuto != auto)
			{
				crossingAuto = auto;
				NotifyChanges();
			}
		}

		internal int VisibilityLevel()
		{
			return this.VisibilityState;
		}

		internal void VisibilityLevel(int level)
		{
			VisibilityState = level;
		}

		/// <summary>
		/// A state of 0 means automatic: on a non-3D plot the axis is shown only for filled series,
		/// while a 3D plot or an unowned axis treats 0 as hidden.
		/// </summary>
		public bool AxisVisible()
		{
			if (this.VisibilityState == 0 && m_owner != null)
			{
				bool is3D = this.Groups().Is3DPlot && this.Area().GetPlotDirect().view3D.Is3D;
				if (!is3D)
				{
					return this.HasFilledSeries();
				}
			}
			return this.VisibilityState > 0;
		}
		/// <summary>
		/// On an owned axis the state changes only across its sign, so an existing positive level
		/// stays as it is when shown again.
		/// </summary>
		public void AxisVisible(bool visible)
		{
			if (m_owner == null)
			{
				if (visible)
				{
					VisibilityState = 1;
					return;
				}
				VisibilityState = 0;
				return;
			}
			if (visible)
			{
				if (VisibilityState <= 0)
				{
					VisibilityState = 1;
				}
			}
			else if (VisibilityState >= 0)
			{
				VisibilityState = -1;
			}
			NotifyChanges();
		}

		public CompassEnum AxisCompass()
		{
			return (CompassEnum) Compass;
		}

		/* Call this method to change the position of the axis */
		public void AxisCompass(CompassEnum compass)
		{
			this.CompassLocked = false; // no longer automatically allocate the axis
			// Setting Compass moves the axis to the requested side.
			Compass = (BaseCompassEnum)compass;
		}
		/// <summary>
		/// Pixels per data unit. Vertical axes use min minus max because screen Y grows downward:
		/// height 200 over 0..100 gives -2. Log axes measure in exponents, Reversed flips the sign,
		/// and a zero range is replaced by 1 or -1. Circular axes divide a length taken from Bounds
		/// by the Y axis range.
		/// </summary>
		internal double ScaleFactor()
		{
			double range;
			double pixels = 1;
			if (this.IsCartesian())
			{
				if (this.IsVerticalAxis())
				{
					if (this.LogarithmicFlag)
					{
						range = (this.ToLogScale(this.CurrentMin) - this.ToLogScale(this.CurrentMax));
					}
					else
					{
						range = (this.CurrentMin - this.CurrentMax);
					}
					if (range == 0)
					{
						range = -1;
					}
					pixels = this.m_size.Height;
				}
				else
				{
					if (this.LogarithmicFlag)
					{
						range = (this.ToLogScale(this.CurrentMax) - this.ToLogScale(this.CurrentMin));
					}
					else 
						range = (this.CurrentMax - this.CurrentMin);
					if (range == 0)
					{
						range = 1;
					}
					pixels = this.m_size.Width;
				}
				if (this.Reversed)
				{
					range = -range;
				}
			}
			else
			{
				range = this.Area().GetYAxis().CurrentMax - this.Area().GetYAxis().CurrentMin;
				if (range == 0)
				{
					range = 1;
				}
				pixels = base.i(this.Bounds.Width);
			}
			pixels /= range;
			return pixels;
		}
		/// <summary>
		/// The pixel for a value is value times ScaleFactor plus this offset, so the offset places
		/// the top value at the axis's near edge. With top 50, height 200 and range 0..100 the
		/// offset is 50 + 200 = 250, so 100 maps to 50 and 0 to 250. Log axes use exponents, 3D
		/// shifts remove the depth offset, and circular axes use the centre coordinate.
		/// </summary>
		internal double PixelOffset()
		{
			double offset = 0;
			if (this.IsCartesian())
			{
				if (this.IsVerticalAxis())
				{
					offset = (this.m_location.Y);
					if (this.shiftedFor3D)
					{
						offset -= ChartPainter.c(this.Area().GetPlotDirect().view3D.DeltaY);
					}
					if (this.LogarithmicFlag)
					{
						if (this.Reversed)
						{
							offset -= this.ScaleFactor() * this.ToLogScale(this.CurrentMin);
						}
						else
						{
							offset -= this.ScaleFactor() * this.ToLogScale(this.CurrentMax);
						}
					}
					else if (this.Reversed)
					{
						offset -= this.ScaleFactor() * this.CurrentMin;
					}
					else
					{
						offset -= this.ScaleFactor() * this.CurrentMax;
					}
				}
				else
				{
					offset = (this.m_location.X);
					if (this.shiftedFor3D)
					{
						offset -= ChartPainter.c(this.Area().GetPlotDirect().view3D.DeltaX);
					}
					if (!this.LogarithmicFlag)
					{
						if (this.Reversed)
						{
							offset -= this.ScaleFactor() * this.CurrentMax;
						}
						else
						{
							offset -= this.ScaleFactor() * this.CurrentMin;
						}
					}
					else
					{
						if (this.Reversed)
						{
							offset -= this.ScaleFactor() * this.ToLogScale(this.CurrentMax);
						}
						else
						{
							offset -= this.ScaleFactor() * this.ToLogScale(this.CurrentMin);
						}
					}
				}
			}
			else if (this.IsXAxis())
			{
				offset = this.Center().X;
			}
			else
			{
				offset = this.Center().Y;
			}
			return offset;
		}

		/// <summary>
		/// Moves the axis to its default side only when the current side has the wrong orientation;
		/// for example a non-inverted X axis on West or East goes to South, while North stays.
		/// </summary>
		private void NormalizeCompass()
		{
			switch (this.AxisId)
			{
				case AxisIdEnum.X:
				{
					if (this.IsTransposed())
					{
						if (m_compass == BaseCompassEnum.North || m_compass == BaseCompassEnum.South)
						{
							m_compass = global::C1.Win.DorviRoBase.CompassEnum.West;
							return;
						}
					}
					else if (m_compass == BaseCompassEnum.West || m_compass == BaseCompassEnum.East)
					{
						m_compass = global::C1.Win.DorviRoBase.CompassEnum.South;
						return;
					}
					break;
				}
				case AxisIdEnum.Y:
				{
					if (this.IsTransposed())
					{
						if (m_compass == BaseCompassEnum.West || m_compass == BaseCompassEnum.East)
						{
							m_compass = global::C1.Win.DorviRoBase.CompassEnum.South;
							return;
						}
					}
					else if (m_compass == BaseCompassEnum.North || m_compass == BaseCompassEnum.South)
					{
						m_compass = global::C1.Win.DorviRoBase.CompassEnum.West;
						return;
					}
					break;
				}
				case AxisIdEnum.Y2:
				{
					if (this.IsTransposed())
					{
						if (m_compass == BaseCompassEnum.West || m_compass == BaseCompassEnum.East)
						{
							m_compass = global::C1.Win.DorviRoBase.CompassEnum.North;
							return;
						}
					}
					else if (m_compass == BaseCompassEnum.North || m_compass == BaseCompassEnum.South)
					{
						m_compass = global::C1.Win.DorviRoBase.CompassEnum.East;
						return;
					}
					break;
				}
				default:
				{
					return;
				}
			}
		}
		/// <summary>
		/// Sets the axis thickness across its direction on cartesian charts. A South axis keeps its
		/// bottom edge by restoring _bottom after changing the height, a West axis keeps its right
		/// edge, and North and West also move Bounds by the growth.
		/// </summary>
		internal void SetLayoutSize(int size)
		{
			if (!this.IsCartesian())
			{
				return;
			}
			if (this.CompassLocked)
			{
				switch (this.AxisId)
				{
					case AxisIdEnum.X:
					{
						if (this.IsTransposed())
						{
							m_compass = global::C1.Win.DorviRoBase.CompassEnum.West;
						}
						else
						{
							m_compass = global::C1.Win.DorviRoBase.CompassEnum.South;
						}
						break;
					}
					case AxisIdEnum.Y:
					{
						if (this.IsTransposed())
						{
							m_compass = global::C1.Win.DorviRoBase.CompassEnum.South;
						}
						else
						{
							m_compass = global::C1.Win.DorviRoBase.CompassEnum.West;
						}
						break;
					}
					case AxisIdEnum.Y2:
					{
						if (this.IsTransposed())
						{
							m_compass = global::C1.Win.DorviRoBase.CompassEnum.North;
						}
						else
						{
							m_compass = global::C1.Win.DorviRoBase.CompassEnum.East;
						}
						break;
					}
				}
			}
			else
			{
				this.NormalizeCompass();
			}
			int edge = 0;
			switch (m_compass)
			{
				case BaseCompassEnum.North:
				{
					this.Bounds.Y += (size - this._height);
					this._height = size;
					return;
				}
				case BaseCompassEnum.South:
				{
					edge = this._bottom;
					this._height = size;
					this._bottom = edge;
					return;
				}
				case BaseCompassEnum.East:
				{
					this._width = size;
					return;
				}
				case BaseCompassEnum.West:
				{
					this.Bounds.X += (size - this._width);
					edge = this._right;
					this._width = size;
					this._right = edge;
					return;
				}
			}
			return;
		}

		/// <summary>
		/// Positions the axis for a layout pass. An axis without data collapses to zero size at the
		/// corner of the bounds. Locked axes go to their default side (circular X South, Y North,
		/// Y2 East), unlocked cartesian ones are normalised, and then the cartesian layout or the
		/// circular e layout runs.
		/// </summary>
		public override void AutoPosition(Graphics g, Rectangle bounds)
		{
			this.IsDrawn = this.GetDataLimit(true) != double.MinValue;
			if (!this.IsDrawn)
			{
				this.m_location = bounds.Location;
				this.m_size = Size.Empty;
				return;
			}
			if (this.CompassLocked)
			{
				if (this.IsCartesian())
				{
					switch (this.AxisId)
					{
						case AxisIdEnum.X:
						{
							if (this.IsTransposed())
							{
								m_compass = global::C1.Win.DorviRoBase.CompassEnum.West;
							}
							else
							{
								m_compass = global::C1.Win.DorviRoBase.CompassEnum.South;
							}
							break;
						}
						case AxisIdEnum.Y:
						{
							if (this.IsTransposed())
							{
								m_compass = global::C1.Win.DorviRoBase.CompassEnum.South;
							}
							else
							{
								m_compass = global::C1.Win.DorviRoBase.CompassEnum.West;
							}
							break;
						}
						case AxisIdEnum.Y2:
						{
							if (this.IsTransposed())
							{
								m_compass = global::C1.Win.DorviRoBase.CompassEnum.North;
							}
							else
							{
								m_compass = global::C1.Win.DorviRoBase.CompassEnum.East;
							}
							break;
						}
					}
				}
				else
				{
					switch (this.AxisId)
					{
						case AxisIdEnum.X:
						{
							m_compass = global::C1.Win.DorviRoBase.CompassEnum.South;
							break;
						}
						case AxisIdEnum.Y:
						{
							m_compass = global::C1.Win.DorviRoBase.CompassEnum.North;
							break;
						}
						case AxisIdEnum.Y2:
						{
							m_compass = global::C1.Win.DorviRoBase.CompassEnum.East;
							break;
						}
					}
				}
			}
			else if (this.IsCartesian())
			{
				this.NormalizeCompass();
			}
			base.AutoPosition(g, bounds);
			if (this.IsCartesian())
			{
				this.LayoutAxis(g, bounds);
				return;
			}
			this.e(g, bounds);
		}
		/// <summary>
		/// Axes use no extra margin in the area layout.
		/// </summary>
		override internal int _calculateRectMargin(int first, int second)
		{
			return 0;
		}
		/// <summary>
		/// Shrinks the axis along its length by the 3D depth offset and moves it so it stays beside
		/// the front face, remembering the previous geometry. For example on the South side with
		/// depth offsets 10 and 5 the width shrinks by 10, X moves right by 10 and the axis is
		/// flagged as shifted.
		/// </summary>
		internal void Apply3DOffset()
		{
			this.shiftedFor3D = false;
			if (this.Area().GetPlotDirect().Is3DActive())
			{
				this.savedLocation = this.m_location;
				this.savedSize = this.m_size;
				View3D view = this.Area().GetPlotDirect().view3D;
				int deltaX = base.a(view.DeltaX);
				int deltaY = base.a(view.DeltaY);
				switch (m_compass)
				{
					case BaseCompassEnum.North:
					{
						this.m_size.Width -= Math.Abs(deltaX);
						if (deltaX > 0 && deltaY <= 0)
						{
							this.m_location.X += deltaX;
						}
						else if (deltaX < 0 && deltaY > 0)
						{
							this.m_location.X -= deltaX;
						}
						if (deltaY < 0)
						{
							this.shiftedFor3D = true;
							return;
						}
						return;
					}
					case BaseCompassEnum.South:
					{
						this.m_size.Width -= Math.Abs(deltaX);
						if (deltaX > 0 && deltaY > 0)
						{
							this.m_location.X += deltaX;
						}
						else if (deltaX < 0 && deltaY <= 0)
						{
							this.m_location.X -= deltaX;
						}
						if (deltaY > 0)
						{
							this.shiftedFor3D = true;
							return;
						}
						return;
					}
					case BaseCompassEnum.East:
					{
						this.m_size.Height -= Math.Abs(deltaY);
						if (deltaX >= 0 && deltaY > 0)
						{
							this.m_location.Y += deltaY;
						}
						else if (deltaX < 0 && deltaY < 0)
						{
							this.m_location.Y -= deltaY;
						}
						if (deltaX >= 0)
						{
							this.shiftedFor3D = true;
							return;
						}
						return;
					}
					case BaseCompassEnum.West:
					{
						this.m_size.Height -= Math.Abs(deltaY);
						if (deltaX >= 0 && deltaY < 0)
						{
							this.m_location.Y -= deltaY;
						}
						else if (deltaX < 0 && deltaY > 0)
						{
							this.m_location.Y += deltaY;
						}
						if (deltaX < 0)
						{
							this.shiftedFor3D = true;
							return;
						}
						return;
					}
				}
			}
		}
		/// <summary>
		/// Lays out a cartesian axis in the given bounds. Thickness across the axis is built from
		/// title, outside ticks, value-label markers and the measured annotation bounds, unless a
		/// default size is fixed. The along-axis size must be stored before UpdateScale because
		/// CalculateUnits divides it by label size. A manual crossing shortens the axis by the
		/// distance to the crossing point, and the axis is finally placed on its side of the
		/// bounds.
		/// </summary>
		public void LayoutAxis(Graphics g, Rectangle bounds)
		{
			this.previousSize = this.m_size;
			int top = bounds.Top;
			int left = bounds.Left;
			int width = bounds.Width;
			int height = bounds.Height;
			switch (m_compass)
			{
				case BaseCompassEnum.North:
				case BaseCompassEnum.South:
					{
						width--;
						Rectangle tickRect = new Rectangle(left, top, width, this.LineWidth);
						// The outside part of the major ticks, measured with outside-only so
						// inside ticks take no room.
						Rectangle labelRect = this.GetTickRectangle(true, true, tickRect);
						if (this.Text == null || this.Text.Length == 0)
						{
							height = 0;
						}
						else
						{
							height = this.m_size.Height;
						}
						if (this.m_sizeDefault.Height == -1)
						{
							height += labelRect.Height;
							height += tickRect.Height;
						}
						else
						{
							height = this.m_sizeDefault.Height;
						}
						this.m_location.X = left;
						this.m_size.Width = width;
						this.UpdateScale(g);
						this.markerSize = this.GetMaxMarkerSize();
						if (this.markerSize > labelRect.Height)
						{
							height += this.markerSize - labelRect.Height;
						}
						// The scroll bar range is applied before labels are measured, so
						// GetAnnotationBounds sees the visible window.
						this.scrollBar.ApplyRangeToAxis(false);
						labelRect = this.GetAnnotationBounds(g, tickRect);
						this.labelBounds = labelRect;
						if (this.m_sizeDefault.Height == -1)
						{
							height += labelRect.Height;
						}
						// The area's reserved rectangle keeps the leftmost label edge in X and the
						// largest label right edge in Width, so Width holds a coordinate here.
						if (this.OwnerArea().reservedRect.X == 0 || this.OwnerArea().reservedRect.X > labelRect.X)
						{
							this.OwnerArea().reservedRect.X = labelRect.X;
						}
						if (this.OwnerArea().reservedRect.Width == 0 || this.OwnerArea().reservedRect.Width < labelRect.Right)
						{
							this.OwnerArea().reservedRect.Width = labelRect.Right;
						}
						if (!this.crossingAuto && this.Area().GetPlotDirect().view3D.Depth == 0)
						{
							this.crossingSize.Width = width;
							this.crossingSize.Height = height;
							ChartAxis axis = this.CompanionAxis();
							if (this.crossingValue >= axis.CurrentMin && this.crossingValue <= axis.CurrentMax)
							{
								int shift = 0;
								// Shift is the crossing's share of the bounds height measured from
								// the side the axis starts on: companion 0..100, crossing 25,
								// South and not reversed gives a quarter of 400 pixels, about 100.
								if ((m_compass == BaseCompassEnum.South && !axis.Reversed) || (m_compass == BaseCompassEnum.North && axis.Reversed))
								{
									shift = ChartPainter.e((this.crossingValue - axis.CurrentMin) / (axis.CurrentMax - axis.CurrentMin) * (double)bounds.Height);
								}
								else
								{
									shift = ChartPainter.e(((axis.CurrentMax - this.crossingValue) / (axis.CurrentMax - axis.CurrentMin)) * (double)bounds.Height);
								}
								if (this.m_sizeDefault.Height == -1)
								{
									height -= shift;
								}
							}
						}
						if (m_compass == BaseCompassEnum.South)
						{
							top = bounds.Bottom - height;
						}
						else if (this.m_compass == BaseCompassEnum.North)
						{
							top = bounds.Y;
						}
						break;
					}
				case BaseCompassEnum.East:
				case BaseCompassEnum.West:
					{
						// Vertical counterpart of the case above: the thickness is a width, and
						// the reserved rectangle tracks the top label edge in Y and the lowest
						// label bottom in Height.
						height--;
						Rectangle tickRect = new Rectangle(left, top, this.LineWidth, height);
						Rectangle labelRect = this.GetTickRectangle(true, true, tickRect);
						if (this.Text == null || this.Text.Length == 0)
						{
							width = 0;
						}
						else
						{
							width = this.m_size.Width;
						}
						if (this.m_sizeDefault.Width == -1)
						{
							width += labelRect.Width;
							width += tickRect.Width;
						}
						else
						{
							width = this.m_sizeDefault.Width;
						}
						this.m_location.Y = top;
						this.m_size.Height = height;
						this.UpdateScale(g);
						this.scrollBar.ApplyRangeToAxis(false);
						this.markerSize = this.GetMaxMarkerSize();
						if (this.markerSize > labelRect.Width)
						{
							width += this.markerSize - labelRect.Width;
						}
						labelRect = this.GetAnnotationBounds(g, tickRect);
						this.labelBounds = labelRect;
						if (this.m_sizeDefault.Width == -1)
						{
							width += labelRect.Width;
						}
						if (this.OwnerArea().reservedRect.Y == 0 || this.OwnerArea().reservedRect.Y > labelRect.Y)
						{
							this.OwnerArea().reservedRect.Y = labelRect.Y;
						}
						if (this.OwnerArea().reservedRect.Height == 0 || this.OwnerArea().reservedRect.Height < labelRect.Bottom)
						{
							this.OwnerArea().reservedRect.Height = labelRect.Bottom;
						}
						if (!this.crossingAuto && this.Area().GetPlotDirect().view3D.Depth == 0)
						{
							this.crossingSize.Height = height;
							this.crossingSize.Width = width;
							ChartAxis axis = this.CompanionAxis();
							if (this.crossingValue >= axis.CurrentMin && this.crossingValue <= axis.CurrentMax)
							{
								int shift = 0;
								if ((m_compass == BaseCompassEnum.West && !axis.Reversed) || (m_compass == BaseCompassEnum.East && axis.Reversed))
								{
									shift = ChartPainter.e((this.crossingValue - axis.CurrentMin) / (axis.CurrentMax - axis.CurrentMin) * (double)bounds.Width);
								}
								else
								{
									shift = ChartPainter.e(((axis.CurrentMax - this.crossingValue) / (axis.CurrentMax - axis.CurrentMin)) * (double)bounds.Width);
								}
								if (this.m_sizeDefault.Width == -1)
								{
									width -= shift;
								}
							}
						}
						if (this.m_compass == BaseCompassEnum.West)
						{
							left = bounds.X;
						}
						else if (this.m_compass == BaseCompassEnum.East)
						{
							left = bounds.Right - width;
						}
						break;
					}
			}
			// Sizes are clamped at zero after crossing shifts and marker adjustments.
			if (width < 0)
			{
				width = 0; // excluded series can lead to a negative size
			}
			if (height < 0)
			{
				height = 0;
			}
			this.m_location.X = left;
			this.m_location.Y = top;
			this.m_size.Width = width;
			this.m_size.Height = height;
		 
		}
		/// <summary>
		/// Fills the axis labels for a Gantt group. X values mean no labels and false is returned
		/// so numeric ticks are used; None clears the labels; Series gives labels 0, 1, 2 and so on
		/// from each non-excluded series label.
		/// </summary>
		private bool LoadGanttLabels(ChartGroup group)
		{
			ChartDataSeriesCollection seriesList = group.ChartData.SeriesList;
			if (group.Gantt.AxisLabelsSource == AxisLabelsSourceEnum.XValues)
			{
				return false;
			}
			else if (group.Gantt.AxisLabelsSource == AxisLabelsSourceEnum.None)
			{
				this.LabelItems.ClearLabels();
				return true;
			}
			else if (group.Gantt.AxisLabelsSource == AxisLabelsSourceEnum.Series)
			{
				int index = 0;
				foreach (ChartDataSeries chartDataSeries in seriesList)
				{
					if (chartDataSeries.Display != SeriesDisplayEnum.Exclude)
					{
						this.LabelItems.AddOrUpdateLabel(index++, chartDataSeries.Label);
					}
				}
			}
			
			return true;
		}		
		/// <summary>
		/// True when the axis shows text instead of formatted numbers: in value-label mode, or on
		/// the X axis of a Gantt chart whose first Gantt group in group 0 or 1 does not label from
		/// X values.
		/// </summary>
		private bool UsesTextLabels()
		{
			if (this.AnnotationMode == AnnotationMethodEnum.ValueLabels)
			{
				return true;
			}
			if (this.IsXAxis() && this.Groups() != null && this.Groups().HasChartType(Chart2DTypeEnum.Gantt))
			{
				if (this.Groups()[0].ChartType == Chart2DTypeEnum.Gantt && this.Groups()[0].Gantt.AxisLabelsSource != AxisLabelsSourceEnum.XValues)
				{
					return true;
				}
				else if (this.Groups()[1].ChartType == Chart2DTypeEnum.Gantt && this.Groups()[1].Gantt.AxisLabelsSource != AxisLabelsSourceEnum.XValues)
				{
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Values where major ticks and labels go. Value-label mode returns the sorted label values
		/// inside the scroll window or range, except on a radar X axis. Gantt X axes use their
		/// labels. Polar X runs from 0 to the circular maximum minus one step, so 360 with step 45
		/// gives eight values and 360 does not repeat 0. Radar X gives one value per slice group
		/// and resets both units: five groups over 360 give 72.
		/// </summary>
		internal virtual double[] GetTickValues()
		{
			double[] values;
			if (this.AnnotationMode == AnnotationMethodEnum.ValueLabels)
			{
				if (this.scrollBar != null && this.scrollBar.IsVisible && this.scrollBar.Min != this.scrollBar.Max)
				{
					values = this.LabelItems.GetSortedValues(this.scrollBar.Min, this.scrollBar.Max);
				}
				else
				{
					values = this.LabelItems.GetSortedValues(this.CurrentMin, this.CurrentMax);
				}
				if (!this.IsRadar() || !this.IsXAxis())
				{
					return values;
				}
			}
			if (this.IsXAxis() && this.Groups() != null && this.Groups().HasChartType(Chart2DTypeEnum.Gantt))
			{
				bool useLabels;
				if (this.Groups()[0].ChartType == Chart2DTypeEnum.Gantt)
				{
					useLabels = this.LoadGanttLabels(this.Groups()[0]);
				}
				else
				{
					useLabels = this.LoadGanttLabels(this.Groups()[1]);
				}
				if (useLabels)
				{
					return this.LabelItems.GetSortedValues(this.CurrentMin, this.CurrentMax);
				}
			}
			bool isTime = this.IsTimeFormat();
			double minimum = this.CurrentMin;
			if (this.IsPolar() && this.IsXAxis())
			{
				values = ChartPainter.a(this.CircularMaximum() - this.MajorUnitValue, 0d, this.MajorUnitValue, this.MaxDigits);
			}
			else if (this.IsRadar() && this.IsXAxis())
			{
				PieSliceIndex slices = new PieSliceIndex(this.PrimaryGroup().ChartData);
				int groupCount = slices.GroupCount();
				values = new double[groupCount];
				for (int i = 0; i < groupCount; i++)
				{
					PieSliceIndex.SliceGroup sliceGroup = slices.GetGroupAt(i);
					values[i] = sliceGroup.Value;
				}
				this.MajorUnitValue = this.CircularMaximum() / (double)groupCount;
				this.MinorUnitValue = this.MajorUnitValue;
			}
			else if (this.LogarithmicFlag && this.IsCartesian())
			{
				values = ChartPainter.a(this.CurrentMax, this.CurrentMin, this.MajorUnitValue, this.LogBaseValue);
			}
			else
			{
				values = ChartPainter.a(this.CurrentMax, minimum, this.MajorUnitValue, this.MaxDigits, !isTime);
			}
			return values;
		}
		/// <summary>
		/// Minor ticks use log positions on cartesian log axes and the shared generator with the
		/// minor unit otherwise.
		/// </summary>
		internal virtual double[] GetMinorTickValues()
		{
			double[] values;
			if (this.LogarithmicFlag && this.IsCartesian())
			{
				values = ChartPainter.a(this.CurrentMax, this.CurrentMin, this.MinorUnitValue, this.LogBaseValue);
			}
			else
			{
				values = this.GetTickPositions(this.MinorUnitValue, false);
			}
			return values;
		}
		/// <summary>
		/// Generic tick generator for any spacing, used for minor ticks and custom grid spacing. On
		/// a polar X axis major mode stops one step short of the maximum; radar X axes return null.
		/// </summary>
		internal virtual double[] GetTickPositions(double spacing, bool major)
		{
			double[] values;
			bool isTime = this.IsTimeFormat();
			if (this.IsPolar() && this.IsXAxis())
			{
				double maximum = this.CircularMaximum();
				if (major)
				{
					maximum -= spacing;
				}
				values = ChartPainter.a(maximum, 0d, spacing, this.MaxDigits);
			}
			else if (this.IsRadar() && this.IsXAxis())
			{
				values = null;
			}
			else if (this.LogarithmicFlag && this.IsCartesian())
			{
				values = ChartPainter.a(this.CurrentMax, this.CurrentMin, spacing, this.LogBaseValue);
			}
			else
			{
				values = ChartPainter.a(this.CurrentMax, this.CurrentMin, spacing, this.MaxDigits, !isTime);
			}
			return values;
		}
		/// <summary>
		/// Rounds the exact pixel up, so 50.3 gives 51. Only positive values are log-converted;
		/// zero and negatives are scaled as they are.
		/// </summary>
		protected virtual int ToPixelCeiling(double value)
		{
			if (this.LogarithmicFlag && this.IsCartesian() && value > 0)
			{
				value = this.ToLogScale(value);
			}
			double position = value * this.ScaleFactor() + this.PixelOffset();
			return (int)Math.Ceiling(position);
		}

		/// <summary>
		/// The exact pixel without rounding, used for markers and value-label grid lines.
		/// </summary>
		protected virtual float ToPixelFloat(double value)
		{
			if (this.LogarithmicFlag && this.IsCartesian() && value > 0)
			{
				value = this.ToLogScale(value);
			}
			double position = value * this.ScaleFactor() + this.PixelOffset();
			return (float)position;
		}

		/// <summary>
		/// Like ToPixelCeiling but removes logOffset in exponent space before scaling.
		/// </summary>
		protected virtual int ToPixelWithOffset(double value, double logOffset)
		{
			if (this.LogarithmicFlag && this.IsCartesian() && value > 0)
			{
				value = this.ToLogScale(value) - logOffset;
			}
			double position = value * this.ScaleFactor() + this.PixelOffset();
			return (int)Math.Ceiling(position);
		}

		/// <summary>
		/// Rectangle covered by the major or minor ticks next to axisRect. Its depth is the tick
		/// factor times the line width. Outside-only keeps just the part beyond the axis, so inside
		/// ticks give zero depth. Without outside-only the rectangle also spans the axis, and Cross
		/// doubles the tick depth. For a West axis with Outside ticks and width 2 the rectangle is
		/// 6 wide and ends at axisRect.X. The placeholder -1 is replaced by callers.
		/// </summary>
		protected virtual Rectangle GetTickRectangle(bool major, bool outsideOnly, Rectangle axisRect)
		{
			int factor = 0;
			TickMarksEnum tickMarks;
			if (major)
			{
				tickMarks = this.MajorTickValue;
				factor = MajorTickFactor;
			}
			else
			{
				tickMarks = this.MinorTickValue;
				factor = MinorTickFactor;
			}
			if (tickMarks == TickMarksEnum.None || (tickMarks == TickMarksEnum.Inside && outsideOnly))
			{
				factor = 0;
			}
			int thickness = this.LineWidth;
			if (thickness <= 0)
			{
				thickness = 1;
			}
			Rectangle rectangle;
			if (this.IsVerticalAxis())
			{
				rectangle = new Rectangle(0, -1, factor * thickness, thickness);
				if ((m_compass == BaseCompassEnum.East && (tickMarks == TickMarksEnum.Outside || (tickMarks == TickMarksEnum.Cross && outsideOnly))) || (m_compass == BaseCompassEnum.West && tickMarks == TickMarksEnum.Inside))
				{
					rectangle.X = axisRect.X;
					if (outsideOnly)
					{
						rectangle.X += axisRect.Width;
					}
					else
					{
						rectangle.Width += axisRect.Width;
					}
				}
				else
				{
					rectangle.X = axisRect.X - factor * thickness;
					if (!outsideOnly)
					{
						if (tickMarks == TickMarksEnum.Cross)
						{
							rectangle.Width <<= 1;
						}
						rectangle.Width += axisRect.Width;
					}
				}
			}
			else
			{
				rectangle = new Rectangle(-1, 0, thickness, factor * thickness);
				if ((m_compass == BaseCompassEnum.South && (tickMarks == TickMarksEnum.Outside || (tickMarks == TickMarksEnum.Cross && outsideOnly))) || (m_compass == BaseCompassEnum.North && tickMarks == TickMarksEnum.Inside))
				{
					rectangle.Y = axisRect.Y;
					if (outsideOnly)
					{
						rectangle.Y += axisRect.Height;
					}
					else
					{
						rectangle.Height += axisRect.Height;
					}
				}
				else
				{
					rectangle.Y = axisRect.Y - factor * thickness;
					if (!outsideOnly)
					{
						if (tickMarks == TickMarksEnum.Cross)
						{
							rectangle.Height <<= 1;
						}
						rectangle.Height += axisRect.Height;
					}
				}
			}
			return rectangle;
		}
		/// <summary>
		/// Places one label. First the anchor is moved to the outer end of the tick, adjusted for
		/// Inside or Cross ticks and for marker size; then the text is measured and its box set on
		/// the outer side, centred on the tick. Rotated labels get a matrix that turns about the
		/// anchor.
		/// </summary>
		private baseChartAnnotation.baseAnnoTextRectData GetAnnotationLayout(Graphics g, string text, float rotation, Rectangle tickRect)
		{
			RectangleF rectangleF = base.d(tickRect);
			switch (m_compass)
			{
				case BaseCompassEnum.West:
					{
						if (this.MajorTickMarks() == TickMarksEnum.Inside)
						{
							rectangleF.Width = 0;
						}
						else if (this.MajorTickMarks() == TickMarksEnum.Cross)
						{
							rectangleF.Width /= 2;
						}
						if (rectangleF.Width < this.markerSize)
						{
							rectangleF.X -= (this.markerSize - rectangleF.Width);
						}
						rectangleF.X -= 1;
						rectangleF.Y += rectangleF.Height / 2;
						break;
					}
				case BaseCompassEnum.East:
					{

						if (this.MajorTickMarks() == TickMarksEnum.Inside)
						{
							rectangleF.X += rectangleF.Width;
							rectangleF.Width = 0;
						}
						else if (this.MajorTickMarks() == TickMarksEnum.Cross)
						{
							rectangleF.Width /= 2;
							rectangleF.X += rectangleF.Width;
						}
						if (rectangleF.Width < this.markerSize)
						{
							rectangleF.Width = this.markerSize;
						}
						rectangleF.X += (rectangleF.Width + 1);
						rectangleF.Y += rectangleF.Height / 2;
						break;
					}
				case BaseCompassEnum.North:
					{
						if (this.MajorTickMarks() == TickMarksEnum.Inside)
						{
							rectangleF.Height = 0;
						}
						else if (this.MajorTickMarks() == TickMarksEnum.Cross)
						{
							rectangleF.Height /= 2;
						}
						if (rectangleF.Height < this.markerSize)
						{
							rectangleF.Y -= (this.markerSize - rectangleF.Height);
						}
						rectangleF.X += rectangleF.Width / 2;
						rectangleF.Y -= 1;
						break;
					}
				case BaseCompassEnum.South:
					{
						if (this.MajorTickMarks() == TickMarksEnum.Inside)
						{
							rectangleF.Y += rectangleF.Height;
							rectangleF.Height = 0;
						}
						else if (this.MajorTickMarks() == TickMarksEnum.Cross)
						{
							rectangleF.Height /= 2;
							rectangleF.Y += rectangleF.Height;
						}
						if (rectangleF.Height < this.markerSize)
						{
							rectangleF.Height = this.markerSize;
						}
						rectangleF.X += rectangleF.Width / 2;
						rectangleF.Y += rectangleF.Height + 1;
						break;
					}
			}
			PointF location = rectangleF.Location;
			string plainText;
			// A log label with a power marker is measured without it and given 1.25 times the font
			// height, leaving room for the raised exponent drawn by DrawAnnotation.
			if (this.Logarithmic() && text.IndexOf("**") >= 0)
			{
				plainText = text.Replace("**", "");
				rectangleF.Size = g.MeasureString(plainText, this.Style.Font, 10000);
				rectangleF.Size = new SizeF(rectangleF.Size.Width, this.Style.Font.Height * 1.25f);
			}
			else
			{
				rectangleF.Size = g.MeasureString(text, this.Style.Font, 10000);
			}
			bool flag = true;
			bool half = false;
			switch (m_compass)
			{
				case BaseCompassEnum.West:
					{
						rectangleF.X -= rectangleF.Width + 1;
						rectangleF.Y -= rectangleF.Height / 2;
						// At plus or minus 90 degrees a label beside a vertical axis is
						// re-centred, since its height becomes its width on screen.
						if (rotation == 90 || rotation == -90)
						{
							rectangleF.X += 0.5f * (rectangleF.Width - rectangleF.Height);
							location.X = rectangleF.X + 0.5f * rectangleF.Width;
							half = true;
						}
						else
						{
							location.X = rectangleF.Right;
						}
						location.Y = rectangleF.Y + 0.5f * rectangleF.Height;
						flag = false;
						break;
					}
				case BaseCompassEnum.East:
					{
						rectangleF.X += 1;
						rectangleF.Y -= rectangleF.Height / 2;
						if (rotation == 90 || rotation == -90)
						{
							rectangleF.X -= 0.5f * (rectangleF.Width - rectangleF.Height);
							location.X = rectangleF.X + 0.5f * rectangleF.Width;
							half = true;
						}
						else
						{
							location.X = rectangleF.Left;
						}
						location.Y = rectangleF.Y + 0.5f * rectangleF.Height;
						flag = true;
						break;
					}
				case BaseCompassEnum.North:
					{
						rectangleF.Y -= rectangleF.Height + 1;
						if (rotation > 0)
						{
							rectangleF.X -= rectangleF.Width;
							location.Y -= rectangleF.Height / 2;
							flag = false;
						}
						else if (rotation == 0)
						{
							rectangleF.X -= rectangleF.Width / 2;
						}
						else
						{
							location.Y -= rectangleF.Height / 2;
							flag = true;
						}
						break;
					}
				case BaseCompassEnum.South:
					{
						rectangleF.Y += 1;
						if (rotation < 0)
						{
							rectangleF.X -= rectangleF.Width;
							location.Y += rectangleF.Height / 2;
							flag = false;
						}
						else if (rotation == 0)
						{
							rectangleF.X -= rectangleF.Width / 2;
						}
						else
						{
							location.Y += rectangleF.Height / 2;
							flag = true;
						}
						break;
					}
			}
			baseChartAnnotation.baseAnnoTextRectData baseAnnoTextRectData = new baseChartAnnotation.baseAnnoTextRectData(flag, location, rectangleF);

			// North and South labels are moved by half their height times the absolute sine of the
			// angle before rotating: at 30 degrees a 12-pixel label moves 3 pixels.
			if (rotation != 0)
			{
				baseAnnoTextRectData.half = half;
				switch (m_compass)
				{
					case BaseCompassEnum.North:
						{
							baseAnnoTextRectData.m.Translate(0, rectangleF.Height * 0.5f * (float)Math.Abs(Math.Sin(rotation * Math.PI / 180)));
							break;
						}
					case BaseCompassEnum.South:
						{
							baseAnnoTextRectData.m.Translate(0, -rectangleF.Height * 0.5f * (float)Math.Abs(Math.Sin(rotation * Math.PI / 180)));
							break;
						}
				}
				baseAnnoTextRectData.m.RotateAt(rotation, location);
			}
			return baseAnnoTextRectData;
		}

		/// <summary>
		/// Measured rectangle of one label: the plain box when unrotated, otherwise the extents of
		/// the rotated box. The layout data is disposed before returning.
		/// </summary>
		protected virtual RectangleF MeasureAnnotation(Graphics g, string text, Rectangle tickRect)
		{
			baseChartAnnotation.baseAnnoTextRectData baseAnnoTextRectData = this.GetAnnotationLayout(g, text, this.Annotation.AnnotationRotation, tickRect);
			RectangleF rectangleF;
			if (this.Annotation.AnnotationRotation == 0)
			{
				rectangleF = baseAnnoTextRectData.rf;
			}
			else
			{
				rectangleF = this.Annotation.getAnnoExtents(baseAnnoTextRectData);
			}
			baseAnnoTextRectData.Dispose();
			return base.d(Rectangle.Ceiling(rectangleF));
		}

		/// <summary>
		/// Draws one tick label with the layout transform. On log axes text containing a power
		/// marker is split: the base is drawn a quarter font height lower, and the exponent after
		/// it at 0.75 times the font size, so 10**3 shows 3 raised after 10. The Graphics state is
		/// saved and restored around the transform.
		/// </summary>
		protected virtual void DrawAnnotation(Graphics g, Rectangle bounds, Brush brush, string text, Rectangle tickRect)
		{
			if (this.TickLabelsValue == TickLabelsEnum.None)
			{
				return;
			}
			baseChartAnnotation.baseAnnoTextRectData baseAnnoTextRectData = this.GetAnnotationLayout(g, text, this.Annotation.AnnotationRotation, tickRect);
			GraphicsState graphicsState = g.Save();
			g.MultiplyTransform(baseAnnoTextRectData.m, MatrixOrder.Prepend);
			int exponentIndex = -1;
			if (this.Logarithmic())
			{
				exponentIndex = text.IndexOf("**");
			}
			if (exponentIndex >= 0)
			{
				baseAnnoTextRectData.rf.Y += this.Style.Font.Height / 4;
				g.DrawString(text.Substring(0, exponentIndex), this.Style.Font, brush, baseAnnoTextRectData.rf.Location);
				SizeF baseSize = g.MeasureString(text.Substring(0, exponentIndex), this.Style.Font);
				Font font = new Font(this.Style.Font.FontFamily, 0.75f * this.Style.Font.Size, this.Style.Font.Style);
				baseAnnoTextRectData.rf.Y -= this.Style.Font.Height / 4;
				baseAnnoTextRectData.rf.X += baseSize.Width;
				g.DrawString(text.Substring(exponentIndex + 2), font, brush, baseAnnoTextRectData.rf.Location);
				font.Dispose();
			}
			else
			{
				g.DrawString(text, this.Style.Font, brush, baseAnnoTextRectData.rf.Location);
			}
			g.Restore(graphicsState);
			baseAnnoTextRectData.Dispose();
		}

		/// <summary>
		/// Draws a value label with its optional background and stores the layout rectangle, taken
		/// before the rotation is applied, as the label's text rectangle.
		/// </summary>
		protected virtual void DrawValueLabel(Graphics g, Rectangle bounds, Brush brush, ValueLabel label, Rectangle tickRect)
		{
			if (this.TickLabelsValue == TickLabelsEnum.None)
			{
				return;
			}
			string text = label.Text;
			Font font = this.Style.Font;
			baseChartAnnotation.baseAnnoTextRectData baseAnnoTextRectData = this.GetAnnotationLayout(g, text, this.Annotation.AnnotationRotation, tickRect);
			GraphicsState graphicsState = g.Save();
			g.MultiplyTransform(baseAnnoTextRectData.m, MatrixOrder.Prepend);
			if (!label.BackColor.IsEmpty)
			{
				SolidBrush backBrush = new SolidBrush(label.BackColor);
				g.FillRectangle(backBrush, baseAnnoTextRectData.rf);
				backBrush.Dispose();
			}
			g.DrawString(text, font, brush, baseAnnoTextRectData.rf.Location);
			label.textRectangle = Rectangle.Round(baseAnnoTextRectData.rf);
			g.Restore(graphicsState);
			baseAnnoTextRectData.Dispose();
		}
		/// <summary>
		/// Union of all label rectangles for ticks and, in Mixed mode, value labels inside the
		/// visible range. Hidden labels give the tick bounds widened by a visible scroll bar. With
		/// no labels the tick bounds are returned.
		/// </summary>
		private Rectangle GetAnnotationBounds(Graphics g, Rectangle tickBounds)
		{
			Rectangle labelArea = this.GetTickRectangle(true, true, tickBounds);
			Rectangle result;
			if (this.TickLabelsValue == TickLabelsEnum.None)
			{
				result = tickBounds;
				if (this.IsVerticalAxis())
				{
					if (this.scrollBar.IsVisible)
					{
						result.Width += this.scrollBar.Size;
					}
				}
				else if (this.scrollBar.IsVisible)
				{
					result.Height += this.scrollBar.Size;
				}
				return result;
			}
			double[] values = this.GetTickValues();
			bool horizontal = !this.IsVerticalAxis();
			RectangleF extent = RectangleF.Empty;
			double minimum = this.CurrentMin;
			double maximum = this.CurrentMax;
			if (this.scrollBar != null && this.scrollBar.IsVisible && this.scrollBar.Min != this.scrollBar.Max)
			{
				minimum = this.scrollBar.Min;
				maximum = this.scrollBar.Max;
			}
			if (values != null)
			{
				bool percentStacked = this.Is100PercentStacked();
				for (int i = 0; i < values.Length; i++)
				{
					double value = values[i];
					if (value >= minimum && value <= maximum)
					{
						int position = this.ToPixelCeiling(value);
						if (horizontal)
						{
							labelArea.X = position - base.i(labelArea.Width);
						}
						else
						{
							labelArea.Y = position - base.i(labelArea.Height);
						}
						RectangleF textBounds;
						// Text labels are fetched by position, so the i-th tick value is paired
						// with the i-th label.
						if (this.UsesTextLabels())
						{
							textBounds = this.MeasureAnnotation(g, this.LabelItems.GetLabelText(i), labelArea);
						}
						else if (percentStacked && this.AnnotationFormat() == FormatEnum.NumericGeneral)
						{
							textBounds = this.MeasureAnnotation(g, this.FormatPercent(value), labelArea);
						}
						else
						{
							textBounds = this.MeasureAnnotation(g, this.Annotation.getAnnoFormatString(value, this.LogarithmicFlag ? this.LogBaseValue : -1), labelArea);
						}
						if (extent.IsEmpty)
						{
							extent = textBounds;
						}
						else
						{
							ChartPainter.a(ref extent, ref textBounds);
						}
					}
				}
			}
			if (this.AnnotationMode == AnnotationMethodEnum.Mixed)
			{
				foreach (ValueLabel valueLabel in this.ValueLabels())
				{
					double value = valueLabel.Value;
					if (value >= minimum && value <= maximum)
					{
						int position = this.ToPixelCeiling(value);
						if (horizontal)
						{
							labelArea.X = position - base.i(labelArea.Width);
						}
						else
						{
							labelArea.Y = position - base.i(labelArea.Height);
						}
						RectangleF textBounds = this.MeasureAnnotation(g, valueLabel.Text, labelArea);
						if (extent.IsEmpty)
						{
							extent = textBounds;
						}
						else
						{
							ChartPainter.a(ref extent, ref textBounds);
						}
					}
				}
			}
			if (extent.IsEmpty)
			{
				extent = tickBounds;
			}
			// When any axis has a scroll bar, the along-axis extent is pinned to the tick bounds
			// and the thickness grows by this axis's scroll bar, plus scrollBarSpacing when it is
			// centred.
			if (this.AnyScrollBarVisible())
			{
				if (this.IsVerticalAxis())
				{
					extent.Y = (float)tickBounds.Y;
					extent.Height = (float)tickBounds.Height;
					if (this.scrollBar.Visible)
					{
						extent.Width += (float)this.scrollBar.Size;
						if (this.scrollBar.Alignment == StringAlignment.Center)
						{
							extent.Width += (float)this.scrollBarSpacing;
						}
					}
				}
				else
				{
					extent.X = (float)tickBounds.X;
					extent.Width = (float)tickBounds.Width;
					if (this.scrollBar.Visible)
					{
						extent.Height += (float)this.scrollBar.Size;
						if (this.scrollBar.Alignment == StringAlignment.Center)
						{
							extent.Height += (float)this.scrollBarSpacing;
						}
					}
				}
			}
			return Rectangle.Ceiling(extent);
		}
		/// <summary>
		/// Centre of Bounds: the pole for circular axes and their PixelOffset origin.
		/// </summary>
		internal Point Center()
		{
			return new Point(base.i(this.Bounds.Left + this.Bounds.Right), base.i(this.Bounds.Top + this.Bounds.Bottom));
		}
		internal PointF CenterFloat()
		{
			return new PointF((float)base.i(this.Bounds.Left + this.Bounds.Right), (float)base.i(this.Bounds.Top + this.Bounds.Bottom));
		}
		internal Rectangle CircularBounds()
		{
			if (this.IsCircular())
			{
				return this.Bounds;
			}
			return Rectangle.Empty;
		}
		internal RectangleF CircularBoundsF()
		{
			if (this.IsCircular())
			{
				return base.d(this.Bounds);
			}
			return RectangleF.Empty;
		}
		/// <summary>
		/// Y reads the first group's 100 percent stacking and Y2 the second; X is never 100 percent
		/// stacked.
		/// </summary>
		internal bool Is100PercentStacked()
		{
			if (this.IsYAxis())
			{
				if (this.Groups() != null)
				{
					return this.Groups()[0]._is100PcStacked;
				}
			}
			else if (this.IsY2Axis() && this.Groups() != null)
			{
				return this.Groups()[1]._is100PcStacked;
			}
			return false;
		}
		/// <summary>
		/// Draws the axis line. Cartesian axes fill Bounds with the fore colour. A circular X axis
		/// is an ellipse. A polar value axis draws a diameter along the start angle and a second
		/// one at right angles, obtained by turning the offset (w, h) into (h, -w); the sine is
		/// negated because screen Y points down, and a reversed X axis flips it back.
		/// </summary>
		public void DrawAxis(Graphics g)
		{
			if (this.Visible && this.IsDrawn && this.LineWidth > 0)
			{
				if (this.IsCartesian())
				{
					Brush brush = new SolidBrush(this.Style.ForeColor);
					g.FillRectangle(brush, this.Bounds);
					brush.Dispose();
				}
				else
				{
					Pen pen = new Pen(this.Style.ForeColor, this.LineWidth);
					if (this.IsXAxis())
					{
						g.DrawEllipse(pen, this.Bounds);
					}
					else if (this.IsPolar())
					{
						double startRadians = this.CircularSettings().GetStartRadians();
						double radius = this.Bounds.Width / 2;
						double cos = Math.Cos(startRadians);
						double sin = -Math.Sin(startRadians);
						if (this.Area().GetXAxis().Reversed)
						{
							sin = -sin;
						}
						Point center = this.Center();
						Size size = new Size(this.l(radius * cos), this.l(radius * sin));
						Size size2 = new Size(this.l(-radius * cos), this.l(-radius * sin));
						g.DrawLine(pen, center.X + size.Width, center.Y + size.Height, center.X + size2.Width, center.Y + size2.Height);
						int width = size.Width;
						size = new Size(size.Height, -width);
						if (this.IsRadar())
						{
							size2 = new Size(0, 0);
						}
						else
						{
							size2 = new Size(size2.Height, width);
						}
						g.DrawLine(pen, center.X + size.Width, center.Y + size.Height, center.X + size2.Width, center.Y + size2.Height);
					}
					pen.Dispose();
				}
			}
		}
		/// <summary>
		/// Paints the axis. A manual crossing on a flat plot first moves the axis so its line lies
		/// on the companion's pixel for the crossing value: South and East start there, North and
		/// West end there. The size is widened by one pixel while the frame and title are painted
		/// and restored afterwards. Cartesian contents go through c, circular ones through
		/// DrawContents.
		/// </summary>
		override public void Draw(Graphics g, Rectangle r)
		{
			
			if (!this.Visible || !this.IsDrawn)
			{
				return;
			}

			if (this.m_ChartStyle != null)
			{
				// The axis background is forced non-opaque so the plot behind it shows through.
				this.m_ChartStyle.utilStyle().m_Atts["Opaque"] = false;
			}

			if (this.IsCartesian() && !this.crossingAuto && this.Area().GetPlotDirect().view3D.Depth == 0)
			{
				this.m_size = this.crossingSize;
				ChartAxis axis = this.CompanionAxis();
				if (this.crossingValue >= axis.CurrentMin && this.crossingValue <= axis.CurrentMax)
				{
					switch (this.m_compass)
					{
						case BaseCompassEnum.North:
						{
							this.m_location.Y = ChartPainter.e(this.crossingValue * axis.ScaleFactor() + axis.PixelOffset()) - this.m_size.Height;
							break;
						}
						case BaseCompassEnum.South:
						{
							this.m_location.Y = ChartPainter.e(this.crossingValue * axis.ScaleFactor() + axis.PixelOffset());
							break;
						}
						case BaseCompassEnum.East:
						{
							this.m_location.X = ChartPainter.e(this.crossingValue * axis.ScaleFactor() + axis.PixelOffset());
							break;
						}
						case BaseCompassEnum.West:
						{
							this.m_location.X = ChartPainter.e(this.crossingValue * axis.ScaleFactor() + axis.PixelOffset()) - this.m_size.Width;
							break;
						}
					}
				}
			}
			this.m_size.Width += 1;
			this.m_size.Height += 1;
			bool is3D = this.Area().GetPlotDirect().Is3DActive();
			bool scrollBarFar = this.scrollBar.Visible && this.scrollBar.Alignment == StringAlignment.Far;
			if (this.Text != null && this.Text.Length > 0 && (is3D || scrollBarFar))
			{
				Point location = this.m_location;
				Size size = this.m_size;
				if (is3D)
				{
					// In 3D, if the title no longer fits the pre-layout size, the geometry before
					// the 3D shrink is used for the frame.
					if (this.IsVerticalAxis())
					{
						if (this.GetContentWidth(g, this.m_size.Height) > this.previousSize.Width)
						{
							this.m_location = this.savedLocation;
							this.m_size = this.savedSize;
						}
					}
					else if (this.GetContentHeight(g, this.m_size.Width) > this.previousSize.Height)
					{
						this.m_location = this.savedLocation;
						this.m_size = this.savedSize;
					}
				}
				// A far-aligned scroll bar takes the outer strip, so the title frame moves inward
				// by its thickness.
				if (scrollBarFar)
				{
					switch (m_compass)
					{
						case BaseCompassEnum.West:
						{
							this.m_location.X += this.scrollBar.Size;
							break;
						}
						case BaseCompassEnum.East:
						{
							this.m_location.X -= this.scrollBar.Size;
							break;
						}
						case BaseCompassEnum.South:
						{
							this.m_location.Y -= this.scrollBar.Size;
							break;
						}
						case BaseCompassEnum.North:
						{
							this.m_location.Y += this.scrollBar.Size;
							break;
						}
					}
				}
				this.h(g, new Rectangle(this.m_location, this.m_size));
				this.m_location = location;
				this.m_size = size;
			}
			else
			{
				this.h(g, r);
			}
			this.m_size.Width -= 1;
			this.m_size.Height -= 1;
			if (this.IsCartesian())
			{
				this.c(g, r);
				return;
			}
			this.DrawContents(g, r);
		}
		/// <summary>
		/// Cartesian axes extend their rectangle along the axis to cover labels that overhang the
		/// ends; circular axes return their full rectangle.
		/// </summary>
		internal Rectangle GetOuterBounds()
		{
			if (this.IsCartesian())
			{
				Rectangle outer = Rectangle.Empty;
				if (this.AxisCompass() == CompassEnum.East || this.AxisCompass() == CompassEnum.West)
				{
					int top = Math.Min(this.m_location.Y, this.labelBounds.Top);
					int bottom = Math.Max(this.m_location.Y + this.m_size.Height, this.labelBounds.Bottom);
					outer = new Rectangle(this.m_location.X, top, this.m_size.Width, bottom - top);
				}
				else
				{
					int left = Math.Min(this.m_location.X, this.labelBounds.Left);
					int right = Math.Max(this.m_location.X + this.m_size.Width, this.labelBounds.Right);
					outer = new Rectangle(left, this.m_location.Y, right - left, this.m_size.Height);
				}
				return outer;
			}
			return this._rect;
		}

		/// <summary>
		/// Largest label size among major tick values. Only Values and ValueLabels modes are
		/// measured, other modes count as zero size. 0.5 is added before ToSize truncates, so 12.6
		/// becomes 13.
		/// </summary>
		private Size MeasureLargestAnnotation(Graphics g)
		{
			SizeF largest = SizeF.Empty;
			double[] values = this.GetTickValues();
			if (values != null)
			{
				for (int i = 0; i < values.Length; i++)
				{
					double value = values[i];
					SizeF size = SizeF.Empty;
					switch (this.AnnotationMode)
					{
						case AnnotationMethodEnum.Values:
						{
							size = g.MeasureString(this.Annotation.getAnnoFormatString(value), this.Style.Font);
							break;
						}
						case AnnotationMethodEnum.ValueLabels:
						{
							size = g.MeasureString(this.LabelItems.GetLabelText(i), this.Style.Font);
							break;
						}
					}
					if (largest.Width < size.Width)
					{
						largest.Width = size.Width;
					}
					if (largest.Height < size.Height)
					{
						largest.Height = size.Height;
					}
				}
			}
			largest.Width += 0.5f;
			largest.Height += 0.5f;
			return largest.ToSize();
		}
		/// <summary>
		/// Inclusive on both ends, so a boundary angle belongs to the first band tested.
		/// </summary>
		private bool IsBetween(double low, double value, double high)
		{
			return low <= value && value <= high;
		}
		/// <summary>
		/// Moves a label box off its anchor by the angle's sector, measured from the east going
		/// counterclockwise on screen. Near 0 the box sits to the right and is centred vertically;
		/// near 90 it is centred above; near 180 it sits to the left; near 270 it is centred below.
		/// A reversed polar axis mirrors the angle, and radar removes the start angle first.
		/// </summary>
		private void AlignPolarLabel(double angle, ref RectangleF textRect)
		{
			if (this.Area().GetXAxis().Reversed && this.IsPolar())
			{
				angle = 360 - angle;
			}
			if (this.IsRadar())
			{
				angle -= this.CircularSettings().GetStartDegrees();
				if (angle < 0)
				{
					angle += 360;
				}
			}
			if (this.IsBetween(0.0, angle, 30.0) || this.IsBetween(330.0, angle, 360.0))
			{
				textRect.X += 1f;
				textRect.Y -= textRect.Height / 2;
				return;
			}
			if (this.IsBetween(30.0, angle, 74.0))
			{
				textRect.X += 1f;
				textRect.Y -= textRect.Height;
				return;
			}
			if (this.IsBetween(74.0, angle, 105.0))
			{
				textRect.X -= textRect.Width / 2;
				textRect.Y -= textRect.Height + 1f;
				return;
			}
			if (this.IsBetween(105.0, angle, 150.0))
			{
				textRect.X -= textRect.Width + 1f;
				textRect.Y -= textRect.Height;
				return;
			}
			if (this.IsBetween(150.0, angle, 210.0))
			{
				textRect.X -= textRect.Width + 1f;
				textRect.Y -= textRect.Height / 2;
				return;
			}
			if (this.IsBetween(210.0, angle, 254.0))
			{
				textRect.X -= textRect.Width + 1f;
				return;
			}
			if (this.IsBetween(254.0, angle, 285.0))
			{
				textRect.X -= textRect.Width / 2;
				textRect.Y += 1f;
				return;
			}
			if (this.IsBetween(285.0, angle, 330.0))
			{
				textRect.X += 1f;
			}
		}
		/// <summary>
		/// Pi-ratio labels apply only to polar charts in radians with the option on.
		/// </summary>
		internal bool ShowPiRatio()
		{
			return this.IsPolar() && !this.UsesDegrees() && ((Polar) this.CircularSettings()).PiRatioAnnotations;
		}

		/// <summary>
		/// Draws a spoke label at the tick's outer end. Radar angles come from the spoke direction.
		/// For pi ratios the value is a count of eighths and becomes radians: 6 gives 6 pi over 8.
		/// Value-label colours temporarily change the shared brush and are put back afterwards.
		/// </summary>
		protected void DrawPolarLabel(Brush brush, Graphics g, PointF location, double value, double cos, double sin)
		{
			double radians = 0;
			double degrees = 0;
			int numerator = 0;
			int denominator = PiDenominator;
			int textOffset = 0;
			if (this.IsRadar())
			{
				radians = Math.Atan2(-sin, cos);
				degrees = this.CircularSettings().RadiansToDegrees(radians);
			}
			else
			{
				if (this.ShowPiRatio() && this.AnnotationMode != AnnotationMethodEnum.ValueLabels)
				{
					numerator = (int)Math.Round(value);
					value = numerator * Math.PI / (double)denominator;
				}
				if (this.UsesDegrees())
				{
					degrees = value;
				}
				else
				{
					radians = value;
					degrees = this.CircularSettings().RadiansToDegrees(radians);
				}
			}
			double angle = (degrees + this.CircularSettings().GetStartDegrees()) % 360.0;
			if (angle < 0.0)
			{
				angle += 360.0;
			}
			RectangleF textRect = RectangleF.Empty;
			string text = "";
			bool colored = false;
			if (this.AnnotationMode == AnnotationMethodEnum.ValueLabels)
			{
				numerator = 0;
				ValueLabel valueLabel = this.LabelItems.FindByValue(value, false);
				if (valueLabel != null)
				{
					if (!valueLabel.Color.IsEmpty)
					{
						((SolidBrush)brush).Color = valueLabel.Color;
						colored = true;
					}
					text = valueLabel.Text;
				}
				SizeF textSize = g.MeasureString(text, this.Style.Font);
				textRect = new RectangleF(location, textSize);
			}
			else
			{
				if (numerator == 0)
				{
					text = this.Annotation.getAnnoFormatString(value);
					SizeF textSize = g.MeasureString(text, this.Style.Font);
					textRect = new RectangleF(location, textSize);
				}
				else
				{
					// The loop repeats while the numerator is even; if the fraction then equals
					// the denominator only the symbol is written.
					while (numerator % 2 == 0)
					{
						numerator = base.i(numerator);
						denominator = base.i(denominator);
					}
					if (numerator != denominator)
					{
						text = numerator.ToString() + "/" + denominator.ToString();
					}
					text += " ";
					SizeF textSize = g.MeasureString(text, this.Style.Font);
					textOffset = base.a(textSize.Width + 1f);
					// The box is measured with one more character so the symbol drawn after the
					// fraction fits; textOffset marks where it starts.
					textSize = g.MeasureString(text + "p", this.Style.Font);
					textRect = new RectangleF(location, textSize);
				}
			}
			this.AlignPolarLabel(angle, ref textRect);
			g.DrawString(text, this.Style.Font, brush, textRect.Location);
			if (numerator != 0)
			{
				textRect.X += textOffset;
				textRect.Y -= textRect.Height / 4;
				g.DrawString("p", this.symbolFont, brush, textRect.Location);
			}
			if (colored)
			{
				((SolidBrush)brush).Color = this.Style.ForeColor;
			}
		}
		/// <summary>
		/// Exact match of a point in the array; a null array gives false.
		/// </summary>
		private bool ContainsPoint(Point point, Point[] points)
		{
			bool found = false;
			if (points != null)
			{
				int count = points.Length;
				for (int i = 0; i < count; i++)
				{
					if (point.X == points[i].X && point.Y == points[i].Y)
					{
						found = true;
						break;
					}
				}
			}
			return found;
		}

		/// <summary>
		/// Draws one spoke tick and, for major ticks, its label. The direction runs from the centre
		/// through the tick point, and the tick reaches LineWidth times (factor + 0.5) inward,
		/// outward or both, 3.5 pixels for a major tick with width 1. Minor ticks on a major point
		/// are skipped, as is a point at the centre itself.
		/// </summary>
		private void DrawRadialTick(Brush brush, Pen pen, Graphics g, Point tickPoint, double value, bool major, Point[] skipPoints)
		{
			TickMarksEnum tickMarks;
			if (major)
			{
				tickMarks = this.MajorTickValue;
			}
			else
			{
				tickMarks = this.MinorTickValue;
			}
			if (this.ContainsPoint(tickPoint, skipPoints))
			{
				return;
			}
			PointF inner = this.CenterFloat();
			PointF outer = base.c(tickPoint);
			double dx = outer.X - inner.X;
			double dy = outer.Y - inner.Y;
			double innerLength = Math.Sqrt(dx * dx + dy * dy);
			double outerLength = innerLength;
			if (innerLength == 0)
			{
				return;
			}
			double cos = dx / innerLength;
			double sin = dy / innerLength;
			double tickFactor = 0.5;
			if (major)
			{
				tickFactor += (double)MajorTickFactor;
			}
			else
			{
				tickFactor += (double)MinorTickFactor;
			}
			switch (tickMarks)
			{
				case TickMarksEnum.Cross:
				{
					innerLength -= (double)this.LineWidth * tickFactor;
					outerLength += (double)this.LineWidth * tickFactor;
					break;
				}
				case TickMarksEnum.None:
				case TickMarksEnum.Inside:
				{
					innerLength -= (double)this.LineWidth * tickFactor;
					break;
				}
				case TickMarksEnum.Outside:
				{
					outerLength += (double)this.LineWidth * tickFactor;
					break;
				}
			}
			outer = inner;
			inner.X += (float)(innerLength * cos);
			inner.Y += (float)(innerLength * sin);
			outer.X += (float)(outerLength * cos);
			outer.Y += (float)(outerLength * sin);
			if (tickMarks != TickMarksEnum.None)
			{
				g.DrawLine(pen, inner, outer);
			}
			if (major && this.TickLabelsValue != TickLabelsEnum.None && !double.IsNaN(value) && !double.IsInfinity(value))
			{
				this.DrawPolarLabel(brush, g, outer, value, cos, sin);
			}
		}
		/// <summary>
		/// Draws a line, transforming both ends first when a matrix is given.
		/// </summary>
		private void DrawTransformedLine(Graphics g, Pen pen, Point start, Point end, Matrix transform)
		{
			if (transform == null)
			{
				g.DrawLine(pen, start, end);
				return;
			}
			Point[] points = new Point[]
			{
				start,
				end
			};
			transform.TransformPoints(points);
			g.DrawLine(pen, points[0], points[1]);
		}
		/// <summary>
		/// Draws the ticks of one ring and its label. Short ticks cross the ring at the four
		/// directions, turned by the start angle around the centre, and the label goes at the tick
		/// matching the axis side. The sector angle passed to AlignPolarLabel becomes the start
		/// angle plus 0 for South, 90 for East, 180 for North and 270 for West. Radar rings have no
		/// ticks. Values outside the range are ignored.
		/// </summary>
		private void DrawCircularTick(Brush brush, Pen pen, Graphics g, int radius, double value, bool major)
		{
			if (value > this.CurrentMax || value < this.CurrentMin)
			{
				return;
			}
			TickMarksEnum tickMarks;
			if (major)
			{
				tickMarks = this.MajorTickValue;
			}
			else
			{
				tickMarks = this.MinorTickValue;
			}
			bool drawTicks = tickMarks != TickMarksEnum.None && !this.IsRadar();
			RectangleF textRect = RectangleF.Empty;
			Matrix rotation = null;
			Point center = this.Center();
			int tickLength = 0;
			if (!this.IsRadar())
			{
				int factor;
				if (major)
				{
					factor = MajorTickFactor;
				}
				else
				{
					factor = MinorTickFactor;
				}
				tickLength = this.l((double)this.LineWidth * ((double)factor + 0.5));
			}
			int direction;
			if (this.Area().GetXAxis().Reversed)
			{
				direction = 1;
			}
			else
			{
				direction = -1;
			}
			double startDegrees = this.CircularSettings().GetStartDegrees();
			if (startDegrees != 0)
			{
				rotation = new Matrix();
				rotation.RotateAt((float)((double)direction * startDegrees), base.c(center), MatrixOrder.Append);
			}
			string text = null;
			bool colored = false;
			if (!double.IsNaN(value) && !double.IsInfinity(value) && this.TickLabelsValue != TickLabelsEnum.None)
			{
				if (this.AnnotationMode == AnnotationMethodEnum.ValueLabels)
				{
					ValueLabel valueLabel = this.LabelItems.FindByValue(value, false);
					if (valueLabel != null)
					{
						if (!valueLabel.Color.IsEmpty)
						{
							((SolidBrush)brush).Color = valueLabel.Color;
							colored = true;
						}
						text = valueLabel.Text;
					}
				}
				else
				{
					text = this.Annotation.getAnnoFormatString(value);
				}
				if (text != null && text.Length > 0)
				{
					SizeF textSize = g.MeasureString(text, this.Style.Font);
					textRect = new RectangleF(PointF.Empty, textSize);
				}
			}
			bool reversed = this.Area().GetXAxis().Reversed;
			Point start = new Point(center.X - tickLength, center.Y + radius);
			Point end = start;
			end.X = start.X + tickLength + tickLength;
			if (drawTicks)
			{
				this.DrawTransformedLine(g, pen, start, end, rotation);
			}
			if (this.m_compass == BaseCompassEnum.South)
			{
				textRect.Location = base.c(end);
				startDegrees += 270.0;
			}
			start.Y = center.Y - radius;
			end.Y = start.Y;
			if (drawTicks)
			{
				this.DrawTransformedLine(g, pen, start, end, rotation);
			}
			if (this.m_compass == BaseCompassEnum.North)
			{
				textRect.Location = base.c(start);
				startDegrees += 90.0;
			}
			start.X = center.X + radius;
			end.X = start.X;
			start.Y = center.Y - tickLength;
			end.Y = center.Y + tickLength;
			if (drawTicks)
			{
				this.DrawTransformedLine(g, pen, start, end, rotation);
			}
			if (this.m_compass == BaseCompassEnum.East)
			{
				if (reversed)
				{
					textRect.Location = base.c(end);
				}
				else
				{
					textRect.Location = base.c(start);
				}
			}
			start.X = center.X - radius;
			end.X = start.X;
			if (drawTicks)
			{
				this.DrawTransformedLine(g, pen, start, end, rotation);
			}
			if (this.m_compass == BaseCompassEnum.West)
			{
				if (reversed)
				{
					textRect.Location = base.c(start);
				}
				else
				{
					textRect.Location = base.c(end);
				}
				startDegrees += 180.0;
			}
			if (!textRect.Location.IsEmpty)
			{
				if (rotation != null)
				{
					PointF[] locations = new PointF[]
					{
						textRect.Location
					};
					rotation.TransformPoints(locations);
					textRect.Location = locations[0];
				}
				startDegrees += 90.0;
				startDegrees %= 360.0;
				this.AlignPolarLabel(startDegrees, ref textRect);
				g.DrawString(text, this.Style.Font, brush, textRect.Location);
			}
			if (colored)
			{
				((SolidBrush)brush).Color = this.Style.ForeColor;
			}
			if (rotation != null)
			{
				rotation.Dispose();
			}
		}
		/// <summary>
		/// Screen points for circular X tick values on a circle of the given radius. Radar major
		/// points are spread evenly by index, so four groups over 360 fall at 0, 90, 180 and 270
		/// plus the start. Screen Y subtracts the sine, and Reversed flips X on radar and Y on
		/// polar. Minor radar points and null values give null.
		/// </summary>
		private Point[] GetCircularPoints(double[] values, bool major, bool radar, double radius, double start, double maximum, PointF center)
		{
			if (values == null || (!major && radar))
			{
				return null;
			}
			int count = values.Length;
			Point[] points = new Point[count];
			double angle = 0;
			double radians = 0;
			double dx = 0;
			double dy = 0;
			DataPoint point;
			for (int i = 0; i < count; i++)
			{
				if (major && radar)
				{
					angle = (double)i * (maximum / (double)count);
				}
				else
				{
					angle = values[i];
				}
				radians = angle + start;
				radians = this.CircularSettings().ToRadiansIfDegrees(radians);
				dx = radius * Math.Cos(radians);
				dy = radius * Math.Sin(radians);
				if (this.Reversed)
				{
					if (radar)
					{
						dx = -dx;
					}
					else
					{
						dy = -dy;
					}
				}
				point = new DataPoint(center);
				point.b(point.j() + dx);
				point.a(point.i() - dy);
				points[i] = point.h();
			}
			return points;
		}


		/// <summary>
		/// Draws a circular axis. The X axis draws spokes: minor grid lines not on major points,
		/// major grid lines, minor ticks and labelled major ticks. Value axes draw rings whose
		/// radius is the distance from the minimum times ScaleFactor, flipped when reversed. Minor
		/// rings equal to a major value or radius are skipped; Array.BinarySearch needs the value
		/// and radius arrays in ascending order. Pens from the grid styles may be null.
		/// </summary>
		protected void DrawContents(Graphics g, Rectangle bounds)
		{
			bool piRatio = this.ShowPiRatio();
			bool radar = this.IsRadar();
			Pen axisPen = new Pen(this.Style.ForeColor, (float)this.LineWidth);
			SolidBrush textBrush = new SolidBrush(this.Style.ForeColor);
			Pen majorPen = this.MajorGridStyle._createPen();
			Pen minorPen = this.MinorGridStyle._createPen();
			int index = 0;
			int count = 0;
			double value = 0;
			double radius = this.Bounds.Width / 2;
			PointF centerF = this.CenterFloat();
			Point center = this.Center();
			double[] majorValues = this.GetTickValues();
			double[] minorValues = this.GetMinorTickValues();
			this.annotationCount = 0;
			double maximum = this.CircularMaximum();
			double start = this.StartAngle();
			if (this.IsRadar())
			{
				// Radar spokes start a quarter turn further round, 90 for a 360 maximum.
				start += maximum / (double)4;
			}
			if (this.IsXAxis())
			{
				Point[] majorPoints = null;
				Point[] minorPoints = null;
				if (majorValues != null)
				{
					this.annotationCount = majorValues.Length;
					majorPoints = this.GetCircularPoints(majorValues, true, radar, radius, start, maximum, centerF);
				}
				if (minorValues != null)
				{
					minorPoints = this.GetCircularPoints(minorValues, false, radar, radius, start, maximum, centerF);
				}
				Point[] majorGridPoints = null;
				if (this.MajorGridStyle.Visible)
				{
					if ((this.MajorGridStyle.AutoSpace && majorPoints != null) || radar)
					{
						majorGridPoints = majorPoints;
						this.MajorGridStyle.c = this.MajorUnit();
					}
					else if (!this.MajorGridStyle.AutoSpace && this.MajorGridStyle.Spacing > 0)
					{
						double[] gridValues = this.GetTickPositions(this.MajorGridStyle.Spacing, true);
						majorGridPoints = this.GetCircularPoints(gridValues, false, radar, radius, start, maximum, centerF);
					}
				}
				if (this.MinorGridStyle.Visible && !radar)
				{
					Point[] minorGridPoints = null;
					if (this.MinorGridStyle.AutoSpace && minorPoints != null)
					{
						minorGridPoints = minorPoints;
						this.MinorGridStyle.c = this.MinorUnit();
					}
					else if (!this.MinorGridStyle.AutoSpace && this.MinorGridStyle.Spacing > 0)
					{
						double[] gridValues = this.GetTickPositions(this.MinorGridStyle.Spacing, false);
						minorGridPoints = this.GetCircularPoints(gridValues, false, radar, radius, start, maximum, centerF);
					}
					if (minorPen != null && minorGridPoints != null)
					{
						count = minorGridPoints.Length;
						for (index = 0; index < count; index++)
						{
							Point point = minorGridPoints[index];
							if (!this.ContainsPoint(point, majorGridPoints))
							{
								g.DrawLine(minorPen, center, point);
							}
						}
					}
				}
				if (majorPen != null && this.MajorGridStyle.Visible && majorGridPoints != null)
				{
					count = majorGridPoints.Length;
					for (index = 0; index < count; index++)
					{
						g.DrawLine(majorPen, center, majorGridPoints[index]);
					}
				}
				if (this.MinorTickValue != TickMarksEnum.None && minorPoints != null)
				{
					count = minorPoints.Length;
					for (index = 0; index < count; index++)
					{
						this.DrawRadialTick(textBrush, axisPen, g, minorPoints[index], double.NaN, false, majorPoints);
					}
				}
				if (majorPoints != null)
				{
					count = majorPoints.Length;
					for (index = 0; index < count; index++)
					{
						value = majorValues[index];
						if (piRatio && !radar && this.AnnotationMode != AnnotationMethodEnum.ValueLabels)
						{
							// Pi-ratio labels get the radian value as a count of eighths: pi over
							// 2 becomes 4.
							value = value / Math.PI * (double)PiDenominator;
						}
						this.DrawRadialTick(textBrush, axisPen, g, majorPoints[index], value, true, null);
					}
				}
			}
			else
			{
				int[] majorRadii = null;
				int[] minorRadii = null;
				if (majorValues != null)
				{
					count = majorValues.Length;
					majorRadii = new int[count];
					for (index = 0; index < count; index++)
					{
						value = majorValues[index] - this.CurrentMin;
						if (this.Reversed)
						{
							value = this.CurrentMax - this.CurrentMin - value;
						}
						majorRadii[index] = (int)Math.Round(value * this.ScaleFactor());
					}
				}
				if (minorValues != null)
				{
					count = minorValues.Length;
					minorRadii = new int[count];
					for (index = 0; index < count; index++)
					{
						value = minorValues[index] - this.CurrentMin;
						if (this.Reversed)
						{
							value = this.CurrentMax - this.CurrentMin - value;
						}
						minorRadii[index] = (int)Math.Round(value * this.ScaleFactor());
					}
				}
				double[] majorGridValues = null;
				int[] majorGridRadii = null;
				if (this.MajorGridStyle.Visible)
				{
					if (this.MajorGridStyle.AutoSpace && majorRadii != null)
					{
						majorGridValues = majorValues;
						majorGridRadii = majorRadii;
						this.MajorGridStyle.c = this.MajorUnit();
					}
					else if (!this.MajorGridStyle.AutoSpace && this.MajorGridStyle.Spacing > 0)
					{
						majorGridValues = this.GetTickPositions(this.MajorGridStyle.Spacing, true);
						count = majorGridValues.Length;
						majorGridRadii = new int[count];
						for (index = 0; index < count; index++)
						{
							value = majorGridValues[index] - this.CurrentMin;
							if (this.Reversed)
							{
								value = this.CurrentMax - this.CurrentMin - value;
							}
							majorGridRadii[index] = (int)Math.Round(value * this.ScaleFactor());
						}
					}
				}
				if (this.MinorGridStyle.Visible)
				{
					double[] minorGridValues = null;
					int[] minorGridRadii = null;
					if (this.MinorGridStyle.AutoSpace && minorRadii != null)
					{
						minorGridValues = minorValues;
						minorGridRadii = minorRadii;
						this.MinorGridStyle.c = this.MinorUnit();
					}
					else if (!this.MinorGridStyle.AutoSpace && this.MinorGridStyle.Spacing > 0)
					{
						minorGridValues = this.GetTickPositions(this.MinorGridStyle.Spacing, false);
						count = minorGridValues.Length;
						minorGridRadii = new int[count];
						for (index = 0; index < count; index++)
						{
							value = minorGridValues[index] - this.CurrentMin;
							if (this.Reversed)
							{
								value = this.CurrentMax - this.CurrentMin - value;
							}
							minorGridRadii[index] = (int)Math.Round(value * this.ScaleFactor());
						}
					}
					if (minorPen != null && minorGridRadii != null)
					{
						count = minorGridRadii.Length;
						for (index = 0; index < count; index++)
						{
							if (majorGridValues == null || Array.BinarySearch(majorGridValues, minorGridValues[index]) < 0)
							{
								int gridRadius = minorGridRadii[index];
								if (majorGridRadii == null || Array.BinarySearch(majorGridRadii, gridRadius) < 0)
								{
									int diameter = gridRadius + gridRadius;
									Rectangle circle = new Rectangle(center.X - gridRadius, center.Y - gridRadius, diameter, diameter);
									g.DrawEllipse(minorPen, circle);
								}
							}
						}
					}
				}
				if (majorPen != null && this.MajorGridStyle.Visible && majorGridRadii != null)
				{
					count = majorGridRadii.Length;
					for (index = 0; index < count; index++)
					{
						int gridRadius = majorGridRadii[index];
						int diameter = gridRadius + gridRadius;
						Rectangle circle = new Rectangle(center.X - gridRadius, center.Y - gridRadius, diameter, diameter);
						g.DrawEllipse(majorPen, circle);
					}
				}
				if (this.MinorTickValue != TickMarksEnum.None && minorRadii != null)
				{
					count = minorRadii.Length;
					for (index = 0; index < count; index++)
					{
						int tickRadius = minorRadii[index];
						if (majorRadii == null || Array.BinarySearch(majorRadii, tickRadius) < 0)
						{
							this.DrawCircularTick(textBrush, axisPen, g, tickRadius, double.NaN, false);
						}
					}
				}
				if (majorRadii != null)
				{
					count = majorRadii.Length;
					for (index = 0; index < count; index++)
					{
						this.DrawCircularTick(textBrush, axisPen, g, majorRadii[index], majorValues[index], true);
					}
				}
			}
			this.DrawAxis(g);
			if (minorPen != null)
			{
				minorPen.Dispose();
			}
			if (majorPen != null)
			{
				majorPen.Dispose();
			}
			textBrush.Dispose();
			axisPen.Dispose();
		}
		/// <summary>
		/// Draws a grid line shifted by the 3D offset and joins it to the unshifted line at one
		/// end. Shifted ends outside the plot fall back to the original coordinate, and the line is
		/// skipped when its shifted position leaves the plot.
		/// </summary>
		private void Draw3DGridLine(Graphics g, Pen pen, Point start, Point end, int offsetX, int offsetY)
		{
			ChartLayer plot = this.Area().GetPlot();
			if (this.IsVerticalAxis())
			{
				int shiftedStartX = start.X + offsetX;
				if (shiftedStartX < plot._left || shiftedStartX > plot._right)
				{
					shiftedStartX = start.X;
				}
				int shiftedEndX = end.X + offsetX;
				if (shiftedEndX < plot._left || shiftedEndX > plot._right)
				{
					shiftedEndX = end.X;
				}
				int shiftedY = start.Y + offsetY;
				if (shiftedY > plot._top && shiftedY < plot._bottom)
				{
					g.DrawLine(pen, shiftedStartX, shiftedY, shiftedEndX, shiftedY);
					if (offsetX < 0)
					{
						g.DrawLine(pen, end.X, end.Y, shiftedEndX, shiftedY);
					}
					else
					{
						g.DrawLine(pen, start.X, start.Y, shiftedStartX, shiftedY);
					}
				}
			}
			else
			{
				int shiftedStartY = start.Y + offsetY;
				if (shiftedStartY < plot._top || shiftedStartY > plot._bottom)
				{
					shiftedStartY = start.Y;
				}
				int shiftedEndY = end.Y + offsetY;
				if (shiftedEndY < plot._top || shiftedEndY > plot._bottom)
				{
					shiftedEndY = end.Y;
				}
				int shiftedX = start.X + offsetX;
				if (shiftedX > plot._left && shiftedX < plot._right)
				{
					g.DrawLine(pen, shiftedX, shiftedStartY, shiftedX, shiftedEndY);
					if (offsetY < 0)
					{
						g.DrawLine(pen, end.X, end.Y, shiftedX, shiftedEndY);
					}
					else
					{
						g.DrawLine(pen, start.X, start.Y, shiftedX, shiftedStartY);
					}
				}
			}
		
		}
		/// <summary>
		/// Whole-number percent; a format error falls back to the default text of the value.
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
		/// Marker outline for triangle and arrow labels; any other appearance, custom included,
		/// gives null.
		/// </summary>
		private PointF[] GetMarkerPolygon(ValueLabel label, float position)
		{
			switch (label.Appearance)
			{
				case ValueLabelAppearanceEnum.TriangleMarker:
				{
					return this.b(label, position);
				}
				case ValueLabelAppearanceEnum.ArrowMarker:
				{
					return this.a(label, position);
				}
			}
			return null;
		}

		/// <summary>
		/// Custom markers are painted by the label's own draw-marker event with its marker
		/// rectangle; built-in shapes are filled.
		/// </summary>
		private void DrawMarker(Graphics g, SolidBrush brush, ValueLabel label, float position)
		{
			if (label.Appearance == ValueLabelAppearanceEnum.CustomMarker)
			{
				this.c(label, position);
				PaintEventArgs paintEventArgs = new PaintEventArgs(g, label.MarkerRectangle);
				label.OnDrawMarker(this, paintEventArgs);
				return;
			}
			PointF[] polygon = this.GetMarkerPolygon(label, position);
			if (polygon != null)
			{
				g.FillPolygon(brush, polygon);
			}
		}
		/// <summary>
		/// Largest marker size among labels in range that have a visible appearance; 0 in Values
		/// mode.
		/// </summary>
		private int GetMaxMarkerSize()
		{
			int size = 0;
			if (this.AnnotationMode != AnnotationMethodEnum.Values)
			{
				foreach (ValueLabel current in this.LabelItems)
				{
					if (current.Value >= this.CurrentMin && current.Value <= this.CurrentMax && current.Appearance != ValueLabelAppearanceEnum.None && current.MarkerSize > size)
					{
						size = current.MarkerSize;
					}
				}
			}
			return size;
		}
		/// <summary>
		/// Draws each value label in range with its marker and optional grid line. The integer
		/// position is shifted by a LineWidth-based amount, and both positions add the 3D offset
		/// when the axis is shifted. In Mixed mode a plain label draws a tick-sized mark. A label
		/// colour changes the shared brush and is reset after the label. Grid lines take the major
		/// grid's thickness and pattern.
		/// </summary>
		private void DrawValueLabels(Graphics g, SolidBrush brush, Rectangle bounds, Rectangle labelRect, bool horizontal, bool is3D, int offsetX, int offsetY)
		{
			foreach (ValueLabel current in this.LabelItems)
			{
				if (current.Value >= this.CurrentMin && current.Value <= this.CurrentMax)
				{
					int position = this.ToPixelCeiling(current.Value) - base.i(this.LineWidth);
					if (is3D && this.shiftedFor3D)
					{
						if (this.IsVerticalAxis())
						{
							position += offsetY;
						}
						else
						{
							position += offsetX;
						}
					}
					if (horizontal)
					{
						labelRect.X = position;
					}
					else
					{
						labelRect.Y = position;
					}
					if (this.AnnotationMode == AnnotationMethodEnum.Mixed && current.Appearance == ValueLabelAppearanceEnum.None && labelRect.Width != 0 && labelRect.Height != 0)
					{
						g.FillRectangle(brush, labelRect);
					}
					if (!current.Color.IsEmpty)
					{
						brush.Color = current.Color;
					}
					float exactPosition = this.ToPixelFloat(current.Value);
					if (is3D && this.shiftedFor3D)
					{
						if (this.IsVerticalAxis())
						{
							exactPosition += (float)offsetY;
						}
						else
						{
							exactPosition += (float)offsetX;
						}
					}
					if (current.Appearance != ValueLabelAppearanceEnum.None)
					{
						this.DrawMarker(g, brush, current, exactPosition);
					}
					this.DrawValueLabel(g, bounds, brush, current, labelRect);
					if (current.GridLine)
					{
						Pen pen = new Pen(brush);
						pen.Width = (float)this.MajorGrid().Thickness;
						if (this.MajorGrid().Pattern != LinePatternEnum.None)
						{
							pen.DashStyle = (DashStyle)this.MajorGrid().Pattern;
						}
						if (is3D)
						{
							if (horizontal)
							{
								this.Draw3DGridLine(g, pen, new Point(position, this.OwnerArea().GetPlot()._top), new Point(position, this.OwnerArea().GetPlot()._bottom), offsetX, offsetY);
							}
							else
							{
								this.Draw3DGridLine(g, pen, new Point(this.OwnerArea().GetPlot()._left, position), new Point(this.OwnerArea().GetPlot()._right, position), offsetX, offsetY);
							}
						}
						else if (horizontal)
						{
							g.DrawLine(pen, exactPosition, (float)this.OwnerArea().GetPlot()._top, exactPosition, (float)this.OwnerArea().GetPlot()._bottom);
						}
						else
						{
							g.DrawLine(pen, (float)this.OwnerArea().GetPlot()._left, exactPosition, (float)this.OwnerArea().GetPlot()._right, exactPosition);
						}
						pen.Dispose();
					}
					if (!current.Color.IsEmpty)
					{
						brush.Color = this.Style.ForeColor;
					}
				}
			}
		}
		internal int MouseHookCount()
		{
			return this.mouseHookCount;
		}
		/// <summary>
		/// Subscribes to the chart's mouse events when the count rises from 0 and unsubscribes when
		/// it falls to 0; needs a chart at those transitions.
		/// </summary>
		internal void MouseHookCount(int count)
		{
			if (this.mouseHookCount == 0 && count > 0)
			{
				this.Chart().MouseMove += new MouseEventHandler(this.OnMouseMove);
				this.Chart().MouseDown += new MouseEventHandler(this.OnMouseDown);
				this.Chart().MouseUp += new MouseEventHandler(this.OnMouseUp);
			}
			else if (this.mouseHookCount > 0 && count == 0)
			{
				this.Chart().MouseMove -= new MouseEventHandler(this.OnMouseMove);
				this.Chart().MouseDown -= new MouseEventHandler(this.OnMouseDown);
				this.Chart().MouseUp -= new MouseEventHandler(this.OnMouseUp);
			}
			this.mouseHookCount = count;
		}
		/// <summary>
		/// Starts dragging the first moveable label whose marker or text contains the press inside
		/// the axis. The cursor is snapped to the middle of the hit rectangle along the axis so the
		/// drag starts from the label's position.
		/// </summary>
		private void OnMouseDown(object sender, MouseEventArgs e)
		{
			if (this._rect.Contains(e.X, e.Y))
			{
				foreach (ValueLabel valueLabel in this.ValueLabels())
				{
					if (valueLabel.Moveable)
					{
						Rectangle markerRectangle = valueLabel.MarkerRectangle;
						Rectangle textRectangle = valueLabel.Rectangle;
						bool onMarker = markerRectangle.Contains(e.X, e.Y);
						bool onText = textRectangle.Contains(e.X, e.Y);
						if (onMarker || onText)
						{
							Rectangle hit = onMarker ? markerRectangle : textRectangle;
							Point point = this.Chart().PointToClient(global::System.Windows.Forms.Cursor.Position);
							if (this.IsVerticalAxis())
							{
								point.Y = hit.Y + hit.Height / 2;
							}
							else
							{
								point.X = hit.X + hit.Width / 2;
							}
							global::System.Windows.Forms.Cursor.Position = this.Chart().PointToScreen(point);
							this.movingLabel = valueLabel;
							this.Chart().x();
							break;
						}
					}
				}
			}
		}
		/// <summary>
		/// Ends a drag. The pixel is turned back into a value by inverting value times ScaleFactor
		/// plus PixelOffset: with the earlier vertical example, Y 150 gives (150 - 250) / -2 = 50.
		/// Log axes convert back from the exponent, and the result is clamped to the range. The
		/// label is detached before its Value is set.
		/// </summary>
		private void OnMouseUp(object sender, MouseEventArgs e)
		{
			if (this.movingLabel != null)
			{
				double value = 0;
				int offsetX = 0;
				int offsetY = 0;
				bool is3D = this.Area().GetPlotDirect().Is3DActive();
				if (is3D && this.shiftedFor3D)
				{
					offsetX = (int)this.Area().GetPlotDirect().view3D.DeltaX;
					offsetY = (int)this.Area().GetPlotDirect().view3D.DeltaY;
				}
				if (this.IsVerticalAxis())
				{
					value = ((double)(e.Y - offsetY) - this.PixelOffset()) / this.ScaleFactor();
				}
				else
				{
					value = ((double)(e.X - offsetX) - this.PixelOffset()) / this.ScaleFactor();
				}
				if (this.LogarithmicFlag)
				{
					value = this.FromLogScale(value);
				}
				if (value < this.CurrentMin)
				{
					value = this.CurrentMin;
				}
				else if (value > this.CurrentMax)
				{
					value = this.CurrentMax;
				}
				this.lineStart = Point.Empty;
				this.lineEnd = Point.Empty;
				ValueLabel valueLabel = this.movingLabel;
				this.movingLabel = null;
				this.Chart().w();
				valueLabel.Value = value;
			}
		}

		/// <summary>
		/// Updates the rubber-band line during a drag. The line is clamped to the plot, or to the
		/// axis in 3D, and nothing happens while its position is unchanged. The previous line and
		/// marker outline are erased by redrawing them reversibly, then the new ones are drawn and
		/// remembered in screen coordinates.
		/// </summary>
		private void OnMouseMove(object sender, MouseEventArgs e)
		{
			if (this.movingLabel != null)
			{
				int offsetX = 0;
				int offsetY = 0;
				bool is3D = this.Area().GetPlotDirect().Is3DActive();
				if (is3D)
				{
					offsetX = (int)this.Area().GetPlotDirect().view3D.DeltaX;
					offsetY = (int)this.Area().GetPlotDirect().view3D.DeltaY;
				}
				global::System.Windows.Forms.Control control = this.Chart();
				PointF[] marker = null;
				Point start = Point.Empty;
				Point end = Point.Empty;
				ChartLayer plot = this.Area().GetPlot();
				int left = plot._left;
				int right = plot._right;
				int top = plot._top;
				int bottom = plot._bottom;
				if (this.IsVerticalAxis())
				{
					if (is3D)
					{
						top = this.Bounds.Top;
						bottom = this.Bounds.Bottom;
					}
					int y = e.Y;
					if (y < top)
					{
						y = top;
					}
					if (y > bottom)
					{
						y = bottom;
					}
					start.Y = (end.Y = y);
					start.X = left;
					end.X = right;
				}
				else
				{
					if (is3D)
					{
						left = this.Bounds.Left;
						right = this.Bounds.Right;
					}
					int x = e.X;
					if (x < left)
					{
						x = left;
					}
					if (x > right)
					{
						x = right;
					}
					start.X = (end.X = x);
					start.Y = top;
					end.Y = bottom;
				}
				int position = this.IsVerticalAxis() ? start.Y : start.X;
				if (position == this.lastDragPosition)
				{
					return;
				}
				if (!this.lineStart.IsEmpty && !this.lineEnd.IsEmpty)
				{
					if (is3D)
					{
						// The stored ends are screen points, but DrawReversible3DLine expects
						// client points and converts them itself.
						this.lineStart = control.PointToClient(this.lineStart);
						this.lineEnd = control.PointToClient(this.lineEnd);
						this.DrawReversible3DLine(this.lineStart, this.lineEnd, offsetX, offsetY);
					}
					else
					{
						ControlPaint.DrawReversibleLine(this.lineStart, this.lineEnd, plot.Style.BackColor);
					}
					marker = this.GetMarkerPolygon(this.movingLabel, (float)this.lastDragPosition);
					if (marker != null)
					{
						// The marker polygon is outlined edge by edge, starting with the edge from
						// the last vertex to the first.
						for (int i = 0; i < marker.Length; i++)
						{
							if (i == 0)
							{
								this.lineStart = control.PointToScreen(Point.Round(marker[marker.Length - 1]));
							}
							else
							{
								this.lineStart = control.PointToScreen(Point.Round(marker[i - 1]));
							}
							this.lineEnd = control.PointToScreen(Point.Round(marker[i]));
							ControlPaint.DrawReversibleLine(this.lineStart, this.lineEnd, ((baseChartRect)this.Area()).Style.BackColor);
						}
					}
				}
				this.lastDragPosition = position;
				if (is3D)
				{
					this.DrawReversible3DLine(start, end, offsetX, offsetY);
					start = control.PointToScreen(start);
					end = control.PointToScreen(end);
				}
				else
				{
					start = control.PointToScreen(start);
					end = control.PointToScreen(end);
					ControlPaint.DrawReversibleLine(start, end, plot.Style.BackColor);
				}
				this.lineStart = start;
				this.lineEnd = end;
				marker = this.GetMarkerPolygon(this.movingLabel, (float)this.lastDragPosition);
				if (marker != null)
				{
					for (int i = 0; i < marker.Length; i++)
					{
						if (i == 0)
						{
							start = control.PointToScreen(Point.Round(marker[marker.Length - 1]));
						}
						else
						{
							start = control.PointToScreen(Point.Round(marker[i - 1]));
						}
						end = control.PointToScreen(Point.Round(marker[i]));
						ControlPaint.DrawReversibleLine(start, end, ((baseChartRect)this.Area()).Style.BackColor);
					}
				}
			}
		}
		/// <summary>
		/// Reversible counterpart of Draw3DGridLine in screen coordinates: it draws the shifted
		/// line and the connector to one end. The depth offset along the line is added only when
		/// the axis itself is not already shifted.
		/// </summary>
		private void DrawReversible3DLine(Point start, Point end, int offsetX, int offsetY)
		{
			ChartLayer plot = this.Area().GetPlot();
			global::System.Drawing.Color backColor = plot.Style.BackColor;
			global::System.Windows.Forms.Control control = this.Chart();
			if (this.IsVerticalAxis())
			{
				int shiftedStartX = start.X + offsetX;
				if (shiftedStartX < plot._left || shiftedStartX > plot._right)
				{
					shiftedStartX = start.X;
				}
				int shiftedEndX = end.X + offsetX;
				if (shiftedEndX < plot._left || shiftedEndX > plot._right)
				{
					shiftedEndX = end.X;
				}
				int y = start.Y;
				if (!this.shiftedFor3D)
				{
					y += offsetY;
				}
				if (y > plot._top && y < plot._bottom)
				{
					Point lineFrom = new Point(shiftedStartX, y);
					Point lineTo = new Point(shiftedEndX, y);
					lineFrom = control.PointToScreen(lineFrom);
					lineTo = control.PointToScreen(lineTo);
					ControlPaint.DrawReversibleLine(lineFrom, lineTo, backColor);
					if (offsetX < 0)
					{
						lineTo = new Point(shiftedEndX, y);
						if (this.shiftedFor3D)
						{
							end.Y -= offsetY;
						}
						lineFrom = control.PointToScreen(end);
						lineTo = control.PointToScreen(lineTo);
						ControlPaint.DrawReversibleLine(lineFrom, lineTo, backColor);
					}
					else
					{
						lineTo = new Point(shiftedStartX, y);
						if (this.shiftedFor3D)
						{
							start.Y -= offsetY;
						}
						lineFrom = control.PointToScreen(start);
						lineTo = control.PointToScreen(lineTo);
						ControlPaint.DrawReversibleLine(lineFrom, lineTo, backColor);
					}
				}
			}
			else
			{
				int shiftedStartY = start.Y + offsetY;
				if (shiftedStartY < plot._top || shiftedStartY > plot._bottom)
				{
					shiftedStartY = start.Y;
				}
				int shiftedEndY = end.Y + offsetY;
				if (shiftedEndY < plot._top || shiftedEndY > plot._bottom)
				{
					shiftedEndY = end.Y;
				}
				int x = start.X;
				if (!this.shiftedFor3D)
				{
					x += offsetX;
				}
				if (x > plot._left && x < plot._right)
				{
					Point lineFrom = new Point(x, shiftedStartY);
					Point lineTo = new Point(x, shiftedEndY);
					lineFrom = control.PointToScreen(lineFrom);
					lineTo = control.PointToScreen(lineTo);
					ControlPaint.DrawReversibleLine(lineFrom, lineTo, backColor);
					if (offsetY < 0)
					{
						lineTo = new Point(x, shiftedEndY);
						if (this.shiftedFor3D)
						{
							end.X -= offsetX;
						}
						lineFrom = control.PointToScreen(end);
						lineTo = control.PointToScreen(lineTo);
						ControlPaint.DrawReversibleLine(lineFrom, lineTo, backColor);
					}
					else
					{
						lineTo = new Point(x, shiftedStartY);
						if (this.shiftedFor3D)
						{
							start.X -= offsetX;
						}
						lineFrom = control.PointToScreen(start);
						lineTo = control.PointToScreen(lineTo);
						ControlPaint.DrawReversibleLine(lineFrom, lineTo, backColor);
					}
				}
			}
		}
		public AxisScrollBar ScrollBar()
		{
			return this.scrollBar;
		}
		public void ScrollBar(AxisScrollBar bar)
		{
			this.scrollBar = bar;
		}
		/// <summary>
		/// Positions and paints the axis scroll bar; log axes never get one. Near puts the strip on
		/// the plot side of the axis, Far on the outer edge, and Center just past the space the
		/// axis had at the start of layout.
		/// </summary>
		private void LayoutScrollBar(Graphics g, int x, int y, int width, int height)
		{
			if (this.scrollBar.Visible && !this.Logarithmic())
			{
				this.scrollBar.Parent = this.Chart();
				this.scrollBar.Axis = this;
				Rectangle rectangle = Rectangle.Empty;
				if (this.IsVerticalAxis())
				{
					rectangle.Y = y;
					rectangle.Height = height;
					rectangle.Width = this.scrollBar.Size;
					switch (m_compass)
					{
						case BaseCompassEnum.West:
						{
							switch (this.scrollBar.Alignment)
							{
								case StringAlignment.Near:
								{
									rectangle.X = this.m_location.X + this.m_size.Width - this.scrollBar.Size;
									break;
								}
								case StringAlignment.Center:
								{
									rectangle.X = this.m_location.X + this.previousSize.Width;
									break;
								}
								case StringAlignment.Far:
								{
									rectangle.X = this.m_location.X;
									break;
								}
							}
							break;
						}
						case BaseCompassEnum.East:
						{
							switch (this.scrollBar.Alignment)
							{
								case StringAlignment.Near:
								{
									rectangle.X = this.m_location.X;
									break;
								}
								case StringAlignment.Center:
								{
									rectangle.X = this.m_location.X + this.m_size.Width - this.previousSize.Width - this.scrollBar.Size;
									break;
								}
								case StringAlignment.Far:
								{
									rectangle.X = this.m_location.X + this.m_size.Width - this.scrollBar.Size;
									break;
								}
							}
							break;
						}
					}
				}
				else
				{
					rectangle.X = x;
					rectangle.Width = width;
					rectangle.Height = this.scrollBar.Size;
					switch (this.m_compass)
					{
						case BaseCompassEnum.South:
						{
							switch (this.scrollBar.Alignment)
							{
								case StringAlignment.Near:
								{
									rectangle.Y = this.m_location.Y;
									break;
								}
								case StringAlignment.Center:
								{
									rectangle.Y = this.m_location.Y + this.m_size.Height - this.scrollBar.Size - this.previousSize.Height;
									break;
								}
								case StringAlignment.Far:
								{
									rectangle.Y = this.m_location.Y + this.m_size.Height - this.scrollBar.Size;
									break;
								}
							}
							break;
						}
						case BaseCompassEnum.North:
						{
							switch (this.scrollBar.Alignment)
							{
								case StringAlignment.Near:
								{
									rectangle.Y = this.m_location.Y + this.m_size.Height - this.scrollBar.Size;
									break;
								}
								case StringAlignment.Center:
								{
									rectangle.Y = this.m_location.Y + this.previousSize.Height;
									break;
								}
								case StringAlignment.Far:
								{
									rectangle.Y = this.m_location.Y;
									break;
								}
							}
							break;
						}
					}
				}
				this.scrollBar.IsVertical = this.IsVerticalAxis();
				this.scrollBar.LayoutParts(rectangle);
				this.scrollBar.Paint(g);
			}
		}


		/// <summary>
		/// True only when a scroll bar exists, responds to keys and is visible.
		/// </summary>
		internal bool HasScrollBar()
		{
			return this.scrollBar != null && this.scrollBar.ScrollKeys != AxisScrollKeyEnum.None && this.scrollBar.IsVisible;
		}

	}

}
