// Written for this build from its callers: 014's obfuscated reader (PdfObject in PdfStandardSecurity.cs, PdfObjectWrapper,
// PdfOutlineItem, PdfDestination, PdfNameTree) reads a PDF file through this document, which stood in no part. Its
// members are those the callers use: the file's Stream, ReadToken, ParseValue and ReadStreamData (an object's value and
// stream, read where PdfObject seeks), DecryptStringOrStreamByKey, TextString, AsString and XShowWarning, and the
// catalog's pages (in order and by page object), name tree, /Dests and outlines. The callers' obfuscated names of them
// (r, n, ak, ap, brf, brg, brh, bri) are mended to these. The tokens, values, the cross-reference tables or streams and
// the objects kept in object streams are read by 424's PdfParser (its ReferenceFactory makes this reader's PdfObject
// for 'n g R'); the standard security handler's key (RC4, revisions 2 and 3) is 424's SecurityProfile's.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using C1.TorveRex;

internal class PdfDocument
{
    readonly C1.TorveRex.Reader.PdfParser _parser = new C1.TorveRex.Reader.PdfParser();
    readonly Stream _stream;
    readonly Dictionary<int, PdfObject> _objects = new Dictionary<int, PdfObject>();
    readonly Dictionary<string, object> _trailer;
    readonly PdfObject _catalog;
    readonly PdfObject _encrypt;
    byte[] _fileKey;
    List<PdfPage> _pages;
    Dictionary<PdfObject, PdfPage> _pageMap;
    List<PdfOutlineItem> _outlines;
    PdfNameTree _nameTree;

    /// <summary>
    /// Opens a document with no password (or one whose open password is empty).
    /// </summary>
    public PdfDocument(Stream stream) : this(stream, null)
    {
    }

    /// <summary>
    /// Reads the file's cross-reference tables and trailer; with an /Encrypt entry the password opens it (an
    /// AppException when it does not, or when the security handler is not the standard RC4 one).
    /// </summary>
    public PdfDocument(Stream stream, string password)
    {
        _parser.ReferenceFactory = (number, generation) => GetObject(number, generation);
        _parser.Parse(stream);
        // the objects named while the cross-reference sections were read (a cross-reference stream's dictionary, the
        // trailer, comes before its entries) are placed now
        foreach (PdfObject obj in _objects.Values)
            Place(obj);
        _stream = new MemoryStream(_parser.Data, false);
        _trailer = _parser.Trailer;
        _catalog = GetTrailerObject("/Root");
        if (_catalog == null)
            throw new AppException("The document has no catalog.");
        _encrypt = GetTrailerObject("/Encrypt");
        if (_encrypt != null)
        {
            // the encryption dictionary's own strings are not encrypted
            _encrypt.EnsureLoaded(false);
            Open(password);
        }
    }

    PdfObject GetTrailerObject(string key)
    {
        object value;
        return _trailer.TryGetValue(key, out value) ? value as PdfObject : null;
    }

    // algorithm 3.2 of the standard security handler: the file key for the password, checked against /U
    void Open(string password)
    {
        if (_encrypt.GetName("/Filter") != "/Standard")
            throw new AppException("The document's security handler is not supported.");
        int v = _encrypt.GetIntOrNull("/V") ?? 0;
        int r = _encrypt.GetIntOrNull("/R") ?? 2;
        if (v > 2 || r > 3)
            throw new AppException("The document's encryption is not supported.");
        int keyLength = v == 2 ? (_encrypt.GetIntOrNull("/Length") ?? 40) / 8 : 5;
        List<object> id = PdfObject.AsList(_trailer.ContainsKey("/ID") ? _trailer["/ID"] : null);
        byte[] fileID = id != null && id.Count > 0 ? PdfObject.Unwrap(id[0]) as byte[] : null;
        _fileKey = SecurityProfile.OpenKey(password, PdfObject.Unwrap(_encrypt.GetObject("/O")) as byte[],
            PdfObject.Unwrap(_encrypt.GetObject("/U")) as byte[], _encrypt.GetInt("/P"), fileID ?? new byte[0], r, keyLength);
        if (_fileKey == null)
            throw new AppException("The password does not open the document.");
    }

