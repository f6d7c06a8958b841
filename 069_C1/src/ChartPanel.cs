/// <summary>
/// Lays out, frames, hit-tests and draws the plot rectangle of a chart area that has axes.
/// DrawChart paints the background first, clipped to an ellipse when the host's X axis is circular
/// or given 3D depth sides when 3D is active. It then raises the owner chart's plot-area paint
/// event and lets group 0's renderer draw alarm zones. Draw renders the owner's chart groups from
/// last to first, and skips any group whose type clashes with group 0. Each group gets a fresh
/// renderer chosen by its chart type. Draw also recounts the 3D groups into depth3DCount, while
/// view3D supplies the depth offsets and shading.
/// </summary>
[System.ComponentModel.TypeConverterAttribute(typeof(C1.Win.DorviRoBase.dorviRoTypeConverter))]
internal class ChartPanel : C1.Win.DorviRoBase.baseChartRect, C1.Win.DorviRoBase.iChartRect {
	/// <summary>
	/// Owning chart: source of the chart groups and of the plot-area paint event raised in
	/// DrawChart.
	/// </summary>
	protected C1.Win.DorviRo.DorviRo ownerChart;

	/// <summary>
	/// Host area whose X axis decides between the circular path and the rectangular path in both
	/// hit testing and drawing; it is also passed to the base class as the parent rectangle.
	/// </summary>
	protected ChartAreaWithAxes chartHost;

	/// <summary>
	/// 3D settings: DeltaX and DeltaY give the depth offset of the frame, ShadeColor tints its side
	/// faces, and Is3D is one of the two gates in Is3DActive.
	/// </summary>
	internal C1.Win.DorviRo.View3D view3D;

	/// <summary>
	/// Created on the first call to GetAlarmZones and reused after that.
	/// </summary>
	private C1.Win.DorviRo.AlarmZonesCollection alarmZones;

	/// <summary>
	/// Reset to zero and recounted on each visible Draw; it counts every group with Is3DPlot,
	/// including groups that were not drawn.
	/// </summary>
	internal int depth3DCount;

	/// <summary>
	/// Starts visible, and sets RegionCode, which getRegionCode reports for hits inside the plot.
	/// </summary>
	public ChartPanel(C1.Win.DorviRoBase.baseChartStyle style, ChartAreaWithAxes host, C1.Win.DorviRo.DorviRo chart) : base(style, (C1.Win.DorviRoBase.iChartRect)host) {
		m_visible = true;
		ownerChart = chart;
		chartHost = host;
		RegionCode = 9;
		view3D = new C1.Win.DorviRo.View3D(this);
	}

	internal ChartAreaWithAxes GetChartHost() {
		return chartHost;
	}

	internal C1.Win.DorviRo.DorviRo GetOwnerChart() {
		return ownerChart;
	}

