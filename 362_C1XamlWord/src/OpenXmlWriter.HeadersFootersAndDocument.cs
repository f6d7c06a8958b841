using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using C1.Zip;
#if WINDOWS_UWP
using C1.Xaml.Word.Objects;
using Color = Windows.UI.Color;
#else
using C1.ElbeLio.Objects;
using Color = System.Drawing.Color;
#endif
using System.Linq;

#if WINDOWS_UWP
namespace C1.Xaml.Word
#else
namespace C1.ElbeLio
#endif
{
	internal partial class OpenXmlWriter
	{
		#region header / footer / fonts
        /// <summary>
        /// Returns a six-element array of fixed values for each known font name. The match is exact
        /// and case-sensitive. Any other name falls to the default case, which is the only case
        /// that sets element 5. Element 3 is never set, and all unset elements stay zero.
        /// </summary>
        private static uint[] GetFontSings(Font font)
        {
            uint[] result = new uint[6];

            switch (font.Name)
            {
                case "Arial":
                    {
                        result[0] = 536881799;
                        result[1] = 2147483648;
                        result[2] = 8;
                        result[4] = 511;
                    }
                    break;

                case "Arial Black":
                case "Arial Narrow":
                case "Book Antiqua":
                case "Bookman Old Style":
                case "Century":
                case "Century Gothic":
                case "Century Schoolbook":
                case "Comic Sans MS":
                case "Franklin Gothic Book":
                case "Franklin Gothic Demi":
                case "Franklin Gothic Demi Cond":
                case "Franklin Gothic Heavy":
                case "Franklin Gothic Medium":
                case "Franklin Gothic Medium Cond":
                case "Garamond":
                case "Georgia":
                case "Haettenschweiler":
                case "Impact":
                case "Mistral":
                case "Monotype Corsiva":
                case "Nina":
                case "Trebuchet MS":
                    {
                        result[0] = 647;
                        result[4] = 159;
                    }
                    break;

                case "Arial Unicode MS":
                    {
                        result[0] = 4160729087;
                        result[1] = 3923771391;
                        result[2] = 8;
                        result[4] = 4129279;
                    }
                    break;

                case "Batang":
                    {
                        result[0] = 2952790703;
                        result[1] = 1775729915;
                        result[2] = 48;
                        result[4] = 524447;
                    }
                    break;

                case "Bodoni MT Poster Compressed":
                    {
                        result[0] = 7;
                        result[4] = 17;
                    }
                    break;

                case "Bookshelf Symbol 7":
                    {
                        result[0] = 268435456;
                        result[4] = 2147483648;
                    }
                    break;

                case "Calibri":
                case "Candara":
                case "Consolas":
                case "Constantia":
                case "Corbel":
                    {
                        result[0] = 2684355311;
                        result[1] = 1073750091;
                        result[4] = 524447;
                    }
                    break;

                case "Cambria":
                    {
                        result[0] = 2684355311;
                        result[1] = 1073741899;
                        result[4] = 524447;
                    }
                    break;

                case "Cambria Math":
                    {
                        result[0] = 2684355311;
                        result[1] = 1107304683;
                        result[4] = 524447;
                    }
                    break;

                case "Courier New":
                    {
                        // Courier New, Arial and Times New Roman share the same values.
                        result[0] = 536881799;
                        result[1] = 2147483648;
                        result[2] = 8;
                        result[4] = 511;
                    }
                    break;

                case "Estrangelo Edessa":
                    {
                        result[0] = 2147491907;
                        result[2] = 128;
                        result[4] = 1;
                    }
                    break;

                case "Gautami":
                    {
                        result[0] = 2097155;
                        result[4] = 1;
                    }
                    break;

                case "Gill Sans MT":
                case "Gill Sans MT Condensed":
                case "Gill Sans MT Ext Condensed Bold":
                case "Gill Sans Ultra Bold":
                case "Gill Sans Ultra Bold Condensed":
                case "Rockwell":
                case "Tw Cen MT":
                case "Tw Cen MT Condensed":
                case "Tw Cen MT Condensed Extra Bold":
                    {
                        result[0] = 7;
                        result[4] = 3;
                    }
                    break;

                case "Kartika":
                    {
                        result[0] = 8388611;
                        result[4] = 1;
                    }
                    break;

                case "Latha":
                    {
                        result[0] = 1048579;
                        result[4] = 1;
                    }
                    break;

                case "Lucida Console":
                    {
                        result[0] = 2147484303;
                        result[1] = 6144;
                        result[4] = 31;
                    }
                    break;

                case "Lucida Sans Unicode":
                    {
                        result[0] = 2147486463;
                        result[1] = 14699;
                        result[4] = 63;
                    }
                    break;

                case "Marlett":
                    {
                        result[1] = 268435456;
                        result[4] = 2147483648;
                    }
                    break;

                case "Microsoft Sans Serif":
                    {
                        result[0] = 1627401183;
                        result[1] = 8;
                        result[4] = 1;
                    }
                    break;

                case "MS Mincho":
                    {
                        result[0] = 2684355263;
                        result[1] = 1757936891;
                        result[2] = 16;
                        result[4] = 131231;
                    }
                    break;

                case "MS Outlook":
                case "MS Reference Specialty":
                case "MT Extra":
                case "Symbol":
                    {
                        result[1] = 268435456;
                        result[4] = 2147483648;
                    }
                    break;

                case "MS Reference Sans Serif":
                    {
                        result[0] = 647;
                        result[4] = 415;
                    }
                    break;

                case "MV Boli":
                    {
                        result[0] = 3;
                        result[2] = 256;
                        result[4] = 1;
                    }
                    break;

                case "Palatino Linotype":
                    {
                        result[0] = 3758097287;
                        result[1] = 1073741843;
                        result[4] = 415;
                    }
                    break;

                case "Segoe UI":
                    {
                        result[0] = 3758097151;
                        result[1] = 1073750107;
                        result[2] = 1;
                        result[4] = 415;
                    }
                    break;

                case "Shruti":
                    {
                        result[0] = 262147;
                        result[4] = 1;
                    }
                    break;

                case "SimSun":
                    {
                        result[0] = 3;
                        result[1] = 135135232;
                        result[2] = 16;
                        result[4] = 262145;
                    }
                    break;

                case "Sylfaen":
                    {
                        result[0] = 67110535;
                        result[4] = 159;
                    }

                    break;

                case "Tahoma":
                    {
                        result[0] = 1627400839;
                        result[1] = 2147483648;
                        result[2] = 8;
                        result[4] = 66047;
                    }
                    break;

                case "Times New Roman":
                    {
                        result[0] = 536881799;
                        result[1] = 2147483648;
                        result[2] = 8;
                        result[4] = 511;
                    }
                    break;

                case "Tunga":
                    {
                        result[0] = 4194307;
                        result[4] = 1;
                    }
                    break;

                case "Verdana":
                    {
                        result[0] = 536871559;
                        result[4] = 1;
                    }
                    break;

                case "Vrinda":
                    {
                        result[0] = 65539;
                        result[4] = 415;
                    }
                    break;

                case "Webdings":
                case "Webdings 2":
                case "Webdings 3":
                    {
                        result[1] = 268435456;
                        result[4] = 2147483648;
                    }
                    break;

                default:
                    {
                        result[0] = 3;
                        result[5] = 1;
                    }

                    break;
            }

            return result;
        }
		#endregion header / footer / fonts

		#region save
        private void SaveNumbering(XmlWriter writer, RtfListTable listTable)
        {
            SortedDictionary<int, RtfListTemplate> listOverrides;
            // GetActual supplies both the abstract templates and the id-to-template overrides.
            // Both must be consistent, because every num refers back to an abstractNum written
            // above it.
            ICollection<RtfListTemplate> listTemplates = listTable.GetActual(out listOverrides);

            // Each part starts with a standalone XML declaration followed by a raw newline, so the
            // root element begins on its own line.
            writer.WriteStartDocument(true);
            writer.WriteRaw(Environment.NewLine);
            writer.WriteStartElement("w", "numbering", _nsMain);

            WriteAttributes(writer, AtributePart.Document);

            int number = 0;
            foreach (RtfListTemplate template in listTemplates)
            {
                number++;
                writer.WriteStartElement("abstractNum", _nsMain);
                writer.WriteAttributeString("w", "abstractNumId", _nsMain, template.NumId.ToString());

                writer.WriteStartElement("multiLevelType", _nsMain);
                writer.WriteAttributeString("w", "val", _nsMain, listTable.IsHybrid ? "hybridMultilevel" : "multilevel");
                writer.WriteEndElement();

                writer.WriteStartElement("tmpl", _nsMain);
                // tmpl takes a running count, formatted as eight digits: the first template gives
                // 00000001. This is independent of NumId.
                writer.WriteAttributeString("w", "val", _nsMain, number.ToString("D8"));
                writer.WriteEndElement();

                // Every abstract list is padded to nine levels. Levels missing from the template
                // are filled with default levels built from that template, so ilvl runs from 0 to
                // 8.
                List<RtfListLevel> levels = new List<RtfListLevel>();
                foreach (RtfListLevel level in template)
                    levels.Add(level);
                while (levels.Count < 9)
                    levels.Add(new RtfListLevel(template));

                int numLvl = 0;
                foreach (RtfListLevel level in levels)
                {
                    writer.WriteStartElement("lvl", _nsMain);
                    writer.WriteAttributeString("w", "ilvl", _nsMain, numLvl.ToString());

                    // A start value of zero or less is left out, so the consumer's default start
                    // applies.
                    if (level.StartAt > 0)
                    {
                        writer.WriteStartElement("start", _nsMain);
                        writer.WriteAttributeString("w", "val", _nsMain, level.StartAt.ToString());
                        writer.WriteEndElement();
                    }

                    writer.WriteStartElement("numFmt", _nsMain);
                    writer.WriteAttributeString("w", "val", _nsMain, GetListTypeText(level.ListType));
                    writer.WriteEndElement();

                    writer.WriteStartElement("lvlText", _nsMain);
                    writer.WriteAttributeString("w", "val", _nsMain, level.LevelText);
                    writer.WriteEndElement();

                    writer.WriteStartElement("lvlJc", _nsMain);
                    writer.WriteAttributeString("w", "val", _nsMain, GetAlignmentText(level.Alignment));
                    writer.WriteEndElement();

                    // List levels write paragraph properties without run properties and with
                    // numbering enabled. Their run properties are written separately on the next
                    // line.
                    WriteParagraphProperties(writer, level.Paragraph, null, false, true);
                    WriteTextProperties(writer, level.Text, null, false, false, true);

                    writer.WriteEndElement();

                    numLvl++;
                }

                writer.WriteEndElement();
            }

            // Each num element maps a list id, as used by numPr in paragraphs, onto the abstract
            // definition's NumId. Entries come out in the sorted key order of the override map.
            foreach (KeyValuePair<int, RtfListTemplate> kvp in listOverrides)
            {
                writer.WriteStartElement("num", _nsMain);
                writer.WriteAttributeString("w", "numId", _nsMain, kvp.Value.ListId.ToString());

                writer.WriteStartElement("abstractNumId", _nsMain);
                writer.WriteAttributeString("w", "val", _nsMain, kvp.Value.NumId.ToString());
                writer.WriteEndElement();

                writer.WriteEndElement();
            }

            writer.WriteEndDocument();
        }

        private string SaveHeaderFooter(RtfHeaderFooter hf)
        {
            // The file number is one more than the number of headers, or footers, already related
            // to the current part. The first header becomes header1.xml and the next header2.xml.
            // Headers and footers are counted separately.
            int numHF = 0;
            foreach (string s in _relations[_domain])
            {
                if (hf is RtfHeader && s.StartsWith("header"))
                    numHF++;
                if (hf is RtfFooter && s.StartsWith("footer"))
                    numHF++;
            }

            string domain = hf is RtfHeader ? "header" : "footer";
            domain += (1 + numHF).ToString();
            string filename = domain + ".xml";

            _relations[_domain].Add(filename);
            // Adding a relation list for a domain name that already exists throws, so each
            // generated name has to be new within this package.
            _relations.Add(domain, new List<string>());

            string domainOld = _domain;
            // The current domain is switched while the part is written, so relations created
            // inside it, such as images, are recorded against this header or footer. It is
            // restored in finally even when writing fails.
            _domain = domain;
            try
            {
                using (MemoryStream stream = new MemoryStream())
                using (XmlWriter writer = XmlWriter.Create(stream))
                {
                    WriteHeaderFooter(writer, hf);
                    writer.Flush();
                    // The entry name uses a backslash separator inside the word folder.
                    AddEntry(_zip, stream, "word\\" + filename, 3);
                }
            }
            finally
            {
                _domain = domainOld;
            }

            return filename;
        }

        private void WriteHeaderFooter(XmlWriter writer, RtfHeaderFooter hf)
        {
            writer.WriteStartDocument(true);
            writer.WriteRaw(Environment.NewLine);
            writer.WriteStartElement("w", hf is RtfHeader ? "hdr" : "ftr", _nsMain);

            WriteAttributes(writer, AtributePart.Document);

            // Inline content such as runs and pictures cannot sit directly under hdr/ftr.
            // Consecutive inline objects are therefore gathered into one generated paragraph,
            // which is flushed when block content arrives or when the loop ends.
            RtfParagraph autoPar = null;
            foreach (RtfObject obj in hf.Content)
            {
                if (obj.IsEmpty)
                    continue;

                if (obj.IsParContent)
                {
                    // виртуальный параграф
                    if (autoPar == null)
                        autoPar = new RtfParagraph(hf);
                    // Each picture overwrites the generated paragraph's alignment, so the last
                    // picture in a run decides it.
                    if (obj is RtfPicture)
                        autoPar.Alignment = ((RtfPicture)obj).Alignment;
                    autoPar.Add(obj);
                }
                else
                {
                    // закрыть виртуальный параграф
                    if (autoPar != null)
                    {
                        WriteObject(writer, autoPar);
                        autoPar = null;

                        // A line break that ends a generated paragraph is consumed by that
                        // paragraph's end and is not written again.
                        if (obj is RtfLineBreak)
                            continue;
                    }

                    WriteObject(writer, obj, true);
                }
            }
            if (autoPar != null)
                WriteObject(writer, autoPar);

            writer.WriteEndElement();
            writer.WriteEndDocument();
        }

        private void SaveDocument(XmlWriter writer)
        {
            writer.WriteStartDocument(true);
            writer.WriteRaw(Environment.NewLine);
            writer.WriteStartElement("w", "document", _nsMain);
            WriteAttributes(writer, AtributePart.Document);

            writer.WriteStartElement("body", _nsMain);

            // The whole body is produced by writing the main section. The flag marks it as a
            // section to be written in full.
            WriteSection(writer, _document.MainSection, true);

            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteEndDocument();
        }

        private void WriteAttributes(XmlWriter writer, AtributePart part)
        {
            // Two sets of namespace declarations exist. The newer set adds the later drawing and
            // word extension prefixes and marks them ignorable. The Word 2007 compatible set
            // declares only the base prefixes and uses "ve" as the markup prefix.
            if (!_document.ShapesWord2007Compatible)
            {
                if ((part & AtributePart.Canvas) != 0)
                    writer.WriteAttributeString(@"xmlns", @"wpc", null, _nsCanvas);
                if ((part & AtributePart.Markup) != 0)
                    writer.WriteAttributeString(@"xmlns", @"mc", null, _nsMarkup);

                if ((part & AtributePart.Drawing) != 0)
                {
                    writer.WriteAttributeString(@"xmlns", @"cx", null, @"http://schemas.microsoft.com/office/drawing/2014/chartex");
                    writer.WriteAttributeString(@"xmlns", @"cx1", null, @"http://schemas.microsoft.com/office/drawing/2015/9/8/chartex");
                    writer.WriteAttributeString(@"xmlns", @"cx2", null, @"http://schemas.microsoft.com/office/drawing/2015/10/21/chartex");
                    writer.WriteAttributeString(@"xmlns", @"cx3", null, @"http://schemas.microsoft.com/office/drawing/2016/5/9/chartex");
                    writer.WriteAttributeString(@"xmlns", @"cx4", null, @"http://schemas.microsoft.com/office/drawing/2016/5/10/chartex");
                    writer.WriteAttributeString(@"xmlns", @"cx5", null, @"http://schemas.microsoft.com/office/drawing/2016/5/11/chartex");
                    writer.WriteAttributeString(@"xmlns", @"cx6", null, @"http://schemas.microsoft.com/office/drawing/2016/5/12/chartex");
                    writer.WriteAttributeString(@"xmlns", @"cx7", null, @"http://schemas.microsoft.com/office/drawing/2016/5/13/chartex");
                    writer.WriteAttributeString(@"xmlns", @"cx8", null, @"http://schemas.microsoft.com/office/drawing/2016/5/14/chartex");
                    writer.WriteAttributeString(@"xmlns", @"aink", null, @"http://schemas.microsoft.com/office/drawing/2016/ink");
                    writer.WriteAttributeString(@"xmlns", @"am3d", null, @"http://schemas.microsoft.com/office/drawing/2017/model3d");
                }

                if ((part & AtributePart.Office) != 0)
                    writer.WriteAttributeString(@"xmlns", @"o", null, _nsOffice);
                if ((part & AtributePart.Relationships) != 0)
                    writer.WriteAttributeString(@"xmlns", @"r", null, _nsOfficeRelationships);
                if ((part & AtributePart.Math) != 0)
                    writer.WriteAttributeString(@"xmlns", @"m", null, _nsMath);
                if ((part & AtributePart.Vml) != 0)
                    writer.WriteAttributeString(@"xmlns", @"v", null, _nsVml);

                if ((part & AtributePart.Drawing) != 0)
                {
                    writer.WriteAttributeString(@"xmlns", @"wp14", null, _nsDrawing2010);
                    writer.WriteAttributeString(@"xmlns", @"wp", null, _nsDrawing2006);
                }

                if ((part & AtributePart.Word) != 0)
                {
                    // w10 is declared only when the Office namespace is also requested along with
                    // Word.
                    if ((part & AtributePart.Office) != 0)
                        writer.WriteAttributeString(@"xmlns", @"w10", null, _nsWord);
                    writer.WriteAttributeString(@"xmlns", @"w", null, _nsMain);
                    writer.WriteAttributeString(@"xmlns", @"w14", null, _nsMl2010);
                    writer.WriteAttributeString(@"xmlns", @"w15", null, _nsMl2012);
                    writer.WriteAttributeString(@"xmlns", @"w16cex", null, @"http://schemas.microsoft.com/office/word/2018/wordml/cex");
                    writer.WriteAttributeString(@"xmlns", @"w16cid", null, @"http://schemas.microsoft.com/office/word/2016/wordml/cid");
                    writer.WriteAttributeString(@"xmlns", @"w16", null, _nsMl2018);
                    writer.WriteAttributeString(@"xmlns", @"w16se", null, @"http://schemas.microsoft.com/office/word/2015/wordml/symex");
                }
                if ((part & AtributePart.Group) != 0)
                    writer.WriteAttributeString(@"xmlns", @"wpg", null, _nsGroup2010);
                if ((part & AtributePart.Ink) != 0)
                    writer.WriteAttributeString(@"xmlns", @"wpi", null, _nsInk2010);
                if ((part & AtributePart.ML) != 0)
                    writer.WriteAttributeString(@"xmlns", @"wne", null, _nsMl2006);
                if ((part & AtributePart.Shape) != 0)
                    writer.WriteAttributeString(@"xmlns", @"wps", null, _nsShape2010);
                if ((part & AtributePart.SchemaLibrary) != 0)
                    writer.WriteAttributeString(@"xmlns", @"sl", null, _nsSchemaLibrary);

                // Every prefix named in Ignorable must be declared on this element. wp14 is
                // appended only when the drawing flag has declared it above. The mc prefix needs
                // the Markup flag as well.
                if ((part & AtributePart.Word) != 0)
                {
                    string ignorable = "w14 w15 w16se w16cid w16 w16cex";
                    if ((part & AtributePart.Drawing) != 0)
                        ignorable += " wp14";
                    writer.WriteAttributeString(@"mc", @"Ignorable", _nsMarkup, ignorable);
                }
            }
            else
            {
                if ((part & AtributePart.Markup) != 0)
                    writer.WriteAttributeString(@"xmlns", @"ve", null, _nsMarkup);

                if ((part & AtributePart.Office) != 0)
                    writer.WriteAttributeString(@"xmlns", @"o", null, _nsOffice);
                if ((part & AtributePart.Relationships) != 0)
                    writer.WriteAttributeString(@"xmlns", @"r", null, _nsOfficeRelationships);
                if ((part & AtributePart.Math) != 0)
                    writer.WriteAttributeString(@"xmlns", @"m", null, _nsMath);
                if ((part & AtributePart.Vml) != 0)
                    writer.WriteAttributeString(@"xmlns", @"v", null, _nsVml);

                if ((part & AtributePart.Drawing) != 0)
                    writer.WriteAttributeString(@"xmlns", @"wp", null, _nsDrawing2006);

                if ((part & AtributePart.Word) != 0)
                {
                    if ((part & AtributePart.Office) != 0)
                        writer.WriteAttributeString(@"xmlns", @"w10", null, _nsWord);
                    writer.WriteAttributeString(@"xmlns", @"w", null, _nsMain);
                }
                if ((part & AtributePart.ML) != 0)
                    writer.WriteAttributeString(@"xmlns", @"wne", null, _nsMl2006);
                if ((part & AtributePart.SchemaLibrary) != 0)
                    writer.WriteAttributeString(@"xmlns", @"sl", null, _nsSchemaLibrary);
            }
        }
		#endregion save

		#region write content
		private void WriteObject(XmlWriter writer, RtfObject obj)
        {
            WriteObject(writer, obj, false);
        }
		private void WriteObject(XmlWriter writer, RtfObject obj, bool headerFooter)
		{
			// List text is not written as content. The numbering comes from numPr, which points
			// into the numbering part.
			if (obj is RtfListText)
				return;

			RtfParagraph paragraph = obj as RtfParagraph;
			if (paragraph != null)
			{
				WriteParagraph(writer, paragraph);
				return;
			}

			RtfString text = obj as RtfString;
			if (text != null)
			{
				WriteText(writer, text);
				return;
			}

			RtfPicture image = obj as RtfPicture;
			if (image != null)
			{
				WritePicture(writer, image, null);
				return;
			}

			RtfPictureShape shape = obj as RtfPictureShape;
			if (shape != null)
			{
				WritePicture(writer, shape.Picture, shape.DrawingShape);
				return;
			}

			RtfTable table = obj as RtfTable;
			if (table != null)
			{
				WriteTable(writer, table);
				return;
			}

			RtfSimpleField simpleField = obj as RtfSimpleField;
			if (simpleField != null)
			{
				WriteSimpleField(writer, simpleField);
				return;
			}

			RtfBookmark bookmark = obj as RtfBookmark;
			if (bookmark != null)
			{
				// Bookmarks, breaks and sections are skipped inside headers and footers. In those
				// parts they are dropped rather than written.
				if (headerFooter == false)
					WriteBookmark(writer, bookmark);
				return;
			}

			RtfHyperlink link = obj as RtfHyperlink;
			if (link != null)
			{
				WriteHyperlink(writer, link);
				return;
			}

			RtfBreak br = obj as RtfBreak;
			if (br != null)
			{
				if (headerFooter == false)
					WriteBreak(writer, br);
				return;
			}

			RtfSection section = obj as RtfSection;
			if (section != null)
			{
				if (headerFooter == false)
					WriteSection(writer, section, true);
				return;
			}

			RtfDrawingCanvas canvas = obj as RtfDrawingCanvas;
			if (canvas != null)
			{
				// A canvas that follows a page break and has no owning paragraph is wrapped in a
				// new paragraph of the current section. The flag is then cleared, so only the
				// first such canvas is wrapped.
				if (_pageBreak && obj.ParagraphOwner == null)
				{
					RtfParagraph par = new RtfParagraph(_document.CurrentSection);
					par.Add(obj);
					WriteParagraph(writer, par);
					_pageBreak = false;
				}
				else
					WriteCanvas(writer, canvas);
				return;
			}

			RtfSdtContent sdtContent = obj as RtfSdtContent;
			if (sdtContent != null)
			{
				WriteSdtContent(writer, sdtContent);
				return;
			}

			// Any other container is flattened, and its children are written with the same
			// header/footer flag.
			if (obj is IRtfContent)
			{
				foreach (RtfObject obj2 in obj as IRtfContent)
				{
					WriteObject(writer, obj2, headerFooter);
				}
			}
		}

		private void WriteParagraphProperties(XmlWriter writer, RtfParagraph paragraph, RtfParagraph stylePr = null, bool withText = true, bool withNum = false)
		{
			writer.WriteStartElement("pPr", _nsMain);
			// Borders come first inside pPr, ahead of the style and the other properties.
			WriteBorders(writer, "bBdr", paragraph);

			RtfParagraphStyle style = paragraph.Style;
			// A named style carries its own run formatting, so the paragraph-level run properties
			// further down are dropped unless the paragraph is a list item.
			if (style != null && string.IsNullOrEmpty(style.Name) == false)
			{
				writer.WriteStartElement("pStyle", _nsMain);
				writer.WriteAttributeString("w", "val", _nsMain, style.Name);
				writer.WriteEndElement();
				withText = false;
			}

			int num;
			int level;
			bool hasListText = paragraph.IsListText(out num, out level);
			// Numbering and shading are written only for top-level paragraphs, paragraphs inside
			// table cells, or list items. A paragraph nested in another paragraph, outside a cell,
			// inherits them from its owner.
			if ((paragraph.CellOwner != null || paragraph.ParagraphOwner == null) || hasListText)
			{
				if (hasListText)
				{
					writer.WriteStartElement("numPr", _nsMain);

					writer.WriteStartElement("ilvl", _nsMain);
					writer.WriteAttributeString("w", "val", _nsMain, level.ToString());
					writer.WriteEndElement();

					writer.WriteStartElement("numId", _nsMain);
					writer.WriteAttributeString("w", "val", _nsMain, num.ToString());
					writer.WriteEndElement();

					writer.WriteEndElement();
				}
				// A transparent background writes no shading, so the default pattern never hides
				// what lies behind the paragraph.
				if (RtfColor.IsTransparent(paragraph.BackFilling) == false)
				{
					writer.WriteStartElement("shd", _nsMain);
					writer.WriteAttributeString("w", "val", _nsMain, GetPatternText(paragraph.Pattern));
					writer.WriteAttributeString("w", "color", _nsMain, GetColorText(paragraph.ForeFilling, Color.FromArgb(255, 0, 0, 0)));
					writer.WriteAttributeString("w", "fill", _nsMain, GetColorText(paragraph.BackFilling, Color.FromArgb(0, 255, 255, 255)));
					writer.WriteEndElement();
				}
			}

			float leftSpace = 0;
			float[] tabs = paragraph.TabIndents;
			if (tabs != null && tabs.Length != 0)
			{
				// Once tab stops exist, every tab position and the left indent below are shifted
				// by this amount: the paragraph's hanging indent, or the document's list level
				// indent when the hanging is zero. For example, a hanging of 18 pt and a tab at 36
				// pt give a position of 54 pt.
				leftSpace = paragraph.Hanging != 0 ? paragraph.Hanging : _document.ListLevelIndent;
				writer.WriteStartElement("tabs", _nsMain);
				for (int i = 0; i < tabs.Length; i++)
				{
					writer.WriteStartElement("tab", _nsMain);
					writer.WriteAttributeString("w", "val", _nsMain, (paragraph.Owner is RtfListLevel) ? "num" : "left");
					writer.WriteAttributeString("w", "pos", _nsMain, PointToTwips(leftSpace + tabs[i]));
					writer.WriteEndElement();
				}
				writer.WriteEndElement();
			}

			// With no style paragraph to compare against, spacing is always a candidate. With one,
			// it is written only when at least one of the three values differs. Each attribute
			// below is then checked on its own, so only the values that differ reach the output.
			if (stylePr == null || ((stylePr.SpacesBefore != paragraph.SpacesBefore || stylePr.SpacesAfter != paragraph.SpacesAfter) || stylePr.SpaceBetweenLines != paragraph.SpaceBetweenLines))
			{
				// 12 counts as the default line spacing here. A paragraph with no space before or
				// after and 12-point lines gets no spacing element at all.
				if (paragraph.SpacesAfter > 0 || paragraph.SpacesBefore > 0 || paragraph.SpaceBetweenLines != 12)
				{
					writer.WriteStartElement("spacing", _nsMain);
					if (paragraph.SpacesBefore > 0)
					{
						if (stylePr == null || stylePr.SpacesBefore != paragraph.SpacesBefore)
							writer.WriteAttributeString("w", "before", _nsMain, PointToTwips(paragraph.SpacesBefore));
					}
					if (paragraph.SpacesAfter > 0)
					{
						if (stylePr == null || stylePr.SpacesAfter != paragraph.SpacesAfter)
							writer.WriteAttributeString("w", "after", _nsMain, PointToTwips(Math.Max(0, paragraph.SpacesAfter)));
					}
					if (paragraph.SpaceBetweenLines != 12)
					{
						if (stylePr == null || stylePr.SpaceBetweenLines != paragraph.SpaceBetweenLines)
						{
							writer.WriteAttributeString("w", "line", _nsMain, PointToTwips(paragraph.SpaceBetweenLines));
							// "atLeast" makes the value a minimum line height, so taller content
							// on a line can still expand it.
							writer.WriteAttributeString("w", "lineRule", _nsMain, "atLeast");
						}
					}
					writer.WriteEndElement();
				}
			}

			// Indents follow the same rule as spacing: a style paragraph suppresses them when all
			// three match. An all-zero indent is never written.
			if (stylePr == null || ((stylePr.FirstLineIndent != paragraph.FirstLineIndent || stylePr.LeftIndent != paragraph.LeftIndent || stylePr.RightIndent != paragraph.RightIndent)))
			{
				if (paragraph.FirstLineIndent != 0 || paragraph.LeftIndent != 0 || paragraph.RightIndent != 0)
				{
					writer.WriteStartElement("ind", _nsMain);
					// LeftChars is written whenever it is zero or more, so only a negative value
					// leaves the attribute out, even when the twip-based left indent is also
					// written.
					if (paragraph.LeftChars >= 0)
						writer.WriteAttributeString("w", "leftChars", _nsMain, ToText(paragraph.LeftChars));
					if (paragraph.LeftIndent != 0)
						writer.WriteAttributeString("w", "left", _nsMain, PointToTwips(leftSpace + paragraph.LeftIndent));
					if (paragraph.RightIndent != 0)
						writer.WriteAttributeString("w", "right", _nsMain, PointToTwips(paragraph.RightIndent));
					if (paragraph.FirstLineIndent != 0)
						writer.WriteAttributeString("w", "firstLine", _nsMain, PointToTwips(paragraph.FirstLineIndent));

					if (paragraph.Hanging != 0)
						writer.WriteAttributeString("w", "hanging", _nsMain, PointToTwips(paragraph.Hanging));
					else if (_document.ListLevelIndent != 0 && paragraph.Owner is RtfListLevel)
						writer.WriteAttributeString("w", "hanging", _nsMain, PointToTwips(_document.ListLevelIndent));
					writer.WriteEndElement();
				}
			}

			if (withText || hasListText)
			{
				// baseProperties is built but never passed on. Only the properties object below,
				// filled from the paragraph's effective font, culture and colours, reaches the
				// writer.
				RtfString baseProperties = new RtfString(paragraph);
				baseProperties.Font = _document.DefaultFont;
				RtfString properties = new RtfString(paragraph);
				properties.Text = paragraph.Text;
				properties.Font = paragraph.GetFont();
				properties.Culture = paragraph.Culture;
				properties.ForeColor = paragraph.GetForeColor();
				properties.BackColor = paragraph.GetBackColor();
				WriteTextProperties(writer, properties, null, false, false, false);
			}

			var al = (paragraph.Alignment);
			// A paragraph whose only content is a picture takes the picture's alignment when it
			// has none of its own. This keeps a lone image positioned as it was set.
			if (paragraph.Content.Count == 1 && al == RtfHorizontalAlignment.Undefined)
			{
				var content = paragraph.Content[0];
				if (content is RtfPicture)
				{
					al = (content as RtfPicture).Alignment;
				}
			}

			if (al != RtfHorizontalAlignment.Undefined)
			{
				writer.WriteStartElement("jc", _nsMain);
				writer.WriteAttributeString("w", "val", _nsMain, GetAlignmentText(al));
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
		}
		#endregion write content
	}
}
