/*
 * Draws design-time outlines around gauges and tracks which gauge or element lies under the mouse,
 * then turns clicks into selection changes. GaugeGlyph.Paint outlines each gauge in the manager's
 * AllGauges list. It also outlines the active gauge when that gauge is not in the list. GetHitTest
 * runs as the mouse moves and resolves the cursor to a gauge and an element, then writes
 * ActiveGauge, the status text, the control's hot item and HotElement. GaugeBehavior reads
 * ActiveGauge and HotElement on mouse down and up to drive the selection service, and launches the
 * control's editor on a left double-click.
 */
using System;
using System.Windows.Forms.Design.Behavior;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.ComponentModel;

namespace C1.Win.C1Gauge.Design
{
	#region GaugeGlyph

	class GaugeGlyph : Glyph
	{
		/// <summary>
		/// Side in pixels of each filled grab handle; the frame drawn around a handle uses
		/// _rectSize + 1.
		/// </summary>
		const int _rectSize = 3;

		/// <summary>
		/// Win32 GetWindow and GetWindowLong arguments and style bits used by GetHitTest to spot
		/// drop-down popups owned by the active window.
		/// </summary>
		const int GW_HWNDFIRST = 0;
		const int GW_HWNDNEXT = 2;
		const int GW_OWNER = 4;
		const int GWL_STYLE = -16;
		const int GWL_EXSTYLE = -20;
		const int WS_POPUP = unchecked((int)0x80000000);
		const int WS_CLIPCHILDREN = 0x02000000;
		const int WS_EX_TOPMOST = 0x00000008;

		/// <summary>
		/// Shared with the GaugeBehavior built in the constructor, so both read and write the same
		/// ActiveGauge and status state.
		/// </summary>
		C1GaugeGlyphManager _m;

		#region Constructors

		public GaugeGlyph(C1GaugeGlyphManager mgr)
			: base(new GaugeBehavior(mgr))
		{
			_m = mgr;
		}

		#endregion

		#region Painting

		public override void Paint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;

			bool found = false;
			for (int i = 0; i < _m.AllGauges.Count; ++i)
			{
				C1GaugeBase gauge = _m.AllGauges[i];

                this.paintGaugeRect(g, gauge, false);

				if (gauge == _m.ActiveGauge)
					found = true;
			}

			// A gauge that became active through hit testing but is not in AllGauges gets only the
			// focus rectangle, without grab handles.
			if (!found && _m.ActiveGauge != null)
				this.paintGaugeRect(g, _m.ActiveGauge, true);
		}

		#endregion

		#region GetHitTest

