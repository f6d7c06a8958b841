/*
 * Draws design-time adornments for the gauges inside a gauge control and turns mouse input over
 * that control into gauge selection. The glyph hit-tests the cursor against each contained gauge
 * and the control's items, records the gauge under the cursor in the shared ServiceHolder, and
 * updates the control's hot item, hot element and status text. It also invalidates gauges whose
 * frame must appear or vanish. Paint outlines every selected gauge with grab handles and the
 * hovered gauge with a plain frame. The behavior reads the same hovering state on mouse down, up
 * and double click to pick the selection or launch an editor.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;

namespace C1.Win.C1Gauge.Design
{
	/// <summary>
	/// Paints selection adornment for gauges.
	/// </summary>
	internal class SelectionGlyph : Glyph
	{
		#region Fields

		ServiceHolder _sh;

		#endregion

		public SelectionGlyph(ServiceHolder sh)
			: base(new SelectionBehavior(sh))
		{
			_sh = sh;
		}

		public override void Paint(PaintEventArgs pe)
		{
			Graphics g = pe.Graphics;

			bool overPaint = false;

			// Selected gauges get the full adornment; the hovered gauge gets only a frame, and
			// only when it is not already among the selection.
			for(int i = 0; i < _sh.Selection.Count; i++)
			{
				C1GaugeBase gauge = _sh.Selection[i];
				DrawAdornment(g, gauge, false);

				if(gauge == _sh.Hovering)
					overPaint = true;
			}

			if(!overPaint && _sh.Hovering != null)
				DrawAdornment(g, _sh.Hovering, true);
		}

		public override Cursor GetHitTest(Point p)
		{
			// While status is suppressed, hit testing stops, so hovering and status stay as they
			// were.
			if(_sh.C1Gauge.SuppressStatus)
				return null;

			// Walks the windows in z-order for one owned by the active window that is a top-most
			// popup with clipped children; while such a window exists, no gauge is hit-tested.
			IntPtr hActiveWnd = NativeMethods.GetActiveWindow();
			if(hActiveWnd != IntPtr.Zero)
			{
				IntPtr hCurrWnd = NativeMethods.GetWindow(hActiveWnd, 0);
				while(hCurrWnd != IntPtr.Zero && hCurrWnd != hActiveWnd)
				{
					if(NativeMethods.GetWindow(hCurrWnd, 4) == hActiveWnd) // GW_OWNER == 4
					{
						int style = NativeMethods.GetWindowLong(hCurrWnd, -16); // GWL_STYLE == -16
						int exStyle = NativeMethods.GetWindowLong(hCurrWnd, -20); // GWL_EXSTYLE == -20
						if(((style & 0x80000000) == 0x80000000) // WS_POPUP
							&& ((style & 0x02000000) == 0x02000000) // WS_CLIPCHILDREN
							&& ((exStyle & 0x00000008) == 0x00000008)) // WS_EX_TOPMOST
						{
							return null;
						}
					}

					hCurrWnd = NativeMethods.GetWindow(hCurrWnd, 2);  // GW_HWNDNEXT == 2
				}
			}

			Cursor ret = null;
			C1GaugeBase hovering = null;
			C1GaugeBase oldHovering = _sh.Hovering;
			C1Gauge gauge = _sh.C1Gauge;
			string statusText = null;
			object hotElement = null;
			Point offset = _sh.ControlToAdornerOffset;
			// The point argument is replaced by the cursor position in control client coordinates,
			// shifted to adorner coordinates for BelongsToGauge and back again for gauge bounds
			// and GetItemAt.
			p = gauge.PointToClient(Cursor.Position);
			p.X += offset.X;
			p.Y += offset.Y;

			if(_sh.BelongsToGauge(p))
			{
				p.X -= offset.X;
				p.Y -= offset.Y;

				GaugeCollection gauges = gauge.Gauges;
				// Searched from the last gauge down, so where bounds overlap, the last visible,
				// sited gauge containing the point wins.
				for(int i = gauges.Count - 1; i >= 0; i--)
				{
					C1GaugeBase gg = gauges[i];
					if(gg.Visible && gg.Site != null)
					{
						if(gg.Bounds.Contains(p.X, p.Y))
						{
							statusText = gg.ToString();
							hovering = gg;
							ret = Cursors.Arrow;
							break;
						}
					}
				}

				if(gauge.ClientRectangle.Contains(p.X, p.Y))
				{
					// An item under the cursor overrides the bounds match: hovering becomes the
					// owner of that shape, decorator, pointer or cap, while an item of another
					// type keeps the gauge found by bounds.
					hotElement = gauge.GetItemAt(p.X, p.Y);
					if(hotElement != null)
					{
						if(hotElement is C1GaugeBaseShape)
							hovering = ((C1GaugeBaseShape)hotElement).Owner as C1GaugeBase;
						else if(hotElement is C1GaugeDecorator)
							hovering = ((C1GaugeDecorator)hotElement).Owner;
						else if(hotElement is C1GaugePointer)
							hovering = ((C1GaugePointer)hotElement).Owner;
						else if(hotElement is C1GaugeCap)
							hovering = ((C1GaugeCap)hotElement).Owner;

						statusText = hotElement.ToString();
						ret = Cursors.Arrow;
					}
					else if(hovering == null)
						statusText = _sh.GetGaugeHint();
				}
			}

			// Only gauges outside the selection are repainted, since selected ones look the same
			// whether hovered or not.
			if(hovering != oldHovering)
			{
				bool canOldHovering = false;
				bool canHovering = false;
				for(int i = 0; i < _sh.Selection.Count; i++)
				{
					C1GaugeBase g = _sh.Selection[i];
					if(g == oldHovering)
						canOldHovering = true;
					if(g == hovering)
						canHovering = true;
				}

				_sh.Hovering = hovering;

				if(oldHovering != null && !canOldHovering)
					_sh.InvalidateGauge(oldHovering);

				if(hovering != null && !canHovering)
					_sh.InvalidateGauge(hovering);
			}

			if(gauge != null)
			{
				gauge.SetHotItem(hotElement);
				_sh.UpdateStatus(statusText);
			}

			// With no item hit, the hot element falls back to the hovered gauge, or to the control
			// when a status text was found; outside the gauge area it stays null.
			if(hotElement == null)
			{
				if(hovering != null)
					hotElement = hovering;
				else if(statusText != null)
					hotElement = gauge;
			}

			gauge.HotElement = hotElement;
			return ret;
		}

		void DrawAdornment(Graphics g, C1GaugeBase gauge, bool hoveringOnly)
		{
			if(!object.Equals(gauge.Owner, _sh.C1Gauge))
				return;
			if(!gauge.Visible)
				return;

			Rectangle r = gauge.Bounds;
			if(r.IsEmpty)
				return;

			Point offset = _sh.ControlToAdornerOffset;
			r.Offset(offset.X, offset.Y);

			// The frame sits 2 pixels outside the bounds, e.g. bounds (10,10,100,50) at zero
			// offset become (8,8,104,54).
			r.Inflate(2, 2);
			ControlPaint.DrawFocusRectangle(g, r);

			if(!hoveringOnly)
				DrawSelectionAdornment(g, r);
		}

		void DrawSelectionAdornment(Graphics g, Rectangle r)
		{
			// Continuing (8,8,104,54): the origin moves to (7,7), the midpoints are 52 and 27, and
			// width and height drop to 103 and 53, giving 3x3 handle fills at x 7, 59 and 110 and
			// y 7, 34 and 60.
			r.X--;
			r.Y--;
			int middleWidth = r.Width / 2;
			int middleHeight = r.Height / 2;
			r.Width--;
			r.Height--;

			Brush brush = SystemBrushes.Window;

			g.FillRectangle(brush, r.X, r.Y, 3, 3);
			g.FillRectangle(brush, r.X + middleWidth, r.Y, 3, 3);
			g.FillRectangle(brush, r.X + r.Width, r.Y, 3, 3);
			g.FillRectangle(brush, r.X + r.Width, r.Y + middleHeight, 3, 3);
			g.FillRectangle(brush, r.X + r.Width, r.Y + r.Height, 3, 3);
			g.FillRectangle(brush, r.X + middleWidth, r.Y + r.Height, 3, 3);
			g.FillRectangle(brush, r.X, r.Y + r.Height, 3, 3);
			g.FillRectangle(brush, r.X, r.Y + middleHeight, 3, 3);

			// One more pixel up-left so each 4x4 outline, covering 5 pixels per side, encloses its
			// 3x3 fill, e.g. outline 6..10 around fill 7..9.
			r.X--;
			r.Y--;

			Pen pen = SystemPens.WindowFrame;

			g.DrawRectangle(pen, r.X, r.Y, 4, 4);
			g.DrawRectangle(pen, r.X + middleWidth, r.Y, 4, 4);
			g.DrawRectangle(pen, r.X + r.Width, r.Y, 4, 4);
			g.DrawRectangle(pen, r.X + r.Width, r.Y + middleHeight, 4, 4);
			g.DrawRectangle(pen, r.X + r.Width, r.Y + r.Height, 4, 4);
			g.DrawRectangle(pen, r.X + middleWidth, r.Y + r.Height, 4, 4);
			g.DrawRectangle(pen, r.X, r.Y + r.Height, 4, 4);
			g.DrawRectangle(pen, r.X, r.Y + middleHeight, 4, 4);
		}
	}

	/// <summary>
	/// Provides design-time UI-based selection behavior.
	/// </summary>
	internal class SelectionBehavior : Behavior
	{
		#region Fields

		ServiceHolder _sh;
		/// <summary>
		/// The component chosen on mouse down, so the following mouse up does not change the
		/// selection again.
		/// </summary>
		object _justSelected;

		#endregion

		public SelectionBehavior(ServiceHolder sh)
		{
			_sh = sh;
		}

		public override bool OnMouseDown(Glyph g, MouseButtons button, Point mouseLoc)
		{
			_justSelected = null;

			Keys modKeys = Control.ModifierKeys;
			bool bControl = (modKeys & Keys.Control) == Keys.Control;
			bool bShift = (modKeys & Keys.Shift) == Keys.Shift;
			bool bLeft = (button & MouseButtons.Left) == MouseButtons.Left;
			bool bRight = (button & MouseButtons.Right) == MouseButtons.Right;

			C1GaugeBase pHovering = _sh.Hovering;
			if(pHovering != null)
			{
				// gauge
				bool bSelected = _sh.IsSelected(pHovering);
				// A left click with Ctrl or Shift, or any click on an unselected gauge, selects at
				// once, and Auto lets the selection service apply the held modifier keys; a plain
				// left click on a gauge already selected waits for mouse up.
				if((bLeft && (bControl || bShift || !bSelected)) || (bRight && !bSelected))
				{
					_sh.SelectionService.SetSelectedComponents(new IComponent[] { pHovering },
						SelectionTypes.Auto);
					_justSelected = pHovering;
				}
			}
			else
			{
				// owner
				if(_sh.C1Gauge.HotElement != null)
				{
					// With no gauge hovered, the control itself is selected under the same rules,
					// but only while it has a hot element.
					if((bLeft && (bControl || bShift || !_sh.ControlSelected)) || (bRight && !_sh.ControlSelected))
					{
						_sh.SelectionService.SetSelectedComponents(new IComponent[] { _sh.C1Gauge },
							SelectionTypes.Auto);
						_justSelected = _sh.C1Gauge;
					}
				}
			}

			return base.OnMouseDown(g, button, mouseLoc);
		}

		public override bool OnMouseUp(Glyph g, MouseButtons button)
		{
			C1GaugeBase pHovering = _sh.Hovering;
			// A plain left click on something already selected is applied on release instead, so
			// the existing selection is untouched at mouse down.
			if(_justSelected == null && (button & MouseButtons.Left) == MouseButtons.Left)
			{
				if(pHovering != null)
				{
					if(_sh.IsSelected(pHovering))
					{
						_sh.SelectionService.SetSelectedComponents(new IComponent[] { pHovering },
							SelectionTypes.Auto);
					}
				}
				else
				{
					if(_sh.C1Gauge.HotElement != null && _sh.ControlSelected)
					{
						_sh.SelectionService.SetSelectedComponents(new IComponent[] { _sh.C1Gauge },
							SelectionTypes.Auto);
					}
				}
			}

			_justSelected = null;

			return base.OnMouseUp(g, button);
		}

		public override bool OnMouseDoubleClick(Glyph g, MouseButtons button, Point mouseLoc)
		{
			// A left double click on a hot element opens the editor and returns true, so the base
			// behavior is skipped.
			if((button & MouseButtons.Left) == MouseButtons.Left &&
				_sh.C1Gauge.HotElement != null)
			{
				_sh.C1Gauge.OnLaunchEditor();
				return true;
			}

			return base.OnMouseDoubleClick(g, button, mouseLoc);
		}
	}
}
