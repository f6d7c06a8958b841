using System;
using System.Drawing;
using System.ComponentModel;
using C1.Util.Licensing;
using System.Drawing.Drawing2D;
using System.Diagnostics;
using System.Drawing.Design;

namespace C1.FenleVel
{
	/// <summary>
	/// Renders a vertical or horizontal line of the specified length, thickness, color, and style.
	/// </summary>
	public class RenderLine : RenderLineBase
	{
		#region object model

		/// <summary>
		/// Initializes a new instance of the <see cref="RenderLine"/> class..
		/// </summary>
		public RenderLine()
			: this(null)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RenderLine"/> class.
		/// </summary>
		/// <param name="x1">The x1 point of the line.</param>
		/// <param name="y1">The y1 point of the line.</param>
		/// <param name="x2">The x2 point of the line.</param>
		/// <param name="y2">The y2 point of the line.</param>
		/// <param name="shapeLine">Style information that specifies how to draw a shape.</param>
		public RenderLine(Unit x1, Unit y1, Unit x2, Unit y2, LineDef shapeLine)
			: this(null, x1, y1, x2, y2, shapeLine)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RenderLine"/> class.
		/// </summary>
		/// <param name="document">The document that owns the line.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderLine(C1PrintDocument document)
			: base(document)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="T:RenderLine"/> class.
		/// </summary>
		/// <param name="x1">The x1 point of the line.</param>
		/// <param name="y1">The y1 point of the line.</param>
		/// <param name="x2">The x2 point of the line.</param>
		/// <param name="y2">The y2 point of the line.</param>
		/// <param name="shapeLine">Style information that specifies how to draw a shape.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderLine(C1PrintDocument document, Unit x1, Unit y1, Unit x2, Unit y2, LineDef shapeLine)
			: this(document)
		{
			// Checked before any coordinate is set, so a null outline leaves the object without
			// partly applied coordinates.
			if (shapeLine == null) throw new ArgumentNullException("shapeLine");
			
			// If any coordinate is not absolute, the bounds cannot be worked out here, so the
			// coordinates are stored as given and the shape keeps its own position and size.
			if (!x1.IsAbs || !x2.IsAbs || !y1.IsAbs || !y2.IsAbs)
			{
				Line.X1 = x1;
				Line.Y1 = y1;
				Line.X2 = x2;
				Line.Y2 = y2;
			}
			else
			{
				Unit x;
				Unit y;
				Unit width;
				Unit height;
				Unit lineX1;
				Unit lineY1;
				Unit lineX2;
				Unit lineY2;

				// With all four coordinates absolute, the shape's position and size are set to the
				// line's bounding box, and the end points become relative to that box.
				GetRenderLineParams(
					document,
					Style, 
					x1, 
					y1, 
					x2, 
					y2, 
					shapeLine, 
					out x,
					out y,
					out width,
					out height,
					out lineX1,
					out lineY1,
					out lineX2,
					out lineY2
				);

				X = x;
				Y = y;
				Width = width;
				Height = height;

				Line.X1 = lineX1;
				Line.Y1 = lineY1;;
				Line.X2 = lineX2;
				Line.Y2 = lineY2;
			}

			Style.ShapeLine = shapeLine;
		}


