/*
 * Buffers one page of rendered fields and writes them as RTF paragraphs through the owning
 * RtfFilter's writer. Helper groups each text line or picture into a Paragraph by vertical
 * position, and each Paragraph keeps Elements sorted by left edge. Helper.Flush writes the
 * paragraphs top to bottom, adding spacer paragraphs for vertical gaps. Each paragraph gets a
 * \pard line with tab stops, followed by tab-separated runs. RtfFilter calls Flush at each page
 * break and at the end, and the buffer is cleared after each Flush.
 */
using System;
using System.Drawing;
using System.Collections;

namespace C1.Win.TalleRen
{
	public partial class RtfFilter
	{
		private class Helper
		{
			private RtfFilter _pfx;
			private ArrayList _paragraphs;

			internal Helper(RtfFilter pfx)
			{
				_pfx = pfx;
				_paragraphs = new ArrayList();
			}

			internal void AddText(Field f, double x, double y, string text)
			{
				int h;
				Paragraph p;

				// rich text is added as a whole
				if (f.RTF)
				{
					// Font size times 20 gives the row height in the same units as y; for example,
					// a 10-point size gives 200.
					h = (int)(f.Font.Size*20.0f);
					p = FindParagraph(y, h);
					p.AddText(f, x, y, RichTextHelper.RichTextDecode(text), true);
					return;
				}

				// handle multiline text
				text = text.Replace("\r\n", "\n"); // to handle .NET line break inside the edit box
				string[] s;
				s = text.Split('\n');
				foreach(string sline in s)
				{
					// Each line returns the height it used, so the next line starts below it.
					y += AddTextInternal(f, x, y, sline);
				}
			}
			internal int AddTextInternal(Field f, double x, double y, string text)
			{
				int h = (int)(f.Font.Size*20.0f);

				// this way we alwayt add at least one line
				using (Graphics gr = Graphics.FromHwnd(IntPtr.Zero))
				{
					// Converts the field width from twips (1440 per inch) to screen pixels, plus 2
					// pixels of slack; a width of 1440 at 96 dpi gives 98.
					int width = (int)((f.Width/1440.0f)*gr.DpiX)+2;

					// if text fits - just add it
					if (gr.MeasureString(text, f.Font.Font).Width <= width)
					{
						AddTextSingle(f, x, y, text);
						return h;
					}

					// add as long as we fit
					int lastbreak = -1;
					string breakchars = " ,.:;()\t";
					// Remembers the last break character whose prefix still fits. At the first
					// break whose prefix overflows, it emits up to that remembered break and
					// recurses on the rest, skipping the break character itself.
					for (int i=0; i<text.Length; i++)
					{
						if (breakchars.IndexOf(text[i]) >= 0)
						{
							if (gr.MeasureString(text.Substring(0, i), f.Font.Font).Width <= width)
							{
								lastbreak = i;
							}
							else
							{
								// If no earlier break fit, the line is cut at this overflowing
								// break instead.
								if (lastbreak < 0)
									lastbreak = i;
								AddTextSingle(f, x, y, text.Substring(0, lastbreak));
								return h + 
									AddTextInternal(f, x, y+h, text.Substring(lastbreak+1));
							}
						}
					}
					// No break overflowed, but the text is still too wide, so it splits at the
					// last fitting break if text follows it.
					if (lastbreak >= 0 && lastbreak + 1 < text.Length)
					{
						AddTextSingle(f, x, y, text.Substring(0, lastbreak));
						return h + 
							AddTextInternal(f, x, y+h, text.Substring(lastbreak+1));
					}
					// Text with no usable break is emitted whole, even when wider than the field.
					AddTextSingle(f, x, y, text);
					return h;
				}
			}

			internal void AddTextSingle(Field f, double x, double y, string text)
			{
				int h = (int)(f.Font.Size*20.0f);
				Paragraph p = FindParagraph(y, h);
				p.AddText(f, x, y, text, false);
			}

			internal void AddPicture(Field f, double x, double y, Image img)
			{
				int h = (int)(f.Font.Size*20.0f);
				Paragraph p = FindParagraph(y, h);
				string pic = RichTextHelper.RtfPicture(f, img, f.Width, f.Height, _pfx._rtfTarget);
				p.AddText(f, x, y, pic, true);
			}

			private Paragraph FindParagraph(double y, double height)
			{
				Paragraph pf = null;
				// Matching is by vertical centre. With y=1000 and height 200, ycoord is 1100, and
				// a paragraph at y=1050 with height 200 (centre 1150) is 50 away, under 100, so it
				// is reused.
				int ycoord = (int)(y + height/2);
				int to, distance = 0;
				foreach (Paragraph pp in _paragraphs)
				{
					to = Math.Abs(pp.y + pp.height/2-ycoord);
					if (to < height/2.0f)
					{
						if (pf == null || to < distance)
						{
							pf = pp; distance = to;
						}
					}
				}
				// paragraph not found, make one
				if (pf == null)
				{
					pf = new Paragraph(_pfx, (int)y, (int)height);
					_paragraphs.Add(pf);
				}
				return pf;
			}
			internal void Flush()
			{
				// Sorted by top so the output runs down the page.
				_paragraphs.Sort(_comparer);

				int pageEnd = _pfx._pageHeight-_pfx._marginTop-_pfx._marginBottom;
				int yPos = _pfx._marginTop;

				foreach (Paragraph p in _paragraphs)
				{
					// The gap since the previous paragraph's bottom is clamped so this paragraph
					// ends by pageEnd, then scaled by 0.7. A gap of 560 becomes 392, and an empty
					// 1-point paragraph with \sb391 is written.
					int ypos = p.y-yPos;
					if (ypos+yPos+p.height > pageEnd)
						ypos = pageEnd - yPos - p.height;
					ypos = (int)(ypos*0.7);
					if (ypos > 100)
						_pfx._out.WriteLine(@"{{\fs2\sb{0}\par}}", ypos-1);
					yPos = p.y+p.height;
					p.Flush();
				}
				_paragraphs.Clear();
			}

