/*
 * Shows a bitmap at a fixed opacity. The constructor turns the opacity into a byte that is handed
 * to the native window once its handle exists. The control starts hidden, paints everything itself
 * and takes ownership of the bitmap.
 */
using System;
using System.Drawing;
using System.Security.Permissions;
using System.Windows.Forms;

namespace C1.Win.C1Tile
{
	internal class ImageOverlayControl : Control
	{
		private const int WmEraseBkgnd = 0x0014;

		private Bitmap bitmap;
		private byte alpha;

		public ImageOverlayControl(Bitmap image, double opacity)
		{
			bitmap = image;
			// Opacity 0.0–1.0 maps onto 0–255; for example 0.5 gives Math.Round(127.5) = 128.
			alpha = (byte)Math.Round(opacity * 255);
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			SetStyle(ControlStyles.Selectable, false);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.Opaque, true);
			Visible = false;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The bitmap passed to the constructor is disposed here, so callers must stop
				// using it once the control is disposed.
				bitmap.Dispose();
				bitmap = null;
			}
			base.Dispose(disposing);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			e.Graphics.Clear(Color.Transparent);
			int width = Width;
			int height = Height;
			// Source and destination have the same size, so the bitmap is drawn 1:1 from its
			// top-left corner and cropped rather than scaled.
			e.Graphics.DrawImage(bitmap, new Rectangle(0, 0, width, height), 0, 0, width, height, GraphicsUnit.Pixel);
		}

		protected override CreateParams CreateParams
		{
			[SecurityPermission(SecurityAction.LinkDemand)]
			get
			{
				CreateParams p = base.CreateParams;
				p.Style = int.MinValue;
				p.ExStyle = 0x08080028;
				p.ClassStyle = 0x0800;
				return p;
			}
		}

		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			// The opacity byte needs a window handle, so it is applied here rather than in the
			// constructor.
			NativeMethods2.SetLayeredWindowAttributes(Handle, 0, alpha, 2);
		}

		[SecurityPermission(SecurityAction.LinkDemand,
			Flags = SecurityPermissionFlag.UnmanagedCode)]
		protected override void WndProc(ref Message msg)
		{
			if (msg.Msg == WmEraseBkgnd)
			{
				msg.Result = new IntPtr(1);
				return;
			}
			base.WndProc(ref msg);
		}
	}
}
