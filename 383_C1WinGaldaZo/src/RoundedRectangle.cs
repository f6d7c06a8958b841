/*
 * Builds closed GraphicsPath outlines of rectangles with any chosen set of corners rounded. The
 * shorter overloads all lead to the six-argument Create, using all corners when none are given and
 * radius 5 when no radius is given. The path runs clockwise from the top-left. Each corner is
 * either a quarter arc whose box is 2*radius across, or two straight segments meeting at the
 * square corner, and edge lines join the corners.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace C1.Win.GaldaZo
{
	internal partial class VsrSystem
	{
		#region ** RoundedGraphicsPath
		internal static class RoundedRectangle
		{
			/// <summary>
			/// Flags combine with |; All is 1+2+4+8.
			/// </summary>
			internal enum RectangleCorners
			{
				None = 0,
				TopLeft = 1,
				TopRight = 2,
				BottomLeft = 4,
				BottomRight = 8,
				All = 15
			}
			/// <summary>
			/// For x=0, y=0, width=20, height=10, radius=2: xw=20, yh=10, xwr=18, yhr=8, xr=2,
			/// yr=2, r2=4, xwr2=16 and yhr2=6, so the top-right arc box starts at (16,0). The
			/// caller owns the returned path and disposes it.
			/// </summary>
			public static GraphicsPath Create(int x, int y, int width, int height, int radius, RectangleCorners corners)
			{
				int xw = x + width;
				int yh = y + height;
				int xwr = xw - radius;
				int yhr = yh - radius;
				int xr = x + radius;
				int yr = y + radius;
				int r2 = radius * 2;
				int xwr2 = xw - r2;
				int yhr2 = yh - r2;
				GraphicsPath p = new GraphicsPath();
				p.StartFigure();

				//Top Left Corner
				if ((RectangleCorners.TopLeft & corners) == RectangleCorners.TopLeft)
				{
					// The arc sweeps from 180 to 270 degrees and ends at (xr, y), where the top
					// edge starts.
					p.AddArc(x, y, r2, r2, 180, 90);
				}
				else
				{
					// A square corner goes up the left edge from yr to the corner and then right
					// to xr, ending at the same point an arc would.
					p.AddLine(x, yr, x, y);
					p.AddLine(x, y, xr, y);
				}
				p.AddLine(xr, y, xwr, y);

				//Top Right Corner
				if ((RectangleCorners.TopRight & corners) == RectangleCorners.TopRight)
				{
					p.AddArc(xwr2, y, r2, r2, 270, 90);
				}
				else
				{
					p.AddLine(xwr, y, xw, y);
					p.AddLine(xw, y, xw, yr);
				}
				p.AddLine(xw, yr, xw, yhr);

				//Bottom Right Corner
				if ((RectangleCorners.BottomRight & corners) == RectangleCorners.BottomRight)
				{
					p.AddArc(xwr2, yhr2, r2, r2, 0, 90);
				}
				else
				{
					p.AddLine(xw, yhr, xw, yh);
					p.AddLine(xw, yh, xwr, yh);
				}
				p.AddLine(xwr, yh, xr, yh);

				// Bottom Left Corner
				if ((RectangleCorners.BottomLeft & corners) == RectangleCorners.BottomLeft)
				{
					p.AddArc(x, yhr2, r2, r2, 90, 90);
				}
				else
				{
					p.AddLine(xr, yh, x, yh);
					p.AddLine(x, yh, x, yhr);
				}
				p.AddLine(x, yhr, x, yr);
				p.CloseFigure();
				return p;
			}
			public static GraphicsPath Create(Rectangle rect, int radius, RectangleCorners c)
			{
				return Create(rect.X, rect.Y, rect.Width, rect.Height, radius, c);
			}
			public static GraphicsPath Create(int x, int y, int width, int height, int radius)
			{
				return Create(x, y, width, height, radius, RectangleCorners.All);
			}

			public static GraphicsPath Create(Rectangle rect, int radius)
			{
				return Create(rect.X, rect.Y, rect.Width, rect.Height, radius);
			}

			public static GraphicsPath Create(int x, int y, int width, int height)
			{
				return Create(x, y, width, height, 5);
			}
			public static GraphicsPath Create(Rectangle rect)
			{
				return Create(rect.X, rect.Y, rect.Width, rect.Height);
			}
		}
		#endregion

	}
}
