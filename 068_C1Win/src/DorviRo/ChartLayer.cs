/*
 * Lays out and paints the chart's plot layer. AutoPosition stores the given bounds. RenderChart
 * paints the background, clipped to an ellipse for a circular X axis or framed in 3D, and then
 * draws alarm zones and background normal curves. Draw paints each chart group from last to first
 * through a renderer that CreateRenderer picks by chart type, building a new one on every call.
 * Both painting paths switch to anti-aliasing when smoothingEnabled is set and restore the
 * previous mode afterwards.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace C1.Win.DorviRo
{

	/// <summary>
	/// Keeps the owning chart and its 3D chart area in protected fields, which GetChart and
	/// GetPlotArea return.
	/// </summary>
	[System.ComponentModel.TypeConverter(typeof(C1.Win.DorviRoBase.dorviRoTypeConverter))]
	internal class ChartLayer : C1.Win.DorviRoBase.baseChartRect
	{
		protected DorviRo chart;
		protected ChartArea3D chartArea;
		internal ChartArea3D GetPlotArea()
		{
			return chartArea;
		}
		internal DorviRo GetChart()
		{
			return chart;
		}
		/// <summary>
		/// Supplies the DeltaX/DeltaY depth offsets and side shading for Draw3DFrame; Is3DActive
		/// also reads its Is3D flag.
		/// </summary>
		internal View3D view3D;
		/// <summary>
		/// When true, RenderChart and Draw switch the Graphics to anti-aliasing for their duration
		/// and restore the previous mode afterwards.
		/// </summary>
		internal bool smoothingEnabled;
		/// <summary>
		/// Null until GetAlarmZones first runs.
		/// </summary>
		private AlarmZonesCollection alarmZones;
		/// <summary>
		/// Ignores the Graphics and copies the bounds verbatim into the stored location and size,
		/// so the layer fills exactly the rectangle it is given.
		/// </summary>
		public override void AutoPosition(System.Drawing.Graphics graphics, Rectangle bounds)
		{
			int width = bounds.Width;
			int height = bounds.Height;
			int left = bounds.Left;
			int top = bounds.Top;
			m_location.X = left;
			m_location.Y = top;
			m_size.Width = width;
			m_size.Height = height;
		}

		/// <summary>
		/// Draw resets this to zero and adds one per group whose Is3DPlot is set, so after Draw it
		/// holds the number of 3D groups.
		/// </summary>
		internal int plot3DCount;
		/// <summary>
		/// Returns 0 when the layer is hidden. For a circular X axis the point must lie inside the
		/// axis's circular bounds and then pass a squared-distance test against the axis center;
		/// otherwise the base class decides.
		/// </summary>
		internal override int getRegionCode(int x, int y)
		{
			int code = 0;
			if (Visible)
			{
				if (chartArea.GetXAxis().IsCircular())
				{
					ChartAxis axis = chartArea.GetXAxis();
					Rectangle circle = axis.CircularBounds();
					if (circle.Contains(x, y))
					{
						Point center = axis.Center();
						double dx = (double)(center.X - x);
						double dy = (double)(center.Y - y);
						// Squared distance is compared against a squared threshold, so no square
						// root is needed; for center (100,100) and point (103,104), dx becomes 9 +
						// 16 = 25, and dy is reused to hold the threshold from base.b.
						dx = dx * dx + dy * dy;
						dy = base.b((circle.Width + 1) * (circle.Width + 1), 4);
						if (dx < dy)
						{
							// Points inside the bounding rectangle that fail the distance test
							// keep code 0.
							code = asr;
						}
					}
				}
				else
				{
					code = base.getRegionCode(x, y);
				}
			}
			return code;
		}

		internal void SetVisible(bool visible)
		{
			m_visible = visible;
		}

		/// <summary>
		/// Creates the collection on the first call, with this layer as owner, and returns that
		/// same instance afterwards.
		/// </summary>
		public AlarmZonesCollection GetAlarmZones()
		{
			if (alarmZones == null)
			{
				alarmZones = new AlarmZonesCollection(this);
			}
			return alarmZones;
		}

		/// <summary>
		/// Returns null for a null or hidden group, for a group with neither series nor functions,
		/// and for any chart type not listed, so callers must check the result. Each call builds a
		/// new renderer bound to this layer and the group.
		/// </summary>
		private SeriesRenderer CreateRenderer(ChartGroup group)
		{
			SeriesRenderer renderer = null;
			if (group != null && group.Visible)
			{
				if (group.ChartData.SeriesList.Count > 0 || group.ChartData.FunctionsList.Count > 0)
				{
					switch (group.ChartType)
					{
						case Chart2DTypeEnum.XYPlot:
						case Chart2DTypeEnum.Bubble:
						case Chart2DTypeEnum.Step:
							renderer = new Chart2DRenderer(this, group);
							break;
						case Chart2DTypeEnum.Area:
						case Chart2DTypeEnum.Histogram:
							renderer = new Chart2DRenderer2(this, group);
							break;
						case Chart2DTypeEnum.Pie:
							renderer = new PieChartRenderer(this, group);
							break;
						case Chart2DTypeEnum.Bar:
							renderer = new BarRenderer(this, group);
							break;
						case Chart2DTypeEnum.HiLo:
						case Chart2DTypeEnum.HiLoOpenClose:
						case Chart2DTypeEnum.Candle:
							renderer = new FinancialChartRenderer(this, group);
							break;
						case Chart2DTypeEnum.Polar:
							renderer = new PolarRenderer(this, group);
							break;
						case Chart2DTypeEnum.Radar:
							renderer = new RadarChartRenderer(this, group);
							break;
						case Chart2DTypeEnum.Gantt:
							renderer = new GanttChartRenderer(this, group);
							break;
						default:
							renderer = null;
							break;
					}
				}
			}
			return renderer;
		}

		/// <summary>
		/// Paints the zones of group 1 before those of group 0, so group 0's zones are drawn over
		/// them.
		/// </summary>
		private void DrawAlarmZones(System.Drawing.Graphics g, Rectangle r)
		{
			SeriesRenderer renderer = this.CreateRenderer(GetChart().ChartGroups[1]);
			if (renderer != null)
			{
				renderer.RenderAlarmZones(g, r);
			}
			renderer = this.CreateRenderer(GetChart().ChartGroups[0]);
			if (renderer != null)
			{
				renderer.RenderAlarmZones(g, r);
			}
		}


		/// <summary>
		/// Fills and outlines two quadrilaterals that share the corner (x, y), each extruded by
		/// (-dx, -dy). The first runs along the vertical edge of length height and the second along
		/// the horizontal edge of length width. For x=100, y=200, height=50, dx=10, dy=5, the first
		/// wall is (100,200),(100,150),(90,145),(90,195). The signs of width and height choose the
		/// corner the walls hang from.
		/// </summary>
		private void DrawSideWalls(Graphics g, int x, int y, int dx, int dy, int width, int height, SolidBrush brush, Pen pen)
		{
			// The fifth point repeats the first to close the polygon; corners 0, 3 and 4 are
			// shared by both walls.
			Point[] corners = (Point[])System.Array.CreateInstance(typeof(System.Drawing.Point), 5);
			corners[0].X = x;
			corners[0].Y = y;
			corners[4].X = x;
			corners[4].Y = y;
			corners[1].X = x;
			corners[1].Y = y - height;
			corners[2].X = x - dx;
			corners[2].Y = y - height - dy;
			corners[3].X = x - dx;
			corners[3].Y = y - dy;
			// Each wall gets a shaded copy of the brush colour, and the original colour is put
			// back at the end, so the caller's brush comes back unchanged.
			Color baseColor = brush.Color;
			brush.Color = view3D.ShadeColor(baseColor, a0.a);
			g.FillPolygon(brush, corners);
			g.DrawPolygon(pen, corners);
			corners[1].X = x + width;
			corners[1].Y = y;
			corners[2].X = x + width - dx;
			corners[2].Y = y - dy;
			brush.Color = view3D.ShadeColor(baseColor, a0.b);
			g.FillPolygon(brush, corners);
			g.DrawPolygon(pen, corners);
			brush.Color = baseColor;
		}

		/// <summary>
		/// Returns rect unchanged when 3D is not active. Otherwise it widens rect to cover both
		/// axis rectangles, shrinks it by the absolute depth offsets to get the front face, draws
		/// side walls in the gap, and returns the front face, which callers then paint as the
		/// background.
		/// </summary>
		private Rectangle Draw3DFrame(System.Drawing.Graphics g, Rectangle rect)
		{
			if (!Is3DActive())
			{
				return rect;
			}
			int left = rect.Left;
			int right = rect.Right;
			int top = rect.Top;
			int bottom = rect.Bottom;
			// When inverted, the Y axis rectangle supplies the horizontal extent and the X axis
			// rectangle the vertical one.
			if (GetPlotArea().GetInverted())
			{
				left = Math.Min(left, GetPlotArea().GetYAxis()._rect.Left);
				right = Math.Max(right, GetPlotArea().GetYAxis()._rect.Right);
				top = Math.Min(top, GetPlotArea().GetXAxis()._rect.Top);
				bottom = Math.Max(bottom, GetPlotArea().GetXAxis()._rect.Bottom);
			}
			else
			{
				left = Math.Min(left, GetPlotArea().GetXAxis()._rect.Left);
				right = Math.Max(right, GetPlotArea().GetXAxis()._rect.Right);
				top = Math.Min(top, GetPlotArea().GetYAxis()._rect.Top);
				bottom = Math.Max(bottom, GetPlotArea().GetYAxis()._rect.Bottom);
			}
			rect = new Rectangle(left, top, right - left, bottom - top);
			Rectangle inner = Rectangle.Empty;
			// Example: rect (0,0,400,300) with DeltaX=20 and DeltaY=-10 gives inner
			// (20,0,380,290). Inner moves right for a positive DeltaX and down for a positive
			// DeltaY.
			int deltaX = (int)view3D.DeltaX;
			int deltaY = (int)view3D.DeltaY;
			inner.Size = new Size(rect.Size.Width - Math.Abs(deltaX), rect.Size.Height - Math.Abs(deltaY));
			int innerX;
			if (deltaX > 0)
			{
				innerX = deltaX + rect.Location.X;
			}
			else
			{
				innerX = rect.Location.X;
			}
			int innerY;
			if (deltaY < 0)
			{
				innerY = rect.Location.Y;
			}
			else
			{
				innerY = deltaY + rect.Location.Y;
			}
			inner.Location = new Point(innerX, innerY);
			SolidBrush brush = new SolidBrush(Style.BackColor);
			Pen pen = new Pen(Style.ForeColor);
			// The edges that inner still shares with rect show which way it was moved, and the
			// walls are drawn from the opposite inner corner. In the example above, the second
			// branch draws walls from (20,290) across the left and bottom gaps. With both offsets
			// zero, the first branch runs with zero-depth walls.
			if (rect.Left == inner.Left && rect.Top == inner.Top)
			{
				DrawSideWalls(g, inner.Right, inner.Bottom, deltaX, deltaY, -inner.Width, inner.Height, brush, pen);
			}
			else if (rect.Right == inner.Right && rect.Top == inner.Top)
			{
				DrawSideWalls(g, inner.Left, inner.Bottom, deltaX, deltaY, inner.Width, inner.Height, brush, pen);
			}
			else if (rect.Right == inner.Right && rect.Bottom == inner.Bottom)
			{
				DrawSideWalls(g, inner.Left, inner.Top, deltaX, deltaY, inner.Width, -inner.Height, brush, pen);
			}
			else if (rect.Left == inner.Left && rect.Bottom == inner.Bottom)
			{
				DrawSideWalls(g, inner.Right, inner.Top, deltaX, deltaY, -inner.Width, -inner.Height, brush, pen);
			}
			if (brush != null)
			{
				brush.Dispose();
			}
			if (pen != null)
			{
				pen.Dispose();
			}
			return inner;
		}

		/// <summary>
		/// Does nothing when hidden. Paints the background by one of four routes: an elliptical
		/// clip, a bordered frame, a 3D frame, or the base Draw. It then calls chart.a with the
		/// final bounds if HasPaintPlotArea is set, and paints alarm zones and non-foreground
		/// normal curves.
		/// </summary>
		public virtual void RenderChart(System.Drawing.Graphics g, Rectangle r)
		{
			if (Visible)
			{
				Rectangle bounds = new Rectangle(m_location, m_size);
				SmoothingMode oldMode = g.SmoothingMode;
				if (smoothingEnabled)
				{
					g.SmoothingMode = SmoothingMode.AntiAlias;
				}
				if (chartArea.GetXAxis().IsCircular())
				{
					// The previous clip is saved and restored with Replace, so the ellipse does
					// not clip later drawing.
					Region oldClip = g.Clip;
					GraphicsPath path = new GraphicsPath();
					path.AddEllipse(chartArea.GetXAxis().CircularBounds());
					g.SetClip(path);
					base.Draw(g, r);
					g.SetClip(oldClip, CombineMode.Replace);
					path.Dispose();
				}
				else if (m_ChartStyle.Border.BorderStyle != C1.Win.DorviRoBase.BorderStyleEnum.None)
				{
					// Grows bounds by one pixel on each side, so (10,10,100,80) becomes
					// (9,9,102,82), before any 3D framing replaces it with the front face.
					bounds.Inflate(1, 1);
					bounds = Draw3DFrame(g, bounds);
					m_ChartStyle.Border.a(Style.ForeColor);
					m_ChartStyle.Draw(g, bounds, m_text, null);
				}
				else if (Is3DActive())
				{
					bounds = Draw3DFrame(g, bounds);
					m_ChartStyle.Draw(g, bounds, m_text, null);
				}
				else
				{
					base.Draw(g, r);
				}
				if (chart.HasPaintPlotArea)
				{
					chart.a(chart.ChartArea.PlotArea, new System.Windows.Forms.PaintEventArgs(g, bounds));
				}
				DrawAlarmZones(g, r);
				DrawNormalCurves(g, r, false);
				if (g.SmoothingMode != oldMode)
				{

					g.SmoothingMode = oldMode;
				}
			}
		}

		/// <summary>
		/// Visits each group in collection order and skips any that is not a histogram. A visible
		/// normal curve is drawn only when its ForegroundDisplay equals the foreground argument:
		/// RenderChart passes false and Draw passes true. The brush is left null when Color1 is
		/// empty or transparent.
		/// </summary>
		private void DrawNormalCurves(System.Drawing.Graphics g, Rectangle r, bool foreground)
		{
			ChartGroups groups = GetChart().ChartGroups;
			int groupIndex = 0;
			NormalCurve curve;
			foreach (ChartGroup group in groups.ChartGroupsCollection)
			{
				if (group._isHistogram)
				{
					curve = group.Histogram.NormalDisplay;
					if (curve != null && curve.Visible)
					{
						if (curve.ForegroundDisplay.Equals(foreground))
						{
							Pen pen = curve.LineStyle._createPen();
							Brush brush = null;
							if (!curve.FillStyle.Color1.Equals(Color.Empty))
							{
								if (!curve.FillStyle.Color1.Equals(Color.Transparent))
								{
									brush = curve.FillStyle.a(r);
								}
							}
							// Orientation is 1 for an inverted chart plus 2 when the axis at 1 +
							// groupIndex is reversed, giving 0 to 3. An inverted chart whose group
							// 0 uses a reversed axes[1] yields 3.
							int orientation = (GetChart()._chartarea.GetInverted() ? 1 : 0);
							if (group._isHistogram && GetChart()._chartarea.GetAxes()[1 + groupIndex].Reversed)
							{
								orientation += 2;
							}
							SeriesValues.a(pen, brush, g, r, curve.UseAntiAlias, orientation);
						}
					}
				}
				groupIndex++;
			}
		}

		/// <summary>
		/// Draws groups from the last index to the first, so lower indexes paint over higher ones.
		/// Group 0 renders whenever it has a renderer; any other group renders only if its type is
		/// in the same family as group 0's. Series of every group get their a call whether or not
		/// the group rendered, sharing the chart labels' extra item and rect lists.
		/// </summary>
		public override void Draw(System.Drawing.Graphics g, Rectangle r)
		{
			if (Visible)
			{
				ChartGroups groups = GetChart().ChartGroups;
				plot3DCount = 0;


				Chart2DTypeEnum firstType = groups[0].ChartType;
				ArrayList labelItems = GetChart().ChartLabels.extraItems;
				ArrayList labelRects = GetChart().ChartLabels.extraRects;
				SmoothingMode oldMode = g.SmoothingMode;
				if (smoothingEnabled)
				{
					g.SmoothingMode = SmoothingMode.AntiAlias;
				}
				for (int index = groups.Count - 1; index >= 0; index--)
				{
					SeriesRenderer renderer = this.CreateRenderer(groups[index]);
					bool sameFamily = (index == 0 || IsSameTypeFamily(firstType, groups[index].ChartType));
					if (renderer != null)
					{
						if (sameFamily)
						{
							renderer.Render(g, r);
						}
					}
					DrawNormalCurves(g, r, true);
					if (groups[index].Is3DPlot)
					{
						plot3DCount++;
					}
					ChartDataSeriesCollection seriesList = groups[index].ChartData.SeriesList;
					Rectangle areaRect = GetChart()._chartarea._rect;
					for (int seriesIndex = 0; seriesIndex < seriesList.Count; seriesIndex++)
					{
						seriesList[seriesIndex].a(g, areaRect, index, seriesIndex, labelItems, labelRects);
					}
				}
				if (g.SmoothingMode != oldMode)
				{
					g.SmoothingMode = oldMode;
				}
			}
		}

		/// <summary>
		/// Returns true for nine listed types; Pie, Polar, Radar, Gantt and any other value give
		/// false.
		/// </summary>
		internal bool IsFlatType(Chart2DTypeEnum type)
		{
			switch (type)
			{
				case Chart2DTypeEnum.XYPlot:
				case Chart2DTypeEnum.Bar:
				case Chart2DTypeEnum.Bubble:
				case Chart2DTypeEnum.Candle:
				case Chart2DTypeEnum.HiLo:
				case Chart2DTypeEnum.HiLoOpenClose:
				case Chart2DTypeEnum.Area:
				case Chart2DTypeEnum.Step:
				case Chart2DTypeEnum.Histogram:
					return true;
				default:
					return false;
			}
		}

		internal bool IsPolarType(Chart2DTypeEnum type)
		{
			switch (type)
			{
				case Chart2DTypeEnum.Polar:
				case Chart2DTypeEnum.Radar:
					return true;
				default:
					return false;
			}
		}

		/// <summary>
		/// Two flat types match, two polar types match, and Pie matches anything: (Bar, Pie) is
		/// true and (Bar, Radar) is false.
		/// </summary>
		internal bool IsSameTypeFamily(Chart2DTypeEnum first, Chart2DTypeEnum second)
		{
			if ((IsFlatType(first) && IsFlatType(second)))
			{
				return true;
			}
			if (first == Chart2DTypeEnum.Pie || second == Chart2DTypeEnum.Pie)
			{
				return true;
			}
			if (IsPolarType(first) && IsPolarType(second))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Returns IsSameTypeFamily for the types of groups 0 and 1 without changing the result.
		/// </summary>
		internal bool HasMixedTypes()
		{
			ChartGroups groups = GetChart().ChartGroups;
			return (IsSameTypeFamily(groups[0].ChartType, groups[1].ChartType));
		}

		/// <summary>
		/// 3D drawing needs both the view's Is3D switch and the chart groups' Is3DPlot flag.
		/// </summary>
		internal bool Is3DActive()
		{
			return (view3D.Is3D && chart.ChartGroups.Is3DPlot);
		}

		/// <summary>
		/// Scans in Draw's order, last to first, and counts the 3D groups passed before reaching
		/// the given group. With groups [A(3D), B(3D), C(flat)], A's depth is 1 and B's is 0.
		/// Returns 0 if no group matches with Equals.
		/// </summary>
		internal int Get3DGroupDepth(ChartGroup group)
		{
			ChartGroups groups = GetChart().ChartGroups;
			int depth = 0;
			for (int index = groups.Count - 1; index >= 0; index--)
			{
				if (groups[index].Equals(group))
				{
					return depth;
				}
				if (groups[index].Is3DPlot)
				{
					depth++;
				}
			}
			return 0;
		}
	}
}
