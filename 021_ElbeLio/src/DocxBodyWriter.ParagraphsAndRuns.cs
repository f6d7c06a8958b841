/*
 * Converts paragraphs and their inline content into WordprocessingML body XML on a shared
 * XmlWriter. WriteParagraph opens a w:p, writes its pPr through WriteParagraphProperties, and
 * passes each content object to WriteObject. Runs, hyperlinks, bookmarks, breaks, fields and
 * content controls each have a writer here, and run formatting goes through WriteRunProperties and
 * WriteFontProperties, which mostly emit only what differs from a template or the document
 * defaults. Instance state ties the calls together: activeStyleName is set by WriteHyperlink and
 * read by WriteRunProperties, and pendingPageBreak is set by WriteBreak and cleared by
 * WriteBookmark. bookmarkNames and ImageTargetsByPart[currentPartName] assign ids, and every
 * element opened is closed by the same method.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml;
using C1.ElbeLio;
using C1.ElbeLio.Objects;

internal partial class DocxBodyWriter
{
	/// <summary>
	/// Writes the w:pPr block for p; pp is the baseline paragraph, usually the style's paragraph,
	/// so spacing and indentation are emitted only where p differs from it. A named style turns off
	/// useDefaultStyle, which suppresses the paragraph-mark run properties further down unless the
	/// paragraph is numbered.
	/// </summary>
	private void WriteParagraphProperties(XmlWriter xmlOut, RtfParagraph p, RtfParagraph pp = null, bool useDefaultStyle = true, bool ignoreStyle = false)
	{
		xmlOut.WriteStartElement("pPr", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
		this.WriteBorders(xmlOut, "bBdr", p);
		RtfParagraphStyle rtfStyle = p.Style;
		if (rtfStyle != null && !string.IsNullOrEmpty(rtfStyle.Name))
		{
			xmlOut.WriteStartElement("pStyle", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
			xmlOut.WriteAttributeString("w", "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", rtfStyle.Name);
			xmlOut.WriteEndElement();
			useDefaultStyle = false;
		}
		int num;
		int num2;
		// When this returns true, the two outputs are written below as numId (num) and ilvl
		// (num2).
		bool flag = p.b(out num, out num2);
		// Numbering and shading are written for paragraphs inside a table cell or not nested in
		// another paragraph; numbered paragraphs get them wherever they sit.
		if ((p.CellOwner != null || p.ParagraphOwner == null) || flag)
		{
			if (flag)
			{
				xmlOut.WriteStartElement("numPr", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
				xmlOut.WriteStartElement("ilvl", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
				xmlOut.WriteAttributeString("w", "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", num2.ToString());
				xmlOut.WriteEndElement();
				xmlOut.WriteStartElement("numId", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
				xmlOut.WriteAttributeString("w", "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", num.ToString());
				xmlOut.WriteEndElement();
				xmlOut.WriteEndElement();
			}
			// Shading is skipped entirely for a transparent back filling, so the pattern and fore
			// filling alone never produce a shd element.
			if (!RtfColor.IsTransparent(p.BackFilling))
			{
				xmlOut.WriteStartElement("shd", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
				xmlOut.WriteAttributeString("w", "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", ToPatternValue(p.Pattern));
				xmlOut.WriteAttributeString("w", "color", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", ToColorValue(p.ForeFilling, Color.FromArgb(255, 0, 0, 0)));
				xmlOut.WriteAttributeString("w", "fill", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", ToColorValue(p.BackFilling, Color.FromArgb(0, 255, 255, 255)));
				xmlOut.WriteEndElement();
			}
		}
		// num3 stays 0 unless tab stops exist; it then shifts both the tab positions and the left
		// indent. For example, with bi_ 0, ListLevelIndent 18 and tabs {36}, the tab pos is
		// ToTwips(54).
		float num3 = 0f;
		float[] tabIndents = p.TabIndents;
		if (tabIndents != null && tabIndents.Length != 0)
		{
			num3 = ((p.bi_ != 0f) ? p.bi_ : document.ListLevelIndent);
			xmlOut.WriteStartElement("tabs", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
			for (int i = 0; i < tabIndents.Length; i++)
			{
				xmlOut.WriteStartElement("tab", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
				// List-level paragraphs get "num" tab stops and all others "left".
				xmlOut.WriteAttributeString("w", "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", p.Owner is RtfListLevel ? "num" : "left");
				xmlOut.WriteAttributeString("w", "pos", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", ToTwips(num3 + tabIndents[i]));
				xmlOut.WriteEndElement();
			}
			xmlOut.WriteEndElement();
		}
		// The spacing element is written only when at least one of the three values differs from
		// pp (or pp is null) and p has a positive before or after, or a line spacing other than
		// 12. Inside it, each attribute is checked again on its own, so with before 6/6 and after
		// 3/0 only w:after appears.
		if ((((pp == null || pp.SpacesBefore != p.SpacesBefore) || pp.SpacesAfter != p.SpacesAfter) || !(pp.SpaceBetweenLines == p.SpaceBetweenLines)) && ((p.SpacesAfter > 0f || p.SpacesBefore > 0f) || p.SpaceBetweenLines != 12f))
		{
			xmlOut.WriteStartElement("spacing", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
			if (p.SpacesBefore > 0f && ((pp == null || pp.SpacesBefore != p.SpacesBefore)))
			{
				xmlOut.WriteAttributeString("w", "before", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", ToTwips(p.SpacesBefore));
			}
			if (p.SpacesAfter > 0f && ((pp == null || pp.SpacesAfter != p.SpacesAfter)))
			{
				xmlOut.WriteAttributeString("w", "after", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", ToTwips(Math.Max(0f, p.SpacesAfter)));
			}
			// A line spacing of 12 is treated as needing no attribute; any other value is written
			// with lineRule atLeast.
			if (p.SpaceBetweenLines != 12f && ((pp == null || pp.SpaceBetweenLines != p.SpaceBetweenLines)))
			{
				xmlOut.WriteAttributeString("w", "line", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", ToTwips(p.SpaceBetweenLines));
				xmlOut.WriteAttributeString("w", "lineRule", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", "atLeast");
			}
			xmlOut.WriteEndElement();
		}
		// Same difference-from-pp rule as spacing, applied to the first-line, left and right
		// indents; an all-zero indent writes nothing.
		if ((((pp == null || pp.FirstLineIndent != p.FirstLineIndent) || pp.LeftIndent != p.LeftIndent) || !(pp.RightIndent == p.RightIndent)) && (p.FirstLineIndent != 0f || p.LeftIndent != 0f || p.RightIndent != 0f))
		{
			xmlOut.WriteStartElement("ind", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
			// A negative LeftChars value suppresses leftChars; zero is still written.
			if (p.LeftChars >= 0)
			{
				xmlOut.WriteAttributeString("w", "leftChars", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", FormatDecimal(p.LeftChars));
			}
			if (p.LeftIndent != 0f)
			{
				xmlOut.WriteAttributeString("w", "left", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", ToTwips(num3 + p.LeftIndent));
			}
			if (p.RightIndent != 0f)
			{
				xmlOut.WriteAttributeString("w", "right", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", ToTwips(p.RightIndent));
			}
			if (p.FirstLineIndent != 0f)
			{
				xmlOut.WriteAttributeString("w", "firstLine", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", ToTwips(p.FirstLineIndent));
			}
			// The hanging indent comes from bi_ when that is nonzero. Otherwise list-level
			// paragraphs fall back to the document's ListLevelIndent.
			if (p.bi_ != 0f)
			{
				xmlOut.WriteAttributeString("w", "hanging", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", ToTwips(p.bi_));
			}
			else if (document.ListLevelIndent != 0f && p.Owner is RtfListLevel)
			{
				xmlOut.WriteAttributeString("w", "hanging", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", ToTwips(document.ListLevelIndent));
			}
			xmlOut.WriteEndElement();
		}
		// Builds a run-properties template from the paragraph's own text, font, culture and
		// colours so the paragraph mark gets formatting. rtfString2 is built but not passed on.
		if (useDefaultStyle || flag)
		{
			RtfString rtfString2 = new RtfString(p);
			rtfString2.Font = document.h_;
			RtfString rtfString = new RtfString(p);
			rtfString.Text = p.be_;
			rtfString.Font = p.e();
			rtfString.Culture = p.bk_;
			rtfString.ForeColor = p.f();
			rtfString.BackColor = p.g();
			this.WriteRunProperties(xmlOut, rtfString, null, false, false, false);
		}
		RtfHorizontalAlignment alignment = p.Alignment;
		// A paragraph holding only one picture and having no alignment of its own takes the
		// picture's alignment, so the picture is justified the same way.
		if (p.Content.Count == 1 && alignment == RtfHorizontalAlignment.Undefined)
		{
			RtfObject item = p.Content[0];
			if (item is RtfPicture)
			{
				alignment = ((RtfPicture)item).Alignment;
			}
		}
		if (alignment != RtfHorizontalAlignment.Undefined)
		{
			xmlOut.WriteStartElement("jc", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
			xmlOut.WriteAttributeString("w", "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", ToJustificationValue(alignment));
			xmlOut.WriteEndElement();
		}
		xmlOut.WriteEndElement();
	}

	/// <summary>
	/// Writes p as one w:p and, if needed, further sibling paragraphs. When there is more than one
	/// object, an RtfString with empty Text acts as a paragraph separator. Objects before the first
	/// separator are written here. Each separator starts a clone of p, and later objects are added
	/// to that clone, which is written recursively after this w:p closes. Content [A, "", B, C, "",
	/// D] gives p with A, a clone with B and C, and a clone with D.
	/// </summary>
	private void WriteParagraph(XmlWriter xmlOut, RtfParagraph p)
	{
		xmlOut.WriteStartElement("p", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
		this.WriteParagraphProperties(xmlOut, p, (p.Style != null) ? p.Style.Paragraph : null, true, false);
		int count = p.Content.Count;
		RtfParagraph rtfParagraph = p;
		List<RtfParagraph> list = new List<RtfParagraph>();
		// An empty paragraph still gets one run carrying its fore colour.
		if (count == 0)
		{
			RtfString rtfText = new RtfString(p);
			rtfText.ForeColor = p.ForeColor;
			this.WriteObject(xmlOut, rtfText);
		}
		for (int i = 0; i < count; i++)
		{
			RtfObject rtfObject = p.Content[i];
			if (!rtfObject.IsEmpty)
			{
				// Clearing rtfParagraph makes the next non-separator object create a new clone.
				// Consecutive separators therefore create only one clone.
				if ((count > 1 && rtfObject is RtfString) && ((RtfString)rtfObject).Text.Equals(string.Empty))
				{
					rtfParagraph = null;
				}
				else
				{
					if (rtfParagraph == null)
					{
						rtfParagraph = (RtfParagraph)p.Clone();
						// The clone is given p's owner, so the recursive write sees the same
						// container as p.
						rtfParagraph.Owner = p.Owner;
						list.Add(rtfParagraph);
					}
					if (rtfParagraph == p)
					{
						// A drawing canvas is wrapped in its own w:r with noProof. That run is
						// closed after WriteObject so the canvas markup lands inside it.
						if (rtfObject is RtfDrawingCanvas)
						{
							xmlOut.WriteStartElement("r", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
							xmlOut.WriteStartElement("rPr", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
							xmlOut.WriteStartElement("noProof", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
							xmlOut.WriteEndElement();
							xmlOut.WriteEndElement();
						}
						this.WriteObject(xmlOut, rtfObject);
						if (rtfObject is RtfDrawingCanvas)
						{
							xmlOut.WriteEndElement();
						}
					}
					else
					{
						rtfParagraph.Content.Add(rtfObject);
					}
				}
			}
		}
		xmlOut.WriteEndElement();
		// Split-off paragraphs are written only after the current w:p is closed, because w:p
		// elements cannot nest.
		foreach (RtfParagraph p2 in list)
		{
			this.WriteParagraph(xmlOut, p2);
		}
	}

	/// <summary>
	/// Writes font elements into an already-open rPr. With a null template everything is written;
	/// otherwise only the name, size, and newly set bold, italic or strikeout that differ from the
	/// template. Flags set on the template but cleared on font are not written as off. hiddenMark
	/// suppresses size.
	/// </summary>
	private void WriteFontProperties(XmlWriter xmlOut, Font font, Font template = null, bool isEastAsia = false, bool hiddenMark = false, bool isParagraphMark = false)
	{
		if (template == null || !font.Name.Equals(template.Name))
		{
			xmlOut.WriteStartElement("rFonts", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
			xmlOut.WriteAttributeString("w", "ascii", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", font.Name);
			xmlOut.WriteAttributeString("w", "hAnsi", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", font.Name);
			if (isEastAsia)
			{
				xmlOut.WriteAttributeString("w", "eastAsia", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", font.Name);
			}
			// eastAsia text gets hint eastAsia; otherwise a paragraph mark gets hint default, and
			// ordinary runs get no hint.
			if (isEastAsia)
			{
				xmlOut.WriteAttributeString("w", "hint", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", "eastAsia");
			}
			else if (isParagraphMark)
			{
				xmlOut.WriteAttributeString("w", "hint", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", "default");
			}
			xmlOut.WriteEndElement();
		}
		if (!hiddenMark && (template == null || font.Size != template.Size))
		{
			// w:sz is in half-points, so a size of 10.5 becomes "21". The int cast truncates, so
			// 10.3 becomes "20".
			string text = ((int)(2f * font.Size)).ToString();
			xmlOut.WriteStartElement("sz", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
			xmlOut.WriteAttributeString("w", "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", text);
			xmlOut.WriteEndElement();
			xmlOut.WriteStartElement("szCs", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
			xmlOut.WriteAttributeString("w", "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", text);
			xmlOut.WriteEndElement();
		}
		if (font.Bold && (template == null || !template.Bold))
		{
			xmlOut.WriteStartElement("b", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
			xmlOut.WriteEndElement();
			xmlOut.WriteStartElement("bCs", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
			xmlOut.WriteEndElement();
		}
		if (font.Italic && (template == null || !template.Italic))
		{
			xmlOut.WriteStartElement("i", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
			xmlOut.WriteEndElement();
			xmlOut.WriteStartElement("iCs", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
			xmlOut.WriteEndElement();
		}
		if (font.Strikeout && (template == null || !template.Strikeout))
		{
			xmlOut.WriteStartElement("strike", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
			xmlOut.WriteEndElement();
		}
	}

	/// <summary>
	/// Fonts are equal when the name, style flags and size all match.
	/// </summary>
	private bool AreFontsEqual(Font a, Font b)
	{
		return a.Name.Equals(b.Name) && a.Style == b.Style && a.Size == b.Size;
	}

	/// <summary>
	/// Writes a w:rPr for rts. Each property is compared against templateRts (null means compare
	/// against nothing) so that inherited formatting is not repeated. East Asian handling is chosen
	/// from the run's flag or from its text content.
	/// </summary>
	private void WriteRunProperties(XmlWriter xmlOut, RtfString rts, RtfString templateRts = null, bool isPlainFont = false, bool hiddenMark = false, bool isParagraphMark = false)
	{
		Font font = rts.Font;
		bool isEastAsia = rts.IsEastAsia || RtfString.IsCJK(rts.Text);
		xmlOut.WriteStartElement("rPr", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
		// activeStyleName is non-null only while WriteHyperlink writes its content, which gives
		// those runs the Hyperlink character style.
		if (activeStyleName != null && activeStyleName.Length > 0)
		{
			xmlOut.WriteStartElement("rStyle", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
			xmlOut.WriteAttributeString("w", "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", activeStyleName);
			xmlOut.WriteEndElement();
		}
		// Font elements are skipped when the font exactly matches document.h_, unless hiddenMark
		// forces them; the comparison template then defaults to document.h_.
		if (!this.AreFontsEqual(font, document.h_) || hiddenMark)
		{
			Font template = (templateRts != null) ? templateRts.Font : document.h_;
			this.WriteFontProperties(xmlOut, font, template, isEastAsia, isPlainFont, isParagraphMark);
		}
		// Subscript takes precedence; superscript is considered only when subscript is not
		// emitted.
		if (rts.Underline != RtfUnderlineStyle.None && (templateRts == null || templateRts.Underline != rts.Underline))
		{
			xmlOut.WriteStartElement("u", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
			xmlOut.WriteAttributeString("w", "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", ToUnderlineValue(rts.Underline));
			xmlOut.WriteEndElement();
		}
		if (rts.Subscript && (templateRts == null || templateRts.Subscript != rts.Subscript))
		{
			xmlOut.WriteStartElement("vertAlign", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
			xmlOut.WriteAttributeString("w", "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", "subscript");
			xmlOut.WriteEndElement();
		}
		else if (rts.Superscript && (templateRts == null || templateRts.Superscript != rts.Superscript))
		{
			xmlOut.WriteStartElement("vertAlign", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
			xmlOut.WriteAttributeString("w", "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", "superscript");
			xmlOut.WriteEndElement();
		}
		if (rts.Expand != 0f && (templateRts == null || templateRts.Expand != rts.Expand))
		{
			xmlOut.WriteStartElement("spacing", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
			// Expand is multiplied by 20 and rounded, so 1.5 becomes "30" and -0.26 becomes "-5".
			xmlOut.WriteAttributeString("w", "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", ((int)Math.Round((double)(rts.Expand * 20f))).ToString());
			xmlOut.WriteEndElement();
		}
		// Colour is written only when it differs from document.f_ and from the template, or when
		// hiddenMark forces it. A transparent but non-empty colour hides the run with vanish
		// instead of colouring it.
		if (rts.ForeColor != document.f_)
		{
			if (((templateRts == null || templateRts.ForeColor != rts.ForeColor) || hiddenMark))
			{
				if (!RtfColor.IsEmpty(rts.ForeColor) && RtfColor.IsTransparent(rts.ForeColor))
				{
					xmlOut.WriteStartElement("vanish", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
					xmlOut.WriteEndElement();
				}
				// In isPlainFont mode black is omitted.
				if (!RtfColor.IsTransparent(rts.ForeColor) && (!isPlainFont || !RtfColor.IsBlack(rts.ForeColor)))
				{
					xmlOut.WriteStartElement("color", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
					xmlOut.WriteAttributeString("w", "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", ElbeLioDocument.bc(rts.ForeColor));
					xmlOut.WriteEndElement();
				}
			}
		}
		if (templateRts == null || templateRts.BackColor != rts.BackColor)
		{
			// White and transparent backgrounds write nothing. Otherwise a value from bb not
			// starting with "#" is written as a highlight name, and any other value becomes a
			// clear shading fill from bc.
			if (!RtfColor.IsWhite(rts.BackColor) && !RtfColor.IsTransparent(rts.BackColor))
			{
				string text = ElbeLioDocument.bb(rts.BackColor, true);
				if (!text.StartsWith("#"))
				{
					xmlOut.WriteStartElement("highlight", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
					xmlOut.WriteAttributeString("w", "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", text);
					xmlOut.WriteEndElement();
				}
				else
				{
					xmlOut.WriteStartElement("shd", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
					xmlOut.WriteAttributeString("w", "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", "clear");
					xmlOut.WriteAttributeString("w", "color", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", "auto");
					xmlOut.WriteAttributeString("w", "fill", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", ElbeLioDocument.bc(rts.BackColor));
					xmlOut.WriteEndElement();
				}
			}
		}
		if (rts.Culture != document.CurrentCulture && (templateRts == null || templateRts.Culture != rts.Culture))
		{
			string text2 = rts.Culture.Name;
			// lang is written only for a culture different from the document's and the template's,
			// and with a non-empty name. An "en-" culture is skipped unless the text is East
			// Asian.
			if (!string.IsNullOrEmpty(text2) && (!text2.StartsWith("en-") || isEastAsia))
			{
				xmlOut.WriteStartElement("lang", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
				xmlOut.WriteAttributeString("w", "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", text2);
				xmlOut.WriteEndElement();
			}
		}
		xmlOut.WriteEndElement();
	}

	/// <summary>
	/// Writes one w:r whose properties are diffed against the owning paragraph style's run
	/// template, when one exists.
	/// </summary>
	private void WriteRun(XmlWriter xmlOut, RtfString rts)
	{
		xmlOut.WriteStartElement("r", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
		RtfParagraphStyle rtfParagraphStyle = (rts.ParagraphOwner != null) ? rts.ParagraphOwner.Style : null;
		this.WriteRunProperties(xmlOut, rts, (rtfParagraphStyle != null) ? rtfParagraphStyle.String : null, false, false, false);
		// Trim with a one-element char array trims only NUL characters. A run of only NULs
		// therefore gets properties but no text, while one of only spaces still gets text.
		if (rts.Text.Trim(new char[1]).Length > 0)
		{
			// Tabs become w:tab elements between the text pieces. "a\tb" gives t(a), tab, t(b),
			// and "\t" gives a lone tab because both pieces are empty.
			string[] array = rts.Text.Split(new char[]
			{
				'\t'
			});
			for (int i = 0; i < array.Length; i++)
			{
				if (i > 0)
				{
					xmlOut.WriteStartElement("tab", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
					xmlOut.WriteEndElement();
				}
				string text = array[i];
				if (text.Length != 0)
				{
					xmlOut.WriteStartElement("t", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
					// Leading or trailing spaces need xml:space="preserve"; without it, XML
					// consumers may drop the spaces.
					if (text.StartsWith(" ") || text.EndsWith(" "))
					{
						xmlOut.WriteAttributeString("xml", "space", null, "preserve");
					}
					xmlOut.WriteValue(RtfString.k(text));
					xmlOut.WriteEndElement();
				}
			}
		}
		xmlOut.WriteEndElement();
	}

	/// <summary>
	/// Flattens nested content. Containers implementing IRtfContent are walked recursively, and
	/// only leaf objects reach WriteObject.
	/// </summary>
	private void WriteContent(XmlWriter xmlOut, RtfObject rtfObject)
	{
		IRtfContent irtfContent = rtfObject as IRtfContent;
		if (irtfContent == null)
		{
			this.WriteObject(xmlOut, rtfObject);
			return;
		}
		foreach (RtfObject rtfObject2 in irtfContent)
		{
			this.WriteContent(xmlOut, rtfObject2);
		}
	}

	/// <summary>
	/// Writes a w:hyperlink. A hyperlink outside any paragraph is wrapped in its own w:p, which is
	/// closed at the end. With more than one content object, the target is written as an anchor.
	/// Otherwise the target goes through a relationship id, and the content is written under the
	/// Hyperlink style.
	/// </summary>
	private void WriteHyperlink(XmlWriter xmlOut, RtfHyperlink hyperlink)
	{
		RtfParagraph paragraphOwner = hyperlink.ParagraphOwner;
		if (paragraphOwner == null)
		{
			xmlOut.WriteStartElement("p", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
			xmlOut.WriteStartElement("pPr", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
			xmlOut.WriteStartElement("lang", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
			xmlOut.WriteAttributeString("w", "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", this.document.CurrentCulture.Name);
			xmlOut.WriteEndElement();
			xmlOut.WriteEndElement();
		}
		string text = hyperlink.Target;
		RtfParagraphContent content = hyperlink.Content;
		xmlOut.WriteStartElement("hyperlink", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
		xmlOut.WriteAttributeString("w", "history", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", "1");
		if (content.Count > 1)
		{
			xmlOut.WriteAttributeString("w", "anchor", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", text);
			this.WriteContent(xmlOut, hyperlink);
		}
		else
		{
			// Targets found in document.a_.h get a "#" prefix before the relationship lookup, so
			// the prefixed form is what is stored and matched.
			if (this.document.a_.h.Contains(text))
			{
				text = "#" + text;
			}
			// The relationship id is the 1-based position of the target in this part's list; an
			// unseen target is appended. With two stored targets, a new one gets rId3, and a
			// repeat of the first gets rId1.
			int num = 1 + this.ImageTargetsByPart[this.currentPartName].IndexOf(text);
			if (num == 0)
			{
				num = 1 + this.ImageTargetsByPart[this.currentPartName].Count;
				this.ImageTargetsByPart[this.currentPartName].Add(text);
			}
			xmlOut.WriteAttributeString("r", "id", "http://schemas.openxmlformats.org/officeDocument/2006/relationships", string.Format("rId{0}", num));
			this.activeStyleName = "Hyperlink";
			// finally clears activeStyleName even if writing fails, so later runs don't inherit
			// the Hyperlink style.
			try
			{
				// An empty hyperlink shows its target text as the visible run.
				if (content.Count == 0)
				{
					content = new RtfParagraphContent(hyperlink);
					content.Add(new RtfString(hyperlink.Target));
				}
				foreach (RtfObject rtfObject in content)
				{
					this.WriteObject(xmlOut, rtfObject);
				}
			}
			finally
			{
				this.activeStyleName = null;
			}
		}
		xmlOut.WriteEndElement();
		if (paragraphOwner == null)
		{
			xmlOut.WriteEndElement();
		}
	}

	/// <summary>
	/// Writes bookmarkStart or bookmarkEnd. The id is the index of the name in bookmarkNames, so a
	/// start and end with the same name share an id: A→0, B→1, end A→0.
	/// </summary>
	private void WriteBookmark(XmlWriter xmlOut, RtfBookmark bm)
	{
		// After a page break, a bookmark outside any paragraph is preceded by an empty paragraph
		// in the current section, and the flag is cleared. This happens even if the bookmark name
		// then turns out to be empty.
		if (this.pendingPageBreak && bm.ParagraphOwner == null)
		{
			this.WriteParagraph(xmlOut, new RtfParagraph(this.document.CurrentSection));
			this.pendingPageBreak = false;
		}
		string name = bm.Name;
		if (name.Equals(string.Empty))
		{
			return;
		}
		int num = this.bookmarkNames.IndexOf(name);
		if (num == -1)
		{
			num = this.bookmarkNames.Count;
			this.bookmarkNames.Add(name);
		}
		string localName = null;
		if (bm is RtfBookmarkStart)
		{
			localName = "bookmarkStart";
		}
		else if (bm is RtfBookmarkEnd)
		{
			localName = "bookmarkEnd";
		}
		xmlOut.WriteStartElement(localName, "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
		xmlOut.WriteAttributeString("w", "id", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", num.ToString());
		if (bm is RtfBookmarkStart)
		{
			// Only bookmarkStart carries the name; the end is matched by id.
			xmlOut.WriteAttributeString("w", "name", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", name);
		}
		xmlOut.WriteEndElement();
	}

	/// <summary>
	/// Writes a page, line or column break. Inside a paragraph, the br goes in a run carrying the
	/// paragraph's font and non-black colour. A line break sitting directly in a section's inner
	/// content becomes an empty paragraph instead. Any other break outside a paragraph is written
	/// as a bare br.
	/// </summary>
	private void WriteBreak(XmlWriter xmlOut, RtfBreak pageBreak)
	{
		RtfParagraph rtfParagraph = pageBreak.ParagraphOwner;
		if (rtfParagraph != null)
		{
			xmlOut.WriteStartElement("r", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
			xmlOut.WriteStartElement("rPr", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
			this.WriteFontProperties(xmlOut, rtfParagraph.Font, null, false, false, false);
			if (!RtfColor.IsBlack(rtfParagraph.ForeColor))
			{
				xmlOut.WriteStartElement("color", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
				xmlOut.WriteAttributeString("w", "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", ToColorValue(rtfParagraph.ForeColor, Color.FromArgb(255, 0, 0, 0)));
				xmlOut.WriteEndElement();
			}
			xmlOut.WriteEndElement();
		}
		else if (pageBreak is RtfLineBreak && pageBreak.Owner is RtfInnerContent && pageBreak.Owner.Owner is RtfSection)
		{
			rtfParagraph = new RtfParagraph(pageBreak.Owner);
			this.WriteParagraph(xmlOut, rtfParagraph);
			return;
		}
		xmlOut.WriteStartElement("br", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
		string value = null;
		// A page break sets pendingPageBreak, which WriteBookmark consumes. A line break leaves
		// value empty, so br gets no type attribute.
		if (pageBreak is RtfPageBreak)
		{
			value = "page";
			this.pendingPageBreak = true;
		}
		else if (pageBreak is RtfLineBreak)
		{
			value = string.Empty;
		}
		else if (pageBreak is RtfColumnBreak)
		{
			value = "column";
		}
		if (!string.IsNullOrEmpty(value))
		{
			xmlOut.WriteAttributeString("w", "type", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", value);
		}
		xmlOut.WriteEndElement();
		// This closes the run opened above only when the break is inside a paragraph.
		if (rtfParagraph != null)
		{
			xmlOut.WriteEndElement();
		}
	}

	/// <summary>
	/// Writes a w:sdt content control. sdtPr holds the control's run properties written as a
	/// paragraph mark, an optional nonzero id and a docPartObj with gallery and unique values.
	/// sdtEndPr holds the end run properties, and sdtContent holds the flattened content. Empty
	/// gallery or unique values still produce their elements, but without a val attribute.
	/// </summary>
	private void WriteStructuredDocumentTag(XmlWriter xmlOut, RtfSdtContent rtfCtrl)
	{
		xmlOut.WriteStartElement("sdt", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
		xmlOut.WriteStartElement("sdtPr", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
		this.WriteRunProperties(xmlOut, rtfCtrl.SdtText, null, false, false, true);
		if (rtfCtrl.Id != 0)
		{
			xmlOut.WriteStartElement("id", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
			xmlOut.WriteAttributeString("w", "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", rtfCtrl.Id.ToString());
			xmlOut.WriteEndElement();
		}
		xmlOut.WriteStartElement("docPartObj", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
		xmlOut.WriteStartElement("docPartGallery", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
		if (!string.IsNullOrEmpty(rtfCtrl.PartGallery))
		{
			xmlOut.WriteAttributeString("w", "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", rtfCtrl.PartGallery);
		}
		xmlOut.WriteEndElement();
		xmlOut.WriteStartElement("docPartUnique", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
		if (!string.IsNullOrEmpty(rtfCtrl.PartUnique))
		{
			xmlOut.WriteAttributeString("w", "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", rtfCtrl.PartUnique);
		}
		xmlOut.WriteEndElement();
		xmlOut.WriteEndElement();
		xmlOut.WriteEndElement();
		xmlOut.WriteStartElement("sdtEndPr", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
		this.WriteRunProperties(xmlOut, rtfCtrl.SdtEndText, null, false, false, false);
		xmlOut.WriteEndElement();
		RtfTocField tocField = rtfCtrl.TocField;
		xmlOut.WriteStartElement("sdtContent", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
		this.WriteContent(xmlOut, rtfCtrl, false);
		// With a TOC field, an end field character is written in its own paragraph after the
		// content.
		if (tocField != null)
		{
			xmlOut.WriteStartElement("p", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
			this.WriteFieldCharacter(xmlOut, tocField, FieldPart.d);
			xmlOut.WriteEndElement();
		}
		xmlOut.WriteEndElement();
		xmlOut.WriteEndElement();
	}

	/// <summary>
	/// Writes one run for one piece of a field. The run uses the owning paragraph's font, or the
	/// document's current font when there is none, plus an optional lang from field.ad_. FieldPart
	/// b, c and d write begin, separate and end markers; e writes the UniqueName as preserved
	/// instruction text; f writes the field value as text.
	/// </summary>
	private void WriteFieldCharacter(XmlWriter xmlOut, RtfSimpleField field, FieldPart fldChar)
	{
		xmlOut.WriteStartElement("r", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
		xmlOut.WriteStartElement("rPr", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
		Font font = this.document.CurrentFont;
		if (field.ParagraphOwner != null)
		{
			font = field.ParagraphOwner.Font;
		}
		this.WriteFontProperties(xmlOut, font, null, false, false, false);
		if (field.ad_ != this.document.CurrentCulture && !string.IsNullOrWhiteSpace(field.ad_.Name))
		{
			xmlOut.WriteStartElement("lang", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
			xmlOut.WriteAttributeString("w", "val", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", field.ad_.Name);
			xmlOut.WriteEndElement();
		}
		xmlOut.WriteEndElement();
		switch (fldChar)
		{
		case FieldPart.b:
			xmlOut.WriteStartElement("fldChar", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
			xmlOut.WriteAttributeString("w", "fldCharType", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", "begin");
			xmlOut.WriteEndElement();
			break;
		case FieldPart.c:
			xmlOut.WriteStartElement("fldChar", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
			xmlOut.WriteAttributeString("w", "fldCharType", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", "separate");
			xmlOut.WriteEndElement();
			break;
		case FieldPart.d:
			xmlOut.WriteStartElement("fldChar", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
			xmlOut.WriteAttributeString("w", "fldCharType", "http://schemas.openxmlformats.org/wordprocessingml/2006/main", "end");
			xmlOut.WriteEndElement();
			break;
		case FieldPart.e:
			xmlOut.WriteStartElement("instrText", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
			xmlOut.WriteAttributeString("xml", "space", null, "preserve");
			xmlOut.WriteValue(field.UniqueName);
			xmlOut.WriteEndElement();
			break;
		case FieldPart.f:
			xmlOut.WriteStartElement("t", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
			xmlOut.WriteValue(field.Value.ToString());
			xmlOut.WriteEndElement();
			break;
		}
		xmlOut.WriteEndElement();
	}

	/// <summary>
	/// Writes a field as a sequence of runs, wrapped in its own w:p when the field has no
	/// paragraph. A simple field with a value gives begin, instr, separate, value, end, and one
	/// without a value gives begin, instr, end. A complex field writes begin, instr, separate and
	/// stops there.
	/// </summary>
	private void WriteSimpleField(XmlWriter xmlOut, RtfSimpleField field)
	{
		RtfParagraph paragraphOwner = field.ParagraphOwner;
		if (paragraphOwner == null)
		{
			xmlOut.WriteStartElement("p", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
		}
		bool flag = field is RtfComplexField;
		this.WriteFieldCharacter(xmlOut, field, FieldPart.b);
		this.WriteFieldCharacter(xmlOut, field, FieldPart.e);
		if (flag)
		{
			this.WriteFieldCharacter(xmlOut, field, FieldPart.c);
		}
		else if (field.Value != null)
		{
			this.WriteFieldCharacter(xmlOut, field, FieldPart.c);
			this.WriteFieldCharacter(xmlOut, field, FieldPart.f);
		}
		if (!flag)
		{
			this.WriteFieldCharacter(xmlOut, field, FieldPart.d);
		}
		if (paragraphOwner == null)
		{
			xmlOut.WriteEndElement();
		}
	}
}
