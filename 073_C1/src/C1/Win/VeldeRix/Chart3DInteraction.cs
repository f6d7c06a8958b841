using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections;
using C1.Win.VeldeRix;
namespace C1.Win.VeldeRix 
{
	/// <summary>
	/// Defines the event arguments class for rotation events.
	/// </summary>
	public class RotateEventArgs : EventArgs
	{
		private float rotationX;
		private float rotationY;
		private float rotationZ;
		/// <summary>
		/// Gets the angle of rotation around x-axis.
		/// </summary>
		public float RotationX
		{
			get
			{
				return this.rotationX;
			}
		}

		/// <summary>
		/// Gets the angle of rotation around y-axis.
		/// </summary>
		public float RotationY
		{
			get
			{
				return this.rotationY;
			}
		}

		/// <summary>
		/// Gets the angle of rotation around z-axis.
		/// </summary>
		public float RotationZ
		{
			get
			{
				return this.rotationZ;
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RotateEventArgs"/> class.
		/// </summary>
		public RotateEventArgs()
		{
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="RotateEventArgs"/> class.
		/// </summary>
		/// <param name="x">
		/// Angle of rotation around x-axis.
		/// </param>
		/// <param name="y">
		/// Angle of rotation around y-axis.
		/// </param>
		/// <param name="z">
		/// Angle of rotation around z-axis.
		/// </param>
		public RotateEventArgs(float x, float y, float z)
		{
			this.rotationX= x;
			this.rotationY = y;
			this.rotationZ = z;
		}
	}


	/// <summary>
	/// The <see cref="EventMap"/> class maps user events to actions.
	/// </summary>
	public abstract class EventMap
	{
		internal EventKind Kind;
		internal ActionEnum Action;
		/// <summary>
		/// Mouse button.
		/// </summary>
		protected internal MouseButtons m_button;
		/// <summary>
		/// Key modifiers.
		/// </summary>
		protected internal Keys m_modifiers;
		/// <summary>
		/// Key character.
		/// </summary>
		protected internal char m_keychar;
		/// <summary>
		/// Is the keychar case sensetive.
		/// </summary>
		protected internal bool isCaseSensitive = false;
		internal EventMap() {}
		internal EventMap(EventKind maptype, MouseButtons button, ActionEnum action)
		{
			this.Kind = maptype;
			this.Action = action;
			this.m_button = button;
		}
		
		internal EventMap(EventKind maptype, MouseButtons button, Keys modifiers, ActionEnum action)
		{
			this.Kind = maptype;
			this.Action = action;
			this.m_button = button;
			this.m_modifiers = modifiers;
		}
		
		internal EventMap(EventKind maptype, Keys modifiers, ActionEnum action)
		{
			this.Kind = maptype;
			this.Action = action;
			this.m_modifiers = modifiers;
		}
		
		internal EventMap(EventKind maptype, char keychar, ActionEnum action)
		{
			this.Kind = maptype;
			this.Action = action;
			// isCaseSensitive is still at its false default while this constructor runs, so the
			// stored key character is always upper-cased here.
			if(this.isCaseSensitive) {
				this.m_keychar = keychar;
			}
			else
				this.m_keychar = Char.ToUpper(keychar, System.Globalization.CultureInfo.CurrentCulture);
		}
		
		private bool isModsMatch(EventContext noti)
		{
			// Keys.None on a button map acts as a wildcard: a left press matches whatever
			// modifiers are held.
			return (this.m_modifiers == Keys.None || this.m_modifiers == noti.c());
		}
		
		internal ActionEnum GetMatchingAction(EventContext noti)
		{
			// A map answers only events of its own kind; anything else, including a mismatched
			// EventArgs type, yields ActionEnum.None.
			if (this.Kind == noti.a())
			{
				switch (this.Kind) 
				{
					case EventKind.MouseDown:
					case EventKind.MouseUp:
						if (noti.b() is MouseEventArgs)
						{
							MouseEventArgs me = (MouseEventArgs)noti.b();
							if (this.m_button == me.Button && 
								this.isModsMatch(noti))
								return this.Action;
						}
						break;
					case EventKind.MouseMove:
						if (noti.b() is MouseEventArgs)
						{
							// Unlike button maps, a move map needs an exact modifier match, so
							// Keys.None here means "no modifier held", not "any".
							if (this.m_modifiers == noti.c())
								return this.Action;
						}
						break;
					case EventKind.KeyPress:
						if (noti.b() is KeyPressEventArgs)
						{
							KeyPressEventArgs ke = (KeyPressEventArgs)noti.b();
							if(this.isCaseSensitive)
							{
								if(this.m_keychar == ke.KeyChar)
									return this.Action;
							}
							else if(this.m_keychar == Char.ToUpper(ke.KeyChar, System.Globalization.CultureInfo.CurrentCulture))
								return this.Action;
						}
						break;
				}
			}
			return ActionEnum.None;
		}
	}


	/// <summary>
	/// The <see cref="KeyPressEventMap"/> class maps a keyboard event to an action.
	/// </summary>
	public class KeyPressEventMap : EventMap
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="KeyPressEventMap"/> class.
		/// </summary>
		public KeyPressEventMap() : base()
		{
			this.Kind = EventKind.KeyPress;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="KeyPressEventMap"/> class.
		/// </summary>
		/// <param name="keychar">
		/// Key character.
		/// </param>
		/// <param name="action">
		/// <see cref="ActionEnum"/> to be mapped to.
		/// </param>
		public KeyPressEventMap(char keychar, ActionEnum action) : 
			base(EventKind.KeyPress, keychar, action){}
	}
	
	
	/// <summary>
	/// The <see cref="MouseMoveEventMap"/> class maps a mouse move event to an action.
	/// </summary>
	public class MouseMoveEventMap : EventMap
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="MouseMoveEventMap"/> class.
		/// </summary>
		public MouseMoveEventMap() : base()
		{
			this.Kind = EventKind.MouseMove;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="MouseMoveEventMap"/> class.
		/// </summary>
		/// <param name="modifiers">
		/// Key modifiers.
		/// </param>
		/// <param name="action">
		/// <see cref="ActionEnum"/> to be mapped to.
		/// </param>
		public MouseMoveEventMap(Keys modifiers, ActionEnum action) : 
			base(EventKind.MouseMove, modifiers, action){}

		/// <summary>
		/// Initializes a new instance of the <see cref="MouseMoveEventMap"/> class.
		/// </summary>
		/// <param name="action">
		/// <see cref="ActionEnum"/> to be mapped to.
		/// </param>
		public MouseMoveEventMap(ActionEnum action) : 
			base(EventKind.MouseMove, Keys.None, action){}
	}

	/// <summary>
	/// The <see cref="MouseDownEventMap"/> class maps a mouse down event to an action.
	/// </summary>
	public class MouseDownEventMap : EventMap
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="MouseDownEventMap"/> class.
		/// </summary>
		public MouseDownEventMap() : base()
		{
			this.Kind = EventKind.MouseDown;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="MouseDownEventMap"/> class.
		/// </summary>
		/// <param name="button">
		/// Mouse button.
		/// </param>
		/// <param name="modifiers">
		/// Key modifiers.
		/// </param>
		/// <param name="action">
		/// <see cref="ActionEnum"/> to be mapped to.
		/// </param>
		public MouseDownEventMap(MouseButtons button, Keys modifiers, ActionEnum action) : 
			base(EventKind.MouseDown, button, modifiers, action){}

		/// <summary>
		/// Initializes a new instance of the <see cref="MouseDownEventMap"/> class.
		/// </summary>
		/// <param name="button">
		/// Mouse button.
		/// </param>
		/// <param name="action">
		/// <see cref="ActionEnum"/> to be mapped to.
		/// </param>
		public MouseDownEventMap(MouseButtons button, ActionEnum action) : 
			base(EventKind.MouseDown, button, action){}
	}
	
	/// <summary>
	/// The <see cref="MouseUpEventMap"/> class maps a mouse up event to an action.
	/// </summary>
	public class MouseUpEventMap : EventMap
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="MouseUpEventMap"/> class.
		/// </summary>
		public MouseUpEventMap() : base()
		{
			this.Kind = EventKind.MouseUp;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="MouseUpEventMap"/> class.
		/// </summary>
		/// <param name="button">
		/// Mouse button.
		/// </param>
		/// <param name="modifiers">
		/// Key modifiers.
		/// </param>
		/// <param name="action">
		/// <see cref="ActionEnum"/> to be mapped to.
		/// </param>
		public MouseUpEventMap(MouseButtons button, Keys modifiers, ActionEnum action) : 
			base(EventKind.MouseUp, button, modifiers, action){}
		
		/// <summary>
		/// Initializes a new instance of MouseUpEventMap.
		/// </summary>
		/// <param name="button">
		/// Mouse button.
		/// </param>
		/// <param name="action">
		/// <see cref="ActionEnum"/> to be mapped to.
		/// </param>
		public MouseUpEventMap(MouseButtons button, ActionEnum action) : 
			base(EventKind.MouseUp, button, action){}
	}

	/// <summary>
	/// Defines a collection of <see cref="EventMap"/> objects.
	/// </summary>
	public class EventMapCollection : System.Collections.CollectionBase
	{
		internal EventMapCollection() : base() {}
		
		/// <summary>
		/// Gets an <see cref="EventMap"/> from the collection.
		/// </summary>
		public EventMap this[int i]
		{
			get
			{
				return (EventMap)List[i];
			}
		}
		
		internal void AddMap(EventMap eventmap) 
		{
			List.Add(eventmap);
		}
		
		/// <summary>
		/// Maps are tried in list order and the first real match wins, so an inserted map ahead of
		/// a default one takes precedence.
		/// </summary>
		internal ActionEnum FindAction(EventContext noti, bool isCapture)
		{
			foreach (EventMap eventmap in List)
			{
				ActionEnum action = eventmap.GetMatchingAction(noti);
				// While a drag is captured a second ModifyStart is skipped and the search goes on
				// to later maps instead of stopping.
				if (!(action == ActionEnum.ModifyStart && isCapture) && action != ActionEnum.None)
					return action;
			}
			return ActionEnum.None;
		}

		/// <summary>
		/// Determines whether the list contains a specific <see cref="EventMap"/>.
		/// </summary>
		public bool Contains(EventMap em) 
		{
			return List.Contains(em);
		}

		/// <summary>
		/// Copies the list to a one-dimensional <see cref="EventMap"/> array.
		/// </summary>
		public void CopyTo(EventMap[] array, int index) 
		{
			List.CopyTo(array, index);
		}

		/// <summary>
		/// Returns the index of a specified <see cref="EventMap"/> in the list.
		/// </summary>
		public int IndexOf(EventMap em) 
		{
			return List.IndexOf(em);
		}

		/// <summary>
		/// Inserts an <see cref="EventMap"/> into the list.
		/// </summary>
		public void Insert(int index, EventMap em) 
		{
			List.Insert(index, em);
		}

		/// <summary>
		/// Adds an <see cref="EventMap"/> to the end of the list.
		/// </summary>
		public int Add(EventMap em) 
		{
			return List.Add(em);
		}

		/// <summary>
		/// Removes a specified<see cref="EventMap"/> from the list.
		/// </summary>
		public void Remove(EventMap em) 
		{
			List.Remove(em);
		}
	}

	/// <summary>
	/// The <see cref="Chart3DInteraction"/> class coordinates the interaction model of the chart.
	/// </summary>
	public class Chart3DInteraction {
		internal EventMapCollection EventMaps 
		{
			get 
			{
				return EventMapStore;
			}
		}
		internal ActionEnum CurrentAction = ActionEnum.Rotate;
		internal Keys PressedKeys = Keys.None;

		internal Chart3DArea Area;
		internal Chart3DView View;
		internal System.Drawing.Point DragStart = new System.Drawing.Point(0,0);
		internal System.Drawing.Point CurrentPoint = new System.Drawing.Point(0,0);
		

		internal EventMapCollection EventMapStore = new EventMapCollection();
		internal AxisTypeEnum CurrentAxis;
		internal bool Capturing;
		internal System.Drawing.Pen ZoomPen;
		internal Chart3DInteraction(Chart3DArea chart3d, Chart3DView view) 
		{
			this.Area = chart3d;
			this.View = view;
			ZoomPen = new Pen(Color.Black);
			ZoomPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
			RegisterDefaultMaps();
		}

		internal bool IsCapture{get {return Capturing;}}
		
		
		internal AxisTypeEnum RotationAxis{get {return CurrentAxis;}}
		
		private void handle_KeyDown(object sender, KeyEventArgs e) 
		{ 
			// Only the modifier bits are kept; KeyDown and KeyUp both overwrite them, so
			// PressedKeys tracks the current Shift, Control and Alt state for matching.
			PressedKeys = e.Modifiers;
		}
		
		private void handle_KeyUp(object sender, KeyEventArgs e) 
		{ 
			PressedKeys = e.Modifiers;
		}

		private void handle_KeyPress(object sender, KeyPressEventArgs e)
		{ 

			ActionEnum action = this.EventMapStore.FindAction( 
				new EventContext(EventKind.KeyPress, e, PressedKeys), this.Capturing );
			if(action != ActionEnum.None)
				processEvent(action, e);
		}

		private void handle_MouseDown(object sender, MouseEventArgs e)
		{ 
			ActionEnum action = this.EventMapStore.FindAction( 
				new EventContext(EventKind.MouseDown, e, PressedKeys), this.Capturing );
			if(action != ActionEnum.None)
				processEvent(action, e);
		}

		private void handle_MouseUp(object sender, MouseEventArgs e)
		{ 
			ActionEnum action = this.EventMapStore.FindAction( 
				new EventContext(EventKind.MouseUp, e, PressedKeys), this.Capturing );
			if(action != ActionEnum.None)
				processEvent(action, e);
		}
			
		private void handle_MouseMove(object sender, MouseEventArgs e)
		{ 
			// The pointer is recorded before matching so that StartModification from a key event
			// can still take the latest mouse position.
			CurrentPoint.X = e.X;
			CurrentPoint.Y = e.Y;
			ActionEnum action = this.EventMapStore.FindAction(
				new EventContext(EventKind.MouseMove, e, PressedKeys), this.Capturing );
			if(action != ActionEnum.None)
				processEvent(action, e);
		}



		internal void AttachHandlers(bool link) 
		{
			if (link) 
			{
				Area.mChart.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.handle_KeyPress);
				Area.mChart.KeyDown += new System.Windows.Forms.KeyEventHandler(this.handle_KeyDown);
				Area.mChart.KeyUp += new System.Windows.Forms.KeyEventHandler(this.handle_KeyUp);
				Area.mChart.MouseDown += new System.Windows.Forms.MouseEventHandler(this.handle_MouseDown);
				Area.mChart.MouseUp += new System.Windows.Forms.MouseEventHandler(this.handle_MouseUp);
				Area.mChart.MouseMove += new System.Windows.Forms.MouseEventHandler(this.handle_MouseMove);
			}
			else 
			{
				Area.mChart.KeyPress -= new System.Windows.Forms.KeyPressEventHandler(this.handle_KeyPress);
				Area.mChart.KeyDown -= new System.Windows.Forms.KeyEventHandler(this.handle_KeyDown);
				Area.mChart.KeyUp -= new System.Windows.Forms.KeyEventHandler(this.handle_KeyUp);
				Area.mChart.MouseDown -= new System.Windows.Forms.MouseEventHandler(this.handle_MouseDown);
				Area.mChart.MouseUp -= new System.Windows.Forms.MouseEventHandler(this.handle_MouseUp);
				Area.mChart.MouseMove -= new System.Windows.Forms.MouseEventHandler(this.handle_MouseMove);
			}
		}

		/// <summary>
		/// Draws the rubber band only while a zoom drag is pending; Min and Abs let the drag go in
		/// any direction.
		/// </summary>
		internal void DrawZoomRectangle(System.Drawing.Graphics g) 
		{
			if(this.CurrentAction == ActionEnum.ZoomUpdate) 
			{
				int x = Math.Min(DragStart.X, CurrentPoint.X);
				int y = Math.Min(DragStart.Y, CurrentPoint.Y);
				g.DrawRectangle(ZoomPen, x, y , Math.Abs(CurrentPoint.X - DragStart.X), Math.Abs(CurrentPoint.Y - DragStart.Y));
			}	
		}

		private void processEvent(ActionEnum action, EventArgs e) 
		{
			// Any action other than ZoomUpdate commits a pending zoom first, for example the
			// ModifyEnd from releasing the button or a move after Alt is released.
			if(this.CurrentAction == ActionEnum.ZoomUpdate && action != ActionEnum.ZoomUpdate)
				UpdateZoom();
			switch(action) 
			{
				case ActionEnum.ModifyStart:
					StartModification(e);
					break;
				case ActionEnum.ModifyEnd:
					EndModification(e);
					break;
				case ActionEnum.Rotate:
					PerformRotation(e);
					break;
				case ActionEnum.Reset:
					Reset();
					break;
				case ActionEnum.SetAxisNone:
					SetRotationAxis(AxisTypeEnum.None);
					break;
				case ActionEnum.SetAxisX:
					SetRotationAxis(AxisTypeEnum.AxisX);
					break;
				case ActionEnum.SetAxisY:
					SetRotationAxis(AxisTypeEnum.AxisY);
					break;
				case ActionEnum.SetAxisZ:
					SetRotationAxis(AxisTypeEnum.AxisZ);
					break;
				case ActionEnum.Translate:
					PerformTranslation(e);
					break;
				case ActionEnum.Scale:
					PerformScaling(e);
					break;
				case ActionEnum.ZoomUpdate:
					PerformZoom(e);
					break;
				default:
					break;
			}
		}

		private void StartModification(EventArgs e) 
		{
			//Not capture.
			MouseEventArgs me = null;
			if (e is MouseEventArgs) 
				me = (MouseEventArgs)e;

			// Re-entering while already capturing leaves the drag origin alone.
			if (!this.Capturing) 
			{
				this.Capturing = true;
				if (me != null) 
				{
					DragStart.X = me.X;
					DragStart.Y = me.Y;
				}
				else 
				{
					DragStart.X = CurrentPoint.X;
					DragStart.Y = CurrentPoint.Y;
				}
				// Each drag begins with free rotation; an axis chosen by key press applies only
				// within the current drag.
				this.CurrentAxis = AxisTypeEnum.None;
				this.Area.Invalidate();
			}
		}

		private void EndModification(EventArgs e) 
		{
			//Capture.
			MouseEventArgs me = null;
			if (e is MouseEventArgs) 
				me = (MouseEventArgs)e;

			if (this.Capturing) 
			{
				if (me != null) 
				{
					CurrentPoint.X = me.X;
					CurrentPoint.Y = me.Y;
				}
				this.Capturing = false;
				this.CurrentAxis = AxisTypeEnum.None;

				// With the Faster preview method the chart is marked dirty so the full rendering
				// is redone after the drag.
				if (this.Area.View.PreviewMethod == PreviewMethodEnum.Faster)
					this.Area.mChart.Dirty = true;
				this.Area.mChart.Invalidate();
			}
		}

		private void PerformRotation(EventArgs e) 
		{
			//IsCapture.
			if (this.Capturing) 
			{
				MouseEventArgs me = null;
				if (e is MouseEventArgs) 
					me = (MouseEventArgs)e;

				if (me != null) 
				{
					float dx, dy;
					float rotangle_x = 0.0f;
					float rotangle_y = 0.0f;
					float rotangle_z = 0.0f;
					dx = me.X - DragStart.X;
					dy = me.Y - DragStart.Y;
					// A move with no displacement raises no rotation event.
					if (dx != 0.0f  || dy != 0.0f)
					{
						View.b(dx, dy, this.CurrentAxis, ref rotangle_x, ref rotangle_y, ref rotangle_z);
						View.a(new RotateEventArgs(rotangle_x, rotangle_y, rotangle_z));
						// The origin moves to the current point, so each step rotates by the delta
						// since the last move, not since the press.
						DragStart.X = me.X;
						DragStart.Y = me.Y;
					}
				}
			}
		}
		
		private void SetRotationAxis(AxisTypeEnum axis) 
		{
			this.CurrentAxis = axis;
		}
		
		private void Reset() 
		{
			this.View.ResetTransformation();
		}
		
		private void PerformTranslation(EventArgs e) 
		{
			//Translation occurs only if in capture mode.
			if (this.Capturing) 
			{
				MouseEventArgs me = null;
				if (e is MouseEventArgs) 
					me = (MouseEventArgs)e;
				
				if (me != null) 
				{
					float xmove = 0.0f, ymove = 0.0f;
					
					// The shift is a fraction of the area size: dragging 50 pixels across a 500
					// pixel wide area shifts the viewport by 0.1 the other way.
					xmove = me.X - DragStart.X;
					ymove = me.Y - DragStart.Y;
					View.a(
						new ViewportState( 
						View.ViewportHorizontalShift - xmove/Area._width, 
						View.ViewportVerticalShift - ymove/Area._height,
						View.ViewportScale));
					DragStart.X = me.X;
					DragStart.Y = me.Y;
				}
			}
		}

		private void PerformScaling(EventArgs e) 
		{
			//Scaling occures only if in capture mode.
			if (this.Capturing) 
			{
				MouseEventArgs me = null;
				if (e is MouseEventArgs) 
					me = (MouseEventArgs)e;
				
				if (me != null) 
				{
					float ymove = 0.0f;
					float pow = 0.0f;
					RectangleF m_ViewportRect;
					RectangleF ViewRect;
					RectangleF NewRect;

					ymove = me.Y - DragStart.Y;
					// Vertical drag scales exponentially: dragging up by the full area height
					// multiplies the scale by 10, dragging down by it divides by 10.
					pow = (float)(Math.Pow(10, -ymove/Area._height)*View.ViewportScale);

					m_ViewportRect = View.a1;
					ViewRect = new RectangleF(m_ViewportRect.X, m_ViewportRect.Y, m_ViewportRect.Width, m_ViewportRect.Height);

					ViewRect.X += (float)(ViewRect.Width * View.ViewportHorizontalShift);
					ViewRect.Y += (float)(ViewRect.Height * View.ViewportVerticalShift);

					ViewRect.Width/= (float)View.ViewportScale;
					ViewRect.Height/= (float)View.ViewportScale;
					// ViewRect:
					// This is teh Viewport Rectangl before shifting and scaling
					// But since it changes after shifting, I save it in ViewRect
					// So that changes of ViewRect works on it.

					NewRect = new RectangleF(m_ViewportRect.X,m_ViewportRect.Y,m_ViewportRect.Width,m_ViewportRect.Height);

					NewRect.X += (float)(NewRect.Width * View.ViewportHorizontalShift);
					NewRect.Y += (float)(NewRect.Height * View.ViewportVerticalShift);
					// NewRect is the ViewportRectangle after being shifted, and before teh new scaling
					// But since it changes due to scaling, I save it in NewRect so that when I change it
					// It doesnt affect ViewportRect

					NewRect.Width/= pow;
					NewRect.Height/= pow;
					// X is moved right and Y moved up by half the size change, so the zoom stays
					// centred on the shifted viewport.
					NewRect.X += (ViewRect.Width - NewRect.Width)/2;
					NewRect.Y -= (ViewRect.Height - NewRect.Height)/2;

					// The new shift is expressed as a fraction of the unscaled viewport, the same
					// unit ViewportState takes.
					float shiftX = (NewRect.X - m_ViewportRect.X)/m_ViewportRect.Width; // the amount we need to shitf X axis
					float shiftY = (NewRect.Y - m_ViewportRect.Y)/m_ViewportRect.Height;// the amount we need to shitf Y axis
					
					View.a(new ViewportState(shiftX, shiftY, pow));

					DragStart.X = me.X;
					DragStart.Y = me.Y;
				}
			}
		}

		private void PerformZoom(EventArgs e)
		{
			if(this.Capturing) {
				MouseEventArgs me = null;
				if (e is MouseEventArgs) 
					me = (MouseEventArgs)e;
				
				if (me != null) 
				{
					CurrentPoint.X = me.X;
					CurrentPoint.Y = me.Y;
					// The zoom corner is clamped inside the chart area, right and bottom being
					// exclusive edges.
					if(CurrentPoint.X > Area._right-1)
						CurrentPoint.X = Area._right-1;
					if(CurrentPoint.X < Area._left)
						CurrentPoint.X = Area._left;
					if(CurrentPoint.Y < Area._top)
						CurrentPoint.Y = Area._top;
					if(CurrentPoint.Y > Area._bottom-1)
						CurrentPoint.Y = Area._bottom-1;
					// Zoom only records the rectangle and repaints; the view changes later in
					// UpdateZoom.
					this.CurrentAction = ActionEnum.ZoomUpdate;
					this.Area.Invalidate();
				}
			}
		}

		private void UpdateZoom() 
		{
			if(CurrentAction != ActionEnum.ZoomUpdate)
				return;
			// The pending state is cleared first so a cancelled zoom is not applied twice.
			CurrentAction = ActionEnum.None;
			//in this case zzZoom is canceled
			// since there isn;t any area selected.
			if(this.CurrentPoint.X == this.DragStart.X && this.CurrentPoint.Y == this.DragStart.Y)
				return;
			Matrix m = this.View.aq;
			Rectangle r_ViewRect = new Rectangle();
			RectangleF r_ZoomViewRect = new RectangleF();

			r_ViewRect.X = Math.Min(this.DragStart.X, this.CurrentPoint.X);
			r_ViewRect.Y = Math.Min(this.DragStart.Y, this.CurrentPoint.Y);
			r_ViewRect.Width = Math.Max(this.DragStart.X , this.CurrentPoint.X);
			r_ViewRect.Height = Math.Max(this.DragStart.Y , this.CurrentPoint.Y);
			r_ViewRect.Width -=r_ViewRect.X;
			r_ViewRect.Height -=r_ViewRect.Y;

			// Maps the pixel rectangle through the scale (Elements 0 and 3) and translation
			// (Elements 4 and 5) of the view matrix; Y uses the bottom edge, so the matrix is
			// expected to flip the vertical axis.
			r_ZoomViewRect.X = r_ViewRect.X*m.Elements[0]+ m.Elements[4];
			r_ZoomViewRect.Y = m.Elements[5] + (r_ViewRect.Y + r_ViewRect.Height)*m.Elements[3];
			r_ZoomViewRect.Width = r_ViewRect.Width * m.Elements[0];
			r_ZoomViewRect.Height = r_ViewRect.Height * m.Elements[3];

			float f_WidthRatio = this.View.a1.Width / r_ZoomViewRect.Width;
			float f_HeightRatio = this.View.a1.Height / r_ZoomViewRect.Height;
			// Taking the smaller ratio keeps the whole selection visible, so the aspect of the
			// plot is kept.
			float f_Scale = Math.Min(f_WidthRatio, f_HeightRatio);
			float f_x_offset = (r_ZoomViewRect.X  - this.View.a1.X) / this.View.a1.Width ; 
			float f_y_offset = (r_ZoomViewRect.Y - this.View.a1.Y) / this.View.a1.Height ; 

			this.View.a(new ViewportState(f_x_offset, f_y_offset, f_Scale));
			
			this.DragStart.X = this.CurrentPoint.X;
			this.DragStart.Y = this.CurrentPoint.Y;
		}
		
		/// <summary>
		/// Initializes the event mappings.
		/// </summary>
		internal void RegisterDefaultMaps() 
		{
			// Default scheme: left drag rotates, with Shift pans, with Control scales, with Alt
			// zooms; keys r, x, y, z and n reset or pick the rotation axis.
			this.EventMapStore.AddMap( new MouseDownEventMap(MouseButtons.Left, 
				ActionEnum.ModifyStart) );
			this.EventMapStore.AddMap( new MouseUpEventMap(MouseButtons.Left, 
				ActionEnum.ModifyEnd) );
			this.EventMapStore.AddMap( new MouseMoveEventMap(Keys.None, ActionEnum.Rotate) );
			this.EventMapStore.AddMap( new MouseMoveEventMap(Keys.Shift, ActionEnum.Translate) );
			this.EventMapStore.AddMap( new MouseMoveEventMap(Keys.Control, ActionEnum.Scale) );
			this.EventMapStore.AddMap( new MouseMoveEventMap(Keys.Alt, ActionEnum.ZoomUpdate) );
			this.EventMapStore.AddMap( new KeyPressEventMap('r', ActionEnum.Reset) );
			this.EventMapStore.AddMap( new KeyPressEventMap('x', ActionEnum.SetAxisX) );
			this.EventMapStore.AddMap( new KeyPressEventMap('y', ActionEnum.SetAxisY) );
			this.EventMapStore.AddMap( new KeyPressEventMap('z', ActionEnum.SetAxisZ) );
			this.EventMapStore.AddMap( new KeyPressEventMap('n', ActionEnum.SetAxisNone) );
		}
	}
}