			private static ParagraphComparer _comparer = new ParagraphComparer();
		}

		private class Paragraph
		{
			internal RtfFilter _pfx;
			private ArrayList _elements;
			internal int y, height;

			internal Paragraph(RtfFilter pfx, int y, int height)
			{
				_pfx = pfx;
				_elements = new ArrayList();
				this.y = y;
				this.height = height;
			}

			internal void AddText(Field f, double x, double y, string text, bool encode)
			{
				// Grows to the tallest item added.
				height = (int)Math.Max(height, f.Font.Size*20.0f);
				Element el = new Element(_pfx, f, x, text, encode);
				_elements.Add(el);
			}

			internal void Flush()
			{
				_elements.Sort(_comparer);

				string align = string.Empty;
				foreach (Element el in _elements)
				{
					align += el.GetAlign();
				}
				// Tab stops are rewritten only when they differ from the last \pard, which is
				// tracked on the filter across paragraphs.
				if (align != _pfx._currentParagraphStart)
				{
					_pfx._out.WriteLine(@"\pard{0}", align);
					_pfx._currentParagraphStart = align;
				}

				foreach (Element el in _elements)
				{
					el.Flush();
				}
				_pfx._out.WriteLine(@"\par");
			}
			private static ElementComparer _comparer = new ElementComparer();
		}

		private class Element
		{
			internal RtfFilter _pfx;
			internal string rtfFont;
			internal string text;
			internal string linkValue;
			internal int left, right;
			internal FieldAlignEnum align;
			internal bool spacePrinted;

			internal Element(RtfFilter pfx, Field f, double x, string text, bool noEncode)
			{
				_pfx = pfx;
				left = (int)x;
				right = (int)(x+f.Width);
				align = f.Align;
				linkValue = f.LinkValue;
				// When the flag is true, the text is stored verbatim, as for rich text and
				// pictures.
				this.text = noEncode ? text : RichTextHelper.Encode(text);
				rtfFont = pfx.GetRTFFont(f);
				spacePrinted = false;
			}

			internal string GetAlign()
			{
				string align = "";
				switch (this.align)
				{
					case FieldAlignEnum.General:
						// Numeric text gets a right tab at the right edge, other text a left tab;
						// a position of zero or below gives no stop.
						if (Util.TextUtil.IsNumericString(text))
						{
							if (right > 0)
								align = string.Format(@"\tqr\tx{0}", right);
						}
						else
						{
							if (left > 0)
								align = string.Format(@"\tql\tx{0}", left);
						}
						break;
					case FieldAlignEnum.CenterTop:
					case FieldAlignEnum.CenterBottom:
					case FieldAlignEnum.CenterMiddle:
						if (left + right > 0)
							align = string.Format(@"\tqc\tx{0}", (left+right)/2);
						break;
					case FieldAlignEnum.RightTop:
					case FieldAlignEnum.RightBottom:
					case FieldAlignEnum.RightMiddle:
						if (right > 0)
							align = string.Format(@"\tqr\tx{0}", right);
						break;
					default:
						if (left > 0)
							align = string.Format(@"\tql\tx{0}", left);
						break;
				}
				// Flush writes \tab only for elements that got a stop, so GetAlign must run first.
				if (align.Length > 0)
					spacePrinted = true;
				return align;
			}

			internal void Flush()
			{
				if (spacePrinted)
					_pfx._out.Write(@"\tab");
				if (text.Length > 0)
				{
					_pfx._out.Write(@"{{{0} ", rtfFont);
					if (linkValue != null && linkValue.Length > 0)
					{
						// Backslashes become forward slashes, and the run is wrapped in a
						// HYPERLINK field.
						string link = linkValue.Replace('\\', '/');
						string s = @"{\field{\*\fldinst{HYPERLINK """ + link + @"""}}{\fldrslt{";
						_pfx._out.Write(s);
					}
					_pfx._out.Write(text);
					if (linkValue != null && linkValue.Length > 0)
						_pfx._out.Write("}}}");
					_pfx._out.Write("}");
				}
			}
		}

		private class ColorComparer : IComparer
		{
			int IComparer.Compare(object x, object y)
			{
				// Orders colours by their OLE integer value, which fixes the colour table order.
				return
					ColorTranslator.ToOle((Color)x) - ColorTranslator.ToOle((Color)y);
			}
		}

		private class ParagraphComparer : IComparer
		{
			int IComparer.Compare(object x, object y)
			{
				return 
					(((Paragraph)x).y - ((Paragraph)y).y);
			}
		}

		private class ElementComparer : IComparer
		{
			int IComparer.Compare(object x, object y)
			{
				return
					(((Element)x).left - ((Element)y).left);
			}
		}
	}
}
