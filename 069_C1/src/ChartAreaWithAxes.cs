/*
 * Lays out and paints a chart area that holds one plot panel and three axes (X, Y, Y2), each built
 * on its own named sub-style of the area's style. Draw finds the plot rectangle in two loops of at
 * most five passes each. The first loop places Y, then Y2, then X, and moves the rectangle's edges
 * inward while a pending rectangle reaches past the original limits. The second loop places the
 * axes again inside the result until their extents stop changing. Each axis length is capped at
 * 95% of the space available, and the cap is shared between Y and Y2 in proportion when both are
 * active. Hit tests try the plot panel, then Y2, Y, X and finally the base area.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Drawing2D;
using C1.Win.DorviRoBase;
using C1.Win.DorviRo;

[TypeConverter(typeof(C1.Win.DorviRoBase.dorviRoTypeConverter))]
internal class ChartAreaWithAxes : baseChartArea, iChartRect
{

	/// <summary>
	/// Sub-style registered under "PlotArea"; setStyle rebinds it to each new area style.
	/// </summary>
	private baseChartStyle plotAreaStyle;

	private ChartPanel plotArea;

	private baseChartStyle axisXStyle;

	private ChartAxis axisX;

	private baseChartStyle axisYStyle;

	private ChartAxis axisY;

	private baseChartStyle axisY2Style;

	private ChartAxis axisY2;

	private AxesCollection axes;

	/// <summary>
	/// When true, each axis's compass has been toggled, and the one-pixel widening in AdjustRect
	/// and InflateSecondary moves to the other dimension.
	/// </summary>
	private bool inverted;

	internal DataBounds extraLayout;

	/// <summary>
	/// Cleared at the start of each first-loop pass in Draw; if something sets it while the axes
	/// are positioned, Draw uses it to pull the layout rectangle back inside its limits.
	/// </summary>
	internal Rectangle pendingRect = Rectangle.Empty;

	/// <summary>
	/// The plot panel and all three axes are built before AxesCollection, so the collection is
	/// given an area whose axes already exist; the axis styles get transparent backgrounds.
	/// </summary>
	internal ChartAreaWithAxes(baseChartStyle style, DorviRo chart) : base(style, chart)
	{
		this.plotAreaStyle = new baseChartStyle(base.AddStyle("PlotArea"));
		this.plotArea = new ChartPanel(this.plotAreaStyle, this, chart);
		this.axisXStyle = new baseChartStyle(base.AddStyle("AxisX"));
		this.axisXStyle.BackColor = System.Drawing.Color.Transparent;
		this.axisYStyle = new baseChartStyle(base.AddStyle("AxisY"));
		this.axisYStyle.BackColor = System.Drawing.Color.Transparent;
		this.axisY2Style = new baseChartStyle(base.AddStyle("AxisY2"));
		this.axisY2Style.BackColor = System.Drawing.Color.Transparent;
		this.axisX = new ChartAxis(this.axisXStyle, this, C1.Win.DorviRo.AxisIdEnum.X);
		this.axisY = new ChartAxis(this.axisYStyle, this, C1.Win.DorviRo.AxisIdEnum.Y);
		this.axisY2 = new ChartAxis(this.axisY2Style, this, C1.Win.DorviRo.AxisIdEnum.Y2);
		this.axes = new AxesCollection(this);
	}

	/// <summary>
	/// Rebinds the four sub-styles to the new style's utilStyle after the base class has taken the
	/// style.
	/// </summary>
	internal override void setStyle(C1.Win.DorviRoBase.baseChartStyle style)
	{
		base.setStyle(style);
		this.plotAreaStyle.RebindStyle(style.utilStyle());
		this.axisXStyle.RebindStyle(style.utilStyle());
		this.axisYStyle.RebindStyle(style.utilStyle());
		this.axisY2Style.RebindStyle(style.utilStyle());
	}

	/// <summary>
	/// Passes the new context on to the plot panel and to every axis, so no child keeps the old
	/// one.
	/// </summary>
	internal override void replaceContext(baseChartStyle style)
	{
		base.replaceContext(style);
		this.plotArea.replaceContext(style);
		this.axisX.replaceContext(style);
		this.axisY.replaceContext(style);
		this.axisY2.replaceContext(style);
	}

	internal DorviRo GetChart()
	{
		return (DorviRo) this.m_owner;
	}

	internal ChartPanel GetPlotAreaCore()
	{
		return this.plotArea;
	}
	/// <summary>
	/// Packs the X and Y scale factors, then the X and Y screen offsets, into one RectangleD in
	/// that order.
	/// </summary>
	internal virtual RectangleD GetLayout()
	{
		return new RectangleD(this.axisX.ScaleFactor(), this.axisY.ScaleFactor(), this.axisX.ScreenOffset(), this.axisY.ScreenOffset());
	}

	public virtual ChartPanel GetPlotArea()
	{
		return this.plotArea;
	}

	/// <summary>
	/// Only stores the reference and raises NotifyChanges; the same holds for every axis setter
	/// below.
	/// </summary>
	public virtual void SetPlotArea(ChartPanel value)
	{
		this.plotArea = value;
		base.NotifyChanges();
	}

	public virtual ChartAxis GetAxisX()
	{
		return this.axisX;
	}

	public virtual void SetAxisX(ChartAxis value)
	{
		this.axisX = value;
		base.NotifyChanges();
	}

	public virtual ChartAxis GetAxisY()
	{
		return this.axisY;
	}

	public virtual void SetAxisY(ChartAxis value)
	{
		this.axisY = value;
		base.NotifyChanges();
	}

	public virtual ChartAxis GetAxisY2()
	{
		return this.axisY2;
	}

	public virtual void SetAxisY2(ChartAxis value)
	{
		this.axisY2 = value;
		base.NotifyChanges();
	}

	public virtual AxesCollection GetAxes()
	{
		return this.axes;
	}

	public bool GetInverted()
	{
		return this.inverted;
	}
	/// <summary>
	/// The compasses are toggled only when the value really changes, so a repeated call with the
	/// same value doesn't flip them back; NotifyChanges runs in both cases.
	/// </summary>
	public void SetInverted(bool value)
	{
		if (this.inverted != value)
		{
			this.inverted = value;
			this.axisX.ToggleCompass(this.inverted);
			this.axisY.ToggleCompass(this.inverted);
			this.axisY2.ToggleCompass(this.inverted);
		}
		base.NotifyChanges();
	}

	/// <summary>
	/// True when any of the three axes reports this side through Compass2; the three checks that
	/// follow do the same for the other sides.
	/// </summary>
	internal bool HasEastCompass()
	{
		return this.axisX.Compass2() == C1.Win.DorviRo.CompassEnum.East || this.axisY.Compass2() == C1.Win.DorviRo.CompassEnum.East || this.axisY2.Compass2() == C1.Win.DorviRo.CompassEnum.East;
	}
	internal bool HasWestCompass()
	{
		return this.axisX.Compass2() == C1.Win.DorviRo.CompassEnum.West || this.axisY.Compass2() == C1.Win.DorviRo.CompassEnum.West || this.axisY2.Compass2() == C1.Win.DorviRo.CompassEnum.West;
	}
	internal bool HasNorthCompass()
	{
		return this.axisX.Compass2() == C1.Win.DorviRo.CompassEnum.North || this.axisY.Compass2() == C1.Win.DorviRo.CompassEnum.North || this.axisY2.Compass2() == C1.Win.DorviRo.CompassEnum.North;
	}
	internal bool HasSouthCompass()
	{
		return this.axisX.Compass2() == C1.Win.DorviRo.CompassEnum.South || this.axisY.Compass2() == C1.Win.DorviRo.CompassEnum.South || this.axisY2.Compass2() == C1.Win.DorviRo.CompassEnum.South;
	}
	/// <summary>
	/// Decides whether Draw lays out axes at all. The group at index 0 qualifies just by being an
	/// axis type, while later groups must also be neither Polar nor Radar; for example, a lone
	/// Polar axis-type group still returns true.
	/// </summary>
	internal bool HasCartesianAxisGroup()
	{
		bool flag = false;
		for (int i = 0; i < this.GetChart().ChartGroups.Count; i++)
		{
			C1.Win.DorviRo.ChartGroup chartGroup = this.GetChart().ChartGroups[i];
			if (chartGroup.isAxisType && (i <= 0 || (chartGroup.ChartType != C1.Win.DorviRo.Chart2DTypeEnum.Polar && chartGroup.ChartType != C1.Win.DorviRo.Chart2DTypeEnum.Radar)))
			{
				flag = true;
				break;
			}
		}
		return flag;
	}

	/// <summary>
	/// Moves X one pixel left and adds two pixels to the width, or to the height when inverted. For
	/// example, (10,20,100,50) becomes (9,20,102,50), or (9,20,100,52) when inverted.
	/// </summary>
	private Rectangle AdjustRect(int x, int y, int width, int height)
	{
		Rectangle rectangle = new Rectangle(x - 1, y, width, height);
		if (this.inverted)
		{
			rectangle.Height += 2;
		}
		else
		{
			rectangle.Width += 2;
		}
		return rectangle;
	}
	internal Rectangle AdjustRect(Rectangle rect)
	{
		return this.AdjustRect(rect.X, rect.Y, rect.Width, rect.Height);
	}
	private Rectangle InflatePrimary(Rectangle rect)
	{
		if (!rect.Size.IsEmpty)
		{
			if (this.inverted)
			{
				rect.Inflate(0, 1);
			}
			else
			{
				rect.Inflate(1, 0);
			}
		}
		return rect;
	}
	/// <summary>
	/// Grows the rectangle by one pixel on each side across the primary direction: vertically when
	/// not inverted, horizontally when inverted. For example, (0,0,100,50) becomes (0,-1,100,52).
	/// An empty size is returned unchanged.
	/// </summary>
	private Rectangle InflateSecondary(Rectangle rect)
	{
		if (!rect.Size.IsEmpty)
		{
			if (this.inverted)
			{
				rect.Inflate(1, 0);
			}
			else
			{
				rect.Inflate(0, 1);
			}
		}
		return rect;
	}

	/// <summary>
	/// Fixes an axis's length along its own direction: width for a horizontal axis, height for a
	/// vertical one. The other dimension is kept from m_size, and the default size gets -1 there.
	/// Values below -1 are clamped to -1, which Draw uses to clear the fixed lengths before layout.
	/// </summary>
	private void SetAxisExtent(ChartAxis axis, int extent)
	{
		int defaultWidth = -1;
		int defaultHeight = -1;
		int width = 0;
		int height = 0;
		if (extent < -1)
		{
			extent = -1;
		}
		if (axis.IsHorizontal())
		{
			defaultWidth = extent;
			width = extent;
			height = axis.m_size.Height;
		}
		else
		{
			defaultHeight = extent;
			height = extent;
			width = axis.m_size.Width;
		}
		axis.m_sizeDefault = new Size(defaultWidth, defaultHeight);
		axis.m_size = new Size(width, height);
	}
	/// <summary>
	/// Integer 95% of the width or height; for example, a width of 203 gives 203*95/100 = 192.
	/// </summary>
	private int GetMaxExtent(bool horizontal, Rectangle rect)
	{
		int result;
		if (horizontal)
		{
			result = rect.Width * 95 / 100;
		}
		else
		{
			result = rect.Height * 95 / 100;
		}
		return result;
	}
	/// <summary>
	/// Acts only when both Y axes are active. For example, extents of 60 and 60 in a rect with a
	/// cap of 95 give a total of 120 and a factor of about 0.79, so each axis is set to 47. It
	/// returns true only when it shrank them, and Draw then records these fixed extents.
	/// </summary>
	private bool FitYAxes(Graphics g, Rectangle rect)
	{
		bool result = false;
		if (this.axisY.AnnotationFormatter() && this.axisY2.AnnotationFormatter())
		{
			this.axisY.AutoPosition(g, rect);
			int yExtent = this.axisY.ExtentSize();
			this.axisY2.AutoPosition(g, rect);
			int y2Extent = this.axisY2.ExtentSize();
			int maxExtent = this.GetMaxExtent(this.axisY.IsHorizontal(), rect);
			float total = (float) (yExtent + y2Extent);
			if (total > (float)maxExtent)
			{
				total = (float) maxExtent / total;
				yExtent = (int) (total * (float) yExtent);
				y2Extent = (int) (total * (float) y2Extent);
				this.SetAxisExtent(this.axisY, yExtent);
				this.SetAxisExtent(this.axisY2, y2Extent);
				result = true;
			}
		}
		return result;
	}
	/// <summary>
	/// Reports the X axis's current length through extent. When that length is over the cap, it
	/// fixes the axis to the cap and positions it again inside AdjustRect(bounds). The second loop
	/// compares the returned extent with the next measurement to detect change.
	/// </summary>
	private void FitAxisX(Graphics g, ref int extent, Rectangle bounds, ref Rectangle axisRect)
	{
		if (this.axisX.IsHorizontal())
		{
			extent = this.axisX._width;
		}
		else
		{
			extent = this.axisX._height;
		}
		int maxExtent = this.GetMaxExtent(this.axisX.IsHorizontal(), bounds);
		if (extent > maxExtent)
		{
			extent = maxExtent;
			this.SetAxisExtent(this.axisX, extent);
			axisRect = this.AdjustRect(bounds.X, bounds.Y, bounds.Width, bounds.Height);
			this.axisX.AutoPosition(g, axisRect);
		}
	}
	/// <summary>
	/// Clamps the axis to the cap and returns true, so the caller can restart its pass with the new
	/// length.
	/// </summary>
	private bool LimitAxisExtent(ChartAxis axis, Rectangle bounds)
	{
		bool result = false;
		int extent = axis.ExtentSize();
		int maxExtent = this.GetMaxExtent(axis.IsHorizontal(), bounds);
		if (extent > maxExtent)
		{
			this.SetAxisExtent(axis, maxExtent);
			result = true;
		}
		return result;
	}

	public override void Draw(Graphics g, Rectangle bounds)
	{
		if (!base.Visible)
		{
			return;
		}
		base.Draw(g, bounds);
		Rectangle rect = new Rectangle(this.m_location, this.m_size);
		rect = this.m_ChartStyle.GetInnermostRect(rect);
		// A title that isn't centered both ways is carved out of rect. Compass, border sizing and
		// margin are overridden for the measurement so that only the text is sized, then restored.
		if (this.m_text.Length > 0)
		{
			if (this.m_ChartStyle.HorizontalAlignment != C1.Util.Styles.AlignHorzEnum.Center || this.m_ChartStyle.VerticalAlignment != C1.Util.Styles.AlignVertEnum.Center)
			{
				C1.Win.DorviRoBase.CompassEnum compass = this.m_compass;
				this.m_compass = base.GetTextCompass();
				bool sizeWithBorders = this.m_sizeWithBorders;
				this.m_sizeWithBorders = false;
				int rectMargin = this.m_rectMargin;
				this.m_rectMargin = 0;
				Rectangle contentPosition = this.GetContentPosition(g, rect);
				this.AdjustContainingRect(ref rect, contentPosition.Location, contentPosition.Size);
				this.m_rectMargin = rectMargin;
				this.m_sizeWithBorders = sizeWithBorders;
				this.m_compass = compass;
			}
		}
		this.ApplyMargins(ref rect);
		if (this.HasCartesianAxisGroup())
		{
			// Bounds the first loop to five passes; limits keeps the starting rectangle that
			// pending adjustments are checked against.
			int passes = 5;
			Rectangle limits = rect;
			Rectangle axisRect = rect;
			Rectangle innerRect = rect;
			Rectangle xRect = Rectangle.Empty;
			// int.MinValue means "no extent recorded"; the second loop ignores a difference until
			// a real value has been stored.
			int yExtent = int.MinValue;
			int y2Extent = int.MinValue;
			int xExtent = int.MinValue;
			// Resets the 3D delta and clears every fixed axis length, so each Draw measures the
			// axes from scratch.
			this.GetPlotAreaCore().view3D.ResetDelta();
			this.SetAxisExtent(this.axisX, -1);
			this.SetAxisExtent(this.axisY, -1);
			this.SetAxisExtent(this.axisY2, -1);
			do
			{
				this.pendingRect = Rectangle.Empty;
				axisRect = rect;
				innerRect = rect;
				yExtent = int.MinValue;
				y2Extent = int.MinValue;
				xExtent = int.MinValue;
				if (this.FitYAxes(g, rect))
				{
					yExtent = this.axisY.ExtentSize();
					y2Extent = this.axisY2.ExtentSize();
				}
				this.axisY.AutoPosition(g, rect);
				if (this.axisY.AnnotationFormatter())
				{
					this.axisY.AdjustContainingRect(ref innerRect);
					// When only Y is active and it was over the cap, the pass restarts with the
					// clamped length and uses up one of the five passes.
					if (!this.axisY2.AnnotationFormatter() && this.LimitAxisExtent(this.axisY, rect))
					{
						passes--;
						innerRect = rect;
						continue;
					}
					yExtent = this.axisY.ExtentSize();
				}
				// Y2 is positioned in whatever space Y left over.
				this.axisY2.AutoPosition(g, innerRect);
				if (this.axisY2.AnnotationFormatter())
				{
					this.axisY2.AdjustContainingRect(ref innerRect);
					if (!this.axisY2.AnnotationFormatter() && this.LimitAxisExtent(this.axisY, rect))
					{
						passes--;
						innerRect = rect;
						continue;
					}
					y2Extent = this.axisY2.ExtentSize();
				}
				xRect = this.AdjustRect(innerRect.X, innerRect.Y, innerRect.Width, innerRect.Height);
				this.axisX.AutoPosition(g, xRect);
				if (this.axisX.AnnotationFormatter())
				{
					// After any capping, axisRect gives up the space the X axis occupies.
					this.FitAxisX(g, ref xExtent, innerRect, ref xRect);
					xRect = this.AdjustRect(this.axisX._x, this.axisX._y, this.axisX._width, this.axisX._height);
					this.axisX.AdjustContainingRect(ref axisRect, xRect.Location, xRect.Size);
				}
				// Trims pendingRect by the X axis's size on the side its compass names, then moves
				// rect's edges inward wherever pendingRect passes the limits. For example, with
				// limits.Left 10 and pendingRect.X 4, rect.X grows by 6 and its width shrinks by
				// 6. With no shift the loop ends; otherwise another pass runs.
				if (!this.pendingRect.IsEmpty)
				{
					if (this.axisX.IsHorizontal())
					{
						if (this.axisX.Compass2().Equals(C1.Win.DorviRo.CompassEnum.West))
						{
							this.pendingRect.X += this.axisX.Size.Width;
						}
						else
						{
							this.pendingRect.Width -= this.axisX.Size.Width;
						}
					}
					else if (this.axisX.Compass2().Equals(C1.Win.DorviRo.CompassEnum.South))
					{
						this.pendingRect.Height -= this.axisX.Size.Height;
					}
					else
					{
						this.pendingRect.Y += this.axisX.Size.Height;
					}
					int shift = 0;
					if (limits.Left > this.pendingRect.X)
					{
						shift = limits.Left - this.pendingRect.X;
						rect.X += shift;
						rect.Width -= shift;
					}
					if (limits.Right < this.pendingRect.Width)
					{
						rect.Width -= this.pendingRect.Width - limits.Right;
						shift = 1;
					}
					if (limits.Top > this.pendingRect.Y)
					{
						shift = limits.Top - this.pendingRect.Y;
						rect.Y += shift;
						rect.Height -= shift;
					}
					if (limits.Bottom < this.pendingRect.Height)
					{
						rect.Height -= this.pendingRect.Height - limits.Bottom;
						shift = 1;
					}
					// Keeps the adjusted rectangle from going negative in position or size.
					if (rect.X < 0)
					{
						rect.X = 0;
					}
					if (rect.Y < 0)
					{
						rect.Y = 0;
					}
					if (rect.Width < 0)
					{
						rect.Width = 0;
					}
					if (rect.Height < 0)
					{
						rect.Height = 0;
					}
					// An empty pendingRect ends the first loop after a single pass.
					if (shift == 0)
					{
						passes = 0;
					}
					else
					{
						passes--;
					}
				}
				else
				{
					passes = 0;
				}
			}
			while (passes > 0);
			// The second loop starts from axisRect, the first loop's rectangle minus the X axis
			// space.
			rect = axisRect;
			passes = 5;
			do
			{
				bool changed = false;
				rect = axisRect;
				Rectangle yRect = rect;
				Rectangle extentRect = this.InflateSecondary(yRect);
				if (this.FitYAxes(g, extentRect))
				{
					yExtent = this.axisY.ExtentSize();
					y2Extent = this.axisY2.ExtentSize();
				}
				this.axisY.AutoPosition(g, extentRect);
				if (this.axisY.AnnotationFormatter())
				{
					int newYExtent = this.axisY.ExtentSize();
					// If the recorded extent is larger than the new one, LayoutAxis forces the old
					// length back, so the axis doesn't shrink between passes. Any other difference
					// from a real recorded value is adopted, clamped when Y2 is inactive, and
					// marks the pass as changed.
					if (yExtent > newYExtent)
					{
						this.axisY.LayoutAxis(yExtent);
					}
					else if (yExtent != newYExtent && yExtent != int.MinValue)
					{
						if (!this.axisY2.AnnotationFormatter() && this.LimitAxisExtent(this.axisY, extentRect))
						{
							newYExtent = this.axisY.ExtentSize();
						}
						yExtent = newYExtent;
						this.axisY.AdjustContainingRect(ref innerRect);
						changed = true;
					}
					// rect gives up Y's rectangle, widened by one pixel across, before Y2 is
					// positioned in the rest.
					extentRect = this.InflateSecondary(this.axisY._rect);
					this.axisY.AdjustContainingRect(ref rect, extentRect.Location, extentRect.Size);
				}
				Rectangle y2Rect = rect;
				extentRect = this.InflateSecondary(y2Rect);
				this.axisY2.AutoPosition(g, extentRect);
				if (this.axisY2.AnnotationFormatter())
				{
					int newY2Extent = this.axisY2.ExtentSize();
					if (y2Extent > newY2Extent)
					{
						this.axisY2.LayoutAxis(y2Extent);
					}
					else if (y2Extent != newY2Extent && y2Extent != int.MinValue)
					{
						if (!this.axisY.AnnotationFormatter() && this.LimitAxisExtent(this.axisY2, extentRect))
						{
							newY2Extent = this.axisY2.ExtentSize();
						}
						y2Extent = newY2Extent;
						this.axisY2.AdjustContainingRect(ref innerRect);
						changed = true;
					}
					extentRect = this.InflateSecondary(this.axisY2._rect);
					this.axisY2.AdjustContainingRect(ref rect, extentRect.Location, extentRect.Size);
				}
				// When X measures the same length as last time, nothing changes; otherwise it is
				// refitted, and both rect and axisRect give up its space.
				xRect = this.AdjustRect(innerRect.X, innerRect.Y, innerRect.Width, innerRect.Height);
				this.axisX.AutoPosition(g, xRect);
				if (this.axisX.AnnotationFormatter())
				{
					bool adjustX = true;
					if (this.axisX.IsHorizontal())
					{
						if (xExtent == this.axisX._width)
						{
							adjustX = false;
						}
						else
						{
							this.FitAxisX(g, ref xExtent, innerRect, ref xRect);
						}
					}
					else if (xExtent == this.axisX._height)
					{
						adjustX = false;
					}
					else
					{
						this.FitAxisX(g, ref xExtent, innerRect, ref xRect);
					}
					if (adjustX)
					{
						xRect = this.AdjustRect(this.axisX._x, this.axisX._y, this.axisX._width, this.axisX._height);
						this.axisX.AdjustContainingRect(ref rect, xRect.Location, xRect.Size);
						this.axisX.AdjustContainingRect(ref axisRect, xRect.Location, xRect.Size);
						changed = true;
					}
				}
				// The loop repeats until a pass changes nothing or five passes have run.
				if (changed)
				{
					passes--;
				}
				else
				{
					passes = 0;
				}
			}
			while (passes > 0);
			// The panel takes the final rect, and the 3D offsets are updated before each axis
			// applies its depth offset.
			this.plotArea.AutoPosition(g, rect);
			this.GetPlotAreaCore().view3D.UpdateOffsets();
			this.axisX.ApplyDepthOffset();
			this.axisY.ApplyDepthOffset();
			this.axisY2.ApplyDepthOffset();
			// Y2 and its axis line are drawn only when the plot panel reports compatible groups.
			bool showY2 = this.plotArea.HasCompatibleGroups();
			if (this.plotArea.Visible)
			{
				this.plotArea.DrawChart(g, rect);
			}
			// Axes are drawn against the whole area rectangle. Those without depth are drawn
			// before plotArea.Draw and those with depth after it, so depth axes paint over the
			// panel.
			innerRect = new Rectangle(this.m_location, this.m_size);
			if (!this.axisX.HasDepth())
			{
				this.axisX.Draw(g, innerRect);
			}
			if (!this.axisY.HasDepth())
			{
				this.axisY.Draw(g, innerRect);
			}
			if (!this.axisY2.HasDepth())
			{
				if (showY2)
				{
					this.axisY2.Draw(g, innerRect);
				}
			}
			if (!this.axisX.HasDepth())
			{
				this.axisX.DrawAxisLine(g);
			}
			if (!this.axisY.HasDepth())
			{
				this.axisY.DrawAxisLine(g);
			}
			if (!this.axisY2.HasDepth())
			{
				if (showY2)
				{
					this.axisY2.DrawAxisLine(g);
				}
			}
			this.plotArea.Draw(g, rect);
			if (this.axisX.HasDepth())
			{
				this.axisX.Draw(g, innerRect);
			}
			if (this.axisY.HasDepth())
			{
				this.axisY.Draw(g, innerRect);
			}
			if (this.axisY2.HasDepth())
			{
				if (showY2)
				{
					this.axisY2.Draw(g, innerRect);
				}
			}
			if (this.axisX.HasDepth())
			{
				this.axisX.DrawAxisLine(g);
			}
			if (this.axisY.HasDepth())
			{
				this.axisY.DrawAxisLine(g);
			}
			if (this.axisY2.HasDepth())
			{
				if (showY2)
				{
					this.axisY2.DrawAxisLine(g);
					return;
				}
			}
		}
		else
		{
			// Without a Cartesian group, the panel takes the whole rect; it is positioned and its
			// chart is drawn only when it is visible, but its Draw always runs.
			if (this.plotArea.Visible)
			{
				this.plotArea.AutoPosition(g, rect);
				this.plotArea.DrawChart(g, rect);
			}
			this.plotArea.Draw(g, rect);
		}
	}

	/// <summary>
	/// Casts to baseChartRect and calls the virtual Draw, which dispatches to this class's
	/// override.
	/// </summary>
	void C1.Win.DorviRoBase.iChartRect.Draw(System.Drawing.Graphics g, System.Drawing.Rectangle bounds)
	{
		((baseChartRect)this).Draw(g, bounds);
	}

	/// <summary>
	/// The first non-zero code wins, checked in the order plot panel, Y2, Y, X, base; zero means
	/// nothing was hit.
	/// </summary>
	internal override int getRegionCode(int x, int y)
	{
		int regionCode = this.plotArea.getRegionCode(x, y);
		if (regionCode == 0)
		{
			regionCode = this.axisY2.getRegionCode(x, y);
			if (regionCode == 0)
			{
				regionCode = this.axisY.getRegionCode(x, y);
				if (regionCode == 0)
				{
					regionCode = this.axisX.getRegionCode(x, y);
					if (regionCode == 0)
					{
						regionCode = base.getRegionCode(x, y);
					}
				}
			}
		}
		return regionCode;
	}

	internal AreaSerializer CreateSerializer()
	{
		return new AreaSerializer(this);
	}

	/// <summary>
	/// Sets inverted directly, so unlike SetInverted it neither toggles axis compasses nor calls
	/// NotifyChanges; the margin is rebuilt in Top, Left, Bottom, Right order.
	/// </summary>
	internal void LoadFromSerializer(AreaSerializer serializer)
	{
		this.m_locationDefault = serializer.LocationDefault;
		this.m_sizeDefault = serializer.SizeDefault;
		this.m_visible = serializer.Visible;
		this.GetPlotArea().SetVisible(serializer.PlotVisible);
		this.inverted = serializer.Inverted;
		this.GetPlotArea().view3D.ApplyConfiguration(serializer.Depth, serializer.Elevation, serializer.Rotation, serializer.Shading);
		this.Margins.CopyFrom(new C1.Win.DorviRoBase.Margin(serializer.Margin.Top, serializer.Margin.Left, serializer.Margin.Bottom, serializer.Margin.Right));
	}

	/// <summary>
	/// True when any of the three axes has an active scroll bar.
	/// </summary>
	internal bool HasAutoPosition()
	{
		return this.GetAxisX().HasActiveScrollBar() || this.GetAxisY().HasActiveScrollBar() || this.GetAxisY2().HasActiveScrollBar();
	}
}
