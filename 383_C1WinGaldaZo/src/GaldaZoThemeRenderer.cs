/*
 * Base class for theme renderers; it fills a box and draws its border according to a ThemedBorder.
 * DrawThemedBox takes a quick rectangle path when there are no corners, the thickness is the same
 * on all sides and no edge colours are set. Otherwise it builds an outline inset by the thickest
 * side, rounded if corners is non-zero, and fills it. The border is then stroked in one pass, or
 * side by side through clip strips, and the caller's clip is restored. LayoutUtil.DeflateRect
 * shrinks rectangles by a Padding for the subclasses' text layout.
 */
using System.Windows.Forms;
using System.Drawing;
using System;
using C1.Win.C1Themes.Shared;
using System.Drawing.Drawing2D;

namespace C1.Win.GaldaZo
{
	internal abstract class GaldaZoThemeRenderer
	{
		public void DrawText(string text, Rectangle rect, Graphics g, Font f, Color c, Padding p)
		{
		}

		#region drawing
		internal static class LayoutUtil
		{
			/// <summary>
			/// The rectangle is a value copy; Padding(2,3,4,5) turns (0,0,100,20) into (2,3,94,12),
			/// and padding larger than the size leaves a negative width or height.
			/// </summary>
			public static Rectangle DeflateRect(Rectangle rect, Padding padding)
			{
				rect.X += padding.Left;
				rect.Y += padding.Top;
				rect.Width -= padding.Horizontal;
				rect.Height -= padding.Vertical;
				return rect;
			}
		}

		private int GetMaxThickness(ThemedBorder border)
		{
			return Math.Max(Math.Max(Math.Max(border.Thickness.Left, border.Thickness.Top), border.Thickness.Bottom), border.Thickness.Right);
		}

		/// <summary>
		/// Each arc has diameter corners and they run clockwise from the top-left; for bounds
		/// (0,0,100,40), maximum thickness 1 and corners 8, the inset box is (1,1,98,38) and the
		/// top-right arc starts at x=91.
		/// </summary>
		private GraphicsPath GetGraphicPath(Rectangle bounds, ThemedBorder border, int corners)
		{
			GraphicsPath path = new GraphicsPath();
			int maxT = GetMaxThickness(border);
			Rectangle inflated = Rectangle.Inflate(bounds, -maxT, -maxT);
			if (corners == 0)
				path.AddRectangle(inflated);
			else
			{
				path.AddArc(inflated.X, inflated.Y, corners, corners, 180, 90);
				path.AddArc(inflated.X + inflated.Width - corners, inflated.Y, corners, corners, 270, 90);
				path.AddArc(inflated.X + inflated.Width - corners, inflated.Y + inflated.Height - corners, corners, corners, 0, 90);
				path.AddArc(inflated.X, inflated.Y + inflated.Height - corners, corners, corners, 90, 90);
				path.CloseAllFigures();
			}
			return path;
		}

		/// <summary>
		/// Padding.All is -1 when the sides differ, so this is true only for uniform thickness and
		/// four identical edge colours.
		/// </summary>
		private bool BorderEdgesEqual(ThemedBorder border)
		{
			return border.Thickness.All != -1 && border.BorderEdges.Left == border.BorderEdges.Right &&
				 border.BorderEdges.Left == border.BorderEdges.Bottom && border.BorderEdges.Left == border.BorderEdges.Top;
		}

		private Pen CreateBorderPen(Color c, int width)
		{
			return new Pen(c, width);
		}

		private bool IsThicknessSimple(System.Windows.Forms.Padding thickness)
		{
			return thickness.Top == thickness.Bottom && thickness.Top == thickness.Left && thickness.Top == thickness.Right;
		}

