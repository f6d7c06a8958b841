// Written for 595_C1WinTouchToolKit from its callers (C1Magnify's SetEnableMagnifier and its disposal, the
// magnifier's properties and events): the magnifier of a control. It watches the control's mouse
// messages through the control's window hook (ControlNativeWindow); when the left button is held for
// the magnifier's PopupDelay it raises MagnifierShowing and shows a MagnifierForm over the pointer
// with the window under it zoomed by ZoomFactor (drawn from a picture of the control's window taken
// when it opens), follows the pointer (raising Move), and closes on release (raising Closed).
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace C1.Win.TouchToolKit
{
	internal class MagnifierProcessor : IWndProcHooker, IDisposable
	{
		private const int WM_MOUSEMOVE = 0x0200;
		private const int WM_LBUTTONDOWN = 0x0201;
		private const int WM_LBUTTONUP = 0x0202;

		private readonly Control _control;
		private readonly C1Magnify _owner;
		private readonly Timer _timer;
		private MagnifierForm _form;
		private Bitmap _snapshot;
		private Point _snapshotOrigin;
		private Point _downPosition;
		private Point _position;
		private bool _pressed;

		public MagnifierProcessor(Control control, C1Magnify owner)
		{
			_control = control;
			_owner = owner;
			_timer = new Timer();
			_timer.Tick += OnPopup;
		}

		/// <summary>Whether the magnifier window is shown.</summary>
		public bool IsShowing
		{
			get { return _form != null && _form.Visible; }
		}

		public bool PreProcessWndProc(ref Message m)
		{
			switch (m.Msg)
			{
				case WM_LBUTTONDOWN:
					_pressed = true;
					_downPosition = _position = Control.MousePosition;
					_timer.Interval = _owner.PopupDelay;
					_timer.Start();
					break;
				case WM_MOUSEMOVE:
					if (IsShowing)
					{
						MoveTo(Control.MousePosition);
						return _owner.MessageWhenMove == MessageWhenMove.None;
					}
					// moving away before the delay ends is no press-and-hold
					if (_pressed && !TouchHelper.AreClose(_downPosition, Control.MousePosition))
					{
						_pressed = false;
						_timer.Stop();
					}
					break;
				case WM_LBUTTONUP:
					_pressed = false;
					_timer.Stop();
					if (IsShowing)
					{
						Close();
						return _owner.MessageWhenClose == MessageWhenClose.None;
					}
					break;
			}
			return false;
		}

		public void PostProcessWndProc(Message m, bool handled)
		{
		}

		private void OnPopup(object sender, EventArgs e)
		{
			_timer.Stop();
			if (!_pressed)
				return;
			MagnifierShowingEventArgs args = new MagnifierShowingEventArgs(_position, _control);
			_owner.OnMagnifierShowing(args);
			if (args.Cancel)
				return;
			if (_form == null)
			{
				_form = new MagnifierForm();
				_form.StartPosition = FormStartPosition.Manual;
				_form.TopMost = true;
				_form.Paint += OnFormPaint;
			}
			_form.ClientSize = _owner.Size;
			if (_owner.Shape == MagnifierShape.Circle)
			{
				GraphicsPath path = new GraphicsPath();
				path.AddEllipse(new Rectangle(Point.Empty, _form.ClientSize));
				_form.Region = new Region(path);
			}
			_position = args.Position;
			TakeSnapshot();
			Place();
			_form.Show();
		}

		private void MoveTo(Point position)
		{
			// a rail keeps the magnifier on the line it started on
			if (_owner.IsHorizontalRailEnabled)
				position.Y = _downPosition.Y;
			if (_owner.IsVerticalRailEnabled)
				position.X = _downPosition.X;
			_position = position;
			Place();
			_form.Invalidate();
			_owner.OnMove(new MagnifierEventArgs(_position, _control));
		}

		/// <summary>A picture of the window the control stands in, and where it stands on the screen.</summary>
		private void TakeSnapshot()
		{
			Control top = _control.TopLevelControl ?? _control;
			if (_snapshot != null)
				_snapshot.Dispose();
			_snapshot = new Bitmap(Math.Max(1, top.Width), Math.Max(1, top.Height));
			top.DrawToBitmap(_snapshot, new Rectangle(Point.Empty, _snapshot.Size));
			_snapshotOrigin = top.Parent == null ? top.Location : top.Parent.PointToScreen(top.Location);
		}

		/// <summary>Centers the magnifier window on the pointer.</summary>
		private void Place()
		{
			Size size = _form.Size;
			_form.Location = new Point(_position.X - size.Width / 2, _position.Y - size.Height / 2);
		}

		/// <summary>The window around the pointer, zoomed by ZoomFactor, inside the border.</summary>
		private void OnFormPaint(object sender, PaintEventArgs e)
		{
			Rectangle client = _form.ClientRectangle;
			int border = Math.Max(0, _owner.BorderWidth);
			if (border > 0)
			{
				if (_owner.BorderBackgroundMode == BorderBackground.Custom && _owner.BorderBackground != null)
					e.Graphics.DrawImage(_owner.BorderBackground, client);
				else
					e.Graphics.Clear(SystemColors.ControlLight);
			}
			Rectangle inner = Rectangle.Inflate(client, -border, -border);
			if (inner.Width <= 0 || inner.Height <= 0)
				return;
			Size source = new Size(Math.Max(1, (int)(inner.Width / _owner.ZoomFactor)), Math.Max(1, (int)(inner.Height / _owner.ZoomFactor)));
			Rectangle from = new Rectangle(_position.X - _snapshotOrigin.X - source.Width / 2, _position.Y - _snapshotOrigin.Y - source.Height / 2,
				source.Width, source.Height);
			e.Graphics.InterpolationMode = InterpolationMode.NearestNeighbor;
			e.Graphics.DrawImage(_snapshot, inner, from, GraphicsUnit.Pixel);
			if (_owner.ShowCursor)
			{
				Point center = new Point(inner.X + inner.Width / 2, inner.Y + inner.Height / 2);
				Cursors.Arrow.Draw(e.Graphics, new Rectangle(center, Cursors.Arrow.Size));
			}
		}

		private void Close()
		{
			_form.Hide();
			_owner.OnClosed(new MagnifierEventArgs(_position, _control));
		}

		public void Dispose()
		{
			_timer.Stop();
			_timer.Dispose();
			if (_form != null)
			{
				_form.Dispose();
				_form = null;
			}
			if (_snapshot != null)
			{
				_snapshot.Dispose();
				_snapshot = null;
			}
		}
	}
}
