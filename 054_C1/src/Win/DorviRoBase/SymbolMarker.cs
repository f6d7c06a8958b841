/*
 * Draws chart point markers with GDI+ at a given point, in one of several shapes. A SymbolMarker
 * keeps the style, size, colours and an optional transform; `Start` creates the pens and brush
 * only when they are missing and maps the anchor point. Each shape routine builds its outline once
 * as integer offsets around the origin, caches them in `_shape`, and shifts them to the point on
 * each draw. Property setters drop cached pens or geometry when a value changes, so the next draw
 * rebuilds them. `DrawMarker` picks the routine from the style, and `ReleaseResources` frees the
 * GDI objects.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace C1.Win.DorviRoBase
{
	internal class SymbolMarker
	{
		/// <summary>
		/// Copy of the caller's transform, applied only to the anchor point. It never scales the
		/// marker's geometry.
		/// </summary>
		Matrix _matrix;
		Color _fillColor;
		int _size, _edgeShapeSize;
		MarkerShape _style;

		/// <summary>
		/// Brush and pens are created lazily by Start and disposed when the colour, size or outline
		/// they depend on changes.
		/// </summary>
		Brush _brush;
		Pen _drawPen;
		Pen _framePen;
		/// <summary>
		/// Cached offsets for the current style and size, relative to the marker centre. Null means
		/// the next draw rebuilds them.
		/// </summary>
		Point[] _shape;
		private Color _frameColor = Color.Empty;
		private int _frameWidth = 1;

		const float Sqrt2 = 1.4142135623730951f;
		/// <summary>
		/// 1/√2, used to shorten the diagonal arms. OneThird and _Sqrt3_3 set the triangle's height
		/// and half-width.
		/// </summary>
		const float _Sqrt2_2 = 0.70710678118654757f;
		const float Sqrt3 = 1.7320508075688772f;
		const float _Sqrt3_3 = 0.5773502691896258f;
		const float OneThird = 0.33333333333333331f;

		private void Init( MarkerShape style, Color fillColor, int size, Matrix matrix)
		{
			_style = style;
			_fillColor = fillColor;
			_size = size;
			_edgeShapeSize = size;
			if (matrix == null)
			{
				_matrix = null;
			}
			else
			{
				_matrix = matrix.Clone();
			}

		}

		/// <summary>
		/// Every object is disposed and nulled. A later draw recreates the pens and brush through
		/// Start, but the transform is gone until Transform is set again.
		/// </summary>
		public void ReleaseResources()
		{
			if (_matrix != null)
			{
				_matrix.Dispose();
				_matrix = null;
			}

			if (_brush != null)
			{
				_brush.Dispose();
				_brush = null;
			}
			if (_drawPen != null)
			{
				_drawPen.Dispose();
				_drawPen = null;
			}
			if (_framePen != null)
			{
				_framePen.Dispose();
				_framePen = null;
			}
		}

		public SymbolMarker()
		{
			// Auto with size 0 makes Start return false, so this marker draws nothing until Shape
			// and Size are set.
			Init(MarkerShape.Auto, Color.Black, 0, null);
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		public SymbolMarker(MarkerShape style, Color fillColor, int size)
		{
			Init(style, fillColor, size, null);
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		public SymbolMarker(MarkerShape style, Color fillColor, int size, Matrix p)
		{
			Init(style, fillColor, size, p);
		}

		internal int ToPixels(float x)
		{ return MathUtil.RoundI(x); }

		internal int ToPixelsDouble(double x)
		{ return MathUtil.RoundI(x); }

		public Color FillColor
		{
			get { return _fillColor; }
			set
			{
				// The brush and the draw pen both carry the fill colour, so both are dropped and
				// Start rebuilds them with the new value.
				if (!_fillColor.Equals(value))
				{
					if (_brush != null)
					{
						_brush.Dispose();
						_brush = null;
					}
					if (_drawPen != null)
					{
						_drawPen.Dispose();
						_drawPen = null;
					}
				}
				_fillColor = value; 
			}
		}

		/// <summary>
		/// Frame color.
		/// </summary>
		public Color OutlineColor 
		{
			get { return _frameColor; }
			set 
			{ 
				if (!_frameColor.Equals(value))
				{
					// The outline pen is dropped; Start creates it again with the new colour
					// when one is set.
					if(_framePen != null)
					{
						_framePen.Dispose();
						_framePen = null;
					}
				}
				_frameColor = value; 
			}
		}

		/// <summary>
		/// Frame width.
		/// </summary>
		public int OutlineWidth 
		{
			get { return _frameWidth; }
			set 
			{
				if (_frameWidth != value)
				{
					// An existing frame pen is resized in place instead of being recreated.
					if(_framePen != null)
						_framePen.Width = value;
				}
				_frameWidth = value; 
			}
		}
		public int Size
		{
			get { return _size; }
			set
			{
				// The geometry depends on size, and so does the draw pen's width (size/10), so
				// both are invalidated.
				if (_size != value)
				{
					_shape = null;
					if (_drawPen != null)
					{
						_drawPen.Dispose();
						_drawPen = null;
					}
				}
				_size = value;
				// Extent falls back to the raw size until the next draw computes the real value.
				_edgeShapeSize = _size;
			}
		}
		public MarkerShape Shape
		{
			get { return _style; }
			set
			{
				if (_style != value)
				{
					_shape = null;
				}
				_style = value;
			}
		}
		public Matrix Transform
		{
			get { return _matrix; }
			set
			{
				if (value == null)
				{
					_matrix = null;
				}
				else
				{
					// The matrix is cloned, so later changes to the caller's matrix have no effect
					// here.
					_matrix = value.Clone();
				}
				_shape = null;
			}
		}
		/// <summary>
		/// Calculate some values.
		/// </summary>
		private bool Start(ref PointF p)
		{
			// Returns false for Auto or zero size, and the caller then skips drawing entirely.
			if (_style == MarkerShape.Auto || _size == 0)
			{
				return false;
			}
			if (_drawPen == null)
			{
				// The pen width grows with size: size 9 gives 1, size 25 gives 25/10 = 2.
				int step = 1;
				if(_size >= 10)
					step = _size / 10;
				_drawPen = new Pen(_fillColor, step);
			}
			if (_brush == null)
			{
				_brush = new SolidBrush(_fillColor);
			}
			// A frame pen exists only once an outline colour is set. Its presence switches every
			// shape into framed mode.
			if (_frameColor != Color.Empty && _framePen == null)
			{
				_framePen = new Pen(_frameColor, _frameWidth);
			}
			// Only the anchor point is transformed, and it is passed back through `ref` to the
			// caller.
			if (_matrix != null)
			{
				PointF[] pf = { p };
				_matrix.TransformPoints(pf);
				p = pf[0];
			}
			return true;
		}

		private Point[] OffsetShape(PointF p)
		{
			// The cache is cloned so that shifting by the rounded point never alters the stored
			// offsets.
			Point[] pt = (Point[])_shape.Clone();
			for (int i = 0; i < pt.Length; i++)
			{
				pt[i].X += (int)System.Math.Round(p.X, 0);
				pt[i].Y += (int)System.Math.Round(p.Y, 0);
			}
			return pt;
		}
		internal void DrawCircle(Graphics g, PointF p, bool fill)
		{
			if (Start(ref p))
			{
				if (_shape == null)
				{
					// The size is halved, rounding up. For size 7, s = 4, so the shape holds the
					// top-left offset (-4,-4) and an 8×8 box. The extent is 8 plus half the pen
					// width, rounded by MathUtil.RoundI.
					int s = (_size + 1) >> 1;
					_shape = new Point[] { new Point(-s, -s), new Point(s + s, s + s), };
					_edgeShapeSize = 2 * s + ToPixels(_drawPen.Width / 2f);
				}
				int x = (int)System.Math.Round(p.X, 0);
				int y = (int)System.Math.Round(p.Y, 0);
				// Without a frame, the marker's own outline is drawn in the fill colour. Filling
				// comes after it.
				if (_framePen == null)
					g.DrawEllipse(_drawPen, _shape[0].X + x, _shape[0].Y + y, _shape[1].X, _shape[1].Y);
				if (fill)
					g.FillEllipse(_brush, _shape[0].X + x, _shape[0].Y + y, _shape[1].X, _shape[1].Y);
				if (_framePen != null)
				{
					// The frame is drawn with outset alignment. Alignment is set back to Center
					// afterwards because the same pen strokes line markers.
					_framePen.Alignment = PenAlignment.Outset;
					g.DrawEllipse(_framePen, _shape[0].X + x, _shape[0].Y + y, _shape[1].X, _shape[1].Y);
					_framePen.Alignment = PenAlignment.Center;
				}
			}
		}
		internal void DrawSquare(Graphics g, PointF p, bool fill)
		{
			if (Start(ref p))
			{
				if (_shape == null)
				{
					int s = (_size + 1) >> 1;
					_shape = new Point[] { new Point(-s, -s), new Point(s + s, s + s), };
					_edgeShapeSize = 2 * s + ToPixels(_drawPen.Width / 2f);
				}
				int x = (int)System.Math.Round(p.X, 0);
				int y = (int)System.Math.Round(p.Y, 0);

				if (_framePen == null)
					g.DrawRectangle(_drawPen, _shape[0].X + x, _shape[0].Y + y, _shape[1].X, _shape[1].Y);
				if (fill)
					g.FillRectangle(_brush, _shape[0].X + x, _shape[0].Y + y, _shape[1].X, _shape[1].Y);
				if (_framePen != null)
				{
					_framePen.Alignment = PenAlignment.Outset;
					g.DrawRectangle(_framePen, _shape[0].X + x, _shape[0].Y + y, _shape[1].X, _shape[1].Y);
					_framePen.Alignment = PenAlignment.Center;
				}
			}
		}
		internal void DrawDiamond(Graphics g, PointF p, bool fill)
		{
			if (Start(ref p))
			{
				if (_shape == null)
				{
					int s = (_size + 1) >> 1;
					// Four vertices at distance s above, right, below and left of the centre.
					_shape = new Point[] { new Point(0, -s), new Point(s, 0), new Point(0, s), new Point(-s, 0), };
					_edgeShapeSize = 2 * s + ToPixels(_drawPen.Width / 2f);
				}
				Point[] pt = OffsetShape(p);

				if (_framePen == null)
					g.DrawPolygon(_drawPen, pt);
				if (fill)
					g.FillPolygon(_brush, pt);
				if (_framePen != null)
				{
					_framePen.Alignment = PenAlignment.Outset;
					g.DrawPolygon(_framePen, pt);
					_framePen.Alignment = PenAlignment.Center;
				}
			}
		}
		
		internal void DrawVerticalLine(Graphics g, PointF p)
		{
			if (Start(ref p))
			{
				if (_shape == null)
				{
					int s = (_size + 1) >> 1;
					_shape = new Point[] { new Point(0, -s), new Point(0, s), };
					_edgeShapeSize = 2 * s + ToPixels(_drawPen.Width / 2f);
				}
				Point[] pt = OffsetShape(p);
				// In framed mode, a wide frame-coloured stroke is drawn first and the fill-colour
				// stroke is drawn over it, leaving a border of frame width.
				if (_framePen != null)
				{
					DrawThickLines(g, pt);
					DrawLines(g, pt);
				}
				else
				{
					g.DrawLines(_drawPen, pt);
				}
			}
		}
		internal void DrawHorizontalLine(Graphics g, PointF p)
		{
			if (Start(ref p))
			{
				if (_shape == null)
				{
					int s = (_size + 1) >> 1;
					_shape = new Point[] { new Point(-s, 0), new Point(s, 0), };
					_edgeShapeSize = 2 * s + ToPixels(_drawPen.Width / 2f);
				}
				Point[] pt = OffsetShape(p);
				if (_framePen != null)
				{
					DrawThickLines(g, pt);
					DrawLines(g, pt);
				}
				else
				{
					g.DrawLines(_drawPen, pt);
				}
			}
		}
		internal void DrawPlus(Graphics g, PointF p)
		{
			if (Start(ref p))
			{
				if (_shape == null)
				{
					// Two arms of half-length hs, where size 10 gives hs = 5: the horizontal arm
					// is stored as points 0–1 and the vertical arm as points 2–3.
					int hs = (_size + 1) >> 1;
					_shape = new Point[] { new Point(-hs, 0), new Point(hs, 0), new Point(0, -hs), new Point(0, hs), };
					_edgeShapeSize = 2 * hs + ToPixels(_drawPen.Width / 2f);
				}
				Point[] pt = OffsetShape(p);
				if (_framePen != null)
				{
					DrawThickLine(g, pt[0], pt[1]);
					DrawThickLine(g, pt[2], pt[3]);

					// Square caps make the inner stroke reach the same ends as the frame stroke.
					// The caps are set back to Flat for later draws.
					_drawPen.StartCap = LineCap.Square;
					_drawPen.EndCap = LineCap.Square;
					g.DrawLine(_drawPen, pt[0], pt[1]);
					g.DrawLine(_drawPen, pt[2], pt[3]);
					_drawPen.StartCap = LineCap.Flat;
					_drawPen.EndCap = LineCap.Flat;
				}
				else
				{
					g.DrawLine(_drawPen, pt[0], pt[1]);
					g.DrawLine(_drawPen, pt[2], pt[3]);
				}
			}
		}
		internal void DrawCross(Graphics g, PointF p)
		{
			if (Start(ref p))
			{
				if (_shape == null)
				{
					// The diagonal half-length is truncated: size 10 gives (int)(5 × 0.7071) = 3,
					// so the arms run from (-3,-3) to (3,3) and from (-3,3) to (3,-3).
					int hs = (int)(((_size + 1) >> 1) * _Sqrt2_2);
					_shape = new Point[] { 
						new Point(-hs, -hs), 
						new Point(hs, hs), 
						new Point(-hs, hs), 
						new Point(hs, -hs), 
					};
					_edgeShapeSize = 2 * hs + ToPixels(_drawPen.Width / 2f);
				}
				Point[] pt = OffsetShape(p);
				if (_framePen != null)
				{
					DrawThickLine(g, pt[0], pt[1]);
					DrawThickLine(g, pt[2], pt[3]);

					_drawPen.StartCap = LineCap.Square;
					_drawPen.EndCap = LineCap.Square;
					g.DrawLine(_drawPen, pt[0], pt[1]);
					g.DrawLine(_drawPen, pt[2], pt[3]);
					_drawPen.StartCap = LineCap.Flat;
					_drawPen.EndCap = LineCap.Flat;
				}
				else
				{
					g.DrawLine(_drawPen, pt[0], pt[1]);
					g.DrawLine(_drawPen, pt[2], pt[3]);
				}
			}
		}
		internal void DrawAsterisk(Graphics g, PointF p)
		{
			if (Start(ref p))
			{
				if (_shape == null)
				{
					int hs = (_size + 1) >> 1;
					// The diagonal arms use the half-size times 1/√2, rounded by ToPixels, so
					// their tips lie on the same circle as the straight arms' tips.
					int hs2 = ToPixels(hs * _Sqrt2_2);
					_shape = new Point[] { 
						new Point(-hs, 0), 
						new Point(hs, 0), 
						new Point(0, -hs), 
						new Point(0, hs), 
						new Point(-hs2, -hs2), 
						new Point(hs2, hs2), 
						new Point(-hs2, hs2), 
						new Point(hs2, -hs2), 
					};
					_edgeShapeSize = 2 * hs + ToPixels(_drawPen.Width / 2f);
				}
				Point[] pt = OffsetShape(p);
				if (_framePen != null)
				{
					DrawThickLine(g, pt[0], pt[1]);
					DrawThickLine(g, pt[2], pt[3]);
					DrawThickLine(g, pt[4], pt[5]);
					DrawThickLine(g, pt[6], pt[7]);

					_drawPen.StartCap = LineCap.Square;
					_drawPen.EndCap = LineCap.Square;
					g.DrawLine(_drawPen, pt[0], pt[1]);
					g.DrawLine(_drawPen, pt[2], pt[3]);
					g.DrawLine(_drawPen, pt[4], pt[5]);
					g.DrawLine(_drawPen, pt[6], pt[7]);
					_drawPen.StartCap = LineCap.Flat;
					_drawPen.EndCap = LineCap.Flat;
				}
				else
				{
					g.DrawLine(_drawPen, pt[0], pt[1]);
					g.DrawLine(_drawPen, pt[2], pt[3]);
					g.DrawLine(_drawPen, pt[4], pt[5]);
					g.DrawLine(_drawPen, pt[6], pt[7]);
				}
			}
		}
		internal void DrawTriangle(Graphics g, PointF p, bool fill, bool bUp)
		{
			if (Start(ref p))
			{
				if (_shape == null)
				{
					// For a downward triangle s turns negative, so the extent below uses its
					// magnitude.
					int s = ToPixelsDouble(_size * OneThird + 0.5);
					// Example for size 10: s = 4 and d = 6. Pointing up, the vertices are (0,-8),
					// (6,4) and (-6,4). When bUp is true, s is negated and the apex moves to
					// (0,8), which is below the centre because y grows downward.
					int d = ToPixelsDouble(_size * _Sqrt3_3 + 0.5);
					if(bUp)
						s = -s;
					_shape = new Point[] { 
						new Point(0, -(s + s)), 
						new Point(d, s), 
						new Point(-d, s), 
					};
					// The triangle's extent spans three times |s| (apex to base), plus half the
					// pen width.
					_edgeShapeSize = 3 * System.Math.Abs(s) + ToPixels(_drawPen.Width / 2f);
				}
				Point[] pt = OffsetShape(p);

				if (_framePen == null)
					g.DrawPolygon(_drawPen, pt);
				if (fill)
					g.FillPolygon(_brush, pt);
				if (_framePen != null)
				{
					_framePen.Alignment = PenAlignment.Outset;
					g.DrawPolygon(_framePen, pt);
					_framePen.Alignment = PenAlignment.Center;
				}
			}

		}
		

		/// <summary>
		/// Size in pixels of the last drawn shape including half the pen width, or the raw size
		/// before any draw.
		/// </summary>
		internal int Extent
		{
			get { return _edgeShapeSize; }
		}
		public void DrawMarker(Graphics g, PointF p)
		{
			// The stored frame width is capped at the marker size. An existing frame pen keeps its
			// current width.
			if (_frameWidth > _size)
				_frameWidth = _size;

			switch (_style)
			{
				case MarkerShape.Circle:
					DrawCircle(g, p, true);
					break;
				case MarkerShape.CircleEx:
					DrawCircle(g, p, false);
					break;
				case MarkerShape.Square:
					DrawSquare(g, p, true);
					break;
				case MarkerShape.SquareEx:
					DrawSquare(g, p, false);
					break;
				case MarkerShape.Diamond:
					DrawDiamond(g, p, true);
					break;
				case MarkerShape.DiamondEx:
					DrawDiamond(g, p, false);
					break;
				case MarkerShape.Triangle:
					DrawTriangle(g, p, true, false);
					break;
				case MarkerShape.TriangleDown:
					// TriangleDown and TriangleDownEx pass true as the last argument, which flips
					// the apex below the centre.
					DrawTriangle(g, p, true, true);
					break;
				case MarkerShape.TriangleEx:
					DrawTriangle(g, p, false, false);
					break;
				case MarkerShape.TriangleDownEx:
					DrawTriangle(g, p, false, true);
					break;
				case MarkerShape.VertLine:
					DrawVerticalLine(g, p);
					break;
				case MarkerShape.HorzLine:
					DrawHorizontalLine(g, p);
					break;
				case MarkerShape.Cross:
					DrawPlus(g, p);
					break;
				case MarkerShape.DiagonalCross:
					DrawCross(g, p);
					break;
				case MarkerShape.Star:
					DrawAsterisk(g, p);
					break;
				default:
				// Auto and any unlisted style draw nothing.
				case MarkerShape.Auto:
					break;
			}
		}
		public void DrawMarkerAt(Graphics g, Point p)
		{
			PointF pf = new PointF(p.X, p.Y);
			DrawMarker(g, pf);
		}
		internal void DrawThickLines(Graphics g, Point[] pts)
		{
			float w = _framePen.Width;
			_framePen.StartCap = LineCap.Square;
			_framePen.EndCap = LineCap.Square;
			// The frame stroke covers the inner stroke plus the frame width on each side: with a
			// frame width of 2 and a draw width of 3, the stroke is 2×2+3 = 7. The width and caps
			// are restored afterwards because the pen is shared.
			_framePen.Width = w * 2 + _drawPen.Width;
			g.DrawLines(_framePen, pts);
			_framePen.Width = w;
			_framePen.StartCap = LineCap.Flat;
			_framePen.EndCap = LineCap.Flat;
		}
		internal void DrawThickLine(Graphics g, Point pt1, Point pt2)
		{
			DrawThickLines(g, new Point[] { pt1, pt2 });
		}
		internal void DrawLines(Graphics g, Point[] pts)
		{
			// Square caps extend each end by half the pen width, matching the frame stroke drawn
			// beneath.
			_drawPen.StartCap = LineCap.Square;
			_drawPen.EndCap = LineCap.Square;
			g.DrawLines(_drawPen, pts);
			_drawPen.StartCap = LineCap.Flat;
			_drawPen.EndCap = LineCap.Flat;
		}
		internal void DrawLine(Graphics g, Point pt1, Point pt2)
		{
			DrawLines(g, new Point[] { pt1, pt2 });
		}

	}
}
