using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace C1.Win.DorviRoBase
{
	/// <summary>
	/// Draws one chart marker at a point, caching pens, a brush and a shape path that are rebuilt
	/// lazily after Color, Size, Shape or Transform change.
	/// </summary>
	internal class SymbolRenderer
	{
		#region	Constants declarations

		private const float Sqrt2 = 1.4142135f;
		private const float InvSqrt2 = 0.70710677f;
		private const float Sqrt3 = 1.7320508f;
		private const float InvSqrt3 = 0.57735026f;
		private const float OneThird = 0.33333334f;

		#endregion

		#region variables declarations

		private Matrix matrix = null;
		private Color color;

		private int size;

		#endregion

		#region Symbol Marker Parameters

		private SymbolShapeEnum shape;

		#endregion

		#region auxiliary variables

		private int extent;

		#endregion

		#region set parameters of symbol method

		/// <summary>
		/// The matrix is cloned so later changes by the caller to their own Matrix do not move this
		/// marker; a null matrix means points are used as given.
		/// </summary>
		private void Initialize(SymbolShapeEnum A_0, Color A_1, int A_2, Matrix A_3)
		{
			shape = A_0;
			color = A_1;
			this.size = A_2;

			// Extent starts equal to the size and is widened by the pen width once a path is
			// built.
			this.extent = A_2;

			if (A_3 == null)
				// no trasformation at all
				matrix = null;
			else
				matrix = A_3.Clone();
		}

		#endregion

		#region IDisposable Members

		/// <summary>
		/// Disposes the cloned matrix and all cached GDI+ objects; drawing again afterwards
		/// recreates the pens and brush but draws untransformed.
		/// </summary>
		public void ReleaseResources()
		{
			if (matrix != null)
			{
				matrix.Dispose();
				matrix = null;
			}

			if (this.brush != null)
			{
				this.brush.Dispose();
				this.brush = null;
			}

			if (this.pen != null)
			{
				this.pen.Dispose();
				this.pen = null;
			}

			if (this.borderPen != null)
			{
				this.borderPen.Dispose();
				this.borderPen = null;
			}
		}

		#endregion

		#region Symbol Marker Parameters

		/// contains border color (default: empty)
		private Color borderColor = Color.Empty;

		private Brush brush = null;
		private Pen pen = null;
		private Pen borderPen = null;

		private int borderWidth = 1;

		#endregion

		#region Path coordinates relative to symbol center

		// contains minimal points set for symbol marker (each time depends on symbol size)
		private Point[] path = null;

		#endregion

		#region .ctor

		public SymbolRenderer() : base()
		{
			// no transformation

			this.Initialize(SymbolShapeEnum.None, Color.Black, 0, null);
		}

		public SymbolRenderer(SymbolShapeEnum A_0, Color A_1, int A_2)
		{
			// no transformation

			this.Initialize(A_0, A_1, A_2, null);
		}

		public SymbolRenderer(SymbolShapeEnum A_0, Color A_1, int A_2, Matrix A_3)
		{
			this.Initialize(A_0, A_1, A_2, A_3);
		}

		#endregion

		#region conversion

		internal int ToPixels(float A_0)
		{
			return ChartPainter.c(A_0);
		}

		internal int ToPixels(double A_0)
		{
			return ChartPainter.e(A_0);
		}

		#endregion

		#region properties

		public Color Color
		{
			get
			{
				return color;
			}
			set
			{
				// Only a real color change drops the cached brush and pen, so PrepareDrawing
				// rebuilds them in the new color on the next draw.
				if (!color.Equals(value)) {
					// release objects for handling color information
					if (this.brush != null) {
						this.brush.Dispose();
						this.brush = null;
					}

					if (this.pen != null) {
						this.pen.Dispose();
						this.pen = null;
					}
				}

				color = value;
			}
		}

		public Color BorderColor
		{
			get
			{
				return borderColor;
			}
			set
			{
				// An existing border pen is updated in place, or released when the color becomes
				// empty; if none exists yet, PrepareDrawing builds it from this value.
				if (!borderColor.Equals(value) && (this.borderPen != null))
				{
					if (value.IsEmpty)
					{
						this.borderPen.Dispose();
						this.borderPen = null;
					}
					else
						this.borderPen.Color = value;
				}

				borderColor = value;
			}
		}

		public int BorderWidth
		{
			get
			{
				return this.borderWidth;
			}
			set
			{
				if ((this.borderWidth != value) && (this.borderPen != null))
					this.borderPen.Width = value;

				this.borderWidth = value;
			}
		}

		public int Size
		{
			get
			{
				return this.size;
			}
			set
			{
				// The main pen width depends on size, so a size change drops both the cached path
				// and the pen.
				if (this.size != value)
				{
					// release objects for handling size information

					// release path points
					this.path = null;

					// release pen object for marker outline drawing
					if (this.pen != null)
					{
						this.pen.Dispose();
						this.pen = null;
					}
				}

				this.size = value;
				this.extent = this.size;
			}
		}

		public SymbolShapeEnum Shape
		{
			get
			{
				return shape;
			}
			set
			{
				// release objects for handling symbol type

				// release path points
				if (shape != value)
					this.path = null;

				shape = value;
			}
		}

		/// <summary>
		/// The getter returns the internal clone, not the Matrix that was assigned.
		/// </summary>
		public Matrix Transform
		{
			get
			{
				return matrix;
			}
			set
			{
				// Every assignment drops the path, even when the matrix is equal to the previous
				// one.
				if (value == null)
					matrix = null;
				else
					matrix = value.Clone();

				// release path points
				this.path = null;
			}
		}

		#endregion

		#region transformation process

		// preliminary set PointF to new location and return true on successful
		private bool PrepareDrawing(ref PointF A_0)
		{
			// imediatly exclude symbol type 'None'
			if (shape == SymbolShapeEnum.None)
				return false;

			// check if pen objects for drawing allready exist
			// and main pen object correspond with symbol size
			if (this.pen == null)
			{
				// pen width depending on symbol size
				int penWidth = 1;
				// over width 10 is Pen width big
				if (this.size >= 10)
					penWidth = this.size / 10;

				this.pen = new Pen(color, penWidth);
			}

			// check if brush object for drawing allready exists
			if (this.brush == null)
				this.brush = new SolidBrush(color);

			// check if pen object for drawing of selection allready exists
			if (!borderColor.IsEmpty && (this.borderPen == null))
				this.borderPen = new Pen(borderColor, this.borderWidth);

			// check if transformation should be applied
			if (matrix != null)
			{
				// move the target point by the transformation
				PointF[] points = new PointF[] { A_0 };
				// Only the center point is transformed; the path offsets stay in untransformed
				// pixels, so rotation or scale of the matrix does not change the marker's shape.
				matrix.TransformPoints(points);
				A_0 = points[0];
			}
			return true;
		}

		#endregion

		#region symbol path methods

		/// <summary>
		/// Returns a copy of the cached path shifted to the rounded center, leaving the cached
		/// relative path intact for later calls.
		/// </summary>
		private Point[] OffsetPath(PointF A_0)
		{
			Point[] z = (Point[])this.path.Clone();
			for (int i = 0; i < z.Length; i++)
			{
				z[i].X += (int)Math.Round((float)A_0.X, 0);
				z[i].Y += (int)Math.Round((float)A_0.Y, 0);
			}

			return z;
		}

		/// <summary>
		/// draw circle symbol
		/// </summary>
		/// <param name="A_0"></param>
		/// <param name="A_1"></param>
		/// <param name="A_2"></param>
		internal void DrawCircle(Graphics A_0, PointF A_1, bool A_2)
		{
			// check if render transformation shoud be applied
			// also it creates safe pen and brush drawing objects
			if (this.PrepareDrawing(ref A_1))
			{
				// check if path points set was build for symbol size
				if (this.path == null)
				{
					// calculate radius
					int z = (this.size + 1) >> 1;
					// Here the second point holds width and height, not a corner: z = (size + 1) /
					// 2, e.g. size 9 gives z = 5 and a 10x10 box from (-5, -5).
					path = new Point[] { new Point(-z, -z), new Point(z + z, z + z) };

					this.extent = 2 * z + this.ToPixels(this.pen.Width / 2f);
				}

				// transform coordinates from local (0, 0) to the symbol position
				int X = (int)Math.Round((double)A_1.X, 0);
				int Y = (int)Math.Round((double)A_1.Y, 0);

				// check if color selection is to be enabled
				if (this.borderPen == null)
					A_0.DrawEllipse(this.pen, path[0].X + X, path[0].Y + Y, path[1].X, path[1].Y);

				if (A_2)
					A_0.FillEllipse(this.brush, path[0].X + X, path[0].Y + Y, path[1].X, path[1].Y);

				// check if color selection is to be enabled
				if (this.borderPen != null)
				{
					// Center alignment is used for this call and the pen is left as Inset
					// afterwards.
					this.borderPen.Alignment = PenAlignment.Center;
					A_0.DrawEllipse(this.borderPen, path[0].X + X, path[0].Y + Y, path[1].X, path[1].Y);
					this.borderPen.Alignment = PenAlignment.Inset;
				}
			}
		}

		/// <summary>
		/// draw rectangle symbol
		/// </summary>
		/// <param name="A_0"></param>
		/// <param name="A_1"></param>
		/// <param name="A_2"></param>
		internal void DrawSquare(Graphics A_0, PointF A_1, bool A_2)
		{
			// check if render transformation shoud be applied
			// also it creates safe pen and brush drawing objects
			if (this.PrepareDrawing(ref A_1))
			{
				// check if path points set was build for symbol size
				if (this.path == null)
				{
					// calculate radius
					int z = (this.size + 1) >> 1;
					// the rect origin is left upper
					path = new Point[] { new Point(-z, -z), new Point(z + z, z + z) };

					// Same layout as the circle: path[1] is the size of the rectangle, not its far
					// corner.
					this.extent = 2 * z + this.ToPixels(this.pen.Width / 2f);
				}

				// transform coordinates from local (0, 0) to the symbol position
				int X = (int)Math.Round((double)A_1.X, 0);
				int Y = (int)Math.Round((double)A_1.Y, 0);

				// check if color selection is to be enabled
				if (this.borderPen == null)
					A_0.DrawRectangle(this.pen, path[0].X + X, path[0].Y + Y, path[1].X, path[1].Y);

				if (A_2)
					A_0.FillRectangle(this.brush, path[0].X + X, path[0].Y + Y, path[1].X, path[1].Y);

				// check if color selection is to be enabled
				if (this.borderPen != null)
				{
					this.borderPen.Alignment = PenAlignment.Center;
					A_0.DrawRectangle(this.borderPen, path[0].X + X, path[0].Y + Y, path[1].X, path[1].Y);
					this.borderPen.Alignment = PenAlignment.Inset;
				}
			}
		}

		// draw diamond symbol
		internal void DrawDiamond(Graphics A_0, PointF A_1, bool A_2)
		{
			// check if render transformation shoud be applied
			// also it creates safe pen and brush drawing objects
			if (this.PrepareDrawing(ref A_1))
			{
				// check if path points set was build for symbol size
				if (this.path == null)
				{
					// calculate radius
					int z = (this.size + 1) >> 1;

					// begin with clockwise rotation (0, -r) [upper point]
					path = new Point[] { new Point(0, -z), new Point(z, 0), new Point(0, z), new Point(-z, 0) };

					this.extent = 2 * z + this.ToPixels(this.pen.Width / 2f);
				}

				// move path points to current position
				Point[] z1 = this.OffsetPath(A_1);

				// check if color selection is to be enabled
				if (this.borderPen == null)
					A_0.DrawPolygon(this.pen, z1);

				if (A_2)
					A_0.FillPolygon(this.brush, z1);

				// check if color selection is to be enabled
				if (this.borderPen != null)
				{
					this.borderPen.Alignment = PenAlignment.Center;
					A_0.DrawPolygon(this.borderPen, z1);
					this.borderPen.Alignment = PenAlignment.Inset;
				}
			}
		}

		/// <summary>
		/// draw vertical line symbol
		/// </summary>
		/// <param name="A_0"></param>
		/// <param name="A_1"></param>
		internal void DrawVerticalLine(Graphics A_0, PointF A_1)
		{
			// check if render transformation shoud be applied
			if (this.PrepareDrawing(ref A_1))
			{
				// check if path points set was build for symbol size
				if (this.path == null)
				{
					// calculate radius
					int z = (this.size + 1) >> 1;
					// vertical segment through the center
					this.path = new Point[] { new Point(0, -z), new Point(0, z) };

					this.extent = 2 * z + this.ToPixels(this.pen.Width / 2f);
				}

				// move path points to current position
				Point[] z1 = this.OffsetPath(A_1);

				// draw the lines
				if (this.borderPen != null)
				{
					this.DrawBorderedLines(A_0, z1);
					this.DrawLinesWithCaps(A_0, z1);
				}
				else
				{
					A_0.DrawLines(this.pen, z1);
				}
			}
		}

		/// <summary>
		/// draw line symbol
		/// </summary>
		/// <param name="A_0"></param>
		/// <param name="A_1"></param>
		internal void DrawHorizontalLine(Graphics A_0, PointF A_1)
		{
			// check if render transformation shoud be applied
			if (this.PrepareDrawing(ref A_1))
			{
				// check if path points set was build for symbol size
				if (this.path == null)
				{
					// calculate radius
					int z = (this.size + 1) >> 1;
					// horizontal segment through the center
					this.path = new Point[] { new Point(-z, 0), new Point(z, 0) };
					this.extent = 2 * z + this.ToPixels(this.pen.Width / 2f);
				}

				// move path points to current position
				Point[] z1 = this.OffsetPath(A_1);

				// draw the lines
				if (this.borderPen != null)
				{
					this.DrawBorderedLines(A_0, z1);
					this.DrawLinesWithCaps(A_0, z1);
				}
				else
				{
					A_0.DrawLines(this.pen, z1);
				}
			}
		}

		/// <summary>
		/// draw plus symbol
		/// </summary>
		/// <param name="A_0"></param>
		/// <param name="A_1"></param>
		internal void DrawCross(Graphics A_0, PointF A_1)
		{
			// check if render transformation shoud be applied
			if (this.PrepareDrawing(ref A_1))
			{
				// check if path points set was build for symbol size
				if (this.path == null)
				{
					// calculate radius
					int z = (this.size + 1) >> 1;

					// Two separate segments (horizontal, then vertical) drawn pairwise, not a
					// polyline.
					this.path = new Point[] { new Point(-z, 0), new Point(z, 0), new Point(0, -z), new Point(0, z) };

					this.extent = 2 * z + this.ToPixels(this.pen.Width / 2f);
				}

				// move path points to current position
				Point[] z1 = this.OffsetPath(A_1);

				// draw the lines
				if (this.borderPen != null)
				{
					// The wide border strokes of both segments go first, so the round-capped main
					// strokes cover the crossing instead of a border line crossing them.
					this.DrawBorderedLine(A_0, z1[0], z1[1]);
					this.DrawBorderedLine(A_0, z1[2], z1[3]);
					this.pen.StartCap = LineCap.Round;
					this.pen.EndCap = LineCap.Round;

					A_0.DrawLine(this.pen, z1[0], z1[1]);
					A_0.DrawLine(this.pen, z1[2], z1[3]);

					// Caps are restored to Flat because the pen is shared with polygon and ellipse
					// outlines.
					this.pen.StartCap = LineCap.Flat;
					this.pen.EndCap = LineCap.Flat;
				}
				else
				{
					A_0.DrawLine(this.pen, z1[0], z1[1]);
					A_0.DrawLine(this.pen, z1[2], z1[3]);
				}
			}
		}

		// plus sign symbol rotated 45°
		internal void DrawDiagCross(Graphics A_0, PointF A_1)
		{
			// check if render transformation shoud be applied
			if (this.PrepareDrawing(ref A_1))
			{
				// check if path points set was build for symbol size
				if (this.path == null)
				{
					// calculate radius of the diagonal component
					int z = (int)(((this.size + 1) >> 1) * InvSqrt2);

					// diagonal cross is rotated plus sign
					this.path = new Point[] { new Point(-z, -z), new Point(z, z), new Point(-z, z), new Point(z, -z) };

					this.extent = 2 * z + this.ToPixels(this.pen.Width / 2f);
				}

				// move path points to current position
				Point[] z1 = this.OffsetPath(A_1);

				// draw the lines
				if (this.borderPen != null)
				{
					this.DrawBorderedLine(A_0, z1[0], z1[1]);
					this.DrawBorderedLine(A_0, z1[2], z1[3]);
					this.pen.StartCap = LineCap.Round;
					this.pen.EndCap = LineCap.Round;

					A_0.DrawLine(this.pen, z1[0], z1[1]);
					A_0.DrawLine(this.pen, z1[2], z1[3]);

					this.pen.StartCap = LineCap.Flat;
					this.pen.EndCap = LineCap.Flat;
				}
				else
				{
					A_0.DrawLine(this.pen, z1[0], z1[1]);
					A_0.DrawLine(this.pen, z1[2], z1[3]);
				}
			}
		}

		// asterisk symbol
		internal void DrawStar(Graphics A_0, PointF A_1)
		{
			// check if render transformation shoud be applied
			if (this.PrepareDrawing(ref A_1))
			{
				// check if path points set was build for symbol size
				if (this.path == null)
				{
					// calculate radius
					int z = (this.size + 1) >> 1;

					// calculate radius of the diagonal component
					int diagonal = this.ToPixels(z * InvSqrt2);

					// symbol consists of 4 lines
					this.path = new Point[] { new Point(-z, 0), new Point(z, 0), new Point(0, -z), new Point(0, z), new Point(-diagonal, -diagonal), new Point(diagonal, diagonal), new Point(-diagonal, diagonal), new Point(diagonal, -diagonal) };

					this.extent = 2 * z + this.ToPixels(this.pen.Width / 2f);
				}

				// move path points to current position
				Point[] z2 = this.OffsetPath(A_1);

				// draw the lines
				if (this.borderPen != null) {
					this.DrawBorderedLine(A_0, z2[0], z2[1]);
					this.DrawBorderedLine(A_0, z2[2], z2[3]);
					this.DrawBorderedLine(A_0, z2[4], z2[5]);
					this.DrawBorderedLine(A_0, z2[6], z2[7]);
					this.pen.StartCap = LineCap.Round;
					this.pen.EndCap = LineCap.Round;

					A_0.DrawLine(this.pen, z2[0], z2[1]);
					A_0.DrawLine(this.pen, z2[2], z2[3]);
					A_0.DrawLine(this.pen, z2[4], z2[5]);
					A_0.DrawLine(this.pen, z2[6], z2[7]);
					this.pen.StartCap = LineCap.Flat;
					this.pen.EndCap = LineCap.Flat;
				} else {
					A_0.DrawLine(this.pen, z2[0], z2[1]);
					A_0.DrawLine(this.pen, z2[2], z2[3]);
					A_0.DrawLine(this.pen, z2[4], z2[5]);
					A_0.DrawLine(this.pen, z2[6], z2[7]);
				}
			}
		}

		// draw triangle symbol
		// A_3 switches direction of triangle (inverted)
		internal void DrawTriangle(Graphics A_0, PointF A_1, bool A_2, bool A_3)
		{
			// check if render transformation shoud be applied
			if (this.PrepareDrawing(ref A_1))
			{
				// check if path points set was build for symbol size
				if (this.path == null)
				{
					// height of the lower part is a third of the symbol size,
					// half of the base uses 1 / sqrt(3)
					int height = this.ToPixels(this.size * OneThird + 0.5);
					int halfBase = this.ToPixels(this.size * InvSqrt3 + 0.5);

					// calculate height and mirror it if required
					if (A_3) height = -height;

					// one at top
					// two at bottom left and bottom right
					// point where the center is should be (0, 0)

					// start setting up points at apex
					path = new Point[] { new Point(0, -(height + height)), new Point(halfBase, height), new Point(-halfBase, height) };

					// For an inverted triangle height is negative here, so its magnitude is used.
					this.extent = 3 * Math.Abs(height) + this.ToPixels(this.pen.Width / 2f);
				}

				// move path points to current position
				Point[] z = this.OffsetPath(A_1);

				// check if color selection is to be enabled
				if (this.borderPen == null)
					A_0.DrawPolygon(this.pen, z);

				if (A_2)
					A_0.FillPolygon(this.brush, z);

				// check if color selection is to be enabled
				if (this.borderPen != null)
				{
					this.borderPen.Alignment = PenAlignment.Center;
					A_0.DrawPolygon(this.borderPen, z);
					this.borderPen.Alignment = PenAlignment.Inset;
				}
			}
		}

		#endregion

		internal int Extent
		{
			get
			{
				return extent;
			}
		}

		public void Draw(Graphics A_0, PointF A_1)
		{
			// modify pen size if symbol becomes smaller
			if (this.borderWidth > this.size)
				this.borderWidth = this.size;

			switch (shape)
			{
				case SymbolShapeEnum.Box:
					{
						DrawSquare(A_0, A_1, true);
						break;
					}

				case SymbolShapeEnum.Dot:
					{
						this.DrawCircle(A_0, A_1, true);
						break;
					}

				case SymbolShapeEnum.Circle:
					{
						this.DrawCircle(A_0, A_1, false);
						break;
					}

				case SymbolShapeEnum.Tri:
					{
						this.DrawTriangle(A_0, A_1, true, false);
						break;
					}

				case SymbolShapeEnum.InvertedTri:
					{
						this.DrawTriangle(A_0, A_1, true, true);
						break;
					}

				case SymbolShapeEnum.OpenTri:
					{
						this.DrawTriangle(A_0, A_1, false, false);
						break;
					}

				case SymbolShapeEnum.OpenInvertedTri:
					{
						this.DrawTriangle(A_0, A_1, false, true);
						break;
					}

				case SymbolShapeEnum.Square:
					{
						DrawSquare(A_0, A_1, false);
						break;
					}

				case SymbolShapeEnum.Star:
					{
						this.DrawStar(A_0, A_1);
						break;
					}

				case SymbolShapeEnum.OpenDiamond:
					{
						this.DrawDiamond(A_0, A_1, false);
						break;
					}

				case SymbolShapeEnum.Diamond:
					{
						this.DrawDiamond(A_0, A_1, true);
						break;
					}

				case SymbolShapeEnum.VerticalLine:
					{
						this.DrawVerticalLine(A_0, A_1);
						break;
					}

				case SymbolShapeEnum.HorizontalLine:
					{
						DrawHorizontalLine(A_0, A_1);
						break;
					}

				case SymbolShapeEnum.Cross:
					{
						this.DrawCross(A_0, A_1);
						break;
					}

				case SymbolShapeEnum.DiagCross:
					{
						this.DrawDiagCross(A_0, A_1);
						break;
					}
			}
		}

		public void DrawAt(Graphics A_0, Point A_1)
		{
			PointF z = new PointF(A_1.X, A_1.Y);
			this.Draw(A_0, z);
		}

		// draw selection
		internal void DrawBorderedLines(Graphics A_0, Point[] A_1)
		{
			// draw flat bound lines
			float z = this.borderPen.Width;
			this.borderPen.StartCap = LineCap.Round;
			this.borderPen.EndCap = LineCap.Round;
			this.borderPen.Width = z * 2 + this.pen.Width;
			A_0.DrawLines(this.borderPen, A_1);
			// Width and caps are restored because the same border pen also draws polygon and
			// ellipse outlines.
			this.borderPen.Width = z;
			this.borderPen.StartCap = LineCap.Flat;
			this.borderPen.EndCap = LineCap.Flat;
		}

		internal void DrawBorderedLine(Graphics A_0, Point A_1, Point A_2)
		{
			Graphics ab = A_0;
			Point[] z = new Point[] { A_1, A_2 };
			this.DrawBorderedLines(ab, z);
		}

		internal void DrawLinesWithCaps(Graphics A_0, Point[] A_1)
		{
			this.pen.StartCap = LineCap.Round;
			this.pen.EndCap = LineCap.Round;
			A_0.DrawLines(this.pen, A_1);
			this.pen.StartCap = LineCap.Flat;
			this.pen.EndCap = LineCap.Flat;
		}

		internal void DrawLineWithCaps(Graphics A_0, Point A_1, Point A_2)
		{
			Graphics ab = A_0;
			Point[] z = new Point[] { A_1, A_2 };
			this.DrawLinesWithCaps(ab, z);
		}
	}
}
