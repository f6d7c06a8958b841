/*
 * Lays out and paints a Cartesian chart area made of one plot control and three axes (X, Y, Y2),
 * each with its own style derived from the area's style. Draw removes title text and margins from
 * the area, then, when some chart group needs axes, runs two loops of at most five passes each.
 * Each loop positions the Y and Y2 axes, then X, and shrinks the plot bounds until nothing moves.
 * The plot is then positioned and painted together with the axes, with 3D axes painted after the
 * plot. Hit testing asks the plot first, then Y2, Y, X and the base area. Inverting flips the
 * compass of all three axes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using C1.Util;
using C1.Util.Licensing;
using C1.Util.Styles;
using C1.Win.DorviRoBase;
namespace C1.Win.DorviRo
{
	[TypeConverter(typeof(dorviRoTypeConverter))]
	internal class CartesianChartArea : baseChartArea, iChartRect
	{
		/// <summary>
		/// Built on the "PlotArea" style found from the area's style; setStyle later passes it the
		/// same value as the axis styles.
		/// </summary>
		private baseChartStyle plotStyle;

		private ChartControl plotArea;

		/// <summary>
		/// Axis styles are created before the axes because each Axis2 constructor receives its
		/// style.
		/// </summary>
		private baseChartStyle axisXStyle;

		private Axis2 axisX;

		private baseChartStyle axisYStyle;

		private Axis2 axisY;

		private baseChartStyle axisY2Style;

		private Axis2 axisY2;

		private AxesCollection axes;

		/// <summary>
		/// Changed through SetInverted, which also flips the axis compasses; ApplySerializer writes
		/// the field directly and flips nothing.
		/// </summary>
		private bool inverted;

		internal RangeCache labels;

		/// <summary>
		/// Reset to Empty at the start of every pass of Draw's first layout loop and read after the
		/// axes are positioned; while it stays empty, that loop ends after one pass.
		/// </summary>
		internal Rectangle innerRect = Rectangle.Empty;

		internal CartesianChartArea(baseChartStyle style, DorviRo chart) : base(style, chart)
		{
			this.plotStyle = new baseChartStyle(base.FindStyle("PlotArea"));
			this.plotArea = new ChartControl(this.plotStyle, this, chart);
			this.axisXStyle = new baseChartStyle(base.FindStyle("AxisX"));
			// Each axis style overrides its back color with Transparent, while the plot style
			// keeps whatever its named style supplies.
			this.axisXStyle.BackColor = Color.Transparent;
			this.axisYStyle = new baseChartStyle(base.FindStyle("AxisY"));
			this.axisYStyle.BackColor = Color.Transparent;
			this.axisY2Style = new baseChartStyle(base.FindStyle("AxisY2"));
			this.axisY2Style.BackColor = Color.Transparent;
			this.axisX = new Axis2(this.axisXStyle, this, AxisIdEnum.X);
			this.axisY = new Axis2(this.axisYStyle, this, AxisIdEnum.Y);
			this.axisY2 = new Axis2(this.axisY2Style, this, AxisIdEnum.Y2);
			this.axes = new AxesCollection(this);
		}

		internal override void setStyle(baseChartStyle style)
		{
			// After the base update, all four child styles receive the same value taken from the
			// new style.
			base.setStyle(style);
			this.plotStyle.b(style.s());
			this.axisXStyle.b(style.s());
			this.axisYStyle.b(style.s());
			this.axisY2Style.b(style.s());
		}

		internal override void replaceContext(baseChartStyle context)
		{
			// The new context goes to the plot area and to each of the three axes, in the same
			// order as their creation.
			base.replaceContext(context);
			this.plotArea.replaceContext(context);
			this.axisX.replaceContext(context);
			this.axisY.replaceContext(context);
			this.axisY2.replaceContext(context);
		}

		internal DorviRo OwnerChart()
		{
			return (DorviRo)this.m_owner;
		}

		internal ChartControl GetPlotArea()
		{
			return this.plotArea;
		}

		internal virtual DoubleRect GetPlotBounds()
		{
			// Packs the X and Y scales and offsets in the order (X per-unit, Y per-unit, X offset,
			// Y offset); Y2 plays no part.
			return new DoubleRect(this.axisX.GetPixelsPerUnit(), this.axisY.GetPixelsPerUnit(), this.axisX.GetPixelOffset(), this.axisY.GetPixelOffset());
		}

		public virtual ChartControl PlotArea()
		{
			return this.plotArea;
		}

		public virtual void SetPlotArea(ChartControl value)
		{
			this.plotArea = value;
			this.NotifyChanges();
		}

		public virtual Axis2 AxisX()
		{
			return this.axisX;
		}

		public virtual void SetAxisX(Axis2 value)
		{
			this.axisX = value;
			this.NotifyChanges();
		}

		public virtual Axis2 AxisY()
		{
			return this.axisY;
		}

		public virtual void SetAxisY(Axis2 value)
		{
			this.axisY = value;
			this.NotifyChanges();
		}

		public virtual Axis2 AxisY2()
		{
			return this.axisY2;
		}

		public virtual void SetAxisY2(Axis2 value)
		{
			this.axisY2 = value;
			this.NotifyChanges();
		}

		public virtual AxesCollection Axes()
		{
			return this.axes;
		}

		public bool IsInverted()
		{
			return this.inverted;
		}

		/// <summary>
		/// Does nothing when the value is unchanged. m_ignoreChanges is held true around the three
		/// flips and cleared before the single NotifyChanges call.
		/// </summary>
		public void SetInverted(bool value)
		{
			if (this.inverted != value)
			{
				this.m_ignoreChanges = true;
				this.inverted = value;
				this.axisX.FlipCompass(this.inverted);
				this.axisY.FlipCompass(this.inverted);
				this.axisY2.FlipCompass(this.inverted);
				this.m_ignoreChanges = false;
				this.NotifyChanges();
			}
		}

		/// <summary>
		/// An axis counts here only if it sits at the compass, is shown and has a positive line
		/// width; the Has*Axis checks below look at the compass alone.
		/// </summary>
		internal bool HasAxisAt(CompassEnum compass)
		{
			if (this.axisX.AxisCompass() == compass && this.axisX.IsShown() && this.axisX.LineWidth() > 0)
			{
				return true;
			}
			if (this.axisY.AxisCompass() == compass && this.axisY.IsShown() && this.axisY.LineWidth() > 0)
			{
				return true;
			}
			if (this.axisY2.AxisCompass() == compass && this.axisY2.IsShown() && this.axisY2.LineWidth() > 0)
			{
				return true;
			}
			return false;
		}

		internal bool HasEastAxis()
		{
			return this.axisX.AxisCompass() == CompassEnum.East || this.axisY.AxisCompass() == CompassEnum.East || this.axisY2.AxisCompass() == CompassEnum.East;
		}

		internal bool HasWestAxis()
		{
			return this.axisX.AxisCompass() == CompassEnum.West || this.axisY.AxisCompass() == CompassEnum.West || this.axisY2.AxisCompass() == CompassEnum.West;
		}

		internal bool HasNorthAxis()
		{
			return this.axisX.AxisCompass() == CompassEnum.North || this.axisY.AxisCompass() == CompassEnum.North || this.axisY2.AxisCompass() == CompassEnum.North;
		}

		internal bool HasSouthAxis()
		{
			return this.axisX.AxisCompass() == CompassEnum.South || this.axisY.AxisCompass() == CompassEnum.South || this.axisY2.AxisCompass() == CompassEnum.South;
		}

		/// <summary>
		/// The first axis-type group counts whatever its chart type; later axis-type groups count
		/// only when they are neither Polar nor Radar. Example: groups [Polar, Bar] with both
		/// axis-type gives true at index 0, while [non-axis, Polar] gives false.
		/// </summary>
		internal bool HasAxisChartGroup()
		{
			bool result = false;
			for (int i = 0; i < this.OwnerChart().ChartGroups.Count; i++)
			{
				ChartGroup chartGroup = this.OwnerChart().ChartGroups[i];
				if (chartGroup.isAxisType)
				{
					if (i > 0)
					{
						if (chartGroup.ChartType == Chart2DTypeEnum.Polar)
						{
							continue;
						}
						if (chartGroup.ChartType == Chart2DTypeEnum.Radar)
						{
							continue;
						}
					}
					result = true;
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// Moves x left by one pixel, then adds two pixels across the axis run. Example:
		/// (10,20,100,50) becomes (9,20,102,50), or (9,20,100,52) when inverted; x is moved in both
		/// cases.
		/// </summary>
		private Rectangle MakeAxisRect(int x, int y, int width, int height)
		{
			Rectangle result = new Rectangle(x - 1, y, width, height);
			if (this.inverted)
			{
				result.Height += 2;
			}
			else
			{
				result.Width += 2;
			}
			return result;
		}

		internal Rectangle GetAxisRect(Rectangle rect)
		{
			return this.MakeAxisRect(rect.X, rect.Y, rect.Width, rect.Height);
		}

		private Rectangle ExpandForXAxis(Rectangle rect)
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
		/// An empty size is returned unchanged. Otherwise one pixel is added on each side along the
		/// Y direction: (0,10,100,50) becomes (0,9,100,52), and when inverted it grows horizontally
		/// instead.
		/// </summary>
		private Rectangle ExpandForYAxis(Rectangle rect)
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
		/// Values below -1 are clamped to -1. Only the axis's thickness changes; its length is kept
		/// from the current m_size. Example: a vertical axis with m_size (40,300) and extent 30
		/// ends with m_sizeDefault (30,-1) and m_size (30,300).
		/// </summary>
		private void SetAxisExtent(Axis2 axis, int extent)
		{
			int defaultWidth = -1;
			int defaultHeight = -1;
			int width = 0;
			int height = 0;
			if (extent < -1)
			{
				extent = -1;
			}
			if (axis.IsVerticalAxis())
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
		/// Caps an axis's thickness at 95% of the rect, using width for vertical axes and height
		/// otherwise; integer division truncates, so a width of 333 gives 316.
		/// </summary>
		private int GetMaxExtent(bool vertical, Rectangle rect)
		{
			if (vertical)
			{
				return rect.Width * 95 / 100;
			}
			return rect.Height * 95 / 100;
		}

		/// <summary>
		/// Runs only when both Y axes are shown. Both are positioned in the same rect, and if their
		/// summed thickness is over the cap, both are scaled by the same ratio. Example: a 200-wide
		/// rect caps at 190; lengths 120 and 100 sum to 220 and become 103 and 86. Returns true
		/// only when it scaled.
		/// </summary>
		private bool ShareYAxesExtent(Graphics g, Rectangle rect)
		{
			bool result = false;
			if (this.axisY.IsShown() && this.axisY2.IsShown())
			{
				this.axisY.AutoPosition(g, rect);
				int yLength = this.axisY.GetLength();
				this.axisY2.AutoPosition(g, rect);
				int y2Length = this.axisY2.GetLength();
				int maxExtent = this.GetMaxExtent(this.axisY.IsVerticalAxis(), rect);
				float scale = (float)(yLength + y2Length);
				if (scale > (float)maxExtent)
				{
					scale = (float)maxExtent / scale;
					yLength = (int)(scale * (float)yLength);
					y2Length = (int)(scale * (float)y2Length);
					this.SetAxisExtent(this.axisY, yLength);
					this.SetAxisExtent(this.axisY2, y2Length);
					result = true;
				}
			}
			return result;
		}

		/// <summary>
		/// length always receives X's current thickness. Only when that is over the cap is the
		/// extent clamped, axisRect rebuilt from bounds and X positioned again.
		/// </summary>
		private void LimitXAxis(Graphics g, ref int length, Rectangle bounds, ref Rectangle axisRect)
		{
			if (this.axisX.IsVerticalAxis())
			{
				length = this.axisX._width;
			}
			else
			{
				length = this.axisX._height;
			}
			int maxExtent = this.GetMaxExtent(this.axisX.IsVerticalAxis(), bounds);
			if (length > maxExtent)
			{
				length = maxExtent;
				this.SetAxisExtent(this.axisX, length);
				axisRect = this.MakeAxisRect(bounds.X, bounds.Y, bounds.Width, bounds.Height);
				this.axisX.AutoPosition(g, axisRect);
			}
		}

		/// <summary>
		/// Returns true when it clamped; Draw then restarts its pass with one fewer pass left.
		/// </summary>
		private bool LimitAxisExtent(Axis2 axis, Rectangle rect)
		{
			bool result = false;
			int length = axis.GetLength();
			int maxExtent = this.GetMaxExtent(axis.IsVerticalAxis(), rect);
			if (length > maxExtent)
			{
				this.SetAxisExtent(axis, maxExtent);
				result = true;
			}
			return result;
		}

		public override void Draw(Graphics g, Rectangle rect)
		{
			// An invisible area does no layout and paints nothing.
			if (!this.Visible)
			{
				return;
			}
			base.Draw(g, rect);
			Rectangle bounds = new Rectangle(this.m_location, this.m_size);
			bounds = this.m_ChartStyle.GetInnermostRect(bounds);
			// For off-center title text, compass, border sizing and margin are swapped out while
			// the text position is cut from bounds, then restored so the rest of the area sees its
			// own settings.
			if (this.m_text.Length > 0 && (this.m_ChartStyle.HorizontalAlignment != AlignHorzEnum.Center || this.m_ChartStyle.VerticalAlignment != AlignVertEnum.Center))
			{
				C1.Win.DorviRoBase.CompassEnum compass = this.m_compass;
				this.m_compass = base.GetTextCompass();
				bool sizeWithBorders = this.m_sizeWithBorders;
				this.m_sizeWithBorders = false;
				int rectMargin = this.m_rectMargin;
				this.m_rectMargin = 0;
				Rectangle contentPosition = this.GetContentPosition(g, bounds);
				this.AdjustContainingRect(ref bounds, contentPosition.Location, contentPosition.Size);
				this.m_rectMargin = rectMargin;
				this.m_sizeWithBorders = sizeWithBorders;
				this.m_compass = compass;
			}
			this.ApplyMargins(ref bounds);
			if (this.HasAxisChartGroup())
			{
				// Caps each layout loop at five passes, so a layout that never settles still ends.
				int passes = 5;
				Rectangle lastBounds = bounds;
				Rectangle xBounds = bounds;
				Rectangle axisBounds = bounds;
				Rectangle xAxisRect = Rectangle.Empty;
				// int.MinValue marks a length that has not been measured yet; the second loop
				// tests against it.
				int yLength = -2147483648;
				int y2Length = -2147483648;
				int xLength = -2147483648;
				// When set, Y2 is placed in the strip outside Y on the same side instead of in the
				// bounds left after Y.
				bool stackY2 = this.GetPlotArea().f() && this.axisY.IsShown() && this.axisY.AxisCompass() == this.axisY2.AxisCompass() && this.OwnerChart().ChartGroups.Group1.ChartData.SeriesList.Count > 0;
				this.GetPlotArea().alx.f();
				this.GetPlotArea().e();
				// Extents go back to -1 so that sizes from an earlier Draw do not feed into this
				// layout.
				this.SetAxisExtent(this.axisX, -1);
				this.SetAxisExtent(this.axisY, -1);
				this.SetAxisExtent(this.axisY2, -1);
				do
				{
					this.innerRect = Rectangle.Empty;
					xBounds = bounds;
					axisBounds = bounds;
					yLength = -2147483648;
					y2Length = -2147483648;
					xLength = -2147483648;
					if (this.ShareYAxesExtent(g, bounds))
					{
						yLength = this.axisY.GetLength();
						y2Length = this.axisY2.GetLength();
					}
					this.axisY.AutoPosition(g, bounds);
					if (this.axisY.IsShown())
					{
						this.axisY.AdjustContainingRect(ref axisBounds);
						// A lone Y axis over the cap is clamped, and the pass starts again;
						// continue in a do-while goes to the passes test.
						if (!this.axisY2.IsShown() && this.LimitAxisExtent(this.axisY, bounds))
						{
							passes--;
							axisBounds = bounds;
							continue;
						}
						yLength = this.axisY.GetLength();
					}
					if (stackY2)
					{
						// Starts from Y's rect and stretches it to the area edge on Y2's side.
						// Example, North: Y top 50 and _top 10 give a Y2 rect at Y 10 with height
						// 40. East: Y at X 300 with width 40 gives X 340 and width _right - 340.
						Rectangle y2Rect = this.axisY._rect;
						switch (this.axisY2.AxisCompass())
						{
						case CompassEnum.North:
							y2Rect.Height = y2Rect.Top - this._top;
							y2Rect.Y = this._top;
							break;
						case CompassEnum.South:
							y2Rect.Y = y2Rect.Bottom;
							y2Rect.Height = this._bottom - y2Rect.Y;
							break;
						case CompassEnum.West:
							y2Rect.Width = y2Rect.X - this.Location.X;
							y2Rect.X = this.Location.X;
							break;
						case CompassEnum.East:
							y2Rect.X = y2Rect.Right;
							y2Rect.Width = this._right - y2Rect.Left;
							break;
						}
						this.axisY2.AutoPosition(g, y2Rect);
					}
					else
					{
						this.axisY2.AutoPosition(g, axisBounds);
						if (this.axisY2.IsShown())
						{
							this.axisY2.AdjustContainingRect(ref axisBounds);
							if (!this.axisY.IsShown() && this.LimitAxisExtent(this.axisY2, bounds))
							{
								passes--;
								axisBounds = bounds;
								continue;
							}
							y2Length = this.axisY2.GetLength();
						}
					}
					// X is positioned in what the Y axes left over, widened by MakeAxisRect.
					xAxisRect = this.MakeAxisRect(axisBounds.X, axisBounds.Y, axisBounds.Width, axisBounds.Height);
					this.axisX.AutoPosition(g, xAxisRect);
					if (this.axisX.IsShown())
					{
						this.LimitXAxis(g, ref xLength, axisBounds, ref xAxisRect);
						// The rect is rebuilt from X's actual position after any limiting and
						// before being cut from xBounds.
						xAxisRect = this.MakeAxisRect(this.axisX._x, this.axisX._y, this.axisX._width, this.axisX._height);
						this.axisX.AdjustContainingRect(ref xBounds, xAxisRect.Location, xAxisRect.Size);
					}
					if (!this.innerRect.IsEmpty)
					{
						// X's thickness is removed from whichever side X occupies before innerRect
						// is compared with lastBounds.
						if (this.axisX.IsVerticalAxis())
						{
							CompassEnum xCompass = this.axisX.AxisCompass();
							if (xCompass.Equals(CompassEnum.West))
							{
								this.innerRect.X += this.axisX.Size.Width;
							}
							else
							{
								this.innerRect.Width -= this.axisX.Size.Width;
							}
						}
						else
						{
							CompassEnum xCompass = this.axisX.AxisCompass();
							if (xCompass.Equals(CompassEnum.South))
							{
								this.innerRect.Height -= this.axisX.Size.Height;
							}
							else
							{
								this.innerRect.Y += this.axisX.Size.Height;
							}
						}
						// A nonzero changed means bounds moved and another pass follows; zero ends
						// the loop.
						int changed = 0;
						if (lastBounds.Left > this.innerRect.X)
						{
							changed = lastBounds.Left - this.innerRect.X;
							bounds.X += changed;
							bounds.Width -= changed;
						}
						if (lastBounds.Right < this.innerRect.Width)
						{
							bounds.Width -= this.innerRect.Width - lastBounds.Right;
							changed = 1;
						}
						if (lastBounds.Top > this.innerRect.Y)
						{
							changed = lastBounds.Top - this.innerRect.Y;
							bounds.Y += changed;
							bounds.Height -= changed;
						}
						if (lastBounds.Bottom < this.innerRect.Height)
						{
							bounds.Height -= this.innerRect.Height - lastBounds.Bottom;
							changed = 1;
						}
						// Keeps the shrunk bounds from going negative in position or size.
						if (bounds.X < 0)
						{
							bounds.X = 0;
						}
						if (bounds.Y < 0)
						{
							bounds.Y = 0;
						}
						if (bounds.Width < 0)
						{
							bounds.Width = 0;
						}
						if (bounds.Height < 0)
						{
							bounds.Height = 0;
						}
						if (changed == 0)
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
				// The second loop starts every pass from xBounds, which has X's space removed, and
				// checks the Y lengths against those recorded in the first loop.
				lastBounds = bounds;
				bounds = xBounds;
				passes = 5;
				do
				{
					bool adjusted = false;
					bounds = xBounds;
					Rectangle baseRect = bounds;
					Rectangle axisRect = this.ExpandForYAxis(baseRect);
					if (this.ShareYAxesExtent(g, axisRect))
					{
						yLength = this.axisY.GetLength();
						y2Length = this.axisY2.GetLength();
					}
					this.axisY.AutoPosition(g, axisRect);
					if (this.axisY.IsShown())
					{
						int length = this.axisY.GetLength();
						// A result shorter than the recorded length is set back to it. A
						// different, longer result, when something was recorded, is clamped if Y
						// stands alone, recorded, and marks the pass as adjusted.
						if (yLength > length)
						{
							this.axisY.SetExtent(yLength);
						}
						else if (yLength != length && yLength != -2147483648)
						{
							if (!this.axisY2.IsShown() && this.LimitAxisExtent(this.axisY, axisRect))
							{
								length = this.axisY.GetLength();
							}
							yLength = length;
							this.axisY.AdjustContainingRect(ref axisBounds);
							adjusted = true;
						}
						// Y's own rect, grown by one pixel, is cut from bounds, so Y2 and X see
						// only the space left.
						axisRect = this.ExpandForYAxis(this.axisY._rect);
						this.axisY.AdjustContainingRect(ref bounds, axisRect.Location, axisRect.Size);
					}
					if (stackY2)
					{
						Rectangle y2Rect = this.axisY._rect;
						switch (this.axisY2.AxisCompass())
						{
						case CompassEnum.North:
							y2Rect.Height = y2Rect.Top - this._top;
							y2Rect.Y = this._top;
							break;
						case CompassEnum.South:
							y2Rect.Y = y2Rect.Bottom;
							y2Rect.Height = this._bottom - y2Rect.Y;
							break;
						case CompassEnum.West:
							y2Rect.Width = y2Rect.X - this.Location.X;
							y2Rect.X = this.Location.X;
							break;
						case CompassEnum.East:
							y2Rect.X = y2Rect.Right;
							y2Rect.Width = this._right - y2Rect.Left;
							break;
						}
						this.axisY2.AutoPosition(g, y2Rect);
					}
					else
					{
						baseRect = bounds;
						axisRect = this.ExpandForYAxis(baseRect);
						this.axisY2.AutoPosition(g, axisRect);
						if (this.axisY2.IsShown())
						{
							int length = this.axisY2.GetLength();
							if (y2Length > length)
							{
								this.axisY2.SetExtent(y2Length);
							}
							else if (y2Length != length && y2Length != -2147483648)
							{
								if (!this.axisY.IsShown() && this.LimitAxisExtent(this.axisY2, axisRect))
								{
									length = this.axisY2.GetLength();
								}
								y2Length = length;
								this.axisY2.AdjustContainingRect(ref axisBounds);
								adjusted = true;
							}
							axisRect = this.ExpandForYAxis(this.axisY2._rect);
							this.axisY2.AdjustContainingRect(ref bounds, axisRect.Location, axisRect.Size);
						}
					}
					// axisBounds follows bounds along X's run, so X spans only the space left
					// beside the Y axes.
					if (this.axisX.IsVerticalAxis())
					{
						axisBounds.Y = bounds.Y;
						axisBounds.Height = bounds.Height;
					}
					else
					{
						axisBounds.X = bounds.X;
						axisBounds.Width = bounds.Width;
					}
					xAxisRect = this.MakeAxisRect(axisBounds.X, axisBounds.Y, axisBounds.Width, axisBounds.Height);
					this.axisX.AutoPosition(g, xAxisRect);
					if (this.axisX.IsShown())
					{
						// X counts as changed only when its thickness differs from xLength.
						// LimitXAxis then refreshes xLength, and the space is cut from both bounds
						// and xBounds.
						bool xChanged = true;
						if (this.axisX.IsVerticalAxis())
						{
							if (xLength == this.axisX._width)
							{
								xChanged = false;
							}
							else
							{
								this.LimitXAxis(g, ref xLength, axisBounds, ref xAxisRect);
							}
						}
						else if (xLength == this.axisX._height)
						{
							xChanged = false;
						}
						else
						{
							this.LimitXAxis(g, ref xLength, axisBounds, ref xAxisRect);
						}
						if (xChanged)
						{
							xAxisRect = this.MakeAxisRect(this.axisX._x, this.axisX._y, this.axisX._width, this.axisX._height);
							this.axisX.AdjustContainingRect(ref bounds, xAxisRect.Location, xAxisRect.Size);
							this.axisX.AdjustContainingRect(ref xBounds, xAxisRect.Location, xAxisRect.Size);
							adjusted = true;
						}
					}
					// The loop stops on the first pass with no adjustment, or after five passes.
					if (adjusted)
					{
						passes--;
					}
					else
					{
						passes = 0;
					}
				}
				while (passes > 0);
				// The plot takes the bounds left after all axes.
				this.plotArea.AutoPosition(g, bounds);
				this.GetPlotArea().alx.b();
				this.axisX.Apply3DOffset();
				this.axisY.Apply3DOffset();
				this.axisY2.Apply3DOffset();
				// The value returned here decides whether Y2 is painted at all.
				bool showY2 = this.plotArea.d();
				if (this.plotArea.Visible)
				{
					this.plotArea.c(g, bounds);
				}
				// Axes are painted against the whole area rect, not the shrunk plot bounds.
				axisBounds = new Rectangle(this.m_location, this.m_size);
				// Non-3D axes and their lines are painted before the plot; 3D axes are painted
				// after it, so they appear over it.
				if (!this.axisX.Plot3D())
				{
					this.axisX.Draw(g, axisBounds);
				}
				if (!this.axisY.Plot3D())
				{
					this.axisY.Draw(g, axisBounds);
				}
				if (!this.axisY2.Plot3D() && showY2)
				{
					this.axisY2.Draw(g, axisBounds);
				}
				if (!this.axisX.Plot3D())
				{
					this.axisX.DrawAxisLine(g);
				}
				if (!this.axisY.Plot3D())
				{
					this.axisY.DrawAxisLine(g);
				}
				if (!this.axisY2.Plot3D() && showY2)
				{
					this.axisY2.DrawAxisLine(g);
				}
				this.plotArea.Draw(g, bounds);
				if (this.axisX.Plot3D())
				{
					this.axisX.Draw(g, axisBounds);
				}
				if (this.axisY.Plot3D())
				{
					this.axisY.Draw(g, axisBounds);
				}
				if (this.axisY2.Plot3D() && showY2)
				{
					this.axisY2.Draw(g, axisBounds);
				}
				if (this.axisX.Plot3D())
				{
					this.axisX.DrawAxisLine(g);
				}
				if (this.axisY.Plot3D())
				{
					this.axisY.DrawAxisLine(g);
				}
				if (this.axisY2.Plot3D() && showY2)
				{
					this.axisY2.DrawAxisLine(g);
					return;
				}
			}
			else
			{
				// Without an axis-type group, the axes get empty sizes and only the plot is
				// positioned and painted, in the full bounds.
				this.axisX.m_size = Size.Empty;
				this.axisY.m_size = Size.Empty;
				this.axisY2.m_size = Size.Empty;
				if (this.plotArea.Visible)
				{
					this.plotArea.AutoPosition(g, bounds);
					this.plotArea.c(g, bounds);
				}
				this.plotArea.Draw(g, bounds);
			}
		}

		void iChartRect.Draw(Graphics g, Rectangle rect)
		{
			this.Draw(g, rect);
		}

		internal override int getRegionCode(int x, int y)
		{
			// A code of zero from the plot means a miss, which passes the test on to Y2, Y, X and
			// then the base area. On a plot hit, a scroll bar code replaces it when it is greater
			// than one.
			int code = this.plotArea.getRegionCode(x, y);
			if (code == 0)
			{
				code = this.axisY2.getRegionCode(x, y);
				if (code == 0)
				{
					code = this.axisY.getRegionCode(x, y);
					if (code == 0)
					{
						code = this.axisX.getRegionCode(x, y);
						if (code == 0)
						{
							code = base.getRegionCode(x, y);
						}
					}
				}
			}
			else
			{
				int scrollBarCode = this.GetScrollBarRegionCode(x, y);
				if (scrollBarCode > 0)
				{
					code = scrollBarCode;
				}
			}
			return code;
		}

		/// <summary>
		/// Returns the axis's own code only when it is positive, the scroll bar is visible and the
		/// point lies inside the bar's rect; otherwise -1.
		/// </summary>
		private int GetScrollBarRegion(Axis2 axis, int x, int y)
		{
			int result = -1;
			int regionCode = axis.getRegionCode(x, y);
			if (regionCode > 0 && axis.ScrollBar().IsVisible && ((IRectangleMapProvider)axis.ScrollBar()).GetRect(-1).Contains(x, y))
			{
				result = regionCode;
			}
			return result;
		}

		/// <summary>
		/// Checks Y2, Y and X in that order; only a code above 1 is returned, so a code of exactly
		/// 1 also yields -1.
		/// </summary>
		private int GetScrollBarRegionCode(int x, int y)
		{
			int result = -1;
			int code = this.GetScrollBarRegion(this.axisY2, x, y);
			if (code < 1)
			{
				code = this.GetScrollBarRegion(this.axisY, x, y);
			}
			if (code < 1)
			{
				code = this.GetScrollBarRegion(this.axisX, x, y);
			}
			if (code > 1)
			{
				result = code;
			}
			return result;
		}

		internal AreaSerializer CreateSerializer()
		{
			return new AreaSerializer(this);
		}

		/// <summary>
		/// Copies saved state field by field. inverted is set without flipping axis compasses or
		/// calling NotifyChanges, and plot location and size go into their default fields.
		/// </summary>
		internal void ApplySerializer(AreaSerializer serializer)
		{
			this.m_locationDefault = serializer.LocationDefault;
			this.m_sizeDefault = serializer.SizeDefault;
			this.m_visible = serializer.Visible;
			this.PlotArea().a(serializer.PlotVisible);
			this.PlotArea().aly = serializer.PlotAntiAlias;
			this.inverted = serializer.Inverted;
			this.PlotArea().m_locationDefault = serializer.PlotLocation;
			this.PlotArea().m_sizeDefault = serializer.PlotSize;
			this.PlotArea().alx.a(serializer.Depth, serializer.Elevation, serializer.Rotation, serializer.Shading);
			this.zx.a(serializer.Margin);
		}

		internal bool HasAnyAxisSet()
		{
			// Goes through the axis accessors, so axes set through the setters are the ones
			// checked.
			return this.AxisX().HasScrollKeys() || this.AxisY().HasScrollKeys() || this.AxisY2().HasScrollKeys();
		}
	}
}
