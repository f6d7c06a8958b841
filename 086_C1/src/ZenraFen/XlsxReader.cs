/*
 * Reads an Open XML spreadsheet package from a zip archive into a Workbook, dispatching on element
 * names in a forward-only XmlReader loop per part, with "x:" or "a:" prefixes stripped where a
 * part may carry them. LoadArchive wraps LoadWorkbook, which reads the package-level parts, then
 * workbook.xml, then each sheet through LoadSheet, which follows each sheet with its comments and
 * drawings. Instance fields carry relationship maps keyed by part name, shared strings, the
 * default style, differential formats, an image cache and the archive between stages, so package
 * parts must be read before any sheet. Structural surprises go to Check.
 */
namespace C1.ZenraFen
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Printing;
    using System.Globalization;
    using System.IO;
    using System.Text;
    using System.Xml;

    /// <summary>
    /// Holds per-package state, so one instance serves one load: ReadRelationships registers each
    /// part-name key with Dictionary.Add, and a second ReadPackageParts on the same instance meets
    /// the existing "" key, which makes Add throw ArgumentException before any relationship is
    /// read.
    /// </summary>
    internal class XlsxReader
    {
        /// <summary>
        /// Relationship targets per owning part. The key is "" for the package root, "workbook" for
        /// workbook.xml, the worksheet part name such as "sheet1", or a drawing file name without
        /// extension such as "vmlDrawing1". Each inner map goes from the numeric part of the
        /// relationship id to its decoded target, so "rId3" is stored under 3.
        /// </summary>
        private Dictionary<string, Dictionary<int, string>> relationships = new Dictionary<string, Dictionary<int, string>>();
        /// <summary>
        /// Extension to content type, filled from the Default entries of [Content_Types].xml; a
        /// repeated extension makes Dictionary.Add throw.
        /// </summary>
        private Dictionary<string, string> defaultContentTypes = new Dictionary<string, string>();
        /// <summary>
        /// Part name to content type from the Override entries; HasSharedStrings looks up
        /// "/xl/sharedStrings.xml" here, so the shared-string table is only read when this map
        /// names that part.
        /// </summary>
        private Dictionary<string, string> overrideContentTypes = new Dictionary<string, string>();
        /// <summary>
        /// Decoded pictures keyed by their path inside the archive, such as "xl/media/image1.png",
        /// so a picture used by several anchors or sheets is loaded once and the same Image object
        /// is given to each PictureShape.
        /// </summary>
        private Dictionary<string, Image> imageCache = new Dictionary<string, Image>();
        /// <summary>
        /// Set while ReadStyles handles the xf entries that follow a "sellaRexXfs" header;
        /// ReadSheetData assigns it to any cell that still has no format after its value is read.
        /// Stays null when the styles part has no such entries.
        /// </summary>
        private SellaRex2 defaultStyle = null;
        /// <summary>
        /// Shared-string table in document order; a cell with t="s" stores entry number v. Plain
        /// items hold their text, rich items hold the string returned by RtfParser.RtfText.
        /// </summary>
        private List<string> sharedStrings = new List<string>();
        /// <summary>
        /// Archive being read, used by the drawing readers to fetch image parts; only LoadWorkbook
        /// assigns it.
        /// </summary>
        private C1.C1Zip.ZipArchive archive;
        private Workbook book;
        /// <summary>
        /// Differential formats from the dxfs list of styles.xml in document order; a
        /// conditional-format rule's dxfId is a position in this list, and ids outside it are
        /// ignored.
        /// </summary>
        private List<ConditionalFormatRule> differentialFormats = new List<ConditionalFormatRule>();

        /// <summary>
        /// Only keeps the target workbook; nothing is read until one of the Load methods runs.
        /// </summary>
        public XlsxReader(Workbook book)
        {
            this.book = book;
        }

        /// <summary>
        /// Depends on ReadContentTypes having filled overrideContentTypes; before that it returns
        /// false.
        /// </summary>
        public bool HasSharedStrings()
        {
            return this.overrideContentTypes.ContainsKey("/xl/sharedStrings.xml");
        }

        /// <summary>
        /// The existence test comes first, so a missing path is reported as a bad Open XML file.
        /// The archive is disposed when the using block ends, after LoadArchive has read every
        /// package part and, with loadSheets, every sheet.
        /// </summary>
        public void LoadFromFile(string fileName, bool loadSheets)
        {
            Check(File.Exists(fileName));
            using (C1.C1Zip.ZipArchive zip = new C1.C1Zip.ZipArchive(fileName))
            {
                this.LoadArchive(zip, loadSheets);
            }
        }

        /// <summary>
        /// Unlike LoadFromFile, the archive is not wrapped in using, so it stays open after return
        /// and remains reachable through the archive field.
        /// </summary>
        public void LoadFromStream(Stream stream, bool loadSheets)
        {
            C1.C1Zip.ZipArchive zip = new C1.C1Zip.ZipArchive(stream);
            this.LoadArchive(zip, loadSheets);
        }

        /// <summary>
        /// Every structural test in this reader goes through here: a false condition hands
        /// Strings.BadOpenXmlFile to Workbook.ThrowError with true as the second argument.
        /// </summary>
        private static void Check(bool condition)
        {
            if (!condition)
            {
                Workbook.ThrowError(Strings.BadOpenXmlFile, true);
            }
        }

        /// <summary>
        /// Saves the workbook's FileFormat, switches it to ExcelFormatVersion.b while reading, and
        /// restores the saved value in the finally block, so the switch does not outlive the call
        /// even when reading fails.
        /// </summary>
        public void LoadArchive(C1.C1Zip.ZipArchive zip, bool loadSheets)
        {
            ExcelFormatVersion version = this.book.FileFormat();
            this.book.FileFormat(ExcelFormatVersion.b);
            try
            {
                // BeginLoad runs on every load, but EndLoad below only when the sheets were loaded
                // too; with loadSheets false the matching EndLoad is not issued here.
                this.book.BeginLoad();
                this.LoadWorkbook(zip, loadSheets);
                if (loadSheets)
                {
                    this.book.EndLoad();
                }
            }
            finally
            {
                this.book.FileFormat(version);
            }
        }

        /// <summary>
        /// Order matters: the book is reset, the package parts supply the relationship maps that
        /// ReadWorkbook needs to resolve each sheet's r:id, and ReadWorkbook sets the code names
        /// that LoadSheet turns back into worksheet part paths.
        /// </summary>
        public void LoadWorkbook(C1.C1Zip.ZipArchive zip, bool loadSheets)
        {
            // Kept so ReadDrawing and ReadVmlDrawing can reach image parts while the sheets are
            // read.
            this.archive = zip;
            this.book.Reset();
            this.ReadPackageParts(zip);
            // workbook.xml is required; Check rejects a package where zip.i().c returns null for
            // it.
            C1.C1Zip.ZipEntry entry = zip.i().c("xl/workbook.xml");
            Check(entry != null);
            using (Stream stream = entry.m())
            {
                using (XmlReader reader = XmlReader.Create(stream))
                {
                    this.ReadWorkbook(reader);
                }
            }
            if (loadSheets)
            {
                // The bound Sheets().d() is read again on each pass, because LoadSheet may call
                // Sheets().c on the sheet list when a worksheet part is missing.
                for (int index = 0; index < this.book.Sheets().d(); index++)
                {
                    this.LoadSheet(zip, index);
                }
            }
        }

        /// <summary>
        /// Reads the package-level parts in a fixed order. [Content_Types].xml, _rels/.rels,
        /// xl/_rels/workbook.xml.rels and xl/styles.xml must exist; docProps/core.xml,
        /// xl/sharedStrings.xml and xl/theme/theme1.xml are read only when present. Content types
        /// come first because HasSharedStrings consults them, and the relationship maps come before
        /// workbook.xml, which resolves sheet ids through the "workbook" entry.
        /// </summary>
        private void ReadPackageParts(C1.C1Zip.ZipArchive zip)
        {
            C1.C1Zip.ZipEntry entry = zip.i().c("[Content_Types].xml");
            Check(entry != null);
            using (Stream stream = entry.m())
            {
                using (XmlReader reader = XmlReader.Create(stream))
                {
                    this.ReadContentTypes(reader);
                }
            }
            // Root relationships are stored under the empty-string key.
            entry = zip.i().c("_rels/.rels");
            Check(entry != null);
            using (Stream stream = entry.m())
            {
                using (XmlReader reader = XmlReader.Create(stream))
                {
                    this.ReadRelationships(reader, string.Empty);
                }
            }
            // Stored under "workbook"; ReadWorkbook reads this map by that key to find each
            // sheet's target.
            entry = zip.i().c("xl/_rels/workbook.xml.rels");
            Check(entry != null);
            using (Stream stream = entry.m())
            {
                using (XmlReader reader = XmlReader.Create(stream))
                {
                    this.ReadRelationships(reader, "workbook");
                }
            }
            // Core properties are optional; only the creator is taken from them.
            entry = zip.i().c("docProps/core.xml");
            if (entry != null)
            {
                using (Stream stream = entry.m())
                {
                    using (XmlReader reader = XmlReader.Create(stream))
                    {
                        this.ReadCoreProperties(reader);
                    }
                }
            }
            // The shared-string part is read only when an Override entry names it; when it is
            // skipped the table stays empty and any cell with t="s" fails the index Check in
            // ReadSheetData.
            if (this.HasSharedStrings())
            {
                entry = zip.i().c("xl/sharedStrings.xml");
                if (entry != null)
                {
                    using (Stream stream = entry.m())
                    {
                        using (XmlReader reader = XmlReader.Create(stream))
                        {
                            this.ReadSharedStrings(reader);
                        }
                    }
                }
            }
            // Only the first theme part is read; its colour schemes are registered on the book
            // through SetPalette and SetThemeColor.
            entry = zip.i().c("xl/theme/theme1.xml");
            if (entry != null)
            {
                using (Stream stream = entry.m())
                {
                    using (XmlReader reader = XmlReader.Create(stream))
                    {
                        this.ReadTheme(reader);
                    }
                }
            }
            // Styles come last; ReadStyles clears the book's FontRecords and CellFormats before
            // refilling them, and ReadWorksheet later indexes the refilled CellFormats.
            entry = zip.i().c("xl/styles.xml");
            Check(entry != null);
            using (Stream stream = entry.m())
            {
                using (XmlReader reader = XmlReader.Create(stream))
                {
                    this.ReadStyles(reader);
                }
            }
        }

        /// <summary>
        /// Loads one sheet without reading workbook.xml, so the book must already hold a sheet at
        /// sheetIndex with its code name set, and this instance must not have read the package
        /// before, because ReadPackageParts adds relationship keys with Dictionary.Add.
        /// </summary>
        internal void LoadSheetFromFile(string fileName, int sheetIndex)
        {
            using (C1.C1Zip.ZipArchive zip = new C1.C1Zip.ZipArchive(fileName))
            {
                this.ReadPackageParts(zip);
                this.LoadSheet(zip, sheetIndex);
            }
        }

        /// <summary>
        /// Stream counterpart of LoadSheetFromFile with the same preconditions; the archive built
        /// on the stream is disposed when the using block ends.
        /// </summary>
        internal void LoadSheetFromStream(Stream stream, int sheetIndex)
        {
            using (C1.C1Zip.ZipArchive zip = new C1.C1Zip.ZipArchive(stream))
            {
                this.ReadPackageParts(zip);
                this.LoadSheet(zip, sheetIndex);
            }
        }

        /// <summary>
        /// Reads one worksheet, then its dependent parts. The part name is the sheet's code name,
        /// or "sheet" plus the 1-based index when there is none, so index 0 without a code name
        /// gives "xl/worksheets/_rels/sheet1.xml.rels" and "xl/worksheets/sheet1.xml". Comments are
        /// read after the cells, and drawings after the comments, because a VML note shape is
        /// matched to a Comment2 already in sheet.Shapes().
        /// </summary>
        internal void LoadSheet(C1.C1Zip.ZipArchive zip, int sheetIndex)
        {
            Worksheet sheet = this.book.Sheets().b(sheetIndex);
            string partName = string.IsNullOrEmpty(sheet.CodeName()) ? ("sheet" + (sheetIndex + 1).ToString()) : sheet.CodeName();
            // The sheet's relationship part is optional; when present its targets are stored under
            // partName for hyperlinks, comments and drawings.
            C1.C1Zip.ZipEntry entry = zip.i().c("xl/worksheets/_rels/" + partName + ".xml.rels");
            if (entry != null)
            {
                using (Stream stream = entry.m())
                {
                    using (XmlReader reader = XmlReader.Create(stream))
                    {
                        this.ReadRelationships(reader, partName);
                    }
                }
            }
            entry = zip.i().c("xl/worksheets/" + partName + ".xml");
            // No worksheet part for this sheet: Sheets().c(sheetIndex) is called repeatedly while
            // sheetIndex is below Sheets().d(), and the method returns without reading comments or
            // drawings.
            if (entry == null)
            {
                while (sheetIndex < this.book.Sheets().d())
                {
                    this.book.Sheets().c(sheetIndex);
                }
                return;
            }
            List<string> drawings;
            using (Stream stream = entry.m())
            {
                using (XmlReader reader = XmlReader.Create(stream))
                {
                    drawings = this.ReadWorksheet(reader, sheet);
                }
            }
            // Only targets starting with "../comments" are followed; the leading ".." is replaced
            // by "xl", so "../comments1.xml" becomes "xl/comments1.xml". A missing comments part
            // is skipped without error.
            if (this.relationships.ContainsKey(partName))
            {
                foreach (KeyValuePair<int, string> pair in this.relationships[partName])
                {
                    string target = pair.Value;
                    if (target.StartsWith("../comments"))
                    {
                        entry = zip.i().c("xl" + target.Substring(2));
                        if (entry != null)
                        {
                            using (Stream stream = entry.m())
                            {
                                using (XmlReader reader = XmlReader.Create(stream))
                                {
                                    this.ReadComments(reader, sheet);
                                }
                            }
                        }
                    }
                }
            }
            // Each drawing name comes from ReadWorksheet as a bare file name. Its own
            // relationships, when present, are stored under the name without extension, the key
            // the drawing readers use to resolve image and hyperlink ids; the drawing part itself
            // must exist.
            foreach (string drawing in drawings)
            {
                entry = zip.i().c("xl/drawings/_rels/" + drawing + ".rels");
                if (entry != null)
                {
                    using (Stream stream = entry.m())
                    {
                        using (XmlReader reader = XmlReader.Create(stream))
                        {
                            this.ReadRelationships(reader, Path.GetFileNameWithoutExtension(drawing));
                        }
                    }
                }
                entry = zip.i().c("xl/drawings/" + drawing);
                Check(entry != null);
                using (Stream stream = entry.m())
                {
                    using (XmlReader reader = XmlReader.Create(stream))
                    {
                        // The extension picks the reader: ".vml" in any case goes to the legacy
                        // VML reader, anything else to the DrawingML reader.
                        if (Path.GetExtension(drawing).ToLower().Equals(".vml"))
                        {
                            this.ReadVmlDrawing(reader, sheet, Path.GetFileNameWithoutExtension(drawing));
                        }
                        else
                        {
                            this.ReadDrawing(reader, sheet, Path.GetFileNameWithoutExtension(drawing));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fills the two content-type maps from [Content_Types].xml. The root Types element must be
        /// at depth 0 with xmlns as its first attribute. Default and Override entries pass their
        /// Check when at least one of their two attributes is present.
        /// </summary>
        private void ReadContentTypes(XmlReader reader)
        {
            while (reader.Read())
            {
                if (reader.NodeType != XmlNodeType.Element)
                {
                    continue;
                }
                switch (reader.Name)
                {
                    case "Types":
                        Check(reader.Depth == 0);
                        // MoveToNextAttribute puts the reader on the first attribute, whose name
                        // must be the namespace declaration xmlns.
                        Check(reader.MoveToNextAttribute());
                        Check(reader.Name == "xmlns");
                        break;

                    case "Default":
                        {
                            string extension = null;
                            string contentType = null;
                            while (reader.MoveToNextAttribute())
                            {
                                switch (reader.Name)
                                {
                                    case "Extension":
                                        extension = reader.Value;
                                        break;
                                    case "ContentType":
                                        contentType = reader.Value;
                                        break;
                                    default:
                                        SkipNode(reader);
                                        break;
                                }
                            }
                            Check((extension != null) || (contentType != null));
                            this.defaultContentTypes.Add(extension, contentType);
                            break;
                        }

                    case "Override":
                        {
                            string partName = null;
                            string contentType = null;
                            while (reader.MoveToNextAttribute())
                            {
                                switch (reader.Name)
                                {
                                    case "PartName":
                                        partName = reader.Value;
                                        break;
                                    case "ContentType":
                                        contentType = reader.Value;
                                        break;
                                    default:
                                        SkipNode(reader);
                                        break;
                                }
                            }
                            Check((partName != null) || (contentType != null));
                            // The workbook part's content type decides the save format: one
                            // containing ".template." sets ExcelFileFormat 3, any other sets 2.
                            if (partName.Equals("/xl/workbook.xml"))
                            {
                                this.book.SaveFormat((ExcelFileFormat)(contentType.Contains(".template.") ? 3 : 2));
                            }
                            this.overrideContentTypes.Add(partName, contentType);
                            break;
                        }

                    default:
                        SkipNode(reader);
                        break;
                }
            }
        }

        /// <summary>
        /// Reads one relationship part and stores its targets under partName. The map is registered
        /// before reading, so even a part without Relationship entries leaves an empty map under
        /// that key. Ids like "rId7" are stored under 7; ids starting with "R" are read as
        /// hexadecimal after the R, so "R1a" is stored under 26 (Math.Abs of the value cast to
        /// int). Ids with any other prefix are dropped.
        /// </summary>
        private void ReadRelationships(XmlReader reader, string partName)
        {
            Dictionary<int, string> targets = new Dictionary<int, string>();
            this.relationships.Add(partName, targets);
            while (reader.Read())
            {
                if (reader.NodeType != XmlNodeType.Element)
                {
                    continue;
                }
                switch (reader.Name)
                {
                    case "Relationships":
                        Check(reader.Depth == 0);
                        Check(reader.MoveToNextAttribute());
                        Check(reader.Name == "xmlns");
                        break;

                    case "Relationship":
                        {
                            string id = null;
                            string type = null;
                            string target = null;
                            while (reader.MoveToNextAttribute())
                            {
                                switch (reader.Name)
                                {
                                    case "Id":
                                        id = reader.Value;
                                        break;
                                    case "Type":
                                        type = reader.Value;
                                        break;
                                    case "Target":
                                        // Targets are stored after DecodeTarget, so "%20" in a
                                        // path is already a space when later joined to archive
                                        // paths.
                                        target = this.DecodeTarget(reader.Value);
                                        break;
                                    default:
                                        SkipNode(reader);
                                        break;
                                }
                            }
                            Check((id != null) || (type != null));
                            // Conversion errors, a repeated id (Dictionary.Add throws) and a
                            // missing Id attribute all reach the catch and become a Check failure;
                            // Math.Abs of int.MinValue throws OverflowException, which is caught
                            // the same way.
                            try
                            {
                                if (id.StartsWith("rId"))
                                {
                                    int index = Convert.ToInt32(id.Substring(3));
                                    targets.Add(index, target);
                                }
                                else if (id.StartsWith("R"))
                                {
                                    long value = Convert.ToInt64(id.Substring(1), 0x10);
                                    targets.Add(Math.Abs((int) value), target);
                                }
                            }
                            catch
                            {
                                Check(false);
                            }
                            break;
                        }

                    default:
                        SkipNode(reader);
                        break;
                }
            }
        }

        /// <summary>
        /// Takes only the dc:creator text as the book's owner name. The flag set by the start tag
        /// is consumed by the very next Text node; any other node type, such as whitespace or the
        /// end tag of an empty creator, clears it, so an empty creator leaves the owner name
        /// unchanged.
        /// </summary>
        private void ReadCoreProperties(XmlReader reader)
        {
            bool inCreator = false;
            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        if (reader.Name == "dc:creator")
                        {
                            inCreator = true;
                        }
                        else
                        {
                            SkipNode(reader);
                        }
                        break;

                    case XmlNodeType.Text:
                        if (inCreator)
                        {
                            this.book.OwnerName(reader.Value);
                            inCreator = false;
                        }
                        break;

                    default:
                        inCreator = false;
                        break;
                }
            }
        }

        /// <summary>
        /// Builds the shared-string table. Each si item collects its visible text in one
        /// StringBuilder; rich items also record, through an RtfParser created at their first r
        /// run, the font index that starts at each text offset. At the item's end the plain text or
        /// the RtfText result is appended, so table position equals item order. Phonetic runs (rPh)
        /// are passed over for the text.
        /// </summary>
        private void ReadSharedStrings(XmlReader reader)
        {
            RtfParser rich = null;
            bool inItem = false;
            bool inText = false;
            bool preserveSpace = false;
            bool inPhonetic = false;
            StringBuilder text = new StringBuilder();
            while (reader.Read())
            {
                string name = reader.Name;
                // Element names may carry an "x:" prefix, removed before the name switch;
                // attribute names are matched as written.
                if (name.StartsWith("x:"))
                {
                    name = name.Substring(2);
                }
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (name)
                        {
                            case "sst":
                                Check(reader.Depth == 0);
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "xmlns":
                                            break;
                                        case "count":
                                        case "uniqueCount":
                                            // count and uniqueCount are only validated as
                                            // integers; the table grows from the si items actually
                                            // read.
                                            ParseInt(reader.Value);
                                            break;
                                        default:
                                            SkipNode(reader);
                                            break;
                                    }
                                }
                                break;

                            case "siItem":
                            case "si":
                                // Items must be direct children of the root and may not nest;
                                // Check rejects a second si start before the first ends.
                                Check(!inItem && (reader.Depth == 1));
                                inItem = true;
                                break;

                            case "text":
                            case "t":
                                Check(inItem && (reader.Depth >= 2));
                                while (reader.MoveToNextAttribute())
                                {
                                    // Any xml:space attribute turns on space handling, whatever
                                    // its value.
                                    if (reader.Name == "xml:space")
                                    {
                                        preserveSpace = true;
                                    }
                                    else
                                    {
                                        SkipNode(reader);
                                    }
                                }
                                inText = true;
                                break;

                            case "phoneticPr":
                                while (reader.MoveToNextAttribute())
                                {
                                    // fontId is only validated as an integer; phonetic properties
                                    // do not change the stored text.
                                    if (reader.Name == "fontId")
                                    {
                                        ParseInt(reader.Value);
                                    }
                                    else
                                    {
                                        SkipNode(reader);
                                    }
                                }
                                break;

                            case "r":
                                Check(inItem && (reader.Depth >= 2));
                                // The parser is created once per item, at its first run, and
                                // dropped at the item's end, so plain items never allocate one.
                                if (rich == null)
                                {
                                    rich = new RtfParser(this.book);
                                }
                                break;

                            case "rPr":
                            {
                                // A run's properties must follow an r start. They become an
                                // ExcelFont matched against FontRecords on name, size, bold,
                                // italic, script, strikeout, underline and colour; a match reuses
                                // its index, otherwise the font is appended and takes the next
                                // index. The index is keyed by text.Length, where this run's text
                                // will start: after "Hello", a bold run is recorded at 5.
                                Check(rich != null);
                                int fontIndex = -1;
                                ExcelFont font = this.ReadFont(reader);
                                for (short index = 0; index < this.book.FontRecords.Count; index++)
                                {
                                    ExcelFont existing = this.book.FontRecords[index];
                                    if (existing.FontName().Equals(font.FontName()) && (existing.FontSize() == font.FontSize()) && (existing.IsBold() == font.IsBold()) && (existing.IsItalic() == font.IsItalic()) && (existing.Script() == font.Script()) && (existing.IsStrikeout() == font.IsStrikeout()) && (existing.Underline() == font.Underline()) && (existing.FontColor() == font.FontColor()))
                                    {
                                        fontIndex = index;
                                        break;
                                    }
                                }
                                if (fontIndex < 0)
                                {
                                    fontIndex = this.book.FontRecords.Count;
                                    this.book.FontRecords.Add(font);
                                }
                                rich.FontIndexes().Add(text.Length, fontIndex);
                                break;
                            }

                            case "rPh":
                                inPhonetic = true;
                                break;

                            default:
                                SkipNode(reader);
                                break;
                        }
                        break;

                    case XmlNodeType.EndElement:
                        switch (name)
                        {
                            // Closing an item stores its text, then clears the buffer, the item
                            // flag and the parser for the next item.
                            case "si":
                                if (rich != null)
                                {
                                    // The whole item's plain text is handed to the parser before
                                    // RtfText is read, together with the font offsets gathered
                                    // during the item.
                                    rich.PlainText(text.ToString());
                                    this.sharedStrings.Add(rich.RtfText());
                                }
                                else
                                {
                                    this.sharedStrings.Add(text.ToString());
                                }
                                text.Remove(0, text.Length);
                                inItem = false;
                                rich = null;
                                break;

                            case "text":
                            case "t":
                                // A t element that had xml:space set but no Text node to consume
                                // the flag, such as an empty preserved t, contributes one space.
                                if (preserveSpace)
                                {
                                    preserveSpace = false;
                                    text.Append(' ');
                                }
                                inText = false;
                                break;

                            case "rPh":
                                inPhonetic = false;
                                break;
                        }
                        break;

                    // Whitespace-only content inside an xml:space="preserve" scope arrives as
                    // SignificantWhitespace; it is copied as is and consumes the pending space
                    // flag.
                    case XmlNodeType.SignificantWhitespace:
                        text.Append(reader.Value);
                        preserveSpace = false;
                        break;

                    case XmlNodeType.Text:
                        // Text must sit inside an item at depth 3 or deeper: si is at depth 1 and
                        // t at depth 2, so t's text is at 3.
                        Check(inItem && !(reader.Depth < 3));
                        if (inText && !inPhonetic)
                        {
                            // With xml:space set, a leading space is added only when the text
                            // neither starts nor ends with whitespace; text with edge whitespace
                            // is copied unchanged.
                            if (preserveSpace)
                            {
                                preserveSpace = false;
                                string value = reader.Value;
                                if (!char.IsWhiteSpace(value, 0) && !char.IsWhiteSpace(value, value.Length - 1))
                                {
                                    text.Append(' ');
                                }
                            }
                            string content = reader.Value;
                            // Decodes escapes of the form _xHHHH_ into one character: "A_x000D_B"
                            // becomes A, the character 0x000D, B. The test needs seven characters
                            // from position, with '_' at both ends and 'x' second; a sequence that
                            // fails the hex parse is copied literally, character by character.
                            for (int position = 0; position < content.Length; position++)
                            {
                                int code;
                                if ((position <= (content.Length - 7)) && (content[position] == '_') && (content[position + 1] == 'x') && (content[position + 6] == '_') && int.TryParse(content.Substring(position + 2, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out code))
                                {
                                    text.Append((char) code);
                                    position += 6;
                                }
                                else
                                {
                                    text.Append(content[position]);
                                }
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Registers the theme's colour schemes on the book. A clrScheme element at depth 2 names a
        /// scheme and calls SetPalette(name, null); each "a:"-prefixed element met while a scheme
        /// is open is read by ReadThemeColor, which consumes it up to its end tag, and the result
        /// is stored under the element's local name, such as "accent1". Colours that come back as
        /// transparent white are not stored.
        /// </summary>
        private void ReadTheme(XmlReader reader)
        {
            string schemeName = string.Empty;
            while (reader.Read())
            {
                string name = reader.Name;
                if (name.StartsWith("a:"))
                {
                    name = name.Substring(2);
                }
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        if (name == "clrScheme")
                        {
                            Check(reader.Depth == 2);
                            schemeName = string.Empty;
                            while (reader.MoveToNextAttribute())
                            {
                                if (reader.Name == "name")
                                {
                                    schemeName = reader.Value;
                                    this.book.SetPalette(schemeName, (Color[]) null);
                                }
                                else
                                {
                                    SkipNode(reader);
                                }
                            }
                        }
                        else if (!string.IsNullOrEmpty(schemeName) && reader.Name.StartsWith("a:"))
                        {
                            string colorName = reader.Name.Substring(2);
                            Color color = this.ReadThemeColor(reader);
                            if (color != Color.FromArgb(0, 0xff, 0xff, 0xff))
                            {
                                this.book.SetThemeColor(colorName, schemeName, color);
                            }
                        }
                        else
                        {
                            SkipNode(reader);
                        }
                        break;

                    case XmlNodeType.EndElement:
                        if (name == "clrScheme")
                        {
                            // Leaving a scheme clears the name, so prefixed elements after it are
                            // no longer read as colours.
                            schemeName = string.Empty;
                        }
                        else
                        {
                            SkipNode(reader);
                        }
                        break;

                    default:
                        SkipNode(reader);
                        break;
                }
            }
        }

        /// <summary>
        /// Rebuilds the book's fonts, number formats and cell formats from styles.xml. Fonts, fills
        /// and borders are collected into local lists in document order, and each xf copies from
        /// them by index. A count attribute on "sellaRexXfs" or cellXfs decides where following xf
        /// entries go: the first only feeds defaultStyle, the second is appended to CellFormats,
        /// whose order gives each cell's s index. A custom indexed palette is applied when its list
        /// closes.
        /// </summary>
        private void ReadStyles(XmlReader reader)
        {
            this.book.FontRecords.Clear();
            int xfCount = 0;
            List<ExcelFont> fonts = new List<ExcelFont>();
            List<SellaRex2> fills = new List<SellaRex2>();
            List<SellaRex2> borders = new List<SellaRex2>();
            this.book.CellFormats.Clear();
            List<Color> palette = new List<Color>();
            // Starts true, so xf entries met before any list header are handled as style entries.
            bool inStyleXfs = true;
            while (reader.Read())
            {
                string name = reader.Name;
                if (name.StartsWith("x:"))
                {
                    name = name.Substring(2);
                }
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (name)
                        {
                            case "numFmts":
                            case "fonts":
                            case "fills":
                            case "borders":
                            case "dxfs":
                                // List headers sit directly under the root; their counts are only
                                // validated, since entries are counted as they are read.
                                Check(reader.Depth == 1);
                                while (reader.MoveToNextAttribute())
                                {
                                    if (reader.Name == "count")
                                    {
                                        ParseInt(reader.Value);
                                    }
                                    else
                                    {
                                        SkipNode(reader);
                                    }
                                }
                                break;

                            // A custom number format replaces or adds the code for its id in
                            // FormatCodes; the id is narrowed to short, and a missing id or code
                            // fails the Check.
                            case "numFmt":
                            {
                                int formatId = -1;
                                string formatCode = null;
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "numFmtId":
                                            formatId = ParseInt(reader.Value);
                                            break;
                                        case "formatCode":
                                            formatCode = reader.Value;
                                            break;
                                        default:
                                            SkipNode(reader);
                                            break;
                                    }
                                }
                                Check((formatId >= 0) && (formatCode != null));
                                if (this.book.FormatCodes.ContainsKey((short) formatId))
                                {
                                    this.book.FormatCodes[(short) formatId] = formatCode;
                                }
                                else
                                {
                                    this.book.FormatCodes.Add((short) formatId, formatCode);
                                }
                                break;
                            }

                            case "font":
                            {
                                ExcelFont font = this.ReadFont(reader);
                                // The first font of the list also becomes the book's DefaultFont,
                                // which defaultStyle below is compared against.
                                if (fonts.Count == 0)
                                {
                                    this.book.DefaultFont(font.ToFont());
                                }
                                fonts.Add(font);
                                break;
                            }

                            case "fill":
                                // Fills and borders are accepted at depth 2 or 3.
                                Check((reader.Depth == 2) || (reader.Depth == 3));
                                fills.Add(this.ReadFill(reader));
                                break;

                            case "border":
                                Check((reader.Depth == 2) || (reader.Depth == 3));
                                borders.Add(this.ReadBorder(reader));
                                break;

                            case "sellaRexXfs":
                                while (reader.MoveToNextAttribute())
                                {
                                    if (reader.Name == "count")
                                    {
                                        // Only a count attribute switches following xf entries to
                                        // style handling; a header without count leaves both
                                        // xfCount and the mode unchanged.
                                        xfCount = ParseInt(reader.Value);
                                        inStyleXfs = true;
                                    }
                                    else
                                    {
                                        SkipNode(reader);
                                    }
                                }
                                break;

                            case "cellXfs":
                                Check(reader.Depth == 1);
                                while (reader.MoveToNextAttribute())
                                {
                                    if (reader.Name == "count")
                                    {
                                        xfCount = ParseInt(reader.Value);
                                        inStyleXfs = false;
                                    }
                                    else
                                    {
                                        SkipNode(reader);
                                    }
                                }
                                break;

                            case "xf":
                            {
                                Check(reader.Depth == 2);
                                // xfCount only acts as an on/off switch: while it is zero or less,
                                // xf entries are ignored entirely.
                                if (xfCount <= 0)
                                {
                                    break;
                                }
                                // Read before the attribute loop, because afterwards the reader
                                // sits on an attribute.
                                bool isEmpty = reader.IsEmptyElement;
                                SellaRex2 style = new SellaRex2(this.book);
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "numFmtId":
                                        {
                                            int index = ParseInt(reader.Value);
                                            // Id 0 and ids absent from FormatCodes leave the
                                            // number format at its default.
                                            if ((index > 0) && this.book.FormatCodes.ContainsKey((short) index))
                                            {
                                                style.NumberFormat(this.book.FormatCodes[(short) index]);
                                            }
                                            break;
                                        }
                                        case "fontId":
                                        {
                                            int index = ParseInt(reader.Value);
                                            // A fontId outside the collected fonts is ignored and
                                            // the style keeps its own font.
                                            if ((index >= 0) && (index < fonts.Count))
                                            {
                                                style.cellFont = fonts[index];
                                            }
                                            break;
                                        }
                                        case "fillId":
                                        {
                                            int index = ParseInt(reader.Value);
                                            // fillId 0 and below are skipped; other ids must
                                            // exist. Colours equal to Color.Transparent are not
                                            // copied, while the fill pattern always is.
                                            if (index <= 0)
                                            {
                                                break;
                                            }
                                            Check(index < fills.Count);
                                            SellaRex2 fill = fills[index];
                                            if (fill.BackColor() != Color.Transparent)
                                            {
                                                style.BackColor(fill.BackColor());
                                            }
                                            if (fill.ForeColor() != Color.Transparent)
                                            {
                                                style.ForeColor(fill.ForeColor());
                                            }
                                            style.FillPattern(fill.FillPattern());
                                            break;
                                        }
                                        case "borderId":
                                        {
                                            int index = ParseInt(reader.Value);
                                            // Unlike fontId, an out-of-range borderId fails the
                                            // Check; all eleven border properties are then copied
                                            // from the collected border.
                                            Check((index >= 0) && (index < borders.Count));
                                            SellaRex2 border = borders[index];
                                            style.LeftBorderStyle(border.LeftBorderStyle());
                                            style.RightBorderStyle(border.RightBorderStyle());
                                            style.TopBorderStyle(border.TopBorderStyle());
                                            style.BottomBorderStyle(border.BottomBorderStyle());
                                            style.LeftBorderColor(border.LeftBorderColor());
                                            style.RightBorderColor(border.RightBorderColor());
                                            style.TopBorderColor(border.TopBorderColor());
                                            style.BottomBorderColor(border.BottomBorderColor());
                                            style.DiagonalDirection(border.DiagonalDirection());
                                            style.DiagonalBorderStyle(border.DiagonalBorderStyle());
                                            style.DiagonalBorderColor(border.DiagonalBorderColor());
                                            break;
                                        }
                                        default:
                                            SkipNode(reader);
                                            break;
                                    }
                                }
                                // Children such as alignment and protection are read only for
                                // non-empty xf elements; ReadCellFormatDetails stops at the xf end
                                // tag.
                                if (!isEmpty)
                                {
                                    ReadCellFormatDetails(reader, style);
                                }
                                // For a style xf, defaultStyle is rebuilt as a fresh format with
                                // the default font and replaced by this xf only when the two
                                // differ and the xf's font equals the default font; because it is
                                // rebuilt every time, only the last style xf decides the result.
                                // Style xfs never reach CellFormats.
                                if (inStyleXfs)
                                {
                                    this.defaultStyle = new SellaRex2(this.book);
                                    this.defaultStyle.Font(this.book.DefaultFont());
                                    if (!this.defaultStyle.Equals(style) && style.Font().Equals(this.book.DefaultFont()))
                                    {
                                        this.defaultStyle = style;
                                    }
                                    break;
                                }
                                // Cell xfs are appended in order, so the n-th cellXfs entry is
                                // CellFormats[n].
                                this.book.CellFormats.Add(style);
                                break;
                            }

                            case "colors":
                                Check(reader.Depth == 1);
                                break;

                            case "indexedColors":
                                Check(reader.Depth == 2);
                                break;

                            case "rgbColor":
                                Check(reader.Depth == 3);
                                while (reader.MoveToNextAttribute())
                                {
                                    if (reader.Name == "rgb")
                                    {
                                        // rgb is parsed as 32-bit ARGB hex: "FF112233" gives alpha
                                        // 0xFF, red 0x11, green 0x22, blue 0x33. ParseInt narrows
                                        // to int, so high-alpha values are negative, but the byte
                                        // casts after the shifts still keep the right eight bits.
                                        int value = ParseInt(reader.Value, 0x10);
                                        palette.Add(Color.FromArgb((byte) (value >> 24), (byte) ((value & 16711680) >> 16), (byte) ((value & 65280) >> 8), (byte) (value & 0xff)));
                                    }
                                    else
                                    {
                                        SkipNode(reader);
                                    }
                                }
                                break;

                            case "dxf":
                            {
                                // Each dxf becomes a ConditionalFormatRule whose three format
                                // slots are filled by ReadDifferentialFormat; its position in
                                // differentialFormats is the dxfId that rules refer to.
                                ConditionalFormatRule rule = new ConditionalFormatRule();
                                this.ReadDifferentialFormat(reader, rule);
                                this.differentialFormats.Add(rule);
                                break;
                            }

                            default:
                                // Unknown elements are passed over; SkipNode has an empty body, so
                                // the loop simply continues with the next node.
                                SkipNode(reader);
                                while (reader.MoveToNextAttribute())
                                {
                                    SkipNode(reader);
                                }
                                break;
                        }
                        break;

                    case XmlNodeType.EndElement:
                        // The collected palette is applied once its list closes, with true as
                        // ApplyPalette's second argument.
                        if (name == "indexedColors")
                        {
                            this.book.ApplyPalette(palette.ToArray(), true);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Reads workbook.xml: view settings, the sheet list, defined names, the 1904 date flag and
        /// calculation settings. Sheets are created in document order; each sheet's r:id is looked
        /// up in the "workbook" relationships, and only targets containing "worksheets" produce a
        /// worksheet, whose code name is the target's file name without extension. The first and
        /// active tab are applied after the whole part is read.
        /// </summary>
        private void ReadWorkbook(XmlReader reader)
        {
            int firstSheet = 0;
            int activeTab = 0;
            while (reader.Read())
            {
                string name = reader.Name;
                if (name.StartsWith("x:"))
                {
                    name = name.Substring(2);
                }
                // Only start tags are handled; text, end tags and other nodes are passed over.
                if (reader.NodeType != XmlNodeType.Element)
                {
                    SkipNode(reader);
                    continue;
                }
                switch (name)
                {
                    case "bookViews":
                        Check(reader.Depth == 1);
                        break;

                    case "workbookView":
                        Check(reader.Depth == 2);
                        while (reader.MoveToNextAttribute())
                        {
                            switch (reader.Name)
                            {
                                case "firstSheet":
                                    firstSheet = ParseInt(reader.Value);
                                    break;
                                case "activeTab":
                                    activeTab = ParseInt(reader.Value);
                                    break;
                            }
                        }
                        break;

                    case "sheets":
                        Check(reader.Depth == 1);
                        // Sheets().g() is called when the sheet list starts, before any sheet
                        // element is turned into a Worksheet.
                        this.book.Sheets().g();
                        break;

                    case "sheet":
                    {
                        Check(reader.Depth == 2);
                        int relationId = -1;
                        bool visible = true;
                        string sheetName = string.Empty;
                        while (reader.MoveToNextAttribute())
                        {
                            switch (reader.Name)
                            {
                                case "name":
                                    sheetName = reader.Value;
                                    break;
                                case "sheetId":
                                    ParseInt(reader.Value);
                                    break;
                                case "state":
                                    if (reader.Value.Equals("hidden"))
                                    {
                                        visible = false;
                                    }
                                    break;
                                case "r:id":
                                    if (reader.Value.StartsWith("rId"))
                                    {
                                        // Only ids of the form "rId<number>" are accepted; any
                                        // other form leaves relationId at -1 and the sheet element
                                        // is ignored.
                                        relationId = ParseInt(reader.Value.Substring(3));
                                    }
                                    break;
                                default:
                                    SkipNode(reader);
                                    break;
                            }
                        }
                        if (relationId == -1)
                        {
                            break;
                        }
                        // The "workbook" key always exists after ReadPackageParts; an id missing
                        // from its map drops the sheet without error.
                        Dictionary<int, string> targets = this.relationships["workbook"];
                        if (!targets.ContainsKey(relationId))
                        {
                            break;
                        }
                        string target = targets[relationId];
                        // The code name is the text after "worksheets/" up to the first dot; 11 is
                        // the length of "worksheets" plus the slash, so "worksheets/sheet2.xml"
                        // gives "sheet2". LoadSheet turns that name back into the part path. The
                        // Worksheet itself comes from Sheets().f().
                        int position = target.IndexOf("worksheets");
                        if (position >= 0)
                        {
                            Worksheet sheet = this.book.Sheets().f();
                            // An empty name keeps whatever name the new sheet already has. Only
                            // state="hidden" hides a sheet; any other state leaves it visible.
                            if (sheetName != string.Empty)
                            {
                                sheet.Name(sheetName);
                            }
                            sheet.Visible(visible);
                            sheet.CodeName(target.Substring(position + 11).Split(new char[] { '.' })[0]);
                        }
                        break;
                    }

                    case "definedNames":
                        Check(reader.Depth == 1);
                        this.book.DefinedNames().Clear();
                        break;

                    // A defined name is kept only when NamedRange.BuiltInCode returns a non-zero
                    // code for it and its formula text parses into at least one area; anything
                    // else is dropped without error. localSheetId is zero-based in the file and
                    // stored plus one, so localSheetId 0 gives SheetIndex 1 and a workbook-level
                    // name keeps 0.
                    case "definedName":
                    {
                        Check(reader.Depth == 2);
                        int sheetIndex = 0;
                        bool hidden = false;
                        string rangeName = string.Empty;
                        string comment = string.Empty;
                        while (reader.MoveToNextAttribute())
                        {
                            switch (reader.Name)
                            {
                                case "name":
                                    rangeName = reader.Value;
                                    break;
                                case "comment":
                                    comment = reader.Value;
                                    break;
                                case "hidden":
                                    hidden = ParseInt(reader.Value) == 1;
                                    break;
                                case "localSheetId":
                                    sheetIndex = 1 + ParseInt(reader.Value);
                                    break;
                                default:
                                    SkipNode(reader);
                                    break;
                            }
                        }
                        if (rangeName.Length <= 0)
                        {
                            break;
                        }
                        // Moves from the start tag to the formula text node; reader.Value below is
                        // that text.
                        Check(reader.Read());
                        if (NamedRange.BuiltInCode(rangeName) == 0)
                        {
                            break;
                        }
                        CellRange4[] areas = null;
                        try
                        {
                            // Parse failures are swallowed and treated as having no areas.
                            areas = NamedRange.FromTokens(CellFormula.ParseText(this.book, reader.Value, FormulaKind.TopLevelMode));
                        }
                        catch (Exception)
                        {
                            areas = null;
                        }
                        if ((areas == null) || (areas.Length <= 0))
                        {
                            break;
                        }
                        // AddWithAreas can return null, in which case sheet index, hidden flag and
                        // comment are not applied.
                        NamedRange range = this.book.DefinedNames().AddWithAreas(rangeName, areas);
                        if (range == null)
                        {
                            break;
                        }
                        range.SheetIndex(sheetIndex);
                        if (hidden)
                        {
                            // Hidden names get bit 1 of their flags set, keeping the other bits.
                            range.Flags((NameFlags) (short) ((short) range.Flags() | 1));
                        }
                        if (comment.Length > 0)
                        {
                            range.Comment(comment);
                        }
                        break;
                    }

                    case "workbookPr":
                        Check(reader.Depth == 1);
                        // Only the exact value "1" selects the 1904 date system; ReadSheetData
                        // uses this flag when turning date-formatted numbers into DateTime values.
                        this.book.Uses1904DateSystem = reader.GetAttribute("date1904") == "1";
                        break;

                    case "calcPr":
                        while (reader.MoveToNextAttribute())
                        {
                            switch (reader.Name)
                            {
                                case "calcId":
                                    break;

                                // fullCalcOnLoad and calcMode both set CalcMode; when both are
                                // present the one later in the attribute list wins. Words map to
                                // CalcMode a, b or c; fullCalcOnLoad also accepts "true", "false"
                                // and a bare number cast to CalcMode, while calcMode passes over
                                // unknown words.
                                case "fullCalcOnLoad":
                                    switch (reader.Value)
                                    {
                                        case "false":
                                        case "manual":
                                            this.book.CalcMode(CalcMode.a);
                                            break;
                                        case "true":
                                        case "auto":
                                            this.book.CalcMode(CalcMode.b);
                                            break;
                                        case "autoNoTable":
                                            this.book.CalcMode(CalcMode.c);
                                            break;
                                        default:
                                            this.book.CalcMode((CalcMode) ParseInt(reader.Value));
                                            break;
                                    }
                                    break;

                                case "calcMode":
                                    switch (reader.Value)
                                    {
                                        case "manual":
                                            this.book.CalcMode(CalcMode.a);
                                            break;
                                        case "auto":
                                            this.book.CalcMode(CalcMode.b);
                                            break;
                                        case "autoNoTable":
                                            this.book.CalcMode(CalcMode.c);
                                            break;
                                        default:
                                            SkipNode(reader);
                                            break;
                                    }
                                    break;

                                default:
                                    SkipNode(reader);
                                    break;
                            }
                        }
                        break;

                    default:
                        SkipNode(reader);
                        while (reader.MoveToNextAttribute())
                        {
                            SkipNode(reader);
                        }
                        break;
                }
            }
            // Tabs are applied only when activeTab is above zero; with activeTab 0 the firstSheet
            // value is not applied either.
            if (activeTab > 0)
            {
                this.book.Sheets().a(firstSheet);
                this.book.Sheets().d(activeTab);
            }
        }

        /// <summary>
        /// Reads one worksheet part into the sheet and returns the file names of the drawing parts
        /// it refers to, for LoadSheet to read next. Several elements only set a flag so that the
        /// next Text node goes to the right setter: header and footer text, conditional-format
        /// formulas and extension sqref lists. Conditional formatting is built across start tags
        /// and added to the sheet when its end tag arrives.
        /// </summary>
        private List<string> ReadWorksheet(XmlReader reader, Worksheet sheet)
        {
            PageSetup pageSetup = sheet.FormatSettings();
            bool defaultGridColor = false;
            bool inFormula = false;
            bool inSqref = false;
            bool inOddHeader = false;
            bool inOddFooter = false;
            bool inEvenHeader = false;
            bool inEvenFooter = false;
            bool inFirstHeader = false;
            bool inFirstFooter = false;
            int columnWidth = -1;
            int rowBreakCount = 0;
            int columnBreakCount = 0;
            Color noColor = Color.FromArgb(0, 0xff, 0xff, 0xff);
            List<string> drawings = new List<string>();
            sheet.PrintAreas().d();
            string activePane = string.Empty;
            CellRange4 activeCell = null;
            int activeCellId = 0;
            ConditionalFormatting formatting = null;
            ConditionalFormatRule rule = null;
            // Style indexes in the sheet's s attributes are positions in this list, which keeps
            // the book's CellFormats that are not styles, in their original order.
            List<SellaRex2> sellaRexs = new List<SellaRex2>();
            foreach (SellaRex2 style in sheet.Book().CellFormats)
            {
                if (!style.IsStyle())
                {
                    sellaRexs.Add(style);
                }
            }
            while (reader.Read())
            {
                string name = reader.Name;
                if (name.StartsWith("x:"))
                {
                    name = name.Substring(2);
                }
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (name)
                        {
                            case "worksheet":
                            case "dimension":
                            case "mergeCells":
                            case "hyperlinks":
                            case "extLst":
                            case "ext":
                            case "phoneticPr":
                            case "oleObjects":
                            case "oleObject":
                            case "sheetPr":
                                break;

                            case "outlinePr":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "summaryBelow":
                                            // summaryBelow and summaryRight are passed to
                                            // SetPrintGridlines and SetPrintHeadings; only "1"
                                            // counts as true.
                                            pageSetup.SetPrintGridlines(reader.Value.Equals("1"));
                                            break;
                                        case "summaryRight":
                                            pageSetup.SetPrintHeadings(reader.Value.Equals("1"));
                                            break;
                                    }
                                }
                                break;

                            case "pageSetUpPr":
                                while (reader.MoveToNextAttribute())
                                {
                                    if (reader.Name == "fitToPage")
                                    {
                                        // fitToPage="0" passes true to SetDirty and any other
                                        // value false; fitToWidth and fitToHeight under pageSetup
                                        // later pass true again.
                                        pageSetup.SetDirty(reader.Value.Equals("0"));
                                    }
                                }
                                break;

                            case "tabColor":
                                // An auto tab colour resolves to noColor, transparent white.
                                sheet.CustomTabColor(this.ReadColor(reader, noColor));
                                break;

                            case "sheetViews":
                                Check(reader.Depth == 1);
                                break;

                            case "sheetView":
                                Check(reader.Depth == 2);
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        // These settings are only ever switched off here, and only
                                        // by the exact value "0": showZeros calls
                                        // ShowColumnHeaders(false), showGridLines
                                        // ShowGridlines(false) and showRowColHeaders
                                        // ShowRowHeaders(false).
                                        case "showZeros":
                                            if (reader.Value.Equals("0"))
                                            {
                                                sheet.ShowColumnHeaders(false);
                                            }
                                            break;
                                        case "showGridLines":
                                            if (reader.Value.Equals("0"))
                                            {
                                                sheet.ShowGridlines(false);
                                            }
                                            break;
                                        case "showRowColHeaders":
                                            if (reader.Value.Equals("0"))
                                            {
                                                sheet.ShowRowHeaders(false);
                                            }
                                            break;
                                        case "zoomScale":
                                            sheet.Zoom(ParseInt(reader.Value));
                                            break;
                                    }
                                }
                                break;

                            // defaultGridColor and colorId form a pair: a defaultGridColor element
                            // whose value parses to 0 arms the flag, and the next colorId element
                            // sets the tab colour from the book's indexed palette and disarms it.
                            case "defaultGridColor":
                                if (ParseInt(reader.Value) == 0)
                                {
                                    defaultGridColor = true;
                                }
                                break;

                            case "colorId":
                                if (defaultGridColor)
                                {
                                    sheet.TabColor(sheet.Book().IndexToColor(ParseInt(reader.Value)));
                                    defaultGridColor = false;
                                }
                                break;

                            // Attributes are handled in document order, so activeCell must precede
                            // sqref for the active range to be found, and pane must precede sqref
                            // for the pane test. Each space-separated sqref range is added to
                            // PrintAreas unless a range with the same text is already there; when
                            // the added range equals the active cell, activeCellId takes
                            // PrintAreas().b() from just before the add.
                            case "selection":
                            {
                                string pane = string.Empty;
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "activeCell":
                                            // activeCell is kept as a CellRange4 so it can be
                                            // compared by text with each sqref range.
                                            activeCell = new CellRange4(sheet, reader.Value);
                                            break;
                                        case "activeCellId":
                                            activeCellId = ParseInt(reader.Value);
                                            break;
                                        case "pane":
                                            pane = reader.Value;
                                            break;
                                        case "sqref":
                                        {
                                            string[] references = reader.Value.Split(new char[] { ' ' });
                                            foreach (string reference in references)
                                            {
                                                bool found = false;
                                                CellRange4 range = new CellRange4(sheet, reference);
                                                foreach (object existing in sheet.PrintAreas())
                                                {
                                                    if (range.ToString().Equals(existing.ToString()))
                                                    {
                                                        found = true;
                                                        break;
                                                    }
                                                }
                                                if (!found)
                                                {
                                                    if ((activeCell != null) && activeCell.ToString().Equals(range.ToString()))
                                                    {
                                                        activeCellId = sheet.PrintAreas().b();
                                                    }
                                                    sheet.PrintAreas().d(range);
                                                }
                                            }
                                            // The active id is applied only for the pane named by
                                            // the pane element's activePane, or when the selection
                                            // names no pane.
                                            if ((pane == string.Empty) || pane.Equals(activePane))
                                            {
                                                if (activeCellId > 0)
                                                {
                                                    sheet.PrintAreas().b(activeCellId);
                                                }
                                            }
                                            break;
                                        }
                                    }
                                }
                                break;
                            }

                            // Split positions default to the current values from Columns().f() and
                            // Rows().f(); state="frozen" applies whatever xSplit and ySplit were
                            // read before the state attribute, so a split given after state is not
                            // applied.
                            case "pane":
                            {
                                Check(reader.Depth == 3);
                                int xSplit = sheet.Columns().f();
                                int ySplit = sheet.Rows().f();
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "topLeftCell":
                                            break;
                                        case "xSplit":
                                            xSplit = ParseInt(reader.Value);
                                            break;
                                        case "ySplit":
                                            ySplit = ParseInt(reader.Value);
                                            break;
                                        case "activePane":
                                            activePane = reader.Value;
                                            break;
                                        case "state":
                                            if (reader.Value.Equals("frozen"))
                                            {
                                                sheet.Columns().a(xSplit);
                                                sheet.Rows().a(ySplit);
                                            }
                                            break;
                                        default:
                                            SkipNode(reader);
                                            break;
                                    }
                                }
                                break;
                            }

                            case "sheetFormatPr":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "defaultColWidth":
                                            // Widths are in characters, scaled by the book's
                                            // DefaultCharWidth and truncated: if that returned 7,
                                            // defaultColWidth 8.5 would give 59.
                                            sheet.DefaultColumnWidth((int) (this.book.DefaultCharWidth() * ParseDouble(reader.Value)));
                                            break;
                                        case "defaultRowHeight":
                                            // Heights are multiplied by 20 and narrowed to ushort:
                                            // defaultRowHeight 15 gives 300. LastColumnSetting is
                                            // reset to 0 here, so a customHeight attribute placed
                                            // before this one is undone.
                                            sheet.ColumnLimitValue = (ushort) (20.0 * ParseDouble(reader.Value));
                                            sheet.LastColumnSetting = 0;
                                            break;
                                        case "customHeight":
                                            // customHeight sets LastColumnSetting to 13, with bit
                                            // 0x1000 added for "1": customHeight="1" gives 0x100D.
                                            sheet.LastColumnSetting = 13;
                                            if (ParseInt(reader.Value) == 1)
                                            {
                                                sheet.LastColumnSetting |= 0x1000;
                                            }
                                            break;
                                        case "outlineLevelRow":
                                        case "outlineLevelCol":
                                            ParseInt(reader.Value);
                                            break;
                                        default:
                                            SkipNode(reader);
                                            break;
                                    }
                                }
                                break;

                            case "cols":
                                Check(reader.Depth == 1);
                                break;

                            // Column numbers in the file are 1-based and become 0-based here:
                            // min=2 max=4 covers columns 1 to 3. Every feature that is set
                            // requires a valid, non-reversed min and max and is applied to each
                            // column of the span, capped at index 18277.
                            case "col":
                            {
                                Check(reader.Depth == 2);
                                int first = -1;
                                int last = -1;
                                bool customWidth = false;
                                bool hidden = false;
                                SellaRex2 columnStyle = null;
                                int? outlineLevel = null;
                                bool collapsed = false;
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "min":
                                            first = ParseInt(reader.Value) - 1;
                                            break;
                                        case "max":
                                            last = ParseInt(reader.Value) - 1;
                                            break;
                                        case "hidden":
                                            // hidden accepts "true" or "1" in any case.
                                            hidden = reader.Value.ToLower().Equals("true") || reader.Value.ToLower().Equals("1");
                                            break;
                                        case "style":
                                        {
                                            int styleIndex = ParseInt(reader.Value);
                                            // A style index must exist in the non-style format
                                            // list, otherwise the Check fails.
                                            Check((styleIndex >= 0) && (styleIndex < sellaRexs.Count));
                                            columnStyle = sellaRexs[styleIndex];
                                            break;
                                        }
                                        case "width":
                                            // columnWidth lives outside the loop, so a col with
                                            // customWidth but no width reuses the previous col's
                                            // width, or -1 before any width was read. Width is
                                            // rounded: if DefaultCharWidth returned 7, width 8.43
                                            // would give 59.
                                            columnWidth = (int) Math.Round(this.book.DefaultCharWidth() * ParseDouble(reader.Value));
                                            break;
                                        case "customWidth":
                                            customWidth = reader.Value.ToLower().Equals("true") || reader.Value.ToLower().Equals("1");
                                            break;
                                        case "outlineLevel":
                                            outlineLevel = ParseInt(reader.Value);
                                            break;
                                        case "collapsed":
                                            collapsed = ParseInt(reader.Value) == 1;
                                            break;
                                        default:
                                            SkipNode(reader);
                                            break;
                                    }
                                }
                                if (hidden)
                                {
                                    Check((first > -1) && (last > -1) && !(first > last));
                                    for (int index = first; index <= Math.Min(18277, last); index++)
                                    {
                                        Column2 column = sheet.Columns().b(index);
                                        // This loop only runs for hidden columns, so c receives
                                        // false for each.
                                        column.c(!hidden);
                                    }
                                }
                                if (columnStyle != null)
                                {
                                    Check((first > -1) && (last > -1) && !(first > last));
                                    for (int index = first; index <= Math.Min(18277, last); index++)
                                    {
                                        Column2 column = sheet.Columns().b(index);
                                        column.format = columnStyle;
                                    }
                                }
                                if (customWidth)
                                {
                                    Check((first > -1) && (last > -1) && !(first > last));
                                    for (int index = first; index <= Math.Min(18277, last); index++)
                                    {
                                        Column2 column = sheet.Columns().b(index);
                                        column.b(columnWidth);
                                    }
                                }
                                if (outlineLevel.HasValue)
                                {
                                    Check((first > -1) && (last > -1) && !(first > last));
                                    for (int index = first; index <= Math.Min(18277, last); index++)
                                    {
                                        Column2 column = sheet.Columns().b(index);
                                        column.a(outlineLevel.Value);
                                    }
                                }
                                if (collapsed)
                                {
                                    Check((first > -1) && (last > -1) && !(first > last));
                                    for (int index = first; index <= Math.Min(18277, last); index++)
                                    {
                                        Column2 column = sheet.Columns().b(index);
                                        column.a(collapsed);
                                    }
                                }
                                break;
                            }

                            case "sheetData":
                                // ReadSheetData consumes everything up to the end of sheetData, so
                                // the cells never reach this switch.
                                this.ReadSheetData(reader, sheet, sellaRexs);
                                break;

                            case "sheetProtection":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "objects":
                                        case "scenarios":
                                            break;
                                        case "sheet":
                                            // sheet="1" passes true to IsSaved; any other value
                                            // passes false.
                                            sheet.IsSaved(reader.Value.Equals("1"));
                                            break;
                                        default:
                                            SkipNode(reader);
                                            break;
                                    }
                                }
                                break;

                            case "mergeCell":
                                while (reader.MoveToNextAttribute())
                                {
                                    if (reader.Name == "ref")
                                    {
                                        // A merge reference must have exactly two parts, so a
                                        // single cell such as "A1" fails the Check. Both ends are
                                        // parsed separately, and CellRange4 takes the first and
                                        // last row before the first and last column.
                                        string[] parts = reader.Value.Split(new char[] { ':' });
                                        Check(parts.Length == 2);
                                        int firstRow;
                                        int firstColumn;
                                        int lastRow;
                                        int lastColumn;
                                        ParseCellRef(parts[0].Trim(), out firstRow, out firstColumn);
                                        ParseCellRef(parts[1].Trim(), out lastRow, out lastColumn);
                                        CellRange4 merge = new CellRange4(firstRow, lastRow, firstColumn, lastColumn);
                                        sheet.Merges().d(merge);
                                    }
                                    else
                                    {
                                        SkipNode(reader);
                                    }
                                }
                                break;

                            // A hyperlink writes its target into every cell of its ref range
                            // through Text, replacing what the cell showed. A relationship id is
                            // resolved through the sheet's relationships and needs a valid ref; a
                            // location is written the same way, and when both are present the
                            // location is written last and is what remains.
                            case "hyperlink":
                            {
                                int relationId = -1;
                                string location = string.Empty;
                                int row = -1;
                                int column = -1;
                                int rowCount = 0;
                                int columnCount = 0;
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "display":
                                            break;
                                        case "ref":
                                            ParseCellRange(reader.Value, out row, out column, out rowCount, out columnCount);
                                            break;
                                        case "r:id":
                                            // r:id is cut after its first three characters: "rId4"
                                            // gives 4.
                                            relationId = ParseInt(reader.Value.Substring(3));
                                            break;
                                        case "location":
                                            location = reader.Value;
                                            break;
                                        default:
                                            SkipNode(reader);
                                            break;
                                    }
                                }
                                if (relationId != -1)
                                {
                                    Check((row >= 0) && (column >= 0) && (rowCount > 0) && (columnCount > 0));
                                    // b(sheet) gives the sheet's position; one is added to rebuild
                                    // the "sheetN" key LoadSheet uses when there is no code name.
                                    int sheetNumber = 1 + this.book.Sheets().b(sheet);
                                    // The dictionary indexer throws KeyNotFoundException when the
                                    // sheet has no relationship part, before the null test in the
                                    // Check below is reached.
                                    Dictionary<int, string> targets = this.relationships[string.IsNullOrEmpty(sheet.CodeName()) ? ("sheet" + sheetNumber.ToString()) : sheet.CodeName()];
                                    Check((targets != null) && targets.ContainsKey(relationId));
                                    for (int rowOffset = 0; rowOffset < rowCount; rowOffset++)
                                    {
                                        for (int columnOffset = 0; columnOffset < columnCount; columnOffset++)
                                        {
                                            sheet.EnsureCell(row + rowOffset, column + columnOffset).Text(targets[relationId]);
                                        }
                                    }
                                }
                                if (!string.IsNullOrEmpty(location))
                                {
                                    Check((row >= 0) && (column >= 0) && (rowCount > 0) && (columnCount > 0));
                                    for (int rowOffset = 0; rowOffset < rowCount; rowOffset++)
                                    {
                                        for (int columnOffset = 0; columnOffset < columnCount; columnOffset++)
                                        {
                                            sheet.EnsureCell(row + rowOffset, column + columnOffset).Text(location);
                                        }
                                    }
                                }
                                break;
                            }

                            // Starts a new formatting block; its sqref may list several
                            // space-separated ranges, each stored as a CellRange3.
                            case "conditionalFormatting":
                                formatting = new ConditionalFormatting();
                                while (reader.MoveToNextAttribute())
                                {
                                    if (reader.Name == "sqref")
                                    {
                                        string[] references = reader.Value.Split(new char[] { ' ' });
                                        foreach (string reference in references)
                                        {
                                            CellRange3 range = new CellRange3(reference);
                                            formatting.Ranges().Add(range);
                                        }
                                    }
                                    else
                                    {
                                        SkipNode(reader);
                                    }
                                }
                                break;

                            // A rule needs an open formatting block. After its attributes, the
                            // percent and bottom flags override the type: both give type 10,
                            // percent alone 8, bottom alone 9. A rule whose final type is Unknown
                            // is not added, but it stays in rule, so following formula text still
                            // lands on it.
                            case "cfRule":
                            {
                                Check(formatting != null);
                                rule = new ConditionalFormatRule();
                                bool percent = false;
                                bool bottom = false;
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "type":
                                            this.ReadRuleType(reader, rule);
                                            break;
                                        case "dxfId":
                                        {
                                            int index = ParseInt(reader.Value);
                                            // dxfId values outside differentialFormats are
                                            // ignored. The three slots are copied slot for slot,
                                            // matching the pairing ReadDifferentialFormat used to
                                            // fill them.
                                            if ((index < 0) || (index >= this.differentialFormats.Count))
                                            {
                                                break;
                                            }
                                            rule.SetBorderFormat(this.differentialFormats[index].BorderFormat());
                                            rule.SetPatternFormat(this.differentialFormats[index].PatternFormat());
                                            rule.SetFontFormat(this.differentialFormats[index].FontFormat());
                                            break;
                                        }
                                        case "priority":
                                            rule.SetPriority(ParseInt(reader.Value));
                                            break;
                                        case "operator":
                                            this.ReadRuleOperator(reader, rule);
                                            break;
                                        case "percent":
                                            percent = ParseInt(reader.Value) == 1;
                                            break;
                                        case "bottom":
                                            bottom = ParseInt(reader.Value) == 1;
                                            break;
                                        case "aboveAverage":
                                            // aboveAverage="0" sets type 12; other values leave
                                            // the type from the type attribute.
                                            if (ParseInt(reader.Value) == 0)
                                            {
                                                rule.SetType((XLConditionalFormattingType) 12);
                                            }
                                            break;
                                        case "timePeriod":
                                        case "text":
                                        case "rank":
                                            // timePeriod, text and rank share the rule's single
                                            // value; the last of them in the attribute list wins.
                                            rule.SetValue(reader.Value);
                                            break;
                                        default:
                                            SkipNode(reader);
                                            break;
                                    }
                                }
                                if (percent && bottom)
                                {
                                    rule.SetType((XLConditionalFormattingType) 10);
                                }
                                else if (percent)
                                {
                                    rule.SetType((XLConditionalFormattingType) 8);
                                }
                                else if (bottom)
                                {
                                    rule.SetType((XLConditionalFormattingType) 9);
                                }
                                if (rule.Type() == XLConditionalFormattingType.Unknown)
                                {
                                    break;
                                }
                                formatting.Rules().Add(rule);
                                break;
                            }

                            case "formula":
                                // Formula text needs a current rule; the flag routes the next Text
                                // node into it.
                                Check(rule != null);
                                inFormula = true;
                                break;

                            // Names with the x14 and xm prefixes are matched in full, since only
                            // "x:" is stripped.
                            case "x14:conditionalFormattings":
                                formatting = new ConditionalFormatting();
                                break;

                            // An x14:cfRule requires a rule already in hand and changes that same
                            // object: endsWith sets type 2, cellIs type 1, and priority and
                            // operator are applied again.
                            case "x14:cfRule":
                                Check(rule != null);
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "id":
                                            break;
                                        case "type":
                                            if (reader.Value.Equals("endsWith"))
                                            {
                                                rule.SetType((XLConditionalFormattingType) 2);
                                            }
                                            else if (reader.Value.Equals("cellIs"))
                                            {
                                                rule.SetType((XLConditionalFormattingType) 1);
                                            }
                                            break;
                                        case "priority":
                                            rule.SetPriority(ParseInt(reader.Value));
                                            break;
                                        case "operator":
                                            this.ReadRuleOperator(reader, rule);
                                            break;
                                        default:
                                            SkipNode(reader);
                                            break;
                                    }
                                }
                                break;

                            case "x14:dxf":
                                Check(rule != null);
                                this.ReadDifferentialFormat(reader, rule);
                                break;

                            case "xm:f":
                                inFormula = true;
                                break;

                            case "xm:sqref":
                                inSqref = true;
                                break;

                            case "pageMargins":
                                // Only sheet-level margins at depth 1 are used; FormatSettings is
                                // fetched again before setting them.
                                if (reader.Depth != 1)
                                {
                                    break;
                                }
                                pageSetup = sheet.FormatSettings();
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "left":
                                            pageSetup.SetLeftMargin(ParseDouble(reader.Value));
                                            break;
                                        case "right":
                                            pageSetup.SetRightMargin(ParseDouble(reader.Value));
                                            break;
                                        case "top":
                                            pageSetup.SetTopMargin(ParseDouble(reader.Value));
                                            break;
                                        case "bottom":
                                            pageSetup.SetBottomMargin(ParseDouble(reader.Value));
                                            break;
                                        case "header":
                                            pageSetup.SetHeaderMargin(ParseDouble(reader.Value));
                                            break;
                                        case "footer":
                                            pageSetup.SetFooterMargin(ParseDouble(reader.Value));
                                            break;
                                        default:
                                            SkipNode(reader);
                                            break;
                                    }
                                }
                                break;

                            // Each flag here can only be switched on, by the value 1:
                            // horizontalCentered calls SetCenterHorizontally, verticalCentered
                            // SetCenterVertically, headings SetDraft and gridLines
                            // SetBlackAndWhite.
                            case "printOptions":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "horizontalCentered":
                                            if (ParseInt(reader.Value) == 1)
                                            {
                                                pageSetup.SetCenterHorizontally(true);
                                            }
                                            break;
                                        case "verticalCentered":
                                            if (ParseInt(reader.Value) == 1)
                                            {
                                                pageSetup.SetCenterVertically(true);
                                            }
                                            break;
                                        case "headings":
                                            if (ParseInt(reader.Value) == 1)
                                            {
                                                pageSetup.SetDraft(true);
                                            }
                                            break;
                                        case "gridLines":
                                            if (ParseInt(reader.Value) == 1)
                                            {
                                                pageSetup.SetBlackAndWhite(true);
                                            }
                                            break;
                                        default:
                                            SkipNode(reader);
                                            break;
                                    }
                                }
                                break;

                            case "pageSetup":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "paperSize":
                                            // paperSize is cast straight to
                                            // System.Drawing.Printing.PaperKind, so the number is
                                            // kept whether or not the enumeration names it.
                                            pageSetup.SetPaperKind((PaperKind) ParseInt(reader.Value));
                                            break;
                                        case "scale":
                                            pageSetup.SetScale(ParseInt(reader.Value));
                                            break;
                                        case "firstPageNumber":
                                            pageSetup.SetFirstPageNumber(ParseInt(reader.Value));
                                            break;
                                        case "fitToWidth":
                                            pageSetup.SetFitToWidth(ParseInt(reader.Value));
                                            // fitToWidth and fitToHeight each also pass true to
                                            // SetDirty.
                                            pageSetup.SetDirty(true);
                                            break;
                                        case "fitToHeight":
                                            pageSetup.SetFitToHeight(ParseInt(reader.Value));
                                            pageSetup.SetDirty(true);
                                            break;
                                        // portrait passes false and landscape true to
                                        // SetAutomaticSize; other values leave it unchanged.
                                        case "orientation":
                                            switch (reader.Value)
                                            {
                                                case "portrait":
                                                    pageSetup.SetAutomaticSize(false);
                                                    break;
                                                case "landscape":
                                                    pageSetup.SetAutomaticSize(true);
                                                    break;
                                            }
                                            break;
                                        // blackAndWhite="1" calls SetDraftQuality(true), draft="1"
                                        // calls SetBlackAndWhiteMode(true), and pageOrder passes
                                        // true to SetLandscape only for "overThenDown".
                                        case "blackAndWhite":
                                            if (ParseInt(reader.Value) == 1)
                                            {
                                                pageSetup.SetDraftQuality(true);
                                            }
                                            break;
                                        case "draft":
                                            if (ParseInt(reader.Value) == 1)
                                            {
                                                pageSetup.SetBlackAndWhiteMode(true);
                                            }
                                            break;
                                        case "pageOrder":
                                            pageSetup.SetLandscape(reader.Value == "overThenDown");
                                            break;
                                        case "copies":
                                            pageSetup.SetCopies(ParseInt(reader.Value));
                                            break;
                                        case "useFirstPageNumber":
                                        case "r:id":
                                            break;
                                        default:
                                            SkipNode(reader);
                                            break;
                                    }
                                }
                                break;

                            case "headerFooter":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        // differentOddEven and differentFirst are only validated
                                        // as integers.
                                        case "differentOddEven":
                                        case "differentFirst":
                                            ParseInt(reader.Value);
                                            break;
                                        case "scaleWithDoc":
                                            pageSetup.SetScaleWithDocument(ParseInt(reader.Value) == 1);
                                            break;
                                        case "alignWithMargins":
                                            pageSetup.SetAlignWithMargins(ParseInt(reader.Value) == 1);
                                            break;
                                        default:
                                            SkipNode(reader);
                                            break;
                                    }
                                }
                                break;

                            // Header and footer elements only set a flag, and the next Text node
                            // goes by it: oddHeader to SetHeader, oddFooter to SetFooter,
                            // evenHeader to SetHeaderLeft, evenFooter to SetHeaderCenter,
                            // firstHeader to SetFooterLeft and firstFooter to SetFooterCenter.
                            case "oddHeader":
                                inOddHeader = true;
                                break;

                            case "oddFooter":
                                inOddFooter = true;
                                break;

                            case "evenHeader":
                                inEvenHeader = true;
                                break;

                            case "evenFooter":
                                inEvenFooter = true;
                                break;

                            case "firstHeader":
                                inFirstHeader = true;
                                break;

                            case "firstFooter":
                                inFirstFooter = true;
                                break;

                            // Starts a row-break list; its count decides how many following brk
                            // entries are taken as row breaks.
                            case "rowBreaks":
                                rowBreakCount = 0;
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "manualBreakCount":
                                            break;
                                        case "count":
                                            rowBreakCount = ParseInt(reader.Value);
                                            break;
                                        default:
                                            SkipNode(reader);
                                            break;
                                    }
                                }
                                break;

                            case "colBreaks":
                                // Column breaks are counted separately and used only once the
                                // row-break count is exhausted.
                                columnBreakCount = 0;
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "manualBreakCount":
                                            break;
                                        case "count":
                                            columnBreakCount = ParseInt(reader.Value);
                                            break;
                                        default:
                                            SkipNode(reader);
                                            break;
                                    }
                                }
                                break;

                            // Break ids are stored minus one, and ids below 1 are ignored: id 5
                            // marks row or column 4. With rowBreaks count 2 and colBreaks count 1,
                            // the first two brk entries go to rows and the third to a column;
                            // entries beyond both counts are ignored.
                            case "brk":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "max":
                                        case "min":
                                            break;
                                        case "id":
                                        {
                                            int index = ParseInt(reader.Value) - 1;
                                            if (index < 0)
                                            {
                                                break;
                                            }
                                            if (rowBreakCount > 0)
                                            {
                                                sheet.Rows().b(index).b(true);
                                                rowBreakCount--;
                                            }
                                            else if (columnBreakCount > 0)
                                            {
                                                sheet.Columns().b(index).b(true);
                                                columnBreakCount--;
                                            }
                                            break;
                                        }
                                        default:
                                            SkipNode(reader);
                                            break;
                                    }
                                }
                                break;

                            // Each drawing reference is resolved through the sheet's relationships
                            // and reduced to a file name: a target "../drawings/drawing1.xml"
                            // yields "drawing1.xml", which LoadSheet joins to xl/drawings/.
                            case "legacyDrawingHF":
                            case "legacyDrawing":
                            case "drawing":
                                while (reader.MoveToNextAttribute())
                                {
                                    if (reader.Name == "r:id")
                                    {
                                        // r:id is cut after its first three characters, "rId2"
                                        // giving 2, and looked up under the same part name
                                        // LoadSheet used.
                                        int relationId = ParseInt(reader.Value.Substring(3));
                                        int sheetNumber = 1 + this.book.Sheets().b(sheet);
                                        Dictionary<int, string> targets = this.relationships[string.IsNullOrEmpty(sheet.CodeName()) ? ("sheet" + sheetNumber.ToString()) : sheet.CodeName()];
                                        Check((targets != null) && targets.ContainsKey(relationId));
                                        drawings.Add(Path.GetFileName(targets[relationId]));
                                    }
                                }
                                break;

                            default:
                                SkipNode(reader);
                                break;
                        }
                        break;

                    case XmlNodeType.EndElement:
                        // A formatting block reaches the sheet through PageSetup().Add only if at
                        // least one rule was added to it; the block is dropped otherwise.
                        if ((name == "conditionalFormatting") && (formatting != null))
                        {
                            if (formatting.Rules().Count > 0)
                            {
                                sheet.PageSetup().Add(formatting);
                            }
                            formatting = null;
                        }
                        break;

                    case XmlNodeType.Text:
                        // Each flag is cleared when its text is used. Header and footer flags are
                        // tested first, so an empty header element leaves its flag armed and the
                        // next Text node anywhere in the part is taken as that header.
                        if (inOddHeader)
                        {
                            pageSetup.SetHeader(reader.Value);
                            inOddHeader = false;
                        }
                        else if (inOddFooter)
                        {
                            pageSetup.SetFooter(reader.Value);
                            inOddFooter = false;
                        }
                        else if (inEvenHeader)
                        {
                            pageSetup.SetHeaderLeft(reader.Value);
                            inEvenHeader = false;
                        }
                        else if (inEvenFooter)
                        {
                            pageSetup.SetHeaderCenter(reader.Value);
                            inEvenFooter = false;
                        }
                        else if (inFirstHeader)
                        {
                            pageSetup.SetFooterLeft(reader.Value);
                            inFirstHeader = false;
                        }
                        else if (inFirstFooter)
                        {
                            pageSetup.SetFooterCenter(reader.Value);
                            inFirstFooter = false;
                        }
                        else if (inFormula)
                        {
                            if (rule != null)
                            {
                                // The first formula of a rule fills Formula1, any later one
                                // Formula2; text with no current rule is dropped.
                                if (string.IsNullOrEmpty(rule.Formula1()))
                                {
                                    rule.SetFormula1(reader.Value);
                                }
                                else
                                {
                                    rule.SetFormula2(reader.Value);
                                }
                            }
                            inFormula = false;
                        }
                        else if (inSqref)
                        {
                            // Extension sqref text is added to the current formatting block as one
                            // CellRange3 for the whole text.
                            if (formatting != null)
                            {
                                CellRange3 range = new CellRange3(reader.Value);
                                formatting.Ranges().Add(range);
                            }
                            inSqref = false;
                        }
                        break;
                }
            }
            return drawings;
        }

        /// <summary>
        /// Matches the attribute value against the XLConditionalFormattingType names ignoring case,
        /// so "cellIs" and "CELLIS" both give CellIs. A value with no match leaves the type at 255.
        /// </summary>
        private void ReadRuleType(XmlReader reader, ConditionalFormatRule rule)
        {
            Check(rule != null);
            rule.SetType((XLConditionalFormattingType) 255);
            foreach (XLConditionalFormattingType type in Enum.GetValues(typeof(XLConditionalFormattingType)))
            {
                if (type.ToString().ToLower().Equals(reader.Value.ToLower()))
                {
                    rule.SetType(type);
                    break;
                }
            }
        }

        /// <summary>
        /// Resets the operator to 0 and maps the value only when the rule's type is already CellIs,
        /// so the type attribute must come before operator for the operator to be kept. Matching
        /// ignores case.
        /// </summary>
        private void ReadRuleOperator(XmlReader reader, ConditionalFormatRule rule)
        {
            Check(rule != null);
            rule.SetOperatorType((XLConditionalFormattingOperator) 0);
            if (rule.Type() == XLConditionalFormattingType.CellIs)
            {
                foreach (XLConditionalFormattingOperator type in Enum.GetValues(typeof(XLConditionalFormattingOperator)))
                {
                    if (type.ToString().ToLower().Equals(reader.Value.ToLower()))
                    {
                        rule.SetOperatorType(type);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Fills a rule's three slots from a dxf element's children: font goes to SetBorderFormat,
        /// fill to SetPatternFormat and border to SetFontFormat; the dxfId copy in ReadWorksheet
        /// reads them back in the same pairing. Each child reader consumes its element up to its
        /// end tag. Returns at the first node whose depth is not below the dxf's own, which for a
        /// dxf with children is its end tag.
        /// </summary>
        private void ReadDifferentialFormat(XmlReader reader, ConditionalFormatRule rule)
        {
            int depth = reader.Depth;
            while (reader.Read())
            {
                string name = reader.Name;
                if (name.StartsWith("x:"))
                {
                    name = name.Substring(2);
                }
                if (reader.NodeType == XmlNodeType.Element)
                {
                    switch (name)
                    {
                        case "font":
                            rule.SetBorderFormat(this.ReadDxfFont(reader));
                            break;
                        case "fill":
                            rule.SetPatternFormat(this.ReadDxfFill(reader));
                            break;
                        case "border":
                            rule.SetFontFormat(this.ReadDxfBorder(reader));
                            break;
                    }
                }
                if (depth >= reader.Depth)
                {
                    return;
                }
            }
            // Reaching the end of input inside a dxf is a structural error.
            Check(false);
        }

        /// <summary>
        /// Reads a comments part into Comment2 objects on the sheet. Authors are collected from
        /// author elements in order, and each comment takes its author by authorId. Comment text is
        /// gathered from t elements, with rich runs recorded as in ReadSharedStrings, and handed to
        /// the comment's binding when its text element closes.
        /// </summary>
        private void ReadComments(XmlReader reader, Worksheet sheet)
        {
            int authorIndex = -1;
            int level = -1;
            Comment2 comment = null;
            List<string> authors = new List<string>();
            sheet.Shapes().d();
            RtfParser rich = null;
            bool preserveSpace = false;
            bool inText = false;
            StringBuilder text = new StringBuilder();
            while (reader.Read())
            {
                string name = reader.Name;
                if (name.StartsWith("x:"))
                {
                    name = name.Substring(2);
                }
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (name)
                        {
                            case "comments":
                                // level counts open comments elements; authors are only collected
                                // at level 0.
                                level++;
                                break;

                            case "authors":
                                Check((reader.Depth == 1) && (level == 0));
                                break;

                            case "author":
                                // Marks that the next Text node is the author at position
                                // authors.Count; the test in the Text case adds it and the end tag
                                // resets the marker.
                                authorIndex = authors.Count;
                                break;

                            case "comment":
                            {
                                // A comment without ref or authorId is skipped, and an authorId
                                // past the list gives an empty author. The new Comment2 gets the
                                // ref's row and column, the author and empty text, is passed to
                                // sheet.Shapes().d and is kept in comment for the text that
                                // follows.
                                authorIndex = -1;
                                CellAddress address = null;
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "ref":
                                            address = new CellAddress(reader.Value);
                                            break;
                                        case "authorId":
                                            authorIndex = ParseInt(reader.Value);
                                            break;
                                    }
                                }
                                if ((authorIndex < 0) || (address == null))
                                {
                                    break;
                                }
                                string author = (authorIndex < authors.Count) ? authors[authorIndex] : string.Empty;
                                comment = new Comment2(address.Row(), address.Column(), author, string.Empty);
                                sheet.Shapes().d(comment);
                                break;
                            }

                            case "t":
                                // As in the shared strings, the mere presence of xml:space enables
                                // space handling.
                                while (reader.MoveToNextAttribute())
                                {
                                    if (reader.Name == "xml:space")
                                    {
                                        preserveSpace = true;
                                    }
                                }
                                inText = true;
                                break;

                            case "r":
                                if (rich == null)
                                {
                                    rich = new RtfParser(this.book);
                                }
                                break;

                            // Run fonts are matched against or appended to the book's FontRecords
                            // exactly as for shared strings, and recorded at the current text
                            // length.
                            case "rPr":
                            {
                                Check(rich != null);
                                int fontIndex = -1;
                                ExcelFont font = this.ReadFont(reader);
                                for (short index = 0; index < this.book.FontRecords.Count; index++)
                                {
                                    ExcelFont existing = this.book.FontRecords[index];
                                    if (existing.FontName().Equals(font.FontName()) && (existing.FontSize() == font.FontSize()) && (existing.IsBold() == font.IsBold()) && (existing.IsItalic() == font.IsItalic()) && (existing.Script() == font.Script()) && (existing.IsStrikeout() == font.IsStrikeout()) && (existing.Underline() == font.Underline()) && (existing.FontColor() == font.FontColor()))
                                    {
                                        fontIndex = index;
                                        break;
                                    }
                                }
                                if (fontIndex < 0)
                                {
                                    fontIndex = this.book.FontRecords.Count;
                                    this.book.FontRecords.Add(font);
                                }
                                rich.FontIndexes().Add(text.Length, fontIndex);
                                break;
                            }
                        }
                        break;

                    case XmlNodeType.Text:
                        if (inText)
                        {
                            // A pending xml:space adds a leading space only when the text does not
                            // already start or end with a space or start with a newline.
                            if (preserveSpace)
                            {
                                preserveSpace = false;
                                if (!reader.Value.StartsWith(" ") && !reader.Value.EndsWith(" ") && !reader.Value.StartsWith(Environment.NewLine))
                                {
                                    text.Append(' ');
                                }
                            }
                            // Environment.NewLine sequences in the text are replaced by "\n"
                            // before it is buffered.
                            text.Append(reader.Value.Replace(Environment.NewLine, "\n"));
                        }
                        // Author names come from Text nodes at level 0 while an author element is
                        // open; the marker equals authors.Count only between the author's start
                        // and end tags, since adding the name raises the count.
                        if ((level == 0) && (authorIndex == authors.Count))
                        {
                            authors.Add(reader.Value);
                        }
                        break;

                    case XmlNodeType.EndElement:
                        switch (name)
                        {
                            case "comments":
                                level--;
                                break;

                            case "author":
                                authorIndex = -1;
                                break;

                            // When the text element closes, rich text goes to comment.Binding().a
                            // as RtfText and plain text as is; the buffer is cleared for the next
                            // comment, and empty plain text is not passed.
                            case "text":
                                if (rich != null)
                                {
                                    rich.PlainText(text.ToString());
                                    comment.Binding().a(rich.RtfText());
                                    text.Remove(0, text.Length);
                                    rich = null;
                                }
                                else if (text.Length > 0)
                                {
                                    comment.Binding().a(text.ToString());
                                    text.Remove(0, text.Length);
                                }
                                break;

                            case "t":
                                // A t with xml:space but no text to consume the flag adds one
                                // space.
                                if (preserveSpace)
                                {
                                    preserveSpace = false;
                                    text.Append(' ');
                                }
                                inText = false;
                                break;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Reads a DrawingML drawing part. Each anchor starts a GenericShape; its from and to
        /// positions are read first, and an xdr:pic inside replaces the shape with a PictureShape
        /// placed from them. Later elements in the anchor set the picture's id, title, link, image,
        /// colour effects, crop, rotation and line. At the anchor's end tag only PictureShape
        /// results are kept, through sheet.Protection().d.
        /// </summary>
        private void ReadDrawing(XmlReader reader, Worksheet sheet, string partName)
        {
            bool inBlip = false;
            int fromColumn = -1;
            int fromRow = -1;
            int fromColumnOffset = 0;
            int fromRowOffset = 0;
            int toColumn = -1;
            int toRow = -1;
            int toColumnOffset = 0;
            int toRowOffset = 0;
            Shape shape = null;
            int width = 0;
            int height = 0;
            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (reader.Name)
                        {
                            case "xdr:wsDr":
                            case "xdr:cNvPicPr":
                            case "a:picLocks":
                            case "xdr:blipFill":
                            case "a:stretch":
                            case "a:fillRect":
                            case "xdr:spPr":
                            case "a:miter":
                            case "a:headEnd":
                            case "a:tailEnd":
                            case "a:off":
                            case "a:prstGeom":
                            case "a:avLst":
                            case "a:noFill":
                            case "xdr:clientData":
                                break;

                            case "xdr:oneCellAnchor":
                                // A one-cell anchor has no to element; its xdr:ext element
                                // supplies the size instead.
                                Check(reader.Depth >= 1);
                                shape = new GenericShape();
                                break;

                            case "xdr:twoCellAnchor":
                                Check(reader.Depth >= 1);
                                shape = new GenericShape();
                                while (reader.MoveToNextAttribute())
                                {
                                    if (reader.Name != "editAs")
                                    {
                                        SkipNode(reader);
                                    }
                                }
                                break;

                            case "xdr:graphicFrame":
                                Check(reader.Depth >= 1);
                                shape = new GenericShape();
                                while (reader.MoveToNextAttribute())
                                {
                                    if (reader.Name != "macro")
                                    {
                                        SkipNode(reader);
                                    }
                                }
                                break;

                            case "xdr:from":
                                Check(reader.Depth >= 2);
                                // The four children must come in the order col, colOff, row,
                                // rowOff: ReadElementText returns an empty string when the next
                                // element has another name, and ParseInt then fails the Check.
                                // Offsets are divided by 635 and rounded, so colOff 6350 becomes
                                // 10.
                                fromColumn = ParseInt(ReadElementText(reader, "xdr:col"));
                                fromColumnOffset = (int) Math.Round(ParseInt(ReadElementText(reader, "xdr:colOff")) / 635.0);
                                fromRow = ParseInt(ReadElementText(reader, "xdr:row"));
                                fromRowOffset = (int) Math.Round(ParseInt(ReadElementText(reader, "xdr:rowOff")) / 635.0);
                                break;

                            case "xdr:to":
                                Check(reader.Depth >= 2);
                                toColumn = ParseInt(ReadElementText(reader, "xdr:col"));
                                toColumnOffset = (int) Math.Round(ParseInt(ReadElementText(reader, "xdr:colOff")) / 635.0);
                                toRow = ParseInt(ReadElementText(reader, "xdr:row"));
                                toRowOffset = (int) Math.Round(ParseInt(ReadElementText(reader, "xdr:rowOff")) / 635.0);
                                break;

                            case "xdr:ext":
                                Check(reader.Depth >= 2);
                                // For a one-cell anchor the end cell is the start cell and the
                                // extent becomes the end offsets: cx 63500 gives 100.
                                toColumn = fromColumn;
                                toRow = fromRow;
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "cx":
                                            toColumnOffset = (int) Math.Round(ParseInt(reader.Value) / 635.0);
                                            break;
                                        case "cy":
                                            toRowOffset = (int) Math.Round(ParseInt(reader.Value) / 635.0);
                                            break;
                                        default:
                                            SkipNode(reader);
                                            break;
                                    }
                                }
                                break;

                            case "xdr:pic":
                                Check(reader.Depth >= 2);
                                // TopLeft is the offset inside the starting cell and BottomRight
                                // is measured from that cell's start: the sheet offset of the end
                                // column minus that of the start column, plus the end offset, and
                                // likewise for rows. GroupIndex and StackPosition hold the
                                // starting column and row, so from and to must precede xdr:pic in
                                // the anchor.
                                shape = new PictureShape(sheet, (Image) null);
                                shape.GroupIndex = fromColumn;
                                shape.StackPosition = fromRow;
                                width = fromColumnOffset;
                                height = fromRowOffset;
                                shape.SetTopLeft(new Point(width, height));
                                width = sheet.ColumnOffset(toColumn) - sheet.ColumnOffset(fromColumn);
                                height = sheet.RowOffset(toRow) - sheet.RowOffset(fromRow);
                                width += toColumnOffset;
                                height += toRowOffset;
                                shape.SetBottomRight(new Point(width, height));
                                break;

                            case "xdr:nvPicPr":
                                // Picture properties are only valid once xdr:pic has replaced the
                                // shape.
                                Check((reader.Depth >= 3) && (shape is PictureShape));
                                break;

                            case "xdr:cNvPr":
                                Check(reader.Depth >= 4);
                                // Applies to the current shape, so a cNvPr after xdr:pic names the
                                // picture and sets its ObjectId.
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "id":
                                            shape.ObjectId = ParseInt(reader.Value);
                                            break;
                                        case "name":
                                            shape.SetTitle(reader.Value);
                                            break;
                                        default:
                                            SkipNode(reader);
                                            break;
                                    }
                                }
                                break;

                            case "a:hlinkClick":
                                while (reader.MoveToNextAttribute())
                                {
                                    // A click link takes its target from this drawing's
                                    // relationships, keyed by the drawing name, and stores it
                                    // through SetName; the id needs at least three characters,
                                    // such as "rId2".
                                    if ((reader.Name == "r:id") && this.relationships.ContainsKey(partName) && (reader.Value.Length >= 3))
                                    {
                                        Dictionary<int, string> targets = this.relationships[partName];
                                        int relationId = ParseInt(reader.Value.Substring(3));
                                        shape.SetName(targets[relationId]);
                                    }
                                }
                                break;

                            case "a:blip":
                                inBlip = true;
                                Check(reader.Depth >= 4);
                                // r:embed names the image relationship. A target starting with
                                // ".." is rewritten under "xl", so "../media/image1.png" becomes
                                // "xl/media/image1.png", which is also the cache key. A cached
                                // image is reused; otherwise the entry must exist, and an image
                                // that raises NotSupportedException leaves the picture unset and
                                // uncached, while other exceptions propagate.
                                while (reader.MoveToNextAttribute())
                                {
                                    if (reader.Name != "r:embed")
                                    {
                                        continue;
                                    }
                                    Dictionary<int, string> targets = this.relationships[partName];
                                    int relationId = ParseInt(reader.Value.Substring(3));
                                    string path = targets[relationId];
                                    if (path.StartsWith(".."))
                                    {
                                        path = "xl" + path.Substring(2);
                                    }
                                    if (this.imageCache.ContainsKey(path))
                                    {
                                        ((PictureShape) shape).Picture = this.imageCache[path];
                                    }
                                    else
                                    {
                                        C1.C1Zip.ZipEntry entry = this.archive.i().c(path);
                                        Check(entry != null);
                                        using (Stream stream = entry.m())
                                        {
                                            try
                                            {
                                                // Only an image that loaded is cached.
                                                Image image = LoadImage(stream);
                                                this.imageCache.Add(path, image);
                                                ((PictureShape) shape).Picture = image;
                                            }
                                            catch (NotSupportedException)
                                            {
                                            }
                                        }
                                    }
                                }
                                break;

                            case "a:clrChange":
                                Check((reader.Depth == 5) && inBlip);
                                break;

                            case "a:clrFrom":
                            case "a:clrTo":
                                // clrFrom and clrTo both call SetPictureColor, so the colour read
                                // last is the one kept.
                                Check((reader.Depth == 6) && inBlip);
                                ((PictureShape) shape).SetPictureColor(this.ReadThemeColor(reader));
                                break;

                            case "a:lum":
                                Check((reader.Depth == 5) && inBlip);
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "bright":
                                        {
                                            // Brightness and contrast are divided by 1000 and
                                            // clamped to -100..100: bright="20000" gives 20.
                                            float brightness = ParseInt(reader.Value) / 1000f;
                                            ((PictureShape) shape).SetBrightness(Math.Max(-100f, Math.Min(brightness, 100f)));
                                            break;
                                        }
                                        case "contrast":
                                        {
                                            float contrast = ParseInt(reader.Value) / 1000f;
                                            ((PictureShape) shape).SetContrast(Math.Max(-100f, Math.Min(contrast, 100f)));
                                            break;
                                        }
                                    }
                                }
                                break;

                            case "a:grayscl":
                                // Grayscale sets mode b; a following biLevel upgrades that to mode
                                // c only when its threshold exceeds 30000, so biLevel has no
                                // effect unless grayscale was applied first.
                                Check((reader.Depth == 5) && inBlip);
                                ((PictureShape) shape).SetMode(PictureEffect.b);
                                break;

                            case "a:biLevel":
                            {
                                Check((reader.Depth == 5) && inBlip);
                                int threshold = 0;
                                while (reader.MoveToNextAttribute())
                                {
                                    if (reader.Name == "thresh")
                                    {
                                        threshold = ParseInt(reader.Value);
                                    }
                                }
                                if ((threshold > 30000) && (((PictureShape) shape).Mode() == PictureEffect.b))
                                {
                                    ((PictureShape) shape).SetMode(PictureEffect.c);
                                }
                                break;
                            }

                            case "a:xfrm":
                                while (reader.MoveToNextAttribute())
                                {
                                    if (reader.Name == "rot")
                                    {
                                        // Rotation is divided by 60000: rot="5400000" gives 90.
                                        shape.SetRotation((float) (ParseDouble(reader.Value) / 60000.0));
                                    }
                                }
                                break;

                            case "a:ln":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "w":
                                            // Line width is divided by 635: w="12700" gives 20.
                                            shape.SetLineWidth((float) (ParseDouble(reader.Value) / 635.0));
                                            break;
                                        case "cmpd":
                                            shape.SetLineStyle(ParseLineStyle(reader.Value));
                                            break;
                                    }
                                }
                                break;

                            case "a:solidFill":
                                // Every a:solidFill read here goes through ReadThemeColor, which
                                // consumes it to its end tag, and is passed to SetLineColor.
                                shape.SetLineColor(this.ReadThemeColor(reader));
                                break;

                            case "a:prstDash":
                                while (reader.MoveToNextAttribute())
                                {
                                    if (reader.Name == "val")
                                    {
                                        shape.SetLineDash(ParseDashStyle(reader.Value));
                                    }
                                }
                                break;

                            case "a:srcRect":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        // Crop values are divided by 100000: l="25000" gives 0.25.
                                        case "l":
                                            ((PictureShape) shape).CropLeft = ParseInt(reader.Value) / 100000f;
                                            break;
                                        case "t":
                                            ((PictureShape) shape).CropTop = ParseInt(reader.Value) / 100000f;
                                            break;
                                        case "r":
                                            ((PictureShape) shape).CropRight = ParseInt(reader.Value) / 100000f;
                                            break;
                                        case "b":
                                            ((PictureShape) shape).CropBottom = ParseInt(reader.Value) / 100000f;
                                            break;
                                    }
                                }
                                break;

                            case "a:ext":
                            {
                                // width and height are reused from the xdr:pic step and reset
                                // here. The extent is used only when the shape already has a
                                // positive BottomRight whose X does not exceed TopLeft's X; then
                                // BottomRight becomes TopLeft plus the extent, with cx 635000
                                // adding 1000.
                                width = height = 0;
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "cx":
                                            width = (int) Math.Round(ParseInt(reader.Value) / 635.0);
                                            break;
                                        case "cy":
                                            height = (int) Math.Round(ParseInt(reader.Value) / 635.0);
                                            break;
                                    }
                                }
                                if ((width <= 0) || (height <= 0) || (shape.BottomRight().X <= 0) || (shape.BottomRight().Y <= 0))
                                {
                                    break;
                                }
                                Point extent = new Point(shape.TopLeft().X + width, shape.TopLeft().Y + height);
                                if ((shape.BottomRight() != extent) && (shape.BottomRight().X <= shape.TopLeft().X))
                                {
                                    shape.SetBottomRight(extent);
                                }
                                break;
                            }

                            default:
                                SkipNode(reader);
                                while (reader.MoveToNextAttribute())
                                {
                                    SkipNode(reader);
                                }
                                break;
                        }
                        break;

                    case XmlNodeType.EndElement:
                        switch (reader.Name)
                        {
                            case "xdr:oneCellAnchor":
                            case "xdr:twoCellAnchor":
                                Check(reader.Depth >= 1);
                                // Only pictures are kept: a GenericShape from an anchor without
                                // xdr:pic is dropped here. shape is cleared so properties of the
                                // next anchor cannot reach this one.
                                if (shape is PictureShape)
                                {
                                    sheet.Protection().d(shape);
                                }
                                shape = null;
                                break;

                            case "blip":
                                inBlip = false;
                                break;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// The entry's bytes are copied into a MemoryStream that is left undisposed, because
        /// Image.FromStream needs its stream to stay readable for the image's lifetime, while the
        /// entry stream is closed by the caller's using block.
        /// </summary>
        private static Image LoadImage(Stream stream)
        {
            MemoryStream buffer = new MemoryStream();
            stream.CopyTo(buffer);
            buffer.Position = 0;
            return Image.FromStream(buffer);
        }

        /// <summary>
        /// Converts a VML length to twips: points times 20, "tw" unchanged, inches times 1440, a
        /// bare number times 20, each rounded. "12pt" gives 240, "0.5in" gives 720 and "30" gives
        /// 600. Any other unit leaves letters in the number and fails ParseDouble's Check.
        /// </summary>
        private static int ParseLength(string value)
        {
            if (value.EndsWith("pt"))
            {
                return (int) Math.Round(20.0 * ParseDouble(value.Substring(0, value.Length - 2)));
            }
            if (value.EndsWith("tw"))
            {
                return (int) Math.Round(ParseDouble(value.Substring(0, value.Length - 2)));
            }
            if (value.EndsWith("in"))
            {
                return (int) Math.Round(1440.0 * ParseDouble(value.Substring(0, value.Length - 2)));
            }
            return (int) Math.Round(20.0 * ParseDouble(value));
        }

        /// <summary>
        /// Reads a legacy VML drawing part holding note boxes, header and footer pictures and other
        /// pictures. Each v:shape builds a PictureShape from its attributes and children; at its
        /// end tag the shape is matched to a sheet comment, placed as a header or footer picture,
        /// or added through sheet.Protection().d. All reading runs inside a catch that swallows
        /// every exception, so a failure ends the part quietly and leaves earlier shapes in place.
        /// </summary>
        private void ReadVmlDrawing(XmlReader reader, Worksheet sheet, string partName)
        {
            string[] parts;
            int left = 0;
            int top = 0;
            int width = 0;
            int height = 0;
            int row = 0;
            int column = 0;
            bool visible = true;
            Shape shape = null;
            string objectType = string.Empty;
            ShapeType shapeType = ShapeType.None;
            try
            {
                while (reader.Read())
                {
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            switch (reader.Name)
                            {
                                case "o:shapelayout":
                                    Check(reader.Depth == 1);
                                    break;

                                case "v:stroke":
                                    // A stroke before any shape is ignored.
                                    if (shape == null)
                                    {
                                        break;
                                    }
                                    while (reader.MoveToNextAttribute())
                                    {
                                        if (reader.Name == "linestyle")
                                        {
                                            shape.SetLineStyle(ParseLineStyle(reader.Value));
                                        }
                                        else
                                        {
                                            SkipNode(reader);
                                        }
                                    }
                                    break;

                                case "v:shape":
                                    Check(reader.Depth == 1);
                                    // Every shape starts as a PictureShape. Its id becomes the
                                    // title for the header and footer codes LH, CH, RH, LF, CF and
                                    // RF, an ObjectId for ids like "_x0000_s1025" (1025 minus
                                    // 1024, so 1, and never below 0), or the title otherwise.
                                    shape = new PictureShape(sheet, (Image) null);
                                    while (reader.MoveToNextAttribute())
                                    {
                                        switch (reader.Name)
                                        {
                                            case "id":
                                                switch (reader.Value)
                                                {
                                                    case "LH":
                                                    case "CH":
                                                    case "RH":
                                                    case "LF":
                                                    case "CF":
                                                    case "RF":
                                                        shape.SetTitle(reader.Value);
                                                        break;
                                                    default:
                                                        if (reader.Value.StartsWith("_x0000_s"))
                                                        {
                                                            shape.ObjectId = Math.Max(0, ParseInt(reader.Value.Substring(8)) - 1024);
                                                        }
                                                        else
                                                        {
                                                            shape.SetTitle(reader.Value);
                                                        }
                                                        break;
                                                }
                                                break;

                                            case "o:spid":
                                                if (reader.Value.StartsWith("_x0000_s"))
                                                {
                                                    shape.ObjectId = Math.Max(0, ParseInt(reader.Value.Substring(8)) - 1024);
                                                }
                                                break;

                                            case "type":
                                                switch (reader.Value)
                                                {
                                                    // Type t75 swaps in a new PictureShape that keeps
                                                    // only the title and id read so far; attributes
                                                    // handled before type on the old object, such as
                                                    // style or fill colour, are not carried over. t202
                                                    // marks a text box without changing the object.
                                                    case "#_x0000_t75":
                                                    {
                                                        PictureShape picture = new PictureShape(sheet, (Image) null);
                                                        shapeType = ShapeType.PictureFrame;
                                                        picture.SetTitle(shape.Title());
                                                        picture.ObjectId = shape.Id();
                                                        shape = picture;
                                                        break;
                                                    }
                                                    case "#_x0000_t202":
                                                        shapeType = ShapeType.TextBox;
                                                        break;
                                                }
                                                break;

                                            case "style":
                                                // style is a semicolon list of name:value pairs;
                                                // every item, including an empty one after a
                                                // trailing semicolon, must split on ':' into exactly
                                                // two parts. Positions are ParseLength results:
                                                // margin-left 12pt and width 96pt give TopLeft X 240
                                                // and BottomRight X 2160, with GroupIndex and
                                                // StackPosition 0.
                                                parts = reader.Value.Split(new char[] { ';' });
                                                foreach (string item in parts)
                                                {
                                                    string[] pair = item.Trim(new char[] { ' ', '\n', '\r' }).Split(new char[] { ':' });
                                                    Check(pair.Length == 2);
                                                    switch (pair[0])
                                                    {
                                                        case "margin-left":
                                                            left = ParseLength(pair[1]);
                                                            break;
                                                        case "margin-top":
                                                            top = ParseLength(pair[1]);
                                                            break;
                                                        case "width":
                                                            width = ParseLength(pair[1]);
                                                            break;
                                                        case "height":
                                                            height = ParseLength(pair[1]);
                                                            break;
                                                        case "visibility":
                                                            visible = !pair[1].Equals("hidden");
                                                            break;
                                                    }
                                                }
                                                shape.GroupIndex = 0;
                                                shape.StackPosition = 0;
                                                int x = left;
                                                int y = top;
                                                shape.SetTopLeft(new Point(x, y));
                                                x += width;
                                                y += height;
                                                shape.SetBottomRight(new Point(x, y));
                                                break;

                                            case "fillcolor":
                                                shape.SetFillBackColor(SellaRex2.ParseColor(reader.Value));
                                                break;

                                            case "stroked":
                                                // The presence of stroked sets a single black line
                                                // of width 20, whatever the attribute's value.
                                                shape.SetLineStyle(UnderlineStyle.a);
                                                shape.SetLineColor(Color.FromArgb(0xff, 0, 0, 0));
                                                shape.SetLineWidth(20f);
                                                break;

                                            case "strokecolor":
                                                shape.SetLineColor(SellaRex2.ParseColor(reader.Value));
                                                break;

                                            case "strokeweight":
                                                // strokeweight takes the integer before the first
                                                // 'p' and multiplies it by 20: "2pt" gives 40, while
                                                // a fractional value such as "0.75pt" fails
                                                // ParseInt's Check.
                                                shape.SetLineWidth(20f * ParseInt(reader.Value.Split(new char[] { 'p' })[0]));
                                                break;

                                            case "filled":
                                            case "o:insetmode":
                                                break;

                                            default:
                                                SkipNode(reader);
                                                break;
                                        }
                                    }
                                    break;

                                case "v:fill":
                                    while (reader.MoveToNextAttribute())
                                    {
                                        // color2 replaces the fill only while the fill is still
                                        // opaque black.
                                        if ((reader.Name == "color2") && shape.FillBackColor().Equals(Color.FromArgb(0xff, 0, 0, 0)))
                                        {
                                            shape.SetFillBackColor(SellaRex2.ParseColor(reader.Value));
                                        }
                                    }
                                    break;

                                case "v:imagedata":
                                    while (reader.MoveToNextAttribute())
                                    {
                                        switch (reader.Name)
                                        {
                                            // o:relid is resolved through this VML part's
                                            // relationships with the same "xl" rewrite and cache
                                            // as DrawingML images; here any image error falls to
                                            // the outer catch.
                                            case "o:relid":
                                            {
                                                Dictionary<int, string> targets = this.relationships[partName];
                                                int relationId = ParseInt(reader.Value.Substring(3));
                                                string path = targets[relationId];
                                                if (path.StartsWith(".."))
                                                {
                                                    path = "xl" + path.Substring(2);
                                                }
                                                if (this.imageCache.ContainsKey(path))
                                                {
                                                    ((PictureShape) shape).Picture = this.imageCache[path];
                                                    break;
                                                }
                                                // Reads from the archive field that LoadWorkbook
                                                // set.
                                                C1.C1Zip.ZipEntry entry = this.archive.i().c(path);
                                                Check(entry != null);
                                                using (Stream stream = entry.m())
                                                {
                                                    Image image = LoadImage(stream);
                                                    this.imageCache.Add(path, image);
                                                    ((PictureShape) shape).Picture = image;
                                                }
                                                break;
                                            }
                                            case "o:title":
                                                // o:title becomes the image name on pictures and the
                                                // title on any other shape.
                                                if (shape is PictureShape)
                                                {
                                                    ((PictureShape) shape).SetImageName(reader.Value);
                                                }
                                                else
                                                {
                                                    shape.SetTitle(reader.Value);
                                                }
                                                break;
                                            default:
                                                SkipNode(reader);
                                                break;
                                        }
                                    }
                                    break;

                                case "x:ClientData":
                                    while (reader.MoveToNextAttribute())
                                    {
                                        if (reader.Name == "ObjectType")
                                        {
                                            objectType = reader.Value;
                                        }
                                        else
                                        {
                                            SkipNode(reader);
                                        }
                                    }
                                    break;

                                case "x:Row":
                                    // Row and Column give the note's cell; they are compared with
                                    // comment positions when the shape ends.
                                    row = ParseInt(ReadElementText(reader, "x:Row"));
                                    break;

                                case "x:Column":
                                    column = ParseInt(ReadElementText(reader, "x:Column"));
                                    break;

                                case "x:Anchor":
                                {
                                    // The anchor holds eight comma-separated numbers: start
                                    // column, its offset, start row, its offset, end column, its
                                    // offset, end row, its offset; missing trailing values read as
                                    // 0. Offsets are multiplied by 15, so "1, 15, 0, 2, 3, 15, 4,
                                    // 16" gives TopLeft (225, 30) and BottomRight (ColumnOffset(3)
                                    // - ColumnOffset(1) + 225, RowOffset(4) - RowOffset(0) + 240).
                                    string anchor = ReadElementText(reader, "x:Anchor");
                                    parts = anchor.Split(new char[] { ',' });
                                    int firstColumn = (parts.Length > 0) ? ParseInt(parts[0].Trim()) : 0;
                                    left = (parts.Length > 1) ? ParseInt(parts[1].Trim()) : 0;
                                    int firstRow = (parts.Length > 2) ? ParseInt(parts[2].Trim()) : 0;
                                    top = (parts.Length > 3) ? ParseInt(parts[3].Trim()) : 0;
                                    int lastColumn = (parts.Length > 4) ? ParseInt(parts[4].Trim()) : 0;
                                    int lastColumnOffset = (parts.Length > 5) ? ParseInt(parts[5].Trim()) : 0;
                                    int lastRow = (parts.Length > 6) ? ParseInt(parts[6].Trim()) : 0;
                                    int lastRowOffset = (parts.Length > 7) ? ParseInt(parts[7].Trim()) : 0;
                                    if (shape == null)
                                    {
                                        break;
                                    }
                                    shape.GroupIndex = firstColumn;
                                    shape.StackPosition = firstRow;
                                    shape.SetTopLeft(new Point(left * 15, top * 15));
                                    int spanX = sheet.ColumnOffset(lastColumn) - sheet.ColumnOffset(firstColumn);
                                    int spanY = sheet.RowOffset(lastRow) - sheet.RowOffset(firstRow);
                                    shape.SetBottomRight(new Point(spanX + (lastColumnOffset * 15), spanY + (lastRowOffset * 15)));
                                    break;
                                }
                            }
                            break;

                        case XmlNodeType.EndElement:
                            if (reader.Name != "v:shape")
                            {
                                break;
                            }
                            Check(reader.Depth == 1);
                            // A positive line width is replaced by a fixed one per line style: a
                            // gives 10, b 40, and c, d and e give 80, overriding any strokeweight.
                            if ((shape != null) && (shape.LineWidth() > 0f))
                            {
                                switch (shape.LineStyle())
                                {
                                    case UnderlineStyle.a:
                                        shape.SetLineWidth(10f);
                                        break;
                                    case UnderlineStyle.b:
                                        shape.SetLineWidth(40f);
                                        break;
                                    case UnderlineStyle.c:
                                    case UnderlineStyle.d:
                                    case UnderlineStyle.e:
                                        shape.SetLineWidth(80f);
                                        break;
                                }
                            }
                            // A text box of ObjectType Note is copied onto the first comment at
                            // the same row and column whose binding id is still 0 or less; once
                            // its binding takes a positive id from the shape, that comment is not
                            // matched again. Visibility, id, position, corners and fill colour
                            // move to the binding.
                            if ((shapeType == ShapeType.TextBox) && objectType.Equals("Note"))
                            {
                                foreach (Comment2 comment in sheet.Shapes())
                                {
                                    if ((comment.Binding().Id() <= 0) && (comment.Row() == row) && (comment.Column() == column))
                                    {
                                        comment.Visible(visible);
                                        comment.Binding().ObjectId = shape.Id();
                                        comment.Binding().StackPosition = shape.Position();
                                        comment.Binding().GroupIndex = shape.GroupLevel();
                                        ((Shape) comment.Binding()).SetBottomRight(shape.BottomRight());
                                        ((Shape) comment.Binding()).SetTopLeft(shape.TopLeft());
                                        ((Shape) comment.Binding()).SetFillBackColor(shape.FillBackColor());
                                        comment.Binding().a(visible);
                                        break;
                                    }
                                }
                            }
                            else if (shape is PictureShape)
                            {
                                switch (shape.Title())
                                {
                                    case "LH":
                                        sheet.FormatSettings().SetHeaderLeftPicture(shape as PictureShape);
                                        break;
                                    case "CH":
                                        sheet.FormatSettings().SetHeaderCenterPicture(shape as PictureShape);
                                        break;
                                    case "RH":
                                        sheet.FormatSettings().SetHeaderRightPicture(shape as PictureShape);
                                        break;
                                    case "LF":
                                        sheet.FormatSettings().SetFooterLeftPicture(shape as PictureShape);
                                        break;
                                    case "CF":
                                        sheet.FormatSettings().SetFooterCenterPicture(shape as PictureShape);
                                        break;
                                    case "RF":
                                        sheet.FormatSettings().SetFooterRightPicture(shape as PictureShape);
                                        break;
                                    default:
                                        sheet.Protection().d(shape);
                                        break;
                                }
                            }
                            // Cleared so stroke and fill elements between shapes are ignored.
                            shape = null;
                            break;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Reads the sheetData element. Depths are measured from it: rows at depth+1, cells at
        /// depth+2, and a cell's v, f and is children at depth+3. The current row, cell, cell type
        /// and pending formula carry from element to element, and a cell's value and plain formula
        /// are stored when its v element is read. Returns at the sheetData end tag, leaving the
        /// reader there for ReadWorksheet.
        /// </summary>
        private void ReadSheetData(XmlReader reader, Worksheet sheet, List<SellaRex2> styles)
        {
            if (reader.IsEmptyElement)
            {
                return;
            }
            int depth = reader.Depth;
            string cellType = string.Empty;
            CellFormula formula = null;
            SellaRex2 style = null;
            Cell2 cell = null;
            Row2 row = null;
            int height = -1;
            int rowIndex = -1;
            int columnIndex = -1;
            int number = 0;
            while (reader.Read())
            {
                string name = reader.Name;
                if (name.StartsWith("x:"))
                {
                    name = name.Substring(2);
                }
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (name)
                        {
                            case "row":
                            {
                                bool hidden = false;
                                bool collapsed = false;
                                bool customHeight = false;
                                int outlineLevel = -1;
                                int styleIndex = -1;
                                rowIndex = height = -1;
                                // Rows must be direct children of sheetData.
                                Check(reader.Depth == depth + 1);
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "r":
                                            // Row numbers are 1-based in the file: r="3" is row
                                            // index 2. A row without r is ignored, though its
                                            // cells still place themselves by their own
                                            // references.
                                            rowIndex = ParseInt(reader.Value) - 1;
                                            break;
                                        case "hidden":
                                            hidden = ParseInt(reader.Value) == 1;
                                            break;
                                        case "s":
                                            styleIndex = ParseInt(reader.Value);
                                            break;
                                        case "customFormat":
                                            number = ParseInt(reader.Value);
                                            break;
                                        case "ht":
                                            // Heights are stored as round(20 × ht): ht="15" gives
                                            // 300, and rows without ht pass -1 to row.b.
                                            height = (int) Math.Round(20.0 * ParseDouble(reader.Value));
                                            break;
                                        case "customHeight":
                                            customHeight = ParseInt(reader.Value) == 1;
                                            break;
                                        case "outlineLevel":
                                            outlineLevel = ParseInt(reader.Value);
                                            break;
                                        case "collapsed":
                                            collapsed = ParseInt(reader.Value) == 1;
                                            break;
                                        case "spans":
                                        case "thickTop":
                                        case "thickBot":
                                            break;
                                        default:
                                            SkipNode(reader);
                                            break;
                                    }
                                }
                                if (rowIndex == -1)
                                {
                                    break;
                                }
                                // The row's format comes from the same non-style format list as
                                // cells; outline level is passed when given, collapsed,
                                // customHeight and height always, hidden only when set.
                                row = sheet.Rows().b(rowIndex);
                                if (hidden)
                                {
                                    row.c(false);
                                }
                                if (styleIndex != -1)
                                {
                                    Check((styleIndex >= 0) && (styleIndex < styles.Count));
                                    row.format = styles[styleIndex];
                                }
                                if (outlineLevel != -1)
                                {
                                    row.a(outlineLevel);
                                }
                                row.a(collapsed);
                                row.d(customHeight);
                                row.b(height);
                                break;
                            }

                            case "is":
                                // An inline string takes the text of its first child only when
                                // that child is a t element; any other first child, such as a rich
                                // run, gives an empty string.
                                Check((reader.Depth == depth + 3) && (cell != null));
                                cell.StoredValue = ReadElementText(reader, "t");
                                cellType = string.Empty;
                                break;

                            case "c":
                                // Attributes are handled in order, so r must precede s: s styles
                                // the cell picked by r, and a c without r applies its style to the
                                // previous cell.
                                Check(reader.Depth == depth + 2);
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "r":
                                            // ParseCellRef fills rowIndex and columnIndex, which
                                            // the f case also uses as the offset of shared-formula
                                            // masters and children.
                                            ParseCellRef(reader.Value, out rowIndex, out columnIndex);
                                            cell = sheet.EnsureCell(rowIndex, columnIndex);
                                            break;
                                        case "s":
                                        {
                                            Check(cell != null);
                                            int formatIndex = ParseInt(reader.Value);
                                            // s indexes the non-style format list built by
                                            // ReadWorksheet.
                                            Check((formatIndex >= 0) && (formatIndex < styles.Count));
                                            cell.Format(styles[formatIndex]);
                                            break;
                                        }
                                        case "t":
                                            cellType = reader.Value;
                                            break;
                                        default:
                                            SkipNode(reader);
                                            break;
                                    }
                                }
                                break;

                            case "f":
                            {
                                // Formulas are read only when the book preserves raw records. A
                                // shared child (si but no ref) takes the master at position si of
                                // sheet.HyperlinkList as parent, with its own cell as offset; a
                                // data table needs ref and takes its input cells from r1 and r2; a
                                // master with ref (shared or array) is parsed and appended to
                                // HyperlinkList. A plain formula is built but waits in formula
                                // until the cell's v element assigns it.
                                if (!this.book.PreserveRawRecords())
                                {
                                    break;
                                }
                                Check((reader.Depth == depth + 3) && (cell != null));
                                CellRange2 range = null;
                                FormulaKind kind = FormulaKind.Plain;
                                bool attached = false;
                                bool alwaysCalculate = false;
                                bool twoDimensional = false;
                                bool rowInput = false;
                                int firstInputRow = -1;
                                int firstInputColumn = -1;
                                int secondInputRow = -1;
                                int secondInputColumn = -1;
                                int sharedIndex = -1;
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "ref":
                                            range = new CellRange2(reader.Value);
                                            break;
                                        case "si":
                                            sharedIndex = ParseInt(reader.Value);
                                            break;
                                        case "aca":
                                            if (ParseInt(reader.Value) == 1)
                                            {
                                                kind = FormulaKind.ArrayMode2;
                                            }
                                            break;
                                        case "ca":
                                            alwaysCalculate = ParseInt(reader.Value) == 1;
                                            break;
                                        case "dt2D":
                                            twoDimensional = ParseInt(reader.Value) == 1;
                                            break;
                                        case "dtr":
                                            rowInput = ParseInt(reader.Value) == 1;
                                            break;
                                        // r1 and r2 name a data table's input cells; an address
                                        // that fails to parse is ignored and leaves -1.
                                        case "r1":
                                            try
                                            {
                                                CellAddress address = new CellAddress(reader.Value);
                                                firstInputColumn = address.Column();
                                                firstInputRow = address.Row();
                                            }
                                            catch (Exception)
                                            {
                                            }
                                            break;
                                        case "r2":
                                            try
                                            {
                                                CellAddress address = new CellAddress(reader.Value);
                                                secondInputColumn = address.Column();
                                                secondInputRow = address.Row();
                                            }
                                            catch (Exception)
                                            {
                                            }
                                            break;
                                        // t chooses shared, array or dataTable; aca="1" chooses
                                        // ArrayMode2 instead, and whichever of the two comes later
                                        // in the attribute list wins.
                                        case "t":
                                            if (reader.Value.Equals("shared"))
                                            {
                                                kind = FormulaKind.b;
                                            }
                                            else if (reader.Value.Equals("array"))
                                            {
                                                kind = FormulaKind.ArrayMode;
                                            }
                                            else if (reader.Value.Equals("dataTable"))
                                            {
                                                kind = FormulaKind.e;
                                            }
                                            break;
                                        default:
                                            SkipNode(reader);
                                            break;
                                    }
                                }
                                // The attribute loop leaves the reader on the last attribute;
                                // moving back to the element lets ReadElementText test
                                // IsEmptyElement and read the formula text.
                                reader.MoveToElement();
                                // Children find their master by list position, so the lookup
                                // matches only when masters appear with si 0, 1, 2 and so on in
                                // document order.
                                if ((range == null) && (sharedIndex >= 0) && (sharedIndex < sheet.HyperlinkList.Count))
                                {
                                    formula = new CellFormula(this.book);
                                    formula.SetOffsetRow(rowIndex);
                                    formula.SetOffsetColumn(columnIndex);
                                    formula.SetParent(sheet.HyperlinkList[sharedIndex]);
                                    attached = true;
                                }
                                else if (kind == FormulaKind.e)
                                {
                                    formula = new CellFormula(this.book);
                                    if (range != null)
                                    {
                                        formula.SetBaseRow(firstInputRow);
                                        formula.SetBaseColumn(firstInputColumn);
                                        if ((secondInputColumn != -1) && (secondInputRow != -1))
                                        {
                                            formula.SetOffsetRow(secondInputRow);
                                            formula.SetOffsetColumn(secondInputColumn);
                                        }
                                        if (twoDimensional)
                                        {
                                            formula.SetFlags(formula.GetFlags() | FormulaFlags.RangeFlag);
                                        }
                                        if (rowInput)
                                        {
                                            formula.SetFlags(formula.GetFlags() | FormulaFlags.f);
                                        }
                                        formula.SetRange(range);
                                        formula.SetOwnerWorksheet(sheet);
                                        attached = true;
                                    }
                                }
                                else
                                {
                                    string formulaText = ReadElementText(reader, reader.Name);
                                    // A master keeps its own cell as offset and itself as parent,
                                    // so the shared token built below points back at its own cell.
                                    if ((range != null) && ((sharedIndex >= 0) || (kind == FormulaKind.b) || (kind == FormulaKind.ArrayMode) || (kind == FormulaKind.ArrayMode2)))
                                    {
                                        formula = new CellFormula(this.book);
                                        try
                                        {
                                            formula.SetOffsetRow(rowIndex);
                                            formula.SetOffsetColumn(columnIndex);
                                            formula.SetParent(formula);
                                            formula.SetRange(range);
                                            formula.SetOwnerWorksheet(sheet);
                                            // ParseFormula receives the formula kind, so shared
                                            // and array masters are parsed in their own modes; any
                                            // failure leaves the cell without a formula.
                                            formula.ParseFormula(formulaText, kind);
                                            sheet.HyperlinkList.Add(formula);
                                            attached = true;
                                        }
                                        catch (Exception)
                                        {
                                            formula = null;
                                        }
                                    }
                                    else if (formulaText.Length > 0)
                                    {
                                        formula = new CellFormula(this.book);
                                        formula.SetOwnerWorksheet(sheet);
                                        try
                                        {
                                            // Plain formula text is set as the formula's value; a
                                            // failure drops it.
                                            formula.SetValue(formulaText);
                                        }
                                        catch (Exception)
                                        {
                                            formula = null;
                                        }
                                    }
                                }
                                // Plain formulas, data tables without ref and failed parses stop
                                // here; a plain formula still in formula is attached by the v
                                // case.
                                if ((formula == null) || !attached)
                                {
                                    break;
                                }
                                if (alwaysCalculate)
                                {
                                    // ca="1" adds FormulaFlags.a.
                                    formula.SetFlags(formula.GetFlags() | FormulaFlags.a);
                                }
                                // Shared and array formulas are stored as a single token pointing
                                // at the parent's offset cell, with flag 0x2000 for arrays and 8
                                // for shared formulas.
                                if ((sharedIndex >= 0) || (kind == FormulaKind.ArrayMode) || (kind == FormulaKind.ArrayMode2))
                                {
                                    C1.ZenraFen.Tokens.SharedToken token = new C1.ZenraFen.Tokens.SharedToken(this.book);
                                    token.Column = formula.GetParent().GetOffsetColumn();
                                    token.Row = formula.GetParent().GetOffsetRow();
                                    formula.SetTokenArray(new C1.ZenraFen.Tokens.FormulaToken[] { token });
                                    formula.SetFlags((FormulaFlags) ((int) formula.GetFlags() | (((kind == FormulaKind.ArrayMode) || (kind == FormulaKind.ArrayMode2)) ? 0x2000 : 8)));
                                }
                                else if (kind == FormulaKind.e)
                                {
                                    // A data table gets a TableToken at the first cell of its
                                    // range and is added to sheet.CommentList; each other cell in
                                    // the range receives its own formula holding the token
                                    // returned by table.a(book).
                                    C1.ZenraFen.Tokens.TableToken table = new C1.ZenraFen.Tokens.TableToken(this.book);
                                    table.Column = range.Cells()[0].Column();
                                    table.Row = range.Cells()[0].Row();
                                    formula.SetTokenArray(new C1.ZenraFen.Tokens.FormulaToken[] { table });
                                    sheet.CommentList.Add(formula);
                                    if (this.book.PreserveRawRecords())
                                    {
                                        for (int dataRow = range.Cells()[0].Row(); dataRow <= range.Cells()[1].Row(); dataRow++)
                                        {
                                            for (int dataColumn = range.Cells()[0].Column(); dataColumn <= range.Cells()[1].Column(); dataColumn++)
                                            {
                                                if ((table.Row != dataRow) || (table.Column != dataColumn))
                                                {
                                                    CellFormula tableFormula = new CellFormula(sheet);
                                                    tableFormula.SetTokenArray(new C1.ZenraFen.Tokens.FormulaToken[] { ((C1.ZenraFen.Tokens.FormulaToken) table).a(this.book) });
                                                    sheet.EnsureCell(dataRow, dataColumn).FormulaObject = tableFormula;
                                                }
                                            }
                                        }
                                    }
                                }
                                formula.SetOwnerWorksheet(sheet);
                                if (!this.book.PreserveRawRecords())
                                {
                                    break;
                                }
                                cell.FormulaObject = formula;
                                break;
                            }

                            case "v":
                            {
                                // The cell type from the c element decides how v is read: s
                                // indexes the shared strings, str is text, b must be 0 or 1, e
                                // becomes an Exception carrying the error text, and anything else
                                // is a number, turned into a DateTime when the cell's format is a
                                // date format. An empty numeric value leaves the stored value
                                // unchanged.
                                Check((reader.Depth == depth + 3) && (cell != null));
                                string value = ReadElementText(reader, reader.Name);
                                switch (cellType)
                                {
                                    case "s":
                                    {
                                        int index = ParseInt(value);
                                        // The shared index must fall inside the table read from
                                        // sharedStrings.xml.
                                        Check((index >= 0) && (index < this.sharedStrings.Count));
                                        cell.StoredValue = this.sharedStrings[index];
                                        break;
                                    }
                                    case "str":
                                        cell.StoredValue = value;
                                        break;
                                    case "b":
                                        // b values reuse the number variable; anything but 0 or 1
                                        // fails the Check.
                                        number = ParseInt(value);
                                        Check((number == 0) || (number == 1));
                                        cell.StoredValue = number == 1;
                                        break;
                                    case "e":
                                        cell.StoredValue = new Exception(value);
                                        break;
                                    default:
                                        if (!string.IsNullOrEmpty(value))
                                        {
                                            double numericValue = ParseDouble(value);
                                            style = cell.Format();
                                            if ((style != null) && (style.NumberFormat() != null) && style.isDateFormat)
                                            {
                                                // The 1904 flag read from workbookPr selects the
                                                // date base, so one serial number gives different
                                                // dates in the two systems.
                                                DateTime date = Cell2.ToDateTime(numericValue, this.book.Uses1904DateSystem);
                                                cell.StoredValue = date;
                                            }
                                            else
                                            {
                                                cell.StoredValue = numericValue;
                                            }
                                        }
                                        break;
                                }
                                // Cells without a format get defaultStyle, which may itself be
                                // null.
                                if (cell.Format() == null)
                                {
                                    cell.Format(this.defaultStyle);
                                }
                                if (this.book.PreserveRawRecords() && (formula != null))
                                {
                                    cell.FormulaObject = formula;
                                }
                                // The pending formula and cell type are cleared so they do not
                                // carry over to the next cell.
                                formula = null;
                                cellType = string.Empty;
                                break;
                            }

                            default:
                                SkipNode(reader);
                                while (reader.MoveToNextAttribute())
                                {
                                    SkipNode(reader);
                                }
                                break;
                        }
                        break;

                    case XmlNodeType.EndElement:
                        // Only the sheetData end tag is at the starting depth; nested end tags are
                        // deeper.
                        if (reader.Depth == depth)
                        {
                            return;
                        }
                        break;

                    case XmlNodeType.Text:
                        break;

                    default:
                        SkipNode(reader);
                        break;
                }
            }
        }

        /// <summary>
        /// Reads the alignment and protection children of a non-empty xf. The caller has just
        /// walked the xf's attributes, leaving the reader on an attribute, whose depth is one more
        /// than the element's; depth therefore equals the children's depth, which is why they must
        /// match it exactly, and the xf end tag one level up ends the loop. This needs the xf to
        /// have at least one attribute.
        /// </summary>
        private static void ReadCellFormatDetails(XmlReader reader, SellaRex2 style)
        {
            int depth = reader.Depth;
            while (reader.Read())
            {
                string name = reader.Name;
                if (name.StartsWith("x:"))
                {
                    name = name.Substring(2);
                }
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (name)
                        {
                            case "alignment":
                                Check(reader.Depth == depth);
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        // horizontal and vertical go through the parse helpers;
                                        // shrinkToFit="1" passes true to WrapText, wrapText="1"
                                        // passes true to Hidden, and readingOrder is cast through
                                        // byte to TextDirection2.
                                        case "horizontal":
                                            style.HorizontalAlignment(ParseHorizontalAlignment(reader.Value));
                                            break;
                                        case "vertical":
                                            style.VerticalAlignment(ParseVerticalAlignment(reader.Value));
                                            break;
                                        case "textRotation":
                                            style.Rotation(ParseInt(reader.Value));
                                            break;
                                        case "shrinkToFit":
                                            style.WrapText(reader.Value == "1");
                                            break;
                                        case "readingOrder":
                                            style.TextDirection((TextDirection2) (byte) ParseInt(reader.Value));
                                            break;
                                        case "wrapText":
                                            style.Hidden(reader.Value == "1");
                                            break;
                                        case "indent":
                                            style.Indent(ParseInt(reader.Value));
                                            break;
                                        default:
                                            SkipNode(reader);
                                            break;
                                    }
                                }
                                break;

                            case "protection":
                                Check(reader.Depth == depth);
                                while (reader.MoveToNextAttribute())
                                {
                                    if (reader.Name == "locked")
                                    {
                                        // locked is true only for the exact value "1".
                                        style.Locked(reader.Value == "1");
                                    }
                                    else
                                    {
                                        SkipNode(reader);
                                    }
                                }
                                break;

                            default:
                                SkipNode(reader);
                                while (reader.MoveToNextAttribute())
                                {
                                    SkipNode(reader);
                                }
                                break;
                        }
                        break;

                    case XmlNodeType.EndElement:
                        if (reader.Depth <= depth)
                        {
                            return;
                        }
                        break;

                    default:
                        SkipNode(reader);
                        break;
                }
            }
        }

        /// <summary>
        /// Returns the text of the element the reader is on, reading up to the first end tag and
        /// keeping the last Text node seen. An empty element gives "", an element with no text node
        /// gives null, and a child element whose name differs from elementName returns "" at once;
        /// an empty elementName accepts any child. Running out of input fails the Check.
        /// </summary>
        private static string ReadElementText(XmlReader reader, string elementName)
        {
            string text = null;
            if (reader.IsEmptyElement)
            {
                return string.Empty;
            }
            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        if ((elementName != string.Empty) && !elementName.Equals(reader.Name))
                        {
                            return string.Empty;
                        }
                        break;

                    case XmlNodeType.Text:
                        text = reader.Value;
                        break;

                    case XmlNodeType.EndElement:
                        // Returns at the first end tag, which is the element's own when it holds
                        // only text.
                        return text;

                    default:
                        SkipNode(reader);
                        break;
                }
            }
            Check(false);
            return string.Empty;
        }

        /// <summary>
        /// Reads a dxf font into a CellFormat: superscript and subscript set escapement 1 and 2,
        /// name or rFont the name, color is read with black for auto, b calls SetBold, i SetLocked,
        /// u SetFamily 1 (2 for double) and strike SetHidden. sz and charset are only validated.
        /// Returns at the font's end tag, and null only if input ends first.
        /// </summary>
        private CellFormat ReadDxfFont(XmlReader reader)
        {
            CellFormat format = new CellFormat();
            int depth = reader.Depth;
            Color black = Color.FromArgb(0xff, 0, 0, 0);
            while (reader.Read())
            {
                string name = reader.Name;
                if (name.StartsWith("x:"))
                {
                    name = name.Substring(2);
                }
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (name)
                        {
                            case "vertAlign":
                                while (reader.MoveToNextAttribute())
                                {
                                    if ((reader.Name == "val") && (reader.Value == "superscript"))
                                    {
                                        format.SetEscapement((XLEscapementType) 1);
                                    }
                                    else if ((reader.Name == "val") && (reader.Value == "subscript"))
                                    {
                                        format.SetEscapement((XLEscapementType) 2);
                                    }
                                    else
                                    {
                                        SkipNode(reader);
                                    }
                                }
                                break;

                            case "sz":
                                while (reader.MoveToNextAttribute())
                                {
                                    if (reader.Name == "val")
                                    {
                                        ParseDouble(reader.Value);
                                    }
                                    else
                                    {
                                        SkipNode(reader);
                                    }
                                }
                                break;

                            case "name":
                            case "rFont":
                                while (reader.MoveToNextAttribute())
                                {
                                    if (reader.Name == "val")
                                    {
                                        format.SetName(reader.Value);
                                    }
                                    else
                                    {
                                        SkipNode(reader);
                                    }
                                }
                                break;

                            case "charset":
                                while (reader.MoveToNextAttribute())
                                {
                                    if (reader.Name == "val")
                                    {
                                        ParseInt(reader.Value);
                                    }
                                    else
                                    {
                                        SkipNode(reader);
                                    }
                                }
                                break;

                            case "color":
                                format.SetColor(this.ReadColor(reader, black));
                                break;

                            case "b":
                                format.SetBold(true);
                                break;

                            case "i":
                                format.SetLocked(true);
                                break;

                            case "u":
                                format.SetFamily((FontFamily) 1);
                                while (reader.MoveToNextAttribute())
                                {
                                    if (reader.Name == "val")
                                    {
                                        if (reader.Value.Equals("double"))
                                        {
                                            format.SetFamily((FontFamily) 2);
                                        }
                                    }
                                    else
                                    {
                                        SkipNode(reader);
                                    }
                                }
                                break;

                            case "strike":
                                format.SetHidden(true);
                                break;

                            case "condense":
                            case "extend":
                                while (reader.MoveToNextAttribute())
                                {
                                    if (reader.Name != "val")
                                    {
                                        SkipNode(reader);
                                    }
                                }
                                break;

                            default:
                                SkipNode(reader);
                                break;
                        }
                        break;

                    case XmlNodeType.EndElement:
                        if (reader.Depth <= depth)
                        {
                            return format;
                        }
                        break;

                    default:
                        SkipNode(reader);
                        break;
                }
            }
            return null;
        }

        /// <summary>
        /// Border reader for conditional formats, writing into CellBorders. The diagonal attributes
        /// set the direction by presence alone, whatever their value, and the later one wins. Each
        /// side must be a direct child and is read by ReadBorderLine. depth is taken before the
        /// attribute loop, so it is the border element's own depth and its end tag ends the read.
        /// </summary>
        private CellBorders ReadDxfBorder(XmlReader reader)
        {
            CellBorders borders = new CellBorders();
            int depth = reader.Depth;
            BorderStyle2 lineStyle;
            Color lineColor;
            while (reader.MoveToNextAttribute())
            {
                switch (reader.Name)
                {
                    case "diagonalUp":
                        borders.SetDiagonalStyle((DiagonalBorder) 2);
                        break;
                    case "diagonalDown":
                        borders.SetDiagonalStyle((DiagonalBorder) 1);
                        break;
                }
            }
            while (reader.Read())
            {
                string name = reader.Name;
                if (name.StartsWith("x:"))
                {
                    name = name.Substring(2);
                }
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (name)
                        {
                            case "left":
                                Check(reader.Depth == depth + 1);
                                this.ReadBorderLine(reader, out lineStyle, out lineColor);
                                borders.SetLeft(lineStyle);
                                borders.SetLeftColor(lineColor);
                                break;
                            case "right":
                                Check(reader.Depth == depth + 1);
                                this.ReadBorderLine(reader, out lineStyle, out lineColor);
                                borders.SetRight(lineStyle);
                                borders.SetRightColor(lineColor);
                                break;
                            case "top":
                                Check(reader.Depth == depth + 1);
                                this.ReadBorderLine(reader, out lineStyle, out lineColor);
                                borders.SetTop(lineStyle);
                                borders.SetTopColor(lineColor);
                                break;
                            case "bottom":
                                Check(reader.Depth == depth + 1);
                                this.ReadBorderLine(reader, out lineStyle, out lineColor);
                                borders.SetBottom(lineStyle);
                                borders.SetBottomColor(lineColor);
                                break;
                            case "diagonal":
                                Check(reader.Depth == depth + 1);
                                this.ReadBorderLine(reader, out lineStyle, out lineColor);
                                borders.SetDiagonal(lineStyle);
                                borders.SetDiagonalColor(lineColor);
                                break;
                            default:
                                SkipNode(reader);
                                break;
                        }
                        break;

                    case XmlNodeType.EndElement:
                        if (reader.Depth == depth)
                        {
                            return borders;
                        }
                        break;

                    default:
                        SkipNode(reader);
                        break;
                }
            }
            return null;
        }

        /// <summary>
        /// Reads a dxf fill into a CellFill: patternType through ParseFillPattern, bgColor into
        /// SetForegroundColor and fgColor into SetBackgroundColor, with transparent white for auto
        /// colours. Returns at the fill's end tag.
        /// </summary>
        private CellFill ReadDxfFill(XmlReader reader)
        {
            CellFill fill = new CellFill();
            int depth = reader.Depth;
            Color noColor = Color.FromArgb(0, 0xff, 0xff, 0xff);
            while (reader.Read())
            {
                string name = reader.Name;
                if (name.StartsWith("x:"))
                {
                    name = name.Substring(2);
                }
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (name)
                        {
                            case "patternFill":
                                Check(reader.Depth == depth + 1);
                                while (reader.MoveToNextAttribute())
                                {
                                    if (reader.Name == "patternType")
                                    {
                                        fill.SetPattern(ParseFillPattern(reader.Value));
                                    }
                                    else
                                    {
                                        SkipNode(reader);
                                    }
                                }
                                break;
                            case "bgColor":
                                fill.SetForegroundColor(this.ReadColor(reader, noColor));
                                break;
                            case "fgColor":
                                fill.SetBackgroundColor(this.ReadColor(reader, noColor));
                                break;
                            default:
                                SkipNode(reader);
                                break;
                        }
                        break;

                    case XmlNodeType.EndElement:
                        if (reader.Depth == depth)
                        {
                            return fill;
                        }
                        break;

                    default:
                        SkipNode(reader);
                        break;
                }
            }
            return null;
        }

        /// <summary>
        /// Resolves a colour element from its attributes in document order. auto="1" returns
        /// autoColor at once and ignores the rest; theme looks up GetOfficeColor; tint adjusts
        /// whatever colour was read before it, so it needs theme or rgb first to have a base;
        /// indexed uses the book palette; rgb is ARGB hex. With none of these the result is
        /// transparent white.
        /// </summary>
        private Color ReadColor(XmlReader reader, Color autoColor)
        {
            double tint = -1.0;
            int theme = -1;
            Color color = Color.FromArgb(0, 0xff, 0xff, 0xff);
            while (reader.MoveToNextAttribute())
            {
                switch (reader.Name)
                {
                    case "auto":
                        if (ParseInt(reader.Value) == 1)
                        {
                            return autoColor;
                        }
                        break;
                    case "theme":
                        theme = ParseInt(reader.Value);
                        color = this.book.GetOfficeColor(theme);
                        break;
                    case "tint":
                        tint = ParseDouble(reader.Value);
                        color = SellaRex2.TintColor(color, tint);
                        break;
                    case "indexed":
                        color = this.book.IndexToColor(ParseInt(reader.Value));
                        break;
                    case "rgb":
                    {
                        // Convert.ToUInt32 is called directly, so a malformed rgb value raises
                        // FormatException rather than going through Check; "FF112233" gives alpha
                        // 0xFF, red 0x11, green 0x22, blue 0x33.
                        uint value = Convert.ToUInt32(reader.Value, 16);
                        color = Color.FromArgb((byte) (value >> 24), (byte) ((value & 16711680u) >> 16), (byte) ((value & 65280u) >> 8), (byte) (value & 0xffu));
                        break;
                    }
                    default:
                        SkipNode(reader);
                        break;
                }
            }
            return color;
        }

        /// <summary>
        /// Reads one side of a border: style from its attribute, colour from a direct color child
        /// with black for auto. Without these the side is BorderStyle2.a with transparent white.
        /// depth and IsEmptyElement are taken before the attribute loop moves the reader off the
        /// element, and an empty side returns right after its attributes.
        /// </summary>
        private void ReadBorderLine(XmlReader reader, out BorderStyle2 lineStyle, out Color lineColor)
        {
            int depth = reader.Depth;
            lineStyle = BorderStyle2.a;
            Color black = Color.FromArgb(0xff, 0, 0, 0);
            lineColor = Color.FromArgb(0, 0xff, 0xff, 0xff);
            bool isEmpty = reader.IsEmptyElement;
            while (reader.MoveToNextAttribute())
            {
                if (reader.Name == "style")
                {
                    lineStyle = ParseBorderStyle(reader.Value);
                }
                else
                {
                    SkipNode(reader);
                }
            }
            if (isEmpty)
            {
                return;
            }
            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        // Both "x:color" and "color" are accepted, since this loop does not strip
                        // prefixes.
                        if ((reader.Name == "x:color") || (reader.Name == "color"))
                        {
                            Check(reader.Depth == depth + 1);
                            lineColor = this.ReadColor(reader, black);
                        }
                        else
                        {
                            SkipNode(reader);
                        }
                        break;

                    case XmlNodeType.EndElement:
                        if (reader.Depth == depth)
                        {
                            return;
                        }
                        break;

                    default:
                        SkipNode(reader);
                        break;
                }
            }
        }

        /// <summary>
        /// Builds a format holding only border settings for ReadStyles' border list. diagonalUp
        /// sets direction 2 and diagonalDown 1 by presence alone, the later one winning. Each side
        /// must be a direct child; other children are passed over. Returns at the end tag named
        /// border.
        /// </summary>
        private SellaRex2 ReadBorder(XmlReader reader)
        {
            SellaRex2 style = new SellaRex2(this.book);
            int depth = reader.Depth;
            BorderStyle2 lineStyle;
            Color lineColor;
            while (reader.MoveToNextAttribute())
            {
                switch (reader.Name)
                {
                    case "diagonalUp":
                        style.DiagonalDirection((DiagonalBorder) 2);
                        break;
                    case "diagonalDown":
                        style.DiagonalDirection((DiagonalBorder) 1);
                        break;
                }
            }
            while (reader.Read())
            {
                string name = reader.Name;
                if (name.StartsWith("x:"))
                {
                    name = name.Substring(2);
                }
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (name)
                        {
                            case "left":
                                Check(reader.Depth == depth + 1);
                                this.ReadBorderLine(reader, out lineStyle, out lineColor);
                                style.LeftBorderColor(lineColor);
                                style.LeftBorderStyle(lineStyle);
                                break;
                            case "right":
                                Check(reader.Depth == depth + 1);
                                this.ReadBorderLine(reader, out lineStyle, out lineColor);
                                style.RightBorderColor(lineColor);
                                style.RightBorderStyle(lineStyle);
                                break;
                            case "top":
                                Check(reader.Depth == depth + 1);
                                this.ReadBorderLine(reader, out lineStyle, out lineColor);
                                style.TopBorderColor(lineColor);
                                style.TopBorderStyle(lineStyle);
                                break;
                            case "bottom":
                                Check(reader.Depth == depth + 1);
                                this.ReadBorderLine(reader, out lineStyle, out lineColor);
                                style.BottomBorderColor(lineColor);
                                style.BottomBorderStyle(lineStyle);
                                break;
                            case "diagonal":
                                Check(reader.Depth == depth + 1);
                                this.ReadBorderLine(reader, out lineStyle, out lineColor);
                                style.DiagonalBorderColor(lineColor);
                                style.DiagonalBorderStyle(lineStyle);
                                break;
                            default:
                                SkipNode(reader);
                                while (reader.MoveToNextAttribute())
                                {
                                    SkipNode(reader);
                                }
                                break;
                        }
                        break;

                    case XmlNodeType.EndElement:
                        if (name == "border")
                        {
                            return style;
                        }
                        break;

                    default:
                        SkipNode(reader);
                        break;
                }
            }
            return style;
        }

        /// <summary>
        /// Builds a format holding only fill settings for ReadStyles' fill list. The pattern
        /// defaults to FillPattern.b when patternFill is missing or has no patternType, and is
        /// applied at the fill's end tag; bgColor sets BackColor and fgColor ForeColor, both two
        /// levels below the fill.
        /// </summary>
        private SellaRex2 ReadFill(XmlReader reader)
        {
            SellaRex2 style = new SellaRex2(this.book);
            FillPattern pattern = FillPattern.b;
            int depth = reader.Depth;
            while (reader.Read())
            {
                string name = reader.Name;
                if (name.StartsWith("x:"))
                {
                    name = name.Substring(2);
                }
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (name)
                        {
                            case "patternFill":
                                Check(reader.Depth == depth + 1);
                                while (reader.MoveToNextAttribute())
                                {
                                    if (reader.Name == "patternType")
                                    {
                                        pattern = ParseFillPattern(reader.Value);
                                    }
                                    else
                                    {
                                        SkipNode(reader);
                                    }
                                }
                                break;
                            case "bgColor":
                                Check(reader.Depth == depth + 2);
                                style.BackColor(this.ReadColor(reader, Color.FromArgb(0, 0xff, 0xff, 0xff)));
                                break;
                            case "fgColor":
                                Check(reader.Depth == depth + 2);
                                style.ForeColor(this.ReadColor(reader, Color.FromArgb(0, 0xff, 0xff, 0xff)));
                                break;
                            default:
                                SkipNode(reader);
                                while (reader.MoveToNextAttribute())
                                {
                                    SkipNode(reader);
                                }
                                break;
                        }
                        break;

                    case XmlNodeType.EndElement:
                        if (name == "fill")
                        {
                            // The pattern is applied only at the end tag, after both colours have
                            // been read.
                            style.FillPattern(pattern);
                            return style;
                        }
                        break;

                    default:
                        SkipNode(reader);
                        break;
                }
            }
            return style;
        }

        /// <summary>
        /// Reads a font or run-properties element into an ExcelFont, starting from Arial, size 10,
        /// black and no styling. Any u element gives single underline whatever its value, and when
        /// both superscript and subscript appear superscript wins. The element must not be empty,
        /// because the result is built at the end tag named font or rPr.
        /// </summary>
        private ExcelFont ReadFont(XmlReader reader)
        {
            float size = 10f;
            string fontName = "Arial";
            Color color = Color.FromArgb(0xff, 0, 0, 0);
            XLUnderlineStyle underline = XLUnderlineStyle.None;
            bool strikeout = false;
            bool italic = false;
            bool bold = false;
            bool superscript = false;
            bool subscript = false;
            while (reader.Read())
            {
                string name = reader.Name;
                if (name.StartsWith("x:"))
                {
                    name = name.Substring(2);
                }
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (name)
                        {
                            case "vertAlign":
                                while (reader.MoveToNextAttribute())
                                {
                                    if ((reader.Name == "val") && (reader.Value == "superscript"))
                                    {
                                        superscript = true;
                                    }
                                    else if ((reader.Name == "val") && (reader.Value == "subscript"))
                                    {
                                        subscript = true;
                                    }
                                    else
                                    {
                                        SkipNode(reader);
                                    }
                                }
                                break;

                            case "sz":
                                while (reader.MoveToNextAttribute())
                                {
                                    if (reader.Name == "val")
                                    {
                                        // Size is narrowed to float: sz="11" gives 11f.
                                        size = (float) ParseDouble(reader.Value);
                                    }
                                    else
                                    {
                                        SkipNode(reader);
                                    }
                                }
                                break;

                            case "name":
                            case "rFont":
                                while (reader.MoveToNextAttribute())
                                {
                                    if (reader.Name == "val")
                                    {
                                        fontName = reader.Value;
                                    }
                                    else
                                    {
                                        SkipNode(reader);
                                    }
                                }
                                break;

                            case "charset":
                                while (reader.MoveToNextAttribute())
                                {
                                    if (reader.Name == "val")
                                    {
                                        ParseInt(reader.Value);
                                    }
                                    else
                                    {
                                        SkipNode(reader);
                                    }
                                }
                                break;

                            case "color":
                                color = this.ReadColor(reader, Color.FromArgb(0xff, 0, 0, 0));
                                break;

                            case "b":
                                bold = true;
                                break;

                            case "i":
                                italic = true;
                                break;

                            case "u":
                                underline = XLUnderlineStyle.Single;
                                break;

                            case "strike":
                                strikeout = true;
                                break;

                            default:
                                SkipNode(reader);
                                while (reader.MoveToNextAttribute())
                                {
                                    SkipNode(reader);
                                }
                                break;
                        }
                        break;

                    case XmlNodeType.EndElement:
                        if ((name == "font") || (name == "rPr"))
                        {
                            XLFontScript script = XLFontScript.None;
                            if (superscript || subscript)
                            {
                                script = superscript ? XLFontScript.Superscript : XLFontScript.Subscript;
                            }
                            return new ExcelFont(fontName, size, bold, italic, strikeout, script, underline, color);
                        }
                        break;

                    default:
                        SkipNode(reader);
                        break;
                }
            }
            return null;
        }

        /// <summary>
        /// Reads a colour from the children of the element the reader is on, up to that element's
        /// end tag. A scheme colour wins and is tinted when a tint was given, val 40000 giving 0.4;
        /// otherwise a six-digit srgbClr val or sysClr lastClr is used with the alpha read, 255 by
        /// default; otherwise the result is transparent white, which ReadTheme treats as no colour.
        /// </summary>
        private Color ReadThemeColor(XmlReader reader)
        {
            int alpha = 0xff;
            string elementName = reader.Name;
            Color schemeColor = Color.FromArgb(0, 0, 0, 0);
            string rgb = string.Empty;
            string schemeName = "Office";
            double tint = 0.0;
            while (reader.Read())
            {
                string name = reader.Name;
                if (name.StartsWith("a:"))
                {
                    name = name.Substring(2);
                }
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (name)
                        {
                            case "sysClr":
                                while (reader.MoveToNextAttribute())
                                {
                                    if (reader.Name == "lastClr")
                                    {
                                        rgb = reader.Value;
                                    }
                                }
                                break;
                            case "srgbClr":
                                while (reader.MoveToNextAttribute())
                                {
                                    if (reader.Name == "val")
                                    {
                                        rgb = reader.Value;
                                    }
                                }
                                break;
                            case "alpha":
                                while (reader.MoveToNextAttribute())
                                {
                                    if (reader.Name == "val")
                                    {
                                        alpha = ParseInt(reader.Value);
                                    }
                                }
                                break;
                            case "tint":
                                while (reader.MoveToNextAttribute())
                                {
                                    if (reader.Name == "val")
                                    {
                                        tint = ParseDouble(reader.Value) / 100000.0;
                                    }
                                }
                                break;
                            case "schemeClr":
                                while (reader.MoveToNextAttribute())
                                {
                                    if (reader.Name == "val")
                                    {
                                        // Scheme colours are always looked up in the scheme named
                                        // "Office", whatever scheme ReadTheme registered.
                                        schemeColor = this.book.GetThemeColor(reader.Value, schemeName);
                                    }
                                }
                                break;
                        }
                        break;

                    case XmlNodeType.EndElement:
                        if (reader.Name.Equals(elementName))
                        {
                            // A scheme lookup that returns zero in all four channels counts as no
                            // scheme colour.
                            if (schemeColor != Color.FromArgb(0, 0, 0, 0))
                            {
                                if (tint != 0.0)
                                {
                                    return SellaRex2.TintColor(schemeColor, tint);
                                }
                                return schemeColor;
                            }
                            // rgb must be exactly six hex digits; "1F3864" gives red 0x1F, green
                            // 0x38, blue 0x64.
                            if ((rgb != string.Empty) && (rgb.Length == 6))
                            {
                                int red = ParseInt(rgb.Substring(0, 2), 16);
                                int green = ParseInt(rgb.Substring(2, 2), 16);
                                int blue = ParseInt(rgb.Substring(4, 2), 16);
                                return Color.FromArgb((byte) alpha, (byte) red, (byte) green, (byte) blue);
                            }
                            return Color.FromArgb(0, 0xff, 0xff, 0xff);
                        }
                        break;
                }
            }
            // Input ending before the element's end tag gives Color.Transparent.
            return Color.Transparent;
        }

        /// <summary>
        /// The body is empty: calls leave the reader where it is, so callers inside attribute loops
        /// move on with MoveToNextAttribute and callers in read loops move on with Read.
        /// </summary>
        internal static void SkipNode(XmlReader reader)
        {
        }

        /// <summary>
        /// Only "%20" is decoded, to a space: "media/my%20pic.png" becomes "media/my pic.png";
        /// other escapes stay as written.
        /// </summary>
        private string DecodeTarget(string target)
        {
            StringBuilder builder = new StringBuilder(target);
            builder.Replace("%20", " ");
            return builder.ToString();
        }

        /// <summary>
        /// Case is ignored; "distributed" maps to value 7, and "none" and any unknown word both
        /// give HorizontalAlignment2.a.
        /// </summary>
        private static HorizontalAlignment2 ParseHorizontalAlignment(string value)
        {
            switch (value.ToLower())
            {
                case "none":
                    return HorizontalAlignment2.a;
                case "left":
                    return HorizontalAlignment2.c;
                case "right":
                    return HorizontalAlignment2.e;
                case "center":
                    return HorizontalAlignment2.d;
                case "justify":
                    return HorizontalAlignment2.g;
                case "fill":
                    return HorizontalAlignment2.f;
                case "general":
                    return HorizontalAlignment2.b;
                case "centercontinuous":
                    return HorizontalAlignment2.h;
                case "distributed":
                    return (HorizontalAlignment2) 7;
                default:
                    return HorizontalAlignment2.a;
            }
        }

        /// <summary>
        /// Case is ignored; words other than top, bottom, center and justify, including
        /// distributed, give VerticalAlignment2.a.
        /// </summary>
        private static VerticalAlignment2 ParseVerticalAlignment(string value)
        {
            switch (value.ToLower())
            {
                case "none":
                    return VerticalAlignment2.a;
                case "top":
                    return VerticalAlignment2.b;
                case "bottom":
                    return VerticalAlignment2.d;
                case "center":
                    return VerticalAlignment2.c;
                case "justify":
                    return VerticalAlignment2.e;
                default:
                    return VerticalAlignment2.a;
            }
        }

        /// <summary>
        /// Exact, case-sensitive match; unknown patterns give FillPattern.a, the same as "none".
        /// </summary>
        private static FillPattern ParseFillPattern(string value)
        {
            switch (value)
            {
                case "none":
                    return FillPattern.a;
                case "solid":
                    return FillPattern.b;
                case "mediumGray":
                    return FillPattern.c;
                case "darkGray":
                    return FillPattern.d;
                case "lightGray":
                    return FillPattern.e;
                case "darkHorizontal":
                    return FillPattern.f;
                case "darkVertical":
                    return FillPattern.g;
                case "darkDown":
                    return FillPattern.h;
                case "darkUp":
                    return FillPattern.i;
                case "darkGrid":
                    return FillPattern.j;
                case "darkTrellis":
                    return FillPattern.k;
                case "lightHorizontal":
                    return FillPattern.l;
                case "lightVertical":
                    return FillPattern.m;
                case "lightDown":
                    return FillPattern.n;
                case "lightUp":
                    return FillPattern.o;
                case "lightGrid":
                    return FillPattern.p;
                case "lightTrellis":
                    return FillPattern.q;
                case "gray0625":
                    return FillPattern.s;
                case "gray125":
                    return FillPattern.r;
                default:
                    return FillPattern.a;
            }
        }

        /// <summary>
        /// Exact, case-sensitive match; unknown styles give BorderStyle2.a, the same as "none".
        /// </summary>
        private static BorderStyle2 ParseBorderStyle(string value)
        {
            switch (value)
            {
                case "none":
                    return BorderStyle2.a;
                case "thin":
                    return BorderStyle2.b;
                case "medium":
                    return BorderStyle2.c;
                case "dashed":
                    return BorderStyle2.d;
                case "dotted":
                    return BorderStyle2.e;
                case "thick":
                    return BorderStyle2.f;
                case "double":
                    return BorderStyle2.g;
                case "hair":
                    return BorderStyle2.h;
                case "mediumDashed":
                    return BorderStyle2.i;
                case "dashDot":
                    return BorderStyle2.j;
                case "mediumDashDot":
                    return BorderStyle2.k;
                case "dashDotDot":
                    return BorderStyle2.l;
                case "mediumDashDotDot":
                    return BorderStyle2.m;
                case "slantDashDot":
                    return BorderStyle2.n;
                default:
                    return BorderStyle2.a;
            }
        }

        /// <summary>
        /// Both "dbl" and "thinThin" give UnderlineStyle.b; unknown values give a, the same as
        /// "sng".
        /// </summary>
        private static UnderlineStyle ParseLineStyle(string value)
        {
            switch (value)
            {
                case "sng":
                    return UnderlineStyle.a;
                case "dbl":
                case "thinThin":
                    return UnderlineStyle.b;
                case "thickThin":
                    return UnderlineStyle.c;
                case "thinThick":
                    return UnderlineStyle.d;
                case "tri":
                    return UnderlineStyle.e;
                default:
                    return UnderlineStyle.a;
            }
        }

        /// <summary>
        /// Unknown dash names give DashStyle2.a, the same as "solid".
        /// </summary>
        private static DashStyle2 ParseDashStyle(string value)
        {
            switch (value)
            {
                case "solid":
                    return DashStyle2.a;
                case "sysDash":
                    return DashStyle2.b;
                case "sysDot":
                    return DashStyle2.c;
                case "sysDashDot":
                    return DashStyle2.d;
                case "sysDashDotDot":
                    return DashStyle2.e;
                case "dot":
                    return DashStyle2.f;
                case "dash":
                    return DashStyle2.g;
                case "lgDash":
                    return DashStyle2.h;
                case "dashDot":
                    return DashStyle2.i;
                case "lgDashDot":
                    return DashStyle2.j;
                case "lgDashDotDot":
                    return DashStyle2.k;
                default:
                    return DashStyle2.a;
            }
        }

        /// <summary>
        /// Returns the row and column of the first cell of a reference; for a range such as "B2:C3"
        /// the end is parsed and discarded.
        /// </summary>
        internal static void ParseCellRef(string reference, out int row, out int column)
        {
            int rowCount;
            int columnCount;
            ParseCellRange(reference, out row, out column, out rowCount, out columnCount);
        }

        /// <summary>
        /// Parses "B2" or "B2:D5" through CellRange2 into the first cell and the size: "B2:D5"
        /// gives the row and column of B2 with columnCount 3 and rowCount 4, and a single cell
        /// gives counts of 1. A null or empty reference, more than two addresses and a reversed
        /// range fail the Check; the outs are zeroed first so they hold a value on every path.
        /// </summary>
        internal static void ParseCellRange(string reference, out int row, out int column, out int rowCount, out int columnCount)
        {
            rowCount = columnCount = row = column = 0;
            Check((reference != null) && (reference.Length > 0));
            CellRange2 range = new CellRange2(reference);
            CellAddress[] cells = range.Cells();
            Check((cells.Length > 0) && !(cells.Length > 2));
            column = cells[0].Column();
            row = cells[0].Row();
            rowCount = columnCount = 1;
            if (cells.Length > 1)
            {
                columnCount = cells[1].Column() - column + 1;
                rowCount = cells[1].Row() - row + 1;
                Check((rowCount >= 1) && !(columnCount < 1));
            }
        }

        private static int ParseInt(string value)
        {
            return ParseInt(value, 10);
        }

        /// <summary>
        /// Parses with Convert.ToInt64 in the given radix, turning any conversion error into a
        /// Check failure, then narrows to int by truncation: hex "FF00FF00" is 4278255360 and
        /// becomes -16711936. A null string converts to 0 without error.
        /// </summary>
        private static int ParseInt(string value, int radix)
        {
            long result = 0L;
            try
            {
                result = Convert.ToInt64(value, radix);
            }
            catch
            {
                Check(false);
            }
            return (int) result;
        }

        /// <summary>
        /// Uses the invariant culture, so "1.5" parses the same under every locale; a null string
        /// converts to 0 and any conversion error becomes a Check failure.
        /// </summary>
        private static double ParseDouble(string value)
        {
            double result = 0.0;
            try
            {
                result = Convert.ToDouble(value, CultureInfo.InvariantCulture);
            }
            catch
            {
                Check(false);
            }
            return result;
        }
    }
}