    /// <summary>
    /// The object of that number: one PdfObject for each number, loaded from its file offset when first read.
    /// </summary>
    internal PdfObject GetObject(int number, int generation)
    {
        PdfObject obj;
        if (!_objects.TryGetValue(number, out obj))
        {
            obj = new PdfObject(this, number, generation);
            Place(obj);
            _objects[number] = obj;
        }
        return obj;
    }

    // the object's file offset; every object of the file is subject to its encryption (the /Encrypt dictionary is
    // loaded as not) but one kept in an object stream, whose stream's encryption is undone
    void Place(PdfObject obj)
    {
        long offset;
        if (_parser.Offsets.TryGetValue(obj.ObjectNumber, out offset))
            obj.FileOffset = (int)offset;
        obj.isEncrypted = !_parser.Compressed.ContainsKey(obj.ObjectNumber);
    }

    /// <summary>
    /// The value of an object kept in an object stream (PDF 1.5), read from the stream's decoded data; null when it is
    /// kept in none.
    /// </summary>
    internal object GetCompressedValue(int number)
    {
        return _parser.GetCompressedObject(number,
            n => { PdfObject s = GetObject(n, 0); return Tuple.Create(s.GetDecodedBytes(), s.GetInt("/First")); });
    }

    /// <summary>
    /// The file, where PdfObject seeks to read an object.
    /// </summary>
    public Stream Stream
    {
        get { return _stream; }
    }

    /// <summary>
    /// The standard security handler's file key, or null when the document is not encrypted.
    /// </summary>
    public byte[] Security
    {
        get { return _fileKey; }
    }

    /// <summary>
    /// The document catalog (/Root).
    /// </summary>
    public PdfObject Catalog
    {
        get { return _catalog; }
    }

    #region tokens and values
    /// <summary>
    /// The next token from the reader's position: a delimiter, a name with its '/', a word or a number.
    /// </summary>
    public string ReadToken(BinaryReader reader)
    {
        _parser.Position = (int)reader.BaseStream.Position;
        string token = _parser.GetToken();
        reader.BaseStream.Position = _parser.Position;
        return token;
    }

    /// <summary>
    /// The value at the reader's position (a name is a string with its '/', a number its text, a string its bytes,
    /// an array a List, a dictionary a Dictionary, 'n g R' the PdfObject of that number).
    /// </summary>
    public object ParseValue(BinaryReader reader)
    {
        _parser.Position = (int)reader.BaseStream.Position;
        object value = _parser.GetObject();
        reader.BaseStream.Position = _parser.Position;
        return value;
    }

    /// <summary>
    /// The data of a stream after its 'stream' keyword: /Length bytes after the end of line; when /Length is wrong
    /// (the data is not followed by 'endstream'), the data up to 'endstream'. The reader is left after the data.
    /// </summary>
    public byte[] ReadStreamData(BinaryReader reader, Dictionary<string, object> dict)
    {
        byte[] data = _parser.Data;
        int start = (int)reader.BaseStream.Position;
        if (start < data.Length && data[start] == '\r')
            start++;
        if (start < data.Length && data[start] == '\n')
            start++;
        int length;
        object lengthValue = null;
        if (dict != null)
            dict.TryGetValue("/Length", out lengthValue);
        int end;
        if (ObjectConverter.AsInt(lengthValue, out length) && length >= 0 && start + length <= data.Length && IsEndStream(data, start + length))
            end = start + length;
        else
        {
            XShowWarning("wrong stream /Length");
            end = IndexOf(data, "endstream", start);
            if (end < 0)
                end = data.Length;
            // the end of line before 'endstream' is no data
            if (end > start && data[end - 1] == '\n')
                end--;
            if (end > start && data[end - 1] == '\r')
                end--;
        }
        byte[] result = new byte[end - start];
        Buffer.BlockCopy(data, start, result, 0, result.Length);
        reader.BaseStream.Position = end;
        return result;
    }

    static bool IsEndStream(byte[] data, int at)
    {
        while (at < data.Length && (data[at] == '\r' || data[at] == '\n' || data[at] == ' '))
            at++;
        return IndexOf(data, "endstream", at) == at;
    }

    static int IndexOf(byte[] data, string word, int from)
    {
        for (int i = from; i + word.Length <= data.Length; i++)
        {
            int j = 0;
            while (j < word.Length && data[i + j] == word[j])
                j++;
            if (j == word.Length)
                return i;
        }
        return -1;
    }