		public void DrawThemedBox(Graphics g, Rectangle r, Brush b, ThemedBorder border, int corners)
		{
			Rectangle rect = r;
			// Quick path: square corners, equal thickness on every side and no visible edge
			// colour.
			if (corners == 0 && IsThicknessSimple(border.Thickness) && border.BorderEdges.IsEmpty)
			{
				int t = border.Thickness.Top;
				if (!border.Color.IsEmpty)
				{
					// With a border colour, the fill shrinks by the thickness on each side, and
					// the pen, centred on that rectangle's edge, straddles it.
					rect.Inflate(-1 * t, -1 * t);
				}
				if (b != null && !r.IsEmpty)
				{
					g.FillRectangle(b, rect);
				}
				if (!border.Color.IsEmpty)
				{
					if (border.Thickness.All > 0)
					{
						Pen pen = new Pen(border.Color, border.Thickness.All);
						g.DrawRectangle(pen, rect);
					}
				}	
				return;
			}

			GraphicsPath gp = new GraphicsPath();
			gp = GetGraphicPath(r , border, corners);
			if (b != null)
			{
				g.FillPath(b, gp);
			}

			// The side strips below replace the clip, so the caller's clip is saved here and
			// restored at the end.
			Region initClip = g.Clip;

			if (BorderEdgesEqual(border))
			{
				Color c = border.Color;
				int t = border.Thickness.All;
				// A zero thickness or a transparent colour skips the stroke; the fill above has
				// already been drawn.
				if (t != 0 && c != Color.Transparent)
				{
					Pen p = new Pen(c, t);
					p.StartCap = p.EndCap = System.Drawing.Drawing2D.LineCap.Round;
					g.DrawPath(p, gp);
				}
			}
			else
			{
				// An edge colour left Empty falls back to the border's general Color.
				Color topC = border.Color;
				if (border.BorderEdges.Top != Color.Empty)
					topC = border.BorderEdges.Top;
				Color rightC = border.Color;
				if (border.BorderEdges.Right != Color.Empty)
					rightC = border.BorderEdges.Right;
				Color bottomC = border.Color;
				if (border.BorderEdges.Bottom != Color.Empty)
					bottomC = border.BorderEdges.Bottom;
				Color leftC = border.Color;
				if (border.BorderEdges.Left != Color.Empty)
					leftC = border.BorderEdges.Left;

				// Side strips leave out half a corner at each end; for r (0,0,100,40), corners 8
				// and right thickness 2, the right strip is (90,4,10,32).
				int offset = corners / 2;
				if (border.Thickness.Right > 0 && rightC != Color.Transparent)
				{
					Region rRight = new Region(new Rectangle(r.Right - corners - border.Thickness.Right, r.Top + offset, corners + border.Thickness.Right, r.Height - offset * 2));
					g.SetClip(rRight, CombineMode.Replace);
					Pen p = CreateBorderPen(rightC, border.Thickness.Right);
					g.DrawPath(p, gp);
				}
				if (border.Thickness.Left > 0 && leftC != Color.Transparent)
				{
					Region rLeft = new Region(new Rectangle(r.Left, r.Top + offset, corners + border.Thickness.Left, r.Height - offset * 2));
					g.SetClip(rLeft, CombineMode.Replace);
					Pen p = CreateBorderPen(leftC, border.Thickness.Left);
					g.DrawPath(p, gp);
				}
				if (border.Thickness.Top > 0 && topC != Color.Transparent)
				{
					// The top and bottom strips span the full width, so the corner arcs are drawn
					// in their colours.
					Region rTop = new Region(new Rectangle(r.Left, r.Top, r.Width , border.Thickness.Top + offset));
					g.SetClip(rTop, CombineMode.Replace);
					Pen p = CreateBorderPen(topC, border.Thickness.Top);
					g.DrawPath(p, gp);
				}
				if (border.Thickness.Bottom > 0 && bottomC != Color.Transparent)
				{
					Region rBottom = new Region(new Rectangle(r.Left, r.Bottom - border.Thickness.Bottom - offset, r.Width, border.Thickness.Bottom + offset));
					g.SetClip(rBottom, CombineMode.Replace);
					Pen p = CreateBorderPen(bottomC, border.Thickness.Bottom);
					g.DrawPath(p, gp);
				}
			}
			g.SetClip(initClip, CombineMode.Replace);

		}
		#endregion

		public void ThemeChanged()
		{

		}
	}
}
