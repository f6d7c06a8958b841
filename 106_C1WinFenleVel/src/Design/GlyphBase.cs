using System;
using System.Drawing;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;
using C1.Util.Design;
using C1.Util.Design.Floaties;

namespace C1.Win.FenleVel.Design
{
	// Encapsulates Glyph behavior:
	// Base glyph object. Shows on the designer's surface some adornment.
	// Can have child glyphs.
	internal abstract class GlyphBase : System.Windows.Forms.Design.Behavior.Glyph, IGlyphCollectionOwner
	{
		/// <summary>
		/// Init runs only when the glyph joins a collection, not in the constructor, so subclass
		/// setup such as building a floatie waits until then.
		/// </summary>
		public void AddedToCollection()
		{
			Init();
		}

		/// <summary>
		/// No behavior is passed to the base; the Behavior property returns the manager's behavior
		/// instead.
		/// </summary>
		public GlyphBase(FenleVelDesignerBase designer, GlyphManager manager)
			: base(null)
		{
			_designer = designer;
			_manager = manager;
		}

		protected Rectangle[] m_Areas;

		// On state changed. If the state masked with the repaint mask changed - invalidate the screen areas.
		protected virtual void OnStateChanged(GlyphStateEnum oldValue, GlyphStateEnum newValue)
		{
			// Only masked bits count. With mask Active|Visible, going from Visible to
			// Visible|UnderMouse leaves both masked values equal, so nothing is invalidated.
			if ((oldValue & this.GetRepaintMask())
					!= (newValue & this.GetRepaintMask()))
				this.Invalidate();
		}

		private Rectangle _clipRect;

		protected virtual Rectangle GetClipRect()
		{
			return Rectangle.Empty;
		}

		// Get the status text to show in the statusbar.
		public virtual string StatusText
		{
			get
			{
				return string.Empty;
			}
		}

		// Get/set the tool tip text to show it on the screen.
		public virtual string ToolTipText
		{
			get
			{
				return string.Empty;
			}
			set
			{
			}
		}


        /// <summary>
        /// Get repaint mask for this glyph. This is StateEnumm mask. When the new value masked with
        /// the mask is differed from the old value - the glyph will repaint itself. Default value is
        /// StateEnum.All - repaint on any state change.
        /// </summary>
        protected virtual GlyphStateEnum GetRepaintMask()
		{
			return GlyphStateEnum.All;
		}

		// Inits the glyph.
		protected virtual void Init()
		{
		}

		protected virtual System.ComponentModel.Component GetComponentForSelection(Point mouseLoc)
		{
			return Control;
		}

		// Paints the glyph if active. When override - no need to call base.
		// When the glyph is not active - the base will immediately return.
		// Paint method calls this method only when the glyph is active.
		protected virtual void InternalPaint(PaintEventArgs pe)
		{
		}

		// Updates position of the glyph on the screen.
		public void UpdatePosition()
		{
			// Any exception while computing leaves the glyph with no areas and no clip, so it
			// neither hit-tests nor invalidates until the next successful update.
			try
			{
				m_Areas = GetAreas();
				_clipRect = GetClipRect();
			}
			catch
			{
				m_Areas = null;
				_clipRect = Rectangle.Empty;
			}
		}

		// Converts the Preview to the container's (main designed control) coordinates.
		public Rectangle ControlToAdornerWindow(Rectangle r)
		{
			// if enough to add the mainControl's position in the container
			r.Offset(ControlToAdornerWindow(Point.Empty));
			return r;
		}

		// Converts the control to the container's (main designed control) coordinates.
		public Point ControlToAdornerWindow(Point p)
		{
			// Until the control and its parent have handles the offset is Point.Empty, so areas
			// stay in control-relative coordinates.
			if (!Control.IsHandleCreated)
				return Point.Empty;
			if (Control.Parent == null || !Control.Parent.IsHandleCreated)
				return Point.Empty;

			// The designed control's adorner position is added first, then its border. Example:
			// control at (100,50) with a 2-pixel border maps (0,0) to (102,52).
			p.Offset(Designer.BehaviorService.ControlToAdornerWindow(Designer.Control));

			// add the border of the control:
			Size borderWidth = GlyphUtil.GetBorderWidth(Control);
			p.X += borderWidth.Width;
			p.Y += borderWidth.Height;
			return p;
		}