	/// <summary>
	/// Takes the given bounds as they are; the graphics argument is not used.
	/// </summary>
	public override void AutoPosition(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds) {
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
	/// Returns 0 when hidden or on a miss. With a circular X axis, a point inside the plot
	/// rectangle counts only if its squared distance from the plot center is below a limit derived
	/// from the plot width. For example, center (100,100) and point (103,104) give 3*3+4*4 = 25.
	/// Other axes defer to the base test.
	/// </summary>
	internal override int getRegionCode(int x, int y) {
		int code = 0;
		if (this.Visible) {
			if (chartHost.GetAxisX().IsCircular()) {
				ChartAxis axis = chartHost.GetAxisX();
				System.Drawing.Rectangle plot = axis.PlotRectangle();
				if (plot.Contains(x, y)) {
					System.Drawing.Point center = axis.PlotCenter();
					double distance = center.X - x;
					double limit = center.Y - y;
					distance = distance * distance + limit * limit;
					limit = this.CombineValues((plot.Width + 1) * (plot.Width + 1), 4);
					if (distance < limit) {
						code = RegionCode;
					}
				}
			} else {
				code = base.getRegionCode(x, y);
			}
		}
		return code;
	}

	internal void SetVisible(bool visible) {
		m_visible = visible;
	}

	public C1.Win.DorviRo.AlarmZonesCollection GetAlarmZones() {
		if (alarmZones == null) {
			alarmZones = new C1.Win.DorviRo.AlarmZonesCollection(this);
		}
		return alarmZones;
	}

	/// <summary>
	/// Returns null for a null or hidden group, for a group with neither series nor functions, and
	/// for unlisted chart types. XYPlot and Bubble share one renderer, and the three HiLo/Candle
	/// types share another.
	/// </summary>
	private SeriesRenderer CreateRenderer(C1.Win.DorviRo.ChartGroup group) {
		SeriesRenderer renderer = null;
		if (group != null && group.Visible && (group.ChartData.SeriesList.Count > 0 || group.ChartData.FunctionsList.Count > 0)) {
			switch (group.ChartType) {
			case C1.Win.DorviRo.Chart2DTypeEnum.XYPlot:
			case C1.Win.DorviRo.Chart2DTypeEnum.Bubble:
				renderer = new XyRenderer(this, group);
				break;
			case C1.Win.DorviRo.Chart2DTypeEnum.Area:
				renderer = new AreaRenderer(this, group);
				break;
			case C1.Win.DorviRo.Chart2DTypeEnum.Pie:
				renderer = new PieRenderer(this, group);
				break;
			case C1.Win.DorviRo.Chart2DTypeEnum.Bar:
				renderer = new BarRenderer(this, group);
				break;
			case C1.Win.DorviRo.Chart2DTypeEnum.HiLo:
			case C1.Win.DorviRo.Chart2DTypeEnum.HiLoOpenClose:
			case C1.Win.DorviRo.Chart2DTypeEnum.Candle:
				renderer = new CandleRenderer(this, group);
				break;
			case C1.Win.DorviRo.Chart2DTypeEnum.Polar:
				renderer = new PolarRenderer(this, group);
				break;
			case C1.Win.DorviRo.Chart2DTypeEnum.Radar:
				renderer = new RadarRenderer(this, group);
				break;
			case C1.Win.DorviRo.Chart2DTypeEnum.Gantt:
				renderer = new GanttRenderer(this, group);
				break;
			case C1.Win.DorviRo.Chart2DTypeEnum.Histogram:
				renderer = new HistogramRenderer(this, group);
				break;
			default:
				renderer = null;
				break;
			}
		}
		return renderer;
	}

	/// <summary>
	/// Only group 0's renderer draws alarm zones, so this needs at least one group; nothing is
	/// drawn when that group yields no renderer.
	/// </summary>
	private void DrawGroupAlarmZones(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds) {
		SeriesRenderer renderer = this.CreateRenderer(this.GetOwnerChart().ChartGroups[0]);
		if (renderer != null) {
			renderer.DrawAlarmZones(graphics, bounds);
		}
	}

	/// <summary>
	/// Fills and outlines two side faces from the front-face corner (x,y), each as a closed
	/// five-point polygon whose last point repeats the first. The first face runs along the height
	/// and the second along the width, and each is shifted back by (deltaX, deltaY). The signs of
	/// width and height pick the direction of the faces.
	/// </summary>
	private void DrawDepthSides(System.Drawing.Graphics graphics, int x, int y, int deltaX, int deltaY, int width, int height, System.Drawing.SolidBrush brush, System.Drawing.Pen pen) {
		System.Drawing.Point[] points = new System.Drawing.Point[5];
		points[0].X = x;
		points[0].Y = y;
		points[4].X = x;
		points[4].Y = y;
		points[1].X = x;
		points[1].Y = y - height;
		points[2].X = x - deltaX;
		points[2].Y = y - height - deltaY;
		points[3].X = x - deltaX;
		points[3].Y = y - deltaY;
		// The original color is kept so that each face is shaded from the same base, and so the
		// brush is restored for the caller at the end.
		System.Drawing.Color color = brush.Color;
		brush.Color = view3D.ShadeColor(color, C1.Win.DorviRo.ShadeDirection.X);
		graphics.FillPolygon(brush, points);
		graphics.DrawPolygon(pen, points);
		points[1].X = x + width;
		points[1].Y = y;
		points[2].X = x + width - deltaX;
		points[2].Y = y - deltaY;
		brush.Color = view3D.ShadeColor(color, C1.Win.DorviRo.ShadeDirection.Y);
		graphics.FillPolygon(brush, points);
		graphics.DrawPolygon(pen, points);
		brush.Color = color;
	}

	/// <summary>
	/// Without active 3D it returns bounds unchanged. Otherwise the front face shrinks by |deltaX|
	/// and |deltaY| and moves right when deltaX &gt; 0 and down when deltaY &gt;= 0. For example,
	/// bounds (0,0,200,100) with delta (10,-6) give the front face (10,0,190,94).
	/// </summary>
	private System.Drawing.Rectangle DrawDepthFrame(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds) {
		if (!this.Is3DActive()) {
			return bounds;
		}
		System.Drawing.Rectangle front = System.Drawing.Rectangle.Empty;
		int deltaX = (int)view3D.DeltaX;
		int deltaY = (int)view3D.DeltaY;
		int left;
		int top;
		front.Size = new System.Drawing.Size(bounds.Size.Width - System.Math.Abs(deltaX), bounds.Size.Height - System.Math.Abs(deltaY));
		if (deltaX > 0) {
			left = deltaX + bounds.Location.X;
		} else {
			left = bounds.Location.X;
		}
		if (deltaY < 0) {
			top = bounds.Location.Y;
		} else {
			top = deltaY + bounds.Location.Y;
		}
		front.Location = new System.Drawing.Point(left, top);
		System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(this.Style.BackColor);
		System.Drawing.Pen pen = new System.Drawing.Pen(this.Style.ForeColor);
		// The corner that the front face shares with bounds picks which front corner the side
		// faces start from and which way they run. In the example above, the right and top edges
		// match, so the sides start at the front's bottom-left corner.
		if (bounds.Left == front.Left && bounds.Top == front.Top) {
			this.DrawDepthSides(graphics, front.Right, front.Bottom, deltaX, deltaY, -front.Width, front.Height, brush, pen);
		} else if (bounds.Right == front.Right && bounds.Top == front.Top) {
			this.DrawDepthSides(graphics, front.Left, front.Bottom, deltaX, deltaY, front.Width, front.Height, brush, pen);
		} else if (bounds.Right == front.Right && bounds.Bottom == front.Bottom) {
			this.DrawDepthSides(graphics, front.Left, front.Top, deltaX, deltaY, front.Width, -front.Height, brush, pen);
		} else if (bounds.Left == front.Left && bounds.Bottom == front.Bottom) {
			this.DrawDepthSides(graphics, front.Right, front.Top, deltaX, deltaY, -front.Width, -front.Height, brush, pen);
		}
		if (brush != null) {
			brush.Dispose();
		}
		if (pen != null) {
			pen.Dispose();
		}
		return front;
	}

	/// <summary>
	/// The rectangle handed to the paint event is the frame-adjusted plot: the front face in 3D,
	/// and one pixel larger when a border is drawn.
	/// </summary>
	public virtual void DrawChart(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds) {
		if (this.Visible) {
			System.Drawing.Rectangle plot = new System.Drawing.Rectangle(m_location, m_size);
			if (chartHost.GetAxisX().IsCircular()) {
				// The current clip is saved so the ellipse clip applies only to the base drawing
				// and is restored afterwards.
				System.Drawing.Region clip = graphics.Clip;
				System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();
				path.AddEllipse(chartHost.GetAxisX().PlotRectangle());
				graphics.SetClip(path);
				base.Draw(graphics, bounds);
				graphics.SetClip(clip, System.Drawing.Drawing2D.CombineMode.Replace);
				path.Dispose();
			} else if (m_ChartStyle.Border.BorderStyle != C1.Win.DorviRoBase.BorderStyleEnum.None) {
				// Grows by one pixel each way so the border sits just outside the plot area.
				plot.Inflate(1, 1);
				plot = this.DrawDepthFrame(graphics, plot);
				m_ChartStyle.Border.SetColor(this.Style.ForeColor);
				m_ChartStyle.Draw(graphics, plot, m_text, null);
			} else if (this.Is3DActive()) {
				plot = this.DrawDepthFrame(graphics, plot);
				m_ChartStyle.Draw(graphics, plot, m_text, null);
			} else {
				base.Draw(graphics, bounds);
			}
			if (ownerChart.HasPaintPlotArea) {
				System.Windows.Forms.PaintEventArgs args = new System.Windows.Forms.PaintEventArgs(graphics, plot);
				object plotArea = ownerChart.ChartArea.PlotArea;
				ownerChart.OnPaintPlotArea(plotArea, args);
			}
			this.DrawGroupAlarmZones(graphics, bounds);
		}
	}

	/// <summary>
	/// Iterates from the last group to the first, so group 0 is drawn last. Reading groups[0]
	/// requires at least one group.
	/// </summary>
	public override void Draw(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds) {
		if (this.Visible) {
			C1.Win.DorviRo.ChartGroups groups = this.GetOwnerChart().ChartGroups;
			depth3DCount = 0;
			C1.Win.DorviRo.Chart2DTypeEnum firstType = groups[0].ChartType;
			for (int index = groups.Count - 1; index >= 0; index--) {
				SeriesRenderer renderer = this.CreateRenderer(groups[index]);
				// Group 0 is drawn without a check; every other group needs a type compatible with
				// group 0's type.
				bool compatible = index == 0 || this.AreCompatibleTypes(firstType, groups[index].ChartType);
				if (renderer != null && compatible) {
					renderer.Draw(graphics, bounds);
				}
				if (groups[index].Is3DPlot) {
					depth3DCount++;
				}
			}
		}
	}

	/// <summary>
	/// Forwards interface calls to the public Draw, so a subclass override also runs when the panel
	/// is drawn through iChartRect.
	/// </summary>
	void C1.Win.DorviRoBase.iChartRect.Draw(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds) {
		this.Draw(graphics, bounds);
	}

	/// <summary>
	/// True for XYPlot, Bar, Bubble, Candle, HiLo, HiLoOpenClose and Area; false for every other
	/// type.
	/// </summary>
	internal bool IsCartesianType(C1.Win.DorviRo.Chart2DTypeEnum type) {
		if (type != C1.Win.DorviRo.Chart2DTypeEnum.XYPlot && type != C1.Win.DorviRo.Chart2DTypeEnum.Bar && type != C1.Win.DorviRo.Chart2DTypeEnum.Bubble && type != C1.Win.DorviRo.Chart2DTypeEnum.Candle && type != C1.Win.DorviRo.Chart2DTypeEnum.HiLo) {
			if (type == C1.Win.DorviRo.Chart2DTypeEnum.HiLoOpenClose) {
				return true;
			}
			return type == C1.Win.DorviRo.Chart2DTypeEnum.Area;
		}
		return true;
	}

	internal bool IsPolarType(C1.Win.DorviRo.Chart2DTypeEnum type) {
		if (type == C1.Win.DorviRo.Chart2DTypeEnum.Polar || type == C1.Win.DorviRo.Chart2DTypeEnum.Radar) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Compatible when both types are Cartesian, when either one is Pie, or when both are
	/// Polar/Radar. So Bar with Area is true, Pie with Radar is true, and Polar with Bar is false.
	/// </summary>
	internal bool AreCompatibleTypes(C1.Win.DorviRo.Chart2DTypeEnum first, C1.Win.DorviRo.Chart2DTypeEnum second) {
		if (this.IsCartesianType(first) && this.IsCartesianType(second)) {
			return true;
		}
		if (first == C1.Win.DorviRo.Chart2DTypeEnum.Pie || second == C1.Win.DorviRo.Chart2DTypeEnum.Pie) {
			return true;
		}
		if (this.IsPolarType(first) && this.IsPolarType(second)) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Reads groups 0 and 1, so at least two groups must exist.
	/// </summary>
	internal bool HasCompatibleGroups() {
		C1.Win.DorviRo.ChartGroups groups = this.GetOwnerChart().ChartGroups;
		return this.AreCompatibleTypes(groups[0].ChartType, groups[1].ChartType);
	}

	// the plot's anti-alias setting, which the area serializer saves
	internal bool AntiAlias;

	/// <summary>
	/// Needs both the view's 3D switch and the groups' 3D flag.
	/// </summary>
	internal bool Is3DActive() {
		if (!view3D.Is3D) {
			return false;
		}
		if (!ownerChart.ChartGroups.Is3DPlot) {
			return false;
		}
		return true;
	}

	/// <summary>
	/// Counts the 3D groups that have a higher index than the given group, found with Equals. For
	/// groups [A 3D, B 3D, C 2D], A gets 1 and C gets 0. An unknown group also gets 0.
	/// </summary>
	internal int GetGroupDepthIndex(C1.Win.DorviRo.ChartGroup group) {
		C1.Win.DorviRo.ChartGroups groups = this.GetOwnerChart().ChartGroups;
		int depthIndex = 0;
		for (int index = groups.Count - 1; index >= 0; index--) {
			if (groups[index].Equals(group)) {
				return depthIndex;
			}
			if (groups[index].Is3DPlot) {
				depthIndex++;
			}
		}
		return 0;
	}
}
