/*
 * Shows a tile bitmap in a topmost popup that does not take focus and is drawn at one fixed
 * opacity. The constructor turns the opacity into an alpha byte, CreateParams makes the window
 * layered, and OnHandleCreated applies that alpha once a handle exists.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Util.Win;

namespace C1.Win.C1Tile
{
	class MovingTileWindow : Control
	{
		private Bitmap _bmp;
		private byte _alpha;
		public MovingTileWindow(Bitmap tileBmp, double opacity)
		{
			_bmp = tileBmp;
			// An opacity of 0.5 gives Math.Round(127.5) = 128, and 1.0 gives 255.
			_alpha = (byte)Math.Round(opacity * 255);

			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			SetStyle(ControlStyles.Selectable, false);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.Opaque, true);
			this.Visible = false;
		}
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The window owns the bitmap it was given, so a caller must not dispose that
				// bitmap or use it again.
				_bmp.Dispose();
				_bmp = null;
			}
			base.Dispose(disposing);
		}
		protected override void OnPaint(PaintEventArgs e)
		{
			e.Graphics.Clear(Color.Transparent);
			int roundWidth = this.Width;
			int roundHeight = this.Height;
			e.Graphics.DrawImage(_bmp, new Rectangle(0, 0, roundWidth, roundHeight), 0, 0, roundWidth, roundHeight, GraphicsUnit.Pixel);
		}
		protected override CreateParams CreateParams
		{
			[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.LinkDemand)]
			get
			{
				CreateParams cp = base.CreateParams;
				cp.Style = unchecked((int)Win32.WS_POPUP);
				cp.ExStyle = (int)(Win32.WS_EX_LAYERED | Win32.WS_EX_TRANSPARENT | Win32.WS_EX_TOPMOST 
					| Win32.WS_EX_NOACTIVATE);
				cp.ClassStyle = 0x800; // CS_SAVEBITS
				return cp;
			}
		}
		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			// This needs a window handle, which is why it runs here and not in the constructor.
			Win32.SetLayeredWindowAttributes(this.Handle, 0, _alpha, (uint)Win32.LWA_ALPHA);
		}

		[System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
		protected override void WndProc(ref Message m)
		{
			if (m.Msg == Win32.WM_ERASEBKGND)
			{
				// Reporting the background as already erased, together with the Opaque style,
				// leaves all drawing to OnPaint.
				m.Result = new IntPtr(1);
			}
			else
			{
				base.WndProc(ref m);
				return;
			}
		}
	}
}
