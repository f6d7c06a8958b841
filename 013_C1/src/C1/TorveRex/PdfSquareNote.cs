using System.Drawing;

namespace C1.TorveRex
{
	/// <summary>
	/// PdfNote subclass that draws a square.
	/// </summary>
	public class PdfSquareNote : PdfRectNote
	{
		/// <summary>
		/// The inset applied to each side of the note's rect before drawing.
		/// </summary>
		internal const float StrokeInset = 0.500153f;

		/// <summary>
		/// Creates PdfSquareNote object.
		/// </summary>
		public PdfSquareNote()
		{
		}

		/// <summary>
		/// Gets string corresponds to Square note type.
		/// </summary>
		internal override string TextType
		{
			get
			{
				return "Square";
			}
		}

		/// <summary>
		/// Gets string corresponds to Square note subject.
		/// </summary>
		internal override string Subject
		{
			get
			{
				return "Rectangle";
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
			// Inflate moves every side inward by twice StrokeInset, so a 100-wide rect ends up
			// about 97.9994 wide.
			rect.Inflate(-StrokeInset * 2, -StrokeInset * 2);

			// The stroke color is always set. The fill color is set only when a fill will be
			// painted.
			doc.Write("{0} RG\r\n", doc.ColorToString(this.LineColor));

			if (this.FillColor != Color.Transparent)
			{
				doc.Write("{0} rg\r\n", doc.ColorToString(this.FillColor));
			}

			// Widths of 1 or less write no operator, so the PDF default width of 1 applies.
			if (this.LineWidth > 1)
			{
				doc.Write("{0} w\r\n", this.LineWidth);
			}

			if (this.Opacity != 100)
			{
				// The opacity here comes from the R0 graphics state resource. It must be emitted
				// before the path paint operator.
				doc.Write("/R0 gs\r\n");	// see WriteResourceFormat
			}

			doc.Write("{0} {1} {2} {3} re\r\n", doc.ToString(rect.Left), doc.ToString(rect.Top), doc.ToString(rect.Width), doc.ToString(rect.Height));
			// The paint operator must match the fill test above. B without an rg would fill with
			// whatever fill color is current.
			if (this.FillColor != Color.Transparent)
			{
				doc.Write("B\r\n\r\n");		// fill and stroke
			}
			else
			{
				doc.Write("S\r\n\r\n");		// stroke
			}
		}
	}
}