		/// <summary>
		/// Returns Cursors.Arrow when a gauge or element is hit, and null otherwise so the default
		/// cursor applies; as a side effect it updates the active gauge, status text and hot
		/// element.
		/// </summary>
		public override Cursor GetHitTest(Point p)
		{
			// SuppressStatus is turned on by the gauge designers while their dialogs are open, so
			// hovering then changes nothing.
			if (_m.DesignerControl.SuppressStatus)
				return null;

			IntPtr hwnd = NativeMethods.GetActiveWindow();
			if (hwnd != IntPtr.Zero)
			{
				// Walks top-level windows from the top of the z-order down to the active window
				// itself, so only windows above it are checked; an owned topmost popup with
				// clip-children style makes hover handling stop while it is open.
				IntPtr sibling = NativeMethods.GetWindow(hwnd, GW_HWNDFIRST);
				while (sibling != IntPtr.Zero && sibling != hwnd)
				{
					if (NativeMethods.GetWindow(sibling, GW_OWNER) == hwnd)
					{
						int style = NativeMethods.GetWindowLong(sibling, GWL_STYLE);
						int exStyle = NativeMethods.GetWindowLong(sibling, GWL_EXSTYLE);

						if ((style & WS_POPUP) == WS_POPUP &&
							(style & WS_CLIPCHILDREN) == WS_CLIPCHILDREN &&
							(exStyle & WS_EX_TOPMOST) == WS_EX_TOPMOST)
						{
							return null;    // ignore native DropDowns
						}
					}
					sibling = NativeMethods.GetWindow(sibling, GW_HWNDNEXT);
				}
			}

			Cursor hitCursor = null;
			C1GaugeBase newActive = null;
            C1GaugeBase curActive = _m.ActiveGauge;
			C1Gauge gauge = _m.DesignerControl;

			string statusText = null;
			object element = null;

            Point devLocation = _m.DesignOffset;

            // get point in Control coordinates
            p = _m.DesignerControl.PointToClient(System.Windows.Forms.Cursor.Position);
            p.X += devLocation.X;
            p.Y += devLocation.Y;

            if (_m.IsInDesignArea(p))
            {
                // subract back to make it relative to gauge node
                p.X -= devLocation.X;
                p.Y -= devLocation.Y;

				GaugeCollection gauges = gauge.Gauges;
				// Scans from the last gauge to the first, so the highest-index visible, sited
				// gauge whose bounds contain the point wins.
				for (int i = gauges.Count - 1; i >= 0; --i)
				{
					C1GaugeBase g = gauges[i];
					if (!g.Visible || g.Site == null)
						continue;

					if (g.Bounds.Contains(p.X, p.Y)) // check that p is within bounds in control coordinates
					{
                        statusText = g.ToString();
						newActive = g;
                        hitCursor = Cursors.Arrow;
						break;
					}
				}

				// An element hit overrides the bounds result: its owning gauge becomes active for
				// shapes, decorators, pointers and caps, while other element types keep the gauge
				// found above.
				if (gauge.ClientRectangle.Contains(p.X, p.Y))
				{
					element = gauge.GetItemAt(p.X, p.Y);
					if (element != null)
					{
						if (element is C1GaugeBaseShape)
							newActive = ((C1GaugeBaseShape)element).Owner as C1GaugeBase;
						else if (element is C1GaugeDecorator)
							newActive = ((C1GaugeDecorator)element).Owner;
						else if (element is C1GaugePointer)
							newActive = ((C1GaugePointer)element).Owner;
						else if (element is C1GaugeCap)
							newActive = ((C1GaugeCap)element).Owner;

						statusText = element.ToString();
						hitCursor = Cursors.Arrow;
					}
					else
					{
						// With neither element nor gauge hit, the status falls back to the
						// manager's current text.
						if (newActive == null)
							statusText = this._m.CurrentStatusText;
					}
				}
			}

			// Gauges in AllGauges are outlined on every Paint anyway, so only gauges outside that
			// list are refreshed. For example, moving from listed gauge A to unlisted gauge B
			// refreshes only B.
			if (newActive != curActive)
			{
                // repaint inactive and new active
				bool repaint1 = false;
                // check curActive is within gauge collection
				for (int i = 0; i < this._m.AllGauges.Count; ++i)
				{
					C1GaugeBase item = this._m.AllGauges[i];
					if (item == curActive)
					{
						repaint1 = true;
						break;
					}
				}
				bool repaint2 = false;
                // check newActive is within gauge collection
				for (int i = 0; i < this._m.AllGauges.Count; ++i)
				{
					C1GaugeBase item = this._m.AllGauges[i];
					if (item == newActive)
					{
						repaint2 = true;
						break;
					}
				}
				// Assigned before the refreshes so their repaint sees the new active gauge.
				_m.ActiveGauge = newActive;
				if (curActive != null && !repaint1)
					_m.RefreshGauge(curActive);
				if (newActive != null && !repaint2)
					_m.RefreshGauge(newActive);
			}

			// update Control's HotElement
			gauge.SetHotItem(element);

			// update StatusText
			_m.UpdateStatusText(statusText);
			// update HotElement
			if (element == null)
			{
				// HotElement falls back to the active gauge, then to the control itself when some
				// status text was found.
				if (newActive != null)
					element = newActive;
				else if (statusText != null)
					element = gauge;
			}
			gauge.HotElement = element;

			return hitCursor;
		}

		#endregion

        #region Repaint Helpers

        /// <summary>
        /// Only visible gauges owned by the designed control with non-empty bounds are drawn.
        /// Bounds are shifted by the design offset and grown by 2 on every side, so (10,10,100,50)
        /// at offset (0,0) becomes (8,8,104,54).
        /// </summary>
        private void paintGaugeRect(Graphics g, C1GaugeBase gauge, bool isActiveGauge)
        {
            if (!object.Equals(gauge.Owner, _m.DesignerControl))
                return;

            if (!gauge.Visible) 
                return;

            Rectangle r = gauge.Bounds;

            if (!r.IsEmpty)
            {
                Point devLocation = _m.DesignOffset;
                r.Offset(devLocation.X, devLocation.Y);
                r.Inflate(2, 2);

                ControlPaint.DrawFocusRectangle(g, r);
                if (!isActiveGauge)
                    this.drawSelectionRectangle(g, r);
            }
        }
 
