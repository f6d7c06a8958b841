/*
 * Turns mouse drags on a chart area into axis translation, scaling, box zoom and 3D rotation.
 * Enabling hooks the chart's MouseDown, MouseUp and MouseMove events. A press inside the plot area
 * asks the action collection which action's button and modifier match, and StartAction captures
 * the start point and minimum ranges. Each move then goes to the matching Do method, and release
 * ends the action and applies a pending zoom. The four Action objects are created once and
 * registered in the collection, and their settings round-trip through the hidden string properties
 * as Axis;Modifier;MouseButton, with axis bits 1, 2 and 4 selecting X, Y and Y2.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.DorviRo
{
	/// <summary>
	/// Defines what "Interaction" is.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class Interaction
	{
		/// <summary>
		/// Actions are built and set to defaults here, before any handler is hooked; interaction
		/// stays off until Enabled is set to true.
		/// </summary>
		internal Interaction(ChartAreaWithAxes area)
		{
			m_area = area;
			InitializeInteractions();
		}

		#region Properties
		/// <summary>
		/// Holds the same four Action instances as the private fields, so edits made through this
		/// collection change the live interaction.
		/// </summary>
		[Summary("Gets the collection of actions.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ActionCollection Actions
		{
			get
			{
				return m_actions;
			}
		}

		[Summary("Gets or sets whether the chart interaction is enabled.")]
		[DefaultValue(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public bool Enabled
		{
			get
			{
				return m_enabled;
			}
			set
			{
				// Hooking only on a real change keeps the three mouse handlers from being added
				// twice or removed when they are not present.
				if (value != m_enabled)
				{
					m_enabled = value;
					EnableInteraction(m_enabled);
				}
			}
		}

		[Summary("Gets or sets whether the interaction settings are default.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsDefault
		{
			get
			{
				return IsDefaultInteraction();
			}
			set
			{
				// Only true resets the four actions; assigning false is ignored, and the value
				// read back always reflects the actions' current settings.
				if (value)
					SetDefaultActions();
			}
		}
		
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public string TranslationData
		{
			get 
			{
				// Written as Axis;Modifier;MouseButton, for example AxesXY;Shift;Left with the
				// default translate settings.
				return m_translateAction.ToString(); 
			}
			set
			{
			    // while the actions editor is open, settings read back from a layout are ignored (joined from 050's copy)
			    if (!canDeserialize) return;
			    if (m_translateAction != null)
					m_translateAction.ParseSettings(value);
			}
		}

        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public bool ShouldSerializeTranslationData()
		{
			// All four Data strings are written as soon as any one action differs from its
			// default, so a saved layout carries the whole set together.
			return !IsDefaultInteraction();
		}

        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public string ScaleData 
		{
			get 
			{
				return m_scaleAction.ToString(); 
			}
			set
			{
				// while the actions editor is open, settings read back from a layout are ignored (joined from 050's copy)
				if (!canDeserialize) return;
				if (m_scaleAction != null)
					m_scaleAction.ParseSettings(value);
			}
		}

        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public bool ShouldSerializeScaleData()
		{
			return !IsDefaultInteraction();
		}

        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public string ZoomData 
		{
			get 
			{
				return m_zoomAction.ToString(); 
			}
			set
			{
				// while the actions editor is open, settings read back from a layout are ignored (joined from 050's copy)
				if (!canDeserialize) return;
				if (m_zoomAction != null)
					m_zoomAction.ParseSettings(value);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public bool ShouldSerializeZoomData()
		{
			return !IsDefaultInteraction();
		}

        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public string RotateData 
		{
			get 
			{
				return m_rotateAction.ToString(); 
			}
			set
			{
				// while the actions editor is open, settings read back from a layout are ignored (joined from 050's copy)
				if (!canDeserialize) return;
				if (m_rotateAction != null)
					m_rotateAction.ParseSettings(value);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public bool ShouldSerializeRotateData()
		{
			return !IsDefaultInteraction();
		}

		/// <summary>
		/// Setting this does not re-hook handlers: those added by EnableInteraction stay on the
		/// chart the previous area returned.
		/// </summary>
		internal ChartAreaWithAxes Area
		{
			set
			{
				m_area = value;
			}
		}

		internal bool IsCapture
		{
			get
			{
				// True between a captured press and its release; the Do methods ignore moves while
				// it is false.
				return m_capture;
			}
		}
		#endregion
				
		#region Private methods
		#region General methods
		/// <summary>
		/// Smallest span a zoom or scale may leave on an axis: a thousandth of the data span, or a
		/// billionth when both groups are XY plots. Data from 0 to 500 gives 0.5 normally and 5e-7
		/// for XY plots.
		/// </summary>
		private double CalcMinRange(double min, double max)
		{
			if (m_zoomRatio)
				return 1e-9 * (max - min);
			else
				return 0.001 * (max - min);
		}

		private void CalcMinRange()
		{
			// Group 0 supplies the X and Y limits and group 1 the Y2 limits. m_zoomRatio is set
			// before the three ranges are computed because the two-argument overload reads it.
			ChartGroup cg0 = m_area.GetChart().ChartGroups[0];
			ChartGroup cg1 = m_area.GetChart().ChartGroups[1];
			double minX, maxX, minY, maxY, minY2, maxY2;
			minX = cg0.ChartData.DelimitedValues(true);
			maxX = cg0.ChartData.GetMaxXValue(true);
			minY = cg0.ChartData.GetMinYValue(true);
			maxY = cg0.ChartData.GetMaxYValue(true);
			minY2 = cg1.ChartData.GetMinYValue(true);
			maxY2 = cg1.ChartData.GetMaxYValue(true);
			m_zoomRatio = (cg0.ChartType == Chart2DTypeEnum.XYPlot && cg1.ChartType == Chart2DTypeEnum.XYPlot);
			m_rangeX = CalcMinRange(minX, maxX);
			m_rangeY = CalcMinRange(minY, maxY);
			m_rangeY2 = CalcMinRange(minY2, maxY2);
		}

		private TransformEventArgs SaveOldScales()
		{			
			// Records the current axis limits for RestoreOldScales and returns them as the
			// starting event arguments, so any axis an action does not touch keeps its present
			// minimum and maximum.
			m_oldMinX = m_area.GetAxisX().Minimum();
			m_oldMaxX = m_area.GetAxisX().Maximum();
			m_oldMinY = m_area.GetAxisY().Minimum();
			m_oldMaxY = m_area.GetAxisY().Maximum();
			m_oldMinY2 = m_area.GetAxisY2().Minimum();
			m_oldMaxY2 = m_area.GetAxisY2().Maximum();
			return new TransformEventArgs(m_oldMinX, m_oldMinY, m_oldMinY2, m_oldMaxX, m_oldMaxY, m_oldMaxY2);
		}

		private void RestoreOldScales()
		{
			// Undoes a failed transform by writing back the limits captured by the most recent
			// SaveOldScales.
			m_area.GetAxisX().SetMinimum(m_oldMinX);
			m_area.GetAxisX().SetMaximum(m_oldMaxX);
			m_area.GetAxisY().SetMinimum(m_oldMinY);
			m_area.GetAxisY().SetMaximum(m_oldMaxY);
			m_area.GetAxisY2().SetMinimum(m_oldMinY2);
			m_area.GetAxisY2().SetMaximum(m_oldMaxY2);
		}

		private void chartBase_MouseDown(object sender, MouseEventArgs e)
		{
			// Presses outside the plot rectangle start nothing. Collection order decides ties:
			// rotate, scale, translate, then zoom, and the first whose button and exact modifier
			// match wins.
			if (m_area.GetPlotAreaCore()._rect.Contains(e.X, e.Y))
			{
				ActionKind action = m_actions.FindMatchingKind(e);
				// On pie charts only rotation may start; every other match, and a press matching
				// nothing, returns here.
				if (action != ActionKind.Rotate && m_area.GetChart().ChartGroups.IsPie) 
				{
					return;
				}
				if (action != ActionKind.Empty)
					StartAction(action, e);
			}
		}

		private void chartBase_MouseUp(object sender, MouseEventArgs e)
		{
			// Releases are handled only while an action is active, so a release after a rejected
			// press is ignored.
			if (m_action != ActionKind.Empty)
				EndAction(e);
		}

		private void chartBase_MouseMove(object sender, MouseEventArgs e)
		{
			// The position is tracked even when idle; StartAction falls back to it when the
			// starting event carries no mouse data, and DoRotate advances its start point from it.
			m_curPos.X = e.X;
			m_curPos.Y = e.Y;

			if (m_action != ActionKind.Empty)
				DoAction(e);		
		}
     
		private void EnableInteraction(bool Enable)
		{
			if (Enable)
			{
				m_area.GetChart().MouseDown += new System.Windows.Forms.MouseEventHandler(chartBase_MouseDown);
				m_area.GetChart().MouseUp += new System.Windows.Forms.MouseEventHandler(chartBase_MouseUp);
				m_area.GetChart().MouseMove += new System.Windows.Forms.MouseEventHandler(chartBase_MouseMove);
			}
			else
			{
				// Removing through new delegate instances works because delegates compare equal by
				// target and method.
				m_area.GetChart().MouseDown -= new System.Windows.Forms.MouseEventHandler(chartBase_MouseDown);
				m_area.GetChart().MouseUp -= new System.Windows.Forms.MouseEventHandler(chartBase_MouseUp);
				m_area.GetChart().MouseMove -= new System.Windows.Forms.MouseEventHandler(chartBase_MouseMove);
			}
		}
		#endregion

		#region Actions
		private void DoAction(System.EventArgs e)
		{			
			// Routes a move to the active action; Empty does nothing.
			switch (m_action)
			{
				case ActionKind.Empty:
					break;
				case ActionKind.Rotate:
					DoRotate(e);
					break;
				case ActionKind.Scale:
					DoScale(e);
					break;
				case ActionKind.Zoom:
					DoZoom(e);
					break;
				case ActionKind.Translate:
					DoTranslate(e);
					break;
			}
		}

		private bool IsInteractive
		{
			get
			{
				// Only a Cartesian X axis permits translate, scale and zoom; rotation skips this
				// test.
				return m_area.GetAxisX().IsCartesian();
			}
		}

		private void StartAction(ActionKind action, EventArgs e)
		{
			if (action != ActionKind.Rotate && !IsInteractive)
				return;
            if (action == ActionKind.Rotate) 
			{
				// Rotation needs a nonzero 3D depth and at least one group drawing in 3D;
				// otherwise the press is dropped with no state changed.
				if (m_area.GetPlotArea().view3D.Depth == 0 || (m_area.GetChart().ChartGroups[0].Use3D == false && m_area.GetChart().ChartGroups[1].Use3D == false))
					return;
			}
			m_action = action;

			MouseEventArgs me = null;
			if (e is MouseEventArgs)
				me = (MouseEventArgs)e;

			// A second StartAction during capture changes the kind but keeps the original start
			// point.
			if (!m_capture)
			{
				m_capture = true;
				if (me != null)
				{
					m_startPos.X = me.X;
					m_startPos.Y = me.Y;
					// m_multipPos keeps the press point for the whole drag: it is the fixed corner
					// of the zoom frame and the anchor that stays put while scaling, whereas
					// m_startPos moves with each step.
					m_multipPos = m_startPos;
					m_curPos = m_startPos;
				}
				else
				{					
					m_startPos.X = m_curPos.X;
					m_startPos.Y = m_curPos.Y;
				}
			}

			// Minimum ranges are recomputed from the current data at every start, so they follow
			// data changes between drags.
			CalcMinRange();
		}
		
		private void EndAction(EventArgs e)
		{
			MouseEventArgs me = null;
			if (e is MouseEventArgs)
				me = (MouseEventArgs)e;

			if (m_capture)
			{
				// For zoom the release point is not copied; DoZoom() uses the last position that
				// DoZoom(EventArgs) clamped to the plot area.
				if (me != null && m_action != ActionKind.Zoom)
				{
					m_curPos.X = me.X;
					m_curPos.Y = me.Y;
				}

				m_capture = false;
				
				// The zoom is applied only at release, after capture has been cleared.
				if (m_action == ActionKind.Zoom)
					DoZoom();

				m_area.GetChart().Invalidate();
			}

			// The kind is cleared even when nothing was captured.
			m_action = ActionKind.Empty;
		}
		#endregion

		#region DoZoom methods
		private void DoZoom(EventArgs e)
		{	
			if (m_capture)
			{
				MouseEventArgs me = null;
				if (e is MouseEventArgs)
					me = (MouseEventArgs)e;
				if (me != null)
				{
					// The frame is drawn reversibly, so drawing it again over the old rectangle
					// erases it before the new one appears.
					if (!m_multipRectangle.IsEmpty)
						ControlPaint.DrawReversibleFrame(m_multipRectangle, m_area.GetPlotAreaCore().Style.BackColor, FrameStyle.Dashed);

					m_curPos.X = me.X;
					m_curPos.Y = me.Y;

					AxisFlagEnum axes = m_zoomAction.Axis;
					bool applyToAxisX = ScaleUtil.BitAnd((int)axes, 1) != 0;
					bool applyToAxisY = ScaleUtil.BitAnd((int)axes, 2) != 0;
					bool applyToAxisY2 = ScaleUtil.BitAnd((int)axes, 4) != 0;

					// Clamping keeps the frame, and the zoomed range, inside the plot area.
					if (m_curPos.X > m_area.GetPlotAreaCore()._right)
						m_curPos.X = m_area.GetPlotAreaCore()._right;
					if (m_curPos.X < m_area.GetPlotAreaCore()._left)
						m_curPos.X = m_area.GetPlotAreaCore()._left;
					if (m_curPos.Y < m_area.GetPlotAreaCore()._top)
						m_curPos.Y = m_area.GetPlotAreaCore()._top;
					if (m_curPos.Y > m_area.GetPlotAreaCore()._bottom)
						m_curPos.Y = m_area.GetPlotAreaCore()._bottom;

					// When X is not zoomed the frame spans the full plot width, and it spans the
					// full height when neither Y axis is zoomed. This shows that the whole range
					// in that direction is kept.
					if (!applyToAxisX)
					{
						m_curPos.X = m_area.GetPlotAreaCore()._right;
						m_multipPos.X = m_area.GetPlotAreaCore()._left;
					}
					if (!applyToAxisY && !applyToAxisY2)
					{
						m_curPos.Y = m_area.GetPlotAreaCore()._top;
						m_multipPos.Y = m_area.GetPlotAreaCore()._bottom;
					}

					m_multipRectangle.X = Math.Min(m_curPos.X, m_multipPos.X);
					m_multipRectangle.Width = Math.Abs(m_curPos.X - m_multipPos.X);
					m_multipRectangle.Y = Math.Min(m_curPos.Y, m_multipPos.Y);
					m_multipRectangle.Height = Math.Abs(m_curPos.Y - m_multipPos.Y);
					// DrawReversibleFrame takes screen coordinates, so the client rectangle is
					// converted last.
					m_multipRectangle = m_area.GetChart().RectangleToScreen(m_multipRectangle);

					ControlPaint.DrawReversibleFrame(m_multipRectangle, m_area.GetPlotAreaCore().Style.BackColor, FrameStyle.Dashed);
				}
			}
		}

		private void DoZoom()
		{
			// Clearing the rectangle lets the next drag start without trying to erase a stale
			// frame.
			m_multipRectangle = Rectangle.Empty;

			// A click with no movement zooms nothing.
			if (m_curPos.X == m_startPos.X && m_curPos.Y == m_startPos.Y)
				return;

			double curX = 0, curY=0, startX = 0, startY = 0;
			double minX, maxX, minY, maxY;

			AxisFlagEnum axes = m_zoomAction.Axis;
			bool applyToAxisX = ScaleUtil.BitAnd((int)axes, 1) != 0;
			bool applyToAxisY = ScaleUtil.BitAnd((int)axes, 2) != 0;
			bool applyToAxisY2 = ScaleUtil.BitAnd((int)axes, 4) != 0;
			TransformEventArgs te = SaveOldScales();

			try
			{
				if (applyToAxisX || applyToAxisY)
				{
					// Both corners are converted through group 0 for X and Y; if either conversion
					// fails, those axes keep their saved limits.
					if (m_area.GetChart().ChartGroups[0].CoordToDataCoord(m_curPos.X, m_curPos.Y, ref curX, ref curY) &&
						m_area.GetChart().ChartGroups[0].CoordToDataCoord(m_startPos.X, m_startPos.Y, ref startX, ref startY))
					{
						if (applyToAxisX)
						{
							minX = Math.Min(curX, startX);
							maxX = Math.Max(curX, startX);
							double delta = maxX - minX;
							// Selections narrower than the minimum range are widened. With
							// m_rangeX 1 and a selection from 10 to 10.4, delta 0.4 gives minX 9.7
							// and maxX 11.4.
							if (delta < m_rangeX)
							{					
								minX -= 0.5 * (m_rangeX - delta);
								maxX += m_rangeX;
							}
							te.MinX = minX;
							te.MaxX = maxX;
						}

						if (applyToAxisY)
						{
							minY = Math.Min(curY, startY);
							maxY = Math.Max(curY, startY);
							double delta = maxY - minY;
							if (delta < m_rangeY)
							{					
								minY -= 0.5 * (m_rangeY - delta);
								maxY += m_rangeY;
							}
							te.MinY = minY;
							te.MaxY = maxY;
						}
					}
				}

				if (applyToAxisY2)
				{
					// Y2 uses group 1's conversion, so its data values come from that group's
					// scale.
					if (m_area.GetChart().ChartGroups[1].CoordToDataCoord(m_curPos.X, m_curPos.Y, ref curX, ref curY) &&
						m_area.GetChart().ChartGroups[1].CoordToDataCoord(m_startPos.X, m_startPos.Y, ref startX, ref startY))
					{
						minY = Math.Min(curY, startY);
						maxY = Math.Max(curY, startY);
						double delta = maxY - minY;
						if (delta < m_rangeY2)
						{					
							minY -= 0.5 * (m_rangeY2 - delta);
							maxY += m_rangeY2;
						}
						te.MinY2 = minY;
						te.MaxY2 = maxY;
					}
				}

				// OnTransform receives the new limits; an exception in conversion or transform
				// restores the saved limits and requests a repaint.
				m_area.GetChart().OnTransform(this, te);
			}
			catch 
			{
				RestoreOldScales();
				m_area.GetChart().Repaint = true;
			}
			// Leaves the start at the zoom's end point, so a later zoom without a fresh press
			// measures from there.
			m_startPos.X = m_curPos.X;
			m_startPos.Y = m_curPos.Y;
		}
		#endregion

		#region DoTranslate methods
		private void DoTranslate(EventArgs e)
		{
			if (m_capture)
			{
				MouseEventArgs me = null;
				if (e is MouseEventArgs)
					me = (MouseEventArgs)e;
				if (me != null)
				{
					AxisFlagEnum axes = m_translateAction.Axis;
					bool applyToAxisX = ScaleUtil.BitAnd((int)axes, 1) != 0;
					bool applyToAxisY = ScaleUtil.BitAnd((int)axes, 2) != 0;
					bool applyToAxisY2 = ScaleUtil.BitAnd((int)axes, 4) != 0;
					double curX = 0, curY = 0, startX = 0, startY = 0;
					double deltaX, deltaY;
					TransformEventArgs te = SaveOldScales();

					try
					{
						if (applyToAxisX || applyToAxisY)
						{
							// Deltas are measured in data units between the last and the current
							// mouse position, then subtracted so the plotted content follows the
							// pointer. Moving from x 12 to x 10 gives deltaX -2 and shifts an X
							// range of 0 to 100 to 2 to 102.
							if (m_area.GetChart().ChartGroups[0].CoordToDataCoord(me.X, me.Y, ref curX, ref curY) &&
								m_area.GetChart().ChartGroups[0].CoordToDataCoord(m_startPos.X, m_startPos.Y, ref startX, ref startY))
							{
								if (applyToAxisX)
								{
									deltaX = curX - startX;
									te.MinX -= deltaX;
									te.MaxX -= deltaX;
								}

								if (applyToAxisY)
								{
									deltaY = curY - startY;
									te.MinY -= deltaY;
									te.MaxY -= deltaY;
								}
							}
						}

						if (applyToAxisY2)
						{
							if (m_area.GetChart().ChartGroups[1].CoordToDataCoord(me.X, me.Y, ref curX, ref curY) &&
								m_area.GetChart().ChartGroups[1].CoordToDataCoord(m_startPos.X, m_startPos.Y, ref startX, ref startY))
							{
								deltaY = curY - startY;
								te.MinY2 -= deltaY;
								te.MaxY2 -= deltaY;
							}
						}

						m_area.GetChart().OnTransform(this, te);
					}
					catch
					{
						RestoreOldScales();
						m_area.GetChart().Repaint = true;
					}

					// Each move is incremental: the next delta is measured from this position.
					m_startPos.X = me.X;
					m_startPos.Y = me.Y;
				}
			}
		}
		#endregion

		#region DoScale methods
		/// <summary>
		/// This is called when mouse moved and scaling is going to be changed
		/// </summary>
		/// <param name="e">The change of mouse.</param>
		private void DoScale(EventArgs e)
		{
			if (m_capture)
			{
				MouseEventArgs me = null;
				if (e is MouseEventArgs)
					me = (MouseEventArgs)e;
				if (me != null)
				{
					// Only vertical movement scales; a purely horizontal drag changes nothing.
					float dy = me.Y - m_startPos.Y;
					if (dy != 0)
					{
						AxisFlagEnum axes = m_scaleAction.Axis;
						bool applyToAxisX = ScaleUtil.BitAnd((int)axes, 1) != 0;
						bool applyToAxisY = ScaleUtil.BitAnd((int)axes, 2) != 0;
						bool applyToAxisY2 = ScaleUtil.BitAnd((int)axes, 4) != 0;

						// Each step scales the span by ten to the power of dy over the area
						// height. Dragging down by the full height multiplies the span by 10, and
						// dragging up by half of it divides the span by about 3.16.
						double ratio = System.Math.Pow(10F, (double)(dy/m_area._height));
						double tempCurX = 0, tempCurY = 0, oldYup, tempYup;
						TransformEventArgs te = SaveOldScales();

						try
						{
							if (applyToAxisX || applyToAxisY)
							{
								// The press point's data coordinate stays fixed. With X from 0 to
								// 100, anchor 25 and ratio 2, the span becomes 200, giving -25 to
								// 175. The span is never allowed below m_rangeX.
								if (m_area.GetChart().ChartGroups[0].CoordToDataCoord(m_multipPos.X, m_multipPos.Y, ref tempCurX, ref tempCurY))
								{
									if (applyToAxisX)
									{
										oldYup = m_area.GetAxisX().Maximum() - m_area.GetAxisX().Minimum();
										double ytoZero = (tempCurX - m_area.GetAxisX().Minimum())/oldYup;
										tempYup = oldYup * ratio;
										if (tempYup < (double)m_rangeX)
											tempYup = m_rangeX;
										double newYmin = tempCurX - ytoZero * tempYup;
										double newYmax = newYmin + tempYup;
										te.MinX = newYmin;
										te.MaxX = newYmax;
									}

									if (applyToAxisY)
									{
										oldYup = m_area.GetAxisY().Maximum() - m_area.GetAxisY().Minimum();
										double ytoZero = (tempCurY - m_area.GetAxisY().Minimum())/oldYup;
										tempYup = oldYup * ratio;
										if (tempYup < (double)m_rangeY)
											tempYup = m_rangeY;
										double newYmin = tempCurY - ytoZero * tempYup;
										double newYmax = newYmin + tempYup;
										te.MinY = newYmin;
										te.MaxY = newYmax;
									}
								}
							}

							if (applyToAxisY2)
							{
								// Y2 is anchored the same way, converting the press point through
								// group 1.
								if (m_area.GetChart().ChartGroups[1].CoordToDataCoord(m_multipPos.X, m_multipPos.Y, ref tempCurX, ref tempCurY))
								{
									oldYup = (m_area.GetAxisY2().Maximum() - m_area.GetAxisY2().Minimum());
									double ytoZero = (tempCurY - m_area.GetAxisY2().Minimum())/oldYup;
									tempYup = oldYup * ratio;
									if (tempYup < (double)m_rangeY2)
										tempYup = m_rangeY2;
									double newYmin = tempCurY - ytoZero * tempYup;
									double newYmax = newYmin + tempYup;
									te.MinY2 = newYmin;
									te.MaxY2 = newYmax;
								}
							}
							m_area.GetChart().OnTransform(this, te);
						}
						catch
						{
							RestoreOldScales();
							m_area.GetChart().Repaint = true;
						}
					}
					// The start is updated even when dy is 0, so the next step measures from here.
					m_startPos.X = me.X;
					m_startPos.Y = me.Y;
				}
			}
		}
		#endregion

		#region DoRotate method
		private void DoRotate(EventArgs e)
		{
			if (m_capture)
			{
				MouseEventArgs me = null;
				if (e is MouseEventArgs)
					me = (MouseEventArgs)e;
				if (me != null)
				{
					// A horizontal drag changes Rotation when Y or Y2 is flagged, and a vertical
					// drag changes Elevation when X is flagged. Each pixel delta becomes degrees,
					// 180 for a drag the size of the area's dimension used, rounded through
					// ScaleUtil.ToInt.
					float dx = (me.X - m_startPos.X);
					float dy = (me.Y - m_startPos.Y);

					AxisFlagEnum axes = m_rotateAction.Axis;
					bool applyToX = ScaleUtil.BitAnd((int)axes, 1) != 0;
					bool applyToYY2 = (ScaleUtil.BitAnd((int)axes, 2) != 0) || (ScaleUtil.BitAnd((int)axes, 4) != 0);

					if (applyToYY2)
					{
						if (dx != 0)
						{
							double ddg = -dx / m_area._height * 180f;
							m_area.GetPlotArea().view3D.Rotation += ScaleUtil.ToInt(ddg);
						}
					}

					if (applyToX)
					{
						if (dy != 0)
						{
							double ddg = dy / m_area._width * 180f;
							m_area.GetPlotArea().view3D.Elevation += ScaleUtil.ToInt(ddg);
						}
					}					
				}
				// The start follows m_curPos, which the MouseMove handler has already set to this
				// event's position, so rotation is incremental.
				m_startPos.X = m_curPos.X;
				m_startPos.Y = m_curPos.Y;
			}
		}
		#endregion

		#region Init and set methods
		private void InitializeInteractions()
		{
			// Registration order fixes the order in which FindMatchingKind tests the actions.
			m_rotateAction = new RotateAction(MouseButtons.Left, Keys.None);
			m_actions.AddAction(m_rotateAction);
			m_scaleAction = new ScaleAction(MouseButtons.Left, Keys.Control);
			m_actions.AddAction(m_scaleAction);
			m_translateAction = new TranslateAction(MouseButtons.Left, Keys.Shift);
			m_actions.AddAction(m_translateAction);
			m_zoomAction = new ZoomAction(MouseButtons.Left, Keys.Alt);
			m_actions.AddAction(m_zoomAction);

			SetDefaultActions();
		}

		private void SetDefaultActions()
		{			
			// Settings are reset on the existing instances rather than replaced, so the collection
			// and the fields keep referring to the same objects.
			m_translateAction.Axis = AxisFlagEnum.AxesXY;
			m_translateAction.Modifier = Keys.Shift;
			m_translateAction.MouseButton = MouseButtons.Left;

			m_scaleAction.Axis = AxisFlagEnum.AxesXY;
			m_scaleAction.Modifier = Keys.Control;
			m_scaleAction.MouseButton = MouseButtons.Left;

			m_zoomAction.Axis = AxisFlagEnum.AxesXY;
			m_zoomAction.Modifier = Keys.Alt;
			m_zoomAction.MouseButton = MouseButtons.Left;

			m_rotateAction.Axis = AxisFlagEnum.AxesXY;
			m_rotateAction.Modifier = Keys.None;
			m_rotateAction.MouseButton = MouseButtons.Left;
		}

		private bool IsDefaultInteraction()
		{
			// Must list the same values as SetDefaultActions, since IsDefault and every
			// ShouldSerialize method rely on it.
			return m_translateAction.Axis == AxisFlagEnum.AxesXY &&
				m_translateAction.Modifier == Keys.Shift &&
				m_translateAction.MouseButton == MouseButtons.Left &&
				m_scaleAction.Axis == AxisFlagEnum.AxesXY &&
				m_scaleAction.Modifier == Keys.Control &&
				m_scaleAction.MouseButton == MouseButtons.Left &&
				m_zoomAction.Axis == AxisFlagEnum.AxesXY &&
				m_zoomAction.Modifier == Keys.Alt &&
				m_zoomAction.MouseButton == MouseButtons.Left &&
				m_rotateAction.Axis == AxisFlagEnum.AxesXY &&
				m_rotateAction.Modifier == Keys.None &&
				m_rotateAction.MouseButton == MouseButtons.Left;
		}
		#endregion
		#endregion

		#region Fields
		/// <summary>
		/// Last processed drag position, advanced after each incremental step.
		/// </summary>
		private Point	m_startPos = new Point(0,0);
		private Point   m_curPos = new Point(0,0);
		private Point   m_multipPos = Point.Empty;
		/// <summary>
		/// Screen rectangle of the zoom frame currently drawn, empty when none is shown.
		/// </summary>
		private Rectangle m_multipRectangle = Rectangle.Empty;
		private ChartAreaWithAxes m_area;		// Reference to the chart area object
		// false while the actions collection editor is open (071's ActionCollectionEditor)
		internal bool canDeserialize = true;
		private bool m_capture = false;
		private ActionKind m_action = ActionKind.Empty;
		/// <summary>
		/// Limits captured by SaveOldScales for rollback.
		/// </summary>
		private double m_oldMinX, m_oldMaxX, m_oldMinY, m_oldMaxY, m_oldMinY2, m_oldMaxY2;
		/// <summary>
		/// Minimum spans from CalcMinRange, refreshed at each StartAction.
		/// </summary>
		private double m_rangeX, m_rangeY, m_rangeY2;
		private Action m_rotateAction;
		private Action m_scaleAction;
		private Action m_translateAction;
		private Action m_zoomAction;
		private bool m_enabled;
		/// <summary>
		/// True when both groups are XY plots, which selects the finer minimum range.
		/// </summary>
		private bool m_zoomRatio;
		private ActionCollection	m_actions = new ActionCollection();
		#endregion
	}

	#region Action classes
	/// <summary>
	/// Represents for what an action is.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class Action : ICloneable
	{
		#region ICloneable interface
		object System.ICloneable.Clone()
		{
			// Rebuilds by name: button and modifier go through the constructor and the axis is
			// copied afterwards. An unrecognized name yields null.
			Action action = null;
			switch (actionName)
			{
				case "Translate":
					action = new TranslateAction(m_button, m_modifier);
					break;
				case "Scale":
					action = new ScaleAction(m_button, m_modifier);
					break;
				case "Zoom":
					action = new ZoomAction(m_button, m_modifier);
					break;
				case "Rotate":
					action = new RotateAction(m_button, m_modifier);
					break;
				default:
					return null;
			}
			action.m_axis = m_axis;
			return action;
		}
		#endregion

		#region Constructor
		internal Action()
		{}

		internal Action(string name, MouseButtons button, ActionKind act)
		{
			actionName = name;
			kind = act;
			m_button = button;
		}

		internal Action(string name, MouseButtons button, Keys modifier, ActionKind act)
		{
			actionName = name;
			kind = act;
			m_button = button;
			m_modifier = modifier;
		}
		#endregion

		#region General methods
		/// <summary>
		/// Determines whether the action's modifier key is pressed.
		/// </summary>
		/// <returns>True if the action's modifier is pressed. Otherwise false.</returns>
		private bool IsModifier()
		{
			// Exact comparison with the keys held now: Control+Shift does not match Control, and
			// Keys.None matches only with no modifier down.
			return m_modifier == Control.ModifierKeys;
		}

		/// <summary>
		/// Checks if the mouse button and modifier key is pushing.
		/// </summary>
		/// <param name="e">The event sent by mosue.</param>
		/// <returns>If the action starts, returns its kind, otherwise returns ActionKind.Empty.</returns>
		internal ActionKind MatchKind(EventArgs e)
		{
			MouseEventArgs me = null;
			if (e is MouseEventArgs)
				me = (MouseEventArgs)e;

			// Events that carry no mouse data never match.
			if (me != null && m_button == me.Button && IsModifier())
				return kind;
			return ActionKind.Empty;
		}
		#endregion

		#region Properties
		[Summary("Gets the name of action.")]
		public string Name
		{
			get
			{
				return actionName;
			}
		}

		[Summary("Gets or sets the mouse button that starts this action.")]
		public MouseButtons MouseButton
		{
			get
			{
				return m_button;
			}
			set
			{
				m_button = value;
			}
		}

		[Summary("Gets or sets the key modifier."), TypeConverter(typeof(ModifierTypeConverter))]
		public Keys Modifier
		{
			get
			{
				return m_modifier;
			}
			set
			{
				m_modifier = value;
			}
		}

		[Summary("Gets or sets the axis or axes that will be used in transformation action.")]
		public AxisFlagEnum Axis
		{
			get
			{
				return m_axis;
			}
			set
			{
				m_axis = value;
			}
		}
		#endregion

	
		#region ToString & ParseSettings
		/// <summary>Returns a string that represents the current object. </summary>
		/// <returns>A string that represents the current object.</returns>
		public override string ToString()
		{
			// Enum names are written so that ParseSettings can read them back.
			return string.Format("{0};{1};{2}", Axis, Modifier, MouseButton);
		}

		internal void ParseSettings(string initStr)
		{
			try
			{
				// Parsing is case-insensitive and assigns fields in order. A bad or missing part
				// stops there, leaving earlier fields changed and later ones as they were, and the
				// exception is swallowed.
				string[] arr = initStr.Split(';');
				m_axis = (AxisFlagEnum)Enum.Parse(typeof(AxisFlagEnum), arr[0], true);
				m_modifier = (Keys)Enum.Parse(typeof(Keys), arr[1], true);
				m_button = (MouseButtons)Enum.Parse(typeof(MouseButtons), arr[2], true);
			}
			catch { } // supppress exceptions
		}
		#endregion

		#region Fields
		internal ActionKind 	kind;
		protected MouseButtons	m_button;
		protected Keys m_modifier;
		/// <summary>
		/// Defaults to AxesXY, matching SetDefaultActions.
		/// </summary>
		protected AxisFlagEnum m_axis = AxisFlagEnum.AxesXY;
		internal string	actionName;
		#endregion
	}
	#endregion
	// the four kinds of action, joined from 068's copy (dorviro.cs)
	internal class TranslateAction : Action
	{
		public TranslateAction(MouseButtons button, Keys modifier) : base("Translate", button, modifier, ActionKind.Translate)
		{
		}
	}

	internal class ScaleAction : Action
	{
		public ScaleAction(MouseButtons button, Keys modifier) : base("Scale", button, modifier, ActionKind.Scale)
		{
		}
	}

	internal class ZoomAction : Action
	{
		public ZoomAction(MouseButtons button, Keys modifier) : base("Zoom", button, modifier, ActionKind.Zoom)
		{
		}
	}

	internal class RotateAction : Action
	{
		public RotateAction(MouseButtons button, Keys modifier) : base("Rotate", button, modifier, ActionKind.Rotate)
		{
		}
	}
}
