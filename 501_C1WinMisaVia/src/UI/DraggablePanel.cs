/*
 * Turns a panel into a drag source whose mouse handlers run a small state machine: a press records
 * the start point, movement past a threshold starts dragging, and release drops the panel or
 * cancels it. Subclasses supply the drop, the interim feedback and scroll handling through the
 * virtual methods, and the owner view converts points and validates drop targets. ScrollTimer
 * periodically replays a mouse move at the current cursor position, so an element keeps updating
 * while the mouse is held still.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Drawing.Text;
using System.Reflection;

using C1.Win.MisaVia;
using C1.Framework;
using C1.Util;


namespace C1.Win.MisaVia.UI
{
	internal class DraggablePanel : DockPanel
	{
		protected XView _host;
		private BaseView _owner;
		private bool _drag;
		protected Point _ptDown;

		protected Timer _timer;

		/// <summary>
		/// Loaded once from an embedded resource by the static constructor and shared by all
		/// panels.
		/// </summary>
		protected static Cursor _dragCursor;

		private static readonly string ResCursorDrag = "drag.cur";

		static DraggablePanel()
		{
			using (var stream = ResourceLoader.GetStream(typeof(DraggablePanel).Assembly, ResCursorDrag))
			{
				_dragCursor = new Cursor(stream);
			}
		}

		public DraggablePanel(BaseView owner)
		{
			_owner = owner;
			Focusable = true; // To accept key events
		}

		public override void OnMouseDown(MouseEventArgs e)
		{
			_ptDown = new Point(e.X, e.Y);
		}
		public override void OnMouseMove(MouseEventArgs e)
		{
			if (_drag)
			{
				// A false result skips the interim update, so the visual feedback stays at its
				// last valid point.
				if (!UpdateScrollPosition(e))
				{
					return;
				}
				var location = _owner.GetLocation(e.Location);
				InterimDragToPoint(location);
			}
			else
			{
				// Dragging starts only while the host has focus, a button is held and the
				// Manhattan distance from the press point exceeds 5; moving 3 pixels right and 3
				// down gives 6 and starts a drag.
				if (HostControl != null &&
					HostControl.Focused &&
					Control.MouseButtons != 0 &&
					Math.Abs(e.X - _ptDown.X) + Math.Abs(e.Y - _ptDown.Y) > 5)
				{
					StartDragging(e);
				}
			}
		}
		public override void OnMouseUp(MouseEventArgs e)
		{
			if (!_drag)
				return;
			// A missing host or a cursor that shows the no-drop shape cancels the drag instead of
			// dropping.
			if (_host == null || _host.Cursor == Cursors.No)
			{
				CancelDragging();
				return;
			}
			// The drag state is cleared before DragToPoint runs, so a subclass sees the drag as
			// finished when it performs the drop.
			FinishDragging();

			var location = _owner.GetLocation(e.Location);
			DragToPoint(location);
		}
		public override void OnKeyPress(KeyPressEventArgs e)
		{
			// Character code 27 cancels a drag; during a drag this also arrives through the host's
			// KeyPress, which StartDragging subscribes to.
			if (e.KeyChar == 27)
			{
				CancelDragging();
			}
		}
		public override void OnLostFocus(EventArgs e)
		{
			FinishDragging();
		}
		internal bool Drag
		{
			get
			{
				return _drag;
			}
			set
			{
				_drag = value;
			}
		}

		protected void DisposeTimer()
		{
			if (_timer != null)
			{
				_timer.Dispose();
				_timer = null;
			}
		}

		#region Template virtual methods

		protected virtual void DragToPoint(Point point)
		{
		}

		protected virtual void InterimDragToPoint(Point point)
		{
		}

		protected virtual bool UpdateScrollPosition(MouseEventArgs e)
		{
			if (_host == null)
				return false;
			_host.Cursor = _dragCursor;
			// The drag cursor is set again on each move, and the owner decides whether the current
			// point is a valid target.
			return _owner.IsDragPointValid(e, (AppElement)this);
		}

		protected virtual void StartDragging(MouseEventArgs e)
		{
			_host = HostControl as XView;
			// Dragging is allowed only when the host is a ScheduleView with AllowDrag; any other
			// XView does not start a drag.
			if (!(_host is ScheduleView) || !((ScheduleView)_host).AllowDrag)
				return;
			// The handler is removed again by both FinishDragging and CancelDragging.
			_host.KeyPress += _host_KeyPress;
			Drag = true;
			_host.Cursor = _dragCursor;
		}
		internal virtual void FinishDragging()
		{
			Drag = false;
			DisposeTimer();
			if (_host == null)
				return;
			_host.Cursor = null;
			_host.KeyPress -= _host_KeyPress;
		}
		internal virtual void CancelDragging()
		{
			Drag = false;
			if (_host != null)
			{
				_host.Cursor = null;
				_host.KeyPress -= _host_KeyPress;
			}
			DisposeTimer();
		}
		#endregion Template virtual methods

		private void _host_KeyPress(object sender, KeyPressEventArgs e)
		{
			OnKeyPress(e);
		}
	}

	internal class ScrollTimer : System.Windows.Forms.Timer
	{
		public ScrollTimer(Element e)
		{
			_e = e;
			// The timer fires every 100 ms and starts as soon as it is created.
			Interval = 100;
			Enabled = true;
		}
		protected override void OnTick(EventArgs e)
		{
			if (_e.HostControl != null)
			{
				Point pt = _e.HostControl.PointToClient(Control.MousePosition);
				// The synthesized event carries the buttons currently held, zero clicks and no
				// wheel delta.
				MouseEventArgs me = new MouseEventArgs(Control.MouseButtons, 0, pt.X, pt.Y, 0);
				_e.OnMouseMove(me);
			}
		}
		Element _e;

	}
}