		/// <summary>
		/// Draws eight handles at the corners and edge midpoints. Tracing (8,8,104,54): the origin
		/// becomes (7,7), the halves are 52 and 27, the size becomes 103×53, and the fills land at
		/// x 7, 59, 110 and y 7, 34, 60. The halves are taken before the size shrinks.
		/// </summary>
		private void drawSelectionRectangle(Graphics g, Rectangle r)
		{
			r.X -= 1; r.Y -= 1;
			int halfWidth = r.Width / 2;
			int halfHeight = r.Height / 2;
			r.Width -= 1; r.Height -= 1;
			Brush brush = SystemBrushes.Window;
			g.FillRectangle(brush, r.X, r.Y, _rectSize, _rectSize);
			g.FillRectangle(brush, r.X + halfWidth, r.Y, _rectSize, _rectSize);
			g.FillRectangle(brush, r.X + r.Width, r.Y, _rectSize, _rectSize);
			g.FillRectangle(brush, r.X + r.Width, r.Y + halfHeight, _rectSize, _rectSize);
			g.FillRectangle(brush, r.X + r.Width, r.Y + r.Height, _rectSize, _rectSize);
			g.FillRectangle(brush, r.X + halfWidth, r.Y + r.Height, _rectSize, _rectSize);
			g.FillRectangle(brush, r.X, r.Y + r.Height, _rectSize, _rectSize);
			g.FillRectangle(brush, r.X, r.Y + halfHeight, _rectSize, _rectSize);
			// The frames start one pixel up and left and are one pixel larger, so a 3×3 fill at
			// 7..9 is framed by pixels 6..10.
			r.X -= 1; r.Y -= 1; // changed to sync with the hit test area
			Pen pen = SystemPens.WindowFrame;
			g.DrawRectangle(pen, r.X, r.Y, _rectSize + 1, _rectSize + 1);
			g.DrawRectangle(pen, r.X + halfWidth, r.Y, _rectSize + 1, _rectSize + 1);
			g.DrawRectangle(pen, r.X + r.Width, r.Y, _rectSize + 1, _rectSize + 1);
			g.DrawRectangle(pen, r.X + r.Width, r.Y + halfHeight, _rectSize + 1, _rectSize + 1);
			g.DrawRectangle(pen, r.X + r.Width, r.Y + r.Height, _rectSize + 1, _rectSize + 1);
			g.DrawRectangle(pen, r.X + halfWidth, r.Y + r.Height, _rectSize + 1, _rectSize + 1);
			g.DrawRectangle(pen, r.X, r.Y + r.Height, _rectSize + 1, _rectSize + 1);
			g.DrawRectangle(pen, r.X, r.Y + halfHeight, _rectSize + 1, _rectSize + 1);
		}

        #endregion
    }

	#endregion

	#region GaugeBehavior

	class GaugeBehavior : Behavior
	{
		C1GaugeGlyphManager _m;
		/// <summary>
		/// The component selected during the current mouse-down; when it is non-null, OnMouseUp
		/// knows the selection was already applied.
		/// </summary>
		object _forTest;

		#region Constructors

		public GaugeBehavior(C1GaugeGlyphManager mgr)
		{
			_m = mgr;
		}

		#endregion

		#region Mouse Support

		public override bool OnMouseDown(Glyph g, MouseButtons button, Point mouseLoc)
		{
			_forTest = null;

			Keys modifierKeys = Control.ModifierKeys;
			bool ctrl = (modifierKeys & Keys.Control) == Keys.Control;
			bool shift = (modifierKeys & Keys.Shift) == Keys.Shift;
			bool left = (button & MouseButtons.Left) == MouseButtons.Left;
			bool right = (button & MouseButtons.Right) == MouseButtons.Right;

			C1GaugeBase activeGauge = _m.ActiveGauge;

			if (activeGauge != null)
			{
				bool selected = _m.IsGaugeSelected(activeGauge);
				// Parsed as (left and (Ctrl or Shift or not selected)) or (right and not
				// selected). A plain left click on an already selected gauge selects nothing here
				// and is left to OnMouseUp.
				if (left && (ctrl | shift || !selected) || (right && !selected))
				{
					_m.SelectionService.SetSelectedComponents(new IComponent[] { activeGauge }, SelectionTypes.Auto);
					_forTest = activeGauge;
				}
			}
			else if (_m.DesignerControl.HotElement != null)
			{
				if (left && (ctrl | shift || !_m.IsControlSelected) || (right && !_m.IsControlSelected))
				{
					_m.SelectionService.SetSelectedComponents(new IComponent[] { _m.DesignerControl }, SelectionTypes.Auto);
					_forTest = _m.DesignerControl;
				}
			}

			return base.OnMouseDown(g, button, mouseLoc);
		}

		/// <summary>
		/// When mouse-down selected nothing and the left button rises, an already selected gauge,
		/// or else the control under a hot element, is passed to the selection service again with
		/// SelectionTypes.Auto.
		/// </summary>
		public override bool OnMouseUp(Glyph g, MouseButtons button)
		{
			C1GaugeBase activeGauge = _m.ActiveGauge;
			if (_forTest == null && ((button & MouseButtons.Left) == MouseButtons.Left))
			{
				if (activeGauge != null)
				{
					if (_m.IsGaugeSelected(activeGauge))
						_m.SelectionService.SetSelectedComponents(new IComponent[] { activeGauge }, SelectionTypes.Auto);
				}
				else if (_m.DesignerControl.HotElement != null)
				{
					if (_m.IsControlSelected)
						_m.SelectionService.SetSelectedComponents(new IComponent[] { _m.DesignerControl }, SelectionTypes.Auto);
				}
			}
			// Cleared for the next click whether or not anything was selected.
			_forTest = null;

			return base.OnMouseUp(g, button);
		}

		/// <summary>
		/// A left double-click over a hot element opens the control's editor and reports the event
		/// as handled, skipping base handling.
		/// </summary>
		public override bool OnMouseDoubleClick(Glyph g, MouseButtons button, Point mouseLoc)
		{
			if ((button & MouseButtons.Left) == MouseButtons.Left &&
				_m.DesignerControl.HotElement != null)
			{
				_m.DesignerControl.OnLaunchEditor();
				return true;
			}

			return base.OnMouseDoubleClick(g, button, mouseLoc);
		}

		#endregion
	}

	#endregion
}