    /// <summary>
    /// A string's or stream's bytes decrypted with the key of its object (algorithm 3.1); the bytes as they are when
    /// the document is not encrypted or the object is not subject to it.
    /// </summary>
    public byte[] DecryptStringOrStreamByKey(byte[] data, int objectNumber, int generation, bool isEncrypted)
    {
        if (_fileKey == null || !isEncrypted || data == null)
            return data;
        return SecurityProfile.Crypt(_fileKey, objectNumber, generation, data);
    }

    /// <summary>
    /// A text string's characters: UTF-16BE after its byte order mark (which is kept, as the outline's callers trim
    /// it), UTF-8 after its mark, else PDFDocEncoding, read as Latin-1 (the two agree but for a few punctuation marks).
    /// </summary>
    public static string TextString(byte[] bytes)
    {
        if (bytes == null)
            return null;
        if (bytes.Length >= 2 && bytes[0] == 0xFE && bytes[1] == 0xFF)
            return Encoding.BigEndianUnicode.GetString(bytes);
        if (bytes.Length >= 3 && bytes[0] == 0xEF && bytes[1] == 0xBB && bytes[2] == 0xBF)
            return Encoding.UTF8.GetString(bytes, 3, bytes.Length - 3);
        return Encoding.GetEncoding(28591).GetString(bytes);
    }

    /// <summary>
    /// A read string as the callers give it out: without the NUL characters that pad it.
    /// </summary>
    public static string AsString(string text)
    {
        return text == null || text.IndexOf('\0') < 0 ? text : text.Replace("\0", string.Empty);
    }

    /// <summary>
    /// Reports a fault of the file that the reader reads past.
    /// </summary>
    public static void XShowWarning(string message)
    {
        System.Diagnostics.Debug.WriteLine("PDF: " + message);
    }
    #endregion

    #region catalog
    /// <summary>
    /// The pages of the page tree, in order (a node without /Parent inherits from the node that lists it).
    /// </summary>
    public List<PdfPage> Pages
    {
        get
        {
            if (_pages == null)
            {
                _pages = new List<PdfPage>();
                _pageMap = new Dictionary<PdfObject, PdfPage>();
                AddPages(_catalog.GetObjectReference("/Pages"), null, new HashSet<PdfObject>());
            }
            return _pages;
        }
    }

    void AddPages(PdfObject node, PdfObject parent, HashSet<PdfObject> visited)
    {
        if (node == null || !visited.Add(node))
            return;
        node.fallbackParent = parent;
        List<object> kids = node.GetList("/Kids");
        if (kids == null || node.GetName("/Type") == "/Page")
        {
            PdfPage page = new PdfPage(node, _pages.Count);
            _pages.Add(page);
            _pageMap[node] = page;
            return;
        }
        foreach (object kid in kids)
            AddPages(kid as PdfObject, node, visited);
    }

    /// <summary>
    /// The page of each page object (a destination names its page by reference).
    /// </summary>
    public Dictionary<PdfObject, PdfPage> PageMap
    {
        get
        {
            if (_pageMap == null)
                _pages = Pages;
            return _pageMap;
        }
    }

    /// <summary>
    /// The catalog's name dictionary (/Names), or null.
    /// </summary>
    public PdfNameTree NameTree
    {
        get
        {
            if (_nameTree == null)
            {
                Dictionary<string, object> names = _catalog.GetDictionary("/Names");
                if (names != null)
                    _nameTree = new PdfNameTree(names);
            }
            return _nameTree;
        }
    }

    /// <summary>
    /// The catalog's named destinations of PDF 1.1 (/Dests), or null.
    /// </summary>
    public Dictionary<string, object> Dests
    {
        get { return _catalog.GetDictionary("/Dests"); }
    }

    /// <summary>
    /// The top-level items of the document outline (each with its children), empty when it has none.
    /// </summary>
    public List<PdfOutlineItem> Outlines
    {
        get
        {
            if (_outlines == null)
            {
                _outlines = new List<PdfOutlineItem>();
                PdfObject root = _catalog.GetObjectReference("/Outlines");
                PdfObject item = root != null ? root.GetObjectReference("/First") : null;
                HashSet<PdfObject> visited = new HashSet<PdfObject>();
                while (item != null && visited.Add(item))
                {
                    PdfOutlineItem outline = new PdfOutlineItem(item);
                    _outlines.Add(outline);
                    // an item's Document is its next sibling
                    item = outline.Document;
                }
            }
            return _outlines;
        }
    }

