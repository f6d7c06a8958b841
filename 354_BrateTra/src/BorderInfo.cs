using System;
using System.Drawing;
using System.Drawing.Printing;
using C1.Win.BrateTra;
using C1.Win.BrateTra.Util.Styles;

#region BorderInfo
/// <summary>
/// A border made of four filled side strips, one width per side. It disposes its brushes only when
/// it created them from colors; brushes passed in stay owned by the caller.
/// </summary>
internal class BorderInfo : IDisposable
{
	internal Margins Margins;
	internal int MaxMargin;
	internal Brush FillBrush;
	internal Brush HighlightBrush;
	internal Brush ShadowBrush;
	bool _disposed = false;

	internal BorderInfo()
	{
		Margins = new Margins(0, 0, 0, 0);
	}
	internal BorderInfo(Brush borderBrush, int margin)
	{
		this.FillBrush = borderBrush;
		this.Margins = new Margins(margin, margin, margin, margin);
		// MaxMargin looks only at the right and bottom widths, e.g. margins (3,1,3,2) give 2.
		this.MaxMargin = Math.Max(Margins.Right, Margins.Bottom);
	}
	internal BorderInfo(Brush borderBrush, int left, int right, int top, int bottom)
	{
		this.FillBrush = borderBrush;
		this.Margins = new Margins(left, right, top, bottom);
		this.MaxMargin = Math.Max(Margins.Right, Margins.Bottom);
	}
	internal BorderInfo(Color borderBrushColor, int margin)
	{
		this.FillBrush = new SolidBrush(borderBrushColor);
		// Only the Color constructors set this flag, so only they make Dispose release the
		// brushes.
		this._myBrushes = true;
		this.Margins = new Margins(margin, margin, margin, margin);
		this.MaxMargin = Math.Max(Margins.Right, Margins.Bottom);
	}
	internal BorderInfo(Color borderBrushColor, int left, int right, int top, int bottom)
	{
		this.FillBrush = new SolidBrush(borderBrushColor);
		this._myBrushes = true;
		this.Margins = new Margins(left, right, top, bottom);
		this.MaxMargin = Math.Max(Margins.Right, Margins.Bottom);
	}
	internal BorderInfo(Color borderBrushColor, Color highBrushColor, Color lineBrushColor, int margin, int linewdt)
		: this(borderBrushColor, margin)
	{
		this.HighlightBrush = new SolidBrush(highBrushColor);
		this.ShadowBrush = new SolidBrush(lineBrushColor);
		// The line width replaces the value taken from the margins.
		this.MaxMargin = linewdt;
	}
	internal BorderInfo(Color borderBrushColor, Color highBrushColor, Color lineBrushColor, int left, int right, int top, int bottom, int linewdt)
		: this(borderBrushColor, left, right, top, bottom)
	{
		this.HighlightBrush = new SolidBrush(highBrushColor);
		this.ShadowBrush = new SolidBrush(lineBrushColor);
		this.MaxMargin = linewdt;
	}

	~BorderInfo()
	{
		Dispose(false);
	}
	// Implement IDisposable.
	// Do not make this method virtual.
	// A derived class should not be able to override this method.
	public void Dispose()
	{
		Dispose(true);
		// Take yourself off of the Finalization queue 
		// to prevent finalization code for this object
		// from executing a second time.
		GC.SuppressFinalize(this);
	}

	// Dispose(bool disposing) executes in two distinct scenarios.
	// If disposing equals true, the method has been called directly
	// or indirectly by a user's code. Managed and unmanaged resources
	// can be disposed.
	// If disposing equals false, the method has been called by the 
	// runtime from inside the finalizer and you should not reference 
	// other objects. Only unmanaged resources can be disposed.
	protected virtual void Dispose(bool disposing)
	{
		// Check to see if Dispose has already been called.
		if (!this._disposed)
			// If disposing equals true, dispose all managed 
			// and unmanaged resources.
			if (disposing && this._myBrushes)
			{
				// Dispose managed resources.
				this.FillBrush?.Dispose();
				this.HighlightBrush?.Dispose();
				this.ShadowBrush?.Dispose();
			}
		// Note disposing has been done.
		_disposed = true;
	}

