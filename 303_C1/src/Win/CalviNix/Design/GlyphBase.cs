using C1.Util.Design.Floaties;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design.Behavior;

namespace C1.Win.CalviNix.Design
{
	internal abstract class GlyphBase : Glyph, IGlyphCollectionOwner
	{
		#region ** fields

		protected Rectangle[]		m_Areas = null;
		private Rectangle			_clipRect = Rectangle.Empty;
		private IFloatieService		_designer;
		private GlyphManager		_manager;
		private GlyphBaseCollection	_owner;
		private int					_lastArea = -1;
		private GlyphStateEnum		_tempState = GlyphStateEnum.Visible;
		private GlyphStateEnum		_state = GlyphStateEnum.Visible;
		private GlyphBaseCollection	_children = null;

		#endregion ** fields

		#region ** ctor

		public GlyphBase(IFloatieService designer, GlyphManager manager)
			: base(null)
		{
			_designer = designer;
			_manager = manager;
		}

		#endregion ** ctor

		#region ** IGlyphCollectionOwner interface implementation

		public void AddedToCollection()
		{
			Init();
		}

		#endregion ** IGlyphCollectionOwner interface implementation

		#region ** protected event handlers

		protected virtual void OnStateChanged(GlyphStateEnum oldValue, GlyphStateEnum newValue)
		{
			// Repaints only when a state bit this glyph draws from has changed, as selected by
			// GetRepaintMask. DesignerAreaGlyph narrows the mask to Active and Visible, so
			// toggling UnderMouse does not repaint it.
			if ((oldValue & GetRepaintMask()) != (newValue & GetRepaintMask()))
			{
				Invalidate();
			}
		}

		#endregion ** protected event handlers

		#region ** protected methods defining glyph behavior

		protected abstract Rectangle[] GetAreas();

		protected virtual void InternalPaint(PaintEventArgs pe)
		{
		}

		protected virtual Rectangle GetClipRect()
		{
			return Rectangle.Empty;
		}

		#endregion ** protected methods defining glyph behavior

		#region ** protected methods (control its overriding)

		public virtual void ClearResources()
		{
		}

		public virtual string StatusText
		{
			get
			{
				return string.Empty;
			}
		}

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

		protected virtual GlyphStateEnum GetRepaintMask()
		{
			return GlyphStateEnum.All;
		}

		protected virtual void Init()
		{
		}

		#endregion ** protected methods (control its overriding)

		#region ** public methods

		public void UpdatePosition()
		{
			m_Areas = this.GetAreas();
			_clipRect = this.GetClipRect();
		}

		public Rectangle ControlToAdornerWindow(Rectangle r)
		{
			r.Offset(ControlToAdornerWindow(Point.Empty));
			return r;
		}

		public Point ControlToAdornerWindow(Point p)
		{
			if (this.Control != null)
			{
				if (this.Control is Form)
				{
					// A Form's position comes from its screen Location, while other controls are
					// mapped through the behavior service.
					p.Offset(Designer.BehaviorService.ScreenToAdornerWindow(this.Control.Location));
				}
				else
				{
					p.Offset(Designer.BehaviorService.ControlToAdornerWindow(this.Control));
				}
				// The bounds of the control does not include the borders
				// We need to adjust the position of the control.
				Size s = GlyphUtil.GetBorderWidth(this.Control);
				p.X += s.Width;
				p.Y += s.Height;
			}
			return p;
		}

		/// <summary>
		/// Maps the specified rectangle in Windows Forms designer's adorner window
		/// coordinates to corresponding screen coordinates.
		/// </summary>
		/// <param name="r">The rectangle to map in Windows Forms designer's adorner window
		/// coordinates.</param>
		/// <returns>The mapped Rectangle, in screen coordinates.</returns>
		public Rectangle AdornerWindowToScreen(Rectangle r)
		{
			Point ofs = Designer.BehaviorService.AdornerWindowToScreen();
			r.Offset(ofs);
			return r;
		}

		/// <summary>
		/// Maps the specified point in Windows Forms designer's adorner window
		/// coordinates to corresponding screen coordinates.
		/// </summary>
		/// <param name="p">The point to map in Windows Forms designer's adorner window
		/// coordinates.</param>
		/// <returns>The mapped Point, in screen coordinates.</returns>
		public Point AdornerWindowToScreen(Point p)
		{
			p.Offset(Designer.BehaviorService.AdornerWindowToScreen());
			return p;
		}

		/// <summary>
		/// Maps the specified point in Windows Forms designer's adorner window
		/// coordinates to corresponding control coordinates.
		/// </summary>
		/// <param name="p">The point to map in Windows Forms designer's adorner window
		/// coordinates.</param>
		/// <returns>The mapped Point, in control coordinates.</returns>
		public Point AdornerWindowToControl(Point p)
		{
			// Goes through screen coordinates. Without a Control, the screen point is returned
			// unchanged.
			Point s = Designer.BehaviorService.AdornerWindowPointToScreen(p);
			if (Control != null)
				s = Control.PointToClient(s);
			return s;
		}

