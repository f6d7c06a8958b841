/*
 * Reads an Open XML spreadsheet package, which is a zip archive of XML parts, into a C1XLBook.
 * Package-level parts come first: content types, relationship maps, core properties, shared
 * strings, theme and styles fill this reader's dictionaries and the book's fonts, formats, styles
 * and palette. The workbook part then rebuilds the sheet list, named ranges, macro identity and
 * calculation settings, and each worksheet part is streamed for views, columns, rows, cells,
 * formulas, links, conditional formats and print setup. Every parser is a forward-only XmlReader
 * loop that switches on element names, stripping an "x:" or "a:" prefix, and hands nested elements
 * to helpers that read to their own end tag. Later stages index into what earlier ones built, and
 * any structural failure goes through XlsxAssert.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml;
using C1.C1Zip;
using C1.Silverlight.Excel.Tokens;

namespace C1.Silverlight.Excel
{
    /// <summary>
    /// Holds the state that ties one load together. The relationship maps tie numbered ids to part
    /// paths, the content-type maps record which parts the package declares, and the shared
    /// strings, differential formats and default style are read once from the package parts and
    /// then used by every worksheet. The relationship and content-type maps are filled with
    /// Dictionary.Add, which throws on a repeated key, so each domain, part name and extension is
    /// expected to be registered only once per instance.
    /// </summary>
    class OpenXmlReader
    {
        #region ** fields

        /// <summary>
        /// Relationship targets grouped by domain. The key is String.Empty for the package root,
        /// "workbook" for the workbook, a sheet file name such as "sheet2" for a worksheet, or a
        /// drawing name without extension such as "drawing1". The inner key is the number taken
        /// from the relationship Id, so "rId3" is stored under 3. LoadBook and the sheet parser
        /// resolve r:id attributes through this map.
        /// </summary>
        private Dictionary<String, Dictionary<int, String>> _relationships = new Dictionary<string, Dictionary<int, String>>();
        /// <summary>
        /// Default content types from [Content_Types].xml, keyed by file extension, for example
        /// "xml" or "rels".
        /// </summary>
        private Dictionary<String, String> _extensions = new Dictionary<String, String>();
        /// <summary>
        /// Override content types keyed by part name with its leading slash, for example
        /// "/xl/workbook.xml". Sst and the VBA step test this map to learn whether a part was
        /// declared, which is separate from whether the archive holds the entry.
        /// </summary>
        private Dictionary<String, String> _relations = new Dictionary<string, string>();
        private Dictionary<String, WriteableBitmap> _images = new Dictionary<String, WriteableBitmap>();
        /// <summary>
        /// The first style from styles.xml that LoadStyles judges to be a default style. ReadData
        /// clones it onto any cell that still has no style when its value is read. It stays null
        /// when no xf qualifies, and then cells keep no style.
        /// </summary>
        private XLStyle _defaultStyle;
        /// <summary>
        /// Shared string table in document order, so a list index equals the number stored in a
        /// cell with t="s". Plain items are held as their text and rich items as the Rtf string of
        /// an XLRichText.
        /// </summary>
        private List<String> _strings = new List<string>();
        private C1ZipFile _zipFile; // temporary storage
        private C1XLBook _book; // C1XLBook
        /// <summary>
        /// Differential formats from the dxfs section of styles.xml, in document order. A cfRule's
        /// dxfId is an index into this list, and ids outside its range leave the rule without
        /// formatting.
        /// </summary>
        private List<XLConditionalFormattingRule> _dxfs = new List<XLConditionalFormattingRule>();
        #endregion//** fields

        #region **ctor

        /// <summary>
        /// Create an instance of OpenXmlReader.
        /// </summary>
        /// <param name="book">The C1XLBook.</param>
        public OpenXmlReader(C1XLBook book)
        {
            // The book is written directly by every parser below; this reader keeps no separate
            // copy of sheets or styles.
            _book = book;
        }
        #endregion//**ctor

        #region ** object model

        /// <summary>
        /// True when [Content_Types].xml declared an Override for the shared strings part.
        /// LoadRelations reads xl/sharedStrings.xml only in that case, even if the entry is present
        /// in the archive.
        /// </summary>
        public bool Sst
        {
            get { return _relations.ContainsKey("/xl/sharedStrings.xml"); }
        }

        /// <summary>
        /// Load an Open XML document from file.
        /// </summary>
        /// <param name="fileName">Name of the file to load.</param>
        /// <param name="fillSheets">Whether cell values need to be filled.</param>
        public void Load(String fileName, bool fillSheets)
        {
            // A path that does not exist fails with the bad-file error before any zip access is
            // attempted.
            XlsxAssert(File.Exists(fileName));
            // The archive is disposed when this using block ends, so every part must be read
            // inside the nested Load call.
            using (C1ZipFile zipFile = new C1ZipFile(fileName))
            {

                // The shared loader does the work for all three entry points, so compatibility
                // mode handling and StartLoad apply the same way to files and streams.
                Load(zipFile, fillSheets);
            }
        }

        /// <summary>
        /// Load an Open XML document from stream.
        /// </summary>
        /// <param name="stream">The stream to load.</param>
        /// <param name="fillSheets">Whether cell values need to be filled.</param>
        public void Load(Stream stream, bool fillSheets)
        {
            // The zip is built over the caller's stream and handed to the shared loader; this
            // overload places no using block around it.
            C1ZipFile zipFile = new C1ZipFile(stream);
            Load(zipFile, fillSheets);
        }

        /// <summary>
        /// Central failure point for malformed packages: a false condition is passed to
        /// C1XLBook.Throw with the bad Open XML file message. It is used both for structural
        /// checks, such as element depth and required parts, and from the catch blocks of the
        /// number parsers, so bad numbers and bad structure report the same error.
        /// </summary>
        static private void XlsxAssert(bool condition)
        {
            if (!condition)
            {
                C1XLBook.Throw(Strings.BadOpenXmlFile, true);
            }
        }

        /// <summary>
        /// Wraps one package load so that it runs with the book's compatibility mode set to Excel
        /// 2007 and always puts the caller's mode back.
        /// </summary>
        public void Load(C1ZipFile zipFile, bool fillSheets)
        {
            // Saved before anything changes so the finally block can restore it no matter how
            // parsing ends.
            CompatibilityMode oldCompatibility = _book.CompatibilityMode;
            try
            {
                // Forced for the duration of the load; the finally block below restores the saved
                // mode even when a malformed part makes a parser fail partway.
                _book.CompatibilityMode = CompatibilityMode.Excel2007;
                // StartLoad precedes any parsing, while FinishLoad is paired with it only when
                // sheets were filled, so a structure-only load with fillSheets false never reaches
                // FinishLoad here.
                _book.StartLoad();
                LoadInternal(zipFile, fillSheets);
                if (fillSheets == true)
                {
                    _book.FinishLoad();
                }
            }
            finally
            {
                _book.CompatibilityMode = oldCompatibility;
            }
        }

        /// <summary>
        /// Drives one package load in dependency order. Package parts come first because content
        /// types set FileFormat, the workbook relationship map gives LoadBook its sheet targets,
        /// and styles give cells their style list. The workbook part follows, then the VBA binary,
        /// then each worksheet when fillSheets is true.
        /// </summary>
        public void LoadInternal(C1ZipFile zipFile, bool fillSheets)
        {
            // Kept on the instance; the parsers below receive the archive or a reader as
            // arguments.
            _zipFile = zipFile;

            // Load relations.
            LoadRelations(zipFile);

            // Loading workbook
            C1ZipEntry entry = zipFile.Entries["xl/workbook.xml"];
            // A package without xl/workbook.xml fails here, since no sheet or named range can be
            // built without it.
            XlsxAssert(entry != null);
            using (Stream reader = entry.OpenReader())
            {
                using (XmlReader xmlReader = XmlReader.Create(reader))
                {
                    // LoadBook clears and rebuilds the sheet list, so the sheet count used in the
                    // loop below comes entirely from this part.
                    LoadBook(xmlReader);
                }
            }

            // Load the VBA code.
            if (!string.IsNullOrEmpty(_book.vbaCodeName))
            {
                // The binary is only looked for when workbookPr supplied a code name, and LoadBook
                // keeps that name only when fileVersion gave a non-empty GUID in a file whose
                // content types declared the VBA project.
                string fileName = "/xl/vbaProject.bin";
                // Presence is judged from the content-type Override, not the archive listing. The
                // leading slash is dropped to form the zip entry name, so "/xl/vbaProject.bin" is
                // looked up as "xl/vbaProject.bin".
                if (_relations.ContainsKey(fileName))
                {
                    entry = zipFile.Entries[fileName.Substring(1)];
                    // A part declared in the content types but absent from the archive counts as a
                    // bad file.
                    XlsxAssert(entry != null);

                    using (var reader = entry.OpenReader())
                    {
                        using (var fileContent = new MemoryStream())
                        {
                            // The entry is copied in 4096-byte chunks until Read returns 0, so its
                            // length never has to be known in advance; the whole binary then lands
                            // in vbaCodeData as a single array. A 10000-byte part, for example,
                            // takes reads of 4096, 4096 and 1808 bytes.
                            var chunk = new byte[4096];
                            int read;
                            while ((read = reader.Read(chunk, 0, chunk.Length)) > 0)
                            {
                                fileContent.Write(chunk, 0, read);
                            }
                            reader.Flush();
                            _book.vbaCodeData = fileContent.ToArray();
                        }
                    }
                }
                else
                {
                    // The file may not be found.
                    _book.vbaCodeName    = String.Empty;
                    // With the part undeclared, both the code name and the GUID are reset so the
                    // book carries no macro identity without the binary it would refer to.
                    _book.vbaCodeGuid    = Guid.Empty;
                }
            }

            // Load cell values.
            if (fillSheets == true)
            {
                // Sheets are loaded by index. LoadSheet removes the current sheet and every later
                // one when its part is missing, and Count is re-read on each pass, so the loop
                // then stops.
                for (int index = 0; index < _book.Sheets.Count; index++)
                {
                    LoadSheet(zipFile, index);
                }
            }
        }

        /// <summary>
        /// Reads the package-level parts in a fixed order: content types, root and workbook
        /// relationships, the optional core properties, shared strings and theme, and finally the
        /// required styles. Content types come first because Sst and the VBA step query _relations,
        /// and the theme is read before styles so theme colors are already stored on the book when
        /// style colors are resolved.
        /// </summary>
        void LoadRelations(C1ZipFile zipFile)
        {
            C1ZipEntry entry = zipFile.Entries["[Content_Types].xml"];
            // [Content_Types].xml, _rels/.rels, xl/_rels/workbook.xml.rels and xl/styles.xml are
            // required; the remaining parts are skipped when their entries are absent.
            XlsxAssert(entry != null);
            using (Stream reader = entry.OpenReader())
            {
                using (XmlReader xmlReader = XmlReader.Create(reader))
                {
                    // Filling _relations here also sets the book's FileFormat, which LoadBook
                    // later checks before accepting a VBA GUID.
                    LoadContextType(xmlReader);
                }
            }

            // Load root relationships.
            entry = zipFile.Entries["_rels/.rels"];
            XlsxAssert(entry != null);
            using (Stream reader = entry.OpenReader())
            {
                using (XmlReader xmlReader = XmlReader.Create(reader))
                {
                    // Root relationships are stored under the empty-string domain.
                    LoadRelationships(xmlReader, String.Empty);
                }
            }

            // load worksbook relationships
            entry = zipFile.Entries["xl/_rels/workbook.xml.rels"];
            XlsxAssert(entry != null);
            using (Stream reader = entry.OpenReader())
            {
                using (XmlReader xmlReader = XmlReader.Create(reader))
                {
                    // The workbook map is stored under "workbook"; LoadBook resolves each sheet
                    // element's r:id through it.
                    LoadRelationships(xmlReader, "workbook");
                }
            }

            entry = zipFile.Entries["docProps/core.xml"];
            // docProps/core.xml is optional, and only its creator is taken.
            if (entry != null)
            {
                using (Stream reader = entry.OpenReader())
                {
                    using (XmlReader xmlReader = XmlReader.Create(reader))
                    {
                        LoadCoreProperties(xmlReader);
                    }
                }
            }

            // Both the Override and the archive entry must exist for shared strings to load;
            // otherwise _strings stays empty and any t="s" cell fails its index check in ReadData.
            if (Sst)
            {
                // load shared strings.
                entry = zipFile.Entries["xl/sharedStrings.xml"];
                if (entry != null)
                {
                    using (Stream reader = entry.OpenReader())
                    {
                        using (XmlReader xmlReader = XmlReader.Create(reader))
                        {
                            LoadSharedStringTable(xmlReader);
                        }
                    }
                }
            }

            // Only theme1.xml is read; no other theme part is looked for.
            entry = zipFile.Entries["xl/theme/theme1.xml"];
            if (entry != null)
            {
                using (Stream reader = entry.OpenReader())
                {
                    using (XmlReader xmlReader = XmlReader.Create(reader))
                    {
                        LoadThemes(xmlReader);
                    }
                }
            }

            entry = zipFile.Entries["xl/styles.xml"];
            // styles.xml is mandatory because the s indices of every row, column and cell in the
            // worksheets refer to the style list built from it.
            XlsxAssert(entry != null);
            using (Stream reader = entry.OpenReader())
            {
                using (XmlReader xmlReader = XmlReader.Create(reader))
                {
                    LoadStyles(xmlReader);
                }
            }
        }

        /// <summary>
        /// Loads one sheet from a file by opening a separate archive and rebuilding the package
        /// maps before reading the sheet. The maps are filled with Dictionary.Add, so this expects
        /// an instance whose maps do not yet hold the root and workbook domains or the declared
        /// part names.
        /// </summary>
        internal void LoadSheet(String fileName, int sheetIndex)
        {
            using (C1ZipFile zipFile = new C1ZipFile(fileName))
            {
                // Relations are rebuilt from this archive so the shared strings, styles,
                // differential formats and relationship maps match the file being read.
                LoadRelations(zipFile);
                LoadSheet(zipFile, sheetIndex);
            }
        }

        /// <summary>
        /// Stream counterpart of the file overload; the zip wrapper is disposed when this call
        /// ends, and the same expectation about empty maps applies.
        /// </summary>
        internal void LoadSheet(Stream stream, int sheetIndex)
        {
            using (C1ZipFile zipFile = new C1ZipFile(stream))
            {
                LoadRelations(zipFile);
                LoadSheet(zipFile, sheetIndex);
            }
        }

        /// <summary>
        /// Resolves a sheet's part names from its Code, loads the sheet's relationship map, parses
        /// the worksheet XML, then loads the relationship map of each drawing the sheet referenced.
        /// Example: a sheet with Code "sheet2" reads xl/worksheets/_rels/sheet2.xml.rels and
        /// xl/worksheets/sheet2.xml, while a sheet with no Code at index 2 falls back to "sheet3".
        /// </summary>
        internal void LoadSheet(C1ZipFile zipFile, int sheetIndex)
        {
            XLSheet sheet = _book.Sheets[sheetIndex];
            // The fallback adds one to the zero-based index, so index 0 gives "sheet1".
            String sheetFileName = String.IsNullOrEmpty(sheet.Code) ? "sheet" + (1 + sheetIndex).ToString() : sheet.Code;
            C1ZipEntry entry = zipFile.Entries["xl/worksheets/_rels/" + sheetFileName + ".xml.rels"];
            // The sheet's relationship file is optional. Without it no domain is registered for
            // the sheet, and a hyperlink or drawing that uses r:id fails the map lookup in the
            // sheet parser.
            if (entry != null)
            {
                using (Stream stream = entry.OpenReader())
                {
                    using (XmlReader xmlReader = XmlReader.Create(stream))
                    {
                        LoadRelationships(xmlReader, sheetFileName);
                    }
                }
            }

            entry = zipFile.Entries["xl/worksheets/" + sheetFileName + ".xml"];
            // A missing worksheet part removes this sheet and every later one: with five sheets
            // and index 2 missing, indices 2, 3 and 4 are removed and two sheets remain.
            if (entry == null)
            {
                while (sheetIndex < _book.Sheets.Count)
                {
                    _book.Sheets.RemoveAt(sheetIndex);
                }
                return;
            }
            List<String> drawingFiles;
            using (Stream stream = entry.OpenReader())
            {
                using (XmlReader reader = XmlReader.Create(stream))
                {
                    // The parser returns the file names of the drawing parts named by drawing,
                    // legacyDrawing and legacyDrawingHF elements, in the order they appear.
                    drawingFiles = LoadSheet(reader, sheet, sheetFileName);
                }
            }
            // Each drawing's relationship file is registered under the drawing name without
            // extension, so "drawing1.xml" reads xl/drawings/_rels/drawing1.xml.rels into the
            // domain "drawing1"; a drawing with no .rels entry is skipped.
            foreach (String fileName in drawingFiles)
            {
                entry = zipFile.Entries["xl/drawings/_rels/" + fileName + ".rels"];
                if (entry != null)
                {
                    using (Stream stream = entry.OpenReader())
                    {
                        using (XmlReader xmlReader = XmlReader.Create(stream))
                        {
                            LoadRelationships(xmlReader, Path.GetFileNameWithoutExtension(fileName) /* This will ignore the extension such .xml or .xls*/);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Parses [Content_Types].xml: Default entries fill _extensions by extension and Override
        /// entries fill _relations by part name. The overrides for the workbook and the VBA project
        /// also set the book's FileFormat. A workbook content type containing ".template." marks a
        /// template, and a declared vbaProject.bin marks a macro file; whichever of the two entries
        /// comes later decides the final value.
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
                                // The root must be Types at depth 0, and its first attribute must
                                // be the default namespace declaration.
                                XlsxAssert(reader.Depth == 0);
                                XlsxAssert(reader.MoveToNextAttribute());
                                XlsxAssert(reader.Name == "xmlns");
                                break;
                            case "Default":
                                {
                                    String extension = null;
                                    String contentType = null;
                                    // Extension and ContentType may appear in either order; other
                                    // attributes are passed over.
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
                                    XlsxAssert(extension != null || contentType != null);
                                    // Dictionary.Add throws on a repeated extension, so each
                                    // Default must name a distinct extension.
                                    _extensions.Add(extension, contentType);
                                }
                                break;
                            case "Override":
                                {
                                    String contentType = null;
                                    String partName = null;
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
                                                XmlFormat(reader);
                                                break;
                                        }
                                    }
                                    XlsxAssert(partName != null || contentType != null);
                                    // Part names are compared exactly, with the leading slash and
                                    // letter case as written in the file.
                                    if (partName.Equals("/xl/workbook.xml"))
                                    {
                                        _book.FileFormat = contentType.Contains(".template.") ? FileFormat.OpenXmlTemplate : FileFormat.OpenXml;
                                    }
                                    else if (partName.Equals("/xl/vbaProject.bin"))
                                    {
                                        _book.FileFormat = FileFormat.OpenXmlMacro;
                                    }
                                    // Every override is recorded, including the workbook and VBA
                                    // ones; a repeated PartName makes Add throw.
                                    _relations.Add(partName, contentType);
                                }
                                break;
                            default:
                                XmlFormat(reader);
                                break;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Parses one .rels part into a map from relationship number to target path, registering
        /// the map under domain before reading, so even a part with no Relationship elements yields
        /// an empty map. Ids of the form rIdN are decimal: "rId12" gives 12 and a bare "rId" gives
        /// -1. Ids that start with R are read as hexadecimal after the R, so "R1a" gives 26. A
        /// parse failure or a repeated number ends in the bad-file error.
        /// </summary>
        void LoadRelationships(XmlReader reader, String domain)
        {
            String relationType, target, id;
            Dictionary<int, String> targetMap = new Dictionary<int, string>();
            // Registering first means a repeated domain throws from Add before any element is
            // read.
            _relationships.Add(domain, targetMap);

            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (reader.Name)
                        {
                            case "Relationships":
                                // The root must be Relationships at depth 0 with the namespace
                                // declaration as its first attribute.
                                XlsxAssert(reader.Depth == 0);
                                XlsxAssert(reader.MoveToNextAttribute());
                                XlsxAssert(reader.Name == "xmlns");
                                break;
                            case "Relationship":
                                target = id = relationType = null;
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "Id":
                                            id = reader.Value;
                                            break;
                                        case "Type":
                                            relationType = reader.Value;
                                            break;
                                        case "Target":
                                            // Targets are stored after ConvertPath, so "%20" in a
                                            // target path becomes a space before any lookup uses
                                            // it.
                                            target = ConvertPath(reader.Value);
                                            break;
                                        default:
                                            XmlFormat(reader);
                                            break;
                                    }
                                }
                                XlsxAssert(id != null || relationType != null);
                                // The try covers both parsing and Add, so a non-numeric suffix, a
                                // null Id or a duplicate number all end in the bad-file error. Ids
                                // that match neither prefix are ignored and leave no entry.
                                try
                                {
                                    if (id.StartsWith("rId"))
                                    {
                                        string v = id.Substring(3).Trim();
                                        int n = v.Length > 0 ? Convert.ToInt32(v) : -1;
                                        targetMap.Add(n, target);
                                    }
                                    else if (id.StartsWith("R"))
                                    {
                                        string v = id.Substring(1).Trim();
                                        long n = v.Length > 0 ? Convert.ToInt64(v, 16) : -1;
                                        // The hexadecimal value is narrowed to int and made
                                        // non-negative before it becomes the key; the target path
                                        // is stored as it came from ConvertPath.
                                        targetMap.Add(Math.Abs((int)n), target);
                                    }
                                }
                                catch
                                {
                                    XlsxAssert(false);
                                }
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
        /// Takes the text node that follows a dc:creator start tag as the book's Author. Other
        /// elements in the part are passed over without reading their contents.
        /// </summary>
        void LoadCoreProperties(XmlReader reader)
        {
            bool isCreator = false;
            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (reader.Name)
                        {
                            case "dc:creator":
                                // The flag waits for the creator's text; it is cleared once the
                                // text is taken and by any node that is neither an element nor
                                // text, such as an end tag.
                                isCreator = true;
                                break;
                            default:
                                XmlFormat(reader);
                                break;
                        }
                        break;
                    case XmlNodeType.Text:
                        if (isCreator)
                        {
                            _book.Author = reader.Value;
                            isCreator = false;
                        }
                        break;
                    default:
                        isCreator = false;
                        break;
                }
            }
        }


        /// <summary>
        /// Builds _strings from sharedStrings.xml, one entry per si element, using a StringBuilder
        /// that collects the text of t elements. Runs turn the entry into XLRichText: each rPr
        /// records, at the builder's current length, the index of an equal font in the book's font
        /// list, appending the font when none matches. Text inside rPh is left out. Escapes of the
        /// form _xHHHH_ become the character with that hexadecimal code.
        /// </summary>
        void LoadSharedStringTable(XmlReader reader)
        {
            XLRichText rtf = null;
            // si marks an open string item, t an open text element, space an xml:space attribute
            // still waiting to be applied, and rPh an open phonetic run whose text is skipped.
            bool si = false, t = false, space = false, rPh = false;
            StringBuilder sb = new StringBuilder();
            while (reader.Read())
            {
                String nodeName = reader.Name;
                // The x: prefix is stripped so prefixed and unprefixed files reach the same cases.
                if (nodeName.StartsWith("x:"))
                {
                    nodeName = nodeName.Substring(2);
                }

                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (nodeName)
                        {
                            case "sst":
                                XlsxAssert(reader.Depth == 0);
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "xmlns":
                                            break;
                                        case "count":
                                            // count and uniqueCount are parsed only to check that
                                            // they are numbers; the list grows as items are
                                            // actually read.
                                            ToInteger(reader.Value);
                                            break;
                                        case "uniqueCount":
                                            ToInteger(reader.Value);
                                            break;
                                        default:
                                            XmlFormat(reader);
                                            break;
                                    }
                                }
                                break;
                            case "siItem":
                            // si must sit directly under sst and may not nest inside another si;
                            // siItem and text are accepted as alternate names for si and t.
                            case "si":
                                XlsxAssert(!si && reader.Depth == 1);
                                si = true;
                                break;
                            case "text":
                            case "t":
                                XlsxAssert(si && reader.Depth >= 2);
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "xml:space":
                                            // Any xml:space attribute sets the flag, whatever its
                                            // value.
                                            space = true;
                                            break;
                                        default:
                                            XmlFormat(reader);
                                            break;
                                    }
                                }
                                t = true;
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
                                if (rtf == null)
                                {
                                    // The rich-text object is created at the first run of an item
                                    // and reused for all later runs of the same item.
                                    rtf = new XLRichText(_book);
                                }
                                break;
                            case "rPr":
                                {
                                    XlsxAssert(rtf != null);
                                    int fontIndex = -1;
                                    XLFont font = ReadFont(reader);
                                    // Linear search over the book's fonts; a font equal on name,
                                    // size, bold, italic, script, strikeout, underline and color
                                    // reuses its index, so repeated run formats do not grow the
                                    // list.
                                    for (int index = 0; index < _book._fonts.Count; index++)
                                    {
                                        XLFont f = _book._fonts[index];
                                        if (f.FontName.Equals(font.FontName) && f.FontSize == font.FontSize && f.Bold == font.Bold &&
                                            f.Italic == font.Italic && f.Script == font.Script && f.Strikeout == font.Strikeout &&
                                            f.Underline == font.Underline && f.Color == font.Color)
                                        {
                                            fontIndex = index;
                                            break;
                                        }
                                    }
                                    if (fontIndex < 0)
                                    {
                                        fontIndex = _book._fonts.Count;
                                        _book._fonts.Add(font);
                                    }
                                    // The run starts at the current text length. For an item whose
                                    // first run holds "Hello " and whose second run is bold, the
                                    // first run is recorded at 0 and the bold run at 6.
                                    rtf.Runs.Add(sb.Length, fontIndex);
                                }
                                break;
                            case "rPh":
                                rPh = true;
                                break;
                            default:
                                XmlFormat(reader);
                                break;
                        }
                        break;
                    case XmlNodeType.EndElement:
                        switch (nodeName)
                        {
                            case "si":
                                if (rtf != null)
                                {
                                    // For rich items the collected text is handed to rtf before
                                    // its Rtf form is stored, so run positions line up with the
                                    // final text.
                                    rtf.Text = sb.ToString();
                                    _strings.Add(rtf.Rtf);
                                }
                                else
                                {
                                    // A plain item is stored as its text; its position in _strings
                                    // is the index a cell's v will carry.
                                    _strings.Add(sb.ToString());
                                }
                                // Builder, flag and rich-text state are reset so the next item
                                // starts empty.
                                sb.Remove(0, sb.Length);
                                si = false;
                                rtf = null;
                                break;
                            case "text":
                            case "t":
                                // A t with xml:space that never received a text node, such as one
                                // that is empty or holds only spaces, adds a single space at its
                                // end tag.
                                if (space == true)
                                {
                                    space = false;
                                    sb.Append(' ');
                                }
                                t = false;
                                break;
                            case "rPh":
                                rPh = false;
                                break;
                            default:
                                break;
                        }
                        break;
                    case XmlNodeType.Whitespace:
                        // Whitespace nodes are appended as they are and cancel any pending
                        // xml:space flag.
                        sb.Append(reader.Value);
                        space = false;
                        break;
                    case XmlNodeType.Text:
                        // Text must lie inside an item at depth 3 or deeper, as in sst/si/t or
                        // sst/si/r/t.
                        XlsxAssert(si == true && reader.Depth >= 3);
                        if (t == true && rPh == false)
                        {
                            if (space == true)
                            {
                                space = false;
                                String str = reader.Value;
                                // With xml:space pending, a space is put in front only when the
                                // text neither starts nor ends with whitespace: "ab" is added as "
                                // ab", while "ab " is added unchanged.
                                if (!char.IsWhiteSpace(str, 0) && !char.IsWhiteSpace(str, str.Length - 1))
                                {
                                    sb.Append(' ');
                                }
                            }
                            String text = reader.Value;
                            for (int index = 0; index < text.Length; index++)
                            {
                                int value;
                                // An escape needs seven characters, so it is only tried while at
                                // least seven remain. "_x0041_" becomes the character with code
                                // 0x41, 'A', and index then jumps past the closing underscore;
                                // text that only looks similar, such as "_xZZZZ_", is copied
                                // unchanged.
                                if (index <= text.Length - 7 && text[index] == '_' && text[index + 1] == 'x' && text[index + 6] == '_' &&
                                    Int32.TryParse(text.Substring(index + 2, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value))
                                {
                                    sb.Append((char)value);
                                    index += 6;
                                }
                                else
                                {
                                    sb.Append(text[index]);
                                }
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Reads the color scheme of theme1.xml. A clrScheme registers its name with
        /// SetColorSchema, and each a:-prefixed child met while that name is set is read by
        /// ReadDrawingColor and stored under its own element name, such as accent1. The name is
        /// cleared at the scheme's end tag so later theme sections are not taken for colors.
        /// </summary>
        void LoadThemes(XmlReader reader)
        {
            String name = String.Empty;
            while (reader.Read())
            {
                String nodeName = reader.Name;
                if (nodeName.StartsWith("a:"))
                {
                    nodeName = nodeName.Substring(2);
                }

                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (nodeName)
                        {
                            case "clrScheme":
                                // A clrScheme is expected at depth 2, under theme and
                                // themeElements.
                                XlsxAssert(reader.Depth == 2);
                                name = String.Empty;
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "name":
                                            name = reader.Value;
                                            // The scheme is registered as soon as its name
                                            // attribute is read, before any of its colors are
                                            // stored.
                                            _book.SetColorSchema(name, null);
                                            break;
                                        default:
                                            XmlFormat(reader);
                                            break;
                                    }
                                }
                                break;
                            default:
                                if (!String.IsNullOrEmpty(name) && reader.Name.StartsWith("a:"))
                                {
                                    String element = reader.Name.Substring(2);
                                    // ReadDrawingColor reads up to and including this element's
                                    // end tag, so the outer loop resumes at the next sibling
                                    // color.
                                    Color color = ReadDrawingColor(reader);
                                    // Colors that come back as the auto marker, transparent white,
                                    // are not stored.
                                    if (color != Color.FromArgb(0, 255, 255, 255))
                                    {
                                        _book.SetColorByName(element, name, color);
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
                        switch (nodeName)
                        {
                            case "clrScheme":
                                name = String.Empty;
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
        /// Rebuilds the book's styles from styles.xml. Number formats go into the book's format
        /// table, while fonts, fills and borders are gathered into local lists in file order so
        /// that xf elements can refer to them by index. Each xf becomes an XLStyle; those read
        /// under cellXfs are appended to the book's style list, and the first xf that qualifies
        /// becomes _defaultStyle. indexedColors replaces the book palette and each dxf becomes a
        /// rule in _dxfs.
        /// </summary>
        void LoadStyles(XmlReader reader)
        {
            // The book's fonts and styles are cleared before reading, so indices start at zero for
            // this file.
            _book._fonts.Clear();
            // count holds the count attribute of the current xf list; an xf is not read while it
            // is zero.
            int count = 0;
            List<XLFont> borderFonts = new List<XLFont>();
            List<XLStyle> fillStyles = new List<XLStyle>();
            List<XLStyle> borderStyles = new List<XLStyle>();
            _book._styles.Clear();
            List<Color> paletteBuffer = new List<Color>();
            // isStyle starts true and is switched by the list elements: cellXfs sets it false and
            // sellaRexXfs sets it true. Only xf entries read while it is false are added to the
            // book's style list.
            bool isStyle = true;
            while (reader.Read())
            {
                String nodeName = reader.Name;
                if (nodeName.StartsWith("x:"))
                {
                    nodeName = nodeName.Substring(2);
                }

                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (nodeName)
                        {
                            case "numFmts":
                                XlsxAssert(reader.Depth == 1);
                                while (reader.MoveToNextAttribute())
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
                                }
                                break;
                            case "numFmt":
                                {
                                    int numFmtId = -1;
                                    String formatCode = null;
                                    while (reader.MoveToNextAttribute())
                                    {
                                        switch (reader.Name)
                                        {
                                            case "numFmtId":
                                                numFmtId = ToInteger(reader.Value);
                                                break;
                                            case "formatCode":
                                                formatCode = reader.Value;
                                                break;
                                            default:
                                                XmlFormat(reader);
                                                break;
                                        }
                                    }
                                    // A numFmt needs both attributes. Its id is narrowed to short
                                    // and replaces any format already held under that id, so
                                    // numFmtId 164 with formatCode "0.00%" is stored at key 164.
                                    XlsxAssert(numFmtId >= 0 && formatCode != null);
                                    if (_book._formats.ContainsKey((short)numFmtId))
                                    {
                                        _book._formats[(short)numFmtId] = formatCode;
                                    }
                                    else
                                    {
                                        _book._formats.Add((short)numFmtId, formatCode);
                                    }
                                }
                                break;
                            case "fonts":
                                XlsxAssert(reader.Depth == 1);
                                while (reader.MoveToNextAttribute())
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
                                }
                                break;
                            case "font":
                                {
                                    XLFont font = ReadFont(reader);
                                    // The first font in the file becomes the book's default font;
                                    // all fonts, the first included, are kept in order so fontId
                                    // values can index them.
                                    if (borderFonts.Count == 0)
                                    {
                                        _book.DefaultFont = font;
                                    }
                                    borderFonts.Add(font);
                                }
                                break;
                            case "fills":
                                XlsxAssert(reader.Depth == 1);
                                while (reader.MoveToNextAttribute())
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
                                }
                                break;
                            case "fill":
                                // fill elements are accepted only at depth 2 or 3. Each is reduced
                                // by ReadFillStyle to a style holding its colors and pattern, and
                                // its position in the list is its fillId.
                                XlsxAssert(reader.Depth == 2 || reader.Depth == 3);
                                fillStyles.Add(ReadFillStyle(reader));
                                break;
                            case "borders":
                                XlsxAssert(reader.Depth == 1);
                                while (reader.MoveToNextAttribute())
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
                                }
                                break;
                            case "border":
                                XlsxAssert(reader.Depth == 2 || reader.Depth == 3);
                                // Borders likewise become styles, and each one's position in
                                // borderStyles is its borderId.
                                borderStyles.Add(ReadFillBorder(reader));
                                break;
                            case "sellaRexXfs":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "count":
                                            count = ToInteger(reader.Value);
                                            isStyle = true;
                                            break;
                                        default:
                                            XmlFormat(reader);
                                            break;
                                    }
                                }
                                break;
                            case "cellXfs":
                                XlsxAssert(reader.Depth == 1);
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "count":
                                            count = ToInteger(reader.Value);
                                            isStyle = false;
                                            break;
                                        default:
                                            XmlFormat(reader);
                                            break;
                                    }
                                }
                                break;
                            case "xf":
                                {
                                    XlsxAssert(reader.Depth == 2);
                                    // With count at 0 the xf is not read; the outer loop then
                                    // passes over its attributes and children, and no style is
                                    // added for it.
                                    if (count <= 0)
                                    {
                                        break;
                                    }
                                    // defaultStyle starts as isStyle, so no entry read under
                                    // cellXfs can become the default. It then stays true only
                                    // while numFmtId is 0 or less, fontId is 0 or out of range,
                                    // fillId is 0 or less and borderId is 0.
                                    bool defaultStyle = isStyle;
                                    // IsEmptyElement is captured before the attribute loop moves
                                    // the reader onto attributes; an empty xf has no children, so
                                    // ReadStyleAttributes is not called for it.
                                    bool isEmpty = reader.IsEmptyElement;
                                    XLStyle style = new XLStyle(_book);
                                    while (reader.MoveToNextAttribute())
                                    {
                                        switch (reader.Name)
                                        {
                                            case "numFmtId":
                                                int numFmt = ToInteger(reader.Value);
                                                // Only positive ids are applied, and only when the
                                                // format table holds that id; other ids leave Format
                                                // unset.
                                                if (numFmt > 0)
                                                {
                                                    defaultStyle = false;
                                                    if (_book._formats.ContainsKey((short)numFmt))
                                                    {
                                                        style.Format = _book._formats[(short)numFmt];
                                                    }
                                                }
                                                break;
                                            case "fontId":
                                                int fontId = ToInteger(reader.Value);
                                                // fontId is range-checked and silently ignored when
                                                // out of range, whereas fill and border indices fail
                                                // the assert.
                                                if (fontId >= 0 && fontId < borderFonts.Count)
                                                {
                                                    defaultStyle &= fontId == 0;
                                                    style._font = borderFonts[fontId];
                                                }
                                                break;
                                            case "fillId":
                                                {
                                                    // fontId is reused here to hold the fill index; 0
                                                    // and negative values mean no fill and are passed
                                                    // over.
                                                    fontId = ToInteger(reader.Value);
                                                    if (fontId <= 0)
                                                    {
                                                        break;
                                                    }
                                                    defaultStyle = false;
                                                    XlsxAssert(fontId < fillStyles.Count);
                                                    XLStyle s = fillStyles[fontId];
                                                    // Fill colors are copied only when they are not the
                                                    // auto marker, so an unset color keeps the new
                                                    // style's own value; the pattern is always copied.
                                                    if (s.PatternColor != Color.FromArgb(0, 255, 255, 255))
                                                    {
                                                        style.PatternColor = s.PatternColor;
                                                    }
                                                    if (s.BackColor != Color.FromArgb(0, 255, 255, 255))
                                                    {
                                                        style.BackColor = s.BackColor;
                                                    }
                                                    style.BackPattern = s.BackPattern;
                                                }
                                                break;
                                            case "borderId":
                                                // fontId holds the border index. Index 0 is copied
                                                // like any other but keeps defaultStyle true.
                                                fontId = ToInteger(reader.Value);
                                                defaultStyle &= fontId == 0;
                                                XlsxAssert(fontId >= 0 && fontId < borderStyles.Count);
                                                XLStyle xl = borderStyles[fontId];
                                                // All four sides, their colors and the diagonal
                                                // settings are copied from the border style, so the
                                                // xf gets the complete border even when a side is
                                                // empty.
                                                style.BorderLeft = xl.BorderLeft;
                                                style.BorderRight = xl.BorderRight;
                                                style.BorderTop = xl.BorderTop;
                                                style.BorderBottom = xl.BorderBottom;
                                                style.BorderColorLeft = xl.BorderColorLeft;
                                                style.BorderColorRight = xl.BorderColorRight;
                                                style.BorderColorTop = xl.BorderColorTop;
                                                style.BorderColorBottom = xl.BorderColorBottom;
                                                style.Diagonal = xl.Diagonal;
                                                style.DiagonalStyle = xl.DiagonalStyle;
                                                style.DiagonalColor = xl.DiagonalColor;
                                                break;
                                            default:
                                                XmlFormat(reader);
                                                break;
                                        }
                                    }
                                    // ReadStyleAttributes consumes the xf's children. The style
                                    // becomes _defaultStyle only if it qualified above, some
                                    // alignment attribute was set, and no default was chosen
                                    // earlier.
                                    if (!isEmpty && ReadStyleAttributes(reader, style) && _defaultStyle == null)
                                    {
                                        if (defaultStyle)
                                        {
                                            _defaultStyle = style;
                                        }
                                    }
                                    if (!isStyle)
                                    {
                                        // The book's list order matches cellXfs order, which is
                                        // what the s indices in worksheets count through.
                                        _book._styles.Add(style);
                                    }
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
                                            // rgb is an ARGB hex word split into bytes from the
                                            // top down: "FF336699" gives alpha 0xFF, red 0x33,
                                            // green 0x66 and blue 0x99.
                                            int x = ToInteger(reader.Value, 16);
                                            paletteBuffer.Add(Color.FromArgb((byte)(x >> 24), (byte)((x & 0x00ff0000) >> 16), (byte)((x & 0x0000ff00) >> 8), (byte)(x & 0x000000ff)));
                                            break;
                                        default:
                                            XmlFormat(reader);
                                            break;
                                    }
                                }
                                break;
                            case "dxfs":
                                XlsxAssert(reader.Depth == 1);
                                while (reader.MoveToNextAttribute())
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
                                }
                                break;
                            case "dxf":
                                // Each dxf becomes a rule holding only font, fill and border
                                // formatting; its position in _dxfs is the dxfId that cfRule
                                // elements refer to.
                                var cfr = new XLConditionalFormattingRule();
                                LoadDxf(reader, cfr);
                                _dxfs.Add(cfr);
                                break;
                            default:
                                // Other elements, such as cellStyles or tableStyles, and their
                                // attributes are passed over.
                                XmlFormat(reader);
                                while (reader.MoveToNextAttribute())
                                {
                                    XmlFormat(reader);
                                }
                                break;
                        }
                        break;
                    case XmlNodeType.EndElement:
                        switch (nodeName)
                        {
                            case "indexedColors":
                                // The palette is applied once, at the end of indexedColors, with
                                // every gathered rgbColor entry in file order.
                                _book.ApplyPalette((paletteBuffer.ToArray()), true);
                                break;
                            default:
                                break;
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Parses workbook.xml. It clears and rebuilds the sheet list from sheet elements and the
        /// named ranges from definedName elements, reads the VBA code name and GUID, the 1904 date
        /// flag and the calculation mode, and finally restores the first visible tab and the
        /// selected tab. Sheet creation depends on the "workbook" relationship map loaded by
        /// LoadRelations.
        /// </summary>
        private void LoadBook(System.Xml.XmlReader reader)
        {
            int firstTab = 0;
            int selected = 0;
            while (reader.Read())
            {
                String nodeName = reader.Name;
                if (nodeName.StartsWith("x:"))
                {
                    nodeName = nodeName.Substring(2);
                }

                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (nodeName)
                        {
                            case "bookViews":
                                XlsxAssert(reader.Depth == 1);
                                // continue goes straight to the next Read, which here has the same
                                // effect as break because nothing follows the switch.
                                continue;
                            case "workbookView":
                                XlsxAssert(reader.Depth == 2);
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "firstSheet":
                                            // firstSheet and activeTab are held in locals until
                                            // the end of the part, since the sheets they refer to
                                            // are created later in the file.
                                            firstTab = ToInteger(reader.Value);
                                            break;
                                        case "activeTab":
                                            selected = ToInteger(reader.Value);
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                break;
                            case "sheets":
                                XlsxAssert(reader.Depth == 1);
                                // The book's existing sheets are dropped; one sheet is added back
                                // per resolvable sheet element.
                                _book.Sheets.Clear();
                                break;
                            case "sheet":
                                {
                                    XlsxAssert(reader.Depth == 2);
                                    int id = -1;
                                    bool visible = true;
                                    String name = String.Empty;
                                    while (reader.MoveToNextAttribute())
                                    {
                                        switch (reader.Name)
                                        {
                                            case "name":
                                                name = reader.Value;
                                                break;
                                            case "sheetId":
                                                // sheetId is only parsed to check it; sheet order
                                                // comes from element order.
                                                ToInteger(reader.Value);
                                                break;
                                            case "state":
                                                if (reader.Value.Equals("hidden"))
                                                {
                                                    visible = false;
                                                }
                                                break;
                                            case "r:id":
                                                if (!reader.Value.StartsWith("rId"))
                                                {
                                                    break;
                                                }
                                                // Only ids in the rIdN form resolve: "rId4" gives 4,
                                                // and anything else leaves id at -1 so no sheet is
                                                // created.
                                                id = ToInteger(reader.Value.Substring(3));
                                                break;
                                            default:
                                                XmlFormat(reader);
                                                break;
                                        }
                                    }
                                    if (id == -1)
                                    {
                                        break;
                                    }
                                    // The indexer needs the "workbook" domain, which LoadRelations
                                    // registers before LoadBook runs.
                                    Dictionary<int, String> map = _relationships["workbook"];
                                    if (!map.ContainsKey(id))
                                    {
                                        break;
                                    }

                                    String path = map[id];
                                    // Targets that do not contain "worksheets" create no sheet, so
                                    // the book's sheet indices count worksheet entries only.
                                    int cacheIndex = path.IndexOf("worksheets");
                                    if (cacheIndex < 0)
                                    {
                                        break;
                                    }

                                    XLSheet sheet = _book.Sheets.Add();
                                    // An empty name keeps the name that Sheets.Add gave the sheet.
                                    if (name != string.Empty)
                                    {
                                        sheet.Name = name;
                                    }
                                    // Code comes from the target path: for
                                    // "worksheets/sheet2.xml", "worksheets" is found at 0, the
                                    // text from position 11 is "sheet2.xml", and the part before
                                    // the first dot, "sheet2", becomes Code. LoadSheet uses Code
                                    // to find the sheet's part and relationships.
                                    sheet.Visible = visible;

                                    // DE86331: Use the right sheet code with relationship id is unordered.
                                    sheet.Code = path.Substring(cacheIndex + 11).Split('.')[0];
                                }
                                break;
                            case "definedNames":
                                XlsxAssert(reader.Depth == 1);
                                // definedNames clears the book's named ranges before its children
                                // are read.
                                _book.NamedRanges.Clear();
                                break;
                            default:
                                if (nodeName.Equals("definedName"))
                                {
                                    XlsxAssert(reader.Depth == 2);
                                    int localSheetId = 0;
                                    bool hidden = false;
                                    String name = String.Empty;
                                    String definition = String.Empty;
                                    while (reader.MoveToNextAttribute())
                                    {
                                        switch (reader.Name)
                                        {
                                            case "name":
                                                name = reader.Value;
                                                break;
                                            case "comment":
                                                // The comment attribute is kept and copied to the
                                                // range's Comment when the range is created.
                                                definition = reader.Value;
                                                break;
                                            case "hidden":
                                                hidden = ToBoolean(reader.Value);
                                                break;
                                            case "localSheetId":
                                                // localSheetId is zero-based in the file and stored
                                                // one-based, so "0" becomes 1, leaving 0 for names
                                                // without a sheet scope.
                                                localSheetId = 1 + ToInteger(reader.Value);
                                                break;
                                            default:
                                                XmlFormat(reader);
                                                break;
                                        }
                                    }
                                    if (name.Length > 0)
                                    {
                                        // The definition is the element's text, so the reader
                                        // steps one node forward onto it.
                                        XlsxAssert(reader.Read());
                                        int builtIn = XLNamedRange.GetBuiltInCode(name);
                                        // Only names that XLNamedRange recognizes as built-in are
                                        // kept; for any other name the loop continues with the
                                        // next node and no range is added.
                                        if (builtIn == 0)
                                        {
                                            continue;
                                        }
                                        XLCellRange[] parsedArea = null;
                                        try
                                        {
                                            // The text is tokenized as a named-range formula and
                                            // reduced to cell ranges; any exception, or an empty
                                            // result, drops the name.
                                            parsedArea = XLNamedRange.ParseDefinition(BiffFormula.ToStack(_book, reader.Value, FormulaType.NamedRange));
                                        }
                                        catch (Exception)
                                        {
                                            parsedArea = null;
                                        }
                                        if (parsedArea != null && parsedArea.Length > 0)
                                        {
                                            XLNamedRange na = _book.NamedRanges.Add(name, parsedArea);
                                            if (na != null)
                                            {
                                                na.TabSheet = localSheetId;
                                                if (hidden)
                                                {
                                                    na.Options |= NamedRangeFlags.Hidden;
                                                }
                                                if (definition.Length > 0)
                                                {
                                                    na.Comment = definition;
                                                }
                                            }
                                        }
                                    }
                                }
                                else if (nodeName.Equals("fileVersion"))
                                {
                                    // The GUID is reset first and set only from a codeName in a
                                    // file whose FileFormat, decided from the content types, is
                                    // OpenXmlMacro. Spaces and braces around the value are trimmed
                                    // so a braced GUID parses, and an unparsable value leaves
                                    // Guid.Empty.
                                    _book.vbaCodeGuid = Guid.Empty;
                                    var guidString = reader.GetAttribute("codeName");
                                    if (!string.IsNullOrEmpty(guidString) && _book.FileFormat == FileFormat.OpenXmlMacro)
                                    {
                                        try
                                        {
                                            _book.vbaCodeGuid = new Guid(guidString.Trim(new char[] { ' ', '{', '}' }));
                                        }
                                        catch
                                        {
                                            _book.vbaCodeGuid = Guid.Empty;
                                        }
                                    }
                                }
                                else if (nodeName.Equals("workbookPr"))
                                {
                                    XlsxAssert(reader.Depth == 1);
                                    var codeName = reader.GetAttribute("codeName");
                                    // The code name is kept only when a GUID was read, which
                                    // relies on fileVersion preceding workbookPr in the part;
                                    // LoadInternal loads the VBA binary only when this name is
                                    // non-empty.
                                    _book.vbaCodeName = (!string.IsNullOrEmpty(codeName) && _book.vbaCodeGuid != Guid.Empty) ? codeName.Trim() : string.Empty;
                                    // Only the exact value "1" selects the 1904 date system;
                                    // ReadData uses the flag when turning serial numbers into
                                    // dates.
                                    _book._use1904DateSystem = reader.GetAttribute("date1904") == "1";
                                }
                                else if (nodeName.Equals("calcPr"))
                                {
                                    while (reader.MoveToNextAttribute())
                                    {
                                        switch (reader.Name)
                                        {
                                            case "calcId":
                                                break;
                                            case "fullCalcOnLoad":
                                                // fullCalcOnLoad accepts true and false as well as
                                                // the calcMode words; false and manual both select
                                                // Manual, true and auto both select Auto.
                                                switch (reader.Value)
                                                {
                                                    case "false":
                                                    case "manual":
                                                        _book.CalculationMode = CalculationMode.Manual;
                                                        break;
                                                    case "true":
                                                    case "auto":
                                                        _book.CalculationMode = CalculationMode.Auto;
                                                        break;
                                                    case "autoNoTable":
                                                        _book.CalculationMode = CalculationMode.AutoNoTable;
                                                        break;
                                                    default:
                                                        // Other values are parsed as an integer and cast to
                                                        // CalculationMode; a non-numeric value fails as a
                                                        // bad file.
                                                        _book.CalculationMode = (CalculationMode) ToInteger(reader.Value);
                                                        break;
                                                }
                                                break;
                                            case "calcMode":
                                                switch (reader.Value)
                                                {
                                                    case "manual":
                                                        _book.CalculationMode = CalculationMode.Manual;
                                                        break;
                                                    case "auto":
                                                        _book.CalculationMode = CalculationMode.Auto;
                                                        break;
                                                    case "autoNoTable":
                                                        _book.CalculationMode = CalculationMode.AutoNoTable;
                                                        break;
                                                    default:
                                                        // An unrecognized calcMode leaves the mode set so
                                                        // far unchanged.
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
                                else
                                {
                                    XmlFormat(reader);
                                    while (reader.MoveToNextAttribute())
                                    {
                                        XmlFormat(reader);
                                    }
                                }
                                break;
                        }
                        break;
                    default:
                        XmlFormat(reader);
                        break;
                }
            }

            // Tab settings are applied only when activeTab is above 0, so a file whose first tab
            // is active leaves FirstIndex and SelectedIndex as they were.
            if (selected > 0)
            {
                _book.Sheets.FirstIndex = firstTab;
                _book.Sheets.SelectedIndex = selected;
            }
        }

        /// <summary>
        /// Load sheet.
        /// </summary>
        /// <param name="reader">XmlTextReader</param>
        /// <param name="sheet">The sheet to fill.</param>
        /// <param name="sheetFileName">The sheet's file name, which keys its relationships.</param>
        List<String> LoadSheet(XmlReader reader, XLSheet sheet, String sheetFileName)
        {
            // Print, margin, header and footer values all go into currentPS, the sheet's print
            // settings object, as the worksheet part is streamed from start to end in one pass.
            XLPrintSettings currentPS = sheet.PrintSettings;
            List<String> drawingFiles = new List<string>();
            
            // Header and footer flags are set by their start tag and cleared by the first text
            // node after it, which carries the header or footer string.
            bool defaultColor = false;
            bool fHeaderXml = false;
            bool fFooterXml = false;
            bool fHeaderEvenXml = false;
            bool fFooterEvenXml = false;
            bool fHeaderFirstXml = false;
            bool fFooterFirstXml = false;
            // arrayTable and sqrefRange likewise route the next text node to a
            // conditional-formatting formula or range.
            bool arrayTable = false;
            bool sqrefRange = false;
            // width lives for the whole sheet, so a col without a width attribute uses the width
            // of the last col that had one, or -1 before any.
            int width = -1;
            int xmlRowBreakCount = 0;                  //Number of the manual breaks that must follow.
            // Break counters decide whether each brk is a row or a column break; the row count is
            // used up first.
            int xmlColBreakCount = 0;

            // Transparent white serves as the auto-color marker throughout this reader.
            Color autoColor = Color.FromArgb(0, 255, 255, 255);
            
            // The sheet's selection is cleared here and rebuilt from selection elements.
            sheet.SelectedCells.Clear();
            String activePane = String.Empty;
            XLCellRange activeCellRange = null;
            int attrActiveCellId = 0;
            XLConditionalFormatting cf = null;
            XLConditionalFormattingRule cfr = null;
            // columnStyles is the book's style list filtered to entries that are not style XFs; s
            // attributes on col, row and c index into it.
            List<XLStyle> columnStyles = new List<XLStyle>();
            foreach (XLStyle xl in sheet.Book._styles)
            {
                if (!xl.IsStyleXF)
                {
                    columnStyles.Add(xl);
                }
            }

            while (reader.Read())
            {
                String nodeName = reader.Name;
                if (nodeName.StartsWith("x:"))
                {
                    nodeName = nodeName.Substring(2);
                }

                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (nodeName)
                        {
                            case "worksheet":
                                // Container and ignored elements continue to the next node, so
                                // their children are still seen by this loop.
                                continue;   // Ignore
                            case "dimension":
                                continue;
                            case "mergeCells":
                                continue;
                            case "hyperlinks":
                                continue;
                            case "extLst":
                                continue;
                            case "ext":
                                continue;
                            case "phoneticPr":
                                continue;
                            case "oleObjects":
                                continue;
                            case "oleObject":
                                continue;
                            case "sheetPr":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "codeName":
                                            break;
                                        default:
                                            break;
                                    }
                                }

                                break;
                            case "outlinePr":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "summaryBelow":
                                            // Only "1" turns these outline options on; any other
                                            // value turns them off.
                                            currentPS.OutlinesBelow = reader.Value.Equals("1");
                                            break;
                                        case "summaryRight":
                                            currentPS.OutlinesRight = reader.Value.Equals("1");
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                break;
                            case "pageSetUpPr":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "fitToPage":
                                            currentPS.AutoScale = reader.Value.Equals("0");
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                break;
                            case "tabColor":
                                // An auto tab color yields the transparent-white marker rather
                                // than a real color.
                                sheet.TabColor = ReadColor(reader, autoColor);
                                break;
                            case "sheetViews":
                                XlsxAssert(reader.Depth == 1);
                                break;
                            case "sheetView":
                                XlsxAssert(reader.Depth == 2);
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "tabSelected":
                                        case "workbookViewId":
                                            break;
                                        case "showZeros":
                                            // These view options are only switched off; a missing
                                            // or non-zero value leaves the sheet's current
                                            // setting.
                                            if (reader.Value.Equals("0"))
                                            {
                                                sheet.ShowZeros = false;
                                            }
                                            break;
                                        case "showGridLines":
                                            if (reader.Value.Equals("0"))
                                            {
                                                sheet.ShowGridLines = false;
                                            }
                                            break;
                                        case "showRowColHeaders":
                                            if (reader.Value.Equals("0"))
                                            {
                                                sheet.ShowHeaders = false;
                                            }
                                            break;
                                        case "zoomScale":
                                            // zoomScale is stored as a whole-number percentage.
                                            sheet.Scale = ToInteger(reader.Value);
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                break;
                            case "defaultGridColor":
                                defaultColor = ToInteger(reader.Value) == 0;
                                break;
                            case "colorId":
                                if (defaultColor == true)
                                {
                                    sheet.GridColor = sheet.Book.ColorFromIndex(ToInteger(reader.Value));
                                    defaultColor = false;
                                }
                                break;
                            case "selection":
                                {
                                    String pane = String.Empty;
                                    while (reader.MoveToNextAttribute())
                                    {
                                        switch (reader.Name)
                                        {
                                            case "activeCell":
                                                // The active cell is read only if activeCell comes
                                                // before sqref among the attributes, since the
                                                // active index below is worked out while sqref is
                                                // parsed.
                                                activeCellRange = new XLCellRange(sheet, reader.Value);
                                                break;
                                            case "activeCellId":
                                                attrActiveCellId = ToInteger(reader.Value);
                                                break;
                                            case "pane":
                                                pane = reader.Value;
                                                break;
                                            case "sqref":
                                                // sqref holds space-separated ranges. Each one not
                                                // already selected, compared by string form, is
                                                // added, and the range equal to the active cell
                                                // records its position as the active index. Example:
                                                // activeCell "B2" with sqref "A1 B2" adds A1 at 0
                                                // and B2 at 1, so the index becomes 1.
                                                String[] ranges = reader.Value.Split(' ');
                                                for (int i = 0; i < ranges.Length; i++)
                                                {
                                                    String strRange = ranges[i];

                                                    // DE84323: Improve performance to check wherher the range has been selected.
                                                    bool contains = false;
                                                    XLCellRange range = new XLCellRange(sheet, strRange);
                                                    foreach (XLCellRange r in sheet.SelectedCells)
                                                    {
                                                        if (range.ToString().Equals(r.ToString()))
                                                        {
                                                            contains = true;
                                                            break;
                                                        }
                                                    }
                                                    if (contains == false)
                                                    {
                                                        if (activeCellRange != null)
                                                        {
                                                            if (activeCellRange.ToString().Equals(range.ToString()))
                                                            {
                                                                attrActiveCellId = sheet.SelectedCells.Count;
                                                            }
                                                        }
                                                        sheet.SelectedCells.Add(range);
                                                    }
                                                }
                                                // The active index is applied only for the pane
                                                // named by activePane, or when the selection names
                                                // no pane, and only when it is above 0.
                                                if (pane == string.Empty || pane.Equals(activePane))
                                                {
                                                    if (attrActiveCellId > 0)
                                                    {
                                                        sheet.SelectedCells.ActiveIndex = attrActiveCellId;
                                                    }
                                                }
                                                break;
                                            default:
                                                XmlFormat(reader);
                                                break;
                                        }
                                    }
                                }
                                break;
                            case "pane":
                                {
                                    XlsxAssert(reader.Depth == 3);
                                    // Frozen counts start from the sheet's current values, so a
                                    // pane that sets only one split keeps the other count.
                                    int columnPos = sheet.Columns.Frozen;
                                    int rowPos = sheet.Rows.Frozen;
                                    while (reader.MoveToNextAttribute())
                                    {
                                        switch (reader.Name)
                                        {
                                            case "topLeftCell":
                                                break;
                                            case "xSplit":
                                                columnPos = ToInteger(reader.Value);
                                                break;
                                            case "ySplit":
                                                rowPos = ToInteger(reader.Value);
                                                break;
                                            case "activePane":
                                                activePane = reader.Value;
                                                break;
                                            case "state":
                                                // Freezing happens when state is read, so xSplit and
                                                // ySplit must come before it among the attributes to
                                                // take effect; a pane whose state is not frozen
                                                // changes nothing.
                                                if (reader.Value.Equals("frozen"))
                                                {
                                                    sheet.Columns.Frozen = columnPos;
                                                    sheet.Rows.Frozen = rowPos;
                                                }
                                                break;
                                            default:
                                                XmlFormat(reader);
                                                break;
                                        }
                                    }
                                }
                                break;
                            case "sheetFormatPr":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "defaultColWidth":
                                            double value = ToDouble(reader.Value);
                                            // Character widths are converted with TwipsPerChar and
                                            // truncated to an integer.
                                            sheet.DefaultColumnWidth = (int)(_book.TwipsPerChar * value);
                                            break;
                                        case "defaultRowHeight":
                                            value = ToDouble(reader.Value);
                                            // The default row height is scaled by 20 and narrowed
                                            // to ushort, so 15 becomes 300, and the flags word is
                                            // reset to 0.
                                            sheet._defRowHeight = (ushort)(20 * value);
                                            sheet._defRowHeightFlags = 0;
                                            break;
                                        case "customHeight":
                                            // customHeight overwrites the flags with the fixed
                                            // values shown, so its effect survives only when it
                                            // comes after defaultRowHeight in the attribute list.
                                            sheet._defRowHeightFlags = 0x0D;
                                            if (ToBoolean(reader.Value))
                                            {
                                                sheet._defRowHeightFlags |= 0x1000;
                                            }
                                            break;
                                        case "outlineLevelRow":
                                            ToInteger(reader.Value);
                                            break;
                                        case "outlineLevelCol":
                                            ToInteger(reader.Value);
                                            break;
                                        default:
                                            XmlFormat(reader);
                                            break;
                                    }
                                }
                                break;
                            case "cols":
                                XlsxAssert(reader.Depth == 1);
                                break;
                            case "col":
                                XlsxAssert(reader.Depth == 2);
                                {
                                    int min = -1, max = -1;
                                    bool hidden = false;
                                    bool hide = false;
                                    XLStyle style = null;

                                    int? outlineLevel = null;
                                    bool collapsed = false;
                                    while (reader.MoveToNextAttribute())
                                    {
                                        switch (reader.Name)
                                        {
                                            case "min":
                                                // min and max are one-based column numbers made
                                                // zero-based: min="2" max="4" covers column indices
                                                // 1 to 3.
                                                min = ToInteger(reader.Value) - 1;
                                                break;
                                            case "max":
                                                max = ToInteger(reader.Value) - 1;
                                                break;
                                            case "hidden":
                                                // hide holds the hidden attribute and accepts "true"
                                                // or "1" in any letter case.
                                                hide = reader.Value.ToLower().Equals("true") || reader.Value.ToLower().Equals("1");
                                                break;
                                            case "style":
                                                int styleIndex = ToInteger(reader.Value);
                                                // The style index must fall within columnStyles or
                                                // the file is rejected.
                                                XlsxAssert(styleIndex >= 0 && styleIndex < columnStyles.Count);
                                                style = columnStyles[styleIndex];
                                                break;
                                            case "width":
                                                // The width in characters is converted with
                                                // TwipsPerChar and rounded to the nearest integer.
                                                width = (int)Math.Round(_book.TwipsPerChar * ToDouble(reader.Value));
                                                break;
                                            case "customWidth":
                                                // hidden holds customWidth here; the width is
                                                // written to the columns only when this is set.
                                                hidden = reader.Value.ToLower().Equals("true") || reader.Value.ToLower().Equals("1");
                                                break;
                                            case "outlineLevel":
                                                outlineLevel = ToInteger(reader.Value);
                                                break;
                                            case "collapsed":
                                                collapsed = ToInteger(reader.Value) == 1;
                                                break;
                                            default:
                                                XmlFormat(reader);
                                                break;
                                        }
                                    }
                                    if (hide)
                                    {
                                        // Each attribute group below is applied to columns min
                                        // through max, with the upper bound capped at 18277, and
                                        // each one needs both bounds present and min not above
                                        // max.
                                        XlsxAssert(min > -1 && max > -1 && !(min > max));
                                        for (int i = min; i <= Math.Min(18277, max); i++)
                                        {
                                            XLColumn column = sheet.Columns[i];
                                            column.Visible = !hide;
                                        }
                                    }
                                    if (style != null)
                                    {
                                        XlsxAssert(min > -1 && max > -1 && !(min > max));
                                        for (int i = min; i <= Math.Min(18277, max); i++)
                                        {
                                            XLColumn column = sheet.Columns[i];
                                            column._style = style;
                                        }
                                    }
                                    if (hidden)
                                    {
                                        XlsxAssert(min > -1 && max > -1 && !(min > max));
                                        for (int i = min; i <= Math.Min(18277, max); i++)
                                        {
                                            XLColumn column = sheet.Columns[i];
                                            column.Width = width;
                                        }
                                    }
                                    if (outlineLevel != null)
                                    {
                                        XlsxAssert(min > -1 && max > -1 && !(min > max));
                                        for (int i = min; i <= Math.Min(18277, max); i++)
                                        {
                                            XLColumn column = sheet.Columns[i];
                                            column.OutlineLevel = (int)outlineLevel;
                                        }
                                    }
                                    if (collapsed)
                                    {
                                        XlsxAssert(min > -1 && max > -1 && !(min > max));
                                        for (int i = min; i <= Math.Min(18277, max); i++)
                                        {
                                            XLColumn column = sheet.Columns[i];
                                            column.Collapsed = collapsed;
                                        }
                                    }
                                }
                                break;
                            case "sheetData":
                                // ReadData consumes sheetData up to its end tag, and columnStyles
                                // is passed so row and cell s indices resolve against the same
                                // list as columns.
                                ReadData(reader, sheet, columnStyles);
                                break;
                            case "sheetProtection":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "password":
                                            break;
                                        case "objects":
                                        case "scenarios":
                                            break;
                                        case "sheet":
                                            // Only sheet="1" locks the sheet; password, objects
                                            // and scenarios are not kept.
                                            sheet.Locked = reader.Value.Equals("1");
                                            break;
                                        default:
                                            XmlFormat(reader);
                                            break;
                                    }
                                }
                                break;
                            case "mergeCell":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "ref":
                                            // A merge ref must have exactly two corners: "A1:C3"
                                            // gives the start row and column from A1 and the end
                                            // row and column from C3.
                                            String[] range = reader.Value.Split(':');
                                            XlsxAssert(range.Length == 2);
                                            int startRow, startCol;
                                            FromA1Format(range[0].Trim(), out startRow, out startCol);
                                            int endRow, endCol;
                                            FromA1Format(range[1].Trim(), out endRow, out endCol);
                                            // The XLCellRange arguments are in the order start
                                            // row, end row, start column, end column.
                                            var area = new XLCellRange(startRow, endRow, startCol, endCol);
                                            sheet.MergedCells.Add(area);
                                            break;
                                        default:
                                            XmlFormat(reader);
                                            break;
                                    }
                                }
                                break;
                            case "hyperlink":
                                {
                                    int relationId = -1;
                                    String internalLink = String.Empty;
                                    int col = -1, row = -1;
                                    int cols = 0, rows = 0;
                                    while (reader.MoveToNextAttribute())
                                    {
                                        switch (reader.Name)
                                        {
                                            case "display":
                                                break;
                                            case "ref":
                                                // ref may be a single cell or an area; "B2:C3"
                                                // yields a block of 2 rows by 2 columns, and every
                                                // cell in it gets the link.
                                                FromA1Format(reader.Value, out row, out col, out rows, out cols);
                                                break;
                                            case "r:id":
                                                // The r:id is taken to start with "rId"; its number
                                                // keys the sheet's relationship map, whose target is
                                                // the external address.
                                                relationId = ToInteger(reader.Value.Substring(3));
                                                break;
                                            case "location":
                                                internalLink = reader.Value;
                                                break;
                                            default:
                                                XmlFormat(reader);
                                                break;
                                        }
                                    }
                                    if (relationId != -1)
                                    {
                                        XlsxAssert(col >= 0 && row >= 0 && cols > 0 && rows > 0);
                                        Dictionary<int, String> map = _relationships[sheetFileName];
                                        XlsxAssert(map != null);
                                        XlsxAssert(map.ContainsKey(relationId));
                                        for (int r = 0; r < rows; r++)
                                        {
                                            for (int c = 0; c < cols; c++)
                                            {
                                                sheet[row + r, col + c].Hyperlink = map[relationId];
                                            }
                                        }
                                    }
                                    else if (!String.IsNullOrEmpty(internalLink) && !internalLink.StartsWith("#"))
                                    {

                                        // Create the hyperlink such as Sheet3!A1 that start with '#'.
                                        internalLink = "#" + internalLink;
                                    }
                                    // An internal location gets a leading '#' when no r:id was
                                    // present. When both are present, the location is written
                                    // after the external target, so it is what the cells keep.
                                    if (String.IsNullOrEmpty(internalLink))
                                    {
                                        break;
                                    }
                                    XlsxAssert(col >= 0 && row >= 0 && cols > 0 && rows > 0);
                                    for (int r = 0; r < rows; r++)
                                    {
                                        for (int c = 0; c < cols; c++)
                                        {
                                            sheet[row + r, col + c].Hyperlink = internalLink;
                                        }
                                    }
                                }
                                break;
                            case "conditionalFormatting":
                                // A new formatting block is started; rules read before its end tag
                                // are attached to it.
                                cf = new XLConditionalFormatting();
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "sqref":
                                            // Each space-separated range in sqref becomes one
                                            // XLRange of the block.
                                            String[] ranges = reader.Value.Split(' ');
                                            for (int i = 0; i < ranges.Length; i++)
                                            {
                                                String strRange = ranges[i];
                                                XLRange range = new XLRange(strRange);
                                                cf.Ranges.Add(range);
                                            }
                                            break;
                                        default:
                                            XmlFormat(reader);
                                            break;
                                    }
                                }
                                break;
                            case "cfRule":
                                XlsxAssert(cf != null);
                                // Each cfRule starts a fresh rule. Attributes are applied in
                                // document order, so type must precede operator, because
                                // LoadCfOperator maps operators only for cellIs rules.
                                cfr = new XLConditionalFormattingRule();
                                bool percent = false;
                                bool bottom = false;
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "type":
                                            LoadCfType(reader, cfr);
                                            break;
                                        case "dxfId":
                                            int dxfId = ToInteger(reader.Value);
                                            // A valid dxfId copies the font, fill and border of
                                            // that differential format into the rule.
                                            if (dxfId >= 0 && dxfId < _dxfs.Count)
                                            {
                                                cfr.Font = _dxfs[dxfId].Font;
                                                cfr.Pattern = _dxfs[dxfId].Pattern;
                                                cfr.Border = _dxfs[dxfId].Border;
                                            }
                                            break;
                                        case "priority":
                                            cfr.Priority = ToInteger(reader.Value);
                                            break;
                                        case "operator":
                                            LoadCfOperator(reader, cfr);
                                            break;
                                        case "percent":
                                            percent = ToBoolean(reader.Value);
                                            break;
                                        case "bottom":
                                            bottom = ToBoolean(reader.Value);
                                            break;
                                        case "aboveAverage":
                                            // aboveAverage="0" turns the rule into a below-average
                                            // rule; any other value leaves the type from the type
                                            // attribute.
                                            if (ToInteger(reader.Value) == 0)
                                            {
                                                cfr.Type = XLConditionalFormattingType.BelowAverage;
                                            }
                                            break;
                                        case "timePeriod":
                                        case "text":
                                        case "rank":
                                            cfr.Parameter = reader.Value;
                                            break;
                                        default:
                                            XmlFormat(reader);
                                            break;
                                    }
                                }
                                // percent and bottom override the type once all attributes are
                                // read: both give Bottom10Percent, percent alone Top10Percent, and
                                // bottom alone Bottom10.
                                if (percent && bottom != false)
                                {
                                    cfr.Type = XLConditionalFormattingType.Bottom10Percent;
                                }
                                else if (percent)
                                {
                                    cfr.Type = XLConditionalFormattingType.Top10Percent;
                                }
                                else if (bottom)
                                {
                                    cfr.Type = XLConditionalFormattingType.Bottom10;
                                }
                                // Rules whose type was not recognized are dropped and never reach
                                // the block.
                                if (cfr.Type != XLConditionalFormattingType.Unknown)
                                {
                                    cf.Rules.Add(cfr);
                                }
                                break;
                            case "x14:conditionalFormattings":
                                // The extension-list block gets its own formatting object; its
                                // ranges come from xm:sqref text.
                                cf = new XLConditionalFormatting();
                                break;
                            case "x14:cfRule":
                                XlsxAssert(cfr != null);
                                // x14:cfRule edits the most recent rule created by a cfRule
                                // element rather than creating one; endsWith becomes Expression
                                // and cellIs becomes CellIs.
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "id":
                                            break;
                                        case "type":
                                            if (reader.Value.Equals("endsWith"))
                                            {
                                                cfr.Type = XLConditionalFormattingType.Expression;
                                            }
                                            else if (reader.Value.Equals("cellIs"))
                                            {
                                                cfr.Type = XLConditionalFormattingType.CellIs;
                                            }
                                            break;
                                        case "priority":
                                            cfr.Priority = ToInteger(reader.Value);
                                            break;
                                        case "operator":
                                            LoadCfOperator(reader, cfr);
                                            break;
                                        default:
                                            XmlFormat(reader);
                                            break;
                                    }
                                }
                                break;
                            case "x14:dxf":
                                XlsxAssert(cfr != null);
                                LoadDxf(reader, cfr);
                                break;
                            case "formula":
                                XlsxAssert(cfr != null);
                                // The next text node is a formula: the first fills FirstFormula
                                // and a later one fills SecondFormula, as for a between rule with
                                // two bounds.
                                arrayTable = true;
                                break;
                            case "xm:f":
                                arrayTable = true;
                                break;
                            case "xm:sqref":
                                sqrefRange = true;
                                break;
                            case "pageMargins":
                                // Only a worksheet-level pageMargins at depth 1 is read; one at
                                // any other depth is passed over.
                                if (reader.Depth != 1)
                                {
                                    break;
                                }
                                currentPS = sheet.PrintSettings;
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "left":
                                            currentPS.MarginLeft = ToDouble(reader.Value);
                                            break;
                                        case "right":
                                            currentPS.MarginRight = ToDouble(reader.Value);
                                            break;
                                        case "top":
                                            currentPS.MarginTop = ToDouble(reader.Value);
                                            break;
                                        case "bottom":
                                            currentPS.MarginBottom = ToDouble(reader.Value);
                                            break;
                                        case "header":
                                            currentPS.MarginHeader = ToDouble(reader.Value);
                                            break;
                                        case "footer":
                                            currentPS.MarginFooter = ToDouble(reader.Value);
                                            break;
                                        default:
                                            XmlFormat(reader);
                                            break;
                                    }
                                }
                                break;
                            case "printOptions":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "horizontalCentered":
                                            // These print flags are only switched on here; a false
                                            // value leaves the current setting.
                                            if (ToBoolean(reader.Value))
                                            {
                                                currentPS.CenterHorizontal = true;
                                            }
                                            break;
                                        case "verticalCentered":
                                            if (ToBoolean(reader.Value))
                                            {
                                                currentPS.CenterVertical = true;
                                            }
                                            break;
                                        case "headings":
                                            if (ToBoolean(reader.Value))
                                            {
                                                currentPS.PrintHeaders = true;
                                            }
                                            break;
                                        case "gridLines":
                                            if (ToBoolean(reader.Value))
                                            {
                                                currentPS.PrintGridlines = true;
                                            }
                                            break;
                                        default:
                                            XmlFormat(reader);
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
                                            // paperSize is stored as a short paper code.
                                            currentPS.PaperKind = (short)ToInteger(reader.Value);
                                            break;
                                        case "scale":
                                            currentPS.ScalingFactor = ToInteger(reader.Value);
                                            break;
                                        case "firstPageNumber":
                                            currentPS.StartPage = ToInteger(reader.Value);
                                            break;
                                        case "fitToWidth":
                                            currentPS.FitPagesAcross = ToInteger(reader.Value);
                                            // Setting one fit dimension above 1 while the other is
                                            // 0 makes the other 1, so fitToWidth="2" with no
                                            // height gives 2 across by 1 down. Either attribute
                                            // also turns on AutoScale.
                                            if (currentPS.FitPagesAcross > 1 && currentPS.FitPagesDown == 0)
                                            {
                                                currentPS.FitPagesDown = 1;
                                            }
                                            currentPS.AutoScale = true;
                                            break;
                                        case "fitToHeight":
                                            currentPS.FitPagesDown = ToInteger(reader.Value);
                                            if (currentPS.FitPagesDown > 1 && currentPS.FitPagesAcross == 0)
                                            {
                                                currentPS.FitPagesAcross = 1;
                                            }
                                            currentPS.AutoScale = true;
                                            break;
                                        case "orientation":
                                            switch (reader.Value)
                                            {
                                                case "portrait":
                                                    currentPS.Landscape = false;
                                                    break;
                                                case "landscape":
                                                    currentPS.Landscape = true;
                                                    break;
                                            }
                                            break;
                                        case "blackAndWhite":
                                            if (ToBoolean(reader.Value))
                                            {
                                                currentPS.BlackAndWhite = true;
                                            }
                                            break;
                                        case "draft":
                                            if (ToBoolean(reader.Value))
                                            {
                                                currentPS.DraftQuality = true;
                                            }
                                            break;
                                        case "pageOrder":
                                            // Only overThenDown selects row-wise page order; any
                                            // other value selects the other order.
                                            switch (reader.Value)
                                            {
                                                case "overThenDown":
                                                    currentPS.PrintPagesInRows = true;
                                                    break;
                                                default:
                                                    currentPS.PrintPagesInRows = false;
                                                    break;
                                            }
                                            break;
                                        case "copies":
                                            currentPS.Copies = ToInteger(reader.Value);
                                            break;
                                        case "useFirstPageNumber":
                                            break;
                                        case "r:id":
                                            break;
                                        default:
                                            XmlFormat(reader);
                                            break;
                                    }
                                }
                                break;
                            case "headerFooter":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "differentOddEven":
                                            // These two are parsed to check them but are not
                                            // stored.
                                            ToBoolean(reader.Value);
                                            break;
                                        case "differentFirst":
                                            ToBoolean(reader.Value);
                                            break;
                                        case "scaleWithDoc":
                                            currentPS.ScaleWithDocument = ToBoolean(reader.Value);
                                            break;
                                        case "alignWithMargins":
                                            currentPS.AlignWithMargins = ToBoolean(reader.Value);
                                            break;
                                        default:
                                            XmlFormat(reader);
                                            break;
                                    }
                                }
                                break;
                            case "oddHeader":
                                // The header or footer string follows as the element's text node
                                // and is taken in the Text branch near the end of the loop.
                                fHeaderXml = true;
                                break;
                            case "oddFooter":
                                fFooterXml = true;
                                break;
                            case "evenHeader":
                                fHeaderEvenXml = true;
                                break;
                            case "evenFooter":
                                fFooterEvenXml = true;
                                break;
                            case "firstHeader":
                                fHeaderFirstXml = true;
                                break;
                            case "firstFooter":
                                fFooterFirstXml = true;
                                break;
                            case "rowBreaks":
                                {
                                    int sum = 0;
                                    // The count says how many of the following brk elements are
                                    // row breaks; manualBreakCount is not used.
                                    xmlRowBreakCount = 0;
                                    while (reader.MoveToNextAttribute())
                                    {
                                        switch (reader.Name)
                                        {
                                            case "manualBreakCount":
                                                break;
                                            case "count":
                                                sum = ToInteger(reader.Value);
                                                break;
                                            default:
                                                XmlFormat(reader);
                                                break;
                                        }
                                    }
                                    xmlRowBreakCount = sum;
                                }
                                break;
                            case "colBreaks":
                                {
                                    int sum = 0;
                                    xmlColBreakCount = 0;
                                    while (reader.MoveToNextAttribute())
                                    {
                                        switch (reader.Name)
                                        {
                                            case "manualBreakCount":
                                                break;
                                            case "count":
                                                sum = ToInteger(reader.Value);
                                                break;
                                            default:
                                                XmlFormat(reader);
                                                break;
                                        }
                                    }
                                    xmlColBreakCount = sum;
                                }
                                break;
                            case "brk":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "max":
                                        case "min":
                                            break;
                                        case "id":
                                            // brk ids are one-based and made zero-based. Each goes
                                            // to rows while the row counter lasts, then to
                                            // columns: rowBreaks count="2" followed by colBreaks
                                            // count="1" gives two row breaks and then one column
                                            // break.
                                            int brkid = ToInteger(reader.Value) - 1;
                                            if (brkid >= 0)
                                            {
                                                if (xmlRowBreakCount > 0)              //I am still Breaking paging?
                                                {
                                                    sheet.Rows[brkid].PageBreak = true;
                                                    xmlRowBreakCount--;
                                                }
                                                else if (xmlColBreakCount > 0)
                                                {
                                                    sheet.Columns[brkid].PageBreak = true;
                                                    xmlColBreakCount--;
                                                }
                                            }
                                            break;
                                        default:
                                            XmlFormat(reader);
                                            break;
                                    }
                                }
                                break;
                            case "legacyDrawingHF":
                            case "legacyDrawing":
                            case "drawing":
                                // <legacyDrawingHF r:id="rId3" />
                                // Office Drawing Object
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "r:id":
                                            // The r:id number resolves through the sheet's map to
                                            // a target path; only its file name, such as
                                            // "drawing1.xml", is returned so LoadSheet can find
                                            // the drawing's relationships.
                                            int id = ToInteger(reader.Value.Substring(3));
                                            Dictionary<int, String> map = _relationships[sheetFileName];
                                            XlsxAssert(map != null);
                                            XlsxAssert(map.ContainsKey(id));
                                            drawingFiles.Add(Path.GetFileName(map[id]));
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                break;
                            default:
                                XmlFormat(reader);
                                // Other elements and their attributes are passed over.
                                while (reader.MoveToNextAttribute())
                                {
                                    XmlFormat(reader);
                                }
                                break;
                        }
                        break;
                    case XmlNodeType.EndElement:
                        switch (nodeName)
                        {
                            case "conditionalFormatting":
                                // A block is added to the sheet only when it kept at least one
                                // rule, and the current block is cleared either way.
                                if (cf != null)
                                {
                                    if (cf.Rules.Count > 0)
                                        sheet.ConditionalFormattings.Add(cf);
                                    cf = null;
                                }
                                break;
                            default:
                                break;
                        }
                        break;
                    case XmlNodeType.Text:
                        // Text nodes are routed by whichever flag is pending, checked in the order
                        // header, footer, even header, even footer, first header, first footer,
                        // formula, sqref; each flag is cleared once its text is taken.
                        if (fHeaderXml)
                        {
                            currentPS.Header = reader.Value;
                            fHeaderXml = false;
                        }
                        else if (fFooterXml)
                        {
                            currentPS.Footer = reader.Value;
                            fFooterXml = false;
                        }
                        else if (fHeaderEvenXml)
                        {
                            currentPS.HeaderEven = reader.Value;
                            fHeaderEvenXml = false;
                        }
                        else if (fFooterEvenXml)
                        {
                            currentPS.FooterEven = reader.Value;
                            fFooterEvenXml = false;
                        }
                        else if (fHeaderFirstXml)
                        {
                            currentPS.HeaderFirst = reader.Value;
                            fHeaderFirstXml = false;
                        }
                        else if (fFooterFirstXml)
                        {
                            currentPS.FooterFirst = reader.Value;
                            fFooterFirstXml = false;
                        }
                        else if (arrayTable == true)
                        {
                            if (cfr != null)
                            {
                                if (String.IsNullOrEmpty(cfr.FirstFormula))
                                {
                                    cfr.FirstFormula = reader.Value;
                                }
                                else
                                {
                                    cfr.SecondFormula = reader.Value;
                                }
                            }
                            arrayTable = false;
                        }
                        else if (sqrefRange == true)
                        {
                            if (cf != null)
                            {
                                // Extension ranges are added only while a block is open.
                                XLRange sqrefArea = new XLRange(reader.Value);
                                cf.Ranges.Add(sqrefArea);
                            }
                            sqrefRange = false;
                        }
                        break;
                    default:
                        break;
                }
            }
            // The drawing file names are handed back for LoadSheet to load their relationship
            // maps.
            return drawingFiles;
        }

        /// <summary>
        /// Maps the type attribute to the first XLConditionalFormattingType among byte values 0 to
        /// 254 whose name matches case-insensitively, so "cellIs" matches a member named CellIs. No
        /// match leaves Unknown, which later drops the rule.
        /// </summary>
        private void LoadCfType(XmlReader reader, XLConditionalFormattingRule cfr)
        {
            XlsxAssert(cfr != null);
            cfr.Type = XLConditionalFormattingType.Unknown;
            for (int index = 0; index < 255; index++)
            {
                XLConditionalFormattingType type = (XLConditionalFormattingType)(byte)index;
                if (type.ToString().ToLower().Equals(reader.Value.ToLower()))
                {
                    cfr.Type = type;
                    break;
                }
            }
        }

        /// <summary>
        /// Sets the operator only for CellIs rules, matching the value case-insensitively against
        /// the names of operator values 0 to 8; otherwise NoComparision stays. Because it reads
        /// cfr.Type, the type must already be set when this runs.
        /// </summary>
        private void LoadCfOperator(XmlReader reader, XLConditionalFormattingRule cfr)
        {
            XlsxAssert(cfr != null);
            cfr.Operator = XLConditionalFormattingOperator.NoComparision;
            if (cfr.Type == XLConditionalFormattingType.CellIs)
            {
                for (int index = 0; index <= 8; index++)
                {
                    XLConditionalFormattingOperator cfo = (XLConditionalFormattingOperator)(byte)index;
                    if (cfo.ToString().ToLower().Equals(reader.Value.ToLower()))
                    {
                        cfr.Operator = cfo;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Reads the children of a dxf or x14:dxf element into the rule's font, pattern and border
        /// formatting, and returns at the first node at or above the element's own depth, normally
        /// its end tag. Running out of input before that is a bad file.
        /// </summary>
        private void LoadDxf(XmlReader reader, XLConditionalFormattingRule cfr)
        {
            // The depth is taken on the dxf element itself, before any child is read.
            int depth = reader.Depth;
            while (reader.Read())
            {  
                String nodeName = reader.Name;
                if (nodeName.StartsWith("x:"))
                {
                    nodeName = nodeName.Substring(2);
                }

                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (nodeName)
                        {
                            case "font":
                                cfr.Font = ReadFontFormatting(reader);
                                break;
                            case "fill":
                                cfr.Pattern = ReadPatternFormatting(reader);
                                break;
                            case "border":
                                cfr.Border = ReadBorderFormatting(reader);
                                break;
                            default:
                                break;
                        }
                        break;
                    default:
                        break;
                }
                // The depth test runs after the node is handled, so the closing node is consumed
                // here and the caller resumes after it.
                if (depth >= reader.Depth)
                {
                    return;
                }
            }
            XlsxAssert(false);
        }

        /// <summary>
        /// Load cell values.
        /// </summary>
        /// <param name="reader">XmlTextReader</param>
        /// <param name="sheet">SheetInfo</param>
        private void ReadData(XmlReader reader, XLSheet sheet, List<XLStyle> xfs)
        {
            // An empty sheetData has no cells and no end tag, so nothing is read.
            if (reader.IsEmptyElement)
            {
                return;
            }
            // Cells are read in one pass: row sets the current row and its attributes, c sets the
            // current cell and style, f builds a formula, and v or is sets the value. The loop
            // ends at the end tag at sheetData's own depth.
            int depth = reader.Depth;
            String type = String.Empty;
            BiffFormula tempFormula = null;
            XLStyle tempStyle = null;
            XLCell tempCell = null;
            XLRow tempRow = null;
            int tempRowHeight = -1;
            int row = -1;
            int col = -1;
            int xf = -1;
            // Shared formulas keyed by si: the cell carrying ref defines the formula, and later
            // cells with the same si and no ref become children that point at it.
            Dictionary<int, BiffFormula> sharedBySi = new Dictionary<int, BiffFormula>();
            while (reader.Read())
            {
                String nodeName = reader.Name;
                if (nodeName.StartsWith("x:"))
                {
                    nodeName = nodeName.Substring(2);
                }

                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (nodeName)
                        {
                            case "row":
                                {
                                    bool hidden = false;
                                    bool collapsed = false;
                                    bool customHeight = false; // Excel2007

                                    int outlineLevel = -1;
                                    int tempRowStyle = -1;
                                    // Row index and height are reset for each row element, so a
                                    // row without ht gets a height of -1.
                                    row = tempRowHeight = -1;
                                    XlsxAssert(reader.Depth == depth + 1);
                                    while (reader.MoveToNextAttribute())
                                    {
                                        switch (reader.Name)
                                        {
                                            case "r":
                                                // r is one-based: r="3" becomes row index 2.
                                                row = ToInteger(reader.Value) - 1;
                                                break;
                                            case "hidden":
                                                hidden = ToBoolean(reader.Value);
                                                break;
                                            case "s":
                                                tempRowStyle = ToInteger(reader.Value);
                                                break;
                                            case "customFormat":
                                                xf = ToInteger(reader.Value);
                                                break;
                                            case "ht":
                                                // Heights are scaled by 20 and rounded, so
                                                // ht="12.75" becomes 255.
                                                tempRowHeight = (int)Math.Round(20 * ToDouble(reader.Value));
                                                break;
                                            case "customHeight":
                                                customHeight = ToBoolean(reader.Value);
                                                break;
                                            case "outlineLevel":
                                                outlineLevel = ToInteger(reader.Value);
                                                break;
                                            case "collapsed":
                                                collapsed = ToBoolean(reader.Value);
                                                break;
                                            case "spans":
                                                break;
                                            case "thickTop":
                                                break;
                                            case "thickBot":
                                                break;
                                            default:
                                                XmlFormat(reader);
                                                break;
                                        }
                                    }
                                    if (row == -1)
                                    {
                                        break;  // Return and continue to read the next element.
                                    }
                                    tempRow = sheet.Rows[row];

                                    // Specify the attributes of the row.
                                    if (hidden == true)
                                    {
                                        tempRow.Visible = false;
                                    }
                                    if (tempRowStyle != -1)
                                    {
                                        // The row style index must fall within the style list
                                        // passed in.
                                        XlsxAssert(tempRowStyle >= 0 && tempRowStyle < xfs.Count);
                                        tempRow._style = xfs[tempRowStyle];
                                    }
                                    if (outlineLevel != -1)
                                    {
                                        tempRow.OutlineLevel = outlineLevel;
                                    }
                                    // Collapsed, custom height and height are always written, even
                                    // when their attributes were absent.
                                    tempRow.Collapsed = collapsed;
                                    tempRow.IsCustomHeight = customHeight;
                                    tempRow.Height = tempRowHeight;
                                }
                                break;
                            case "is":
                                XlsxAssert(tempCell != null && reader.Depth == depth + 3);
                                // An inline string takes only the text of a plain t child;
                                // ReadValue returns an empty string when the first child is a run.
                                // The type is cleared so no later v reuses it.
                                tempCell._value = ReadValue(reader, "t");
                                type = string.Empty;
                                break;
                            case "c":
                                // Cell and style are reset so values left from the previous c are
                                // not reused when an attribute is missing.
                                tempCell = null;    // .Net - DE67564
                                tempStyle = null;    // .Net - DE67564
                                XlsxAssert(reader.Depth == depth + 2);
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "r":
                                            // FromA1Format also updates row and col, which the
                                            // next cell without r builds on.
                                            FromA1Format(reader.Value, out row, out col);
                                            tempCell = sheet[row, col];
                                            break;
                                        case "s":
                                            int styleIndex = ToInteger(reader.Value);
                                            XlsxAssert(styleIndex >= 0 && styleIndex < xfs.Count);
                                            tempStyle = xfs[styleIndex];
                                            break;
                                        case "t":
                                            type = reader.Value;
                                            break;
                                        default:
                                            XmlFormat(reader);
                                            break;
                                    }
                                }
                                if (tempCell == null)
                                {
                                    // A c without r lands in the column after the previous cell of
                                    // the current row: after B3 it goes to C3.
                                    col++;
                                    tempCell = sheet[row, col];
                                }
                                if (tempStyle != null)
                                {
                                    // A style is applied only when s is present; otherwise the
                                    // cell keeps what it had until v may give it a copy of
                                    // _defaultStyle.
                                    tempCell.Style = tempStyle;
                                }
                                break;
                            case "f":
                                // With KeepFormulas off, formula elements are ignored and only the
                                // cached value in v is read.
                                if (!_book.KeepFormulas)
                                {
                                    break;
                                }
                                XlsxAssert(tempCell != null && reader.Depth == depth + 3);
                                AreaReference sharedArea = null;
                                FormulaType sharedType = FormulaType.Cell;
                                bool dirty = false;
                                bool dynamicFormula = false;
                                bool dataTable2D = false;
                                bool dataTableRow = false;
                                int r1 = -1, c1 = -1, r2 = -1, c2 = -1, si = -1;
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "ref":
                                            // ref marks the defining cell of a shared, array or
                                            // data-table formula and gives its area.
                                            sharedArea = new AreaReference(reader.Value);
                                            break;
                                        case "si":
                                            si = ToInteger(reader.Value);
                                            break;
                                        case "aca":
                                            if (ToBoolean(reader.Value))
                                            {
                                                // aca marks an array formula as ReArray; a later t
                                                // attribute can still change the kind.
                                                sharedType = FormulaType.ReArray;
                                            }
                                            break;
                                        case "ca":
                                            dynamicFormula = ToBoolean(reader.Value);
                                            break;
                                        case "dt2D":
                                            dataTable2D = ToBoolean(reader.Value);
                                            break;
                                        case "dtr":
                                            dataTableRow = ToBoolean(reader.Value);
                                            break;
                                        case "r1":
                                            try
                                            {
                                                // r1 and r2 name the data-table input cells; a
                                                // reference that fails to parse leaves -1.
                                                CellReference r = new CellReference(reader.Value);
                                                c1 = r.Column;
                                                r1 = r.Row;
                                            }
                                            catch (Exception)
                                            {
                                            }
                                            break;
                                        case "r2":
                                            try
                                            {
                                                CellReference r = new CellReference(reader.Value);
                                                c2 = r.Column;
                                                r2 = r.Row;
                                            }
                                            catch (Exception)
                                            {
                                            }
                                            break;
                                        case "t":
                                            if (reader.Value.Equals("shared"))
                                            {
                                                sharedType = FormulaType.Shared;
                                            }
                                            else if (reader.Value.Equals("array"))
                                            {
                                                sharedType = FormulaType.Array;
                                            }
                                            else if (reader.Value.Equals("dataTable"))
                                            {
                                                sharedType = FormulaType.Table;
                                            }
                                            break;
                                        default:
                                            XmlFormat(reader);
                                            break;
                                    }
                                }
                                // Moving back to the element lets ReadValue test IsEmptyElement
                                // and read the formula text.
                                reader.MoveToElement();
                                // Three cases follow: a cell sharing a formula by si without ref
                                // gets a child pointing at the defining formula; a data table with
                                // ref records its input cells and flags; anything else reads the
                                // formula text.
                                if (sharedArea == null && (si >= 0) && sharedBySi.ContainsKey(si))
                                {
                                    tempFormula = new BiffFormula(_book);
                                    tempFormula.SharedRow = row;
                                    tempFormula.SharedColumn = col;
                                    // Parent links the child to the formula defined earlier in
                                    // this sheetData, while SharedRow and SharedColumn keep the
                                    // child's own position.
                                    tempFormula.Parent = sharedBySi[si];
                                    dirty = true;
                                }
                                else if (sharedType == FormulaType.Table)
                                {
                                    tempFormula = new BiffFormula(_book);
                                    if (sharedArea != null)
                                    {
                                        // r1 becomes the input position and r2, when parsed, the
                                        // shared position; dt2D and dtr are carried as option
                                        // flags.
                                        tempFormula.InputRow = r1;
                                        tempFormula.InputColumn = c1;
                                        if (c2 != -1 && r2 != -1)
                                        {
                                            tempFormula.SharedRow = r2;
                                            tempFormula.SharedColumn = c2;
                                        }
                                        if (dataTable2D)
                                        {
                                            tempFormula.Options |= FormulaFlags.DT2D;
                                        }
                                        if (dataTableRow)
                                        {
                                            tempFormula.Options |= FormulaFlags.DTR;
                                        }
                                        tempFormula.SharedArea = sharedArea;
                                        tempFormula.Sheet = sheet;
                                        dirty = true;
                                    }
                                }
                                else
                                {
                                    String temp = ReadValue(reader, reader.Name);
                                    // Without ref, non-empty text becomes an ordinary formula;
                                    // text that the formula parser rejects leaves no formula.
                                    if (sharedArea == null)
                                    {
                                        if (temp.Length > 0)
                                        {
                                            tempFormula = new BiffFormula(_book);
                                            tempFormula.Sheet = sheet;
                                            try
                                            {
                                                tempFormula.Value = temp;
                                            }
                                            catch (Exception)
                                            {
                                                tempFormula = null;
                                            }
                                        }
                                    }
                                    else if ((si >= 0) || sharedType == FormulaType.Shared || sharedType == FormulaType.Array || sharedType == FormulaType.ReArray)
                                    {
                                        // A cell with ref defines a shared or array formula: it is
                                        // its own Parent, its area is stored and its text is set
                                        // as shared text, so later cells can refer back to it.
                                        tempFormula = new BiffFormula(_book);
                                        try
                                        {
                                            tempFormula.SharedRow = row;
                                            tempFormula.SharedColumn = col;
                                            tempFormula.Parent = tempFormula;
                                            tempFormula.SharedArea = sharedArea;
                                            tempFormula.Sheet = sheet;
                                            tempFormula.SetSharedText(temp, sharedType);
                                            // Only shared formulas are numbered by si; an array formula is not listed.
                                            if (si >= 0 || sharedType == FormulaType.Shared)
                                                sheet._sharedFormulas.Add(tempFormula);
                                            // Registering by si lets later cells with the same si
                                            // and no ref find this parent.
                                            if (si >= 0)
                                            {
                                                sharedBySi[si] = tempFormula;
                                            }
                                            dirty = true;
                                        }
                                        catch (Exception)
                                        {
                                            tempFormula = null;
                                        }
                                    }
                                    else if (temp.Length > 0)
                                    {
                                        // A ref with none of the shared kinds falls back to an
                                        // ordinary formula.
                                        tempFormula = new BiffFormula(_book);
                                        tempFormula.Sheet = sheet;
                                        try
                                        {
                                            tempFormula.Value = temp;
                                        }
                                        catch (Exception)
                                        {
                                            tempFormula = null;
                                        }

                                    }
                                }
                                // Ordinary formulas are not marked dirty, so they stop here and
                                // are attached when v is read; shared, array and table formulas
                                // get their tokens now.
                                if (tempFormula == null || dirty == false)
                                {
                                    break;
                                }
                                if (dynamicFormula == true)
                                {
                                    // ca marks the formula for recalculation every time.
                                    tempFormula.Options |= FormulaFlags.RecalcAlways;
                                }
                                // Shared and array cells get a single expression token pointing at
                                // the parent's position, flagged DDE_OLE for arrays and Shared
                                // otherwise; for a defining cell the token points at its own cell.
                                if (si >= 0 || sharedType == FormulaType.Array || sharedType == FormulaType.ReArray)
                                {
                                    ExpressionToken exp = new ExpressionToken(_book);
                                    exp.Column = tempFormula.Parent.SharedColumn;
                                    exp.Row = tempFormula.Parent.SharedRow;
                                    tempFormula.Tokens = new Token[] { exp };
                                    tempFormula.Options |= sharedType == FormulaType.Array || sharedType == FormulaType.ReArray ? FormulaFlags.DDE_OLE : FormulaFlags.Shared;
                                }
                                else if (sharedType == FormulaType.Table)
                                {
                                    TableToken tt = new TableToken(_book);
                                    // The table token points at the top-left cell of ref, and
                                    // every other cell of the area gets its own formula with a
                                    // clone of the token, so an area of B2:D4 gives eight clones.
                                    tt.Column = sharedArea.CellReferences[0].Column;
                                    tt.Row = sharedArea.CellReferences[0].Row;
                                    tempFormula.Tokens = new Token[]
                {
                    tt
                };
                                    // The defining formula is listed on the sheet's table
                                    // formulas.
                                    sheet._tableFormulas.Add(tempFormula);
                                    if (_book.KeepFormulas)
                                    {
                                        for (int r = sharedArea.CellReferences[0].Row; r <= sharedArea.CellReferences[1].Row; r++)
                                        {
                                            for (int c = sharedArea.CellReferences[0].Column; c <= sharedArea.CellReferences[1].Column; c++)
                                            {
                                                if (tt.Row == r && tt.Column == c)
                                                {
                                                    continue;
                                                }
                                                BiffFormula table = new BiffFormula(sheet);
                                                table.Tokens = new Token[] { tt.Clone(_book) };
                                                sheet[r, c]._formula = table;
                                            }
                                        }
                                    }
                                }
                                tempFormula.Sheet = sheet;
                                if (_book.KeepFormulas)
                                {
                                    // The defining cell keeps the formula itself.
                                    tempCell._formula = tempFormula;
                                }
                                break;
                            case "v":
                                XlsxAssert(tempCell != null && reader.Depth == depth + 3);
                                // The cached value is read by the cell's t attribute: s indexes
                                // the shared strings, str is literal text, b is 0 or 1, e becomes
                                // an Exception carrying the error text, and anything else is a
                                // number.
                                String value = ReadValue(reader, reader.Name);
                                switch (type)
                                {
                                    case "s":
                                        int num = ToInteger(value);
                                        // The index must lie within _strings, which stays empty
                                        // unless the shared string part was loaded.
                                        XlsxAssert(num >= 0 && num < _strings.Count);
                                        tempCell._value = _strings[num];
                                        break;
                                    case "str":
                                        tempCell._value = value;
                                        break;
                                    case "b":
                                        xf = ToInteger(value);
                                        XlsxAssert(xf == 0 || xf == 1);
                                        // xf is reused to hold the 0 or 1.
                                        tempCell._value = xf == 1 ? true : false;
                                        break;
                                    case "e":
                                        tempCell._value = new Exception(value);
                                        break;
                                    default:
                                        if (!String.IsNullOrEmpty(value))
                                        {
                                            double temp = ToDouble(value);
                                            XLStyle style = tempCell.Style;
                                            // Numbers whose style has a date format become
                                            // DateTime, using the book's 1900 or 1904 system;
                                            // others stay double. An empty value leaves the cell
                                            // without a value.
                                            if ((style != null) && (style.Format != null) && (style._isDateFormat))
                                            {
                                                DateTime date = XLCell.FromExcelDate(temp, _book._use1904DateSystem);
                                                tempCell._value = date;
                                            }
                                            else
                                                tempCell._value = temp;
                                        }
                                        break;
                                }
                                // A cell still without a style gets a clone of _defaultStyle when
                                // one exists.
                                if (tempCell.Style == null && _defaultStyle != null)
                                {
                                    tempCell.Style = _defaultStyle.Clone();
                                }
                                // A formula still pending from this cell's f element is attached
                                // here, then the pending formula and type are cleared for the next
                                // cell.
                                if (_book.KeepFormulas && tempFormula != null)
                                {
                                    tempCell._formula = tempFormula;
                                }
                                tempFormula = null;
                                type = string.Empty;
                                break;
                            default:
                                XmlFormat(reader);
                                while (reader.MoveToNextAttribute())
                                {
                                    XmlFormat(reader);
                                }
                                break;
                        }
                        break;
                    case XmlNodeType.EndElement:
                        // Only the end tag at sheetData's own depth ends the read; inner end tags
                        // are passed over.
                        if (reader.Depth == depth)
                        {
                            return;
                        }
                        break;
                    case XmlNodeType.Whitespace:
                        break;
                    default:
                        XmlFormat(reader);
                        break;
                }
            }
        }

        /// <summary>
        /// Reads the children of an xf into style: alignment sets alignment, rotation, shrink,
        /// reading direction, wrap and indent, and protection sets Locked. It returns true only if
        /// some alignment attribute was applied. The caller leaves the reader on the xf's last
        /// attribute, whose Depth is one more than the element's, so depth equals that of the xf's
        /// children and the xf's end tag ends the read.
        /// </summary>
        private static bool ReadStyleAttributes(XmlReader reader, XLStyle style)
        {
            int depth = reader.Depth;
            bool result = false;
            while (reader.Read())
            {
                String nodeName = reader.Name;
                if (nodeName.StartsWith("x:"))
                {
                    nodeName = nodeName.Substring(2);
                }

                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (nodeName)
                        {
                            case "alignment":
                                // alignment must be a direct child of the xf.
                                XlsxAssert(reader.Depth == depth);
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "horizontal":
                                            style.AlignHorz = GetHorizontalAlignment(reader.Value);
                                            result = true;
                                            break;
                                        case "vertical":
                                            style.AlignVert = GetVerticalAlignment(reader.Value);
                                            result = true;
                                            break;
                                        case "textRotation":
                                            style.Rotation = ToInteger(reader.Value);
                                            result = true;
                                            break;
                                        case "shrinkToFit":
                                            // Only "1" sets these flags; any other value, "true"
                                            // included, clears them.
                                            style.ShrinkToFit = reader.Value == "1" ? true : false;
                                            result = true;
                                            break;
                                        case "readingOrder":
                                            // readingOrder is narrowed to a byte and cast to the
                                            // direction enum.
                                            style.Direction = (XLReadingDirection)((byte)ToInteger(reader.Value));
                                            result = true;
                                            break;
                                        case "wrapText":
                                            style.WordWrap = reader.Value == "1" ? true : false;
                                            result = true;
                                            break;
                                        case "indent":
                                            style.Indent = ToInteger(reader.Value);
                                            result = true;
                                            break;
                                        default:
                                            XmlFormat(reader);
                                            break;
                                    }
                                }
                                break;
                            case "protection":
                                XlsxAssert(reader.Depth == depth);
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "locked":
                                            style.Locked = reader.Value == "1" ? true : false;
                                            break;
                                        default:
                                            XmlFormat(reader);
                                            break;
                                    }
                                }
                                break;
                            default:
                                XmlFormat(reader);
                                while (reader.MoveToNextAttribute())
                                {
                                    XmlFormat(reader);
                                }
                                break;
                        }
                        break;
                    case XmlNodeType.EndElement:
                        if (reader.Depth <= depth)
                        {
                            return result;
                        }
                        break;
                    default:
                        XmlFormat(reader);
                        break;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the text content of the current element: an empty element gives an empty string;
        /// otherwise the last text node seen before the first end tag is returned, or null when
        /// none came. With a non-empty name, the first child element must carry that name or an
        /// empty string is returned at once. Running out of input is a bad file.
        /// </summary>
        private static String ReadValue(XmlReader reader, String name)
        {
            String result = null;
            if (reader.IsEmptyElement)
            {
                return String.Empty;
            }
            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        if (name != string.Empty && !name.Equals(reader.Name))
                        {
                            return string.Empty;
                        }
                        break;
                    case XmlNodeType.Text:
                        result = reader.Value;
                        break;
                    case XmlNodeType.EndElement:
                        return result;
                    default:
                        XmlFormat(reader);
                        break;
                }
            }
            XlsxAssert(false);
            return String.Empty;
        }

        /// <summary>
        /// Reads a dxf font into an XLFontFormatting. Escapement, name, color, bold, italic,
        /// underline and strikeout are kept; size and charset are parsed only to check them. Bold,
        /// italic, underline and strike are switched on by the element alone, and a val attribute
        /// can turn them off, so &lt;b/&gt; means bold while &lt;b val="0"/&gt; does not. Returns
        /// at the first end tag at or above the font's depth, or null if input runs out.
        /// </summary>
        private XLFontFormatting ReadFontFormatting(XmlReader reader)
        {
            XLFontFormatting formatting = new XLFontFormatting();
            int depth = reader.Depth;
            // An auto color resolves to opaque black for fonts.
            Color autoColor = Color.FromArgb(255, 0, 0, 0);
            while (reader.Read())
            {
                String nodeName = reader.Name;
                if (nodeName.StartsWith("x:"))
                {
                    nodeName = nodeName.Substring(2);
                }

                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (nodeName)
                        {
                            case "vertAlign":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "val":
                                            switch (reader.Value)
                                            {
                                                case "superscript":
                                                    formatting.Escapement = XLFontScript.Superscript;
                                                    break;
                                                case "subscript":
                                                    formatting.Escapement = XLFontScript.Subscript;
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
                                break;
                            case "sz":                                                      //character size is not included in rfm code section, it comes from workbook styles
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "val":
                                            ToDouble(reader.Value);
                                            break;
                                        default:
                                            XmlFormat(reader);
                                            break;
                                    }
                                }
                                break;
                            case "name":
                            case "rFont":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "val":
                                            formatting.FontName = reader.Value;
                                            break;
                                        default:
                                            XmlFormat(reader);
                                            break;
                                    }
                                }
                                break;
                            case "charset":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "val":
                                            ToInteger(reader.Value);
                                            break;
                                        default:
                                            XmlFormat(reader);
                                            break;
                                    }
                                }
                                break;
                            case "color":
                                formatting.FontColor = ReadColor(reader, autoColor);
                                break;
                            case "b":
                                formatting.Bold = true;
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "val":
                                            formatting.Bold = ToBoolean(reader.Value);
                                            break;
                                        default:
                                            XmlFormat(reader);
                                            break;
                                    }
                                }
                                break;
                            case "i":
                                formatting.Italic = true;
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "val":
                                            formatting.Italic = ToBoolean(reader.Value);
                                            break;
                                        default:
                                            XmlFormat(reader);
                                            break;
                                    }
                                }
                                break;
                            case "u":
                                formatting.Underline = XLUnderlineStyle.Single;
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "val":
                                            formatting.Underline = GetUnderlineStyle(reader.Value);
                                            break;
                                        default:
                                            XmlFormat(reader);
                                            break;
                                    }
                                }
                                break;
                            case "strike":
                                formatting.Strikeout = true;
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "val":
                                            formatting.Strikeout = ToBoolean(reader.Value);
                                            break;
                                        default:
                                            XmlFormat(reader);
                                            break;
                                    }
                                }
                                break;
                            case "condense":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "val":
                                            break;
                                        default:
                                            XmlFormat(reader);
                                            break;
                                    }
                                }
                                break;
                            case "extend":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "val":
                                            break;
                                        default:
                                            XmlFormat(reader);
                                            break;
                                    }
                                }
                                break;
                            default:
                                XmlFormat(reader);
                                break;
                        }
                        break;
                    case XmlNodeType.EndElement:
                        if (reader.Depth <= depth)
                        {
                            return formatting;
                        }
                        break;
                    default:
                        XmlFormat(reader);
                        break;
                }
            }
            return null;
        }

        /// <summary>
        /// Reads a dxf border. The presence of diagonalUp sets a backward diagonal and diagonalDown
        /// a forward one, the later attribute winning when both appear; each side child is read by
        /// ReadLine into a line style and color. Returns at the border's end tag, or null if input
        /// runs out.
        /// </summary>
        private XLBorderFormatting ReadBorderFormatting(XmlReader reader)
        {
            XLBorderFormatting borderFormatting = new XLBorderFormatting();
            int depth = reader.Depth;
            while (reader.MoveToNextAttribute())
            {
                switch (reader.Name)
                {
                    case "diagonalUp":
                        borderFormatting.Diagonal = XLDiagonalFlags.Backward;
                        break;
                    case "diagonalDown":
                        borderFormatting.Diagonal = XLDiagonalFlags.Forward;
                        break;
                    default:
                        break;
                }
            }
            while (reader.Read())
            {
                String nodeName = reader.Name;
                if (nodeName.StartsWith("x:"))
                {
                    nodeName = nodeName.Substring(2);
                }

                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (nodeName)
                        {
                            case "left":
                                {
                                    // Each side must be a direct child of the border element.
                                    XlsxAssert(reader.Depth == depth + 1);
                                    XLLineStyleEnum lineStyle;
                                    Color lineColor;
                                    ReadLine(reader, out lineStyle, out lineColor);
                                    borderFormatting.LeftBorder = lineStyle;
                                    borderFormatting.LeftColor = lineColor;
                                }
                                break;
                            case "right":
                                {
                                    XlsxAssert(reader.Depth == depth + 1);
                                    XLLineStyleEnum lineStyle;
                                    Color lineColor;
                                    ReadLine(reader, out lineStyle, out lineColor);
                                    borderFormatting.RightBorder = lineStyle;
                                    borderFormatting.RightColor = lineColor;
                                }
                                break;
                            case "top":
                                {
                                    XlsxAssert(reader.Depth == depth + 1);
                                    XLLineStyleEnum lineStyle;
                                    Color lineColor;
                                    ReadLine(reader, out lineStyle, out lineColor);
                                    borderFormatting.TopBorder = lineStyle;
                                    borderFormatting.TopColor = lineColor;
                                }
                                break;
                            case "bottom":
                                {
                                    XlsxAssert(reader.Depth == depth + 1);
                                    XLLineStyleEnum lineStyle;
                                    Color lineColor;
                                    ReadLine(reader, out lineStyle, out lineColor);
                                    borderFormatting.BottomBorder = lineStyle;
                                    borderFormatting.BottomColor = lineColor;
                                }
                                break;
                            case "diagonal":
                                {
                                    XlsxAssert(reader.Depth == depth + 1);
                                    XLLineStyleEnum lineStyle;
                                    Color lineColor;
                                    ReadLine(reader, out lineStyle, out lineColor);
                                    borderFormatting.DiagonalStyle = lineStyle;
                                    borderFormatting.DiagonalColor = lineColor;
                                }
                                break;
                            default:
                                XmlFormat(reader);
                                break;
                        }
                        break;
                    case XmlNodeType.EndElement:
                        if (reader.Depth == depth)
                        {
                            return borderFormatting;
                        }
                        break;
                    default:
                        XmlFormat(reader);
                        break;
                }
            }
            return null;
        }

        /// <summary>
        /// Reads a dxf fill: patternType becomes Pattern, bgColor becomes BackColor and fgColor
        /// becomes ForeColor, each resolved by ReadColor with transparent white for auto. Returns
        /// at the fill's end tag, or null if input runs out.
        /// </summary>
        private XLPatternFormatting ReadPatternFormatting(XmlReader reader)
        {
            XLPatternFormatting fp = new XLPatternFormatting();
            int depth = reader.Depth;
            Color autoColor = Color.FromArgb(0, 255, 255, 255);
            while (reader.Read())
            {
                String nodeName = reader.Name;
                if (nodeName.StartsWith("x:"))
                {
                    nodeName = nodeName.Substring(2);
                }

                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (nodeName)
                        {
                            case "patternFill":
                                XlsxAssert(reader.Depth == depth + 1);
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "patternType":
                                            fp.Pattern = GetPattern(reader.Value);
                                            break;
                                        default:
                                            XmlFormat(reader);
                                            break;
                                    }
                                }
                                break;
                            case "bgColor":
                                fp.BackColor = ReadColor(reader, autoColor);
                                break;
                            case "fgColor":
                                fp.ForeColor = ReadColor(reader, autoColor);
                                break;
                            default:
                                XmlFormat(reader);
                                break;
                        }
                        break;
                    case XmlNodeType.EndElement:
                        if (reader.Depth == depth)
                        {
                            return fp;
                        }
                        break;
                    default:
                        XmlFormat(reader);
                        break;
                }
            }
            return null;
        }

        /// <summary>
        /// Resolves a color element's attributes in the order they appear: theme looks up a theme
        /// color, tint adjusts the color found so far, indexed takes a palette entry and rgb parses
        /// an ARGB hex word, so "FF00B050" gives alpha 255, red 0, green 0xB0 and blue 0x50. A true
        /// auto returns autoColor at once. With no usable attribute the transparent-white marker
        /// comes back, which callers compare against to tell an unset color.
        /// </summary>
        private Color ReadColor(XmlReader reader, Color autoColor)
        {
            double tint = -1;
            int index = -1;
            Color color = Color.FromArgb(0, 255, 255, 255);
            while (reader.MoveToNextAttribute())
            {
                switch (reader.Name)
                {
                    case "auto":
                        if (ToBoolean(reader.Value))
                        {
                            return autoColor;
                        }
                        break;
                    case "theme":
                        index = ToInteger(reader.Value);
                        color = _book.GetThemeColor(index);
                        break;
                    case "tint":
                        tint = ToDouble(reader.Value);
                        // Tint adjusts the color already found, so it works on the intended base
                        // only when it follows theme, indexed or rgb in the attribute list.
                        color = XLStyle.GetTintColor(color, tint);
                        break;
                    case "indexed":
                        color = _book.ColorFromIndex(ToInteger(reader.Value));
                        break;
                    case "rgb":
                        UInt32 x = Convert.ToUInt32(reader.Value, 16);
                        color = Color.FromArgb((byte)(x >> 24), (byte)((x & 0x00ff0000) >> 16), (byte)((x & 0x0000ff00) >> 8), (byte)(x & 0x000000ff));
                        break;
                    default:
                        XmlFormat(reader);
                        break;
                }
            }
            return color;
        }

        /// <summary>
        /// Reads one border side: style gives the line style and a color child gives its color,
        /// with auto mapped to white at alpha 254. The outputs start as no line and the
        /// transparent-white marker, and an empty element returns them unchanged. Otherwise reading
        /// stops at the side's own end tag.
        /// </summary>
        private void ReadLine(XmlReader reader, out XLLineStyleEnum lineStyle, out Color lineColor)
        {
            int depth = reader.Depth;
            lineStyle = XLLineStyleEnum.None;
            Color autoColor = Color.FromArgb(254, 255, 255, 255);
            lineColor = Color.FromArgb(0, 255, 255, 255);
            if (reader.IsEmptyElement)
            {
                return;
            }
            while (reader.MoveToNextAttribute())
            {
                switch (reader.Name)
                {
                    case "style":
                        lineStyle = GetLineStyle(reader.Value);
                        break;
                    default:
                        XmlFormat(reader);
                        break;
                }
            }
            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (reader.Name)
                        {
                            case "x:color":
                            case "color":
                                XlsxAssert(reader.Depth == (depth + 1));
                                lineColor = ReadColor(reader, autoColor);
                                break;
                            default:
                                XmlFormat(reader);
                                break;
                        }
                        break;
                    case XmlNodeType.EndElement:
                        if (reader.Depth == depth)
                        {
                            return;
                        }
                        break;
                    default:
                        XmlFormat(reader);
                        break;
                }
            }
        }

        /// <summary>
        /// Turns a styles.xml border into an XLStyle that carries only border lines, colors and
        /// diagonal settings, which LoadStyles copies into each xf naming it. The presence of
        /// diagonalUp sets Backward and of diagonalDown sets Forward. Reading ends at the end tag
        /// named border after the x: prefix is stripped.
        /// </summary>
        private XLStyle ReadFillBorder(XmlReader reader)
        {
            XLStyle tempStyle = new XLStyle(_book);
            XLLineStyleEnum lineStyle;
            Color lineColor;
            int depth = reader.Depth;
            while (reader.MoveToNextAttribute())
            {
                switch (reader.Name)
                {
                    case "diagonalUp":
                        tempStyle.Diagonal = XLDiagonalFlags.Backward;
                        break;
                    case "diagonalDown":
                        tempStyle.Diagonal = XLDiagonalFlags.Forward;
                        break;
                    default:
                        break;
                }
            }
            while (reader.Read())
            {
                String nodeName = reader.Name;
                if (nodeName.StartsWith("x:"))
                {
                    nodeName = nodeName.Substring(2);
                }

                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (nodeName)
                        {
                            case "left":
                                XlsxAssert(reader.Depth == depth + 1);
                                ReadLine(reader, out lineStyle, out lineColor);
                                tempStyle.BorderColorLeft = lineColor;
                                tempStyle.BorderLeft = lineStyle;
                                break;
                            case "right":
                                XlsxAssert(reader.Depth == depth + 1);
                                ReadLine(reader, out lineStyle, out lineColor);
                                tempStyle.BorderColorRight = lineColor;
                                tempStyle.BorderRight = lineStyle;
                                break;
                            case "top":
                                XlsxAssert(reader.Depth == depth + 1);
                                ReadLine(reader, out lineStyle, out lineColor);
                                tempStyle.BorderColorTop = lineColor;
                                tempStyle.BorderTop = lineStyle;
                                break;
                            case "bottom":
                                XlsxAssert(reader.Depth == depth + 1);
                                ReadLine(reader, out lineStyle, out lineColor);
                                tempStyle.BorderColorBottom = lineColor;
                                tempStyle.BorderBottom = lineStyle;
                                break;
                            case "diagonal":
                                XlsxAssert(reader.Depth == depth + 1);
                                ReadLine(reader, out lineStyle, out lineColor);
                                tempStyle.DiagonalColor = lineColor;
                                tempStyle.DiagonalStyle = lineStyle;
                                break;
                            default:
                                XmlFormat(reader);
                                while (reader.MoveToNextAttribute())
                                {
                                    XmlFormat(reader);
                                }
                                break;
                        }
                        break;
                    case XmlNodeType.EndElement:
                        if (nodeName.Equals("border"))
                        {
                            return tempStyle;
                        }
                        break;
                    default:
                        XmlFormat(reader);
                        break;
                }
            }
            return tempStyle;
        }

        /// <summary>
        /// Turns a styles.xml fill into an XLStyle: fgColor is stored as BackColor and bgColor as
        /// PatternColor, and the pattern defaults to Solid when patternType is absent. The pattern
        /// is set when the fill's end tag is reached, which also ends the read.
        /// </summary>
        private XLStyle ReadFillStyle(XmlReader reader)
        {
            XLStyle style = new XLStyle(_book);
            XLPatternEnum fillPattern = XLPatternEnum.Solid;
            int depth = reader.Depth;
            while (reader.Read())
            {
                String nodeName = reader.Name;
                if (nodeName.StartsWith("x:"))
                {
                    nodeName = nodeName.Substring(2);
                }

                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (nodeName)
                        {
                            case "patternFill":
                                XlsxAssert(reader.Depth == depth + 1);
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "patternType":
                                            fillPattern = GetPattern(reader.Value);
                                            break;
                                        default:
                                            XmlFormat(reader);
                                            break;
                                    }
                                }
                                break;
                            case "bgColor":
                                XlsxAssert(reader.Depth == depth + 2);
                                Color autoColor = Color.FromArgb(0, 255, 255, 255);
                                style.PatternColor = ReadColor(reader, autoColor);
                                break;
                            case "fgColor":
                                XlsxAssert(reader.Depth == depth + 2);
                                autoColor = Color.FromArgb(0, 255, 255, 255);
                                style.BackColor = ReadColor(reader, autoColor);
                                break;
                            default:
                                XmlFormat(reader);
                                while (reader.MoveToNextAttribute())
                                {
                                    XmlFormat(reader);
                                }
                                break;
                        }
                        break;
                    case XmlNodeType.EndElement:
                        if (nodeName.Equals("fill"))
                        {
                            style.BackPattern = fillPattern;
                            return style;
                        }
                        break;
                    default:
                        XmlFormat(reader);
                        break;
                }
            }
            return style;
        }

        /// <summary>
        /// Builds an XLFont from the children of a font or rPr element, starting from Arial 10,
        /// opaque black, no styles and script byte 0. Bold, italic, underline and strike are
        /// switched on by their element and a val can turn them off; superscript wins over
        /// subscript when both appear. The font is created at the end tag of font or rPr, and null
        /// is returned if input runs out first.
        /// </summary>
        private XLFont ReadFont(XmlReader reader)
        {
            Byte script = 0x00;
            float size = 10;
            String name = "Arial";
            XLUnderlineStyle underline = XLUnderlineStyle.None;
            Color fontColor = Color.FromArgb(255, 0, 0, 0);
            bool strikedOut = false;
            bool italic = false;
            bool bold = false;
            bool subscript = false;
            bool superscript = false;
            while (reader.Read())
            {
                String nodeName = reader.Name;
                if (nodeName.StartsWith("x:"))
                {
                    nodeName = nodeName.Substring(2);
                }

                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (nodeName)
                        {
                            case "vertAlign":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "val":
                                            switch (reader.Value)
                                            {
                                                case "superscript":
                                                    superscript = true;
                                                    break;
                                                case "subscript":
                                                    subscript = true;
                                                    break;
                                                default:
                                                    break;
                                            }
                                            break;
                                        default:
                                            XmlFormat(reader);
                                            break;
                                    }
                                }
                                break;
                            case "sz":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "val":
                                            // The size is kept as a float from val, for example
                                            // 11.
                                            size = (float)ToDouble(reader.Value);
                                            break;
                                        default:
                                            XmlFormat(reader);
                                            break;
                                    }
                                }
                                break;
                            case "name":
                            case "rFont":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "val":
                                            name = reader.Value;
                                            break;
                                        default:
                                            XmlFormat(reader);
                                            break;
                                    }
                                }
                                break;
                            case "charset":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "val":
                                            // charset is narrowed to a byte and passed as the
                                            // font's last constructor argument.
                                            script = (byte)ToInteger(reader.Value);
                                            break;
                                        default:
                                            XmlFormat(reader);
                                            break;
                                    }
                                }
                                break;
                            case "color":
                                Color autoColor = Color.FromArgb(255, 0, 0, 0);
                                fontColor = ReadColor(reader, autoColor);
                                break;
                            case "b":
                                bold = true;
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "val":
                                            bold = ToBoolean(reader.Value);
                                            break;
                                        default:
                                            XmlFormat(reader);
                                            break;
                                    }
                                }
                                break;
                            case "i":
                                italic = true;
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "val":
                                            italic = ToBoolean(reader.Value);
                                            break;
                                        default:
                                            XmlFormat(reader);
                                            break;
                                    }
                                }
                                break;
                            case "u":
                                underline = XLUnderlineStyle.Single;
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "val":
                                            underline = GetUnderlineStyle(reader.Value);
                                            break;
                                        default:
                                            XmlFormat(reader);
                                            break;
                                    }
                                }
                                break;
                            case "strike":
                                strikedOut = true;
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "val":
                                            strikedOut = ToBoolean(reader.Value);
                                            break;
                                        default:
                                            XmlFormat(reader);
                                            break;
                                    }
                                }
                                break;
                            default:
                                XmlFormat(reader);
                                break;
                        }
                        break;
                    case XmlNodeType.EndElement:
                        switch (nodeName)
                        {
                            case "font":
                            case "rPr":
                                XLFontScript fontScript = XLFontScript.None;
                                if (superscript || subscript)
                                {
                                    fontScript = superscript ? XLFontScript.Superscript : XLFontScript.Subscript;
                                }
                                return new XLFont(name, size, bold, italic, strikedOut, fontScript, underline, fontColor, script);
                            default:
                                break;
                        }
                        break;
                    default:
                        XmlFormat(reader);
                        break;
                }
            }
            return null;
        }

        /// <summary>
        /// Reads a DrawingML color element, such as a theme's accent1, up to its own end tag. A
        /// schemeClr is looked up in the book's Office scheme and adjusted by any tint; failing
        /// that, a six-digit srgbClr val or sysClr lastClr is split into red, green and blue with
        /// the read alpha; otherwise the auto marker is returned. Example: srgbClr "4472C4" gives
        /// red 0x44, green 0x72 and blue 0xC4 at alpha 255.
        /// </summary>
        private Color ReadDrawingColor(XmlReader reader)
        {
            int alpha = 255;
            String parent = reader.Name;
            Color color = Color.FromArgb(0, 0, 0, 0);
            String rgb = string.Empty;
            String theme = "Office";
            double tint = 0;
            while (reader.Read())
            {
                String nodeName = reader.Name;
                if (nodeName.StartsWith("a:"))
                {
                    nodeName = nodeName.Substring(2);
                }

                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (nodeName)
                        {
                            case "sysClr":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "lastClr":
                                            rgb = reader.Value;
                                            break;
                                        case "val":
                                        default:
                                            break;
                                    }
                                }
                                break;
                            case "srgbClr":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "val":
                                            rgb = reader.Value;
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                break;
                            case "alpha":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "val":
                                            alpha = ToInteger(reader.Value);
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                break;
                            case "tint":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "val":
                                            // tint is given in thousandths of a percent, so 40000
                                            // becomes 0.4.
                                            tint = ToDouble(reader.Value) / 100000;
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                break;
                            case "schemeClr":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "val":
                                            color = _book.GetColorByName(reader.Value, theme);
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                break;
                        }
                        break;
                    case XmlNodeType.EndElement:
                        if (reader.Name.Equals(parent))
                        {
                            // A scheme color counts as found when it differs from fully
                            // transparent black, the starting value.
                            if (color != Color.FromArgb(0, 0, 0, 0))
                            {
                                if (tint != 0)
                                {
                                    return XLStyle.GetTintColor(color, tint);
                                }
                                return color;
                            }
                            else if (rgb != string.Empty && rgb.Length == 6)
                            {
                                int r = ToInteger(rgb.Substring(0, 2), 16);
                                int g = ToInteger(rgb.Substring(2, 2), 16);
                                int b = ToInteger(rgb.Substring(4, 2), 16);
                                return Color.FromArgb((byte)alpha, (byte)r, (byte)g, (byte)b);
                            }
                            else
                            {
                                return Color.FromArgb(0, 255, 255, 255);    // Auto color.
                            }
                        }
                        break;
                }
            }
            return Color.FromArgb(0, 255, 255, 255);    // Auto color.
        }

        /// <summary>
        /// This private method is used when you skip an unsupported XML element.
        /// </summary>
        /// <param name="reader">The XmlTextReader</param>
        static internal void XmlFormat(XmlReader reader)
        {
        }

        /// <summary>
        /// Convert the path. It converts ‘%20’ to ‘ ’
        /// </summary>
        /// <param name="path">The path that needs to be converted.</param>
        /// <returns>The converted path.</returns>
        private String ConvertPath(String path)
        {
            // Only the "%20" escape is replaced: "my%20file.xml" becomes "my file.xml", and other
            // escapes stay as written.
            StringBuilder sbPath = new StringBuilder(path);
            sbPath.Replace("%20", " ");
            return sbPath.ToString();
        }

        /// <summary>
        /// Get the underline style from the string, and return the relative common enum.
        /// </summary>
        /// <param name="style">The style of the end fragment.</param>
        /// <returns>One of the common enums for underline formatting.</returns>
        private static XLUnderlineStyle GetUnderlineStyle(String style)
        {
            // Values are trimmed and compared in lower case; an empty value counts as single, and
            // values not listed give None.
            switch (style.Trim().ToLower())
            {
                case "":
                case "single":
                    return XLUnderlineStyle.Single;
                case "none":
                    return XLUnderlineStyle.None;
                case "doubleaccounting":
                    return XLUnderlineStyle.DoubleAccounting;
                case "singleaccounting":
                    return XLUnderlineStyle.SingleAccounting;
                default:
                    return XLUnderlineStyle.None;
            }
        }

        /// <summary>
        /// Compares in lower case, so "centerContinuous" matches and maps to Selection; unknown
        /// values give Undefined.
        /// </summary>
        private static XLAlignHorzEnum GetHorizontalAlignment(String alignment)
        {
            switch (alignment.ToLower())
            {
                case "none":
                    return XLAlignHorzEnum.Undefined;
                case "left":
                    return XLAlignHorzEnum.Left;
                case "right":
                    return XLAlignHorzEnum.Right;
                case "center":
                    return XLAlignHorzEnum.Center;
                case "justify":
                    return XLAlignHorzEnum.Justify;
                case "fill":
                    return XLAlignHorzEnum.Fill;
                case "general":
                    return XLAlignHorzEnum.General;
                case "centercontinuous":
                    return XLAlignHorzEnum.Selection;
                case "distributed":
                    return XLAlignHorzEnum.Distributed;
                default:
                    return XLAlignHorzEnum.Undefined;
            }
        }

        /// <summary>
        /// Compares in lower case; values not listed give Undefined.
        /// </summary>
        private static XLAlignVertEnum GetVerticalAlignment(String alignment)
        {
            switch (alignment.ToLower())
            {
                case "none":
                    return XLAlignVertEnum.Undefined;
                case "top":
                    return XLAlignVertEnum.Top;
                case "bottom":
                    return XLAlignVertEnum.Bottom;
                case "center":
                    return XLAlignVertEnum.Center;
                case "justify":
                    return XLAlignVertEnum.Justify;
                default:
                    return XLAlignVertEnum.Undefined;
            }
        }

        /// <summary>
        /// Matching is case-sensitive against the SpreadsheetML pattern names; unknown names give
        /// None.
        /// </summary>
        private static XLPatternEnum GetPattern(String pattern)
        {
            switch (pattern)
            {
                case "none":
                    return XLPatternEnum.None;
                case "solid":
                    return XLPatternEnum.Solid;
                case "mediumGray":
                    return XLPatternEnum.Gray50;
                case "darkGray":
                    return XLPatternEnum.Gray75;
                case "lightGray":
                    return XLPatternEnum.Gray25;
                case "darkHorizontal":
                    return XLPatternEnum.HorizontalStripe;
                case "darkVertical":
                    return XLPatternEnum.VerticalStripe;
                case "darkDown":
                    return XLPatternEnum.ReverseDiagonalStripe;
                case "darkUp":
                    return XLPatternEnum.DiagonalStripe;
                case "darkGrid":
                    return XLPatternEnum.DiagonalCrosshatch;
                case "darkTrellis":
                    return XLPatternEnum.ThickDiagonalCrosshatch;
                case "lightHorizontal":
                    return XLPatternEnum.ThinHorizontalStripe;
                case "lightVertical":
                    return XLPatternEnum.ThinVerticalStripe;
                case "lightDown":
                    return XLPatternEnum.ThinReverseDiagonalStripe;
                case "lightUp":
                    return XLPatternEnum.ThinDiagonalStripe;
                case "lightGrid":
                    return XLPatternEnum.ThinHorizontalCrosshatch;
                case "lightTrellis":
                    return XLPatternEnum.ThinDiagonalCrosshatch;
                case "gray0625":
                    return XLPatternEnum.Gray06;
                case "gray125":
                    return XLPatternEnum.Gray12;
                default:
                    return XLPatternEnum.None;
            }
        }

        /// <summary>
        /// Case-sensitive like GetPattern: dashDot and dashDotDot map to the thin dash-dot styles,
        /// slantDashDot to SlantedMediumDashDotted, and unknown names to None.
        /// </summary>
        private static XLLineStyleEnum GetLineStyle(String lineStyle)
        {
            switch (lineStyle)
            {
                case "none":
                    return XLLineStyleEnum.None;
                case "thin":
                    return XLLineStyleEnum.Thin;
                case "medium":
                    return XLLineStyleEnum.Medium;
                case "dashed":
                    return XLLineStyleEnum.Dashed;
                case "dotted":
                    return XLLineStyleEnum.Dotted;
                case "thick":
                    return XLLineStyleEnum.Thick;
                case "double":
                    return XLLineStyleEnum.Double;
                case "hair":
                    return XLLineStyleEnum.Hair;
                case "mediumDashed":
                    return XLLineStyleEnum.MediumDashed;
                case "dashDot":
                    return XLLineStyleEnum.ThinDashDotted;
                case "mediumDashDot":
                    return XLLineStyleEnum.MediumDashDotted;
                case "dashDotDot":
                    return XLLineStyleEnum.ThinDashDotDotted;
                case "mediumDashDotDot":
                    return XLLineStyleEnum.MediumDashDotDotted;
                case "slantDashDot":
                    return XLLineStyleEnum.SlantedMediumDashDotted;
                default:
                    return XLLineStyleEnum.None;
            }
        }

        /// <summary>
        /// Convert from A1 format.
        /// </summary>
        /// <param name="a1format">A1 format.</param>
        /// <param name="row">out: The row of start area.</param>
        /// <param name="col">out: The column of start area.</param>
        internal static void FromA1Format(String a1format, out int row, out int col)
        {
            // Keeps the first cell of the reference and drops the size of the area.
            int rows, cols;
            FromA1Format(a1format, out row, out col, out  rows, out cols);
        }

        /// <summary>
        /// Convert from A1 Format as "F5:H9" into row, column, rows, cols values.
        /// </summary>
        /// <param name="a1format">The area.</param>
        /// <param name="row">out: The first row number.</param>
        /// <param name="col">out: The first column number.</param>
        /// <param name="rows">out: The number of rows.</param>
        /// <param name="cols">out: The number of columns.</param>
        internal static void FromA1Format(String a1format, out int row, out int col, out int rows, out int cols)
        {
            // For "F5:H9" the first cell's row and column are returned with cols = H - F + 1 = 3
            // and rows = 9 - 5 + 1 = 5; a single cell such as "F5" gives 1 and 1. An empty string,
            // more than two corners or a reversed area is a bad file.
            rows = cols = row = col = 0;
            XlsxAssert(a1format != null && a1format.Length > 0);
            AreaReference area = new AreaReference(a1format);
            CellReference[] pos = area.CellReferences;
            XlsxAssert(pos.Length > 0 && pos.Length <= 2);
            col = pos[0].Column;
            row = pos[0].Row;
            rows = cols = 1;
            if (pos.Length > 1)
            {
                cols = pos[1].Column - col + 1;
                rows = pos[1].Row - row + 1;
                XlsxAssert(rows >= 1 && cols >= 1);
            }
        }

        /// <summary>
        /// Parses a UTC timestamp with the invariant "u" pattern after turning the T separator into
        /// a space and trimming. The result starts as the current time and is replaced only by a
        /// successful parse; a failed parse goes to XlsxAssert.
        /// </summary>
        private static DateTime ToDateTimeFromUniversal(String value)
        {
            //Example: 1964-11-05T12:30:00Z
            DateTime result = DateTime.Now;
            try
            {
                result = DateTime.ParseExact(value.Replace('T', ' ').Trim(), "u", System.Globalization.CultureInfo.InvariantCulture);
            }
            catch
            {
                XlsxAssert(false);
            }
            return result;
        }

        /// <summary>
        /// Convert the string to boolean value.
        /// </summary>
        private static bool ToBoolean(String value)
        {
            // Trimmed and compared in lower case, so "true" and "false" work in any case; anything
            // else is read as an integer, so "1" is true, "0" and "2" are false, and non-numbers
            // are a bad file.
            switch (value.Trim().ToLower())
            {
                case "true":
                    return true;
                case "false":
                    return false;
                default:
                    return ToInteger(value) == 1 ? true : false;
            }
        }

        /// <summary>
        /// Convert the string into the integer with base 10.
        /// </summary>
        /// <param name="value">The string value.</param>
        /// <returns>The integer value.</returns>
        private static int ToInteger(String value)
        {
            // Decimal parsing through the general overload.
            return ToInteger(value, 10);
        }

        /// <summary>
        /// Convert the string into the integer with certain base.
        /// </summary>
        /// <param name="value">The string value.</param>
        /// <param name="fromBase">The Base.</param>
        /// <returns>The integer value.</returns>
        private static int ToInteger(String value, int fromBase)
        {
            // Parsed as a 64-bit value and then narrowed to int, so an eight-digit hex word such
            // as an ARGB color parses without overflow; a failed parse goes to XlsxAssert, leaving
            // 0 otherwise.
            long result = 0;
            try
            {
                result = Convert.ToInt64(value, fromBase);
            }
            catch
            {
                XlsxAssert(false);
            }
            return (int)result;
        }

        /// <summary>
        /// Convert the string into the double-length value.
        /// </summary>
        /// <param name="value">The string value.</param>
        /// <returns>The doubled-length value.</returns>
        private static double ToDouble(String value)
        {
            double result = 0;
            try
            {
                // The invariant culture reads "8.43" with a dot as the decimal separator whatever
                // the machine's locale.
                result = Convert.ToDouble(value, CultureInfo.InvariantCulture);
            }
            catch
            {
                XlsxAssert(false);
            }
            return result;
        }
        #endregion
    }
}
