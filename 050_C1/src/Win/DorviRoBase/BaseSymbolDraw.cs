/*
 * Draws chart marker symbols (boxes, circles, triangles, diamonds, lines, crosses, stars) centred
 * on a point with GDI+. Pens, the brush and the shape's vertex offsets are created lazily on the
 * first draw and cached. The property setters dispose or clear these caches when the colour, size,
 * shape or transform changes. When Color2 is set, a second pen draws an outer border: outside
 * closed shapes, or as a wider halo under line shapes. Draw picks the routine for the current
 * shape. Every routine runs drawPrep first, which builds the GDI objects and maps the centre
 * through the optional transform.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace C1.Win.DorviRoBase
{
	internal class baseSymbolDraw
	{
		private System.Drawing.Drawing2D.Matrix m_transform;
		private SymbolShapeEnum m_SymbolShape;
		private Color m_color;
		/// <summary>
		/// Empty means no border; drawPrep creates m_pen2 only when this is non-empty.
		/// </summary>
		private Color m_color2 = Color.Empty;
		/// <summary>
		/// Nominal symbol size in pixels, used as the diameter or height of the shape.
		/// </summary>
		private int m_size;
		/// <summary>
		/// Border pen width; Draw caps it at m_size before drawing.
		/// </summary>
		private int m_size2 = 1;
		/// <summary>
		/// Size the last built shape actually covers, including half the main pen width; it is
		/// reset to m_size whenever Size is set.
		/// </summary>
		private int m_actualSize;
		private Brush m_brush;
		private Pen m_pen;
		private Pen m_pen2;
		/// <summary>
		/// Vertex offsets relative to the symbol centre; null means they must be rebuilt by the
		/// next draw call.
		/// </summary>
		private Point[] m_points;
		const float Sqrt2 = 1.4142135f;
		const float divSqrt2 = 0.70710677f;
		const float Sqrt3 = 1.7320508f;
		const float divSqrt3 = 0.57735026f;
		const float div3 = 0.33333334f;

		public baseSymbolDraw()
		{
			init(SymbolShapeEnum.None, Color.Black, 0, null);
		}

		public baseSymbolDraw(SymbolShapeEnum type, Color color, int size)
		{
			init(type, color, size, null);
		}

		public baseSymbolDraw(SymbolShapeEnum type, Color color, int size, Matrix transform)
		{
			init(type, color, size, transform);
		}
		
		private void init(SymbolShapeEnum type, Color color, int size, Matrix transform)
		{
			m_SymbolShape = type;
			m_color = color; 
			m_size = size;
			m_actualSize = size;
			// The matrix is cloned, so later changes to the caller's matrix do not affect this
			// symbol.
			if (transform != null)
				m_transform = transform.Clone();
			else
				m_transform = null;
		}

		public void Dispose()
		{
			if (m_transform != null)
			{
				m_transform.Dispose();
				m_transform = null;
			}

			if (m_brush != null)
			{
				m_brush.Dispose();
				m_brush = null;
			}

			if (m_pen != null)
			{
				m_pen.Dispose();
				m_pen = null;
			}

			if (m_pen2 != null)
			{
				m_pen2.Dispose();
				m_pen2 = null;
			}
		}

		internal int asInt(float fval)
		{
			return baseChartUtils.AsInt(fval);
		}

		internal int asInt(double fval)
		{
			return baseChartUtils.AsInt(fval);
		}

		public Color Color
		{
			get { return m_color; }
			set
			{
				if (!m_color.Equals(value))
				{
					// The brush and main pen both carry the colour, so they are dropped here and
					// recreated by drawPrep with the new colour.
					if (m_brush != null)
					{
						m_brush.Dispose();
						m_brush = null;
					}
					if (m_pen != null)
					{
						m_pen.Dispose();
						m_pen = null;
					}
				}
				m_color = value;
			}
		}

		public Color Color2
		{
			get { return m_color2; }
			set
			{
				// If the border pen already exists, it is updated in place, or disposed when the
				// colour becomes Empty; if it does not exist yet, drawPrep creates it on demand.
				if (!m_color2.Equals(value) && m_pen2 != null)
				{
					if (value.IsEmpty)
					{
						m_pen2.Dispose();
						m_pen2 = null;
					}
					else
						m_pen2.Color = value;
				}
				m_color2 = value;
			}
		}

		public int Size2
		{
			get { return m_size2; }
			set
			{
				if (m_size2 != value && m_pen2 != null)
				{
					m_pen2.Width = (float)value;
				}
				m_size2 = value;
			}
		}

		public int Size
		{
			get { return m_size; }
			set
			{
				if (m_size != value)
				{
					// Both the cached offsets and the main pen depend on size (the pen width is
					// size/10), so both are rebuilt on the next draw.
					m_points = null;
					if (m_pen != null)
					{
						m_pen.Dispose();
						m_pen = null;
					}
				}
				m_size = value;
				m_actualSize = m_size;
			}
		}

		public SymbolShapeEnum Type
		{
			get { return m_SymbolShape; }
			set
			{
				if (m_SymbolShape != value)
					m_points = null;
				m_SymbolShape = value;
			}
		}

		public Matrix Transform
		{
			get { return m_transform; }
			set
			{
				if (value != null)
					m_transform = value.Clone();
				else
					m_transform = null;
				m_points = null;
			}
		}

		/// <summary>
		/// Returns false for no shape or zero size, so callers draw nothing. Otherwise it builds
		/// any missing pen or brush and replaces pf with its transformed position. Main pen width
		/// is 1 below size 10, else size/10 with integer division: size 25 gives a width of 2.
		/// </summary>
		private bool drawPrep(ref PointF pf)
		{
			if (m_SymbolShape == SymbolShapeEnum.None || m_size == 0)
				return false;
			if (m_pen == null)
			{
				int penSize = 1;
				if (m_size >= 10)
					penSize = m_size / 10;
				m_pen = new Pen(m_color, (float)penSize);
			}
			if (m_brush == null)
				m_brush = new SolidBrush(m_color);
			if (!m_color2.IsEmpty && m_pen2 == null)
			{
				m_pen2 = new Pen(m_color2, (float)m_size2);
			}
			if (m_transform != null)
			{
				PointF[] tpts = new PointF[] { pf };
				m_transform.TransformPoints(tpts);
				pf = tpts[0];
			}
			return true;
		}

		private Point[] getAdjustedPoints(PointF p)
		{
			// The cached offsets are cloned so that moving them to this centre leaves the cache
			// intact for the next call.
			Point[] pfs = (Point[])m_points.Clone();
			for (int i = 0; i < pfs.Length; i++)
			{
				pfs[i].X += (int)Math.Round(p.X, 0);
				pfs[i].Y += (int)Math.Round(p.Y, 0);
			}
			return pfs;
		}

		internal void drawCircle(Graphics g, PointF p, bool fill)
		{
			if (!drawPrep(ref p))
				return;
			if (m_points == null)
			{
				// For size 7, radius = (7+1)>>1 = 4, so the ellipse's bounding box starts at
				// (-4,-4) from the centre.
				int radius = (m_size + 1) >> 1;
				// The second entry holds the bounding box width and height (2*radius), not a
				// corner point.
				m_points = new Point[] {new Point(-radius, -radius), new Point(radius + radius, radius + radius)};
				m_actualSize = 2 * radius + asInt(m_pen.Width / 2);
			}
			int cx = (int)Math.Round(p.X, 0);
			int cy = (int)Math.Round(p.Y, 0);
			// With a border pen, the thin main outline is skipped; the shape is filled and then
			// outlined only by the border pen.
			if(m_pen2==null)
				g.DrawEllipse(m_pen, m_points[0].X + cx, m_points[0].Y + cy, m_points[1].X, m_points[1].Y);
			if ( fill )
				g.FillEllipse(m_brush, m_points[0].X + cx, m_points[0].Y + cy, m_points[1].X, m_points[1].Y);
			if (m_pen2 != null)
			{
				// Outset keeps the border outside the filled area. Alignment is reset afterwards
				// because the pen is cached and shared by all shapes.
				m_pen2.Alignment = PenAlignment.Outset;
				g.DrawEllipse(m_pen2, m_points[0].X + cx, m_points[0].Y + cy, m_points[1].X, m_points[1].Y);
				m_pen2.Alignment = PenAlignment.Center;
			}
		}
		internal void drawSquare(Graphics g, PointF p, bool fill)
		{
			if (!drawPrep(ref p))
				return;
			if (m_points == null)
			{
				int radius = (m_size + 1) >> 1;
				m_points = new Point[] {new Point(-radius, -radius), new Point(radius + radius, radius + radius)};
				m_actualSize = 2 * radius + asInt(m_pen.Width / 2);
			}
			int cx = (int)Math.Round(p.X, 0);
			int cy = (int)Math.Round(p.Y, 0);
			if (m_pen2 == null)
				g.DrawRectangle(m_pen, m_points[0].X + cx, m_points[0].Y + cy, m_points[1].X, m_points[1].Y);
			if (fill)
				g.FillRectangle(m_brush, m_points[0].X + cx, m_points[0].Y + cy, m_points[1].X, m_points[1].Y);
			if (m_pen2 != null)
			{
				m_pen2.Alignment = PenAlignment.Outset;
				g.DrawRectangle(m_pen2, m_points[0].X + cx, m_points[0].Y + cy, m_points[1].X, m_points[1].Y);
				m_pen2.Alignment = PenAlignment.Center;
			}
		}
		internal void drawDiamond(Graphics g, PointF p, bool fill)
		{
			if (!drawPrep(ref p))
				return;
			if (m_points == null)
			{
				int radius = (m_size + 1) >> 1;
				// Vertices are top, right, bottom and left at radius from the centre, drawn as a
				// closed polygon.
				m_points = new Point[] {new Point(0, -radius), new Point(radius, 0), new Point(0, radius), new Point(-radius, 0)};
				m_actualSize = 2 * radius + asInt(m_pen.Width / 2);
			}
			Point[] pfs = getAdjustedPoints(p);

			if (m_pen2 == null)
				g.DrawPolygon(m_pen, pfs);
			if (fill)
				g.FillPolygon(m_brush, pfs);

			if (m_pen2 != null)
			{
				m_pen2.Alignment = PenAlignment.Outset; ;
				g.DrawPolygon(m_pen2, pfs);
				m_pen2.Alignment = PenAlignment.Center;
			}
		}
		internal void drawVerticalLine(Graphics g, PointF p)
		{
			if (!drawPrep(ref p))
				return;
			if (m_points == null)
			{
				int radius = (m_size + 1) >> 1;
				m_points = new Point[] {new Point(0, -radius), new Point(0, radius)};
				m_actualSize = 2 * radius + asInt(m_pen.Width / 2);
			}
			Point[] pfs = getAdjustedPoints(p);

			// For lines, the border is a wider halo drawn first; the main line is then drawn on
			// top with square caps so both ends are covered.
			if (m_pen2 != null)
			{
				DrawOutlineLines(g, pfs);
				DrawLinesWithSquareCaps(g, pfs);
			}
			else
				g.DrawLines(m_pen, pfs);
		}
		internal void drawHorizontalLine(Graphics g, PointF p)
		{
			if (!drawPrep(ref p))
				return;
			if (m_points == null)
			{
				int radius = (m_size + 1) >> 1;
				m_points = new Point[] {new Point(-radius, 0), new Point(radius, 0)};
				m_actualSize = 2 * radius + asInt(m_pen.Width / 2);
			}
			Point[] pfs = getAdjustedPoints(p);

			if (m_pen2 != null)
			{
				DrawOutlineLines(g, pfs);
				DrawLinesWithSquareCaps(g, pfs);
			}
			else
				g.DrawLines(m_pen, pfs);
		}
		internal void drawCross(Graphics g, PointF p)
		{
			if (!drawPrep(ref p))
				return;
			if (m_points == null)
			{
				int radius = (m_size + 1) >> 1;
				m_points = new Point[] {new Point(-radius, 0), new Point(radius, 0), new Point(0, -radius), new Point(0, radius)};
				m_actualSize = 2 * radius + asInt(m_pen.Width / 2);
			}
			Point[] pfs = getAdjustedPoints(p);

			if (m_pen2 != null)
			{
				DrawOutlineLine(g, pfs[0], pfs[1]);
				DrawOutlineLine(g, pfs[2], pfs[3]);

				// Square caps make the main strokes reach the same ends as the square-capped halo.
				// The caps are restored to Flat because the pen is cached.
				m_pen.StartCap = LineCap.Square;
				m_pen.EndCap = LineCap.Square;
				g.DrawLine(m_pen, pfs[0], pfs[1]);
				g.DrawLine(m_pen, pfs[2], pfs[3]);
				m_pen.StartCap = LineCap.Flat;
				m_pen.EndCap = LineCap.Flat;
			}
			else
			{
				g.DrawLine(m_pen, pfs[0], pfs[1]);
				g.DrawLine(m_pen, pfs[2], pfs[3]);
			}
		}
		internal void drawDiagCross(Graphics g, PointF p)
		{
			if (!drawPrep(ref p))
				return;
			if (m_points == null)
			{
				// The half-length is scaled by 1/√2 so the diagonal ends stay within the nominal
				// radius; the cast truncates, so size 10 gives 5*0.7071 = 3.53, which becomes 3.
				int radius = (int)(((m_size + 1) >> 1) * divSqrt2);
				m_points = new Point[] {new Point(-radius, -radius), new Point(radius, radius), new Point(-radius, radius), new Point(radius, -radius)};
				m_actualSize = 2 * radius + asInt(m_pen.Width / 2);
			}
			Point[] pfs = getAdjustedPoints(p);
			if (m_pen2 != null)
			{
				DrawOutlineLine(g, pfs[0], pfs[1]);
				DrawOutlineLine(g, pfs[2], pfs[3]);

				m_pen.StartCap = LineCap.Square;
				m_pen.EndCap = LineCap.Square;
				g.DrawLine(m_pen, pfs[0], pfs[1]);
				g.DrawLine(m_pen, pfs[2], pfs[3]);
				m_pen.StartCap = LineCap.Flat;
				m_pen.EndCap = LineCap.Flat;
			}
			else
			{
				g.DrawLine(m_pen, pfs[0], pfs[1]);
				g.DrawLine(m_pen, pfs[2], pfs[3]);
			}
		}
		internal void drawStar(Graphics g, PointF p)
		{
			if (!drawPrep(ref p))
				return;
			if (m_points == null)
			{
				int radius = (m_size + 1) >> 1;
				// The four diagonal arms use the same 1/√2 scaling, so all eight arm ends lie at
				// about the same distance from the centre.
				int h = asInt(radius * divSqrt2);
				m_points = new Point[] {new Point(-radius, 0), new Point(radius, 0), new Point(0, -radius), new Point(0, radius), new Point(-h, -h), new Point(h, h), new Point(-h, h), new Point(h, -h)};
				m_actualSize = 2 * radius + asInt(m_pen.Width / 2);
			}
			Point[] pfs = getAdjustedPoints(p);
			if (m_pen2 != null)
			{
				DrawOutlineLine(g, pfs[0], pfs[1]);
				DrawOutlineLine(g, pfs[2], pfs[3]);
				DrawOutlineLine(g, pfs[4], pfs[5]);
				DrawOutlineLine(g, pfs[6], pfs[7]);

				m_pen.StartCap = LineCap.Square;
				m_pen.EndCap = LineCap.Square;
				g.DrawLine(m_pen, pfs[0], pfs[1]);
				g.DrawLine(m_pen, pfs[2], pfs[3]);
				g.DrawLine(m_pen, pfs[4], pfs[5]);
				g.DrawLine(m_pen, pfs[6], pfs[7]);
				m_pen.StartCap = LineCap.Flat;
				m_pen.EndCap = LineCap.Flat;
			}
			else
			{
				g.DrawLine(m_pen, pfs[0], pfs[1]);
				g.DrawLine(m_pen, pfs[2], pfs[3]);
				g.DrawLine(m_pen, pfs[4], pfs[5]);
				g.DrawLine(m_pen, pfs[6], pfs[7]);
			}
		}
		internal void drawTriangle(Graphics g, PointF p, bool fill, bool inverted)
		{
			if (!drawPrep(ref p))
				return;
			if (m_points == null)
			{
				// h is one third of the size and w is size/√3. The apex sits at -2h and the base
				// at +h, which makes the triangle about equilateral, size tall and centred on its
				// centroid.
				int h = asInt(m_size * div3 + 0.5);
				int w = asInt(m_size * divSqrt3 + 0.5);
				// Negating h flips the apex below the centre and the base above it.
				if (inverted)
					h = -h;
				m_points = new Point[] {new Point(0, -(h + h)), new Point(w, h), new Point(-w, h)};
				m_actualSize = 3 * h + asInt(m_pen.Width / 2);
			}
			Point[] pfs = getAdjustedPoints(p);
			if (m_pen2 == null)
				g.DrawPolygon(m_pen, pfs);
			if (fill)
				g.FillPolygon(m_brush, pfs);

			if (m_pen2 != null)
			{
				m_pen2.Alignment = PenAlignment.Outset; ;
				g.DrawPolygon(m_pen2, pfs);
				m_pen2.Alignment = PenAlignment.Center;
			}
		}

		internal int actualSize { get { return m_actualSize; } }

		public void Draw(Graphics g, PointF pf)
		{
			// Caps the border width at the symbol size before any pen is built from it.
			if (m_size2 > m_size)
				m_size2 = m_size;

			switch (m_SymbolShape)
			{
				case SymbolShapeEnum.Box:
					drawSquare(g, pf, true);
					break;
				case SymbolShapeEnum.Dot:
					drawCircle(g, pf, true);
					break;
				case SymbolShapeEnum.Circle:
					drawCircle(g, pf, false);
					break;
				case SymbolShapeEnum.Tri:
					drawTriangle(g, pf, true, false);
					break;
				case SymbolShapeEnum.InvertedTri:
					drawTriangle(g, pf, true, true);
					break;
				case SymbolShapeEnum.OpenTri:
					drawTriangle(g, pf, false, false);
					break;
				case SymbolShapeEnum.OpenInvertedTri:
					drawTriangle(g, pf, false, true);
					break;
				case SymbolShapeEnum.Square:
					drawSquare(g, pf, false);
					break;
				case SymbolShapeEnum.Star:
					drawStar(g, pf);
					break;
				case SymbolShapeEnum.OpenDiamond:
					drawDiamond(g, pf, false);
					break;
				case SymbolShapeEnum.Diamond:
					drawDiamond(g, pf, true);
					break;
				case SymbolShapeEnum.VerticalLine:
					drawVerticalLine(g, pf);
					break;
				case SymbolShapeEnum.HorizontalLine:
					drawHorizontalLine(g, pf);
					break;
				case SymbolShapeEnum.Cross:
					drawCross(g, pf);
					break;
				case SymbolShapeEnum.DiagCross:
					drawDiagCross(g, pf);
					break;
			}
		}
		public void Draw(Graphics g, Point p)
		{
			PointF pf = new PointF(p.X, p.Y);
			Draw(g, pf);
		}

		internal void DrawOutlineLines(Graphics g, Point[] pfs)
		{
			// The halo width is twice the border width plus the main pen width: with border 2 and
			// main pen 1 it is 5, which leaves 2 pixels of border on each side of the main line.
			float w = m_pen2.Width;
			m_pen2.StartCap = LineCap.Square;
			m_pen2.EndCap = LineCap.Square;
			m_pen2.Width = w * 2 + m_pen.Width;
			g.DrawLines(m_pen2, pfs);
			// The width and caps are put back because m_pen2 is cached and also used with Outset
			// alignment for closed shapes.
			m_pen2.Width = w;
			m_pen2.StartCap = LineCap.Flat;
			m_pen2.EndCap = LineCap.Flat;
		}
		internal void DrawOutlineLine(Graphics g, Point pt1, Point pt2)
		{
			DrawOutlineLines(g, new Point[] { pt1, pt2 });
		}
		internal void DrawLinesWithSquareCaps(Graphics g, Point[] pfs)
		{
			m_pen.StartCap = LineCap.Square;
			m_pen.EndCap = LineCap.Square;
			g.DrawLines(m_pen, pfs);
			m_pen.StartCap = LineCap.Flat;
			m_pen.EndCap = LineCap.Flat;
		}
		internal void DrawLineWithSquareCaps(Graphics g, Point pt1, Point pt2)
		{
			DrawLinesWithSquareCaps(g, new Point[] { pt1, pt2 });
		}
	}
}