		public virtual void Invalidate()
		{
			// Region needs a first rectangle, so glyphs with no areas invalidate nothing.
			if (!HasAreas)
				return;

			// The union of all areas, limited to ClipRect when one is set, is what gets
			// invalidated.
			using (Region region = new Region(Areas[0]))
			{
				for (int i = 1; i < Areas.Length; i++)
					region.Union(Areas[i]);

				if (HasClip)
					region.Intersect(ClipRect);

				Designer.BehaviorService.Invalidate(region);
			}
		}

		/// <summary>
		/// Returns Cursors.Default for the first area containing the point, in array order, and
		/// reports its index. Overlapping areas resolve to the lowest index. A non-empty ClipRect
		/// must also contain the point.
		/// </summary>
		private Cursor GetHitTest(Point p, out int areaIndex)
		{
			areaIndex = -1;

			if (!Visible)
				return null;

			if (!HasAreas)
				return null;

			if (!Designer.AllowHitTest(this))
				return null;

			if (HasClip && !ClipRect.Contains(p))
				return null;

			for (int i = 0; i < Areas.Length; i++)
				if (Areas[i].Contains(p))
				{
					areaIndex = i;
					return Cursors.Default;
				}
			return null;
		}

		#endregion ** public methods

		#region ** public override methods

		/// <summary>
		/// If the specified point lies within your glyph's bounds, return the appropriate cursor.
		/// </summary>
		public override Cursor GetHitTest(Point p)
		{
			_lastArea = -1;
			// If application is not active, don't bother going any further, there are still cases where
			// mouse moves  will still be sent (which would allow popups and adorners to activate 
			// incorrectly) when the application is not in focus.
			if (!C1.Util.Design.Floaties.Util.InActiveApplication)
				return null;

			if (!Designer.EnableUI)
				return null;

			if (Manager.IsPointInSystemGlyph(p))
				return null;

            // Stores the matched area index in _lastArea, which LastArea exposes. It stays -1
            // whenever any of the early exits above return null.
            return GetHitTest(p, out _lastArea);
        }

		public override void Paint(PaintEventArgs pe)
		{
			if (!Visible)
				return;
			if (!Designer.EnableUI)
				return;

			InternalPaint(pe);
		}

		public virtual bool OnMouseDown(MouseButtons button, Point mouseLoc)
		{
			if (button == MouseButtons.Left && this.Designer.SelectionService != null)
			{
				// If the selection service is available, tell it what the primary selection is.
				System.Collections.ICollection c = new object[] { GetComponentForSelection(mouseLoc) };
				this.Designer.SelectionService.SetSelectedComponents(c, System.ComponentModel.Design.SelectionTypes.Auto);
			}
			// If nobody calls BehaviorService.DoDragDrop, just return false
			return false;
		}

		protected virtual System.ComponentModel.Component GetComponentForSelection(Point mouseLoc)
		{
			return this.Control;
		}

		public virtual bool OnMouseUp(MouseButtons button)
		{
			return false;
		}

		public virtual bool OnMouseMove(MouseButtons button, Point mouseLoc)
		{
			return false;
		}

		#endregion ** public override methods overriding

		#region ** public properties

		/// <summary>
		/// shows, if this Glyph's areas have been calculated already.
		/// </summary>
		public bool HasAreas
		{
			get { return m_Areas != null && m_Areas.Length > 0; }
		}

		/// <summary>
		/// gets the Areas, that have been calculated with GetAreas().
		/// </summary>
		public Rectangle[] Areas
		{
			get { return m_Areas; }
		}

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
			// A clip rectangle counts only with positive width and height. The default
			// Rectangle.Empty means no clipping.
			get { return (_clipRect.Width > 0 && _clipRect.Height > 0); }
		}

		public GlyphBaseCollection Owner
		{
			get { return _owner; }
			set { _owner = value; }
		}

		public GlyphBase Parent
		{
			get
			{
				if (_owner != null)
				{
					return _owner.Owner as GlyphBase;
				}
				return null;
			}
		}

		public IFloatieService Designer
		{
			get { return _designer; }
		}

		public GlyphManager Manager
		{
			get { return _manager; }
		}

		public Control Control
		{
			get { return Designer == null ? null : ((IFloatieOwner)Designer).Control; }
		}

