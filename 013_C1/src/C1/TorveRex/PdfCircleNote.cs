using System.Drawing;

namespace C1.TorveRex
{
	/// <summary>
	/// PdfNote subclass that draws a circle.
	/// </summary>
	public class PdfCircleNote : PdfSquareNote
	{
		/// <summary>
		/// Creates PdfCircleNote object.
		/// </summary>
		public PdfCircleNote()
		{
		}

		/// <summary>
		/// Gets string corresponds to Circle note type.
		/// </summary>
		internal override string TextType
		{
			get
			{
				return "Circle";
			}
		}

		/// <summary>
		/// Gets string corresponds to Circle note subject.
		/// </summary>
		internal override string Subject
		{
			get
			{
				return this.TextType;
			}
		}

		/// <summary>
		/// Draws the note appearance.
		/// </summary>
		/// <param name="doc">The PdfDocument to write the string.</param>
		/// <param name="acronote">Annotation which holds the note's rect.</param>
		internal override void DrawView(TorveRexDocumentBase doc, PdfAnnotation acronote)
		{
			RectangleF rect = ((PdfAnnotationBounds)acronote).Rect;
			// Shrinks the same way as the square note, by about 1.0003 on each side.
			rect.Inflate(-StrokeInset * 2, -StrokeInset * 2);	// to let stroke path fit inside the note

			doc.Write("{0} RG\r\n", doc.ColorToString(this.LineColor));
			if (this.FillColor != Color.Transparent)
			{
				doc.Write("{0} rg\r\n", doc.ColorToString(this.FillColor));
			}

			if (this.LineWidth > 1)
			{
				doc.Write("{0} w\r\n", this.LineWidth);
			}

			if (this.Opacity != 100)
			{
				doc.Write("/R0 gs\r\n");	// see WriteResourceFormat
			}

			// The center and radii come from the shrunken rect. With a width of 20, rx is 10 and
			// cx is the midpoint.
			float cx = (rect.Left + rect.Right) / 2;
			float cy = (rect.Top + rect.Bottom) / 2;
			float rx = (rect.Width) / 2;
			float ry = (rect.Height) / 2;

			// The path starts at the rightmost point. It then runs through the cy + ry extreme,
			// the leftmost point and the cy - ry extreme back to the start.
			doc.Write("{0} {1} m\r\n", doc.ToString(cx + rx), doc.ToString(cy));	// start point
			// 0.5523 is the usual control-point factor for a quarter ellipse drawn as one cubic
			// Bezier. With rx = 10, the control offset is 5.523.
			WriteDrawBezier(doc, cx + rx, cy + ry * 0.5523f, cx + rx * 0.5523f, cy + ry, cx, cy + ry);
			WriteDrawBezier(doc, cx - rx * 0.5523f, cy + ry, cx - rx, cy + ry * 0.5523f, cx - rx, cy);
			WriteDrawBezier(doc, cx - rx, cy - ry * 0.5523f, cx - rx * 0.5523f, cy - ry, cx, cy - ry);
			WriteDrawBezier(doc, cx + rx * 0.5523f, cy - ry, cx + rx, cy - ry * 0.5523f, cx + rx, cy);

			doc.Write("h\r\n");	// close subpath;

			if (this.FillColor != Color.Transparent)
			{
				doc.Write("B\r\n\r\n");	// fill and stroke
			}
			else
			{
				doc.Write("S\r\n\r\n");	// stroke
			}
		}

		/// <summary>
		/// Writes one cubic segment that starts from the current point.
		/// </summary>
		private static void WriteDrawBezier(TorveRexDocumentBase doc, float x1, float y1, float x2, float y2, float x3, float y3)
		{
			doc.Write("{0} {1} {2} {3} {4} {5} c\r\n", doc.ToString(x1), doc.ToString(y1), doc.ToString(x2), doc.ToString(y2), doc.ToString(x3), doc.ToString(y3));
		}
	}
}
