/*
 * Draws a border as a pen outline instead of filled bands. The pen's width, truncated to an
 * integer, becomes all four margins, and Draw insets the outline so the stroke stays inside the
 * bounds. The main pen outlines the rectangle unless the base class's alternate-brush flag is set;
 * in that case two other pens draw the horizontal and vertical sides. DashedPenBorder creates its
 * own pen with a dash pattern and releases it on dispose.
 */
using System.Drawing;
using System.Drawing.Printing;
using C1.Win.BrateTra;

#region PenBorder
internal class PenBorder : BorderInfo
{
	internal Pen MainPen;
	private Pen mHighPen;
	private Pen mLinePen;

	protected PenBorder()
	{
	}
	public PenBorder(Pen pen)
	{
		this.BorderPen = pen;
		// This assignment targets the Pen property declared below, which hides the base bool flag.
		// The flag itself stays unchanged, so the same pen serves as main, horizontal and vertical
		// pen.
		this.UseAlternateBrushes = pen;
		this.ShadowPen = pen;
	}
	public Pen BorderPen
	{
		get { return this.MainPen; }
		// Margins are rebuilt on every assignment; a width of 2.5 gives margins of 2.
		set
		{
			this.MainPen = value;
			int margWidth = (int)this.MainPen.Width;
			this.Margins = new Margins(margWidth, margWidth, margWidth, margWidth);
		}
	}
	/// <summary>
	/// Holds the pen for the top and bottom sides. It hides BorderInfo.UseAlternateBrushes, which
	/// Draw still reads through base to choose the drawing path.
	/// </summary>
	public new Pen UseAlternateBrushes
	{
		get { return this.mHighPen; }
		set { this.mHighPen = value; }
	}
	public Pen ShadowPen
	{
		get { return this.mLinePen; }
		set { this.mLinePen = value; }
	}
	public override void Draw(Graphics dc, Rectangle bounds, bool right2left, bool swapColors, bool swapSides = false, DrawColorMode mode = DrawColorMode.Color)
	{
		// GDI+ centres a pen on the outline, so insetting by half the pen width keeps the stroke
		// inside bounds; when the width is odd, the right and bottom edges shrink by one more
		// pixel. Example: width 3 on 20x10 bounds gives offset 1, an 18x8 rectangle, then 17x7.
		bool isEven = ((this.Margins.Left % 2) != 0);
		int offset = this.Margins.Left / 2;
		bounds.Inflate(-offset, -offset);
		if (isEven)
		{
			--bounds.Height;
			--bounds.Width;
		}
		// Nothing is drawn when the inset leaves no area.
		if (bounds.Width <= 0 || bounds.Height <= 0)
		{
			return;
		}
		if (base.UseAlternateBrushes == false)
		{
			if(mode == DrawColorMode.Grayscale)
			{
				// Grayscale pens are temporary copies made for this call and disposed after
				// drawing; the configured pens are left as they are.
				Pen newPen = CellPainter.ToGrayscalePen(this.MainPen);
				dc.DrawRectangle(newPen, bounds);
				newPen.Dispose();
			}
			else
			{
			dc.DrawRectangle(this.MainPen, bounds);
			}
		}
		else
		{
			// swapColors exchanges the pens: the left and right sides take the horizontal pen, and
			// the top and bottom take ShadowPen.
			if (mode == DrawColorMode.Grayscale)
			{
				Pen horizontalPen = CellPainter.ToGrayscalePen(this.UseAlternateBrushes);
				Pen verticalPen = CellPainter.ToGrayscalePen(this.ShadowPen);
				// start left
				dc.DrawLine(swapColors ? horizontalPen : verticalPen, new Point(bounds.Left, bounds.Top), new Point(bounds.Left, bounds.Bottom));
				dc.DrawLine(swapColors ? horizontalPen : verticalPen, new Point(bounds.Right, bounds.Top), new Point(bounds.Right, bounds.Bottom));
				// start top
				dc.DrawLine(swapColors ? verticalPen : horizontalPen, new Point(bounds.Left, bounds.Top), new Point(bounds.Right, bounds.Top));
				dc.DrawLine(swapColors ? verticalPen : horizontalPen, new Point(bounds.Left, bounds.Bottom), new Point(bounds.Right, bounds.Bottom));

				horizontalPen.Dispose();
				verticalPen.Dispose();
			}
			else
			{
			// start left
			dc.DrawLine(swapColors ? this.UseAlternateBrushes : this.ShadowPen, new Point(bounds.Left, bounds.Top), new Point(bounds.Left, bounds.Bottom));
			dc.DrawLine(swapColors ? this.UseAlternateBrushes : this.ShadowPen, new Point(bounds.Right, bounds.Top), new Point(bounds.Right, bounds.Bottom));
			// start top
			dc.DrawLine(swapColors ? this.ShadowPen : this.UseAlternateBrushes, new Point(bounds.Left, bounds.Top), new Point(bounds.Right, bounds.Top));
			dc.DrawLine(swapColors ? this.ShadowPen : this.UseAlternateBrushes, new Point(bounds.Left, bounds.Bottom), new Point(bounds.Right, bounds.Bottom));
		}
	}
	}
}
#endregion

#region DashedPenBorder
internal class DashedPenBorder : PenBorder
{
	/// <summary>
	/// Only the main pen is set, so the horizontal and vertical pens stay null.
	/// </summary>
	public DashedPenBorder(Color borderColor, float borderWidth)
	{
		this.BorderPen = new Pen(borderColor, borderWidth);
	}

	public DashedPenBorder(Color borderColor, float borderWidth, System.Drawing.Drawing2D.DashStyle dashStyle)
	{
		this.BorderPen = new Pen(borderColor, borderWidth);
		this.MainPen.DashStyle = dashStyle;
		// Dash pattern values are multiples of the pen width, so 8, 8 on a 2-pixel pen gives
		// 16-pixel dashes and gaps. Dash styles not listed keep the pen's default pattern.
		switch (dashStyle)
		{
			case System.Drawing.Drawing2D.DashStyle.Dash:
				this.MainPen.DashPattern = new float[] { 8.0f, 8.0f };
				break;
			case System.Drawing.Drawing2D.DashStyle.DashDot:
				this.MainPen.DashPattern = new float[] { 8.0f, 8.0f, 1.0f, 8.0f };
				break;
			case System.Drawing.Drawing2D.DashStyle.DashDotDot:
				this.MainPen.DashPattern = new float[] { 8.0f, 8.0f, 1.0f, 8.0f, 1.0f, 8.0f };
				break;
			case System.Drawing.Drawing2D.DashStyle.Dot:
				this.MainPen.DashPattern = new float[] { 1.0f, 6.0f };
				break;
		}
	}

	bool _disposed = false;

	/// <summary>
	/// Releases the pen created in the constructor before BorderInfo's own cleanup.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
        // Check to see if Dispose has already been called.
        if(!this._disposed)
	        // If disposing equals true, dispose all managed 
	        // and unmanaged resources.
	        if(disposing)
                if(this.MainPen != null)
		        {
			        // Dispose managed resources.
			        this.MainPen.Dispose();
		        }
        _disposed = true;		
        base.Dispose(disposing);
	}
}
#endregion
