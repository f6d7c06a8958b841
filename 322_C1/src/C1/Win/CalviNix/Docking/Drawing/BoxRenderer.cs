/*
 * Draws docking tab shapes with GDI+: boxes with square or rounded corners, short divider strokes,
 * and an extra edge line. DrawThemedBox either fills and strokes the rectangle directly when
 * corners is 0, or builds a rounded path with GetRoundedPath, fills it, and strokes a second path.
 * The stroke uses a brush from GetBorderBrush, which is solid or a gradient angled by orientation.
 * After restoring the caller's smoothing mode, it may call DrawExtraLine to paint the side
 * opposite the orientation in a third color. The only shared state is the angle map filled by the
 * constructor. Every path, brush and pen created here is disposed by the method that created it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace C1.Win.CalviNix.Docking.Drawing
{
	public class BoxRenderer
	{
		/// <summary>
		/// Gradient angle for each tab alignment, in GDI+ degrees measured clockwise from the x
		/// axis with y pointing down. For example, Top uses 270, so the first border color starts
		/// at the bottom and blends toward the second at the top. Only these four keys exist.
		/// </summary>
		readonly Dictionary<TabAlignment, float> _gradientAngleDict;
		
		public BoxRenderer()
		{
			_gradientAngleDict = new Dictionary<TabAlignment, float>
			{
				{ TabAlignment.Top, 270 },
				{ TabAlignment.Right, 0 },
				{ TabAlignment.Bottom, 90 },
				{ TabAlignment.Left, 180 }
			};
		}
		/// <summary>
		/// Builds the outline of r with arcs of radius corners and returns it as one open figure
		/// that the caller must dispose. Width and height are first reduced by one so a 1-pixel pen
		/// on the right and bottom edges stays inside r. Example: r = (0,0,20,10) with corners 3
		/// gives Right 19, Bottom 9 and d 6, so for Top the first top arc is at (0,0,6,6) and the
		/// top line runs from x 3 to x 16.
		/// </summary>
		GraphicsPath GetRoundedPath( Rectangle r, int corners, bool skipBottomCorners, bool skipBottomLine, TabAlignment orientation, bool isConvex )
		{
			r.Width--;
			r.Height--;
			int d = corners * 2;
			GraphicsPath gpFill = new GraphicsPath();
			// With skipBottomCorners, only the two corners on the side named by orientation keep
			// their radius and the other two become square. For Top, the left-top and right-top
			// corners stay rounded while both bottom corners get 0.
			int rLeftTop = (skipBottomCorners && orientation != TabAlignment.Top && orientation != TabAlignment.Left) ? 0 : corners;
			int rRightTop = (skipBottomCorners && orientation != TabAlignment.Top && orientation != TabAlignment.Right) ? 0 : corners;
			int rRightBottom = (skipBottomCorners && orientation != TabAlignment.Bottom && orientation != TabAlignment.Right) ? 0 : corners;
			int rLeftBottom = (skipBottomCorners && orientation != TabAlignment.Bottom && orientation != TabAlignment.Left) ? 0 : corners;
			// get fill path
			Action drawLeftTop = () =>
				{
					// A zero radius adds nothing, so the neighbouring lines meet at a square
					// corner.
					if( rLeftTop != 0 )
					{
						switch( orientation )
						{
							case TabAlignment.Top:
							case TabAlignment.Left:
								gpFill.AddArc( r.Left, r.Top, d, d, 180, 90 );
								break;
							case TabAlignment.Bottom:
								// For Bottom, the top is the far side. When not convex, the arc
								// sits left of r and sweeps -90 degrees, so the corner flares
								// outward instead of rounding inward.
								if( isConvex )
									gpFill.AddArc( r.Left, r.Top, d, d, 180, 90 );
								else
									gpFill.AddArc( r.Left - d, r.Top, d, d, 0, -90 );
								break;
							case TabAlignment.Right:
								if( isConvex )
									gpFill.AddArc( r.Left, r.Top, d, d, 180, 90 );
								else
									gpFill.AddArc( r.Left, r.Top - d, d, d, 90, 90 );
								break;
						}
					}
				};
			// The top edge is the far side only for Bottom. There skipBottomLine leaves it out,
			// and a non-convex shape lengthens it by the radius at both ends to meet the outward
			// flares.
			Action drawTop = () =>
				{
					switch( orientation )
					{
						case TabAlignment.Top:
						case TabAlignment.Left:
						case TabAlignment.Right:
							gpFill.AddLine( r.Left + rLeftTop, r.Top, r.Right - rRightTop, r.Top );
							break;
						case TabAlignment.Bottom:
							if( !skipBottomLine )
							{
								if( isConvex )
									gpFill.AddLine( r.Left + rLeftTop, r.Top, r.Right - rRightTop, r.Top );
								else
									gpFill.AddLine( r.Left - rLeftTop, r.Top, r.Right + rRightTop, r.Top );
							}
							break;
					}
				};
			Action drawRightTop = () =>
				{
					if( rRightTop != 0 )
					{
						switch( orientation )
						{
							case TabAlignment.Top:
							case TabAlignment.Right:
								gpFill.AddArc( r.Right - d, r.Top, d, d, 270, 90 );
								break;
							case TabAlignment.Left:
								if( isConvex )
									gpFill.AddArc( r.Right - d, r.Top, d, d, 270, 90 );
								else
									gpFill.AddArc( r.Right - d, r.Top - d, d, d, 0, 90 );
								break;
							case TabAlignment.Bottom:
								if( isConvex )
									gpFill.AddArc( r.Right - d, r.Top, d, d, 270, 90 );
								else
									gpFill.AddArc( r.Right, r.Top, d, d, 180, 90 );
								break;
						}
					}
				};
			// Mirrors drawTop for the right edge, which is the far side when orientation is Left.
			Action drawRight = () =>
				{
					switch( orientation )
					{
						case TabAlignment.Top:
						case TabAlignment.Bottom:
						case TabAlignment.Right:
							gpFill.AddLine( r.Right, r.Top + rRightTop, r.Right, r.Bottom - rRightBottom );
							break;
						case TabAlignment.Left:
							if( !skipBottomLine )
							{
								if( isConvex )
									gpFill.AddLine( r.Right, r.Top + rRightTop, r.Right, r.Bottom - rRightBottom );
								else
									gpFill.AddLine( r.Right + 1, r.Top - rRightTop, r.Right + 1, r.Bottom + rRightBottom );
							}
							break;
					}
				};
			Action drawRightBottom = () =>
				{
					// The right-bottom corner flares outward only for Top or Left when not convex.
					// Bottom and Right always round it inward.
					if( rRightBottom != 0 )
					{
						switch( orientation )
						{
							case TabAlignment.Top:
								if( isConvex )
									gpFill.AddArc( r.Right - d, r.Bottom - d, d, d, 0, 90 );
								else
									gpFill.AddArc( r.Right, r.Bottom - d, d, d, 90, 90 );
								break;
							case TabAlignment.Left:
								if( isConvex )
									gpFill.AddArc( r.Right - d, r.Bottom - d, d, d, 0, 90 );
								else
									gpFill.AddArc( r.Right - d, r.Bottom, d, d, 0, -90 );
								break;
							case TabAlignment.Bottom:
							case TabAlignment.Right:
								gpFill.AddArc( r.Right - d, r.Bottom - d, d, d, 0, 90 );
								break;
						}
					}
				};
			// The bottom edge is the far side only for Top. In the non-convex case it is drawn one
			// pixel below r.Bottom, reversing the flares added at the bottom corners.
			Action drawBottom = () =>
				{
					switch( orientation )
					{
						case TabAlignment.Top:
							if( !skipBottomLine )
							{
								if( isConvex )
									gpFill.AddLine( r.Right - rRightBottom, r.Bottom, r.Left + rLeftBottom, r.Bottom );
								else
									gpFill.AddLine( r.Right + rRightBottom, r.Bottom + 1, r.Left - rLeftBottom, r.Bottom + 1 );
							}
							break;
						case TabAlignment.Left:
						case TabAlignment.Bottom:
						case TabAlignment.Right:
							gpFill.AddLine( r.Right - rRightBottom, r.Bottom, r.Left + rLeftBottom, r.Bottom );
							break;
					}
				};
			Action drawLeftBottom = () =>
				{
					if( rLeftBottom != 0 )
					{
						switch( orientation )
						{
							case TabAlignment.Top:
								if( isConvex )
									gpFill.AddArc( r.Left, r.Bottom - d, d, d, 90, 90 );
								else
									gpFill.AddArc( r.Left - d, r.Bottom - d, d, d, 0, 90 );
								break;
							case TabAlignment.Bottom:
							case TabAlignment.Left:
								gpFill.AddArc( r.Left, r.Bottom - d, d, d, 90, 90 );
								break;
							case TabAlignment.Right:
								if( isConvex )
									gpFill.AddArc( r.Left, r.Bottom - d, d, d, 90, 90 );
								else
									gpFill.AddArc( r.Left, r.Bottom, d, d, 180, 90 );
								break;
						}
					}
				};
			// The left edge is the far side only for Right, and follows the same skip and flare
			// rules as the other far edges.
			Action drawLeft = () =>
				{
					switch( orientation )
					{
						case TabAlignment.Top:
						case TabAlignment.Bottom:
						case TabAlignment.Left:
							gpFill.AddLine( r.Left, r.Bottom - rLeftBottom, r.Left, r.Top + rLeftTop );
							break;
						case TabAlignment.Right:
							if( !skipBottomLine )
							{
								if( isConvex )
									gpFill.AddLine( r.Left, r.Bottom - rLeftBottom, r.Left, r.Top + rLeftTop );
								else
									gpFill.AddLine( r.Left, r.Bottom + rLeftBottom, r.Left, r.Top - rLeftTop );
							}
							break;
					}
				};
			// Each sequence begins just after the far-side edge and ends with it. A GraphicsPath
			// joins consecutive segments with straight lines, so leaving out that edge only works
			// when it comes last; placed in the middle, the join would redraw it.
			switch( orientation )
			{
				case TabAlignment.Right:
					drawLeftTop();
					drawTop();
					drawRightTop();
					drawRight();
					drawRightBottom();
					drawBottom();
					drawLeftBottom();
					drawLeft();
					break;
				case TabAlignment.Bottom:
					drawRightTop();
					drawRight();
					drawRightBottom();
					drawBottom();
					drawLeftBottom();
					drawLeft();
					drawLeftTop();
					drawTop();
					break;
				case TabAlignment.Left:
					drawRightBottom();
					drawBottom();
					drawLeftBottom();
					drawLeft();
					drawLeftTop();
					drawTop();
					drawRightTop();
					drawRight();
					break;
				default: // TabAlignment.Top
					drawLeftBottom();
					drawLeft();
					drawLeftTop();
					drawTop();
					drawRightTop();
					drawRight();
					drawRightBottom();
					drawBottom();
					break;
			}
			// The figure is never closed, so when the far edge is skipped the stroke stays open
			// there. FillPath closes it implicitly.
			return gpFill;
		}
		/// <summary>
		/// Falls back to a solid brush when the second color matches the first or is Empty or
		/// Transparent. Otherwise it blends across r at the orientation's angle. The caller owns
		/// the returned brush and must dispose it.
		/// </summary>
		Brush GetBorderBrush( Rectangle r, Color borderColor1, Color borderColor2, TabAlignment orientation )
		{
			return borderColor2 == borderColor1 || borderColor2 == Color.Empty || borderColor2 == Color.Transparent
				? (Brush)new SolidBrush( borderColor1 )
				: new LinearGradientBrush( r, borderColor1, borderColor2, _gradientAngleDict[ orientation ] );
		}
		
		/// <summary>
		/// Draws a 2-pixel solid line over the middle half of one edge of r. Left and Right draw a
		/// horizontal line on the top edge when rightToLeft is set and on the bottom edge
		/// otherwise. Top and Bottom draw a vertical line on the left or right edge in the same
		/// way. Example: width 40 spans X+10 to X+30.
		/// </summary>
		public void DrawThemedDivider( Graphics g, Rectangle r, Color borderColor, TabAlignment orientation, bool rightToLeft )
		{
			using( Brush borderBrush = GetBorderBrush( r, borderColor, borderColor, orientation ) )
			using( Pen borderPen = new Pen( borderBrush, 2 ) )
			{
				var rect = new Rectangle( r.Left, r.Top, r.Width, r.Height );
				switch( orientation )
				{
					case TabAlignment.Right:
						if( rightToLeft )
							g.DrawLine( borderPen, new Point( rect.X + rect.Width / 4, rect.Y ), new Point( rect.X + rect.Width - rect.Width / 4, rect.Y ) );
						else
							g.DrawLine( borderPen, new Point( rect.X + rect.Width / 4, rect.Y + rect.Height ), new Point( rect.X + rect.Width - rect.Width / 4, rect.Y + rect.Height ) );
						break;
					case TabAlignment.Bottom:
						if( rightToLeft )
							g.DrawLine( borderPen, new Point( rect.X, rect.Y + rect.Height / 4 ), new Point( rect.X, rect.Y + rect.Height - rect.Height / 4 ) );
						else
							g.DrawLine( borderPen, new Point( rect.X + rect.Width, rect.Y + rect.Height / 4 ), new Point( rect.X + rect.Width, rect.Y + rect.Height - rect.Height / 4 ) );
						break;
					case TabAlignment.Left:
						if( rightToLeft )
							g.DrawLine( borderPen, new Point( rect.X + rect.Width / 4, rect.Y ), new Point( rect.X + rect.Width - rect.Width / 4, rect.Y ) );
						else
							g.DrawLine( borderPen, new Point( rect.X + rect.Width / 4, rect.Y + rect.Height ), new Point( rect.X + rect.Width - rect.Width / 4, rect.Y + rect.Height ) );
						break;
					default:
						if( rightToLeft )
							g.DrawLine( borderPen, new Point( rect.X, rect.Y + rect.Height / 4 ), new Point( rect.X, rect.Y + rect.Height - rect.Height / 4 ) );
						else
							g.DrawLine( borderPen, new Point( rect.X + rect.Width, rect.Y + rect.Height / 4 ), new Point( rect.X + rect.Width, rect.Y + rect.Height - rect.Height / 4 ) );
						break;
				}
			}
		}

		/// <summary>
		/// Passing borderColor twice yields a solid border. Color.Empty as the third color means
		/// neither the three-sided border nor the extra line is drawn. Orientation is Top with no
		/// corner skipping.
		/// </summary>
		public void DrawThemedBox( Graphics g, Rectangle r, Brush b, Color borderColor, int corners, bool isConvex )
		{
			DrawThemedBox( g, r, b, borderColor, borderColor, Color.Empty, corners, TabAlignment.Top, false, isConvex );
		}

		/// <summary>
		/// draws a shape of the rectangle "r" with rounded corners (radius = corners)
		/// if corner> 0.
		/// filled with a brush, if b != null
		/// with borderColor, if borderColor != Color.Empty and Color.Transparent
		/// </summary>
		public void DrawThemedBox( Graphics g, Rectangle r, Brush b, Color borderColor, Color borderColor2, Color borderColor3, int corners, TabAlignment orientation, bool skipBottomCorners, bool isConvex )
		{
			// save smoothing mode
			System.Drawing.Drawing2D.SmoothingMode oldSmoothingMode = g.SmoothingMode;
			
			// antialias rounded corners
			g.SmoothingMode = SmoothingMode.AntiAlias;

			// will pen be used?
			bool hasBorder = borderColor != Color.Transparent && borderColor != Color.Empty;
			// A visible third color that differs from the border color leaves the far side out of
			// the main border so DrawExtraLine can paint it.
			bool hasBorder3 = borderColor3 != Color.Empty && borderColor3 != Color.Transparent && borderColor3 != borderColor;

			// With no rounding, the fill and border use plain rectangles and no path is built.
			if( corners == 0 )
			{
				// fill the rect
				if( b != null && !r.IsEmpty )
					g.FillRectangle( b, r );

				// draw border, if not transparent
				if( hasBorder )
				{
					// Draws three sides with a 0.5 pen and omits the side opposite the
					// orientation: for Top the bottom is left open, and for Right the left. The
					// right and bottom lines lie at X+Width and Y+Height, one pixel beyond the
					// last pixel of r.
					if( hasBorder3 )
					{
						using( Brush borderBrush = GetBorderBrush( r, borderColor, borderColor2, orientation ) )
						using( Pen borderPen = new Pen( borderBrush, 0.5f ) )
						{
							var rect = new Rectangle( r.Left, r.Top, r.Width, r.Height );
							switch( orientation )
							{
								case TabAlignment.Right:
									g.DrawLine( borderPen, new Point( rect.X, rect.Y + rect.Height ), new Point( rect.X + rect.Width, rect.Y + rect.Height ) );
									g.DrawLine( borderPen, new Point( rect.X + rect.Width, rect.Y + 0 ), new Point( rect.X + rect.Width, rect.Y + rect.Height ) );
									g.DrawLine( borderPen, new Point( rect.X + 0, rect.Y + 0 ), new Point( rect.X + rect.Width, rect.Y + 0 ) );
									break;
								case TabAlignment.Bottom:
									g.DrawLine( borderPen, new Point( rect.X, rect.Y + rect.Height ), new Point( rect.X + rect.Width, rect.Y + rect.Height ) );
									g.DrawLine( borderPen, new Point( rect.X + 0, rect.Y + 0 ), new Point( rect.X + 0, rect.Y + rect.Height ) );
									g.DrawLine( borderPen, new Point( rect.X + rect.Width, rect.Y + 0 ), new Point( rect.X + rect.Width, rect.Y + rect.Height ) );
									break;
								case TabAlignment.Left:
									g.DrawLine( borderPen, new Point( rect.X, rect.Y + rect.Height ), new Point( rect.X + rect.Width, rect.Y + rect.Height ) );
									g.DrawLine( borderPen, new Point( rect.X + 0, rect.Y + 0 ), new Point( rect.X + 0, rect.Y + rect.Height ) );
									g.DrawLine( borderPen, new Point( rect.X + 0, rect.Y + 0 ), new Point( rect.X + rect.Width, rect.Y + 0 ) );
									break;
								default:
									g.DrawLine( borderPen, new Point( rect.X + rect.Width, rect.Y + 0 ), new Point( rect.X + rect.Width, rect.Y + rect.Height ) );
									g.DrawLine( borderPen, new Point( rect.X + 0, rect.Y + 0 ), new Point( rect.X + 0, rect.Y + rect.Height ) );
									g.DrawLine( borderPen, new Point( rect.X + 0, rect.Y + 0 ), new Point( rect.X + rect.Width, rect.Y + 0 ) );
									break;
							}
						}
					}
					else
					{
						using( Brush borderBrush = GetBorderBrush( r, borderColor, borderColor2, orientation ) )
						using( Pen borderPen = new Pen( borderBrush, 1.0f ) )
						{
							// DrawRectangle with a 1-pixel pen covers width plus one pixels, so
							// shrinking by one keeps the outline on r's last row and column.
							var rect = new Rectangle( r.Left, r.Top, r.Width - 1, r.Height - 1 );
							g.DrawRectangle( borderPen, rect );
						}
					}
				}
			}
			else
			{
				// fill the path
				using( GraphicsPath gp = GetRoundedPath( r, corners, skipBottomCorners, false, orientation, isConvex ) )
				{
					// The fill path always includes the far edge, so the filled area stays whole
					// even when the outline leaves that edge open.
					if( b != null )
						g.FillPath( b, gp );
				}
				// draw outline, if not transparent
				if( hasBorder )
				{
					// When a third color exists, the outline path omits the far edge so
					// DrawExtraLine can draw it instead.
					using( GraphicsPath gp = GetRoundedPath( r, corners, skipBottomCorners, hasBorder3, orientation, isConvex ) )
					using( Brush borderBrush = GetBorderBrush( r, borderColor, borderColor2, orientation ) )
					using( Pen borderPen = new Pen( borderBrush, 1.0f ) )
					{
						// Round caps finish the free ends of an open outline instead of cutting
						// them square.
						borderPen.StartCap = borderPen.EndCap = LineCap.Round;
						g.DrawPath( borderPen, gp );
					}
				}
			}

			// restore old mode
			g.SmoothingMode = oldSmoothingMode;

			// Runs after the smoothing mode is restored, so the extra line uses the caller's mode
			// rather than antialiasing.
			if( borderColor3 != borderColor )
			{
				DrawExtraLine( g, borderColor3, r, corners, skipBottomCorners, orientation );
			}
		}

		/// <summary>
		/// Draws a 1-pixel line in the third color along the side opposite the orientation: the
		/// bottom for Top, the top for Bottom, the left for Right, and the right for Left. It draws
		/// nothing when that color is Empty or Transparent.
		/// </summary>
		void DrawExtraLine( Graphics g, Color borderColor3, Rectangle r, int corners, bool skipBottomCorners, TabAlignment orientation )
		{
			if( borderColor3 == Color.Empty || borderColor3 == Color.Transparent )
				return;

			int x1, x2;
			int y1, y2;
			// With skipped bottom corners, the line is inset one pixel at each end. Otherwise it
			// extends by corners past both ends to reach the outward flares. Example: Left 0,
			// Right 20, corners 3 give x from -3 to 23, or from 1 to 19 with skipping.
			int left = skipBottomCorners ? 1 : -corners;
			switch( orientation )
			{
				case TabAlignment.Top:
					x1 = r.Left + left;
					x2 = r.Right - left;
					y1 = y2 = r.Bottom;
					break;
				case TabAlignment.Bottom:
					x1 = r.Left + left;
					x2 = r.Right - left;
					y1 = y2 = r.Top;
					break;
				case TabAlignment.Right:
					x1 = x2 = r.Left;
					y1 = r.Top + left;
					y2 = r.Bottom - left;
					break;
				default:
					x1 = x2 = r.Right;
					y1 = r.Top + left;
					y2 = r.Bottom - left;
					break;
			}
			using ( Pen borderPen = new Pen( borderColor3 ) )
			{
				g.DrawLine( borderPen, x1, y1, x2, y2 );
			}
		}
	}
}
