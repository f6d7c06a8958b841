/*
 * Gives a cartesian chart area mouse-driven zooming, panning, scaling and 3D rotation. The
 * constructor builds four actions with default buttons and modifiers, and setting Enabled
 * subscribes to the owner chart's MouseDown, MouseUp and MouseMove. A press inside the plot
 * rectangle asks the ActionCollection for a DragMode, and HandleState stores it in _intState,
 * starts capture and computes minimum axis ranges. Each move is sent to doZoomIn, doTranslate,
 * doScale or doRotate, and the release finishes the drag; zooming only changes the axes on
 * release. Axis changes are built in a TransformEventArgs and passed to the chart's OnTransform,
 * and if anything throws, the limits backed up beforehand are put back.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using C1.Util.Localization;
using C1.Win.DorviRoBase;

namespace C1.Win.DorviRo
{
	/// <summary>
	/// Provides chart interaction properties.
	/// </summary>
	[TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class Interaction
	{
		/// <summary>
		/// The chart area whose axes and plot area are read and changed; its owner chart is the
		/// source of the mouse events.
		/// </summary>
		private CartesianChartArea  _area;

		#region ** fields

		/// <summary>
		/// The drag mode in progress; None means idle, and mouseMove and mouseUp do nothing in that
		/// state.
		/// </summary>
		private DragMode			_intState;
		private bool				_interactive = false;
		/// <summary>
		/// True from the start of a drag in HandleState until FinishCurrentActin; the do* methods
		/// act only while it is set.
		/// </summary>
		private bool				_capture = false;
		/// <summary>
		/// Anchor of the drag in client pixels; translate and scale move it to the current point
		/// after each move, so every move applies only the increment since the last one.
		/// </summary>
		private Point				_startMousePoint = new Point(0,0);
		private Point				_endMousePoint = new Point(0,0);
		/// <summary>
		/// Fixed corner of the zoom rectangle and the pivot point for scaling; set to the press
		/// point when a drag starts.
		/// </summary>
		private Point				_lastMousePoint = Point.Empty;
		/// <summary>
		/// Client-space rectangle of the zoom selection currently drawn on screen, empty when none
		/// is shown.
		/// </summary>
		internal Rectangle			zoomRectangle = Rectangle.Empty;
		/// <summary>
		/// Axis limits saved by BackupTransform, so RestoreTransform can undo a transform that
		/// threw.
		/// </summary>
		private double				_oldMinX;
		private double				_oldMaxX;
		private double				_oldMinY;
		private double				_oldMaxY;
		private double				_oldMinY2;
		private double				_oldMaxY2;
		/// <summary>
		/// Smallest allowed axis range, in log space for logarithmic axes; recomputed by
		/// CalcMinScaleRange whenever a drag starts.
		/// </summary>
		private double				_minRangeX;
		private double				_minRangeY;
		private double				_minRangeY2;
		/// <summary>
		/// The four actions are also held in _actions; these fields give direct access for the Data
		/// properties and the defaults check.
		/// </summary>
		private Action				_translateAction;
		private Action				_scaleAction;
		private Action				_zoomAction;
		private Action				_rotateAction;
		private ActionCollection	_actions = new ActionCollection();
		/// <summary>
		/// When false, the four *Data setters ignore the value they are given.
		/// </summary>
		internal bool isDataWritable = true;
		/// <summary>
		/// Set only when both chart groups are XY or Area; it lowers the minimum-range factor from
		/// 1e-3 to 1e-9.
		/// </summary>
		private bool _xyScalingEqual;		// when x and y ranges are equivalent
		/// <summary>
		/// Copies screen areas back while the selection box is redrawn; created at zoom start and
		/// disposed when the drag finishes.
		/// </summary>
		private GdiRegionCopier _selControl;
		private InteractionAppearance _appearance;
		
		#endregion

		/// <summary>
		/// Actions are created here so the Data properties and IsDefault work at once; mouse
		/// handlers are attached only later, through Enabled.
		/// </summary>
		internal Interaction(CartesianChartArea area)
		{
			_area = area;
			InitActions();
		}

		#region properties

		/// <summary>
		/// Gets or sets the interaction appearance.
		/// </summary>
		[DefaultValue(InteractionAppearance.Default)]
		[C1Description("Gets or sets the interaction appearance.")]
		[Editor(typeof(FlagEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public InteractionAppearance Appearance
		{
			get { return _appearance; }
			set { _appearance = value; }
		}

		/// <summary>
		/// Gets the collection of actions.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Description("Gets the collection of actions.")]
		public ActionCollection Actions
		{
			get { return _actions; }
		}

		/// <summary>
		/// Gets or sets whether the chart interaction is enabled.
		/// </summary>
		[DefaultValue(false)]
		[C1Description("Gets or sets whether the chart interaction is enabled.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public bool Enabled
		{
			get { return _interactive; }
			set
			{
				// Acts only on a real change, so the handlers are never added twice or removed
				// when they were never added.
				if (value!= _interactive)
				{
					_interactive = value;
					RegisterMouseHandler(_interactive);
				}
			}
		}

		/// <summary>
		/// Gets or sets whether the interaction settings are default.
		/// </summary>
		[C1Description("Gets or sets whether the interaction settings are default.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsDefault
		{
			get { return IsDefaultActionSetting(); }
			set
			{
				// Assigning true resets all four actions to their defaults; assigning false does
				// nothing.
				if (value)
					DoInit();
			}
		}
		
		/// <summary>
		/// Text form of the translate action, built with ToString and read back with FromString.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public string TranslationData 
		{
			get { return _translateAction.ToString(); }
			set 
			{
				if (!isDataWritable) return;
				if (_translateAction != null)
					_translateAction.FromString(value);
			}
		}
		/// <summary>
		/// Follows the designer's ShouldSerialize naming convention; all four *Data properties
		/// share one test, so they are written together whenever any action differs from its
		/// default.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeTranslationData()
		{			
			return !IsDefaultActionSetting();
		}
		/// <summary>
		/// Text form of the scale action, handled the same way as TranslationData.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public string ScaleData 
		{
			get { return _scaleAction.ToString(); }
			set 
			{
				if (!isDataWritable) return;
				if (_scaleAction != null)
					_scaleAction.FromString(value);
			}
		}
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeScaleData()
		{			
			return !IsDefaultActionSetting();
		}
		/// <summary>
		/// Text form of the zoom action, handled the same way as TranslationData.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public string ZoomData 
		{
			get { return _zoomAction.ToString(); }
			set 
			{
				if (!isDataWritable) return;
				if (_zoomAction != null)
					_zoomAction.FromString(value);
			}
		}
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeZoomData()
		{			
			return !IsDefaultActionSetting();
		}
		/// <summary>
		/// Text form of the rotate action, handled the same way as TranslationData.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public string RotateData 
		{
			get { return _rotateAction.ToString(); }
			set 
			{
				if (!isDataWritable) return;
				if (_rotateAction != null)
					_rotateAction.FromString(value);
			}
		}
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeRotateData()
		{			
			return !IsDefaultActionSetting();
		}
		internal CartesianChartArea Area 
		{
			get { return _area; }
			set { _area = value; }
		}
		/// <summary>
		/// True while a drag is active.
		/// </summary>
		internal bool IsCapture 
		{
			get { return _capture; }
		}

		#endregion

		#region ** methods

		/// <summary>
		/// Returns a fraction of the data extent. For min 0 and max 100 it gives 0.1, or 1e-7 when
		/// _xyScalingEqual is set.
		/// </summary>
		private double CalcMinRange(double min, double max)
		{
			return (_xyScalingEqual ? 1e-9 : 1e-3) * (max - min);
		}
		private void DoLogConversion(Axis2 axis, ref double min, ref double max)
		{
			DoLogConversion(axis, ref min, ref max, double.NaN);
		}
		/// <summary>
		/// For a logarithmic axis, min and max are replaced by their natural logs, and so is val
		/// unless it is NaN; the converted val is returned. For example, 1 and e² become 0 and 2.
		/// Math.Log returns NaN for negatives and negative infinity for 0.
		/// </summary>
		private double DoLogConversion(Axis2 axis, ref double min, ref double max, double val)
		{
			if (axis.Logarithmic())
			{
				min = Math.Log(min);
				max = Math.Log(max);
				if (!double.IsNaN(val))
				{
					val = Math.Log(val);
				}
			}
			return val;
		}
		/// <summary>
		/// Inverse of DoLogConversion: raises e to each limit, but only for logarithmic axes.
		/// </summary>
		private void DoLogConversionBack(Axis2 axis, ref double min, ref double max)
		{
			if (axis.Logarithmic())
			{
				min = Math.Pow(Math.E, min);
				max = Math.Pow(Math.E, max);
			}
		}

		private void CalcMinScaleRange()
		{
			// Data extents come from chart groups 0 and 1; the Y2 range is taken from group 1. Log
			// conversion follows, so the minimum ranges live in the same space as the zoom and
			// scale arithmetic.
			ChartGroup chg1 = _area.OwnerChart().ChartGroups[0];
			ChartGroup chg2 = _area.OwnerChart().ChartGroups[1];

			// horizontal axis
			double xmin = chg1.ChartData.GetMinX(true);
			double xmax = chg1.ChartData.GetMaxX(true);

			// vertical axis
			double ymin = chg1.ChartData.GetMinY(true);
			double ymax = chg1.ChartData.GetMaxY(true);

			// vertical2 axis
			double y2min = chg2.ChartData.GetMinY(true);
			double y2max = chg2.ChartData.GetMaxY(true);

			// check if both Charts are XY
			_xyScalingEqual = ((chg1.ChartType == Chart2DTypeEnum.XY || chg1.ChartType == Chart2DTypeEnum.Area) &&
					(chg2.ChartType == Chart2DTypeEnum.XY || chg2.ChartType == Chart2DTypeEnum.Area));

			// do log conversion
			DoLogConversion(_area.AxisX(), ref xmin, ref xmax);
			DoLogConversion(_area.AxisY(), ref ymin, ref ymax);
			DoLogConversion(_area.AxisY2(), ref y2min, ref y2max);

			_minRangeX = CalcMinRange(xmin, xmax);
			_minRangeY = CalcMinRange(ymin, ymax);
			_minRangeY2 = CalcMinRange(y2min, y2max);
		}

		/// <summary>
		/// Backs up the current chart transformation.
		/// </summary>
		private TransformEventArgs BackupTransform()
		{
			// Saves the limits for RestoreTransform and returns args preloaded with them. Callers
			// overwrite only the axes they change, so the other axes keep their current limits.
			_oldMinX = _area.AxisX().Min();
			_oldMaxX = _area.AxisX().Max();
			_oldMinY = _area.AxisY().Min();
			_oldMaxY = _area.AxisY().Max();
			_oldMinY2 = _area.AxisY2().Min();
			_oldMaxY2 = _area.AxisY2().Max();

			TransformEventArgs args = new TransformEventArgs(_oldMinX, _oldMinY, _oldMinY2, _oldMaxX, _oldMaxY, _oldMaxY2);
			return args;	
		}

		/// <summary>
		/// Restores the chart transformation.
		/// </summary>
		private void RestoreTransform()
		{
			_area.AxisX().Min(_oldMinX);
			_area.AxisX().Max(_oldMaxX);
			_area.AxisY().Min(_oldMinY);
			_area.AxisY().Max(_oldMaxY);
			_area.AxisY2().Min(_oldMinY2);
			_area.AxisY2().Max(_oldMaxY2);
		}

		private void mouseDown(object sender, MouseEventArgs e)
		{
			// Presses outside the plot rectangle are ignored. On pie charts, only rotation gets
			// past the next check.
			if (_area.GetPlotArea()._rect.Contains(e.X, e.Y))
			{
				DragMode state = _actions.HandleEvent(e);
				if (state != DragMode.Rotating && _area.OwnerChart().ChartGroups.IsPie)
					return;
				if (state != DragMode.None)
					HandleState(state, e);
			}
		}
		private void mouseUp(object sender, MouseEventArgs e)
		{
			// A release with no drag in progress is ignored.
			if (_intState != DragMode.None)
				FinishCurrentActin(e);
		}
		private void mouseMove(object sender, MouseEventArgs e)
		{
			// The end point is recorded even when idle, so HandleState can fall back to it when it
			// is not given mouse arguments.
			_endMousePoint.X = e.X; _endMousePoint.Y = e.Y;
			if (_intState != DragMode.None)
				PerformCurrentActin(e);
		}

		/// <summary>
		/// Unsubscribing with new delegate instances still works, because delegate equality
		/// compares the target and the method.
		/// </summary>
		private void RegisterMouseHandler(bool register)
		{
			if (register)
			{
				_area.OwnerChart().MouseDown += new MouseEventHandler(mouseDown);
				_area.OwnerChart().MouseUp   += new MouseEventHandler(mouseUp);
				_area.OwnerChart().MouseMove += new MouseEventHandler(mouseMove);
			}
			else
			{
				_area.OwnerChart().MouseDown -= new MouseEventHandler(mouseDown);
				_area.OwnerChart().MouseUp   -= new MouseEventHandler(mouseUp);
				_area.OwnerChart().MouseMove -= new MouseEventHandler(mouseMove);
			}
		}

		/// <summary>
		/// Processes concrete action on interaction request.
		/// </summary>
		/// <param name="e"></param>
		private void PerformCurrentActin(EventArgs e)
		{
			// Modes not listed here, None included, do nothing on a move.
			switch(_intState)
			{
				case DragMode.ZoomIn:
					doZoomIn(e);
					break;
				case DragMode.Scrolling:
					doTranslate(e);
					break;
				case DragMode.Scaling:
					doScale(e);
					break;
				case DragMode.Rotating:
					doRotate(e);
					break;
			}
		}

		/// <summary>
		/// Finishes the current actin.
		/// </summary>
		/// <param name="e"></param>
		private void FinishCurrentActin(EventArgs e)
		{
			// Non-zoom modes record the release point. For zoom, _endMousePoint keeps the clamped
			// value from doZoomIn, so zoomIn uses the rectangle the user saw. Invalidate then
			// repaints over the drawn frame and shading. The state returns to None even when
			// capture was not active.
			MouseEventArgs mousee = null;
			if (e is MouseEventArgs)
				mousee = (MouseEventArgs)e;

			if (_capture)
			{
				if (mousee != null && _intState != DragMode.ZoomIn)
				{
					_endMousePoint.X = mousee.X;
					_endMousePoint.Y = mousee.Y;
				}
				_capture = false;
				if (_intState == DragMode.ZoomIn)
				{
					zoomIn();
				}
				_area.OwnerChart().Invalidate();
			}

			if (_selControl != null)
			{
				_selControl.Dispose();
				_selControl = null;
			}

			_intState = DragMode.None;
		}

		/// <summary>
		/// Checks if the horizontal axis is cartesian, which allows interaction.
		/// </summary>
		private bool IsInteractive
		{
			// Only a cartesian X axis allows zoom, pan and scale; rotation skips this test.
			get  { return _area.AxisX().IsCartesian(); }
		}

		/// <summary>
		/// Handles interaction in the chart.
		/// </summary>
		/// <param name="state"></param>
		/// <param name="e"></param>
		private void HandleState(DragMode state, EventArgs e)
		{
			// A rejected mode returns before _intState is set, so the drag never starts. Rotation
			// also needs a nonzero 3D depth and at least one of the two groups using 3D.
			if (state != DragMode.Rotating && !IsInteractive)
				return;
			if (state == DragMode.Rotating)
			{
				if (_area.PlotArea().ThreeDSettings.Depth == 0 ||
					(!_area.OwnerChart().ChartGroups[0].Use3D && !_area.OwnerChart().ChartGroups[1].Use3D))
					return;
			}
			_intState = state;
			if (_intState == DragMode.ZoomIn)
			{
				// A zoom drawn with the SelectionBox flag gets a fresh copier; any earlier one is
				// disposed first.
				if ((_appearance & InteractionAppearance.SelectionBox) > 0)
				{
					if (_selControl != null)
						_selControl.Dispose();
					
					_selControl = new GdiRegionCopier(_area.OwnerChart());
				}
			}

			MouseEventArgs mousee = null;
			if (e is MouseEventArgs)
				mousee = (MouseEventArgs)e;

			// Only the first start sets the anchor. With mouse arguments, the start, last and end
			// points all become the press point; otherwise the start is taken from the last
			// recorded end point.
			if (!_capture)
			{
				_capture = true;
				if (mousee != null)
				{
					_startMousePoint.X = mousee.X;
					_startMousePoint.Y = mousee.Y;
					_lastMousePoint = _startMousePoint;
					_endMousePoint = _startMousePoint;
				}
				else
				{
					_startMousePoint.X = _endMousePoint.X;
					_startMousePoint.Y = _endMousePoint.Y;
				}
			}

			// Recomputed on every drag start, so the minimum ranges follow the current data.
			CalcMinScaleRange();
		}

		private void zoomIn()
		{
			// Clearing the rectangle here means the next doZoomIn will not erase a frame that
			// Invalidate has already painted over.
			zoomRectangle = Rectangle.Empty;
			if (_endMousePoint.X == _startMousePoint.X &&
				_endMousePoint.Y == _startMousePoint.Y)
			{
				return; // no mouse movement
			}

			double newMin = 0;
			double newMax = 0;
			double mx = 0, my = 0;
			double mx2 = 0, my2 = 0;

			// Pixel corners are converted to data with group 0 for X and Y. Group 1 is used for
			// Y2, and for X when group 0 did not produce it.
			AxisFlagEnum axes = _zoomAction.Axis;
			bool zoomX = (axes & AxisFlagEnum.X) != 0;
			bool zoomY = (axes & AxisFlagEnum.Y) != 0;
			bool zoomY2 = (axes & AxisFlagEnum.Y2) != 0;

			bool hasNewX = false;

			TransformEventArgs e = BackupTransform();

			try
			{
				if ((zoomX || zoomY) && 
					_area.OwnerChart().ChartGroups[0].CoordToDataCoord(_endMousePoint.X, _endMousePoint.Y, ref mx, ref my) &&
					_area.OwnerChart().ChartGroups[0].CoordToDataCoord(_startMousePoint.X, _startMousePoint.Y, ref mx2, ref my2))
				{
					// Widens a too-narrow range at most six times. With min range 0.1 and a
					// click-like span of 5..5, the first pass makes 4.95..5.1, which gives a delta
					// of 0.15 and the loop exits. If the minimum range is 0, widening adds nothing
					// and the zoom is abandoned.
					int times = 5;
					if (zoomX)
					{
						newMin = Math.Min(mx, mx2);
						newMax = Math.Max(mx, mx2);
						DoLogConversion(_area.AxisX(), ref newMin, ref newMax);
						double newDelta;
						do
						{
							newDelta = newMax - newMin;
							if (newDelta <= _minRangeX) 
							{
								newMin -= 0.5 * (_minRangeX - newDelta);
								newMax += _minRangeX;
							}
						}
						while (newDelta <= _minRangeX && times-- > 0);

						// Returning leaves the axes unchanged and skips OnTransform, because only
						// the args were modified.
						if (newDelta <= _minRangeX)
							return; // cannot create zero-width or zero-height area
						DoLogConversionBack(_area.AxisX(), ref newMin, ref newMax);
						e.MinX = newMin;
						e.MaxX = newMax;
						hasNewX = true;
					}
					if (zoomY)
					{
						times = 5;
						newMin = Math.Min(my, my2);
						newMax = Math.Max(my, my2);
						DoLogConversion(_area.AxisY(), ref newMin, ref newMax);
						double newDelta;
						do
						{
							newDelta = newMax - newMin;
							if (newDelta <= _minRangeY)
							{
								newMin -= 0.5 * (_minRangeY - newDelta);
								newMax += _minRangeY;
							}
						}
						while (newDelta <= _minRangeY && times-- > 0);

						if (newDelta <= _minRangeY)
							return; // cannot create zero-width or zero-height area
						DoLogConversionBack(_area.AxisY(), ref newMin, ref newMax);
						e.MinY = newMin;
						e.MaxY = newMax;
					}
				}
				// hasNewX is false when group 0 could not convert the points, so X falls back to
				// group 1 here.
				if (zoomY2 || (zoomX && !hasNewX))
				{
					if (_area.OwnerChart().ChartGroups[1].CoordToDataCoord(_endMousePoint.X, _endMousePoint.Y, ref mx, ref my) &&
						_area.OwnerChart().ChartGroups[1].CoordToDataCoord(_startMousePoint.X, _startMousePoint.Y, ref mx2, ref my2))
					{
						int times = 5;
						if (zoomX && !hasNewX)
						{
							newMin = Math.Min(mx, mx2);
							newMax = Math.Max(mx, mx2);
							DoLogConversion(_area.AxisX(), ref newMin, ref newMax);

							double newDelta;
							do
							{
								newDelta = newMax - newMin;
								if (newDelta <= _minRangeX) 
								{
									newMin -= 0.5 * (_minRangeX - newDelta);
									newMax += _minRangeX;
								}
							}
							while (newDelta <= _minRangeX && times-- > 0);

							if (newDelta <= _minRangeX)
								return; // cannot create zero-width or zero-height area
							DoLogConversionBack(_area.AxisX(), ref newMin, ref newMax);
							e.MinX = newMin;
							e.MaxX = newMax;
						}
						times = 5;
						newMin = Math.Min(my, my2);
						newMax = Math.Max(my, my2);
						DoLogConversion(_area.AxisY2(), ref newMin, ref newMax);
						double newDelta2;
						do
						{
							newDelta2 = newMax - newMin;
							if (newDelta2 <= _minRangeY2)
							{
								newMin -= 0.5 * (_minRangeY2 - newDelta2);
								newMax += _minRangeY2;
							}
						}
						while (newDelta2 <= _minRangeY2 && times-- > 0);

						if (newDelta2 <= _minRangeY2)
							return; // cannot create zero-width or zero-height area
						DoLogConversionBack(_area.AxisY2(), ref newMin, ref newMax);
						e.MinY2 = newMin;
						e.MaxY2 = newMax;
					}
				}

				// The chart applies the args. An exception thrown anywhere in the try restores the
				// saved limits and requests a repaint.
				_area.OwnerChart().OnTransform(this, e);
			} 
			catch
			{
				RestoreTransform();
				_area.OwnerChart().Repaint = true;
			}

			// Skipped by the early returns above, so after an abandoned zoom the start point stays
			// where it was.
			_startMousePoint.X = _endMousePoint.X;
			_startMousePoint.Y = _endMousePoint.Y;
		}
		private void doZoomIn(EventArgs e)
		{
			MouseEventArgs mousee = null;
			if (e is MouseEventArgs)
				mousee = (MouseEventArgs)e;
			// Does nothing without capture or mouse arguments.
			if (_capture && mousee != null)
			{
				Rectangle oldSelectionRect = zoomRectangle;
				// The dashed frame is drawn reversibly, so drawing the same rectangle again
				// removes it; this erases the previous frame before the new one is drawn.
				if (!zoomRectangle.IsEmpty)
				{
					// erase previous
					ControlPaint.DrawReversibleFrame(_area.OwnerChart().RectangleToScreen(zoomRectangle), _area.GetPlotArea().Style.BackColor, FrameStyle.Dashed);							
				}
				_endMousePoint.X = mousee.X; _endMousePoint.Y = mousee.Y;
				AxisFlagEnum axes = _zoomAction.Axis;
				bool zoomX = (axes & AxisFlagEnum.X) != 0;
				bool zoomY = (axes & AxisFlagEnum.Y) != 0;
				bool zoomY2 = (axes & AxisFlagEnum.Y2) != 0;

				// Clamps the drag point to the plot edges, so the selection never leaves the plot.
				if (_endMousePoint.X > _area.GetPlotArea()._right) _endMousePoint.X = _area.GetPlotArea()._right;
				if (_endMousePoint.X < _area.GetPlotArea()._left) _endMousePoint.X = _area.GetPlotArea()._left;
				if (_endMousePoint.Y < _area.GetPlotArea()._top) _endMousePoint.Y = _area.GetPlotArea()._top;
				if (_endMousePoint.Y > _area.GetPlotArea()._bottom) _endMousePoint.Y = _area.GetPlotArea()._bottom;

				// If the area is not inverted and X is not zoomed, or it is inverted and X is
				// zoomed, the selection is stretched across the full plot width. Both corners are
				// moved, so the fixed corner stays stretched for the rest of the drag.
				if (zoomX == _area.IsInverted())
				{
					// only vertical Zooming allowed
					_endMousePoint.X = _area.GetPlotArea()._right;
					_lastMousePoint.X = _area.GetPlotArea()._left;
				}
				// The vertical counterpart: when neither Y nor Y2 decides the vertical extent, the
				// selection is stretched over the full plot height.
				if ((!zoomY && !zoomY2) == !_area.IsInverted())
				{
					// only horizontal Zooming allowed
					_endMousePoint.Y = _area.GetPlotArea()._top;
					_lastMousePoint.Y = _area.GetPlotArea()._bottom;
				}

				// Normalizes two corners into a rectangle. End (50,80) and last (120,30) give X
				// 50, Width 70, Y 30, Height 50.
				zoomRectangle.X = Math.Min(_endMousePoint.X, _lastMousePoint.X);
				zoomRectangle.Width = Math.Abs(_endMousePoint.X - _lastMousePoint.X);
				zoomRectangle.Y = Math.Min(_endMousePoint.Y, _lastMousePoint.Y);
				zoomRectangle.Height = Math.Abs(_endMousePoint.Y - _lastMousePoint.Y);

				if (_selControl != null && (_appearance & InteractionAppearance.SelectionBox) > 0)
				{
					using (Graphics g = _area.OwnerChart().CreateGraphics())
					{
						if (!zoomRectangle.IsEmpty)
						{
							// The region is the union of the old and new rectangles minus their
							// overlap, which is the band that changed. The copier restores that
							// band, and clipping to it stops the overlap from being shaded twice.
							RectangleF outerRect = oldSelectionRect;
							RectangleF rect = zoomRectangle;
							rect = RectangleF.Union(outerRect, rect);
							Region region = new Region(rect);
							rect = RectangleF.Intersect(oldSelectionRect, zoomRectangle);
							region.Exclude(rect);
							if (_selControl != null) _selControl.CopyRegion(g, region);
							g.Clip = region;
							Color col = _area.GetPlotArea().Style.BackColor2;
							// Without a second back color, the shade is black or white at alpha
							// 32, picked by whether the background brightness is above 0.5.
							if (col.IsEmpty)
							{
								if (_area.PlotArea().Style.BackColor.GetBrightness() > .5) col = Color.FromArgb(32, Color.Black);
								else col = Color.FromArgb(32, Color.White);
							}
							using (SolidBrush nBrush = new SolidBrush(col))
							{
								g.FillRectangle(nBrush, zoomRectangle);
							}
							g.ResetClip();
						}
					}
				}

				// Draws the new frame, which the next move erases.
				ControlPaint.DrawReversibleFrame(_area.OwnerChart().RectangleToScreen(zoomRectangle), _area.GetPlotArea().Style.BackColor, FrameStyle.Dashed);
			}
		}

		private void doTranslate(EventArgs e)
		{
			// Each move shifts the limits by the data distance between the current point and the
			// anchor. With the anchor at data x 10 and the cursor at 12, the delta is 2, so an
			// axis of 0..100 becomes -2..98 and the data follows the cursor.
			if (_capture)
			{
				MouseEventArgs mousee = null;
				if (e is MouseEventArgs)
					mousee = (MouseEventArgs)e;
				if (mousee != null)
				{
					AxisFlagEnum axes = _translateAction.Axis;
					bool translateX = (axes & AxisFlagEnum.X) != 0;
					bool translateY = (axes & AxisFlagEnum.Y) != 0;
					bool translateY2 = (axes & AxisFlagEnum.Y2) != 0;

					bool hasNewX = false;

					double x = 0;
					double y = 0;
					double oldValX = 0;
					double oldValY = 0;
					double deltaX;
					double deltaY;

					TransformEventArgs e2 = BackupTransform();

					try
					{
						if ((translateX || translateY) && 
							_area.OwnerChart().ChartGroups[0].CoordToDataCoord(mousee.X, mousee.Y, ref x, ref y) &&
							_area.OwnerChart().ChartGroups[0].CoordToDataCoord(_startMousePoint.X, _startMousePoint.Y, ref oldValX, ref oldValY))
						{
							if (translateX)
							{
								deltaX = x - oldValX;
								e2.MinX -= deltaX;
								e2.MaxX -= deltaX;
								hasNewX = true;
							}
							if (translateY)
							{
								deltaY = y - oldValY;
								e2.MinY -= deltaY;
								e2.MaxY -= deltaY;
							}
						}
						// Y2 is always taken from group 1, and X too when group 0 conversion
						// failed.
						if (translateY2 || (translateX && !hasNewX))
						{
							if (_area.OwnerChart().ChartGroups[1].CoordToDataCoord(mousee.X, mousee.Y, ref x, ref y) &&
								_area.OwnerChart().ChartGroups[1].CoordToDataCoord(_startMousePoint.X, _startMousePoint.Y, ref oldValX, ref oldValY))
							{
								if (translateX && !hasNewX)
								{
									deltaX = x - oldValX;
									e2.MinX -= deltaX;
									e2.MaxX -= deltaX;
								}
								deltaY = y - oldValY;
								e2.MinY2 -= deltaY;
								e2.MaxY2 -= deltaY;
							}
						}

						_area.OwnerChart().OnTransform(this, e2);
					}
					catch
					{
						RestoreTransform();
						_area.OwnerChart().Repaint = true;
					}

					// Moving the anchor makes the next move's delta incremental.
					_startMousePoint.X = mousee.X; 
					_startMousePoint.Y = mousee.Y;
				}
			}
		}

		private void doScale(EventArgs e)
		{
			if (!_capture)
				return;
			MouseEventArgs mousee = null;
			if (e is MouseEventArgs)
				mousee = (MouseEventArgs)e;
			if (mousee == null)
				return;

			// Vertical drag distance drives the scale factor; horizontal movement is ignored.
			float dy = mousee.Y - _startMousePoint.Y;
			if (dy != 0)
			{
				// define transformation parameters
				AxisFlagEnum axes = _scaleAction.Axis;

				bool scaleX = (axes & AxisFlagEnum.X) != 0;
				bool scaleY = (axes & AxisFlagEnum.Y) != 0;
				bool scaleY2 = (axes & AxisFlagEnum.Y2) != 0;

				bool hasNewX = false;

				// scale is 10^(dy/height). With a height of 400, dy 40 gives about 1.259, so the
				// range grows by about 26% (dragging down widens it); dy -40 gives about 0.794.
				double scale = Math.Pow(10.0, (double)(dy / _area._height));	// exerimentally determined
				double xValOld = 0, yValOld = 0;

				double min;
				double max;
				double scaleRangeX;
				double scaleRangeY;
				double coordChangeX;
				double coordChangeY;

				TransformEventArgs e2 = BackupTransform();

				try
				{
					// The pivot is the press point, _lastMousePoint, converted to data, and it
					// keeps its fractional position in the range. Axis 0..100 with pivot 25 and
					// scale 0.5 gives fraction 0.25 and range 50, so the new limits are
					// 12.5..62.5.
					if ((scaleX || scaleY) && _area.OwnerChart().ChartGroups[0].CoordToDataCoord(_lastMousePoint.X, _lastMousePoint.Y, ref xValOld, ref yValOld))
					{
						// change X ------------------------------------
						if (scaleX)
						{
							min = _area.AxisX().Min();
							max = _area.AxisX().Max();
							xValOld = DoLogConversion(_area.AxisX(), ref min, ref max, xValOld);

							scaleRangeX = max - min;
							coordChangeX = (xValOld - min) / scaleRangeX;
							scaleRangeX *= scale;
							// Clamping at the minimum range keeps repeated shrinking from
							// collapsing the axis.
							if (scaleRangeX < _minRangeX) scaleRangeX = _minRangeX;
							min = xValOld - coordChangeX * scaleRangeX;
							max = min + scaleRangeX;
							DoLogConversionBack(_area.AxisX(), ref min, ref max);
							e2.MinX = min;
							e2.MaxX = max;
							hasNewX = true;
						} // X zooming

						// change Y1 ------------------------------------
						if (scaleY)
						{
							min = _area.AxisY().Min();
							max = _area.AxisY().Max();
							yValOld = DoLogConversion(_area.AxisY(), ref min, ref max, yValOld);

							scaleRangeY = max - min;
							coordChangeY = (yValOld - min) / scaleRangeY;
							scaleRangeY *= scale;
							if (scaleRangeY < _minRangeY) scaleRangeY = _minRangeY;
							min = yValOld - coordChangeY * scaleRangeY;
							max = min + scaleRangeY;
							DoLogConversionBack(_area.AxisY(), ref min, ref max);
							e2.MinY = min;
							e2.MaxY = max;
						} // Y zooming
					}

					// change Y2 ------------------------------------
					if (scaleY2 || (scaleX && !hasNewX))
					{
						// Group 1 supplies the pivot for Y2, and for X when group 0 could not
						// convert it.
						if (_area.OwnerChart().ChartGroups[1].CoordToDataCoord(_lastMousePoint.X, _lastMousePoint.Y, ref xValOld, ref yValOld))
						{
							if (scaleX && !hasNewX)
							{
								min = _area.AxisX().Min();
								max = _area.AxisX().Max();
								xValOld = DoLogConversion(_area.AxisX(), ref min, ref max, xValOld);

								scaleRangeX = max - min;
								coordChangeX = (xValOld - min) / scaleRangeX;
								scaleRangeX *= scale;
								if (scaleRangeX < _minRangeX) scaleRangeX = _minRangeX;
								min = xValOld - coordChangeX * scaleRangeX;
								max = min + scaleRangeX;
								DoLogConversionBack(_area.AxisX(), ref min, ref max);

								e2.MinX = min;
								e2.MaxX = max;
							}

							min = _area.AxisY2().Min();
							max = _area.AxisY2().Max();
							yValOld = DoLogConversion(_area.AxisY2(), ref min, ref max, yValOld);

							scaleRangeY = max - min;
							coordChangeY = (yValOld - min) / scaleRangeY;
							scaleRangeY *= scale;
							if (scaleRangeY < _minRangeY2) scaleRangeY = _minRangeY2;
							min = yValOld - coordChangeY * scaleRangeY;
							max = min + scaleRangeY;
							DoLogConversionBack(_area.AxisY2(), ref min, ref max);

							e2.MinY2 = min;
							e2.MaxY2 = max;
						}
					}

					_area.OwnerChart().OnTransform(this, e2);
				}
				catch
				{
					RestoreTransform();
					_area.OwnerChart().Repaint = true;
				}
			}

			// The anchor is updated even when dy was 0.
			_startMousePoint.X = mousee.X; 
			_startMousePoint.Y = mousee.Y;
		}

		private void doRotate(EventArgs e)
		{
			if (_capture)
			{
				MouseEventArgs mousee = null;
				if (e is MouseEventArgs)
					mousee = (MouseEventArgs)e;
				if (mousee != null)
				{
					// Pixel movement since the anchor is converted to angle changes that are added
					// to the 3D settings.
					float dx = mousee.X - _startMousePoint.X;
					float dy = mousee.Y - _startMousePoint.Y;
					AxisFlagEnum axes = _rotateAction.Axis;
					bool rotateX = (axes & AxisFlagEnum.X) != 0;
					bool rotateY = (axes & AxisFlagEnum.Y) != 0;
					bool rotateY2 = (axes & AxisFlagEnum.Y2) != 0;
					
					// && binds tighter than ||. Rotation changes for a non-inverted area when dx
					// is nonzero and Y or Y2 is flagged, or for an inverted area when X is
					// flagged.
					if (dx != 0 && (rotateY || rotateY2) && !_area.IsInverted() || 
						rotateX && _area.IsInverted())
					{
						// With a height of 360, dx 36 gives -18 degrees of rotation before
						// normalization.
						double angleCoord = -dx / _area._height * 180; // experimentally determined
						_area.PlotArea().ThreeDSettings.Rotation += ChartGeometry.NormalizeAngle(angleCoord);
					}

					if (dy != 0)
					{
						if (rotateX && !_area.IsInverted() ||
							(rotateY || rotateY2) && _area.IsInverted())
						{
							// Elevation changes by dy/width*180; with a width of 500, dy 50 gives
							// 18 degrees before normalization.
							double angleCoord = dy / _area._width * 180; // experimentally determined
							_area.PlotArea().ThreeDSettings.Elevation += ChartGeometry.NormalizeAngle(angleCoord);
						}
					}
				}
				// _endMousePoint was already set to this event's point by mouseMove, so the next
				// delta is incremental.
				_startMousePoint.X = _endMousePoint.X;
				_startMousePoint.Y = _endMousePoint.Y;
			}
		}

		private void InitActions()
		{
			// Defaults use the left button: no key rotates, Ctrl scales, Shift translates and Alt
			// zooms. DoInit reapplies the same values.
			_rotateAction = new RotateAction(MouseButtons.Left, Keys.None);
			_actions.Add(_rotateAction);
			_scaleAction = new ScaleAction(MouseButtons.Left, Keys.Control);
			_actions.Add(_scaleAction);
			_translateAction = new TranslateAction(MouseButtons.Left, Keys.Shift);
			_actions.Add(_translateAction);
			_zoomAction = new ZoomAction(MouseButtons.Left, Keys.Alt);
			_actions.Add(_zoomAction);
			DoInit();
		}

		private void DoInit()
		{
			// These values must stay identical to those tested in IsDefaultActionSetting, or
			// IsDefault and the serialization checks will disagree.
			_translateAction.Axis = AxisFlagEnum.AxesXY;
			_translateAction.Modifier = Keys.Shift;
			_translateAction.MouseButton = MouseButtons.Left;
			_scaleAction.Axis = AxisFlagEnum.AxesXY;
			_scaleAction.Modifier = Keys.Control;
			_scaleAction.MouseButton = MouseButtons.Left;
			_zoomAction.Axis = AxisFlagEnum.AxesXY;
			_zoomAction.Modifier = Keys.Alt;
			_zoomAction.MouseButton = MouseButtons.Left;
			_rotateAction.Axis = AxisFlagEnum.AxesXY;
			_rotateAction.Modifier = Keys.None;
			_rotateAction.MouseButton = MouseButtons.Left;
		}

		private bool IsDefaultActionSetting()
		{
			// True only when every action has exactly the values DoInit sets.
			return _translateAction.Axis == AxisFlagEnum.AxesXY &&
					_translateAction.Modifier == Keys.Shift &&
					_translateAction.MouseButton == MouseButtons.Left &&
					_scaleAction.Axis == AxisFlagEnum.AxesXY &&
					_scaleAction.Modifier == Keys.Control &&
					_scaleAction.MouseButton == MouseButtons.Left &&
					_zoomAction.Axis == AxisFlagEnum.AxesXY &&
					_zoomAction.Modifier == Keys.Alt &&
					_zoomAction.MouseButton == MouseButtons.Left &&
					_rotateAction.Axis == AxisFlagEnum.AxesXY &&
					_rotateAction.Modifier == Keys.None &&
					_rotateAction.MouseButton == MouseButtons.Left;
		}

		#endregion
	} // Interaction

	#region Action classes
	/// <summary>
	/// Translation is reported to the interaction as DragMode.Scrolling.
	/// </summary>
	internal class TranslateAction : Action
	{
		public TranslateAction(MouseButtons mouseButton, Keys modifier)
			: base("Translate", mouseButton, modifier, DragMode.Scrolling)
		{
		}
	}

	/// <summary>
	/// Scaling is reported as DragMode.Scaling.
	/// </summary>
	internal class ScaleAction : Action
	{
		public ScaleAction(MouseButtons mouseButton, Keys modifier)
			: base("Scale", mouseButton, modifier, DragMode.Scaling)
		{
		}
	}

	#endregion
}
