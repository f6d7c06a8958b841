/*
 * Turns a .docx package into the object tree of a C1RtfDocument. Load reads the package parts in a
 * fixed order: content types and relationships go into lookup tables, and core properties, the
 * style language, theme colors and the font table go onto the document. word/document.xml is
 * walked last, by recursive descent over one forward-only XmlReader. ReadSection passes each body
 * child to ReadObject, whose paragraph, run, table, picture and drawing readers each consume nodes
 * up to their own end tag and return the built object. Malformed input mostly surfaces as a
 * FormatException through DocxTest.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Drawing;
using System.IO;
using System.Globalization;
using C1.C1Rtf.Objects;
using C1.C1Zip;
using C1.C1Rtf.Canvas;

namespace C1.C1Rtf
{
    /// <summary>
    /// Keeps per-package state in its fields, so one instance reads one package. A second Load on
    /// the same instance throws ArgumentException, because the content-type and relationship tables
    /// already hold the keys it tries to add. The Read methods are entered with the reader on their
    /// start element and mostly return with it on the end tag that closed that element. The
    /// caller's own loop then resumes after the consumed subtree.
    /// </summary>
    internal class OpenXmlReader
    {
        /// <summary>
        /// Namespace URIs of WordprocessingML and of its relationship attributes, as published in
        /// the Office Open XML standard. The parsing in this class matches qualified names and
        /// prefixes, not these URIs.
        /// </summary>
        internal const String WordMain = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";
        internal const String Relationships = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";

        // shape path segment codes
        const int PathMoveTo = 0x4000;
        const int PathLineTo = 0xAC00;
        const int PathCurveTo = 0xAD00;
        const int PathClose = 0x6001;
        /// <summary>
        /// PathClose and PathEnd carry no points of their own. When ReadDrawingShape converts a
        /// path, it writes PathClose after repeating the previous command code and ends every
        /// converted path with PathEnd.
        /// </summary>
        const int PathEnd = 0x8000;
        /// <summary>
        /// SegmentLineTo and SegmentCurveTo are inserted right after a PathLineTo or PathCurveTo
        /// entry in the converted command list. They are never produced on their own; see the trace
        /// at the end of ReadDrawingShape.
        /// </summary>
        const int SegmentLineTo = 0x0001;
        const int SegmentCurveTo = 0x2001;

        #region Fields

        /// <summary>
        /// Relationship targets per source part. The outer key is the domain passed to
        /// LoadRelationships: empty for the package-level _rels/.rels, "document" for the main
        /// part. The inner key is the number after the first three characters of the relationship
        /// Id. LoadImage resolves image references through this table while the body is read.
        /// </summary>
        Dictionary<string, Dictionary<int, string>> _relationships;
        /// <summary>
        /// Default content types from [Content_Types].xml, keyed by file extension as written in
        /// the Extension attribute.
        /// </summary>
        Dictionary<string, string> _extensions;
        /// <summary>
        /// Override content types from [Content_Types].xml, keyed by the part name exactly as
        /// written in the PartName attribute, leading slash included.
        /// </summary>
        Dictionary<string, string> _relations;

        /// <summary>
        /// Theme color scheme filled by LoadThemes. Keys are slot names without the a: prefix, plus
        /// bg1, bg2, tx1 and tx2 copied from lt1, lt2, dk1 and dk2. ReadDrawingColor resolves
        /// schemeClr references against it.
        /// </summary>
        Dictionary<string, Color> _clrSchema;
        Dictionary<string, Image> _images;
        List<string> _bookmarks;

        /// <summary>
        /// The package being read. It is set at the start of Load(C1ZipFile) and opened again by
        /// LoadImage while the body is parsed. With Load(string), the zip is disposed as soon as
        /// that call returns, so every read of it happens inside the call.
        /// </summary>
        C1ZipFile _zipFile;
        /// <summary>
        /// Culture for the document. It starts as the current UI culture and is replaced by each
        /// w:lang val met in styles.xml, so the last one wins.
        /// </summary>
        CultureInfo _ci;
        /// <summary>
        /// Document that receives properties, styles, fonts and the main section content. It is
        /// assigned only in the constructor.
        /// </summary>
        C1RtfDocument _document;

        #endregion

        #region ctor

        /// <summary>
        /// Only allocates empty tables and remembers the target document; nothing is read until
        /// Load is called.
        /// </summary>
        public OpenXmlReader(C1RtfDocument document)
        {
            _relations = new Dictionary<string, string>();
            _extensions = new Dictionary<string, string>();
            _relationships = new Dictionary<string, Dictionary<int, string>>();
            _clrSchema = new Dictionary<string, Color>();
            _bookmarks = new List<string>();
            _images = new Dictionary<string, Image>();
            _ci = CultureInfo.CurrentUICulture;
            _document = document;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Opens the zip from a path and reads it. The using block disposes the zip once
        /// Load(C1ZipFile) returns, so every part, images included, has to be read inside that
        /// call.
        /// </summary>
        public void Load(string fileName)
        {
            using (C1ZipFile document = new C1ZipFile(fileName))
            {

                document.CompressionLevel = CompressionLevelEnum.BestCompression;
                Load(document);
            }
        }

        /// <summary>
        /// Reads the package parts in dependency order. _zipFile and both relationship tables must
        /// be in place before word/document.xml, because pictures met in the body are resolved
        /// through them by LoadImage. Required parts are the content types, both relationship
        /// files, styles, the font table and the document. Core properties, settings, web settings
        /// and the first theme are optional.
        /// </summary>
        public void Load(C1ZipFile zipFile)
        {
            List<string> docEntries = new List<string>();
            _zipFile = zipFile;

            //Content_Types
            C1ZipEntry entry = zipFile.Entries["[Content_Types].xml"];
            // The check comes before OpenReader. A missing required part therefore raises
            // FormatException instead of a NullReferenceException on the null entry; the same
            // pattern repeats for each required part below.
            C1RtfDocument.DocxTest(entry != null);
            using (Stream stream = entry.OpenReader())
            {
                using (XmlTextReader reader = new XmlTextReader(stream))
                {
                    // An XmlTextReader created directly would process a DTD by default, so
                    // prohibiting it here makes any DOCTYPE in these parts throw XmlException. The
                    // readers made with XmlReader.Create further down already prohibit DTDs under
                    // their default settings.
                    reader.DtdProcessing = DtdProcessing.Prohibit;
                    this.LoadContextType(reader);
                }
            }

            //_rels/.rels
            entry = zipFile.Entries["_rels/.rels"];
            C1RtfDocument.DocxTest(entry != null);
            using (Stream stream = entry.OpenReader())
            {
                using (XmlTextReader reader = new XmlTextReader(stream))
                {
                    reader.DtdProcessing = DtdProcessing.Prohibit;
                    // Package-level relationships are stored under the empty domain key.
                    this.LoadRelationships(reader, string.Empty);
                }
            }

            //word/_rels/document.xml.rels
            entry = zipFile.Entries["word/_rels/document.xml.rels"];
            C1RtfDocument.DocxTest(entry != null);
            using (Stream stream = entry.OpenReader())
            {
                using (XmlTextReader reader = new XmlTextReader(stream))
                {
                    reader.DtdProcessing = DtdProcessing.Prohibit;
                    // Main-part relationships go under the "document" key. LoadImage prefers a key
                    // with that name when it chooses which table to use.
                    this.LoadRelationships(reader, "document");
                }
            }

            //docProps/core.xml
            entry = zipFile.Entries["docProps/core.xml"];
            // Core properties are optional. Without this part the document's Info fields keep
            // whatever values they had before Load.
            if (entry != null)
            {
                using (Stream stream = entry.OpenReader())
                {
                    using (XmlReader reader = XmlReader.Create(stream))
                    {
                        this.LoadCoreProperties(reader);
                    }
                }
            }

            //word/settings.xml
            entry = zipFile.Entries["word/settings.xml"];
            if (entry != null)
            {
                using (Stream stream = entry.OpenReader())
                {
                    using (XmlReader reader = XmlReader.Create(stream))
                    {
                    }
                }
            }

            //word/webSettings.xml
            entry = zipFile.Entries["word/webSettings.xml"];
            if (entry != null)
            {
                using (Stream stream = entry.OpenReader())
                {
                    using (XmlReader reader = XmlReader.Create(stream))
                    {
                    }
                }
            }

            //word/styles.xml
            entry = zipFile.Entries["word/styles.xml"];
            // Styles are required. LoadStyles clears the document's style list before it reads, so
            // any styles present before Load are removed.
            C1RtfDocument.DocxTest(entry != null);
            using (Stream stream = entry.OpenReader())
            {
                using (XmlReader reader = XmlReader.Create(stream))
                {
                    this.LoadStyles(reader);
                }
            }

            //word/theme/theme1.xml
            entry = zipFile.Entries["word/theme/theme1.xml"];
            // Without a theme part, _clrSchema stays empty and schemeClr lookups in
            // ReadDrawingColor resolve to nothing.
            if (entry != null)
            {
                using (Stream stream = entry.OpenReader())
                {
                    using (XmlReader reader = XmlReader.Create(stream))
                    {
                        this.LoadThemes(reader);
                    }
                }
            }

            //word/fontTable.xml
            entry = zipFile.Entries["word/fontTable.xml"];
            // The font table replaces the document's fonts, because LoadFontTable clears them
            // first.
            C1RtfDocument.DocxTest(entry != null);
            using (Stream stream = entry.OpenReader())
            {
                using (XmlReader reader = XmlReader.Create(stream))
                {
                    this.LoadFontTable(reader);
                }
            }

            //word/document.xml
            entry = zipFile.Entries["word/document.xml"];
            // The main document is read last. Images referenced from VML pict elements are loaded
            // on the fly through _relationships and _zipFile, which are ready by now.
            C1RtfDocument.DocxTest(entry != null);
            using (Stream stream = entry.OpenReader())
            {
                using (XmlReader reader = XmlReader.Create(stream))
                {
                    this.LoadDocument(reader);
                }
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Load extensions
        /// </summary>
        private void LoadContextType(XmlReader reader)
        {
            // Walks the whole part. Only Default and Override elements are recorded, each taken
            // entirely from its attributes; the Types root and anything else are passed over.
            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (reader.Name)
                        {
                            case "Types":
                                break;
                            case "Default":
                                {
                                    string extension = null;
                                    string type = null;
                                    while (reader.MoveToNextAttribute())
                                    {
                                        switch (reader.Name)
                                        {
                                            case "Extension":
                                                extension = reader.Value;
                                                break;
                                            case "ContentType":
                                                type = reader.Value;
                                                break;
                                        }
                                    }
                                    DocxTest(extension != null || type != null);
                                    // A repeated Extension value makes Dictionary.Add throw
                                    // ArgumentException; it is not turned into a FormatException
                                    // here.
                                    _extensions.Add(extension, type);
                                }
                                break;
                            case "Override":
                                {
                                    string partName = null;
                                    string type = null;
                                    while (reader.MoveToNextAttribute())
                                    {
                                        switch (reader.Name)
                                        {
                                            case "PartName":
                                                partName = reader.Value;
                                                break;
                                            case "ContentType":
                                                type = reader.Value;
                                                break;
                                        }
                                    }
                                    DocxTest(partName != null || type != null);
                                    // The same applies to PartName: a duplicate part name throws
                                    // ArgumentException from Dictionary.Add.
                                    _relations.Add(partName, type);
                                }
                                break;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Load relationships
        /// </summary>
        private void LoadRelationships(XmlReader reader, string domain)
        {
            // The table is registered under its domain before any reading. A second call with the
            // same domain, as happens on a second Load on this instance, throws ArgumentException.
            Dictionary<int, string> relationship = new Dictionary<int, string>();
            _relationships.Add(domain, relationship);
            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (reader.Name)
                        {
                            case "Relationships":
                                // The root element must sit at depth zero, and its first attribute
                                // must be the default namespace declaration. Otherwise the part is
                                // rejected with FormatException.
                                DocxTest(reader.Depth == 0);
                                DocxTest(reader.MoveToNextAttribute());
                                DocxTest(reader.Name == "xmlns");
                                break;
                            case "Relationship":
                                {
                                    string target = null;
                                    string type = null;
                                    string id = null;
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
                                                target = reader.Value;
                                                break;
                                        }
                                    }
                                    DocxTest(id != null || type != null);

                                    try
                                    {
                                        // Only the text after the first three characters of the Id
                                        // becomes the key, so an Id of rId12 gives 12. A missing
                                        // Id, a non-numeric tail or a repeated number all land in
                                        // the catch and become FormatException.
                                        int index = Convert.ToInt32(id.Substring(3));
                                        // A Relationship without a Target attribute stores null
                                        // for its number.
                                        relationship.Add(index, target);
                                    }
                                    catch
                                    {
                                        DocxTest(false);
                                    }
                                }
                                break;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Load core properties
        /// </summary>
        private void LoadCoreProperties(XmlReader reader)
        {
            // Each flag records that the latest element start was one of the known core
            // properties. The next text node is then assigned to that property, and the flag is
            // cleared.
            bool hasAuthor = false;
            bool hasTitle = false;
            bool hasComment = false;
            bool hasSubject = false;
            bool hasKeywords = false;
            bool hasLastModified = false;
            bool hasCreation = false;
            bool hasModification = false;

            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        // Names are compared with their prefixes, so the part has to use the dc,
                        // cp and dcterms prefixes exactly as written here.
                        switch (reader.Name)
                        {
                            case "dc:creator":
                                hasAuthor = true;
                                break;
                            case "dc:title":
                                hasTitle = true;
                                break;
                            case "dc:subject":
                                hasSubject = true;
                                break;
                            case "cp:keywords":
                                hasKeywords = true;
                                break;
                            case "dc:description":
                                hasComment = true;
                                break;
                            case "cp:lastModifiedBy":
                                hasLastModified = true;
                                break;
                            case "dcterms:created":
                                hasCreation = true;
                                break;
                            case "dcterms:modified":
                                hasModification = true;
                                break;
                        }
                        break;
                    // The text goes to the first raised flag in this chain, which is then cleared;
                    // the flags further down stay as they are.
                    case XmlNodeType.Text:
                        if (hasAuthor)
                        {
                            _document.Info.Author = reader.Value;
                            hasAuthor = false;
                        }
                        else if (hasTitle)
                        {
                            _document.Info.Title = reader.Value;
                            hasTitle = false;
                        }
                        else if (hasSubject)
                        {
                            _document.Info.Subject = reader.Value;
                            hasSubject = false;
                        }
                        else if (hasKeywords)
                        {
                            // Keywords are split on commas and semicolons without trimming: "a,
                            // b;c" gives "a", " b" and "c".
                            _document.Info.Keywords = reader.Value.Split(new char[] { ',', ';' });
                            hasKeywords = false;
                        }
                        else if (hasComment)
                        {
                            _document.Info.Comment = reader.Value;
                            hasComment = false;
                        }
                        else if (hasLastModified)
                        {
                            _document.Info.Operator = reader.Value;
                            hasLastModified = false;
                        }
                        else if (hasCreation)
                        {
                            // Creation and modification times must be in the sortable universal
                            // form. Anything else throws FormatException from
                            // ToDateTimeFromUniversal.
                            _document.Info.CreationTime = ToDateTimeFromUniversal(reader.Value);
                            hasCreation = false;
                        }
                        else if (hasModification)
                        {
                            _document.Info.RevisionTime = ToDateTimeFromUniversal(reader.Value);
                            hasModification = false;
                        }

                        break;
                    // Any other node, such as an end tag or whitespace, clears every flag. An
                    // empty property element therefore cannot hand its flag on to unrelated text
                    // further down.
                    default:
                        hasAuthor = false;
                        hasTitle = false;
                        hasComment = false;
                        hasSubject = false;
                        hasKeywords = false;
                        hasLastModified = false;
                        hasCreation = false;
                        hasModification = false;
                        break;
                }
            }
        }

        /// <summary>
        /// Load image by image Id
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        private Image LoadImage(string id)
        {
            // Builds the relationship number from every digit in the id, in order, so rId7 gives
            // 7. The id must hold at least one digit, or Int32.Parse throws FormatException on the
            // empty string.
            StringBuilder builder = new StringBuilder();

            foreach (char ch in id)
            {
                if (Char.IsDigit(ch))
                    builder.Append(ch);
            }

            int relid = Int32.Parse(builder.ToString());

            // извлечение идентификатора изображений
            string domain = string.Empty;

            // Picks the relationship table: the first non-empty domain key, replaced by a key
            // named "document" in any letter case when one exists. The empty package-level key is
            // used only when no other key exists.
            foreach (string name in _relationships.Keys)
            {
                if (!string.IsNullOrEmpty(name))
                {
                    if (string.IsNullOrEmpty(domain) || name.ToLower().Equals("document"))
                        domain = name;
                }
            }
            Dictionary<int, string> relationship = _relationships[domain];

            // Puth to image
            string path = "word\\" + relationship[relid];
            C1ZipEntry zipEntry = _zipFile.Entries[path];

            // path with forward slashes
            if (zipEntry == null)
            {
                zipEntry = _zipFile.Entries[path.Replace('\\', '/')];
            }

            // No entry under either spelling means the package is malformed.
            C1RtfDocument.DocxTest(zipEntry != null);

            using (Stream stream = zipEntry.OpenReader())
            {
                // The entry stream is disposed when this method returns, so RtfPicture.LoadImage
                // has to finish reading from it inside this call.
                return RtfPicture.LoadImage(stream, path);
            }
        }

        /// <summary>
        /// Load theme colors
        /// </summary>
        private void LoadThemes(XmlReader reader)
        {
            string theme = string.Empty;

            // Theme colors are rebuilt from scratch on every call.
            _clrSchema.Clear();
            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (reader.Name)
                        {
                            case "a:clrScheme":
                                // A color scheme is accepted only at depth 2, its place under the
                                // theme root and themeElements in the standard layout. A scheme
                                // anywhere else throws FormatException.
                                DocxTest(reader.Depth == 2);
                                // The scheme name gates collection. Only while a named scheme is
                                // open are its a: children read as colors, and an unnamed scheme
                                // contributes nothing.
                                theme = string.Empty;
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "name":
                                            theme = reader.Value;
                                            break;
                                    }
                                }
                                break;
                            default:
                                // Each a: child of the scheme is a slot such as dk1 or accent1.
                                // ReadDrawingColor consumes the slot up to its own end tag, so its
                                // sysClr or srgbClr child never reaches this loop.
                                if (!string.IsNullOrEmpty(theme) && reader.Name.StartsWith("a:"))
                                {
                                    string themeAttribute = reader.Name.Substring(2);
                                    Color themeColor = this.ReadDrawingColor(reader);
                                    // Transparent results are dropped, and the first color stored
                                    // for a slot name wins. A later scheme in the same part
                                    // therefore cannot overwrite earlier slots.
                                    if (!RtfColor.IsTransparent(themeColor) && !_clrSchema.ContainsKey(themeAttribute))
                                    {
                                        _clrSchema.Add(themeAttribute, themeColor);

                                        // The light and dark slots are also stored under the bg
                                        // and tx names, which schemeClr values may refer to
                                        // instead of lt and dk.
                                        switch (themeAttribute)
                                        {
                                            case "lt1":
                                                _clrSchema.Add("bg1", themeColor);
                                                break;
                                            case "lt2":
                                                _clrSchema.Add("bg2", themeColor);
                                                break;
                                            case "dk1":
                                                _clrSchema.Add("tx1", themeColor);
                                                break;
                                            case "dk2":
                                                _clrSchema.Add("tx2", themeColor);
                                                break;
                                        }
                                    }
                                }
                                break;
                        }
                        break;
                    case XmlNodeType.EndElement:
                        // Closing the scheme clears its name, so a: elements after it are not
                        // taken as colors.
                        if (reader.Name.Equals("a:clrScheme"))
                        {
                            theme = string.Empty;
                        }
                        break;
                }

            }
        }

        /// <summary>
        /// Load styles
        /// </summary>
        private void LoadStyles(XmlReader reader)
        {
            string fontName = string.Empty;
            float fontSize = 0.0f;
            // Document styles are cleared before the scan. styles.xml is then scanned flat,
            // without tracking which style an element belongs to.
            _document.Inner.Styles.Clear();
            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (GetName(reader))
                        {
                            case "docDefaults":
                            case "pPrDefault":
                            case "rPrDefault":
                            case "pPr":
                            case "rPr":
                                break;
                            case "rFonts":
                                DocxTest(fontName != null);
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (GetName(reader))
                                    {
                                        case "ascii":
                                            fontName = reader.Value;
                                            break;
                                        default:
                                            break;

                                    }
                                }
                                break;
                            case "sz":
                            case "szCs":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (GetName(reader))
                                    {
                                        case "val":
                                            fontSize = ToInteger(reader.Value) / 2.0f;
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                break;
                            case "lang":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (GetName(reader))
                                    {
                                        case "val":
                                            // Every w:lang val met in the part replaces _ci, so
                                            // the last one wins. An unknown culture name makes the
                                            // CultureInfo constructor throw
                                            // CultureNotFoundException.
                                            _ci = new CultureInfo(reader.Value);
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                break;
                            case "latentStyles":
                            case "lsdException":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        default:
                                            break;
                                    }
                                }
                                break;
                            default:
                                break;
                        }
                        break;

                }
            }
        }

        /// <summary>
        /// Load font table
        /// </summary>
        private void LoadFontTable(XmlReader reader)
        {
            RtfFont font = null;
            // Fonts are rebuilt from scratch. font holds the entry under construction between a
            // w:font start tag and its end tag.
            _document.Inner.Fonts.Clear();
            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (GetName(reader))
                        {
                            case "fonts":
                                break;
                            case "font":
                                {
                                    // Starts a new font entry; its name comes from the w:name
                                    // attribute.
                                    font = new RtfFont();
                                    while (reader.MoveToNextAttribute())
                                    {
                                        switch (GetName(reader))
                                        {
                                            case "name":
                                                font.Name = reader.Value;
                                                break;
                                            default:
                                                break;
                                        }
                                    }
                                }
                                break;
                            case "panose1":
                                // Font detail elements are valid only inside a font element; one
                                // met outside throws FormatException.
                                DocxTest(font != null);
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (GetName(reader))
                                    {
                                        case "val":
                                            font.RtfPanose = reader.Value;
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                break;
                            case "charset":
                                DocxTest(font != null);
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (GetName(reader))
                                    {
                                        case "val":
                                            // The charset is hexadecimal, so a value of CC gives
                                            // 204. Non-hex text throws FormatException directly
                                            // from Convert.ToByte, without passing through
                                            // DocxTest.
                                            font.CharSet = System.Convert.ToByte(reader.Value, 16);
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                break;
                            case "family":
                                DocxTest(font != null);
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (GetName(reader))
                                    {
                                        case "val":
                                            font.RtfFamily = reader.Value;
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                break;
                            case "sig":
                                DocxTest(font != null);
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (GetName(reader))
                                    {
                                        case "usb0":
                                        case "usb1":
                                        case "usb2":
                                        case "usb3":
                                        case "csb0":
                                        case "csb1":
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                break;
                            default:
                                break;
                        }
                        break;
                    case XmlNodeType.EndElement:
                        switch (GetName(reader))
                        {
                            case "font":
                                DocxTest(font != null);
                                // Fonts are appended in table order when their end tag is read.
                                // font is then cleared, so a stray detail element after it fails
                                // the checks above.
                                _document.Inner.Fonts.Add(font);
                                font = null;
                                break;
                            case "fonts":
                                // Stops at the end of the font list and leaves the rest of the
                                // stream unread.
                                return;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Load paragraph properties
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="paragraph"></param>
        private void ReadParagraphProperties(System.Xml.XmlReader reader, RtfParagraph paragraph)
        {
            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (GetName(reader))
                        {
                            case "sz":
                                DocxTest(reader.Depth == 1);

                                break;

                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Load document
        /// </summary>
        private void LoadDocument(XmlReader reader)
        {
            // Only the body is handed on. ReadSection reads it into MainSection up to the body end
            // tag, after which this loop meets only the document end.
            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (GetName(reader))
                        {
                            case "document":
                                // The root may sit at depth 0 or 1; a deeper root is rejected.
                                DocxTest(reader.Depth <= 1);

                                break;
                            case "body":
                                DocxTest(reader.Depth <= 2);
                                this.ReadSection(reader, _document.MainSection);
                                break;


                        }
                        break;
                }
            }
        }

        /// <summary>
        ///    <w:tabs>
        ///          <w:tab w:val="clear" w:pos="720" />
        ///             <w:tab w:val="left" w:pos="2160" />
        ///     </w:tabs>
        /// </summary>
        private float[] ReadTabIndents(System.Xml.XmlReader reader)
        {
            // Depth of the w:tabs element; the method returns at its end tag.
            int xmlDepth = reader.Depth;
            List<float> indents = new List<float>();
            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        if (GetName(reader) == "tab")
                        {
                            string tabType = string.Empty;
                            float value;
                            // Attribute order matters: val must come before pos, since the tab
                            // type is tested when pos is read. Only left tabs are kept, and their
                            // positions are stored as parsed numbers without conversion, so pos
                            // 2160 yields 2160.0.
                            while (reader.MoveToNextAttribute())
                            {
                                switch (GetName(reader))
                                {
                                    case "val":
                                        tabType = reader.Value;
                                        break;
                                    case "pos":
                                        value = (float)ToDouble(reader.Value);
                                        if (tabType.ToLower().Equals("left"))
                                        {
                                            indents.Add(value);
                                        }
                                        break;
                                }
                            }
                        }

                        break;
                    case XmlNodeType.EndElement:
                        // The end of w:tabs, or of any element at its depth or above, ends the
                        // list.
                        if (reader.Depth <= xmlDepth)
                            return indents.ToArray();
                        break;
                }
            }

            return indents.ToArray();
        }

        /// <summary>
        /// Load paragraph
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="reader"></param>
        private RtfObject ReadParagraph(XmlReader reader, RtfObject owner)
        {
            // Depth of the w:p element. The first end tag at that depth or shallower closes the
            // paragraph.
            int xmlDepth = reader.Depth;

            RtfParagraph paragraph = new RtfParagraph(owner);
            // A self-closing w:p has no end tag, so it must return here. Otherwise the loop would
            // read on into the following siblings.
            if (reader.IsEmptyElement)
                return paragraph;
            Color color = Color.FromArgb(0, 0, 0, 0);
            string styleName = string.Empty;
            CultureInfo statedCulture = _document.CurrentCulture;

            // Default run properties for the paragraph, replaced when a w:rPr inside w:pPr is
            // read.
            RtfString properties = new RtfString(paragraph);

            while (reader.Read())
            {
                // This first switch tests names for every node type, start and end tags alike.
                // Property containers are therefore passed over without being treated as content.
                switch (GetName(reader))
                {
                    case "autoSpaceDN":
                    case "autoSpaceDE":
                    case "adjustRightInd":
                        continue;
                    case "pPr":
                        switch (reader.NodeType)
                        {
                            case XmlNodeType.Element:
                                break;
                            case XmlNodeType.EndElement:
                                break;
                        }
                        continue;
                    case "widowControl":
                        switch (reader.NodeType)
                        {
                            case XmlNodeType.Element:
                                break;
                            case XmlNodeType.EndElement:
                                break;
                        }
                        continue;
                    case "rPr":
                        // ReadText started on w:rPr stops at that element's end tag, so only the
                        // properties block is consumed. Its shading fill becomes the paragraph
                        // background.
                        properties = ReadText(reader, paragraph, true) as RtfString;
                        paragraph.BackFilling = properties.BackColor;
                        continue;
                }

                // Remaining start tags are either paragraph properties read from attributes or
                // content handed to ReadObject.
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (GetName(reader))
                        {
                            case "shd":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (GetName(reader))
                                    {
                                        case "color":
                                            ToRgbColor(reader.Value, 256);
                                            break;
                                        case "after":
                                            paragraph.BackFilling = ToRgbColor(reader.Value, 256);
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                break;
                            case "tabs":
                                // ReadTabIndents consumes the whole w:tabs element and returns on
                                // its end tag.
                                paragraph.TabIndents = this.ReadTabIndents(reader);
                                break;
                            case "spacing":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (GetName(reader))
                                    {
                                        case "before":
                                            // Spacing values go through ToCoordinate, so
                                            // before="240" becomes 12.
                                            paragraph.SpacesBefore = ToCoordinate(reader.Value);
                                            break;
                                        case "after":
                                            paragraph.SpacesAfter = ToCoordinate(reader.Value);
                                            break;
                                    }
                                }
                                break;
                            case "ind":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (GetName(reader))
                                    {
                                        case "left":
                                            // Indents are converted the same way, so left="720"
                                            // becomes 36.
                                            paragraph.LeftIndent = ToCoordinate(reader.Value);
                                            break;
                                        case "right":
                                            paragraph.RightIndent = ToCoordinate(reader.Value);
                                            break;
                                    }
                                }
                                break;
                            case "rFonts":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (GetName(reader))
                                    {
                                        case "ascii":
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                break;
                            case "lang":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (GetName(reader))
                                    {
                                        case "val":
                                            CultureInfo.GetCultureInfo(reader.Value);
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                break;
                            case "jc":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (GetName(reader))
                                    {
                                        case "val":
                                            // Alignment is matched without regard to case, and
                                            // unknown values give Undefined.
                                            paragraph.Alignment = GetAlignment(reader.Value);
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                break;
                            default:
                                // Runs, pictures, drawings, tables and bookmarks come back from
                                // ReadObject, and only those implementing IParagraphContent are
                                // kept. Unknown elements return null and are dropped, but their
                                // children are still visited by this loop.
                                RtfObject obj = ReadObject(reader, paragraph);
                                if (obj is IParagraphContent)
                                {
                                    paragraph.Content.Add(obj);
                                }

                                break;
                        }
                        break;
                    case XmlNodeType.EndElement:
                        // The first end tag at the paragraph's own depth or above finishes the
                        // paragraph; deeper end tags belong to its children.
                        if (reader.Depth <= xmlDepth)
                        {
                            return paragraph;
                        }
                        break;
                }
            }

            // Running out of input before the paragraph closes is a format error.
            DocxTest(false);
            return null;
        }

        /// <summary>
        /// Read text 
        /// </summary>
        private RtfObject ReadText(XmlReader reader, RtfObject owner, bool properties = false)
        {
            // general properies
            int xmlDepth = reader.Depth;

            // Run defaults: opaque black text, a fully transparent white background, no font name
            // and size 8. Run properties met below replace them.
            Color foreColor = Color.FromArgb(255, 0, 0, 0);
            Color backColor = Color.FromArgb(0, 255, 255, 255);

            string fontName = string.Empty;
            float fontSize = 8.0f;

            bool isBold = false;
            bool isItalic = false;
            bool isStrike = false;
            string fontColor = string.Empty;
            bool isSub = false;
            bool isSuper = false;
            RtfUnderlineEnum underline = RtfUnderlineEnum.None;

            // The run culture starts from the document's current culture and is replaced by a
            // w:lang val.
            CultureInfo statedCulture = _document.CurrentCulture;

            StringBuilder builder = new StringBuilder();
            // True while the last character in builder is the space added for xml:space="preserve"
            // and no text has replaced it yet.
            bool spacePlaceholder = false;

            while (reader.Read())
            {
                // properties is true from a w:rPr start tag to its end tag. A w:rPr below the
                // starting element has its own start and end tags passed over. Its children are
                // therefore read as run properties, while its end tag cannot end the run.
                if (GetName(reader) == "rPr")
                {
                    properties = (reader.NodeType == XmlNodeType.Element);
                    if (reader.Depth > xmlDepth)
                        continue;
                }

                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (GetName(reader))
                        {
                            case "rStyle":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (GetName(reader))
                                    {
                                        case "val":
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                break;
                            // ascii names the font. hAnsi is used only when no ascii name has been
                            // read yet in this run, so a later ascii still overrides it.
                            case "rFonts":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (GetName(reader))
                                    {
                                        case "ascii":
                                            fontName = reader.Value;
                                            break;
                                        case "hAnsi":
                                            if (string.IsNullOrEmpty(fontName))
                                            {
                                                fontName = reader.Value;
                                            }
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                break;
                            case "sz":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (GetName(reader))
                                    {
                                        case "val":
                                            // Sizes are given in half-points, so val 24 gives 12.
                                            fontSize = ToInteger(reader.Value) / 2.0f;
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                break;
                            case "szCs":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (GetName(reader))
                                    {
                                        case "val":
                                            if (fontSize == 0)
                                            {
                                                fontSize = ToInteger(reader.Value) / 2.0f;
                                            }
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                break;
                            // Bold and its complex-script form both set bold, just as i and iCs
                            // both set italic below.
                            case "b":
                            case "bCs":
                                isBold = true;
                                break;
                            case "i":
                            case "iCs":
                                isItalic = true;
                                break;
                            case "strike":
                                isStrike = true;
                                break;
                            case "u":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (GetName(reader))
                                    {
                                        case "val":
                                            underline = GetUnderline(reader.Value);
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                break;
                            case "vertAlign":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (GetName(reader))
                                    {
                                        case "val":
                                            switch (reader.Value.Trim().ToLower())
                                            {
                                                case "subscript": isSub = true; break;
                                                case "superscript": isSuper = true; break;
                                                default: break;
                                            }
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                break;
                            // Hidden text is kept but given a fully transparent fore color.
                            case "vanish":
                                foreColor = Color.FromArgb(0, 255, 255, 255);
                                break;
                            case "color":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (GetName(reader))
                                    {
                                        case "val":
                                            // Colors are six hex digits made opaque, so 1F497D
                                            // gives RGB 31, 73, 125.
                                            foreColor = ToRgbColor(reader.Value, 255);
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                break;
                            case "shd":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (GetName(reader))
                                    {
                                        case "val":
                                            break;
                                        case "color":
                                            break;
                                        case "fill":
                                            // Only the fill of run shading is used, made opaque.
                                            backColor = ToRgbColor(reader.Value, 255);
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                break;
                            case "lang":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (GetName(reader))
                                    {
                                        case "val":
                                            // CultureInfo.GetCultureInfo throws
                                            // CultureNotFoundException for an unknown tag.
                                            statedCulture = CultureInfo.GetCultureInfo(reader.Value);
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                break;
                            case "t":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (GetName(reader))
                                    {
                                        case "space":
                                            break;
                                        // xml:space keeps its prefix because GetName strips only
                                        // w. With preserve, a placeholder space is appended, and a
                                        // following text or SignificantWhitespace node replaces it
                                        // so that the run does not gain an extra one.
                                        case "xml:space":
                                            if (reader.Value.ToLower().Equals("preserve"))
                                            {
                                                builder.Append(' ');
                                                spacePlaceholder = true;
                                            }
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                break;
                            case "tab":

                                // A w:tab inside the run becomes a tab character in the text.
                                builder.Append('\t');
                                break;
                            case "pict":
                                // A picture ends the run reading: the picture or canvas is
                                // returned as the run's result. The run's own end tag is left for
                                // the caller's loop, where ReadParagraph and ReadCell pass it
                                // over.
                                return ReadPicture(reader, owner);
                            case "drawing":
                            // GetName strips only the w prefix, so markup-compatibility content
                            // keeps its mc: prefix in this case label.
                            case "mc:AlternateContent":
                                RtfDrawingCanvas drawingCanvas0 = ReadDrawingCanvas(reader, owner);
                                // ReadDrawingCanvas stops at the end of the drawing element, still
                                // inside the run. This loop reads on until the reader is back at
                                // the run's depth, which is the run's end tag, so the caller
                                // resumes after the run.
                                do
                                {
                                    reader.Read();
                                } while (reader.Depth > xmlDepth);

                                return drawingCanvas0;
                        }
                        break;
                    case XmlNodeType.SignificantWhitespace:
                        // Any trailing space is removed before whitespace text is appended,
                        // whether or not it was the one added for xml:space.
                        spacePlaceholder = false;
                        if (builder.Length > 0 && builder[builder.Length - 1] == ' ')
                            builder.Remove(builder.Length - 1, 1);
                        builder.Append(reader.Value);
                        break;
                    case XmlNodeType.Text:
                        // Plain text removes the trailing space only when one added for xml:space
                        // is pending; a space that came from the text itself stays.
                        if (spacePlaceholder)
                            builder.Remove(builder.Length - 1, 1);
                        spacePlaceholder = false;
                        builder.Append(reader.Value);
                        break;
                    case XmlNodeType.EndElement:
                        // The run ends at the first end tag at its own depth or above. The result
                        // carries all gathered properties even when its text is empty, which is
                        // how a bare w:rPr block is handed back to ReadParagraph.
                        if (reader.Depth <= xmlDepth)
                        {
                            RtfString ret = new RtfString(owner);
                            ret.Text = builder.ToString();
                            FontStyle fontStyle = FontStyle.Regular;
                            if (isBold)
                                fontStyle |= FontStyle.Bold;
                            if (isItalic)
                                fontStyle |= FontStyle.Italic;
                            if (isStrike)
                                fontStyle |= FontStyle.Strikeout;
                            // Style flags combine, so bold plus italic gives FontStyle.Bold |
                            // FontStyle.Italic. The size is in points, taken from the half-point
                            // value.
                            ret.Font = new Font(fontName, fontSize, fontStyle);
                            ret.Superscript = isSuper;
                            ret.Subscript = isSub;
                            ret.Underline = underline;
                            ret.ForeColor = foreColor;
                            ret.BackColor = backColor;
                            ret.Culture = statedCulture;
                    
                            return ret;
                        }
                        break;
                }
            }

            // Input ended inside the run.
            DocxTest(false);
            return null;
        }

        /// <summary>
        /// Load table
        /// </summary>
        private RtfTable ReadTable(XmlReader reader, RtfObject owner)
        {
            // tbl
            string name = GetName(reader);
            // Returns null unless the reader sits on a tbl element.
            if (!name.Equals("tbl"))
                return null;

            RtfTable table = new RtfTable(owner);

            string tablePropertyName = string.Empty;
            string tableStyleName = string.Empty;

            // tableProperty is true inside w:tblPr. defaultPadding is true inside a w:tblCellMar
            // that is itself inside w:tblPr. Both are set by start tags and cleared by the
            // matching end tags.
            bool tableProperty = false;
            bool defaultPadding = false;

            Color borderColor = Color.FromArgb(0, 0, 0, 0);
            string styleName = string.Empty;
            CultureInfo statedCulture = _document.CurrentCulture;

            // Grid column widths gathered from w:gridCol, converted by ToCoordinate.
            List<float> widths = new List<float>();
            while (reader.Read())
            {
                // The first switch handles container tags for both node types and skips them;
                // their children fall through to the second switch.
                switch (GetName(reader))
                {
                    case "tblPr":
                        tableProperty = (reader.NodeType == XmlNodeType.Element);
                        continue;
                    case "tblCellMar":
                        defaultPadding = (tableProperty && reader.NodeType == XmlNodeType.Element);
                        continue;
                    case "tblGrid":
                        switch (reader.NodeType)
                        {
                            case XmlNodeType.Element:
                                continue;
                            case XmlNodeType.EndElement:
                                continue;
                        }
                        continue;
                }

                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (GetName(reader))
                        {
                            case "tblBorders":
                                // Borders are read only under w:tblPr. ReadBorder consumes
                                // w:tblBorders up to its end tag, so its top, left, bottom and
                                // right children never reach the cases below.
                                if (!tableProperty)
                                    continue;
                                ReadBorder(reader, table);
                                break;
                            case "tblW":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (GetName(reader))
                                    {
                                        case "w":
                                            break;
                                        case "type":
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                break;
                            case "tblLayout":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (GetName(reader))
                                    {
                                        case "type":
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                break;
                            case "tblInd":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (GetName(reader))
                                    {
                                        case "w":
                                            break;
                                        case "type":
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                break;
                            case "left":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (GetName(reader))
                                    {
                                        case "w":
                                            // The left and right default cell margins set the
                                            // document's LeftIndent and RightIndent, not
                                            // properties of the table. They are stored as raw
                                            // numbers, so w="108" gives 108.
                                            if (defaultPadding)
                                            {
                                                _document.LeftIndent = (float)ToDouble(reader.Value);
                                            }
                                            break;
                                        case "type":
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                break;
                            case "right":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (GetName(reader))
                                    {
                                        case "w":
                                            if (defaultPadding)
                                            {
                                                _document.RightIndent = (float)ToDouble(reader.Value);
                                            }
                                            break;
                                        case "type":
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                break;
                            case "tblLook":
                                continue;
                            case "tblGrid":
                                continue;
                            case "gridCol":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (GetName(reader))
                                    {
                                        case "w":
                                            // gridCol w="2880" gives a width of 144.
                                            widths.Add(ToCoordinate(reader.Value));
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                break;
                            case "tr":
                                // ReadRow consumes the whole row, so cells, paragraphs and nested
                                // tables inside it never reach this loop.
                                RtfRow row = ReadRow(reader, table);
                                if (row != null)
                                    table.Rows.Add(row);
                                break;
                        }
                        break;
                    case XmlNodeType.EndElement:
                        // The table ends at the first w:tbl end tag this loop sees. Nested tables
                        // are consumed by their own ReadTable calls inside cells, so their end
                        // tags never get here.
                        if (GetName(reader).Equals(name))
                        {
                            return table;
                        }
                        break;
                }
            }

            DocxTest(false);
            return null;
        }

        /// <summary>
        /// Load one row
        /// </summary>
        /// <param name="reader"></param>
        /// <returns></returns>
        private RtfRow ReadRow(XmlReader reader, RtfTable table)
        {
            // tr
            string name = GetName(reader);
            // Returns null unless the reader sits on a tr element.
            if (!name.Equals("tr"))
                return null;

            // The row is created against the table's row collection; ReadTable adds it to Rows
            // after this method returns.
            RtfRow row = new RtfRow(table.Rows);
            bool hasRowProperties = false;
            bool defaultPadding = false;

            Color borderColor = Color.Transparent;
            string styleName = string.Empty;
            CultureInfo statedCulture = _document.CurrentCulture;

            List<float> widths = new List<float>();
            while (reader.Read())
            {
                switch (GetName(reader))
                {
                    case "tblPrEx":
                        // hasRowProperties is true between the w:tblPrEx start and end tags. Only
                        // then are top and bottom widths taken as cell spacing.
                        hasRowProperties = (reader.NodeType == XmlNodeType.Element);
                        continue;
                    case "tblCellMar":
                        defaultPadding = (hasRowProperties && reader.NodeType == XmlNodeType.Element);
                        continue;
                    case "trPr":
                        switch (reader.NodeType)
                        {
                            case XmlNodeType.Element:
                                continue;
                            case XmlNodeType.EndElement:
                                continue;
                        }
                        continue;
                }

                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (GetName(reader))
                        {
                            case "top":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (GetName(reader))
                                    {
                                        case "w":
                                            // Top and bottom w values count only inside w:tblPrEx,
                                            // and they are stored as raw numbers in TopCellSpacing
                                            // and BottomCellSpacing.
                                            if (hasRowProperties)
                                            {
                                                row.TopCellSpacing = (float)ToDouble(reader.Value);
                                            }
                                            break;
                                        case "type":
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                break;
                            case "bottom":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (GetName(reader))
                                    {
                                        case "w":
                                            if (hasRowProperties)
                                            {
                                                row.BottomCellSpacing = (float)ToDouble(reader.Value);
                                            }
                                            break;
                                        case "type":
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                break;
                            case "trHeight":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (GetName(reader))
                                    {
                                        case "val":
                                            // Row height goes through ToCoordinate, so val="567"
                                            // gives 28.35.
                                            row.Height = ToCoordinate(reader.Value);
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                break;
                            case "tc":
                                // ReadCell consumes the whole cell; only non-null cells are added.
                                RtfCell cell = ReadCell(reader, row);
                                if (cell != null)
                                    row.Cells.Add(cell);
                                break;
                        }
                        break;
                    case XmlNodeType.EndElement:
                        // The row ends at the first w:tr end tag; rows of nested tables are
                        // consumed by the nested ReadTable calls.
                        if (GetName(reader).Equals(name))
                        {
                            return row;
                        }
                        break;
                }
            }

            DocxTest(false);
            return null;
        }

        /// <summary>
        /// Load cell
        /// </summary>
        /// <param name="reader"></param>
        /// <returns></returns>
        private RtfCell ReadCell(XmlReader reader, RtfRow row)
        {
            // tc
            string name = GetName(reader);
            // Returns null unless the reader sits on a tc element.
            if (!name.Equals("tc"))
                return null;

            RtfCell cell = new RtfCell(row.Cells);
            string cellPropertyName = string.Empty;
            string sellaRexName = string.Empty;
            bool cellProperty = false;

            Color borderColor = Color.Transparent;
            string styleName = string.Empty;
            CultureInfo statedCulture = _document.CurrentCulture;

            List<float> widths = new List<float>();
            while (reader.Read())
            {
                switch (GetName(reader))
                {
                    case "tcPr":
                        // cellProperty is true between the w:tcPr start and end tags; borders and
                        // width are taken only then.
                        cellProperty = (reader.NodeType == XmlNodeType.Element);
                        continue;
                    case "tblCellMar":
                        if (!cellProperty)
                        {
                            continue;
                        }
                        switch (reader.NodeType)
                        {
                            case XmlNodeType.Element:
                                continue;
                            case XmlNodeType.EndElement:
                                continue;
                        }
                        continue;
                    case "tblGrid":
                        cellProperty = (reader.NodeType == XmlNodeType.Element);
                        continue;
                }

                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (GetName(reader))
                        {
                            case "tcBorders":
                                if (!cellProperty)
                                    continue;
                                ReadBorder(reader, cell);
                                break;
                            case "tcW":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (GetName(reader))
                                    {
                                        case "w":
                                            if (cellProperty)
                                            {
                                                // tcW w="2880" gives a Width of 144.
                                                cell.Width = ToCoordinate(reader.Value);
                                            }
                                            break;
                                        case "type":
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                break;
                            case "gridSpan":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (GetName(reader))
                                    {
                                        case "val":
                                            // A span is applied only when the cell is not already
                                            // merged, and it keeps the current row merge. For
                                            // example, gridSpan val="3" calls SetMerged with the
                                            // existing MergedRows and 3.
                                            int count = ToInteger(reader.Value);
                                            if (!cell.IsMerged)
                                            {
                                                cell.SetMerged(cell.MergedRows, count);
                                            }

                                            break;
                                        default:
                                            break;
                                    }
                                }
                                break;
                            case "vMerge":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (GetName(reader))
                                    {
                                        case "val":
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                break;
                            case "shd":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (GetName(reader))
                                    {
                                        case "color":
                                            break;
                                        case "fill":
                                            // The shading fill becomes the opaque cell background.
                                            cell.BackFilling = ToRgbColor(reader.Value, 255);
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                break;
                            case "p":
                            case "r":
                            case "pict":
                            case "tbl":
                                // Paragraphs, runs, pictures and nested tables are read by
                                // ReadObject and added without the type filter that ReadParagraph
                                // and ReadSection apply.
                                RtfObject obj = ReadObject(reader, cell);
                                cell.Content.Add(obj);
                                break;
                        }
                        break;
                    case XmlNodeType.EndElement:
                        // The cell ends at the first w:tc end tag; cells of nested tables are
                        // consumed by the nested ReadTable calls.
                        if (GetName(reader).Equals(name))
                        {
                            return cell;
                        }
                        break;
                }
            }

            DocxTest(false);
            return null;
        }

        /// <summary>
        /// Read an object
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="owner"></param>
        /// <returns></returns>
        private RtfObject ReadObject(XmlReader reader, RtfObject owner)
        {
            // Dispatches on the local name of the current start element. Each reader returns with
            // its element consumed; bookmarks are read from attributes only.
            switch (GetName(reader))
            {
                case "p":
                    return this.ReadParagraph(reader, owner);
                case "pict":
                    return this.ReadPicture(reader, owner);
                case "r":
                    return this.ReadText(reader, owner);
                case "tbl":
                    return this.ReadTable(reader, owner);
                case "drawing":
                    return this.ReadDrawingCanvas(reader, owner);
                case "bookmarkStart":
                    // A bookmark start keeps its numeric id and name. The reader is left on the
                    // element's attributes, which the caller's next Read moves past.
                    RtfBookmarkStart bookmarkStart = new RtfBookmarkStart(owner);
                    while (reader.MoveToNextAttribute())
                    {
                        switch (GetName(reader))
                        {
                            case "id":
                                bookmarkStart.Identifier = ToInteger(reader.Value);
                                break;
                            case "name":
                                bookmarkStart.Name = reader.Value;
                                break;
                            default:
                                break;
                        }
                    }

                    return bookmarkStart;
                case "bookmarkEnd":
                    RtfBookmarkEnd bookmarkEnd = new RtfBookmarkEnd(owner);
                    while (reader.MoveToNextAttribute())
                    {
                        switch (GetName(reader))
                        {
                            case "id":
                                bookmarkEnd.Identifier = ToInteger(reader.Value);
                                break;
                            default:
                                break;
                        }
                    }

                    // A bookmark end carries only an id. Its name is looked up from a start with
                    // the same id already present in the owner's content, where the owner is a
                    // paragraph, a section or a collection.
                    if (string.IsNullOrEmpty(bookmarkEnd.Name))
                    {
                        RtfCollection content = null;
                        if (owner is RtfParagraph)
                        {
                            content = ((RtfParagraph)owner).Content;
                        }
                        else if (owner is RtfSection)
                        {
                            content = ((RtfSection)owner).Content;
                        }
                        else if (owner is RtfCollection)
                        {
                            content = (RtfCollection)owner;
                        }

                        if (content != null)
                        {
                            // Only the first match is used. A start placed in another container,
                            // or one not yet added, leaves the end's name empty.
                            foreach (object item in content)
                            {
                                if ((item is RtfBookmarkStart) && ((RtfBookmarkStart)item).Identifier == bookmarkEnd.Identifier)
                                {
                                    bookmarkEnd.Name = ((RtfBookmarkStart)item).Name;
                                    break;
                                }
                            }
                        }
                    }

                    return bookmarkEnd;

                default:
                    // Unknown elements give null, which ReadParagraph and ReadSection drop through
                    // their type checks.
                    return null;
            }
        }

        /// <summary>
        /// Load section
        /// </summary>
        /// <param name="reader"></param>
        private RtfSection ReadSection(XmlReader reader, RtfSection section = null)
        {
            // Read body properies
            int xmlDepth = reader.Depth;
            // LoadDocument passes MainSection here. A new section owned by the main section is
            // made only when none is passed.
            if (section == null)
            {
                section = new RtfSection();
                section.Owner = this._document.MainSection;
            }
            // Page size, margins and columns are applied only after a w:sectPr start tag has been
            // seen. The flag is never cleared, so later settings in the same body also apply.
            bool copySectionParams = false;

            int columnCount = 0;
            RtfBreak rtfBreak;

            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (GetName(reader))
                        {
                            case "body":
                                // A w:body met here must sit at depth 2.
                                DocxTest(reader.Depth == 2);
                                continue;
                            case "sectPr":
                                copySectionParams = true;
                                continue;
                            // A body-level w:br becomes a page, column or line break according to
                            // its type, with textWrapping and unknown types both giving a line
                            // break. A br without a type attribute adds nothing.
                            case "br":
                                rtfBreak = null;
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (GetName(reader))
                                    {
                                        case "type":
                                            switch (reader.Value)
                                            {
                                                case "page":
                                                    rtfBreak = new RtfPageBreak(section);
                                                    break;
                                                case "column":
                                                    rtfBreak = new RtfColumnBreak(section);
                                                    break;
                                                case "textWrapping":
                                                default:
                                                    rtfBreak = new RtfLineBreak(section);
                                                    break;
                                            }
                                            break;
                                        case "clear":
                                            break;
                                        default:
                                            break;
                                    }
                                }

                                if (rtfBreak != null)
                                {
                                    section.Add(rtfBreak);
                                }
                                break;
                            case "pgSz":
                                if (!copySectionParams)
                                    continue;
                                SizeF size = SizeF.Empty;
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (GetName(reader))
                                    {
                                        case "w":
                                            // Page width and height go through ToCoordinate, so
                                            // w="12240" gives 612 and h="15840" gives 792.
                                            size.Width = ToCoordinate(reader.Value);
                                            break;
                                        case "h":
                                            size.Height = ToCoordinate(reader.Value);
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                section.PageSize = size;
                                break;
                            case "pgMar":
                                if (!copySectionParams)
                                    continue;

                                SizeF margin = SizeF.Empty;
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (GetName(reader))
                                    {
                                        case "top":
                                            // Margins and header and footer distances are
                                            // converted the same way, so top="1440" gives 72.
                                            section.TopMargin = ToCoordinate(reader.Value);
                                            break;
                                        case "right":
                                            section.RightMargin = ToCoordinate(reader.Value);
                                            break;
                                        case "bottom":
                                            section.BottomMargin = ToCoordinate(reader.Value);
                                            break;
                                        case "left":
                                            section.LeftMargin = ToCoordinate(reader.Value);
                                            break;
                                        case "header":
                                            section.HeaderY = ToCoordinate(reader.Value);
                                            break;
                                        case "footer":
                                            section.FooterY = ToCoordinate(reader.Value);
                                            break;
                                        case "gutter":
                                        default:
                                            break;
                                    }
                                }
                                if (!margin.IsEmpty)
                                    section.PageSize = margin;
                                break;

                            case "cols":
                                if (!copySectionParams)
                                    continue;
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (GetName(reader))
                                    {
                                        // The count from w:cols is the limit checked for each
                                        // w:col that follows it.
                                        case "num":
                                            columnCount = ToInteger(reader.Value);
                                            break;
                                        case "space":
                                            section.ColumnsX = ToCoordinate(reader.Value);
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                break;
                            case "col":
                                if (!copySectionParams)
                                    continue;
                                RtfColumn column = new RtfColumn();
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (GetName(reader))
                                    {
                                        case "w":
                                            column.WidthInternal = ToCoordinate(reader.Value);
                                            break;
                                        case "space":
                                            column.RightSpacing = ToCoordinate(reader.Value);
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                // The check compares the columns already in the section with the
                                // count read from w:cols. With num="2" and two columns present, a
                                // third col throws FormatException, and so does a col met before
                                // any w:cols.
                                DocxTest(section.Columns.Count < columnCount);
                                section.Columns.Add(column);
                                break;
                            default:
                                // Everything else goes to ReadObject. Only results implementing
                                // IDocumentContent are added; null results and other types are
                                // dropped.
                                RtfObject obj = ReadObject(reader, section);
                                if (obj is IDocumentContent)
                                {
                                    section.Content.Add(obj);
                                }

                                continue;
                        }
                        break;
                    case XmlNodeType.EndElement:
                        // The body's end tag ends the section.
                        if (reader.Depth <= xmlDepth)
                        {
                            return section;
                        }
                        break;
                }
            }
            // If input ends without the body end tag, what was read so far is still returned.
            return section;
        }

        /// <summary>
        /// Read ignoring xml
        /// </summary>
        private void ReadIgnored(XmlReader reader)
        {
            // Skips the current element's subtree by reading to the first end tag at its depth or
            // above, leaving the reader on that end tag.
            int xmlDeep = reader.Depth;
            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.EndElement:
                        if (reader.Depth <= xmlDeep)
                        {
                            return;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Load picture
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="reader"></param>
        private RtfObject ReadPicture(XmlReader reader, RtfObject owner)
        {
            // Depth of w:pict; the picture or canvas is returned at its end tag.
            int xmlDepth = reader.Depth;

            string name = string.Empty;
            // Every VML shape read here is collected into this canvas.
            RtfDrawingCanvas canvas = new RtfDrawingCanvas(owner);
            bool formulaProperty = false;
            bool handleProperty = false;
            bool xmlTextBox = false;
            ShapeType shapeType = ShapeType.None;
            Color backColor = Color.FromArgb(0, 0, 0, 0);
            string styleName = string.Empty;
            CultureInfo statedCulture = _document.CurrentCulture;
            Color defaultBackgroundColor = Color.FromArgb(0, 255, 255, 255);
            Color defaultForeColor = Color.FromArgb(255, 0, 0, 0);
            // The filled flag of the latest v:shapetype, carried into each v:shape built after it.
            bool shapeFilled = false;

            SizeF pageSize = _document.PageSize;

            RtfShape drawingobject = null;
            
            while (reader.Read())
            {
                // Container tags set state for start tags and clear it for end tags, and are then
                // skipped. formulas and handles gate the f and h elements, and txbxContent gates
                // paragraphs inside a text box.
                switch (GetName(reader, "v", "w"))
                {
                    case "formulas":
                        {
                            formulaProperty = (reader.NodeType == XmlNodeType.Element);
                        }
                        continue;
                    case "handles":
                        {
                            handleProperty = (reader.NodeType == XmlNodeType.Element);
                        }
                        continue;
                    case "txbxContent":
                        {
                            xmlTextBox = (reader.NodeType == XmlNodeType.Element);
                        }
                        continue;
                }

                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        // Remaining start tags are matched with the v, o or w prefix stripped.
                        switch (GetName(reader, "v", "o", "w"))
                        {
                            case "group":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "id":
                                            if (reader.Value.Length > 8)
                                                canvas.Id = ToInteger(reader.Value.Substring(8), 16);
                                            break;
                                        case "style":
                                            // The style attribute is a semicolon list of
                                            // name:value pairs. Pairs without a colon are skipped,
                                            // and anything after a second colon is ignored.
                                            string[] styleValues = reader.Value.Split(new char[] { ';' });
                                            for (int i = 0; i < styleValues.Length; i++)
                                            {
                                                string members = styleValues[i];
                                                string[] attributeArr = members.Split(new char[] { ':' });

                                                if (attributeArr.Length >= 2)
                                                {
                                                    switch (attributeArr[0].Trim().ToLower())
                                                    {
                                                        case "position":
                                                            break;
                                                        case "margin-left":
                                                            // Offsets go through ToCoordinate, so
                                                            // margin-left:36pt gives 36. Width and height are
                                                            // added to the current Left or Top, so they must
                                                            // follow margin-left and margin-top in the list.
                                                            canvas.Left = ToCoordinate(attributeArr[1]);
                                                            break;
                                                        case "margin-top":
                                                            canvas.Top = ToCoordinate(attributeArr[1]);
                                                            break;
                                                        case "width":
                                                            canvas.Right = canvas.Left + ToCoordinate(attributeArr[1]);
                                                            break;
                                                        case "height":
                                                            canvas.Bottom = canvas.Top + ToCoordinate(attributeArr[1]);
                                                            break;
                                                        case "z-index":
                                                            break;
                                                        case "mso-position-horizontal-relative":
                                                            // Horizontal anchoring: margin, page and paragraph
                                                            // map directly, while column and any unknown value
                                                            // give Column.
                                                            switch (attributeArr[1].Trim().ToLower())
                                                            {
                                                                case "margin": canvas.HorizontalPositionRelation = RtfCanvasRelationEnum.Margin; break;
                                                                case "page": canvas.HorizontalPositionRelation = RtfCanvasRelationEnum.Page; break;
                                                                case "paragraph": canvas.HorizontalPositionRelation = RtfCanvasRelationEnum.Para; break;
                                                                case "column":
                                                                default: canvas.HorizontalPositionRelation = RtfCanvasRelationEnum.Column; break;
                                                            }
                                                            break;
                                                        case "mso-position-vertical-relative":
                                                            // Vertical anchoring: margin, page and column map
                                                            // directly, while paragraph, line and any unknown
                                                            // value give Para.
                                                            switch (attributeArr[1].Trim().ToLower())
                                                            {
                                                                case "margin": canvas.VerticalPositionRelation = RtfCanvasRelationEnum.Margin; break;
                                                                case "page": canvas.VerticalPositionRelation = RtfCanvasRelationEnum.Page; break;
                                                                case "column": canvas.VerticalPositionRelation = RtfCanvasRelationEnum.Column; break;
                                                                case "paragraph":
                                                                case "line":
                                                                default: canvas.VerticalPositionRelation = RtfCanvasRelationEnum.Para; break;
                                                            }
                                                            break;
                                                        default:
                                                            break;
                                                    }
                                                }
                                            }
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                break;
                            case "lock":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "ext":
                                        case "rotation":
                                        case "aspectratio":
                                        case "position":
                                        default:
                                            break;
                                    }
                                }
                                break;
                            case "shapetype":
                                // A shape type sets defaults for the shapes after it. The decimal
                                // number from the ninth character of its id, or its o:spt number,
                                // becomes shapeType, and filled is recorded as well.
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (GetName(reader, "o"))
                                    {
                                        case "id":
                                            if (reader.Value.Length > 8)
                                                shapeType = (ShapeType)(ToInteger(reader.Value.Substring(8)));
                                            break;
                                        case "spt":
                                            ShapeType newType = (ShapeType)ToInteger(reader.Value);
                                            if (newType != shapeType)
                                                shapeType = newType;
                                            break;
                                        case "preferrelative":
                                            reader.Value.ToLower().Equals("t");
                                            break;
                                        case "path":
                                        case "adj":
                                            break;
                                        case "filled":
                                            // filled="t" is the only value that sets filling; any
                                            // other value clears it.
                                            shapeFilled = (reader.Value.ToLower().Equals("t"));
                                            break;
                                        case "stroked":
                                            reader.Value.ToLower().Equals("t");
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                break;
                            case "shape":
                                // Each v:shape starts from the latest shapetype's type and filled
                                // flag, and its own attributes may override both.
                                drawingobject = new RtfShape(canvas, shapeType);
                                drawingobject.IsFilled = shapeFilled;
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "id":
                                            // The decimal number from the ninth character on
                                            // becomes the shape id.
                                            if (reader.Value.Length > 8)
                                                drawingobject.Id = ToInteger(reader.Value.Substring(8));
                                            break;
                                        case "type":
                                            // The type reference is read as a decimal number from
                                            // the tenth character on, so "#abcdefgh75" gives type
                                            // 75.
                                            drawingobject.ShapeType = (ShapeType)ToInteger(reader.Value.Substring(9));
                                            break;
                                        case "style":
                                            string[] styleValues = reader.Value.Split(new char[] { ';' });
                                            for (int i = 0; i < styleValues.Length; i++)
                                            {
                                                string members = styleValues[i];
                                                string[] attributeArr = members.Split(new char[] { ':' });
                                                if (attributeArr.Length >= 2)
                                                {
                                                    switch (attributeArr[0].Trim().ToLower())
                                                    {
                                                        case "position":
                                                            break;
                                                        case "left":
                                                            // Shape geometry comes from the left, top, width and
                                                            // height entries of the style, each converted by
                                                            // ToCoordinate.
                                                            drawingobject.Left = ToCoordinate(attributeArr[1]);
                                                            break;
                                                        case "top":
                                                            drawingobject.Top = ToCoordinate(attributeArr[1]);
                                                            break;
                                                        case "width":
                                                            drawingobject.Width = ToCoordinate(attributeArr[1]);
                                                            break;
                                                        case "height":
                                                            drawingobject.Height = ToCoordinate(attributeArr[1]);
                                                            break;
                                                        case "flip":
                                                            // flip:x or flip:y sets the matching flip; other
                                                            // values leave both flags as they are.
                                                            switch (attributeArr[1].Trim().ToLower())
                                                            {
                                                                case "x":
                                                                    drawingobject.IsFlipHorizontal = true;
                                                                    break;
                                                                case "y":
                                                                    drawingobject.IsFlipVertical = true;
                                                                    break;
                                                                default:
                                                                    break;
                                                            }
                                                            break;
                                                        case "mso-wrap-style":
                                                            // Wrapping is on unless mso-wrap-style is none.
                                                            drawingobject.IsWrapText = !attributeArr[1].Trim().ToLower().Equals("none");
                                                            break;
                                                        default:
                                                            break;
                                                    }
                                                }
                                            }
                                            break;
                                        case "filled":
                                            drawingobject.IsFill = reader.Value.ToLower().Equals("t");
                                            break;
                                        case "fillcolor":
                                            // Fill and stroke colors accept the names known to
                                            // ToNamedColor or a #RRGGBB value.
                                            drawingobject.FillColor = ToNamedColor(reader.Value);
                                            break;
                                        case "path":
                                            // A path attribute resets the shape type to None, even
                                            // after a type attribute has set one.
                                            drawingobject.ShapeType = ShapeType.None;
                                            int size = 0;
                                            Stack<int> queuePosition = new Stack<int>();
                                            List<Point> points = new List<Point>();
                                            List<int> operators = new List<int>();
                                            StringBuilder builder = new StringBuilder();
                                            string values = reader.Value.Trim();

                                            for (int i = 0; i < values.Length; i++)
                                            {
                                                char ch = values[i];
                                                if (Char.IsDigit(ch))
                                                {
                                                    builder.Append(ch);
                                                    continue;
                                                }

                                                int value;
                                                if (!Int32.TryParse(builder.ToString(), out value))
                                                    value = 0;

                                                queuePosition.Push(value);

                                                if (size > 0 && queuePosition.Count == size * 2)
                                                {
                                                    operators.Add(size);
                                                    for (int j = 0; j < size; j++)
                                                    {
                                                        int y = queuePosition.Pop();
                                                        int x = queuePosition.Pop();
                                                        points.Add(new Point(x, y));
                                                    }
                                                    size = 0;
                                                }

                                                switch (ch)
                                                {
                                                    case 'm':
                                                        operators.Add(PathMoveTo);
                                                        size = 1;
                                                        queuePosition.Clear();
                                                        break;
                                                    case 'l':
                                                        operators.Add(PathLineTo);
                                                        size = 1;
                                                        break;
                                                    case 'c':
                                                        operators.Add(PathCurveTo);
                                                        size = 3;
                                                        break;
                                                    case 'e':
                                                        operators.Add(PathEnd);
                                                        break;
                                                    case 'x':
                                                        operators.Add(PathClose);
                                                        break;
                                                    case ',':
                                                    case 'd':
                                                    default:
                                                        break;
                                                }

                                            }
                                            break;
                                        case "strokecolor":
                                            drawingobject.LineColor = ToNamedColor(reader.Value);
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                break;
                            case "f":
                                // Formula elements are looked at only inside v:formulas.
                                if (!formulaProperty)
                                    continue;
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "eqn":
                                            break;
                                        default:
                                            break;

                                    }
                                }
                                break;
                            case "path":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (GetName(reader, "o"))
                                    {
                                        case "extrusionok":
                                        case "gradientshapeok":
                                            break;
                                        case "connecttype":
                                            reader.Value.ToLower();
                                            break;
                                        case "connectlocs":
                                        case "arrowok":
                                        default:
                                            break;
                                    }
                                }
                                break;
                            case "h":
                                if (!handleProperty)
                                    continue;
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (GetName(reader, "v"))
                                    {
                                        case "position":
                                            break;
                                        case "polar":
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                break;
                            // Image data is loaded through the main-part relationships and
                            // attached to the open shape, so it must appear inside a v:shape. The
                            // RtfPicture is built with the owner passed to ReadPicture, not with
                            // the canvas.
                            case "imagedata":
                                {
                                    string id = string.Empty;
                                    string title = string.Empty;
                                    while (reader.MoveToNextAttribute())
                                    {
                                        // The relationship id comes from r:id, and o:title becomes
                                        // the picture title.
                                        switch (GetName(reader, "r", "o"))
                                        {
                                            case "id":
                                                id = reader.Value ;
                                                break;
                                            case "title":
                                                title = reader.Value;
                                                break;
                                            default:
                                                break;
                                        }
                                    }

                                    if (!string.IsNullOrEmpty(id))
                                    {
                                        Image image = this.LoadImage(id);
                                        RtfPicture imageCanvas = new RtfPicture(owner, image);
                                        imageCanvas.Title = title;
                                        drawingobject.Picture = imageCanvas;
                                    }
                                }
                                break;
                            case "textbox":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        default:
                                        case "inset":
                                            break;
                                    }
                                }
                                break;
                            case "p":
                                {
                                    // Paragraphs count only inside w:txbxContent, and only when
                                    // the shape's DrawingShape is a TextBoxShape. The paragraph's
                                    // content is added to the text box, and the paragraph itself
                                    // is dropped.
                                    if (xmlTextBox)
                                    {
                                        TextBoxShape textBoxShape = drawingobject.DrawingShape as TextBoxShape;
                                        if (textBoxShape == null) continue;
                                        RtfParagraph paragraphTextBox = this.ReadParagraph(reader, drawingobject) as RtfParagraph;
                                        if (paragraphTextBox == null) continue;
                                        foreach (RtfObject item in paragraphTextBox.Content)
                                        {
                                            textBoxShape.Content.Add(item);
                                        }
                                    }
                                    else
                                    {
                                        continue;
                                    }
                                }
                                break;
                        }
                        break;
                    case XmlNodeType.EndElement:
                        // The pict ends at its end tag. A canvas holding exactly one shape with a
                        // picture returns that picture, sized from the shape's style width and
                        // height; otherwise the whole canvas is returned.
                        if (reader.Depth <= xmlDepth)
                        {
                            if (canvas.Shapes.Count == 1 && canvas.Shapes[0].Picture != null)
                            {
                                RtfPicture picture = canvas.Shapes[0].Picture;
                                picture.Width = canvas.Shapes[0].Width;
                                picture.Height = canvas.Shapes[0].Height;
                                return picture;
                            }
                            else
                            {
                                return canvas;
                            }
                        }
                        // A shape joins the canvas at its v:shape end tag, and drawingobject is
                        // cleared for the next shape.
                        switch (GetName(reader, "v"))
                        {
                            case "shape":
                                canvas.Shapes.Add(drawingobject);
                                drawingobject = null;
                                break;
                        }
                        break;
                }
            }

            // Input ended inside the pict.
            DocxTest(false);
            return null;
        }

        /// <summary>
        /// Load drawing canvas
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="reader"></param>
        private RtfDrawingCanvas ReadDrawingCanvas(XmlReader reader, RtfObject owner)
        {
            // Depth of the starting element, w:drawing or mc:AlternateContent; the canvas is
            // returned at its end tag.
            int xmlDepth = reader.Depth;

            string name = string.Empty;
            float right = -1;
            float bottom = -1;
            string styleName = string.Empty;
            RtfDrawingCanvas canvas = new RtfDrawingCanvas(owner);
            bool positionVerticalProperty = false;
            bool positionHorizontalProperty = false;
            // Qualified name of the starting element, compared with deeper end tags below.
            string tagName = reader.Name;
            bool isTransformProperty = false;
            bool isUridProperty = false;
            Color backColor = Color.FromArgb(0, 0, 0, 0);
            styleName = string.Empty;
            CultureInfo statedCulture = _document.CurrentCulture;
            Color defaultBackgroundColor = Color.FromArgb(0, 255, 255, 255);
            Color defaultForeColor = Color.FromArgb(255, 0, 0, 0);

            SizeF pageSize = _document.PageSize;

            RtfShape drawingobject = null;

            while (reader.Read())
            {
                // Container tags are matched first for start and end tags alike, with their
                // prefixes stripped. positionH, positionV and xfrm fall through to the next
                // switch; the other containers are skipped.
                switch (GetName(reader, "mc", "a", "w", "wp", "wpc", "wps"))
                {
                    case "positionH":
                        // positionHorizontalProperty is true between the wp:positionH start and
                        // end tags, so a posOffset inside it is read as horizontal.
                        positionHorizontalProperty = (reader.NodeType == XmlNodeType.Element);
                        break;
                    case "positionV":
                        positionVerticalProperty = (reader.NodeType == XmlNodeType.Element);
                        break;
                    case "cNvGraphicFramePr":
                        switch (reader.NodeType)
                        {
                            case XmlNodeType.Element:
                                continue;
                            case XmlNodeType.EndElement:
                                continue;
                        }
                        continue;
                    case "xfrm":
                        isTransformProperty = (reader.NodeType == XmlNodeType.Element);
                        break;
                    case "extLst":
                        isTransformProperty = (reader.NodeType == XmlNodeType.Element);
                        continue;
                    case "solidFill":
                        switch (reader.NodeType)
                        {
                            case XmlNodeType.Element:
                                continue;
                            case XmlNodeType.EndElement:
                                continue;
                        }
                        continue;
                    case "bg":
                        switch (reader.NodeType)
                        {
                            case XmlNodeType.Element:
                                continue;
                            case XmlNodeType.EndElement:
                                continue;
                        }
                        continue;
                    case "whole":
                        switch (reader.NodeType)
                        {
                            case XmlNodeType.Element:
                                continue;
                            case XmlNodeType.EndElement:
                                continue;
                        }
                        continue;
                    case "ln":
                        switch (reader.NodeType)
                        {
                            case XmlNodeType.Element:
                                continue;
                            case XmlNodeType.EndElement:
                                continue;
                        }
                        continue;
                }

                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (GetName(reader, "mc", "a", "a14", "w", "wp", "wpc", "wps", "wp14"))
                        {
                            case "Choice":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "Requires":
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                break;
                            case "drawing":
                                continue;
                            case "anchor":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "distT":
                                            break;
                                        case "distB":
                                            break;
                                        case "distL":
                                            break;
                                        case "distR":
                                            break;
                                        case "simplePos":
                                            break;
                                        case "relativeHeight":
                                            break;
                                        case "behindDoc":
                                            break;
                                        case "locked":
                                            break;
                                        case "layoutInCell":
                                            break;
                                        case "allowOverlap":
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                break;
                            case "simplePos":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "x":
                                            // simplePos coordinates are divided by 12600, so
                                            // x="1260000" gives a Left of 100.
                                            int positionx = ToInteger(reader.Value);
                                            canvas.Left = positionx / 12600.0f;
                                            break;
                                        case "y":
                                            int positiony = ToInteger(reader.Value);
                                            canvas.Top = positiony / 12600.0f;
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                break;
                            case "positionH":
                                // The flag is set again for the start tag, and relativeFrom is
                                // read: character maps to Para, and unknown values keep the
                                // previous relation.
                                positionHorizontalProperty = (reader.NodeType == XmlNodeType.Element);
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "relativeFrom":
                                            switch (reader.Value.ToLower())
                                            {
                                                case "margin":
                                                    canvas.HorizontalPositionRelation = RtfCanvasRelationEnum.Margin;
                                                    break;
                                                case "page":
                                                    canvas.HorizontalPositionRelation = RtfCanvasRelationEnum.Page;
                                                    break;
                                                case "character":
                                                    canvas.HorizontalPositionRelation = RtfCanvasRelationEnum.Para;
                                                    break;
                                                case "column":
                                                    canvas.HorizontalPositionRelation = RtfCanvasRelationEnum.Column;
                                                    break;
                                                default:
                                                    break;
                                            }
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                continue;
                            case "positionV":
                                // Vertical relation: paragraph and line map to Para, and unknown
                                // values keep the previous relation.
                                positionVerticalProperty = (reader.NodeType == XmlNodeType.Element);
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "relativeFrom":
                                            switch (reader.Value.ToLower())
                                            {
                                                case "margin":
                                                    canvas.VerticalPositionRelation = RtfCanvasRelationEnum.Margin;
                                                    break;
                                                case "page":
                                                    canvas.VerticalPositionRelation = RtfCanvasRelationEnum.Page;
                                                    break;
                                                case "paragraph":
                                                case "line":
                                                    canvas.VerticalPositionRelation = RtfCanvasRelationEnum.Para;
                                                    break;
                                                default:
                                                    break;
                                            }
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                continue;
                            case "posOffset":
                                // posOffset holds its number as text, so one Read moves onto that
                                // text node before parsing; 1260000 gives 100. The offset is
                                // horizontal inside positionH and vertical inside positionV, with
                                // horizontal tested first.
                                if (positionHorizontalProperty)
                                {
                                    reader.Read();
                                    int positionx = ToInteger(reader.Value);
                                    canvas.HorizontalPosition = positionx / 12600.0f;
                                }
                                else if (positionVerticalProperty)
                                {
                                    reader.Read();
                                    int positiony = ToInteger(reader.Value);
                                    canvas.VerticalPosition = positiony / 12600.0f;
                                }
                                break;
                            case "extent":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "cx":
                                            // The extent sizes the canvas from its current Left
                                            // and Top: cx="2520000" gives a width of 200, so Right
                                            // becomes Left + 200. Left and Top must already be set
                                            // for the sums to include them.
                                            right = ToInteger(reader.Value) / 12600.0f;
                                            canvas.Right = canvas.Left + right;
                                            break;
                                        case "cy":
                                            bottom = ToInteger(reader.Value) / 12600.0f;
                                            canvas.Bottom = canvas.Top + bottom;
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                break;
                            case "effectExtent":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "l":
                                        case "t":
                                        case "r":
                                        case "b":
                                        default:
                                            break;
                                    }
                                }
                                break;
                            case "wrapNone":
                                break;
                            case "docPr":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "id":
                                            // docPr supplies the canvas id and name.
                                            canvas.Id = ToInteger(reader.Value);
                                            break;
                                        case "name":
                                            canvas.Name = reader.Value;
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                break;
                            case "graphicFrameLocks":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "noChangeAspect":
                                        case "noMove":
                                        case "noResize":
                                        default:
                                            break;
                                    }
                                }
                                break;
                            case "graphic":
                                // graphic, graphicData and the canvas wrapper are passed over, and
                                // their children are read by this loop.
                                continue;
                            case "graphicData":
                                continue;
                            case "wpc":
                                continue;
                            // The first wsp shape whose rectangle starts at 0,0, read while the
                            // canvas has no shapes yet, is also held in drawingobject and added to
                            // Shapes. Every later shape is added wherever it sits. A null result
                            // from ReadDrawingShape is skipped.
                            case "wsp":
                                RtfShape shape = ReadDrawingShape(reader, canvas);
                                if (shape == null)
                                    continue;
                                if (canvas.Shapes.Count == 0 && drawingobject == null)
                                {
                                    RectangleF rectangle = shape.Rectangle;
                                    if (rectangle.X == 0 && rectangle.Y == 0)
                                    {
                                        drawingobject = shape;
                                        canvas.Shapes.Add(shape);
                                        continue;
                                    }
                                }
                                canvas.Shapes.Add(shape);
                                continue;
                            case "cNvPr":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "id":
                                            int drawingID = ToInteger(reader.Value);
                                            break;
                                        case "name":
                                            string drawingName = reader.Value;
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                break;
                            case "cNvSpPr":
                                switch (reader.NodeType)
                                {
                                    case XmlNodeType.Element:
                                        continue;
                                    case XmlNodeType.Attribute:
                                        break;
                                }
                                break;
                            case "spLocks":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "noChangeArrowheads":
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                break;
                            case "spPr":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                    default:
                                        break;
                                    }
                                }
                                break;
                            case "off":
                                if (!isTransformProperty)
                                    continue;
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "x":
                                        case "ó":
                                        default:
                                            break;
                                    }
                                }
                                break;
                            case "ext":
                                if (isTransformProperty)
                                {
                                    while (reader.MoveToNextAttribute())
                                    {
                                        switch (reader.Name)
                                        {
                                            case "cx":
                                                float width = ToInteger(reader.Value) / 12600.0f;
                                                break;
                                            case "cy":
                                                float height = ToInteger(reader.Value) / 12600.0f;
                                                break;
                                            default:
                                                break;
                                        }
                                    }
                                }
                                else if (isUridProperty)
                                {
                                    while (reader.MoveToNextAttribute())
                                    {
                                        switch (reader.Name)
                                        {
                                            case "uri":
                                                break;
                                            default:
                                                break;
                                        }
                                    }
                                }
                                break;
                            case "srgbClr":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "val":
                                            ToRgbColor(reader.Value, 255);
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                break;
                            case "noFill":
                                break;
                            case "hiddenLine":
                                continue;
                            case "round":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        default:
                                            break;
                                    }
                                }
                                break;
                            case "Fallback":
                                {
                                    // The Fallback branch of mc:AlternateContent is skipped as a
                                    // whole, so only the Choice branch contributes shapes.
                                    ReadIgnored(reader);
                                }
                                break;
                            default:
                                // Unrecognised start tags are passed over, but their children are
                                // still visited.
                                continue;
                        }
                        break;
                    case XmlNodeType.EndElement:
                        // The end tag at the starting depth or above returns the built canvas.
                        if (reader.Depth <= xmlDepth)
                        {
                            return canvas;
                        }

                        // A deeper end tag with the same qualified name as the starting element
                        // returns null instead of the canvas.
                        if (reader.Name.Equals(tagName))
                        {
                            return null;
                        }
                        break;
                }
            }

            // Input ended inside the drawing.
            DocxTest(false);
            return null;
        }

        /// <summary>
        /// Load drawing shape
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="reader"></param>
        private RtfShape ReadDrawingShape(XmlReader reader, RtfObject owner)
        {
            // Depth of the wps:wsp element; the shape is returned at its end tag.
            int xmlDepth = reader.Depth;

            RtfShape shape = new RtfShape(owner);
            // Line width starts at zero and stays there unless an a:ln w attribute is read.
            shape.LineWidth = 0;
            string name = string.Empty;
            string styleName = string.Empty;
            bool isTextBoxShape = false;

            bool shapeProperty = false;
            bool completeLocation = false;
            bool isTextBoxProperty = false;
            bool isTextBox = false;
            bool isBodyProperty = false;
            bool xmlTextBox = false;                       // TextBox
            // Index of the next point slot to fill in the latest path command.
            int legacyLinePath = 0;
            List<PathItem> legacyPaths = new List<PathItem>();
            Dictionary<string, string> wordProcessingFormulasProperty = new Dictionary<string, string>();

            while (reader.Read())
            {
                // Container tags are matched first, for start and end tags alike, with the a, w,
                // wp, wps and wne prefixes stripped. They set the flags that gate the element
                // cases further down.
                switch (GetName(reader, "a", "w", "wp", "wps", "wne"))
                {
                    case "cNvSpPr":
                        switch (reader.NodeType)
                        {
                            case XmlNodeType.Element:
                            default:
                                break;
                        }
                        break;
                    case "spPr":
                        shapeProperty = (reader.NodeType == XmlNodeType.Element);
                        // At the end of spPr, the shape type is inferred from the name read
                        // earlier in cNvPr, which comes before spPr. "Oval 3" gives Ellipse and
                        // "Text Box 5" gives TextBox, while names without a known prefix keep the
                        // current type.
                        if (!shapeProperty)
                        {
                            if (name.StartsWith("Line "))
                            {
                                shape.ShapeType = ShapeType.Line;
                            }
                            else if (name.StartsWith("Rectangle "))
                            {
                                shape.ShapeType = ShapeType.Rectangle;
                            }
                            else if (name.StartsWith("Oval "))
                            {
                                shape.ShapeType = ShapeType.Ellipse;
                            }
                            else if (name.StartsWith("Arc "))
                            {
                                shape.ShapeType = ShapeType.Arc;
                            }
                            else if (name.StartsWith("Text Box "))
                            {
                                shape.ShapeType = ShapeType.TextBox;
                            }
                            continue;
                        }
                        break;
                    case "xfrm":
                        break;
                    case "extLst":
                        continue;
                    case "avLst":
                        continue;
                    case "gdLst":
                        continue;
                    case "solidFill":
                        switch (reader.NodeType)
                        {
                            case XmlNodeType.Element:
                                continue;
                            case XmlNodeType.EndElement:
                                continue;
                        }
                        continue;
                    case "style":
                        // Skip leaves the reader on the node after the wps:style element. break
                        // then lets the next switch handle that node in this same pass instead of
                        // reading past it.
                        reader.Skip();
                        break;
                    case "ln":
                        {
                            // completeLocation is true inside a:ln, where colors read are line
                            // colors rather than fills. The line width is taken as the raw w
                            // number, and cmpd sets the compound line style.
                            completeLocation = (reader.NodeType == XmlNodeType.Element);
                            if (!completeLocation) continue;

                            while (reader.MoveToNextAttribute())
                            {
                                switch (reader.Name)
                                {
                                    case "w":
                                        {
                                            shape.LineWidth = ToInteger(reader.Value);
                                        }
                                        break;
                                    case "cmpd":
                                        {
                                            shape.DrawingShape.LineStyle = GetShapeLineStyle(reader.Value);
                                        }
                                        break;
                                    default:
                                        continue;
                                }
                            }
                        }
                        continue;
                    case "cxnLst":
                        // cxnLst opens the list that gates the pos and rect elements, and pathLst
                        // opens the list that gates pt elements.
                        isTextBoxProperty = (reader.NodeType == XmlNodeType.Element);
                        continue;
                    case "pathLst":
                        isTextBox = (reader.NodeType == XmlNodeType.Element);
                        continue;
                    case "txbx":
                        // txbx, or a cNvSpPr with txBox="1", marks a text box. Paragraphs count
                        // only inside a txbxContent opened while that mark is set.
                        xmlTextBox = (reader.NodeType == XmlNodeType.Element);
                        continue;
                    case "txbxContent":
                        {
                            isTextBoxShape = xmlTextBox && (reader.NodeType == XmlNodeType.Element);
                        }
                        continue;
                }

                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (GetName(reader, "a", "a14", "w", "wp", "wps", "wne"))
                        {
                            case "avLst":
                                continue;
                            case "cNvPr":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "id":
                                            int shapeID = ToInteger(reader.Value);
                                            shape.Id = shapeID;
                                            break;
                                        case "name":
                                            // The name is kept for the shape type inference at the
                                            // end of spPr.
                                            name = reader.Value;
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                break;
                            case "cNvSpPr":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "txBox":
                                            xmlTextBox = ToInteger(reader.Value) == 1;
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                break;
                            case "spLocks":
                                {
                                    while (reader.MoveToNextAttribute())
                                    {
                                        switch (reader.Name)
                                        {
                                            case "noChangeArrowheads":
                                                break;
                                            default:
                                                break;
                                        }
                                    }
                                }
                                break;
                            case "spPr":
                                {
                                    while (reader.MoveToNextAttribute())
                                    {
                                        switch (reader.Name)
                                        {
                                            case "bwMode":
                                                break;
                                            default:
                                                break;
                                        }
                                    }
                                }
                                break;
                            case "xfrm":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "flipH":
                                        case "flipV":
                                        default:
                                            break;
                                    }
                                }
                                break;
                            case "off":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "x":
                                            // Offsets are divided by 12700, so x="127000" gives a
                                            // Left of 10.
                                            int x = ToInteger(reader.Value);
                                            shape.Left = x / 12700.0f;
                                            break;
                                        case "y":
                                            int y = ToInteger(reader.Value);
                                            shape.Top = y / 12700.0f;
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                break;
                            case "ext":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "cx":
                                            // Extents add to the current Left and Top, so off must
                                            // come before ext. An off x="127000" followed by
                                            // cx="254000" gives Left 10 and Right 30.
                                            int width = ToInteger(reader.Value);
                                            shape.Right = shape.Left + width / 12700.0f;
                                            break;
                                        case "cy":
                                            int height = ToInteger(reader.Value);
                                            shape.Bottom = shape.Top + height / 12700.0f;
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                break;
                            case "gd":
                                {
                                    string gd = string.Empty;
                                    // A guide formula is stored only when its name attribute was
                                    // read first and the name is new.
                                    while (reader.MoveToNextAttribute())
                                    {
                                        switch (reader.Name)
                                        {
                                            case "name":
                                                gd = reader.Value;
                                                break;
                                            case "fmla":
                                                if (!string.IsNullOrEmpty(gd) && !wordProcessingFormulasProperty.ContainsKey(gd))
                                                {
                                                    wordProcessingFormulasProperty.Add(gd, reader.Value);
                                                }
                                                break;
                                            default:
                                                continue;
                                        }
                                    }
                                }
                                continue;
                            case "cxn":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "ang":
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                break;
                            case "pos":
                                {
                                    if (!isTextBoxProperty) continue;
                                    while (reader.MoveToNextAttribute())
                                    {
                                        switch (reader.Name)
                                        {
                                            case "x":
                                            case "y":
                                                break;
                                            default:
                                                continue;
                                        }
                                    }
                                }
                                continue;
                            case "rect":
                                {
                                    if (!isTextBoxProperty) continue;
                                    while (reader.MoveToNextAttribute())
                                    {
                                        switch (reader.Name)
                                        {
                                            case "l":
                                            case "t":
                                            case "r":
                                            case "b":
                                                break;
                                            default:
                                                continue;
                                        }
                                    }
                                }
                                continue;
                            case "path":
                                {
                                    while (reader.MoveToNextAttribute())
                                    {
                                        switch (reader.Name)
                                        {
                                            case "w":
                                                {
                                                    int pathWidth = ToInteger(reader.Value);
                                                }
                                                break;
                                            case "h":
                                                {
                                                    int pathHeight = ToInteger(reader.Value);
                                                }
                                                break;
                                            default:
                                                continue;
                                        }
                                    }
                                }
                                break;
                            case "moveTo":
                                {
                                    // Each path command gets a fixed number of point slots, one or
                                    // three. The pt elements that follow fill them in order, and
                                    // legacyLinePath restarts at the first slot.
                                    legacyPaths.Add(new PathItem { Cmd = PathMoveTo, Pts = new Point[1] });
                                    legacyLinePath = 0;
                                }
                                continue;
                            case "lnTo":
                                {
                                    legacyPaths.Add(new PathItem { Cmd = PathLineTo, Pts = new Point[1] });
                                    legacyLinePath = 0;
                                }
                                continue;
                            case "cubicBezTo":
                                {
                                    legacyPaths.Add(new PathItem { Cmd = PathCurveTo, Pts = new Point[3] });
                                    legacyLinePath = 0;
                                }
                                continue;
                            case "close":
                                {
                                    legacyPaths.Add(new PathItem { Cmd = PathClose, Pts = new Point[1] });
                                    legacyLinePath = 0;
                                }
                                continue;
                            case "pt":
                                {
                                    int x = 0;
                                    int y = 0;
                                    while (reader.MoveToNextAttribute())
                                    {
                                        switch (reader.Name)
                                        {
                                            case "x":
                                                {
                                                    x = ToInteger(reader.Value);
                                                }
                                                break;
                                            case "y":
                                                {
                                                    y = ToInteger(reader.Value);
                                                }
                                                break;
                                            default:
                                                continue;
                                        }
                                    }

                                    // Points count only inside pathLst and after a command exists;
                                    // points beyond the command's slots are dropped.
                                    if (!isTextBox || legacyPaths.Count <= 0)
                                        continue;

                                    PathItem object1 = legacyPaths[legacyPaths.Count - 1];
                                    if (object1.Pts.Length <= 0 || legacyLinePath >= object1.Pts.Length)
                                        continue;

                                    // Coordinates are stored as read, in path units, without
                                    // scaling.
                                    object1.Pts[legacyLinePath] = new Point(x, y);
                                    legacyLinePath++;
                                }

                                continue;
                            case "srgbClr":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "val":
                                            {
                                                // RGB colors count only as line colors, inside a:ln.
                                                if (completeLocation)
                                                    shape.LineColor = ToRgbColor(reader.Value, 255);
                                            }
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                break;
                            case "schemeClr":
                                {
                                    // Scheme colors inside a:ln become the line color, and
                                    // anywhere else they become the fill color. ReadSchemaColor
                                    // consumes the element.
                                    Color color = this.ReadSchemaColor(reader);
                                    if (completeLocation)
                                    {
                                        shape.LineColor = color;
                                    }
                                    else
                                    {
                                        shape.FillColor = color;
                                    }
                                }
                                continue;
                            case "hiddenLine":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "w":
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                break;
                            case "miter":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "lim":
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                break;
                            case "bodyPr":
                                {
                                    // Marks that body properties were seen, which the spAutoFit,
                                    // noAutofit and prstTxWarp cases require.
                                    isBodyProperty = true;

                                    while (reader.MoveToNextAttribute())
                                    {
                                        switch (reader.Name)
                                        {
                                            case "rot":
                                                // Rotation is stored as the raw number from rot.
                                                shape.Rotation = (float)ToDouble(reader.Value);
                                                break;
                                            case "vert":
                                                switch (reader.Value)
                                                {
                                                    case "horz":
                                                        // Text direction: horz, eaVert and vert270 map to
                                                        // left-to-right, top-to-bottom and bottom-to-top,
                                                        // and other values keep the current flow.
                                                        shape.TextFlow = RtfTextFlowEnum.LeftToRigth;
                                                        break;
                                                    case "eaVert":
                                                        shape.TextFlow = RtfTextFlowEnum.TopToBottom;
                                                        break;
                                                    case "vert270":
                                                        shape.TextFlow = RtfTextFlowEnum.BottomToTop;
                                                        break;
                                                    default:
                                                        break;
                                                }
                                                break;
                                            case "wrap":
                                                // Only square wrapping counts as wrapped; any other
                                                // wrap value turns wrapping off.
                                                shape.IsWrapText = reader.Value.Equals("square");
                                                break;
                                            case "lIns":
                                                // Insets are multiplied by 20, so lIns="91440" gives
                                                // a TextLeft of 1828800.
                                                shape.TextLeft = 20 * ToInteger(reader.Value);
                                                break;
                                            case "tIns":
                                                shape.TextTop = 20 * ToInteger(reader.Value);
                                                break;
                                            case "rIns":
                                                shape.TextRight = 20 * ToInteger(reader.Value);
                                                break;
                                            case "bIns":
                                                shape.TextBottom = 20 * ToInteger(reader.Value);
                                                break;
                                            case "anchor":
                                                // Only a ctr anchor sets IsUseShapeAnchor; any other
                                                // anchor value clears it.
                                                shape.IsUseShapeAnchor = reader.Value.Equals("ctr");
                                                break;
                                            case "anchorCtr":
                                            case "upright":
                                            default:
                                                break;
                                        }
                                    }
                                }
                                continue;
                            case "spAutoFit":
                                if (!isBodyProperty)
                                    continue;
                                shape.IsFitShapeToText = true;
                                continue;
                            case "noAutofit":
                                if (!isBodyProperty)
                                    continue;
                                shape.IsFitShapeToText = false;
                                continue;
                            case "prstTxWarp":
                                if (!isBodyProperty)
                                    continue;
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "prst":
                                            // textNoShape warping turns text wrapping off, and
                                            // other presets leave it as it is.
                                            if (reader.Value.Equals("textNoShape"))
                                                shape.IsWrapText = false;
                                            break;
                                        default:
                                            continue;
                                    }
                                }
                                continue;
                            case "p":
                                {
                                    // A paragraph counts only inside a text box's txbxContent, and
                                    // only when DrawingShape is a TextBoxShape. Its content is
                                    // added to the text box, and the paragraph itself is dropped.
                                    if (!isTextBoxShape) continue;

                                    TextBoxShape textBoxShape = shape.DrawingShape as TextBoxShape;
                                    if (textBoxShape == null) continue;

                                    RtfParagraph paragraphTextBox = this.ReadParagraph(reader, shape) as RtfParagraph;
                                    if (paragraphTextBox == null) continue;

                                    foreach (RtfObject item in paragraphTextBox.Content)
                                    {
                                        textBoxShape.Content.Add(item);
                                    }
                                }
                                continue;
                            case "prstGeom":
                                break;
                            default:
                                break;
                        }
                        break;
                    case XmlNodeType.EndElement:
                        if (reader.Depth <= xmlDepth)
                        {
                            // Converts the collected path commands into SegmentInfo and Verticies.
                            // For moveTo (0,0), lnTo (100,0), lnTo (100,100) and close, the
                            // commands become MoveTo, LineTo, SegmentLineTo, LineTo,
                            // SegmentLineTo, LineTo, PathClose, PathEnd. The vertices are (0,0),
                            // (100,0) and (100,100).
                            if (legacyPaths.Count > 0)
                            {
                                bool firstLeft = true;
                                int prevCommand = 0;
                                Point pointOfOrigin = new Point(0, 0); // Начало координат
                                List<int> lstCommands = new List<int>();
                                List<Point> lstPoints = new List<Point>();

                                foreach (PathItem item in legacyPaths)
                                {
                                    // A close item first repeats the previous command code; the
                                    // close code itself is appended after the switch.
                                    lstCommands.Add(item.Cmd == PathClose ? prevCommand : item.Cmd);
                                    if (item.Pts.Length > 0)
                                    {
                                        if (firstLeft)
                                        {
                                            pointOfOrigin = item.Pts[0];
                                            firstLeft = false;
                                        }

                                        // Close items contribute no points, and move items add
                                        // their point without a segment code. Line and curve items
                                        // add a segment code and their one or three points.
                                        switch (item.Cmd)
                                        {
                                            case PathClose:
                                                break;
                                            case PathMoveTo:
                                                lstPoints.AddRange(item.Pts);
                                                break;
                                            case PathLineTo:
                                                lstCommands.Add(SegmentLineTo);
                                                lstPoints.AddRange(item.Pts);
                                                break;
                                            case PathCurveTo:
                                                lstCommands.Add(SegmentCurveTo);
                                                lstPoints.AddRange(item.Pts);
                                                break;
                                        }

                                    }
                                    if (item.Cmd == PathClose)
                                    {
                                        lstCommands.Add(item.Cmd);
                                    }
                                    prevCommand = item.Cmd;
                                }

                                // Every converted path ends with PathEnd.
                                lstCommands.Add(PathEnd);
                                int count = lstPoints.Count;
                                shape.SegmentInfo = lstCommands.ToArray();
                                // Verticies holds one row per point, with X in column 0 and Y in
                                // column 1.
                                shape.Verticies = new int[count, 2];

                                for (int i = 0; i < count; i++)
                                {
                                    shape.Verticies[i, 0] = lstPoints[i].X;
                                    shape.Verticies[i, 1] = lstPoints[i].Y;
                                }

                            }

                            return shape;
                        }
                        break;
                }
            }

            // Input ended inside the shape.
            DocxTest(false);
            return null;
        }

        /// <summary>
        /// Load graphic data
        /// </summary>
        /// <param name="reader"></param>
        /// <returns></returns>
        private RtfPicture ReadGraphicData(XmlReader reader, RtfObject owner)
        {
            int xmlDepth = reader.Depth;

            bool isPictureProperty = false;
            bool blipProperty = false;
            bool extLstPb = false;

            string name = string.Empty;

            Guid guid;
            String descr = string.Empty;
            double width = 0, height = 0;

            while (reader.Read())
            {
                switch (GetName(reader, "a", "pic"))
                {
                    case "nvPicPr":
                        switch (reader.NodeType)
                        {
                            case XmlNodeType.Element:
                                continue;
                            case XmlNodeType.EndElement:
                                continue;
                        }
                        continue;
                    case "blipFill":
                        blipProperty = (reader.NodeType == XmlNodeType.Element);
                        continue;
                    case "stretch":
                        isPictureProperty = (blipProperty && reader.NodeType == XmlNodeType.Element);
                        continue;
                    case "extLst":
                        if (!extLstPb)
                            continue;
                        switch (reader.NodeType)
                        {
                            case XmlNodeType.Element:
                                continue;
                            case XmlNodeType.EndElement:
                                continue;
                        }
                        continue;
                    case "spPr":
                        switch (reader.NodeType)
                        {
                            case XmlNodeType.Element:
                                continue;
                            case XmlNodeType.EndElement:
                                continue;
                        }
                        continue;
                }

                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (GetName(reader, "a", "pic"))
                        {
                            case "pic":
                                continue;
                            case "cNvPr":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "id":
                                            int drawingID = ToInteger(reader.Value);
                                            break;
                                        case "name":
                                            string drawingName = reader.Value;
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                break;
                            case "cNvPicPr":
                                switch (reader.NodeType)
                                {
                                    case XmlNodeType.Element:
                                        continue;
                                    case XmlNodeType.EndElement:
                                        continue;
                                }
                                continue;
                            case "blip":
                                extLstPb = true;

                                while (reader.MoveToNextAttribute())
                                {
                                    switch (GetName(reader, "r"))
                                    {
                                        case "embed":
                                            string resourceRef = reader.Value;
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                break;
                            case "ext":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (GetName(reader, "a"))
                                    {
                                        case "uri":
                                            guid = new Guid(reader.Value);
                                            break;
                                        case "cx":
                                            width = ToDouble(reader.Value);
                                            break;
                                        case "cy":
                                            height = ToDouble(reader.Value);
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                break;
                            case "useLocalDpi":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "val":
                                            int val = ToInteger(reader.Value);
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                break;
                            case "off":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "x":
                                        case "ó":
                                        default:
                                            break;
                                    }
                                }
                                break;
                        }
                        break;
                    case XmlNodeType.EndElement:
                        if (reader.Depth <= xmlDepth)
                        {
                            return new RtfPicture(owner) { Width = (float)width, Height = (float)height };
                        }
                        break;
                }
            }

            DocxTest(false);
            return null;
        }

        /// <summary>
        /// Load object border
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="bo"></param>
        /// <returns></returns>
        private bool ReadBorder(XmlReader reader, RtfBorderObject bo)
        {
            // tblCellBorders or tblRowBorders
            string name = reader.Name;
            // Reads border sides until the end tag whose qualified name equals the starting
            // element's, such as w:tblBorders or w:tcBorders. Returns false only when input runs
            // out first.
            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (GetName(reader))
                        {
                            case "top":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (GetName(reader))
                                    {
                                        case "val":
                                            // Style names map through GetBorderStyle, and unknown
                                            // names give Undefined.
                                            bo.TopBorderStyle = GetBorderStyle(reader.Value);
                                            break;
                                        case "sz":
                                            // Sizes are in eighths, so sz="4" gives a width of 0.5
                                            // and sz="12" gives 1.5.
                                            bo.TopBorderWidth = (float)ToDouble(reader.Value) / 8.0f;
                                            break;
                                        case "color":
                                            // auto means opaque black; other values are six-digit
                                            // hex made opaque.
                                            bo.TopBorderColor = reader.Value.Equals("auto") ? Color.FromArgb(255, 0, 0, 0) : ToRgbColor(reader.Value, 255);
                                            break;
                                        default:
                                            break;

                                    }
                                }
                                break;
                            case "bottom":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (GetName(reader))
                                    {
                                        case "val":
                                            bo.BottomBorderStyle = GetBorderStyle(reader.Value);
                                            break;
                                        case "sz":
                                            bo.BottomBorderWidth = (float)ToDouble(reader.Value) / 8.0f;
                                            break;
                                        case "color":
                                            bo.BottomBorderColor = reader.Value.Equals("auto") ? Color.FromArgb(255, 0, 0, 0) : ToRgbColor(reader.Value, 255);
                                            break;
                                        default:
                                            break;

                                    }
                                }
                                break;
                            case "left":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (GetName(reader))
                                    {
                                        case "val":
                                            bo.LeftBorderStyle = GetBorderStyle(reader.Value);
                                            break;
                                        case "sz":
                                            bo.LeftBorderWidth = (float)ToDouble(reader.Value) / 8.0f;
                                            break;
                                        case "color":
                                            bo.LeftBorderColor = reader.Value.Equals("auto") ? Color.FromArgb(255, 0, 0, 0) : ToRgbColor(reader.Value, 255);
                                            break;
                                        default:
                                            break;

                                    }
                                }
                                break;
                            case "right":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (GetName(reader))
                                    {
                                        case "val":
                                            bo.RightBorderStyle = GetBorderStyle(reader.Value);
                                            break;
                                        case "sz":
                                            bo.RightBorderWidth = (float)ToDouble(reader.Value) / 8.0f;
                                            break;
                                        case "color":
                                            bo.RightBorderColor = reader.Value.Equals("auto") ? Color.FromArgb(255, 0, 0, 0) : ToRgbColor(reader.Value, 255);
                                            break;
                                        default:
                                            break;

                                    }
                                }
                                break;
                        }
                        break;
                    case XmlNodeType.EndElement:
                        if (reader.Name.Equals(name))
                        {
                            return true;
                        }
                        break;
                }
            }

            return false;
        }

        /// <summary>
        /// Load shape color defined in schema
        /// </summary>
        /// <param name="reader"></param>
        /// <returns></returns>
        private Color ReadSchemaColor(XmlReader reader)
        {
            // Depth of the a:schemeClr element; modifiers are read until its end tag.
            int xmlDepth = reader.Depth;
            Color color = Color.FromArgb(0, 0, 0, 0);

            string val = string.Empty;
            int lumMod = 0;
            int shade = 0;
            // The scheme slot name comes from val and is mapped to an index into the document's
            // default color schema.
            while (reader.MoveToNextAttribute())
            {
                switch (reader.Name)
                {
                    case "val":
                        val = reader.Value.Trim();
                        break;
                    default:
                        break;
                }
            }

            int indexColor = C1RtfDocument.GetColorIndex(val);

            // Iterating the attributes left the reader on an attribute, where IsEmptyElement is
            // false, so the reader moves back to the element before the test. A self-closing
            // schemeClr returns the plain schema color, because no end tag would follow.
            reader.MoveToElement();
            if (reader.IsEmptyElement)
            {
                return C1RtfDocument.DefaultColorSchema[indexColor];
            }

            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (GetName(reader, "a"))
                        {
                            case "lumMod":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "val":
                                            lumMod = ToInteger(reader.Value);
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                break;
                            case "shade":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "val":
                                            shade = ToInteger(reader.Value);
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                break;
                            default:
                                break;
                        }
                        break;
                    case XmlNodeType.EndElement:
                        if (reader.Depth <= xmlDepth)
                        {
                            color = C1RtfDocument.DefaultColorSchema[indexColor];
                            // Luminance modulation adds and shade subtracts, both in
                            // hundred-thousandths. lumMod="75000" alone gives a tint of 0.75, and
                            // lumMod="75000" with shade="50000" gives 0.25. A zero sum leaves the
                            // schema color unchanged.
                            double tint = lumMod / 100000.0;
                            tint += -(shade / 100000.0);
                            if (tint != 0)
                            {
                                color = C1RtfDocument.GetTintColor(color, tint);
                            }
                            return color;
                        }
                        break;
                }
            }

            // Input ended inside the element, so transparent white is returned.
            return Color.FromArgb(0, 255, 255, 255);
        }

        /// <summary>
        /// Read RGBA color from drawing
        /// </summary>
        /// <param name="reader"></param>
        /// <returns></returns>
        private Color ReadDrawingColor(XmlReader reader)
        {
            // Alpha passed to ToRgbColor for hex colors: 255 unless an a:alpha child gives a
            // value.
            int opaque = 255;
            // Qualified name of the starting slot element, such as a:dk1; its end tag finishes the
            // read.
            string name = reader.Name;
            Color color = Color.Empty;
            string colorString = string.Empty;
            double tintValue = 0.0;

            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (GetName(reader, "a"))
                        {
                            case "sysClr":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "val":
                                            break;
                                        // For system colors only lastClr, the stored RGB value, is
                                        // used.
                                        case "lastClr":
                                            colorString = reader.Value;
                                            break;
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
                                            colorString = reader.Value;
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
                                            opaque = ToInteger(reader.Value);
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
                                            // Tint is in hundred-thousandths, so val="40000" gives
                                            // 0.4.
                                            tintValue = ToDouble(reader.Value) / 100000;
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
                                            // A scheme reference resolves only against slots
                                            // already collected in _clrSchema; an unknown name
                                            // leaves color empty.
                                            if (_clrSchema.ContainsKey(reader.Value))
                                            {
                                                color = _clrSchema[reader.Value];
                                            }
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                break;
                        }
                        break;
                    case XmlNodeType.EndElement:
                        if (reader.Name.Equals(name))
                        {
                            // A resolved scheme color wins over hex, with the tint applied when it
                            // is non-zero. Otherwise a six-character hex value is used, and
                            // failing that the result is transparent, which LoadThemes drops.
                            if (!RtfColor.IsEmpty(color))
                            {
                                if (tintValue != 0)
                                {
                                    return ToTintColor(color, tintValue);
                                }
                                else
                                {
                                    return color;
                                }
                            }
                            else if ((colorString != string.Empty) && (colorString.Length == 6))
                            {
                                return ToRgbColor(colorString, opaque);
                            }
                            else
                            {
                                return Color.Transparent;
                            }
                        }
                        break;
                }

            }

            // Input ended before the slot closed.
            return Color.Transparent;
        }

        /// <summary>
        /// Test for correct docx file
        /// </summary>
        /// <param name="condition"></param>
        private static void DocxTest(bool condition)
        {
            // Structural checks and most failed number or date conversions in this class end here
            // as a FormatException with one fixed message.
            if (!condition)
                throw new FormatException("Incorrect format of Word Open XML file (*.docx).");
        }

        /// <summary>
        /// Получить имя xml-элемента без пространства имен
        /// </summary>
        /// <param name="reader"></param>
        /// <returns></returns>
        internal static String GetName(XmlReader reader)
        {
            // Strips only the w prefix. Names with any other prefix, such as xml:space, are
            // returned whole.
            return GetName(reader, "w");
        }

        /// <summary>
        /// Получить имя xml-элемента без пространства имен
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="prefixs"></param>
        /// <returns></returns>
        internal static String GetName(XmlReader reader, params string[] prefixs)
        {
            // Removes the prefix and colon when the node's prefix equals one of the given
            // prefixes. With w and wp, wp:extent gives extent, while a:off stays a:off. It works
            // for attributes too, since it reads the current node's name and prefix.
            String name = reader.Name;
            for (int i = 0; i < prefixs.Length; i++)
            {
                if (reader.Prefix == prefixs[i])
                    name = name.Substring(prefixs[i].Length + 1);
            }
            return name;
        }

        /// <summary>
        /// Read shape line style
        /// </summary>
        /// <param name="textLineStyle"></param>
        /// <returns></returns>
        private static ShapeLineStyle GetShapeLineStyle(string textLineStyle)
        {
            // Maps a compound line type; unknown values fall back to Simple.
            switch (textLineStyle)
            {
                case "sng":
                    return ShapeLineStyle.Simple;
                case "dbl":
                    return ShapeLineStyle.Double;
                case "thickThin":
                    return ShapeLineStyle.ThickThin;
                case "thinThick":
                    return ShapeLineStyle.ThinThick;
                case "tri":
                    return ShapeLineStyle.Triple;
                default:
                    break;
            }

            return C1.C1Rtf.Canvas.ShapeLineStyle.Simple;
        }

        /// <summary>
        /// Read shape line dashed style
        /// </summary>
        /// <param name="textLineStyle"></param>
        /// <returns></returns>
        private static ShapeDashedLineStyle GetShapeDashedLineStyle(string textLineStyle)
        {
            switch (textLineStyle)
            {
                case "solid":
                    return ShapeDashedLineStyle.Solid;
                case "dot":
                    return ShapeDashedLineStyle.SquareDot;
                case "dash":
                    return ShapeDashedLineStyle.ShortDash;
                case "lgDash":
                    return ShapeDashedLineStyle.LongDash;
                case "dashDot":
                    return ShapeDashedLineStyle.ShortDashDot;
                case "lgDashDot":
                    return ShapeDashedLineStyle.LongDashDot;
                case "lgDashDotDot":
                    return ShapeDashedLineStyle.LongDashDotDot;
                case "sysDash":
                    return ShapeDashedLineStyle.Dash;
                case "sysDot":
                    return ShapeDashedLineStyle.Dot;
                case "sysDashDot":
                    return ShapeDashedLineStyle.DashDot;
                case "sysDashDotDot":
                    return ShapeDashedLineStyle.DashDotDot;
                default:
                    break;
            }
            return C1.C1Rtf.Canvas.ShapeDashedLineStyle.Solid;
        }

        /// <summary>
        /// Convert word alignment to rtf alignment
        /// </summary>
        /// <param name="alignment"></param>
        /// <returns></returns>
        private static RtfAlignmentEnum GetAlignment(string alignment)
        {
            // Lowercases the value before matching, so Center and center both give Center. Both
            // and justify give Justify, and anything unknown gives Undefined.
            switch (alignment.ToLower())
            {
                case "none":
                    return RtfAlignmentEnum.Undefined;
                case "left":
                    return RtfAlignmentEnum.Left;
                case "right":
                    return RtfAlignmentEnum.Right;
                case "center":
                    return RtfAlignmentEnum.Center;
                case "both":
                case "justify":
                    return RtfAlignmentEnum.Justify;
                default:
                    return RtfAlignmentEnum.Undefined;
            }
        }

        /// <summary>
        /// Convert word underline to rtf underline
        /// </summary>
        /// <param name="underline"></param>
        /// <returns></returns>
        private static RtfUnderlineEnum GetUnderline(string underline)
        {
            // Lowercases the value before matching; anything that matches no case label gives
            // None.
            switch (underline.ToLower())
            {
                case "none":
                    return RtfUnderlineEnum.None;
                case "single":
                    return RtfUnderlineEnum.Single;
                case "words":
                    return RtfUnderlineEnum.ByWord;
                case "double":
                    return RtfUnderlineEnum.Double;
                case "dotted":
                    return RtfUnderlineEnum.Dotted;
                case "hidden":
                    return RtfUnderlineEnum.Hidden;
                case "thick":
                    return RtfUnderlineEnum.Thick;
                case "dash":
                    return RtfUnderlineEnum.Dash;
                case "dashedHeavy":
                    return RtfUnderlineEnum.DashedHeavy;
                case "dashLong":
                    return RtfUnderlineEnum.DashLong;
                case "dashLongHeavy":
                    return RtfUnderlineEnum.DashLongHeavy;
                case "dot":
                    return RtfUnderlineEnum.Dotted;
                case "dotDash":
                    return RtfUnderlineEnum.DotDash;
                case "dashDotHeavy":
                    return RtfUnderlineEnum.DotDashHeavy;
                case "dotDotDash":
                    return RtfUnderlineEnum.DotDotDash;
                case "dashDotDotHeavy":
                    return RtfUnderlineEnum.DotDotDashHeavy;
                case "wave":
                    return RtfUnderlineEnum.Wave;
                case "wavyDouble":
                    return RtfUnderlineEnum.WavyDouble;
                case "wavyHeavy":
                    return RtfUnderlineEnum.WavyHeavy;
                default:
                    return RtfUnderlineEnum.None;
            }
        }

        /// <summary>
        /// Convert word border style to rtf border style
        /// </summary>
        /// <param name="borderStyle"></param>
        /// <returns></returns>
        private static RtfBorderStyleEnum GetBorderStyle(string borderStyle)
        {
            // Matching is exact and case-sensitive; none and unknown values both give Undefined.
            switch (borderStyle)
            {
                case "none":
                    return RtfBorderStyleEnum.Undefined;
                case "single":
                    return RtfBorderStyleEnum.Single;
                case "double":
                    return RtfBorderStyleEnum.Double;
                case "doubleThick":
                    return RtfBorderStyleEnum.DoubleThick;
                case "shadowed":
                    return RtfBorderStyleEnum.Shadowed;
                case "dotted":
                    return RtfBorderStyleEnum.Dotted;
                case "dashed":
                    return RtfBorderStyleEnum.Dashed;
                case "dashSmallGap":
                    return RtfBorderStyleEnum.DashSmall;
                case "hairline":
                    return RtfBorderStyleEnum.Hairline;
                case "triple":
                    return RtfBorderStyleEnum.Triple;
                case "dotDash":
                    return RtfBorderStyleEnum.DotDash;
                case "dotDotDash":
                    return RtfBorderStyleEnum.DotDotDash;
                case "thickThinSmallGap":
                    return RtfBorderStyleEnum.ThickThin;
                case "thinThickSmallGap":
                    return RtfBorderStyleEnum.ThinThick;
                case "thinThickThinSmallGap":
                    return RtfBorderStyleEnum.ThinThickThin;
                case "thickThinMediumGap":
                    return RtfBorderStyleEnum.ThickThinMedium;
                case "thinThickMediumGap":
                    return RtfBorderStyleEnum.ThinThickMedium;
                case "thinThickThinMediumGap":
                    return RtfBorderStyleEnum.ThinThickThinMedium;
                case "thickThinLargeGap":
                    return RtfBorderStyleEnum.ThickThinLarge;
                case "thinThickLargeGap":
                    return RtfBorderStyleEnum.ThinThickLarge;
                case "thinThickThinLargeGap":
                    return RtfBorderStyleEnum.ThinThickThinLarge;
                case "wavy":
                    return RtfBorderStyleEnum.Wavy;
                case "doubleWave":
                    return RtfBorderStyleEnum.DoubleWavy;
                case "dashDotStroked":
                    return RtfBorderStyleEnum.DashDotStroked;
                case "threeDEmboss":
                    return RtfBorderStyleEnum.Emboss;
                case "threeDEngrave":
                    return RtfBorderStyleEnum.Engrave;
                default:
                    return RtfBorderStyleEnum.Undefined;
            }
        }

        /// <summary>
        /// Convert word pattern to rtf pattern
        /// </summary>
        /// <param name="pattern"></param>
        /// <returns></returns>
        private static RtfPatternTypeEnum GetPattern(string pattern)
        {
            switch (pattern)
            {
                case "solid":
                    return RtfPatternTypeEnum.Solid;
                case "horzStripe":
                    return RtfPatternTypeEnum.DarkHorizontal;
                case "vertStripe":
                    return RtfPatternTypeEnum.DarkVertical;
                case "reverseDiagStripe":
                    return RtfPatternTypeEnum.DarkForwardDiagonal;
                case "diagStripe":
                    return RtfPatternTypeEnum.DarkBackwardDiagonal;
                case "horzCross":
                    return RtfPatternTypeEnum.DarkCross;
                case "diagCross":
                    return RtfPatternTypeEnum.DarkDiagonalCross;
                case "thinHorzStripe":
                    return RtfPatternTypeEnum.Horizontal;
                case "thinVertStripe":
                    return RtfPatternTypeEnum.Vertical;
                case "thinReverseDiagStripe":
                    return RtfPatternTypeEnum.ForwardDiagonal;
                case "thinDiagStripe":
                    return RtfPatternTypeEnum.BackwardDiagonal;
                case "thinHorzCross":
                    return RtfPatternTypeEnum.Cross;
                case "thinDiagCross":
                    return RtfPatternTypeEnum.DiagonalCross;
                default:
                    if (pattern.StartsWith("pct"))
                    {
                        try
                        {
                            int value = System.Convert.ToInt32(pattern.Substring(3));
                            foreach (RtfPatternTypeEnum item in Enum.GetValues(typeof(RtfPatternTypeEnum)))
                            {
                                string name = item.ToString();
                                if (name.StartsWith("Percent"))
                                {
                                    name = name.Substring(7).Replace('_', '.');
                                    try
                                    {
                                        float percent = System.Convert.ToSingle(name, CultureInfo.InvariantCulture);
                                        if (value == (int)percent)
                                            return item;
                                    }
                                    catch
                                    {
                                    }
                                }
                            }
                        }
                        catch
                        {
                        }
                    }
                    else
                    {
                        break;
                    }
                    break;
            }
            return RtfPatternTypeEnum.Automatic;
        }

        /// <summary>
        /// Convert universal date string to date time
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static DateTime ToDateTimeFromUniversal(string value)
        {
            DateTime retun = DateTime.Now;
            try
            {
                // The T separator is turned into a space so the text fits the "u" pattern, a date
                // and time followed by Z. Fractional seconds, or an offset other than Z, do not
                // fit and throw FormatException through DocxTest.
                retun = DateTime.ParseExact(value.Replace('T', ' ').Trim(), "u", CultureInfo.InvariantCulture);
            }
            catch
            {
                DocxTest(false);
            }

            return retun;
        }

        /// <summary>
        /// Convert value to coordinate format
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static float ToCoordinate(string value)
        {
            // Empty or null input gives 0.
            if (string.IsNullOrEmpty(value))
                return 0;

            // Values ending in pt are points and are parsed as decimals, so "12.5pt" gives 12.5.
            if (value.EndsWith("pt"))
            {
                return (float)ToDouble(value.Substring(0, value.Length - 2).Trim());
            }

            // Anything else must be an integer count of twentieths of a point, so "1440" gives 72.
            // Units such as in or cm throw FormatException.
            return ToInteger(value, 10) / 20.0f;
        }

        /// <summary>
        /// Convert value to integer. The default base is 10.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static int ToInteger(string value)
        {
            return ToInteger(value, 10);
        }

        /// <summary>
        /// Convert value to integer
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static int ToInteger(string value, int fromBase)
        {
            int retun = 0;
            try
            {
                // Convert.ToInt32 parses in the given base, and base 16 accepts hex digits, so
                // "1A" gives 26. Any failure becomes FormatException through DocxTest.
                retun = Convert.ToInt32(value, fromBase);
            }
            catch
            {
                DocxTest(false);
            }

            return retun;
        }

        /// <summary>
        /// Convert value to double
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static double ToDouble(string value)
        {
            double retun = 0;
            try
            {
                // Parses with the invariant culture, so the decimal separator is always a dot
                // whatever the current culture: "1.5" gives 1.5.
                retun = Convert.ToDouble(value, CultureInfo.InvariantCulture);
            }
            catch
            {
                DocxTest(false);
            }

            return retun;
        }

        /// <summary>
        /// Convert theme name to theme color
        /// </summary>
        /// <param name="theme"></param>
        /// <returns></returns>
        private static Color ToThemeColor(int theme)
        {
            switch (theme)
            {
                case 0: return Color.FromArgb(255, 255, 255, 255);
                case 1: return Color.FromArgb(255, 0, 0, 0);
                case 2: return Color.FromArgb(255, 238, 236, 225);
                case 3: return Color.FromArgb(255, 31, 73, 125);
                case 4: return Color.FromArgb(255, 79, 129, 189);
                case 5: return Color.FromArgb(255, 192, 80, 77);
                case 6: return Color.FromArgb(255, 155, 187, 89);
                case 7: return Color.FromArgb(255, 128, 100, 162);
                case 8: return Color.FromArgb(255, 75, 172, 198);
                case 9: return Color.FromArgb(255, 247, 150, 70);
                default: return Color.FromArgb(255, 255, 255, 255);
            }
        }

        /// <summary>
        /// Convert theme name to color
        /// </summary>
        /// <param name="colorName"></param>
        /// <returns></returns>
        private static Color ToNamedColor(string colorName)
        {
            // Recognises a few lowercase names and #RRGGBB values, so "#FF0000" gives opaque red.
            // Unmatched values give fully transparent white.
            switch (colorName.Trim().ToLower())
            {
                case "red":
                    return Color.FromArgb(255, 255, 0, 0);
                case "green":
                    return Color.FromArgb(255, 0, 255, 0);
                case "blue":
                    return Color.FromArgb(255, 0, 0, 255);
                case "cian":
                    return Color.FromArgb(255, 0, 255, 255);
                case "yellow":
                    return Color.FromArgb(255, 255, 255, 0);
                case "white":
                    return Color.FromArgb(255, 255, 255, 255);
                case "black":
                    return Color.FromArgb(255, 0, 0, 0);
                default:
                    // The # test uses the untrimmed value, so a space before # is not accepted.
                    if (colorName.StartsWith("#"))
                    {
                        return ToRgbColor(colorName.Substring(1), 255);
                    }
                    break;
            }

            return Color.FromArgb(0, 255, 255, 255);
        }

        /// <summary>
        ///  Convert color value in hexadecimal format to RGB color.
        /// </summary>
        private static Color ToRgbColor(string colorValue, int alpha)
        {
            // Exactly six hex digits are required: "C0504D" with alpha 255 gives (255, 192, 80,
            // 77). Any other length, empty included, gives transparent white, and a non-hex digit
            // throws FormatException.
            if (!string.IsNullOrEmpty(colorValue) && colorValue.Length == 6)
            {
                Byte r = (Byte)ToInteger(colorValue.Substring(0, 2), 16);
                Byte g = (Byte)ToInteger(colorValue.Substring(2, 2), 16);
                Byte b = (Byte)ToInteger(colorValue.Substring(4, 2), 16);
                return Color.FromArgb((Byte)alpha, r, g, b);
            }

            return Color.FromArgb(0, 255, 255, 255);
        }

        /// <summary>
        /// Convert tint color to ordinary color
        /// </summary>
        /// <param name="baseColor"></param>
        /// <param name="tint"></param>
        /// <returns></returns>
        private static Color ToTintColor(Color baseColor, double tint)
        {
            // A zero or NaN tint returns the color unchanged.
            if (tint == 0 || double.IsNaN(tint))
                return baseColor;

            byte alpha = (byte)baseColor.A;
            byte red = (byte)baseColor.R;
            byte green = (byte)baseColor.G;
            byte blue = (byte)baseColor.B;
            // Positive tints move each color channel toward white, using a factor first rounded to
            // two decimals, and alpha is kept. Tint 0.4 on a red of 100 gives 100 * 0.6 + 255 *
            // 0.4 = 162.
            if (tint > 0)
            {
                double num4 = Math.Round((double)(1.0 - tint), 2);
                red = (byte)Math.Round((double)(((double)red) * num4) + (255.0 * (1.0 - num4)));
                green = (byte)Math.Round((double)(((double)green) * num4) + (255.0 * (1.0 - num4)));
                blue = (byte)Math.Round((double)(((double)blue) * num4) + (255.0 * (1.0 - num4)));
            }
            else
            {
                // Negative tints scale all four channels toward zero, alpha included. Tint -0.25
                // on a red of 200 gives 150, and an alpha of 255 gives 191.
                double num3 = Math.Round((double)(1.0 + tint), 2);
                alpha = (byte)Math.Round((double)(((double)alpha) * num3));
                red = (byte)Math.Round((double)(((double)red) * num3));
                green = (byte)Math.Round((double)(((double)green) * num3));
                blue = (byte)Math.Round((double)(((double)blue) * num3));
            }

            return Color.FromArgb(alpha, red, green, blue);
        }

        #endregion

        /// <summary>
        /// One path command collected by ReadDrawingShape. Cmd is one of the path codes above, and
        /// Pts holds its point slots, filled in order.
        /// </summary>
        class PathItem
        {
            internal int Cmd;
            internal Point[] Pts;
        }
    }
}