    /// <summary>
    /// An entry of the document information dictionary (/Info: /Title, /Author, /Subject, /Keywords, /Creator,
    /// /Producer…) as text, decrypted with the dictionary's key; null when it is absent.
    /// </summary>
    public string GetInfo(string key)
    {
        PdfObject info = GetTrailerObject("/Info");
        if (info == null)
            return null;
        byte[] bytes = PdfObject.Unwrap(info.GetObject(key)) as byte[];
        if (bytes == null)
            return null;
        string text = TextString(DecryptStringOrStreamByKey(bytes, info.ObjectNumber, info.GenerationNumber, info.isEncrypted));
        return AsString(text.TrimStart('\uFEFF'));
    }
    #endregion

    #region content streams
    // written from the calls of ContentStreamProcessor (its obfuscated bre, o, q, ag, ac, ah, mended to these names)
    readonly Dictionary<PdfObject, PdfFontBase> _fonts = new Dictionary<PdfObject, PdfFontBase>();
    readonly System.Runtime.CompilerServices.ConditionalWeakTable<Stream, C1.TorveRex.Reader.PdfParser> _contentParsers =
        new System.Runtime.CompilerServices.ConditionalWeakTable<Stream, C1.TorveRex.Reader.PdfParser>();

    /// <summary>
    /// The fonts made for the document's font dictionaries, one for each (Tf makes it when first used).
    /// </summary>
    public Dictionary<PdfObject, PdfFontBase> Fonts
    {
        get { return _fonts; }
    }

    /// <summary>
    /// The font dictionary of that resource name (as "/F1") in the resources of the page or form, or of the page tree
    /// above it; null when there is none. A dictionary written in place is given as an object of its own.
    /// </summary>
    public static PdfObject GetFont(PdfObject source, string name)
    {
        Dictionary<string, object> fonts = source.FindResource("/Font");
        object value;
        if (fonts == null || name == null || !fonts.TryGetValue(name, out value))
            return null;
        PdfObject font = value as PdfObject;
        if (font == null && value is Dictionary<string, object>)
            font = new PdfObject { Value = value };
        return font;
    }

    /// <summary>
    /// Stops reading a content stream that cannot be read on.
    /// </summary>
    public static void Throw(string message)
    {
        throw new AppException(message);
    }

    /// <summary>
    /// The content of a page: its content stream, or the streams of its array one after another (each ends a token),
    /// decrypted and decoded; empty when it has none.
    /// </summary>
    public static byte[] GetContents(PdfObject source)
    {
        object contents = source.GetObject("/Contents");
        List<object> parts = PdfObject.AsList(contents);
        if (parts == null)
        {
            PdfObject single = contents as PdfObject;
            return single != null ? single.GetDecodedBytes() : new byte[0];
        }
        List<byte> all = new List<byte>();
        foreach (object part in parts)
        {
            PdfObject stream = part as PdfObject;
            if (stream == null)
                continue;
            all.AddRange(stream.GetDecodedBytes());
            all.Add((byte)'\n');
        }
        return all.ToArray();
    }

    /// <summary>
    /// A reader of the page's or form's content, from its start.
    /// </summary>
    public BinaryReader GetContentReader(PdfObject source)
    {
        return new BinaryReader(new MemoryStream(GetContents(source), false), Encoding.Default);
    }

    // the parser of a content stream, over its bytes (424's PdfParser, making this document's objects for 'n g R')
    C1.TorveRex.Reader.PdfParser GetContentParser(Stream stream)
    {
        C1.TorveRex.Reader.PdfParser parser;
        if (!_contentParsers.TryGetValue(stream, out parser))
        {
            MemoryStream memory = stream as MemoryStream;
            byte[] data;
            if (memory != null)
                data = memory.ToArray();
            else
            {
                long at = stream.Position;
                stream.Position = 0;
                memory = new MemoryStream();
                stream.CopyTo(memory);
                stream.Position = at;
                data = memory.ToArray();
            }
            parser = new C1.TorveRex.Reader.PdfParser();
            parser.ReferenceFactory = (number, generation) => GetObject(number, generation);
            parser.Open(data);
            _contentParsers.Add(stream, parser);
        }
        return parser;
    }

