/*
 * Draws a free-text box note as a filled, outlined rectangle with the note text clipped inside it,
 * with black text and border on a yellow fill by default.
 */
using System.Drawing;

namespace C1.WPF.Pdf
{
	class PdfTextNote : PdfRectNote
	{
		public PdfTextNote()
		{
			_foreColor = Color.FromArgb(255, 0, 0, 0);
			_borderColor = Color.FromArgb(255, 0, 0, 0);
			_fillColor = Color.FromArgb(255, 255, 255, 0);
			_align = StringAlignment.Near;
		}

		internal Font _font;
		internal Color _borderColor;
		internal StringAlignment _align;

		/// <summary>
		/// 폰트
		/// </summary>
		public Font Font
		{
			get
			{
				return _font;
			}
			set
			{
				_font = value;
			}
		}

		/// <summary>
		/// 테두리 색상
		/// </summary>
		public Color BorderColor
		{
			get
			{
				return _borderColor;
			}
			set
			{
				_borderColor = value;
			}
		}

		/// <summary>
		/// 정렬
		/// </summary>
		public StringAlignment Alignment
		{
			get
			{
				return _align;
			}
			set
			{
				_align = value;
			}
		}

		internal override string TextType
		{
			get { return "FreeText"; }
		}

		internal override string Subject
		{
			get { return "Text Box"; }
		}

		internal override void Prepare(TorveRexDocumentBase doc)
		{
			// Passes both colours to SetGraphicsState before DrawView writes them into the
			// content.
			doc.SetGraphicsState(_borderColor);
			doc.SetGraphicsState(_fillColor);
		}

		internal override void DrawView(TorveRexDocumentBase doc, PdfAnnot acronote)
		{
			var rc = acronote._rc;

			rc.Inflate(-1.000306f, -1.000306f);

			doc.Write(_borderColor, true, "0");
			doc.Write(_fillColor, false);

			// PDF's default line width is 1, so the width operator is written only for thicker
			// borders.
			if (_thickness > 1)
				doc.Write("{0} w\r\n", _thickness);

			doc.Write("{0} {1} {2} {3} re\r\n", doc.FmtDouble(rc.Left), doc.FmtDouble(rc.Top), doc.FmtDouble(rc.Width), doc.FmtDouble(rc.Height));
			// B fills and strokes the rectangle just built by re.
			doc.Write("B\r\n");

			// q saves the state, so the clip set by W and n (n ends the path without painting) is
			// dropped by the Q at the end.
			doc.Write("q\r\n");
			doc.Write("1 0 0 1 0 0 cm\r\n");
			doc.Write("{0} {1} {2} {3} re\r\n", doc.FmtDouble(rc.Left), doc.FmtDouble(rc.Top), doc.FmtDouble(rc.Width), doc.FmtDouble(rc.Height));
			doc.Write("W\r\n");
			doc.Write("n\r\n");

			doc.Write(_foreColor, false, "0");

			// BT and ET are emitted only when there is text to draw.
			if (!string.IsNullOrEmpty(_contents))
			{
				doc.Write("BT\r\n");

				acronote.DrawText(doc as TorveRexDocument, rc, _contents, true);

				doc.Write("ET\r\n");
			}
			doc.Write("Q\r\n");
		}

	}
}
