using System;
using System.Xml.Serialization;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using C1.FenleVel.Scripting;
using Strings = C1.FenleVel.Localization.Strings.RenderObject;

namespace C1.FenleVel
{
	/// <summary>
	/// Describes a straight line in a render document.
	/// </summary>
	public class RenderLine : RenderLineBase
	{
		#region ** ctor

		/// <summary>
		/// Initializes a new instance of the <see cref="RenderLine"/> class.
		/// </summary>
		public RenderLine() : this(null)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RenderLine"/> class.
		/// </summary>
		/// <param name="x1">The X coordinate of the first point of the line.</param>
		/// <param name="y1">The Y coordinate of the first point of the line.</param>
		/// <param name="x2">The X coordinate of the second point of the line.</param>
		/// <param name="y2">The Y coordinate of the second point of the line.</param>
		/// <param name="shapeLine">The line for the line.</param>
		public RenderLine(Unit x1, Unit y1, Unit x2, Unit y2, LineDef shapeLine) 
			: this(null, x1, y1, x2, y2, shapeLine)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RenderLine"/> class.
		/// </summary>
		/// <param name="document">The document that this render object will belong to.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderLine(C1PrintDocument document)
			: base(document)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RenderLine"/> class.
		/// </summary>
		/// <param name="document">The document that this render object will belong to.</param>
		/// <param name="x1">The X coordinate of the first point of the line.</param>
		/// <param name="y1">The Y coordinate of the first point of the line.</param>
		/// <param name="x2">The X coordinate of the second point of the line.</param>
		/// <param name="y2">The Y coordinate of the second point of the line.</param>
		/// <param name="shapeLine">The line for the line.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderLine(C1PrintDocument document, Unit x1, Unit y1, Unit x2, Unit y2, LineDef shapeLine) : this(document)
		{
			if (shapeLine == null) throw new ArgumentNullException("shapeLine");

			// If any coordinate is not absolute, the points are stored as given and the box is
			// left as it is; the box is derived only when all four are absolute.
			if (!x1.IsAbs || !x2.IsAbs || !y1.IsAbs || !y2.IsAbs)
			{
				Line.X1 = x1;
				Line.Y1 = y1;
				Line.X2 = x2;
				Line.Y2 = y2;
			}
			else
			{
				Unit x, y, width, height, lineX1, lineY1, lineX2, lineY2;
				GetRenderLineParams(document, this.Style, x1, y1, x2, y2, shapeLine, 
					out x, out y, out width, out height, out lineX1, out lineY1, out lineX2, out lineY2);
				// The object box is set to enclose the line, and the endpoints are then stored
				// relative to that box.
				X = x; Y = y; Width = width; Height = height;
				Line.X1 = lineX1; Line.Y1 = lineY1; Line.X2 = lineX2; Line.Y2 = lineY2;
			}
			// The line definition is stored on the style even when the points were stored as
			// given.
			this.Style.ShapeLine = shapeLine;
		}

		#endregion

