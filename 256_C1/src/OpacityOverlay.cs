/*
 * Shows a copy of a bitmap in a window whose whole surface is blended by one alpha value. The
 * constructor turns an opacity fraction into that byte and leaves the control hidden. The alpha is
 * applied through SetLayeredWindowAttributes once a handle exists, and painting copies the bitmap
 * pixel for pixel into the client area.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using C1.Win.C1Tile;

internal class OpacityOverlay : Control
{
	private Bitmap bitmap;

	private byte alpha;

	/// <summary>
	/// Style, extended style and class style are replaced outright rather than combined with the
	/// base values.
	/// </summary>
	protected override CreateParams CreateParams
	{
		[global::System.Security.Permissions.SecurityPermission(global::System.Security.Permissions.SecurityAction.LinkDemand)]
		get
		{
			CreateParams createParams = base.CreateParams;
			createParams.Style = int.MinValue;
			createParams.ExStyle = 134742056;
			createParams.ClassStyle = 2048;
			return createParams;
		}
	}

	public OpacityOverlay(Bitmap image, double opacity)
	{
		bitmap = image;
		// Opacity 0.4 gives 102, and 0.5 gives 127.5, which Math.Round takes to the even 128.
		alpha = (byte)Math.Round(opacity * 255.0);
		SetStyle(ControlStyles.OptimizedDoubleBuffer, value: true);
		SetStyle(ControlStyles.Selectable, value: false);
		SetStyle(ControlStyles.AllPaintingInWmPaint, value: true);
		SetStyle(ControlStyles.UserPaint, value: true);
		SetStyle(ControlStyles.Opaque, value: true);
		base.Visible = false;
	}

	/// <summary>
	/// The overlay owns the bitmap it was given and disposes it along with itself.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		if (disposing)
		{
			bitmap.Dispose();
			bitmap = null;
		}
		base.Dispose(disposing);
	}

	protected override void OnHandleCreated(EventArgs e)
	{
		base.OnHandleCreated(e);
		C1.Util.Win.Win32.SetLayeredWindowAttributes(base.Handle, 0, alpha, 2);
	}

	[global::System.Security.Permissions.SecurityPermission(global::System.Security.Permissions.SecurityAction.LinkDemand, Flags = global::System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
	protected override void WndProc(ref Message m)
	{
		if (m.Msg == 20)
		{
			m.Result = new global::System.IntPtr(1);
		}
		else
		{
			base.WndProc(ref m);
		}
	}

	protected override void OnPaint(PaintEventArgs e)
	{
		e.Graphics.Clear(Color.Transparent);
		int width = Width;
		int height = Height;
		e.Graphics.DrawImage(bitmap, new Rectangle(0, 0, width, height), 0, 0, width, height, GraphicsUnit.Pixel);
	}
}
