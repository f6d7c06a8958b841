using System.Drawing;

/// <summary>
/// Contains functions which can be unified for different themes
/// </summary>
internal static class BorderPainter
{
	/// <summary>
	/// draws a soft rectangle
	/// </summary>
	public static void DrawGlowBorder(Graphics g, Rectangle rect, Pen p, Color c, bool drawsoftcorners = true)
	{
		// Half-alpha single pixels soften each corner, and the four edge lines stop one pixel
		// short of each corner.
		if (drawsoftcorners&& c != Color.Transparent && c!= Color.Empty)
		 using (Bitmap transpPix = new Bitmap(1, 1))
			{
				transpPix.SetPixel(0, 0, Color.FromArgb(128, c));
				g.DrawImageUnscaled(transpPix, rect.Left + 1, rect.Top + 1, 1, 1);
				g.DrawImageUnscaled(transpPix, rect.Right - 2, rect.Top + 1, 1, 1);
				g.DrawImageUnscaled(transpPix, rect.Right - 2, rect.Bottom - 2, 1, 1);
				g.DrawImageUnscaled(transpPix, rect.Left + 1, rect.Bottom - 2, 1, 1);
			}
		// Right and bottom use Right - 1 and Bottom - 1, so the border stays inside the rect as
		// GDI+ draws lines.
		g.DrawLine(p, rect.Left + 1, rect.Top, rect.Right - 2, rect.Top);
		g.DrawLine(p, rect.Right - 1, rect.Top + 1, rect.Right - 1, rect.Bottom - 2);
		g.DrawLine(p, rect.Left + 1, rect.Bottom - 1, rect.Right - 2, rect.Bottom - 1);
		g.DrawLine(p, rect.Left, rect.Top + 1, rect.Left, rect.Bottom - 2);
	}

	/// <summary>
	/// draws bottom, left and right border of the rect
	/// </summary>
	public static void DrawThreeSidedBorder(Graphics g, Rectangle rect, Pen p)
	{
		// The top edge is left open so this border can join a tab or header drawn above it.
		g.DrawLine(p, rect.Left, rect.Top, rect.Left, rect.Bottom - 1);
		g.DrawLine(p, rect.Left, rect.Bottom - 1, rect.Right - 1, rect.Bottom - 1);
		g.DrawLine(p, rect.Right - 1, rect.Top, rect.Right - 1, rect.Bottom - 1);
	}

	/// <summary>
	/// draws the top border of the rect
	/// </summary>
	public static void DrawTopLine(Graphics g, Rectangle rect, Pen p)
	{
		g.DrawLine(p, rect.Left, rect.Top, rect.Right - 1, rect.Top);
	}

	/// <summary>
	/// draws the bottom border of the rect
	/// </summary>
	public static void DrawBottomLine(Graphics g, Rectangle rect, Pen p)
	{
		g.DrawLine(p, rect.Left, rect.Bottom- 1, rect.Right - 1, rect.Bottom - 1);
	}

	/// <summary>
	/// draws the left border of the rect
	/// </summary>
	public static void DrawLeftLine(Graphics g, Rectangle rect, Pen p)
	{
		g.DrawLine(p, rect.Left, rect.Top, rect.Left, rect.Bottom - 1);
	}

	/// <summary>
	/// draws the right border of the rect
	/// </summary>
	public static void DrawRightLine(Graphics g, Rectangle rect, Pen p)
	{
		g.DrawLine(p, rect.Right - 1, rect.Top, rect.Right - 1, rect.Bottom - 1);
	}
}
