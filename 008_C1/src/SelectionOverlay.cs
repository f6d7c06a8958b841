/*
 * Draws a dashed rubber-band rectangle straight onto the host control's parent, then erases it by
 * putting back screen pixels saved from under its four edges. Callers first save the edges with
 * UpdateEdges and then draw with DrawBorder. At the next move, DrawEdges with the same rectangle
 * restores the saved strips. The parent Graphics is created lazily and kept between calls, so
 * Release must be called to dispose it along with the four bitmaps.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

/// <summary>
/// A base class for mouse manipulators.
/// Can draw rubber band (focus rectangle) using uniform capturing of background behind it.
/// </summary>
abstract class SelectionOverlay
{
	private readonly Control control;
	private Graphics parentGraphics;
	private readonly Pen rubberBandPen;
	private Bitmap renderLeft;
	private Bitmap renderTop;
	private Bitmap renderRight;
	private Bitmap renderBottom;
	private readonly Cursor cursor;

	protected SelectionOverlay(Control control, Cursor cursor)
	{
		if (control == null)
			throw new ArgumentNullException();
		
		this.control = control;
		this.cursor = ( cursor != null ? cursor : Cursors.Default );
		rubberBandPen = new Pen(Color.Black, 1);
		rubberBandPen.DashStyle = DashStyle.Dash;

		// repaint the parent area to remove possible decorations
		if (GetHostParent() != null)
			GetHostParent().Update();
	}
	
	internal Control GetHost()
	{
		return control;
	}
	
	internal Cursor GetCursor()
	{
		return cursor;
	}
	
	private Graphics ParentGraphics
	{
		get
		{
			if ((parentGraphics == null) &&
				(GetHostParent() != null))
			{
				parentGraphics = GetHostParent().CreateGraphics();
				parentGraphics.PageUnit = GraphicsUnit.Pixel;
			}
			
			return parentGraphics;
		}
	}
	
	protected Control GetHostParent()
	{
		return GetHost().Parent;
	}
	
	private Pen RubberBandPen
	{
		get { return rubberBandPen; }
	}
	
	/// <summary>
	/// Each strip is one pixel thick and one pixel longer than its side, because DrawRectangle with
	/// a one-pixel pen also covers Right and Bottom. For example, bounds (10,10,100,50) saves a
	/// 1x51 strip at (10,10) and a 101x1 strip at (10,60).
	/// </summary>
	protected void UpdateEdges(Rectangle bounds)
	{
		// Without a parent there is nothing to capture, so any previously saved strips are left as
		// they are.
		if (GetHostParent() == null)
			return;

		// left edge
		this.CaptureBitmap(ref renderLeft,
			bounds.Location, new Size(1, bounds.Height + 1));

		// top edge
		this.CaptureBitmap(ref renderTop,
			bounds.Location, new Size(bounds.Width + 1, 1));

		// right edge
		this.CaptureBitmap(ref renderRight,
			new Point(bounds.Right, bounds.Top), new Size(1, bounds.Height + 1));

		// bottom edge
		this.CaptureBitmap(ref renderBottom,
			new Point(bounds.Left, bounds.Bottom), new Size(bounds.Width + 1, 1));
	}

	protected void DrawEdges(Rectangle bounds)
	{
		// ParentGraphics is the lazy getter, so this may create the parent Graphics; null means
		// the host has no parent.
		if (ParentGraphics == null)
			return;

		if (renderLeft != null)
			ParentGraphics.DrawImageUnscaled(renderLeft, bounds.Location);
		
		if (renderTop != null)
			ParentGraphics.DrawImageUnscaled(renderTop, bounds.Location);
		
		if (renderRight != null)
			ParentGraphics.DrawImageUnscaled(renderRight, bounds.Right, bounds.Top);
		
		if (renderBottom != null)
			ParentGraphics.DrawImageUnscaled(renderBottom, bounds.Left, bounds.Bottom);
	}

	protected void DrawBorder(Rectangle bounds)
	{
		if (ParentGraphics != null)
			ParentGraphics.DrawRectangle(RubberBandPen, bounds);
	}

	protected void Release()
	{
		if (parentGraphics != null)
		{
			parentGraphics.Dispose();
			parentGraphics = null;
		}
		
		this.EnsureDispose(ref renderLeft);
		this.EnsureDispose(ref renderTop);
		this.EnsureDispose(ref renderRight);
		this.EnsureDispose(ref renderBottom);
	}
	
	private void CaptureBitmap(ref Bitmap render, Point position, Size size)
	{
		// ensure non-null
		if (render != null)
		{
			// A bitmap of another size is replaced, so a bitmap of the same size is reused from
			// one move to the next.
			if ((render.Width != size.Width) ||
				(render.Height != size.Height))
			{
				render.Dispose();
				render = null;
			}
		}
		if (render == null)
			render = new Bitmap(size.Width, size.Height);
			
		Graphics bitmapGraphics = Graphics.FromImage(render);
		bitmapGraphics.PageUnit = GraphicsUnit.Pixel;
		// PointToScreen converts the parent-client position, so CopyFromScreen reads the pixels
		// currently shown at that spot on screen.
		try
		{
			// translate from client (parent) to screen coordinates
			Point location = this.GetHostParent().PointToScreen(position);
			
			// capture
			bitmapGraphics.CopyFromScreen(location, new Point(0, 0), render.Size);
		}
		finally
		{
			bitmapGraphics.Dispose();
		}
	}

	private void EnsureDispose(ref Bitmap bitmap)
	{
		if (bitmap != null)
		{
			bitmap.Dispose();
			bitmap = null;
		}
	}
}
