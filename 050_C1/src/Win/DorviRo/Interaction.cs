/*
 * Turns mouse gestures on a chart area into axis changes or 3D view changes. Setting Enabled
 * subscribes MouseDown, MouseUp and MouseMove on the owning chart. A press inside the plot area
 * picks an action from the collection and captures the start point. Each move then pans, scales,
 * draws a zoom rectangle or rotates the view, and release finishes the gesture. Axis edits are
 * made on a TransformEventArgs built from the saved axis limits and passed to the chart's
 * OnTransform. If that throws, the saved limits are put back. Each of the four actions can be
 * bound to a mouse button, a modifier key and a set of axes, and that binding can be serialized.
 */
namespace C1.Win.DorviRo
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Drawing.Design;
	using System.Windows.Forms;
	using C1.Win.DorviRoBase;
	using C1.Util.Localization;
	
	/// <summary>
	/// Provides access to the interaction with chart.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class Interaction
	{
		/// <summary>
		/// Owning area; gives access to the chart control, the axes, the plot rectangle and the 3D
		/// view.
		/// </summary>
		private ChartArea				m_area;
		/// <summary>
		/// Action in progress; None between gestures, so MouseMove and MouseUp do nothing then.
		/// </summary>
		private ActionEnum				m_action;
		/// <summary>
		/// True from a mouse press that started an action until its release; every do* method
		/// checks it before acting.
		/// </summary>
		private bool					_isCapture;

		private bool					m_enabled;
		/// <summary>
		/// Axis limits saved by SaveState, used by RestoreState when OnTransform throws.
		/// </summary>
		private double					m_xmin;	
		private double					m_xmax;
		private double					m_ymin;
		private double					m_ymax;
		private double					m_y2min;
		private double					m_y2max;
		/// <summary>
		/// Smallest range allowed for each axis, set by CalcLimits at the start of each action, in
		/// log space for logarithmic axes.
		/// </summary>
		private double					m_xmindelta;
		private double					m_ymindelta;
		private double					m_y2mindelta;

		/// <summary>
		/// Kept apart from m_actions so SetDefaultMap, IsDefaultMap and the *Data properties can
		/// reach each action directly.
		/// </summary>
		private Action				    m_trans;
		private Action					m_scale;
		private Action					m_zoom;
		private Action					m_rotate;
		/// <summary>
		/// True only when both chart groups are XYPlot or Area charts; this allows a far smaller
		/// minimum range in GetMinDelta.
		/// </summary>
		private bool					m_isLineChart;
		/// <summary>
		/// Last mouse position handled; translate and rotate measure each step from it, and zoom
		/// uses it as the second corner at release.
		/// </summary>
		private Point					prevPoint = new Point(0, 0);
		private Point					curPoint = new Point(0, 0);
		/// <summary>
		/// Position where the gesture started; scaling is anchored here and the zoom rectangle
		/// grows from it.
		/// </summary>
		private Point					stPoint = Point.Empty;
		/// <summary>
		/// Rubber-band rectangle in client coordinates; empty when no frame is on screen.
		/// </summary>
		internal Rectangle				zoomRect = Rectangle.Empty;

		private ActionCollection		m_actions = new ActionCollection();
		private DrawHelper 				m_drawHelper;
		
		private InteractionAppearance 	m_appearance;
		
		
		/// <summary>
		/// When false, the *Data setters ignore incoming strings.
		/// </summary>
		internal bool canDeserialize = true;

		/// <summary>
		/// Initializes a new instance of the <see cref="Interaction"/> class.
		/// </summary>
		/// <param name="area">The <see cref="ChartArea"/> object that owns this instance.</param>
		internal Interaction(ChartArea area)
		{
			m_area = area;
			// Builds the four actions with their default bindings before anything can read or
			// serialize them.
			InitActions();
		}

		/// <summary>
		/// Gets the collection of actions.
		/// </summary>
		[C1Description("Gets the collection of actions.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ActionCollection Actions
		{
			get { return m_actions; }
		}

		/// <summary>
		/// Gets or sets whether the chart interaction is enabled.
		/// </summary>
		[C1Description("Gets or sets whether the chart interaction is enabled.")]
		[DefaultValue(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public bool Enabled
		{
			get { return m_enabled; }
			set 
			{ 
				if(value != m_enabled)
				{
					m_enabled = value; 
					// Only a real change reaches setHandlers, so the mouse handlers are never
					// added twice or removed when not attached.
					setHandlers(m_enabled);
				}
			}
		}
		
		/// <summary>
		/// Gets or sets the interaction appearance.
		/// </summary>
		[C1Description("Gets or sets the interaction appearance.")]
		[DefaultValue(InteractionAppearance.Default)]
		[Editor(typeof(FlagEditor), typeof(UITypeEditor))]
		public InteractionAppearance Appearance
		{
			get { return m_appearance; }
			set { m_appearance = value;}
		}

		/// <summary>
		/// Gets or sets whether the interaction settings are default.
		/// </summary>
		[C1Description("Gets or sets whether the interaction settings are default.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsDefault
		{
			get
			{
				// Compares all four actions against the bindings written by SetDefaultMap.
				return IsDefaultMap();
			}
			set
			{
				// Setting true restores the default bindings; setting false does nothing.
				if (value)
					SetDefaultMap();
			}
		}

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public string TranslationData 
		{
			// Serialized form of the translate action's binding; the setter parses it back in
			// through FromString.
			get { return m_trans.ToString(); }
			set 
			{
				if (!canDeserialize) return;
				if (m_trans != null) m_trans.FromString(value);
			}
		}

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeTranslationData() { return !IsDefaultMap(); }

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public string ScaleData
		{
			get { return m_scale.ToString(); }
			set 
			{
				if (!canDeserialize) return;
				if (m_scale != null) m_scale.FromString(value);
			}
		}

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeScaleData() { return !IsDefaultMap(); }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public string ZoomData
		{
			get { return m_zoom.ToString();}
			set 
			{
				if (!canDeserialize) return;
				if (m_zoom != null) m_zoom.FromString(value);
			}
		}

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeZoomData() { return !IsDefaultMap(); }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public string RotateData
		{
			get { return m_rotate.ToString(); }
			set 
			{
				if (!canDeserialize) return;
				if (m_rotate != null) m_rotate.FromString(value);
			}
		}

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public  bool ShouldSerializeRotateData() { return !IsDefaultMap(); }

		internal ChartArea Area
		{
			get{ return m_area; }
			set { m_area = value; }
		}

		internal bool IsCapture
		{
			get{ return _isCapture; }
		}

		private double GetMinDelta(double minv, double maxv)
		{
			// Minimum range is a fraction of the data range. For data from 0 to 100 it is 0.1
			// normally, or 1e-7 when both groups are line or area charts.
			if (m_isLineChart)
				return (maxv - minv) * 1.0e-9;
			else
				return (maxv - minv) * 0.001;
		}

		private void maybeGetLogValues(ChartAxis axis, ref double dmin, ref double dmax)
		{
			maybeGetLogValues(axis, ref dmin, ref dmax, double.NaN);
		}

		/// <summary>
		/// On a logarithmic axis, replaces the limits and the optional extra value with their
		/// natural logs, so scaling and zooming work in linear log space; NaN means no extra value.
		/// Limits of 1 and 100 become 0 and about 4.605.
		/// </summary>
		private double maybeGetLogValues(ChartAxis axis, ref double dmin, ref double dmax, double extra)
		{
			if(axis.IsLogarithmic)
			{
				dmin = Math.Log(dmin);
				dmax = Math.Log(dmax);
				if(!double.IsNaN(extra))
					extra = Math.Log(extra);
			}
			return extra;
		}

		private void maybeGetPowerValues(ChartAxis axis, ref double dmin, ref double dmax)
		{
			// Inverse of maybeGetLogValues: raises e to each limit so the results are axis values
			// again.
			if(axis.IsLogarithmic)
			{
				dmin = Math.Pow(Math.E, dmin);
				dmax = Math.Pow(Math.E, dmax);
			}
		}

		private void CalcLimits()
		{
			// Group 0 supplies the X and Y data ranges, and group 1 supplies the Y2 range.
			ChartGroup cgMain = m_area._chart.ChartGroups[0];
			ChartGroup cgSecond = m_area._chart.ChartGroups[1];
			double xmin = cgMain.ChartData.GetMinX(true);
			double xmax = cgMain.ChartData.GetMaxX(true);
			double ymin = cgMain.ChartData.GetMinY(true);
			double ymax = cgMain.ChartData.GetMaxY(true);
			double y2min = cgSecond.ChartData.GetMinY(true);
			double y2max = cgSecond.ChartData.GetMaxY(true);
			m_isLineChart = (cgMain.ChartType == Chart2DTypeEnum.XYPlot ||
							cgMain.ChartType == Chart2DTypeEnum.Area) && 
							(cgSecond.ChartType == Chart2DTypeEnum.XYPlot ||
							cgSecond.ChartType == Chart2DTypeEnum.Area);

			// Log conversion comes before GetMinDelta so the minimum ranges match the space that
			// doScale and doZoomEnd compare in.
			maybeGetLogValues(m_area.AxisX, ref xmin, ref xmax);
			maybeGetLogValues(m_area.AxisY, ref ymin, ref ymax);
			maybeGetLogValues(m_area.AxisY2, ref y2min, ref y2max);
			m_xmindelta = GetMinDelta(xmin, xmax);
			m_ymindelta = GetMinDelta(ymin, ymax);
			m_y2mindelta = GetMinDelta(y2min, y2max);
		}

		private TransformEventArgs SaveState()
		{
			// Records the current limits and returns them as transform arguments; callers change
			// only the selected axes' fields, and the others pass through as they were.
			m_xmin = m_area.AxisX.Min;
			m_xmax = m_area.AxisX.Max;
			m_ymin = m_area.AxisY.Min;
			m_ymax = m_area.AxisY.Max;
			m_y2min= m_area.AxisY2.Min;
			m_y2max = m_area.AxisY2.Max;
			return new TransformEventArgs(m_xmin, m_ymin, m_y2min, m_xmax, m_ymax, m_y2max);
		}

		private void RestoreState()
		{
			m_area.AxisX.Min = m_xmin;
			m_area.AxisX.Max = m_xmax;
			m_area.AxisY.Min = m_ymin;
			m_area.AxisY.Max = m_ymax;
			m_area.AxisY2.Min = m_y2min;
			m_area.AxisY2.Max = m_y2max;
		}

		private void MouseDown(Object sender, MouseEventArgs e)
		{
			// Presses outside the plot rectangle are ignored. On pie charts only rotation may
			// start.
			if(m_area._plotarea._rect.Contains(e.X, e.Y))
			{
				ActionEnum act = m_actions.getAction(e);
				if(act != ActionEnum.Rotate && m_area._chart.ChartGroups.IsPie)
					return;

				if(act != ActionEnum.None)
					startAction(act, e);
			}
		}

		private void MouseUp(Object sender, MouseEventArgs e)
		{
			if (m_action != ActionEnum.None)
			{
				endAction(e);
			}
		}

		private void MouseMove(Object sender, MouseEventArgs e)
		{
			curPoint.X = e.X;
			curPoint.Y = e.Y;
			if (m_action != ActionEnum.None)
			{
				doAction(e);
			}
		}

		/// <summary>
		/// Removing with a new delegate works because delegates to the same method on the same
		/// instance compare equal.
		/// </summary>
		private void setHandlers(bool bEnable)
		{
			if(bEnable)
			{
				m_area._chart.MouseDown += new MouseEventHandler(MouseDown);
				m_area._chart.MouseUp += new MouseEventHandler(MouseUp);
				m_area._chart.MouseMove += new MouseEventHandler(MouseMove);
			}
			else
			{
				m_area._chart.MouseDown -= new MouseEventHandler(MouseDown);
				m_area._chart.MouseUp -= new MouseEventHandler(MouseUp);
				m_area._chart.MouseMove -= new MouseEventHandler(MouseMove);
			}
		}

		private void doAction(EventArgs args)
		{
			switch (m_action)
			{
				case ActionEnum.Translate:
					doTranslate(args);
					break;

				case ActionEnum.Scale:
					doScale(args);
					break;

				case ActionEnum.Zoom:
					doZoom(args);
					break;

				case ActionEnum.Rotate:
					doRotate(args);
					break;
			}
		}

		private bool IsInteractive
		{
			get { return m_area.AxisX._isCartesian; }
		}

		private void startAction(ActionEnum action, EventArgs args)
		{
			// Pan, scale and zoom need a cartesian X axis. Rotate needs a nonzero 3D depth and at
			// least one group drawn in 3D.
			if (action != ActionEnum.Rotate && !IsInteractive)
				return;

			if (action == ActionEnum.Rotate)
			{
				if (m_area.PlotArea.m_view3d.Depth == 0)
					return;
				if (!m_area._chart.ChartGroups[0].Use3D && !m_area._chart.ChartGroups[1].Use3D)
					return;
			}

			m_action = action;

			// With MagicZoom set, a new DrawHelper is made for the drag. Any older one is disposed
			// first, and endAction disposes this one.
			if (m_action == ActionEnum.Zoom)
			{
				if ((m_appearance & InteractionAppearance.MagicZoom) > 0)
				{
					if (m_drawHelper != null)
						m_drawHelper.Dispose();
					m_drawHelper = new DrawHelper(m_area._chart);
				}
			}

			MouseEventArgs e = null;
			if (args is MouseEventArgs)
			{
				e = (MouseEventArgs)args;
			}

			// On capture, the previous, start and current points all begin at the press point, so
			// the first move is measured from there.
			if (!_isCapture)
			{
				_isCapture = true;
				if (e != null)
				{
					prevPoint.X = e.X;
					prevPoint.Y = e.Y;
					stPoint = prevPoint;
					curPoint = prevPoint;
				}
				else
				{
					prevPoint.X = curPoint.X;
					prevPoint.Y = curPoint.Y;
				}
			}
			// Minimum ranges are recomputed for each gesture, so they follow data changes between
			// gestures.
			CalcLimits();
		}

		private void endAction(EventArgs args)
		{
			MouseEventArgs e = null;
			if (args is MouseEventArgs)
			{
				e = (MouseEventArgs)args;
			}

			if (_isCapture)
			{
				// For zoom, curPoint keeps the value doZoom clamped to the plot area instead of
				// the raw release point.
				if (e != null && m_action != ActionEnum.Zoom)
				{
					curPoint.X = e.X;
					curPoint.Y = e.Y;
				}
				_isCapture = false;
				if (m_action == ActionEnum.Zoom)
				{
					doZoomEnd();
				}
				// Redraws the chart, which also removes any reversible zoom frame left on screen.
				m_area._chart.Invalidate();
			}

			if (m_drawHelper != null)
			{
				m_drawHelper.Dispose();
				m_drawHelper = null;
			}

			m_action = ActionEnum.None;
		}

		private void doTranslate(EventArgs args)
		{
			if (_isCapture)
			{
				MouseEventArgs e = null;
				if (args is MouseEventArgs)
				{
					e = (MouseEventArgs)args;
				}

				if (e != null)
				{
					// Pans by the data distance between the previous and current mouse points.
					// Dragging 5 X units right on an axis from 0 to 100 makes it -5 to 95, so the
					// data follows the cursor.
					AxisFlagEnum axis = m_trans.Axis;
					bool bX = baseChartUtils.LogAnd((int)axis, (int)AxisFlagEnum.AxesX) != 0;
					bool bY = baseChartUtils.LogAnd((int)axis, (int)AxisFlagEnum.AxesY) != 0;
					bool bY2 = baseChartUtils.LogAnd((int)axis, (int)AxisFlagEnum.AxesY2) != 0;
					bool gotX = false;
					double xd = 0;
					double yd = 0;
					double prev_xd = 0;
					double prev_yd = 0;

					TransformEventArgs tr_args = SaveState();
					try
					{
						if (bX || bY)
						{
							if (m_area._chart.ChartGroups[0].CoordToDataCoord(e.X, e.Y, ref xd, ref yd) &&
								m_area._chart.ChartGroups[0].CoordToDataCoord(prevPoint.X, prevPoint.Y, ref prev_xd, ref prev_yd))
							{
								if (bX)
								{
									double dx = xd - prev_xd;
									tr_args.MinX -= dx;
									tr_args.MaxX -= dx;
									gotX = true;
								}
								if (bY)
								{
									double dy = yd - prev_yd;
									tr_args.MinY -= dy;
									tr_args.MaxY -= dy;
								}
							}
						}

						// Group 1 converts the points for Y2, and for X too when group 0 could not
						// convert them.
						if (bY2 || (bX && !gotX))
						{
							if (m_area._chart.ChartGroups[1].CoordToDataCoord(e.X, e.Y, ref xd, ref yd) &&
								m_area._chart.ChartGroups[1].CoordToDataCoord(prevPoint.X, prevPoint.Y, ref prev_xd, ref prev_yd))
							{
								if (bX && !gotX)
								{
									double dx = xd - prev_xd;
									tr_args.MinX -= dx;
									tr_args.MaxX -= dx;
								}
								double dy2 = yd - prev_yd;
								tr_args.MinY2 -= dy2;
								tr_args.MaxY2 -= dy2;
							}
						}

						m_area._chart.OnTransform(this, tr_args);
					}
					catch
					{
						RestoreState();
						m_area._chart.Repaint = true;
					}
					// Updated even after a failure, so the next step is measured from this
					// position.
					prevPoint.X = e.X;
					prevPoint.Y = e.Y;
				}
			}
		}

		private void doScale(EventArgs args)
		{
			if (_isCapture)
			{
				MouseEventArgs e = null;
				if (args is MouseEventArgs)
				{
					e = (MouseEventArgs)args;
				}

				if (e != null)
				{
					// Only vertical movement scales. Horizontal movement is ignored but still
					// updates prevPoint.
					float dy = e.Y - prevPoint.Y;
					
					if (dy != 0)
					{
						AxisFlagEnum axis = m_scale.Axis;
						bool bX = baseChartUtils.LogAnd((int)axis, (int)AxisFlagEnum.AxesX) != 0;
						bool bY = baseChartUtils.LogAnd((int)axis, (int)AxisFlagEnum.AxesY) != 0;
						bool bY2 = baseChartUtils.LogAnd((int)axis, (int)AxisFlagEnum.AxesY2) != 0;
						bool gotX = false;

						// Scale factor is 10 raised to the drag distance over the area height.
						// Dragging down one full height multiplies the range by 10, and dragging
						// up one full height divides it by 10.
						double scaleStep = Math.Pow(10.0, (double)(dy / m_area._height));

						double xd = 0; double x0 = 0; double x1 = 0; double xr = 0; double xn = 0;
						double yd = 0; double y0 = 0; double y1 = 0; double yr = 0; double yn = 0;

						TransformEventArgs tr_args = SaveState();
						
						try
						{
							if (bX || bY)
							{
								// The start point is turned into data coordinates on every step,
								// so the anchor keeps the same relative spot while the axes
								// change.
								if (m_area._chart.ChartGroups[0].CoordToDataCoord(stPoint.X, stPoint.Y, ref xd, ref yd))
								{
									if (bX)
									{
										x0 = m_area.AxisX.Min;
										x1 = m_area.AxisX.Max;
										xd = maybeGetLogValues(m_area.AxisX, ref x0, ref x1, xd);
										xr = x1 - x0;
										// xn is the anchor's relative position in the range. On 0
										// to 100 with the anchor at 25 and a factor of 2, xn is
										// 0.25, the new range is 200, and the limits become -25 to
										// 175.
										xn = (xd - x0)/xr;

										xr *= scaleStep;
										// Stops shrinking once the range reaches the minimum found
										// by CalcLimits.
										if (xr < m_xmindelta)
											xr = m_xmindelta;
										x0 = xd - xn * xr;
										x1 = x0 + xr;
										maybeGetPowerValues(m_area.AxisX, ref x0, ref x1);
										tr_args.MinX = x0;
										tr_args.MaxX = x1;

										gotX = true;
									}
									if (bY)
									{
										y0 = m_area.AxisY.Min;
										y1 = m_area.AxisY.Max;
										yd = maybeGetLogValues(m_area.AxisY, ref y0, ref y1, yd);
										yr = y1 - y0;
										yn = (yd - y0)/yr;

										yr *= scaleStep;
										if (yr < m_ymindelta)
											yr = m_ymindelta;
										y0 = yd - yn * yr;
										y1 = y0 + yr;
										maybeGetPowerValues(m_area.AxisY, ref y0, ref y1);
										tr_args.MinY = y0;
										tr_args.MaxY = y1;
									}
								}
							}
						
							if (bY2 || (bX && !gotX))
							{
								// Same scaling through group 1, for Y2 and for X when group 0 did
								// not handle it.
								if (m_area._chart.ChartGroups[1].CoordToDataCoord(stPoint.X, stPoint.Y, ref xd, ref yd))
								{
									if (bX && !gotX)
									{
										x0 = m_area.AxisX.Min;
										x1 = m_area.AxisX.Max;
										xd = maybeGetLogValues(m_area.AxisX, ref x0, ref x1, xd);
										xr = x1 - x0;
										xn = (xd - x0)/xr;
										xr *= scaleStep;
										if (xr < m_xmindelta)
											xr = m_xmindelta;
										x0 = xd - xn * xr;
										x1 = x0 + xr;
										maybeGetPowerValues(m_area.AxisX, ref x0, ref x1);
										tr_args.MinX = x0;
										tr_args.MaxX = x1;
									}
									y0 = m_area.AxisY2.Min;
									y1 = m_area.AxisY2.Max;
									yd = maybeGetLogValues(m_area.AxisY2, ref y0, ref y1, yd);
									yr = y1 - y0;
									yn = (yd - y0)/yr;
									yr *= scaleStep;
									if (yr < m_y2mindelta)
										yr = m_y2mindelta;
									y0 = yd - yn * yr;
									y1 = y0 + yr;
									maybeGetPowerValues(m_area.AxisY2, ref y0, ref y1);
									tr_args.MinY2 = y0;
									tr_args.MaxY2 = y1;
								}
							}
							
							m_area._chart.OnTransform(this, tr_args);
						}
						catch
						{
							RestoreState();
							m_area._chart.Repaint = true;
						}
					}
					prevPoint.X = e.X;
					prevPoint.Y = e.Y;
				}
			}
		}

		private Rectangle TranslateCoords(Rectangle zoomRect)
		{
			// Converts the client rectangle to screen coordinates and applies the screen scaling
			// factor, as the reversible frame drawing needs.
			Rectangle r = m_area._chart.RectangleToScreen(zoomRect);
			float fScale = DrawHelper.GetScreenScalingFactor();
			r.X = (int)(r.X * fScale);
			r.Y = (int)(r.Y * fScale);
			r.Height = (int)(r.Height * fScale);
			r.Width = (int)(r.Width * fScale);
			return r;
		}

		private void doZoom(EventArgs args)
		{
			if (_isCapture)
			{
				MouseEventArgs e = null;
				if (args is MouseEventArgs)
				{
					e = (MouseEventArgs)args;
				}

				if (e != null)
				{
					Rectangle rc = zoomRect;					
					if (!zoomRect.IsEmpty)
					{
						// A reversible frame drawn twice in the same place cancels out, so this
						// erases the last frame before the new one is drawn.
						ControlPaint.DrawReversibleFrame(TranslateCoords(zoomRect), m_area._plotarea.Style.BackColor, FrameStyle.Dashed);
					}
					curPoint.X = e.X;
					curPoint.Y = e.Y;

					AxisFlagEnum axis = m_zoom.Axis;
					bool bX = baseChartUtils.LogAnd((int)axis, (int)AxisFlagEnum.AxesX) != 0;
					bool bY = baseChartUtils.LogAnd((int)axis, (int)AxisFlagEnum.AxesY) != 0;
					bool bY2 = baseChartUtils.LogAnd((int)axis, (int)AxisFlagEnum.AxesY2) != 0;

					// Keeps the moving corner inside the plot rectangle.
					if (curPoint.X > m_area._plotarea._right) curPoint.X = m_area._plotarea._right;
					if (curPoint.X < m_area._plotarea._left) curPoint.X = m_area._plotarea._left;
					if (curPoint.Y < m_area._plotarea._top) curPoint.Y = m_area._plotarea._top;
					if (curPoint.Y > m_area._plotarea._bottom) curPoint.Y = m_area._plotarea._bottom;

					// When X is not a zoom axis, or X is selected on an inverted chart where it
					// runs vertically, the rectangle spans the full plot width.
					if (bX == m_area.Inverted)
					{
						curPoint.X = m_area._plotarea._right;
						stPoint.X = m_area._plotarea._left;
					}

					// Same rule for the vertical direction: the rectangle spans the full plot
					// height unless the axes shown vertically are among the zoom axes.
					if ((!bY && !bY2) == !m_area.Inverted)
					{
						curPoint.Y = m_area._plotarea._top;
						stPoint.Y = m_area._plotarea._bottom;
					}
					
					zoomRect.X = Math.Min(curPoint.X, stPoint.X);					
					zoomRect.Width = Math.Abs(curPoint.X - stPoint.X);
					zoomRect.Y = Math.Min(curPoint.Y, stPoint.Y);					
					zoomRect.Height = Math.Abs(curPoint.Y - stPoint.Y);
					
					// MagicZoom restores the saved image over the old and new rectangles except
					// their overlap, then fills the new rectangle clipped to that region. The
					// overlap keeps its earlier fill and is not tinted twice.
					if (m_drawHelper != null && (m_appearance & InteractionAppearance.MagicZoom) > 0)
					{
						using (Graphics g = m_area._chart.CreateGraphics())
						{
							if (!zoomRect.IsEmpty)
							{
								RectangleF rc1 = (RectangleF)rc;
								RectangleF rc2 = zoomRect;
								RectangleF rcUnion = RectangleF.Union(rc1, rc2);
								Region rgn1 = new Region(rcUnion);
								RectangleF rcIntersect = RectangleF.Intersect(rc1, rc2);
								rgn1.Exclude(rcIntersect);
								if (m_drawHelper != null)
									m_drawHelper.RestoreImage(g, rgn1);
								g.Clip = rgn1;

								Color c = m_area._plotarea.Style.BackColor2;
								// Without a second back color, the fill is a translucent black on
								// a light plot or a translucent white on a dark one, at alpha 32.
								if (c.IsEmpty)
								{
									if (m_area.PlotArea.Style.BackColor.GetBrightness() > 0.5)
										c = Color.FromArgb(32, Color.Black);
									else
										c = Color.FromArgb(32, Color.White);
								}
								using (SolidBrush sb = new SolidBrush(c))
								{
									g.FillRectangle(sb, zoomRect);
								}
								g.ResetClip();
							}
						}
					}

					// Draws the new frame; the next move or the release erases it.
					ControlPaint.DrawReversibleFrame(TranslateCoords(zoomRect), m_area._plotarea.Style.BackColor, FrameStyle.Dashed);
				}
			}
		}

		private void doZoomEnd()
		{
			// Clearing zoomRect means the next doZoom erases no frame. A release at the press
			// point changes nothing.
			zoomRect = Rectangle.Empty;
			if (curPoint.X == prevPoint.X && curPoint.Y == prevPoint.Y)
			{
				return;
			}
			
			double xd = 0; double x0, x1;
			double yd = 0; double y0, y1;
			double prev_xd = 0;
			double prev_yd = 0;

			AxisFlagEnum axis = m_zoom.Axis;
			bool bX = baseChartUtils.LogAnd((int)axis, (int)AxisFlagEnum.AxesX) != 0;
			bool bY = baseChartUtils.LogAnd((int)axis, (int)AxisFlagEnum.AxesY) != 0;
			bool bY2 = baseChartUtils.LogAnd((int)axis, (int)AxisFlagEnum.AxesY2) != 0;
			bool gotX = false;

			TransformEventArgs tr_args = SaveState();
			try
			{
				if (bX || bY)
				{
					// The press point, still in prevPoint, and the clamped release point become
					// the opposite corners of the new range.
					if (m_area._chart.ChartGroups[0].CoordToDataCoord(curPoint.X, curPoint.Y, ref xd, ref yd) &&
						m_area._chart.ChartGroups[0].CoordToDataCoord(prevPoint.X, prevPoint.Y, ref prev_xd, ref prev_yd))
					{
						int cnt = 5;
						if (bX)
						{
							x0 = Math.Min(xd, prev_xd);
							x1 = Math.Max(xd, prev_xd);
							maybeGetLogValues(m_area.AxisX, ref x0, ref x1);
							double dxd;
							do
							{
								dxd = x1 - x0;
								// A range at or below the minimum is widened. With x0 = x1 = 10
								// and a minimum of 0.1, one pass gives 9.95 to 10.1, a range of
								// 0.15, which ends the loop.
								if (dxd <= m_xmindelta)
								{
									x0 = x0 - 0.5 * (m_xmindelta - dxd);
									x1 = x1 + m_xmindelta;
								}
							}
							while(dxd <= m_xmindelta && cnt-- > 0);
							
							// If five passes still leave the range too small, the method returns:
							// no transform is sent and the axes keep their limits.
							if (dxd <= m_xmindelta)
								return;

							maybeGetPowerValues(m_area.AxisX, ref x0, ref x1);
							tr_args.MinX = x0; 
							tr_args.MaxX = x1;
							gotX = true;
						}
						
						if (bY)
						{
							cnt = 5;
							y0 = Math.Min(yd, prev_yd);
							y1 = Math.Max(yd, prev_yd);
							maybeGetLogValues(m_area.AxisY, ref y0, ref y1);
							double dyd;
							do
							{
								dyd = y1 - y0;
								if (dyd <= m_ymindelta)
								{
									y0 = y0 - 0.5 * (m_ymindelta - dyd);
									y1 = y1 + m_ymindelta;
								}
							}
							while(dyd <= m_ymindelta && cnt-- > 0);
							
							if (dyd <= m_ymindelta)
								return;
							
							maybeGetPowerValues(m_area.AxisY, ref y0, ref y1);
							tr_args.MinY = y0; 
							tr_args.MaxY = y1;
						}
					}
				}

				// Group 1 turns the corners into Y2 values, and into X values when group 0 did
				// not.
				if (bY2 || (bX && !gotX))
				{
					if (m_area._chart.ChartGroups[1].CoordToDataCoord(curPoint.X, curPoint.Y, ref xd, ref yd) &&
						m_area._chart.ChartGroups[1].CoordToDataCoord(prevPoint.X, prevPoint.Y, ref prev_xd, ref prev_yd))
					{
						int cnt = 5;
						if (bX && !gotX)
						{
							x0 = Math.Min(xd, prev_xd);
							x1 = Math.Max(xd, prev_xd);
							maybeGetLogValues(m_area.AxisX, ref x0, ref x1);
							double dxd;
							do
							{
								dxd = x1 - x0;
								if (dxd <= m_xmindelta)
								{
									x0 = x0 - 0.5 * (m_xmindelta - dxd);
									x1 = x1 + m_xmindelta;
								}
							}
							while(dxd <= m_xmindelta && cnt-- > 0);
							
							if (dxd <= m_xmindelta)
								return;

							maybeGetPowerValues(m_area.AxisX, ref x0, ref x1);
							tr_args.MinX = x0; 
							tr_args.MaxX = x1;
						}
						
						cnt = 5;
						y0 = Math.Min(yd, prev_yd);
						y1 = Math.Max(yd, prev_yd);
						maybeGetLogValues(m_area.AxisY2, ref y0, ref y1);
						double dyd;
						do
						{
							dyd = y1 - y0;
							if (dyd <= m_y2mindelta)
							{
								y0 = y0 - 0.5 * (m_y2mindelta - dyd);
								y1 = y1 + m_y2mindelta;
							}
						}
						while(dyd <= m_y2mindelta && cnt-- > 0);
							
						if (dyd <= m_y2mindelta)
							return;
							
						maybeGetPowerValues(m_area.AxisY2, ref y0, ref y1);
						tr_args.MinY2 = y0; 
						tr_args.MaxY2 = y1;
					}
				}
				
				m_area._chart.OnTransform(this, tr_args);
			}
			catch
			{
				RestoreState();
				m_area._chart.Repaint = true;
			}
			// Runs only after the transform, or its restore on failure. The early returns above
			// skip it.
			prevPoint.X = curPoint.X;
			prevPoint.Y = curPoint.Y;
		}

		private void doRotate(EventArgs args)
		{
			if (_isCapture)
			{
				MouseEventArgs e = null;
				if (args is MouseEventArgs)
				{
					e = (MouseEventArgs)args;
				}

				if (e != null)
				{
					// Movement since the last handled point drives the view angles. With a height
					// of 500, a 50-pixel drag to the left adds 18 degrees of rotation.
					float dx = e.X - prevPoint.X;
					float dy = e.Y - prevPoint.Y;

					AxisFlagEnum axis = m_rotate.Axis;
					bool bX = baseChartUtils.LogAnd((int)axis, (int)AxisFlagEnum.AxesX) != 0;
					bool bY = baseChartUtils.LogAnd((int)axis, (int)AxisFlagEnum.AxesY) != 0;
					bool bY2 = baseChartUtils.LogAnd((int)axis, (int)AxisFlagEnum.AxesY2) != 0;

					// The axes chosen for the action, together with Inverted, decide which
					// movement counts: horizontal movement changes rotation and vertical movement
					// changes elevation.
					if (dx != 0 && 
						(bY || bY2) && !m_area.Inverted ||
						(bX && m_area.Inverted))
					{
						double dAz = (-dx)/m_area._height*180f;
						m_area.PlotArea.m_view3d.Rotation += baseChartUtils.AsInt(dAz);	
					}

					if (dy != 0)
					{
						if (bX && !m_area.Inverted ||
							(bY || bY2) && m_area.Inverted)
						{
							double dEl = dy/m_area._width*180f;
							m_area.PlotArea.m_view3d.Elevation += baseChartUtils.AsInt(dEl);	
						}
					}
				}
				// curPoint was already set to this event's position by MouseMove, so this makes it
				// the base for the next step.
				prevPoint.X = curPoint.X;
				prevPoint.Y = curPoint.Y;
			}
		}

		private void InitActions()
		{
			// Every action starts on the left button, with no modifier for rotate, Control for
			// scale, Shift for translate and Alt for zoom; SetDefaultMap then sets their axes.
			m_rotate = new RotateAction(MouseButtons.Left, Keys.None);
			m_actions.AddAction(m_rotate);
			
			m_scale = new ScaleAction(MouseButtons.Left, Keys.Control);
			m_actions.AddAction(m_scale);

			m_trans = new TranslateAction(MouseButtons.Left, Keys.Shift);
			m_actions.AddAction(m_trans);

			m_zoom = new ZoomAction(MouseButtons.Left, Keys.Alt);
			m_actions.AddAction(m_zoom);

			SetDefaultMap();
		}

		private void SetDefaultMap()
		{
			m_trans.Axis = AxisFlagEnum.AxesXY;
			m_trans.Modifier = Keys.Shift;
			m_trans.MouseButton = MouseButtons.Left;

			m_scale.Axis = AxisFlagEnum.AxesXY;
			m_scale.Modifier = Keys.Control;
			m_scale.MouseButton = MouseButtons.Left;

			m_zoom.Axis = AxisFlagEnum.AxesXY;
			m_zoom.Modifier = Keys.Alt;
			m_zoom.MouseButton = MouseButtons.Left;

			m_rotate.Axis = AxisFlagEnum.AxesXY;
			m_rotate.Modifier = Keys.None;
			m_rotate.MouseButton = MouseButtons.Left;
		}

		private bool IsDefaultMap()
		{
			return m_trans.Axis == AxisFlagEnum.AxesXY &&
					m_trans.Modifier == Keys.Shift &&
					m_trans.MouseButton == MouseButtons.Left &&
					m_scale.Axis == AxisFlagEnum.AxesXY &&
					m_scale.Modifier == Keys.Control &&
					m_scale.MouseButton == MouseButtons.Left &&
					m_zoom.Axis == AxisFlagEnum.AxesXY &&
					m_zoom.Modifier == Keys.Alt &&
					m_zoom.MouseButton == MouseButtons.Left &&
					m_rotate.Axis == AxisFlagEnum.AxesXY &&
					m_rotate.Modifier == Keys.None &&
					m_rotate.MouseButton == MouseButtons.Left;
		}
	}

	/// <summary>
	/// Limits the designer's list of modifier values to no key, Alt, Control and Shift.
	/// </summary>
	internal class ModifierTypeConverter : EnumConverter
	{
		public ModifierTypeConverter() : base(typeof(Keys))
		{}
		
		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context) 
		{
			return new StandardValuesCollection(new Object[] 
				{										
					Keys.None,
					Keys.Alt,
					Keys.Control,
					Keys.Shift,
				}
			);
		}
	}
}
