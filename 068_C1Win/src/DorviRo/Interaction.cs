/*
 * Turns mouse drags on a chart's plot area into rotate, scale, translate and zoom operations.
 * Setting Enabled subscribes OnMouseDown, OnMouseMove and OnMouseUp on the owner chart. A press
 * inside the plot asks the action collection which ActionKind matches, and BeginAction records the
 * start point and the minimum ranges. Each move goes through ContinueAction to a Do method, and
 * the release calls EndAction. Translate, scale and zoom build a TransformEventArgs from saved
 * axis ranges, adjust it and pass it to the chart's OnTransform, restoring the saved ranges if
 * that throws; rotation adjusts the 3D view directly. The four action objects are also held in
 * fields so their bindings can round-trip as strings for designer serialization.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Design;
using C1.Util.Localization;
using C1.Win.DorviRoBase;

namespace C1.Win.DorviRo
{
	/// <summary>
	/// Specifies the chart interaction settings.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class Interaction
	{
		#region Fields
		/// <summary>
		/// Axis limits captured by SaveAxisRanges before each transform, so RestoreAxisRanges can
		/// roll them back if OnTransform throws.
		/// </summary>
		private double savedMinX;
		private ActionCollection actions;
		private bool enabled;
		private double savedMaxX;
		/// <summary>
		/// Zoom selection in chart client coordinates; DoZoom redraws it as a reversible frame and
		/// ApplyZoom clears it to Rectangle.Empty.
		/// </summary>
		internal System.Drawing.Rectangle selectionRect;
		/// <summary>
		/// True between the start of a capture in BeginAction and EndAction; the Do methods ignore
		/// moves while it is false.
		/// </summary>
		private bool isCapturing;
		/// <summary>
		/// Created only for a zoom whose Appearance has bit 1 set, and disposed in EndAction.
		/// </summary>
		private GdiRegionBlitter blitter;
		private ChartArea3D area;
		/// <summary>
		/// ActionKind.None when idle; OnMouseMove and OnMouseUp act only when it holds another
		/// kind.
		/// </summary>
		private ActionKind activeAction;
		/// <summary>
		/// lastPoint is the previous position for incremental deltas, startPoint the press position
		/// used as scale anchor and zoom corner, and currentPoint the latest pointer position, set
		/// on every move.
		/// </summary>
		private System.Drawing.Point lastPoint;
		private System.Drawing.Point currentPoint;
		private System.Drawing.Point startPoint;
		private double savedMinY;
		private double savedMaxY;
		private double savedMinY2;
		private double savedMaxY2;
		/// <summary>
		/// Smallest span a scale or zoom may produce on each axis, recomputed by
		/// ComputeMinimumRanges at every BeginAction.
		/// </summary>
		private double minRangeX;
		private double minRangeY;
		private double minRangeY2;
		/// <summary>
		/// The same objects that CreateDefaultActions adds to the actions collection, kept so the
		/// handlers and the *Data properties can reach them directly.
		/// </summary>
		private Action translateAction;
		private Action scaleAction;
		private Action zoomAction;
		private Action rotateAction;
		private bool highPrecision;
		private InteractionAppearance appearance;
		#endregion Fields

		#region Properties

		/// <summary>
		/// Gets or sets the interaction appearance.
		/// </summary>
		[LocalizedAttribute("Gets or sets the interaction appearance."), DefaultValue(InteractionAppearance.Default)]
		public InteractionAppearance Appearance
		{
			get
			{
				return this.appearance;
			}
			set
			{
				this.appearance = value;
			}
		}

		/// <summary>
		/// Gets the collection of actions.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content), LocalizedAttribute("Gets the collection of actions.")]
		public ActionCollection Actions
		{
			get
			{
				return actions;
			}

		}
		/// <summary>
		/// Gets or sets whether the chart interaction is enabled.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), DefaultValue(false), LocalizedAttribute("Gets or sets whether the chart interaction is enabled.")]
		public bool Enabled
		{
			get
			{
				return enabled;
			}
			set
			{
				// Subscribing only on an actual change keeps the handlers from being attached
				// twice. Area must be set before this, since attaching goes through its owner
				// chart.
				if (value != enabled)
				{
					enabled = value;
					this.AttachMouseHandlers(enabled);
				}
			}
		}

		/// <summary>
		/// Gets or sets whether the interaction settings are default.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), LocalizedAttribute("Gets or sets whether the interaction settings are default.")]
		public bool IsDefault
		{
			get
			{
				return this.IsDefaultSettings();
			}
			// Assigning true restores the default bindings; assigning false does nothing.
			set
			{
				if (value)
				{
					this.ResetToDefault();
				}
			}
		}

		/// <summary>
		/// Round-trips the translate action's state as a string: the getter uses its ToString, the
		/// setter its ParseState.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public string TranslationData
		{
			get
			{
				return translateAction.ToString();
			}
			set
			{
				if (translateAction != null)
				{
					translateAction.ParseState(value);
				}
			}
		}

		/// <summary>
		/// Follows the designer ShouldSerialize convention; like the other three *Data members, the
		/// value is written only when any binding differs from the defaults.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public bool ShouldSerializeTranslationData()
		{
			return !this.IsDefaultSettings();
		}

		/// <summary>
		/// Scale counterpart of TranslationData.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public string ScaleData
		{
			get
			{
				return scaleAction.ToString();
			}
			set
			{
				if (scaleAction != null)
				{
					scaleAction.ParseState(value);
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public bool ShouldSerializeScaleData()
		{
			return !this.IsDefaultSettings();
		}

		/// <summary>
		/// Zoom counterpart of TranslationData.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public string ZoomData
		{
			get
			{
				return zoomAction.ToString();
			}
			set
			{
				if (zoomAction != null)
				{
					zoomAction.ParseState(value);
				}
			}
		}

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeZoomData()
		{
			return !this.IsDefaultSettings();
		}

		/// <summary>
		/// Rotate counterpart of TranslationData.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public string RotateData
		{
			get
			{
				return rotateAction.ToString();
			}
			set
			{
				if (rotateAction != null)
				{
					rotateAction.ParseState(value);
				}
			}
		}

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeRotateData()
		{
			return !this.IsDefaultSettings();
		}

		internal ChartArea3D Area
		{
			get
			{
				return area;
			}
			set
			{
				area = value;
			}
		}

		internal bool IsCapture
		{
			get
			{
				return isCapturing;
			}
		}
		#endregion Properties

		#region Methods

		// Private Methods

		private double GetMinimumRange(double min, double max)
		{
			// The minimum span is a fraction of the data span: for min 0 and max 100 it is 0.1, or
			// 1e-7 in high-precision mode.
			if (this.highPrecision)
			{
				return 1e-09 * (max - min);
			}
			return 0.001 * (max - min);
		}

		private void ComputeMinimumRanges()
		{
			// Expects at least two chart groups; X and Y come from the first group, Y2 from the
			// second.
			ChartGroup firstGroup = this.area.GetOwnerChart().ChartGroups[0];
			ChartGroup secondGroup = this.area.GetOwnerChart().ChartGroups[1];
			double xMin = firstGroup.ChartData.e(true);
			double xMax = firstGroup.ChartData.a(true);
			double yMin = firstGroup.ChartData.d(true);
			double yMax = firstGroup.ChartData.b(true);
			double y2Min = secondGroup.ChartData.d(true);
			double y2Max = secondGroup.ChartData.b(true);
			// High precision applies only when the first group's chart type is the enum's default
			// value and the second group is an XYPlot.
			this.highPrecision = (firstGroup.ChartType == default(Chart2DTypeEnum)) && secondGroup.ChartType == Chart2DTypeEnum.XYPlot;
			this.minRangeX = this.GetMinimumRange(xMin, xMax);
			this.minRangeY = this.GetMinimumRange(yMin, yMax);
			this.minRangeY2 = this.GetMinimumRange(y2Min, y2Max);
		}

		/// <summary>
		/// Fills the six saved fields from the X, Y and Z axes and returns them as a
		/// TransformEventArgs, so callers change only the limits of the axes they handle and pass
		/// the rest through unchanged.
		/// </summary>
		private TransformEventArgs SaveAxisRanges()
		{
			this.savedMinX = this.area.GetXAxis().ao();
			this.savedMaxX = this.area.GetXAxis().bm();
			this.savedMinY = this.area.GetYAxis().ao();
			this.savedMaxY = this.area.GetYAxis().bm();
			this.savedMinY2 = this.area.GetZAxis().ao();
			this.savedMaxY2 = this.area.GetZAxis().bm();
			return new TransformEventArgs
					(this.savedMinX, this.savedMinY, this.savedMinY2, this.savedMaxX, this.savedMaxY, this.savedMaxY2);
		}

		/// <summary>
		/// Writes the saved values back to the same three axes; called from the catch blocks after
		/// a failed transform.
		/// </summary>
		private void RestoreAxisRanges()
		{
			this.area.GetXAxis().c(this.savedMinX);
			this.area.GetXAxis().i(this.savedMaxX);
			this.area.GetYAxis().c(this.savedMinY);
			this.area.GetYAxis().i(this.savedMaxY);
			this.area.GetZAxis().c(this.savedMinY2);
			this.area.GetZAxis().i(this.savedMaxY2);
		}

		private void OnMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Presses outside the plot rectangle are ignored.
			if (this.area.GetPlotDirect()._rect.Contains(e.X, e.Y))
			{
				ActionKind kind = this.actions.GetResponse(e);
				// Pie charts accept only rotation; any other matched kind is dropped.
				if ((kind != ActionKind.Rotate) && this.area.GetOwnerChart().ChartGroups.IsPie)
				{
					return;
				}
				if (kind != ActionKind.None)
				{
					this.BeginAction(kind, e);
				}
			}
		}
		
		private void OnMouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (this.activeAction != ActionKind.None)
			{
				this.EndAction(e);
			}
		}
		
		private void OnMouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// currentPoint is updated on every move, even when idle, so BeginAction without mouse
			// arguments and DoRotate can read the latest position.
			this.currentPoint.X = e.X;
			this.currentPoint.Y = e.Y;
			if (this.activeAction != ActionKind.None)
			{
				this.ContinueAction(e);
			}
		}

		/// <summary>
		/// Removing with a new delegate works because delegates compare equal by target and method.
		/// </summary>
		private void AttachMouseHandlers(bool attach)
		{
			if (attach)
			{
				this.area.GetOwnerChart().MouseDown += new MouseEventHandler(this.OnMouseDown);
				this.area.GetOwnerChart().MouseUp += new MouseEventHandler(this.OnMouseUp);
				this.area.GetOwnerChart().MouseMove += new MouseEventHandler(this.OnMouseMove);
			}
			else
			{
				this.area.GetOwnerChart().MouseDown -= new MouseEventHandler(this.OnMouseDown);
				this.area.GetOwnerChart().MouseUp -= new MouseEventHandler(this.OnMouseUp);
				this.area.GetOwnerChart().MouseMove -= new MouseEventHandler(this.OnMouseMove);
			}
		}

		/// <summary>
		/// Dispatches the active kind to its Do method; None or any other value does nothing.
		/// </summary>
		private void ContinueAction(System.EventArgs e)
		{
			switch (this.activeAction)
			{
				case ActionKind.Translate:
					this.DoTranslate(e);
					return;
				case ActionKind.Scale:
					this.DoScale(e);
					return;
				case ActionKind.Zoom:
					this.DoZoom(e);
					return;
				case ActionKind.Rotate:
					this.DoRotate(e);
					return;
				default:
					return;
			}
		}

		/// <summary>
		/// Read from the X axis; BeginAction requires it for translate, scale and zoom.
		/// </summary>
		private bool IsInteractive
		{
			get
			{
				return this.area.GetXAxis().ax();
			}
		}

		private void BeginAction(ActionKind kind, System.EventArgs e)
		{
			// Translate, scale and zoom need IsInteractive; rotation is checked separately and
			// needs nonzero depth and 3D on at least one of the first two groups.
			if ((kind != ActionKind.Rotate) && (!this.IsInteractive))
			{
				return;
			}
			if (kind == ActionKind.Rotate)
			{
				if ((this.area.GetPlot().aoi.Depth == 0) || (!this.area.GetOwnerChart().ChartGroups[0].Use3D && !this.area.GetOwnerChart().ChartGroups[1].Use3D))
				{
					return;
				}
			}
			this.activeAction = kind;
			// A zoom with Appearance bit 1 set gets a fresh blitter, replacing any left over.
			if ((this.activeAction == ActionKind.Zoom) && (((int)this.appearance & 1) > 0))
			{
				if (this.blitter != null)
				{
					this.blitter.Dispose();
				}
				this.blitter = new GdiRegionBlitter(this.area.GetOwnerChart());
			}
			MouseEventArgs mouseArgs = null;
			if (e is MouseEventArgs)
			{
				mouseArgs = (MouseEventArgs)e;
			}
			// Points are reset only when a capture starts; without mouse arguments, the position
			// last recorded by OnMouseMove becomes lastPoint.
			if (!this.isCapturing)
			{
				this.isCapturing = true;
				if (mouseArgs != null)
				{
					this.lastPoint.X = mouseArgs.X;
					this.lastPoint.Y = mouseArgs.Y;
					this.startPoint = this.lastPoint;
					this.currentPoint = this.lastPoint;
				}
				else
				{
					this.lastPoint.X = this.currentPoint.X;
					this.lastPoint.Y = this.currentPoint.Y;
				}
			}
			// Minimum ranges are recomputed for each gesture, so they follow the current data.
			this.ComputeMinimumRanges();
		}

		private void EndAction(System.EventArgs e)
		{
			MouseEventArgs mouseArgs = null;
			if (e is MouseEventArgs)
			{
				mouseArgs = (MouseEventArgs)e;
			}
			if (this.isCapturing)
			{
				if (mouseArgs != null && this.activeAction != ActionKind.Zoom)
				{
					// A zoom keeps the point DoZoom clamped to the plot, which ApplyZoom reads; other
					// actions take the release point.
					this.currentPoint.X = mouseArgs.X;
					this.currentPoint.Y = mouseArgs.Y;
				}
				this.isCapturing = false;
				// Zoom is the only action applied on release; the others changed the chart on each
				// move.
				if (this.activeAction == ActionKind.Zoom)
				{
					this.ApplyZoom();
				}
				// Repaints after any captured gesture, including a zoom that ApplyZoom skipped.
				this.area.GetOwnerChart().Invalidate();
			}
			// The blitter is released even if no capture was active.
			if (this.blitter != null)
			{
				this.blitter.Dispose();
				this.blitter = null;
			}
			this.activeAction = ActionKind.None;
		}

		private void DoTranslate(System.EventArgs e)
		{
			if (this.isCapturing)
			{
				MouseEventArgs mouseArgs = null;
				if (e is MouseEventArgs)
				{
					mouseArgs = (MouseEventArgs)e;
				}
				if (mouseArgs != null)
				{
					AxisFlagEnum axis = this.translateAction.Axis;
					// useX, useY and useY2 gate the X, Y and Y2 adjustments below.
					bool useX = ChartPainter.b((int)axis, 1) != 0;
					bool useY = ChartPainter.b((int)axis, 2) != 0;
					bool useY2 = ChartPainter.b((int)axis, 4) != 0;
					double currentX = 0;
					double currentY = 0;
					double lastX = 0;
					double lastY = 0;
					TransformEventArgs args = this.SaveAxisRanges();
					try
					{
						if (useX || useY)
						{
							// Both the current and previous pixel positions are converted to the
							// first group's data coordinates; if either conversion fails, X and Y
							// stay unchanged. Subtracting the delta keeps the data under the
							// cursor: dragging right by 2 data units turns X limits 0..10 into
							// -2..8.
							if (this.area.GetOwnerChart().ChartGroups[0].CoordToDataCoord(mouseArgs.X, mouseArgs.Y, ref currentX, ref currentY) && this.area.GetOwnerChart().ChartGroups[0].CoordToDataCoord(this.lastPoint.X, this.lastPoint.Y, ref lastX, ref lastY))
							{
								if (useX)
								{
									double deltaX = currentX - lastX;
									args.MinX -= deltaX;
									args.MaxX -= deltaX;
								}
								if (useY)
								{
									double deltaY = currentY - lastY;
									args.MinY -= deltaY;
									args.MaxY -= deltaY;
								}
							}
						}
						// Y2 uses the Y coordinate from the second group, reusing the same locals.
						if (useY2 && this.area.GetOwnerChart().ChartGroups[1].CoordToDataCoord(mouseArgs.X, mouseArgs.Y, ref currentX, ref currentY) && this.area.GetOwnerChart().ChartGroups[1].CoordToDataCoord(this.lastPoint.X, this.lastPoint.Y, ref lastX, ref lastY))
						{
							double deltaY2 = currentY - lastY;
							args.MinY2 -= deltaY2;
							args.MaxY2 -= deltaY2;
						}
						this.area.GetOwnerChart().OnTransform(this, args);
					}
					catch
					{
						// Any failure in conversion or OnTransform rolls back all three axes and
						// requests a repaint.
						this.RestoreAxisRanges();
						this.area.GetOwnerChart().Repaint = true;
					}
					// lastPoint advances on every move, so each call applies only the movement
					// since the previous event.
					this.lastPoint.X = mouseArgs.X;
					this.lastPoint.Y = mouseArgs.Y;
				}
			}
		}

		private void DoScale(System.EventArgs e)
		{
			if (this.isCapturing)
			{
				MouseEventArgs mouseArgs = null;
				if (e is MouseEventArgs)
				{
					mouseArgs = (MouseEventArgs)e;
				}
				if (mouseArgs != null)
				{
					// Only vertical movement scales; a move with no vertical change leaves the
					// axes alone.
					float deltaY = mouseArgs.Y - (float)this.lastPoint.Y;
					if (deltaY != 0)
					{
						AxisFlagEnum axis = this.scaleAction.Axis;
						bool useX = ChartPainter.b((int)axis, 1) != 0;
						bool useY = ChartPainter.b((int)axis, 2) != 0;
						bool useY2 = ChartPainter.b((int)axis, 4) != 0;
						// Scale factor for this move: 50 px down on a 500 px high area gives
						// 10^0.1 ≈ 1.26, enlarging the span; moving up gives a factor below 1,
						// shrinking it.
						double factor = Math.Pow(10, deltaY / this.area._height);
						double anchorX = 0;
						double anchorY = 0;
						TransformEventArgs args = this.SaveAxisRanges();
						try
						{
							if (useX || useY)
							{
								// The press point is the fixed anchor, converted to the first
								// group's data coordinates.
								if (this.area.GetOwnerChart().ChartGroups[0].CoordToDataCoord(this.startPoint.X, this.startPoint.Y, ref anchorX, ref anchorY))
								{
									double rangeX;
									double rangeY;
									double relative;
									if (useX)
									{
										rangeX = this.area.GetXAxis().bm() - this.area.GetXAxis().ao();
										// The anchor keeps its relative position: with limits
										// 0..100, anchor 25 and factor 2, relative is 0.25 and the
										// new span 200, giving -25..175.
										relative = (anchorX - (double)this.area.GetXAxis().ao()) / rangeX;
										rangeX *= factor;
										// The span is never allowed below the minimum computed in
										// BeginAction.
										if (rangeX < this.minRangeX)
										{
											rangeX = this.minRangeX;
										}
										args.MinX = anchorX - relative * rangeX;
										args.MaxX = args.MinX + rangeX;
									}
									if (useY)
									{
										rangeY = this.area.GetYAxis().bm() - this.area.GetYAxis().ao();
										relative = (anchorY - (double)this.area.GetYAxis().ao()) / rangeY;
										rangeY *= factor;
										if (rangeY < this.minRangeY)
										{
											rangeY = this.minRangeY;
										}
										args.MinY = anchorY - relative * rangeY;
										args.MaxY = args.MinY + rangeY;
									}
								}
							}
							// Y2 scales the same way around the anchor's Y in the second group.
							if (useY2 && this.area.GetOwnerChart().ChartGroups[1].CoordToDataCoord(this.startPoint.X, this.startPoint.Y, ref anchorX, ref anchorY))
							{
								double rangeY2 = this.area.GetZAxis().bm() - this.area.GetZAxis().ao();
								double relativeY2 = (anchorY - this.area.GetZAxis().ao()) / rangeY2;
								rangeY2 *= factor;
								if (rangeY2 < this.minRangeY2)
								{
									rangeY2 = this.minRangeY2;
								}
								args.MinY2 = anchorY - relativeY2 * rangeY2;
								args.MaxY2 = args.MinY2 + rangeY2;
							}
							this.area.GetOwnerChart().OnTransform(this, args);
						}
						catch
						{
							this.RestoreAxisRanges();
							this.area.GetOwnerChart().Repaint = true;
						}
					}
					this.lastPoint.X = mouseArgs.X;
					this.lastPoint.Y = mouseArgs.Y;
				}
			}
		}

		private void DoZoom(System.EventArgs e)
		{
			if (this.isCapturing)
			{
				MouseEventArgs mouseArgs = null;
				if (e is MouseEventArgs)
				{
					mouseArgs = (MouseEventArgs)e;
				}
				if (mouseArgs != null)
				{
					// The previous rectangle is kept to erase the old frame and to work out the
					// changed region.
					Rectangle rectangle = this.selectionRect;
					if (!this.selectionRect.IsEmpty)
					{
						// Drawing the same reversible frame a second time erases it.
						ControlPaint.DrawReversibleFrame(this.area.GetOwnerChart().RectangleToScreen(this.selectionRect), this.area.GetPlotDirect().Style.BackColor, FrameStyle.Dashed);
					}
					this.currentPoint.X = mouseArgs.X;
					this.currentPoint.Y = mouseArgs.Y;
					AxisFlagEnum axis = this.zoomAction.Axis;
					bool useX = ChartPainter.b((int)axis, 1) != 0;
					bool useY = ChartPainter.b((int)axis, 2) != 0;
					bool useY2 = ChartPainter.b((int)axis, 4) != 0;
					// Clamps the current point to the plot rectangle.
					if (this.currentPoint.X > this.area.GetPlotDirect()._right)
					{
						this.currentPoint.X = this.area.GetPlotDirect()._right;
					}
					if (this.currentPoint.X < this.area.GetPlotDirect()._left)
					{
						this.currentPoint.X = this.area.GetPlotDirect()._left;
					}
					if (this.currentPoint.Y < this.area.GetPlotDirect()._top)
					{
						this.currentPoint.Y = this.area.GetPlotDirect()._top;
					}
					if (this.currentPoint.Y > this.area.GetPlotDirect()._bottom)
					{
						this.currentPoint.Y = this.area.GetPlotDirect()._bottom;
					}
					// An unused X axis makes the selection span the plot's full width; with
					// neither Y nor Y2 in use it spans the full height.
					if (!useX)
					{
						this.currentPoint.X = this.area.GetPlotDirect()._right;
						this.startPoint.X = this.area.GetPlotDirect()._left;
					}
					if (!useY && !useY2)
					{
						this.currentPoint.Y = this.area.GetPlotDirect()._top;
						this.startPoint.Y = this.area.GetPlotDirect()._bottom;
					}
					this.selectionRect.X = Math.Min(this.currentPoint.X, this.startPoint.X);
					this.selectionRect.Width = Math.Abs(this.currentPoint.X - this.startPoint.X);
					this.selectionRect.Y = Math.Min(this.currentPoint.Y, this.startPoint.Y);
					this.selectionRect.Height = Math.Abs(this.currentPoint.Y - this.startPoint.Y);
					// Appearance bit 1 adds a translucent fill, redrawn only in the area that
					// changed.
					if (this.blitter != null && (((int)this.appearance & 1) > 0))
					{
						using (Graphics graphics = this.area.GetOwnerChart().CreateGraphics())
						{
							if (!this.selectionRect.IsEmpty)
							{
								RectangleF previousRect = rectangle;
								RectangleF updateRect = this.selectionRect;
								// The region is the union of the old and new rectangles minus
								// their overlap, the part that changed between moves.
								updateRect = RectangleF.Union(previousRect, updateRect);
								System.Drawing.Region region = new System.Drawing.Region(updateRect);
								updateRect = RectangleF.Intersect(rectangle, this.selectionRect);
								region.Exclude(updateRect);
								if (this.blitter != null)
								{
									this.blitter.CopyRegion(graphics, region);
								}
								graphics.Clip = region;
								// The plot's BackColor2 tints the fill; when it is empty, black or
								// white at alpha 32 is chosen to contrast with the plot back
								// color, whose brightness is compared with 0.5.
								Color color = this.area.GetPlotDirect().Style.BackColor2;
								if (color.IsEmpty)
								{
									if (this.area.GetPlot().Style.BackColor.GetBrightness() > 0.5)
									{
										color = Color.FromArgb(32, Color.Black);
									}
									else
									{
										color = Color.FromArgb(32, Color.White);
									}
								}
								SolidBrush solidBrush = new SolidBrush(color);
								try
								{
									graphics.FillRectangle(solidBrush, this.selectionRect);
								}
								finally
								{
									if (solidBrush != null)
									{
										((IDisposable)solidBrush).Dispose();
									}
								}
								graphics.ResetClip();
							}
						}
					}
					// The new frame is drawn last so the next move or the release can erase it.
					ControlPaint.DrawReversibleFrame(this.area.GetOwnerChart().RectangleToScreen(this.selectionRect), this.area.GetPlotDirect().Style.BackColor, FrameStyle.Dashed);
				}
			}
		}
		private void ApplyZoom()
		{
			// Clearing the rectangle first means later moves start with no frame to erase.
			this.selectionRect = System.Drawing.Rectangle.Empty;
			// A click without movement leaves the axes untouched.
			if (this.currentPoint.X == this.lastPoint.X && this.currentPoint.Y == this.lastPoint.Y)
			{
				return;
			}
			double currentX = 0;
			double currentY = 0;
			double lastX = 0;
			double lastY = 0;
			AxisFlagEnum axis = this.zoomAction.Axis;
			bool useX = ChartPainter.b((int)axis, 1) != 0;
			bool useY = ChartPainter.b((int)axis, 2) != 0;
			bool useY2 = ChartPainter.b((int)axis, 4) != 0;
			TransformEventArgs args = this.SaveAxisRanges();
			try
			{
				if (useX || useY)
				{
					// Limits come from the two corners in the first group's data coordinates,
					// ordered with Min and Max so any drag direction works.
					if (this.area.GetOwnerChart().ChartGroups[0].CoordToDataCoord(this.currentPoint.X, this.currentPoint.Y, ref currentX, ref currentY) && this.area.GetOwnerChart().ChartGroups[0].CoordToDataCoord(this.lastPoint.X, this.lastPoint.Y, ref lastX, ref lastY))
					{
						if (useX)
						{
							double minX = Math.Min(currentX, lastX);
							double maxX = Math.Max(currentX, lastX);
							double rangeX = maxX - minX;
							// A span that is too small is widened: with minRangeX 0.1 and a
							// selection of 5..5.02, min becomes 4.96 and max 5.12.
							if (rangeX < this.minRangeX)
							{
								minX -= 0.5 * (this.minRangeX - rangeX);
								maxX += this.minRangeX;
							}
							args.MinX = minX;
							args.MaxX = maxX;
						}
						if (useY)
						{
							double minY = Math.Min(currentY, lastY);
							double maxY = Math.Max(currentY, lastY);
							double rangeY = maxY - minY;
							if (rangeY < this.minRangeY)
							{
								minY -= 0.5 * (this.minRangeY - rangeY);
								maxY += this.minRangeY;
							}
							args.MinY = minY;
							args.MaxY = maxY;
						}
					}
				}
				if (useY2 && this.area.GetOwnerChart().ChartGroups[1].CoordToDataCoord(this.currentPoint.X, this.currentPoint.Y, ref currentX, ref currentY) && this.area.GetOwnerChart().ChartGroups[1].CoordToDataCoord(this.lastPoint.X, this.lastPoint.Y, ref lastX, ref lastY))
				{
					double minY2 = Math.Min(currentY, lastY);
					double maxY2 = Math.Max(currentY, lastY);
					double rangeY2 = maxY2 - minY2;
					if (rangeY2 < this.minRangeY2)
					{
						minY2 -= 0.5 * (this.minRangeY2 - rangeY2);
						maxY2 += this.minRangeY2;
					}
					args.MinY2 = minY2;
					args.MaxY2 = maxY2;
				}
				this.area.GetOwnerChart().OnTransform(this, args);
			}
			catch
			{
				this.RestoreAxisRanges();
				this.area.GetOwnerChart().Repaint = true;
			}
			// lastPoint takes the released corner.
			this.lastPoint.X = this.currentPoint.X;
			this.lastPoint.Y = this.currentPoint.Y;
		}

		private void DoRotate(System.EventArgs e)
		{
			if (this.isCapturing)
			{
				MouseEventArgs mouseArgs = null;
				if (e is MouseEventArgs)
				{
					mouseArgs = (MouseEventArgs)e;
				}
				if (mouseArgs != null)
				{
					float deltaX = mouseArgs.X - (float)this.lastPoint.X;
					float deltaY = mouseArgs.Y - (float)this.lastPoint.Y;
					AxisFlagEnum axis = this.rotateAction.Axis;
					bool useX = ChartPainter.b((int)axis, 1) != 0;
					bool useY = ChartPainter.b((int)axis, 2) != 0;
					bool useY2 = ChartPainter.b((int)axis, 4) != 0;
					// Horizontal drag changes Rotation when Y or Y2 is selected; vertical drag
					// changes Elevation when X is selected.
					if (useY || useY2)
					{
						if (deltaX != 0)
						{
							// A drag across the area's full height maps to 180: 100 px left on a
							// 400 px height gives 45, which passes through ChartPainter.e before
							// being added.
							double rotation = -deltaX / this.area._height * 180f;
							this.area.GetPlot().aoi.Rotation += ChartPainter.e(rotation);
						}
					}
					if (useX && deltaY != 0)
					{
						// Vertical drag is scaled by the width: 50 px down on a 500 px width gives
						// 18.
						double elevation = deltaY / this.area._width * 180f;
						this.area.GetPlot().aoi.Elevation += ChartPainter.e(elevation);
					}
				}
				// OnMouseMove set currentPoint before this call, so lastPoint follows the pointer.
				this.lastPoint.X = this.currentPoint.X;
				this.lastPoint.Y = this.currentPoint.Y;
			}
		}
		/// <summary>
		/// Builds the four actions with the same bindings ResetToDefault sets, adds them to the
		/// collection and keeps the field references the handlers use.
		/// </summary>
		private void CreateDefaultActions()
		{
			this.rotateAction = new RotateAction(MouseButtons.Left, Keys.None);
			this.actions.AddAction(this.rotateAction);
			this.scaleAction = new ScaleAction(MouseButtons.Left, Keys.Control);
			this.actions.AddAction(this.scaleAction);
			this.translateAction = new TranslateAction(MouseButtons.Left, Keys.Shift);
			this.actions.AddAction(this.translateAction);
			this.zoomAction = new ZoomAction(MouseButtons.Left, Keys.Alt);
			this.actions.AddAction(this.zoomAction);
			this.ResetToDefault();
		}
		/// <summary>
		/// Defaults: every action works on X and Y with the left button; rotate needs no modifier,
		/// scale Control, translate Shift, zoom Alt. IsDefaultSettings must check exactly these
		/// values.
		/// </summary>
		private void ResetToDefault()
		{
			this.translateAction.Axis = AxisFlagEnum.AxesXY;
			this.translateAction.Modifier = Keys.Shift;
			this.translateAction.MouseButton = MouseButtons.Left;
			this.scaleAction.Axis = AxisFlagEnum.AxesXY;
			this.scaleAction.Modifier = Keys.Control;
			this.scaleAction.MouseButton = MouseButtons.Left;
			this.zoomAction.Axis = AxisFlagEnum.AxesXY;
			this.zoomAction.Modifier = Keys.Alt;
			this.zoomAction.MouseButton = MouseButtons.Left;
			this.rotateAction.Axis = AxisFlagEnum.AxesXY;
			this.rotateAction.Modifier = Keys.None;
			this.rotateAction.MouseButton = MouseButtons.Left;
		}

		/// <summary>
		/// Mirror of ResetToDefault; drives IsDefault and the four ShouldSerialize methods.
		/// </summary>
		private bool IsDefaultSettings()
		{
			return this.translateAction.Axis == AxisFlagEnum.AxesXY && this.translateAction.Modifier == Keys.Shift && this.translateAction.MouseButton == MouseButtons.Left && this.scaleAction.Axis == AxisFlagEnum.AxesXY && this.scaleAction.Modifier == Keys.Control && this.scaleAction.MouseButton == MouseButtons.Left && this.zoomAction.Axis == AxisFlagEnum.AxesXY && this.zoomAction.Modifier == Keys.Alt && this.zoomAction.MouseButton == MouseButtons.Left && this.rotateAction.Axis == AxisFlagEnum.AxesXY && this.rotateAction.Modifier == Keys.None && this.rotateAction.MouseButton == MouseButtons.Left;
		}
		#endregion Methods
	}
}