		// Converts the location of the glyph from the adorner window (named h.wnd) coordinates 
		// to the screen coords.
		public Rectangle AdornerWindowToScreen(Rectangle r)
		{
			Point px = Designer.BehaviorService.AdornerWindowToScreen();
			r.Offset(px);
			return r;
		}
		// Converts the location of the glyph from the adorner window (named h.wnd) coordinates
		//to the screen coords.
		public Point AdornerWindowToScreen(Point p)
		{
			p.Offset(Designer.BehaviorService.AdornerWindowToScreen());
			return p;
		}

		// Invalidates an area of the screen.
		public virtual void Invalidate()
		{
			if (!this.HasAreas)
				return;

			// The region is the union of all areas, cut to the clip when one exists.
			using (Region reg = new Region(Areas[0]))
			{
				for (int i = 1; i < Areas.Length; i++)
					reg.Union(Areas[i]);

				if (this.HasClip)
					reg.Intersect(this.ClipRect);

				Designer.BehaviorService.Invalidate(reg);
			}
		}

		private Cursor GetHitTest(Point p, out int areaIndex)
		{
			areaIndex = -1;

			// Hidden, area-less, refused or outside the clip gives no hit, and areaIndex stays -1.
			if (!Visible || !HasAreas || !Designer.AllowHitTest(this)
				|| (this.HasClip && !ClipRect.Contains(p)))
				return null;

			// The first containing area wins, so overlapping areas report the lowest index.
			for (int i = 0; i < Areas.Length; i++)
				if (Areas[i].Contains(p))
				{
					areaIndex = i;
					return Cursors.Default;
				}

			return null;
		}

		// Evaulates if the Glyph want to take the mouse.
		// Returns Cursors.Default if yes, null if no.
		public override Cursor GetHitTest(Point p)
		{
			// this glyph is not enabled for mouse actions. 
			if (Control == null)
				return null;

			// Reset before the early exits so a failed test never leaves a stale index for
			// OnStateChanged or FloatiePosition.
			_lastArea = -1;

			if (!C1.Util.Design.Floaties.Util.InActiveApplication)
				return null;

			if (!Designer.EnableUI)
				return null;

			// The adorner point goes to screen coordinates and then to the control's client
			// coordinates before being passed on.
			if (Designer.ControlIsHandlingMouse(Control.PointToClient(AdornerWindowToScreen(p))))
				return null;

			if (Manager.IsPointInSystemGlyph(p))
				return null;

			return GetHitTest(p, out _lastArea);
		}

		// Paints the glyph if it's visible.
		public override void Paint(PaintEventArgs pe)
		{
			// Visibility and EnableUI are checked here, so InternalPaint overrides need not repeat
			// them.
			if (!this.Visible || !Designer.EnableUI)
				return;

			InternalPaint(pe);
		}

		public virtual bool OnMouseDown(MouseButtons button, Point mouseLoc)
		{
			// Selection happens only for the left button and when a selection service exists. The
			// method returns false even after selecting.
			if (button == MouseButtons.Left && Designer.SelectionService != null)
			{
				Designer.SelectionService.SetSelectedComponents(new Object[] { this.GetComponentForSelection(mouseLoc) }
					, SelectionTypes.Auto);
			}

			return false;
		}

		public virtual bool OnMouseUp(MouseButtons button)
		{
			return false;
		}

		public bool HasAreas
		{
			get { return m_Areas != null && m_Areas.Length > 0; }
		}

		public Rectangle[] Areas
		{
			get { return m_Areas; }
		}

		// Gets the index of the last glyph where mouse was moved.
		public int LastArea
		{
			get { return _lastArea; }
		}

		public Rectangle ClipRect
		{
			get { return _clipRect; }
		}