		#region ** internal
		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal static void GetRenderLineParams(C1PrintDocument document, Style style, Unit x1, Unit y1, Unit x2, Unit y2, LineDef shapeLine, 
			out Unit x, out Unit y, out Unit width, out Unit height, out Unit lineX1, out Unit lineY1, out Unit lineX2, out Unit lineY2)
		{
			// These casts assume all four coordinates are absolute lengths, as the caller checks
			// first.
			LengthAbs absX1 = (LengthAbs)x1.AsUnit;
			LengthAbs absX2 = (LengthAbs)x2.AsUnit;
			LengthAbs absY1 = (LengthAbs)y1.AsUnit;
			LengthAbs absY2 = (LengthAbs)y2.AsUnit;
			LengthAbs absLeft, absRight, absTop, absBottom;
			int compareX, compareY;
			// The font is needed so that font-relative absolute lengths can be compared.
			using (Style.FontRef ft = style.GetFont(null))
			{
				compareX = absX1.Compare(absX2, document, ft);
				switch (compareX)
				{
					// A result of -1 means the first value is smaller; -2 means the values cannot
					// be compared, which is rejected for X.
					case -1:
						absLeft = absX1; absRight = absX2;
						break;
					case -2:
						throw new ArgumentException();
					default:
						absRight = absX1; absLeft = absX2;
						break;
				}
				compareY = absY1.Compare(absY2, document, ft);
				// Unlike X, an incomparable Y is not rejected and falls into the else branch.
				if (compareY == -1)
				{
					absTop = absY1; absBottom = absY2;
				}
				else
				{
					absBottom = absY1; absTop = absY2;
				}
				if (compareX == 0)
				{	// verical line
					// A vertical line gets a box one pen width wide, centred on the line; for
					// example X 100 and pen width 4 give a box from 98 to 102, with the line at
					// its horizontal centre.
					x = new Unit(string.Format(Utils.FloatFormatInfo, "{0} - ({1}) / 2", absLeft, shapeLine.Width));
					y = absTop;
					width = new Unit((string)shapeLine.Width);
					// Height is kept as an expression so that it is resolved later with the
					// document's units.
					height = new Unit(string.Format(Utils.FloatFormatInfo, "{0}-({1})", absBottom, absTop));
					lineX1 = LengthExp.Predefined.HorzCenter;
					lineY1 = Unit.Empty;
					lineX2 = LengthExp.Predefined.HorzCenter;
					lineY2 = LengthRef.Predefined.SelfHeight;
				}
				else if (compareY == 0)
				{	// horizontal line
					x = absLeft;
					// The horizontal case mirrors the vertical one, with the box one pen width
					// high and centred on Y.
					y = new Unit(string.Format(Utils.FloatFormatInfo, "{0} - ({1}) / 2", absTop, shapeLine.Width));
					width = new Unit(string.Format(Utils.FloatFormatInfo, "{0}-({1})", absRight, absLeft));
					height = new Unit((string)shapeLine.Width);
					lineX1 = Unit.Empty;
					lineY1 = LengthExp.Predefined.VertCenter;
					lineX2 = LengthRef.Predefined.SelfWidth;
					lineY2 = LengthExp.Predefined.VertCenter;
				}
				else
				{	// '\' or '/' line
					x = absLeft;
					y = absTop;
					width = new Unit(string.Format(Utils.FloatFormatInfo, "{0}-({1})", absRight, absLeft));
					height = new Unit(string.Format(Utils.FloatFormatInfo, "{0}-({1})", absBottom, absTop));
					// Each endpoint goes to the box edge its absolute value matched, so a '/' line
					// runs from the bottom-left corner to the top-right corner and a '\' line from
					// the top-left corner to the bottom-right corner.
					lineX1 = absLeft.Compare(absX1, document, ft) == 0 ? Unit.Empty : new Unit(LengthRef.Predefined.SelfWidth);
					lineY1 = absTop.Compare(absY1, document, ft) == 0 ? Unit.Empty : new Unit(LengthRef.Predefined.SelfHeight);
					lineX2 = absLeft.Compare(absX2, document, ft) == 0 ? Unit.Empty : new Unit(LengthRef.Predefined.SelfWidth);
					lineY2 = absTop.Compare(absY2, document, ft) == 0 ? Unit.Empty : new Unit(LengthRef.Predefined.SelfHeight);
				}
			}
		}
		#endregion

		/// <summary>
		/// Creates props of specified type for render object.
		/// </summary>
		/// <returns>Props for can be created using CreateProps.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override ShapeProps CreateProps()
		{
			return new LineProps();
		}

		#region Public properties

		/// <summary>
		/// Describes line geometry in a render document.
		/// </summary>
		public new LineProps Line
		{
			get
			{
				return (LineProps)base.Line;
			}
		}
		#endregion

		/// <summary>
		/// Draws the shape in resolved points specified on the current canvas of the <see cref="Graphics"/> object in specified rectangle.
		/// </summary>
		/// <param name="g">Current graphics with clipping that should not be changed.</param>
		/// <param name="points">The polyline points (coordinates are absolute)</param>
		/// <param name="shapeParams">The line and fill color for shape and shadow and additional parameters.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override void DrawShape(Graphics g, Point[] points, RenderShapeBase.ShapeParams shapeParams)
		{
			// Without a pen nothing is drawn, not even the shadow.
			if (shapeParams.Pen == null) return;
			if (shapeParams.ShadowVisible)
			{
				// The shadow is the line scaled by SizeKoef about its midpoint and then shifted by
				// the shadow offset; for example, a 100 px run with a factor of 0.9 gives 90 px,
				// inset by 5 px at each end.
				int dx = Utils.Round((points[1].X - points[0].X) * shapeParams.ShadowParams.SizeKoef), 
					dy = Utils.Round((points[1].Y - points[0].Y) * shapeParams.ShadowParams.SizeKoef);
				int x1 = points[0].X + ((points[1].X - points[0].X) - dx) / 2 + shapeParams.ShadowParams.Dx;
				int y1 = points[0].Y + ((points[1].Y - points[0].Y) - dy) / 2 + shapeParams.ShadowParams.Dy;
				int x2 = x1 + dx;
				int y2 = y1 + dy;
				// The shadow is drawn first so that the line is painted over it.
				shapeParams.Pen.DrawLine(g, shapeParams.PenWidth, shapeParams.ShadowParams.Color, c_TransparentColor, x1, y1, x2, y2);
			}
			shapeParams.Pen.DrawLine(g, shapeParams.PenWidth, points[0].X, points[0].Y, points[1].X, points[1].Y);
		}
	}
}