    /// <summary>
    /// The next value or operator of a content stream from the reader's position, which is left after it: an operator
    /// or a number its text, a name its text with '/', a string its bytes, an array a List, a dictionary a Dictionary
    /// (the word null too is given as its text); null at the end of the content.
    /// </summary>
    public object ReadContentValue(BinaryReader reader)
    {
        C1.TorveRex.Reader.PdfParser parser = GetContentParser(reader.BaseStream);
        parser.Position = (int)reader.BaseStream.Position;
        int at = parser.Position;
        string token = parser.GetToken();
        object value = token;
        if (token != null && token != "null")
        {
            parser.Position = at;
            value = parser.GetObject();
        }
        reader.BaseStream.Position = parser.Position;
        return value;
    }

    // the abbreviations of an inline image's keys and filter names (PDF 1.7, tables 93 and 94)
    static readonly Dictionary<string, string> InlineImageNames = new Dictionary<string, string>
    {
        { "/BPC", "/BitsPerComponent" }, { "/CS", "/ColorSpace" }, { "/D", "/Decode" }, { "/DP", "/DecodeParms" },
        { "/F", "/Filter" }, { "/H", "/Height" }, { "/IM", "/ImageMask" }, { "/I", "/Interpolate" }, { "/W", "/Width" },
        { "/AHx", "/ASCIIHexDecode" }, { "/A85", "/ASCII85Decode" }, { "/LZW", "/LZWDecode" }, { "/Fl", "/FlateDecode" },
        { "/RL", "/RunLengthDecode" }, { "/CCF", "/CCITTFaxDecode" }, { "/DCT", "/DCTDecode" },
        { "/G", "/DeviceGray" }, { "/RGB", "/DeviceRGB" }, { "/CMYK", "/DeviceCMYK" }
    };

    static object ExpandInlineImageName(object value)
    {
        string name = value as string;
        string full;
        if (name != null && InlineImageNames.TryGetValue(name, out full))
            return full;
        List<object> list = value as List<object>;
        if (list != null)
            return list.ConvertAll(ExpandInlineImageName);
        return value;
    }

    /// <summary>
    /// The inline image after a BI operator: its entries up to ID (abbreviated keys and names written out in full)
    /// and its data up to the EI operator, as an image object of the page or form; null when the content ends first.
    /// The reader is left after EI.
    /// </summary>
    public PdfObject ReadInlineImage(BinaryReader reader, PdfObject source)
    {
        Dictionary<string, object> entries = new Dictionary<string, object>();
        while (true)
        {
            object key = ReadContentValue(reader);
            if (key == null)
                return null;
            string name = key as string;
            if (name == "ID")
                break;
            if (name == null || !name.StartsWith("/"))
                continue;
            entries[(string)ExpandInlineImageName(name)] = ExpandInlineImageName(ReadContentValue(reader));
        }
        byte[] data = GetContentParser(reader.BaseStream).Data;
        // one white-space character follows ID; the data ends before white space, EI and white space (or the end)
        int start = (int)reader.BaseStream.Position + 1;
        int end = start;
        while (end < data.Length)
        {
            if (IsWhite(data[end]) && end + 2 < data.Length && data[end + 1] == 'E' && data[end + 2] == 'I'
                && (end + 3 == data.Length || IsWhite(data[end + 3])))
                break;
            end++;
        }
        if (end >= data.Length)
            return null;
        byte[] imageData = new byte[end - start];
        Buffer.BlockCopy(data, start, imageData, 0, imageData.Length);
        reader.BaseStream.Position = end + 3;
        // the image's data is part of the (already decrypted) content stream
        PdfObject image = new PdfObject(this, -1, 0) { Value = entries };
        image.streamData = imageData;
        image.isEncrypted = false;
        image.fallbackParent = source;
        return image;
    }

    static bool IsWhite(byte b)
    {
        return b == ' ' || b == '\r' || b == '\n' || b == '\t' || b == '\f' || b == 0;
    }
    #endregion
}