		public override Behavior Behavior
		{
			get { return Manager == null ? null : Manager.ManagerBehavior; }
		}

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
				if (_state != value)
				{
					// The old value is captured before assignment so OnStateChanged can compare
					// old and new bits. TempState is reset to the committed state on every real
					// change.
					GlyphStateEnum _oldState = _state;
					_state = value;
					_tempState = value;
					OnStateChanged(_oldState, _state);
				}
			}
		}

		public GlyphStateEnum StateInt
		{
			get { return _state; }
			// Sets the state without resetting TempState and without calling OnStateChanged, so no
			// invalidation happens.
			set { _state = value; }
		}

		public GlyphBaseCollection Children
		{
			get
			{
				// Created lazily, so HasChildren can report false without allocating the
				// collection.
				if (_children == null)
					_children = new GlyphBaseCollection(this);
				return _children;
			}
		}

		public bool HasChildren
		{
			get { return _children != null && _children.Count > 0; }
		}

		/// <summary>
		/// gets the union of all Areas.
		/// </summary>
		public override Rectangle Bounds
		{
			get
			{
				if (!HasAreas)
					return Rectangle.Empty;

				// The bounding box of all areas. For example, {0,0,10,10} and {20,5,5,20} give
				// {0,0,25,25}.
				Rectangle r = m_Areas[0];
				for (int i = 1; i < m_Areas.Length; i++)
					r = Rectangle.Union(r, m_Areas[i]);
				return r;
			}
		}

		public bool Visible
		{
			get { return (State & GlyphStateEnum.Visible) != 0; }
			set
			{
				if (value)
					State |= GlyphStateEnum.Visible;
				else
					State &= ~GlyphStateEnum.Visible;
			}
		}

		public bool Active
		{
			get { return (State & GlyphStateEnum.Active) != 0; }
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
			get { return (State & GlyphStateEnum.UnderMouse) != 0; }
			set
			{
				if (value)
					State |= GlyphStateEnum.UnderMouse;
				else
					State &= ~GlyphStateEnum.UnderMouse;
			}
		}

		GlyphManager IGlyphCollectionOwner.Manager
		{
			get { return Manager; }
		}

		#endregion ** public properties
	}

	internal abstract class DesignerAreaGlyph : GlyphBase
	{
		public DesignerAreaGlyph(IFloatieService designer, GlyphManager manager)
			: base(designer, manager)
		{
		}

		#region ** private methods

		private Rectangle InflateForSelectionAdornments(Rectangle rect)
		{
			return GlyphUtil.InflateForBorder(rect);
		}

		private void DrawSelection(Graphics graphics, Rectangle bounds)
		{
			GlyphUtil.DrawSelection(graphics, bounds);
		}

		private void DrawSelectionAdornments(Graphics graphics, Rectangle bounds)
		{
			GlyphUtil.DrawSelectionAdornments(graphics, bounds, this.HasClip, this.ClipRect);
		}
		#endregion ** private methods

		protected override GlyphStateEnum GetRepaintMask()
		{
			return GlyphStateEnum.Active | GlyphStateEnum.Visible;
		}

		protected override void InternalPaint(PaintEventArgs pe)
		{
			if (Active == false)
				return;

			if (!HasAreas)
				return;

			// stage 1. draw selection
			Region savedClip = null;
			// Each drawing stage narrows the clip and then restores the saved region, so stage 2
			// starts from the caller's clip rather than from the stage 1 clip.
			if (this.HasClip)
			{
				savedClip = pe.Graphics.Clip;
				pe.Graphics.SetClip(this.ClipRect, System.Drawing.Drawing2D.CombineMode.Intersect);
			}
			for (int i = 0; i < Areas.Length; i++)
				DrawSelection(pe.Graphics, Areas[i]);
			// restore the old clipping region
			if (this.HasClip)
			{
				pe.Graphics.Clip = savedClip;
				if (savedClip != null)
				{
					savedClip.Dispose();
					savedClip = null;
				}
			}

			// stage 2: draw selection adornments
			if (this.HasClip)
			{
				// intersect the Inflated ClipRect with the Graphics
			    savedClip = pe.Graphics.Clip;
				// Adornments can extend past the clip rectangle, so this stage clips to the
				// rectangle inflated by GlyphUtil.InflateForBorder.
				pe.Graphics.SetClip(
					this.InflateForSelectionAdornments(this.ClipRect),
					System.Drawing.Drawing2D.CombineMode.Intersect);
			}
			for (int i = 0; i < Areas.Length; i++)
				DrawSelectionAdornments(pe.Graphics, Areas[i]);
			// restore the old clipping region
			if (this.HasClip)
			{
				pe.Graphics.Clip = savedClip;
				if (savedClip != null)
				{
					savedClip.Dispose();
					savedClip = null;
				}
			}
		}

		#region ** public override methods overriding

		/// <summary>
		/// Define an area in the Control's coordinates or Windows Forms designer's adorner window coordinates
		///  that makes up the parts that have to get invalidated when this glyph is painted.
		///  Usually this is exactly the rectangles that are defined in GetAreas.
		/// </summary>
		public override void Invalidate()
		{
			if (!HasAreas)
				return;

			// inflate the bounds a bit, to save us inflating the whole cliprect
			using (Region region = new Region(GlyphUtil.InflateForBorder(Areas[0])))
			{
				for (int i = 1; i < Areas.Length; i++)
					region.Union(GlyphUtil.InflateForBorder(Areas[i]));

				if (HasClip)
					region.Intersect(this.InflateForSelectionAdornments(this.ClipRect));

				Designer.BehaviorService.Invalidate(region);
			}
		}

		#endregion ** public override methods overriding
	}

	internal abstract class CustomizableControlGlyph : CustomizableAreaGlyph
	{
		public CustomizableControlGlyph(IFloatieService designer, GlyphManager manager)
			: base(designer, manager)
		{
		}

		protected override Rectangle[] GetAreas()
		{
			Rectangle[] result = null;

			// A hidden or missing control yields null areas, so HasAreas is false and the glyph
			// neither paints nor hit-tests.
			if (Control != null && Control.Visible)
			{
				result = new[] { ControlToAdornerWindow(new Rectangle(Point.Empty, Control.Size)) };
			}
			return result;
		}
	}

	internal class StatusGlyph : GlyphBase
	{
		protected string _text = string.Empty;

		public StatusGlyph(IFloatieService designer, GlyphManager manager)
			: base(designer, manager)
		{
			manager.GlyphUnderMouseChanged += new EventHandler(manager_GlyphUnderMouseChanged);
			manager.BeforeShowForm += new EventHandler(manager_BeforeShowForm);
		}

		private void manager_BeforeShowForm(object sender, EventArgs e)
		{
			Text = string.Empty;
		}

		private void manager_GlyphUnderMouseChanged(object sender, EventArgs e)
		{
			GlyphBase g = Manager.GlyphUnderMouse;
			// The status bubble ignores itself being under the mouse, so hovering over it keeps
			// the text of the glyph it is describing.
			if (g != this)
			{
				Text = g == null ? string.Empty : g.StatusText;
			}
		}

		public string Text
		{
			get
			{
				return _text;
			}
			set
			{
				if (_text != value)
				{
					// Invalidates the old areas before the text changes, so the bubble's previous
					// footprint is repainted. Then it recomputes the areas for the new text and
					// invalidates again. Dropping the first call would leave the old, wider bubble
					// on screen when the text gets shorter.
					Invalidate();
					_text = value;
					UpdatePosition();
					Invalidate();
				}
			}
		}

		protected override Rectangle[] GetAreas()
		{
			// Empty text gives an empty area array, so the bubble has no areas, draws nothing and
			// cannot be hit.
			if (string.IsNullOrEmpty(Text) || Control == null)
			{
				return new Rectangle[0];
			}

			SizeF	sz;
			using (Graphics gr = Control.CreateGraphics())
			{
				using (StringFormat sf = MakeStringFormat())
				{
					sz = gr.MeasureString(Text, Font, PointF.Empty, sf);
				}
			}

			// extend frame a bit
			sz.Width += 2;
			sz.Height += 2;

			// calculate
			Point pos = new Point(0, Control.Height);
			pos.Offset(Designer.BehaviorService.ControlToAdornerWindow(Control));
			Rectangle r = new Rectangle(pos.X + 2, pos.Y + 3, (int)sz.Width, (int)sz.Height);
			r.Inflate(2, 2);	// compensate visible size and move a bit to right and down

			return new[] { r };
		}

		protected override void InternalPaint(PaintEventArgs pe)
		{
			if ((!Visible) || (!Designer.EnableUI))
				return;
			PaintStatusBar(pe.Graphics);
		}

		private void PaintStatusBar(Graphics g)
		{
			// GetAreas produces exactly one rectangle for non-empty text. Any other count means
			// nothing is drawn.
			if (string.IsNullOrEmpty(Text) || m_Areas == null || m_Areas.Length != 1)
			{
				return;
			}

			Rectangle r = m_Areas[0];
			r.Inflate(-2, -2);
			// Uses alpha 192 of 255, so the bubble background is slightly translucent over the
			// designer surface.
			using (SolidBrush br = new SolidBrush(Color.FromArgb(192, System.Drawing.SystemColors.Window)))
			{
				GlyphUtil.DrawRoundRectangle(g, br, SystemPens.Highlight, r, 2);
			}

			using (StringFormat sf = MakeStringFormat())
			{
				g.DrawString(Text, Font, SystemBrushes.ControlText, r, sf);
			}
		}

		private static StringFormat MakeStringFormat()
		{
			StringFormat sf = new StringFormat();
			sf.Alignment = StringAlignment.Center;
			sf.LineAlignment = StringAlignment.Center;
			return sf;
		}

		private static Font Font
		{
			get
			{
				return Control.DefaultFont;
			}
		}

	}
}