		public bool HasClip
		{
			// A clip counts only with positive width and height. Rectangle.Empty from GetClipRect
			// means no clip.
			get { return _clipRect.Width > 0 && _clipRect.Height > 0; }
		}

		public GlyphBaseCollection Owner
		{
			get { return _owner; }
			set
			{
				_owner = value;
			}
		}

		public GlyphBase Parent
		{
			get
			{
				// Null for a glyph in no collection or whose collection owner is not a GlyphBase.
				if (_owner != null)
					return _owner.Owner as GlyphBase;

				return null;
			}
		}

		public FenleVelDesignerBase Designer
		{
			get { return _designer; }
		}

		public GlyphManager Manager
		{
			get { return _manager; }
		}

		public Control Control
		{
			get
			{
				return (Designer != null) ? Designer.Control : null;
			}
		}

		public override Behavior Behavior
		{
			get
			{
				// The manager behavior is our container:
				return Manager != null ? Manager.ManagerBehavior : null;
			}
		}

		// Return the current state or sets TempState and State in one operation.
		public GlyphStateEnum TempState
		{
			get { return _tempState; }
			set { _tempState = value; }
		}

		public GlyphStateEnum State
		{
			get { return _state; }
			set
			{
				// An equal value does nothing. Otherwise TempState is reset to the new value
				// before OnStateChanged runs.
				if (_state == value)
					return;

				GlyphStateEnum old = _state;
				_state = value;
				_tempState = value;
				OnStateChanged(old, _state);
			}
		}

		// Gets/sets the state directly. Raises no events...
		public GlyphStateEnum StateInt
		{
			// Bypasses OnStateChanged and leaves TempState unchanged, so nothing is repainted.
			get { return _state; }
			set { _state = value; }
		}

		public GlyphBaseCollection Children
		{
			// Create the collections on demand:
			get
			{
				// Created lazily; HasChildren checks without creating it.
				if (_children == null)
					_children = new GlyphBaseCollection(this);
				return _children;
			}
		}

		public bool HasChildren
		{
			get { return _children != null && _children.Count > 0; }
		}

		public override System.Drawing.Rectangle Bounds
		{
			get
			{
				if (!this.HasAreas)
					return Rectangle.Empty;

				// Union of all areas. Example: (0,0,10,10) and (20,5,10,10) give (0,0,30,15).
				Rectangle bounds = m_Areas[0];

				for (int i = 1; i < m_Areas.Length; i++)
					bounds = Rectangle.Union(bounds, m_Areas[i]);

				return bounds;
			}
		}


		private GlyphBaseCollection _children;
		private GlyphBaseCollection _owner;

		/// <summary>
		/// Glyphs start visible but not active.
		/// </summary>
		private GlyphStateEnum _tempState = GlyphStateEnum.Visible;
		private GlyphStateEnum _state = GlyphStateEnum.Visible;
		protected abstract Rectangle[] GetAreas();

		private FenleVelDesignerBase _designer;
		private GlyphManager _manager;

		private int _lastArea = -1;


		#region Glyph State

		public bool Visible
		{
			get { return !((State & GlyphStateEnum.Visible) == 0); }
			set
			{
				// Goes through the State setter, so each toggle can raise OnStateChanged and a
				// repaint.
				if (value)
					State |= GlyphStateEnum.Visible;
				else
					State &= ~GlyphStateEnum.Visible;
			}
		}

		public bool Active
		{
			get { return !((State & GlyphStateEnum.Active) == 0); }
			set
			{
				if (value)
					State |= GlyphStateEnum.Active;
				else
					State &= ~GlyphStateEnum.Active;
			}
		}

		public bool UnderMouse
		{
			get { return !((State & GlyphStateEnum.UnderMouse) == 0); }
			set
			{
				if (value)
					State |= GlyphStateEnum.UnderMouse;
				else
					State &= ~GlyphStateEnum.UnderMouse;
			}
		}
		#endregion

		#region IGlyphCollectionOwner Members

		GlyphManager IGlyphCollectionOwner.Manager
		{
			get { return this.Manager; }
		}

		#endregion
	}
}
