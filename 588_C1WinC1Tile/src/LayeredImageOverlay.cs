/*
 * A hidden popup control that shows a given bitmap at a fixed transparency over other windows. The
 * constructor stores the bitmap and turns the opacity into a byte. CreateParams makes the window a
 * topmost, layered, non-activating popup that lets mouse input pass through. OnHandleCreated
 * applies the alpha once a handle exists. OnPaint copies the bitmap's top-left region at the
 * control's size. The control disposes the bitmap when it is disposed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1Tile
{
	internal class LayeredImageOverlay : Control
	{
		private const int WS_POPUP = unchecked((int)0x80000000);
		private const int WS_EX_TOPMOST = 0x00000008;
		private const int WS_EX_TRANSPARENT = 0x00000020;
		private const int WS_EX_LAYERED = 0x00080000;
		private const int WS_EX_NOACTIVATE = 0x08000000;
		private const int CS_SAVEBITS = 0x00000800;
		private const int LWA_ALPHA = 2;

		private Bitmap _backgroundBitmap = null;
		private byte _opacity;

		public LayeredImageOverlay(Bitmap backgroundBitmap, double opacity)
		{
			_backgroundBitmap = backgroundBitmap;
			// Opacity 0.0–1.0 maps to 0–255. For example, 0.5 * 255 = 127.5, which Math.Round's
			// default to-even rounding takes to 128.
			_opacity = (byte)Math.Round(opacity * 255);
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
				_backgroundBitmap.Dispose();
				_backgroundBitmap = null;
			}
			base.Dispose(disposing);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			e.Graphics.Clear(Color.Transparent);
			int width = this.Width, height = this.Height;
			e.Graphics.DrawImage(_backgroundBitmap, new Rectangle(0, 0, width, height), 0, 0, width, height, GraphicsUnit.Pixel);
		}

		protected override CreateParams CreateParams
		{
			[System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand)]
			get
			{
				CreateParams createParams = base.CreateParams;
				// Assigning replaces the base style bits instead of adding to them, so only
				// WS_POPUP remains.
				createParams.Style = WS_POPUP;
				createParams.ExStyle = WS_EX_TOPMOST |
					WS_EX_LAYERED |
					WS_EX_NOACTIVATE |
					WS_EX_TRANSPARENT;
				createParams.ClassStyle = CS_SAVEBITS;
				return createParams;
			}
		}

		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			// The layered alpha can only be set on an existing handle, so it is applied here.
			// LWA_ALPHA makes the byte the whole-window alpha, and the color-key argument 0 is not
			// used.
			NativeMethods.SetLayeredWindowAttributes(this.Handle, 0, _opacity, LWA_ALPHA);
		}

		[System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
		protected override void WndProc(ref Message m)
		{
			const int WM_ERASEBKGND = 0x14;
			// Reporting the erase as handled stops the default background fill, so OnPaint's
			// drawing is all that appears.
			if (m.Msg == WM_ERASEBKGND)
				m.Result = new IntPtr(1);
			else
				base.WndProc(ref m);
		}
	}
}