	internal Rectangle GetInnerRect(Rectangle size, bool right2left)
	{
		return StyleContext.InnerRect(size, this.CloneMargins(), right2left);	// a composite's margins are its parts' (CloneMargins)
	}
	/// <summary>
	/// Returns a copy, so callers can change it without altering this border.
	/// </summary>
	public virtual Margins CloneMargins()
	{
		return (Margins)this.Margins.Clone();
	}

	public virtual void Draw(Graphics dc, Rectangle bounds, bool right2left, bool swapColors, bool swapSides = false, DrawColorMode mode = DrawColorMode.Color)
	{
		int width = bounds.Width;
		int height = bounds.Height;
		if (this.FillBrush == null || width <= 0 || height <= 0)
		{
			return;
		}
		// Each side is clamped to the cell, e.g. a margin of 5 in a 3-pixel-wide cell paints 3.
		int left = Math.Min(width, this.Margins.Left);
		int top = Math.Min(height, this.Margins.Top);
		int right = Math.Min(width, this.Margins.Right);
		int bottom = Math.Min(height, this.Margins.Bottom);
		// swapColors trades top with left and bottom with right. This runs before the other swaps,
		// so they act on the traded widths.
		if (swapColors)
		{
			int swap = top;
			top = left;
			left = swap;
			swap = bottom;
			bottom = right;
			right = swap;
		}
		// Top takes the bottom width, which may already have been traded by swapColors.
		if (swapSides)
		{
			top = bottom;
		}
		// Mirrors left and right after any color swap.
		if (right2left)
		{
			int swap = left;
			left = right;
			right = swap;
		}

		// The alternate brushes are used only when the flag is on and the brush exists; otherwise
		// the fill brush is used for both directions.
		Brush horizontalBrush = (_UseDifferentHorizBrush && HighlightBrush != null)
			? this.HighlightBrush : this.FillBrush;
		Brush verticalBrush = (_UseDifferentHorizBrush && ShadowBrush != null) 
			? this.ShadowBrush : this.FillBrush;

		if (swapColors)
		{
			Brush aux = horizontalBrush;
			horizontalBrush = verticalBrush;
			verticalBrush = aux;
		}

		// Grayscale always derives from the highlight and shadow brushes, whatever the flag and
		// swap settings.
		if (mode == DrawColorMode.Grayscale)
		{
			horizontalBrush = CellPainter.ToGrayscaleBrush(HighlightBrush);
			verticalBrush = CellPainter.ToGrayscaleBrush(ShadowBrush);
		}

		// Vertical strips span the full height and horizontal strips the full width. The corners
		// therefore overlap, and the later top and bottom fills paint over them.
		if (left > 0)
		{
			dc.FillRectangle(verticalBrush, bounds.X, bounds.Y, left, height);
		}
		if (top > 0)
		{
			dc.FillRectangle(horizontalBrush, bounds.X, bounds.Y, width, top);
		}
		if (right > 0)
		{
			dc.FillRectangle(verticalBrush, bounds.X + width - right, bounds.Y, right, height);
		}
		if (bottom > 0)
		{
			dc.FillRectangle(horizontalBrush, bounds.X, bounds.Y + height - bottom, width, bottom);
		}
		// Only the brushes from the grayscale helper are disposed; the stored brushes stay usable.
		if (mode == DrawColorMode.Grayscale)
		{
			horizontalBrush.Dispose();
			verticalBrush.Dispose();
		}
	}

	bool _UseDifferentHorizBrush = false;
	internal bool UseAlternateBrushes
	{
		get { return _UseDifferentHorizBrush; }
		set { _UseDifferentHorizBrush = value; }
	}
	bool _myBrushes = false;

}
#endregion
