/*
 * Turns the RTF loaded into a hidden RichTextBox into HTML by walking the text one character at a
 * time. Each paragraph becomes a div and each run of one font and color becomes a span inside it.
 * The class attributes come from the owner exporter's style registry, which is given a
 * ParagraphStyle or SpanStyle describing the current selection. SpanStyle and ParagraphStyle hold
 * that formatting and can compare two styles field by field.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using C1.C1PrintDocument;
using System.Windows.Forms;
using C1.Util;
using C1.C1PrintDocument.Util;
using C1.C1PrintDocument.Export;

namespace C1.C1PrintDocument.Export
{
	internal class SpanStyle
	{
		public Color Color;
		public Font Font;

		/// <summary>
		/// Checks color first and compares fonts only if the colors match.
		/// </summary>
		public bool IsSameStyle(SpanStyle right)
		{
			bool res = false;
			res = right.Color.Equals(Color);
			if (res)
				res = right.Font.Equals(Font);

			return res;
		}
	}

	internal class ParagraphStyle
	{
		public HorizontalAlignment Alignment;
		public int HangingIndent;
		public int Indent;
		public int RightIndent;
		public int BulletIndent;
		public bool Bullet;

		public bool IsSameFormat(ParagraphStyle right)
		{
			bool res = false;
			res = right.Alignment.Equals(Alignment);
			if (res)
				res = right.Bullet.Equals(Bullet);
			if (res)
				res = right.BulletIndent.Equals(BulletIndent);
			if (res)
				res = right.HangingIndent.Equals(HangingIndent);
			if (res)
				res = right.Indent.Equals(Indent);
			if (res)
				res = right.RightIndent.Equals(RightIndent);

			return res;
		}
	}

	internal class RtfToHtmlConverter
	{
		private string m_HtmlText = "";
		private RichTextBox m_RichBox = null;
		private SpanStyle m_RichFont = null;
		private ParagraphStyle m_RichParagraph = null;
		private HtmlExporter m_Owner = null;

		public RtfToHtmlConverter(HtmlExporter owner)
		{
			m_Owner = owner;
			m_RichBox = new RichTextBox();
			m_RichFont = new SpanStyle();
			m_RichParagraph = new ParagraphStyle();
		}
		public String Rtf
		{
			get 
			{
				return m_RichBox.Rtf;
			}
			set 
			{
				m_RichBox.Rtf = value;
			}
		}

		public string Html
		{
			get 
			{
				return m_HtmlText;
			}
		}

		public bool Convert()
		{
			RichTextAbsConvert();
			return true;
		}

		/// <summary>
		/// Opens a div and span for the first character, then buffers text in oldsubstring until
		/// the font or color changes or a line break ends the paragraph. For example, "ab\ncd" in
		/// one font gives a div and span holding "ab", then a second div and span holding "cd".
		/// Even an empty text opens and closes one div and one span.
		/// </summary>
		private void RichTextAbsConvert()
		{
			int Start = 0;
			m_RichBox.Select(Start, 1);
			GetRichParagraph();
			GetRichFont();

			String oldsubstring = m_RichBox.SelectedText;
			Start++;
			for (; Start < m_RichBox.TextLength; Start++)
			{
				if (RecognizeCRLF(ref Start))
				{
					SetHtmlText(oldsubstring);
					SetHtmlFontTag();
					SetHtmlParagraph();
					// Extra consecutive line breaks become raw line breaks between paragraphs, not
					// empty divs.
					while (Start < m_RichBox.TextLength && RecognizeCRLF(ref Start))
						SetHtmlText("\r\n");
					// If no character remains, the method returns; the span and div are closed already.
					if (Start < m_RichBox.TextLength)
					{
						m_RichBox.Select(Start, 1);
						GetRichParagraph();
						GetRichFont();
						oldsubstring = m_RichBox.SelectedText;
						// The next character is already selected here, so control falls through to
						// the font-change check without another loop increment.
						Start++;
						if (Start >= m_RichBox.TextLength)
							break;
					}
					else
						return;
				}
				m_RichBox.Select(Start, 1);
				// A change is ignored while the buffer is empty, so no empty span is emitted.
				if (JudgeRichFontChange() && oldsubstring.Length > 0)
				{
					SetHtmlText(oldsubstring);
					SetHtmlFontTag();
					GetRichFont();
					oldsubstring = "";
				}
				oldsubstring += m_RichBox.SelectedText;
			}
			SetHtmlText(oldsubstring);
			SetHtmlFontTag();
			SetHtmlParagraph();
		}

		/// <summary>
		/// Moves index past "\n" or "\r\n" and returns true, while a lone '\r' is left as text. The
		/// caller must keep index below TextLength.
		/// </summary>
		private bool RecognizeCRLF (ref int index)
		{
			bool bres = (m_RichBox.Text[index] == '\n');
			if (bres )
				index++;
			else if (index < (m_RichBox.TextLength - 1))
			{
				//Check \r\n
				bres = (m_RichBox.Text[index] == '\r') && (m_RichBox.Text[index + 1] == '\n');
				if (bres)
					index += 2;
			}
			return bres;
		}

		private void GetRichParagraph()
		{
			m_RichParagraph.Alignment = m_RichBox.SelectionAlignment;
			m_RichParagraph.Bullet = m_RichBox.SelectionBullet;
			m_RichParagraph.BulletIndent = m_RichBox.BulletIndent;
			m_RichParagraph.HangingIndent = m_RichBox.SelectionHangingIndent;
			m_RichParagraph.Indent = m_RichBox.SelectionIndent;
			m_RichParagraph.RightIndent = m_RichBox.SelectionRightIndent;

			m_HtmlText += "<div" + m_Owner.Styles.GetParaStyle(m_RichParagraph).GetClassAttribute() + ">";
		}

		private void SetHtmlParagraph()
		{
			m_HtmlText += "</div>\r\n";
		}

		private void GetRichFont()
		{
			m_RichFont.Font = m_RichBox.SelectionFont;
			m_RichFont.Color = m_RichBox.SelectionColor;

			m_HtmlText += "<span" + m_Owner.Styles.GetTextStyle(m_RichFont).GetClassAttribute() + ">";
		}

		private void SetHtmlFontTag()
		{
			m_HtmlText += "</span>";
		}

		private void SetHtmlText(string text)
		{
			m_HtmlText += HtmlExporter.EncodeHtmlText(text);
		}

		/// <summary>
		/// Returns true when the selected character's color or font differs from the open span's.
		/// </summary>
		private bool JudgeRichFontChange()
		{
			bool res = false;
			res = m_RichFont.Color.Equals(m_RichBox.SelectionColor);
			if (res)
				res = m_RichFont.Font.Equals(m_RichBox.SelectionFont);
			return !res;
		}
	}
}
