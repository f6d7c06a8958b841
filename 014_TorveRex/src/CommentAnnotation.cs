/*
 * Writes note-style annotations into a PDF document that is being generated. CommentAnnotation
 * emits a bare Text annotation with a rectangle. NoteAnnotation emits a larger set of objects for
 * each note, in this order: the annotation dictionary, an optional list of references shared by
 * all annotations with the same f, a popup annotation, a form XObject for the appearance, and an
 * optional border-width entry. WriteAnnotation computes forward references from base.d by counting
 * these objects in that order, so adding or removing one means changing every offset. The
 * appearance text comes from the note's WriteAppearance, which calls back into DrawTextLines and
 * WriteGlyph.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Security;
using System.Text;
using C1.TorveRex;
using C1.Util;
using C1.Zip;

internal class CommentAnnotation : AnnotationBase
{
	internal AnnotationSet Owner;

	internal DateTime CreationTime;

	internal DateTime ModificationTime;

	internal Color Highlight;

	internal string Label;

	internal PdfNoteBase Note;

	internal CommentAnnotation(string label, AnnotationSet owner, PdfNoteBase note, PdfPage page, RectangleF bounds)
		: base(page, bounds)
	{
		// Both timestamps come from the same instant, so a new comment starts with equal creation
		// and modification times.
		CreationTime = (ModificationTime = DateTime.Now);
		// Arguments are alpha, red, green, blue, which gives opaque yellow.
		Highlight = Color.FromArgb(255, 255, 255, 0);
		Label = label;
		Owner = owner;
		Note = note;
	}

	internal override void WriteContent(TorveRexDocumentBase doc)
	{
	}

	internal void WriteAnnotation(TorveRexDocumentBase doc)
	{
		base.d = doc.aj("Comment annotation");
		doc.al();
		doc.an("Type", "/Annot");
		doc.an("Subtype", "/Text");
		// The rectangle is written in Left, Top, Right, Bottom order, as returned by bw.
		doc.Write("/Rect [{0} {1} {2} {3}]\r\n", doc.bw(e.Left), doc.bw(e.Top), doc.bw(e.Right), doc.bw(e.Bottom));
		doc.@as();
		doc.ak();
	}
}

internal class NoteAnnotation : AnnotationBase
{
	internal DateTime CreationTime;

	internal DateTime ModificationTime;

	internal PdfNoteBase Note;

	internal FontResource FontData;

	internal bool IsReferenced;

	internal NoteAnnotation(PdfNoteBase note, PdfPage page, RectangleF bounds)
		: base(page, bounds)
	{
		// Both timestamps take the same instant, so they are equal until ModificationTime is
		// changed.
		CreationTime = (ModificationTime = DateTime.Now);
		Note = note;
	}

	internal override void WriteContent(TorveRexDocumentBase doc)
	{
		if (Note != null)
		{
			Note.WriteEntries(doc);
		}
	}

	internal void WriteAnnotation(TorveRexDocumentBase doc)
	{
		// Only the first annotation written for a given f emits the shared reference list, because
		// the loop below sets IsReferenced on every annotation that matches it.
		bool writeReferences = !IsReferenced;
		base.d = doc.aj(string.Format("{0} annotation", Note.Subtype));
		doc.al();
		// A PDF date such as offset "+02:00" becomes "+02'00" and then gets a trailing quote,
		// giving "+02'00'".
		doc.ao("CreationDate", "D:" + CreationTime.ToString("yyyyMMddHHmmsszzz").Replace(':', '\'') + "'", true);
		doc.Write("/Rect [{0} {1} {2} {3}]\r\n", doc.bw(base.e.Left), doc.bw(base.e.Top), doc.bw(base.e.Right), doc.bw(base.e.Bottom));
		Guid guid = Guid.NewGuid();
		doc.ao("NM", guid.ToString("D"), true);
		doc.an("Subtype", string.Format("/{0}", Note.Subtype));
		if (Note.Thickness > 1)
		{
			// The BS reference is one past the appearance stream, which points to the width object
			// written last and only when Thickness > 1. It is one further along when the reference
			// list is emitted.
			doc.an("BS", doc.bv(base.d + (writeReferences ? 4 : 3)));
		}
		if (Note.d != 100f)
		{
			doc.an("CA", doc.bw(Note.d / 100f));
		}
		// Rectangle notes that are not text notes get their fill as the interior colour IC. Text
		// notes put their fill into C instead.
		if (Note is PdfRectNote && !(Note is PdfTextNote))
		{
			doc.an("IC", $"[{doc.by(((PdfRectNote)Note).FillColor)}]");
		}
		if (Note is PdfTextNote)
		{
			doc.an("C", $"[{doc.by(((PdfTextNote)Note).FillColor)}]");
		}
		else
		{
			doc.an("C", $"[{doc.by(Note.ForeColor)}]");
		}
		// In the PDF annotation flags, 4 sets Print.
		doc.an("F", "4");
		if (!string.IsNullOrEmpty(Note.Contents))
		{
			doc.ao("Contents", Note.Contents, true);
		}
		RectangleF pageRect;
		RectangleF popupRect;
		float popupX;
		float popupY;
		if (doc is TorveRexDocument && Note is PdfLineNote)
		{
			PointF point = ((TorveRexDocument)doc).af(((PdfLineNote)Note).Begin);
			PointF point2 = ((TorveRexDocument)doc).af(((PdfLineNote)Note).End);
			// For line notes the endpoints pass through af before they are written as the L entry.
			doc.Write("/L [{0} {1} {2} {3}]\r\n", doc.bw(point.X), doc.bw(point.Y), doc.bw(point2.X), doc.bw(point2.Y));
		}
		doc.ao("M", "D:" + ModificationTime.ToString("yyyyMMddHHmmsszzz").Replace(':', '\'') + "'", true);
		doc.ao("T", Environment.UserName, true);
		doc.ao("Subj", Note.g, true);
		if (Note is PdfTextNote)
		{
			PdfTextNote pdfTextNote = (PdfTextNote)Note;
			System.Drawing.Font font = pdfTextNote.Font;
			string text = ((font != null) ? font.Name : "Helv");
			float fontSize = ((font != null) ? font.Size : 12f);
			doc.ao("DA", $"{doc.bm(pdfTextNote.BorderColor, false)}/{text} {doc.bw(fontSize)} Tf", true);
			string value;
			switch (pdfTextNote.Alignment)
			{
			case StringAlignment.Center:
				value = "center";
				break;
			case StringAlignment.Far:
				value = "right";
				break;
			default:
				value = "left";
				break;
			}
			StringBuilder stringBuilder = new StringBuilder();
			// The invariant culture keeps a decimal point in the style string, so 12 gives
			// "12.0pt" in every locale.
			stringBuilder.AppendFormat("font: {0} {1}pt; ", text, fontSize.ToString("F01", System.Globalization.CultureInfo.InvariantCulture));
			// ToArgb formatted as X8 yields AARRGGBB, and dropping the first two characters
			// removes alpha, so red gives "FF0000".
			stringBuilder.AppendFormat("text-align:{0}; color:#{1} ", value, pdfTextNote.ForeColor.ToArgb().ToString("X8").Substring(2));
			doc.ao("DS", stringBuilder.ToString(), true);
		}
		if (Note is PdfRectNote)
		{
			doc.Write("/RD [{0} {0} {0} {0}]\r\n", doc.bw(0.5001530051231384));
		}
		doc.an("Type", "/Annot");
		// With writeReferences set, one extra object sits between this annotation and its popup,
		// so the popup is at d+2 instead of d+1 and the appearance stream at d+3 instead of d+2.
		doc.an("Popup", doc.bv(base.d + (writeReferences ? 2 : 1)));
		doc.an("AP", $"<</N {doc.bv(base.d + (writeReferences ? 3 : 2))}>>");
		doc.@as();
		doc.ak();
		if (writeReferences)
		{
			int objectNumber = doc.aj($"{base.g} page annotation references");
			List<NoteAnnotation> list = new List<NoteAnnotation>();
			foreach (NoteAnnotation item in doc.bar)
			{
				if (item.f == f)
				{
					list.Add(item);
					item.IsReferenced = true;
				}
			}
			StringBuilder stringBuilder2 = new StringBuilder("[");
			// Each annotation uses 3 objects, or 4 with a width object. If objectNumber is 10 and
			// the first note has Thickness 1, the entries are 9 and 11. The counter then moves to
			// 13, so the next note adds 13 and 14.
			for (int index = 0; index < list.Count; index++)
			{
				if (index == 0)
				{
					stringBuilder2.Append(doc.bv(objectNumber - 1)).Append(' ')
						.Append(doc.bv(objectNumber + 1));
				}
				else
				{
					stringBuilder2.Append(' ').Append(doc.bv(objectNumber)).Append(' ')
						.Append(doc.bv(objectNumber + 1));
				}
				objectNumber += ((list[index].Note.Thickness > 1) ? 4 : 3);
			}
			stringBuilder2.Append("]\r\n");
			doc.Write(stringBuilder2.ToString());
			doc.ak();
		}
		doc.aj($"{Note.Subtype} annotation popup");
		doc.al();
		pageRect = doc.PageRectangle;
		popupX = pageRect.Right;
		// The popup is 180 wide and 120 tall and starts at the page's right edge. Taking the
		// minimum keeps popupY no greater than pageRect.Bottom - 120.
		popupY = Math.Min(e.Top - 92.25f, pageRect.Bottom - 120f);
		popupRect = new RectangleF(popupX, popupY, 180f, 120f);
		doc.Write("/Rect [{0} {1} {2} {3}]\r\n", doc.bw(popupRect.Left), doc.bw(popupRect.Top), doc.bw(popupRect.Right), doc.bw(popupRect.Bottom));
		doc.an("Subtype", "/Popup");
		doc.an("Parent", doc.bv(base.d));
		// 28 combines the Print, NoZoom and NoRotate annotation flags.
		doc.an("F", "28");
		doc.an("Open", Note.PopupOpen ? "true" : "false");
		doc.an("Type", "/Annot");
		doc.@as();
		doc.ak();
		// The appearance stream must come directly after the popup, because the AP entry above was
		// computed at that position.
		WriteAppearanceStream(doc, false);
		if (Note.Thickness > 1)
		{
			doc.aj($"{Note.Subtype} annotation thickness");
			doc.al();
			doc.an("W", doc.bw(Note.Thickness));
			doc.@as();
			doc.ak();
		}
	}

	private void WriteAppearanceStream(TorveRexDocumentBase doc, bool flag)
	{
		byte[] array = GetAppearanceBytes(doc as TorveRexDocument, flag);
		int objectNumber = doc.aj("Form view (acrofield)");
		doc.al();
		doc.an("Subtype", "/Form");
		// Length is the byte count after compression, when compression is on. It matches the
		// FlateDecode filter added just below.
		doc.aq("Length", array.Length);
		if (doc.IsCompressed)
		{
			doc.an("Filter", "/FlateDecode");
		}
		// The matrix shifts by minus Left and minus Top, so drawing done in page coordinates lands
		// inside the BBox written below.
		doc.an("Matrix", string.Format("[1.0 0.0 0.0 1.0 {0} {1}]", doc.bw(-e.Left), doc.bw(-e.Top)));
		StringBuilder stringBuilder = new StringBuilder();
		if (Note is PdfTextNote)
		{
			stringBuilder.AppendFormat("/Font<</F{0} {1}>>/ProcSet[/PDF/Text]", doc.bah.IndexOf(FontData), doc.bv(FontData.bdd));
		}
		else
		{
			stringBuilder.Append("/ProcSet[/PDF]");
		}
		stringBuilder.Append("/ExtGState<<");
		if (Note.d != 100f)
		{
			stringBuilder.AppendFormat("/R0<</CA {0}/ca {0}/AIS false/Type/ExtGState>>", doc.bw(Note.Opacity / 100f));
		}
		int colorSpaceObject;
		stringBuilder.Append(doc.bai.b(out colorSpaceObject)).Append(">>");
		// The colour space entry is added only when b reports a positive object and a conformance
		// level is set. It refers to the object after the reported one.
		if (colorSpaceObject > 0 && doc.ConformanceLevel != PdfConformanceLevel.None)
		{
			stringBuilder.AppendFormat("/ColorSpace<</DevRGBCS {0}>>", doc.bv(colorSpaceObject + 1));
		}
		stringBuilder.Insert(0, "<<").Append(">>");
		doc.an("Resources", stringBuilder.ToString());
		doc.an("Type", "/XObject");
		doc.an("BBox", $"[{doc.bw(e.Left)} {doc.bw(e.Top)} {doc.bw(e.Right)} {doc.bw(e.Bottom)}]");
		doc.aq("FormType", 1L);
		doc.@as();
		doc.ba(objectNumber, array);
		doc.ak();
	}

	private byte[] GetAppearanceBytes(TorveRexDocument doc, bool flag)
	{
		// When IsCompressed is set, the content is deflated with C1ZStreamWriter, and the writer
		// is closed before ToArray so the whole stream is captured.
		byte[] array = FontSubSet.GetDefaultBytes(GetAppearanceContent(doc));
		if (doc.IsCompressed)
		{
			using (MemoryStream memoryStream = new MemoryStream())
			{
				using (C1ZStreamWriter c1ZStreamWriter = new C1ZStreamWriter(memoryStream))
				{
					c1ZStreamWriter.Write(array, 0, array.Length);
					c1ZStreamWriter.Flush();
				}
				return memoryStream.ToArray();
			}
		}
		return array;
	}

	private string GetAppearanceContent(TorveRexDocument doc)
	{
		using MemoryStream memoryStream = new MemoryStream();
		// The document's writer is swapped for one backed by memory, so output from
		// WriteAppearance is captured rather than sent to the document. The finally block puts
		// back the previous writer even if WriteAppearance throws.
		StreamWriter previousWriter = doc.bas;
		doc.bas = new StreamWriter(memoryStream);
		try
		{
			Note.WriteAppearance(doc, this);
			doc.bas.Flush();
			return FontSubSet.GetDefaultString(memoryStream.ToArray());
		}
		finally
		{
			doc.bas.Dispose();
			doc.bas = previousWriter;
		}
	}

	/// <summary>
	/// Each entry of lines is a start index (X) and length (Y) into text. The method returns 0 for
	/// an empty rectangle, int.MaxValue if no line was last or filled the box, and otherwise the
	/// index just past the last line drawn.
	/// </summary>
	internal int DrawTextLines(TorveRexDocument doc, RectangleF bounds, string text, bool setFont)
	{
		if (bounds.Width <= 0f || bounds.Height <= 0f)
		{
			return 0;
		}
		System.Drawing.Font font = FontData.an_;
		if (setFont)
		{
			if (font == null)
			{
				font = new System.Drawing.Font(FontData.ba.Trim(' ', '/'), 12f, FontStyle.Regular);
			}
			doc.SetFont(font);
			doc.Write(doc.baz);
		}
		StringFormat stringFormat = new StringFormat(StringFormat.GenericDefault);
		stringFormat.FormatFlags |= StringFormatFlags.NoClip;
		stringFormat.LineAlignment = StringAlignment.Center;
		stringFormat.Alignment = ((Note is PdfTextNote) ? ((PdfTextNote)Note).Alignment : StringAlignment.Near);
		PointF position = new PointF(bounds.X, bounds.Bottom);
		PointF[] lines = doc.ap(text, font, bounds, stringFormat, 0);
		float lineHeight = doc.ao(font);
		double baseline;
		if (FontData != null && FontData.ar > 0)
		{
			int emSize = FontData.ar;
			int ascent = FontData.@as;
			int descent = FontData.au;
			// With emSize 1000, ascent 800, descent 200 and lineHeight 12, baseline is 12 * 1000 /
			// 1200 = 10. A font larger than 4/3 of that, here above 13.33, uses its own size
			// instead.
			baseline = lineHeight * ((float)(ascent + descent) / (float)(emSize + descent));
			if (font.Size > 4.0 * baseline / 3.0)
			{
				baseline = font.Size;
			}
		}
		else
		{
			baseline = ((font != null) ? font.Size : 10f);
		}
		if (stringFormat.LineAlignment != StringAlignment.Near)
		{
			float textHeight = lines.Length * lineHeight;
			float extra = bounds.Height - textHeight;
			if (extra > 0f)
			{
				switch (stringFormat.LineAlignment)
				{
				case StringAlignment.Center:
					// Centering moves the start down by half the unused height. For a 100-high box
					// with three 12-high lines, it moves by 32.
					position.Y -= extra / 2f;
					break;
				case StringAlignment.Far:
					position.Y -= extra;
					break;
				}
			}
		}
		float startX = position.X;
		float lineY = position.Y;
		bool started = false;
		int result = int.MaxValue;
		foreach (PointF line in lines)
		{
			if (started)
			{
				doc.Write("ET\r\n");
				doc.Write("BT\r\n");
				if (setFont)
				{
					doc.Write(doc.baz);
				}
			}
			started = true;
			// A line is the last one when its end reaches the end of text. It is full when the
			// next line would go below bounds.Y plus the font size. Either case ends the loop
			// after drawing this line.
			bool isLast = line.X + line.Y >= (float)text.Length;
			bool isFull = position.Y - lineHeight < bounds.Y + ((font != null) ? font.Size : 10f);
			string s = text.Substring((int)line.X, (int)line.Y);
			if (isLast | isFull)
			{
				s = doc.w(s, isLast, font, bounds.Width, stringFormat);
			}
			float width = 0f;
			SortedList<float, string> sortedList = new SortedList<float, string>();
			float bracketWidth = doc.MeasureString("[]", font).Width;
			for (int j = 0; j < s.Length; j++)
			{
				string value = s.Substring(j, 1);
				sortedList.Add(width, s.Substring(j, 1));
				// Measuring the character in brackets and subtracting the width of "[]" gives its
				// advance width including spacing. The cumulative width becomes that character's
				// key.
				width += doc.MeasureString(string.Format("[{0}]", value), font).Width - bracketWidth;
			}
			if (stringFormat.Alignment != StringAlignment.Near)
			{
				switch (stringFormat.Alignment)
				{
				case StringAlignment.Center:
					position.X += (bounds.Width - width) / 2f;
					break;
				case StringAlignment.Far:
					position.X += bounds.Width - width;
					break;
				}
			}
			foreach (float key in sortedList.Keys)
			{
				string glyph = sortedList[key];
				if (key > 0f)
				{
					// Text positions are relative to the previous one, so each glyph after the
					// first moves by the gap from the preceding key. WriteGlyph then subtracts
					// baseline, so only the first glyph moves vertically.
					position = new PointF(key - width, (float)baseline);
				}
				width = key;
				WriteGlyph(doc, glyph, position, font.Size, (float)baseline);
			}
			lineY -= lineHeight;
			position.X = startX;
			position.Y = lineY;
			if (isLast | isFull)
			{
				result = (int)(line.X + line.Y);
				break;
			}
		}
		return result;
	}

	private void WriteGlyph(TorveRexDocumentBase doc, string glyph, PointF position, float fontSize, float lineOffset)
	{
		if (glyph == null || glyph.Length == 0)
		{
			return;
		}
		glyph = TorveRexDocument.au(glyph);
		position.Y -= lineOffset;
		string moveText = $"{doc.bw(position.X)} {doc.bw(position.Y)} Td\r\n";
		string showText = " Tj\r\n";
		doc.Write(moveText);
		byte[] array = doc.bf(glyph, false);
		// Only the first two bytes of the encoded glyph are written as a hex string, padded with
		// "00" when bf returns one byte.
		doc.Write($"<{array[0].ToString("X2")}{((array.Length > 1) ? array[1].ToString("X2") : "00")}>");
		doc.Write(showText);
	}

	internal static RectangleF GetLineBounds(PointF start, PointF end)
	{
		// Both endpoints are padded by 5.5 on every side. Start (10,20) and end (4,30) give a
		// rectangle at (-1.5,14.5) that is 17 wide and 21 tall.
		float left = Math.Min(start.X, end.X) - 5.5f;
		float top = Math.Min(start.Y, end.Y) - 5.5f;
		float right = Math.Max(start.X, end.X) + 5.5f;
		float bottom = Math.Max(start.Y, end.Y) + 5.5f;
		return new RectangleF(left, top, right - left, bottom - top);
	}
}
