/*
 * Draws filled boxes for tab strips, with optional rounded corners and a one-pixel border, where
 * the edge opposite the tab alignment can have its own color. DrawThemedBox is the entry point.
 * With a zero radius it fills and outlines a plain rectangle. Otherwise it asks GetGraphicPath for
 * a rounded outline and gets a solid or gradient border brush from GetPenBrush. Last,
 * DrawBottomLine draws the opposite edge in the third color. The Graphics smoothing mode is set to
 * anti-aliasing for the call and restored afterwards.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace C1.Win.CalviNix.Docking.Drawing
{
	public class BoxRenderer
	{
		/// <summary>
		/// Gradient angle for each tab alignment, in GDI+ degrees clockwise from the x-axis: 270
		/// points up for Top, 90 down for Bottom, 0 right for Right and 180 left for Left. All four
		/// TabAlignment values are present, so the lookup in GetPenBrush cannot miss.
		/// </summary>
		private readonly Dictionary<TabAlignment, float> _brushAngles;

		public BoxRenderer()
		{
			_brushAngles = new Dictionary<TabAlignment, float>
			{
				{TabAlignment.Top, 270f},
				{TabAlignment.Right, 0f},
				{TabAlignment.Bottom, 90f},
				{TabAlignment.Left, 180f}
			};
		}

		/// <summary>
		/// Builds the outline from corner arcs and edge lines without closing the figure.
		/// skipBottomCorners keeps the radius only on the two corners on the alignment side; for
		/// Top, only the top corners stay round. skipBottomLine drops the edge opposite the
		/// alignment; for Top, the bottom line is dropped.
		/// </summary>
		private GraphicsPath GetGraphicPath(
			Rectangle rect, 
			int radius,
			bool skipBottomCorners,
			bool skipBottomLine,
			TabAlignment orientation)
		{
			// Shrinks by one pixel so the right and bottom edges fall on the last pixel inside the
			// given rectangle.
			rect.Width = rect.Width - 1;
			rect.Height = rect.Height - 1;

			int diameter = radius * 2;

			GraphicsPath gpFill = new GraphicsPath();

			int rLeftTop = !skipBottomCorners || orientation == TabAlignment.Top || orientation == TabAlignment.Left ? radius : 0;
			int rRightTop = !skipBottomCorners || orientation == TabAlignment.Top || orientation == TabAlignment.Right ? radius : 0;
			int rRightBottom = !skipBottomCorners || orientation == TabAlignment.Bottom || orientation == TabAlignment.Right ? radius : 0;
			int rLeftBottom = !skipBottomCorners || orientation == TabAlignment.Bottom || orientation == TabAlignment.Left ? radius : 0;
			Action gppAddLeftArcTop = () =>
				{
					if (rLeftTop != 0)
						gpFill.AddArc(rect.Left, rect.Top, diameter, diameter, 180, 90);
				};
			Action gppAddTopLine = () =>
				{
					if (!skipBottomLine || orientation != TabAlignment.Bottom)
						gpFill.AddLine(rect.Left + rLeftTop, rect.Top, rect.Right - rRightTop, rect.Top);
				}; 
			Action gppAddRightArcTop = () =>
				{
					if (rRightTop != 0)
						gpFill.AddArc(rect.Right - diameter, rect.Top, diameter, diameter, 270, 90); 
				}; 
			Action gppAddRightLine = () =>
				{
					if (!skipBottomLine || orientation != TabAlignment.Left)
						gpFill.AddLine(rect.Right, rect.Top + rRightTop, rect.Right, rect.Bottom - rRightBottom);
				};
			Action gppRightArcBottom = () =>
				{
					if (rRightBottom != 0)
						gpFill.AddArc(rect.Right - diameter, rect.Bottom - diameter, diameter, diameter, 0, 90);
				};
			Action gppBottomLine = () =>
				{
					if(!skipBottomLine || orientation != TabAlignment.Top)
						gpFill.AddLine(rect.Right - rRightBottom, rect.Bottom, rect.Left + rLeftBottom, rect.Bottom);
				}; 
			Action gppLeftArcBottom = () =>
				{
					if (rLeftBottom != 0)
						gpFill.AddArc(rect.Left, rect.Bottom - diameter, diameter, diameter, 90, 90);
				};
			Action gppLeftLine = () =>
				{
					if (!skipBottomLine || orientation != TabAlignment.Right)
						gpFill.AddLine(rect.Left, rect.Bottom - rLeftBottom, rect.Left, rect.Top + rLeftTop);
				};

			// Each order adds the edge that skipBottomLine may drop last. A dropped edge then
			// leaves the open end of the figure, where DrawPath draws nothing. In the middle, the
			// path would join its neighbours with a straight line anyway. For Top, the order runs
			// from the left-bottom arc round to the bottom line.
			switch(orientation)
			{
				case TabAlignment.Right:
					gppAddLeftArcTop();
					gppAddTopLine();
					gppAddRightArcTop();
					gppAddRightLine();
					gppRightArcBottom();
					gppBottomLine();
					gppLeftArcBottom();
					gppLeftLine();
					break;
				case TabAlignment.Bottom:
					gppAddRightArcTop();
					gppAddRightLine();
					gppRightArcBottom();
					gppBottomLine();
					gppLeftArcBottom();
					gppLeftLine();
					gppAddLeftArcTop();
					gppAddTopLine();
					break;
				case TabAlignment.Left:
					gppRightArcBottom();
					gppBottomLine();
					gppLeftArcBottom();
					gppLeftLine();
					gppAddLeftArcTop();
					gppAddTopLine();
					gppAddRightArcTop();
					gppAddRightLine();
					break;
				default:
					gppLeftArcBottom();
					gppLeftLine();
					gppAddLeftArcTop();
					gppAddTopLine();
					gppAddRightArcTop();
					gppAddRightLine();
					gppRightArcBottom();
					gppBottomLine();
					break;
			}
			return gpFill;
		}

		private Brush GetPenBrush(Rectangle r, Color color1, Color color2, TabAlignment orientation)
		{
			// A missing, transparent or identical second color gives a plain solid brush. The
			// caller disposes either kind of brush.
			if(color2 == color1 || color2 == Color.Empty || color2 == Color.Transparent)
				return new SolidBrush(color1);

			return new LinearGradientBrush(r, color1, color2, _brushAngles[orientation]);
		}

		/// <summary>
		/// Draws with a single border color, top alignment, no skipped corners and no separate
		/// third-color edge.
		/// </summary>
		public void DrawThemedBox(Graphics g, Rectangle r, Brush b, Color borderColor, int corners)
		{
			DrawThemedBox(g, r, b, borderColor, borderColor, Color.Empty, corners, TabAlignment.Top, false);
		}
		
		public void DrawThemedBox(
			Graphics g,
			Rectangle r,
			Brush b,
			Color borderColor,
			Color borderColor2,
			Color borderColor3,
			int corners,
			TabAlignment orientation,
			bool skipBottomBorders)
		{
			SmoothingMode save = g.SmoothingMode;
			g.SmoothingMode = SmoothingMode.AntiAlias;

			Rectangle fr = r;
			bool drawBorders = 
				borderColor != Color.Transparent && 
				borderColor != Color.Empty;
			
			if(drawBorders)
			{
				fr.Width = fr.Width - 1;
				fr.Height = fr.Height - 1;
			}

			// A real third color that differs from the border color removes the opposite edge from
			// the rounded path, so that DrawBottomLine can draw it in that color instead.
			bool useSkipBottomBorder = 
				borderColor3 != Color.Empty &&
				borderColor3 != Color.Transparent &&
				borderColor3 != borderColor;

			if(corners == 0)
			{	// faster and works for "fixed" border
				if(b != null && !r.IsEmpty)
					g.FillRectangle(b, r);

				if(drawBorders)
				{
					using (Brush gb = GetPenBrush(r, borderColor, borderColor2, orientation))
					{
						using (Pen p = new Pen(gb, 1))
						{
							// DrawRectangle covers Width+1 by Height+1 pixels, so the size is cut
							// by one to keep the outline inside r.
							Rectangle r1 = new Rectangle(r.Left, r.Top, r.Width - 1, r.Height - 1);
							g.DrawRectangle(p, r1);
						}
					}
				}
			}
			else
			{
				using (GraphicsPath gp = GetGraphicPath(r, corners, skipBottomBorders, useSkipBottomBorder, orientation))
				{
					if(b != null)
						g.FillPath(b, gp);

					if(drawBorders)
					{
						using(Brush pb = GetPenBrush(r, borderColor, borderColor2, orientation))
						{
							using(Pen pen = new Pen(pb, 1))
							{
								// Round caps soften the two open ends of a path whose opposite
								// edge was left out.
								pen.StartCap = pen.EndCap = LineCap.Round;
								g.DrawPath(pen, gp);
							}
						}
					}
				}
			}

			// With an empty or transparent third color, DrawBottomLine returns at once. This is
			// what the short overload leads to.
			if (borderColor3 != borderColor)
				DrawBottomLine(g, borderColor3, r, corners, skipBottomBorders, orientation);

			g.SmoothingMode = save;
		}

		/// <summary>
		/// Draws one straight line on the edge opposite the alignment: bottom for Top, top for
		/// Bottom, left for Right, right for Left. Both ends are inset by the radius, or by 1 when
		/// the corners on that side were skipped. Example: Top, rect (0,0,100,20), radius 4 and
		/// skip false give (4,20) to (96,20); skip true gives (1,20) to (99,20).
		/// </summary>
		private void DrawBottomLine(Graphics g, Color color, Rectangle rect, int radius, bool skip, TabAlignment orientation)
		{
			if(color == Color.Empty || color == Color.Transparent)
				return;
			int x, y, x1, y1, xRadius = skip ? 1 : radius;
			switch (orientation)
			{
				case TabAlignment.Top:
					x = rect.Left + xRadius;
					y = y1 = rect.Bottom;
					x1 = rect.Right - xRadius;
					break;
				case TabAlignment.Bottom:
					x = rect.Left + xRadius;
					y = y1 = rect.Top;
					x1 = rect.Right - xRadius;
					break;
				case TabAlignment.Right:
					x = x1 = rect.Left;
					y = rect.Top + xRadius;
					y1 = rect.Bottom - xRadius;
					break;
				default:
					x = x1 = rect.Right;
					y = rect.Top + xRadius;
					y1 = rect.Bottom - xRadius;
					break;
			}
			using (Pen pen = new Pen(color))
			{
				g.DrawLine(pen, x, y, x1, y1);
			}
		}
	}
}
