/*
 * A glyph that covers the whole panel and draws selection and hover adornments in the adorner
 * window. It also picks the cursor and keeps the shared Hovering value up to date. Its behavior is
 * a SelectionBehavior that uses the same ServiceHolder. Paint clears the right, bottom and corner
 * hot-spot lists and fills them again from the grips it draws. Resize hit tests, both for the
 * cursor here and in SelectionBehavior.StartResizing, therefore use the rectangles from the last
 * paint.
 */
using System;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;
using System.ComponentModel.Design;
using C1.Framework;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace C1.Win.GaldaZoPanel.Design
{
	#region SelectionGlyph
	internal class SelectionGlyph : Glyph
	{
		private ServiceHolder 

            _sh;
		/// <summary>
		/// Computed on the first Bounds call and reused after that.
		/// </summary>
		private Rectangle _rect;

		public SelectionGlyph(ServiceHolder 

            sh): base(new SelectionBehavior(sh))
		{
            _sh = sh;
		}

		public override Rectangle Bounds
		{
			get
			{
				// The panel element's bounds, moved into adorner coordinates and inflated by 2 to
				// match the adornment inflation.
				if (_rect == Rectangle.Empty)
				{
					_rect = _sh.InputPanel.GetBounds(_sh.InputPanel.Element);
					Point p = _sh.ControlToAdornerOffset;
					_rect.Offset(p.X, p.Y);
					_rect.Inflate(2, 2);
					return _rect;
				}
				return _rect;
			}
		}

		public override void Paint(PaintEventArgs pe)
		{
			Graphics g = pe.Graphics;
            // Hot spots are rebuilt on every paint from the grips drawn below.
            _sh.RightHotSpots.Clear();
            _sh.BottomHotSpots.Clear();
            _sh.CornerHotSpots.Clear();
			bool hovering = false;
            for (int i = 0; i < _sh.Selection.Count; i++)
			{
                InputComponent component = _sh.Selection[i];
				DrawAdornment(g, component, false);
				if (component == _sh.Hovering)
				{
					hovering = true;
					// A selected item that is hovered also outlines the layout panel hosting it.
					if (component.XInputElement.IsHostedInLayoutPanel)
						DrawAdornment(g, (InputComponent)component.Parent, true);
				}
			}
			if (!hovering)
			{
                // An unselected hovered item gets hover grips only, not resize grips, so it adds
                // no hot spots.
                if (_sh.Hovering != null)
				{
                    DrawAdornment(g, _sh.Hovering, true);
                    if (_sh.Hovering.XInputElement.IsHostedInLayoutPanel)
                        DrawAdornment(g, (InputComponent)_sh.Hovering.Parent, true);
				}
			}
		}

		public override Cursor GetHitTest(Point p)
		{
            // While a drag is armed or running, the cursor is always Arrow and Hovering is left
            // alone.
            if (_sh.CheckForDragAndDrop || _sh.DragMode)
				return Cursors.Arrow;

			Cursor send = null;
			InputComponent comp = null;
            InputComponent oldhover = _sh.Hovering;

			if (BelongsToPanel(p))
			{
                // An active resize keeps its cursor even when the pointer leaves the grip.
                if (_sh.HotSpotType == HotSpotType.RightSizing || 
                    _sh.HotSpotsContain(_sh.RightHotSpots, p))
					send = Cursors.SizeWE;
                else if (_sh.HotSpotType == HotSpotType.BottomSizing || 
                    _sh.HotSpotsContain(_sh.BottomHotSpots, p))
					send = Cursors.SizeNS;
                else if (_sh.HotSpotType == HotSpotType.CornerSizing ||
                    _sh.HotSpotsContain(_sh.CornerHotSpots, p))
					send = Cursors.SizeNWSE;
                else
                {
                    Point p2 = _sh.ControlToAdornerOffset;
                    p.Offset(-p2.X, -p2.Y);
                    Element e = _sh.InputPanel.HitTest(p);
                    while (e != null && !(e is XInputElement))
                        e = e.Parent;
                    if (e != null)
                    {
                        comp = ((XInputElement)e).InputComponent;
                        // Components without a site are ignored and count as no hover.
                        if (comp.Site != null)
                        {
                            send = _sh.CanBeDragged(comp) ? Cursors.SizeAll : Cursors.Arrow;
                        }
                        else
                            comp = null;
                    }
                }
			}
            // A change of hover redraws both the old and the new item so their adornments update.
            if (comp != oldhover)
			{
                _sh.Hovering = comp;
				if (oldhover != null)
                    _sh.InvalidateInputComponent(oldhover);
				if (comp != null)
                    _sh.InvalidateInputComponent(comp);
			}
            // Hovering is updated even when an outer drag suppresses the cursor.
            if (_sh.OuterDragMode)
				return null;
            return send;
		}

		private void DrawHoveringAdornment(Graphics g, Rectangle r)
		{
            // Eight grips at corners and edge midpoints, each 2·Zoom(1)+1 wide, filled then framed
            // one pixel larger. For example, Zoom(1)=1 gives 3-pixel fills and 4-pixel outlines.
            int delta = _sh.InputPanel.Zoom(1);
			r.X -= delta;
			r.Y -= delta;
			delta = delta + delta + 1;
			int w2 = r.Width / 2;
			int h2 = r.Height / 2;
			r.Width -= 1;
			r.Height -= 1;
			Brush brush = SystemBrushes.Window;
			g.FillRectangle(brush, r.X, r.Y, delta, delta);
			g.FillRectangle(brush, r.X + w2, r.Y, delta, delta);
			g.FillRectangle(brush, r.X + r.Width, r.Y, delta, delta);
			g.FillRectangle(brush, r.X + r.Width, r.Y + h2, delta, delta);
			g.FillRectangle(brush, r.X + r.Width, r.Y + r.Height, delta, delta);
			g.FillRectangle(brush, r.X + w2, r.Y + r.Height, delta, delta);
			g.FillRectangle(brush, r.X, r.Y + r.Height, delta, delta);
			g.FillRectangle(brush, r.X, r.Y + h2, delta, delta);
			r.X -= 1;
			r.Y -= 1;
			delta++;
			Pen pen = SystemPens.WindowFrame;
			g.DrawRectangle(pen, r.X, r.Y, delta, delta);
			g.DrawRectangle(pen, r.X + w2, r.Y, delta, delta);
			g.DrawRectangle(pen, r.X + r.Width, r.Y, delta, delta);
			g.DrawRectangle(pen, r.X + r.Width, r.Y + h2, delta, delta);
			g.DrawRectangle(pen, r.X + r.Width, r.Y + r.Height, delta, delta);
			g.DrawRectangle(pen, r.X + w2, r.Y + r.Height, delta, delta);
			g.DrawRectangle(pen, r.X, r.Y + r.Height, delta, delta);
			g.DrawRectangle(pen, r.X, r.Y + h2, delta, delta);
		}



		private void DrawResizingAdornment(Graphics g,
			Rectangle r, InputComponent component)
		{
            // Grips are 2·Zoom(2)+1 wide. Only the right, bottom and bottom-right grips can be
            // live, depending on sizability; live grips are window-filled with a frame outline and
            // registered as hot spots. For example, Zoom(2)=2 gives a 5-pixel fill, a 6-pixel
            // outline and a 7-pixel hot spot.
            int delta = _sh.InputPanel.Zoom(2);
			r.X -= delta;
			r.Y -= delta;
			delta = delta + delta + 1;
			int w2 = r.Width / 2;
			int h2 = r.Height / 2;

			var hsizing = component.HorizontallySizable;
			var vsizing = component.VerticallySizable;
			r.Width -= 1;
			r.Height -= 1;
			Brush brush = SystemBrushes.Window;
			Brush fill = SystemBrushes.WindowText;
			g.FillRectangle(fill, r.X, r.Y, delta, delta);
			g.FillRectangle(fill, r.X + w2, r.Y, delta, delta);
			g.FillRectangle(fill, r.X + r.Width, r.Y, delta, delta);
			g.FillRectangle(fill, r.X, r.Y + r.Height, delta, delta);
			g.FillRectangle(fill, r.X, r.Y + h2, delta, delta);
			if (hsizing)
				g.FillRectangle(brush, r.X + r.Width, r.Y + h2, delta, delta);
			else
				g.FillRectangle(fill, r.X + r.Width, r.Y + h2, delta, delta);
			if (vsizing)
				g.FillRectangle(brush, r.X + w2, r.Y + r.Height, delta, delta);
			else
				g.FillRectangle(fill, r.X + w2, r.Y + r.Height, delta, delta);
			if (hsizing && vsizing)
				g.FillRectangle(brush, r.X + r.Width, r.Y + r.Height, delta, delta);
			else
				g.FillRectangle(fill, r.X + r.Width, r.Y + r.Height, delta, delta);
			r.X -= 1;
			r.Y -= 1;
			delta++;
			Pen pen = SystemPens.WindowFrame;
			Pen pen2 = SystemPens.Window;
			g.DrawRectangle(pen2, r.X, r.Y, delta, delta);
			g.DrawRectangle(pen2, r.X + w2, r.Y, delta, delta);
			g.DrawRectangle(pen2, r.X + r.Width, r.Y, delta, delta);
			g.DrawRectangle(pen2, r.X, r.Y + r.Height, delta, delta);
			g.DrawRectangle(pen2, r.X, r.Y + h2, delta, delta);
			if (hsizing)
			{
				g.DrawRectangle(pen, r.X + r.Width, r.Y + h2, delta, delta);
                _sh.AddHotSpot(_sh.RightHotSpots, component,
                    new Rectangle(
						r.X + r.Width, r.Y + h2, delta + 1, delta + 1));
			}
			else
				g.DrawRectangle(pen2, r.X + r.Width, r.Y + h2, delta, delta);
			if (vsizing)
			{
				g.DrawRectangle(pen, r.X + w2, r.Y + r.Height, delta, delta);
                _sh.AddHotSpot(_sh.BottomHotSpots, component, new Rectangle(
					r.X + w2, r.Y + r.Height, delta + 1, delta + 1));
			}
			else
				g.DrawRectangle(pen2, r.X + w2, r.Y + r.Height, delta, delta);
			if (hsizing && vsizing)
			{
				g.DrawRectangle(pen, r.X + r.Width, r.Y + r.Height, delta, delta);
                _sh.AddHotSpot(_sh.CornerHotSpots, component,
                    new Rectangle(
						r.X + r.Width, r.Y + r.Height, delta + 1, delta + 1));
			}
			else
				g.DrawRectangle(pen2, r.X + r.Width, r.Y + r.Height, delta, delta);
		}

		private void DrawAdornment(Graphics g, InputComponent component, bool hoveringOnly)
		{
            XInputElement xc = component.XInputElement;
            // Only items of this panel are drawn: checked by Owner, or by InputPanel for items
            // inside a layout panel.
            bool same = object.Equals(component.Owner, _sh.InputPanel);
            if (xc.IsHostedInLayoutPanel)
                same = object.Equals(component.InputPanel, _sh.InputPanel);
            if (same && xc.IsVisible)
            {
                Rectangle r = _sh.InputPanel.GetBounds(xc);
                Point adornerPt = _sh.ControlToAdornerOffset;
                r.Offset(adornerPt.X, adornerPt.Y);
                r.Inflate(2, 2);
                ControlPaint.DrawFocusRectangle(g, r);
                if (!hoveringOnly)
                    DrawResizingAdornment(g, r, component);
                else
                    DrawHoveringAdornment(g, r);
            }
		}

		private bool BelongsToPanel(Point p)
		{
            // Walks from the panel up to the top-level control. The point is rejected if any level
            // is hidden or is covered by a sibling there; the top-level control itself is not
            // checked.
            Control c = _sh.InputPanel;
            while (c.Parent != null)
            {
                if (!c.Visible || HasControlsOver(c, p))
                    return false;
                c = c.Parent;
            }
            return true;
		}

        private bool HasControlsOver(Control ctrl, Point p)
        {
            bool mayBeOver = false;
            // Only siblings before ctrl in Controls are checked, which in WinForms are the ones
            // above it in z-order; their bounds are taken in adorner coordinates and inflated by
            // 2.
            foreach (Control c in ctrl.Parent.Controls)
            {
                if (c == ctrl)
                    break;
                if (c.Visible)
                {
                    Point p2 = _sh.BehaviorService.ControlToAdornerWindow(c);
                    Rectangle r = c.Bounds;
                    r.X = p2.X;
                    r.Y = p2.Y;
                    r.Inflate(2, 2);
                    if (r.Contains(p))
                    {
                        mayBeOver = true;
                        break;
                    }
                }
            }
            return mayBeOver;
        }
	}
	#endregion
}
