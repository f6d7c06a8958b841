using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
#if WINDOWS_UWP
using C1.Xaml.Imaging;
using C1.Xaml.Word.Canvas;
using C1.Xaml.Word.Objects;
using Windows.Foundation;
using Windows.UI;
using Windows.Storage;
using Real = System.Double;
#else
using C1.Win.Bitmap;
using C1.ElbeLio.Canvas;
using C1.ElbeLio.Objects;
using System.Drawing;
using Rect = System.Drawing.RectangleF;
using Point = System.Drawing.PointF;
using Size = System.Drawing.SizeF;
using Colors = System.Drawing.Color;
using Real = System.Single;
#endif

#if WINDOWS_UWP
namespace C1.Xaml.Word
#else
namespace C1.ElbeLio
#endif
{
    /// <summary>
    /// Reads a .docx package into the ElbeLioDocument given to the constructor. One instance holds
    /// per-load state (relationships, theme colors, merges, current domain), so an instance serves
    /// one load at a time.
    /// </summary>
    internal class OpenXmlReader
    {
        #region ** fields
        internal const string Relationships = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
        internal const string WordMain = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";
        /// <summary>
        /// Relationship targets per part: key is the part name ("" for the package-level
        /// _rels/.rels, "document" for the main part, or a header/footer file name), inner key is
        /// the number that follows the "rId" prefix of the relationship id.
        /// </summary>
        private Dictionary<string, Dictionary<int, string>> _relationships;
        private Dictionary<string, string> _extensions;
        private Dictionary<string, string> _relations;
        private Dictionary<string, Color> _clrSchema;
        /// <summary>
        /// Pending cell merges for the table being read. The high 32 bits hold the row span, the
        /// low bits the column span; for example gridSpan 3 is stored as (1L &lt;&lt; 32) + 3.
        /// </summary>
        private Dictionary<RtfCell, long> _merges;
        /// <summary>
        /// Bookmark names in the order their starts were read; a bookmark end with no findable
        /// start takes the most recently pushed name.
        /// </summary>
        private Stack<string> _bookmarks;
        /// <summary>
        /// Package archive kept open for the whole load, so images and header/footer parts can be
        /// read later on demand from nested readers.
        /// </summary>
        private C1.Zip.C1ZipFile _zip;
        private string _fontName;
        private System.Globalization.CultureInfo _ci;
        private ElbeLioDocument _document;
        /// <summary>
        /// Name of the relationship set used to resolve r:id references. It is switched to a
        /// header/footer part name only while that part is being read, then reset to "document".
        /// </summary>
        private string _domain;
        #endregion

        /// <summary>
        /// The UI culture is only a starting value; a w:lang in docDefaults replaces it while
        /// styles are read.
        /// </summary>
        public OpenXmlReader(ElbeLioDocument document)
        {
            _relations = new Dictionary<string, string>();
            _extensions = new Dictionary<string, string>();
            _relationships = new Dictionary<string, Dictionary<int, string>>();
            _clrSchema = new Dictionary<string, Color>();
            _bookmarks = new Stack<string>();
            _merges = new Dictionary<RtfCell, long>();
            _ci = System.Globalization.CultureInfo.CurrentUICulture;
            _document = document;
            _domain = "document";
        }

        // load docx document from file
#if WINDOWS_UWP
        public async System.Threading.Tasks.Task Load(StorageFile file)
        {
            // Disposal closes the archive right after the synchronous Load returns, so nothing
            // read later may rely on _zip.
            using (C1.Zip.C1ZipFile zip = new C1.Zip.C1ZipFile(await System.IO.WindowsRuntimeStorageExtensions.OpenStreamForReadAsync(file)))
            {
                this.Load(zip);
            }
        }
#endif

        // load docx document from zip archive
        public void Load(C1.Zip.C1ZipFile zip)
        {
            List<string> types = new List<string>();
            _zip = zip;

            // read context type file
            using (var stream = GetZipStream(zip, "[Content_Types].xml"))
            {
                using (var reader = XmlReader.Create(stream))
                    LoadContextType(reader);
            }
            // read main part relationship file
            using (var stream = GetZipStream(zip, "_rels/.rels"))
            {
                using (var reader = XmlReader.Create(stream))
                    LoadRelationships(reader, string.Empty);
            }
            // read word part relationship file
            using (var stream = GetZipStream(zip, "word/_rels/document.xml.rels"))
            {
                using (var reader = XmlReader.Create(stream))
                    LoadRelationships(reader, "document");
            }
            // Core properties are optional; a missing part leaves the document info untouched.
            using (var stream = GetZipStream(zip, "docProps/core.xml"))
            {
                if (stream != null)
                {
                    // read main properties file
                    using (var reader = XmlReader.Create(stream))
                        LoadCoreProperties(reader);
                }
            }
            using (var stream = GetZipStream(zip, "word/settings.xml"))
            {
                if (stream != null)
                {
                    using (var reader = XmlReader.Create(stream))
                    {
                    }
                }
            }
            using (var stream = GetZipStream(zip, "word/webSettings.xml"))
            {
                if (stream != null)
                {
                    using (var reader = XmlReader.Create(stream))
                    {
                    }
                }
            }
            // Styles are read before the font table. LoadStyles clears the font list and
            // LoadFontTable clears it again, so only fonts registered by the font table (and by
            // style defaults set after that) remain.
            using (var stream = GetZipStream(zip, "word/styles.xml"))
            {
                // read style file
                using (var reader = XmlReader.Create(stream))
                    LoadStyles(reader);
            }
            // Only the first theme part is read. Without it _clrSchema stays empty and scheme
            // colors in the theme fall back to transparent.
            using (var stream = GetZipStream(zip, "word/theme/theme1.xml"))
            {
                if (stream != null)
                {
                    // read theme file
                    using (var reader = XmlReader.Create(stream))
                        LoadThemes(reader);
                }
            }
            using (var stream = GetZipStream(zip, "word/fontTable.xml"))
            {
                // read font table file
                using (var reader = XmlReader.Create(stream))
                    LoadFontTable(reader);
            }
            // Numbering is optional; without it paragraphs carrying numPr get list text that
            // refers to no list table.
            using (var stream = GetZipStream(zip, "word/numbering.xml"))
            {
                if (stream != null)
                {
                    // read lists file
                    using (var reader = XmlReader.Create(stream))
                        LoadNumbering(reader);
                }
            }
            using (var stream = GetZipStream(zip, "word/document.xml"))
            {
                // read main document file
                using (var reader = XmlReader.Create(stream))
                    LoadDocument(reader);
            }
        }

        #region ** zip
        private static System.IO.Stream GetZipStream(C1.Zip.C1ZipFile zip, string name)
        {
            long length;
            return GetZipStream(zip, name, out length);
        }

        /// <summary>
        /// Entry names are tried with backslashes first and then with forward slashes, because
        /// archives differ in the separator they store. The out length is -1 when the entry is
        /// missing.
        /// </summary>
        private static System.IO.Stream GetZipStream(C1.Zip.C1ZipFile zip, string name, out long length)
        {
            length = -1;
            var enr = zip.Entries[name.Replace('/', '\\')];
            if (enr == null)
                enr = zip.Entries[name.Replace('\\', '/')];
            if (enr != null)
            {
                length = enr.SizeUncompressed;
                return enr.OpenReader();
            }
            return null;
        }
        #endregion

        #region ** Document Part
        /// <summary>
        /// Reads [Content_Types].xml. Default entries map extensions and Override entries map part
        /// names to content types; a repeated extension or part name makes Dictionary.Add throw.
        /// </summary>
        private void LoadContextType(XmlReader reader)
        {
            while (reader.Read())
            {
                if (reader.NodeType != XmlNodeType.Element)
                    continue;
                switch (reader.Name)
                {
                    case "Types":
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
                                }
                            }
                            // Passes when at least one of the two attributes is present, so a
                            // Default with only ContentType reaches Add with a null key, which
                            // Dictionary.Add rejects with ArgumentNullException.
                            DocxTest((extension != null) || (contentType != null));
                            _extensions.Add(extension, contentType);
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
                                }
                            }
                            DocxTest((partName != null) || (contentType != null));
                            _relations.Add(partName, contentType);
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Registers a relationship set under the given domain before reading it, so the set exists
        /// even when the file has no entries. Adding the same domain twice throws.
        /// </summary>
        private void LoadRelationships(XmlReader reader, string domain)
        {
            Dictionary<int, string> iList = new Dictionary<int, string>();
            _relationships.Add(domain, iList);

            while (reader.Read())
            {
                if (reader.NodeType != XmlNodeType.Element)
                    continue;
                string id = null;
                string type = null;
                string target = null;
                switch (reader.Name)
                {
                    case "Relationships":
                        // The root must be at depth 0 and its first attribute must be the
                        // namespace declaration; any other layout is reported as a format error.
                        DocxTest(reader.Depth == 0);
                        DocxTest(reader.MoveToNextAttribute());
                        DocxTest(reader.Name == "xmlns");
                        break;
                    case "Relationship":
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
                                case "TargetMode":
                                    break;
                            }
                        }
                        // Passes when either Id or Type is present; a missing Id then fails inside
                        // the try below and is reported as a format error.
                        DocxTest((id != null) || (type != null));
                        try
                        {
                            // The first three characters of the id are dropped and the rest must
                            // be a decimal number: "rId12" gives 12. An id in any other shape, or
                            // a repeated number, ends in a FormatException through DocxTest.
                            int no = Convert.ToInt32(id.Substring(3));
                            iList.Add(no, target);
                        }
                        catch
                        {
                            DocxTest(false);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Reads docProps/core.xml. Each flag marks that the next text node belongs to that
        /// element; only the first text node is taken and the flag is cleared at once.
        /// </summary>
        private void LoadCoreProperties(XmlReader reader)
        {
            bool inComment = false;
            bool inTitle = false;
            bool inCreator = false;
            bool inSubject = false;
            bool inKeywords = false;
            bool inModifiedBy = false;
            bool inModified = false;
            bool inCreated = false;
            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (reader.Name)
                        {
                            case "dc:creator":
                                inCreator = true;
                                break;
                            case "dc:title":
                                inTitle = true;
                                break;
                            case "dc:subject":
                                inSubject = true;
                                break;
                            case "cp:keywords":
                                inKeywords = true;
                                break;
                            case "dc:description":
                                inComment = true;
                                break;
                            case "cp:lastModifiedBy":
                                inModifiedBy = true;
                                break;
                            case "dcterms:created":
                                inCreated = true;
                                break;
                            case "dcterms:modified":
                                inModified = true;
                                break;
                        }
                        break;
                    case XmlNodeType.Text:
                        if (inCreator)
                        {
                            _document.Info.Author = reader.Value;
                            inCreator = false;
                        }
                        else if (inTitle)
                        {
                            _document.Info.Title = reader.Value;
                            inTitle = false;
                        }
                        else if (inSubject)
                        {
                            _document.Info.Subject = reader.Value;
                            inSubject = false;
                        }
                        else if (inKeywords)
                        {
                            // Keywords may be separated by commas or semicolons; "a, b;c" gives
                            // "a", " b" and "c" with the spaces kept.
                            _document.Info.Keywords = reader.Value.Split(new char[] { ',', ';' });
                            inKeywords = false;
                        }
                        else if (inComment)
                        {
                            _document.Info.Comment = reader.Value;
                            inComment = false;
                        }
                        else if (inModifiedBy)
                        {
                            _document.Info.Operator = reader.Value;
                            inModifiedBy = false;
                        }
                        else if (inCreated)
                        {
                            _document.Info.CreationTime = ToDateTimeFromUniversal(reader.Value);
                            inCreated = false;
                        }
                        else if (inModified)
                        {
                            _document.Info.RevisionTime = ToDateTimeFromUniversal(reader.Value);
                            inModified = false;
                        }
                        break;
                    default:
                        // Any other node (end tag, whitespace, comment) clears every flag, so an
                        // empty property element never captures the text of a later one.
                        inModified = inCreated = inModifiedBy = inKeywords = inSubject
                            = inComment = inCreator = inTitle = false;
                        break;
                }
            }
        }

        /// <summary>
        /// Loads an image by relationship id. All digits of the id are joined into the number, so
        /// "rId7" gives 7; an id without digits makes int.Parse throw.
        /// </summary>
        private C1Bitmap LoadImage(string id)
        {
            StringBuilder builder = new StringBuilder();
            foreach (var c in id)
            {
                if (char.IsDigit(c))
                    builder.Append(c);
            }
            int no = int.Parse(builder.ToString());
            string d = string.Empty;
            // Picks the relationship set: the first non-empty domain seen, replaced by the one
            // equal to _domain when present. The package-level set (empty key) is never used.
            foreach (var k in _relationships.Keys)
            {
                if (!string.IsNullOrEmpty(k))
                {
                    if (string.IsNullOrEmpty(d) || k.ToLower().Equals(_domain))
                        d = k;
                }
            }
            Dictionary<int, string> iList = _relationships[d];
            // Relationship targets are relative to the word folder, so "media/image1.png" becomes
            // "word\media/image1.png"; GetZipStream then tries both separators.
            string m = "word\\" + iList[no];

            using (var stream = GetZipStream(_zip, m))
            {
                // A relationship pointing at a missing entry is a format error rather than a
                // missing picture.
                DocxTest(stream != null);
                // The entry is copied into a seekable MemoryStream before decoding, since the zip
                // reader stream is read forward only.
                using (var ms = new System.IO.MemoryStream())
                {
                    stream.CopyTo(ms);
                    ms.Position = 0;
                    return RtfPicture.LoadImage(ms, m);
                }
            }
        }

        /// <summary>
        /// Builds the scheme color table from the theme. Only children of a named a:clrScheme at
        /// depth 2 are taken, and the first definition of a name wins.
        /// </summary>
        private void LoadThemes(XmlReader reader)
        {
            string color = string.Empty;
            _clrSchema.Clear();
            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        if (reader.Name == "a:clrScheme")
                        {
                            DocxTest(reader.Depth == 2);
                            color = string.Empty;
                            while (reader.MoveToNextAttribute())
                            {
                                if (reader.Name == "name")
                                    color = reader.Value;
                            }
                        }
                        else if (!string.IsNullOrEmpty(color) && reader.Name.StartsWith("a:"))
                        {
                            string name = reader.Name.Substring(2);
                            // ReadDrawingColor consumes the element's children up to its own end
                            // tag, so the nested srgbClr/sysClr elements are not seen again by
                            // this loop.
                            Color c = ReadDrawingColor(reader);
                            // Transparent results (no usable color found) are not stored, so a
                            // later schemeClr lookup for that name finds nothing.
                            if (!RtfColor.IsTransparent(c) && !_clrSchema.ContainsKey(name))
                            {
                                _clrSchema.Add(name, c);
                                // The light and dark slots are also stored under the bg/tx aliases
                                // that schemeClr references use; each alias is added together with
                                // its slot, so the aliases are unique as long as the slot names
                                // are.
                                switch (name)
                                {
                                    case "lt1":
                                        _clrSchema.Add("bg1", c);
                                        break;
                                    case "lt2":
                                        _clrSchema.Add("bg2", c);
                                        break;
                                    case "dk1":
                                        _clrSchema.Add("tx1", c);
                                        break;
                                    case "dk2":
                                        _clrSchema.Add("tx2", c);
                                        break;
                                }
                            }
                        }
                        break;
                    case XmlNodeType.EndElement:
                        if (reader.Name == "a:clrScheme")
                            color = string.Empty;
                        break;
                }
            }
        }

        /// <summary>
        /// Reads styles.xml: document defaults, then each style with its name, base style and
        /// paragraph, run and table properties. Properties are applied to the style most recently
        /// opened; elements before the first style go nowhere except the docDefaults font values.
        /// </summary>
        private void LoadStyles(XmlReader reader)
        {
            string fontName = string.Empty;
            float fontSize = 0;
            RtfStyle style = null;
            string styleType = string.Empty;
            string styleId = string.Empty;

            _document.Inner.Fonts.Clear();
            _document.Inner.Styles.Clear();
            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (GetName(reader))
                        {
                            case "docDefaults":
                                break;
                            case "rPrDefault":
                                fontName = string.Empty;
                                // Starts the default run properties at 12 pt; a sz or szCs inside
                                // rPrDefault overrides it.
                                fontSize = 12;
                                break;
                            case "rFonts":
                                while (reader.MoveToNextAttribute())
                                {
                                    if (GetName(reader) == "ascii")
                                        fontName = reader.Value;
                                }
                                break;
                            case "sz":
                            case "szCs":
                                while (reader.MoveToNextAttribute())
                                {
                                    if (GetName(reader) == "val")
                                        fontSize = ToInteger(reader.Value) / 2.0f;
                                }
                                break;
                            case "lang":
                                while (reader.MoveToNextAttribute())
                                {
                                    if (GetName(reader) == "val")
                                        _ci = new System.Globalization.CultureInfo(reader.Value);
                                }
                                break;
                            case "latentStyles":
                            case "lsdException":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "count":
                                            break;
                                    }
                                }
                                break;
                            case "style":
                                styleType = styleId = string.Empty;
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (GetName(reader))
                                    {
                                        case "type":
                                            styleType = reader.Value;
                                            break;
                                        case "default":
                                            int def = ToInteger(reader.Value);
                                            break;
                                        case "styleId":
                                            styleId = reader.Value;
                                            break;
                                    }
                                }
                                // A style lacking type or styleId is skipped, and the previous
                                // style variable keeps receiving the properties that follow, since
                                // style is not reset before this break.
                                if (string.IsNullOrEmpty(styleType) || string.IsNullOrEmpty(styleId))
                                    break;
                                style = null;
                                switch (styleType)
                                {
                                    case "paragraph":
                                        style = new RtfParagraphStyle(_document.Inner.Styles);
                                        break;
                                    case "character":
                                        style = new RtfCharacterStyle(_document.Inner.Styles);
                                        break;
                                    case "table":
                                        style = new RtfTableStyle(_document.Inner.Styles);
                                        break;
                                    case "numbering":
                                        style = new RtfListStyle(_document.Inner.Styles);
                                        break;
                                }
                                if (style != null)
                                {
                                    // Added before the name is set, so the collection sees the
                                    // style unnamed at Add time.
                                    _document.Inner.Styles.Add(style);
                                    style.Name = styleId;
                                }
                                styleType = string.Empty;
                                break;
                            case "name":
                                while (reader.MoveToNextAttribute())
                                {
                                    if (GetName(reader) == "val" && style != null)
                                        style.Title = reader.Value;
                                }
                                break;
                            case "uiPriority":
                                while (reader.MoveToNextAttribute())
                                {
                                    if (GetName(reader) == "val" && style != null)
                                        style.Priority = ToInteger(reader.Value);
                                }
                                break;
                            case "qFormat":
                                break;
                            case "basedOn":
                                while (reader.MoveToNextAttribute())
                                {
                                    if (GetName(reader) == "val" && style != null)
                                    {
                                        // Lookup by id finds only styles already read; a basedOn
                                        // naming a later style gets whatever the indexer returns
                                        // for an unknown name.
                                        RtfStyle based = _document.Inner.Styles[reader.Value];
                                        style.BaseStyle = based;
                                    }
                                }
                                break;
                            case "pPr":
                                if (style is RtfParagraphStyle)
                                {
                                    ReadParagraphProperties(reader, ((RtfParagraphStyle)style).Paragraph);
                                }
                                break;
                            case "rPr":
                                if (style is RtfParagraphStyle)
                                {
                                    ReadTextProperties(reader, ((RtfParagraphStyle)style).String);
                                    // Every paragraph or character style with run properties
                                    // overwrites DefaultFont, so the last such style in the file
                                    // decides it.
                                    _document.DefaultFont = ((RtfParagraphStyle)style).String.Font;
                                }
                                else if (style is RtfCharacterStyle)
                                {
                                    ReadTextProperties(reader, ((RtfCharacterStyle)style).String);
                                    _document.DefaultFont = ((RtfCharacterStyle)style).String.Font;
                                }
                                break;
                            case "tblInd":
                                float indent = 0;
                                string indentType = string.Empty;
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (GetName(reader))
                                    {
                                        case "w":
                                            indent = ToCoordinate(reader.Value);
                                            break;
                                        case "type":
                                            indentType = reader.Value;
                                            break;
                                    }
                                }
                                // Only a positive indent is kept; zero or negative values leave
                                // the table style indent unchanged. The type attribute is read but
                                // not applied.
                                if ((style is RtfTableStyle) && (indent > 0))
                                {
                                    ((RtfTableStyle)style).Table.Indent = indent;
                                }
                                break;
                            case "tblCellMar":
                                if (style is RtfTableStyle)
                                {
                                    ReadCellMargins(reader, ((RtfTableStyle)style).Cell);
                                }
                                break;
                            case "tblBorders":
                                if (style is RtfTableStyle)
                                {
                                    ReadBorder(reader, ((RtfTableStyle)style).Table);
                                }
                                break;
                        }
                        break;
                    case XmlNodeType.EndElement:
                        switch (GetName(reader))
                        {
                            case "docDefaults":
                                break;
                            case "rPrDefault":
                                // On leaving rPrDefault, a named font sets the document font (size
                                // falls back to 12 if none was read) and is remembered in
                                // _fontName as the fallback for runs without rFonts. With no name
                                // but a size, Times New Roman is used at that size.
                                if (!string.IsNullOrEmpty(fontName))
                                {
                                    fontSize = fontSize == 0 ? 12 : fontSize;
                                    _document.SetFont(new Font(fontName, fontSize), false);
                                    _fontName = fontName;
                                }
                                else if (fontSize != 0)
                                {
                                    _document.SetFont(new Font("Times New Roman", fontSize), false);
                                }
                                break;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Reads fontTable.xml into the document font list. Properties are collected on one RtfFont
        /// per w:font element and registered when that element ends.
        /// </summary>
        private void LoadFontTable(XmlReader reader)
        {
            RtfFont font = null;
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
                                font = new RtfFont();
                                while (reader.MoveToNextAttribute())
                                {
                                    if (GetName(reader) == "name")
                                        font.Name = reader.Value;
                                }
                                break;
                            case "panose1":
                                // Child elements outside a w:font are a format error.
                                DocxTest(font != null);

                                while (reader.MoveToNextAttribute())
                                {
                                    if (GetName(reader) == "val")
                                        font.RtfPanose = reader.Value;
                                }
                                break;
                            case "charset":
                                DocxTest(font != null);
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (GetName(reader))
                                    {
                                        case "val":
                                            // The charset is hexadecimal: "00" gives 0 and "CC"
                                            // gives 204.
                                            font.CharSet = (byte)Convert.ToByte(reader.Value, 16);
                                            break;
                                        case "characterSet":
                                            break;
                                    }
                                }
                                break;
                            case "family":
                                DocxTest(font != null);

                                while (reader.MoveToNextAttribute())
                                {
                                    if (GetName(reader) == "val")
                                        font.RtfFamily = reader.Value;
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
                                    }
                                }
                                break;
                        }
                        break;
                    case XmlNodeType.EndElement:
                        switch (GetName(reader))
                        {
                            case "font":
                                DocxTest(font != null);
                                // SetFont both registers the font and makes it current, so the
                                // current font is saved and restored to register the new font
                                // without changing the active one.
                                var backup = _document.CurrentFont;
                                _document.SetFont((Font)font, false);
                                _document.SetFont(backup, false);
                                font = null;
                                break;
                            case "fonts":
                                // Stops at the end of the font list; anything after it in the part
                                // is not read.
                                return;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Reads numbering.xml. Abstract definitions become list templates keyed by abstractNumId,
        /// and each w:num then links its numId to the template it names.
        /// </summary>
        private void LoadNumbering(XmlReader reader)
        {
            int numId = -1;
            RtfListTable iTable = null;
            RtfListTemplate template = null;
            RtfListLevel level = null;
            Dictionary<int, RtfListTemplate> templates = new Dictionary<int, RtfListTemplate>();

            _document.Inner.ListTable = null;
            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (GetName(reader))
                        {
                            case "numbering":
                                iTable = new RtfListTable(_document.Inner);
                                _document.Inner.ListTable = iTable;
                                break;
                            case "abstractNum":
                                DocxTest(iTable != null);
                                template = new RtfListTemplate(iTable);
                                while (reader.MoveToNextAttribute())
                                {
                                    if (GetName(reader) == "abstractNumId")
                                    {
                                        // ToInteger with auto=true reads the value as hexadecimal
                                        // as soon as it holds a non-digit, so "10" gives 10 but
                                        // "0A" gives 10 as well and "1F" gives 31.
                                        template.NumId = ToInteger(reader.Value, true);
                                        // A repeated abstractNumId keeps the first template in the
                                        // lookup, but every template is still added to the list
                                        // table.
                                        if (!templates.ContainsKey(template.NumId))
                                            templates.Add(template.NumId, template);
                                        iTable.Add(template);
                                    }
                                }
                                break;
                            case "multiLevelType":
                                DocxTest(iTable != null);

                                while (reader.MoveToNextAttribute())
                                {
                                    if (GetName(reader) == "val" && iTable != null)
                                        iTable.IsHybrid = reader.Value.Equals("hybridMultilevel");
                                }
                                break;
                            case "tmpl":
                                DocxTest(template != null);

                                while (reader.MoveToNextAttribute())
                                {
                                    if (GetName(reader) == "val" && template != null)
                                        template.TemplateId = ToInteger(reader.Value, true);
                                }
                                break;
                            case "lvl":
                                DocxTest(template != null);
                                level = new RtfListLevel(template);
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (GetName(reader))
                                    {
                                        case "ilvl":
                                            // The level number is parsed only to validate it;
                                            // levels are added in file order, so their position in
                                            // the template stands in for ilvl.
                                            int l = ToInteger(reader.Value, true);
                                            // A level is added to its template only when the lvl
                                            // element carries ilvl; otherwise it is filled in but
                                            // not attached.
                                            template.Add(level);
                                            break;
                                        case "tplc":
                                            break;
                                    }
                                }
                                break;
                            case "start":
                                DocxTest(level != null);
                                while (reader.MoveToNextAttribute())
                                {
                                    if (GetName(reader) == "val" && level != null)
                                        level.StartAt = ToInteger(reader.Value, true);
                                }
                                break;
                            case "numFmt":
                                DocxTest(level != null);
                                while (reader.MoveToNextAttribute())
                                {
                                    if (GetName(reader) == "val" && level != null)
                                        level.ListType = GetListType(reader.Value);
                                }
                                break;
                            case "lvlText":
                                DocxTest(level != null);
                                while (reader.MoveToNextAttribute())
                                {
                                    if (GetName(reader) == "val" && level != null)
                                        level.LevelText = reader.Value;
                                }
                                break;
                            case "lvlJc":
                                DocxTest(level != null);
                                while (reader.MoveToNextAttribute())
                                {
                                    if (GetName(reader) == "val" && level != null)
                                        level.Alignment = GetAlignment(reader.Value);
                                }
                                break;
                            case "pPr":
                                DocxTest(level != null);
                                // A hanging indent on any level becomes the document-wide list
                                // indent, so the last level with a positive hanging value wins.
                                ReadParagraphProperties(reader, level.Paragraph);
                                if (level.Paragraph.Hanging > 0)
                                    _document.ListLevelIndent = level.Paragraph.Hanging;
                                break;
                            case "rPr":
                                DocxTest(level != null);
                                if (level != null)
                                    ReadTextProperties(reader, level.Text);
                                break;
                            case "numPicBullet":
                                ReadIgnored(reader);
                                break;
                            case "num":
                                while (reader.MoveToNextAttribute())
                                {
                                    if (GetName(reader) == "numId")
                                        numId = ToInteger(reader.Value, true);
                                }
                                break;
                            case "abstractNumId":
                                while (reader.MoveToNextAttribute())
                                {
                                    if (GetName(reader) == "val")
                                    {
                                        var abstractId = ToInteger(reader.Value, true);
                                        // numId must already be set by the enclosing w:num; values
                                        // of 0 or below, and abstract ids with no template, are
                                        // ignored. Several numIds pointing at one template leave
                                        // it with the last one.
                                        if (numId > 0 && templates.ContainsKey(abstractId))
                                            templates[abstractId].ListId = numId;
                                    }
                                }
                                break;
                        }
                        break;
                    case XmlNodeType.EndElement:
                        switch (GetName(reader))
                        {
                            // Clearing the current level and template stops later start/numFmt/pPr
                            // elements outside a definition from being applied to them; DocxTest
                            // then reports them as format errors.
                            case "lvl":
                                level = null;
                                break;
                            case "abstractNum":
                                template = null;
                                break;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Reads document.xml. All content is handed to ReadSection from the body element on; the
        /// document element may sit at depth 0 or 1.
        /// </summary>
        private void LoadDocument(XmlReader reader)
        {
            while (reader.Read())
            {
                if (reader.NodeType != XmlNodeType.Element)
                    continue;
                switch (GetName(reader))
                {
                    case "document":
                        DocxTest(reader.Depth <= 1);
                        break;
                    case "body":
                        DocxTest(reader.Depth <= 2);
                        ReadSection(reader, _document.MainSection);
                        break;
                }
            }
        }

        /// <summary>
        /// Loads one header or footer part into the section. The part name is found through the
        /// main document relationships, then its own relationships (if any) are loaded and made
        /// current, so images and hyperlinks inside it resolve against that part.
        /// </summary>
        private void LoadHeaderFooter(RtfSection section, string id, string tag)
        {
            StringBuilder builder = new StringBuilder();
            foreach (var c in id)
            {
                if (char.IsDigit(c))
                    builder.Append(c);
            }
            int no = int.Parse(builder.ToString());
            string d = string.Empty;
            foreach (var k in _relationships.Keys)
            {
                if (!string.IsNullOrEmpty(k))
                {
                    if (string.IsNullOrEmpty(d) || k.ToLower().Equals(_domain))
                        d = k;
                }
            }
            Dictionary<int, string> iList = _relationships[d];
            string m = "word\\" + iList[no];
            // The file name without extension, such as "header1", is both the domain key for the
            // part's relationships and the base of its .rels file name.
            string hfName = System.IO.Path.GetFileNameWithoutExtension(m);

            using (var stream = GetZipStream(_zip, string.Format("word/_rels/{0}.xml.rels", hfName)))
            {
                if (stream != null)
                {
                    _relationships.Remove(hfName);
                    using (var reader = XmlReader.Create(stream))
                        LoadRelationships(reader, hfName);

                    // The domain switches only when the part has relationships; otherwise lookups
                    // still resolve against the main document set.
                    _domain = hfName;
                }
            }
            using (var stream = GetZipStream(_zip, m))
            {
                using (var reader = XmlReader.Create(stream))
                    ReadHeaderFooter(reader, section, tag);
            }
            // Restored unconditionally so the main body keeps resolving against its own
            // relationships after the header or footer.
            _domain = "document";
        }

        /// <summary>
        /// Reads a header or footer part. The root element picks the target area; anything read
        /// before it has no area and is dropped.
        /// </summary>
        private void ReadHeaderFooter(XmlReader reader, RtfSection section, string tag)
        {
            RtfHeaderFooter area = null;

            while (reader.Read())
            {
                if (reader.NodeType != XmlNodeType.Element)
                    continue;

                switch (GetName(reader))
                {
                    case "hdr":
                        area = section.Header;
                        break;
                    case "ftr":
                        area = section.Footer;
                        break;
                    case "sdt":
                        RtfSdtContent sdt = ReadSdt(reader, section);
                        if (sdt != null && area != null)
                            area.Add(sdt);
                        break;
                    default:
                        // ReadObject returns null for elements it does not handle, and only
                        // document-level content is kept.
                        var obj = ReadObject(reader, area);
                        if ((obj is IDocumentContent) && area != null)
                            area.Content.Add(obj);
                        break;
                }
            }
        }

        /// <summary>
        /// Reads a w:tabs list and returns positions in points of left/start tabs only; other tab
        /// kinds are dropped.
        /// </summary>
        private float[] ReadTabIndents(XmlReader reader)
        {
            List<float> indents = new List<float>();

            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (GetName(reader))
                        {
                            case "tab":
                                string type = string.Empty;
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (GetName(reader))
                                    {
                                        case "val":
                                            type = reader.Value.Trim().ToLower();
                                            break;
                                        case "pos":
                                            // Position is divided by 20: "1440" gives 72. The tab
                                            // kind is checked when pos is read, so val must come
                                            // before pos in the attribute list; otherwise the kind
                                            // is still empty and the tab is dropped.
                                            float pos = (float)(ToDouble(reader.Value) / 20);
                                            if (type.Equals("left") || type.Equals("start"))
                                                indents.Add(pos);
                                            break;
                                    }
                                }
                                break;
                        }
                        break;
                    case XmlNodeType.EndElement:
                        // Stops at the closing tabs tag; other end tags inside are passed over.
                        if (GetName(reader) == "tabs")
                            return indents.ToArray();
                        continue;
                }
            }
            return indents.ToArray();
        }

        private RtfSection ReadParagraphProperties(XmlReader reader, RtfParagraph paragraph, bool fillStyle = false)
        {
            RtfHorizontalAlignment alignment;
            return ReadParagraphProperties(reader, paragraph, fillStyle, out alignment);
        }

        /// <summary>
        /// Reads w:pPr into the paragraph and returns the horizontal alignment through the out
        /// parameter. Returns a new section when the properties hold a sectPr, which tells the
        /// caller that a section ends at this paragraph; otherwise returns null.
        /// </summary>
        private RtfSection ReadParagraphProperties(XmlReader reader, RtfParagraph paragraph, bool fillStyle, out RtfHorizontalAlignment alignment)
        {
            alignment = RtfHorizontalAlignment.Undefined;
            // An empty pPr has no end tag, so the depth loop below would run past it; it is
            // returned at once.
            if (reader.IsEmptyElement)
                return null;
            int pDepth = reader.Depth;
            RtfListText listText = null;
            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (GetName(reader))
                        {
                            case "widowControl":
                                break;
                            case "numPr":
                                // numPr starts a list marker on the paragraph; the ilvl and numId
                                // that follow fill it until the numPr end tag.
                                listText = new RtfListText(paragraph);
                                paragraph.Add(listText);
                                break;
                            case "ilvl":
                                while (reader.MoveToNextAttribute())
                                {
                                    if (GetName(reader) == "val" && listText != null)
                                        listText.ListLevel = ToInteger(reader.Value);
                                }
                                break;
                            case "numId":
                                while (reader.MoveToNextAttribute())
                                {
                                    if (GetName(reader) == "val" && listText != null)
                                        listText.ListId = ToInteger(reader.Value);
                                }
                                break;
                            case "spacing":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (GetName(reader))
                                    {
                                        case "before":
                                            // Spacing is converted by ToCoordinate, so a bare
                                            // number is divided by 20: "240" gives 12.
                                            paragraph.SpacesBefore = ToCoordinate(reader.Value);
                                            break;
                                        case "after":
                                            paragraph.SpacesAfter = ToCoordinate(reader.Value);
                                            break;
                                    }
                                }
                                break;
                            case "outlineLvl":
                                while (reader.MoveToNextAttribute())
                                {
                                    bool hasKey = GetName(reader) == "val";
                                }
                                break;
                            case "pStyle":
                                while (reader.MoveToNextAttribute())
                                {
                                    if (GetName(reader) == "val")
                                    {
                                        RtfStyle style = _document.Inner.Styles[reader.Value];
                                        if (style is RtfParagraphStyle)
                                        {
                                            paragraph.Style = (RtfParagraphStyle)style;
                                            // Applying a paragraph style also makes its font the
                                            // current document font, which later runs without
                                            // their own font fall back to.
                                            _document.SetFont(paragraph.Style.Paragraph.Font, false);
                                        }
                                    }
                                }
                                break;
                            case "jc":
                                while (reader.MoveToNextAttribute())
                                {
                                    if (GetName(reader) == "val")
                                        alignment = GetAlignment(reader.Value);
                                }
                                break;
                            case "tabs":
                                paragraph.TabIndents = ReadTabIndents(reader);
                                break;
                            case "ind":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (GetName(reader))
                                    {
                                        case "leftChars":
                                            paragraph.LeftChars = ToInteger(reader.Value);
                                            break;
                                        case "left":
                                            paragraph.LeftIndent = ToCoordinate(reader.Value);
                                            break;
                                        case "right":
                                            paragraph.RightIndent = ToCoordinate(reader.Value);
                                            break;
                                        case "hanging":
                                            paragraph.Hanging = ToCoordinate(reader.Value);
                                            break;
                                    }
                                }
                                break;
                            case "sectPr":
                                // Section properties are applied only when the paragraph belongs
                                // directly to a section; inside a cell or shape the sectPr is
                                // ignored.
                                RtfSection s1 = paragraph.Owner as RtfSection;
                                if (s1 != null)
                                {
                                    ReadSectionProperies(reader, s1);
                                    // Returned before the rest of pPr is read; the caller takes
                                    // the new section as the place for following content.
                                    RtfSection result = new RtfSection(paragraph.DocumentOwner.MainSection);
                                    return result;
                                }
                                break;
                            case "rPr":
                                RtfString strParagraph = new RtfString(paragraph);
                                ReadTextProperties(reader, strParagraph);
                                // Font and color from paragraph-mark run properties are copied
                                // only when they differ from the paragraph's current values.
                                if (!strParagraph.Font.Equals(paragraph.Font))
                                    paragraph.Font = strParagraph.Font;
                                if (!strParagraph.ForeColor.Equals(paragraph.ForeColor))
                                    paragraph.ForeColor = strParagraph.ForeColor;
                                break;
                        }
                        break;
                    case XmlNodeType.EndElement:
                        // The first end tag after numPr is its own, because ilvl and numId are
                        // empty elements and produce no end node; the marker is completed there.
                        if (listText != null)
                        {
                            listText.Fill(_document, fillStyle);
                            listText = null;
                        }
                        // Leaving pPr; end tags of nested elements keep the loop running.
                        if (reader.Depth <= pDepth)
                            return null;
                        break;
                }
            }
            return null;
        }

        /// <summary>
        /// Reads a w:p element (also used for hyperlink and text box bodies) and returns the
        /// paragraph, or the new section returned by its properties when a section ends here.
        /// </summary>
        private RtfObject ReadParagraph(XmlReader reader, RtfObject owner, bool fillStyle = false)
        {
            int pDepth = reader.Depth;
            string path = reader.Name;
            RtfParagraph paragraph = new RtfParagraph(owner);

            // An empty paragraph has no end tag and no content, so it is returned before the loop
            // would read into its siblings.
            if (reader.IsEmptyElement)
                return paragraph;

            Color fillPara = Color.FromArgb(0, 0, 0, 0);
            string textHighlight = string.Empty;
            System.Globalization.CultureInfo ci = _document.CurrentCulture;
            RtfHorizontalAlignment alignment = _document.CurrentAlignment;
            RtfString strPara = new RtfString(paragraph);
            RtfListText listText = null;
            while (reader.Read())
            {
                // numPr is handled on both its start and its end tag, so it is checked before the
                // node-type switch; its end tag completes the list marker.
                if (GetName(reader) == "numPr")
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        listText = new RtfListText(paragraph);
                        paragraph.Add(listText);
                    }
                    else
                    {
                        listText.Fill(_document, false);
                        listText = null;
                    }
                }
                else
                {
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            switch (GetName(reader))
                            {
                                case "sdt":
                                    break;
                                case "pPr":
                                    RtfSection tempSection = ReadParagraphProperties(reader, paragraph, fillStyle, out alignment);
                                    // A section break in the paragraph properties ends paragraph
                                    // reading at once; the rest of the paragraph is left to the
                                    // caller's loop.
                                    if (tempSection != null)
                                        return tempSection;
                                    break;
                                case "rPr":
                                    RtfString strText = new RtfString(paragraph);
                                    ReadTextProperties(reader, strText);
                                    // Paragraph-level run properties only supply the paragraph's
                                    // back fill; their font and color are not applied.
                                    paragraph.BackFilling = strText.BackColor;
                                    break;
                                case "shd":
                                    while (reader.MoveToNextAttribute())
                                    {
                                        switch (GetName(reader))
                                        {
                                            case "color":
                                                Color c1 = ToRgbColor(reader.Value, 255);
                                                break;
                                            case "fill":
                                            case "val":
                                                break;
                                            case "after":
                                                paragraph.BackFilling = ToRgbColor(reader.Value, 255);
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
                                                string ascii = reader.Value;
                                                break;
                                        }
                                    }
                                    break;
                                case "lang":
                                    while (reader.MoveToNextAttribute())
                                    {
                                        if (GetName(reader) == "val")
                                            ci = new System.Globalization.CultureInfo(reader.Value);
                                    }
                                    break;
                                case "jc":
                                    while (reader.MoveToNextAttribute())
                                    {
                                        if (GetName(reader) == "val")
                                            alignment = GetAlignment(reader.Value);
                                    }
                                    break;
                                case "textAlignment":
                                    while (reader.MoveToNextAttribute())
                                    {
                                        if (GetName(reader) == "val")
                                            GetAlignment(reader.Value);
                                    }
                                    break;
                                case "ilvl":
                                    while (reader.MoveToNextAttribute())
                                    {
                                        if (GetName(reader) == "val")
                                            listText.ListLevel = ToInteger(reader.Value) + 1;
                                    }
                                    break;
                                case "numId":
                                    while (reader.MoveToNextAttribute())
                                    {
                                        if (GetName(reader) == "val")
                                            listText.ListId = ToInteger(reader.Value);
                                    }
                                    break;
                                case "oMath":
                                    ReadIgnored(reader);
                                    break;
                                default:
                                    var obj = ReadObject(reader, paragraph);
                                    if (obj == null)
                                        continue;
                                    // (a picture too: no paragraph content, it was dropped; the writer puts an aligned
                                    // picture's w:pict in a paragraph of its own)
                                    if (obj is RtfDrawingCanvas || obj is RtfPicture)
                                    {
                                        // Drawings are placed in the paragraph's container, not
                                        // the paragraph; with no container they are dropped.
                                        // (read as IRtfContent: no class implements IRtfContainer, the RTF reader's
                                        // attribute-taking container, so every drawing in a paragraph was dropped)
                                        var parent = paragraph.Owner as IRtfContent;
                                        if (parent == null)
                                            continue;
                                        parent.Add(obj);
                                    }
                                    else if (obj is RtfParagraphContent)
                                    {
                                        // Field runs come back as a content group whose items are
                                        // moved into the paragraph one by one.
                                        foreach (RtfObject item in (RtfParagraphContent)obj)
                                            paragraph.Add(item);
                                    }
                                    else if (obj is IParagraphContent)
                                    {
                                        paragraph.Add(obj);
                                    }
                                    break;
                            }
                            break;
                        case XmlNodeType.EndElement:
                            // Only the paragraph's own end tag finishes it; end tags of nested
                            // elements are deeper.
                            if (reader.Depth <= pDepth)
                            {
                                if (alignment != RtfHorizontalAlignment.Undefined)
                                {
                                    // An explicit alignment also sets the horizontal part of the
                                    // enclosing cell's alignment, keeping its vertical part.
                                    paragraph.Alignment = alignment;
                                    RtfCell cell = paragraph.Owner as RtfCell;
                                    if (cell != null)
                                        cell.Alignment = SetAlingment(cell.Alignment, alignment);
                                }
                                // A paragraph w:lang differing from the document culture is
                                // applied to every text string in the paragraph when it ends,
                                // overriding run-level languages.
                                if (ci != _document.CurrentCulture)
                                {
                                    foreach (var item in paragraph.Content)
                                    {
                                        if (item is RtfString)
                                            ((RtfString)item).Culture = ci;
                                    }
                                }
                                return paragraph;
                            }
                            break;
                    }
                }
            }
            // Reaching the end of input inside a paragraph is a format error.
            DocxTest(false);

            return null;
        }

        /// <summary>
        /// Reads w:rPr into the string and always assigns a new Font at the end tag. An empty rPr
        /// leaves the string untouched.
        /// </summary>
        private void ReadTextProperties(XmlReader reader, RtfString str)
        {
            if (reader.IsEmptyElement)
                return;

            int pDepth = reader.Depth;
            string fName = string.Empty;
            float fSize = 0f;
            bool isBold = false;
            bool isItalic = false;
            bool isStrike = false;

            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (GetName(reader))
                        {
                            case "rStyle":
                                while (reader.MoveToNextAttribute())
                                {
                                    if (GetName(reader) == "val")
                                    {
                                        RtfCharacterStyle charStyle = _document.Inner.Styles[reader.Value] as RtfCharacterStyle;
                                    }
                                }
                                break;
                            case "rFonts":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (GetName(reader))
                                    {
                                        case "ascii":
                                            // ascii always sets the name; hAnsi and eastAsia apply
                                            // only while no name is set yet, so ascii wins
                                            // whichever comes first.
                                            fName = reader.Value;
                                            break;
                                        case "hAnsi":
                                            if (!string.IsNullOrEmpty(fName))
                                                break;
                                            fName = reader.Value;
                                            break;
                                        case "eastAsia":
                                            if (!string.IsNullOrEmpty(fName))
                                                break;
                                            fName = reader.Value;
                                            break;
                                        case "hint":
                                            str.IsEastAsia = reader.Value.Equals("eastAsia");
                                            break;
                                        case "cs":
                                        case "cstheme":
                                        case "hAnsiTheme":
                                        case "asciiTheme":
                                            break;
                                    }
                                }
                                break;
                            case "sz":
                                while (reader.MoveToNextAttribute())
                                {
                                    if (GetName(reader) == "val")
                                        fSize = ToInteger(reader.Value) / 2f;
                                }
                                break;
                            case "szCs":
                                while (reader.MoveToNextAttribute())
                                {
                                    if (GetName(reader) == "val")
                                    {
                                        int size = ToInteger(reader.Value);
                                        // szCs is only a fallback when no sz value has been read
                                        // so far.
                                        if (fSize == 0)
                                            fSize = size / 2f;
                                    }
                                }
                                break;
                            case "b":
                            case "bCs":
                                // Presence alone turns on bold (likewise italic and strike); the
                                // val attribute is not read.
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
                                            str.Underline = GetUnderline(reader.Value);
                                            break;
                                    }
                                }
                                break;
                            case "vertAlign":
                                while (reader.MoveToNextAttribute())
                                {
                                    if (GetName(reader) == "val")
                                    {
                                        switch (reader.Value.Trim().ToLower())
                                        {
                                            case "subscript":
                                                str.Subscript = true;
                                                break;
                                            case "superscript":
                                                str.Superscript = true;
                                                break;
                                        }
                                    }
                                }
                                break;
                            case "spacing":
                                if (string.IsNullOrEmpty(reader.Value))
                                    break;
                                str.Expand = ToInteger(reader.Value) / 20f;
                                break;
                            case "vanish":
                                // Hidden text is kept but drawn with a fully transparent
                                // foreground.
                                str.ForeColor = Color.FromArgb(0, 255, 255, 255);
                                break;
                            case "color":
                                while (reader.MoveToNextAttribute())
                                {
                                    if (GetName(reader) == "val")
                                        str.ForeColor = ToRgbColor(reader.Value, 255);
                                }
                                break;
                            case "shd":
                                while (reader.MoveToNextAttribute())
                                {
                                    string valFilter = GetName(reader);
                                    switch (valFilter)
                                    {
                                        case "color":
                                        case "val":
                                            break;
                                        case "fill":
                                            str.BackColor = ToRgbColor(reader.Value, 255);
                                            break;
                                    }
                                }
                                break;
                            case "lang":
                                while (reader.MoveToNextAttribute())
                                {
                                    if (GetName(reader) == "val")
                                        str.Culture = new System.Globalization.CultureInfo(reader.Value);
                                }
                                break;
                            case "highlight":
                                while (reader.MoveToNextAttribute())
                                {
                                    if (GetName(reader) == "val")
                                        str.BackColor = ToNamedColor(reader.Value);
                                }
                                break;
                        }
                        break;
                    case XmlNodeType.EndElement:
                        if (reader.Depth <= pDepth)
                        {
                            RtfFontStyle fontStyle = RtfFontStyle.Regular;
                            if (isBold)
                                fontStyle |= RtfFontStyle.Bold;
                            if (isItalic)
                                fontStyle |= RtfFontStyle.Italic;
                            if (isStrike)
                                fontStyle |= RtfFontStyle.Strikeout;
                            // A run without rFonts takes the docDefaults font, else the current
                            // document font; without a size it takes the current font size or 12.
                            if (string.IsNullOrEmpty(fName))
                                fName = string.IsNullOrEmpty(_fontName) ? _document.CurrentFont.Name : _fontName;
                            if (fSize == 0)
                                fSize = _document.CurrentFont != null ? (float)(_document.CurrentFont.Size) : 12;
                            str.Font = new Font(fName, fSize, fontStyle);
                            return;
                        }
                        break;
                }
            }
            // End of input before the rPr end tag is a format error.
            DocxTest(false);
        }

        /// <summary>
        /// Reads one w:r run. Returns a text string, a line or page break, a picture or drawing, an
        /// OLE object, or, when the run starts a field, a content group with the preceding text and
        /// the field.
        /// </summary>
        private RtfObject ReadText(XmlReader reader, RtfObject owner)
        {
            int pDepth = reader.Depth;
            RtfString strText = new RtfString(owner);
            StringBuilder content = new StringBuilder();
            bool spacePlaceholder = false;
            bool isFirst = false;
            RtfParagraphContent iContent = null;
            // Inside a table of contents the field found there becomes the current field, so
            // separate/end markers in this run update it.
            IRtfTocField ts = (IRtfTocField)owner.GetNearOwner(typeof(IRtfTocField));
            RtfField lastField = ts == null ? null : ts.TocField;
            bool beginCharType = false;
            bool instString = false;
            string pathFont = string.Empty;
            int pathChar = -1;

            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (GetName(reader))
                        {
                            case "r":
                                // Each run start clears the text gathered so far.
                                content.Remove(0, content.Length);
                                break;
                            case "rPr":
                                ReadTextProperties(reader, strText);
                                break;
                            case "hyperlink":
                                // A hyperlink is taken only while a field is active, since it is
                                // added to the field's content group and returned in its place.
                                if (lastField == null)
                                    break;
                                RtfHyperlink link = ReadHyperlink(reader, iContent);
                                iContent.Add(link);
                                return iContent;
                            case "br":
                                isFirst = true;
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (GetName(reader))
                                    {
                                        case "type":
                                            switch (reader.Value)
                                            {
                                                case "page":
                                                    // A page break replaces the run; anything after it
                                                    // in the run is not read.
                                                    return new RtfPageBreak(owner);
                                                case "column":
                                                case "textWrapping":
                                                default:
                                                    break;
                                            }
                                            break;
                                        case "clear":
                                            bool fromLeftToRight = reader.Value == "all";
                                            break;
                                    }
                                }
                                break;
                            case "tab":
                                content.Append('\t');
                                break;
                            case "sym":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (GetName(reader))
                                    {
                                        case "font":
                                            pathFont = reader.Value;
                                            break;
                                        case "char":
                                            // The symbol code is hexadecimal: "F0B7" gives 61623.
                                            // It is appended as one char when the run ends.
                                            pathChar = ToInteger(reader.Value, 16);
                                            break;
                                    }
                                }
                                break;
                            case "t":
                                while (reader.MoveToNextAttribute())
                                {
                                    // xml:space="preserve" puts one space in front of the text; a
                                    // following text or whitespace node drops it again so the text
                                    // itself is used.
                                    if (GetName(reader, new string[] { "xml" }) == "space" && reader.Value.ToLower().Equals("preserve"))
                                    {
                                        content.Append(' ');
                                        spacePlaceholder = true;
                                    }
                                }
                                break;
                            case "fldChar":
                                while (reader.MoveToNextAttribute())
                                {
                                    if (GetName(reader) == "fldCharType")
                                    {
                                        switch (reader.Value)
                                        {
                                            case "begin":
                                                beginCharType = true;
                                                break;
                                            case "separate":
                                                if (lastField != null)
                                                    lastField.CharType = FieldCharType.Separate;
                                                beginCharType = false;
                                                break;
                                            case "end":
                                                if (lastField != null)
                                                    lastField.CharType = FieldCharType.End;
                                                instString = false;
                                                break;
                                        }
                                    }
                                }
                                break;
                            case "instrText":
                                while (reader.MoveToNextAttribute())
                                {
                                    if (GetName(reader, new string[] { "xml" }) == "space" && reader.Value.ToLower().Equals("preserve"))
                                        content.Append(' ');
                                }
                                instString = true;
                                break;
                            case "pict":
                                return ReadPicture(reader, owner);
                            case "drawing":
                                RtfDrawingCanvas canvas = ReadDrawingCanvas(reader, owner);
                                // Reads forward until back at the run depth, consuming the run's
                                // own end tag, so the caller does not see a second end for this
                                // run.
                                do
                                {
                                    reader.Read();
                                }
                                while (reader.Depth > pDepth);
                                return canvas;
                            case "mc:AlternateContent":
                                RtfDrawingCanvas canvas1 = ReadDrawingCanvas(reader, owner);
                                do
                                {
                                    reader.Read();
                                }
                                while (reader.Depth > pDepth);
                                return canvas1;
                            case "object":
                                RtfObject oleObject = ReadOleObject(reader, owner);
                                if (oleObject != null)
                                    return oleObject;
                                break;
                        }
                        break;
                    case XmlNodeType.SignificantWhitespace:
                        spacePlaceholder = false;
                        if (content.Length > 0 && content[content.Length - 1] == ' ')
                            content.Remove(content.Length - 1, 1);
                        content.Append(RtfString.GetInside(reader.Value, true));
                        break;
                    case XmlNodeType.Text:
                        if (spacePlaceholder)
                            content.Remove(content.Length - 1, 1);
                        spacePlaceholder = false;
                        // Inside a field instruction the first word picks the field type; the
                        // whole split instruction is handed to fields that take parameters.
                        if (beginCharType && instString)
                        {
                            string value = string.Empty;
                            string[] values = reader.Value.Trim().Split(new char[] { ' ' });
                            switch (values[0])
                            {
                                case "AUTONUM":
                                    lastField = new RtfNumField(owner);
                                    break;
                                case "SEQ":
                                    lastField = new RtfSequenceField(owner);
                                    break;
                                case "PAGE":
                                    lastField = new RtfPageField(owner);
                                    break;
                                case "NUMPAGES":
                                    lastField = new RtfNumPagesField(owner);
                                    break;
                                case "DATE":
                                    lastField = new RtfDateField(owner);
                                    break;
                                case "TIME":
                                    lastField = new RtfPageField(owner);
                                    break;
                                case "FILENAME":
                                    lastField = new RtfFileNameField(owner);
                                    break;
                                case "PAGEREF":
                                    lastField = new RtfPageRefField(owner);
                                    break;
                                case "TOC":
                                    lastField = new RtfTocField(owner);
                                    if (ts != null)
                                        ts.TocField = (RtfTocField)lastField;
                                    break;
                                default:
                                    lastField = null;
                                    break;
                            }
                            if (lastField != null)
                            {
                                if (lastField is IFieldParameters)
                                    ((IFieldParameters)lastField).ReadParameters(values);
                                lastField.CharType = FieldCharType.Begin;

                                // Text read before the field is flushed into the group ahead of
                                // it, so order is kept.
                                iContent = new RtfParagraphContent(owner);
                                if (content.Length > 0)
                                {
                                    strText.Text = content.ToString();
                                    content.Remove(0, content.Length);
                                    iContent.Add(strText);
                                }
                                // The field's paragraph takes the run's font and color.
                                if (lastField.ParagraphOwner != null)
                                {
                                    lastField.ParagraphOwner.Font = strText.Font;
                                    lastField.ParagraphOwner.ForeColor = strText.ForeColor;
                                }
                                iContent.Add(lastField);
                                strText = new RtfString(owner);
                                break;
                            }
                        }
                        content.Append(RtfString.GetInside(reader.Value, false));
                        break;
                    case XmlNodeType.EndElement:
                        if (reader.Depth <= pDepth)
                        {
                            // The content group is returned only once the instruction has ended;
                            // while still inside it, the run is treated as part of the field.
                            if (iContent != null && !instString)
                                return iContent;
                            if (pathChar >= 0)
                            {
                                if (!string.IsNullOrEmpty(pathFont))
                                {
                                    Font backup = strText.Font;
                                    strText.Font = new Font(pathFont, backup.Size, backup.Style);
                                }
                                content.Append((char)pathChar);
                            }
                            strText.Text = content.ToString();
                            // A run holding only a break becomes a line break. With text, the
                            // break is added straight to the paragraph, and the caller then adds
                            // the text after it.
                            if (isFirst)
                            {
                                if (content.Length == 0)
                                    return new RtfLineBreak(owner);

                                RtfParagraph paragraph = owner as RtfParagraph;
                                if (paragraph != null)
                                    paragraph.Content.Add(new RtfLineBreak(owner));
                            }
                            // Runs inside a field instruction return nothing; result text after
                            // begin is added to the field group instead.
                            if (beginCharType || instString)
                            {
                                if (iContent != null && beginCharType && strText.Text.Length > 0)
                                    iContent.Add(strText);
                            }
                            else
                            {
                                return strText;
                            }
                        }
                        break;
                }
            }
            DocxTest(false);

            return null;
        }

        /// <summary>
        /// Reads w:hyperlink. An anchor gives an internal target; an r:id replaces it with the
        /// relationship target of the current domain. The body is read as a paragraph and its items
        /// are moved into the link.
        /// </summary>
        private RtfHyperlink ReadHyperlink(XmlReader reader, RtfObject owner)
        {
            int pDepth = reader.Depth;
            string path = GetName(reader);
            string refId = string.Empty;

            RtfHyperlink link = new RtfHyperlink(owner);
            while (reader.MoveToNextAttribute())
            {
                switch (GetName(reader, new string[] { "w", "r" }))
                {
                    case "anchor":
                        link.Target = reader.Value;
                        break;
                    case "history":
                        link.History = ToInteger(reader.Value) == 1;
                        break;
                    case "id":
                        refId = reader.Value;
                        break;
                }
            }
            if (!string.IsNullOrEmpty(refId))
            {
                StringBuilder builder = new StringBuilder();
                foreach (var c in refId)
                {
                    if (char.IsDigit(c))
                        builder.Append(c);
                }
                // All digits of the id are joined, so "rId9" gives 9; an id without digits makes
                // int.Parse throw.
                int no = int.Parse(builder.ToString());
                string d = string.Empty;
                foreach (var k in _relationships.Keys)
                {
                    if (!string.IsNullOrEmpty(k))
                    {
                        if (string.IsNullOrEmpty(d) || k.ToLower().Equals(_domain))
                            d = k;
                    }
                }
                Dictionary<int, string> iList = _relationships[d];
                link.Target = iList[no];
            }
            RtfParagraph newParagraph = ReadParagraph(reader, owner) as RtfParagraph;
            if (newParagraph != null)
            {
                Font pHFont = newParagraph.Font;
                link.ForeColor = newParagraph.ForeColor;
                link.BackColor = newParagraph.BackFilling;
                foreach (RtfObject item in newParagraph.Content)
                    link.Content.Add(item);
            }
            
            return link;
        }

        /// <summary>
        /// Reads w:tbl with its properties, grid, rows and cells. Cell merges are collected in
        /// _merges while rows are read and applied once the table ends.
        /// </summary>
        private RtfTable ReadTable(XmlReader reader, RtfObject owner)
        {
            string path = GetName(reader);
            if (!path.Equals("tbl"))
                return null;

            RtfTable table = new RtfTable(owner);
            // The merge table is per table, so it is cleared on entry.
            _merges.Clear();

            string color = string.Empty;
            string highlight = string.Empty;
            bool inTableProperty = false;
            bool inTableInternalProperty = false;
            Color fillPara = Color.FromArgb(0, 0, 0, 0);
            string textHighlight = string.Empty;
            System.Globalization.CultureInfo ci = _document.CurrentCulture;
            RtfHorizontalAlignment alignment = RtfHorizontalAlignment.Undefined;
            while (reader.Read())
            {
                string descr = GetName(reader);
                switch (descr)
                {
                    case "tblPr":
                        // tblPr and tblCellMar are tracked on both start and end tags, so border
                        // and margin children are taken only inside them.
                        inTableProperty = reader.NodeType == XmlNodeType.Element;
                        break;
                    case "tblCellMar":
                        if (inTableProperty)
                        {
                            inTableInternalProperty = reader.NodeType == XmlNodeType.Element;
                            break;
                        }
                        inTableInternalProperty = false;
                        break;
                    case "tblGrid":
                        break;
                    default:
                        switch (reader.NodeType)
                        {
                            case XmlNodeType.Element:
                                descr = GetName(reader);
                                switch (descr)
                                {
                                    case "tblBorders":
                                        if (!inTableProperty)
                                        {
                                            break;
                                        }
                                        else
                                        {
                                            ReadBorder(reader, table);
                                            break;
                                        }
                                    case "tblpPr":
                                        while (reader.MoveToNextAttribute())
                                        {
                                            switch (GetName(reader))
                                            {
                                                case "leftFromText":
                                                case "rightFromText":
                                                case "horzAnchor":
                                                case "tblpX":
                                                case "tblpY":

                                                    break;
                                            }
                                        }
                                        break;
                                    case "tblW":
                                        while (reader.MoveToNextAttribute())
                                        {
                                            switch (GetName(reader))
                                            {
                                                case "w":
                                                    table.Width = (float)ToCoordinate(reader.Value);
                                                    break;
                                                case "type":
                                                    if (reader.Value.Equals("auto"))
                                                        table.Width = 0;
                                                    break;
                                            }
                                        }
                                        break;
                                    case "tblOverlap":
                                        while (reader.MoveToNextAttribute())
                                        {
                                            bool hasKey = GetName(reader) == "val";
                                        }
                                        break;
                                    case "tblLayout":
                                        while (reader.MoveToNextAttribute())
                                        {
                                            bool hasKey = GetName(reader) == "type";
                                        }
                                        break;
                                    case "tblInd":
                                        while (reader.MoveToNextAttribute())
                                        {
                                            switch (GetName(reader))
                                            {
                                                case "w":
                                                    table.Indent = ToCoordinate(reader.Value);
                                                    break;
                                                case "type":
                                                    if (reader.Value.Equals("auto"))
                                                        table.Indent = 0;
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
                                                    if (inTableInternalProperty)
                                                        _document.LeftIndent = (float)ToDouble(reader.Value);
                                                    break;
                                                case "type":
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
                                                    if (inTableInternalProperty)
                                                        _document.RightIndent = (float)ToDouble(reader.Value);
                                                    break;
                                                case "type":
                                                    break;
                                            }
                                        }
                                        break;
                                    case "jc":
                                        while (reader.MoveToNextAttribute())
                                        {
                                            if (GetName(reader) == "val")
                                            {
                                                // Table alignment also becomes the document's
                                                // current alignment, which later paragraphs start
                                                // from.
                                                _document.CurrentAlignment = GetAlignment(reader.Value);
                                                table.Alignment = SetAlingment(table.Alignment, _document.CurrentAlignment);
                                            }
                                        }
                                        break;
                                    case "tblStyle":
                                        while (reader.MoveToNextAttribute())
                                        {
                                            if (GetName(reader) == "val")
                                                table.Style = _document.Inner.Styles[reader.Value] as RtfTableStyle;
                                        }
                                        break;
                                    case "gridCol":
                                        while (reader.MoveToNextAttribute())
                                        {
                                            switch (GetName(reader))
                                            {
                                                case "w":
                                                    table.Widths.Add(ToCoordinate(reader.Value));
                                                    break;
                                            }
                                        }
                                        break;
                                    case "tr":
                                        RtfRow row = ReadRow(reader, table, alignment);
                                        if (row != null)
                                            table.Rows.Add(row);
                                        break;
                                }
                                break;
                            case XmlNodeType.EndElement:
                                if (GetName(reader).Equals(path))
                                {
                                    // Merges are applied only after every row exists, because a
                                    // vertical span refers to rows read later. Cells already
                                    // merged, and spans of one by one, are passed over.
                                    foreach (var kvp in _merges)
                                    {
                                        RtfCell cell = kvp.Key;
                                        long settings = kvp.Value;
                                        if (!cell.IsMerged)
                                        {
                                            int rowMerge = (int)(settings >> 32);
                                            // The low 20 bits hold the column span: (2L << 32) + 3
                                            // gives 2 rows and 3 columns.
                                            int columnMerge = (int)(settings & 0xFFFFF);
                                            if ((rowMerge > 1) || (columnMerge > 1))
                                            {
                                                cell.SetMerged(rowMerge, columnMerge, true);
                                            }
                                        }
                                    }
                                    // Grid widths fill cells that have none, row by row, and stop
                                    // after the first row in which any cell was filled.
                                    if (table.Widths.Count > 0)
                                    {
                                        int change = 0;
                                        for (int i = 0; i < table.Rows.Count; i++)
                                        {
                                            for (int j = 0; j < table.Widths.Count; j++)
                                            {
                                                RtfCell cell = table[i, j];
                                                if ((cell != null) && cell.IsVisible && (cell.Merge == RtfMergeCellType.None) && (cell.Width == 0))
                                                {
                                                    cell.Width = table.Widths[j];
                                                    change++;
                                                }
                                            }
                                            if (change > 0)
                                                break;
                                        }
                                    }
                                    return table;
                                }
                                break;
                        }
                        break;
                }
            }
            DocxTest(false);

            return null;
        }

        /// <summary>
        /// Reads one w:tr row with its exception properties, height, alignment and cells. The align
        /// argument is accepted but not read.
        /// </summary>
        private RtfRow ReadRow(XmlReader reader, RtfTable table, RtfHorizontalAlignment align = RtfHorizontalAlignment.Undefined)
        {
            string path = GetName(reader);
            if (!path.Equals("tr"))
                return null;

            RtfRow row = new RtfRow(table.Rows);

            bool inTableProperty = false;
            bool inTableInternalProperty = false;
            Color fillPara = Color.FromArgb(0, 0, 0, 0);
            string textHighlight = string.Empty;
            System.Globalization.CultureInfo ci = _document.CurrentCulture;
            List<float> sizes = new List<float>();
            while (reader.Read())
            {
                string descr = GetName(reader);
                switch (descr)
                {
                    case "tblPrEx":
                        inTableProperty = reader.NodeType == XmlNodeType.Element;
                        break;
                    case "tblCellMar":
                        if (inTableProperty)
                        {
                            inTableInternalProperty = reader.NodeType == XmlNodeType.Element;
                            break;
                        }
                        inTableInternalProperty = false;
                        break;
                    case "trPr":
                        break;
                    default:
                        switch (reader.NodeType)
                        {
                            case XmlNodeType.Element:
                                descr = GetName(reader);
                                switch (descr)
                                {
                                    case "top":
                                        while (reader.MoveToNextAttribute())
                                        {
                                            switch (GetName(reader))
                                            {
                                                case "w":
                                                    if (inTableInternalProperty)
                                                        row.TopCellSpacing = (float)ToDouble(reader.Value);
                                                    break;
                                                case "type":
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
                                                    if (inTableInternalProperty)
                                                        row.BottomCellSpacing = (float)ToDouble(reader.Value);
                                                    break;
                                                case "type":
                                                    break;
                                            }
                                        }
                                        break;
                                    case "trHeight":
                                        while (reader.MoveToNextAttribute())
                                        {
                                            if (GetName(reader) == "val")
                                                row.Height = ToCoordinate(reader.Value);
                                        }
                                        break;
                                    case "jc":
                                        while (reader.MoveToNextAttribute())
                                        {
                                            if (GetName(reader) == "val")
                                            {
                                                _document.CurrentAlignment = GetAlignment(reader.Value);
                                                row.Alignment = SetAlingment(row.Alignment, _document.CurrentAlignment);
                                            }
                                        }
                                        break;
                                    case "tc":
                                        RtfCell cell = ReadCell(reader, row);
                                        if (cell != null)
                                        {
                                            row.Cells.Add(cell);
                                            // (a cell spanning grid columns stands for their cells, which DOCX leaves
                                            // out: they are added for the table's SetMerged to cover, as 302's RTF
                                            // reader adds its filler cells; else the row's next cells were merged)
                                            long span;
                                            if (_merges.TryGetValue(cell, out span))
                                                for (int i = 1; i < (int)(span & 0xFFFFF); i++)
                                                    row.Cells.Add(new RtfCell(row.Cells));
                                        }
                                        break;
                                }
                                break;
                            case XmlNodeType.EndElement:
                                if (GetName(reader).Equals(path))
                                    return row;
                                break;
                        }
                        break;
                }
            }
            DocxTest(false);

            return null;
        }

        /// <summary>
        /// Reads one w:tc cell: properties, merge markers and its content.
        /// </summary>
        private RtfCell ReadCell(XmlReader reader, RtfRow row)
        {
            string path = GetName(reader);
            if (!path.Equals("tc"))
                return null;

            RtfCell cell = new RtfCell(row.Cells);

            string color = string.Empty;
            string highlight = string.Empty;
            bool inTableProperty = false;
            bool inTableInternalProperty = false;
            Color fillPara = Color.FromArgb(0, 0, 0, 0);
            string textHighlight = string.Empty;
            System.Globalization.CultureInfo ci = _document.CurrentCulture;
            List<float> sizes = new List<float>();
            while (reader.Read())
            {
                string descr = GetName(reader);
                switch (descr)
                {
                    case "tcPr":
                        inTableProperty = reader.NodeType == XmlNodeType.Element;
                        break;
                    case "tblCellMar":
                        if (inTableProperty)
                        {
                            inTableInternalProperty = reader.NodeType == XmlNodeType.Element;
                            break;
                        }
                        break;
                    case "tblGrid":
                        inTableProperty = reader.NodeType == XmlNodeType.Element;
                        break;
                    default:
                        switch (reader.NodeType)
                        {
                            case XmlNodeType.Element:
                                descr = GetName(reader);
                                switch (descr)
                                {
                                    case "tcBorders":
                                        if (!inTableProperty)
                                        {
                                            break;
                                        }
                                        else
                                        {
                                            ReadBorder(reader, cell);
                                            break;
                                        }
                                    case "tcMar":
                                        if (!inTableProperty)
                                        {
                                            break;
                                        }
                                        else
                                        {
                                            ReadCellMargins(reader, cell);
                                            break;
                                        }
                                    case "tcW":
                                        while (reader.MoveToNextAttribute())
                                        {
                                            switch (GetName(reader))
                                            {
                                                case "w":
                                                    // The width is taken only inside tcPr.
                                                    if (!inTableProperty)
                                                        break;
                                                    cell.Width = ToCoordinate(reader.Value);
                                                    break;
                                                case "type":
                                                    if (reader.Value.Equals("auto"))
                                                        cell.Width = 0;
                                                    break;
                                            }
                                        }
                                        break;
                                    case "gridSpan":
                                        while (reader.MoveToNextAttribute())
                                        {
                                            if (GetName(reader) == "val")
                                            {
                                                int span = ToInteger(reader.Value);
                                                if (span > 0)
                                                    _merges.Add(cell, (1L << 32) + span);
                                            }
                                        }
                                        break;
                                    case "vMerge":
                                        bool restart = false;
                                        while (reader.MoveToNextAttribute())
                                        {
                                            if (GetName(reader) == "val")
                                                restart = reader.Value.Equals("restart");
                                        }
                                        // A restart opens a vertical merge of one row; a
                                        // continuation extends an existing merge by one row.
                                        if (restart)
                                        {
                                            if (!_merges.ContainsKey(cell))
                                                _merges.Add(cell, (1L << 32) + 1);
                                        }
                                        else
                                        {
                                            foreach (var kvp in _merges)
                                            {
                                                RtfCell tCell = kvp.Key;
                                                // The current row is not added to the table yet, so
                                                // Rows.Count is its index. The merge whose row span
                                                // ends right above it, in this cell's column (the
                                                // cell is not added yet, so Cells.Count is its index),
                                                // is extended: start row 2 with span 1 matches while
                                                // row 3 is read and grows to 2.
                                                if (tCell.Row.Index + (kvp.Value >> 32) == cell.Table.Rows.Count && tCell.Index == row.Cells.Count)
                                                {
                                                    long settings = kvp.Value;
                                                    int rowMerge = (int)(settings >> 32);
                                                    int columnMerge = (int)(settings & 0xFFFFF);
                                                    _merges[tCell] = ((rowMerge + 1L) << 32) + columnMerge;
                                                    break;
                                                }
                                            }
                                        }
                                        break;
                                    case "vAlign":
                                        while (reader.MoveToNextAttribute())
                                        {
                                            if (GetName(reader) == "val")
                                            {
                                                string value = reader.Value.Trim().ToLower();
                                                switch (value)
                                                {
                                                    case "center":
                                                        // Vertical alignment changes only the vertical part
                                                        // and keeps the horizontal one; "top" is not handled
                                                        // and leaves the alignment as it is.
                                                        switch (cell.Alignment)
                                                        {
                                                            case ContentAlignment.TopLeft:
                                                            case ContentAlignment.MiddleLeft:
                                                            case ContentAlignment.BottomLeft:
                                                                cell.Alignment = ContentAlignment.MiddleLeft;
                                                                break;
                                                            case ContentAlignment.TopCenter:
                                                            case ContentAlignment.MiddleCenter:
                                                            case ContentAlignment.BottomCenter:
                                                                cell.Alignment = ContentAlignment.MiddleCenter;
                                                                break;
                                                            case ContentAlignment.TopRight:
                                                            case ContentAlignment.MiddleRight:
                                                            case ContentAlignment.BottomRight:
                                                                cell.Alignment = ContentAlignment.MiddleRight;
                                                                break;
                                                        }
                                                        break;
                                                    case "bottom":
                                                        switch (cell.Alignment)
                                                        {
                                                            case ContentAlignment.TopLeft:
                                                            case ContentAlignment.MiddleLeft:
                                                            case ContentAlignment.BottomLeft:
                                                                cell.Alignment = ContentAlignment.BottomLeft;
                                                                break;
                                                            case ContentAlignment.TopCenter:
                                                            case ContentAlignment.MiddleCenter:
                                                            case ContentAlignment.BottomCenter:
                                                                cell.Alignment = ContentAlignment.BottomCenter;
                                                                break;
                                                            case ContentAlignment.TopRight:
                                                            case ContentAlignment.MiddleRight:
                                                            case ContentAlignment.BottomRight:
                                                                cell.Alignment = ContentAlignment.BottomRight;
                                                                break;
                                                        }
                                                        break;
                                                }
                                            }
                                        }
                                        break;
                                    case "shd":
                                        while (reader.MoveToNextAttribute())
                                        {
                                            if (GetName(reader) == "fill")
                                                cell.BackFilling = ToRgbColor(reader.Value, 255);
                                        }
                                        break;
                                    case "p":
                                    case "pict":
                                    case "r":
                                    case "tbl":
                                    case "hyperlink":
                                    case "bookmarkStart":
                                    case "bookmarkEnd":
                                        // Nested content keeps its cell as owner; a null result
                                        // from ReadObject is added as well.
                                        var c = ReadObject(reader, cell);
                                        cell.Content.Add(c);
                                        break;
                                }
                                break;
                            case XmlNodeType.EndElement:
                                if (GetName(reader).Equals(path))
                                    return cell;
                                break;
                        }
                        break;
                }
            }
            DocxTest(false);
            return null;
        }

        /// <summary>
        /// Dispatches a body-level element to its reader; bookmarks are built here. Unknown
        /// elements give null.
        /// </summary>
        private RtfObject ReadObject(XmlReader reader, RtfObject owner)
        {
            string type = GetName(reader);
            switch (type)
            {
                case "p":
                    return ReadParagraph(reader, owner);
                case "pict":
                    return ReadPicture(reader, owner);
                case "hyperlink":
                    return ReadHyperlink(reader, owner);
                case "r":
                    return ReadText(reader, owner);
                case "tbl":
                    return ReadTable(reader, owner);
                case "drawing":
                    return ReadDrawingCanvas(reader, owner);
                case "bookmarkStart":
                    RtfBookmarkStart markStart = new RtfBookmarkStart(owner);
                    while (reader.MoveToNextAttribute())
                    {
                        switch (GetName(reader))
                        {
                            case "id":
                                markStart.Identifier = ToInteger(reader.Value);
                                break;
                            case "name":
                                markStart.Name = reader.Value;
                                // Every named start is pushed, whether or not a matching end later
                                // finds it directly.
                                _bookmarks.Push(markStart.Name);
                                break;
                            case "displacedByCustomXml":
                                break;
                        }
                    }
                    return markStart;
                case "bookmarkEnd":
                    RtfBookmarkEnd markEnd = new RtfBookmarkEnd(owner);
                    while (reader.MoveToNextAttribute())
                    {
                        if (GetName(reader) == "id")
                            markEnd.Identifier = ToInteger(reader.Value);
                    }
                    RtfBookmarkStart tempStart = null;
                    // The matching start is looked for in the paragraph, then in its owner, then
                    // in the section content, so a bookmark spanning paragraphs still finds its
                    // name.
                    if (owner is RtfParagraph)
                    {
                        tempStart = GetBookmarkStart(((RtfParagraph)owner).Content, markEnd.Identifier);
                        if (tempStart == null)
                            owner = ((RtfParagraph)owner).Owner;
                    }
                    if (tempStart == null && owner is RtfCollection)
                        tempStart = GetBookmarkStart((RtfCollection)owner, markEnd.Identifier);
                    if (tempStart == null && owner is RtfSection)
                        tempStart = GetBookmarkStart(((RtfSection)owner).Content, markEnd.Identifier);

                    // The stack is popped on every end even when the start is found, keeping
                    // pushes and pops balanced for well-nested bookmarks.
                    string mName = _bookmarks.Count > 0 ? _bookmarks.Pop() : string.Empty;
                    if (tempStart != null)
                        markEnd.Name = tempStart.Name;
                    else
                        markEnd.Name = mName;
                    
                    return markEnd;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Finds a bookmark start by id in a collection and one level into its items; deeper
        /// nesting is not searched.
        /// </summary>
        RtfBookmarkStart GetBookmarkStart(RtfCollection content, int id)
        {
            if (content == null)
                return null;
            foreach (var item in content)
            {
                if (item is RtfBookmarkStart && ((RtfBookmarkStart)item).Identifier == id)
                    return (RtfBookmarkStart)item;
                else if (item is IRtfContent)
                {
                    foreach (var iItem in ((IRtfContent)item))
                    {
                        if (iItem is RtfBookmarkStart && ((RtfBookmarkStart)iItem).Identifier == id)
                            return (RtfBookmarkStart)iItem;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Reads w:sectPr into the section. Header and footer parts are loaded as soon as their
        /// reference is met.
        /// </summary>
        private void ReadSectionProperies(XmlReader reader, RtfSection section)
        {
            int sDepth = reader.Depth;
            int numCol = 0;
            while (reader.Read())
            {
                string decs = GetName(reader);
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        double w, h;
                        switch (decs)
                        {
                            case "pgSz":
                                w = h = 0;
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (GetName(reader))
                                    {
                                        case "w":
                                            w = ToCoordinate(reader.Value);
                                            break;
                                        case "h":
                                            h = ToCoordinate(reader.Value);
                                            break;
                                    }
                                }
                                // Width and height default to 0 when the attribute is missing.
                                section.PageSize = new Size((Real)(w), (Real)(h));
                                break;
                            case "pgMar":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (GetName(reader))
                                    {
                                        case "top":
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
                                            break;
                                    }
                                }
                                break;
                            case "pgBorders":
                                ReadBorder(reader, section);
                                break;
                            case "type":
                                while (reader.MoveToNextAttribute())
                                {
                                    if (GetName(reader) == "val")
                                    {
                                        string type = reader.Value;
                                        switch (type)
                                        {
                                            case "evenPage":
                                                section.SectionBreak = RtfSectionBreak.Even;
                                                break;
                                            case "continuous":
                                                section.SectionBreak = RtfSectionBreak.None;
                                                break;
                                            case "oddPage":
                                                section.SectionBreak = RtfSectionBreak.Odd;
                                                break;
                                        }
                                    }
                                }
                                break;
                            case "cols":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (GetName(reader))
                                    {
                                        case "num":
                                            // The declared column count must be read before the
                                            // col elements; it bounds them and pads the list at
                                            // the end.
                                            numCol = ToInteger(reader.Value);
                                            break;
                                        case "space":
                                            section.ColumnsX = ToCoordinate(reader.Value);
                                            break;
                                    }
                                }
                                break;
                            case "col":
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
                                    }
                                }
                                // More col elements than the declared count is a format error.
                                DocxTest(section.Columns.Count < numCol);
                                section.Columns.Add(column);
                                break;
                            case "headerReference":
                            case "footerReference":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (GetName(reader, new string[] { "r" }))
                                    {
                                        case "id":
                                            LoadHeaderFooter(section, reader.Value, decs == "headerReference" ? "hdr" : "ftr");
                                            break;
                                        case "type":
                                            break;
                                    }
                                }
                                break;
                        }
                        break;
                    case XmlNodeType.EndElement:
                        if (reader.Depth <= sDepth)
                        {
                            // Fewer col elements than declared are padded with default columns.
                            if (section.Columns.Count < numCol)
                            {
                                while (section.Columns.Count < numCol)
                                    section.Columns.Add(new RtfColumn());
                            }
                            return;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Reads a w:sdt block. Run properties in sdtPr and sdtEndPr go to the block's start and
        /// end text, docPartObj values to its gallery and unique flag, and content only from
        /// sdtContent.
        /// </summary>
        private RtfSdtContent ReadSdt(XmlReader reader, RtfSection section)
        {
            RtfSdtContent result = new RtfSdtContent(section);
            int iDepth = reader.Depth;
            bool isSdtPr = false;
            bool isSdtContent = false;
            bool isPrEnd = false;
            bool isSdtPrDefined = false;
            while (reader.Read())
            {
                string tag = GetName(reader);
                switch (tag)
                {
                    case "sdtPr":
                        isSdtPrDefined = reader.NodeType == XmlNodeType.Element;
                        break;
                    case "sdtEndPr":
                        isPrEnd = reader.NodeType == XmlNodeType.Element;
                        break;
                    case "sdtContent":
                        isSdtContent = reader.NodeType == XmlNodeType.Element;
                        break;
                    case "docPartObj":
                        if (isSdtPrDefined)
                        {
                            // Gallery values are taken only inside docPartObj within sdtPr.
                            isSdtPr = reader.NodeType == XmlNodeType.Element;
                            break;
                        }
                        isSdtPr = false;
                        break;
                    default:
                        switch (reader.NodeType)
                        {
                            case XmlNodeType.Element:
                                switch (tag)
                                {
                                    case "rPr":
                                        if (isSdtPrDefined)
                                        {
                                            ReadTextProperties(reader, result.SdtText);
                                            break;
                                        }
                                        if (isPrEnd)
                                        {
                                            ReadTextProperties(reader, result.SdtEndText);
                                            break;
                                        }
                                        break;
                                    case "id":
                                        while (reader.MoveToNextAttribute())
                                        {
                                            int valueId;
                                            if (GetName(reader) == "val")
                                            {
                                                if (isSdtPrDefined && int.TryParse(reader.Value, out valueId))
                                                    result.Id = valueId;
                                            }
                                        }
                                        break;
                                    case "docPartGallery":
                                        while (reader.MoveToNextAttribute())
                                        {
                                            if (GetName(reader) == "val" && isSdtPrDefined && isSdtPr)
                                                result.PartGallery = reader.Value;
                                        }
                                        break;
                                    case "docPartUnique":
                                        while (reader.MoveToNextAttribute())
                                        {
                                            if (GetName(reader) == "val" && isSdtPrDefined && isSdtPr)
                                                result.PartUnique = reader.Value;
                                        }
                                        break;
                                    case "br":
                                        RtfBreak rBreak = null;
                                        while (reader.MoveToNextAttribute())
                                        {
                                            switch (GetName(reader))
                                            {
                                                case "type":
                                                    switch (reader.Value)
                                                    {
                                                        case "page":
                                                            rBreak = new RtfPageBreak(section);
                                                            break;
                                                        case "column":
                                                            rBreak = new RtfColumnBreak(section);
                                                            break;
                                                        case "textWrapping":
                                                            rBreak = new RtfLineBreak(section);
                                                            break;
                                                    }
                                                    break;
                                                case "clear":
                                                    bool fromLeftToRight = reader.Value == "all";
                                                    break;
                                            }
                                        }
                                        if (rBreak == null)
                                            rBreak = new RtfLineBreak(section);
                                        result.Add(rBreak);
                                        var o = rBreak.ParagraphOwner;
                                        break;
                                    default:
                                        var c = ReadObject(reader, result);
                                        // Once the block's table of contents field has ended,
                                        // further content is no longer added.
                                        if (c != null && isSdtContent && 
                                            !(result.TocField != null && result.TocField.CharType == FieldCharType.End))
                                        {
                                            result.Add(c);
                                        }
                                        break;
                                }
                                break;
                            case XmlNodeType.EndElement:
                                if (reader.Depth <= iDepth)
                                    return result;
                                break;
                        }
                        break;
                }
            }
            return result;
        }

        /// <summary>
        /// Reads body content into the section. When a paragraph ends a section, a new section is
        /// added to the main section and receives the content that follows.
        /// </summary>
        private RtfSection ReadSection(XmlReader reader, RtfSection section = null)
        {
            int sDepth = reader.Depth;
            if (section == null)
            {
                section = new RtfSection();
                section.Owner = _document.MainSection;
            }
            // do-while so the element the reader already sits on (the body) is handled before
            // moving on.
            do
            {
                string path = GetName(reader);
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (path)
                        {
                            case "body":
                                DocxTest(reader.Depth <= 2);
                                break;
                            case "sectPr":
                                ReadSectionProperies(reader, section);
                                break;
                            case "sdt":
                                RtfSdtContent sdt = ReadSdt(reader, section);
                                if (sdt != null)
                                    section.Add(sdt);
                                break;
                            case "br":
                                RtfBreak rBreak = null;
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (GetName(reader))
                                    {
                                        case "type":
                                            switch (reader.Value)
                                            {
                                                case "page":
                                                    rBreak = new RtfPageBreak(section);
                                                    break;
                                                case "column":
                                                    rBreak = new RtfColumnBreak(section);
                                                    break;
                                                case "textWrapping":
                                                    rBreak = new RtfLineBreak(section);
                                                    break;
                                            }
                                            break;
                                        case "clear":
                                            bool fromLeftToRight = reader.Value == "all";
                                            break;
                                    }
                                }
                                if (rBreak == null)
                                    rBreak = new RtfLineBreak(section);
                                section.Add(rBreak);
                                var o = rBreak.ParagraphOwner;
                                break;
                            default:
                                var obj = ReadObject(reader, section);
                                if (obj is RtfSection)
                                {
                                    // The returned section follows the paragraph that ended the
                                    // previous one and becomes the target for what follows.
                                    _document.MainSection.Content.Add(obj);
                                    section = (RtfSection)obj;
                                }
                                else if (obj is IDocumentContent)
                                {
                                    section.Content.Add(obj);
                                }
                                break;
                        }
                        break;
                    case XmlNodeType.EndElement:
                        if (reader.Depth <= sDepth)
                            return section;
                        break;
                }
            }
            while (reader.Read());
            return section;
        }

        /// <summary>
        /// Skips the current element and its whole subtree; an empty element has nothing to skip.
        /// </summary>
        private void ReadIgnored(XmlReader reader)
        {
            if (reader.IsEmptyElement)
                return;
            int iDepth = reader.Depth;
            while (reader.Read())
            {
                if ((reader.NodeType == XmlNodeType.EndElement) && (reader.Depth <= iDepth))
                    return;
            }
        }

        private RtfObject ReadOleObject(XmlReader reader, RtfObject owner)
        {
            return ReadPicture(reader, owner, true);
        }

        /// <summary>
        /// Reads a VML w:pict or w:object into a drawing canvas. A canvas holding exactly one shape
        /// with a picture is returned as that picture instead.
        /// </summary>
        private RtfObject ReadPicture(XmlReader reader, RtfObject owner, bool ole = false)
        {
            var descr = string.Empty;
            var picDepth = reader.Depth;
            RtfDrawingCanvas canvas = new RtfDrawingCanvas(owner);
            bool hasFormula = false;
            bool hasHandles = false;
            bool hasContent = false;
            ShapeType shapeType = ShapeType.None;
            Color fillPara = Color.FromArgb(0, 0, 0, 0);
            string textHighlight = string.Empty;
            System.Globalization.CultureInfo ci = _document.CurrentCulture;
            Color shapeLineColor = Color.FromArgb(0, 255, 255, 255);
            Color shapeFillColor = Color.FromArgb(255, 0, 0, 0);
            bool isFilled = false;
            bool isStroked = true;
            double h;
            double w = _document.PageSize.Width;
            RtfShape shapeDef = null;
            while (reader.Read())
            {
                descr = GetName(reader, new string[] { "v", "w" });
                switch (descr)
                {
                    case "formulas":
                        // formulas, handles and txbxContent are tracked on start and end, so f, h
                        // and p children are taken only inside them.
                        hasFormula = reader.NodeType == XmlNodeType.Element;
                        break;
                    case "handles":
                        hasHandles = reader.NodeType == XmlNodeType.Element;
                        break;
                    case "txbxContent":
                        hasContent = reader.NodeType == XmlNodeType.Element;
                        break;
                    default:
                        switch (reader.NodeType)
                        {
                            case XmlNodeType.Element:
                                descr = GetName(reader, new string[] { "v", "o", "w" });
                                switch (descr)
                                {
                                    case "group":
                                        while (reader.MoveToNextAttribute())
                                        {
                                            switch (GetName(reader, new string[] { "o" }))
                                            {
                                                case "id":
                                                    if (reader.Value.ToLower().StartsWith("_x") && reader.Value.Length > 8)
                                                    {
                                                        // Ids are taken from index 8 on: a 12-character
                                                        // value parses that tail as hexadecimal
                                                        // ("_x0000_s1234" gives 4660); longer values parse
                                                        // it as decimal.
                                                        if (reader.Value.Length == 12)
                                                        {
                                                            canvas.Id = ToInteger(reader.Value.Substring(8), 16);
                                                        }
                                                        else
                                                        {
                                                            canvas.Id = ToInteger(reader.Value.Substring(8));
                                                        }
                                                    }
                                                    else
                                                    {
                                                        canvas.Name = reader.Value;
                                                    }
                                                    break;
                                                case "spid":
                                                    if (reader.Value.ToLower().StartsWith("_x") && reader.Value.Length > 8)
                                                    {
                                                        if (reader.Value.Length == 12)
                                                        {
                                                            canvas.Id = ToInteger(reader.Value.Substring(8), 16);
                                                        }
                                                        else
                                                        {
                                                            canvas.Id = ToInteger(reader.Value.Substring(8));
                                                        }
                                                    }
                                                    break;
                                                case "style":
                                                    string[] commands = reader.Value.Split(new char[] { ';' });
                                                    for (int i = 0; i < commands.Length; i++)
                                                    {
                                                        string[] styles = commands[i].Split(new char[] { ':' });
                                                        if (styles.Length >= 2)
                                                        {
                                                            string styleValue = styles[0].Trim().ToLower();
                                                            switch (styleValue)
                                                            {
                                                                case "position":

                                                                    break;
                                                                case "margin-left":
                                                                    canvas.Left = ToCoordinate(styles[1]);
                                                                    break;
                                                                case "margin-top":
                                                                    canvas.Top = ToCoordinate(styles[1]);
                                                                    break;
                                                                case "width":
                                                                    // Width and height are measured from Left and Top,
                                                                    // so margin-left and margin-top must come earlier in
                                                                    // the style to give the right edges.
                                                                    canvas.Right = canvas.Left + ToCoordinate(styles[1]);
                                                                    break;
                                                                case "height":
                                                                    canvas.Bottom = canvas.Top + ToCoordinate(styles[1]);
                                                                    break;
                                                                case "mso-position-horizontal-relative":
                                                                    string posHor = styles[1].Trim().ToLower();
                                                                    switch (posHor)
                                                                    {
                                                                        case "column":
                                                                        // Anything other than margin, page or paragraph is
                                                                        // taken as column-relative.
                                                                        default:
                                                                            canvas.HorizontalPositionRelation = RtfCanvasRelationEnum.Column;
                                                                            break;
                                                                        case "margin":
                                                                            canvas.HorizontalPositionRelation = RtfCanvasRelationEnum.Margin;
                                                                            break;
                                                                        case "page":
                                                                            canvas.HorizontalPositionRelation = RtfCanvasRelationEnum.Page;
                                                                            break;
                                                                        case "paragraph":
                                                                            canvas.HorizontalPositionRelation = RtfCanvasRelationEnum.Para;
                                                                            break;
                                                                    }
                                                                    break;
                                                                case "mso-position-vertical-relative":
                                                                    string posVert = styles[1].Trim().ToLower();
                                                                    switch (posVert)
                                                                    {
                                                                        case "column":
                                                                            canvas.VerticalPositionRelation = RtfCanvasRelationEnum.Column;
                                                                            break;
                                                                        case "margin":
                                                                            canvas.VerticalPositionRelation = RtfCanvasRelationEnum.Margin;
                                                                            break;
                                                                        case "page":
                                                                            canvas.VerticalPositionRelation = RtfCanvasRelationEnum.Page;
                                                                            break;
                                                                        case "line":
                                                                        // Anything other than column, margin or page is
                                                                        // taken as paragraph-relative.
                                                                        default:
                                                                            canvas.VerticalPositionRelation = RtfCanvasRelationEnum.Para;
                                                                            break;
                                                                    }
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
                                            switch (GetName(reader, new string[] { "v" }))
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
                                        while (reader.MoveToNextAttribute())
                                        {
                                            switch (GetName(reader, new string[] { "o" }))
                                            {
                                                case "id":
                                                    if (reader.Value.ToLower().StartsWith("_x") && reader.Value.Length > 8)
                                                    {
                                                        shapeType = (ShapeType)ToInteger(reader.Value.Substring(8));
                                                    }
                                                    break;
                                                case "spt":
                                                    ShapeType tempShapeType = (ShapeType)ToInteger(reader.Value);
                                                    if (tempShapeType != shapeType)
                                                    {
                                                        shapeType = tempShapeType;
                                                    }
                                                    break;
                                                case "preferrelative":
                                                    bool value = reader.Value.ToLower().Equals("t");
                                                    break;
                                                case "filled":
                                                    isFilled = reader.Value.ToLower().Equals("t");
                                                    break;
                                                case "stroked":
                                                    isStroked = reader.Value.ToLower().Equals("t");
                                                    break;
                                                default:
                                                    break;
                                            }
                                        }
                                        break;
                                    case "line":
                                    case "rect":
                                    case "oval":
                                    case "shape":
                                        // The element name decides the type for line, rect and
                                        // oval, overriding shapetype; a generic shape keeps the
                                        // type from the last shapetype.
                                        if (descr.Equals("line") && (shapeType != ShapeType.Line))
                                            shapeType = ShapeType.Line;
                                        else if (descr.Equals("rect") && (shapeType != ShapeType.Rectangle))
                                            shapeType = ShapeType.Rectangle;
                                        else if (descr.Equals("oval") && (shapeType != ShapeType.Ellipse))
                                            shapeType = ShapeType.Ellipse;
                                        shapeDef = new RtfShape(canvas, shapeType);
                                        shapeDef.IsFilled = isFilled;
                                        // A shapetype with stroked="f" makes the outline fully
                                        // transparent.
                                        if (!isStroked)
                                            shapeDef.LineColor = Color.FromArgb(0, 255, 255, 255);
                                        canvas.Shapes.Add(shapeDef);
                                        while (reader.MoveToNextAttribute())
                                        {
                                            switch (reader.Name)
                                            {
                                                case "id":
                                                    if (reader.Value.ToLower().StartsWith("_x") && reader.Value.Length > 8)
                                                    {
                                                        if (reader.Value.Length == 12)
                                                            shapeDef.Id = ToInteger(reader.Value.Substring(8), 16);
                                                        else
                                                            shapeDef.Id = ToInteger(reader.Value.Substring(8));
                                                    }
                                                    break;
                                                case "spid":
                                                    if (reader.Value.ToLower().StartsWith("_x") && reader.Value.Length > 8)
                                                    {
                                                        if (reader.Value.Length == 12)
                                                            canvas.Id = ToInteger(reader.Value.Substring(8), 16);
                                                        else
                                                            canvas.Id = ToInteger(reader.Value.Substring(8));
                                                    }
                                                    break;
                                                case "type":
                                                    // The text after the first nine characters of the
                                                    // type reference is read as the shape type number;
                                                    // it goes through ToInteger, so non-numeric text is
                                                    // a format error.
                                                    shapeDef.ShapeType = (ShapeType)ToInteger(reader.Value.Substring(9));
                                                    break;
                                                case "style":
                                                    string[] shapeStyles = reader.Value.Split(new char[] { ';' });
                                                    for (int i = 0; i < shapeStyles.Length; i++)
                                                    {
                                                        string[] shapeStyle = shapeStyles[i].Split(new char[] { ':' });
                                                        if (shapeStyle.Length < 2)
                                                            continue;
                                                        switch (shapeStyle[0].Trim().ToLower())
                                                        {
                                                            case "position":
                                                            case "mso-position-horizontal":
                                                            case "mso-position-vertical":
                                                                break;
                                                            case "left":
                                                            case "margin-left":
                                                                shapeDef.Left = ToCoordinate(shapeStyle[1]);
                                                                break;
                                                            case "top":
                                                            case "margin-top":
                                                                shapeDef.Top = ToCoordinate(shapeStyle[1]);
                                                                break;
                                                            case "rotation":
                                                                shapeDef.Rotation = (float)(ToDouble(shapeStyle[1]) * 187746.796875 / 180 * Math.PI);
                                                                break;
                                                            case "width":
                                                                shapeDef.Width = ToCoordinate(shapeStyle[1]);
                                                                break;
                                                            case "height":
                                                                shapeDef.Height = ToCoordinate(shapeStyle[1]);
                                                                break;
                                                            case "flip":
                                                                string flip = shapeStyle[1].Trim().ToLower();
                                                                if (flip.Contains("x"))
                                                                    shapeDef.IsFlipHorizontal = true;
                                                                if (flip.Contains("y"))
                                                                    shapeDef.IsFlipVertical = true;
                                                                break;
                                                            case "mso-wrap-style":
                                                                switch (shapeStyle[1].Trim().ToLower())
                                                                {
                                                                    case "none":
                                                                        shapeDef.IsWrapText = false;
                                                                        break;
                                                                    case "tight":
                                                                        shapeDef.IsWrapText = !shapeDef.IsFitShapeToText;
                                                                        break;
                                                                    default:
                                                                        shapeDef.IsWrapText = true;
                                                                        break;
                                                                }
                                                                break;
                                                            case "visibility":
                                                                shapeDef.IsHidden = shapeStyle[1].Trim().ToLower().Equals("hidden");
                                                                break;
                                                        }
                                                    }
                                                    break;
                                                case "from":
                                                    string[] fromPoints = reader.Value.Split(new char[] { ',' });
                                                    if (fromPoints.Length == 2)
                                                    {
                                                        shapeDef.Left = ToCoordinate(fromPoints[0]);
                                                        shapeDef.Top = ToCoordinate(fromPoints[1]);
                                                    }
                                                    break;
                                                case "to":
                                                    string[] toPoints = reader.Value.Split(new char[] { ',' });
                                                    if (toPoints.Length == 2)
                                                    {
                                                        shapeDef.Right = ToCoordinate(toPoints[0]);
                                                        shapeDef.Bottom = ToCoordinate(toPoints[1]);
                                                    }
                                                    break;
                                                case "path":
                                                    // A custom path replaces any preset type with an
                                                    // explicit segment list.
                                                    shapeDef.ShapeType = ShapeType.None;
                                                    int currentCount = 0;
                                                    int frontCommand = -1;
                                                    int backwardsCommand = -1;
                                                    Stack<int> points = new Stack<int>();
                                                    List<Point> workingPoints = new List<Point>();
                                                    List<int> shapeInfo = new List<int>();
                                                    StringBuilder buffer = new StringBuilder();
                                                    string pathItem = reader.Value.Trim();
                                                    // Digits build a number; any other character ends it
                                                    // and pushes it. Once the pushed numbers make up the
                                                    // pairs the current command needs, they are popped
                                                    // in reverse and inserted at the front, which
                                                    // restores file order.
                                                    for (int i = 0; i < pathItem.Length; i++)
                                                    {
                                                        char command = pathItem[i];
                                                        if (char.IsDigit(command))
                                                        {
                                                            buffer.Append(command);
                                                            continue;
                                                        }
                                                        int item1;
                                                        if (!int.TryParse(buffer.ToString(), out item1))
                                                            item1 = 0;
                                                        buffer.Remove(0, buffer.Length);
                                                        points.Push(item1);
                                                        if ((currentCount > 0) && (points.Count == currentCount * 2))
                                                        {
                                                            // Consecutive l or c points are counted so that one
                                                            // segment entry with the total can be written when
                                                            // the next command letter arrives.
                                                            if (frontCommand >= 0)
                                                                frontCommand += currentCount;
                                                            else if (backwardsCommand >= 0)
                                                                backwardsCommand += currentCount / 3;
                                                            List<Point> tPoints = new List<Point>();
                                                            for (int j = 0; j < currentCount; j++)
                                                            {
                                                                int y = points.Pop();
                                                                int x = points.Pop();
                                                                tPoints.Insert(0, new Point(x, y));
                                                            }
                                                            workingPoints.AddRange(tPoints);
                                                        }
                                                        // Commas only separate numbers; every other
                                                        // character first flushes the pending count and then
                                                        // is handled as a command.
                                                        if (command != ',')
                                                        {
                                                            if (frontCommand > 0)
                                                            {
                                                                shapeInfo.Add(frontCommand);
                                                                shapeInfo.Add(44032);
                                                                frontCommand = -1;
                                                            }
                                                            else if (backwardsCommand > 0)
                                                            {
                                                                shapeInfo.Add(0x2000 | backwardsCommand);
                                                                shapeInfo.Add(44032);
                                                                backwardsCommand = -1;
                                                            }
                                                            switch (command)
                                                            {
                                                                case 'm':
                                                                    shapeInfo.Add(16384);
                                                                    currentCount = 1;
                                                                    points.Clear();
                                                                    break;
                                                                case 'x':
                                                                    shapeInfo.Add(24577);
                                                                    currentCount = 0;
                                                                    break;
                                                                case 'e':
                                                                    shapeInfo.Add(32768);
                                                                    currentCount = 0;
                                                                    break;
                                                                case 'l':
                                                                    shapeInfo.Add(44032);
                                                                    frontCommand = 0;
                                                                    currentCount = 1;
                                                                    break;
                                                                case 'c':
                                                                    shapeInfo.Add(44288);
                                                                    backwardsCommand = 0;
                                                                    currentCount = 3;
                                                                    break;
                                                            }
                                                        }
                                                    }
                                                    // Vertices are written in the order collected, one
                                                    // row of x and y per point.
                                                    int count = workingPoints.Count;
                                                    shapeDef.SegmentInfo = shapeInfo.ToArray();
                                                    shapeDef.Verticies = new int[count, 2];
                                                    for (int k = 0; k < count; k++)
                                                    {
                                                        shapeDef.Verticies[k, 0] = (int)workingPoints[k].X;
                                                        shapeDef.Verticies[k, 1] = (int)workingPoints[k].Y;
                                                    }
                                                    break;
                                                case "filled":
                                                    shapeDef.IsFill = reader.Value.ToLower().Equals("t");
                                                    break;
                                                case "fillcolor":
                                                    shapeDef.FillColor = ToNamedColor(reader.Value);
                                                    break;
                                                case "strokecolor":
                                                    shapeDef.LineColor = ToNamedColor(reader.Value);
                                                    break;
                                                case "strokeweight":
                                                    // The stroke weight in points is scaled by 12700 and
                                                    // rounded.
                                                    shapeDef.LineWidth = (int)Math.Round(ToCoordinate(reader.Value) * 12700f);
                                                    break;
                                            }
                                        }
                                        break;
                                    case "f":
                                        if (!hasFormula)
                                            break;
                                        else
                                        {
                                            while (reader.MoveToNextAttribute())
                                            {
                                                bool param = reader.Name == "eqn";
                                            }
                                            break;
                                        }
                                    case "path":
                                        while (reader.MoveToNextAttribute())
                                        {
                                            switch (GetName(reader, new string[] { "o" }))
                                            {
                                                case "arrowok":
                                                case "extrusionok":
                                                case "gradientshapeok":
                                                    break;
                                                case "connecttype":
                                                    string fields = reader.Value.ToLower();
                                                    break;
                                                case "connectlocs":
                                                default:
                                                    break;
                                            }
                                        }
                                        break;
                                    case "h":
                                        if (!hasHandles)
                                            break;
                                        else
                                        {
                                            while (reader.MoveToNextAttribute())
                                            {
                                                switch (GetName(reader, new string[] { "v" }))
                                                {
                                                    case "position":
                                                    case "polar":
                                                        break;
                                                    default:
                                                        break;
                                                }
                                            }
                                            break;
                                        }
                                    case "imagedata":
                                        string imageId = string.Empty;
                                        string imageTitle = string.Empty;
                                        while (reader.MoveToNextAttribute())
                                        {
                                            switch (GetName(reader, new string[] { "r", "o" }))
                                            {
                                                case "id":
                                                    imageId = reader.Value;
                                                    break;
                                                case "title":
                                                    imageTitle = reader.Value;
                                                    break;
                                                default:
                                                    break;
                                            }
                                        }
                                        // An imagedata without an id, or whose image does not
                                        // load, skips the rest of the element handling.
                                        if (string.IsNullOrEmpty(imageId))
                                            continue;
                                        C1Bitmap bitmap = LoadImage(imageId);
                                        if (bitmap == null)
                                            continue;
                                        RtfPicture picture = new RtfPicture(owner, bitmap);
                                        picture.Title = imageTitle;
                                        // shapeDef must be set by an earlier shape element;
                                        // imagedata before any shape throws
                                        // NullReferenceException.
                                        shapeDef.Picture = picture;
                                        break;
                                    case "wrap":
                                        while (reader.MoveToNextAttribute())
                                        {
                                            if ((GetName(reader) == "type") && (shapeDef != null))
                                                shapeDef.DrawingShape.Wrap = GetWrapType(reader.Value);
                                        }
                                        break;
                                    case "textbox":
                                        while (reader.MoveToNextAttribute())
                                        {
                                            switch (GetName(reader))
                                            {
                                                case "style":
                                                    string[] textboxes = reader.Value.Split(new char[] { ';' });
                                                    for (int i = 0; i < textboxes.Length; i++)
                                                    {
                                                        string[] textbox = textboxes[i].Split(new char[] { ':' });
                                                        string key = textbox[0];
                                                        switch (key)
                                                        {
                                                            case "mso-fit-shape-to-text":
                                                                // A bare key without a value counts as true.
                                                                shapeDef.IsFitShapeToText = textbox.Length < 2 || textbox[1].Equals("t");
                                                                break;
                                                            case "layout-flow":
                                                                if (textbox.Length > 1)
                                                                {
                                                                    if (textbox[1].Equals("vertical-ideographic"))
                                                                    {
                                                                        shapeDef.TextFlow = RtfTextFlow.TopToBottom;
                                                                    }
                                                                    else if (textbox[1].Contains("vertical"))
                                                                    {
                                                                        shapeDef.TextFlow = RtfTextFlow.BottomToTop;
                                                                    }
                                                                }
                                                                break;
                                                            case "mso-layout-flow-alt":
                                                                if ((textbox.Length > 1) && textbox[1].Equals("bottom-to-top"))
                                                                    shapeDef.TextFlow = RtfTextFlow.BottomToTop;
                                                                break;
                                                        }
                                                    }
                                                    break;
                                                case "inset":
                                                    TextBoxShape textShape = shapeDef.DrawingShape as TextBoxShape;
                                                    if (textShape == null)
                                                        break;
                                                    else
                                                    {
                                                        int i = 0;
                                                        string[] paddingValues = reader.Value.Split(new char[] { ',' });
                                                        for (int j = 0; j < paddingValues.Length; j++)
                                                        {
                                                            string paddingValue = paddingValues[j];
                                                            // Inset values are positional: left, top, right,
                                                            // bottom. Unparsable values still take their
                                                            // position, so "0.1,x,0.1" sets left and right only.
                                                            i++;
                                                            double value;
                                                            if (!double.TryParse(paddingValue, out value))
                                                                continue;
                                                            switch (i)
                                                            {
                                                                case 1:
                                                                    // Each value is scaled by 635 and rounded: 2 gives
                                                                    // 1270.
                                                                    textShape.TextMarginLeft = (int)Math.Round(value * 635);
                                                                    break;
                                                                case 2:
                                                                    textShape.TextMarginTop = (int)Math.Round(value * 635);
                                                                    break;
                                                                case 3:
                                                                    textShape.TextMarginRight = (int)Math.Round(value * 635);
                                                                    break;
                                                                case 4:
                                                                    textShape.TextMarginBottom = (int)Math.Round(value * 635);
                                                                    break;
                                                            }
                                                        }
                                                        break;
                                                    }
                                                default:
                                                    break;
                                            }
                                        }
                                        break;
                                    case "p":
                                        // Paragraphs are taken only inside txbxContent of a text
                                        // box shape.
                                        if (!hasContent)
                                            break;
                                        TextBoxShape rShape = shapeDef.DrawingShape as TextBoxShape;
                                        if (rShape == null)
                                            break;
                                        RtfParagraph paragraph = ReadParagraph(reader, shapeDef) as RtfParagraph;
                                        if (paragraph == null)
                                            break;
                                        rShape.Content.Add(paragraph);
                                        break;
                                    case "fill":
                                        while (reader.MoveToNextAttribute())
                                        {
                                            switch (GetName(reader))
                                            {
                                                case "opacity":
                                                    if (shapeDef != null)
                                                    {
                                                        double pct = ToDouble(reader.Value);
                                                        shapeDef.FillOpacity = (int)Math.Round(65536 * pct);
                                                    }
                                                    break;
                                            }
                                        }
                                        break;
                                    case "OLEObject":
                                        ReadIgnored(reader);
                                        break;
                                }
                                break;
                            case XmlNodeType.EndElement:
                                if (reader.Depth <= picDepth)
                                {
                                    // A single picture shape is unwrapped and given the shape's
                                    // size.
                                    if (canvas.Shapes.Count == 1 && canvas.Shapes[0].Picture != null)
                                    {
                                        RtfPicture pic = canvas.Shapes[0].Picture;
                                        pic.Width = canvas.Shapes[0].Width;
                                        pic.Height = canvas.Shapes[0].Height;
                                        return pic;
                                    }
                                    return canvas;
                                }
                                break;
                        }
                        break;
                }
            }
            // End of input before the element ends is a format error.
            DocxTest(false);

            return null;
        }

        /// <summary>
        /// Reads a DrawingML w:drawing or mc:AlternateContent into a canvas: anchor or inline
        /// placement, extent, shapes and pictures. Fallback branches are skipped, so only the first
        /// alternative is read.
        /// </summary>
        private RtfDrawingCanvas ReadDrawingCanvas(XmlReader reader, RtfObject owner)
        {
            var descr = string.Empty;
            var picDepth = reader.Depth;
            float totalWidth = -1;
            float totalHeight = -1;
            string result = String.Empty;
            RtfDrawingCanvas canvas = new RtfDrawingCanvas(owner);
            bool gps = false;
            bool gpo = false;
            var iFirst = reader.Name;
            bool hasExtension = false;
            bool hasVml = false;
            string descr1;
            Color shapeLineColor = Color.FromArgb(0, 255, 255, 255);
            Color shapeFillColor = Color.FromArgb(255, 0, 0, 0);
            string textHighlight = string.Empty;
            System.Globalization.CultureInfo ci = _document.CurrentCulture;
            double h;
            double w = _document.PageSize.Width;
            RtfShape shapeDef = null;
            RtfShape nearShapeDef = null;
            while (reader.Read())
            {
                // These tags are matched on start and end; some toggle state and the continue
                // lines skip the element switch below for them.
                descr = GetName(reader, new string[] { "mc", "a", "w", "wp", "wpc", "wps" });
                switch (descr)
                {
                    case "positionH":
                        gpo = reader.NodeType == XmlNodeType.Element;
                        break;
                    case "positionV":
                        gps = reader.NodeType == XmlNodeType.Element;
                        break;
                    case "xfrm":
                        hasExtension = reader.NodeType == XmlNodeType.Element;
                        break;
                    case "extLst":
                        hasExtension = reader.NodeType == XmlNodeType.Element;
                        continue;
                    case "cNvGraphicFramePr":
                    case "solidFill":
                    case "bg":
                    case "whole":
                    case "ln":
                        continue;
                }
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        descr = GetName(reader, new string[] { "mc", "a", "a14", "pic", "w", "wp", "wpc", "wps", "wp14" });
                        switch (descr)
                        {
                            case "Choice":
                                while (reader.MoveToNextAttribute())
                                {
                                    bool business = reader.Name == "Requires";
                                }
                                break;
                            case "anchor":
                                while (reader.MoveToNextAttribute())
                                {
                                    descr1 = reader.Name;
                                    switch (descr1)
                                    {
                                        case "distT":
                                        case "distB":
                                        case "distL":
                                        case "distR":
                                        case "simplePos":
                                        case "relativeHeight":
                                        case "behindDoc":
                                        case "locked":
                                        case "layoutInCell":
                                        case "allowOverlap":
                                        default:
                                            break;
                                    }
                                }
                                break;
                            case "simplePos":
                                while (reader.MoveToNextAttribute())
                                {
                                    descr1 = reader.Name;
                                    switch (descr1)
                                    {
                                        case "x":
                                            int xx = ToInteger(reader.Value);
                                            // Offsets and extents here are divided by 12600:
                                            // 1260000 gives 100.
                                            canvas.Left = xx / 12600f;
                                            break;
                                        case "y":
                                            int yy = ToInteger(reader.Value);
                                            canvas.Top = yy / 12600f;
                                            break;
                                    }
                                }
                                break;
                            case "positionH":
                                gpo = reader.NodeType == XmlNodeType.Element;
                                while (reader.MoveToNextAttribute())
                                {
                                    if (reader.Name == "relativeFrom")
                                    {
                                        descr1 = reader.Value.ToLower();
                                        switch (descr1)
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
                                        }
                                    }
                                }
                                break;
                            case "positionV":
                                gps = reader.NodeType == XmlNodeType.Element;
                                while (reader.MoveToNextAttribute())
                                {
                                    if (reader.Name == "relativeFrom")
                                    {
                                        descr1 = reader.Value.ToLower();
                                        switch (descr1)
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
                                        }
                                    }
                                }
                                break;
                            case "posOffset":
                                if (gpo)
                                {
                                    // The offset is the text node right after posOffset, so the
                                    // reader steps onto it; positionH/positionV flags pick the
                                    // axis.
                                    reader.Read();
                                    canvas.HorizontalPosition = ToInteger(reader.Value) / 12600f;
                                }
                                else if (gps)
                                {
                                    reader.Read();
                                    canvas.VerticalPosition = (ToInteger(reader.Value) / 12600f);
                                }
                                break;
                            case "extent":
                                while (reader.MoveToNextAttribute())
                                {
                                    descr1 = reader.Name;
                                    switch (descr1)
                                    {
                                        case "cx":
                                            w = ToInteger(reader.Value) / 12600f;
                                            totalWidth = (float)w;
                                            canvas.Right = canvas.Left + (float)w;
                                            break;
                                        case "cy":
                                            h = ToInteger(reader.Value) / 12600f;
                                            totalHeight = (float)h;
                                            canvas.Bottom = canvas.Top + (float)h;
                                            break;
                                    }
                                }
                                break;
                            case "effectExtent":
                                while (reader.MoveToNextAttribute())
                                {
                                    descr1 = reader.Name;
                                }
                                break;
                            case "docPr":
                                while (reader.MoveToNextAttribute())
                                {
                                    descr1 = reader.Name;
                                    switch (descr1)
                                    {
                                        case "id":
                                            canvas.Id = ToInteger(reader.Value);
                                            break;
                                        case "name":
                                            canvas.Name = reader.Value;
                                            break;
                                    }
                                }
                                break;
                            case "graphicFrameLocks":
                                while (reader.MoveToNextAttribute())
                                {
                                    descr1 = reader.Name;
                                }
                                break;
                            case "wsp":
                                RtfShape shape = ReadDrawingShape(reader, canvas);
                                if (shape != null)
                                {
                                    // The first shape at offset 0,0 is remembered when the canvas
                                    // is still empty.
                                    if((canvas.Shapes.Count == 0) && (nearShapeDef == null))
                                    {
                                        var rectangle = shape.Rectangle;
                                        if ((rectangle.X == 0) && (rectangle.Y == 0))
                                        {
                                            nearShapeDef = shape;
                                        }
                                    }
                                    canvas.Shapes.Add(shape);
                                    shapeDef = shape;
                                }
                                break;
                            case "inline":
                                // An inline drawing gets one transparent-outlined shape; a
                                // following pic element sets its picture.
                                shapeDef = new RtfShape(canvas);
                                shapeDef.LineColor = Color.FromArgb(0, 255, 255, 255);
                                while (reader.MoveToNextAttribute())
                                {
                                    descr1 = reader.Name;
                                    switch (descr1)
                                    {
                                        case "distT":
                                            shapeDef.TextTop = ToInteger(reader.Value);
                                            break;
                                        case "distB":
                                            shapeDef.TextBottom = ToInteger(reader.Value);
                                            break;
                                        case "distL":
                                            shapeDef.TextLeft = ToInteger(reader.Value);
                                            break;
                                        case "distR":
                                            shapeDef.TextRight = ToInteger(reader.Value);
                                            break;
                                    }
                                }
                                canvas.Shapes.Add(shapeDef);
                                break;
                            case "cNvPr":
                                while (reader.MoveToNextAttribute())
                                {
                                    descr1 = reader.Name;
                                    switch (descr1)
                                    {
                                        case "id":
                                            ToInteger(reader.Value);
                                            break;
                                        case "name":
                                            break;
                                    }
                                }
                                break;
                            case "spLocks":
                                while (reader.MoveToNextAttribute())
                                {
                                    bool business1 = reader.Name == "noChangeArrowheads";
                                }
                                break;
                            case "spPr":
                                while (reader.MoveToNextAttribute())
                                {
                                    bool business1 = reader.Name == "mode";
                                }
                                break;
                            case "off":
                                if (!hasExtension)
                                    continue;
                                while (reader.MoveToNextAttribute())
                                {
                                    descr1 = reader.Name;
                                }
                                break;
                            case "ext":
                                if (hasExtension)
                                {
                                    while (reader.MoveToNextAttribute())
                                    {
                                        descr1 = reader.Name;
                                        switch (descr1)
                                        {
                                            case "cx":
                                            case "cy":
                                                float size = ToInteger(reader.Value) / 12600f;
                                                break;
                                        }
                                    }
                                }
                                else if (hasVml)
                                {
                                    while (reader.MoveToNextAttribute())
                                    {
                                        bool business1 = reader.Name == "uri";
                                    }
                                }
                                break;
                            case "srgbClr":
                                while (reader.MoveToNextAttribute())
                                {
                                    if (reader.Name == "val")
                                        ToRgbColor(reader.Value, 255);
                                }
                                break;
                            case "pic":
                                if (shapeDef != null)
                                    shapeDef.Picture = ReadShapePicture(reader, shapeDef);
                                break;
                            case "hiddenLine":
                                while (reader.MoveToNextAttribute())
                                {
                                    bool business1 = reader.Name == "w";
                                }
                                break;
                            case "Fallback":
                                ReadIgnored(reader);
                                break;
                            case "wrapTight":
                                // A wrapTight element adds a new empty shape and skips its
                                // polygon, so a later pic attaches to it.
                                shapeDef = new RtfShape(canvas);
                                canvas.Shapes.Add(shapeDef);
                                ReadIgnored(reader);
                                break;
                        }
                        break;
                    case XmlNodeType.EndElement:
                        if (reader.Depth <= picDepth)
                        {
                            // The outer element's end returns the canvas.
                            return canvas;
                        }
                        // A deeper end tag with the same name as the starting element means a
                        // nested copy ended, and null is returned.
                        if (reader.Name.Equals(iFirst))
                        {
                            return null;
                        }
                        break;
                }
            }
            DocxTest(false);

            return null;
        }

        /// <summary>
        /// Reads one wps:wsp shape: geometry, colors, text body and custom path. The path is
        /// converted into segment codes and vertices at the end tag.
        /// </summary>
        private RtfShape ReadDrawingShape(XmlReader reader, RtfObject owner)
        {
            var picDepth = reader.Depth;
            RtfShape s = new RtfShape(owner);
            s.LineColor = Color.FromArgb(0, 255, 255, 255);
            string value = string.Empty;
            string descr = string.Empty;
            bool isBox = false;
            bool isEquation = false;
            bool hasExtension = false;
            bool hasPath = false;
            bool hasText = false;
            bool hasBody = false;
            int vertexIndex = 0;
            List<PathItem> pathItems = new List<PathItem> ();
            Dictionary<string, string> equationItems = new Dictionary<string, string>();

            while (reader.Read())
            {
                string item = GetName(reader, new string[] { "a", "w", "wp", "wps", "wne" });
                switch (item)
                {
                    case "spPr":
                        if (reader.NodeType == XmlNodeType.Element)
                            break;
                        // The type is derived when spPr ends from the cNvPr name read earlier: a
                        // name such as "Rectangle 3" gives a rectangle. Names without a known
                        // prefix keep the current type.
                        if (value.StartsWith("Line "))
                            s.ShapeType = ShapeType.Line;
                        else if (value.StartsWith("Rectangle "))
                            s.ShapeType = ShapeType.Rectangle;
                        else if (value.StartsWith("Oval "))
                            s.ShapeType = ShapeType.Ellipse;
                        else if (value.StartsWith("Arc "))
                            s.ShapeType = ShapeType.Arc;
                        else if (value.StartsWith("Text Box "))
                            s.ShapeType = ShapeType.TextBox;
                        continue;
                    case "extLst":
                    case "avLst":
                    case "gdLst":
                    case "solidFill":
                        continue;
                    case "cxnLst":
                        hasExtension = reader.NodeType == XmlNodeType.Element;
                        continue;
                    case "pathLst":
                        hasPath = reader.NodeType == XmlNodeType.Element;
                        continue;
                    case "txbx":
                        isBox = reader.NodeType == XmlNodeType.Element;
                        // A text box body makes the shape a text box only when no type is set yet.
                        if (isBox && s.ShapeType == ShapeType.None)
                            s.ShapeType = ShapeType.TextBox;
                        continue;
                    case "txbxContent":
                        hasText = isBox && reader.NodeType == XmlNodeType.Element;
                        continue;
                    case "style":
                        // Skip moves past the whole style subtree, and the node-type switch below
                        // then sees the node that follows it.
                        reader.Skip();
                        break;
                    case "ln":
                        // Inside ln, colors go to the outline instead of the fill; the flag is
                        // cleared on the ln end tag.
                        isEquation = reader.NodeType == XmlNodeType.Element;
                        if (isEquation)
                        { 
                            while (reader.MoveToNextAttribute())
                            {
                                switch (reader.Name)
                                {
                                    case "w":
                                        // A width on ln makes the outline opaque black until an
                                        // srgbClr or schemeClr inside it sets the color.
                                        s.LineColor = Color.FromArgb(255, 0, 0, 0);
                                        s.LineWidth = ToInteger(reader.Value);
                                        break;
                                    case "cmpd":
                                        s.DrawingShape.LineStyle = GetShapeLineStyle(reader.Value);
                                        break;
                                }
                            }
                        }
                        continue;
                }
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        descr = GetName(reader, new string[] { "a", "a14", "w", "wp", "wps", "wne" });
                        switch (descr)
                        {
                            case "cNvPr":
                                while (reader.MoveToNextAttribute())
                                {
                                    descr = reader.Name;
                                    switch (descr)
                                    {
                                        case "id":
                                            s.Id = ToInteger(reader.Value);
                                            break;
                                        case "name":
                                            value = reader.Value;
                                            break;
                                    }
                                }
                                break;
                            case "cNvSpPr":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (GetName(reader, new string[] { "o" }))
                                    {
                                        case "txBox":
                                            isBox = ToInteger(reader.Value) == 1;
                                            break;
                                    }
                                }
                                break;
                            case "spLocks":
                                while (reader.MoveToNextAttribute())
                                {
                                    bool business1 = reader.Name == "noChangeArrowheads";
                                }
                                break;
                            case "spPr":
                                while (reader.MoveToNextAttribute())
                                {
                                    bool business1 = reader.Name == "bwMode";
                                }
                                break;
                            case "xfrm":
                                while (reader.MoveToNextAttribute())
                                {
                                    descr = reader.Name;
                                    switch (descr)
                                    {
                                        case "flipH":
                                        case "flipV":
                                            break;
                                    }
                                }
                                break;
                            case "off":
                                while (reader.MoveToNextAttribute())
                                {
                                    descr = reader.Name;
                                    switch (descr)
                                    {
                                        case "x":
                                            int x = ToInteger(reader.Value);
                                            // Offsets and extents here are divided by 12700:
                                            // 127000 gives 10.
                                            s.Left = x / 12700f;
                                            break;
                                        case "y":
                                            int yi = ToInteger(reader.Value);
                                            s.Top = yi / 12700f;
                                            break;
                                    }
                                }
                                break;
                            case "ext":
                                while (reader.MoveToNextAttribute())
                                {
                                    descr = reader.Name;
                                    switch (descr)
                                    {
                                        case "cx":
                                            // Right and bottom are measured from Left and Top, so
                                            // off must come before ext.
                                            s.Right = s.Left + ToInteger(reader.Value) / 12700f;
                                            break;
                                        case "cy":
                                            s.Bottom = s.Top + ToInteger(reader.Value) / 12700f;
                                            break;
                                    }
                                }
                                break;
                            case "gd":
                                string gdName = string.Empty;
                                while (reader.MoveToNextAttribute())
                                {
                                    descr = reader.Name;
                                    switch (descr)
                                    {
                                        case "name":
                                            gdName = reader.Value;
                                            break;
                                        case "fmla":
                                            if (!string.IsNullOrEmpty(gdName) && !equationItems.ContainsKey(gdName))
                                                equationItems.Add(gdName, reader.Value);
                                            break;
                                    }
                                }
                                break;
                            case "cxn":
                                while (reader.MoveToNextAttribute())
                                {
                                    bool hasKey = reader.Name == "ang";
                                }
                                break;
                            case "pos":
                                if (!hasExtension)
                                    continue;
                                else
                                {
                                    while (reader.MoveToNextAttribute())
                                    {
                                        descr = reader.Name;
                                        switch (descr)
                                        {
                                            case "x":
                                            case "y":
                                                break;
                                        }
                                    }
                                    break;
                                }
                            case "rect":
                                if (!hasExtension)
                                    continue;
                                else
                                {
                                    while (reader.MoveToNextAttribute())
                                    {
                                        descr = reader.Name;
                                        switch (descr)
                                        {
                                            case "r":
                                            case "t":
                                            case "l":
                                            case "b":
                                                break;
                                        }
                                    }
                                    break;
                                }
                            case "path":
                                while (reader.MoveToNextAttribute())
                                {
                                    descr = reader.Name;
                                    switch (descr)
                                    {
                                        case "w":
                                        case "h":
                                            ToInteger(reader.Value);
                                            break;
                                    }
                                }
                                break;
                            case "moveTo":
                                // Each command records how many points it takes; pt elements fill
                                // them in order and extra points are dropped.
                                pathItems.Add(new PathItem() { Cmd = 16384, Pts = new Point[1] });
                                vertexIndex = 0;
                                break;
                            case "lnTo":
                                pathItems.Add(new PathItem() { Cmd = 44032, Pts = new Point[1] });
                                vertexIndex = 0;
                                break;
                            case "cubicBezTo":
                                pathItems.Add(new PathItem() { Cmd = 44288, Pts = new Point[3] });
                                vertexIndex = 0;
                                break;
                            case "close":
                                pathItems.Add(new PathItem() { Cmd = 24577, Pts = new Point[1] });
                                vertexIndex = 0;
                                break;
                            case "pt":
                                int ptX = 0;
                                int ptY = 0;
                                while (reader.MoveToNextAttribute())
                                {
                                    descr = reader.Name;
                                    switch (descr)
                                    {
                                        case "x":
                                            ptX = ToInteger(reader.Value);
                                            break;
                                        case "y":
                                            ptY = ToInteger(reader.Value);
                                            break;
                                    }
                                }
                                if (hasPath && pathItems.Count > 0)
                                {
                                    PathItem last = pathItems[pathItems.Count - 1];
                                    // vertexIndex is reset by each command, so points always go to
                                    // the command just opened.
                                    if (last.Pts.Length != 0 && vertexIndex < last.Pts.Length)
                                    {
                                        last.Pts[vertexIndex] = new Point(ptX, ptY);
                                        vertexIndex++;
                                    }
                                }
                                break;
                            case "srgbClr":
                                while (reader.MoveToNextAttribute())
                                {
                                    if (reader.Name == "val")
                                    {
                                        if (isEquation)
                                            s.LineColor = ToRgbColor(reader.Value, 255);
                                        else
                                            s.FillColor = ToRgbColor(reader.Value, 255);
                                    }
                                }
                                break;
                            case "schemeClr":
                                Color schemeColor = ReadSchemaColor(reader);
                                if (isEquation)
                                    s.LineColor = schemeColor;
                                else
                                    s.FillColor = schemeColor;
                                break;
                            case "hiddenLine":
                                ReadIgnored(reader);
                                break;
                            case "miter":
                                while (reader.MoveToNextAttribute())
                                {
                                    bool hasKey = reader.Name == "lim";
                                }
                                break;
                            case "bodyPr":
                                hasBody = true;
                                while (reader.MoveToNextAttribute())
                                {
                                    descr = reader.Name;
                                    switch (descr)
                                    {
                                        case "rot":
                                            s.Rotation = (float)ToDouble(reader.Value);
                                            break;
                                        case "vert":
                                            switch (reader.Value)
                                            {
                                                case "horz":
                                                    s.TextFlow = RtfTextFlow.LeftToRight;
                                                    break;
                                                case "eaVert":
                                                    s.TextFlow = RtfTextFlow.TopToBottom;
                                                    break;
                                                case "vert270":
                                                    s.TextFlow = RtfTextFlow.BottomToTop;
                                                    break;
                                            }
                                            break;
                                        case "wrap":
                                            s.IsWrapText = reader.Value.Equals("square");
                                            break;
                                        case "lIns":
                                            // Insets use integer division by 20, so remainders are
                                            // dropped: 91440 gives 4572.
                                            s.TextLeft = ToInteger(reader.Value) / 20;
                                            break;
                                        case "tIns":
                                            s.TextTop = ToInteger(reader.Value) / 20;
                                            break;
                                        case "rIns":
                                            s.TextRight = ToInteger(reader.Value) / 20;
                                            break;
                                        case "bIns":
                                            s.TextBottom = ToInteger(reader.Value) / 20;
                                            break;
                                        case "anchor":
                                            s.IsUseShapeAnchor = reader.Value.Equals("ctr");
                                            break;
                                        case "anchorCtr":
                                        case "upright":
                                            break;
                                    }
                                }
                                break;
                            case "spAutoFit":
                                if (hasBody)
                                    s.IsFitShapeToText = true;
                                break;
                            case "noAutofit":
                                if (hasBody)
                                    s.IsFitShapeToText = false;
                                break;
                            case "prstTxWarp":
                                if (!hasBody)
                                    break;
                                while (reader.MoveToNextAttribute())
                                {
                                    if (reader.Name == "prst" && reader.Value.Equals("textNoShape"))
                                        s.IsWrapText = false;
                                }
                                break;
                            case "p":
                                // Paragraphs are taken only inside txbxContent of a text box
                                // shape.
                                if (!hasText)
                                    break;
                                TextBoxShape textShape = s.DrawingShape as TextBoxShape;
                                if (textShape == null)
                                    break;
                                RtfParagraph paragraph = ReadParagraph(reader, s) as RtfParagraph;
                                if (paragraph == null)
                                    break;
                                textShape.Content.Add(paragraph);
                                break;
                            case "pic":
                                s.Picture = ReadShapePicture(reader, s);
                                break;
                            case "prstGeom":
                                while (reader.MoveToNextAttribute())
                                {
                                    bool hasKey = reader.Name == "prst";
                                }
                                break;
                        }
                        break;
                    case XmlNodeType.EndElement:
                        if (reader.Depth <= picDepth)
                        {
                            if (pathItems.Count > 0)
                            {
                                bool isFirst = true;
                                int prevCmd = 0;
                                Point startPoint = new Point(0, 0);
                                List<int> shapeData = new List<int>();
                                List<Point> points = new List<Point>();
                                foreach (var pathItem in pathItems)
                                {
                                    // A close takes the code of the command before it and also
                                    // appends its own code after, so the closed subpath ends with
                                    // the close marker.
                                    shapeData.Add(pathItem.Cmd == 24577 ? prevCmd : pathItem.Cmd);
                                    if (pathItem.Pts.Length > 0)
                                    {
                                        if (isFirst)
                                        {
                                            startPoint = pathItem.Pts[0];
                                            isFirst = false;
                                        }
                                        switch (pathItem.Cmd)
                                        {
                                            case 24577:
                                                break;
                                            case 16384:
                                                // The first point of the path is kept as the start;
                                                // move points are added without a count entry.
                                                points.AddRange(pathItem.Pts);
                                                break;
                                            case 44032:
                                                shapeData.Add(pathItem.Pts.Length);
                                                points.AddRange(pathItem.Pts);
                                                break;
                                            case 44288:
                                                shapeData.Add(8193);
                                                points.AddRange(pathItem.Pts);
                                                break;
                                        }
                                    }
                                    if (pathItem.Cmd == 24577)
                                        shapeData.Add(pathItem.Cmd);
                                    prevCmd = pathItem.Cmd;
                                }
                                // Every converted path ends with this fixed end code.
                                shapeData.Add(32768);

                                int count = points.Count;
                                s.SegmentInfo = shapeData.ToArray();
                                s.Verticies = new int[count, 2];
                                for (int i = 0; i < count; i++)
                                {
                                    s.Verticies[i, 0] = (int)points[i].X;
                                    s.Verticies[i, 1] = (int)points[i].Y;
                                }
                            }
                            return s;
                        }
                        break;
                }
            }
            DocxTest(false);
            return null;
        }

        /// <summary>
        /// Reads pic:pic into a picture for the shape. The image comes from the blip's r:embed
        /// relationship; without one, null is returned.
        /// </summary>
        private RtfPicture ReadShapePicture(XmlReader reader, RtfShape shape)
        {
            var picDepth = reader.Depth;
            bool isBlipFill = false;
            bool hasExtension = false;
            bool isEmbed = false;
            bool isLn = false;
            string title = string.Empty;
            Guid guid = Guid.Empty;
            string embed = string.Empty;
            double iw = 0;
            double ih = 0;

            while (reader.Read())
            {
                string descr = GetName(reader, new string[] { "a", "pic" });
                switch (descr)
                {
                    case "nvPicPr":
                        break;
                    case "blipFill":
                        isBlipFill = reader.NodeType == XmlNodeType.Element;
                        break;
                    case "xfrm":
                        break;
                    case "extLst":
                        bool business1;
                        if (isEmbed)
                            business1 = reader.NodeType == XmlNodeType.Element;
                        else
                            business1 = false;
                        break;
                    case "avLst":
                        break;
                    case "stretch":
                        hasExtension = isBlipFill && reader.NodeType == XmlNodeType.Element;
                        break;
                    case "spPr":
                        break;
                    default:
                        switch (reader.NodeType)
                        {
                            case XmlNodeType.Element:
                                descr = GetName(reader, new string[] { "w", "a", "a14", "pic" });
                                switch (descr)
                                {
                                    case "cNvPr":
                                        while (reader.MoveToNextAttribute())
                                        {
                                            string des = reader.Name;
                                            switch (des)
                                            {
                                                case "id":
                                                    int item = ToInteger(reader.Value);
                                                    break;
                                                case "name":
                                                    title = reader.Value;
                                                    break;
                                            }
                                        }
                                        break;
                                    case "picLocks":
                                        while (reader.MoveToNextAttribute())
                                        {
                                            switch (reader.Name)
                                            {
                                                case "noChangeAspect":
                                                case "noChangeArrowheads":
                                                    break;
                                            }
                                        }
                                        break;
                                    case "blip":
                                        isEmbed = true;
                                        while (reader.MoveToNextAttribute())
                                        {
                                            if (GetName(reader, new string[] { "r" }) == "embed")
                                            {
                                                embed = reader.Value;
                                            }
                                        }
                                        break;
                                    case "ext":
                                        while (reader.MoveToNextAttribute())
                                        {
                                            descr = GetName(reader, new string[] { "a" });
                                            switch (descr)
                                            {
                                                case "uri":
                                                    // A uri that is not a GUID makes the Guid
                                                    // constructor throw, which aborts the load.
                                                    new Guid(reader.Value);
                                                    break;
                                                case "cx":
                                                    // Extents are divided by 12600; they size the shape
                                                    // only when it has no size yet.
                                                    iw = ToDouble(reader.Value) / 12600;
                                                    if (shape.Width <= 0)
                                                        shape.Width = (float)iw;
                                                    break;
                                                case "cy":
                                                    ih = ToDouble(reader.Value) / 12600;
                                                    if (shape.Height <= 0)
                                                        shape.Height = (float)ih;
                                                    break;
                                            }
                                        }
                                        break;
                                    case "useLocalDpi":
                                        while (reader.MoveToNextAttribute())
                                        {
                                            if (reader.Name == "val")
                                                ToInteger(reader.Value);
                                        }
                                        break;
                                    case "off":
                                        while (reader.MoveToNextAttribute())
                                        {
                                            descr = reader.Name;
                                            switch (descr)
                                            {
                                                case "x":
                                                    shape.Left = ToInteger(reader.Value) / 12700f;
                                                    break;
                                                case "y":
                                                    shape.Top = ToInteger(reader.Value) / 12700f;
                                                    break;
                                            }
                                        }
                                        break;
                                    case "noFill":
                                        // noFill after ln clears the outline; before it, the fill.
                                        if (isLn)
                                            shape.IsLine = false;
                                        else
                                            shape.IsFilled = false;
                                        break;
                                    case "ln":
                                        isLn = true;
                                        break;
                                }
                                break;
                            case XmlNodeType.EndElement:
                                if (reader.Depth <= picDepth)
                                {
                                    if (!string.IsNullOrEmpty(embed))
                                    {
                                        C1Bitmap bitmap = LoadImage(embed);
                                        RtfPicture picture = new RtfPicture(shape, bitmap);
                                        picture.Width = (float)iw;
                                        picture.Height = (float)ih;
                                        picture.Title = title;
                                        // A loaded picture turns the shape into a picture frame.
                                        shape.ShapeType = ShapeType.PictureFrame;
                                        return picture;
                                    }
                                    return null;
                                }
                                break;
                        }
                        break;
                }
            }
            DocxTest(false);
            return null;
        }
        
        /// <summary>
        /// Reads a border element's sides into the object; returns true at the matching end tag,
        /// false if input ends first.
        /// </summary>
        private bool ReadBorder(XmlReader reader, RtfBorderObject border)
        {
            var name = reader.Name;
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
                                            border.TopBorderStyle = GetBorderStyle(reader.Value);
                                            // "none" maps to Undefined and sets the width to -1,
                                            // which marks the side as having no border.
                                            if(border.TopBorderStyle == RtfBorderStyle.Undefined)
                                                border.TopBorderWidth = -1;
                                            break;
                                        case "sz":
                                            // Sizes are divided by 8: "4" gives 0.5 and "12" gives
                                            // 1.5.
                                            border.TopBorderWidth = (float)ToDouble(reader.Value) / 8;
                                            break;
                                        case "space":
                                            border.TopSpace = (float)ToDouble(reader.Value) / 8;
                                            break;
                                        case "color":
                                            // "auto" is opaque black; other values are six hex
                                            // digits.
                                            border.TopBorderColor = reader.Value.Equals("auto") ?
                                                Color.FromArgb(255, 0, 0, 0) : ToRgbColor(reader.Value, 255);
                                            break;
                                        case "themeColor":
                                        case "shadow":
                                        case "frame":
                                        case "themeShade":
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
                                            border.BottomBorderStyle = GetBorderStyle(reader.Value);
                                            if (border.BottomBorderStyle == RtfBorderStyle.Undefined)
                                                border.BottomBorderWidth = -1;
                                            break;
                                        case "sz":
                                            border.BottomBorderWidth = (float)ToDouble(reader.Value) / 8;
                                            break;
                                        case "space":
                                            border.BottomSpace = (float)ToDouble(reader.Value) / 8;
                                            break;
                                        case "color":
                                            border.BottomBorderColor = reader.Value.Equals("auto") ?
                                                Color.FromArgb(255, 0, 0, 0) : ToRgbColor(reader.Value, 255);
                                            break;
                                        case "themeColor":
                                        case "shadow":
                                        case "frame":
                                        case "themeShade":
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
                                            border.LeftBorderStyle = GetBorderStyle(reader.Value);
                                            if (border.LeftBorderStyle == RtfBorderStyle.Undefined)
                                                border.LeftBorderWidth = -1;
                                            break;
                                        case "sz":
                                            border.LeftBorderWidth = (float)ToDouble(reader.Value) / 8;
                                            break;
                                        case "space":
                                            border.LeftSpace = (float)ToDouble(reader.Value) / 8;
                                            break;
                                        case "color":
                                            border.LeftBorderColor = reader.Value.Equals("auto") ?
                                                Color.FromArgb(255, 0, 0, 0) : ToRgbColor(reader.Value, 255);
                                            break;
                                        case "themeColor":
                                        case "shadow":
                                        case "frame":
                                        case "themeShade":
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
                                            border.RightBorderStyle = GetBorderStyle(reader.Value);
                                            if (border.RightBorderStyle == RtfBorderStyle.Undefined)
                                                border.RightBorderWidth = -1;
                                            break;
                                        case "sz":
                                            border.RightBorderWidth = (float)ToDouble(reader.Value) / 8;
                                            break;
                                        case "space":
                                            border.RightSpace = (float)ToDouble(reader.Value) / 8;
                                            break;
                                        case "color":
                                            border.RightBorderColor = reader.Value.Equals("auto") ? 
                                                Color.FromArgb(255, 0, 0, 0) : ToRgbColor(reader.Value, 255);
                                            break;
                                        case "themeColor":
                                        case "shadow":
                                        case "frame":
                                        case "themeShade":
                                        default:
                                            break;
                                    }
                                }
                                break;
                            case "insideH":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (GetName(reader))
                                    {
                                        case "val":
                                            border.HorizontalGridStyle = GetBorderStyle(reader.Value);
                                            break;
                                        case "sz":
                                            border.HorizontalGridWidth = (float)ToDouble(reader.Value) / 8;
                                            break;
                                        case "color":
                                            border.HorizontalGridColor = reader.Value.Equals("auto") ?
                                                Color.FromArgb(255, 0, 0, 0) : ToRgbColor(reader.Value, 255);
                                            break;
                                        case "space":
                                        case "themeColor":
                                        case "themeShade":
                                        default:
                                            break;
                                    }
                                }
                                break;
                            case "insideV":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (GetName(reader))
                                    {
                                        case "val":
                                            border.VerticalGridStyle = GetBorderStyle(reader.Value);
                                            break;
                                        case "sz":
                                            border.VerticalGridWidth = (float)ToDouble(reader.Value) / 8;
                                            break;
                                        case "color":
                                            border.VerticalGridColor = reader.Value.Equals("auto") ?
                                                Color.FromArgb(255, 0, 0, 0) : ToRgbColor(reader.Value, 255);
                                            break;
                                        case "space":
                                        case "themeColor":
                                        case "themeShade":
                                        default:
                                            break;
                                    }
                                }
                                break;
                            case "tr2bl":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (GetName(reader))
                                    {
                                        case "val":
                                            ((RtfDiagonalObject)border).ForwardDiagonalStyle = GetBorderStyle(reader.Value);
                                            break;
                                        case "sz":
                                            ((RtfDiagonalObject)border).ForwardDiagonalWidth = (float)ToDouble(reader.Value) / 8;
                                            break;
                                        case "color":
                                            ((RtfDiagonalObject)border).ForwardDiagonalColor = reader.Value.Equals("auto") ?
                                                Color.FromArgb(255, 0, 0, 0) : ToRgbColor(reader.Value, 255);
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                break;
                            case "tl2br":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (GetName(reader))
                                    {
                                        case "val":
                                            ((RtfDiagonalObject)border).BackwardDiagonalStyle = GetBorderStyle(reader.Value);
                                            break;
                                        case "sz":
                                            ((RtfDiagonalObject)border).BackwardDiagonalWidth = (float)ToDouble(reader.Value) / 8;
                                            break;
                                        case "color":
                                            ((RtfDiagonalObject)border).BackwardDiagonalColor = reader.Value.Equals("auto") ?
                                                Color.FromArgb(255, 0, 0, 0) : ToRgbColor(reader.Value, 255);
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
        /// Reads cell margins into the cell's padding; "auto" sets 0. Returns true at the matching
        /// end tag.
        /// </summary>
        private bool ReadCellMargins(XmlReader reader, RtfCell cell)
        {
            var path = reader.Name;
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
                                        case "w":
                                            cell.TopPadding = ToCoordinate(reader.Value);
                                            break;
                                        case "type":
                                            if (reader.Value.Equals("auto"))
                                                cell.TopPadding = 0;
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
                                            cell.BottomPadding = ToCoordinate(reader.Value);
                                            break;
                                        case "type":
                                            if (reader.Value.Equals("auto"))
                                                cell.BottomPadding = 0;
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
                                            cell.LeftPadding = ToCoordinate(reader.Value);
                                            break;
                                        case "type":
                                            if (reader.Value.Equals("auto"))
                                                cell.LeftPadding = 0;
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
                                            cell.RightPadding = ToCoordinate(reader.Value);
                                            break;
                                        case "type":
                                            if (reader.Value.Equals("auto"))
                                                cell.RightPadding = 0;
                                            break;
                                    }
                                }
                                break;
                        }
                        break;
                    case XmlNodeType.EndElement:
                        if (reader.Name.Equals(path))
                        {
                            return true;
                        }
                        break;
                }
            }
            return false;
        }

        /// <summary>
        /// Resolves a schemeClr from the built-in default scheme, then applies lumMod and shade.
        /// </summary>
        private Color ReadSchemaColor(XmlReader reader)
        {
            var iDepth = reader.Depth;
            Color color = Color.FromArgb(0, 0, 0, 0);
            string schema = string.Empty;
            int lum = 0;
            int shade = 0;
            double shadeValue = 0;
            while (reader.MoveToNextAttribute())
            {
                if (reader.Name == "val")
                    schema = reader.Value.Trim();
            }
            int cIndex = ElbeLioDocument.GetColorIndex(schema);
            reader.MoveToElement();
            if (reader.IsEmptyElement)
                return ElbeLioDocument.DefaultColorSchema[cIndex];
            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        string tag = GetName(reader, new string[] { "a" });
                        switch (tag)
                        {
                            case "lumMod":
                                while (reader.MoveToNextAttribute())
                                {
                                    if (reader.Name == "val")
                                        lum = ToInteger(reader.Value);
                                }
                                break;
                            case "shade":
                                while (reader.MoveToNextAttribute())
                                {
                                    if (reader.Name == "val")
                                        shade = ToInteger(reader.Value);
                                }
                                break;
                        }
                        break;
                    case XmlNodeType.EndElement:
                        if (reader.Depth <= iDepth)
                        {
                            Color c = ElbeLioDocument.DefaultColorSchema[cIndex];
                            // lumMod and shade are combined into one tint: lumMod 75000 and shade
                            // 0 give 0.75; lumMod 0 and shade 50000 give -0.5. A total of 0 leaves
                            // the color unchanged.
                            shadeValue = lum / 100000.0;
                            shadeValue += -shade / 100000.0;
                            if (shadeValue != 0)
                                c = ElbeLioDocument.GetTintColor(c, shadeValue);
                            return c;
                        }
                        break;
                }
            }
            return Color.FromArgb(0, 255, 255, 255);
        }

        /// <summary>
        /// Reads a theme color element's children. A scheme color (with tint) wins over srgbClr or
        /// the sysClr last color; if neither yields a color, transparent white is returned.
        /// </summary>
        private Color ReadDrawingColor(XmlReader reader)
        {
            int mAlpha = 255;
            var name = reader.Name;
            Color color = Color.FromArgb(0, 0, 0, 0);
            string colorValue = string.Empty;
            double tintValue = 0;
            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        string decs = GetName(reader, new string[] { "a" });
                        switch (decs)
                        {
                            case "sysClr":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "val":
                                            break;
                                        case "lastClr":
                                            colorValue = reader.Value;
                                            break;
                                    }
                                }
                                break;
                            case "srgbClr":
                                while (reader.MoveToNextAttribute())
                                {
                                    if (reader.Name == "val")
                                        colorValue = reader.Value;
                                }
                                break;
                            case "alpha":
                                while (reader.MoveToNextAttribute())
                                {
                                    if (reader.Name == "val")
                                        mAlpha = ToInteger(reader.Value);
                                }
                                break;
                            case "tint":
                                while (reader.MoveToNextAttribute())
                                {
                                    if (reader.Name == "val")
                                        tintValue = ToDouble(reader.Value) / 100000;
                                }
                                break;
                            case "schemeClr":
                                while (reader.MoveToNextAttribute())
                                {
                                    if (reader.Name == "val" && _clrSchema.ContainsKey(reader.Value))
                                        color = _clrSchema[reader.Value];
                                }
                                break;
                        }
                        break;
                    case XmlNodeType.EndElement:
                        if (reader.Name.Equals(name))
                        {
                            if (!RtfColor.IsEmpty(color))
                            {
                                // Tint is stored divided by 100000: 50000 gives 0.5.
                                return tintValue != 0 ? ToTintColor(color, tintValue) : color;
                            }
                            else if (colorValue != string.Empty && colorValue.Length == 6)
                            {
                                return ToRgbColor(colorValue, mAlpha);
                            }
                            return Color.FromArgb(0, 255, 255, 255);
                        }
                        break;
                }
            }
            return Color.FromArgb(0, 255, 255, 255);
        }
        #endregion

        #region Helping Tools
        /// <summary>
        /// One path command with its code and the points it takes.
        /// </summary>
        class PathItem
        {
            internal int Cmd;
            internal Point[] Pts;
        }
        
        /// <summary>
        /// Every format check ends in FormatException, so callers never see a partially read part
        /// returned as valid.
        /// </summary>
        private static void DocxTest(bool condition)
        {
            if (!condition)
                throw new FormatException("Incorrect format of Word Open XML file (*.docx).");
        }

        internal static string GetName(XmlReader reader)
        {
            return GetName(reader, new string[] { "w" });
        }

        /// <summary>
        /// Strips a namespace prefix only when the reader's prefix is in the list: with "w", "w:p"
        /// gives "p" while "a:p" stays "a:p".
        /// </summary>
        internal static string GetName(XmlReader reader, params string[] prefixs)
        {
            string name = reader.Name;
            for (int i = 0; i < prefixs.Length; i++)
            {
                if (reader.Prefix == prefixs[i])
                    name = name.Substring(prefixs[i].Length + 1);
            }
            return name;
        }

        /// <summary>
        /// Maps w:numFmt values, ignoring case and spaces; unknown formats give None.
        /// </summary>
        private static RtfListType GetListType(string format)
        {
            switch (format.Trim().ToLower())
            {
                case "decimal":
                    return RtfListType.ArabicNumeral;
                case "bullet":
                    return RtfListType.Bullet;
                case "decimalzero":
                    return RtfListType.ZeroArabicNumeral;
                case "lowerroman":
                    return RtfListType.LowerRomanNumeral;
                case "lowerletter":
                    return RtfListType.LowerLetter;
                case "upperroman":
                    return RtfListType.UpperRomanNumeral;
                case "upperletter":
                    return RtfListType.UpperLetter;
                case "none":
                    return RtfListType.None;
                case "aiueofullwidth":
                    return RtfListType.FullWidthBullet;
                case "decimalenclosedcircle":
                    return RtfListType.EnclosedCircle;
                case "ordinal":
                    return RtfListType.OrdinalNumber;
                case "ordinaltext":
                    return RtfListType.OrdinalTextNumber;
                case "cardinaltext":
                    return RtfListType.CardinalTextNumber;
                default:
                    return RtfListType.None;
            }
        }

        private static ShapeLineStyle GetShapeLineStyle(string textLineStyle)
        {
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
                    return ShapeLineStyle.Simple;
            }
        }

        private static ShapeDashedLineStyle GetShapeDashedLineStyle(string textLineStyle)
        {
            switch (textLineStyle)
            {
                case "solid":
                    return ShapeDashedLineStyle.Solid;
                case "sysDash":
                    return ShapeDashedLineStyle.Dash;
                case "sysDot":
                    return ShapeDashedLineStyle.Dot;
                case "sysDashDot":
                    return ShapeDashedLineStyle.DashDot;
                case "sysDashDotDot":
                    return ShapeDashedLineStyle.DashDotDot;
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
                default:
                    return ShapeDashedLineStyle.Solid;
            }
        }
        
        private static ShapeWrapType GetWrapType(string wrapType)
        {
            switch (wrapType)
            {
                case "around":
                    return ShapeWrapType.Around;
                case "through":
                    return ShapeWrapType.Through;
                case "tight":
                    return ShapeWrapType.Tight;
                default:
                    return ShapeWrapType.Default;
            }
        }

        /// <summary>
        /// "auto", "none" and unknown values give Undefined, which callers treat as no alignment.
        /// </summary>
        private static RtfHorizontalAlignment GetAlignment(string alignment)
        {
            switch (alignment.ToLower())
            {
                case "both":
                case "justify":
                    return RtfHorizontalAlignment.Justify;
                case "center":
                    return RtfHorizontalAlignment.Center;
                case "left":
                    return RtfHorizontalAlignment.Left;
                case "right":
                    return RtfHorizontalAlignment.Right;
                case "auto":
                case "none":
                    return RtfHorizontalAlignment.Undefined;
                default:
                    return RtfHorizontalAlignment.Undefined;
            }
        }

        /// <summary>
        /// Replaces the horizontal part of a content alignment and keeps the vertical part; Justify
        /// and Undefined reset it to TopLeft.
        /// </summary>
        private static ContentAlignment SetAlingment(ContentAlignment exist, RtfHorizontalAlignment align)
        {
            switch (align)
            {
                case RtfHorizontalAlignment.Center:
                    switch (exist)
                    {
                        case ContentAlignment.TopLeft:
                        case ContentAlignment.TopRight:
                        case ContentAlignment.TopCenter:
                            return ContentAlignment.TopCenter;
                        case ContentAlignment.MiddleLeft:
                        case ContentAlignment.MiddleRight:
                        case ContentAlignment.MiddleCenter:
                            return ContentAlignment.MiddleCenter;
                        case ContentAlignment.BottomLeft:
                        case ContentAlignment.BottomRight:
                        case ContentAlignment.BottomCenter:
                            return ContentAlignment.BottomCenter;
                    }
                    break;
                case RtfHorizontalAlignment.Left:
                    switch (exist)
                    {
                        case ContentAlignment.TopLeft:
                        case ContentAlignment.TopRight:
                        case ContentAlignment.TopCenter:
                            return ContentAlignment.TopLeft;
                        case ContentAlignment.MiddleCenter:
                        case ContentAlignment.MiddleLeft:
                        case ContentAlignment.MiddleRight:
                            return ContentAlignment.MiddleLeft;
                        case ContentAlignment.BottomCenter:
                        case ContentAlignment.BottomRight:
                        case ContentAlignment.BottomLeft:
                            return ContentAlignment.BottomLeft;
                    }
                    break;
                case RtfHorizontalAlignment.Right:
                    switch (exist)
                    {
                        case ContentAlignment.TopRight:
                        case ContentAlignment.TopCenter:
                        case ContentAlignment.TopLeft:
                            return ContentAlignment.TopRight;
                        case ContentAlignment.MiddleCenter:
                        case ContentAlignment.MiddleRight:
                        case ContentAlignment.MiddleLeft:
                            return ContentAlignment.MiddleRight;
                        case ContentAlignment.BottomCenter:
                        case ContentAlignment.BottomRight:
                        case ContentAlignment.BottomLeft:
                            return ContentAlignment.BottomRight;
                    }
                    break;
            }
            return ContentAlignment.TopLeft;
        }

        private static RtfUnderlineStyle GetUnderline(string underline)
        {
            switch (underline.ToLower())
            {
                case "none":
                    return RtfUnderlineStyle.None;
                case "single":
                    return RtfUnderlineStyle.Single;
                case "words":
                    return RtfUnderlineStyle.ByWord;
                case "double":
                    return RtfUnderlineStyle.Double;
                case "dotted":
                    return RtfUnderlineStyle.Dotted;
                case "hidden":
                    return RtfUnderlineStyle.Hidden;
                case "thick":
                    return RtfUnderlineStyle.Thick;
                case "dash":
                    return RtfUnderlineStyle.Dash;
                case "dashedheavy":
                    return RtfUnderlineStyle.DashedHeavy;
                case "dashlong":
                    return RtfUnderlineStyle.DashLong;
                case "dashlongheavy":
                    return RtfUnderlineStyle.DashLongHeavy;
                case "dot":
                    return RtfUnderlineStyle.Dotted;
                case "dotdash":
                    return RtfUnderlineStyle.DotDash;
                case "dashdotheavy":
                    return RtfUnderlineStyle.DotDashHeavy;
                case "dotdotdash":
                    return RtfUnderlineStyle.DotDotDash;
                case "dashdotdotheavy":
                    return RtfUnderlineStyle.DotDotDashHeavy;
                case "wave":
                    return RtfUnderlineStyle.Wave;
                case "wavydouble":
                    return RtfUnderlineStyle.WavyDouble;
                case "wavyheavy":
                    return RtfUnderlineStyle.WavyHeavy;
                default:
                    return RtfUnderlineStyle.None;
            }
        }

        private static RtfBorderStyle GetBorderStyle(string borderStyle)
        {
            switch (borderStyle)
            {
                case "none":
                    return RtfBorderStyle.Undefined;
                case "single":
                    return RtfBorderStyle.Single;
                case "doubleThick":
                    return RtfBorderStyle.DoubleThick;
                case "shadowed":
                    return RtfBorderStyle.Shadowed;
                case "dotted":
                    return RtfBorderStyle.Dotted;
                case "dashed":
                    return RtfBorderStyle.Dashed;
                case "dashSmallGap":
                    return RtfBorderStyle.DashSmall;
                case "hairline":
                    return RtfBorderStyle.Hairline;
                case "triple":
                    return RtfBorderStyle.Triple;
                case "double":
                    return RtfBorderStyle.Double;
                case "dotDash":
                    return RtfBorderStyle.DotDash;
                case "dotDotDash":
                    return RtfBorderStyle.DotDotDash;
                case "thickThinSmallGap":
                    return RtfBorderStyle.ThickThin;
                case "thinThickSmallGap":
                    return RtfBorderStyle.ThinThick;
                case "thinThickThinSmallGap":
                    return RtfBorderStyle.ThinThickThin;
                case "thickThinMediumGap":
                    return RtfBorderStyle.ThickThinMedium;
                case "thinThickMediumGap":
                    return RtfBorderStyle.ThinThickMedium;
                case "thinThickThinMediumGap":
                    return RtfBorderStyle.ThinThickThinMedium;
                case "thickThinLargeGap":
                    return RtfBorderStyle.ThickThinLarge;
                case "thinThickLargeGap":
                    return RtfBorderStyle.ThinThickLarge;
                case "thinThickThinLargeGap":
                    return RtfBorderStyle.ThinThickThinLarge;
                case "wavy":
                    return RtfBorderStyle.Wavy;
                case "doubleWave":
                    return RtfBorderStyle.DoubleWavy;
                case "dashDotStroked":
                    return RtfBorderStyle.DashDotStroked;
                case "threeDEmboss":
                    return RtfBorderStyle.Emboss;
                case "threeDEngrave":
                    return RtfBorderStyle.Engrave;
                default:
                    return RtfBorderStyle.Undefined;
            }
        }

        /// <summary>
        /// Maps w:shd patterns. "pctNN" is matched against pattern names beginning with Percent,
        /// reading underscores as decimal points and comparing whole numbers, so pct12 matches a
        /// name with 12_5.
        /// </summary>
        private static RtfPatternType GetPattern(string pattern)
        {
            switch (pattern)
            {
                case "solid":
                    return RtfPatternType.Solid;
                case "horzStripe":
                    return RtfPatternType.DarkHorizontal;
                case "vertStripe":
                    return RtfPatternType.DarkVertical;
                case "reverseDiagStripe":
                    return RtfPatternType.DarkForwardDiagonal;
                case "diagStripe":
                    return RtfPatternType.DarkBackwardDiagonal;
                case "horzCross":
                    return RtfPatternType.DarkCross;
                case "diagCross":
                    return RtfPatternType.DarkDiagonalCross;
                case "thinHorzStripe":
                    return RtfPatternType.Horizontal;
                case "thinVertStripe":
                    return RtfPatternType.Vertical;
                case "thinReverseDiagStripe":
                    return RtfPatternType.ForwardDiagonal;
                case "thinDiagStripe":
                    return RtfPatternType.BackwardDiagonal;
                case "thinHorzCross":
                    return RtfPatternType.Cross;
                case "thinDiagCross":
                    return RtfPatternType.DiagonalCross;
                default:
                    if (pattern.StartsWith("pct"))
                    {
                        try
                        {
                            int fillingPercent = Convert.ToInt32(pattern.Substring(3));
                            foreach (RtfPatternType type in Enum.GetValues(typeof(RtfPatternType)))
                            {
                                string name = type.ToString();
                                if (name.StartsWith("Percent"))
                                {
                                    name = name.Substring(7).Replace('_', '.');
                                    try
                                    {
                                        float fillingComparedPercent = Convert.ToSingle(name, System.Globalization.CultureInfo.InvariantCulture);
                                        if (fillingPercent == (int)fillingComparedPercent)
                                            return type;
                                    }
                                    catch
                                    {
                                        // skip
                                    }
                                }
                            }
                        }
                        catch
                        {
                            // skip
                        }
                    }
                    return RtfPatternType.Automatic;
            }
        }

        /// <summary>
        /// Turns "T" into a space and parses with the "u" pattern, which needs a trailing Z. A
        /// failure throws through DocxTest, so the DateTime.Now start value is never returned.
        /// </summary>
        private static DateTime ToDateTimeFromUniversal(string value)
        {
            DateTime result = DateTime.Now;
            try
            {
                result = DateTime.ParseExact(value.Replace('T', ' ').Trim(), 
                    "u", 
                    System.Globalization.CultureInfo.InvariantCulture);
            }
            catch
            {
                DocxTest(false);      
            }
            return result;
        }

        /// <summary>
        /// Returns points. Values with pt, in, pc, mm, cm or tw suffixes are converted: "1in" gives
        /// 72, "2.54cm" gives 72, "6pc" gives 72. A bare number is divided by 20: "1440" gives 72;
        /// a bare decimal like "12.5" fails and is a format error.
        /// </summary>
        private static float ToCoordinate(string value)
        {
            if (string.IsNullOrEmpty(value))
                return 0;
            if (value.EndsWith("pt"))
                return (float)ToDouble(value.Substring(0, value.Length - 2).Trim());
            if (value.EndsWith("in"))
                return (float)(72 * ToDouble(value.Substring(0, value.Length - 2).Trim()));
            if (value.EndsWith("pc"))
                return (float)(12 * ToDouble(value.Substring(0, value.Length - 2).Trim()));
            if (value.EndsWith("mm"))
                return (float)(72 * ToDouble(value.Substring(0, value.Length - 2).Trim()) / 25.4);
            if (value.EndsWith("cm"))
                return (float)(72 * ToDouble(value.Substring(0, value.Length - 2).Trim()) / 2.54);
            if (value.EndsWith("tw"))
                return ToInteger(value.Substring(0, value.Length - 2).Trim()) / 20f;
            return ToInteger(value, 10) / 20f;
        }

        /// <summary>
        /// Plain parse first; if that fails, Convert is tried in base 10, which fails the same way
        /// and ends in a format error.
        /// </summary>
        private static int ToInteger(string value)
        {
            int result;
            if (Int32.TryParse(value, out result))
                return result;
            return ToInteger(value, 10);
        }

        /// <summary>
        /// Chooses base 16 as soon as a non-digit appears (a leading minus excepted): "-12" gives
        /// -12, "1A" gives 26, "10" stays 10.
        /// </summary>
        private static int ToInteger(string value, bool auto)
        {
            int fromBase = 10;
            for (int i = 0; i < value.Length; i++)
            {
                if (char.IsDigit(value, i) || ((i == 0) && (value[0] == '-')))
                    continue;
                fromBase = 16;
                break;
            }
            return ToInteger(value, fromBase);
        }

        /// <summary>
        /// Any conversion failure becomes a FormatException through DocxTest.
        /// </summary>
        private static int ToInteger(string value, int fromBase)
        {
            int result = 0;
            try
            {
                result = Convert.ToInt32(value, fromBase);
            }
            catch
            {
                DocxTest(false);
            }
            return result;
        }

        /// <summary>
        /// Parsed with the invariant culture, so a decimal comma is a format error.
        /// </summary>
        private static double ToDouble(string value)
        {
            double result = 0;
            try
            {
                result = Convert.ToDouble(value, System.Globalization.CultureInfo.InvariantCulture);
            }
            catch
            {
                DocxTest(false);
            }
            return result;
        }
       
        private static Color ToThemeColor(int theme)
        {
            switch (theme)
            {
                case 0:
                    return Color.FromArgb(255, 255, 255, 255);
                case 1:
                    return Color.FromArgb(255, 0, 0, 0);
                case 2:
                    return Color.FromArgb(255, 238, 236, 225);
                case 3:
                    return Color.FromArgb(255, 31, 73, 125);
                case 4:
                    return Color.FromArgb(255, 79, 129, 189);
                case 5:
                    return Color.FromArgb(255, 192, 80, 77);
                case 6:
                    return Color.FromArgb(255, 155, 187, 89);
                case 7:
                    return Color.FromArgb(255, 128, 100, 162);
                case 8:
                    return Color.FromArgb(255, 75, 172, 198);
                case 9:
                    return Color.FromArgb(255, 247, 150, 70);
                default:
                    return Color.FromArgb(255, 255, 255, 255);
            }
        }

        /// <summary>
        /// Text from "[" on is dropped, so "red [3]" gives red. "#RRGGBB" goes through ToRgbColor;
        /// anything else is transparent white.
        /// </summary>
        private static Color ToNamedColor(string colorName)
        {
            switch (colorName.Split(new char[] { '[' })[0].Trim().ToLower())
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
                case "magenta":
                    return Color.FromArgb(255, 255, 0, 255);
                case "white":
                    return Color.FromArgb(255, 255, 255, 255);
                case "black":
                    return Color.FromArgb(255, 0, 0, 0);
                default:
                    if (colorName.StartsWith("#"))
                        return ToRgbColor(colorName.Substring(1), 255);
                    return Color.FromArgb(0, 255, 255, 255);
            }
        }

        /// <summary>
        /// Takes exactly six hex digits: "FF8000" gives 255, 128, 0. Any other length gives
        /// transparent white.
        /// </summary>
        private static Color ToRgbColor(string colorValue, int alpha)
        {
            if (!string.IsNullOrEmpty(colorValue) && (colorValue.Length == 6))
            {
                int r = ToInteger(colorValue.Substring(0, 2), 16);
                int g = ToInteger(colorValue.Substring(2, 2), 16);
                int b = ToInteger(colorValue.Substring(4, 2), 16);
                return Color.FromArgb((byte)alpha, (byte)r, (byte)g, (byte)b);
            }
            return Color.FromArgb(0, 255, 255, 255);
        }

        /// <summary>
        /// A positive tint blends toward white: tint 0.25 on red 100 gives 100 × 0.75 + 255 × 0.25
        /// = 138.75, rounded to 139. A negative tint scales all channels, alpha included: tint -0.5
        /// on 200 gives 100.
        /// </summary>
        private static Color ToTintColor(Color baseColor, double tint)
        {
            if ((tint == 0) || double.IsNaN(tint))
                return baseColor;
            byte a = baseColor.A;
            byte r = baseColor.R;
            byte g = baseColor.G;
            byte b = baseColor.B;
            if (tint > 0)
            {
                double shade = Math.Round(1.0 - tint, 2);
                r = (byte)Math.Round(r * shade + 255 * (1 - shade));
                g = (byte)Math.Round(g * shade + 255 * (1 - shade));
                b = (byte)Math.Round(b * shade + 255 * (1 - shade));
            }
            else
            {
                double top = Math.Round(1.0 + tint, 2);
                a = (byte)Math.Round(a * top);
                r = (byte)Math.Round(r * top);
                g = (byte)Math.Round(g * top);
                b = (byte)Math.Round(b * top);
            }
            return Color.FromArgb(a, r, g, b);
        }
        #endregion
    }
}
