/*
 * Builds a rectangle outline with arcs at its corners, and fills it; FillRoundedRectangle disposes
 * the path it builds, while callers of CreateRoundedPath own the returned path.
 */
using System;
using System.Runtime.CompilerServices;
using System.Drawing.Drawing2D;
using System.Drawing;

namespace Ui.Util.VisualEffects
{
	internal class RoundedRectPainter
	{
		public static GraphicsPath CreateRoundedPath(RectangleF rect, float radius)
		{
			GraphicsPath graphicsPath = new GraphicsPath();
			// Radii of 0.5 or less give a plain rectangle.
			if (radius > 0.5)
			{
				float halfWidth = rect.Width * 0.5f;
				float halfHeight = rect.Height * 0.5f;
				// Clamping to half of the smaller side keeps opposite arcs from overlapping; e.g.
				// a 40x10 rectangle with radius 8 uses radius 5.
				radius = Math.Min(radius, halfWidth);
				radius = Math.Min(radius, halfHeight);
				float diameter = radius * 2f;
				if (diameter > 0.5)
				{
					graphicsPath.AddArc(rect.Left, rect.Top, diameter, diameter, 180f, 90f);
					graphicsPath.AddLine(rect.Left + radius, rect.Top, rect.Right - radius, rect.Top);
					graphicsPath.AddArc(rect.Right - diameter, rect.Top, diameter, diameter, 270f, 90f);
					// The right, bottom and left edges stop one unit above rect.Bottom, so the
					// bottom edge sits at Bottom - 1.
					graphicsPath.AddLine(rect.Right, rect.Top + radius, rect.Right, rect.Bottom - radius - 1f);
					graphicsPath.AddArc(rect.Right - diameter, rect.Bottom - diameter - 1f, diameter, diameter, 0f, 90f);
					graphicsPath.AddLine(rect.Right - radius, rect.Bottom - 1f, rect.Left + radius, rect.Bottom - 1f);
					graphicsPath.AddArc(rect.Left, rect.Bottom - diameter - 1f, diameter, diameter, 90f, 90f);
					graphicsPath.AddLine(rect.Left, rect.Bottom - radius - 1f, rect.Left, rect.Top + radius);
				}
				else
				{
					graphicsPath.AddRectangle(rect);
				}
			}
			else
			{
				graphicsPath.AddRectangle(rect);
			}
			return graphicsPath;
		}

		public static void FillRoundedRectangle(Graphics graphics, Brush brush, RectangleF rect, float radius)
		{
			// A null brush draws nothing.
			if (brush != null)
			{
				using (GraphicsPath graphicsPath = RoundedRectPainter.CreateRoundedPath(rect, radius))
				{
					graphics.FillPath(brush, graphicsPath);
				}
			}
		}
	}
}
