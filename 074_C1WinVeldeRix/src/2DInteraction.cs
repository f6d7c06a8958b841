/*
 * Turns mouse and keyboard input on a chart control into rotate, pan, scale and zoom changes on a
 * 3-D chart view. Chart3DInteraction subscribes to the control's events and wraps each one, with
 * the current modifier keys, in an EventArgsEx. It asks an ordered EventMapCollection which action
 * fits and then runs that action against the shared drag state: the anchor point, the current
 * point, the capture flag and the rotation axis. Action objects are a designer-facing mirror of
 * single event maps and copy their settings to or from the first map with the same action. The
 * converters control how actions appear in a property grid.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Collections;
using System.Globalization;
using System.Windows.Forms;
using System.ComponentModel;

namespace C1.Win.VeldeRix
{
	#region interaction classes
	/// <exclude/>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class Chart3DInteraction
	{
		/// <summary>
		/// The area supplies the control to hook, the pixel bounds used for clamping and scaling,
		/// and the design-mode flag; the view receives rotation and transform requests.
		/// </summary>
		internal Chart3DArea	m_area;
		internal Chart3DView		m_view;

		/// <summary>
		/// Becomes ZoomUpdate while an Alt-drag rubber band is active; doZoomEnd sets it to None
		/// when the zoom is applied.
		/// </summary>
		internal ActionEnum		m_action	= ActionEnum.Rotate;
		/// <summary>
		/// Last modifier state seen in a key event, so mouse events can be matched against Shift,
		/// Control or Alt.
		/// </summary>
		internal Keys			modifiers;
		/// <summary>
		/// Anchor of the current drag. Each rotate, translate or scale step moves it to the mouse
		/// position so that the next step measures only new motion.
		/// </summary>
		internal System.Drawing.Point	prevPoint	= new System.Drawing.Point(0,0);
		internal System.Drawing.Point	curPoint	= new System.Drawing.Point(0,0);
		
		/// <summary>
		/// Cleared to None at both the start and the end of a drag, so an axis key pressed before
		/// the mouse goes down has no effect on that drag.
		/// </summary>
		internal AxisTypeEnum		rotAxis;
		/// <summary>
		/// True between ModifyStart and ModifyEnd. Drag actions do nothing while it is false.
		/// </summary>
		internal bool			_isCapture;
		internal EventMapCollection	m_events	= new EventMapCollection();
		internal Pen			pen;

		internal EventMapCollection EventMaps
		{
			get
			{
				return m_events;
			}
		}

		// constructor
		internal Chart3DInteraction(Chart3DArea area, Chart3DView view)
		{
			this.m_area	= area;
			this.m_view	= view;
			// Dashed black pen used to draw the zoom rubber band.
			this.pen	= new Pen(Color.Black);
			pen.DashStyle	= System.Drawing.Drawing2D.DashStyle.Dash;
			//set default collection
			setDefaultMap();
		}
		
		internal bool IsCapture
		{
			get
			{
				return _isCapture;
			}		
		}

		internal AxisTypeEnum RotationAxis
		{
			get
			{
				return rotAxis;
			}
		}
		//key handlers
		private void KeyDown(object sender, KeyEventArgs e)
		{
			modifiers	= e.Modifiers;
		}
		private void KeyUp(object sender, KeyEventArgs e)
		{
			modifiers	= e.Modifiers;
		}
		private void KeyPress(object sender, KeyPressEventArgs e)
		{
			// Key presses have no position, so only the key character and the capture flag decide
			// the action.
			ActionEnum act = m_events.getAction(new EventArgsEx(InteractiveEventTypeEnum.KeyPress, e, modifiers), _isCapture);
			if(act != ActionEnum.None)
				doAction(act, e);
		}
		//mouse handlers
		private void MouseDown(object sender, MouseEventArgs e)
		{
			ActionEnum act = m_events.getAction(new EventArgsEx(InteractiveEventTypeEnum.MouseDown, e, modifiers), _isCapture);
			if(act != ActionEnum.None)
				doAction(act, e);
		}
		private void MouseUp(object sender, MouseEventArgs e)
		{
			ActionEnum act = m_events.getAction(new EventArgsEx(InteractiveEventTypeEnum.MouseUp, e, modifiers), _isCapture);
			if(act != ActionEnum.None)
				doAction(act, e);
		}
		private void MouseMove(object sender, MouseEventArgs e)
		{
			// Records the pointer before mapping, so a ModifyStart raised by a key event can use
			// this position as its anchor.
			curPoint.X = e.X;
			curPoint.Y = e.Y;
			ActionEnum act = m_events.getAction(new EventArgsEx(InteractiveEventTypeEnum.MouseMove, e, modifiers), _isCapture);
			// A move that matches no map ends the drag. For example, moving after the button was
			// released outside the control releases the capture.
			if(act != ActionEnum.None)
				doAction(act, e);
			else
				doModifyEnd(e);
		}

		/// <summary>
		/// Removing works with freshly created delegates because delegates with the same target and
		/// method compare equal.
		/// </summary>
		internal void setHandlers(bool bEnable)
		{
			if(bEnable)
			{
				m_area.mChart.KeyPress += new KeyPressEventHandler(KeyPress);
                m_area.mChart.KeyDown += new KeyEventHandler(KeyDown);
				m_area.mChart.KeyUp += new KeyEventHandler(KeyUp);
                m_area.mChart.MouseDown += new MouseEventHandler(MouseDown);
                m_area.mChart.MouseUp += new MouseEventHandler(MouseUp);
                m_area.mChart.MouseMove += new MouseEventHandler(MouseMove);
			}
			else
			{
				m_area.mChart.KeyPress -= new KeyPressEventHandler(KeyPress);
                m_area.mChart.KeyDown -= new KeyEventHandler(KeyDown);
				m_area.mChart.KeyUp -= new KeyEventHandler(KeyUp);
                m_area.mChart.MouseDown -= new MouseEventHandler(MouseDown);
                m_area.mChart.MouseUp -= new MouseEventHandler(MouseUp);
                m_area.mChart.MouseMove -= new MouseEventHandler(MouseMove);
			}
		}

		/// <summary>
		/// Normalizes the two corners with Min and Abs, so dragging up or left still gives a
		/// rectangle with positive size.
		/// </summary>
		internal void drawZoomRectangle(Graphics g)
		{
			if(m_action == ActionEnum.ZoomUpdate)
			{
				int	x		= Math.Min(this.prevPoint.X, this.curPoint.X);
				int	y		= Math.Min(this.prevPoint.Y, this.curPoint.Y);

				g.DrawRectangle(this.pen, x, y,
					Math.Abs(this.curPoint.X - this.prevPoint.X),
					Math.Abs(this.curPoint.Y - this.prevPoint.Y));
			}
		}

		private void doAction(ActionEnum action, EventArgs args)
		{	
			// Nothing reacts in design mode, so designer clicks never rotate or transform the
			// chart.
			if(m_area.m_chart.IsDesign)
				return;
			// Any other action, such as ModifyEnd or a Rotate after Alt is released, first applies
			// the pending zoom rectangle.
			if(m_action == ActionEnum.ZoomUpdate && action != ActionEnum.ZoomUpdate)
				doZoomEnd();
			switch(action)
			{
				case(ActionEnum.ModifyStart):
					doModifyStart( args);
					break;
				case(ActionEnum.ModifyEnd):
					doModifyEnd( args);
					break;
				case(ActionEnum.Rotate):
					doRotate( args);
					break;
				case(ActionEnum.Reset):
					doReset();
					break;
				case(ActionEnum.SetAxisNone):
					doSetAxis(AxisTypeEnum.None);
					break;
				case(ActionEnum.SetAxisX):
					doSetAxis(AxisTypeEnum.AxisX);
					break;
				case(ActionEnum.SetAxisY):
					doSetAxis(AxisTypeEnum.AxisY);
					break;
				case(ActionEnum.SetAxisZ):
					doSetAxis(AxisTypeEnum.AxisZ);
					break;
				case(ActionEnum.Translate):
					doTranslate(args);
					break;
				case(ActionEnum.Scale):
					doScale(args);
					break;
				case(ActionEnum.ZoomUpdate):
					doZoomUpdate(args);
					break;
				default:
					break;	
			}
		}
		/// <summary>
		/// Only the first start of a drag sets the anchor. A repeated ModifyStart while capturing
		/// would otherwise move the anchor in the middle of the drag.
		/// </summary>
		private void doModifyStart(EventArgs args)
		{
			MouseEventArgs margs = null;
			if(args is MouseEventArgs)
				 margs = (MouseEventArgs)args;
			if(!_isCapture)
			{
				_isCapture = true;
				if(margs != null)
				{
					prevPoint.X = margs.X;
					prevPoint.Y = margs.Y;
				}
				else
				{
					prevPoint.X = curPoint.X;
					prevPoint.Y = curPoint.Y;
				}
				rotAxis = AxisTypeEnum.None;
				m_area.Invalidate();
			}
		}

		/// <summary>
		/// Clearing capture stops all drag actions. Marking the chart dirty under TranslateBitmap
		/// forces a full redraw in place of the moved preview bitmap.
		/// </summary>
		private void doModifyEnd(EventArgs args)
		{
			MouseEventArgs	margs = null;
			if(args is MouseEventArgs)
				 margs = (MouseEventArgs)args;

			if(_isCapture)
			{
				if(margs != null)
				{
					curPoint.X = margs.X;
					curPoint.Y = margs.Y;
				}
				_isCapture = false;
				rotAxis	= AxisTypeEnum.None;
				if(m_area.View.PreviewMethod == PreviewMethodEnum.TranslateBitmap)
					m_area.mChart.Dirty = true;
				m_area.mChart.Invalidate();
			}
		}

		/// <summary>
		/// Sends the pixel delta since the anchor to CalcRotation together with the selected axis.
		/// The resulting angles go out through OnRotate. A zero delta is skipped, so no zero
		/// rotation is ever raised.
		/// </summary>
		private void doRotate(EventArgs args)
		{
			if(_isCapture)
			{
				MouseEventArgs margs = null;
				if(args is MouseEventArgs)
					margs = (MouseEventArgs)args;
				if(margs != null)
				{
					float deltaX, deltaY;
					float	xrot = 0;
					float yrot = 0;
					float zrot = 0;
					//calculation of rotation along all 3 axis
					deltaX = margs.X - prevPoint.X;
					deltaY = margs.Y - prevPoint.Y;
					if(deltaX != 0 || deltaY != 0)
					{
						m_view.CalcRotation(deltaX, deltaY, rotAxis, ref xrot, ref yrot, ref zrot);
						//fire rotate event for user
						m_view.OnRotate(new RotateEventArgs(xrot, yrot, zrot));
						//for next step
						prevPoint.X = margs.X;
						prevPoint.Y = margs.Y;
					}
				}
			}
		}
		private void doSetAxis(AxisTypeEnum axis)
		{
			rotAxis = axis;
		}
		private void doReset()
		{
			m_view.ResetTransformation();
		}
		/// <summary>
		/// Pan shifts are fractions of the area size. For example, with a width of 500 a drag of 50
		/// px to the right lowers the horizontal shift by 0.1, so the content follows the mouse.
		/// </summary>
		private void doTranslate(EventArgs args)
		{
			if(_isCapture)
			{
				MouseEventArgs margs = null;
				if(args is MouseEventArgs)
					margs = (MouseEventArgs)args;
				if(margs != null)
				{
					float deltaX, deltaY;
					deltaX = margs.X - prevPoint.X;
					deltaY = margs.Y - prevPoint.Y;
					m_view.OnTransform(new TransformEventArgs(
						m_view.ViewportHorizontalShift - deltaX / this.m_area._width,
						m_view.ViewportVerticalShift - deltaY / this.m_area._height,
						m_view.ViewportScale));
					prevPoint.X = margs.X;
					prevPoint.Y = margs.Y;
				}
			}
		}
		/// <summary>
		/// Vertical motion scales the view exponentially: the new scale is the current scale times
		/// 10^(-deltaY/height). With a height of 400, dragging up 200 px multiplies the scale by
		/// about 3.16. Dragging down the full height divides it by 10.
		/// </summary>
		private void doScale(EventArgs args)
		{
			if(_isCapture)
			{
				MouseEventArgs margs = null;
				if(args is MouseEventArgs)
					margs = (MouseEventArgs)args;
				if(margs != null)
				{
					float deltaY;
					deltaY = margs.Y - prevPoint.Y;
					//calculate scaling factor
					float scaling	= (float)(Math.Pow(10, -deltaY/this.m_area._height) * m_view.ViewportScale);
					//get 2d viewport in real coord's
					RectangleF view2d = this.m_view.m_view2d;
					//get to rectangle
					System.Drawing.RectangleF oldRect = new RectangleF(view2d.X, view2d.Y, view2d.Width, view2d.Height);
					// oldRect is the 2-D region visible now: it is offset by the current shifts
					// and shrunk by the current scale.
					oldRect.X += (float)(oldRect.Width*this.m_view.ViewportHorizontalShift);
					oldRect.Y += (float)(oldRect.Height*this.m_view.ViewportVerticalShift);
					oldRect.Width /= (float)this.m_view.ViewportScale;
					oldRect.Height /= (float)this.m_view.ViewportScale;
					//calculate new view (based on scale factor)
					RectangleF newView2d	= new RectangleF(view2d.X, view2d.Y, view2d.Width, view2d.Height);
					newView2d.X += (float)(newView2d.Width*this.m_view.ViewportHorizontalShift);
					newView2d.Y += (float)(newView2d.Height*this.m_view.ViewportVerticalShift);
					// Same offset origin but sized for the new scale; the next steps center it on
					// the old visible region.
					newView2d.Width	/= scaling;
					newView2d.Height	/= scaling;
					//center rect
					newView2d.X += (oldRect.Width - newView2d.Width) / 2f;
					newView2d.Y -= (oldRect.Height - newView2d.Height) / 2f;

					//calculate scaling factor
					float scaleX	= (newView2d.X - view2d.X)/ view2d.Width;
					float scaleY	= (newView2d.Y - view2d.Y)/ view2d.Height;
					m_view.OnTransform(new TransformEventArgs(scaleX, scaleY, scaling));
					prevPoint.X = margs.X;
					prevPoint.Y = margs.Y;
				}
			}
		}

		/// <summary>
		/// Only tracks the rubber band. The corner is clamped inside the plot area, so the zoom
		/// rectangle cannot leave it. The zoom itself happens later in doZoomEnd.
		/// </summary>
		private void doZoomUpdate(EventArgs args)
		{
			if(_isCapture)
			{
				MouseEventArgs margs = null;
				if(args is MouseEventArgs)
					margs = (MouseEventArgs)args;

				if(margs != null)
				{
					curPoint.X = margs.X;
					curPoint.Y = margs.Y;

					if(curPoint.X > m_area._right - 1) curPoint.X = m_area._right - 1;
					if(curPoint.X < m_area._left) curPoint.X = m_area._left;
					if(curPoint.Y < m_area._top) curPoint.Y = m_area._top;
					if(curPoint.Y > m_area._bottom - 1) curPoint.Y = m_area._bottom - 1;

					this.m_action = ActionEnum.ZoomUpdate;
					this.m_area.Invalidate();
				}
			}
		}

		private void doZoomEnd()
		{
			if(this.m_action != ActionEnum.ZoomUpdate)
				return;
			// The state is reset before the zero-size check, so a click without movement ends zoom
			// mode without transforming the view.
			this.m_action	= ActionEnum.None;

			if(curPoint.X == prevPoint.X && curPoint.Y == prevPoint.Y)
				return;
			System.Drawing.Drawing2D.Matrix m2dInv = this.m_view.m_Mat2dInv;
			System.Drawing.Rectangle r = Rectangle.Empty;
			System.Drawing.RectangleF r2d = RectangleF.Empty;
			r.X		= Math.Min(prevPoint.X, curPoint.X);
			r.Y		= Math.Min(prevPoint.Y, curPoint.Y);
			// Width and Height first hold the far corner and become sizes after the subtraction
			// below.
			r.Width	= Math.Max(prevPoint.X, curPoint.X);
			r.Height= Math.Max(prevPoint.Y, curPoint.Y);
			r.Width -= r.X;
			r.Height-= r.Y;
			// Maps screen pixels to 2-D coordinates with only the scale elements (0, 3) and the
			// offset elements (4, 5) of the inverse matrix, so any rotation or shear in that
			// matrix is ignored.
			r2d.X		= r.X * m2dInv.Elements[0] + m2dInv.Elements[4];
			r2d.Y		= m2dInv.Elements[5] + (r.Y + r.Height) * m2dInv.Elements[3];//reverse height
			r2d.Width	= r.Width * m2dInv.Elements[0];
			r2d.Height	= r.Height * m2dInv.Elements[3];
			float scalex	= this.m_view.m_view2d.Width / r2d.Width;
			float scaley	= this.m_view.m_view2d.Height / r2d.Height;
			// The smaller ratio keeps the whole selection visible. For example, a view 100 wide
			// and 100 high with a selection 25 wide and 50 high gives 4 and 2, so the scale is 2.
			float scaling	= Math.Min(scalex, scaley);
			float scaleX	= (r2d.X - this.m_view.m_view2d.X)/ this.m_view.m_view2d.Width;
			float scaleY	= (r2d.Y - this.m_view.m_view2d.Y)/ this.m_view.m_view2d.Height;
			this.m_view.OnTransform(new TransformEventArgs(scaleX, scaleY, scaling)); 

			prevPoint.X = curPoint.X;
			prevPoint.Y = curPoint.Y;
		}

		//construct default mapping
		internal void setDefaultMap()
		{
			// Order matters: getAction returns the first map that matches. Mouse-move maps need
			// the left button and exactly these modifiers, so a plain drag rotates, Shift pans,
			// Control scales and Alt zooms.
			m_events.AddEventMap(new MouseDownEventMap(MouseButtons.Left, ActionEnum.ModifyStart));
			m_events.AddEventMap(new MouseUpEventMap(MouseButtons.Left, ActionEnum.ModifyEnd));
			m_events.AddEventMap(new MouseMoveEventMap(Keys.None, ActionEnum.Rotate));
			m_events.AddEventMap(new MouseMoveEventMap(Keys.Shift, ActionEnum.Translate));
			m_events.AddEventMap(new MouseMoveEventMap(Keys.Control, ActionEnum.Scale));
			m_events.AddEventMap(new MouseMoveEventMap(Keys.Alt, ActionEnum.ZoomUpdate));
			// Key characters are stored in upper case, so 'r' and 'R' both reset.
			m_events.AddEventMap(new KeyPressEventMap('r', ActionEnum.Reset));
			m_events.AddEventMap(new KeyPressEventMap('x', ActionEnum.SetAxisX));
			m_events.AddEventMap(new KeyPressEventMap('y', ActionEnum.SetAxisY));
			m_events.AddEventMap(new KeyPressEventMap('z', ActionEnum.SetAxisZ));
			m_events.AddEventMap(new KeyPressEventMap('n', ActionEnum.SetAxisNone));
		}
	}


	/// <exclude/>
	public class RotateEventArgs : EventArgs
	{
		/// <summary>
		/// Rotation amounts produced by the view's CalcRotation for one mouse step, passed on
		/// through OnRotate.
		/// </summary>
		private float xrot;
		private float yrot;
		private float zrot;

		public float RotationX
		{
			get
			{
				return xrot;
			}
		}

		public float RotationY
		{
			get
			{
				return yrot;
			}
		}

		public float RotationZ
		{
			get
			{
				return zrot;
			}
		}

		// default constructor
		public RotateEventArgs(): base()
		{}

		// constructor
		public RotateEventArgs(float x, float y, float z): base()
		{
			xrot = x;
			yrot = y;
			zrot = z;
		}
	}

	/// <summary>
	/// transform event arguments
	/// </summary>
	internal class TransformEventArgs : EventArgs
	{
		/// <summary>
		/// Shifts are fractions of the view's 2-D size, and the scale multiplies it, as computed by
		/// doTranslate, doScale and doZoomEnd.
		/// </summary>
		private float xshift;
		private float yshift;
		private float m_scale;

		public float ShiftX
		{
			get
			{
				return xshift;
			}
		}

		public float ShiftY
		{
			get
			{
				return yshift;
			}
		}

		public float Scale
		{
			get
			{
				return this.m_scale;
			}
		}
		// constructor
		public TransformEventArgs(float _xshift, float _yshift, float _scale): base()
		{
			this.xshift		= _xshift;
			this.yshift		= _yshift;
			this.m_scale	= _scale;
		}
		/// <summary>
		/// Narrows double inputs to float, so callers using the view's double properties need no
		/// casts.
		/// </summary>
		public TransformEventArgs(double _xshift, double _yshift, double _scale): base()
		{
			this.xshift		= (float)_xshift;
			this.yshift		= (float)_yshift;
			this.m_scale	= (float)_scale;
		}
	}
	/// <summary>
	/// Fixed snapshot of one input event: its kind, its original arguments and the modifier keys
	/// held at that moment.
	/// </summary>
	internal class EventArgsEx
	{
		protected	InteractiveEventTypeEnum	m_event;
		protected	EventArgs				m_args;
		protected	Keys					m_modifiers;
		internal EventArgsEx(InteractiveEventTypeEnum ev, EventArgs args, Keys modifiers)
		{
			this.m_event		= ev;
			this.m_args			= args;
			this.m_modifiers	= modifiers;
		}
		public InteractiveEventTypeEnum Event
		{
			get {return m_event;}
		}
		public EventArgs Args
		{
			get {return m_args;}
		}
		//returns Keys.None if no key pressed
		public Keys Modifiers
		{
			get {return m_modifiers;}
		}
	}
	/// <exclude/>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class EventMap
	{
		internal InteractiveEventTypeEnum m_event;
		internal ActionEnum m_action;

		protected internal MouseButtons m_button;
		protected internal Keys m_modifiers;
		protected internal char m_keychar;

		/// <summary>
		/// Never set by any constructor here, so it is false when the char constructor runs and the
		/// key is always stored in upper case.
		/// </summary>
		protected internal bool isCaseSensitive;
		
		/// <summary>
		/// A disabled map never matches; Action.Enabled writes this field through Action.Update.
		/// </summary>
		internal bool m_enabled = true;

		internal EventMap(){}
		
		internal EventMap(InteractiveEventTypeEnum ev, MouseButtons button, ActionEnum action)
		{
			this.m_event = ev;
			this.m_action = action;
			this.m_button = button;
		}
		internal EventMap(InteractiveEventTypeEnum ev, MouseButtons button, Keys modifiers, ActionEnum action)
		{
			this.m_event = ev;
			this.m_action = action;
			m_button = button;
			m_modifiers = modifiers;
		}
		internal EventMap(InteractiveEventTypeEnum ev, Keys modifiers, ActionEnum action)
		{
			this.m_event = ev;
			this.m_action = action;
			m_modifiers = modifiers;
		}
		internal EventMap(InteractiveEventTypeEnum ev, char keychar, ActionEnum action)
		{
			this.m_event = ev;
			this.m_action = action;
			if(isCaseSensitive)
				m_keychar = keychar;
			else
				m_keychar = char.ToUpper(keychar, CultureInfo.CurrentCulture);
		}

		
		/// <summary>
		/// A map with no modifiers matches any modifier state. This is used only for mouse down and
		/// up, so Shift+click still starts a drag.
		/// </summary>
		private bool checkModifiers(EventArgsEx args)
		{
			if(m_modifiers == Keys.None)
				return true;
			else
				return (m_modifiers == args.Modifiers);
		}
		
		/// <summary>
		/// Compares every matching field plus the enabled flag, so two maps that differ only in
		/// whether they are enabled are not equal.
		/// </summary>
		public override bool Equals(object o)
		{
			EventMap em	= (o as EventMap);
			return (em != null
				// check all properties
				&& em.m_event == this.m_event
				&& em.m_button == this.m_button
				&& em.m_modifiers == this.m_modifiers
				&& em.m_enabled == this.m_enabled
				&& em.m_action == this.m_action
				&& em.m_keychar == this.m_keychar
				&& em.isCaseSensitive == this.isCaseSensitive);
		}

		/// <summary>
		/// Packs the same fields that Equals compares by shifting and OR-ing, so equal maps always
		/// get equal hashes. Overlapping bits can only cause collisions.
		/// </summary>
		public override int GetHashCode()
		{
			// NOTICE: We need calculate HasCode by every property related to the Equals method
			// or it may lead to unexpected error in hash implementation.
			return ((((((int)this.m_keychar<<1|
				Convert.ToInt32(this.isCaseSensitive))<<1|
				Convert.ToInt32(this.m_enabled))<<4|
				(int)this.m_action)<<2|
				(int)this.m_modifiers)<<2|
				(int)this.m_button)<<3|
				(int)this.m_event;
		}
	
		/// <summary>
		/// Returns this map's action when the event kind matches and the fields for that kind
		/// agree: the button and optional modifiers for down and up, the exact modifiers and the
		/// held button for moves, and the character for key presses. Otherwise it returns None.
		/// </summary>
		internal ActionEnum getAction(EventArgsEx args)
		{
			if(this.m_enabled)
			if(this.m_event == args.Event)
				switch(this.m_event)
				{
					case InteractiveEventTypeEnum.MouseDown:
					case InteractiveEventTypeEnum.MouseUp:
						MouseEventArgs ma = null;
						if(args.Args is MouseEventArgs)
							 ma = (MouseEventArgs)args.Args;
						if(ma != null && this.m_button == ma.Button
							&& checkModifiers(args))
							return this.m_action;
						break;
					case InteractiveEventTypeEnum.MouseMove:
						ma = null;
						if(args.Args is MouseEventArgs)
							ma = (MouseEventArgs)args.Args;
						// Needs an exact modifier match. Otherwise the Rotate map, which has no
						// modifiers, would also catch Shift, Control and Alt drags placed after
						// it.
						if(ma != null && this.m_modifiers == args.Modifiers
							&& this.m_button == ma.Button)
							return this.m_action;
						break;
					case InteractiveEventTypeEnum.KeyPress:
						KeyPressEventArgs kpa = null;
						if(args.Args is KeyPressEventArgs)
							 kpa = (KeyPressEventArgs)args.Args;
						if((kpa != null))
						{
							if(isCaseSensitive)
							{
								if(this.m_keychar == kpa.KeyChar)
									return this.m_action;
							}
							else
								if(this.m_keychar == char.ToUpper(kpa.KeyChar, CultureInfo.CurrentCulture))
									return this.m_action;
						}
						break;
					default:
						break;
				}
			return ActionEnum.None;
		}
	}

	/// <exclude/>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class KeyPressEventMap : EventMap
	{
		public KeyPressEventMap()
			: base()
		{
			this.m_event = InteractiveEventTypeEnum.KeyPress;
		}

		public KeyPressEventMap(char keychar, ActionEnum action)
			: base(InteractiveEventTypeEnum.KeyPress, keychar, action)
		{
		}
	}

	/// <exclude/>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class MouseMoveEventMap : EventMap
	{
		public MouseMoveEventMap()
			: base()
		{
			this.m_event = InteractiveEventTypeEnum.MouseMove;
		}

		/// <summary>
		/// Move maps always require the left button, so moving without a held button matches no
		/// map.
		/// </summary>
		public MouseMoveEventMap(Keys modifiers, ActionEnum action)
			: base(InteractiveEventTypeEnum.MouseMove, MouseButtons.Left, modifiers, action)
		{
		}
		/// <summary>
		/// This overload leaves the button at None, so the map matches only moves with no button
		/// pressed.
		/// </summary>
		public MouseMoveEventMap(ActionEnum action)
			: base(InteractiveEventTypeEnum.MouseMove, Keys.None, action)
		{
		}
	}

	/// <exclude/>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class MouseDownEventMap : EventMap
	{
		public MouseDownEventMap()
			: base()
		{
			this.m_event = InteractiveEventTypeEnum.MouseDown;
		}

		public MouseDownEventMap(MouseButtons button, Keys modifiers, ActionEnum action)
			: base(InteractiveEventTypeEnum.MouseDown, button, modifiers, action)
		{
		}

		public MouseDownEventMap(MouseButtons button, ActionEnum action)
			: base(InteractiveEventTypeEnum.MouseDown, button, action)
		{
		}

	}

	/// <exclude/>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class MouseUpEventMap : EventMap
	{
		public MouseUpEventMap()
			: base()
		{
			this.m_event = InteractiveEventTypeEnum.MouseUp;
		}

		public MouseUpEventMap(MouseButtons button, Keys modifiers, ActionEnum action)
			: base(InteractiveEventTypeEnum.MouseUp, button, modifiers, action)
		{
		}

		public MouseUpEventMap(MouseButtons button, ActionEnum action)
			: base(InteractiveEventTypeEnum.MouseUp, button, action)
		{
		}
	}

	/// <exclude/>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class EventMapCollection : CollectionBase
	{
		internal EventMapCollection() { }

		public EventMap this[int i] {	get{return (EventMap)this.List[i];}	}

		internal void AddEventMap(EventMap map)
		{
			List.Add(map);
		}

		/// <summary>
		/// Scans the maps in order and returns the first action found. A ModifyStart found during a
		/// drag is skipped, so a later map for the same event can still be chosen.
		/// </summary>
		internal ActionEnum getAction(EventArgsEx args,  bool isModifying)
		{
			foreach(EventMap em in this.List)
			{
				ActionEnum a = em.getAction(args);
				if(a == ActionEnum.ModifyStart && isModifying)
					continue;
				if(a != ActionEnum.None)
					return a;
			}
			return ActionEnum.None;
		}

		#region methods
		public bool	Contains(EventMap em)	{	return (List.Contains(em));	}
		public void	CopyTo(EventMap[] array, int index)	{	List.CopyTo(array, index);	}
		public int	IndexOf(EventMap em)	{	return List.IndexOf(em);	}
		public void	Insert(int index, EventMap em)	{	List.Insert(index, em);	}
		public int	Add(EventMap em)		{	return List.Add(em);	}
		public void	Remove(EventMap em)		{	List.Remove(em);	}
		#endregion
	}
	#endregion

	#region Actions
	/// <exclude/>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class ActionConverter : TypeConverter
	{
		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			return true;
		}
		/// <summary>
		/// Key actions hide MouseButton and Modifier, and mouse actions hide Keychar. The array is
		/// sized for the number of hidden names, and the result puts Name and Enabled first.
		/// </summary>
		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context,object value,Attribute[] attributes)
		{
			Action action = value as Action;
			if(action != null)
			{
				PropertyDescriptorCollection coll = TypeDescriptor.GetProperties(typeof(Action), attributes);
				PropertyDescriptor[] outp		  = new PropertyDescriptor[action.IsKey?coll.Count-2:coll.Count-1];
				int k							  = 0;
				for(int i = 0; i < coll.Count; i++)
				{
					// hide properties
					if((action.IsKey) && (coll[i].Name == "MouseButton"))
						continue;
					if((action.IsKey) && (coll[i].Name == "Modifier"))
						continue;
					if((!action.IsKey) && (coll[i].Name == "Keychar"))
						continue;
					outp[k++] = coll[i];
				}
				coll = new PropertyDescriptorCollection(outp);
				return coll.Sort(new string[]{"Name", "Enabled"});
			}
			return base.GetProperties(context, value, attributes);
		}
	}

	/// <exclude/>
	[Browsable(false)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class ModifierTypeConverter : System.ComponentModel.EnumConverter
	{
		public ModifierTypeConverter() : base(typeof(Keys))
        {
        }
		/// <summary>
		/// Limits the drop-down to the single modifiers; the flag editor handles combinations.
		/// </summary>
		public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			return new TypeConverter.StandardValuesCollection(new object[]
				{Keys.None,
				 Keys.Alt,
				 Keys.Control,
				 Keys.Shift});
		}
	}

	[System.ComponentModel.TypeConverter(typeof(C1.Win.VeldeRix.ActionConverter))]
	public class Action
	{
		/// <summary>
		/// Designer-facing copy of one event map's settings. A change here is pushed into the map
		/// whose action matches.
		/// </summary>
		private Keys			m_modifier;
		private char			m_keychar;
		private MouseButtons	m_mb;
		private ActionEnum		m_action;
		private	bool			m_isKey;
		private string			m_name	= "";
		private bool			m_enabled = true;

		private ActionCollection	m_parent;

		#region Constructors
		internal Action(ActionCollection parent, string name, ActionEnum action, MouseButtons mb, Keys modifier, char keychar)
		{
			this.m_parent	= parent;
			this.m_name		= name;
			this.m_action	= action;
			this.m_mb		= mb;
			this.m_modifier	= modifier;
			this.m_keychar	= keychar;
			// A missing mouse button at construction marks this as a key action, and IsKey is not
			// recomputed when MouseButton changes later.
			if(this.m_mb == MouseButtons.None)
			{
				this.m_isKey = true;
			}
		}
		#endregion

		#region Properties
		internal bool IsKey
		{
			get
			{
				return this.m_isKey;
			}
		}

		[C1.Util.Localization.C1Description("Gets the name of the action.")]
		public string Name
		{
			get{return this.m_name;}
		}

		[C1.Util.Localization.C1Description("Gets or sets whether the action is enabled.")]
		[DefaultValue(true)]
		public bool Enabled
		{
			get{return this.m_enabled;}
			set
			{
				if(this.m_enabled != value)
				{
					this.m_enabled = value;
					NotifyChanges();
				}
			}
		}

		[C1.Util.Localization.C1Description("Gets or sets the mouse button that starts this action.")]
		[DefaultValue(MouseButtons.None)]
		public MouseButtons MouseButton
		{
			get{return this.m_mb;}
			set
			{
				if(this.m_mb != value)
				{
					this.m_mb = value;
					NotifyChanges();
					if(this.m_parent != null)
						this.m_parent.UpdateModifyEvent();
				}
			}
		}

		[DefaultValue('\0')]
		[C1.Util.Localization.C1Description("Gets or sets the key character.")]
		public char Keychar
		{
			get{return this.m_keychar;}
			set
			{
				if(this.m_keychar != value)
				{
					this.m_keychar = value;
					NotifyChanges();
					if(this.m_parent != null)
						this.m_parent.UpdateModifyEvent();
				}
			}
		}
		[C1.Util.Localization.C1Description("Gets or sets the key modifier.")]
		[DefaultValue(Keys.None)]
		[TypeConverter(typeof(C1.Win.VeldeRix.ModifierTypeConverter))]
		[EditorAttribute(typeof(C1.Win.DorviRoBase.FlagEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public Keys Modifier
		{
			get{return this.m_modifier;}
			set
			{
				if(this.m_modifier != value)
				{
					this.m_modifier = value;
					NotifyChanges();
					if(this.m_parent != null)
						this.m_parent.UpdateModifyEvent();
				}
			}
		}
		#endregion

		private void NotifyChanges()
		{
			this.Update(false);
		}

		/// <summary>
		/// Finds the first event map with the same action. With fromView true it copies that map's
		/// settings into this object; otherwise it writes this object's settings into the map.
		/// Nothing happens while the parent's canUpdate is false or there is no view.
		/// </summary>
		internal void Update(bool fromView)
		{
			if(this.m_parent != null
				&& this.m_parent.canUpdate)
			{
				Chart3DView v = this.m_parent.View;
				if(v != null)
				{
					EventMap em = null;
					EventMapCollection c = v.Interaction.EventMaps;
					for(int i=0; i<c.Count; i++)
					{
						if(c[i].m_action == this.m_action)
						{
							em = c[i];
							break;
						}
					}
					if(em != null)
					{
						if(fromView)
						{
							this.m_modifier = em.m_modifiers;
							this.m_keychar	= em.m_keychar;
							this.m_enabled	= em.m_enabled;
							this.m_mb		= em.m_button;

						}
						else
						{
							em.m_modifiers	= this.m_modifier;
							em.m_keychar	= this.m_keychar;
							em.m_enabled	= this.m_enabled;
							em.m_button		= this.m_mb;
						}
					}
				}
			}
		}

		/// <summary>
		/// Compares the action with the bindings that setDefaultMap creates. Keys are upper case
		/// because maps store them that way. Actions not listed, and any other binding, count as
		/// default, while a disabled action never does.
		/// </summary>
		internal bool IsDefault()
		{
			if(!this.Enabled)
				return false;

			switch(this.m_action)
			{
				case ActionEnum.ZoomUpdate:
					return this.m_mb == MouseButtons.Left
						&& this.m_modifier == Keys.Alt;
				case ActionEnum.Scale:
					return this.m_mb == MouseButtons.Left
						&& this.m_modifier == Keys.Control;
				case ActionEnum.Rotate:
					return this.m_mb == MouseButtons.Left
						&& this.m_modifier == Keys.None;
				case ActionEnum.Translate:
					return this.m_mb == MouseButtons.Left
						&& this.m_modifier == Keys.Shift;
				case ActionEnum.Reset:
					return this.m_keychar == 'R';
				case ActionEnum.SetAxisNone:
					return this.m_keychar == 'N';
				case ActionEnum.SetAxisX:
					return this.m_keychar == 'X';
				case ActionEnum.SetAxisY:
					return this.m_keychar == 'Y';
				case ActionEnum.SetAxisZ:
					return this.m_keychar == 'Z';
				default:
					return true;
			}
		}

		/// <summary>
		/// Writes comma-separated fields. For example, an enabled key action named Reset bound to R
		/// gives "Reset,True,R". An enabled mouse action named Rotate gives
		/// "Rotate,True,Left,None", using the enum names for the button and modifier.
		/// </summary>
		internal string Save()
		{
			if(this.IsKey)
			{
				return string.Format("{0},{1},{2}",
					this.Name,
					this.Enabled,
					this.Keychar);
			}
			else
			{
				return string.Format("{0},{1},{2},{3}",
					this.Name,
					this.Enabled,
					this.MouseButton,
					this.Modifier);
			}
		}
	}
	#endregion
}
