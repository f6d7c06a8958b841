/*
 * Draws a border inside a given rectangle with one brush, using per-side widths (insets) that
 * callers also use to shrink the rectangle for content. Render picks one of three drawing paths:
 * overlapping side rectangles when isBevel is false, rounded bands built by DrawRoundedBorder
 * under an anti-aliasing Smoother when any corner radius is positive, and otherwise four mitred
 * trapezoids. Corner radii are clamped per rectangle by GetCornerRadii, which InnerRect,
 * CreateRoundedPath and DrawRoundedBorder all share. The border holds its brush and releases it in
 * Dispose, after which Render draws nothing.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System;

namespace C1.Util.Styles.Borders
{
	public class Border : IDisposable
	{
		/// <summary>
		/// Per-side widths in Margins order left, right, top, bottom; Render and InnerRect read
		/// them through GetInsets, and the Thickness setter rescales them.
		/// </summary>
		protected internal Margins m_Insets = new Margins(0,0,0,0);
		protected internal BorderStyleEnum m_BorderStyle = BorderStyleEnum.None;
		protected internal Brush m_Brush;
		/// <summary>
		/// Reference thickness the insets were built for; the Thickness setter scales every inset
		/// by new value over this one.
		/// </summary>
		protected internal int m_Thickness = 1;

		/// <summary>
		/// Corner radii in pixels; any positive one makes IsRounded true and switches Render,
		/// InnerRect and FillRectangle to rounded geometry, while the drawn radii are clamped by
		/// GetCornerRadii.
		/// </summary>
		internal int radiusBottomLeft = 0;
		internal int radiusTopLeft = 0;

		internal int radiusTopRight = 0;
		internal int radiusBottomRight = 0;
		/// <summary>
		/// In DrawRoundedBorder and DrawGradientArc this makes the inner edge follow a full-size
		/// arc shifted by the border width instead of a smaller concentric arc.
		/// </summary>
		internal bool isInverted = false;
		// 4 radii

		private void Initialize(BorderStyleEnum style, System.Drawing.Brush brush, int thickness)
		{
			m_BorderStyle = style;
			m_Brush = brush;
			m_Thickness = thickness;
		}

		/// <summary>
		/// True, the default, mitres the side joins or draws rounded bands; false makes Render fill
		/// plain overlapping side rectangles.
		/// </summary>
		internal bool isBevel = true;
		/// <summary>
		/// Color the corner gradient stripes blend from; while it is empty DrawRoundedBorder draws
		/// no stripes.
		/// </summary>
		internal Color contrastColor = Color.Empty;		
	
		public Border()
		{
		}

		/// <summary>
		/// The brush is stored as given and Dispose disposes it, so the caller hands it over.
		/// </summary>
		public Border(Brush brush, int thickness)
		{
			this.Initialize(BorderStyleEnum.Solid, brush, thickness);
			m_Insets = new Margins(thickness, thickness, thickness, thickness);
		}

		public Border(BorderStyleEnum bstyle, Brush brush, int thickness)
		{
			this.Initialize(bstyle, brush, thickness);
			m_Insets = new Margins(thickness, thickness, thickness, thickness);
		}

		/// <summary>
		/// Per-side constructors keep thickness 1, so a later Thickness of 3 triples each given
		/// width.
		/// </summary>
		public Border(Brush brush, int left, int right, int top, int bottom)
		{
			this.Initialize(BorderStyleEnum.Solid, brush, 1);
			m_Insets = new Margins(left, right, top, bottom);
		}

		/// <summary>
		/// Color constructors create a new SolidBrush that this border owns.
		/// </summary>
		public Border(Color color, int thickness)
		{
			this.Initialize(BorderStyleEnum.Solid, new SolidBrush(color), thickness);
			m_Insets = new Margins(thickness, thickness, thickness, thickness);
		}

		public Border(BorderStyleEnum bstyle, Color color, int thickness)
		{
			this.Initialize(bstyle, new SolidBrush(color), thickness);
			m_Insets = new Margins(thickness, thickness, thickness, thickness);
		}

		public Border(Color color, int left, int right, int top, int bottom)
		{
			this.Initialize(BorderStyleEnum.Solid, new SolidBrush(color), 1);
			m_Insets = new Margins(left, right, top, bottom);
		}

		public BorderStyleEnum BorderStyle
		{
			get
			{
				return m_BorderStyle;
			}
		}

		public virtual Color Color
		{
			get
			{
				// A null or non-solid brush reports Transparent.
				if (m_Brush is SolidBrush)
				{
					return ((SolidBrush)m_Brush).Color;
				}
				else
				{
					return Color.Transparent;
				}				
			}
			set
			{
				// The old brush is disposed before it is replaced, including one passed to a
				// constructor.
				if (m_Brush != null)
					m_Brush.Dispose();
				m_Brush = new SolidBrush(value);
			}
		}

		public virtual int Thickness
		{
			get
			{
				return m_Thickness;
			}
			set
			{
				// Zero and negative values become 1.
				if (value <= 0)
				{
					value = 1;
				}
				// When the stored thickness is not positive the insets are reset to the new
				// uniform width; m_Thickness then equals value, so the scaling block below is
				// skipped and never divides by zero.
				if (value != m_Thickness && m_Thickness <= 0)
				{
					m_Insets = new Margins(value, value, value, value);
					m_Thickness = value;
				}
				// Scales each inset by new over old with truncating integer division; insets
				// (0,1,0,1) at thickness 1 set to 3 become (0,3,0,3), and an inset of 3 going from
				// thickness 2 to 3 becomes 9/2 = 4.
				if (value != m_Thickness)
				{
					m_Insets.Left = intDiv(m_Insets.Left * value, m_Thickness);
					m_Insets.Right = intDiv(m_Insets.Right * value, m_Thickness);
					m_Insets.Top = intDiv(m_Insets.Top * value, m_Thickness);
					m_Insets.Bottom = intDiv(m_Insets.Bottom * value, m_Thickness);
					m_Thickness = value;
				}
			}
		}

		public virtual void Dispose()
		{
			// Nulling the brush makes IsOpaque false and Render return early afterwards, and makes
			// a second call do nothing.
			if (m_Brush != null)
			{
				m_Brush.Dispose();
				m_Brush = null;
			}
		}

		/// <summary>
		/// Truncates toward zero and throws when dvr is zero.
		/// </summary>
		public int intDiv(int num, int dvr)
		{
			return num/dvr;
		}
		/// <summary>
		/// Casts truncate toward zero.
		/// </summary>
		public int asInt(float fval)
		{
			return (int)fval;
		}
		public int asInt(double fval)
		{
			return (int)fval;
		}		

		/// <summary>
		/// Shrinks r by the insets, then when rounded by the larger radius on each side
		/// horizontally and half the larger radius vertically; clamped radii r0=10, r1=4, r2=6,
		/// r3=0 move the left edge by 10, narrow by 16, move the top by 5 and shorten by 8.
		/// </summary>
		public Rectangle InnerRect(Rectangle r)
		{
			Margins m = GetInsets();
			Rectangle ir = StyleContext.InnerRect(r, m);
			// take into account radiuses
			if (IsRounded)
			{
				int r0, r1, r2, r3;
				GetCornerRadii(r, out r0, out r1, out r2, out r3);
				int w = Math.Max(r0, r3), e = Math.Max(r1, r2);
				int h = Math.Max(r0, r1) / 2, d = Math.Max(r2, r3) / 2;
				ir.X += w;
				ir.Y += h;
				ir.Width -= (w + e);
				ir.Height -= (h + d);
			}
			return ir;
		}

		/// <summary>
		/// Inset-only variant without the corner allowance.
		/// </summary>
		public Rectangle InnerRectInternal(Rectangle r)
		{
			Margins m = GetInsets();
			return StyleContext.InnerRect(r, m);
		}
		

		/// <summary>
		/// True while any brush is held, whatever its color or alpha.
		/// </summary>
		public virtual bool IsOpaque()
		{
			return (m_Brush != null);
		}

		public virtual System.Drawing.Printing.Margins GetInsets()
		{
			// Returns a copy so callers such as Render can clamp it without changing the stored
			// insets.
			return (System.Drawing.Printing.Margins)m_Insets.Clone();
		}

		public virtual void Render(Graphics g, Rectangle r)
		{
			// Style zero or None draws nothing.
			if (m_BorderStyle == 0 || m_BorderStyle == BorderStyleEnum.None)
			{
				return;
			}
			int w = r.Width;
			int h = r.Height;
			if ((m_Brush == null) || (w <= 0) || (h <= 0))
			{
				return;
			}
			// fill only intremented with thickness border
			Margins m = GetInsets();
			// Each inset is clamped to the rectangle's size so a fill never runs past the opposite
			// edge.
			if (m.Left > w)
				m.Left = w;
			if (m.Right > w)
				m.Right = w;
			if (m.Top > h)
				m.Top = h;
			if (m.Bottom > h)
				m.Bottom = h;

			// Full-length strips that overlap at the corners, each corner painted by two strips
			// with the same brush.
			if (!isBevel)
			{
				// there are margins
				if (m.Left > 0)
				{
					g.FillRectangle(m_Brush, r.X, r.Y, m.Left, r.Height);
				}
				if (m.Top > 0)
				{
					g.FillRectangle(m_Brush, r.X, r.Y, r.Width, m.Top);
				}
				if (m.Right > 0)
				{
					g.FillRectangle(m_Brush, r.X + r.Width - m.Right, r.Y, m.Right, r.Height);
				}
				if (m.Bottom > 0)
				{
					g.FillRectangle(m_Brush, r.X, r.Y + r.Height - m.Bottom, r.Width, m.Bottom);
				}
			}
			else if (IsRounded)
			{
				// draw rounded border rectangle
				using(new Smoother(g))
				{
					DrawRoundedBorder(g, r, m);
				}
			}
			else
			{
				// Each side becomes a four-point trapezoid whose inner ends are pulled in by the
				// neighbouring side's width, or by its own width when that neighbour is zero; the
				// point array is reused for every side.
				Point[] pts = (Point[]) Array.CreateInstance(typeof(Point), 4);
				int tw = 0;
				if (m.Left > 0)
				{
					// With r=(0,0,100,50), left 3 and top and bottom 0 the points are
					// (0,0),(3,3),(3,47),(0,50), a 45 degree slant at each end.
					tw = m.Left;
					pts[0].X = r.Left;
					pts[0].Y = r.Top;
					pts[1].X = pts[0].X + tw;
					pts[1].Y = pts[0].Y;
					if (m.Top > 0)
					{
						pts[1].Y += m.Top;
					}
					else
					{
						pts[1].Y += tw;
					}
					pts[2].X = pts[1].X;
					pts[2].Y = r.Bottom;
					if (m.Bottom > 0)
					{
						pts[2].Y -= m.Bottom;
					}
					else
					{
						pts[2].Y -= tw;
					}
					pts[3].X = pts[0].X;
					pts[3].Y = r.Bottom;					
					g.FillPolygon(m_Brush, pts);
				}
				if (m.Top > 0)
				{
					// Top side: outer edge along r.Top, inner edge at r.Top plus the width,
					// shortened at each end by the left and right widths.
					tw = m.Top;
					pts[0].X = r.Left;
					pts[0].Y = r.Top;
					pts[1].X = pts[0].X;
					if (m.Left > 0)
					{
						pts[1].X += m.Left;
					}
					else
					{
						pts[1].X += tw;
					}
					pts[1].Y = pts[0].Y + tw;
					pts[2].X = r.Right;
					if (m.Right > 0)
					{
						pts[2].X -= m.Right;
					}
					else
					{
						pts[2].X -= tw;
					}
					pts[2].Y = pts[1].Y;
					pts[3].X = r.Right;
					pts[3].Y = pts[0].Y;
					g.FillPolygon(m_Brush, pts);
				}
				if (m.Right > 0)
				{
					// Right side mirrors the left one against r.Right.
					tw = m.Right;
					pts[0].X = r.Right;
					pts[0].Y = r.Top;
					pts[1].X = pts[0].X - tw;
					pts[1].Y = pts[0].Y;
					if (m.Top > 0)
					{
						pts[1].Y += m.Top;
					}
					else
					{
						pts[1].Y += tw;
					}
					pts[2].X = pts[1].X;
					pts[2].Y = r.Bottom;
					if (m.Bottom > 0)
					{
						pts[2].Y -= m.Bottom;
					}
					else
					{
						pts[2].Y -= tw;
					}
					pts[3].X = pts[0].X;
					pts[3].Y = r.Bottom;					
					g.FillPolygon(m_Brush, pts);
				}
				if (m.Bottom > 0)
				{
					// Bottom side mirrors the top one against r.Bottom.
					tw = m.Bottom;			
					pts[0].X = r.Left;
					pts[0].Y = r.Bottom;
					pts[1].X = pts[0].X;
					if (m.Left > 0)
					{
						pts[1].X += m.Left;
					}
					else
					{
						pts[1].X += tw;
					}
					pts[1].Y = pts[0].Y - tw;
					pts[2].X = r.Right;
					if (m.Right > 0)
					{
						pts[2].X -= m.Right;
					}
					else
					{
						pts[2].X -= tw;
					}
					pts[2].Y = pts[1].Y;
					pts[3].X = r.Right;
					pts[3].Y = pts[0].Y;					
					g.FillPolygon(m_Brush, pts);
				}
			}
		}

		/// <summary>
		/// Builds the outer outline gp0 and inner outline gp1 corner by corner from bottom-left
		/// through top-left and top-right to bottom-right, adding zero-length lines for corners
		/// with no radius so the outline still passes through the sharp corner point. With only a
		/// left or only a right width it draws a half border, left plus top or right plus bottom,
		/// as one band; with both it fills a ring.
		/// </summary>
		private void DrawRoundedBorder(Graphics g, System.Drawing.Rectangle r, System.Drawing.Printing.Margins m)
		{
			int tw = 0, th = 0;
			int r0, r1, r2, r3;
			GetCornerRadii(r, out r0, out r1, out r2, out r3);
			GraphicsPath gp0 = new GraphicsPath();
			GraphicsPath gp1 = new GraphicsPath();
			if (m.Left > 0)
			{
				tw = m.Left;
				th = m.Bottom;
				// A corner whose neighbouring side has no width uses the same width in both
				// directions.
				if (tw == 0)
					tw = th;
				if (th == 0)
					th = tw;
				int d = r3 * 2;
				float th0 = 90, ex0 = 90;
				// Without a right side the bottom-left arc covers only 134 to 180 degrees, the
				// half next to the left edge, so the half border ends mid-corner; the top-right
				// arc is split the same way at 314 degrees.
				if (m.Right == 0)
				{					
					th0 = 134f;
					ex0 = 46f;
				}

				if (d > 0)
				{
					gp0.AddArc(r.Left, r.Bottom - d, d, d, th0, ex0);
				}
				else
				{
					gp0.AddLine(r.Left, r.Bottom, r.Left, r.Bottom);
				}

				if (isInverted)
				{
					if (d > 0)
					{
						gp1.AddArc(r.Left + tw, r.Bottom - d - th, d, d, th0, ex0);
					}
					else
					{
						gp1.AddLine(r.Left + tw, r.Bottom - th, r.Left + tw, r.Bottom - th);
					}
				}
				else
				{
					// The inner arc shrinks the diameter by twice the width, so r3=10 with tw=3
					// gives a 14 by 14 arc; when that is not positive the inner corner collapses
					// to a point.
					int w = d - 2 * tw, h = d - 2 * th;
					if (w > 0 && h > 0)
					{
						gp1.AddArc(r.Left + tw, r.Bottom - d + th, w, h, th0, ex0);
					}
					else
					{
						gp1.AddLine(r.Left + tw, r.Bottom - th, r.Left + tw, r.Bottom - th);
					}
				}

				tw = m.Left;
				th = m.Top;
				if (tw == 0)
					tw = th;
				if (th == 0)
					th = tw;
				d = r0 * 2;
				if (d > 0)
				{
					gp0.AddArc(r.Left, r.Top, d, d, 180f, 90f);
				}
				else
				{
					gp0.AddLine(r.Left, r.Top, r.Left, r.Top);
				}
				if (isInverted)
				{
					if (d > 0)
					{
						gp1.AddArc(r.Left + tw, r.Top + th, d, d, 180f, 90f);
					}
					else
					{
						gp1.AddLine(r.Left + tw, r.Top + th, r.Left + tw, r.Top + th);
					}
				}
				else
				{
					int w = d - 2 * tw, h = d - 2 * th;
					if (w > 0 && h > 0)
					{
						gp1.AddArc(r.Left + tw, r.Top + th, w, h, 180f, 90f);
					}
					else
					{
						gp1.AddLine(r.Left + tw, r.Top + th, r.Left + tw, r.Top + th);
					}
				}
			}
			if (m.Right > 0)
			{
				tw = m.Right;
				th = m.Top;
				if (tw == 0)
					tw = th;
				if (th == 0)
					th = tw;
				int d = r1 * 2;
				float th0 = 270, ex0 = 90;
				if (m.Left == 0)
				{					
					th0 = 314f;
					ex0 = 46f;
				}

				if (d > 0)
				{
					gp0.AddArc(r.Right - d, r.Top, d, d, th0, ex0);
				}
				else
				{
					gp0.AddLine(r.Right, r.Top, r.Right, r.Top);
				}
				if (isInverted)
				{
					if (d > 0)
					{
						gp1.AddArc(r.Right - d - tw, r.Top + th, d, d, th0, ex0);
					}
					else
					{
						gp1.AddLine(r.Right - tw, r.Top + th, r.Right - tw, r.Top + th);
					}
				}
				else
				{
					int w = d - 2 * tw, h = d - 2 * th;
					if (w > 0 && h > 0)
					{
						gp1.AddArc(r.Right - d + th, r.Top + tw, w, h, th0, ex0);
					}
					else
					{
						gp1.AddLine(r.Right - th, r.Top + tw, r.Right - th, r.Top + tw);
					}
				}

				// right bottom corner
				tw = m.Right;
				th = m.Bottom;
				if (tw == 0)
					tw = th;
				if (th == 0)
					th = tw;
				d = r2 * 2;
				if (d > 0)
				{
					gp0.AddArc(r.Right - d, r.Bottom - d, d, d, 0, 90);
				}
				else
				{
					gp0.AddLine(r.Right, r.Bottom, r.Right, r.Bottom);
				}
				
				if (isInverted)
				{
					if (d > 0)
					{
						gp1.AddArc(r.Right - d - tw, r.Bottom - d - th, d, d, 0, 90);
					}
					else
					{
						gp1.AddLine(r.Right - tw, r.Bottom - th, r.Right - tw, r.Bottom - th);
					}
				}
				else
				{
					int w = d - 2 * tw, h = d - 2 * th;
					if (w > 0 && h > 0)
					{
						gp1.AddArc(r.Right - d + tw, r.Bottom - d + th, w, h, 0, 90);
					}
					else
					{
						gp1.AddLine(r.Right - tw, r.Bottom - th, r.Right - tw, r.Bottom - th);
					}
				}
				// Right-only half: closes the band along the bottom edge, outer line at r.Bottom
				// and inner line th above it, ending the inner line with a short arc around the
				// bottom-left corner when inverted and the width exceeds that radius.
				if (m.Left <= 0)
				{
					gp0.AddLine(r.Right - r2, r.Bottom, r.Left + r3, r.Bottom);

					if (m.Right > r3 && !isInverted)
						gp0.AddLine(r.Left + r3, r.Bottom, r.Left + r3, r.Bottom - r3);

					if (tw > r3 && isInverted && r3 > 0)
					{
						gp1.AddLine(r.Right - Math.Max(r2, m.Right), r.Bottom - th, r.Left + r3 + m.Right, r.Bottom - th);
						gp1.AddArc(r.Left + m.Right, r.Bottom - th - r3*2, r3*2, r3*2, 90, 45);
						gp1.AddLine(r.Left + r3, r.Bottom - r3, r.Left + r3, r.Bottom-r3);
					}
					else
					{
						gp1.AddLine(r.Right - Math.Max(r2, m.Right), r.Bottom - th, r.Left + Math.Max(r3, m.Right), r.Bottom - th);
					}
				}			
			}
			else
			{
				// Left-only half: the mirrored counterpart, closing the band along the top edge.
				gp0.AddLine(r.Left + r0, r.Top, r.Right - r1, r.Top);
				if (m.Left > r1 && !isInverted)
					gp0.AddLine(r.Right - r1, r.Top, r.Right - r1, r.Top + r1);

				if (tw > r1 && isInverted && r1 > 0)
				{
					gp1.AddLine(r.Left + Math.Max(r0, m.Left), r.Top + th, r.Right - r1 - m.Left, r.Top + th);
					gp1.AddArc(r.Right - m.Left - r1 * 2, r.Top + th, r1*2, r1*2, 270, 45);			
					gp1.AddLine(r.Right - r1, r.Top + r3, r.Right - r1, r.Top + r1);
				}
				else
				{
					gp1.AddLine(r.Left + Math.Max(r0, m.Left), r.Top + th, r.Right - Math.Max(r1, m.Left), r.Top + th);
				}
			}
			// Reversing the inner path and appending it connected turns the two outlines into a
			// single closed band outline.
			if (m.Left == 0 || m.Right == 0)
			{
				gp1.Reverse();
				gp0.AddPath(gp1, true);
				g.FillPath(m_Brush, gp0);
				// Gradient stripes cover the bottom-left corner for the left half and the
				// top-right corner for the right half.
				if (m.Left > 0 && !contrastColor.IsEmpty)
				{
					// rounded, make a stripe object
					if (r3 > 0)
					{
						DrawGradientArc(g, r.Left, r.Bottom - r3 * 2, r3 * 2, r3 * 2, 90, 90, m.Left);
					}
				}
				if (m.Right > 0 && !contrastColor.IsEmpty)
				{
					// rounded, make a stripe object
					if (r1 > 0)
					{
						DrawGradientArc(g, r.Right - r1 * 2, r.Top, r1 * 2, r1 * 2, 270, 90, m.Right);
					}
				}
			}
			else
			{
				// Both outlines become separate closed figures; the path's default alternate fill
				// mode leaves the inner figure unfilled, giving a ring.
				gp0.CloseFigure();
				gp1.CloseFigure();
				gp0.AddPath(gp1, false);
				g.FillPath(m_Brush, gp0);
			}
			
			gp1.Dispose();
			gp0.Dispose();
		}

		/// <summary>
		/// Fills r with br following the rounded corners when any radius is set; empty or negative
		/// sizes draw nothing, and br is not disposed.
		/// </summary>
		public void FillRectangle(Graphics g, Brush br, Rectangle r)
		{
			if (r.Width > 0 && r.Height > 0)
			{
				if (IsRounded)
				{
					GraphicsPath path = CreateRoundedPath(r);
					using(new Smoother(g))
					{
						g.FillPath(br, path);
					}
					path.Dispose();
				}
				else
				{
					g.FillRectangle(br, r);
				}
			}
		}

		/// <summary>
		/// Traces the four clamped corners from bottom-left through top-left and top-right to
		/// bottom-right; filling closes the last gap along the bottom edge. The caller disposes the
		/// path.
		/// </summary>
		internal GraphicsPath CreateRoundedPath(System.Drawing.Rectangle r)
		{
			int r0, r1, r2, r3;
			GetCornerRadii(r, out r0, out r1, out r2, out r3);
			GraphicsPath gp = new GraphicsPath();
			if (r3 > 0)
			{
				gp.AddArc(r.Left, r.Bottom - r3 * 2, r3 * 2, r3 * 2, 90, 90);
			}
			else
			{
				gp.AddLine(r.Left, r.Bottom, r.Left, r.Bottom);
			}
			if (r0 > 0)
			{
				gp.AddArc(r.Left, r.Top, r0 * 2, r0 * 2, 180, 90);
			}
			else
			{
				gp.AddLine(r.Left, r.Top, r.Left, r.Top);
			}
			if (r1 > 0)
			{
				gp.AddArc(r.Right - r1 * 2, r.Top, r1 * 2, r1 * 2, 270, 90);
			}
			else
			{
				gp.AddLine(r.Right, r.Top, r.Right, r.Top);
			}
			if (r2 > 0)
			{
				gp.AddArc(r.Right - r2*2, r.Bottom-r2*2, r2 * 2, r2 * 2, 0, 90);
			}
			else
			{
				gp.AddLine(r.Right, r.Bottom, r.Right, r.Bottom);
			}
			return gp;
		}
		
		internal void GetCornerRadii(System.Drawing.Rectangle r, out int r0, out int r1, out int r2, out int r3)
		{
			// Each radius is capped at half the shorter side; a 30 by 20 rectangle with top-left
			// radius 15 gives r0 = 10. Outputs are r0 top-left, r1 top-right, r2 bottom-right, r3
			// bottom-left.
			int hr = Math.Min(r.Width, r.Height) / 2;
			r0 = Math.Min(hr, radiusTopLeft);
			r1 = Math.Min(hr, radiusTopRight);
			r2 = Math.Min(hr, radiusBottomRight);
			r3 = Math.Min(hr, radiusBottomLeft);
		}

		internal bool IsRounded
		{
			get
			{
				// Negative radii count as not rounded.
				return (radiusBottomLeft > 0 || radiusTopLeft > 0 || radiusTopRight > 0 || radiusBottomRight > 0);			
			}
		}

		internal int GetMaxRadius()
		{
			// Uses the stored radii, not the per-rectangle clamped ones.
			return Math.Max(Math.Max(radiusBottomLeft, radiusTopLeft), Math.Max(radiusTopRight, radiusBottomRight));
		}

		public virtual int BottomLeftRadius
		{
			get
			{
				return radiusBottomLeft;
			}
			set
			{
				// Radius setters store any value; clamping happens only when drawing.
				radiusBottomLeft = value;
			}
		}

		public virtual int TopLeftRadius
		{
			get
			{
				return radiusTopLeft;
			}
			set
			{
				radiusTopLeft = value;
			}
		}

		public virtual int TopRightRadius
		{
			get
			{
				return radiusTopRight;
			}
			set
			{
				radiusTopRight = value;
			}
		}

		public virtual int BottomRightRadius
		{
			get
			{
				return radiusBottomRight;
			}
			set
			{
				radiusBottomRight = value;
			}
		}

		/// <summary>
		/// Midpoint of each channel with integer division truncating toward zero: 0 and 255 give
		/// 127, 255 and 0 give 128.
		/// </summary>
		internal Color BlendColors(Color clr1, Color clr2)
		{
			int x1 = clr1.R;
			int x2 = clr2.R;
			
			int y1 = clr1.G;
			int y2 = clr2.G;
			
			int b1 = clr1.B;
			int b2 = clr2.B;

			int a1 = clr1.A;
			int a2 = clr2.A;

			return Color.FromArgb(a1 + (a2 - a1)/2, x1 + (x2 - x1)/2, y1 + (y2 - y1)/2, b1 + (b2 - b1)/2);
		}

		/// <summary>
		/// Per-channel linear interpolation from clr1 at ratio 0 to clr2 at ratio 1, with ratio
		/// clamped and results truncated; red 0 to 200 at 0.25 gives 50.
		/// </summary>
		public Color MixColors2(Color clr1, Color clr2, float ratio)
		{
			if (ratio < 0)
				ratio = 0;
			if (ratio > 1)
				ratio = 1;
			int x1 = clr1.R;
			int x2 = clr2.R;
			
			int y1 = clr1.G;
			int y2 = clr2.G;
			
			int b1 = clr1.B;
			int b2 = clr2.B;

			int a1 = clr1.A;
			int a2 = clr2.A;

			return Color.FromArgb((int)(a1 + (a2 - a1)*ratio), (int)(x1 + (x2 - x1)*ratio), (int)(y1 + (y2 - y1)*ratio), (int)(b1 + (b2 - b1)*ratio));
		}

		/// <summary>
		/// Paints an arc band as min(width,height) thin slices whose colors step from contrastColor
		/// to this border's Color; each slice starts 0.5 degrees early and is 0.5 degrees wider so
		/// neighbours overlap without gaps. A 20 by 20 box with a 90 degree sweep gives 20 slices
		/// of 4.5 degrees.
		/// </summary>
		internal void DrawGradientArc(Graphics g, int x, int y, int width, int height, float startAngle, float sweepAngle, int thickness)
		{
			// stripes
			int w = width - thickness * 2, h = height - thickness * 2 ;
			int lm = Math.Min(width, height);
			float s = sweepAngle / lm;
			SolidBrush br = new SolidBrush(contrastColor);
			for (int i = 0; i < lm; i++)
			{
				br.Color = MixColors2(contrastColor, Color, (float)i/(lm-1));
				if (thickness > 0 && w > 0 && h > 0)
				{
					GraphicsPath gp = new GraphicsPath();
					gp.AddArc(x, y, width, height, startAngle + s * i - 0.5f, s + 0.5f);
					// The outer arc is reversed before the inner arc is appended so the two join
					// into one closed wedge of the ring.
					gp.Reverse();
					if (isInverted)
					{
						// inverted drawing
						if (startAngle > 180)
						{
							gp.AddArc(x - thickness, y + thickness, width, height, startAngle + s * i - 0.5f, s + 0.5f);
						}
						else
						{
							gp.AddArc(x + thickness, y - thickness, width, height, startAngle + s * i - 0.5f, s + 0.5f);
						}
					}
					else
					{
						gp.AddArc(x + thickness, y + thickness, w, h, startAngle + s * i - 0.5f, s + 0.5f);
					}
					// add stripe
					g.FillPath(br, gp);
					gp.Dispose();
				}
				else
				{
					// With no band left between outer and inner arc, a solid pie slice is painted
					// instead.
					g.FillPie(br, x, y, width, height, startAngle + s * i - 0.5f, s + 0.5f);
				}
			}
			br.Dispose();
		}

		//-------------------------------------------------------------------
		#region ** inner class Smoother
		/// <summary>
		/// Smoother objects are used to set the SmoothMode of the graphics objects used for drawing.			
		/// </summary>
		protected internal class Smoother : IDisposable
		{
			// Private constructor
			private Smoother()
			{
			}

			// Private member variables
			private Graphics _g;
			private SmoothingMode _sm = SmoothingMode.AntiAlias;

			// Public constructor
			public Smoother(Graphics g)
			{
				_g = g;
				// Remembers the caller's mode so Dispose can restore it; use it in a using block
				// around anti-aliased drawing.
				_sm = g.SmoothingMode;
				if (_sm != SmoothingMode.AntiAlias)
				{
					g.SmoothingMode = SmoothingMode.AntiAlias;
				}
			}

			// Public method
			public void Dispose()
			{
				// If the smoothing mode has been changed
				if (_sm != SmoothingMode.AntiAlias)
				{
					// Restores only when the constructor changed the mode.
					_g.SmoothingMode = _sm;
				}
			}
		}
		#endregion
	}
}