		/// <summary>
		/// Orders each axis so that la1 &lt;= la2 and la3 &lt;= la4, then builds the bounds from
		/// them. For example, X from 5cm to 2cm and Y from 1cm to 4cm gives x = 2cm, y = 1cm, width
		/// "5cm-(2cm)" and height "4cm-(1cm)".
		/// </summary>
		internal static void GetRenderLineParams(
			C1PrintDocument document,
			Style style, 
			Unit x1,
			Unit y1,
			Unit x2,
			Unit y2,
			LineDef shapeLine, 
			out Unit x, 
			out Unit y, 
			out Unit width, 
			out Unit height,
			out Unit lineX1,
			out Unit lineY1,
			out Unit lineX2,
			out Unit lineY2)
		{
            // The caller passes only absolute units here, so these casts assume IsAbs was true for
            // all four values.
            LengthAbs lengthAbsX1 = (LengthAbs)(x1.AsUnit);
            LengthAbs lengthAbsX2 = (LengthAbs)(x2.AsUnit);
            LengthAbs lengthAbsY1 = (LengthAbs)(y1.AsUnit);
            LengthAbs lengthAbsY2 = (LengthAbs)(y2.AsUnit);

			LengthAbs la1;
			LengthAbs la2;
			LengthAbs la3;
			LengthAbs la4;

			// The style font is passed to Compare so that font-relative absolute lengths can be
			// compared; the reference is released when the block ends.
			using (Style.FontRef fr = style.GetFont())
			{
				int resultX = lengthAbsX1.Compare(lengthAbsX2, document, fr);
				switch (resultX)
				{
					case -1:
						la1 = lengthAbsX1;
						la2 = lengthAbsX2;
						break;
					// A result of -2 means the two X lengths could not be compared, and the call
					// fails. The Y switch has no such case, so -2 falls through to default there.
					case -2:
						System.Diagnostics.Debug.Assert(false); 
						throw new ArgumentException();
					// Covers both "equal" and "greater", so equal values also land in swapped
					// order; this does no harm because both are the same.
					default:
						la2 = lengthAbsX1;
						la1 = lengthAbsX2;
						break;
				}

				int resultY = lengthAbsY1.Compare(lengthAbsY2, document, fr);
				switch (resultY)
				{
					case -1:
						la3 = lengthAbsY1;
						la4 = lengthAbsY2;
						break;
					default:
						la4 = lengthAbsY1;
						la3 = lengthAbsY2;
						break;
				}

				// For a vertical line, the box is as wide as the pen and is centred on the X
				// coordinate. For example, X = 3cm with a 1mm pen gives x = "3cm - (1mm) / 2" and
				// width 1mm.
				if (resultX == 0)
				{
					x = new Unit(String.Format(Utils.FloatFormatInfo, "{0} - ({1}) / 2", la1, shapeLine.Width));
					y = la3;
					width = new Unit(shapeLine.Width);
					height = new Unit(String.Format(Utils.FloatFormatInfo, "{0}-({1})", la4, la3));
					lineX1 = LengthExp.Predefined.HorzCenter;
					lineY1 = Unit.Empty;
					lineX2 = LengthExp.Predefined.HorzCenter;
					lineY2 = LengthRef.Predefined.SelfHeight;
				}
				else if (resultY == 0)
				{
					x = la1;
					y = new Unit(String.Format(Utils.FloatFormatInfo, "{0} - ({1}) / 2", la3, shapeLine.Width));
					width = new Unit(String.Format(Utils.FloatFormatInfo, "{0}-({1})", la2, la1));
					height = new Unit(shapeLine.Width);
					lineX1 = Unit.Empty;
					lineY1 = LengthExp.Predefined.VertCenter;
					lineX2 = LengthRef.Predefined.SelfWidth;
					lineY2 = LengthExp.Predefined.VertCenter;
				}
				else
				{
					x = la1;
					y = la3;
					width = new Unit(String.Format(Utils.FloatFormatInfo, "{0}-({1})", la2, la1));
					height = new Unit(String.Format(Utils.FloatFormatInfo, "{0}-({1})", la4, la3));
					// Each end point is placed at the box's near edge if it matched the minimum on
					// its axis, and at the far edge otherwise, which keeps the direction of the
					// diagonal.
					lineX1 = la1.Compare(lengthAbsX1, document, fr) == 0 ? Unit.Empty : LengthRef.Predefined.SelfWidth;
					lineY1 = la3.Compare(lengthAbsY1, document, fr) == 0 ? Unit.Empty : LengthRef.Predefined.SelfHeight;
					lineX2 = la1.Compare(lengthAbsX2, document, fr) == 0 ? Unit.Empty : LengthRef.Predefined.SelfWidth;
					lineY2 = la3.Compare(lengthAbsY2, document, fr) == 0 ? Unit.Empty : LengthRef.Predefined.SelfHeight;
				}
			}
		}
		#endregion

		#region overrides

		/// <summary>
		/// Creates a new <see cref="T:LineProps"/> instance.
		/// </summary>
		/// <returns>The created <see cref="T:LineProps"/> instance.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override ShapeProps CreateProps()
		{
			return new LineProps();
		}

		/// <summary>
		/// Gets the Shape properties.
		/// </summary>
		public LineProps Line
		{
			get { return (LineProps)base.Line; }
		}
		#endregion

		#region base on visualworld 'end points' implementation

		/// <summary>
		/// Draws the shape in the specified graphics.
		/// </summary>
		/// <param name="g">The <see cref="System.Drawing.Graphics"/> instance in which to drawing operation.</param>
		/// <param name="points">The points array.</param>
		/// <param name="pen">The <see cref="C1.FenleVel.LineDef"/> instance that specifies how to draw a shape.</param>
		/// <param name="penWidth">The pen width in pixel.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override void DrawShape(Graphics g, Point[] points, LineDef pen, int penWidth)
		{
			pen.DrawLine(g, penWidth, points[0].X, points[0].Y, points[1].X, points[1].Y);
		}
		#endregion
    }
}
