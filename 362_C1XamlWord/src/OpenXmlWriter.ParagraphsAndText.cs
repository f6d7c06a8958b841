#if WINDOWS_UWP
using C1.Xaml.Word.Canvas;
using C1.Xaml.Word.Objects;
#else
using C1.ElbeLio.Canvas;
using C1.ElbeLio.Objects;
#endif
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
#if WINDOWS_UWP
using Windows.Foundation;
using Color = Windows.UI.Color;
#else
using System.Drawing;
using Rect = System.Drawing.RectangleF;
using Point = System.Drawing.PointF;
using Size = System.Drawing.SizeF;
#endif

#if WINDOWS_UWP
namespace C1.Xaml.Word
#else
namespace C1.ElbeLio
#endif
{
    internal partial class OpenXmlWriter
    {
        #region Object writing

        // Paragraph

        void WriteParagraph(XmlWriter writer, RtfParagraph paragraph)
        {
            writer.WriteStartElement("p", _nsMain);
            WriteParagraphProperties(writer, paragraph, paragraph.Style != null ? paragraph.Style.Paragraph : null, true);

            int count = paragraph.Content.Count;
            // A paragraph with no content still gets one run built from its own formatting, so its
            // font and color are kept in the markup.
            if (count == 0)
            {
                RtfString str = new RtfString(paragraph);
                str.ForeColor = paragraph.ForeColor;
                WriteObject(writer, str);
            }

            var content = paragraph;
            List<RtfParagraph> paragraphs = new List<RtfParagraph>();

            for (int i = 0; i < count; i++)
            {
                RtfObject obj = paragraph.Content[i];
                if (obj.IsEmpty)
                    continue;

                // In content with more than one item, an empty string is a split marker, not text.
                // It sets content to null so the next non-empty object starts a cloned paragraph,
                // and the marker itself writes nothing.
                if (count > 1 && (obj is RtfString && ((RtfString)(obj)).Text.Equals(string.Empty)))
                {
                    content = null;
                    continue;
                }

                // Each RtfHyperlink, RtfFieldX (simple one, but not RtfTocField), RtfDrawingCanvas and RtfPicture
                // start new line discarding the content on the left. Because of that additional paragraph should be created.
                if (content == null)
                {
                    // The clone keeps the paragraph's formatting, and its Owner is set by hand.
                    // Every later object in this loop goes into the same clone until another
                    // empty-string marker starts a new one.
                    content = (RtfParagraph)paragraph.Clone();
                    content.Owner = paragraph.Owner;
                    paragraphs.Add(content);
                }

                // Objects go straight into this w:p only until the first split marker. After that,
                // content points at a clone and they are collected instead.
                if (content == paragraph)
                {
                    if (obj is RtfDrawingCanvas)
                    {
                        // A drawing canvas is wrapped in a run whose rPr holds noProof. The run is
                        // left open here and closed just after WriteObject returns.
                        writer.WriteStartElement("r", _nsMain);
                        writer.WriteStartElement("rPr", _nsMain);
                        writer.WriteStartElement("noProof", _nsMain);
                        writer.WriteEndElement();
                        writer.WriteEndElement();
                    }

                    WriteObject(writer, obj);

                    if (obj is RtfDrawingCanvas)
                        writer.WriteEndElement();
                }
                else
                    content.Content.Add(obj);
            }

            // The original paragraph is closed before the split-off paragraphs are written,
            // because w:p elements cannot nest. The clones therefore come out as following
            // siblings, in the order they were created.
            writer.WriteEndElement();

            foreach (RtfParagraph p in paragraphs)
            {
                // This recursion does not split again unless a clone itself contains an
                // empty-string marker.
                WriteParagraph(writer, p);
            }
        }

        void WriteFont(XmlWriter writer, Font font, Font styleFont = null, bool eastAsia = false, bool simple = false, bool defFont = false)
        {
            // Each property is written only when it differs from styleFont. With a null styleFont,
            // everything that is set is written.
            if (styleFont == null || !font.Name.Equals(styleFont.Name))
            {
                writer.WriteStartElement("rFonts", _nsMain);
                writer.WriteAttributeString("w", "ascii", _nsMain, font.Name);
                writer.WriteAttributeString("w", "hAnsi", _nsMain, font.Name);
                if (eastAsia)
                    writer.WriteAttributeString("w", "eastAsia", _nsMain, font.Name);
                if (eastAsia)
                    writer.WriteAttributeString("w", "hint", _nsMain, "eastAsia");
                else if (defFont)
                    writer.WriteAttributeString("w", "hint", _nsMain, "default");
                writer.WriteEndElement();
            }

            if (!simple)
            {
                if (styleFont == null || font.Size != styleFont.Size)
                {
                    // Office Open XML sizes are in half-points. For example, a 10.5 pt font is
                    // written as 21, and the int cast drops anything past a half-point.
                    string size = ((int)(2 * font.Size)).ToString();
                    writer.WriteStartElement("sz", _nsMain);
                    writer.WriteAttributeString("w", "val", _nsMain, size);
                    writer.WriteEndElement();
                    writer.WriteStartElement("szCs", _nsMain);
                    writer.WriteAttributeString("w", "val", _nsMain, size);
                    writer.WriteEndElement();
                }
            }

            if (font.Bold)
            {
                if (styleFont == null || !styleFont.Bold)
                {
                    writer.WriteStartElement("b", _nsMain);
                    writer.WriteEndElement();
                    writer.WriteStartElement("bCs", _nsMain);
                    writer.WriteEndElement();
                }
            }

            if (font.Italic)
            {
                if (styleFont == null || !styleFont.Italic)
                {
                    writer.WriteStartElement("i", _nsMain);
                    writer.WriteEndElement();
                    writer.WriteStartElement("iCs", _nsMain);
                    writer.WriteEndElement();
                }
            }

            if (font.Strikeout)
            {
                if (styleFont == null || !styleFont.Strikeout)
                {
                    writer.WriteStartElement("strike", _nsMain);
                    writer.WriteEndElement();
                }
            }
        }

        bool IsFontEqual(Font f1, Font f2)
        {
            if (!f1.Name.Equals(f2.Name))
                return false;
            if (f1.Style != f2.Style)
                return false;
            if (f1.Size != f2.Size)
                return false;
            return true;
        }

        void WriteTextProperties(XmlWriter writer, RtfString str, RtfString styleStr = null, bool simple = false, bool fromStyle = false, bool defFont = false)
        {
            Font font = str.Font;
            bool isEastAsia = str.IsEastAsia || RtfString.IsCJK(str.Text);
            writer.WriteStartElement("rPr", _nsMain);

            // _style is set by WriteHyperlink for the length of its run output, so hyperlink runs
            // pick up the character style here.
            if (_style != null && _style.Length > 0)
            {
                writer.WriteStartElement("rStyle", _nsMain);
                writer.WriteAttributeString("w", "val", _nsMain, _style);
                writer.WriteEndElement();
            }

            // The non-short-circuit | makes fromStyle force font output even when the font matches
            // the document default.
            if (!IsFontEqual(font, _document.DefaultFont) | fromStyle)
            {
                // When there is no style string, the document default font is the baseline.
                // WriteFont then writes only what differs from it.
                Font styleFont = styleStr != null ? styleStr.Font : _document.DefaultFont;
                WriteFont(writer, font, styleFont, isEastAsia, simple, defFont);
            }

            if (str.Underline != RtfUnderlineStyle.None)
            {
                if (styleStr == null || styleStr.Underline != str.Underline)
                {
                    writer.WriteStartElement("u", _nsMain);
                    writer.WriteAttributeString("w", "val", _nsMain, GetUnderlineText(str.Underline));
                    writer.WriteEndElement();
                }
            }

            // Subscript takes precedence. Superscript is checked only when the subscript branch is
            // not taken, so a run never gets two vertAlign elements.
            if (str.Subscript && (styleStr == null || styleStr.Subscript != str.Subscript))
            {
                writer.WriteStartElement("vertAlign", _nsMain);
                writer.WriteAttributeString("w", "val", _nsMain, "subscript");
                writer.WriteEndElement();
            }
            else if (str.Superscript)
            {
                if (styleStr == null || styleStr.Superscript != str.Superscript)
                {
                    writer.WriteStartElement("vertAlign", _nsMain);
                    writer.WriteAttributeString("w", "val", _nsMain, "superscript");
                    writer.WriteEndElement();
                }
            }

            if (str.Expand != 0)
            {
                if (styleStr == null || styleStr.Expand != str.Expand)
                {
                    writer.WriteStartElement("spacing", _nsMain);
                    // Expand is scaled by 20 and rounded to whole units, so 1.5 gives 30 and -0.25
                    // gives -5.
                    writer.WriteAttributeString("w", "val", _nsMain, ((int)Math.Round(str.Expand * 20)).ToString());
                    writer.WriteEndElement();
                }
            }

            if (str.ForeColor != _document.DefaultForeColor)
            {
                if ((styleStr == null || styleStr.ForeColor != str.ForeColor) | fromStyle)
                {
                    // A transparent, non-empty fore color hides the text with vanish, and no color
                    // element follows for it.
                    if (!RtfColor.IsEmpty(str.ForeColor) && RtfColor.IsTransparent(str.ForeColor))
                    {
                        writer.WriteStartElement("vanish", _nsMain);
                        writer.WriteEndElement();
                    }

                    // In simple mode, black is left out and inherited rather than written
                    // explicitly.
                    if (!(RtfColor.IsTransparent(str.ForeColor) || simple && RtfColor.IsBlack(str.ForeColor)))
                    {
                        writer.WriteStartElement("color", _nsMain);
                        writer.WriteAttributeString("w", "val", _nsMain, ElbeLioDocument.GetColorText(str.ForeColor));
                        writer.WriteEndElement();
                    }
                }
            }

            if (styleStr == null || styleStr.BackColor != str.BackColor)
            {
                if (!RtfColor.IsWhite(str.BackColor) && !RtfColor.IsTransparent(str.BackColor))
                {
                    string colorName = ElbeLioDocument.GetColorName(str.BackColor);
                    // A named color maps to a highlight value. A name that begins with "#" has no
                    // highlight name, so it becomes a clear shading fill instead.
                    if (!colorName.StartsWith("#"))
                    {
                        writer.WriteStartElement("highlight", _nsMain);
                        writer.WriteAttributeString("w", "val", _nsMain, colorName);
                        writer.WriteEndElement();
                    }
                    else
                    {
                        writer.WriteStartElement("shd", _nsMain);
                        writer.WriteAttributeString("w", "val", _nsMain, "clear");
                        writer.WriteAttributeString("w", "color", _nsMain, "auto");
                        writer.WriteAttributeString("w", "fill", _nsMain, ElbeLioDocument.GetColorText(str.BackColor));
                        writer.WriteEndElement();
                    }
                }
            }

            if (str.Culture != _document.CurrentCulture)
            {
                if (styleStr == null || styleStr.Culture != str.Culture)
                {
                    string name = str.Culture.Name;
                    // The lang element is skipped for English cultures unless the text is East
                    // Asian. It is also skipped for a culture with an empty name.
                    if (!string.IsNullOrEmpty(name) && (!name.StartsWith("en-") || isEastAsia))
                    {
                        writer.WriteStartElement("lang", _nsMain);
                        writer.WriteAttributeString("w", "val", _nsMain, name);
                        writer.WriteEndElement();
                    }
                }
            }

            writer.WriteEndElement();
        }

        void WriteText(XmlWriter writer, RtfString str)
        {
            writer.WriteStartElement("r", _nsMain);

            RtfParagraphStyle style = str.ParagraphOwner != null ? str.ParagraphOwner.Style : null;
            WriteTextProperties(writer, str, style != null ? style.String : null);

            // A text made only of NUL characters yields an empty run that holds only its
            // properties.
            if (str.Text.Trim('\0').Length > 0)
            {
                // Each tab in the text becomes a w:tab element between text pieces. For example,
                // "a\t\tb" gives t(a), tab, tab, t(b).
                string[] runs = str.Text.Split('\t');
                for (int i = 0; i < runs.Length; i++)
                {
                    if (i > 0)
                    {
                        writer.WriteStartElement("tab", _nsMain);
                        writer.WriteEndElement();
                    }
                    string innerStr = runs[i];
                    if (innerStr.Length != 0)
                    {
                        writer.WriteStartElement("t", _nsMain);
                        // XML readers trim leading and trailing spaces in w:t unless
                        // xml:space="preserve" is set.
                        if (innerStr.StartsWith(" ") || innerStr.EndsWith(" "))
                            writer.WriteAttributeString("xml", "space", null, "preserve");
                        writer.WriteValue(RtfString.GetOutside(innerStr));
                        writer.WriteEndElement();
                    }
                }
            }

            writer.WriteEndElement();
        }

        void WriteObjects(XmlWriter writer, RtfObject obj)
        {
            // Containers are flattened depth-first, so only leaf objects reach WriteObject.
            IRtfContent contObj = obj as IRtfContent;
            if (contObj == null)
            {
                WriteObject(writer, obj);
                return;
            }

            foreach (RtfObject innerObj in contObj)
            {
                WriteObjects(writer, innerObj);
            }
        }

        void WriteHyperlink(XmlWriter writer, RtfHyperlink hyperlink)
        {
            RtfParagraph par = hyperlink.ParagraphOwner;
            // A hyperlink with no owning paragraph needs its own w:p, with the document culture in
            // pPr. That w:p is closed at the end of the method.
            if (par == null)
            {
                writer.WriteStartElement("p", _nsMain);
                writer.WriteStartElement("pPr", _nsMain);
                writer.WriteStartElement("lang", _nsMain);
                writer.WriteAttributeString("w", "val", _nsMain, _document.CurrentCulture.Name);
                writer.WriteEndElement();
                writer.WriteEndElement();
            }

            string target = hyperlink.Target;
            RtfParagraphContent content = hyperlink.Content;

            writer.WriteStartElement("hyperlink", _nsMain);
            writer.WriteAttributeString("w", "history", _nsMain, "1");
            // With more than one content item, the target is used as an internal anchor and no
            // relationship is added.
            if (content.Count > 1)
            {
                writer.WriteAttributeString("w", "anchor", _nsMain, target);
                WriteObjects(writer, hyperlink);
            }
            else
            {
                // A target that names a known bookmark gets a "#" prefix before it is stored as a
                // relationship.
                if (_document.Inner.Bookmarks.Contains(target))
                    target = "#" + target;

                // Relationship ids are 1-based positions in the domain's list. A target already in
                // the list reuses its id, and a new one is appended. For example, with 3 entries a
                // new target becomes rId4.
                int index = _relations[_domain].IndexOf(target) + 1;
                if (index == 0)
                {
                    index = _relations[_domain].Count + 1;
                    _relations[_domain].Add(target);
                }

                writer.WriteAttributeString("r", "id", _nsOfficeRelationships, string.Format("rId{0}", index));
                _style = "Hyperlink";

                // The finally block resets _style even when writing fails, so the Hyperlink style
                // cannot leak into later runs.
                try
                {
                    // Empty hyperlink content falls back to showing the target text itself.
                    if (content.Count == 0)
                    {
                        content = new RtfParagraphContent(hyperlink);
                        content.Add(new RtfString(hyperlink.Target));
                    }

                    foreach (RtfObject obj in content)
                        WriteObject(writer, obj);
                }
                finally
                {
                    _style = null;
                }
            }

            writer.WriteEndElement();

            if (par == null)
                writer.WriteEndElement();
        }

        void WriteBookmark(XmlWriter writer, RtfBookmark bookmark)
        {
            // A pending page break followed by a free-standing bookmark first gets an empty
            // paragraph of the current section, and the pending flag is cleared.
            if (_pageBreak && bookmark.ParagraphOwner == null) // add p with pageBreakBefore
            {
                RtfSection section = _document.CurrentSection;
                WriteParagraph(writer, new RtfParagraph(section));
                _pageBreak = false;
            }

            string name = bookmark.Name;
            // A bookmark with an empty name writes nothing, but it still consumes a pending page
            // break above.
            if (name.Equals(string.Empty))
                return;

            // Start and end tags with the same name share one id, which is the name's index in
            // _bookmarks. Only the start tag carries the name.
            int index = _bookmarks.IndexOf(name);
            if (index == -1)
            {
                index = _bookmarks.Count;
                _bookmarks.Add(name);
            }

            string tagName = null;
            if (bookmark is RtfBookmarkStart)
                tagName = "bookmarkStart";
            else if (bookmark is RtfBookmarkEnd)
                tagName = "bookmarkEnd";

            writer.WriteStartElement(tagName, _nsMain);
            writer.WriteAttributeString("w", "id", _nsMain, index.ToString());
            if (bookmark is RtfBookmarkStart)
                writer.WriteAttributeString("w", "name", _nsMain, name);
            writer.WriteEndElement();
        }

        void WriteBreak(XmlWriter writer, RtfBreak brk)
        {
            RtfParagraph paragraph = brk.ParagraphOwner;
            if (paragraph != null)
            {
                writer.WriteStartElement("r", _nsMain);
                writer.WriteStartElement("rPr", _nsMain);
                WriteFont(writer, paragraph.Font);

                if (!RtfColor.IsBlack(paragraph.ForeColor))
                {
                    writer.WriteStartElement("color", _nsMain);
                    writer.WriteAttributeString("w", "val", _nsMain, GetColorText(paragraph.ForeColor, Color.FromArgb(255, 0, 0, 0)));
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
            else if (brk is RtfLineBreak && brk.Owner is RtfInnerContent && brk.Owner.Owner is RtfSection)
            {
                paragraph = new RtfParagraph(brk.Owner);
                WriteParagraph(writer, paragraph);
                return;
            }

            writer.WriteStartElement("br", _nsMain);

            string tagName = null;
            if (brk is RtfPageBreak)
            {
                tagName = "page";
                // This flag is picked up by WriteBookmark, which emits a separating paragraph.
                _pageBreak = true;
            }
            else if (brk is RtfLineBreak)
                tagName = string.Empty; // default is "textWrapping"
            else if (brk is RtfColumnBreak)
                tagName = "column";

            if (!string.IsNullOrEmpty(tagName))
                writer.WriteAttributeString("w", "type", _nsMain, tagName);

            writer.WriteEndElement();

            // The run is opened only when the break has an owning paragraph.
            if (paragraph != null)
                writer.WriteEndElement();
        }

        void WriteSdtContent(XmlWriter writer, RtfSdtContent sdt)
        {
            writer.WriteStartElement("sdt", _nsMain);
            writer.WriteStartElement("sdtPr", _nsMain);
            // The sdt properties carry the SdtText formatting with defFont set, so a font element
            // gets the "default" hint.
            WriteTextProperties(writer, sdt.SdtText, null, false, false, true);

            if (sdt.Id != 0)
            {
                writer.WriteStartElement("id", _nsMain);
                writer.WriteAttributeString("w", "val", _nsMain, sdt.Id.ToString());
                writer.WriteEndElement();
            }

            writer.WriteStartElement("docPartObj", _nsMain);
            writer.WriteStartElement("docPartGallery", _nsMain);
            if (!string.IsNullOrEmpty(sdt.PartGallery))
                writer.WriteAttributeString("w", "val", _nsMain, sdt.PartGallery);
            writer.WriteEndElement();
            writer.WriteStartElement("docPartUnique", _nsMain);
            if (!string.IsNullOrEmpty(sdt.PartUnique))
                writer.WriteAttributeString("w", "val", _nsMain, sdt.PartUnique);
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteEndElement();

            writer.WriteStartElement("sdtEndPr", _nsMain);
            WriteTextProperties(writer, sdt.SdtEndText);
            writer.WriteEndElement();

            RtfTocField field = sdt.TocField;
            writer.WriteStartElement("sdtContent", _nsMain);
            // A TOC field opened inside the content is closed here with an end field character in
            // its own paragraph, after all sdt content.
            WriteContent(writer, sdt, false);
            if (field != null)
            {
                writer.WriteStartElement("p", _nsMain);
                WriteFieldBlock(writer, field, FieldCharType.End);
                writer.WriteEndElement();
            }

            writer.WriteEndElement();

            writer.WriteEndElement();
        }

        /// <summary>
        /// Each call writes one run holding one field part. The run's font is the owning
        /// paragraph's font, or the document's current font for a free field.
        /// </summary>
        void WriteFieldBlock(XmlWriter writer, RtfSimpleField field, FieldCharType type)
        {
            writer.WriteStartElement("r", _nsMain);
            writer.WriteStartElement("rPr", _nsMain);
            Font font = _document.CurrentFont;
            if (field.ParagraphOwner != null)
                font = field.ParagraphOwner.Font;
            WriteFont(writer, font);
            if (field.Culture != _document.CurrentCulture && !string.IsNullOrWhiteSpace(field.Culture.Name))
            {
                writer.WriteStartElement("lang", _nsMain);
                writer.WriteAttributeString("w", "val", _nsMain, field.Culture.Name);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();

            switch (type)
            {
                case FieldCharType.Begin:
                    writer.WriteStartElement("fldChar", _nsMain);
                    writer.WriteAttributeString("w", "fldCharType", _nsMain, "begin");
                    writer.WriteEndElement();
                    break;
                case FieldCharType.Separate:
                    writer.WriteStartElement("fldChar", _nsMain);
                    writer.WriteAttributeString("w", "fldCharType", _nsMain, "separate");
                    writer.WriteEndElement();
                    break;
                case FieldCharType.End:
                    writer.WriteStartElement("fldChar", _nsMain);
                    writer.WriteAttributeString("w", "fldCharType", _nsMain, "end");
                    writer.WriteEndElement();
                    break;
                case FieldCharType.Code:
                    writer.WriteStartElement("instrText", _nsMain);
                    writer.WriteAttributeString("xml", "space", null, "preserve");
                    writer.WriteValue(field.UniqueName);
                    writer.WriteEndElement();
                    break;
                case FieldCharType.Text:
                    writer.WriteStartElement("t", _nsMain);
                    writer.WriteValue(field.Value.ToString());
                    writer.WriteEndElement();
                    break;
            }
            writer.WriteEndElement();
        }

        void WriteSimpleField(XmlWriter writer, RtfSimpleField field)
        {
            RtfParagraph par = field.ParagraphOwner;
            if (par == null)
                writer.WriteStartElement("p", _nsMain);

            bool isComplex = field is RtfComplexField;

            // The field sequence is begin, code, then optionally separate and text, then end. A
            // complex field stops after separate and is closed elsewhere.
            WriteFieldBlock(writer, field, FieldCharType.Begin);

            WriteFieldBlock(writer, field, FieldCharType.Code);

            if (isComplex)
            {
                WriteFieldBlock(writer, field, FieldCharType.Separate);
            }
            else if (field.Value != null)
            {
                WriteFieldBlock(writer, field, FieldCharType.Separate);
                WriteFieldBlock(writer, field, FieldCharType.Text);
            }

            if (!isComplex)
                WriteFieldBlock(writer, field, FieldCharType.End);

            if (par == null)
                writer.WriteEndElement();
        }

        void WritePicture(XmlWriter writer, RtfPicture picture, DrawingShape shape)
        {
            bool useParagraph = false;
            RtfCell cell = picture.CellOwner;
            RtfParagraph par = picture.ParagraphOwner;

            // A free picture with a set alignment is wrapped in its own aligned paragraph, which
            // is closed after the pict element.
            if (par == null && picture.Alignment != RtfHorizontalAlignment.Undefined)
            {
                par = new RtfParagraph();
                par.Alignment = picture.Alignment;

                writer.WriteStartElement("p", _nsMain);
                WriteParagraphProperties(writer, par, null, true);
                useParagraph = true;
            }

            writer.WriteStartElement("pict", _nsMain);
            var image = picture.Image;
            ImageFormat format = picture.ImageFormat;
            string relName = SaveImage(image, format);
            var type = ShapeType.PictureFrame;
            // The shapetype coordinate size is 216 times the scale. For example, a scale of 2
            // gives 432.
            int width = 216 * picture.HorizontalScale;
            int height = 216 * picture.VerticalScale;
            // The shapetype definition is written only for free pictures or for pictures with a
            // shape. Pictures in a paragraph or cell go straight to the shape element.
            if (par == null && cell == null || shape != null)
            {
                writer.WriteStartElement("shapetype", _nsVml);
                writer.WriteAttributeString("id", "_x0000_t" + ((int)type).ToString());
                writer.WriteAttributeString("coordsize", width.ToString() + "," + height.ToString());
                writer.WriteAttributeString("o", "spt", _nsOffice, ((int)type).ToString());
                writer.WriteAttributeString("o", "preferrelative", _nsOffice, "t");
                writer.WriteAttributeString("path", "m@4@5l@4@11@9@11@9@5xe");
                writer.WriteAttributeString("filled", picture.HasFilling ? "t" : "f");
                writer.WriteAttributeString("stroked", "f");

                writer.WriteStartElement("stroke", _nsVml);
                writer.WriteAttributeString("joinstyle", "miter");
                writer.WriteEndElement();

                writer.WriteStartElement("formulas", _nsVml);

                writer.WriteStartElement("f", _nsVml); writer.WriteAttributeString("eqn", "if lineDrawn pixelLineWidth 0"); writer.WriteEndElement();
                writer.WriteStartElement("f", _nsVml); writer.WriteAttributeString("eqn", "sum @0 1 0"); writer.WriteEndElement();
                writer.WriteStartElement("f", _nsVml); writer.WriteAttributeString("eqn", "sum 0 0 @1"); writer.WriteEndElement();

                writer.WriteStartElement("f", _nsVml); writer.WriteAttributeString("eqn", "prod @2 1 2"); writer.WriteEndElement();
                // These formulas refer to earlier entries as @0, @1 and so on by position, so
                // their order must not change.
                writer.WriteStartElement("f", _nsVml); writer.WriteAttributeString("eqn", string.Format("prod @3 {0} pixelWidth", width)); writer.WriteEndElement();
                writer.WriteStartElement("f", _nsVml); writer.WriteAttributeString("eqn", string.Format("prod @3 {0} pixelHeight", height)); writer.WriteEndElement();

                writer.WriteStartElement("f", _nsVml); writer.WriteAttributeString("eqn", "sum @0 0 1"); writer.WriteEndElement();

                writer.WriteStartElement("f", _nsVml); writer.WriteAttributeString("eqn", "prod @6 1 2"); writer.WriteEndElement();
                writer.WriteStartElement("f", _nsVml); writer.WriteAttributeString("eqn", string.Format("prod @7 {0} pixelWidth", width)); writer.WriteEndElement();
                writer.WriteStartElement("f", _nsVml); writer.WriteAttributeString("eqn", string.Format("sum @8 {0} 0", width)); writer.WriteEndElement();
                writer.WriteStartElement("f", _nsVml); writer.WriteAttributeString("eqn", string.Format("prod @7 {0} pixelHeight", height)); writer.WriteEndElement();
                writer.WriteStartElement("f", _nsVml); writer.WriteAttributeString("eqn", string.Format("sum @10 {0} 0", height)); writer.WriteEndElement();

                writer.WriteEndElement();

                writer.WriteStartElement("path", _nsVml);
                writer.WriteAttributeString("o", "extrusionok", _nsOffice, "f");
                writer.WriteAttributeString("gradientshapeok", "t");
                writer.WriteAttributeString("o", "connecttype", _nsOffice, "rect");
                writer.WriteEndElement();

                writer.WriteStartElement("lock", _nsOffice);
                writer.WriteAttributeString("v", "ext", _nsVml, "edit");
                writer.WriteAttributeString("aspectratio", "t");
                writer.WriteEndElement();
                writer.WriteEndElement();
            }

            // The shape style uses the picture size rounded to whole points. For example, 100.6
            // gives 101pt.
            int ptWidth = (int)Math.Round(picture.Width);
            int ptHeight = (int)Math.Round(picture.Height);

            writer.WriteStartElement("shape", _nsVml);

            writer.WriteAttributeString("id", string.Format("_x0000_s{0}", _imgId));
            writer.WriteAttributeString("type", "#_x0000_t" + ((int)type).ToString());
            StringBuilder sb = new StringBuilder();
            if (shape != null && shape.Wrap != ShapeWrapType.Default)
                sb.Append("position:absolute;left:0;text-align:left;margin-left:-.3pt;margin-top:.3pt;");
            sb.AppendFormat("width:{0}pt;height:{1}pt;", ptWidth, ptHeight);
            if (shape != null)
                sb.AppendFormat("z-index:{0};", (int)shape.ZIndex);
            sb.Append("mso-position-horizontal:absolute;mso-position-horizontal-relative:text;mso-position-vertical:absolute;mso-position-vertical-relative:text");
            writer.WriteAttributeString("style", sb.ToString());

            if (shape != null)
            {
                switch (shape.Wrap)
                {
                    case ShapeWrapType.Around:
                        writer.WriteAttributeString("o", "allowoverlap", _nsOffice, "f");
                        break;
                    case ShapeWrapType.Tight:
                        // The tight wrap polygon is derived from the scaled width and height. With
                        // width 432 and height 432, it is "-35 0 -35 432 390 432 432 0 -35 0".
                        writer.WriteAttributeString("wrapcoords", string.Format("-{0} 0 -{0} {1} {2} {1} {3} 0 -{0} 0", 35, width - 42, width, height));
                        writer.WriteAttributeString("o", "allowoverlap", _nsOffice, "f");
                        break;
                    case ShapeWrapType.Through:
                        writer.WriteStartElement("fill", _nsVml);
                        writer.WriteAttributeString("opacity", "1");
                        writer.WriteAttributeString("o", "opacity2", _nsOffice, "1");
                        writer.WriteAttributeString("recolor", "f");
                        writer.WriteAttributeString("rotate", "f");
                        writer.WriteEndElement();
                        break;
                }
            }

            // Each shape id is used once, and the counter grows even when the image relationship
            // is shared.
            _imgId++;

            // This assumes SaveImage has already registered relName in this domain's
            // relationships. If it has not, IndexOf gives -1 and the id becomes rId0.
            int indexId = _relations[_domain].IndexOf(relName) + 1;

            writer.WriteStartElement("imagedata", _nsVml);
            writer.WriteAttributeString("r", "id", _nsOfficeRelationships, string.Format("rId{0}", indexId));
            writer.WriteAttributeString("o", "title", _nsOffice, picture.Title);
            writer.WriteEndElement();

            if (shape != null && (shape.Wrap == ShapeWrapType.Around || shape.Wrap == ShapeWrapType.Tight))
            {
                writer.WriteStartElement("wrap", _nsWord);
                writer.WriteAttributeString("type", GetWrapText(shape.Wrap));
                writer.WriteEndElement();
            }

            writer.WriteEndElement();

            if (useParagraph)
                writer.WriteEndElement();

            writer.WriteEndElement();
        }

        void WritePath(XmlWriter writer, RtfDrawingCanvas canvas)
        {
            // Units are points times 20. Negative left and top values are clamped to 0, so a
            // canvas at (-5, 12.4) starts at (0, 240).
            int left = 20 * (int)Math.Max(0, Math.Round(canvas.Left));
            int top = 20 * (int)Math.Max(0, Math.Round(canvas.Top));
            int width = 20 * (int)Math.Round(canvas.Width);
            int height = 20 * (int)Math.Round(canvas.Height);

            int[,] points = new int[,] { { left, top }, { left, top + height }, { left + width, top + height }, { left + width, top } };

            int[] segmentInfo = new int[] { 0x4000, 0xac00, 0x0001, 0xac00, 0x0001, 0xac00, 0x6001, 0x8000 };

            WritePath(writer, points, segmentInfo, 0, 0);
        }

        void WritePath(XmlWriter writer, RtfShape shape)
        {
            int[,] points = shape.Verticies;
            int[] segmentInfo = shape.SegmentInfo;

            int width = 20 * (int)Math.Round(shape.Width);
            int height = 20 * (int)Math.Round(shape.Height);

            // A shape with no vertices and no segment info is written as a closed rectangle of its
            // own size.
            if (points == null && segmentInfo == null)
            {
                int left = 0;
                int top = 0;
                int right = width;
                int bottom = height;
                points = new int[,] { { left, top }, { left, bottom }, { right, bottom }, { right, top }, { left, top } };
                segmentInfo = new int[] { 0x4000, 0xac00, 0x0001, 0xac00, 0x0001, 0xac00, 0x0001, 0xac00, 0x6001, 0x8000 };
            }

            WritePath(writer, points, segmentInfo, width, height);
        }
        #endregion
    }
}
