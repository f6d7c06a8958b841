using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using C1.Zip;
using System.Xml;
using System.Globalization;
#if WINDOWS_UWP
using Color = Windows.UI.Color;
using Image = C1.Xaml.Imaging.C1Bitmap;
using Point = Windows.Foundation.Point;
using C1.Xaml.Excel.Tokens;
using C1.Xaml.Imaging;
#else
using System.Drawing;
#endif
#if !WINDOWS_UWP
using C1.ZenraFen.Tokens;
#endif
#if !WINDOWS_UWP
using C1.Win.Bitmap;
#endif

#if WINDOWS_UWP
namespace C1.Xaml.Excel
#else
namespace C1.ZenraFen
#endif
{
    internal class OpenXmlReader
    {
        private Dictionary<string, Dictionary<long, string>> _relationships;
        private Dictionary<string, string> _extensions;
        private Dictionary<string, string> _relations;
        private Dictionary<string, Image> _images;
        private XLStyle _defaultStyle;
        private List<string> _strings;
        private C1ZipFile _zip;
        private C1XLBook _book;
        private List<XLConditionalFormattingRule> _dxfs;
        private long _readed;
        private long _compressed;
        private long _uncompressed;


        public OpenXmlReader(C1XLBook book)
        {
            _relations = new Dictionary<string, string>();
            _extensions = new Dictionary<string, string>();
            _relationships = new Dictionary<string, Dictionary<long, string>>();
            _strings = new List<string>();
            _images = new Dictionary<string, Image>();
            _dxfs = new List<XLConditionalFormattingRule>();
            _book = book;
        }

        public bool Sst
        {
            get
            {
                return _relations.ContainsKey("/xl/sharedStrings.xml");
            }
        }

        public void Load(string fileName, bool fillSheets)
        {
            XlsxAssert(File.Exists(fileName));
            using (C1ZipFile zip = new C1ZipFile(fileName))
            {
                Load(zip, fillSheets);
            }
        }

        public void Load(Stream stream, bool fillSheets)
        {
            C1ZipFile zip = new C1ZipFile(stream);
            Load(zip, fillSheets);
        }

        private static void XlsxAssert(bool condition)
        {
            if (!condition)
            {
                C1XLBook.Throw(Strings.BadOpenXmlFile, true);
            }
        }

        private void Zip_Progress(object sender, ZipProgressEventArgs e)
        {
            _book.OnProgress(1 + 99 * e.PositionLong / (1f + e.FileLengthLong));
        }

        public void Load(C1ZipFile zip, bool fillSheets)
        {
            CompatibilityMode mode = _book.CompatibilityMode;
            _book.CompatibilityMode = CompatibilityMode.Excel2007;

            try
            {
                _book.StartLoad();

                LoadInternal(zip, fillSheets);

                if (fillSheets)
                {
                    _book.FinishLoad();
                }
            }
            finally
            {
                _book.CompatibilityMode = mode;
            }
        }

        public void LoadInternal(C1ZipFile zip, bool fillSheets)
        {
            _readed = 0L;

            _zip = zip;
            LoadRelations(zip);

            using (Stream stream = GetZipStream(zip, "xl/workbook.xml"))
            {
                using (XmlReader reader = XmlReader.Create(stream))
                {
                    LoadBook(reader);
                }
            }

            if (!string.IsNullOrEmpty(_book.vbaCodeName))
            {
                long length;
                Stream vbaStream = GetZipStream(zip, "xl/vbaProject.bin", out length);
                if (vbaStream != null && length > 0)
                {
                    using (vbaStream)
                    {
                        byte[] data = ReadAllBytes(vbaStream);

                        vbaStream.Flush();

                        _book.vbaCodeData = data;
                    }
                }
                else
                {
                    _book.vbaCodeName = string.Empty;
                    _book.vbaCodeGuid = Guid.Empty;
                }
            }

            if (fillSheets)
            {
                for (int i = 0; i < _book.Sheets.Count; i++)
                {
                    LoadSheet(zip, i);
                }
            }
        }

        private Stream GetZipStream(C1ZipFile zip, string name)
        {
            long dummy;
            return GetZipStream(zip, name, out dummy);
        }

        private static byte[] ReadAllBytes(Stream stream)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                stream.CopyTo(ms);
                return ms.ToArray();
            }
        }

        private Stream GetZipStream(C1ZipFile zip, string name, out long length)
        {
            length = -1;
            C1ZipEntry ent = zip.Entries[name.Replace('/', '\\')];

            if (ent == null)
            {
                ent = zip.Entries[name.Replace('\\', '/')];
            }

            if (ent != null)
            {
                length = ent.SizeUncompressed;
                if (_book.UseProgress)
                {
                    _uncompressed = length;
                    _compressed = ent.SizeCompressedLong;
                    _book.OnProgress(1 + 99f * _readed / _book.FileLength);
                    _readed += _compressed;
                }
                return ent.OpenReader();
            }
            return null;
        }

        private void LoadRelations(C1ZipFile zip)
        {
            using (Stream s = GetZipStream(zip, "[Content_Types].xml"))
            {
                using (XmlReader reader = XmlReader.Create(s))
                {
                    LoadContextType(reader);
                }
            }

            using (Stream s = GetZipStream(zip, "_rels/.rels"))
            {
                using (XmlReader reader = XmlReader.Create(s))
                {
                    LoadRelationships(reader, string.Empty);
                }
            }

            using (Stream s = GetZipStream(zip, "xl/_rels/workbook.xml.rels"))
            {
                using (XmlReader reader = XmlReader.Create(s))
                {
                    LoadRelationships(reader, "workbook");
                }
            }

            using (Stream s = GetZipStream(zip, "docProps/core.xml"))
            {
                if (s != null)
                {
                    using (XmlReader reader = XmlReader.Create(s))
                    {
                        LoadCoreProperties(reader);
                    }
                }
            }

            using (Stream s = GetZipStream(zip, "xl/theme/theme1.xml"))
            {
                if (s != null)
                {
                    using (XmlReader reader = XmlReader.Create(s))
                    {
                        LoadThemes(reader);
                    }
                }
            }

            using (Stream s = GetZipStream(zip, "xl/styles.xml"))
            {
                using (XmlReader reader = XmlReader.Create(s))
                {
                    LoadStyles(reader);
                }
            }

            if (Sst)
            {
                using (Stream s = GetZipStream(zip, "xl/sharedStrings.xml"))
                {
                    if (s != null)
                    {
                        using (XmlReader reader = XmlReader.Create(s))
                        {
                            LoadSharedStringTable(reader);
                        }
                    }
                }
            }
        }

        internal void LoadSheet(string fileName, int sheetIndex)
        {
            using (C1ZipFile zip = new C1ZipFile(fileName))
            {
                LoadRelations(zip);
                LoadSheet(zip, sheetIndex);
            }
        }

        internal void LoadSheet(Stream stream, int sheetIndex)
        {
            using (C1ZipFile zip = new C1ZipFile(stream))
            {
                LoadRelations(zip);
                LoadSheet(zip, sheetIndex);
            }
        }

        internal void LoadSheet(C1ZipFile zip, int sheetIndex)
        {
            _zip = zip;
            XLSheet sheet = _book.Sheets[sheetIndex];
            string code = string.IsNullOrEmpty(sheet.Code) ? "sheet" + (sheetIndex + 1) : sheet.Code;
            Stream s = GetZipStream(zip, "xl/worksheets/_rels/" + code + ".xml.rels");

            if (s != null)
            {
                using (s)
                {
                    using (XmlReader reader = XmlReader.Create(s))
                    {
                        LoadRelationships(reader, code);
                    }
                }
            }

            s = GetZipStream(zip, "xl/worksheets/" + code + ".xml");
            if (s == null)
            {
                while (sheetIndex < _book.Sheets.Count)
                {
                    _book.Sheets.RemoveAt(sheetIndex);
                }
                return;
            }

            List<string> files;
            using (s)
            {
                using (XmlReader reader = XmlReader.Create(s))
                {
                    files = LoadSheet(reader, sheet);
                }
            }

            if (_relationships.ContainsKey(code))
            {
                foreach (KeyValuePair<long, string> pair in _relationships[code])
                {
                    string value = pair.Value;

                    if (value.StartsWith("../comments"))
                    {
                        s = GetZipStream(zip, "xl" + value.Substring(2));
                        if (s != null)
                        {
                            using (s)
                            {
                                using (XmlReader reader = XmlReader.Create(s))
                                {
                                    LoadComments(reader, sheet);
                                }
                            }
                        }
                    }
                }
            }

            foreach (string file in files)
            {
                s = GetZipStream(zip, "xl/drawings/_rels/" + file + ".rels");
                if (s != null)
                {
                    using (s)
                    {
                        using (XmlReader reader = XmlReader.Create(s))
                        {
                            LoadRelationships(reader, Path.GetFileNameWithoutExtension(file));
                        }
                    }
                }

                using (Stream stream = GetZipStream(zip, "xl/drawings/" + file))
                {
                    using (XmlReader reader = XmlReader.Create(stream))
                    {
                        if (Path.GetExtension(file).ToLower().Equals(".vml"))
                        {
                            LoadCanvasVml(reader, sheet, Path.GetFileNameWithoutExtension(file));
                        }
                        else
                        {
                            LoadCanvas(reader, sheet, Path.GetFileNameWithoutExtension(file));
                        }
                    }
                }
            }
        }

        private void LoadContextType(XmlReader reader)
        {
            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (reader.Name)
                        {
                            case "Types":
                                XlsxAssert(reader.Depth == 0);
                                XlsxAssert(reader.MoveToNextAttribute());
                                XlsxAssert(reader.Name.StartsWith("xmlns"));
                                break;
                            case "Default":
                                string type = null, extension = null;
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
                                        default:
                                            XmlFormat(reader);
                                            break;
                                    }
                                }
                                XlsxAssert(extension != null || type != null);
                                _extensions.Add(extension, type);
                                break;
                            case "Override":
                                string path = null;
                                type = null;
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "PartName":
                                            path = reader.Value;
                                            break;
                                        case "ContentType":
                                            type = reader.Value;
                                            break;
                                        default:
                                            XmlFormat(reader);
                                            break;
                                    }
                                }
                                XlsxAssert(path != null || type != null);

                                if (path.Equals("/xl/workbook.xml"))
                                {
                                    _book.FileFormat = type.Contains(".template.") ? FileFormat.OpenXmlTemplate : _book.FileFormat;

                                }
                                else if (path.Equals("/xl/vbaProject.bin") && _book.FileFormat != FileFormat.OpenXmlMacro)
                                {
                                    _book.FileFormat = FileFormat.OpenXmlMacro;
                                }

                                _relations.Add(path, type);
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

        private void LoadRelationships(XmlReader reader, string domain)
        {
            Dictionary<long, string> links = new Dictionary<long, string>();
            _relationships.Add(domain, links);
            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (reader.Name)
                        {
                            case "Relationships":
                                XlsxAssert(reader.Depth == 0);
                                XlsxAssert(reader.MoveToNextAttribute());
                                XlsxAssert(reader.Name.StartsWith("xmlns"));
                                break;
                            case "Relationship":
                                string target = null, type = null, id = null;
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
                                    if (id.StartsWith("rId"))
                                    {
                                        string index = id.Substring(3).Trim();
                                        int num = index.Length > 0 ? Convert.ToInt32(index) : -1;
                                        links.Add(num, target);
                                    }
                                    else if (id.StartsWith("R"))
                                    {
                                        string index = id.Substring(1).Trim();
                                        long num = index.Length > 0 ? Convert.ToInt64(index, 16) : -1;
                                        links.Add(num, target);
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

        private void LoadCoreProperties(XmlReader reader)
        {
            bool creator = false;
            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        if (GetName(reader, "dc") == "creator")
                        {
                            creator = true;
                        }
                        else
                        {
                            XmlFormat(reader);
                        }
                        break;

                    case XmlNodeType.Text:
                        if (creator)
                        {
                            _book.Author = reader.Value;
                            creator = false;
                        }
                        break;

                    default:
                        creator = false;
                        break;
                }
            }
        }

        private void LoadSharedStringTable(XmlReader reader)
        {
            XLRichText richText = null;
            bool si = false;
            bool text = false;
            bool sp = false;
            bool phonetic = false;

            StringBuilder builder = new StringBuilder();
            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (GetName(reader, "x", "d"))
                        {
                            case "sst":
                                XlsxAssert(reader.Depth == 0);
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "count":
                                            ToInteger(reader.Value);
                                            break;
                                        case "uniqueCount":
                                            ToInteger(reader.Value);
                                            break;
                                        case "xmlns":
                                            break;
                                        default:
                                            XmlFormat(reader);
                                            break;
                                    }
                                }
                                break;
                            case "siItem":
                            case "si":
                                XlsxAssert(si == false && reader.Depth == 1);
                                si = true;
                                break;
                            case "text":
                            case "t":
                                XlsxAssert(si && reader.Depth >= 2);
                                while (reader.MoveToNextAttribute())
                                {
                                    if (GetName(reader,"xml") == "space")
                                    {
                                        sp = true;
                                    }
                                    else
                                    {
                                        XmlFormat(reader);
                                    }
                                }
                                text = true;
                                break;
                            case "phoneticPr":
                                while (reader.MoveToNextAttribute())
                                {
                                    if (reader.Name == "fontId")
                                    {
                                        ToInteger(reader.Value);
                                    }
                                    else
                                    {
                                        XmlFormat(reader);
                                    }
                                }
                                break;
                            case "r":
                                XlsxAssert(si && reader.Depth >= 2);
                                if (richText == null)
                                {
                                    richText = new XLRichText(_book);
                                }
                                break;
                            case "rPr":
                                XlsxAssert(richText != null);

                                int fontIndex = -1;
                                XLFont font = ReadFont(reader);
                                for (short i = 0; i < _book._fonts.Count; i++)
                                {
                                    XLFont item = _book._fonts[i];
                                    if (item.FontName == font.FontName &&
                                        item.FontFamily == font.FontFamily && 
                                        item.FontSize == font.FontSize &&
                                        item.Bold == font.Bold && item.Italic == font.Italic &&
                                        item.Script == font.Script && item.Strikeout == font.Strikeout &&
                                        item.Underline == font.Underline && item.Color == font.Color)
                                    {
                                        fontIndex = i;
                                        break;
                                    }
                                }

                                if (fontIndex < 0)
                                {
                                    fontIndex = _book._fonts.Count;
                                    _book._fonts.Add(font);
                                }

                                if (richText.Runs.ContainsKey(builder.Length))
                                {
                                    richText.Runs[builder.Length] = fontIndex;
                                }
                                else
                                {
                                    richText.Runs.Add(builder.Length, fontIndex);
                                }

                                break;
                            case "rPh":
                                phonetic = true;
                                break;
                            default:
                                XmlFormat(reader);
                                break;

                        }
                        break;

                    case XmlNodeType.EndElement:
                        switch (GetName(reader, "x", "d"))
                        {
                            case "si":
                                if (richText != null)
                                {
                                    richText.Text = builder.ToString();
                                    _strings.Add(richText.Rtf);
                                }
                                else
                                {
                                    _strings.Add(builder.ToString());
                                }

                                builder.Remove(0, builder.Length);

                                si = false;
                                richText = null;
                                break;
                            case "text":
                            case "t":
                                if (sp)
                                {
                                    sp = false;
                                    builder.Append(' ');
                                }
                                text = false;
                                break;
                            case "rPh":
                                phonetic = false;
                                break;
                        }
                        break;

                    case XmlNodeType.SignificantWhitespace:
                        builder.Append(reader.Value);
                        sp = false;
                        break;

                    case XmlNodeType.Text:
                        XlsxAssert(si && reader.Depth >= 3);

                        if (text && !phonetic)
                        {
                            if (sp)
                            {
                                sp = false;
                                string s = reader.Value;
                                if (!(char.IsWhiteSpace(s, 0) || char.IsWhiteSpace(s, s.Length - 1)))
                                {
                                    builder.Append(' ');
                                }
                            }

                            string value = reader.Value;
                            for (int i = 0; i < value.Length; i++)
                            {
                                int iValue;

                                // http://msdn.microsoft.com/en-us/library/office/gg278314.aspx
                                if ((i <= value.Length - 7) && 
                                    (value[i] == '_') && 
                                    (value[i + 1] == 'x') && 
                                    (value[i + 6] == '_') && 
                                    (int.TryParse(value.Substring(i + 2, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out iValue)))
                                {
                                    builder.Append((char)iValue);
                                    i += 6;
                                }
                                else
                                {
                                    builder.Append(value[i]);
                                }
                            }
                        }
                        break;
                }
            }
        }

        private void LoadThemes(XmlReader reader)
        {
            string  schema = string.Empty;
            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        if (GetName(reader, "a") == "clrScheme")
                        {
                            XlsxAssert(reader.Depth == 2);
                            schema = string.Empty;
                            while (reader.MoveToNextAttribute())
                            {
                                if (reader.Name == "name")
                                {
                                    schema = reader.Value;
                                    _book.SetColorSchema(schema, null);
                                } 
                                else
                                {
                                    XmlFormat(reader);
                                }
                            }
                        }
                        else if ((!string.IsNullOrEmpty(schema)) && reader.Name.StartsWith("a:"))
                        {
                            string name = reader.Name.Substring(2);
                            Color color = ReadDrawingColor(reader);

                            if (color != Color.FromArgb(0, 255, 255, 255))
                                _book.SetColorByName(name, schema, color);
                        }
                        else
                        {
                            XmlFormat(reader);
                        }
                        break;
                    case XmlNodeType.EndElement:
                        if (GetName(reader, "a") == "clrScheme")
                        {
                            schema = string.Empty;
                        }
                        else
                        {
                            XmlFormat(reader);
                        }
                        break;
                    default:
                        XmlFormat(reader);
                        break;
                }
            }
        }

        private void LoadStyles(XmlReader reader)
        {
            _book._fonts.Clear();
            int xfsCount = 0;
            List<XLFont> fonts = new List<XLFont>();
            List<XLStyle> fills = new List<XLStyle>();
            List<XLStyle> borders = new List<XLStyle>();
            _book._styles.Clear();
            List<Color> indexColors = new List<Color>();
            bool xfsCountIsElement = true;
            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (GetName(reader, "x"))
                        {
                            case "numFmts":
                                XlsxAssert(reader.Depth == 1);
                                while (reader.MoveToNextAttribute())
                                {
                                    if (reader.Name == "count") 
                                    {
                                        ToInteger(reader.Value);
                                    }
                                    else
                                    {
                                        XmlFormat(reader);
                                    }
                                }
                                break;
                            case "numFmt":
                                int id = -1;
                                string format = null;

                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "numFmtId":
                                            id = ToInteger(reader.Value);
                                            break;
                                        case "formatCode":
                                            format = reader.Value;
                                            break;
                                        default:
                                            XmlFormat(reader);
                                            break;
                                    }
                                }
                                XlsxAssert(id >= 0 && format != null);
                                if (_book._formats.ContainsKey((short)id))
                                {
                                    _book._formats[(short)id] = format;
                                }
                                else
                                {
                                    _book._formats.Add((short)id, format);
                                }
                                break;
                            case "fonts":
                                XlsxAssert(reader.Depth == 1);
                                while (reader.MoveToNextAttribute())
                                {
                                    if (reader.Name == "count")
                                    {
                                        ToInteger(reader.Value);
                                    }
                                    else
                                    {
                                        XmlFormat(reader);
                                    }
                                }
                                break;
                            case "font":
                                XLFont font = ReadFont(reader);

                                if (fonts.Count == 0)
                                {
#if WINDOWS_UWP
                                    _book.DefaultFont = font;
#else
                                    _book.DefaultFont = font.Font;
#endif
                                    _book._defaultFont = font;
                                }
                                
                                fonts.Add(font);
                                break;
                            case "fills":
                                XlsxAssert(reader.Depth == 1);
                                while (reader.MoveToNextAttribute())
                                {
                                    if (reader.Name == "count")
                                    {
                                        ToInteger(reader.Value);
                                    }
                                    else
                                    {
                                        XmlFormat(reader);
                                    }
                                }
                                break;
                            case "fill":
                                XlsxAssert(reader.Depth == 2 || reader.Depth == 3);
                                fills.Add(ReadFillStyle(reader));
                                break;
                            case "borders":
                                XlsxAssert(reader.Depth == 1);
                                while (reader.MoveToNextAttribute())
                                {
                                    if (reader.Name == "count")
                                    {
                                        ToInteger(reader.Value);
                                    }
                                    else
                                    {
                                        XmlFormat(reader);
                                    }
                                }
                                break;
                            case "border":
                                XlsxAssert(reader.Depth == 2 || reader.Depth == 3);
                                borders.Add(ReadFillBorder(reader));
                                break;
                            case "sellaRexXfs":
                                while (reader.MoveToNextAttribute())
                                {
                                    if (reader.Name == "count")
                                    {
                                        xfsCount = ToInteger(reader.Value);
                                        xfsCountIsElement = true;
                                    }
                                    else
                                    {
                                        XmlFormat(reader);
                                    }
                                }
                                break;
                            case "cellXfs":
                                XlsxAssert(reader.Depth == 1);
                                while (reader.MoveToNextAttribute())
                                {
                                    if (reader.Name == "count")
                                    {
                                        xfsCount = ToInteger(reader.Value);
                                        xfsCountIsElement = false;
                                    }
                                    else
                                    {
                                        XmlFormat(reader);
                                    }
                                }
                                break;
                            case "xf":
                                XlsxAssert(reader.Depth == 2);
                                if (xfsCount > 0)
                                {
                                    bool docDefault = xfsCountIsElement;
                                    bool isEmpty = reader.IsEmptyElement;
                                    XLStyle style = new XLStyle(_book);
                                    while (reader.MoveToNextAttribute())
                                    {
                                        switch (reader.Name)
                                        {
                                            case "numFmtId":
                                                int numFormat = ToInteger(reader.Value);
                                                if (numFormat > 0)
                                                {
                                                    docDefault = false;

                                                    if (_book._formats.ContainsKey((short)numFormat))
                                                    {
                                                        style.Format = _book._formats[(short)numFormat];
                                                        style._ifmt = (short)numFormat;
                                                    }
                                                }
                                                break;
                                            case "fontId":
                                                int fontId = ToInteger(reader.Value);
                                                if (fontId >= 0 && fontId < fonts.Count)
                                                {
                                                    docDefault |= (fontId == 0);
                                                    style._font = fonts[fontId];
                                                }
                                                break;
                                            case "fillId":
                                                int fillId = ToInteger(reader.Value);
                                                if (fillId > 0 && fillId < fills.Count)
                                                {
                                                    docDefault = false;
                                                    XLStyle fill = fills[fillId];
                                                    if (fill.PatternColor != Color.Transparent)
                                                    {
                                                        style.PatternColor = fill.PatternColor;
                                                    }
                                                    if (fill.BackColor != Color.Transparent)
                                                    {
                                                        style.BackColor = fill.BackColor;
                                                    }
                                                    style.BackPattern = fill.BackPattern;
                                                }
                                                break;
                                            case "borderId":
                                                int borderId = ToInteger(reader.Value);
                                                docDefault |= (borderId == 0);
                                                List<XLStyle> items = borders;
                                                int index = (borderId >= 0 && borderId < borders.Count) ? borderId : 0;
                                                XLStyle item = items[index];

                                                style.BorderLeft = item.BorderLeft;
                                                style.BorderRight = item.BorderRight;
                                                style.BorderTop = item.BorderTop;
                                                style.BorderBottom = item.BorderBottom;
                                                style.BorderColorLeft = item.BorderColorLeft;
                                                style.BorderColorRight = item.BorderColorRight;
                                                style.BorderColorTop = item.BorderColorTop;
                                                style.BorderColorBottom = item.BorderColorBottom;
                                                style.Diagonal = item.Diagonal;
                                                style.DiagonalStyle = item.DiagonalStyle;
                                                style.DiagonalColor = item.DiagonalColor;
                                                break;
                                            default:
                                                XmlFormat(reader);
                                                break;
                                        }
                                    }

                                    if (!isEmpty)
                                    {
                                        ReadStyleAttributes(reader, style);
                                    }

                                    if (docDefault)
                                    {
                                        if (_defaultStyle == null)
                                        {
                                            _defaultStyle = style;
                                        }
                                        else
                                        {
                                            docDefault = false;
                                        }
                                    }

                                    if (!xfsCountIsElement)
                                    {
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
                                    if (reader.Name == "rgb")
                                    {
                                        int rgb = ToInteger(reader.Value, 16);
                                        indexColors.Add(Color.FromArgb((byte)(rgb >> 24), (byte)((rgb & 0xFF0000) >> 16), (byte)((rgb & 0xFF00) >> 8), (byte)(rgb & 0xFF)));
                                    }
                                    else
                                    {
                                        XmlFormat(reader);
                                    }
                                }
                                break;
                            case "dxfs":
                                XlsxAssert(reader.Depth == 1);
                                while (reader.MoveToNextAttribute())
                                {
                                    if (reader.Name == "count")
                                    {
                                        ToInteger(reader.Value);
                                    }
                                    else
                                    {
                                        XmlFormat(reader);
                                    }
                                }
                                break;
                            case "dxf":
                                XLConditionalFormattingRule cfRule = new XLConditionalFormattingRule();
                                LoadDxf(reader, cfRule);
                                _dxfs.Add(cfRule);
                                break;
                            default:
                                XmlFormat(reader);
                                break;
                        }
                        break;

                    case XmlNodeType.EndElement:
                        switch (GetName(reader, "x"))
                        {
                            case "indexedColors":
                                _book.ApplyPalette(indexColors.ToArray(), true);
                                break;
                        }
                        break;
                }
            }
        }

        private void LoadBook(XmlReader reader)
        {
            int firstSheet = 0;
            int selectedTab = 0;

            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    switch (GetName(reader, "x"))
                    {
                        case "bookViews":
                            XlsxAssert(reader.Depth == 1);
                            break;
                        case "workbookView":
                            XlsxAssert(reader.Depth == 2);
                            while (reader.MoveToNextAttribute())
                            {
                                switch (reader.Name)
                                {
                                    case "firstSheet":
                                        firstSheet = ToInteger(reader.Value);
                                        break;
                                    case "activeTab":
                                        selectedTab = ToInteger(reader.Value);
                                        break;
                                }
                            }
                            break;
                        case "sheets":
                            XlsxAssert(reader.Depth == 1);
                            _book.Sheets.Clear();
                            break;
                        case "sheet":
                            XlsxAssert(reader.Depth == 2);
                            long rId = -1;
                            bool visible = true;
                            string sheetName = string.Empty;
                            while (reader.MoveToNextAttribute())
                            {
                                switch (GetName(reader, "r", "*"))
                                {
                                    case "name":
                                        sheetName = reader.Value;
                                        break;
                                    case "sheetId":
                                        ToInteger(reader.Value);
                                        break;
                                    case "state":
                                        if (reader.Value.Equals("hidden"))
                                        {
                                            visible = false;
                                            break;
                                        }
                                        break;
                                    case "id":
                                        if (reader.Value.StartsWith("rId"))
                                        {
                                            rId = ToInteger(reader.Value.Substring(3));
                                        }
                                        else if (reader.Value.StartsWith("R"))
                                        {
                                            string index = reader.Value.Substring(1).Trim();
                                            rId = index.Length > 0 ? Convert.ToInt64(index, 16) : -1;
                                        }
                                        break;
                                    default:
                                        XmlFormat(reader);
                                        break;
                                }
                            }
                            if (rId != -1)
                            {
                                Dictionary<long, string> relationships = _relationships["workbook"];
                                if (relationships.ContainsKey(rId))
                                {
                                    string target = relationships[rId];
                                    int index = target.IndexOf("worksheets");
                                    if (index >= 0)
                                    {
                                        XLSheet sheet = _book.Sheets.Add();
                                        if (sheetName != string.Empty)
                                        {
                                            sheet.Name = sheetName;
                                        }
                                        sheet.Visible = visible;
                                        sheet.Code = target.Substring(index + 11).Split('.')[0];
                                    }
                                }
                            }
                            break;
                        case "definedNames":
                            XlsxAssert(reader.Depth == 1);
                            _book.NamedRanges.Clear();
                            break;
                        case "definedName":
                            XlsxAssert(reader.Depth == 2);

                            int localSheetId = 0;
                            bool hidden = false;
                            string name = string.Empty;
                            string comment = string.Empty;
                            while (reader.MoveToNextAttribute())
                            {
                                switch (reader.Name)
                                {
                                    case "name":
                                        name = reader.Value;
                                        break;
                                    case "comment":
                                        comment = reader.Value;
                                        break;
                                    case "hidden":
                                        hidden = ToBoolean(reader.Value);
                                        break;
                                    case "localSheetId":
                                        localSheetId = 1 + ToInteger(reader.Value);
                                        break;
                                    default:
                                        XmlFormat(reader);
                                        break;
                                }
                            }

                            if (name.Length > 0)
                            {
                                XlsxAssert(reader.Read());
                                if (XLNamedRange.GetBuiltInCode(name) == 0)
                                {
                                    break;
                                }

#if WINDOWS_UWP
                                Stack<Tokens.Token> stack = null;
#else
                                Stack<C1.ZenraFen.Tokens.Token> stack = null;
#endif
                                try
                                {
                                    stack = BiffFormula.ToStack(_book, reader.Value, FormulaType.NamedRange);
                                }
                                catch (NotSupportedException)
                                {
                                    stack = null;
                                }

                                if (stack != null && stack.Count > 0)
                                {
                                    XLCellRange[] areas = XLNamedRange.ParseDefinition(stack);
                                    XLNamedRange namedRange;

                                    if (areas != null && areas.Length > 0)
                                    {
                                        namedRange = new XLNamedRange(_book, name, areas);
                                        namedRange.TabSheet = localSheetId;

                                        if (!_book.NamedRanges.IsExist(namedRange))
                                        {
                                            _book.NamedRanges.Add(namedRange);
                                        }
                                    }
                                    else
                                    {
                                        namedRange = _book.NamedRanges.Add(name, stack);
                                    }

                                    if (namedRange != null)
                                    {
                                        namedRange.TabSheet = localSheetId;
                                        
                                        if (hidden)
                                        {
#if WINDOWS_UWP
                                            namedRange.Options |= NamedRangeFlags.HiddenName;
#else
                                            namedRange.Options |= XLNamedRange.NamedRangeFlags.HiddenName;
#endif
                                        }

                                        if (comment.Length > 0)
                                        {
                                            namedRange.Comment = comment;
                                        }
                                    }
                                }
                            }
                            break;
                        case "fileVersion":
                            _book.vbaCodeGuid = Guid.Empty;
                            string codeName = reader.GetAttribute("codeName");
                            Guid guid;
                            if (string.IsNullOrEmpty(codeName) ||
                                _book.FileFormat != FileFormat.OpenXmlMacro ||
                                !Guid.TryParse(codeName.Trim(new char[] { ' ', '{', '}' }), out guid))
                            {
                                break;
                            }
                            _book.vbaCodeGuid = guid;
                            break;
                        case "workbookPr":
                            XlsxAssert(reader.Depth == 1);
                            
                            string vbaName = reader.GetAttribute("codeName");
                            _book.vbaCodeName = !string.IsNullOrEmpty(vbaName) &&
                                _book.vbaCodeGuid != Guid.Empty ? vbaName.Trim() :
                                                                  string.Empty;

                            _book._use1904DateSystem = (reader.GetAttribute("date1904") == "1");
                            break;
                        case "calcPr":
                            while (reader.MoveToNextAttribute())
                            {
                                switch (reader.Name)
                                {
                                    case "fullCalcOnLoad":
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
                                                _book.CalculationMode = (CalculationMode)ToInteger(reader.Value);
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
                                                XmlFormat(reader);
                                                break;
                                        }
                                        break;
                                    case "refMode":
                                        if (reader.Value == "R1C1")
                                        {
                                            _book.ReferenceMode = XLReferenceMode.R1C1;
                                            break; 
                                        }
                                        break;
                                    case "calcId":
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
                }
                else
                {
                    XmlFormat(reader);
                }
            }

            if (selectedTab > 0)
            {
                _book.Sheets.FirstIndex = firstSheet;
                _book.Sheets.AddSelected(selectedTab);
            }
        }

        private List<string> LoadSheet(XmlReader reader, XLSheet sheet)
        {
            XLPrintSettings ps = sheet.PrintSettings;
            Color gridColor = Color.Empty;
            bool nfv = false, _sq = false, _f1 = false, _f2 = false, _rh = false, _rf = false, _lh = false, _lf = false, _fh = false, _ff = false;
            int nWidth = -1, rowBreaksCount = 0, colBreaksCount = 0, row = 0, col = 0;
            Color windowText = Color.FromArgb(0, 255, 255, 255);
            List<string> drawingRelations = new List<string>();

            sheet.SelectedCells.Clear();
            string paneActive = string.Empty;
            XLCellRange activeCell = null;
            int activeCellId = 0;
            XLConditionalFormatting curCFs = null;
            XLConditionalFormattingRule curCFRule = null;
            new XLDataValidationCollection(sheet);
            XLDataValidation validation = null;
            List<XLStyle> xfs = new List<XLStyle>();
            foreach (XLStyle item in sheet.Book._styles)
            {
                if (!item.IsStyleXF)
                {
                    xfs.Add(item);
                }
            }

            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (GetName(reader, "x", "xm", "x14"))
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
                                break;
                            case "sheetPr":
                                while (reader.MoveToNextAttribute())
                                {
                                    if (reader.Name == "codeName")
                                    {
                                        sheet.CodeName = reader.Value;
                                    }
                                }
                                break;
                            case "outlinePr":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "summaryBelow":
                                            ps.OutlinesBelow = reader.Value.Equals("1");
                                            break;
                                        case "summaryRight":
                                            ps.OutlinesRight = reader.Value.Equals("1");
                                            break;
                                    }
                                }
                                break;
                            case "pageSetUpPr":
                                while(reader.MoveToNextAttribute())
                                {
                                    if (reader.Name == "fitToPage")
                                    {
                                        ps.AutoScale = reader.Value.Equals("1");
                                    }
                                }
                                break;
                            case "tabColor":
                                sheet.TabColor = ReadColor(reader, windowText);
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
                                        case "showZeros":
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
                                        case "view":
                                            switch (reader.Value)
                                            {
                                                case "pageBreakPreview": sheet.ViewLayout = ViewLayout.PageBreakPreview; break;
                                                case "pageLayout": sheet.ViewLayout = ViewLayout.PageLayout; break;
                                            }
                                            break;
                                        case "zoomScale":
                                            sheet.Scale = ToInteger(reader.Value);
                                            break;
                                        case "zoomScaleNormal":
                                            sheet.ScaleNormal = ToInteger(reader.Value);
                                            break;
                                        case "tabSelected":
                                            if (reader.Value.Equals("1"))
                                            {
                                                _book.Sheets.AddSelected(sheet);
                                            }
                                            break;
                                        case "defaultGridColor":
                                            if (!ToBoolean(reader.Value))
                                            {
                                                if (gridColor != Color.Empty)
                                                {
                                                    sheet.GridColor = gridColor;
                                                }
                                                else
                                                {
                                                    // Sheet color index 64 is window text
                                                    gridColor = sheet.Book.ColorFromIndex(64);  
                                                }
                                            }
                                            break;
                                        case "colorId":
                                            if (gridColor != Color.Empty)
                                            {
                                                sheet.GridColor = gridColor = sheet.Book.ColorFromIndex(ToInteger(reader.Value));
                                            }
                                            else
                                            {
                                                gridColor = sheet.Book.ColorFromIndex(ToInteger(reader.Value));
                                            }
                                            break;
                                    }
                                }
                                break;
                            case "selection":
                                string selectionPane = string.Empty;
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "activeCell":
                                            activeCell = new XLCellRange(sheet, reader.Value);
                                            break;
                                        case "activeCellId":
                                            activeCellId = ToInteger(reader.Value);
                                            break;
                                        case "pane":
                                            selectionPane = reader.Value;
                                            break;
                                        case "sqref":
                                            string[] sqref = reader.Value.Split(' ');
                                            for (int i = 0; i < sqref.Length; i++)
                                            {
                                                string s = sqref[i];
                                                bool found = false;
                                                XLCellRange range = new XLCellRange(sheet, s);
                                                foreach (XLCellRange r in sheet.SelectedCells)
                                                {
                                                    if (range.ToString().Equals(r.ToString()))
                                                    {
                                                        found = true;
                                                        break;
                                                    }
                                                }
                                                if (!found)
                                                {
                                                    if (activeCell != null && activeCell.ToString().Equals(range.ToString()))
                                                    {
                                                        activeCellId = sheet.SelectedCells.Count;
                                                    }
                                                    sheet.SelectedCells.Add(range);
                                                }
                                            }

                                            if (selectionPane == string.Empty || selectionPane.Equals(paneActive))
                                            {
                                                if (activeCellId > 0)
                                                {
                                                    sheet.SelectedCells.ActiveIndex = activeCellId;
                                                }
                                            }

                                            break;
                                    }
                                }
                                break;
                            case "pane":
                                XlsxAssert(reader.Depth == 3);
                                col = sheet.Columns.Frozen;
                                row = sheet.Rows.Frozen;
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "xSplit":
                                            col = ToInteger(reader.Value);
                                            break;
                                        case "ySplit":
                                            row = ToInteger(reader.Value);
                                            break;
                                        case "topLeftCell":
                                            break;
                                        case "activePane":
                                            paneActive = reader.Value;
                                            break;
                                        case "state":
                                            if (reader.Value.Equals("frozen"))
                                            {
                                                sheet.Columns.Frozen = col;
                                                sheet.Rows.Frozen = row;
                                            }
                                            break;
                                        default:
                                            XmlFormat(reader);
                                            break;
                                    }
                                }
                                break;
                            case "sheetFormatPr":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "defaultColWidth":
                                            sheet.DefaultColumnWidth = (int)(_book.TwipsPerChar * ToDouble(reader.Value));
                                            break;
                                        case "defaultRowHeight":
                                            int defHeight = (int)(20 * ToDouble(reader.Value));
                                            sheet.DefaultRowHeight = defHeight;
                                            if (defHeight == 255)
                                            {
                                                sheet._defRowHeightFlags = 0;
                                            }
                                            break;
                                        case "customHeight":
                                            sheet._defRowHeightFlags = 13;
                                            if (ToBoolean(reader.Value))
                                            {
                                                sheet._defRowHeightFlags |= 4096;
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
                                int nMin = -1, nMax = -1;
                                bool hasWidth = false;
                                bool hidden = false;
                                XLStyle style = null;
                                int? level = null;
                                bool collapsed = false;
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "min":
                                            nMin = ToInteger(reader.Value) - 1;
                                            break;
                                        case "max":
                                            nMax = ToInteger(reader.Value) - 1;
                                            break;
                                        case "hidden":
                                            hidden = reader.Value.ToLower().Equals("true") || reader.Value.ToLower().Equals("1");
                                            break;
                                        case "style":
                                            int colStyleId = ToInteger(reader.Value);
                                            if (colStyleId >= 0 && colStyleId < xfs.Count)
                                            {
                                                style = xfs[colStyleId];
                                            }
                                            break;
                                        case "width":
                                            nWidth = (int)Math.Round(_book.TwipsPerChar * ToDouble(reader.Value));
                                            break;
                                        case "customWidth":
                                            hasWidth = reader.Value.ToLower().Equals("true") || reader.Value.ToLower().Equals("1");
                                            break;
                                        case "bestFit":
                                            hasWidth = reader.Value.ToLower().Equals("true") || reader.Value.ToLower().Equals("1");
                                            break;
                                        case "outlineLevel":
                                            level = ToInteger(reader.Value.ToString());
                                            break;
                                        case "collapsed":
                                            collapsed = ToBoolean(reader.Value);
                                            break;
                                        default:
                                            XmlFormat(reader);
                                            break;
                                    }
                                }
                                if (hidden)
                                {
                                    XlsxAssert(nMin > -1 && nMax > -1 && !(nMin > nMax));
                                    for (int i = nMin; i <= Math.Min(18277, nMax); i ++)
                                    {
                                        sheet.Columns[i].Visible = !hidden;
                                    }
                                }
                                if (style != null)
                                {
                                    XlsxAssert(nMin > -1 && nMax > -1 && !(nMin > nMax));
                                    for (int i = nMin; i <= Math.Min(18277, nMax); i ++)
                                    {
                                        sheet.Columns[i]._style = style;
                                    }
                                }
                                if (hasWidth)
                                {
                                    XlsxAssert(nMin > -1 && nMax > -1 && !(nMin > nMax));
                                    for (int i = nMin; i <= Math.Min(18277, nMax); i ++)
                                    {
                                        sheet.Columns[i].Width = nWidth;
                                    }
                                }
                                if (level != null)
                                {
                                    XlsxAssert(nMin > -1 && nMax > -1 && !(nMin > nMax));
                                    for (int i = nMin; i <= Math.Min(18277, nMax); i ++)
                                    {
                                        sheet.Columns[i].OutlineLevel = level.Value;
                                    }
                                }
                                if (collapsed)
                                {
                                    XlsxAssert(nMin > -1 && nMax > -1 && !(nMin > nMax));
                                    for (int i = nMin; i <= Math.Min(18277, nMax); i ++)
                                    {
                                        sheet.Columns[i].Collapsed = collapsed;
                                    }
                                }
                                break;
                            case "sheetData":
                                ReadData(reader, sheet, xfs);
                                break;
                            case "sheetProtection":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "sheet":
                                            sheet.Locked = reader.Value.Equals("1");
                                            break;
                                        case "objects":
                                            break;
                                        case "scenarios":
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
                                    if (reader.Name == "ref")
                                    {
                                        string[] refs1 = reader.Value.Split(':');
                                        int row1, row2, col1, col2;
                                        FromA1Format(refs1[0].Trim(), out row1, out col1);
                                        if (refs1.Length > 1)
                                        {
                                            FromA1Format(refs1[1].Trim(), out row2, out col2);
                                        }
                                        else
                                        {
                                            FromA1Format(refs1[0].Trim(), out row2, out col2);
                                        }

                                        XLCellRange range = new XLCellRange(row1, row2, col1, col2);
                                        sheet.MergedCells.Add(range);
                                    }
                                    else
                                    {
                                        XmlFormat(reader);
                                    }
                                }
                                break;
                            case "hyperlink":
                                int hyperlinkRId = -1;
                                string hyperlink = string.Empty;
                                int firstRow = -1, firstColumn = -1, rowCount = 0, columnCount = 0;
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (GetName(reader, "r"))
                                    {
                                        case "ref":
                                            FromA1Format(reader.Value, out firstRow, out firstColumn, out rowCount, out columnCount);
                                            break;
                                        case "id":
                                            hyperlinkRId = ToInteger(reader.Value.Substring(3));
                                            break;
                                        case "location":
                                            hyperlink = reader.Value;
                                            break;
                                        case "display":
                                            break;
                                        default:
                                            XmlFormat(reader);
                                            break;
                                    }
                                }
                                if (hyperlinkRId != -1)
                                {
                                    XlsxAssert(firstRow >= 0 && firstColumn >= 0 && rowCount > 0 && columnCount > 0);
                                    int relIndex = 1 + _book.Sheets.IndexOf(sheet);
                                    string relCode = string.IsNullOrEmpty(sheet.Code) ? "sheet" + relIndex : sheet.Code;
                                    Dictionary<long, string> rel = _relationships[relCode];
                                    XlsxAssert(rel != null && rel.ContainsKey(hyperlinkRId));
                                    for (int i = 0; i < rowCount; i ++)
                                    {
                                        for (int j = 0; j < columnCount; j ++)
                                        {
                                            sheet[firstRow + i, firstColumn + j].Hyperlink = rel[hyperlinkRId];
                                        }
                                    }
                                }
                                else if (!string.IsNullOrEmpty(hyperlink) && !hyperlink.StartsWith("#"))
                                {
                                    hyperlink = "#" + hyperlink;
                                }
                                if (!string.IsNullOrEmpty(hyperlink))
                                {
                                    XlsxAssert(firstRow >= 0 && firstColumn >= 0 && rowCount > 0 && columnCount > 0);
                                    for (int i = 0; i < rowCount; i ++)
                                    {
                                        for (int j = 0; j < columnCount; j ++)
                                        {
                                            sheet[firstRow + i, firstColumn + j].Hyperlink = hyperlink;
                                        }
                                    }
                                }
                                break;
                            case "conditionalFormatting":
                                curCFs = new XLConditionalFormatting();
                                while (reader.MoveToNextAttribute())
                                {
                                    if (reader.Name == "sqref")
                                    {
                                        string[] cfSqref = reader.Value.Split(' ');
                                        for (int i = 0; i < cfSqref.Length; i++)
                                        {
                                            XLRange cfRange = new XLRange(cfSqref[i], XLReferenceMode.A1);
                                            curCFs.Ranges.Add(cfRange);
                                        }
                                    }
                                    else
                                    {
                                        XmlFormat(reader);
                                    }
                                }
                                break;
                            case "cfRule":
                                XlsxAssert(curCFs != null);
                                curCFRule = new XLConditionalFormattingRule();

                                bool top10Percent = false;
                                bool bottom10Percent = false;
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "type":
                                            LoadCfType(reader, curCFRule);
                                            break;
                                        case "dxfId":
                                            int dxfId = ToInteger(reader.Value);
                                            if (dxfId >= 0 && dxfId < _dxfs.Count)
                                            {
                                                curCFRule.Font = _dxfs[dxfId].Font;
                                                curCFRule.Pattern = _dxfs[dxfId].Pattern;
                                                curCFRule.Border = _dxfs[dxfId].Border;
                                            }
                                            break;
                                        case "priority":
                                            curCFRule.Priority = ToInteger(reader.Value);
                                            break;
                                        case "operator":
                                            LoadCfOperator(reader, curCFRule);
                                            break;
                                        case "percent":
                                            top10Percent = ToBoolean(reader.Value);
                                            break;
                                        case "bottom":
                                            bottom10Percent = ToBoolean(reader.Value);
                                            break;
                                        case "aboveAverage":
                                            if (ToInteger(reader.Value) == 0)
                                            {
                                                curCFRule.Type = XLConditionalFormattingType.BelowAverage;
                                            }
                                            break;
                                        case "text":
                                        case "rank":
                                        case "timePeriod":
                                            curCFRule.Parameter = reader.Value;
                                            break;
                                        default:
                                            XmlFormat(reader);
                                            break;
                                    }
                                }

                                if (top10Percent && bottom10Percent)
                                {
                                    curCFRule.Type = XLConditionalFormattingType.Bottom10Percent;
                                }
                                else if (top10Percent)
                                {
                                    curCFRule.Type = XLConditionalFormattingType.Top10Percent;
                                }
                                else if (bottom10Percent)
                                {
                                    curCFRule.Type = XLConditionalFormattingType.Bottom10;
                                }

                                if (curCFRule.Type != XLConditionalFormattingType.Unknown)
                                {
                                    curCFs.Rules.Add(curCFRule);
                                }
                                
                                break;
                            case "formula":
                                XlsxAssert(curCFRule != null);
                                nfv = true;
                                break;
                            case "x14:conditionalFormattings":
                                curCFs = new XLConditionalFormatting();
                                break;
                            case "x14:cfRule":
                                XlsxAssert(curCFRule != null);
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "type":
                                            if (reader.Value.Equals("endsWith"))
                                            {
                                                curCFRule.Type = XLConditionalFormattingType.Expression;
                                            }
                                            else if (reader.Value.Equals("cellIs"))
                                            {
                                                curCFRule.Type = XLConditionalFormattingType.CellIs;
                                            }
                                            break;
                                        case "priority":
                                            curCFRule.Priority = ToInteger(reader.Value);
                                            break;
                                        case "operator":
                                            LoadCfOperator(reader, curCFRule);
                                            break;
                                        case "id":
                                            break;
                                        default:
                                            XmlFormat(reader);
                                            break;
                                    }
                                }
                                break;
                            case "dxf":
                                XlsxAssert(curCFRule != null);
                                LoadDxf(reader, curCFRule);
                                break;
                            case "f":
                                nfv = true;
                                break;
                            case "sqref":
                                _sq = true;
                                break;
                            case "dataValidations":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "disablePrompts":
                                            sheet.DataValidations.DisablePrompts = ToBoolean(reader.Value);
                                            break;
                                        case "xWindow":
                                            sheet.DataValidations.XWindow = ToInteger(reader.Value);
                                            break;
                                        case "yWindow":
                                            sheet.DataValidations.YWindow = ToInteger(reader.Value);
                                            break;
                                    }
                                }
                                break;
                            case "dataValidation":
                                validation = new XLDataValidation(_book);

                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "sqref":
                                            string[] sqref = reader.Value.Split(' ');
                                            for (int i = 0; i < sqref.Length; i++)
                                            {
                                                XLRange range = new XLRange(sqref[i], XLReferenceMode.A1);
                                                validation.Ranges.Add(range);
                                            }
                                            break;
                                        case "showErrorMessage":
                                            validation.ShowErrorMessage = ToBoolean(reader.Value);
                                            break;
                                        case "showInputMessage":
                                            validation.ShowInputMessage = ToBoolean(reader.Value);
                                            break;
                                        case "allowBlank":
                                            validation.AllowBlank = ToBoolean(reader.Value);
                                            break;
                                        case "showDropDown":
                                            validation.HideDropDown = ToBoolean(reader.Value);
                                            break;
                                        case "imeMode":
                                            validation.IMEMode = (IMEModeType)Enum.Parse(typeof(IMEModeType), reader.Value, true);
                                            break;
                                        case "errorStyle":
                                            validation.ErrorStyle = (XLErrorStyle)Enum.Parse(typeof(XLErrorStyle), reader.Value, true);
                                            break;
                                        case "errorTitle":
                                            validation.ErrorTitle = reader.Value;
                                            break;
                                        case "error":
                                            validation.Error = reader.Value;
                                            break;
                                        case "promptTitle":
                                            validation.PromptTitle = reader.Value;
                                            break;
                                        case "prompt":
                                            validation.Prompt = reader.Value;
                                            break;
                                        case "operator":
                                            validation.Operator = (XLComparisonOperator)Enum.Parse(typeof(XLComparisonOperator), reader.Value, true);
                                            break;
                                        case "type":
                                            validation.ValidationType = (XLValidationType)Enum.Parse(typeof(XLValidationType), reader.Value, true);
                                            break;
                                        default:
                                            XmlFormat(reader);
                                            break;
                                    }
                                }
                                break;
                            case "formula1":
                                _f1 = true;
                                break;
                            case "formula2":
                                _f2 = true;
                                break;
                            case "pageMargins":
                                if (reader.Depth == 1)
                                {
                                    ps = sheet.PrintSettings;

                                    while (reader.MoveToNextAttribute())
                                    {
                                        switch (reader.Name)
                                        {
                                            case "left":
                                                ps.MarginLeft = ToDouble(reader.Value);
                                                break;
                                            case "right":
                                                ps.MarginRight = ToDouble(reader.Value);
                                                break;
                                            case "top":
                                                ps.MarginTop = ToDouble(reader.Value);
                                                break;
                                            case "bottom":
                                                ps.MarginBottom = ToDouble(reader.Value);
                                                break;
                                            case "header":
                                                ps.MarginHeader = ToDouble(reader.Value);
                                                break;
                                            case "footer":
                                                ps.MarginFooter = ToDouble(reader.Value);
                                                break;
                                            default:
                                                XmlFormat(reader);
                                                break;
                                        }
                                    }
                                }
                                break;
                            case "picture":
                                if (reader.Depth == 1)
                                {
                                    while (reader.MoveToNextAttribute())
                                    {
                                        if (GetName(reader, "r") == "id")
                                        {
                                            int rId = ToInteger(reader.Value.Substring(3));
                                            int relIndex = 1 + _book.Sheets.IndexOf(sheet);
                                            string relCode = string.IsNullOrEmpty(sheet.Code) ? "sheet" + relIndex : sheet.Code;
                                            Dictionary<long, string> rel = _relationships[relCode];
                                            XlsxAssert(rel != null && rel.ContainsKey(rId));

                                            string name = rel[rId];
                                            if (name.StartsWith(".."))
                                            {
                                                name = "xl" + name.Substring(2);
                                            }

                                            long length;
                                            using (Stream image = GetZipStream(_zip, name, out length))
                                            {
                                                try
                                                {
                                                    byte[] data = ReadAllBytes(image);

                                                    image.Flush();

                                                    C1Bitmap bitmap = new C1Bitmap();
                                                    using (MemoryStream ms = new MemoryStream(data))
                                                    {
                                                        bitmap.Load(ms);
                                                    }
                                                    sheet.Background = bitmap;
                                                }
                                                catch { }
                                            }
                                        }
                                        else
                                        {
                                            XmlFormat(reader);
                                        }
                                    }
                                }
                                break;
                            case "printOptions":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "horizontalCentered":
                                            if (ToBoolean(reader.Value))
                                            {
                                                ps.CenterHorizontal = true;
                                            }
                                            break;
                                        case "verticalCentered":
                                            if (ToBoolean(reader.Value))
                                            {
                                                ps.CenterVertical = true;
                                            }
                                            break;
                                        case "headings":
                                            if (ToBoolean(reader.Value))
                                            {
                                                ps.PrintHeaders = true;
                                            }
                                            break;
                                        case "gridLines":
                                            if (ToBoolean(reader.Value))
                                            {
                                                ps.PrintGridlines = true;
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
                                    switch (GetName(reader, "r"))
                                    {
                                        case "paperSize":
#if WINDOWS_UWP
                                            ps.PaperKind = (short)ToInteger(reader.Value);
#else
                                            ps.PaperKind = (System.Drawing.Printing.PaperKind)ToInteger(reader.Value);
#endif
                                            break;
                                        case "scale":
                                            ps.ScalingFactor = ToInteger(reader.Value);
                                            break;
                                        case "firstPageNumber":
                                            ps.StartPage = ToInteger(reader.Value);
                                            break;
                                        case "fitToWidth":
                                            ps.FitPagesAcross = ToInteger(reader.Value);
                                            break;
                                        case "fitToHeight":
                                            ps.FitPagesDown = ToInteger(reader.Value);
                                            break;
                                        case "orientation":
                                            switch (reader.Value)
                                            {
                                                case "portrait": ps.Landscape = false; break;
                                                case "landscape": ps.Landscape = true; break;
                                            }
                                            break;
                                        case "blackAndWhite":
                                            if (ToBoolean(reader.Value))
                                            {
                                                ps.BlackAndWhite = true;
                                            }
                                            break;
                                        case "draft":
                                            if (ToBoolean(reader.Value))
                                            {
                                                ps.DraftQuality = true;
                                            }
                                            break;
                                        case "pageOrder":
                                            if (reader.Value == "overThenDown")
                                            {
                                                ps.PrintPagesInRows = true;
                                            }
                                            else
                                            {
                                                ps.PrintPagesInRows = false;
                                            }
                                            break;
                                        case "copies":
                                            ps.Copies = ToInteger(reader.Value);
                                            break;
                                        case "useFirstPageNumber":
                                            break;
                                        case "id":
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
                                            ToBoolean(reader.Value);
                                            break;
                                        case "differentFirst":
                                            ToBoolean(reader.Value);
                                            break;
                                        case "scaleWithDoc":
                                            ps.ScaleWithDocument = ToBoolean(reader.Value);
                                            break;
                                        case "alignWithMargins":
                                            ps.AlignWithMargins = ToBoolean(reader.Value);
                                            break;
                                        default:
                                            XmlFormat(reader);
                                            break;
                                    }
                                }
                                break;
                            case "oddHeader":
                                _rh = true;
                                break;
                            case "oddFooter":
                                _rf = true;
                                break;
                            case "evenHeader":
                                _fh = true;
                                break;
                            case "evenFooter":
                                _ff = true;
                                break;
                            case "firstHeader":
                                _lh = true;
                                break;
                            case "firstFooter":
                                _lf = true;
                                break;
                            case "rowBreaks":
                                rowBreaksCount = 0;
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "count":
                                            rowBreaksCount = ToInteger(reader.Value);
                                            break;
                                        case "manualBreakCount":
                                            break;
                                        default:
                                            XmlFormat(reader);
                                            break;
                                    }
                                }
                                break;
                            case "colBreaks":
                                colBreaksCount = 0;
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "count":
                                            colBreaksCount = ToInteger(reader.Value);
                                            break;
                                        case "manualBreakCount":
                                            break;
                                        default:
                                            XmlFormat(reader);
                                            break;
                                    }
                                }
                                break;
                            case "brk":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "id":
                                            int index = ToInteger(reader.Value) - 1;
                                            if (index >= 0)
                                            {
                                                if (rowBreaksCount > 0)
                                                {
                                                    sheet.Rows[index].PageBreak = true;
                                                    rowBreaksCount--;
                                                }
                                                else if (colBreaksCount > 0)
                                                {
                                                    sheet.Columns[index].PageBreak = true;
                                                    colBreaksCount--;
                                                }
                                            }
                                            break;
                                        case "max":
                                            break;
                                        case "min":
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
                                while (reader.MoveToNextAttribute())
                                {
                                    if (GetName(reader, "r") == "id")
                                    {
                                        int rId = ToInteger(reader.Value.Substring(3));
                                        int relIndex = 1 + _book.Sheets.IndexOf(sheet);
                                        string relCode = string.IsNullOrEmpty(sheet.Code) ? "sheet" + relIndex : sheet.Code;
                                        Dictionary<long, string> rel = _relationships[relCode];
                                        XlsxAssert(rel != null && rel.ContainsKey(rId));

                                        string name = rel[rId];
                                        drawingRelations.Add(Path.GetFileName(name));
                                    }
                                }
                                break;
                            default:
                                XmlFormat(reader);
                                break;
                        }
                        break;
                    case XmlNodeType.EndElement:
                        switch (GetName(reader, "x"))
                        {
                            case "conditionalFormatting":
                                if (curCFs != null)
                                {
                                    if (curCFs.Rules.Count > 0)
                                    {
                                        sheet.ConditionalFormattings.Add(curCFs);
                                    }
                                    curCFs = null;
                                }
                                break;
                            case "dataValidation":
                                if (validation != null)
                                {
                                    sheet.DataValidations.Add(validation);
                                    validation = null;
                                }
                                break;
                        }
                        break;
                    case XmlNodeType.Text:
                        if (_rh)
                        {
                            ps.Header = reader.Value;
                            _rh = false;
                        }
                        else if (_rf)
                        {
                            ps.Footer = reader.Value;
                            _rf = false;
                        }
                        else if (_fh)
                        {
                            ps.HeaderEven = reader.Value;
                            _fh = false;
                        }
                        else if (_ff)
                        {
                            ps.FooterEven = reader.Value;
                            _ff = false;
                        }
                        else if (_lh)
                        {
                            ps.HeaderFirst = reader.Value;
                            _lh = false;
                        }
                        else if (_lf)
                        {
                            ps.FooterFirst = reader.Value;
                            _lf = false;
                        }
                        else if (nfv)
                        {
                            if (curCFRule != null)
                            {
                                if (string.IsNullOrEmpty(curCFRule.FirstFormula))
                                {
                                    curCFRule.FirstFormula = reader.Value;
                                }
                                else
                                {
                                    curCFRule.SecondFormula = reader.Value;
                                }
                            }
                            nfv = false;
                        }
                        else if (_sq)
                        {
                            if (curCFs != null)
                            {
                                XLRange[] ranges = XLRange.Create(reader.Value, XLReferenceMode.A1);
                                for (int i = 0; i < ranges.Length; i ++)
                                {
                                    XLRange r = ranges[i];
                                    curCFs.Ranges.Add(r);
                                }
                            }
                            _sq = false;
                        }
                        else if (_f1)
                        {
                            if (validation != null)
                            {
                                validation.FirstFormula = reader.Value;
                            }
                            _f1 = false;
                        }
                        else if (_f2)
                        {
                            if (validation != null)
                            {
                                validation.SecondFormula = reader.Value;
                            }
                            _f2 = false;
                        }
                        break;
                }
            }

            return drawingRelations;
        }

        private void LoadCfType(XmlReader reader, XLConditionalFormattingRule cfr)
        {
            XlsxAssert(cfr != null);
            cfr.Type = XLConditionalFormattingType.Unknown;

            foreach (XLConditionalFormattingType cft in (XLConditionalFormattingType[])Enum.GetValues(typeof(XLConditionalFormattingType)))
            {
                if (cft.ToString().ToLower().Equals(reader.Value.ToLower()))
                {
                    cfr.Type = cft;
                    return;
                }
            }
        }

        private void LoadCfOperator(XmlReader reader, XLConditionalFormattingRule cfr)
        {
            XlsxAssert(cfr != null);
            cfr.Operator = XLConditionalFormattingOperator.NoComparision;

            if (cfr.Type == XLConditionalFormattingType.CellIs)
            {
                foreach (XLConditionalFormattingOperator cfo in (XLConditionalFormattingOperator[])Enum.GetValues(typeof(XLConditionalFormattingOperator)))
                {
                    if (cfo.ToString().ToLower().Equals(reader.Value.ToLower()))
                    {
                        cfr.Operator = cfo;
                        return;
                    }
                }
            }
        }

        private void LoadDxf(XmlReader reader, XLConditionalFormattingRule cfr)
        {
            int level = reader.Depth;

            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    switch (GetName(reader, "x"))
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
                    }
                }
                if (level >= reader.Depth)
                {
                    return;
                }
            }
            XlsxAssert(false);
        }

        private void LoadComments(XmlReader reader, XLSheet sheet)
        {
            int authorId = -1, commentsDepth = -1;
            XLComment comment = null;
            List<string> authors = new List<string>();
            sheet.Comments.Clear();
            XLRichText richText = null;
            bool space = false;
            bool t = false;
            StringBuilder builder = new StringBuilder();
            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (GetName(reader, "x"))
                        {
                            case "comments":
                                commentsDepth++;
                                break;
                            case "authors":
                                XlsxAssert(reader.Depth == 1 && commentsDepth == 0);
                                break;
                            case "author":
                                authorId = authors.Count;
                                break;
                            case "comment":
                                authorId = -1;
                                CellReference cellRef = null;
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "ref":
                                            cellRef = new CellReference(reader.Value, _book.ReferenceMode);
                                            break;
                                        case "authorId":
                                            authorId = ToInteger(reader.Value);
                                            break;
                                    }
                                }
                                if (authorId >= 0 && cellRef != null)
                                {
                                    string author = authorId < authors.Count ? authors[authorId] : string.Empty;
                                    comment = new XLComment(cellRef.Row, cellRef.Column, author, string.Empty);
                                    sheet.Comments.Add(comment);
                                }
                                break;
                            case "r":
                                if (richText == null)
                                {
                                    richText = new XLRichText(_book);
                                }
                                break;
                            case "rPr":
                                XlsxAssert(richText != null);
                                int fontIndex = -1;
                                XLFont font = ReadFont(reader);
                                for (short i = 0; i < _book._fonts.Count; i++)
                                {
                                    XLFont item = _book._fonts[i];
                                    if (item.FontName.Equals(font.FontName) && item.FontSize == font.FontSize && 
                                        item.Bold == font.Bold && item.Italic == font.Italic && 
                                        item.Script == font.Script && item.Strikeout == font.Strikeout &&
                                        item.Underline == font.Underline && item.Color == font.Color && 
                                        item.CharSet == font.CharSet)
                                    {
                                        fontIndex = i;
                                        break;
                                    }
                                }
                                if (fontIndex < 0)
                                {
                                    fontIndex = _book._fonts.Count;
                                    _book._fonts.Add(font);
                                }
                                richText.Runs.Add(builder.Length, fontIndex);
                                break;
                            case "t":
                                while (reader.MoveToNextAttribute())
                                {
                                    if (GetName(reader, "xml") == "space")
                                    {
                                        space = true;
                                    }
                                }
                                t = true;
                                break;
                        }
                        break;
                    case XmlNodeType.Text:
                        if (t)
                        {
                            if (space)
                            {
                                space = false;
                                if (!(reader.Value.StartsWith(" ") || reader.Value.EndsWith(" ") ||
                                      reader.Value.StartsWith(Environment.NewLine)))
                                {
                                    builder.Append(' ');
                                }
                            }
                            builder.Append(reader.Value.Replace(Environment.NewLine, "\n"));
                        }
                        if (commentsDepth == 0)
                        {
                            if (authorId == authors.Count)
                            {
                                authors.Add(reader.Value);
                            }
                        }
                        break;
                    case XmlNodeType.EndElement:
                        switch (GetName(reader, "x"))
                        {
                            case "comments":
                                commentsDepth--;
                                break;
                            case "text":
                                if (richText != null)
                                {
                                    richText.Text = builder.ToString();
                                    comment.TextBox.Text = richText.Rtf;
                                    builder.Remove(0, builder.Length);
                                    richText = null;
                                }
                                else if (builder.Length > 0)
                                {
                                    comment.TextBox.Text = builder.ToString();
                                    builder.Remove(0, builder.Length);
                                }
                                break;
                            case "author":
                                authorId = -1;
                                break;
                            case "t":
                                if (space)
                                {
                                    space = false;
                                    builder.Append(' ');
                                }
                                t = false;
                                break;
                        }
                        break;
                }
            }
        }

        private void LoadCanvas(XmlReader reader, XLSheet sheet, string drawingName)
        {
            bool blip = false;
            int colFrom = -1, colTo = -1, rowFrom = -1, rowTo = -1;
            int colFromOff = 0, colToOff = 0, rowFromOff = 0, rowToOff = 0;
            XLShape shape = null;
            int x = 0, y = 0;
            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (GetName(reader, "a", "xdr"))
                        {
                            case "wsDr":
                            case "cNvPicPr":
                            case "picLocks":
                            case "blipFill":
                            case "stretch":
                            case "fillRect":
                            case "spPr":
                            case "miter":
                            case "headEnd":
                            case "tailEnd":
                            case "off":
                            case "prstGeom":
                            case "avLst":
                            case "noFill":
                            case "clientData":
                                break;
                            case "oneCellAnchor":
                                XlsxAssert(reader.Depth >= 1);
                                shape = new XLOpaqueShape();
                                break;
                            case "twoCellAnchor":
                                XlsxAssert(reader.Depth >= 1);
                                shape = new XLOpaqueShape();
                                while (reader.MoveToNextAttribute())
                                {
                                    if (reader.Name != "editAs")
                                    {
                                        XmlFormat(reader);
                                    }
                                }
                                break;
                            case "graphicFrame":
                                XlsxAssert(reader.Depth >= 1);
                                shape = new XLOpaqueShape();
                                while (reader.MoveToNextAttribute())
                                {
                                    if (reader.Name != "macro")
                                    {
                                        XmlFormat(reader);
                                    }
                                }
                                break;
                            case "from":
                                XlsxAssert(reader.Depth >= 2);
                                colFrom = ToInteger(ReadValue(reader, "xdr:col"));
                                colFromOff = (int)(Math.Round(ToInteger(ReadValue(reader, "xdr:colOff")) / 635.0));
                                rowFrom = ToInteger(ReadValue(reader, "xdr:row"));
                                rowFromOff = (int)(Math.Round(ToInteger(ReadValue(reader, "xdr:rowOff")) / 635.0));
                                break;
                            case "to":
                                XlsxAssert(reader.Depth >= 2);
                                colTo = ToInteger(ReadValue(reader, "xdr:col"));
                                colToOff = (int)(Math.Round(ToInteger(ReadValue(reader, "xdr:colOff")) / 635.0));
                                rowTo = ToInteger(ReadValue(reader, "xdr:row"));
                                rowToOff = (int)(Math.Round(ToInteger(ReadValue(reader, "xdr:rowOff")) / 635.0));
                                break;
                            case "ext":
                                if (reader.Name.StartsWith("xdr:"))
                                {
                                    XlsxAssert(reader.Depth >= 2);

                                    colTo = colFrom;
                                    rowTo = rowFrom;

                                    while (reader.MoveToNextAttribute())
                                    {
                                        switch (reader.Name)
                                        {
                                            case "cx":
                                                colToOff = (int)Math.Round(ToInteger(reader.Value) / 635.0);
                                                break;
                                            case "cy":
                                                rowToOff = (int)Math.Round(ToInteger(reader.Value) / 635.0);
                                                break;
                                            default:
                                                XmlFormat(reader);
                                                break;
                                        }
                                    }
                                }
                                else
                                {
                                    x = y = 0;
                                    while (reader.MoveToNextAttribute())
                                    {
                                        switch (reader.Name)
                                        {
                                            case "cx":
                                                x = (int)Math.Round(ToInteger(reader.Value) / 635.0);
                                                break;
                                            case "cy":
                                                y = (int)Math.Round(ToInteger(reader.Value) / 635.0);
                                                break;
                                        }
                                    }
                                    if (shape != null && x > 0 && y > 0)
                                    {
                                        if (shape.EndPoint.X > 0)
                                        {
                                            if (shape.EndPoint.Y > 0)
                                            {
                                                Point endPoint = new Point(shape.StartPoint.X + x, shape.StartPoint.Y + y);
                                                if (shape.EndPoint != endPoint && 
                                                    shape.EndPoint.X <= shape.StartPoint.X)
                                                {
                                                    shape.EndPoint = endPoint;
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                                break;
                            case "pic":
                                XlsxAssert(reader.Depth >= 2);
                                shape = new XLPictureShape(sheet);
                                shape._col = colFrom;
                                shape._row = rowFrom;

                                x = colFromOff;
                                y = rowFromOff;
                                shape.StartPoint = new Point(x, y);

                                x = sheet.GetColumnWidth(colTo) - sheet.GetColumnWidth(colFrom);
                                y = sheet.GetRowHeight(rowTo) - sheet.GetRowHeight(rowFrom);
                                x += colToOff;
                                y += rowToOff;
                                shape.EndPoint = new Point(x, y);
                                break;
                            case "nvPicPr":
                                XlsxAssert(reader.Depth >= 3 && shape is XLPictureShape);
                                break;
                            case "cNvPr":
                                XlsxAssert(reader.Depth >= 4);
                                if (shape != null)
                                {
                                    while (reader.MoveToNextAttribute())
                                    {
                                        switch (reader.Name)
                                        {
                                            case "id":
                                                shape._id = ToInteger(reader.Value);
                                                break;
                                            case "name":
                                                shape.Name = reader.Value;
                                                break;
                                            default:
                                                XmlFormat(reader);
                                                break;
                                        }
                                    }
                                }
                                break;
                            case "hlinkClick":
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (GetName(reader, "r"))
                                    {
                                        case "id":
                                            if (shape != null && 
                                                _relationships.ContainsKey(drawingName) && 
                                                reader.Value.Length >= 3)
                                            {
                                                Dictionary<long, string> rels = _relationships[drawingName];
                                                int id = ToInteger(reader.Value.Substring(3));
                                                shape.Hyperlink = rels[id];
                                            }
                                            break;
                                        case "tooltip":
                                            break;
                                    }
                                }
                                break;
                            case "blip":
                                if (shape is XLPictureShape)
                                {
                                    blip = true;

                                    XlsxAssert(reader.Depth >= 4);
                                    while (reader.MoveToNextAttribute())
                                    {
                                        if (GetName(reader, "r") == "embed")
                                        {
                                            Dictionary<long, string> rels = _relationships[drawingName];
                                            int id = ToInteger(reader.Value.Substring(3));
                                            string name = rels[id];
                                            if (name.StartsWith(".."))
                                            {
                                                name = "xl" + name.Substring(2);
                                            }

                                            if (_images.ContainsKey(name))
                                            {
                                                ((XLPictureShape)shape)._img = _images[name];
                                            }
                                            else
                                            {
                                                long dummy;
                                                using (Stream image = GetZipStream(_zip, name, out dummy))
                                                {
                                                    try
                                                    {
                                                        Image img = Image.FromStream(new MemoryStream(ReadAllBytes(image)));
                                                        _images.Add(name, img);
                                                        ((XLPictureShape)shape)._img = img;
                                                    }
                                                    catch { }
                                                }
                                            }
                                        }
                                    }
                                }
                                break;
                            case "clrChange":
                                XlsxAssert(reader.Depth == 5 && blip);
                                break;
                            case "clrFrom":
                                XlsxAssert(reader.Depth == 6 && blip);
                                if (shape is XLPictureShape)
                                {
                                    ((XLPictureShape)shape).Transparent = ReadDrawingColor(reader);
                                }
                                break;
                            case "clrTo":
                                XlsxAssert(reader.Depth == 6 && blip);
                                if (shape is XLPictureShape)
                                {
                                    ((XLPictureShape)shape).Transparent = ReadDrawingColor(reader);
                                }
                                break;
                            case "lum":
                                XlsxAssert(reader.Depth == 5 && blip);
                                if (shape is XLPictureShape)
                                {
                                    while (reader.MoveToNextAttribute())
                                    {
                                        switch (reader.Name)
                                        {
                                            case "bright":
                                                float brightness = ((float)ToInteger(reader.Value)) / 1000;
                                                ((XLPictureShape)shape).BrightnessInPercents = Math.Max(-100, Math.Min(brightness, 100));
                                                break;
                                            case "contrast":
                                                float contrast = ((float)ToInteger(reader.Value)) / 1000;
                                                ((XLPictureShape)shape).ContrastInPercents = Math.Max(-100, Math.Min(contrast, 100));
                                                break;
                                        }
                                    }
                                }
                                break;
                            case "grayscl":
                                XlsxAssert(reader.Depth == 5 && blip);
                                if (shape is XLPictureShape)
                                {
                                    ((XLPictureShape)shape).ViewType = XLPictureViewType.GrayScale;
                                }
                                break;
                            case "biLevel":
                                XlsxAssert(reader.Depth == 5 && blip);
                                int thresh = 0;
                                while (reader.MoveToNextAttribute())
                                {
                                    if (reader.Name == "thresh")
                                    {
                                        thresh = ToInteger(reader.Value);
                                    }
                                }
                                if (shape != null && thresh > 30000)
                                {
                                    if (((XLPictureShape)shape).ViewType == XLPictureViewType.GrayScale)
                                    {
                                        ((XLPictureShape)shape).ViewType = XLPictureViewType.BlackAndWhite;
                                    }
                                }
                                break;
                            case "xfrm":
                                if (shape != null)
                                {
                                    while (reader.MoveToNextAttribute())
                                    {
                                        if (reader.Name == "rot")
                                        {
                                            shape.Rotation = (float)(ToDouble(reader.Value) / 60000);
                                        }
                                    }
                                }
                                break;
                            case "ln":
                                if (shape != null)
                                {
                                    while (reader.MoveToNextAttribute())
                                    {
                                        switch (reader.Name)
                                        {
                                            case "w":
                                                shape.LineWidth = (float)(ToDouble(reader.Value) / 635);
                                                break;
                                            case "cmpd":
                                                shape.LineStyle = GetShapeLineStyle(reader.Value);
                                                break;
                                            case "cap":
                                                break;
                                            case "algn":
                                                break;
                                        }
                                    }
                                }
                                break;
                            case "solidFill":
                                if (shape != null)
                                {
                                    shape.LineColor = ReadDrawingColor(reader);
                                }
                                break;
                            case "prstDash":
                                if (shape != null)
                                {
                                    while (reader.MoveToNextAttribute())
                                    {
                                        if (reader.Name == "val")
                                        {
                                            shape.DashedLineStyle = GetShapeDashedLineStyle(reader.Value);
                                        }
                                    }
                                }
                                break;
                            case "srcRect":
                                if (shape != null)
                                {
                                    while (reader.MoveToNextAttribute())
                                    {
                                        switch (reader.Name)
                                        {
                                            case "l":
                                                ((XLPictureShape)shape)._leftClip = ToInteger(reader.Value) / 100000f;
                                                break;
                                            case "t":
                                                ((XLPictureShape)shape)._topClip = ToInteger(reader.Value) / 100000f;
                                                break;
                                            case "r":
                                                ((XLPictureShape)shape)._rightClip = ToInteger(reader.Value) / 100000f;
                                                break;
                                            case "b":
                                                ((XLPictureShape)shape)._bottomClip = ToInteger(reader.Value) / 100000f;
                                                break;
                                        }
                                    }
                                }
                                break;
                            default:
                                XmlFormat(reader);
                                break;
                        }
                        break;

                    case XmlNodeType.EndElement:
                        switch (GetName(reader, "xdr"))
                        {
                            case "oneCellAnchor":
                            case "twoCellAnchor":
                                XlsxAssert(reader.Depth >= 1);
                                if (shape is XLPictureShape)
                                {
                                    sheet.Shapes.Add(shape);
                                }
                                shape = null;
                                break;
                            case "blip":
                                blip = false;
                                break;
                        }
                        break;
                }
            }
        }

        private static int GetVmlValue(string vmlValue)
        {
            if (vmlValue.EndsWith("pt"))
            {
                return (int)(Math.Round(ToDouble(vmlValue.Substring(0, vmlValue.Length - 2)) * 20));
            }
            if (vmlValue.EndsWith("tw"))
            {
                return (int)(Math.Round(ToDouble(vmlValue.Substring(0, vmlValue.Length - 2))));
            }
            if (vmlValue.EndsWith("in"))
            {
                return (int)(Math.Round(ToDouble(vmlValue.Substring(0, vmlValue.Length - 2)) * 1440));
            }
            return (int)Math.Round(ToDouble(vmlValue) * 20);
        }

        private void LoadCanvasVml(XmlReader reader, XLSheet sheet, string drawingName)
        {
            string[] styles;
            int left = 0, top = 0, width = 0, height = 0;
            int row = 0, col = 0;
            int x, y;
            bool visible = true;
            XLShape shape = null;
            string objectType = String.Empty;
            ShapeType type = ShapeType.None;
            try
            {
                while (reader.Read())
                {
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            switch (GetName(reader, "o", "v", "x"))
                            {
                                case "CF":
                                case "AutoPict":
                                    break;
                                case "shapelayout":
                                    XlsxAssert(reader.Depth == 1);
                                    break;
                                case "stroke":
                                    if (shape != null)
                                    {
                                        while (reader.MoveToNextAttribute())
                                        {
                                            if (reader.Name == "linestyle")
                                            {
                                                shape.LineStyle = GetShapeLineStyle(reader.Value);
                                            }
                                            else
                                            {
                                                XmlFormat(reader);
                                            }
                                        }
                                    }
                                    break;
                                case "shape":
                                    XlsxAssert(reader.Depth == 1);
                                    shape = new XLPictureShape(sheet);
                                    while (reader.MoveToNextAttribute())
                                    {
                                        string idv = reader.Value.Length >= 2 ? reader.Value.Substring(0, 2) : reader.Value;
                                        switch (GetName(reader, "o"))
                                        {
                                            case "id":
                                                if (idv == "LH" || idv == "CH" || idv == "RH" || 
                                                    idv == "LF" || idv == "CF" || idv == "RF")
                                                {
                                                    shape.Name = reader.Value;
                                                }
                                                else if (reader.Value.StartsWith("_x0000_s"))
                                                {
                                                    shape._id = Math.Max(0, ToInteger(reader.Value.Substring(8)) - 1024);
                                                }
                                                else
                                                {
                                                    shape.Name = reader.Value;
                                                }
                                                break;
                                            case "spid":
                                                if (reader.Value.StartsWith("_x0000_s"))
                                                {
                                                    shape._id = Math.Max(0, ToInteger(reader.Value.Substring(8)) - 1024);
                                                }
                                                break;
                                            case "type":
                                                string val = reader.Value;
                                                switch (val)
                                                {
                                                    case "#_x0000_t75":
                                                        XLPictureShape pic = new XLPictureShape(sheet);
                                                        type = ShapeType.PictureFrame;
                                                        pic.Name = shape.Name;
                                                        pic._id = shape.Id;
                                                        shape = pic;
                                                        break;
                                                    case "#_x0000_t202":
                                                        type = ShapeType.TextBox;
                                                        break;
                                                }
                                                break;
                                            case "style":
                                                styles = reader.Value.Split(';');
                                                foreach (string sty in styles)
                                                {
                                                    string[] tag = sty.Trim(new char[] { ' ', '\n', '\r' }).Split(':');
                                                    XlsxAssert(tag.Length == 2);
                                                    val = tag[0];
                                                    switch (val)
                                                    {
                                                        case "margin-left":
                                                            left = GetVmlValue(tag[1]);
                                                            break;
                                                        case "margin-top":
                                                            top = GetVmlValue(tag[1]);
                                                            break;
                                                        case "width":
                                                            width = GetVmlValue(tag[1]);
                                                            break;
                                                        case "height":
                                                            height = GetVmlValue(tag[1]);
                                                            break;
                                                        case "visibility":
                                                            visible = !tag[1].Equals("hidden");
                                                            break;
                                                        case "position":
                                                            break;
                                                    }
                                                }
                                                shape._col = 0;
                                                shape._row = 0;
                                                x = left;
                                                y = top;
                                                shape.StartPoint = new Point(x, y);
                                                x += width;
                                                y += height;
                                                shape.EndPoint = new Point(x, y);
                                                break;
                                            case "fillcolor":
                                                shape.FillColor = XLStyle.GetColorFromText(reader.Value);
                                                break;
                                            case "stroked":
                                                shape.LineStyle = XLShapeLineStyleEnum.Simple;
                                                shape.LineColor = Color.FromArgb(255, 0, 0, 0);
                                                shape.LineWidth = 20.0f;
                                                break;
                                            case "strokecolor":
                                                shape.LineColor = XLStyle.GetColorFromText(reader.Value);
                                                break;
                                            case "strokeweight":
                                                shape.LineWidth = 20 * ToInteger(reader.Value.Split('p')[0]);
                                                break;
                                            case "filled":
                                                break;
                                            case "insetmode":
                                                break;
                                            default:
                                                XmlFormat(reader);
                                                break;
                                        }
                                    }
                                    break;
                                case "fill":
                                    while (reader.MoveToNextAttribute())
                                    {
                                        if (reader.Name == "color2")
                                        {
                                            Color c = shape.FillColor;
                                            if (c.Equals(Color.FromArgb(255, 0, 0, 0)))
                                            {
                                                shape.FillColor = XLStyle.GetColorFromText(reader.Value);
                                            }
                                        }
                                    }
                                    break;
                                case "imagedata":
                                    while (reader.MoveToNextAttribute())
                                    {
                                        switch (GetName(reader, "o"))
                                        {
                                            case "relid":
                                                Dictionary<long, string> rels = _relationships[drawingName];
                                                int id = ToInteger(reader.Value.Substring(3));
                                                string name = rels[id];
                                                if (name.StartsWith(".."))
                                                {
                                                    name = "xl" + name.Substring(2);
                                                }

                                                if (_images.ContainsKey(name))
                                                {
                                                    ((XLPictureShape)shape)._img = _images[name];
                                                }
                                                else
                                                {
                                                    long dummy;
                                                    using (Stream image = GetZipStream(_zip, name, out dummy))
                                                    {
                                                        Image img = Image.FromStream(new MemoryStream(ReadAllBytes(image)));
                                                        _images.Add(name, img);
                                                        ((XLPictureShape)shape)._img = img;
                                                    }
                                                }
                                                break;
                                            case "title":
                                                if (shape is XLPictureShape)
                                                {
                                                    ((XLPictureShape)shape).FileName = reader.Value;
                                                }
                                                else
                                                {
                                                    shape.Name = reader.Value;
                                                }
                                                break;
                                            case "grayscale":
                                                if (ToBoolean(reader.Value))
                                                {
                                                    ((XLPictureShape)shape).ViewType = XLPictureViewType.GrayScale;
                                                }
                                                break;
                                            case "bilevel":
                                                if (ToBoolean(reader.Value))
                                                {
                                                    if (((XLPictureShape)shape).ViewType == XLPictureViewType.GrayScale)
                                                    {
                                                        ((XLPictureShape)shape).ViewType = XLPictureViewType.BlackAndWhite;
                                                    }
                                                }
                                                break;
                                            default:
                                                XmlFormat(reader);
                                                break;
                                        }
                                    }
                                    break;
                                case "ClientData":
                                    while (reader.MoveToNextAttribute())
                                    {
                                        if (reader.Name == "ObjectType")
                                        {
                                            objectType = reader.Value;
                                        }
                                        else
                                        {
                                            XmlFormat(reader);
                                        }
                                    }
                                    break;
                                case "Row":
                                    row = ToInteger(ReadValue(reader, "x:Row"));
                                    break;
                                case "Column":
                                    col = ToInteger(ReadValue(reader, "x:Column"));
                                    break;
                                case "Anchor":
                                    styles = ReadValue(reader, "x:Anchor").Split(',');

                                    int from_col = styles.Length > 0 ? ToInteger(styles[0].Trim()) : 0;
                                    left = styles.Length > 1 ? ToInteger(styles[1].Trim()) : 0;
                                    int from_row = styles.Length > 2 ? ToInteger(styles[2].Trim()) : 0;
                                    top = styles.Length > 3 ? ToInteger(styles[3].Trim()) : 0;
                                    int to_col = styles.Length > 4 ? ToInteger(styles[4].Trim()) : 0;
                                    int to_coffL = styles.Length > 5 ? ToInteger(styles[5].Trim()) : 0;
                                    int to_row = styles.Length > 6 ? ToInteger(styles[6].Trim()) : 0;
                                    int to_coffT = styles.Length > 7 ? ToInteger(styles[7].Trim()) : 0;

                                    if (shape != null)
                                    {
                                        shape._col = from_col;
                                        shape._row = from_row;
                                        shape.StartPoint = new Point(left * 15, top * 15);
                                        x = sheet.GetColumnWidth(to_col) - sheet.GetColumnWidth(from_col);
                                        y = sheet.GetRowHeight(to_row) - sheet.GetRowHeight(from_row);
                                        shape.EndPoint = new Point(x + to_coffL * 15, y + to_coffT * 15);
                                    }
                                    break;
                            }
                            break;
                        case XmlNodeType.EndElement:
                            switch (GetName(reader, "v"))
                            {
                                case "shape":
                                    XlsxAssert(reader.Depth == 1);
                                    if (shape != null && shape.LineWidth > 0)
                                    {
                                        switch (shape.LineStyle)
                                        {
                                            case XLShapeLineStyleEnum.Simple:
                                                shape.LineWidth = 10.0f;
                                                break;
                                            case XLShapeLineStyleEnum.Double:
                                                shape.LineWidth = 40.0f;
                                                break;
                                            case XLShapeLineStyleEnum.ThickThin: 
                                            case XLShapeLineStyleEnum.ThinThick: 
                                            case XLShapeLineStyleEnum.Triple:
                                                shape.LineWidth = 80.0f; 
                                                break;
                                        }
                                    }
                                    if (type == ShapeType.TextBox && objectType.Equals("Note"))
                                    {
                                        foreach (XLComment comment in sheet.Comments)
                                        {
                                            if (comment.TextBox.Id <= 0 && 
                                                comment.RowIndex == row && 
                                                comment.ColumnIndex == col)
                                            {
                                                comment.IsShow = visible;
                                                comment.TextBox._id = shape.Id;
                                                comment.TextBox._row = shape.Row;
                                                comment.TextBox._col = shape.Column;
                                                comment.TextBox.EndPoint = shape.EndPoint;
                                                comment.TextBox.StartPoint = shape.StartPoint;
                                                comment.TextBox.FillColor = shape.FillColor;
                                                comment.TextBox.Visible = visible;
                                                break;
                                            }
                                        }
                                    }
                                    else if (shape is XLPictureShape)
                                    {
                                        string name = shape.Name.Length >= 2 ? shape.Name.Substring(0, 2) : string.Empty;
                                        switch (name)
                                        {
                                            case "LH":
                                                sheet.PrintSettings.HeaderPictureLeft = shape as XLPictureShape;
                                                break;
                                            case "CH":
                                                sheet.PrintSettings.HeaderPictureCenter = shape as XLPictureShape;
                                                break;
                                            case "RH":
                                                sheet.PrintSettings.HeaderPictureRight = shape as XLPictureShape;
                                                break;
                                            case "LF":
                                                sheet.PrintSettings.FooterPictureLeft = shape as XLPictureShape;
                                                break;
                                            case "CF":
                                                sheet.PrintSettings.FooterPictureCenter = shape as XLPictureShape;
                                                break;
                                            case "RF":
                                                sheet.PrintSettings.FooterPictureRight = shape as XLPictureShape;
                                                break;
                                            default:
                                                sheet.Shapes.Add(shape);
                                                break;
                                        }
                                    }
                                    shape = null;
                                    break;
                            }
                            break;
                    }
                }
            } 
            catch (Exception)
            {
            }
        }

        internal static string GetName(XmlReader reader, params string[] prefixs)
        {
            string name = reader.Name;

            for(int i = 0; i < prefixs.Length; i ++)
            {
                if (prefixs[i] == "*" && name.Contains(":"))
                {
                    name = name.Split(':')[1].Trim();
                }
                else if (reader.Prefix == prefixs[i])
                {
                    name = name.Substring(prefixs[i].Length + 1);
                }
            }
            return name;
        }

        private void ReadData(XmlReader reader, XLSheet sheet, List<XLStyle> xfs)
        {
            if (reader.IsEmptyElement)
            {
                return;
            }

            int level = reader.Depth;
            string t = string.Empty;
            BiffFormula formula = null;
            XLStyle style = null;
            XLCell cell = null;
            XLRow row = null;
            int height = -1, iRow = -1, iColumn = -1;
            int  persent = _book._percent;

            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (GetName(reader, "x"))
                        {
                            case "row":
                                bool hidden = false, collapsed = false, high = false;
                                int outlineLevel = -1, xfsId = -1;
                                iColumn = iRow = height = -1;
                                XlsxAssert(reader.Depth == level + 1);
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "r":
                                            iRow = ToInteger(reader.Value) - 1;
                                            break;
                                        case "hidden":
                                            hidden = ToBoolean(reader.Value);
                                            break;
                                        case "s":
                                            xfsId = ToInteger(reader.Value);
                                            break;
                                        case "customFormat":
                                            ToBoolean(reader.Value);
                                            break;
                                        case "ht":
                                            height = (int)Math.Round(ToDouble(reader.Value) * 20);
                                            break;
                                        case "customHeight":
                                            high = ToBoolean(reader.Value);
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
                                if (iRow != -1)
                                {
                                    row = sheet.Rows[iRow];

                                    if (hidden)
                                    {
                                        row.Visible = false;
                                    }

                                    if (xfsId >= 0 && xfsId < xfs.Count)
                                    {
                                        row._style = xfs[xfsId];
                                    }

                                    if (outlineLevel != -1)
                                    {
                                        row.OutlineLevel = outlineLevel;
                                    }

                                    row.Collapsed = collapsed;
                                    row.IsCustomHeight = high;
                                    row.Height = height;

                                    if (_book.UseProgress)
                                    {
                                        int linePosition = ((IXmlLineInfo)reader).LinePosition;
                                        float position = 100f * _compressed / _book.FileLength;
                                        _book.OnProgress(persent + position * linePosition / _uncompressed);
                                    }
                                }
                                break;

                            case "is":
                                XlsxAssert(reader.Depth == level + 3 && cell != null);
                                cell._value = ReadValue(reader, "t");
                                t = string.Empty;
                                break;

                            case "c":
                                cell = null;
                                style = null;
                                XlsxAssert(reader.Depth == level + 2);
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "r":
                                            FromA1Format(reader.Value, out iRow, out iColumn);
                                            cell = sheet[iRow, iColumn];
                                            break;
                                        case "s":
                                            int sellaRexId = ToInteger(reader.Value);
                                            if (sellaRexId >= 0 && sellaRexId < xfs.Count)
                                            {
                                                style = xfs[sellaRexId];
                                            }
                                            break;
                                        case "t":
                                            t = reader.Value;
                                            break;
                                        default:
                                            XmlFormat(reader);
                                            break;
                                    }
                                }
                                if (cell == null)
                                {
                                    ++iColumn;
                                    cell = sheet[iRow, iColumn];
                                }

                                if (style != null)
                                {
                                    cell.Style = style;
                                }
                                break;

                            case "f":
                                if (!_book.KeepFormulas)
                                {
                                    break;
                                }
                                XlsxAssert(reader.Depth == level + 3 && cell != null);
                                AreaReference area = null;
                                FormulaType formulaType = FormulaType.Cell;
                                bool ca = false, dt2d = false, dtr = false;
                                int SharedColumn = -1, SharedRow = -1, InputColumn = -1, InputRow = -1, FormulaId = -1;
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "ref":
                                            area = new AreaReference(reader.Value, _book.ReferenceMode);
                                            break;
                                        case "si":
                                            FormulaId = ToInteger(reader.Value);
                                            break;
                                        case "t":
                                            if (reader.Value.Equals("shared"))
                                            {
                                                formulaType = FormulaType.Shared;
                                            }
                                            else if (reader.Value.Equals("array"))
                                            {
                                                formulaType = FormulaType.Array;
                                            }
                                            else if (reader.Value.Equals("dataTable"))
                                            {
                                                formulaType = FormulaType.Table;
                                            }
                                            break;
                                        case "aca":
                                            if (ToBoolean(reader.Value))
                                            {
                                                formulaType = FormulaType.ReArray;
                                            }
                                            break;
                                        case "ca":
                                            ca = ToBoolean(reader.Value);
                                            break;
                                        case "dt2D":
                                            dt2d = ToBoolean(reader.Value);
                                            break;
                                        case "dtr":
                                            dtr = ToBoolean(reader.Value);
                                            break;
                                        case "r1":
                                            try
                                            {
                                                CellReference cr = new CellReference(reader.Value, _book.ReferenceMode);
                                                InputColumn = cr.Column;
                                                InputRow = cr.Row;
                                            }
                                            catch (Exception)
                                            {
                                            }
                                            break;
                                        case "r2":
                                            try
                                            {
                                                CellReference cr = new CellReference(reader.Value, _book.ReferenceMode);
                                                SharedColumn = cr.Column;
                                                SharedRow = cr.Row;
                                            }
                                            catch (Exception)
                                            {
                                            }
                                            break;
                                        default:
                                            XmlFormat(reader);
                                            break;
                                    }
                                }
                                reader.MoveToElement();

                                if (area == null && FormulaId >= 0 && FormulaId < sheet._sharedFormulas.Count)
                                {
                                    formula = new BiffFormula(_book);
                                    formula.SharedRow = iRow;
                                    formula.SharedColumn = iColumn;
                                    formula.Parent = sheet._sharedFormulas[FormulaId];
                                    ca = true;
                                }
                                else if (formulaType == FormulaType.Table)
                                {
                                    formula = new BiffFormula(_book);
                                    if (area != null)
                                    {
                                        formula.InputRow = InputRow;
                                        formula.InputColumn = InputColumn;
                                        if (SharedRow != -1 && SharedColumn != -1)
                                        {
                                            formula.SharedRow = SharedRow;
                                            formula.SharedColumn = SharedColumn;
                                        }
                                        if (dt2d)
                                        {
                                            formula.Options |= FormulaFlags.DT2D;
                                        }
                                        if (dtr)
                                        {
                                            formula.Options |= FormulaFlags.DTR;
                                        }
                                        formula.SharedArea = area;
                                        formula.Sheet = sheet;
                                        ca = true;
                                    }
                                }
                                else
                                {
                                    string value = ReadValue(reader, reader.Name);
                                    if (area != null && ((FormulaId >= 0) || (formulaType == FormulaType.Shared || formulaType == FormulaType.Array || formulaType == FormulaType.ReArray)))
                                    {
                                        formula = new BiffFormula(_book);
                                        try
                                        {
                                            formula.SharedRow = iRow;
                                            formula.SharedColumn = iColumn;
                                            formula.Parent = formula;
                                            formula.SharedArea = area;
                                            formula.Sheet = sheet;
                                            formula.SetSharedText(value, formulaType);
                                            // Only shared formulas are numbered by si; an array formula is not listed.
                                            if (FormulaId >= 0 || formulaType == FormulaType.Shared)
                                            {
                                                sheet._sharedFormulas.Add(formula);
                                            }
                                            ca = true;
                                        }
                                        catch (Exception)
                                        {
                                            formula = null;
                                        }
                                    }
                                    else if (value.Length > 0)
                                    {
                                        formula = new BiffFormula(_book);
                                        formula.Sheet = sheet;
                                        try
                                        {
                                            formula.Value = value;
                                        }
                                        catch (Exception)
                                        {
                                            formula = null;
                                        }
                                    }
                                }

                                if (!((formula != null) && ca))
                                {
                                    break;
                                }

                                if (ca)
                                {
                                    formula.Options |= FormulaFlags.RecalcAlways;
                                }
                                if ((FormulaId >= 0) || formulaType == FormulaType.Array || formulaType == FormulaType.ReArray)
                                {
                                    ExpressionToken expr = new ExpressionToken(_book);
                                    expr.Column = formula.Parent.SharedColumn;
                                    expr.Row = formula.Parent.SharedRow;
                                    formula.Tokens = new Token[] { expr };
                                    formula.Options |= formulaType == FormulaType.Array || formulaType == FormulaType.ReArray ? FormulaFlags.Array : FormulaFlags.PartShared;
                                }
                                else if (formulaType == FormulaType.Table)
                                {
                                    TableToken table = new TableToken(_book);
                                    table.Column = area.CellReferences[0].Column;
                                    table.Row = area.CellReferences[0].Row;
                                    formula.Tokens = new Token[] { table };

                                    sheet._tableFormulas.Add(formula);

                                    if (_book.KeepFormulas)
                                    {
                                        for (int i = area.CellReferences[0].Row; i <= area.CellReferences[1].Row; i++)
                                        {
                                            for (int j = area.CellReferences[0].Column; j <= area.CellReferences[1].Column; j++)
                                            {
                                                if ((table.Row == i && table.Column == j) == false)
                                                {
                                                    BiffFormula rf = new BiffFormula(sheet);
                                                    rf.Tokens = new Token[] { table.Clone(_book) };
                                                    sheet[i, j]._formula = rf;
                                                }
                                            }
                                        }
                                    }
                                }

                                formula.Sheet = sheet;

                                if (_book.KeepFormulas)
                                {
                                    cell._formula = formula;
                                }
                                break;

                            case "v":
                                XlsxAssert(reader.Depth == level + 3 && cell != null);
                                string v = ReadValue(reader, reader.Name);

                                switch (t)
                                {
                                    case "s":
                                        int sst = ToInteger(v);
                                        XlsxAssert(sst >= 0 && sst < _strings.Count);
                                        cell._value = _strings[sst];
                                        break;
                                    case "str":
                                        cell._value = v;
                                        break;
                                    case "b":
                                        cell._value = ToBoolean(v);
                                        break;
                                    case "e":
                                        cell._value = new Exception(v);
                                        break;
                                    default:
                                        if (string.IsNullOrEmpty(v))
                                        {
                                            break;
                                        }

                                        double num = ToDouble(v);
                                        style = cell.Style;

                                        if (style != null && style.Format != null && style.IsDateFormat)
                                        {
                                            DateTime date = XLCell.FromExcelDate(num, _book._use1904DateSystem);
                                            cell._value = date;
                                        }
                                        else
                                        {
                                            cell._value = num;
                                        }

                                        break;
                                }
                                if (cell.Style == null && _defaultStyle != null)
                                {
                                    cell.Style = _defaultStyle;
                                }
                                if (_book.KeepFormulas && formula != null)
                                {
                                    cell._formula = formula;
                                }
                                formula = null;
                                t = string.Empty;
                                break;

                            default:
                                XmlFormat(reader);
                                break;
                        }
                        break;
                    case XmlNodeType.EndElement:
                        if (reader.Depth == level)
                        {
                            return;
                        }
                        break;
                    case XmlNodeType.Text:
                        break;
                    default:
                        XmlFormat(reader);
                        break;
                }
            }
        }

        private static bool ReadStyleAttributes(XmlReader reader, XLStyle style)
        {
            int level = reader.Depth;
            bool notEmpty = false;

            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (GetName(reader, "x"))
                        {
                            case "alignment":
                                XlsxAssert(reader.Depth == level);
                                while (reader.MoveToNextAttribute())
                                {
                                    switch (reader.Name)
                                    {
                                        case "horizontal":
                                            style.AlignHorz = GetHorizontalAlignment(reader.Value);
                                            notEmpty = true;
                                            break;
                                        case "vertical":
                                            style.AlignVert = GetVerticalAlignment(reader.Value);
                                            notEmpty = true;
                                            break;
                                        case "textRotation":
                                            style.Rotation = ToInteger(reader.Value);
                                            notEmpty = true;
                                            break;
                                        case "shrinkToFit":
                                            style.ShrinkToFit = reader.Value == "1" ? true : false;
                                            notEmpty = true;
                                            break;
                                        case "readingOrder":
                                            style.Direction = (XLReadingDirection)(byte)ToInteger(reader.Value);
                                            notEmpty = true;
                                            break;
                                        case "wrapText":
                                            style.WordWrap = reader.Value == "1" ? true : false;
                                            notEmpty = true;
                                            break;
                                        case "indent":
                                            style.Indent = ToInteger(reader.Value);
                                            notEmpty = true;
                                            break;
                                        default:
                                            XmlFormat(reader);
                                            break;
                                    }
                                }
                                break;

                            case "protection":
                                XlsxAssert(reader.Depth == level);
                                while (reader.MoveToNextAttribute())
                                {
                                    if (reader.Name == "locked")
                                    {
                                        style.Locked = reader.Value == "1" ? true : false;
                                    }
                                    else
                                    {
                                        XmlFormat(reader);
                                    }
                                }
                                break;

                            default:
                                XmlFormat(reader);
                                break;
                        }
                        break;

                    case XmlNodeType.EndElement:
                        if (reader.Depth <= level)
                        {
                            return notEmpty;
                        }
                        break;
                    default:
                        XmlFormat(reader);
                        break;
                }
            }
            return notEmpty;
        }

        private static string ReadValue(XmlReader reader, string name)
        {
            string value = null;

            if (reader.IsEmptyElement)
            {
                return string.Empty;
            }

            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        if ((name != string.Empty) && (!name.Equals(reader.Name)))
                        {
                            return string.Empty;
                        }
                        break;

                    case XmlNodeType.Text:
                        value = reader.Value;
                        break;

                    case XmlNodeType.EndElement:
                        return value;

                    default:
                        XmlFormat(reader);
                        break;
                }
            }
            XlsxAssert(false);
            return string.Empty;
        }

        private XLFontFormatting ReadFontFormatting(XmlReader reader)
        {
            XLFontFormatting format = new XLFontFormatting();
            int level = reader.Depth;
            // FF000000
            Color color = Color.FromArgb(255, 0, 0, 0);
            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (GetName(reader, "x"))
                        {
                            case "vertAlign":
                                while (reader.MoveToNextAttribute())
                                {
                                    if (reader.Name == "val")
                                    {
                                        switch (reader.Value)
                                        {
                                            case "superscript":
                                                format.Escapement = XLFontScript.Superscript;
                                                break;
                                            case "subscript":
                                                format.Escapement = XLFontScript.Subscript;
                                                break;
                                            default:
                                                XmlFormat(reader);
                                                break;
                                        }
                                    }
                                    else
                                    {
                                        XmlFormat(reader);
                                    }
                                }
                                break;
                            case "sz":
                                while (reader.MoveToNextAttribute())
                                {
                                    if (reader.Name == "val")
                                    {
                                        format.FontHeight = ToInteger(reader.Value);
                                    }
                                    else
                                    {
                                        XmlFormat(reader);
                                    }
                                }
                                break;
                            case "name":
                            case "rFont":
                                while (reader.MoveToNextAttribute())
                                {
                                    if (reader.Name == "val")
                                    {
                                        format.FontName = reader.Value;
                                    }
                                    else
                                    {
                                        XmlFormat(reader);
                                    }
                                }
                                break;
                            case "charset":
                                while (reader.MoveToNextAttribute())
                                {
                                    if (reader.Name == "val")
                                    {
                                        ToInteger(reader.Value);
                                    }
                                    else
                                    {
                                        XmlFormat(reader);
                                    }
                                }
                                break;
                            case "color":
                                format.FontColor = ReadColor(reader, color);
                                break;
                            case "b":
                                format.Bold = true;
                                while (reader.MoveToNextAttribute())
                                {
                                    if (reader.Name == "val")
                                    {
                                        format.Bold = ToBoolean(reader.Value);
                                    }
                                    else
                                    {
                                        XmlFormat(reader);
                                    }
                                }
                                break;
                            case "i":
                                format.Italic = true;
                                while (reader.MoveToNextAttribute())
                                {
                                    if (reader.Name == "val")
                                    {
                                        format.Italic = ToBoolean(reader.Value);
                                    }
                                    else
                                    {
                                        XmlFormat(reader);
                                    }
                                }
                                break;
                            case "u":
                                format.Underline = XLUnderlineStyle.Single;
                                while (reader.MoveToNextAttribute())
                                {
                                    if (reader.Name == "val")
                                    {
                                        format.Underline = GetUnderlineStyle(reader.Value);
                                    }
                                    else
                                    {
                                        XmlFormat(reader);
                                    }
                                }
                                break;
                            case "strike":
                                format.Strikeout = true;
                                while (reader.MoveToNextAttribute())
                                {
                                    if (reader.Name == "val")
                                    {
                                        format.Strikeout = ToBoolean(reader.Value);
                                    }
                                    else
                                    {
                                        XmlFormat(reader);
                                    }
                                }
                                break;
                            case "condense":
                                while (reader.MoveToNextAttribute())
                                {
                                    if (reader.Name != "val")
                                    {
                                        XmlFormat(reader);
                                    }
                                }
                                break;
                            case "extend":
                                while (reader.MoveToNextAttribute())
                                {
                                    if (reader.Name != "val")
                                    {
                                        XmlFormat(reader);
                                    }
                                }
                                break;
                            case "outline":
                                while (reader.MoveToNextAttribute())
                                {
                                    if (reader.Name != "val")
                                    {
                                        XmlFormat(reader);
                                    }
                                }
                                break;
                            case "shadow":
                                while (reader.MoveToNextAttribute())
                                {
                                    if (reader.Name != "val")
                                    {
                                        XmlFormat(reader);
                                    }
                                }
                                break;
                            case "scheme":
                                while (reader.MoveToNextAttribute())
                                {
                                    if (reader.Name != "val")
                                    {
                                        XmlFormat(reader);
                                    }
                                }
                                break;
                            default:
                                XmlFormat(reader);
                                break;
                        }
                        break;
                    case XmlNodeType.EndElement:
                        if (reader.Depth <= level)
                        {
                            return format;
                        }
                        break;
                    default:
                        XmlFormat(reader);
                        break;
                }
            }
            return null;
        }

        private XLBorderFormatting ReadBorderFormatting(XmlReader reader)
        {
            XLBorderFormatting format = new XLBorderFormatting();
            int level = reader.Depth;

            if (reader.IsEmptyElement)
            {
                return format;
            }

            while (reader.MoveToNextAttribute())
            {
                switch (reader.Name)
                {
                    case "diagonalUp":
                        format.Diagonal = XLDiagonalFlags.Backward;
                        break;
                    case "diagonalDown":
                        format.Diagonal = XLDiagonalFlags.Forward;
                        break;
                }
            }

            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (GetName(reader, "x"))
                        {
                            case "left":
                                XlsxAssert(reader.Depth == level + 1);
                                XLLineStyleEnum border;
                                Color lineColor;
                                ReadLine(reader, out border, out lineColor);
                                format.LeftBorder = border;
                                format.LeftColor = lineColor;
                                break;
                            case "right":
                                XlsxAssert(reader.Depth == level + 1);
                                ReadLine(reader, out border, out lineColor);
                                format.RightBorder = border;
                                format.RightColor = lineColor;
                                break;
                            case "top":
                                XlsxAssert(reader.Depth == level + 1);
                                ReadLine(reader, out border, out lineColor);
                                format.TopBorder = border;
                                format.TopColor = lineColor;
                                break;
                            case "bottom":
                                XlsxAssert(reader.Depth == level + 1);
                                ReadLine(reader, out border, out lineColor);
                                format.BottomBorder = border;
                                format.BottomColor = lineColor;
                                break;
                            case "diagonal":
                                XlsxAssert(reader.Depth == level + 1);
                                ReadLine(reader, out border, out lineColor);
                                format.DiagonalStyle = border;
                                format.DiagonalColor = lineColor;
                                break;
                            default:
                                XmlFormat(reader);
                                break;
                        }
                        break;
                    case XmlNodeType.EndElement:
                        if (reader.Depth == level)
                        {
                            return format;
                        }
                        break;
                    default:
                        XmlFormat(reader);
                        break;
                }
            }
            return null;
        }

        private XLPatternFormatting ReadPatternFormatting(XmlReader reader)
        {
            XLPatternFormatting format = new XLPatternFormatting();
            int level = reader.Depth;
            // Color index 64 is window background
            Color color = Color.FromArgb(0, 255, 255, 255);
            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (GetName(reader, "x"))
                        {
                            case "patternFill":
                                XlsxAssert(reader.Depth == level + 1);
                                while (reader.MoveToNextAttribute())
                                {
                                    if (reader.Name == "patternType")
                                    {
                                        format.Pattern = GetPattern(reader.Value);
                                    }
                                    else
                                    {
                                        XmlFormat(reader);
                                    }
                                }
                                break;
                            case "bgColor":
                                format.BackColor = ReadColor(reader, color);
                                break;
                            case "fgColor":
                                format.ForeColor = ReadColor(reader, color);
                                break;
                            default:
                                XmlFormat(reader);
                                break;
                        }
                        break;
                    case XmlNodeType.EndElement:
                        if (reader.Depth == level)
                        {
                            return format;
                        }
                        break;
                    default:
                        XmlFormat(reader);
                        break;
                }
            }
            return null;
        }

        private Color ReadColor(XmlReader reader, Color autoColor)
        {
            double tint = -1;   // 0 - нет, -1 - не получен
            int theme = -1;     // -1 - не получен
    
            Color C = Color.FromArgb(0, 255, 255, 255);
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
                        theme = ToInteger(reader.Value);
                        C = _book.GetThemeColor(theme);
                        break;
                    case "tint":
                        tint = ToDouble(reader.Value);
                        C = XLStyle.GetTintColor(C, tint);
                        break;
                    case "indexed":
                        C = _book.ColorFromIndex(ToInteger(reader.Value));
                        break;
                    case "rgb":
                        uint uvalue = Convert.ToUInt32(reader.Value, 16);
                        C = Color.FromArgb((byte)(uvalue >> 24), (byte)((uvalue & 0xFF0000) >> 16), (byte)((uvalue & 0xFF00) >> 8), (byte)(uvalue & 0xFF));
                        break;
                    default:
                        XmlFormat(reader);
                        break;
                }
            }
            return C;
        }

        private void ReadLine(XmlReader reader, out XLLineStyleEnum lineStyle, out Color lineColor)
        {
            int level = reader.Depth;
            lineStyle = XLLineStyleEnum.None;
#if WINDOWS_UWP
            Color colorWindow = Windows.UI.Colors.White; // the window colour
#else
            Color colorWindow = SystemColors.Window;
#endif
            lineColor = Color.FromArgb(0, 255, 255, 255);

            bool empty = reader.IsEmptyElement;
            while (reader.MoveToNextAttribute())
            {
                switch (GetName(reader, "x"))
                {
                    case "style": 
                        lineStyle = GetLineStyle(reader.Value); 
                        break;
                    default: 
                        XmlFormat(reader); 
                        break;
                }
            }
            if (empty)
            {
                return;
            }
            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (GetName(reader, "x"))
                        {
                            case "color":
                                XlsxAssert(reader.Depth == level + 1);
                                lineColor = ReadColor(reader, colorWindow);
                                break;
                            default:
                                XmlFormat(reader);
                                break;
                        }
                        break;
                    case XmlNodeType.EndElement:
                        if (reader.Depth == level)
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

        private XLStyle ReadFillBorder(XmlReader reader)
        {
            XLStyle style = new XLStyle(_book);
            int level = reader.Depth;

            if (reader.IsEmptyElement)
            {
                return style;
            }

            while (reader.MoveToNextAttribute())
            {
                switch (reader.Name)
                {
                    case "diagonalUp":
                        style.Diagonal = XLDiagonalFlags.Backward;
                        break;
                    case "diagonalDown":
                        style.Diagonal = XLDiagonalFlags.Forward;
                        break;
                }
            }

            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (GetName(reader, "x"))
                        {
                            case "left":
                                XlsxAssert(reader.Depth == level + 1);
                                Color lineColor;
                                XLLineStyleEnum border;
                                ReadLine(reader, out border, out lineColor);
                                style.BorderColorLeft = lineColor;
                                style.BorderLeft = border;
                                break;
                            case "right":
                                XlsxAssert(reader.Depth == level + 1);
                                ReadLine(reader, out border, out lineColor);
                                style.BorderColorRight = lineColor;
                                style.BorderRight = border;
                                break;
                            case "top":
                                XlsxAssert(reader.Depth == level + 1);
                                ReadLine(reader, out border, out lineColor);
                                style.BorderColorTop = lineColor;
                                style.BorderTop = border;
                                break;
                            case "bottom":
                                XlsxAssert(reader.Depth == level + 1);
                                ReadLine(reader, out border, out lineColor);
                                style.BorderColorBottom = lineColor;
                                style.BorderBottom = border;
                                break;
                            case "diagonal":
                                XlsxAssert(reader.Depth == level + 1);
                                ReadLine(reader, out border, out lineColor);
                                style.DiagonalColor = lineColor;
                                style.DiagonalStyle = border;
                                break;
                            default:
                                XmlFormat(reader);
                                break;
                        }
                        break;
                    case XmlNodeType.EndElement:
                        if (GetName(reader, "x") == "border")
                        {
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

        private XLStyle ReadFillStyle(XmlReader reader)
        {
            XLStyle style = new XLStyle(_book);
            XLPatternEnum pattern = XLPatternEnum.Solid;
            int level = reader.Depth;
            // Color index 64 is window background
            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (GetName(reader, "x"))
                        {
                            case "patternFill":
                                XlsxAssert(reader.Depth == level + 1);
                                while (reader.MoveToNextAttribute())
                                {
                                    if (reader.Name == "patternType")
                                    {
                                        pattern = GetPattern(reader.Value);
                                    }
                                    else
                                    {
                                        XmlFormat(reader);
                                    }
                                }
                                break;
                            case "bgColor":
                                XlsxAssert(reader.Depth == level + 2);
                                style.PatternColor = ReadColor(reader, Color.FromArgb(0, 255, 255, 255));
                                break;
                            case "fgColor":
                                XlsxAssert(reader.Depth == level + 2);
                                style.BackColor = ReadColor(reader, Color.FromArgb(0, 255, 255, 255));
                                break;
                            default:
                                XmlFormat(reader);
                                break;
                        }
                        break;
                    case XmlNodeType.EndElement:
                        if (GetName(reader, "x") == "fill")
                        {
                            style.BackPattern = pattern;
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

        private XLFont ReadFont(XmlReader reader)
        {
            byte charSet = 0;
            float fontHeight = 10;
            string fontName = "Arial";
            string theme = string.Empty;
            int fontFamily = 0;
            Color color = Color.FromArgb(255, 0, 0, 0);
            XLUnderlineStyle underline = XLUnderlineStyle.None;
            bool strikeout = false;
            bool italic = false;
            bool bold = false;
            bool superscript = false;
            bool subscript = false;
            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:
                        switch (GetName(reader, "x", "d"))
                        {
                            case "vertAlign":
                                while (reader.MoveToNextAttribute())
                                {
                                    if (reader.Name == "val")
                                    {
                                        switch (reader.Value)
                                        {
                                            case "superscript":
                                                superscript = true;
                                                break;
                                            case "subscript":
                                                subscript = true;
                                                break;
                                            default:
                                                XmlFormat(reader);
                                                break;
                                        }
                                    }
                                    else
                                    {
                                        XmlFormat(reader);
                                    }
                                }
                                break;
                            case "sz":
                                while (reader.MoveToNextAttribute())
                                {
                                    if (reader.Name == "val")
                                    {
                                        fontHeight = (float)ToDouble(reader.Value);
                                    }
                                    else
                                    {
                                        XmlFormat(reader);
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
                                        XmlFormat(reader);
                                    }
                                }
                                break;
                            case "family":
                                while (reader.MoveToNextAttribute())
                                {
                                    if (reader.Name == "val")
                                    {
                                        Int32.TryParse(reader.Value, out fontFamily);
                                    }
                                    else
                                    {
                                        XmlFormat(reader);
                                    }
                                }
                                break;
                            case "charset":
                                while (reader.MoveToNextAttribute())
                                {
                                    if (reader.Name == "val")
                                    {
                                        charSet = (byte)ToInteger(reader.Value);
                                    }
                                    else
                                    {
                                        XmlFormat(reader);
                                    }
                                }
                                break;
                            case "scheme":
                                while (reader.MoveToNextAttribute())
                                {
                                    if (reader.Name == "val")
                                    {
                                        theme = reader.Value;
                                    }
                                    else
                                    {
                                        XmlFormat(reader);
                                    }
                                }
                                break;
                            case "color":
                                color = ReadColor(reader, Color.FromArgb(255, 0, 0, 0));
                                break;
                            case "b":
                                bold = true;
                                while (reader.MoveToNextAttribute())
                                {
                                    if (reader.Name == "val")
                                    {
                                        bold = ToBoolean(reader.Value);
                                    }
                                    else
                                    {
                                        XmlFormat(reader);
                                    }
                                }
                                break;
                            case "i":
                                italic = true;
                                while (reader.MoveToNextAttribute())
                                {
                                    if (reader.Name == "val")
                                    {
                                        italic = ToBoolean(reader.Value);
                                    }
                                    else
                                    {
                                        XmlFormat(reader);
                                    }
                                }
                                break;
                            case "u":
                                underline = XLUnderlineStyle.Single;
                                while (reader.MoveToNextAttribute())
                                {
                                    if (reader.Name == "val")
                                    {
                                        underline = GetUnderlineStyle(reader.Value);
                                    }
                                    else
                                    {
                                        XmlFormat(reader);
                                    }
                                }
                                break;
                            case "strike":
                                strikeout = true;
                                while (reader.MoveToNextAttribute())
                                {
                                    if (reader.Name == "val")
                                    {
                                        strikeout = ToBoolean(reader.Value);
                                    }
                                    else
                                    {
                                        XmlFormat(reader);
                                    }
                                }
                                break;
                            default:
                                XmlFormat(reader);
                                break;
                        }
                        break;
                    case XmlNodeType.EndElement:
                        switch (GetName(reader, "x", "d"))
                        {
                            case "font":
                                XLFontScript script = XLFontScript.None;
                                if (superscript | subscript)
                                {
                                    script = superscript ? XLFontScript.Superscript : XLFontScript.Subscript;
                                }
                                XLFont font = new XLFont(fontName, fontHeight, bold, italic, strikeout, script, underline, color, charSet);
                                if (fontFamily > 0)
                                {
                                    font.FontFamily = fontFamily;
                                }
                                if (!string.IsNullOrEmpty(theme))
                                {
                                    font.Scheme = theme;
                                }
                                return font;
                            case "rPr":
                                script = XLFontScript.None;
                                if (superscript | subscript)
                                {
                                    script = superscript ? XLFontScript.Superscript : XLFontScript.Subscript;
                                }
                                font = new XLFont(fontName, fontHeight, bold, italic, strikeout, script, underline, color, charSet);
                                if (fontFamily > 0)
                                {
                                    font.FontFamily = fontFamily;
                                }
                                if (!string.IsNullOrEmpty(theme))
                                {
                                    font.Scheme = theme;
                                }
                                return font;
                        }
                        break;
                    default:
                        XmlFormat(reader);
                        break;
                }
            }
            return null;
        }

        private Color ReadDrawingColor(XmlReader reader)
        {
            int alpha = 255;
            string parent = reader.Name;
            Color color = Color.FromArgb(0, 0, 0, 0);
            string winColor = string.Empty;
            string scheme_name = _book.ColorSchemaName;
            double tint = 0.0;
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
                                        case "val": break;
                                        case "lastClr": winColor = reader.Value; break;
                                    }
                                }
                                break;
                            case "srgbClr":
                                while (reader.MoveToNextAttribute())
                                {
                                    if (reader.Name == "val")
                                    {
                                        winColor = reader.Value;
                                    }
                                }
                                break;
                            case "alpha":
                                while (reader.MoveToNextAttribute())
                                {
                                    if (reader.Name == "val")
                                    {
                                        alpha = ToInteger(reader.Value);
                                    }
                                }
                                break;
                            case "tint":
                                while (reader.MoveToNextAttribute())
                                {
                                    if (reader.Name == "val")
                                    {
                                        tint = (double)ToDouble(reader.Value) / 100000;
                                    }
                                }
                                break;
                            case "schemeClr":
                                while (reader.MoveToNextAttribute())
                                {
                                    if (reader.Name == "val")
                                    {
                                        color = _book.GetColorByName(reader.Value, scheme_name);
                                    }
                                }
                                break;
                        }
                        break;
                    case XmlNodeType.EndElement:
                        if (reader.Name.Equals(parent))
                        {
                            if (color != Color.FromArgb(0, 0, 0, 0))
                            {
                                if (tint != 0.0)
                                    return XLStyle.GetTintColor(color, tint);
                                else
                                    return color;
                            }
                            else if (winColor != string.Empty && winColor.Length == 6)
                            {
                                int r = ToInteger(winColor.Substring(0, 2), 16);
                                int g = ToInteger(winColor.Substring(2, 2), 16);
                                int b = ToInteger(winColor.Substring(4, 2), 16);
                                return Color.FromArgb((byte)alpha, (byte)r, (byte)g, (byte)b);
                            }
                            else
                            {
                                return Color.FromArgb(0, 255, 255, 255);
                            }
                        }
                        break;
                }
            }
            return Color.Transparent;
        }

        internal static void XmlFormat(XmlReader reader)
        {
        }

        private string ConvertPath(string path)
        {
            StringBuilder builder = new StringBuilder(path);
            builder.Replace("%20", " ");
            return builder.ToString();
        }

        private static XLUnderlineStyle GetUnderlineStyle(string style)
        {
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
            }
            return XLUnderlineStyle.None;
        }

        private static XLAlignHorzEnum GetHorizontalAlignment(string alignment)
        {
            switch (alignment.ToLower())
            {
                case "none": return XLAlignHorzEnum.Undefined;
                case "left": return XLAlignHorzEnum.Left;
                case "right": return XLAlignHorzEnum.Right;
                case "center": return XLAlignHorzEnum.Center;
                case "justify": return XLAlignHorzEnum.Justify;
                case "fill": return XLAlignHorzEnum.Fill;
                case "general": return XLAlignHorzEnum.General;
                case "centercontinuous": return XLAlignHorzEnum.Selection;
                case "distributed": return XLAlignHorzEnum.Distributed;
                default: return XLAlignHorzEnum.Undefined;
            }
        }

        private static XLAlignVertEnum GetVerticalAlignment(string alignment)
        {
            switch (alignment.ToLower())
            {
                case "none": return XLAlignVertEnum.Undefined;
                case "top": return XLAlignVertEnum.Top;
                case "bottom": return XLAlignVertEnum.Bottom;
                case "center": return XLAlignVertEnum.Center;
                case "justify": return XLAlignVertEnum.Justify;
                default: return XLAlignVertEnum.Undefined;
            }
        }

        private static XLPatternEnum GetPattern(string pattern)
        {
            switch (pattern)
            {
                case "none": return XLPatternEnum.None;
                case "solid": return XLPatternEnum.Solid;
                case "mediumGray": return XLPatternEnum.Gray50;
                case "darkGray": return XLPatternEnum.Gray75;
                case "lightGray": return XLPatternEnum.Gray25;
                case "darkHorizontal": return XLPatternEnum.HorizontalStripe;
                case "darkVertical": return XLPatternEnum.VerticalStripe;
                case "darkDown": return XLPatternEnum.ReverseDiagonalStripe;
                case "darkUp": return XLPatternEnum.DiagonalStripe;
                case "darkGrid": return XLPatternEnum.DiagonalCrosshatch;
                case "darkTrellis": return XLPatternEnum.ThickDiagonalCrosshatch;
                case "lightHorizontal": return XLPatternEnum.ThinHorizontalStripe;
                case "lightVertical": return XLPatternEnum.ThinVerticalStripe;
                case "lightDown": return XLPatternEnum.ThinReverseDiagonalStripe;
                case "lightUp": return XLPatternEnum.ThinDiagonalStripe;
                case "lightGrid": return XLPatternEnum.ThinHorizontalCrosshatch;
                case "lightTrellis": return XLPatternEnum.ThinDiagonalCrosshatch;
                case "gray0625": return XLPatternEnum.Gray06;
                case "gray125": return XLPatternEnum.Gray12;
                default: return XLPatternEnum.None;
            }
        }

        private static XLLineStyleEnum GetLineStyle(string lineStyle)
        {
            switch (lineStyle)
            {
                case "none": return XLLineStyleEnum.None;
                case "thin": return XLLineStyleEnum.Thin; 
                case "medium": return XLLineStyleEnum.Medium; 
                case "dashed": return XLLineStyleEnum.Dashed; 
                case "dotted": return XLLineStyleEnum.Dotted; 
                case "thick": return XLLineStyleEnum.Thick; 
                case "double": return XLLineStyleEnum.Double; 
                case "hair": return XLLineStyleEnum.Hair; 
                case "mediumDashed": return XLLineStyleEnum.MediumDashed; 
                case "dashDot": return XLLineStyleEnum.ThinDashDotted; 
                case "mediumDashDot": return XLLineStyleEnum.MediumDashDotted; 
                case "dashDotDot": return XLLineStyleEnum.ThinDashDotDotted; 
                case "mediumDashDotDot": return XLLineStyleEnum.MediumDashDotDotted; 
                case "slantDashDot": return XLLineStyleEnum.SlantedMediumDashDotted; 
                default: return XLLineStyleEnum.None;
            }
        }

        private static XLShapeLineStyleEnum GetShapeLineStyle(string lineStyle)
        {
            switch (lineStyle)
            {
                case "sng": return XLShapeLineStyleEnum.Simple;
                case "dbl":
                case "thinThin": return XLShapeLineStyleEnum.Double;
                case "thickThin": return XLShapeLineStyleEnum.ThickThin;
                case "thinThick": return XLShapeLineStyleEnum.ThinThick;
                case "tri": return XLShapeLineStyleEnum.Triple;
                default: return XLShapeLineStyleEnum.Simple;
            }
        }

        private static XLShapeDashedLineStyleEnum GetShapeDashedLineStyle(string lineStyle)
        {  
            switch (lineStyle)
            {
                case "solid": return XLShapeDashedLineStyleEnum.Solid;
                case "sysDash": return XLShapeDashedLineStyleEnum.Dash;
                case "sysDot": return XLShapeDashedLineStyleEnum.Dot;
                case "sysDashDot": return XLShapeDashedLineStyleEnum.DashDot;
                case "sysDashDotDot": return XLShapeDashedLineStyleEnum.DashDotDot;
                case "dot": return XLShapeDashedLineStyleEnum.SquareDot;
                case "dash": return XLShapeDashedLineStyleEnum.ShortDash;
                case "lgDash": return XLShapeDashedLineStyleEnum.LongDash;
                case "dashDot": return XLShapeDashedLineStyleEnum.ShortDashDot;
                case "lgDashDot": return XLShapeDashedLineStyleEnum.LongDashDot;
                case "lgDashDotDot": return XLShapeDashedLineStyleEnum.LongDashDotDot;
                default: return XLShapeDashedLineStyleEnum.Solid;
            }
        }
        
        internal static void FromA1Format(string a1format, out int row, out int col)
        {
            int rows, cols;
            FromA1Format(a1format, out row, out col, out rows, out cols);
        }

        internal static void FromA1Format(string a1format, out int row, out int col, out int rows, out int cols)
        {
            rows = cols = row = col = 0;
            XlsxAssert(a1format != null  && a1format.Length > 0);
            AreaReference ar = new AreaReference(a1format, XLReferenceMode.A1);

            CellReference[] cr = ar.CellReferences;
            XlsxAssert(cr.Length > 0 && cr.Length <= 2);

            col = cr[0].Column;
            row = cr[0].Row;
            rows = cols = 1;
            if (cr.Length > 1)
            {
                cols = cr[1].Column - col + 1;
                rows = cr[1].Row - row + 1;
                XlsxAssert(rows >= 1 && cols >= 1);
            }
        }
        #region Conversions

        private static DateTime ToDateTimeFromUniversal(string value)
        {
            DateTime result = DateTime.Now;
            try
            {
                result = DateTime.ParseExact(value.Replace('T', ' ').Trim(), "u", CultureInfo.InvariantCulture);
            }
            catch
            {
                XlsxAssert(false);
            }
            return result;
        }

        private static bool ToBoolean(string value)
        {
            switch (value.Trim().ToLower())
            {
                case "t":
                case "true":
                    return true;
                case "f":
                case "false":
                    return false;
                default:
                    return ToInteger(value) == 1;
            }
        }

        private static int ToInteger(string value)
        {
            if (value.Split('.', ',').Length > 1)
            {
                return (int)ToDouble(value);
            }
            else if (value.ToUpper() != value.ToLower())
            {
                return ToInteger(value, 16);
            }
            return ToInteger(value, 10);
        }

        private static int ToInteger(string value, int fromBase)
        {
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

        private static double ToDouble(string value)
        {
            double result = 0;
            try
            {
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
