using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

using C1.Win.VeldeRix;


namespace C1.Win.VeldeRix
{
	/// <summary>
	/// Class that contains the all interactions possibilities of a Chart3DView
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class Chart3DInteraction
	{
		/// <summary>
		/// Action which is performed by this interaction.
		/// </summary>
		internal ActionEnum action = ActionEnum.Rotate;

		/// <summary>
		/// The Object where this interaction happens
		/// </summary>
		internal Chart3DArea area;
	
		/// <summary>
		/// The view that is affected by this interaction
		/// </summary>
		internal Chart3DView view;

		/// <summary>
		/// The point that start the interaction
		/// </summary>
		internal Point startPoint = new Point(0, 0);
		
		/// <summary>
		/// The current point of the interaction
		/// </summary>
		internal Point endPoint = new Point(0, 0);
		
		/// <summary>
		/// The keyboard modifers currently pressed
		/// </summary>
		internal Keys modifierKeys;

		/// <summary>
		/// Collection of mappings between the triggering events and the resulting actions
		/// </summary>
		internal EventMapCollection eventMaps = new EventMapCollection();

		/// <summary>
		/// The rotation axis for axis rotation
		/// </summary>
		internal AxisTypeEnum axis;

		/// <summary>
		/// If capture, whether performing interaction
		/// </summary>
		internal bool dragging;
		
		internal Pen zoomPen;

		/// <summary>
		/// Constructor of the interaction object
		/// </summary>
		/// <param name="inmArea">The Chart 3D object</param>
		/// <param name="inmView">The view being interacted</param>
		internal Chart3DInteraction(Chart3DArea inmArea, Chart3DView inmView)
		{
			area = inmArea;
			view = inmView;
			// Dashed black pen used for the rubber-band rectangle during box zoom.
			zoomPen = new Pen(Color.Black);
			zoomPen.DashStyle = DashStyle.Dash;
			InitEventMaps();		
		}

		/// <summary>
		/// The EventMaps collection of the interaction object
		/// </summary>
		internal EventMapCollection EventMaps
		{
			get{return eventMaps;}
		}
		
		/// <summary>
		/// Whether this interaction has buffered the input
		/// </summary>
		internal bool IsCapture
		{
			get{return this.dragging;}
		}

		
		/// <summary>
		/// The current rotation axis for interaction
		/// </summary>
		internal AxisTypeEnum RotationAxis
		{
			get
			{
				return this.axis;
			}
		}

		/// <summary>
		/// Listens the keyDown event of the 3DArea and changes the modifierKeys variable
		/// </summary>
		/// <param name="sender">Event sender</param>
		/// <param name="e">Event argument</param>
		private void OnKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			modifierKeys = e.Modifiers;
		}
		
