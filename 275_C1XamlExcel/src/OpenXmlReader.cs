/*
 * Reads an Open XML spreadsheet package from a zip archive into a C1XLBook. LoadRelations runs
 * first and reads, in a fixed order, the content-type list, the package and workbook
 * relationships, core properties, the shared string table, the theme and the styles part. These
 * fill the reader's lookup tables and the book's fonts, number formats, styles, palette and color
 * schemes. LoadInternalAsync then walks the book's part paths and hands each part to a drawing,
 * pivot-cache or format reader, chosen by the part's root element. LoadSheetAsync reads a single
 * worksheet part instead. The open archive stays in _zipFile so a later sheet load can reuse it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Windows.UI.Xaml.Media.Imaging;
using Windows.UI;
using System.Xml;
using System.IO;
using Windows.Storage;
using System.Threading.Tasks;
using C1.C1Zip;
using C1.Xaml.Excel.Tables;
using C1.Xaml.Excel.PivotTables;
using Windows.Foundation;
using Windows.Storage.Streams;
using Windows.UI.Xaml.Media.Animation;

namespace C1.Xaml.Excel
{
    /// <summary>
    /// Reader OpenXml file
    /// </summary>
    internal partial class OpenXmlReader
    {
        /// <summary>
        /// Maps a relationship domain to a table of numeric relationship ids and their converted
        /// target paths. The domain is "" for the package-level _rels/.rels and "workbook" for the
        /// workbook relationships; LoadRelationships fills each table.
        /// </summary>
        private Dictionary<string, Dictionary<int, string>> _relationships;
        /// <summary>
        /// Default content types from [Content_Types].xml, keyed by file extension.
        /// </summary>
        private Dictionary<string, string> _extensions;
        /// <summary>
        /// Override content types keyed by part name, such as "/xl/workbook.xml". Sst tests this
        /// table, and LoadInternalAsync looks up each part's content type here to decide whether to
        /// skip it.
        /// </summary>
        private Dictionary<string, string> _relations;
        private Dictionary<string, WriteableBitmap> _images;
        /// <summary>
        /// First cell format seen by LoadStyles that qualifies as the default (see the xf handling
        /// there). Once set, later formats never replace it.
        /// </summary>
        private XLStyle _defaultStyle;

        /// <summary>
        /// Shared strings in document order, so position i holds the i-th si entry. Plain entries
        /// are stored as text, rich entries as their Rtf form.
        /// </summary>
        private List<string> _strings;

        /// <summary>
        /// Archive currently being read. The LoadSheetAsync overloads fall back to it when they are
        /// given a null file, stream or archive.
        /// </summary>
        private C1ZipFile _zipFile;
        private C1XLBook _book;

        /// <summary>
        /// Differential formats from the dxfs section of the styles part, kept in element order.
        /// </summary>
        private List<XLConditionalFormattingRule> _dxfs;

        /// <summary>
        /// Only creates empty lookup tables; nothing is read until a LoadAsync or LoadSheetAsync
        /// call.
        /// </summary>
        public OpenXmlReader(C1XLBook book)
        {
            _relations = new Dictionary<string, string>();
            _extensions = new Dictionary<string, string>();
            _relationships = new Dictionary<string, Dictionary<int, string>>();
            _strings = new List<string>();

            _images = new Dictionary<string, WriteableBitmap>();

            _dxfs = new List<XLConditionalFormattingRule>();

            _book = book;
        }

        /// <summary>
        /// Valid only after LoadContextType has filled _relations from the content-type overrides.
        /// </summary>
        public bool Sst
        {
            get { return _relations.ContainsKey(@"/xl/sharedStrings.xml"); }
        }

        /// <summary>
        /// Opens the file as a read-only archive, keeps it in _zipFile and runs the full load on
        /// it.
        /// </summary>
        public async Task LoadAsync(StorageFile file, bool fillSheets)
        {
            _zipFile = await C1ZipFile.OpenAsync(file, FileAccess.Read);
            await LoadAsync(_zipFile, fillSheets);
        }

        /// <summary>
        /// Same flow as the file overload, with the archive read from a stream.
        /// </summary>
        public async Task LoadAsync(Stream stream, bool fillSheets)
        {
            _zipFile = await C1ZipFile.OpenAsync(stream, FileAccess.Read);
            await LoadAsync(_zipFile, fillSheets);
        }

        /// <summary>
        /// A false condition is passed to C1XLBook.Throw with the BadOpenXmlFile message. Every
        /// required part and element shape in this reader is checked this way.
        /// </summary>
        static void XlsxAssert(bool condition)
        {
            if (!condition)
            {
                C1XLBook.Throw(Strings.BadOpenXmlFile, true);
            }
        }

        /// <summary>
        /// Raises the book's InitializationSuspended counter before the load and lowers it
        /// afterwards. Loaded is set in between, and ApplySuspended runs only once the counter is
        /// back to its earlier value.
        /// </summary>
        public async Task LoadAsync(C1ZipFile zipFile, bool fillSheets)
        {
            _book.InitializationSuspended++;

            await LoadInternalAsync(zipFile, fillSheets);
            _book.Loaded = true;

            _book.InitializationSuspended--;
            _book.ApplySuspended();
        }

        public async Task LoadInternalAsync(C1ZipFile zipFile, bool fillSheets)
        {
            _zipFile = zipFile;

            // Package tables, shared strings, theme and styles are read first. The _relations
            // lookup inside the loop below needs the content-type overrides gathered here.
            LoadRelations(zipFile);

            // Each path from _getSheets is split on '/'; the text before the first slash is used
            // as its leading segment.
            var drawings = _book._getSheets();
            // Keeps only the zip entries whose path starts with the leading segment of some part
            // path, so the per-part search in the loop scans a shorter list.
            var entries = zipFile.Entries.Where(e => drawings.Any(d => e.Path.StartsWith(d.Split('/')[0]))).ToList();
            // With CheckCharacters off, XmlReader accepts characters outside the XML character
            // range instead of throwing.
            var settings = new XmlReaderSettings { CheckCharacters = false };

            // With fillSheets, existing sheets are removed first so that reading the parts
            // rebuilds the sheet list from the file.
            if (fillSheets)
            {
                _book.Sheets.Clear();
            }

            foreach (var drawing in drawings)
            {
                var id = drawing.Split('/')[0];
                // The entry passed on to the drawing reader is the first filtered entry that
                // shares the part's leading segment. A part with no such entry is skipped.
                var entry = entries.Find(en => en.Path.StartsWith(id));
                if (entry == null)
                    continue;

                // The part must have a content-type override, because the dictionary indexer
                // throws KeyNotFoundException for an unknown key.
                var rel = _relations[drawing];
                // VML drawing parts, and parts whose content type is the literal "shared strings",
                // are not read in this loop.
                if (rel.Contains(@"vmlDrawing") || rel == "shared strings")
                    continue;

                using (var s = zipFile.Entries[drawing].OpenReader())
                {
                    using (var r = XmlReader.Create(s, settings))
                    {
                        // The root element of the part decides which reader gets it. Drawing parts
                        // are checked first, then pivot cache definitions, then pivot cache
                        // records, and anything else goes to XlsxFormat.
                        if (XlsxDrawing.IsElement(r))
                        {
                            XlsxDrawing drawingBook = new XlsxDrawing(_book, null, true);
                            await drawingBook.ReadDrawingPartAsync(r, zipFile, entry, fillSheets);
                        }
                        else if (XlsxPivotCache.IsCacheDefinitionElement(r))
                        {
                            XlsxPivotCache pivotCacheBook = new XlsxPivotCache(_book, null, true);
                            // The cache id is read from the part path; it is what links a cache
                            // definition to its records.
                            var id2 = XlsxPivotCache.ReadIdFromPath(drawing);
                            pivotCacheBook.ReadCacheDefinition(r, id2, zipFile);
                        }
                        else if (XlsxPivotCache.IsCacheRecordsElement(r))
                        {
                            var id2 = XlsxPivotCache.ReadIdFromPath(drawing);
                            // Records are attached to the book's pivot cache with the same id, so
                            // the matching definition part must come earlier in the part order.
                            var pivotCache = _book.PivotCaches.FirstOrDefault(c => c.Id == id2);
                            pivotCache.ReadCacheRecords(r);
                        }
                        else
                        {
                            XlsxFormat(r);
                        }
                    }
                }
            }

            // Runs once, after every part has been read.
            _book.UpdateObservers();
        }

        /// <summary>
        /// Content types must be read first, because Sst consults _relations. A missing
        /// content-type list, package rels, workbook rels or styles part fails through XlsxAssert.
        /// Core properties and the theme are optional. Shared strings are read only when the
        /// overrides list them and the entry exists.
        /// </summary>
        void LoadRelations(C1ZipFile zipFile)
        {
            // [Content_Types].xml
            var entry = zipFile.Entries[@"[Content_Types].xml"];
            XlsxAssert(entry != null);

            using (var stream = entry.OpenReader())
            {
                using (var reader = XmlReader.Create(stream))
                {
                    LoadContextType(reader);
                }
            }

            // _rels/.rels
            entry = zipFile.Entries[@"_rels/.rels"];
            XlsxAssert(entry != null);

            using (var stream = entry.OpenReader())
            {
                using (var reader = XmlReader.Create(stream))
                {
                    LoadRelationships(reader, "");
                }
            }

            // xl/_rels/workbook.xml.rels
            entry = zipFile.Entries[@"xl/_rels/workbook.xml.rels"];
            XlsxAssert(entry != null);

            using (var stream = entry.OpenReader())
            {
                using (var reader = XmlReader.Create(stream))
                {
                    LoadRelationships(reader, "workbook");
                }
            }

            // docProps/core.xml
            entry = zipFile.Entries[@"docProps/core.xml"];
            if (entry != null)
            {
                using (var stream = entry.OpenReader())
                {
                    using (var reader = XmlReader.Create(stream))
                        LoadCoreProperties(reader);
                }
            }

            // xl/sharedStrings.xml
            if (Sst)
            {
                // A shared string part listed in the content types but absent from the archive is
                // tolerated.
                entry = zipFile.Entries[@"xl/sharedStrings.xml"];
                if (entry != null)
                {
                    using (var stream = entry.OpenReader())
                    {
                        using (var reader = XmlReader.Create(stream))
                        {
                            LoadSharedStringTable(reader);
                        }
                    }
                }
            }
            // xl/theme/theme1.xml
            entry = zipFile.Entries[@"xl/theme/theme1.xml"];
            if (entry != null)
            {
                using (var stream = entry.OpenReader())
                {
                    using (var reader = XmlReader.Create(stream))
                    {
                        LoadThemes(reader);
                    }
                }
            }

            // xl/styles.xml
            entry = zipFile.Entries[@"xl/styles.xml"];
            // The styles part is required. It is read last, after the theme.
            XlsxAssert(entry != null);

            using (var stream = entry.OpenReader())
            {
                using (var reader = XmlReader.Create(stream))
                {
                    LoadStyles(reader);
                }
            }
        }

        /// <summary>
        /// Opens the file when one is given; with null, it reuses the archive from an earlier load.
        /// </summary>
        internal async Task LoadSheetAsync(StorageFile file, int sheetIndex)
        {
            _zipFile = file != null ? await C1ZipFile.OpenAsync(file, FileAccess.Read) : _zipFile;
            await LoadSheetAsync(_zipFile, sheetIndex);
        }

        internal async Task LoadSheetAsync(Stream stream, int sheetIndex)
        {
            _zipFile = stream != null ? await C1ZipFile.OpenAsync(stream, FileAccess.Read) : _zipFile;
            await LoadSheetAsync(_zipFile, sheetIndex);
        }

        /// <summary>
        /// The sheetIndex is zero-based and counts only part paths that contain "worksheets", in
        /// _getSheets order. For example, with paths for a drawing, sheet1 and sheet2, index 1
        /// selects the sheet2 path.
        /// </summary>
        internal async Task LoadSheetAsync(C1ZipFile zipFile, int sheetIndex)
        {
            // A null archive keeps the one already held from a previous open.
            _zipFile = zipFile ?? _zipFile;

            var sheets = _book._getSheets();
            string sheetFile = null;
            int count = 0;
            foreach (var file in sheets)
            {
                if (file.Contains("worksheets"))
                {
                    if (count == sheetIndex)
                    {
                        sheetFile = file;
                        break;
                    }

                    count++;
                }
            }

            // We need to load relations first before reading the worksheet
            LoadRelations(_zipFile);

            // Get data
            var entry = _zipFile.Entries[sheetFile];
            // CheckCharacters off, as in the full load, so out-of-range characters in the sheet do
            // not stop the read.
            var settings = new XmlReaderSettings { CheckCharacters = false };
             
            using (Stream stream = entry.OpenReader())
            {
                using (XmlReader reader = XmlReader.Create(stream, settings))
                {
                    XlsxDrawing drawingBook = new XlsxDrawing(_book, null, true);
                    // Sheets are cleared right before reading, so the book ends with only what
                    // this one worksheet part produces.
                    _book.Sheets.Clear();
                    // fillSheets is passed as true because the sheet list was just emptied and
                    // must be rebuilt from this part.
                    await drawingBook.ReadDrawingPartAsync(reader, _zipFile, entry, true);
                    
                }
            }
        }
        
        /// <summary>
        /// The root must be Types at depth 0, and its first attribute must be xmlns. Default
        /// entries go to _extensions keyed by extension, and Override entries go to _relations
        /// keyed by part name.
        /// </summary>
        void LoadContextType(XmlReader reader)
        {
            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (reader.Name)
                        {
                            case "Types":
                                // the document element
                                XlsxAssert(reader.Depth == 0);
                                // namespace: xmlns="http://schemas.openxmlformats.org/package/2006/content-types"
                                XlsxAssert(reader.MoveToNextAttribute());
                                XlsxAssert(reader.Name == "xmlns");
                                break;
                            case "Default":
                                {
                                    string extension = null;
                                    string contentType = null;

                                    // Attributes other than the two expected ones are handed to
                                    // XmlFormat.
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
                                                XmlFormat(reader);
                                                break;
                                        }
                                    }

                                    // The check passes when at least one of the two attributes is
                                    // present.
                                    XlsxAssert(extension != null || contentType != null);

                                    // Dictionary.Add throws ArgumentException if the same
                                    // extension is listed twice.
                                    _extensions.Add(extension, contentType);
                                }
                                break;
                            case "Override":
                                {
                                    string part = null;
                                    string contentType = null;

                                    while (reader.MoveToNextAttribute())
                                    {
                                        switch (reader.Name)
                                        {
                                            case "PartName":
                                                part = reader.Value;
                                                break;
                                            case "ContentType":
                                                contentType = reader.Value;
                                                break;
                                            default:
                                                XmlFormat(reader);
                                                break;
                                        }
                                    }

                                    XlsxAssert(part != null || contentType != null);

                                    // The book's FileFormat is set from the overrides. A workbook
                                    // content type containing ".template." marks a template;
                                    // otherwise it is plain OpenXml. A vbaProject.bin override
                                    // sets the macro format. Whichever of these two overrides is
                                    // read last decides the result.
                                    if (part.Equals("/xl/workbook.xml"))
                                    {
                                        _book.FileFormat = contentType.Contains(".template.") ? FileFormat.OpenXmlTemplate : FileFormat.OpenXml;
                                    }
                                    else if (part.Equals("/xl/vbaProject.bin"))
                                    {
                                        _book.FileFormat = FileFormat.OpenXmlMacro;
                                    }
                                    // A repeated part name makes Dictionary.Add throw.
                                    _relations.Add(part, contentType);
                                }
                                break;
                            default:
                                XmlFormat(reader);
                                break;
                        }
                        break;

                    case XmlNodeType.EndElement:
                        break;
                }
            }
        }

        /// <summary>
        /// Reads one relationships part into a fresh id-to-target table registered under the given
        /// domain. The root must be Relationships at depth 0 with xmlns first. Each Relationship's
        /// Id is reduced to an integer key.
        /// </summary>
        void LoadRelationships(XmlReader reader, string domain)
        {
            string id;
            string type;
            string target;

            Dictionary<int, string> relation = new Dictionary<int, string>();

            // The table is registered before parsing, so a part without relationships still leaves
            // an empty table for its domain.
            _relationships.Add(domain, relation);

            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (reader.Name)
                        {
                            case "Relationships":
                                // the document element
                                XlsxAssert(reader.Depth == 0);
                                // namespace: xmlns="http://schemas.openxmlformats.org/package/2006/relationships"
                                XlsxAssert(reader.MoveToNextAttribute());
                                XlsxAssert(reader.Name == "xmlns");
                                break;
                            case "Relationship":
                                {
                                    target = null;
                                    type = null;
                                    id = null;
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
                                                // Targets are stored in the form returned by
                                                // ConvertPath.
                                                target = ConvertPath(reader.Value);
                                                break;
                                            default:
                                                XmlFormat(reader);
                                                break;
                                        }
                                    }

                                    XlsxAssert(id != null || type != null);
                                    try
                                    {
                                        // "rId" must be tested before "R", because an id such as
                                        // "rId5" also starts with R and would otherwise be parsed
                                        // as hex. For example, "rId7" gives key 7, and a bare
                                        // "rId" gives -1.
                                        if (id.StartsWith("rId"))
                                        {
                                            var s = id.Substring(3).Trim();
                                            var i = s.Length > 0 ? Convert.ToInt32(s) : -1;
                                            relation.Add(i, target);
                                        }
                                        else if (id.StartsWith("R"))
                                        {
                                            // Ids of the form R followed by hex digits are parsed
                                            // base 16, cast to int and made non-negative. For
                                            // example, "R1F" gives key 31. Ids with any other
                                            // prefix are ignored.
                                            var s = id.Substring(1).Trim();
                                            var i = s.Length > 0 ? Convert.ToInt64(s, 16) : -1;
                                            relation.Add(Math.Abs((int)i), target);
                                        }
                                    }
                                    catch
                                    {
                                        // Any failure while building the key is reported as a bad
                                        // file. This covers non-numeric digits, a missing id, or a
                                        // key already in the table.
                                        XlsxAssert(false);
                                    }
                                }
                                break;
                            default:
                                XmlFormat(reader);
                                break;
                        }
                        break;

                    case XmlNodeType.EndElement:
                        break;
                }
            }
        }

        /// <summary>
        /// Only dc:creator is used. Its start tag raises the flag, and the first text node after it
        /// becomes the book's Author. Any node other than an element or text clears the flag, so
        /// later text is not taken by mistake.
        /// </summary>
        void LoadCoreProperties(XmlReader reader)
        {
            var author = false;
            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        {
                            switch (reader.Name)
                            {
                                case "dc:creator":
                                    author = true;
                                    break;
                                default:
                                    XmlFormat(reader);
                                    break;
                            }
                        }
                        break;
                    case XmlNodeType.Text:
                        if (author)
                        {
                            _book.Author = reader.Value;
                            author = false;
                        }
                        break;
                    default:
                        author = false;
                        break;
                }
            }
        }

        /// <summary>
        /// Builds one string per si entry, driven by flags. si marks being inside an entry, tt
        /// being inside a text element, sp a pending xml:space, and ph being inside a phonetic run.
        /// Text accumulates in tb until the si end tag, which stores plain text or the rich text's
        /// Rtf in _strings.
        /// </summary>
        void LoadSharedStringTable(XmlReader reader)
        {
            XLRichText xlRichText = null;

            var si = false;
            var tt = false;
            var sp = false;
            var ph = false;
            
            var tb = new StringBuilder();
            
            while (reader.Read())
            {
                // The "x:" prefix is stripped so that prefixed and unprefixed markup match the
                // same cases.
                var name = reader.Name;
                if (name.StartsWith("x:"))
                    name = name.Substring(2);

                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (name)
                        {
                            case "sst":
                                XlsxAssert(reader.Depth == 0);
                                if (reader.MoveToFirstAttribute())
                                {
                                    do
                                    {
                                        switch (reader.Name)
                                        {
                                            case "xmlns":
                                                break;
                                            case "count":
                                                ToInteger(reader.Value);
                                                break;
                                            case "uniqueCount":
                                                ToInteger(reader.Value);
                                                break;
                                            default:
                                                XmlFormat(reader);
                                                break;
                                        }
                                    } while (reader.MoveToNextAttribute());
                                }
                                break;
                            case "siItem":
                            case "si":
                                // An si must sit directly under sst at depth 1 and may not nest
                                // inside another si.
                                XlsxAssert(!si && reader.Depth == 1);
                                si = true;
                                break;
                            case "text":
                            case "t":
                                XlsxAssert(si && reader.Depth >= 2);
                                // Any xml:space attribute sets the pending-space flag; its value
                                // is not checked.
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "xml:space":
                                            sp = true;
                                            break;
                                        default:
                                            XmlFormat(reader);
                                            break;
                                    }
                                }
                                tt = true;
                                break;
                            case "phoneticPr":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "fontId":
                                            ToInteger(reader.Value);
                                            break;
                                        default:
                                            XmlFormat(reader);
                                            break;
                                    }
                                }
                                break;
                            case "r":
                                XlsxAssert(si && reader.Depth >= 2);
                                // The first run of an entry creates the rich text object, and
                                // later runs in the same entry reuse it.
                                if (xlRichText == null)
                                {
                                    xlRichText = new XLRichText(_book);
                                }
                                break;
                            case "rPr":
                                XlsxAssert(xlRichText != null);
                                int n = -1;
                                // The run's font is compared with the book's fonts on name, size,
                                // bold, italic, script, strikeout, underline and color. A match
                                // reuses that index; otherwise the font is appended and its new
                                // index is used.
                                var xlFont = ReadFont(reader);

                                for (short i = 0; i < _book._fonts.Count; i++)
                                {
                                    var xlf = _book._fonts[i];
                                    if (xlf.FontName.Equals(xlFont.FontName)
                                        && xlf.FontSize == xlFont.FontSize
                                        && xlf.Bold == xlFont.Bold
                                        && xlf.Italic == xlFont.Italic
                                        && xlf.Script == xlFont.Script
                                        && xlf.Strikeout == xlFont.Strikeout
                                        && xlf.Underline == xlFont.Underline
                                        && xlf.Color == xlFont.Color)
                                    {
                                        n = i;
                                        break;
                                    }
                                }

                                if (n < 0)
                                {
                                    n = _book._fonts.Count;
                                    _book._fonts.Add(xlFont);
                                }
                                // The run starts at the current text length. For example, after
                                // "Hello" has accumulated, the next run's font applies from offset
                                // 5.
                                xlRichText.Runs.Add(tb.Length, n);
                                break;
                            case "rPh":
                                // Text inside a phonetic run is not added to the string (see the
                                // tt && !ph test below).
                                ph = true;
                                break;
                            default:
                                XmlFormat(reader);
                                break;
                        }
                        break;

                    case XmlNodeType.EndElement:
                        switch (name)
                        {
                            case "si":
                                // At the end of an entry, rich text receives the accumulated text
                                // before its Rtf is stored. The buffer and flags are then reset
                                // for the next entry.
                                if (xlRichText != null)
                                {
                                    xlRichText.Text = tb.ToString();
                                    _strings.Add(xlRichText.Rtf);
                                }
                                else
                                {
                                    _strings.Add(tb.ToString());
                                }
                                tb.Remove(0, tb.Length);
                                si = false;
                                xlRichText = null;
                                break;
                            case "text":
                            case "t":
                                // If sp is still set here, no text consumed it, so the element
                                // contributes a single space.
                                if (sp)
                                {
                                    sp = false;
                                    tb.Append(' ');
                                }

                                tt = false;
                                break;
                            case "rPh":
                                ph = false;
                                break;
                            default:
                                break;
                        }
                        break;

                    // Inside an xml:space="preserve" scope, whitespace-only text arrives as
                    // SignificantWhitespace. It is appended verbatim and satisfies the pending
                    // space.
                    case XmlNodeType.SignificantWhitespace:
                        tb.Append(reader.Value);
                        sp = false;
                        break;
                    case XmlNodeType.Text:
                        // Text must lie at least three levels deep, inside a text element inside
                        // an si.
                        XlsxAssert(si && reader.Depth >= 3);

                        if (tt && !ph)
                        {
                            if (sp)
                            {
                                sp = false;

                                // The pending space is added only when the text neither starts nor
                                // ends with whitespace. So "abc" becomes " abc", while " abc" is
                                // appended without an extra space.
                                if (!char.IsWhiteSpace(reader.Value, 0) && !char.IsWhiteSpace(reader.Value, reader.Value.Length - 1))
                                    tb.Append(' ');
                            }

                            var str = reader.Value;
                            for (int i = 0; i < str.Length; i++)
                            {
                                int value;
                                // Decodes _xHHHH_ escapes, which are seven characters with four
                                // hex digits. For example, "_x0041_" becomes 'A'. "_x00G1_" fails
                                // TryParse and is copied literally, and a match needs at least
                                // seven characters left from position i.
                                if (i <= str.Length - 7
                                    && str[i] == '_'
                                    && str[i + 1] == 'x'
                                    && str[i + 6] == '_'
                                    && int.TryParse(str.Substring(i + 2, 4), System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out value))
                                {
                                    tb.Append((char)value);
                                    // Adding 6 here, plus the loop's own increment, moves past all
                                    // seven characters of the escape.
                                    i += 6;
                                }
                                else
                                {
                                    tb.Append(str[i]);
                                }
                            }
                        }
                        break;

                    case XmlNodeType.Whitespace:
                        break;
                }
            }
        }

        /// <summary>
        /// Reads color schemes from the theme part. Each clrScheme name is registered with
        /// SetColorSchema, and the a:-prefixed elements inside it are stored as named colors of
        /// that scheme.
        /// </summary>
        void LoadThemes(XmlReader reader)
        {
            // declare a name schema
            var schema = string.Empty;

            while (reader.Read())
            {
                var name = reader.Name;
                if (name.StartsWith("a:"))
                    name = name.Substring(2);

                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (name)
                        {
                            case "clrScheme":
                                // A clrScheme is expected at depth 2. Its name attribute registers
                                // an empty scheme before any colors are read.
                                XlsxAssert(reader.Depth == 2);
                                schema = string.Empty;
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "name":
                                            schema = reader.Value;
                                            _book.SetColorSchema(schema, null);
                                            break;
                                        default:
                                            XmlFormat(reader);
                                            break;
                                    }
                                }
                                break;
                            default:
                                // While inside a named scheme, each a:-prefixed element is read as
                                // a color and stored under its name without the prefix, e.g.
                                // a:accent1 becomes "accent1". Transparent white counts as no
                                // color and is not stored.
                                if(!string.IsNullOrEmpty(schema) && reader.Name.StartsWith(@"a:"))
                                {
                                    string key = reader.Name.Substring(2);
                                    var color = ReadDrawingColor(reader);
                                    if (color != Color.FromArgb(0, 255, 255, 255))
                                    {
                                        _book.SetColorByName(key, schema, color);
                                    }
                                }
                                else
                                {
                                    XmlFormat(reader);
                                }
                                break;
                        }
                        break;
                    case XmlNodeType.EndElement:
                        switch (name)
                        {
                            case "clrScheme":
                                // Leaving the scheme clears its name, so later a: elements are no
                                // longer taken as scheme colors.
                                schema = string.Empty;
                                break;
                            default:
                                XmlFormat(reader);
                                break;
                        }
                        break;
                    default:
                        XmlFormat(reader);
                        break;
                }
            }
        }

        /// <summary>
        /// Clears the book's fonts and styles, then collects fonts, fills and borders into local
        /// lists in element order. Each xf then resolves its fontId, fillId and borderId against
        /// those lists, and numFmtId against _book._formats, so those sections must be read before
        /// the xf records.
        /// </summary>
        void LoadStyles(XmlReader reader)
        {
            _book._fonts.Clear();

            var xfCount = 0;

            var fontList = new List<XLFont>();
            var fillStyles = new List<XLStyle>();
            var fillBorders = new List<XLStyle>();
            
            // True while in the sellaRexXfs section and false in cellXfs. Only xf records read
            // while it is false are added to _book._styles, so the style list follows cellXfs
            // order.
            var f = true;

            _book._styles.Clear();

            var colors = new List<Color>();

            while (reader.Read())
            {
                var name = reader.Name;
                if (name.StartsWith("x:"))
                    name = name.Substring(2);

                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (name)
                        {
                            case "numFmts":
                                XlsxAssert(reader.Depth == 1);
                                if (reader.MoveToFirstAttribute())
                                {
                                    do
                                    {
                                        switch (reader.Name)
                                        {
                                            case "count":
                                                ToInteger(reader.Value);
                                                break;
                                            default:
                                                XmlFormat(reader);
                                                break;
                                        }
                                    } while (reader.MoveToNextAttribute());
                                }
                                break;
                            case "numFmt":
                                // Each numFmt adds or replaces the format code at its id in
                                // _book._formats. For example, id 164 with code "0.00%" is later
                                // applied to any xf whose numFmtId is 164.
                                var id = -1;
                                string fc = null;

                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "numFmtId":
                                            id = ToInteger(reader.Value);
                                            break;
                                        case "formatCode":
                                            fc = reader.Value;
                                            break;
                                        default:
                                            XmlFormat(reader);
                                            break;
                                    }
                                }

                                XlsxAssert(id >= 0 && fc != null);

                                if (_book._formats.ContainsKey((short)id))
                                    _book._formats[(short)id] = fc;
                                else
                                    _book._formats.Add((short)id, fc);
                                break;
                            case "fonts":
                                XlsxAssert(reader.Depth == 1);
                                if (reader.MoveToFirstAttribute())
                                {
                                    do
                                    {
                                        switch (reader.Name)
                                        {
                                            case "count":
                                                ToInteger(reader.Value);
                                                break;
                                            default:
                                                XmlFormat(reader);
                                                break;
                                        }
                                    } while (reader.MoveToNextAttribute());
                                }
                                break;
                            case "font":
                                var font = ReadFont(reader);
                                // The first font in the list also becomes the book's DefaultFont.
                                if (fontList.Count == 0)
                                    _book.DefaultFont = font;
                                fontList.Add(font);
                                break;
                            case "fills":
                                XlsxAssert(reader.Depth == 1);
                                if (reader.MoveToFirstAttribute())
                                {
                                    do
                                    {
                                        switch (reader.Name)
                                        {
                                            case "count":
                                                ToInteger(reader.Value);
                                                break;
                                            default:
                                                XmlFormat(reader);
                                                break;
                                        }
                                    } while (reader.MoveToNextAttribute());
                                }
                                break;
                            case "fill":
                                // Each fill is appended, so its position in fillStyles equals the
                                // fillId that xf records use.
                                XlsxAssert(reader.Depth == 2 || reader.Depth == 3);
                                fillStyles.Add(ReadFillStyle(reader));
                                break;
                            case "borders":
                                XlsxAssert(reader.Depth == 1);
                                if (reader.MoveToFirstAttribute())
                                {
                                    do
                                    {
                                        switch (reader.Name)
                                        {
                                            case "count":
                                                ToInteger(reader.Value);
                                                break;
                                            default:
                                                XmlFormat(reader);
                                                break;
                                        }
                                    } while (reader.MoveToNextAttribute());
                                }
                                break;
                            case "border":
                                XlsxAssert(reader.Depth == 2 || reader.Depth == 3);
                                // Each border is appended, so its position in fillBorders equals
                                // the xf borderId.
                                fillBorders.Add(ReadFillBorder(reader));
                                break;
                            case "sellaRexXfs":
                                if (reader.MoveToFirstAttribute())
                                {
                                    do
                                    {
                                        switch (reader.Name)
                                        {
                                            case "count":
                                                // The count sets xfCount and switches f to true, so
                                                // the xf records that follow are considered for the
                                                // default style but are not added to the book's
                                                // styles.
                                                xfCount = ToInteger(reader.Value);
                                                f = true;
                                                break;
                                            default:
                                                XmlFormat(reader);
                                                break;
                                        }
                                    } while (reader.MoveToNextAttribute());
                                }
                                break;
                            case "cellXfs":
                                XlsxAssert(reader.Depth == 1);
                                if (reader.MoveToFirstAttribute())
                                {
                                    do
                                    {
                                        switch (reader.Name)
                                        {
                                            case "count":
                                                // The count sets xfCount and switches f to false, so
                                                // the following xf records are added to
                                                // _book._styles.
                                                xfCount = ToInteger(reader.Value);
                                                f = false;
                                                break;
                                            default:
                                                XmlFormat(reader);
                                                break;
                                        }
                                    } while (reader.MoveToNextAttribute());
                                }
                                break;
                            case "xf":
                                XlsxAssert(reader.Depth == 2);

                                // xf records are skipped unless the enclosing section declared a
                                // positive count.
                                if (xfCount > 0)
                                {
                                    // isDefault starts as f and is cleared by any nonzero
                                    // numFmtId, fontId, fillId or borderId.
                                    var isDefault = f;
                                    // IsEmptyElement is captured before the attribute loop moves
                                    // the reader onto attribute nodes. An empty xf skips
                                    // ReadStyleAttributes below.
                                    var props = reader.IsEmptyElement;
                                    var xs = new XLStyle(_book);

                                    while (reader.MoveToNextAttribute())
                                    {
                                        switch (reader.Name)
                                        {
                                            case "numFmtId":
                                                var index = ToInteger(reader.Value);
                                                // numFmtId 0 leaves Format unset. An id missing from
                                                // _book._formats also leaves it unset.
                                                if (index > 0)
                                                {
                                                    isDefault = false;
                                                    if (_book._formats.ContainsKey((short)index))
                                                        xs.Format = _book._formats[(short)index];
                                                }
                                                break;
                                            case "fontId":
                                                index = ToInteger(reader.Value);
                                                // An out-of-range fontId leaves the style's font
                                                // unset.
                                                if (index >= 0 && index < fontList.Count)
                                                {
                                                    isDefault &= index == 0;
                                                    xs._font = fontList[index];
                                                }
                                                break;
                                            case "fillId":
                                                index = ToInteger(reader.Value);
                                                if (index > 0)
                                                {
                                                    isDefault = false;
                                                    var fxt = fillStyles[index];
                                                    // Transparent white in the fill counts as unset and
                                                    // is not copied. The pattern is copied for any
                                                    // fillId above zero.
                                                    if (fxt.PatternColor != Color.FromArgb(0, 255, 255, 255))
                                                        xs.PatternColor = fxt.PatternColor;

                                                    if (fxt.BackColor != Color.FromArgb(0, 255, 255, 255))
                                                        xs.BackColor = fxt.BackColor;

                                                    xs.BackPattern = fxt.BackPattern;
                                                }
                                                break;
                                            case "borderId":
                                                index = ToInteger(reader.Value);
                                                isDefault &= index == 0;

                                                // All four border sides, their colors and the
                                                // diagonal settings are copied from the referenced
                                                // border entry.
                                                var bdr = fillBorders[index];

                                                xs.BorderLeft = bdr.BorderLeft;
                                                xs.BorderRight = bdr.BorderRight;
                                                xs.BorderTop = bdr.BorderTop;
                                                xs.BorderBottom = bdr.BorderBottom;

                                                xs.BorderColorLeft = bdr.BorderColorLeft;
                                                xs.BorderColorRight = bdr.BorderColorRight;
                                                xs.BorderColorTop = bdr.BorderColorTop;
                                                xs.BorderColorBottom = bdr.BorderColorBottom;

                                                xs.Diagonal = bdr.Diagonal;
                                                xs.DiagonalStyle = bdr.DiagonalStyle;
                                                xs.DiagonalColor = bdr.DiagonalColor;

                                                break;
                                            default:
                                                XmlFormat(reader);
                                                break;
                                        }
                                    }

                                    // The default style is the first xf whose element is not
                                    // empty, whose ReadStyleAttributes call returns true, and
                                    // which is still marked default.
                                    if (!props && ReadStyleAttributes(reader, xs) && _defaultStyle == null)
                                    {
                                        if (isDefault)
                                            _defaultStyle = xs;
                                    }
                                    if (!f)
                                        _book._styles.Add(xs);
                                }
                                break;
                            case "colors":
                                XlsxAssert(reader.Depth == 1);
                                break;
                            case "indexedColors":
                                XlsxAssert(reader.Depth == 2);
                                break;
                            case "rgbColor":
                                XlsxAssert(reader.Depth == 3);
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "rgb":
                                            {
                                                // The value is split as 0xAARRGGBB. For example,
                                                // FF336699 gives alpha 0xFF, red 0x33, green 0x66
                                                // and blue 0x99.
                                                var c = ToInteger(reader.Value, 16);
                                                colors.Add(Color.FromArgb((byte)(c >> 24), (byte)((c & 0x00ff0000) >> 16), (byte)((c & 0x0000ff00) >> 8), (byte)(c & 0x000000ff)));
                                            }
                                            break;
                                        default:
                                            XmlFormat(reader);
                                            break;
                                    }
                                }
                                break;
                            case "dxfs":
                                XlsxAssert(reader.Depth == 1);
                                if (reader.MoveToFirstAttribute())
                                {
                                    do
                                    {
                                        switch (reader.Name)
                                        {
                                            case "count":
                                                ToInteger(reader.Value);
                                                break;
                                            default:
                                                XmlFormat(reader);
                                                break;
                                        }
                                    } while (reader.MoveToNextAttribute());
                                }
                                break;
                            case "dxf":
                                // Each dxf is read into its own rule and appended, so a rule's
                                // position in _dxfs matches its dxf order.
                                var dxf = new XLConditionalFormattingRule();
                                LoadDxf(reader, dxf);
                                _dxfs.Add(dxf);
                                break;
                            default:
                                XmlFormat(reader);
                                // For an unrecognized element, the element and each of its
                                // attributes are passed to XmlFormat.
                                while (reader.MoveToNextAttribute())
                                {
                                    XmlFormat(reader);
                                }
                                break;
                        }
                        break;

                    case XmlNodeType.EndElement:
                        switch (name)
                        {
                            case "indexedColors":
                                // When indexedColors closes, the palette is applied in collected
                                // order, so palette index n is the n-th rgbColor.
                                _book.ApplyPalette(colors.ToArray(), true);
                                break;
                            default:
                                break;
                        }
                        break;
                }
            }
        }
 
    }
}
