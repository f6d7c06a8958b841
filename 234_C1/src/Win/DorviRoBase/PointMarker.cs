/*
 * Draws chart point markers of a chosen shape, size and colour onto a Graphics, keeping its pens,
 * brush and vertex offsets between calls. DrawMarker picks a shape routine from MarkerShape. Each
 * routine first calls PrepareDrawing, which stops on an empty shape or zero size, creates any
 * missing pen or brush, and maps the point through the optional matrix. A routine builds its
 * offsets around the origin once and reuses them until the size, shape or transform setter clears
 * them; Extent reports the span computed at that time. Setters dispose the cached GDI objects they
 * invalidate, and ReleaseResources disposes all of them.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace C1.Win.DorviRoBase
{
	#region Class PointMarker

	/// <summary>
	/// Zusammenfassung für Markierung.
	/// </summary>
	internal class PointMarker
	{
		#region Felder -------------------------------------------------------------------------------------

		/// <summary>
		/// Private clone of the caller's transform, so later changes to the caller's Matrix do not
		/// move the markers; ReleaseResources disposes it.
		/// </summary>
		private Matrix matrix = null;

		private Color fillColor;
		private int markerSize;
		private MarkerShape markerShape;
		/// <summary>
		/// Starts equal to markerSize; a shape routine overwrites it with the full drawn span,
		/// including half the pen width, when it rebuilds points.
		/// </summary>
		private int extent;
		private Brush fillBrush;
		private Pen pen;
		private Pen outlinePen;
		/// <summary>
		/// Vertex offsets relative to the marker centre; null means the next draw call rebuilds
		/// them. DrawMarker fixes the triangle's inverted flag by shape, and a change of shape
		/// clears this cache, so a cached triangle always matches its orientation.
		/// </summary>
		private Point[] points = null;

		private const float Sqrt2 = 1.4142135f;
		private const float Sqrt2Half = 0.70710677f;
		private const float Sqrt3 = 1.7320508f;
		/// <summary>
		/// Tan30 scales the triangle's half-width; Tan30DivTan60 (one third) scales its height.
		/// </summary>
		private const float Tan30 = 0.57735026f;	//	Tan30
		private const float Tan30DivTan60 = 0.33333334f; //	Tan30 / Tan60
		#endregion

		#region Konstruktoren ------------------------------------------------------------------------------

		/// <summary>
		/// Shared by all constructors; extent starts at the plain size until the first draw
		/// computes the real span.
		/// </summary>
		private void Initialize(MarkerShape shape, Color color, int size, Matrix transform)
		{
			markerShape = shape;
			fillColor = color;
			markerSize = size;
			extent = size;
			if (transform == null)
			{
				matrix = null;
			}
			else
			{
				matrix = (Matrix) transform.Clone();
			}
		}

		/// <summary>
		/// The transform is disposed as well, so Transform reads null afterwards, while the pens
		/// and brush are rebuilt by PrepareDrawing on the next draw.
		/// </summary>
		public void ReleaseResources()
		{
			if (matrix != null)
			{
				matrix.Dispose();
				matrix = null;
			}
			if (fillBrush != null)
			{
				fillBrush.Dispose();
				fillBrush = null;
			}
			if (pen != null)
			{
				pen.Dispose();
				pen = null;
			}
			if (outlinePen != null)
			{
				outlinePen.Dispose();
				outlinePen = null;
			}
		}
		private Color outlineColor = Color.Empty;
		private int outlineWidth = 1;

		/// <summary>
		/// With no shape and size 0, PrepareDrawing returns false, so this marker draws nothing
		/// until its shape and size are set.
		/// </summary>
		public PointMarker()
		{
			this.Initialize(MarkerShape.None, Color.Black, 0, null);
		}

		public PointMarker(MarkerShape shape, Color color, int size)
		{
			this.Initialize(shape, color, size, null);
		}

		public PointMarker(MarkerShape shape, Color color, int size, Matrix transform)
		{
			this.Initialize(shape, color, size, transform);
		}

		#endregion

		#region Eigenschaften ------------------------------------------------------------------------------

		internal int RoundToInt(float value)
		{
			return ChartDrawing.RoundToInt(value);
		}

		internal int RoundToInt(double value)
		{
			return ChartDrawing.RoundToInt(value);
		}

		/// <summary>
		/// Gibt die Farbe der Markierung an.
		/// </summary>
		public Color FillColor
		{
			get
			{
				return fillColor;
			}
			set
			{
				// The main pen and the fill brush both take fillColor, so both are discarded for
				// PrepareDrawing to rebuild; assigning the same colour keeps them.
				if (! fillColor.Equals(value))
				{
					if (fillBrush != null)
					{
						fillBrush.Dispose();
						fillBrush = null;
					}
					if (pen != null)
					{
						pen.Dispose();
						pen = null;
					}
				}
				fillColor = value;
			}
		}


		public Color OutlineColor
		{
			get
			{
				return outlineColor;
			}
			set
			{
				// The outline pen is retinted in place rather than recreated, or disposed when the
				// colour becomes empty; if none exists yet PrepareDrawing builds it from outlineColor.
				if (! outlineColor.Equals(value))
				{
					if (outlinePen != null)
					{
						if (value.IsEmpty)
						{
							outlinePen.Dispose();
							outlinePen = null;
						}
						else
						{
							outlinePen.Color = value;
						}
					}
				}
				outlineColor = value;
			}
		}

		public int OutlineWidth
		{
			get
			{
				return outlineWidth;
			}
			set
			{
				// A live outline pen is resized in place; DrawMarker later limits the stored width
				// to the marker size.
				if (outlineWidth != value)
				{
					if (outlinePen != null)
					{
						outlinePen.Width = value;
					}
				}
				outlineWidth = value;
			}
		}

		/// <summary>
		/// Gibt die Größe der Markierung in Pixel an.
		/// </summary>
		public int MarkerSize
		{
			get
			{
				return markerSize;
			}
			set
			{
				// The main pen's width depends on the size, so the pen and the cached points are
				// dropped, and extent falls back to the plain size until the next draw.
				if (markerSize != value)
				{
					points = null;
					if (pen != null)
					{
						pen.Dispose();
						pen = null;
					}
				}
				markerSize = value;
				extent = markerSize;
			}
		}

		/// <summary>
		/// Gibt die Art der Markierung an.
		/// </summary>
		public MarkerShape MarkerShape
		{
			get
			{
				return markerShape;
			}
			set
			{
				if (markerShape != value)
				{
					points = null;
				}
				markerShape = value;
			}
		}

		/// <summary>
		/// Gibt das Matrix-Objekt an, auf das die Markierung angewendet wird.
		/// </summary>
		public Matrix Transform
		{
			get
			{
				return matrix;
			}
			set
			{
				// Any change of transform clears the cached points; the getter returns the
				// internal clone, not the object that was assigned.
				if (value == null)
				{
					matrix = null;
				}
				else
				{
					matrix = (Matrix) value.Clone();
				}
				points = null;
			}
		}

		#endregion

		#region Funktionen --------------------------------------------------------------------------

		/// <summary>
		/// Pen width is 1 below size 10, and size / 10 (integer division) from there on, so size 25
		/// gives width 2. The outline pen is created only for a non-empty outline colour. The ref
		/// point comes back mapped through the matrix.
		/// </summary>
		private bool PrepareDrawing(ref PointF point)
		{
			if (markerShape == MarkerShape.None
				|| markerSize == 0)
			{
				return false;
			}
			if (pen == null)
			{
				int penWidth = 1;

				if (markerSize >= 10)
				{
					penWidth = markerSize / 10;
				}
				pen = new Pen(fillColor, (float) penWidth);
			}

			if (fillBrush == null)
			{
				fillBrush = new SolidBrush(fillColor);
			}

			if ((! outlineColor.IsEmpty)
				&& (outlinePen == null))
			{
				outlinePen = new Pen(outlineColor, outlineWidth);
			}
			
			if (matrix != null)
			{
				PointF[] arrPoints = new PointF[] {point};
				matrix.TransformPoints(arrPoints);
				point = arrPoints[0];
			}
			return true;
		}


		/// <summary>
		/// Works on a clone so the cached offsets stay relative to the origin; the centre is
		/// rounded with Math.Round's default to-even rule, so (12.6, 7.2) plus offset (-3, 0) gives
		/// (10, 7).
		/// </summary>
		private Point[] OffsetPoints(PointF point)
		{
			Point[] result = (Point[]) points.Clone();

			for (int index = 0; index < result.Length; index++)
			{
				result[index].X += (int) Math.Round((double)point.X, 0);
				result[index].Y += (int) (Math.Round((double)point.Y, 0));
			}
			return result;
		}

		internal void DrawEllipse(Graphics g, PointF point, bool filled)
		{
			if (this.PrepareDrawing(ref point))
			{
				if (points == null)
				{
                    // half is the size divided by two and rounded up, because + binds before >>:
                    // size 7 gives 4. points[0] is the top-left offset, while points[1] holds the
                    // width and height (2 * half = 8), not a corner.
                    int half = markerSize + 1 >> 1;
                    points = new Point[] { new Point(-half, -half), new Point(half + half, half + half) };
					extent = 2 * half + RoundToInt(pen.Width / 2);
				}

				int x0 = (int) Math.Round((double) point.X, 0);
				int y0 = (int) Math.Round((double) point.Y, 0);
				
				// With no outline, the border is stroked before the fill, so the fill covers the
				// inner half of the stroke. With an outline, the fill comes first and the outline
				// pen is drawn Outset, then reset to Center.
				if (outlinePen == null)
				{
					g.DrawEllipse(pen, points[0].X + x0, points[0].Y + y0, points[1].X, points[1].Y);
				}
				if (filled)
				{
					g.FillEllipse(fillBrush, points[0].X + x0, points[0].Y + y0, points[1].X, points[1].Y);
				}
				if (outlinePen != null)
				{
					outlinePen.Alignment = System.Drawing.Drawing2D.PenAlignment.Outset;
					g.DrawEllipse(outlinePen, points[0].X + x0, points[0].Y + y0, points[1].X, points[1].Y);
					outlinePen.Alignment = System.Drawing.Drawing2D.PenAlignment.Center;
				}
			}
		}

		internal void DrawRectangle(Graphics g, PointF point, bool filled)
		{
			if (this.PrepareDrawing(ref point))
			{
				if (points == null)
				{
                    int half = markerSize + 1 >> 1;
                    // Same bounding-box layout as the ellipse: points[1] is the width and height,
                    // not the opposite corner.
                    points = new Point[] { new Point(-half, -half), new Point(half + half, half + half) };
					extent = 2 * half + RoundToInt(pen.Width / 2);
				}

				int x0 = (int) Math.Round((double) point.X, 0);
				int y0 = (int) Math.Round((double) point.Y, 0);
				
				if (outlinePen == null)
				{
					g.DrawRectangle(pen, points[0].X + x0, points[0].Y + y0, points[1].X, points[1].Y);
				}
				if (filled)
				{
					g.FillRectangle(fillBrush, points[0].X + x0, points[0].Y + y0, points[1].X, points[1].Y);
				}
				if (outlinePen != null)
				{
					outlinePen.Alignment = System.Drawing.Drawing2D.PenAlignment.Outset;
					g.DrawRectangle(outlinePen, points[0].X + x0, points[0].Y + y0, points[1].X, points[1].Y);
					outlinePen.Alignment = System.Drawing.Drawing2D.PenAlignment.Center;
				}
			}
		}

		internal void DrawDiamond(Graphics g, PointF point, bool filled)
		{
			if (this.PrepareDrawing(ref point))
			{
				if (points == null)
				{
                    int half = markerSize + 1 >> 1;
                    // Four vertices on the axes at distance half, for example size 10 gives
                    // (0,-5), (5,0), (0,5), (-5,0).
                    points = new Point[] { new Point(0, -half), new Point(half, 0), new Point(0, half), new Point(-half, 0) };
					extent = 2 * half + RoundToInt(pen.Width / 2);
				}

				Point[] shapePoints = OffsetPoints(point);
				if (outlinePen == null)
				{
					g.DrawPolygon(pen, shapePoints);
				}
				if (filled)
				{
					g.FillPolygon(fillBrush, shapePoints);
				}
				if (outlinePen != null)
				{
					outlinePen.Alignment = System.Drawing.Drawing2D.PenAlignment.Outset;
					g.DrawPolygon(outlinePen, shapePoints);
					outlinePen.Alignment = System.Drawing.Drawing2D.PenAlignment.Center;
				}
			}
		}

		internal void DrawVerticalBar(Graphics g, PointF point)
		{
			if (this.PrepareDrawing(ref point))
			{
				if (points == null)
				{
					int half = markerSize + 1 >> 1;
					points = new Point[] {new Point(0, -half), new Point(0, half)};
					extent = 2 * half + RoundToInt(pen.Width / 2);
				}

				Point[] shapePoints = OffsetPoints(point);

				// With an outline, a wider square-capped stroke is drawn first as a border, then
				// the bar itself is drawn on top with square caps.
				if (outlinePen != null)
				{
					this.DrawOutlineLines(g, shapePoints);
					this.DrawCapLines(g, shapePoints);
				}
				else
				{
					g.DrawLines(pen, shapePoints);
				}
			}
		}

		internal void DrawHorizontalBar(Graphics g, PointF point)
		{
			if (this.PrepareDrawing(ref point))
			{
				if (points == null)
				{
					int half = markerSize + 1 >> 1;
					points = new Point[] {new Point(-half, 0), new Point(half, 0)};
					extent = 2 * half + RoundToInt(pen.Width / 2);
				}

				Point[] shapePoints = OffsetPoints(point);

				if (outlinePen != null)
				{
					this.DrawOutlineLines(g, shapePoints);
					this.DrawCapLines(g, shapePoints);
				}
				else
				{
					g.DrawLines(pen, shapePoints);
				}
			}
		}

		internal void DrawPlus(Graphics g, PointF point)
		{
			if (this.PrepareDrawing(ref point))
			{
				if (points == null)
				{
					int half = markerSize + 1 >> 1;
					// Two pairs of end points, one for the horizontal arm and one for the vertical
					// arm.
					points = new Point[] {new Point(-half, 0), new Point(half, 0), new Point(0, -half), new Point(0, half)};
					extent = 2 * half + RoundToInt(pen.Width / 2);
				}

				Point[] shapePoints = OffsetPoints(point);

				if (outlinePen != null)
				{
					this.DrawOutlineLines(g, shapePoints[0], shapePoints[1]);
					this.DrawOutlineLines(g, shapePoints[2], shapePoints[3]);

					// Square caps extend each arm by half the pen width, like the outline underlay
					// beneath it; the caps are set back to Flat afterwards because every shape
					// shares this pen.
					pen.StartCap = System.Drawing.Drawing2D.LineCap.Square;
					pen.EndCap = System.Drawing.Drawing2D.LineCap.Square;

					g.DrawLine(pen, shapePoints[0], shapePoints[1]);
					g.DrawLine(pen, shapePoints[2], shapePoints[3]);

					pen.StartCap = System.Drawing.Drawing2D.LineCap.Flat;
					pen.EndCap = System.Drawing.Drawing2D.LineCap.Flat;
				}
				else
				{
					g.DrawLine(pen, shapePoints[0], shapePoints[1]);
					g.DrawLine(pen, shapePoints[2], shapePoints[3]);
				}
			}
		}

		internal void DrawCross(Graphics g, PointF point)
		{
			if (this.PrepareDrawing(ref point))
			{
				if (points == null)
				{
					// Diagonal ends are scaled by the square root of one half so each arm reaches
					// about half the size from the centre, and the result is truncated: size 10
					// gives half 5, then (int)3.54 = 3, so the ends are at ±3.
					int half = (int)(0.70710677f * ((markerSize + 1 >> 1)));
					points = new Point[] {new Point(-half, -half), new Point(half, half), new Point(-half, half), new Point(half, -half)};
					extent = 2 * half + RoundToInt(pen.Width / 2);
				}

				Point[] shapePoints = OffsetPoints(point);

				if (outlinePen != null)
				{
					this.DrawOutlineLines(g, shapePoints[0], shapePoints[1]);
					this.DrawOutlineLines(g, shapePoints[2], shapePoints[3]);

					pen.StartCap = System.Drawing.Drawing2D.LineCap.Square;
					pen.EndCap = System.Drawing.Drawing2D.LineCap.Square;

					g.DrawLine(pen, shapePoints[0], shapePoints[1]);
					g.DrawLine(pen, shapePoints[2], shapePoints[3]);

					pen.StartCap = System.Drawing.Drawing2D.LineCap.Flat;
					pen.EndCap = System.Drawing.Drawing2D.LineCap.Flat;
				}
				else
				{
					g.DrawLine(pen, shapePoints[0], shapePoints[1]);
					g.DrawLine(pen, shapePoints[2], shapePoints[3]);
				}
			}
		}

		internal void DrawAsterisk(Graphics g, PointF point)
		{
			if (this.PrepareDrawing(ref point))
			{
				if (points == null)
				{
					int half = markerSize + 1 >> 1;
					// The diagonal arms are rounded with RoundToInt, while DrawCross truncates its
					// diagonal.
					int diagonal = this.RoundToInt(half * 0.70710677f);
					points = new Point[] 
							{new Point(-half, 0), new Point(half, 0),
								new Point(0, -half), new Point(0, half),
								new Point(-diagonal, -diagonal), new Point(diagonal, diagonal), 
								new Point(-diagonal, diagonal), new Point(diagonal, -diagonal)};
					extent = 2 * half + RoundToInt(pen.Width / 2);
				}

				Point[] shapePoints = OffsetPoints(point);

				if (outlinePen != null)
				{
					this.DrawOutlineLines(g, shapePoints[0], shapePoints[1]);
					this.DrawOutlineLines(g, shapePoints[2], shapePoints[3]);
					this.DrawOutlineLines(g, shapePoints[4], shapePoints[5]);
					this.DrawOutlineLines(g, shapePoints[6], shapePoints[7]);

					pen.StartCap = System.Drawing.Drawing2D.LineCap.Square;
					pen.EndCap = System.Drawing.Drawing2D.LineCap.Square;

					g.DrawLine(pen, shapePoints[0], shapePoints[1]);
					g.DrawLine(pen, shapePoints[2], shapePoints[3]);
					g.DrawLine(pen, shapePoints[4], shapePoints[5]);
					g.DrawLine(pen, shapePoints[6], shapePoints[7]);

					pen.StartCap = System.Drawing.Drawing2D.LineCap.Flat;
					pen.EndCap = System.Drawing.Drawing2D.LineCap.Flat;
				}
				else
				{
					g.DrawLine(pen, shapePoints[0], shapePoints[1]);
					g.DrawLine(pen, shapePoints[2], shapePoints[3]);
					g.DrawLine(pen, shapePoints[4], shapePoints[5]);
					g.DrawLine(pen, shapePoints[6], shapePoints[7]);
				}
			}
		}

		internal void DrawTriangle(Graphics g, PointF point, bool filled, bool inverted)
		{
			if (this.PrepareDrawing(ref point))
			{
				if (points == null)
				{
					// The apex sits at -2·height and the base at +height, so the triangle's
					// centroid falls on the marker centre. Inverting negates height, which flips
					// the apex below the base.
					int height = this.RoundToInt(markerSize * Tan30DivTan60 + 0.5);
					int width = this.RoundToInt(markerSize * Tan30 + 0.5);
					if (inverted)
					{
						height = -height;
					}

					points = new Point[] 
							{new Point(0, -(height + height)),
								 new Point(width, height),
								 new Point(-width, height)};
					extent = 3 * height + RoundToInt(pen.Width / 2);
				}

				Point[] shapePoints = OffsetPoints(point);
				if (outlinePen == null)
				{
					g.DrawPolygon(pen, shapePoints);
				}
				if (filled)
				{
					g.FillPolygon(fillBrush, shapePoints);
				}
				if (outlinePen != null)
				{
					outlinePen.Alignment = System.Drawing.Drawing2D.PenAlignment.Outset;
					g.DrawPolygon(outlinePen, shapePoints);
					outlinePen.Alignment = System.Drawing.Drawing2D.PenAlignment.Center;
				}
			}
		}

		internal int Extent
		{
			get
			{
				return extent;
			}
		}

		public void DrawMarker(Graphics g, PointF point)
		{
			// This writes the stored field, so OutlineWidth reads back the limited value
			// afterwards.
			if (outlineWidth > markerSize)
			{
				outlineWidth = markerSize;
			}
			
			// Shapes not listed here, such as None, draw nothing.
			switch (markerShape)
			{
				case MarkerShape.Box:
					DrawRectangle(g, point, true);
					break;

				case MarkerShape.Dot:
					DrawEllipse(g, point, true);
					break;

				case MarkerShape.Circle:
					DrawEllipse(g, point, false);
					break;

				case MarkerShape.Triangle:
					DrawTriangle(g, point, true, false);
					break;

				case MarkerShape.InvertedTriangle:
					DrawTriangle(g, point, true, true);
					break;

				case MarkerShape.OpenTriangle:
					DrawTriangle(g, point, false, false);
					break;

				case MarkerShape.OpenInvertedTriangle:
					DrawTriangle(g, point, false, true);
					break;

				case MarkerShape.Square:
					DrawRectangle(g, point, false);
					break;

				case MarkerShape.Star:
					DrawAsterisk(g, point);
					break;

				case MarkerShape.OpenDiamond:
					DrawDiamond(g, point, false);
					break;

				case MarkerShape.Diamond:
					DrawDiamond(g, point, true);
					break;

				case MarkerShape.VerticalLine:
					DrawVerticalBar(g, point);
					break;

				case MarkerShape.HorizontalLine:
					DrawHorizontalBar(g, point);
					break;

				case MarkerShape.Cross:
					DrawPlus(g, point);
					break;

				case MarkerShape.DiagonalCross:
					DrawCross(g, point);
					break;
			}
		}

		public void DrawMarker(Graphics g, Point point)
		{
			// The integer point converts implicitly to PointF.
			PointF pointF = new Point(point.X, point.Y);
			DrawMarker(g, pointF);
		}

		internal void DrawOutlineLines(Graphics g, Point[] linePoints)
		{
			// The outline stroke is widened to twice the outline width plus the main pen width, so
			// it shows the outline width on each side of the line: outline 1 with pen 2 gives 4.
			// The width and caps are then restored.
			float width = outlinePen.Width;
			outlinePen.StartCap = System.Drawing.Drawing2D.LineCap.Square;
			outlinePen.EndCap = System.Drawing.Drawing2D.LineCap.Square;

			outlinePen.Width = width * 2 + pen.Width;
			g.DrawLines(outlinePen, linePoints);
			outlinePen.Width = width;

			outlinePen.StartCap = System.Drawing.Drawing2D.LineCap.Flat;
			outlinePen.EndCap = System.Drawing.Drawing2D.LineCap.Flat;
		}

		internal void DrawOutlineLines(Graphics g, Point start, Point end)
		{
			this.DrawOutlineLines(g, new Point[] {start, end});
		}

		/// <summary>
		/// Draws the main line with square caps so its ends extend the same way as the outline
		/// underlay, then resets the caps to Flat.
		/// </summary>
		internal void DrawCapLines(Graphics g, Point[] linePoints)
		{
			pen.StartCap = System.Drawing.Drawing2D.LineCap.Square;
			pen.EndCap = System.Drawing.Drawing2D.LineCap.Square;
			g.DrawLines(pen, linePoints);
			pen.StartCap = System.Drawing.Drawing2D.LineCap.Flat;
			pen.EndCap = System.Drawing.Drawing2D.LineCap.Flat;
		}

		internal void DrawCapLines(Graphics g, Point start, Point end)
		{
			this.DrawCapLines(g, new Point[] {start, end});
		}
		#endregion
	}

	#endregion
}