		/// <summary>
		/// Listens the KeyUp event of the 3DArea and changes the modifierKeys variable
		/// </summary>
		/// <param name="sender">Event sender</param>
		/// <param name="e">Event argument</param>
		private void OnKeyUpDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			modifierKeys = e.Modifiers;
		}

		/// <summary>
		/// Listens the KeyPress event of the 3DArea and performs the mapped action
		/// </summary>
		/// <param name="sender">Event sender</param>
		/// <param name="e">Event argument</param>
		private void OnKeyPressEvent(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			ActionEnum act = eventMaps.Resolve(new InputEvent(EventKind.MouseKeyPress, (EventArgs)e, modifierKeys), dragging); 
			if (act != ActionEnum.None)
			{
				PerformAction(act, e);
			}
		}


		/// <summary>
		/// Listens the MouseDown event of the 3DArea and changes the current action performed
		/// </summary>
		/// <param name="sender">Event sender</param>
		/// <param name="e">Event argument</param>
		private void OnMouseDownEvent(object sender, MouseEventArgs e)
		{
			ActionEnum act = eventMaps.Resolve(new InputEvent(EventKind.MouseDown, e, modifierKeys), dragging); 
			if (act != ActionEnum.None)
			{
				PerformAction(act, e);
			}
		}


		/// <summary>
		/// Listens the MouseUp event of the 3DArea and changes the current action performed
		/// </summary>
		/// <param name="sender">Event sender</param>
		/// <param name="e">Event argument</param>
		private void OnMouseUpEvent(object sender, MouseEventArgs e)
		{
			ActionEnum act = eventMaps.Resolve(new InputEvent(EventKind.MouseUp, (EventArgs)e, modifierKeys), dragging); 
			if (act != ActionEnum.None)
			{
				PerformAction(act, e);
			}
		}


		/// <summary>
		/// Listens the MouseMove event of the 3DArea and changes performs the action
		/// </summary>
		/// <param name="sender">Event sender</param>
		/// <param name="e">Event argument</param>
		private void OnMouseMoveEvent(object sender, MouseEventArgs e)
		{
			// The current point is tracked on every move, so a keyboard-started interaction can
			// begin from the last mouse position.
			endPoint.X = e.X;
			endPoint.Y = e.Y;

			ActionEnum act = eventMaps.Resolve(new InputEvent(EventKind.MouseMove, (EventArgs)e, modifierKeys), dragging); 
			if (act != ActionEnum.None)
			{
				PerformAction(act, e);
			}
			else
			{
				// A move that resolves to no action ends any drag, e.g. when the button was
				// released outside the control and no MouseUp arrived.
				DoModifyEndAction(e);
			}
		}

		/// <summary>
		/// Represents whether the Chart 3D object current listening to the View events.
		/// </summary>
		/// <param name="inmListen">Whether to listen to the event</param>
		internal void HookEvents(bool inmListen)
		{
			if (inmListen)
			{
				// Calling this twice with true subscribes each handler twice and every action
				// would run twice per event.
				area.mChart.KeyPress += new System.Windows.Forms.KeyPressEventHandler(OnKeyPressEvent);
				area.mChart.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnKeyDown);
				area.mChart.KeyUp += new System.Windows.Forms.KeyEventHandler(this.OnKeyUpDown);
				area.mChart.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseDownEvent);
				area.mChart.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnMouseUpEvent);
				area.mChart.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnMouseMoveEvent);
			}
			else
			{
				area.mChart.KeyPress -= new System.Windows.Forms.KeyPressEventHandler(OnKeyPressEvent);
				area.mChart.KeyDown -= new System.Windows.Forms.KeyEventHandler(this.OnKeyDown);
				area.mChart.KeyUp -= new System.Windows.Forms.KeyEventHandler(this.OnKeyUpDown);
				area.mChart.MouseDown -= new System.Windows.Forms.MouseEventHandler(this.OnMouseDownEvent);
				area.mChart.MouseUp -= new System.Windows.Forms.MouseEventHandler(this.OnMouseUpEvent);
				area.mChart.MouseMove -= new System.Windows.Forms.MouseEventHandler(this.OnMouseMoveEvent);
			}
		}

		/// <summary>
		/// Draws the zoom rectangle while a zoom is in progress.
		/// </summary>
		/// <param name="g">The graphics to draw on</param>
		internal void DrawZoomRectangle(Graphics g)
		{
			// The rectangle is drawn only during a box zoom; min and abs normalise a drag made up
			// or to the left.
			if (action == ActionEnum.ZoomUpdate)
			{
				int x, y;
				x = Math.Min(startPoint.X, endPoint.X);
				y = Math.Min(startPoint.Y, endPoint.Y);

				g.DrawRectangle(zoomPen, x, y, Math.Abs(endPoint.X - startPoint.X), Math.Abs(endPoint.Y - startPoint.Y));
			}
		}

		/// <summary>
		/// Performs action based on EventMaps
		/// </summary>
		/// <param name="act">Action to be performed</param>
		/// <param name="e">Event argument that initialized this action</param>
		private void PerformAction(ActionEnum act, EventArgs e)
		{
			// Interaction is ignored in design mode so the designer surface does not rotate or
			// zoom the chart.
			if (area.Chart.IsDesignMode)
				return;

			// Leaving a box zoom by any other action applies the pending zoom first, so releasing
			// the button or pressing a key commits the rectangle drawn so far.
			if (action == ActionEnum.ZoomUpdate && act != ActionEnum.ZoomUpdate )
			{
				this.ChangeView();
			}
			
			switch (act)
			{
				case ActionEnum.ModifyStart:
				{
					DoModifyStartAction(e);
					break;
				}
			
				case ActionEnum.ModifyEnd:
				{
					DoModifyEndAction(e);
					break;
				}

				case ActionEnum.Rotate:
				{
					DoRotateAction(e);
					break;
				}

				case ActionEnum.Reset:
				{
					DoResetAction();
					break;
				}

				case ActionEnum.SetAxisNone:
				{
					DoSetAxisAction(AxisTypeEnum.None);
					break;
				}

				case ActionEnum.SetAxisX:
				{
					DoSetAxisAction(AxisTypeEnum.AxisX);
					break;
				}

				case ActionEnum.SetAxisY:
				{
					DoSetAxisAction(AxisTypeEnum.AxisY);
					break;
				}

				case ActionEnum.SetAxisZ:
				{
					DoSetAxisAction(AxisTypeEnum.AxisZ);
					break;
				}

				case ActionEnum.Translate:
				{
					DoTranslateAction(e);
					break;
				}

				case ActionEnum.Scale:
				{
					DoScaleAction(e);
					break;
				}

				case ActionEnum.ZoomUpdate:
				{
					DoZoomUpdateAction(e);
					break;
				}
			}
		}

		/// <summary>
		/// Starts an interaction
		/// </summary>
		/// <param name="e">Event argument that initilized the action</param>
		private void DoModifyStartAction(EventArgs e)
		{
			MouseEventArgs mEventArg = null;
			if (e is MouseEventArgs)
			{
				mEventArg = (MouseEventArgs)e;
			}			

			if (dragging == false)
			{
				dragging = true;
				if (mEventArg != null)
				{
					startPoint.X = mEventArg.X;
					startPoint.Y = mEventArg.Y;
				}
				else
				{
					// Without mouse coordinates, the drag starts at the last position recorded by
					// mouse moves.
					startPoint.X = endPoint.X;
					startPoint.Y = endPoint.Y;
				}
				
				// Each new drag starts unconstrained; an axis lock set earlier by key press does
				// not carry over.
				axis = AxisTypeEnum.None;

				
				area.Invalidate();
			}
		}




		/// <summary>
		/// Ends an interaction
		/// </summary>
		/// <param name="e">Event argument that initilized the action</param>
		private void DoModifyEndAction(EventArgs e)
		{
			MouseEventArgs mEventArg = null;
			if (e is MouseEventArgs)
			{
				mEventArg = (MouseEventArgs)e;
			}			

			if (dragging == true)
			{
				if (mEventArg != null)
				{
					endPoint.X = mEventArg.X;
					endPoint.Y = mEventArg.Y;
				}
				
				this.dragging = false;
				this.axis = AxisTypeEnum.None;

				// In viewpoint preview mode the chart is marked dirty so the full render is redone
				// once the drag ends.
				if(area.View.PreviewMethod == PreviewMethodEnum.PreviewAxes)
					area.mChart.Dirty = true;

				area.mChart.Invalidate();
			}
		}




		/// <summary>
		/// Does rotate action
		/// </summary>
		/// <param name="e">Event argument that initilized the action</param>
		private void DoRotateAction(EventArgs e)
		{
			if (dragging == true)
			{
				MouseEventArgs mEventArg = null;
				if (e is MouseEventArgs)
				{
					mEventArg = (MouseEventArgs)e;
				}		
				
				if (mEventArg != null)
				{
					float rotx = 0F;
					float roty = 0F;
					float rotz = 0F;
					
					float dx, dy; 
					dx = mEventArg.X - startPoint.X;
					dy = mEventArg.Y - startPoint.Y;
					
					// Zero movement raises no rotate event, and startPoint is only advanced when a
					// delta was used, so deltas are always relative to the last applied position.
					if (dx != 0 || dy != 0)
					{
						view.ComputeRotationFromDrag(dx, dy, this.axis, ref rotx, ref roty, ref rotz);


						view.RaiseRotate(new RotateEventArgs(rotx, roty, rotz));


						startPoint.X = mEventArg.X;
						startPoint.Y = mEventArg.Y;
					}
				}
			}
		}



		/// <summary>
		/// Sets the rotation axis.
		/// </summary>
		/// <param name="axisType">The rotation axis</param>
		private void DoSetAxisAction(AxisTypeEnum axisType)
		{
			axis = axisType;
		}

		
		/// <summary>
		/// Does key action for reset view
		/// </summary>
		private void DoResetAction()
		{
			view.ResetTransformation();
		}

		/// <summary>
		/// Does translate action
		/// </summary>
		private void DoTranslateAction(EventArgs e)
		{
			if (dragging == true)
			{
				MouseEventArgs mEventArg = null;
				if (e is MouseEventArgs)
				{
					mEventArg = (MouseEventArgs)e;
				}		
				
				if (mEventArg != null)
				{
				

					float dx, dy; 
					dx = mEventArg.X  - startPoint.X;
					dy = mEventArg.Y  - startPoint.Y;

					// Shifts are fractions of the plot size; dragging 50 px right on a 500 px wide
					// area subtracts 0.1 from the horizontal shift.
					view.ApplyViewport(new ViewportChangeEventArgs(view.ViewportHorizontalShift - dx / area._width, view.ViewportVerticalShift - dy / area._height, view.ViewportScale));

					startPoint.X = mEventArg.X; 
					startPoint.Y = mEventArg.Y;
				}
			}
		}

		/// <summary>
		/// Does scale action
		/// </summary>
		private void DoScaleAction(EventArgs e)
		{
			if (dragging == true)
			{
				MouseEventArgs mEventArg = null;
				if (e is MouseEventArgs)
				{
					mEventArg = (MouseEventArgs)e;
				}		
				
				if (mEventArg != null)
				{
					float dy = mEventArg.Y - startPoint.Y;

					// Scale changes by a factor of ten per full area height dragged: moving up 100
					// px on a 400 px area multiplies the scale by 10^0.25, about 1.78. Dragging
					// down shrinks it.
					float newScale = (float) (Math.Pow(10, -dy / area._height) * view.ViewportScale);

					RectangleF initViewPort = view.ViewBounds;
					// Viewport at the current scale, used to keep the zoom centred while the scale
					// changes.
					RectangleF dividerViewport = new RectangleF(initViewPort.X, initViewPort.Y, initViewPort.Width, initViewPort.Height);
					dividerViewport.X += (float)(dividerViewport.Width * view.ViewportHorizontalShift);
					dividerViewport.Y += (float)(dividerViewport.Height * view.ViewportVerticalShift);
					dividerViewport.Width /= (float)view.ViewportScale;
					dividerViewport.Height /= (float)view.ViewportScale;

					RectangleF newViewport = new RectangleF(initViewPort.X, initViewPort.Y, initViewPort.Width, initViewPort.Height);
					newViewport.X += (float)(newViewport.Width * view.ViewportHorizontalShift);
					newViewport.Y += (float)(newViewport.Height * view.ViewportVerticalShift);
					newViewport.Width /= newScale;
					newViewport.Height /= newScale;

					// Offsets the new viewport by half the size difference so the scale change
					// pivots around the middle of the current viewport rather than its corner.
					newViewport.X += (dividerViewport.Width - newViewport.Width) / 2;
					newViewport.Y -= (dividerViewport.Height - newViewport.Height) / 2;

					float newHorShift = (newViewport.X - initViewPort.X) / initViewPort.Width;
					float newVerShift = (newViewport.Y - initViewPort.Y) / initViewPort.Height;

					view.ApplyViewport(new ViewportChangeEventArgs(newHorShift, newVerShift, newScale));

					startPoint.X = mEventArg.X;
					startPoint.Y = mEventArg.Y;
				}
			}
		}

		/// <summary>
		/// Updates the zoom rectangle
		/// </summary>
		private void DoZoomUpdateAction(EventArgs e)
		{
			if (dragging == true)
			{
				MouseEventArgs mEventArg = null;
				if (e is MouseEventArgs)
				{
					mEventArg = (MouseEventArgs)e;
				}		
				
				if (mEventArg != null)
				{
					endPoint.X = mEventArg.X;
					endPoint.Y = mEventArg.Y;
					// Clamps the rubber-band corner inside the plot area; right and bottom are
					// exclusive, so the corner stays on the last pixel.
					if (endPoint.X > area._right - 1)
						endPoint.X = area._right - 1;
					if (endPoint.X < area._left)
						endPoint.X = area._left;
					if (endPoint.Y < area._top)
						endPoint.Y = area._top;
					if (endPoint.Y > area._bottom - 1)
						endPoint.Y = area._bottom - 1;

					// Marking the zoom as in progress makes DrawZoomRectangle draw and makes the
					// next non-zoom action call ChangeView.
					this.action = ActionEnum.ZoomUpdate;
					area.Invalidate();
				}
			}
		}

		/// <summary>
		/// Does the calculation for the zoom
		/// </summary>
		private void ChangeView()
		{
			if (this.action == ActionEnum.ZoomUpdate)
			{
				this.action = ActionEnum.None;
				
				// A click without movement would give a zero-size rectangle and a division by zero
				// in the scale below, so it leaves the view unchanged.
				if (endPoint.X == startPoint.X && endPoint.Y == startPoint.Y) 
				{
					return; // single mouse click and release
				}
				
				Matrix transform = view.InverseScreenMatrix;

				Rectangle rc = Rectangle.Empty;
				RectangleF rcf = RectangleF.Empty;

				// find zoom area in logical system.
				rc.X = Math.Min(startPoint.X, endPoint.X);
				rc.Y = Math.Min(startPoint.Y, endPoint.Y);
				// Width and Height briefly hold the right and bottom edges and are turned into
				// sizes below.
				rc.Width = Math.Max(startPoint.X, endPoint.X);
				rc.Height = Math.Max(startPoint.Y, endPoint.Y);
				rc.Width -= rc.X;
				rc.Height -= rc.Y;

				// transform zoom area into area in absolute coordinates.
				rcf.X = rc.X * transform.Elements[0] + transform.Elements[4];
				// Uses only scale and translation elements of the inverse screen matrix, so
				// rotation or shear in it is ignored. Y uses the bottom edge because the logical Y
				// axis points opposite to screen Y.
				rcf.Y = transform.Elements[5] + (rc.Y + rc.Height) * transform.Elements[3];
				rcf.Width = rc.Width * transform.Elements[0];
				rcf.Height = rc.Height * transform.Elements[3];

				// find viewport scale
				float rate = view.ViewBounds.Width / rcf.Width;
				float r2 = view.ViewBounds.Height / rcf.Height;
				// The smaller ratio keeps the whole selected box visible; a box half as wide and a
				// third as high as the view gives scale 2.
				float scale = Math.Min(rate, r2);
					
				float horizShift = (rcf.X - view.ViewBounds.X) / view.ViewBounds.Width;
				float verticalShift = (rcf.Y - view.ViewBounds.Y) / view.ViewBounds.Height;
				view.ApplyViewport(new ViewportChangeEventArgs(horizShift, verticalShift, scale));

				// Collapses the rectangle so a later ChangeView without a new drag does not
				// reapply the same zoom.
				startPoint.X = endPoint.X;
				startPoint.Y = endPoint.Y;
			}
		}


		/// <summary>
		/// Sets the default event maps
		/// </summary>
		internal void InitEventMaps()
		{
			// Default bindings: left button starts and ends a drag, plain move rotates, Shift
			// pans, Control scales, Alt box-zooms, and r, x, y, z, n reset or lock the rotation
			// axis.
			eventMaps.AddMap( new MouseDownEventMap(System.Windows.Forms.MouseButtons.Left, ActionEnum.ModifyStart));		
			eventMaps.AddMap( new MouseUpEventMap(System.Windows.Forms.MouseButtons.Left, ActionEnum.ModifyEnd));		
			eventMaps.AddMap( new MouseMoveEventMap(System.Windows.Forms.MouseButtons.Left, Keys.None, ActionEnum.Rotate));		
			eventMaps.AddMap( new MouseMoveEventMap(System.Windows.Forms.MouseButtons.Left, Keys.Shift, ActionEnum.Translate));		
			eventMaps.AddMap( new MouseMoveEventMap(System.Windows.Forms.MouseButtons.Left, Keys.Control, ActionEnum.Scale));	
			eventMaps.AddMap( new MouseMoveEventMap(System.Windows.Forms.MouseButtons.Left, Keys.Alt, ActionEnum.ZoomUpdate));		

			eventMaps.AddMap(new KeyPressEventMap('r', ActionEnum.Reset));
			eventMaps.AddMap(new KeyPressEventMap('x', ActionEnum.SetAxisX));
			eventMaps.AddMap(new KeyPressEventMap('y', ActionEnum.SetAxisY));
			eventMaps.AddMap(new KeyPressEventMap('z', ActionEnum.SetAxisZ));
			eventMaps.AddMap(new KeyPressEventMap('n', ActionEnum.SetAxisNone));
		}		
	}

	/// <summary>
	/// Class for rotation event arg
	/// </summary>
	public class RotateEventArgs : EventArgs
	{
		private float m_RotationX;
		private float m_RotationY;
		private float m_RotationZ;

		/// <summary>
		/// Gets the rotation angel around x-axis.
		/// </summary>
		/// <value>The rotation angel.</value>
		public float RotationX
		{
			get
			{
				return m_RotationX;
			}
			
		}

		/// <summary>
		/// Gets the rotation angel around y-axis.
		/// </summary>
		/// <value>The rotation angel.</value>
		public float RotationY
		{
			get
			{
				return m_RotationY;
			}
		}

		/// <summary>
		/// Gets the rotation angel around z-axis.
		/// </summary>
		/// <value>The rotation angel.</value>
		public float RotationZ
		{
			get
			{
				return m_RotationZ;
			}
		}

		// Instance constructor:
		public RotateEventArgs()
		{
		}

		/// <summary>
		/// Initilize the rotation event argument with given rotation angel.
		/// </summary>
		/// <param name="x">Rotation angel axound X-axis.</param>
		/// <param name="y">Rotation angel axound Y-axis.</param>
		/// <param name="z">Rotation angel axound Z-axis.</param>
		public RotateEventArgs (float x, float y, float z)
		{
			this.m_RotationX = x;
			this.m_RotationY = y;
			this.m_RotationZ = z;
		}
	}

	/// <summary>
	/// Class for viewport event arg
	/// </summary>
	internal class ViewportChangeEventArgs : EventArgs
	{
		private float m_horizontalShift;
		private float m_verticalShift;
		private float m_scale;

		public float HorizontalShift
		{ 
			get{return m_horizontalShift;}
		}

		public float VerticalShift
		{ 
			get{return m_verticalShift;}
		}

		public float Scale
		{ 
			get{return m_scale;}
		}

		public ViewportChangeEventArgs(float horShift, float verticalShift, float scale)
		{
			this.m_horizontalShift = horShift;
			this.m_verticalShift = verticalShift;
			this.m_scale = scale;
		}

		public ViewportChangeEventArgs(double horShift, double verticalShift, double scale)
		{
			this.m_horizontalShift = (float)horShift;
			this.m_verticalShift = (float)verticalShift;
			this.m_scale = (float)scale;
		}
	}

	/// <summary>
	/// Class that contains the all event information
	/// </summary>
	internal class InputEvent
	{

		/// <summary>
		/// Event kind
		/// </summary>
		protected EventKind kind;
		
		/// <summary>
		/// Event argument
		/// </summary>
		protected EventArgs args;
		
		/// <summary>
		/// Keyboard modifier
		/// </summary>
		protected Keys modifiers;

		/// <summary>
		/// Constructor of the input event
		/// </summary>
		/// <param name="inmEvent">The triggering event</param>
		/// <param name="inmEventArgs">The event argument</param>
		/// <param name="inmKeyModifier">The keyboard modifier</param>
		internal InputEvent(EventKind inmEvent, EventArgs inmEventArgs, Keys inmKeyModifier)
		{
			this.kind = inmEvent;
			this.args = inmEventArgs;
			this.modifiers = inmKeyModifier;
		}


		/// <summary>
		/// The triggering event
		/// </summary>
		public EventKind Kind
		{
			get{return kind;}
		}

		/// <summary>
		/// The event argument
		/// </summary>
		public EventArgs Args
		{
			get{return args;}
		}

		/// <summary>
		/// The keyboard modifiers
		/// </summary>
		public Keys Modifiers
		{
			get{return modifiers;}
		}
	}

	/// <summary>
	/// Class for mapping a triggering event to a resulting action
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public abstract class EventMap
	{
		internal EventKind eventKind;
		internal ActionEnum action;
		protected internal MouseButtons m_button;
		protected internal Keys m_modifiers;
		protected internal char m_keychar;
		protected internal bool isCaseSensitive;
		internal bool isEnabled = true;

		/// <summary>
		/// Constructor of the EventMap object
		/// </summary>
		internal EventMap()
		{ 
		}

		/// <summary>
		/// Constructor of the EventMap object which have mouse event with mouse button only
		/// </summary>
		/// <param name="eventType">The triggering event type</param>
		/// <param name="button">The mouse button</param>
		/// <param name="action">The resulting action type</param>
		internal EventMap (EventKind eventType, MouseButtons button, ActionEnum action) 
		{
			this.eventKind = eventType;
			this.action = action;
			this.m_button = button;
		}

		/// <summary>
		/// Constructor of the EventMap object which have mouse event
		/// </summary>
		/// <param name="eventType">The triggering event type</param>
		/// <param name="button">The mouse button</param>
		/// <param name="keys">The keyboard modifier</param>
		/// <param name="action">The resulting action type</param>
		internal EventMap (EventKind eventType, MouseButtons button, Keys keys, ActionEnum action) 
		{
			this.eventKind = eventType;
			this.action = action;
			this.m_button = button;
			this.m_modifiers = keys;
		}

		/// <summary>
		/// Constructor of the EventMap object which is mouse event
		/// </summary>
		/// <param name="eventType">The triggering event type</param>
		/// <param name="keys">The keyboard modifier</param>
		/// <param name="action">The resulting action type</param>
		internal EventMap (EventKind eventType, Keys keys, ActionEnum action) 
		{
			this.eventKind = eventType;
			this.action = action;
			this.m_modifiers = keys;
		}

		/// <summary>
		/// Constructor of the EventMap object which is key event
		/// </summary>
		/// <param name="eventType">The triggering event type</param>
		/// <param name="keychar">The keyboard character</param>
		/// <param name="action">The resulting action type</param>
		internal EventMap (EventKind eventType, char keychar, ActionEnum action) 
		{
			this.eventKind = eventType;
			this.action = action;
			// isCaseSensitive is still false while a constructor runs, so the stored character is
			// always upper-cased here; 'r' is kept as 'R'. IsActive compares against the
			// upper-case letters for that reason.
			if(isCaseSensitive)
			{
				this.m_keychar = keychar;
			}
			else
			{
				this.m_keychar = char.ToUpper(keychar, System.Globalization.CultureInfo.CurrentCulture);
			}
		}

		/// <summary>
		/// Check if this input event can apply this object
		/// </summary>
		/// <param name="eGrp">The input event</param>
		/// <returns>Whether the input event can apply this eventmap</returns>
		private bool CheckModifiers(InputEvent eGrp)
		{
			// A map with no modifiers accepts any modifier combination; otherwise the combination
			// must be equal, so Shift alone does not match Shift+Control.
			return (m_modifiers == 0) || (m_modifiers == eGrp.Modifiers);
		}

		/// <summary>
		/// Equivalent to equal
		/// </summary>
		/// <param name="o">the comparing object</param>
		/// <returns>The whether the two object equal</returns>
		public override bool Equals (object o)
		{
			EventMap em = o as EventMap;
			return (em != null &&
					em.eventKind == eventKind &&
					em.m_button == m_button &&
					em.m_modifiers == m_modifiers &&
					em.isEnabled == isEnabled &&
					em.action == action &&
					em.m_keychar == m_keychar &&
					em.isCaseSensitive == isCaseSensitive
				);
		}
		/// <summary>
		/// The hash code of the object
		/// </summary>
		/// <returns>The hash code of the object</returns>
		public override int GetHashCode ()
		{
			// Bit-packed hash of the fields Equals compares; fields can overlap after the shifts,
			// which only costs collisions, since equal maps still give equal hashes.
			return (((((m_keychar << 1 | (isCaseSensitive ? 1 : 0)) << 1
				| (isEnabled ? 1 : 0)) << 4
				| (int)action) << 2
				| (int)m_modifiers) << 2
				| (int)m_button) << 3
				| (int)eventKind;
		}

		/// <summary>
		/// Get the action of an input event
		/// </summary>
		/// <param name="eGrp">The input event</param>
		/// <returns></returns>
		internal ActionEnum Match(InputEvent eGrp)
		{
			if (this.isEnabled == true && this.eventKind == eGrp.Kind)
			{
				switch(eventKind)
				{
					case EventKind.MouseUp:
					case EventKind.MouseDown:
					{
						MouseEventArgs mArg = null;
						if (eGrp.Args is MouseEventArgs)
							mArg = (MouseEventArgs)eGrp.Args;

						if (mArg != null && m_button == mArg.Button && CheckModifiers(eGrp))
							return action;
					}
						break;
					case EventKind.MouseMove:
					{
						MouseEventArgs mArg = null;
						if (eGrp.Args is MouseEventArgs)
							mArg = (MouseEventArgs)eGrp.Args;
						// Mouse-move maps need an exact modifier match and an exact button match,
						// unlike mouse up/down which treat modifier 0 as a wildcard. Default move
						// maps carry the left button, so a move with no button held does not
						// match them and falls through to the DoModifyEndAction path in
						// OnMouseMoveEvent.
						if (mArg != null && m_modifiers == eGrp.Modifiers && m_button == mArg.Button)
							return action;
					}
						break;
					case EventKind.MouseKeyPress:
					{
						KeyPressEventArgs eArg = null;
						if (eGrp.Args is KeyPressEventArgs)
							eArg = (KeyPressEventArgs)eGrp.Args;
						if (eArg != null)
						{
							if (isCaseSensitive)
							{
								if(m_keychar == eArg.KeyChar)
								{
									return action;
								}
							}
							else
							{
								// Case-insensitive matching upper-cases the pressed character with
								// the current culture, the same culture used when the map was
								// built, so 'r' and 'R' both match a map built from 'r'.
								if(m_keychar == char.ToUpper(eArg.KeyChar, System.Globalization.CultureInfo.CurrentCulture))
								{
									return action;
								}
							}	
						}
					}
						break;
				}
			}
			return ActionEnum.None;
		}
	}



	/// <summary>
	/// Class for mapping a triggering keyboard press event to a resulting action
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class KeyPressEventMap : EventMap
	{
		/// <summary>
		///  Constructor of the KeyPressEventMap object
		/// </summary>
		public KeyPressEventMap ()
		{
			this.eventKind = EventKind.MouseKeyPress;
		}

		/// <summary>
		/// Constructor of the KeyPressEventMap object
		/// </summary>
		/// <param name="keychar">The key press character</param>
		/// <param name="action">The resulting action</param>
		public KeyPressEventMap (char keychar, ActionEnum action) : 
			base(EventKind.MouseKeyPress, keychar, action)
		{	
		}
	}

	/// <summary>
	/// Class for mapping a triggering mouse move press event to a resulting action
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class MouseMoveEventMap : EventMap
	{
		public MouseMoveEventMap() : base()
		{
			this.eventKind = EventKind.MouseMove;
		}

		/// <summary>
		/// Constructor of the MouseMoveEventMap object
		/// </summary>
		/// <param name="modifiers">The keyboard modiffier</param>
		/// <param name="action">The resulting action</param>
		public MouseMoveEventMap (Keys modifiers, ActionEnum action) 
			:base(EventKind.MouseMove, modifiers, action) 
		{
		}

		/// <summary>
		/// Constructor of the MouseMoveEventMap object
		/// </summary>
		/// <param name="action">The resulting action</param>
		public MouseMoveEventMap (ActionEnum action) 
			: base(EventKind.MouseMove, Keys.None, action)
		{
		}

		/// <summary>
		/// Constructor of the MouseMoveEventMap object
		/// </summary>
		/// <param name="button">The mouse button</param>
		/// <param name="modifiers">The keyboard modifier</param>
		/// <param name="action">The resulting action</param>
		internal MouseMoveEventMap (MouseButtons button, Keys modifiers, ActionEnum action) 
			: base(EventKind.MouseMove, button, modifiers, action)
		{
		}
	}

	/// <summary>
	/// Class for mapping a triggering mouse down event to a resulting action
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class MouseDownEventMap : EventMap
	{
	
		/// <summary>
		/// Constructor of the MouseDownEventMap object
		/// </summary>
		public MouseDownEventMap () : base()
		{
			this.eventKind = EventKind.MouseDown;
		}

		/// <summary>
		/// Constructor of the MouseDownEventMap object
		/// </summary>
		/// <param name="button">The mouse button</param>
		/// <param name="modifiers">The keboard modifier</param>
		/// <param name="action">The resulting action</param>
		public MouseDownEventMap (MouseButtons button, Keys modifiers, ActionEnum action) 
			: base(EventKind.MouseDown, button, modifiers, action)
		{
		}

		/// <summary>
		/// Constructor of the MouseDownEventMap object
		/// </summary>
		/// <param name="button">The mouse button</param>
		/// <param name="action">The resulting action</param>
		public MouseDownEventMap (MouseButtons button, ActionEnum action) 
			: base(EventKind.MouseDown, button, action)
		{
		}
	}

	/// <summary>
	/// Class for mapping a triggering mouse up event to a resulting action
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class MouseUpEventMap : EventMap
	{
		/// <summary>
		/// Constructor of the MouseUpEventMap object
		/// </summary>
		public MouseUpEventMap () : base()
		{
			this.eventKind = EventKind.MouseUp;
		}

		/// <summary>
		/// Constructor of the MouseUpEventMap object
		/// </summary>
		/// <param name="button">The mouse button</param>
		/// <param name="modifiers">The keyboard modifier</param>
		/// <param name="action">The resulting action</param>
		public MouseUpEventMap (MouseButtons button, Keys modifiers, ActionEnum action) 
			: base(EventKind.MouseUp, button, modifiers, action)
		{
		}

		/// <summary>
		/// Constructor of the MouseUpEventMap object
		/// </summary>
		/// <param name="button">The mouse button</param>
		/// <param name="action">The resulting action</param>
		public MouseUpEventMap (MouseButtons button, ActionEnum action) 
			: base(EventKind.MouseUp,button ,action)
		{
		}
	}

	/// <summary>
	/// Collection of EventMaps for interconnection between events and actions
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class EventMapCollection : System.Collections.CollectionBase 
	{
		/// <summary>
		/// Constructor of the EventMapCollection object
		/// </summary>
		internal EventMapCollection ()
		{
		}

		/// <summary>
		/// The EventMap indexed collection of the EventMapGollection object
		/// </summary>
		public EventMap this [int i]
		{
			get
			{
				return (EventMap)(List[i]);
			}
		}

		/// <summary>
		/// Add event map
		/// </summary>
		/// <param name="em">The event map</param>
		internal void AddMap (EventMap em)
		{
			List.Add(em);
		}

		/// <summary>
		/// Get action
		/// </summary>
		/// <param name="eGrp">the input event</param>
		/// <param name="isCaptured">is it capture</param>
		/// <returns>the action</returns>
		internal ActionEnum Resolve(InputEvent eGrp, bool isCaptured)
		{
			foreach (EventMap em in List)
			{
				ActionEnum act = em.Match (eGrp); 
				// Maps are tried in insertion order and the first non-None match wins, so order in
				// the collection is priority. A ModifyStart match is skipped while dragging, so a
				// second press cannot restart an interaction and later maps get a chance instead.
				if ((act == ActionEnum.ModifyStart && isCaptured) || (act == ActionEnum.None))
					continue;
				else
					return act;
			}
			return ActionEnum.None;
		}

		/// <summary>
		/// Get whether the collection constain an object
		/// </summary>
		/// <param name="em">The eventmap object</param>
		/// <returns>Whether the collection has the eventmap object</returns>
		public bool Contains (EventMap em)
		{
			return (List.Contains(em));
		}
    
		/// <summary>
		/// Copy the object to an array
		/// </summary>
		/// <param name="array">The target array</param>
		/// <param name="index">The start position on the target array</param>
		public void CopyTo (EventMap[] array, int index)
		{
			List.CopyTo(array, index);
		}
    
		/// <summary>
		/// Get index of an eventmap
		/// </summary>
		/// <param name="em">The EventMap</param>
		/// <returns>The eventmap of given irem</returns>
		public int IndexOf (EventMap em)
		{
			return (List.IndexOf(em));
		}
    
		/// <summary>
		/// Insert eventmap to a given position
		/// </summary>
		/// <param name="index">The index of the EventMap</param>
		/// <param name="em">The EventMap</param>
		public void Insert (int index, EventMap em)
		{
			List.Insert(index, em);
		}

		/// <summary>
		/// Add eventmap
		/// </summary>
		/// <param name="em">the eventmap</param>
		/// <returns>the eventmap</returns>
		public int Add (EventMap em)
		{
			return List.Add(em);
		}

		/// <summary>
		/// Remove eventmap
		/// </summary>
		/// <param name="em">the eventmap</param>
		public void Remove (EventMap em)
		{
			List.Remove(em);
		}
	}

	/// <summary>
	/// Class for conversion of Actions
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class ActionConverter : System.ComponentModel.TypeConverter
	{
		/// <summary>
		/// Gets the properties supported.
		/// </summary>
		/// <param name="context">The context.</param>
		/// <returns></returns>
		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		/// <summary>
		/// Gets the properties.
		/// </summary>
		/// <param name="context">The context.</param>
		/// <param name="value">The value.</param>
		/// <param name="attributes">The attributes.</param>
		/// <returns></returns>
		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, 
			Object value, 
			Attribute[] attributes)
		{
			if (value is Action)
			{
				Action c = value as Action;
				System.ComponentModel.PropertyDescriptorCollection props = 
					System.ComponentModel.TypeDescriptor.GetProperties(typeof(Action), attributes);
				System.ComponentModel.PropertyDescriptor[] p = 
					new System.ComponentModel.PropertyDescriptor[c.IsKey ? props.Count - 2 : props.Count - 1];
				int j = 0;
				for (int i = 0; i < props.Count; i++)
				{
					if (c.IsKey && props[i].Name.Equals("MouseButton"))
						continue;
					if (c.IsKey && props[i].Name.Equals("Modifier"))	
						continue;
					if (!c.IsKey && props[i].Name.Equals("Keychar"))
						continue;
					p[j++] = props[i];
				}
				props = new PropertyDescriptorCollection(p);
				// Name and Enabled come first in the property grid, the rest follow in their
				// default order.
				return props.Sort(new string[] { "Name", "Enabled" }); 
			}
			else
				return base.GetProperties(context, value, attributes);
		}
	}

	/// <summary>
	/// Class for conversion of key modifier
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	[System.ComponentModel.Browsable(false)]
	public class ModifierTypeConverter : EnumConverter
	{
		public ModifierTypeConverter() : base(typeof(Keys))
		{ 
		}
		
		/// <summary>
		/// Return a collection of standard values.
		/// 
		/// Only includes the single key modifiers.
		/// </summary>
		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			// Offers only single modifiers in the drop-down; combinations can still be set through
			// the flags editor.
			return new StandardValuesCollection(new object[] 
			{
				Keys.None, Keys.Alt, Keys.Control, Keys.Shift
			});
		}
	}

	/// <summary>
	/// Class that represents a mapping between a user interaction and a corresponding action
	/// </summary>
	[System.ComponentModel.TypeConverter ( typeof ( ActionConverter ) )]
	public class Action
	{
		private Keys modifier;
		private string name = "";
		private bool enabled = true;
		private char keychar;
		private MouseButtons mouseButton;
		private ActionEnum action;
		private bool m_isKey;
		private ActionCollection mActionCollection;

		internal Action(ActionCollection p, string n, ActionEnum a, MouseButtons b, Keys c, char d)
		{
			mActionCollection = p;
			name = n;
			action = a;
			mouseButton = b;
			this.modifier = c;
			keychar = d;
			// Whether an action is key-driven is fixed at construction from the button; later
			// setting MouseButton does not change IsKey.
			if (mouseButton == MouseButtons.None)
				m_isKey = true;
		}

		internal bool IsKey
		{
			get
			{
				return m_isKey;
			}
		}

		/// <summary>
		/// Name of action
		/// </summary>
		[C1.Util.Localization.LocalizedDescription("Gets the name of the action.")]
		public string Name
		{
			get{return name;}
		}

		/// <summary>
		/// Whether the action is enabled
		/// </summary>
		[C1.Util.Localization.LocalizedDescription("Gets or sets whether the action is enabled.")]
		[System.ComponentModel.DefaultValue(true)]
		public bool Enabled
		{
			get{return this.enabled;}
			set
			{
				if (this.enabled != value)
				{
					this.enabled = value;
					this.SyncWithMap();
				}
			}
		}

		/// <summary>
		/// The mouse button of the action if action is mouse event
		/// </summary>
		[System.ComponentModel.DefaultValue(MouseButtons.None)]
		[C1.Util.Localization.LocalizedDescription("Gets or sets the mouse button that starts this action.")]
		public MouseButtons MouseButton
		{
			get
			{
				return this.mouseButton;
			}
			set
			{
				if (this.mouseButton != value)
				{
					this.mouseButton = value;
					// Pushes the change to the first map with this action, then asks the
					// collection to resynchronise all maps.
					SyncWithMap();
					if (mActionCollection != null)
						mActionCollection.SyncEventMaps();
				}
			}
		}

		/// <summary>
		/// The key character of the action if the action is keypress
		/// </summary>
		[C1.Util.Localization.LocalizedDescription("Gets or sets the key character.")]
		[System.ComponentModel.DefaultValue('\0')]
		public char Keychar
		{
			get{return this.keychar;}
			set
			{
				if (this.keychar != value)
				{
					this.keychar = value;
					SyncWithMap();
					if (mActionCollection != null)
						mActionCollection.SyncEventMaps();
				}
			}
		}

		/// <summary>
		/// The keymodifier combination of the action if the action is mouse event
		/// </summary>
		[C1.Util.Localization.LocalizedDescription("Gets or sets the key modifier.")]
		[System.ComponentModel.TypeConverter(typeof(ModifierTypeConverter))]
		[System.ComponentModel.Editor(typeof(C1.Win.DorviRoBase.CheckedListFlagsEditor), typeof (System.Drawing.Design.UITypeEditor))]
		[System.ComponentModel.DefaultValue(Keys.None)]
		public Keys Modifier
		{
			get
			{
				return modifier;
			}
			set
			{
				if (this.modifier != value)
				{
					this.modifier = value;				
					SyncWithMap();
					if (mActionCollection != null)
						mActionCollection.SyncEventMaps();
				}
			}
		}

		private void SyncWithMap()
		{
			SyncWithMap(false);
		}

		internal void SyncWithMap(bool getValue)
		{
			// Maps are synchronised only while the owning collection reports isLoading; outside
			// that window property changes stay on this Action and rely on SyncEventMaps.
			if (mActionCollection != null && mActionCollection.isLoading)
			{
				Chart3DView mView = mActionCollection.View;
				if (mView != null)
				{
					EventMap em = null;
					EventMapCollection emc = mView.Interaction.EventMaps;
					for(int i=0; i < emc.Count; i++)
					{
						if(emc[i].action == action)
						{
							em = emc[i];
							break;
						}
					}
					if(em != null)
					{
						// getValue true copies the map's settings into this Action; false writes
						// this Action's settings into the map.
						if (getValue)
						{
							modifier = em.m_modifiers;
							keychar = em.m_keychar;
							enabled = em.isEnabled;
							mouseButton = em.m_button;
						}
						else
						{
							em.m_modifiers = modifier;
							em.m_keychar = keychar;
							em.isEnabled = enabled;
							em.m_button = mouseButton;
						}							
					}
				}
			}
		}

		/// <summary>
		/// Reports whether the action still has its default binding, or any binding for actions not
		/// listed. Key defaults are compared as upper-case letters.
		/// </summary>
		internal bool IsActive()
		{
			if (!Enabled)
				return false;
			switch (action)
			{
				case ActionEnum.ZoomUpdate:
					return mouseButton == MouseButtons.Left && modifier == Keys.Alt;
				case ActionEnum.Scale:
					return mouseButton == MouseButtons.Left && modifier == Keys.Control;
				case ActionEnum.Rotate:
					return mouseButton == MouseButtons.Left && modifier == Keys.None;
				case ActionEnum.Translate:
					return mouseButton == MouseButtons.Left && modifier == Keys.Shift;
				case ActionEnum.Reset:
					return keychar == 'R';
				case ActionEnum.SetAxisNone:
					return keychar == 'N';
				case ActionEnum.SetAxisX:
					return keychar == 'X';
				case ActionEnum.SetAxisY:
					return keychar == 'Y';
				case ActionEnum.SetAxisZ:
					return keychar == 'Z';
				default:
					return true;
			}
		}

		/// <summary>
		/// Key actions save name, enabled and character; mouse actions save name, enabled, button
		/// and modifier, so the field count tells the two apart.
		/// </summary>
		internal string ToSettingsString()
		{
			if(IsKey)
				return string.Format("{0},{1},{2}", Name, Enabled, Keychar);
			return string.Format("{0},{1},{2},{3}", Name, Enabled, MouseButton, Modifier);
		}
	}
}
