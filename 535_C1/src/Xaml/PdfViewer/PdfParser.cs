/*
 * Reads a PDF byte stream into memory, finds its cross-reference data from the end of the file,
 * and fills a table of numbered objects that are located by byte offset and loaded on demand. It
 * then walks the catalog's page tree and top-level outline to build the page and outline lists. A
 * hand-written tokenizer (GetToken, GetObject, GetDictionary, GetList, GetString, GetHexString,
 * GetStream) reads directly from a BinaryReader positioned in that in-memory copy, and object
 * loading calls back into it. For encrypted files the password is checked as soon as both the
 * encryption dictionary and the file ID are known, so Password must be set before Parse; object
 * data is later decrypted with a per-object RC4 or AES key. Text bytes become characters through
 * encodings cached per font object, and a separate path hands the whole stream to the Windows PDF
 * API instead.
 */
using global::Windows.Foundation;
using global::Windows.Storage.Streams;
using global::Windows.UI.Xaml.Controls;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace C1.Xaml.PdfViewer
{
    /// <summary>
    /// PDF deocument parser.
    /// </summary>
    internal partial class PdfParser : IDisposable
    {
        /// <summary>
        /// Parent node key.
        /// </summary>
        internal const string PARENT = "/Parent";
        /// <summary>
        /// SubType node key.
        /// </summary>
        internal const string SUBTYPE = "/Subtype";
        /// <summary>
        /// MK node key.
        /// </summary>
        internal const string MK = "/MK";
        /// <summary>
        /// BC node key.
        /// </summary>
        internal const string BC = "/BC";
        /// <summary>
        /// BG node key.
        /// </summary>
        internal const string BG = "/BG";
        /// <summary>
        /// Widget Annotation Type.
        /// </summary>
        internal const string WIDGET = "/Widget";
        /// <summary>
        /// Highlight Annotation Type.
        /// </summary>
        internal const string HIGHLIGHT = "/Highlight";
        /// <summary>
        /// Caret Annotation Type.
        /// </summary>
        internal const string CARET = "/Caret";
        /// <summary>
        /// Text Annotation Type.
        /// </summary>
        internal const string TEXT = "/Text";
        /// <summary>
        /// AcroForm Ff Key.
        /// </summary>
        internal const string FF = "/Ff";
        /// <summary>
        /// AcroForm Widget Signature Type.
        /// </summary>
        internal const string SIGNATURE = "/Sig";
        /// <summary>
        /// FontDescriptor Key in font object.
        /// </summary>
        internal const string FontDescriptor = "/FontDescriptor";
        /// <summary>
        /// DescendantFonts Key in font object.
        /// </summary>
        internal const string DescendantFonts = "/DescendantFonts";
        /// <summary>
        /// CIDSystemInfo key in font object.
        /// </summary>
        internal const string CIDSystemInfo = "/CIDSystemInfo";
        /// <summary>
        /// Registry key in font object.
        /// </summary>
        internal const string Registry = "/Registry";
        /// <summary>
        /// Ordering key in font object.
        /// </summary>
        internal const string Ordering = "/Ordering";
        /// <summary>
        /// Identity-H encoding.
        /// </summary>
        internal const string Identity_H = "/Identity-H";
        /// <summary>
        /// Identity-V encoding.
        /// </summary>
        internal const string Identity_V = "/Identity-V";
        /// <summary>
        /// 90ms-RKSJ-UCS2 encoding.
        /// </summary>
        internal const string _90ms_RKSJ_UCS2 = "90ms-RKSJ";
        /// <summary>
        /// UniJIS-UCS2-HW-H encoding.
        /// </summary>
        internal const string UniJIS_UCS2_HW_H = "UniJIS-UCS2-HW-H";
        /// <summary>
        /// Created only in System render mode; in every other mode this stays null and _pages is
        /// used instead.
        /// </summary>
        private List<SystemPdfPage> _systemPages;
        /// <summary>
        /// Object table keyed by object number alone, so two generations of one number share an
        /// entry. Entries come from xref tables, xref streams, object-stream headers, raw scanning,
        /// and from GetObject whenever it meets an "n g R" reference to an unknown number.
        /// </summary>
        private Dictionary<int, PdfObject> _objects;
        internal List<PdfPage> _pages;
        private List<PdfOutlineNode> _outline;
        /// <summary>
        /// In-memory copy of the whole document with trailing zero bytes removed; every offset
        /// stored in the object table refers to positions in this stream.
        /// </summary>
        private MemoryStream _stream;
        private string _password;
        /// <summary>
        /// Root catalog object, set from the trailer /Root, from an xref stream, or by ScanObjects;
        /// Parse throws if it is still null after ReadXRef.
        /// </summary>
        private PdfObject _catalog;
        /// <summary>
        /// Fixed 32-byte sequence that GetPswd copies after the password bytes to fill a 32-byte
        /// block.
        /// </summary>
        private static byte[] _padding = new byte[]
        {
            40,
            191,
            78,
            94,
            78,
            117,
            138,
            65,
            100,
            0,
            78,
            86,
            255,
            250,
            1,
            8,
            46,
            46,
            0,
            182,
            208,
            104,
            62,
            128,
            47,
            12,
            169,
            254,
            100,
            83,
            105,
            122
        };
        /// <summary>
        /// Bytes returned by the user or owner password check in IsPassword; Decrypt feeds them
        /// first into the key hash, so it must be set before any encrypted object is decrypted.
        /// </summary>
        private byte[] userPassword;
        private PdfObject _encrypt;
        /// <summary>
        /// Trailer or xref-stream /ID array; IsPassword and Decrypt cast its first element to a
        /// byte array.
        /// </summary>
        private List<object> _ID;
        /// <summary>
        /// Object number of the encryption dictionary as named by an xref stream, or -1 while
        /// unknown; LoadXRefObject assigns Encrypt when it reaches the entry with this number.
        /// </summary>
        private int _encryptID = -1;
        /// <summary>
        /// Object number of the catalog as named by an xref stream, or -1 while unknown; used the
        /// same way as _encryptID to bind the catalog when its entry is read.
        /// </summary>
        private int _catalogID = -1;
        private PdfObject _info;
        /// <summary>
        /// Form dictionary taken from the catalog's /AcroForm entry, set wherever the catalog is
        /// set.
        /// </summary>
        private PdfObject _acroform;
        /// <summary>
        /// Whitespace found between the "startxref" keyword and its number, e.g. "\r\n"; GetStream
        /// uses it as the line ending expected after a "stream" keyword.
        /// </summary>
        private string _separator;
        private bool _fastMode;
        /// <summary>
        /// Caches keyed by the font's PdfObject; Dispose closes every PdfFont held here before
        /// clearing.
        /// </summary>
        internal Dictionary<PdfObject, FontObject> FontObjects = new Dictionary<PdfObject, FontObject>();
        internal Dictionary<PdfObject, PdfFont> PdfFonts = new Dictionary<PdfObject, PdfFont>();
        /// <summary>
        /// Per-font encoding cache shared by GetPdfEncoding, ParseCharObjects and DecodeString;
        /// IsAdobeEncoding reads it without adding to it.
        /// </summary>
        private Dictionary<object, PdfEncoding> _eMap = new Dictionary<object, PdfEncoding>();
        /// <summary>
        /// Offsets of cross-reference streams already loaded, so a /Prev chain that loops back
        /// stops instead of recursing forever; Parse clears it.
        /// </summary>
        private HashSet<int> _loadedXRefOffsets = new HashSet<int>();
        /// <summary>
        /// Gets or sets a callback delegate to invoke when a parse error occurs.
        /// </summary>
        internal Action<object, ParsingErrorEventArgs> ParsingErrorAction;

        /// <summary>
        /// Encryption dictionary.
        /// https://www.adobe.com/content/dam/acom/en/devnet/pdf/pdfs/pdf_reference_archives/PDFReference.pdf,
        /// Chapter 3.5.2 Alg.2.
        /// </summary>
        public PdfObject Encrypt
        {
            get
            {
                return _encrypt;
            }

            private set
            {
                // The field is assigned before validation, so even when the password check throws
                // the dictionary stays stored.
                this._encrypt = value;

                // The check runs only once both Encrypt and ID are set, so whichever of the two
                // arrives second triggers it and the order of keys in the trailer does not matter.
                // A successful check also stores userPassword for Decrypt.
                if (_encrypt != null && _ID != null)
                {
                    if (!IsPassword(this.Password))
                    {
                        throw new PdfPasswordException("incorrect  password");
                    }
                }
            }
        }

        /// <summary>
        /// ID Array.
        /// https://www.adobe.com/content/dam/acom/en/devnet/pdf/pdfs/pdf_reference_archives/PDFReference.pdf,
        /// Chapter 3.6.4 File identifiers.
        /// </summary>
        public List<object> ID
        {
            get
            {
                return _ID;
            }

            private set
            {
                // Mirrors the Encrypt setter: assigns first, then validates the password if the
                // encryption dictionary is already known.
                this._ID = value;

                if (_encrypt != null && _ID != null)
                {
                    if (!IsPassword(this.Password))
                    {
                        throw new PdfPasswordException("incorrect  password");
                    }
                }
            }
        }

        /// <summary>
        /// Instantiates an instance of <see cref="PdfParser"/> class.
        /// </summary>
        public PdfParser()
            : this(null, RenderMode.Default)
        {
        }

        /// <summary>
        /// Instantiates an instance of <see cref="PdfParser"/> class.
        /// </summary>
        /// <param name="password"> For encrypted pdf documents, password is required if document is encrypted.</param>
        /// <param name="mode">Set the rendering mode. <see cref="RenderMode"/></param>
        /// <param name="action">Set the callback to invoke when parsing error occurs.</param>
        public PdfParser(string password, RenderMode mode, Action<object, ParsingErrorEventArgs> action = null)
        {
            // The object table always exists, but only one of the two page lists does, chosen by
            // the render mode.
            _objects = new Dictionary<int, PdfObject>();
            if (mode == RenderMode.System)
            {
                _systemPages = new List<SystemPdfPage>();
            }
            else
            {
                _pages = new List<PdfPage>();
            }
            _outline = new List<PdfOutlineNode>();
            // A no-op default lets GetObject and other callers invoke the callback without a null
            // check.
            ParsingErrorAction = action ?? ((s, e) => { });
            // Stored before any parsing because the Encrypt and ID setters validate it while the
            // xref is read.
            this.Password = password;
        }

        /// <summary>
        /// Releases all the resources used by the current PdfParser instance.
        /// </summary>
        public void Dispose()
        {
            // Releases the in-memory document copy; a second call finds it null and every
            // collection already empty.
            if (_stream != null)
            {
                _stream.Dispose();
                _stream = null;
            }
            _info = null;
            FontObjects.Clear();
            // Fonts are closed before the dictionary is cleared so each font object gets to
            // release its own resources.
            foreach (var font in PdfFonts)
            {
                if (font.Value != null)
                {
                    font.Value.Close();
                }
            }
            PdfFonts.Clear();
            foreach (var em in _eMap)
            {
                em.Value.Clear();
            }
            _eMap.Clear();

            // _pages is null in System render mode, hence the check.
            if (_pages != null)
            {
                _pages.Clear();
            }

            // Each object drops its loaded content before the table is emptied, since callers may
            // still hold references to individual objects.
            foreach (var obj in _objects)
            {
                obj.Value.ClearContent();
            }
            _objects.Clear();
        }

        /// <summary>
        /// Parse document stream.
        /// </summary>
        /// <param name="stream">Stream of the document that need to be parsed.</param>
        public void Parse(Stream stream)
        {
            // Clears the object table and visited xref offsets so one parser instance can parse
            // another stream.
            _objects.Clear();
            _loadedXRefOffsets.Clear();
            // The input is copied in 64 KB chunks into a MemoryStream because parsing seeks freely
            // (to the file tail, to xref offsets, backwards) and the source stream may not support
            // that.
            _stream = new MemoryStream();

            byte[] buffer = new byte[65536];
            while (true)
            {
                int n = stream.Read(buffer, 0, buffer.Length);
                if (n == 0)
                    break;
                _stream.Write(buffer, 0, n);
            }
            _stream.Flush();
            _stream.Position = 0;

            // Trailing zero bytes are trimmed so the tail search in ReadXRef finds "%%EOF"; for
            // example a file ending "%%EOF\n" plus three zero bytes loses those three bytes.
            var arr = _stream.ToArray();
            long zer = _stream.Length;
            while (zer > 0 && arr[zer - 1] == 0)
            {
                zer--;
            }
            _stream.SetLength(zer);

            // Bytes are read as single characters; the 8-byte header is read but not checked, and
            // an empty stream returns with nothing parsed.
            BinaryReader br = new BinaryReader(_stream, Encoding.Default);
            byte[] header = br.ReadBytes(8);
            if (header.Length == 0)
                return;

            // A UTF-8 byte-order mark (EF BB BF) before the header is skipped by rereading the
            // header from offset 3.
            if (header[0] == 0xef && header[1] == 0xbb && header[2] == 0xbf)
            {
                br.BaseStream.Position = 3;
                header = br.ReadBytes(8);
            }

            string version = Encoding.Default.GetString(header, 0, header.Length);
            // ReadXRef fills the object table and sets the catalog, form, info, encryption and ID
            // as it finds them, running the password check on the way.
            ReadXRef(br);

            if (_catalog == null)
                Throw("invalid file format (can't find catalog)");
            PdfObject pages = _catalog.GetPdfObject("/Pages");
            if (pages == null)
                Throw("invalid file format (can't find pages in catalog)");
            // Pages are rebuilt from the catalog's /Pages tree, starting with no inherited media
            // box.
            _pages.Clear();
            GetPages(pages, null);
            _outline.Clear();
            // Only top-level outline entries are collected: the first child of /Outlines, then
            // each item's Next until it is null.
            PdfObject outlines = _catalog.GetValue("/Outlines") as PdfObject;
            if (outlines != null)
            {
                PdfObject node = outlines.GetValue("/First") as PdfObject;
                while (node != null)
                {
                    PdfOutlineNode item = new PdfOutlineNode(this, node.ID);
                    _outline.Add(item);
                    node = item.Next;
                }
            }
        }

        internal async Task ParseBySystemAPI(Stream stream, Size papersize)
        {
            // The stream is copied into _stream just as in Parse so DocumentStream is also
            // available in this mode.
            _stream = new MemoryStream();

            byte[] buffer = new byte[65536];
            while (true)
            {
                int n = stream.Read(buffer, 0, buffer.Length);
                if (n == 0)
                    break;
                _stream.Write(buffer, 0, n);
            }
            _stream.Flush();
            _stream.Position = 0;

            if (stream != null)
            {
                // The source is rewound and copied a second time, so it must be seekable; the copy
                // goes into a Windows random-access stream because the system PDF loader reads
                // from that type.
                stream.Position = 0;
                var rass = new InMemoryRandomAccessStream();
                var output = rass.AsStreamForWrite();
                Windows.Data.Pdf.PdfDocument doc = null;
                await stream.CopyToAsync(output);
                output.Flush();
                rass.Seek(0);
                // The password overload is used only when a password was supplied; otherwise the
                // plain overload is used.
                if (Password != null)
                {
                    doc = await Windows.Data.Pdf.PdfDocument.LoadFromStreamAsync(rass, this.Password);
                }
                else
                {
                    doc = await Windows.Data.Pdf.PdfDocument.LoadFromStreamAsync(rass);
                }
                // Every system page is wrapped together with the requested paper size; no object
                // table, outline or fonts are built in this mode.
                for (int i = 0; i < doc.PageCount; i++)
                {
                    Windows.Data.Pdf.PdfPage pdfpage = doc.GetPage((uint)i);
                    _systemPages.Add(new SystemPdfPage(pdfpage, papersize));
                }
                doc = null;
            }
        }

        /// <summary>
        /// List of parsed document pages.
        /// </summary>
        public List<PdfPage> Pages
        {
            get
            {
                return this._pages;
            }
        }

        /// <summary>
        /// List of parsed document pages in system document format.
        /// </summary>
        public List<SystemPdfPage> SystemPages
        {
            get
            {
                return this._systemPages;
            }
        }

        /// <summary>
        /// Document outline.
        /// </summary>
        public List<PdfOutlineNode> Outline
        {
            get
            {
                return this._outline;
            }
        }

        /// <summary>
        /// Parsed document in fast model.
        /// In fast mode document is not parsed as deeply as normal mode.
        /// in fast mode content stream is not parsed and typically fonts are not parsed too.
        /// </summary>
        public bool FastMode
        {
            get
            {
                return this._fastMode;
            }
            set
            {
                this._fastMode = value;
            }
        }

        /// <summary>
        /// Rendering mode which parser follow.
        /// </summary>
        public RenderMode RenderMode
        {
            get;
            set;
        }

        /// <summary>
        /// Raise when navigate in document.
        /// </summary>
        public event EventHandler<NavigateLinkEventArgs> NavigateLink;

        /// <summary>
        /// Raises the NavigateLink event.
        /// </summary>
        /// <param name="e">A NavigateLinkEventArgs that contains the event data. </param>
        protected virtual void OnNavigateLink(NavigateLinkEventArgs e)
        {
            if (NavigateLink != null)
            {
                NavigateLink(this, e);
            }
        }

        internal void OnNavigateLink(Dictionary<string, object> annot, List<PdfPage> pages)
        {
            NavigateLinkEventArgs e;
            // For encrypted documents the event args receive the annotation's owning object and
            // this parser, presumably so link targets can be decrypted later.
            if (_encrypt != null)
            {
                PdfObject dObj = null;
                try
                {
                    // Finds the object whose dictionary is this very annotation instance; First
                    // throws when none matches, and the catch leaves dObj null.
                    dObj = Objects.First(p => p.Value.Dictionary == annot).Value;
                }
                catch (Exception)
                {
                }
                e = new NavigateLinkEventArgs(annot, pages, dObj, this);
            }
            else
            {
                // Unencrypted documents pass no owning object and no parser.
                e = new NavigateLinkEventArgs(annot, pages, null, null);
            }
            OnNavigateLink(e);
        }


        /// <summary>
        /// Raise when create TextBlock.
        /// </summary>
        public event EventHandler<TextBlockAddedEventArgs> TextBlockAdded;

        internal void OnTextBlockAdded(TextBlock t)
        {
            // Raised once for each TextBlock created, only when a handler is attached.
            if (this.TextBlockAdded != null)
            {
                this.TextBlockAdded(this, new TextBlockAddedEventArgs() { TextBlock = t });
            }
        }

        /// <summary>
        /// Parsing document stream.
        /// </summary>
        internal MemoryStream DocumentStream
        {
            get
            {
                return this._stream;
            }
        }

        /// <summary>
        /// Objects in the parsed document.
        /// </summary>
        internal Dictionary<int, PdfObject> Objects
        {
            get
            {
                return this._objects;
            }
        }

        /// <summary>
        /// Document information.
        /// </summary>
        internal PdfObject Info
        {
            get
            {
                return this._info;
            }
        }

        /// <summary>
        /// Returns the next character as <see cref="String"/>, without advancing the position.
        /// </summary>
        /// <param name="br"><see cref="BinaryReader"/> representing a stream we read data from.</param>
        /// <returns>Next character as <see cref="String"/>.</returns>
        internal string GetToken(BinaryReader br)
        {
            int i;
            char c;

            // Skips leading whitespace; returns null only when the end of data is reached before
            // any token character.
            while (true)
            {
                i = PeekChar(br);
                if (i < 0)
                    return null;
                if (!Char.IsWhiteSpace((char)i))
                    break;
                ReadChar(br);
            }
            // A "%" comment runs to the end of the line, and its newline is consumed with it.
            if (PeekChar(br) == '%')
            {
                // skip comments
                do
                {
                    if (PeekChar(br) == -1)
                        break;

                    c = ReadChar(br);
                }
                while (c != '\n');
            }
            // Token rules: "[", "]", "(", ")" are single-character tokens; "<<" and ">>" are
            // paired while a lone "<" or ">" stands alone; "/" always starts a new token, so
            // "/A/B" gives "/A" then "/B"; whitespace ends a token and is consumed.
            StringBuilder sb = new StringBuilder();
            while (true)
            {
                i = PeekChar(br);
                if (i < 0)
                    return sb.ToString();
                // A delimiter ends a pending token without being consumed, e.g. "abc]" returns
                // "abc" and the next call returns "]".
                if (i == '[' || i == ']' || i == '(' || i == ')')
                {
                    if (sb.Length > 0)
                        return sb.ToString();
                    else
                        return ReadChar(br).ToString();
                }
                else if (i == '<' || i == '>')
                {
                    // A second "<" or ">" after the same character completes "<<" or ">>"; any
                    // other angle bracket ends the pending token.
                    if (sb.Length > 0)
                    {
                        char ch = sb.ToString()[0];
                        if (ch != i)
                            return sb.ToString();
                        if (sb.Length == 1)
                        {
                            sb.Append(ReadChar(br));
                            return sb.ToString();
                        }
                    }
                }
                else if (i == '/' && sb.Length > 0)
                {
                    // A slash after other text starts the next name, so the text so far is
                    // returned and the slash is left unread.
                    return sb.ToString();
                }
                c = ReadChar(br);
                if (Char.IsWhiteSpace(c))
                {
                    // When the token ends at "\n" and another "\n" follows, the stream steps back
                    // over the first one. GetStream, when it runs next, then consumes exactly one
                    // newline and the second one becomes the first data byte.
                    if (c == '\n' && PeekChar(br) != (-1) && PeekChar(br) == '\n')
                    {
                        br.BaseStream.Position--;
                    }

                    return sb.ToString();
                }
                sb.Append(c);
                // A first character "<" or ">" ends the token at once unless the next byte repeats
                // it; "<a" therefore yields "<".
                if (sb.Length == 1)
                {
                    if (c == '<' || c == '>')
                    {
                        i = PeekChar(br);
                        if (i != c)
                            break;
                    }
                }
            }
            return sb.ToString();
        }

        internal byte[] GetBufferNew(BinaryReader br, string endstring)
        {
            // Scans tokens from the current position until endstring is found, then walks back to
            // the first byte of that token and returns the bytes in between; null when endstring
            // never appears.
            long pos = br.BaseStream.Position;
            long endpos = -1;
            string token = null;

            do
            {
                token = GetToken(br);
            } while (token != null && token != endstring);
            if (token == null) return null;


            string sb = "";
            // The backward walk collects characters in reverse, so the marker is compared
            // reversed: for "EI" the walk over " ", "I", "E" gives " IE", which ends with "IE" and
            // leaves the position on "E".
            string reverse = new string(endstring.Reverse().ToArray());

            do
            {
                br.BaseStream.Position--;
                sb += (char)br.PeekChar();
            } while (!sb.EndsWith(reverse));

            endpos = br.BaseStream.Position;
            if (endpos == -1) return null;
            // The result spans from the starting position up to, but excluding, the end marker;
            // afterwards the reader sits just past the returned bytes, on the marker.
            var buffer = new byte[endpos - pos];
            br.BaseStream.Position = pos;
            br.BaseStream.Read(buffer, 0, buffer.Length);
            return buffer;
        }


        internal byte[] GetBuffer(BinaryReader br, string end)
        {
            // The marker is matched on its UTF-8 bytes with no length limit.
            return GetBuffer(br, -1, Encoding.UTF8.GetBytes(end));
        }

        internal byte[] GetBuffer(BinaryReader br, int count, byte[] end = null)
        {
            // Reads bytes until the end marker is completed, count bytes are collected (when count
            // is positive), or the data ends; the marker is consumed but not returned.
            var result = new List<byte>();
            int endLen = 0;
            while (PeekChar(br) > -1)
            {
                var c = ReadChar(br);
                // endLen counts how many marker bytes have matched in a row; any non-matching byte
                // resets it to zero.
                if (end!=null && end.Length>endLen && (byte)c == end[endLen])
                {
                    if (endLen == end.Length - 1)
                    {
                        // The marker's earlier bytes were already added, so they are removed and
                        // the last byte is never added. With marker "EI" and input "abEI", "E" is
                        // added then removed, giving "ab".
                        result.RemoveRange(result.Count-endLen, endLen);
                        break;
                    }
                    else
                    {
                        endLen++;                                
                    }
                }
                else
                {
                    endLen = 0;
                }

                result.Add((byte)c);
                if (count > 0 && result.Count >= count)
                    break;
            }
            return result.ToArray();
        }

        internal byte[] GetString(BinaryReader br)
        {
            var result = new List<byte>();
            // Called after the opening "(" was consumed, so the nesting depth starts at 1;
            // balanced inner parentheses are kept as text and the matching ")" ends the string
            // without being added.
            int n = 1;
            while (n > 0 && PeekChar(br) > -1)
            {
                char c = ReadChar(br);
                bool skip = false;
                switch (c)
                {
                    case '(':
                        n++;
                        break;
                    case ')':
                        n--;
                        break;
                    // After a backslash, known escapes become their control characters, escaped
                    // parentheses and backslashes do not change the depth, and any other character
                    // is kept without the backslash.
                    case '\\':
                        c = ReadChar(br);
                        switch (c)
                        {
                            case 't':
                                c = '\t';
                                break;
                            case 'n':
                                c = '\n';
                                break;
                            case 'r':
                                c = '\r';
                                break;
                            case 'b':
                                c = '\b';
                                break;
                            case 'f':
                                c = '\f';
                                break;
                            case '(':
                                c = '(';
                                break;
                            case ')':
                                c = ')';
                                break;
                            case '\\':
                                c = '\\';
                                break;
                            // A backslash followed by a carriage return or line feed drops both of
                            // those bytes.
                            case (char)13:
                            case (char)10:
                                skip = true;
                                break;
                        }

                        // Up to three digits form an octal code, e.g. "\101" gives 1*64 + 0*8 + 1
                        // = 65; a single digit such as "\5" gives 5.
                        if (c >= '0' && c <= '9')
                        {
                            int octal = c - '0';
                            for (int k = 0; k < 2; k++)
                            {
                                int h = PeekChar(br);
                                if (h >= '0' && h <= '9')
                                {
                                    c = ReadChar(br);
                                    octal = octal * 8 + (c - '0');
                                }
                                else
                                {
                                    break;
                                }
                            }
                            c = (char)octal;
                        }
                        break;
                }
                if (skip)
                    continue;
                // The final ")" brings the depth to zero, so it is not stored; every stored char
                // keeps only its low byte.
                if (n > 0)
                {
                    if (c < 0)
                        break;
                    result.Add((byte)c);
                }
            }
            return result.ToArray();
        }

        internal byte[] GetHexString(BinaryReader br)
        {
            // Called after "<" was consumed; reads until ">", the end of data, or a zero byte, and
            // consumes the closing ">".
            var result = new List<byte>();
            int ch = -1;
            ch = PeekChar(br);
            while (ch > 0 && ch != '>')
            {
                char c = ReadChar(br);
                if (!Char.IsWhiteSpace(c))
                {
                    // Digits are paired with any whitespace between them ignored; an odd last
                    // digit is padded with "0", so "<ABC>" gives 0xAB and 0xC0.
                    var s = c.ToString();
                    ch = PeekChar(br);
                    while (ch > 0 && Char.IsWhiteSpace((char)ch))
                    {
                        ReadChar(br);
                        ch = PeekChar(br);
                    }
                    if (ch > 0 && ch != '>')
                        s += ReadChar(br);
                    else
                        s += "0";
                    int k;
                    // A pair that does not parse as hexadecimal is dropped without adding a byte.
                    if (Int32.TryParse(s, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out k))
                        result.Add((byte)k);
                }
                ch = PeekChar(br);
            }
            if (ch == '>')
                ReadChar(br);

            return result.ToArray();
        }

        internal object GetObject(BinaryReader br)
        {
            // Returns a dictionary for "<<", a list for "[", byte arrays for literal and hex
            // strings, the shared PdfObject for an "n g R" reference, and otherwise the raw token
            // string, including numbers, names, keywords, ">>" and "]".
            string token = GetToken(br);
            if (token == "<<") return GetDictionary(br);
            if (token == "[") 
            {                
                // A list that fails to parse is reported through ParsingErrorAction and returned
                // as null, so the caller keeps going; GetList and GetDictionary then see that
                // null.
                try
                {
                    return GetList(br); 
                }
                catch(Exception e)
                {
                    if (ParsingErrorAction != null)
                    {
                        ParsingErrorAction(this, new ParsingErrorEventArgs(e));
                    }
                    return null;
                }
            }
            if (token == "(") return GetString(br);
            if (token == "<") return GetHexString(br);

            int r1;
            // An integer may begin an indirect reference, so two more tokens are read ahead to
            // check for "g R".
            if (token != null && Int32.TryParse(token, out r1))
            {
                long pos = br.BaseStream.Position;
                string n2 = GetToken(br);
                string r2 = GetToken(br);
                int r3;
                if (Int32.TryParse(n2, out r3) && r2 == "R")
                {
                    PdfObject obj;
                    // Every reference to one object number resolves to the same table entry,
                    // created with generation 0 when the number is not yet known.
                    if (!_objects.TryGetValue(r1, out obj))
                    {
                        obj = new PdfObject(this, r1, 0);
                        _objects[r1] = obj;
                    }
                    return obj;
                }
                else
                    br.BaseStream.Seek(pos, SeekOrigin.Begin);
            }
            // Not a reference: the stream is moved back to just after the first integer so the two
            // look-ahead tokens are read again; "12 0 obj" therefore returns "12".
            return token;
        }

        internal Dictionary<string, object> GetDictionary(BinaryReader br)
        {
            // Called after "<<"; reads name keys each followed by one value until ">>". A repeated
            // key keeps the later value.
            var result = new Dictionary<string, object>();
            string key = null;
            while (true)
            {
                string token = GetToken(br);
                // Running out of data before ">>" throws a PdfParserException.
                if(token == null)
                {
                    Throw("can't find dictionary end");
                }
                if (token == ">>")
                    break;
                // A token that is not a name where a key is expected is appended to the previous
                // key's value if that value is a string, without a separator; "/A 1 2" stores "12"
                // under "/A".
                if (!token.StartsWith("/"))
                {
                    if (key != null)
                    {
                        if(result.ContainsKey(key))
                        {
                            if (result[key] is string)
                            {
                                string v = result[key].ToString();
                                result[key] = v + token;
                            }
                        }                       
                    }
                    continue;
                }

                object value = GetObject(br);

                if(token == "/DA")
                {
                    // When the /DA value was read as a name rather than a string, the rest of the
                    // line up to a carriage-return byte is appended as raw bytes and stored as a
                    // byte array. That CR is consumed and not kept; without one, ReadByte hits the
                    // end of the stream and throws.
                    if (value != null && value.ToString().StartsWith("/"))
                    {
                        var buffer = new List<byte>();
                        buffer.AddRange(Encoding.Default.GetBytes(value.ToString()));
                        while (true)
                        {
                            byte b = br.ReadByte();
                            if(b == 13)
                            {
                                break;
                            }
                            buffer.Add(b);
                        }  
                        value = buffer.ToArray();
                    }            
                }
                result[token] = value;
                key = token;
            }            
            return result;
        }

        internal List<object> GetList(BinaryReader br)
        {
            // Called after "["; collects values until the "]" token.
            var result = new List<object>();
            while (true)
            {
                object value = GetObject(br);
                // Null means the data ended or a nested list failed; both throw a
                // PdfParserException.
                if(value == null)
                {
                    Throw("can't find list end");
                }
                // Only the raw token "]" matches here, since strings come back as byte arrays and
                // dictionaries and lists never print as "]".
                if (value.ToString() == "]")
                    break;
                result.Add(value);
            }
            return result;
        }

        internal byte[] GetStream(BinaryReader br, Dictionary<string, object> dct)
        {
            // Called right after the "stream" keyword: consumes up to as many bytes as _separator
            // has, accepting each byte that matches the separator or is "\n". It stops after a
            // "\n" that is followed by another "\n", so the second one stays as data.
            for (int i = 0; i < _separator.Length; i++ )
            {
                char c = (char)PeekChar(br);
                if (c != '\n' && c != _separator[i])
                    break;

                ReadChar(br);

                char c2 = (char)PeekChar(br);

                if ((c == '\n') && (c2 == '\n'))
                    break;               
            }

            int n = -1;
            object value;
            // The data length comes from /Length, which may be an indirect object whose Content
            // holds the number.
            if (dct != null && dct.TryGetValue("/Length", out value))
            {
                PdfObject o;
                if ((o = value as PdfObject) != null)
                    value = o.Content;
                n = Int32.Parse(value.ToString());
            }
            // Without /Length no bytes are read and null is returned; either way one more token,
            // normally "endstream", is consumed after the data.
            byte[] data = n > -1 ? br.ReadBytes(n) : null;
            GetToken(br);
            return data;
        }

        internal static int PeekChar(BinaryReader br)
        {
            // Returns the next byte (0 to 255) or -1 at the end, leaving the position unchanged.
            return GetChar(br, true);
        }

        internal static char ReadChar(BinaryReader br)
        {
            // At the end of data the -1 from GetChar becomes the character U+FFFF.
            return (char)GetChar(br, false);
        }

        /// <summary>
        /// Gets one character from the stream.
        /// </summary>
        /// <param name="br"><see cref="BinaryReader"/> representing a stream we read data from.</param>
        /// <param name="keepPosition"><see cref="Boolean"/> value indicating whether we need to save the position in the stream after reading.</param>
        /// <returns>The character as an array of <see cref="Byte"/>.</returns>
        private static int GetChar(BinaryReader br, bool keepPosition)
        {
            // Works on raw bytes, one byte per character; the position is compared to the length
            // first so the end of data yields -1 instead of an exception.
            long n = br.BaseStream.Position;
            if (n >= br.BaseStream.Length)
                return -1;

            int retVal = br.ReadByte();

            // Peeking reads the byte and then restores the saved position.
            if (keepPosition)
                br.BaseStream.Position = n;

            return retVal;
        }

        /// <summary>
        /// Unqoutes the <see cref="String"/>.
        /// </summary>
        /// <param name="s"><see cref="String"/> to unqoute.</param>
        /// <returns>Unqouted <see cref="String"/>.</returns>
        internal static string UnquoteString(string s)
        {
            // Strips the outer parentheses only when something lies between them, so "(abc)" gives
            // "abc" while "()" and null come back unchanged.
            if (s != null && s.Length > 2 && s[0] == '(' && s[s.Length - 1] == ')')
                s = s.Substring(1, s.Length - 2);
            return s;
        }

        internal static void Throw(string msg)
        {
            // Every parse failure in this class surfaces as a PdfParserException.
            throw new PdfParserException(msg);
        }

        internal PdfEncoding GetPdfEncoding(PdfObject font)
        {
            PdfEncoding encoding;
            // Creates and caches the encoding the first time a font object is seen, so later calls
            // for that font share one instance.
            if (!(_eMap.TryGetValue(font, out encoding)))
            {
                encoding = new PdfEncoding(font);
                _eMap[font] = encoding;
            }
            return encoding;
        }

        internal List<CharObjectT> ParseCharObjects(byte[] bytes, PdfObject font)
        {
            PdfEncoding encoding;
            // Same caching as GetPdfEncoding; the encoding found or created here decides which
            // decoder turns the bytes into characters.
            if (!(_eMap.TryGetValue(font, out encoding)))
            {
                encoding = new PdfEncoding(font);
                _eMap[font] = encoding;
            }

            // With a ToUnicode map the decoder depends on /Encoding; without one the bytes are
            // decoded to a string first and paired up below.
            if (encoding.HasToUnicode())
            {
                var d = font.GetValue("/Encoding");
                if (d != null)
                {
                    // Identity encodings use two-byte codes. A /Type0 font whose descriptor has
                    // neither /FontFile2 nor /FontFile3 maps CIDs to Unicode; other Type0 fonts
                    // and non-Type0 fonts use the identity decoder.
                    if (d.ToString() == Identity_H || d.ToString() == Identity_V)
                    {
                        if (font.GetValue(SUBTYPE).ToString() == "/Type0")
                        {
                            var desc = TextState.GetFontDescriptor(font);
                            if (desc != null && desc.GetValue("/FontFile2") == null && desc.GetValue("/FontFile3") == null)
                            {
                                return encoding.ParseUnicodefromCID(bytes);
                            }
                            else
                            {
                                return encoding.ParseIdentityObject(bytes);
                            }
                        }
                        else
                        {
                            return encoding.ParseIdentityObject(bytes);
                        }
                    }
                }
                else
                {
                    // A ToUnicode map with no /Encoding entry is read one byte per code.
                    return encoding.ParseUnicodefromCIDSinglebyte(bytes);
                }

                var encodingD = d;
                // Any other named encoding: WinAnsi without a Differences array decodes as
                // Windows-1252, and a Differences array is used when it yields a result.
                if (encodingD.ToString() == "/WinAnsiEncoding" && encoding.Differences == null)
                {
                    return encoding.ParseUnicodefromWin1252(bytes);
                }
                else if (encoding.Differences != null)
                {
                    var tmp = encoding.ParseDifference(bytes);
                    if(tmp != null)
                    {
                        return tmp;
                    }
                }                

                // The last fallback is the CID decoder, whose flag is true unless the font's
                // encoding is the UniJIS-UCS2-HW-H Adobe encoding.
                var tm = encoding.ParseUnicodefromCID(bytes, !encoding.IsAdobeEncoding(UniJIS_UCS2_HW_H));
                return tm;
            }
            else
            {
                // No ToUnicode map: the string from the font's own encoding supplies one value per
                // result object, and the second argument of each CharObjectT always comes from it.
                string s = DecodeString(bytes, font);
                List<CharObjectT> tm = new List<CharObjectT>();

                object d = font.GetValue("/Encoding");
                if (d != null)
                {
                    if (d.ToString() == Identity_H || d.ToString() == Identity_V)
                    {
                        // For identity encodings with exactly two bytes per decoded char, the
                        // bytes are also read as big-endian UTF-16 and paired with the decoded
                        // chars; bytes 00 41 00 42 give "AB".
                        if (bytes.Length % 2 == 0 && bytes.Length / 2 == s.Length)
                        {
                            var sUnicode = Encoding.BigEndianUnicode.GetString(bytes, 0, bytes.Length);
                            for (int n = 0; n < s.Length; n++)
                            {
                                CharObjectT co = new CharObjectT(sUnicode[n], new ushort[] { s[n] }, false);
                                tm.Add(co);
                            }
                            return tm;
                        }
                    }
                }    
                
                // When one char was decoded per byte, each raw byte is paired with its decoded
                // char; otherwise the decoded char is used for both arguments.
                if(s.Length == bytes.Length)
                {
                    for (int n = 0; n < bytes.Length; n++)
                    {
                        CharObjectT co = new CharObjectT((char)bytes[n], new ushort[] { s[n] }, false);
                        tm.Add(co);
                    }
                    return tm;
                }

                for (int n = 0; n < s.Length; n++)
                {
                    CharObjectT co = new CharObjectT((char)s[n], new ushort[] { s[n] }, false);
                    tm.Add(co);
                }
                return tm;
            }
        }

        internal bool IsAdobeEncoding(string adobeEncoding, PdfObject font)
        {
            PdfEncoding encoding;
            // Unlike GetPdfEncoding this does not create an encoding, so it returns false until
            // another call has cached one for this font.
            if (!(_eMap.TryGetValue(font, out encoding)))
            {
                return false;
            }
            return encoding.IsAdobeEncoding(adobeEncoding);
        }

        public string DecodeString(byte[] bytes, PdfObject font)
        {
            // A font's cached encoding decodes the bytes; with no font the static
            // PdfEncoding.GetString is used and nothing is cached.
            if (font != null)
            {
                PdfEncoding encoding;
                if (!(_eMap.TryGetValue(font, out encoding)))
                {
                    encoding = new PdfEncoding(font);
                    _eMap.Add(font, encoding);
                }
                return encoding.ToString(bytes, false);
            }
            else
            {
                return PdfEncoding.GetString(bytes);
            }
        }

        /// <summary>
        /// Sets or gets password for encrypted documents.
        /// </summary>
        public string Password
        {
            get
            {
                return this._password;
            }
            set
            {
                // Must be set before Parse, because the Encrypt and ID setters check it while
                // cross-reference data is read.
                this._password = value;
            }
        }

        internal byte[] Decrypt(byte[] data, int id, int generation, bool isXRefObject)
        {
            // Nothing is done for unencrypted documents or for cross-reference stream data; the
            // input array is cloned so the in-place RC4 never changes the caller's buffer.
            if (_encrypt != null && !isXRefObject)
            {
                var md5 = new MD5Managed();
                data = (byte[])data.Clone();
                List<byte> p = new List<byte>();

                int vValue = _encrypt.GetInt("/V");
                int rValue = _encrypt.GetInt("/R");
                int pValue = _encrypt.GetInt("/P");
                var o = (byte[])_encrypt.GetValue("/O");
                string filterValue = _encrypt.GetString("/Filter");

                // The key length in bits defaults to 40 when /Length is missing.
                int len = 40;
                var lenValue = _encrypt.GetValue("/Length");
                if (lenValue != null)
                {
                    len = Int32.Parse(lenValue.ToString());
                }

                var encryptMetaData = true;
                if (vValue == 4)
                {
                    var encryptMetaDataO = _encrypt.GetValue("/EncryptMetadata");
                    if(encryptMetaDataO != null)
                    {
                        Boolean.Parse(encryptMetaDataO.ToString());
                    }
                }
                
                // The base key hash covers, in this order, the bytes stored by IsPassword, the /O
                // value, /P as four little-endian bytes, and the first /ID string; /P = -4 adds FC
                // FF FF FF.
                foreach (byte b in userPassword)
                {
                    p.Add(b);
                }

                foreach (byte b in o)
                {
                    p.Add(b);
                }

                p.Add((byte)pValue);
                p.Add((byte)((int)pValue >> 8));
                p.Add((byte)((int)pValue >> 16));
                p.Add((byte)((int)pValue >> 24));

                // With no /ID array the identifier simply adds nothing to the hash.
                if (_ID != null && _ID.Count > 0)
                {
                    foreach (byte b in (byte[])_ID[0])
                    {
                        p.Add(b);
                    }
                }

                md5.ComputeHash(p.ToArray());
                var digestValue = md5.Hash;
                // For 128-bit keys the digest is rehashed 50 more times; Math.Min caps the length
                // at the 16-byte digest size.
                if (len == 128)
                {
                    for (int n = 0; n < 50; n++)
                    {
                        md5.Initialize();
                        digestValue = md5.ComputeHash(digestValue, 0, Math.Min(len, digestValue.Length));
                    }
                }

                // Key length in bytes: 40 bits gives 5, 128 bits gives 16.
                int keyLength = len / 8;
                md5.Initialize();

                {
                    // A fresh MD5 run starts with the first keyLength bytes of the base digest,
                    // then adds the object's number and generation.
                    md5.TransformBlock(digestValue, 0, keyLength, digestValue, 0);

                    // extend for 5 bytes
                    byte[] objExt = { (byte)id, (byte)(id >> 8), (byte)(id >> 16),
                                   (byte)generation, (byte)(generation >> 8) };
                    // The object suffix is the low three bytes of the number and low two of the
                    // generation, little-endian; object 10 generation 0 adds 0A 00 00 00 00.
                    md5.TransformBlock(objExt, 0, objExt.Length, objExt, 0);
                    // Revision 4 picks the cipher from /CF /StdCF /CFM under the Standard filter:
                    // /V2 means RC4, any other method means AES. If that dictionary path is
                    // missing, the data is returned undecrypted. Other filters at revision 4 use
                    // AES.
                    if (rValue == 4)
                    {
                        if (filterValue == "/Standard")
                        {
                            var cfdict = _encrypt.GetDictionary("/CF");
                            if (cfdict != null)
                            {
                                object cfvalue = null;
                                cfdict.TryGetValue("/StdCF", out cfvalue);
                                if (cfvalue != null && cfvalue is Dictionary<string, object>)
                                {
                                    var op = cfvalue as Dictionary<string, object>;
                                    object methodVal = null;
                                    op.TryGetValue("/CFM", out methodVal);
                                    if (methodVal != null)
                                    {
                                        if (methodVal.ToString() == "/V2")
                                        {
                                            this.StandardEncryption(ref data, md5, ref digestValue, keyLength, objExt);
                                        }
                                        else
                                        {
                                            data = AESEncryption(data, md5);
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            data = AESEncryption(data, md5);
                        }
                    }
                    else
                    {
                        // Every revision other than 4 uses RC4.
                        this.StandardEncryption(ref data, md5, ref digestValue, keyLength, objExt);
                    }
                }
            }

            return data;
        }

        private void StandardEncryption(ref byte[] data, MD5Managed md5, ref byte[] hash, int keyLength, byte[] objExt)
        {
            // Finishes the MD5 started in Decrypt (base key plus object suffix) and takes the
            // digest.
            md5.TransformFinalBlock(objExt, 0, 0);
            hash = md5.Hash;

            // The RC4 key is keyLength + 5 bytes, capped at 16: 10 bytes for a 40-bit key and 16
            // for a 128-bit key.
            byte[] key = new byte[Math.Min(keyLength + 5, 16)];
            Array.Copy(hash, 0, key, 0, key.Length);
            RC4(ref data, key);
        }

        private static byte[] AESEncryption(byte[] data, MD5Managed md5)
        {
            // Adds four fixed bytes after the object suffix before finishing the hash; the 16-byte
            // digest becomes the AES key.
            byte[] sAltKey = new byte[] { 0x73, 0x41, 0x6C, 0x54 };
            md5.TransformFinalBlock(sAltKey, 0, sAltKey.Length);
            var aesProvider = global::Windows.Security.Cryptography.Core.SymmetricKeyAlgorithmProvider.OpenAlgorithm(
                global::Windows.Security.Cryptography.Core.SymmetricAlgorithmNames.AesCbc);
            try
            {
                global::Windows.Security.Cryptography.Core.CryptographicKey symetricKey =
                    aesProvider.CreateSymmetricKey(global::Windows.Security.Cryptography.CryptographicBuffer.CreateFromByteArray(md5.Hash));
                var buf = global::Windows.Security.Cryptography.CryptographicBuffer.CreateFromByteArray(data);
                // The first block of the data is the initialisation vector. The whole buffer, IV
                // included, is decrypted, and the first output block is dropped below.
                var iv = global::Windows.Security.Cryptography.CryptographicBuffer.CreateFromByteArray(data.Take((int)aesProvider.BlockLength).ToArray());
                byte[] decrypted;
                global::Windows.Security.Cryptography.CryptographicBuffer.CopyToByteArray(
                    global::Windows.Security.Cryptography.Core.CryptographicEngine.Decrypt(
                    symetricKey, buf, iv), out decrypted);

                // The last decrypted byte gives the pad length. A 48-byte input whose last byte
                // decrypts to 4 returns 48 - 16 - 4 = 28 bytes.
                int pad = decrypted[decrypted.Length - 1];
                byte[] newData = new byte[decrypted.Length - (int)aesProvider.BlockLength - pad];
                Array.Copy(decrypted, (int)aesProvider.BlockLength, newData, 0, newData.Length);
                data = newData;
            }
            catch (Exception)
            {
            }
            // Any exception from the platform crypto calls or the trimming is swallowed, and the
            // input comes back unchanged.
            return data;
        }

        private byte[] GetPswd(string password)
        {
            // A null password is treated as empty and encoded as UTF-8.
            if (password == null)
                password = string.Empty;

            // The result is always 32 bytes: at most the first 32 password bytes, followed by the
            // start of _padding for the rest. A 3-byte password keeps 3 bytes plus the first 29
            // padding bytes.
            byte[] p = new byte[32];
            byte[] ps = Encoding.UTF8.GetBytes(password);
            int pc = ps.Length;

            if (pc > 0)
                Array.Copy(ps, 0, p, 0, Math.Min(pc, 32));
            if (pc < 32)
                Array.Copy(_padding, 0, p, pc, 32 - pc);
            return p;
        }

        internal bool IsUserPassword(string userPassword)
        {
            return false;
        }

        internal bool IsPassword(string password)
        {
            // Reads the encryption dictionary values, defaulting /Length to 40 bits and
            // EncryptMetadata to true when /V is not 4 or the entry is missing. Relies on _ID
            // having a byte-array first element, which holds when the Encrypt and ID setters call
            // it.
            var encrypt = new StandardEncryption();
            var rValue = _encrypt.GetInt("/R");
            var vValue = _encrypt.GetInt("/V");
            var pValue = _encrypt.GetInt("/P");
            var u = (byte[])_encrypt.GetValue("/U");
            var o = (byte[])_encrypt.GetValue("/O");
            int len = 40;
            var lenValue = _encrypt.GetValue("/Length");
            if (lenValue != null)
            {
                len = Int32.Parse(lenValue.ToString());
            }
            var encryptMetaData = true;
            if (vValue == 4)
            {
                var encryptMetaDataO = _encrypt.GetValue("/EncryptMetadata");
                if (encryptMetaDataO != null)
                {
                    encryptMetaData = Boolean.Parse(encryptMetaDataO.ToString());
                }
            }
            
            // A null password is treated as empty, so documents with an empty user password open
            // without one.
            if (password == null)
                password = string.Empty;
            byte[] p = Encoding.UTF8.GetBytes(password);
            // The user password is tried first, then the owner password. Either success stores the
            // returned bytes for Decrypt's key hash; when both fail the caller throws
            // PdfPasswordException.
            var userPassword = encrypt.CheckUserPassword(p, (byte[])_ID[0], len, rValue, o, u, pValue, encryptMetaData);
            if (userPassword.IsPassword)
            {
                this.userPassword = userPassword.Value;
                return true;
            }
            var ownerPassword = encrypt.CheckOwnerPassword(p, (byte[])_ID[0], len, rValue, o, u, pValue, encryptMetaData);
            if (ownerPassword.IsPassword)
            {
                this.userPassword = ownerPassword.Value;
                return true;
            }
            return false;
        }
        /// <summary>
        /// Applies the RC4 stream cipher in place; the same call both encrypts and decrypts.
        /// </summary>
        private void RC4(ref byte[] bytes, byte[] key)
        {

            var sbox = new byte[256];
            var key2 = new byte[256];
            byte tmp;
            int i;
            int a;
            int j;
            // The key is repeated to fill 256 bytes, so a 10-byte key covers positions 0 to 9,
            // then 10 to 19 again, and so on.
            for (i = 0; i < 256; i++)
            {
                sbox[i] = (byte)i;
                key2[i] = key[(i % key.GetLength(0))];
            }
            j = 0;

            // Key scheduling: permutes the 0 to 255 table under the key, swapping sbox[i] with
            // sbox[j].
            for (i = 0; i < 256; i++)
            {
                j = (j + sbox[i] + key2[i]) % 256;
                tmp = sbox[i];
                sbox[i] = sbox[j];
                sbox[j] = tmp;
            }
            i = j = 0;

            // Each data byte advances the two indices, swaps two table entries, and is XORed with
            // the table byte at their summed index.
            for (a = 0; a < bytes.GetLength(0); a++)
            {
                i = (i + 1) % 256;
                j = (j + sbox[i]) % 256;
                tmp = sbox[i];
                sbox[i] = sbox[j];
                sbox[j] = tmp;

                int n = (sbox[i] + sbox[j]) % 256;
                bytes[a] ^= sbox[n];
            }
        }

        /// <summary>
        /// Content-stream operator names, built on first access; each value is true, so the
        /// dictionary serves as a lookup set.
        /// </summary>
        private static Dictionary<string, bool> _ops;
        public static Dictionary<string, bool> Operators
        {
            get
            {
                if (_ops == null)
                {
                    _ops = new Dictionary<string, bool>();
                    _ops.Add("b", true);
                    _ops.Add("B", true);
                    _ops.Add("b*", true);
                    _ops.Add("B*", true);
                    _ops.Add("BDC", true);
                    _ops.Add("BI", true);
                    _ops.Add("BMC", true);
                    _ops.Add("BT", true);
                    _ops.Add("BX", true);
                    _ops.Add("c", true);
                    _ops.Add("cm", true);
                    _ops.Add("CS", true);
                    _ops.Add("cs", true);
                    _ops.Add("d", true);
                    _ops.Add("d0", true);
                    _ops.Add("d1", true);
                    _ops.Add("Do", true);
                    _ops.Add("DP", true);
                    _ops.Add("EI", true);
                    _ops.Add("EMC", true);
                    _ops.Add("ET", true);
                    _ops.Add("EX", true);
                    _ops.Add("f", true);
                    _ops.Add("F", true);
                    _ops.Add("f*", true);
                    _ops.Add("G", true);
                    _ops.Add("g", true);
                    _ops.Add("gs", true);
                    _ops.Add("h", true);
                    _ops.Add("i", true);
                    _ops.Add("ID", true);
                    _ops.Add("j", true);
                    _ops.Add("J", true);
                    _ops.Add("K", true);
                    _ops.Add("k", true);
                    _ops.Add("l", true);
                    _ops.Add("m", true);
                    _ops.Add("M", true);
                    _ops.Add("MP", true);
                    _ops.Add("n", true);
                    _ops.Add("q", true);
                    _ops.Add("Q", true);
                    _ops.Add("re", true);
                    _ops.Add("RG", true);
                    _ops.Add("rg", true);
                    _ops.Add("ri", true);
                    _ops.Add("s", true);
                    _ops.Add("S", true);
                    _ops.Add("SC", true);
                    _ops.Add("sc", true);
                    _ops.Add("SCN", true);
                    _ops.Add("scn", true);
                    _ops.Add("sh", true);
                    _ops.Add("T*", true);
                    _ops.Add("Tc", true);
                    _ops.Add("Td", true);
                    _ops.Add("TD", true);
                    _ops.Add("Tf", true);
                    _ops.Add("Tj", true);
                    _ops.Add("TJ", true);
                    _ops.Add("TL", true);
                    _ops.Add("Tm", true);
                    _ops.Add("Tr", true);
                    _ops.Add("Ts", true);
                    _ops.Add("Tw", true);
                    _ops.Add("Tz", true);
                    _ops.Add("v", true);
                    _ops.Add("w", true);
                    _ops.Add("W", true);
                    _ops.Add("W*", true);
                    _ops.Add("y", true);
                    _ops.Add("'", true);
                    _ops.Add("\"", true);
                }
                return _ops;
            }
        }

        private void ReadXRef(BinaryReader br)
        {
            // The trailer is looked for in at most the last 2000 bytes; shorter files are read
            // whole.
            long n = Math.Min(2000, _stream.Length);
            _stream.Seek(_stream.Length - n, SeekOrigin.Begin);
            byte[] bytes = br.ReadBytes((int)n);
            string s = Encoding.Default.GetString(bytes, 0, bytes.Length);
            // The last "%%EOF" is used, and then the last "startxref" before it, so with
            // incremental updates the newest cross-reference data is read first.
            int k = s.LastIndexOf("%%EOF");
            if (k == -1)
            {
                Throw("invalid file format (missing PDF eof marker, is this an encrypted pdf?)");
            }
            k = s.LastIndexOf("startxref", k);
            if (k < 0)
                Throw("invalid file format (cannot find startxref info)");
            // The 9 characters of "startxref" are skipped; TrimStart with an empty array trims
            // whitespace, so the removed prefix becomes _separator. "startxref\r\n1234" gives
            // separator "\r\n" and address 1234.
            s = s.Substring(k + 9);
            string s1 = s.TrimStart(new char[] { });
            _separator = s.Substring(0, s.Length - s1.Length);
            int xrefAddr = 0;
            int i;
            // Reads leading decimal digits only; with none, the address stays 0.
            for (i = 0; i < s1.Length; i++)
            {
                if (!Char.IsDigit(s1, i))
                    break;
                xrefAddr = 10 * xrefAddr + (int)(s1[i] - '0');
            }
            _stream.Seek(xrefAddr, SeekOrigin.Begin);
            string token = GetToken(br);
            // Anything other than "xref" at the address should be a cross-reference stream object
            // ("n g obj"); if that fails, ScanObjects rebuilds the table by scanning the whole
            // file.
            if (token != "xref")
            {
                int xrefStreamID;
                if (Int32.TryParse(token, out xrefStreamID) && LoadXRefObject(xrefAddr, xrefStreamID))
                    return;
                if (ScanObjects(br))
                    return;
                Throw("invalid file format (cannot find xref section)");
            }
            // Offsets already visited, so a /Prev chain that points back does not loop.
            var visitedXRefs = new HashSet<int> { xrefAddr };
            while (true)
            {
                int r2;

                string n1 = GetToken(br);
                // The trailer of each section sets the catalog, form, encryption, ID and info,
                // then may jump to an older section via /Prev.
                if (n1 == "trailer")
                {
                    var trailer = GetObject(br) as Dictionary<string, object>;
                    if (trailer != null)
                    {
                        object o;
                        if (trailer.TryGetValue("/Root", out o))
                        {
                            // The form dictionary is read only when the catalog's dictionary is
                            // already available.
                            this._catalog = o as PdfObject;
                            if(_catalog.Dictionary != null && _catalog.Dictionary.TryGetValue("/AcroForm", out o))
                            {
                                this._acroform = o as PdfObject;
                            }
                            
                        }
                        // Assigning through the properties runs the password check once both
                        // values are present, and it can throw PdfPasswordException from here.
                        if (trailer.TryGetValue("/Encrypt", out o))
                            this.Encrypt = o as PdfObject;
                        if (trailer.TryGetValue("/ID", out o))
                            this.ID = o as List<object>;
                        // /Info is resolved through the object table, where GetObject already
                        // registered it while reading the trailer.
                        if (trailer.TryGetValue("/Info", out o))
                            this._info = this.Objects[(o as PdfObject).ID];
                        if (trailer.TryGetValue("/Prev", out o) && Int32.TryParse(o.ToString(), out xrefAddr) && visitedXRefs.Add(xrefAddr))
                        {
                            _stream.Seek(xrefAddr, SeekOrigin.Begin);
                            token = GetToken(br);
                            // An older section that is not a classic table is read from the
                            // trailer's /XRefStm stream, loaded without its object streams, and
                            // reading ends there. When /XRefStm is missing the chain is reported
                            // as broken.
                            if (token != "xref")
                            {
                                object o2 = null;
                                if (trailer.TryGetValue("/XRefStm", out o2))
                                {
                                    int xrefStm;
                                    if (Int32.TryParse(o2.ToString(), out xrefStm))
                                    {
                                        long pos = _stream.Position;
                                        _stream.Seek(xrefStm, SeekOrigin.Begin);
                                        n1 = GetToken(br);
                                        int n3 = Int32.Parse(GetToken(br));
                                        LoadXRefObject((int)_stream.Position - 5, n3, false);
                                        return;
                                    }

                                }
                                else
                                    Throw("invalid file format (broken xref chain)");
                            }

                            // Reads the first subsection header of the older section so the loop
                            // continues with it.
                            n1 = GetToken(br);
                        }
                    }
                }
                // A non-numeric token ends reading, which is how the loop stops after a trailer
                // with no /Prev.
                if (!Int32.TryParse(n1, out r2))
                    return;

                // Each subsection is "start count" followed by count entries of "offset generation
                // n|f".
                int n2 = Int32.Parse(GetToken(br));
                for (int i1 = 0; i1 < n2; i1++)
                {
                    // Entry i1 describes object r2 + i1; a free entry ("f") is skipped. When a
                    // subsection starts at 1 with the "0 65535 f" head entry, r2 drops to 0, so "1
                    // 4" then numbers its remaining entries 1, 2 and 3.
                    int y = Int32.Parse(GetToken(br));
                    int gen = Int32.Parse(GetToken(br));
                    string deny = GetToken(br);

                    if (deny != "f")
                    {
                        PdfObject obj;
                        if (!(Objects.TryGetValue(r2 + i1, out obj)))
                        {
                            obj = new PdfObject(this, r2 + i1, gen);
                            _objects.Add(r2 + i1, obj);
                        }
                        // An offset below zero marks an entry whose position is not known yet.
                        // Since newer sections are read first, the first offset seen for an object
                        // wins and older sections cannot replace it.
                        if (obj.Offset < 0)
                            obj.Offset = y;
                    }
                    else if (y == 0 && gen == 65535 && r2 == 1)
                        r2--;
                }
            }
        }

        /// <summary>
        /// Loads one cross-reference stream at the given offset and returns false when the offset
        /// was already loaded, the object is not /Type /XRef, /W is missing, or a needed object
        /// stream is unknown.
        /// </summary>
        private bool LoadXRefObject(int startxref, int xrefStreamID, bool isLoadObjStream = true)
        {
            if (!_loadedXRefOffsets.Add(startxref))
                return false;
            // A standalone PdfObject is built for the xref stream itself and is not added to the
            // table.
            var obj = new PdfObject(this, xrefStreamID, 0);
            obj.Offset = startxref;
            obj.Load(true);
            if (obj.GetString("/Type") != "/XRef")
                return false;
            // Encryption and catalog numbers are remembered so the matching entries below can be
            // bound when they are reached.
            var encrypt = obj.GetValue("/Encrypt");
            if (encrypt != null)
            {
                this._encryptID = (encrypt as PdfObject).ID;
            }
            var root = obj.GetValue("/Root");
            if (root != null)
            {
                this._catalogID = (root as PdfObject).ID;
            }
            // /ID is set before any entry is processed, so binding the encryption entry below
            // triggers the password check through the Encrypt setter.
            var id = obj.GetList("/ID");
            if (id != null)
            {
                this.ID = id;
            }
            // Without /Index the stream covers objects 0 to /Size - 1.
            var index = obj.GetList("/Index");
            if (index == null)
            {
                index = new List<object>();
                index.Add(0);
                index.Add(obj.GetString("/Size"));
            }
            var w = obj.GetList("/W");
            if (w == null)
            {
                return false;
            }

            // /W gives the byte width of each field, e.g. [1 2 1].
            int[] a = new int[w.Count];
            int i;
            for (i = 0; i < a.Length; i++)
                a[i] = Int32.Parse(w[i].ToString());
            List<int> objStmIDs = new List<int>();
            using (BinaryReader br = new BinaryReader(new MemoryStream(obj.GetStreamData())))
            {
                // Section 7.5.8 Cross-Reference Streams
                for (int j = 0; j < (index.Count / 2); j++)
                {
                    int start = Int32.Parse(index[j * 2].ToString());
                    int size = Int32.Parse(index[j * 2 + 1].ToString());

                    // Each field is read big-endian over its width; with /W [1 2 1], the bytes 01
                    // 00 2A 00 give type 1, offset 42, generation 0.
                    for (int gg = 0; gg < size; gg++)
                    {
                        int[] p = new int[a.Length];
                        for (int n = 0; n < a.Length; n++)
                        {
                            for (int k = 0; k < a[n]; k++)
                                p[n] = (int)(p[n] << 8) + br.ReadByte();
                        }
                        // A zero-width type field means type 1; type 0 is a free entry, type 1 an
                        // offset in the file, type 2 an object stored inside an object stream.
                        int g4 = (a[0] > 0) ? p[0] : 1;
                        switch (g4)
                        {
                            // free object
                            case 0:
                                break;
                            // uncompressed object
                            case 1:
                                {
                                    int g2 = (int)p[1];
                                    int gen = (int)p[2];
                                    PdfObject o;
                                    if (!(Objects.TryGetValue(start + gg, out o)))
                                    {
                                        o = new PdfObject(this, start + gg, gen);
                                        Objects.Add(start + gg, o);
                                    }
                                    // As with classic tables, only entries without a known offset
                                    // are filled; binding the encryption entry here runs the
                                    // password check.
                                    if (o.Offset < 0)
                                    {
                                        o.Offset = g2;
                                        if (start + gg == this._encryptID)
                                        {
                                            this.Encrypt = o;
                                        }
                                        else if (start + gg == this._catalogID)
                                        {
                                            this._catalog = o;
                                            if (this._catalog.Dictionary != null)
                                            {
                                                object acroform;
                                                if (this._catalog.Dictionary.TryGetValue("/AcroForm", out acroform))
                                                {
                                                    this._acroform = acroform as PdfObject;
                                                }
                                            }
                                            
                                        }
                                    }                                 
                                }
                                break;
                            // object in compressed stream
                            case 2:
                                {
                                    // For type 2 the second field is the containing object
                                    // stream's number, collected once each so that stream is
                                    // parsed only once.
                                    int j1 = (int)p[1];
                                    if(!objStmIDs.Contains(j1))
                                    {
                                        objStmIDs.Add(j1);
                                    }
                                }
                                break;
                        }
                    }
                }
            }
            // Object streams are parsed only after the whole table is read, since their own
            // offsets come from type 1 entries of this table.
            if (isLoadObjStream)
            {
                foreach (var j1 in objStmIDs)
                {
                    // An object stream with no entry in the table makes the whole load report
                    // failure.
                    if (!Objects.ContainsKey(j1))
                    {
                        return false;                     
                    }
                    LoadObjStm(Objects[j1]);
                }
            }

            // Older xref streams are followed recursively; their result is ignored, and offsets
            // already loaded are skipped by the guard at the top.
            string prev = obj.GetString("/Prev");
            if (prev != null)
            {
                int prevpos = Int32.Parse(prev);
                LoadXRefObject(prevpos, -1);
            }
            // A /Root reference is accepted as the catalog only when that object's /Type is
            // /Catalog.
            PdfObject objref = obj.GetValue("/Root") as PdfObject;
            if (objref != null && objref.GetString("/Type") == "/Catalog")
            {
                _catalog = objref;
                object acroform;
                if (_catalog.Dictionary.TryGetValue("/AcroForm", out acroform))
                {
                    this._acroform = acroform as PdfObject;
                }
            }
            var info = obj.GetValue("/Info") as PdfObject; 
            if(info != null)
            {
                _info = info;
            }

            return true;
        }

        private void LoadObjStm(PdfObject objStm)
        {
            // /N is the number of contained objects and /First the offset of the first object's
            // data within the decompressed stream.
            int first = objStm.GetInt("/First");
            int n = objStm.GetInt("/N");
            int objStmOffset = objStm.Offset;
            int objStmGen = objStm.Generation;
            using (BinaryReader br = new BinaryReader(new MemoryStream(objStm.GetStreamData())))
            {
                int offsetCount = 0;
                List<int[]> refs = new List<int[]>();
                // The header alternates object numbers and offsets. For "11 0 12 25", 11 adds a
                // pair, 0 completes it, 12 adds the next and 25 completes it; only completed pairs
                // increase offsetCount.
                while (offsetCount < n)
                {
                    int objNum;
                    if (!Int32.TryParse(GetToken(br), out objNum))
                        Throw("Error reading ObjStm.");
                    if (offsetCount < refs.Count)
                    {
                        refs[offsetCount][1] = objNum;
                        offsetCount++;
                    }
                    else
                    {
                        refs.Add(new int[] { objNum, -1 });
                    }
                }
                for (int i = 0; i < refs.Count; i++)
                {
                    PdfObject obj;
                    if (!(Objects.TryGetValue(refs[i][0], out obj)))
                    {
                        obj = new PdfObject(this, refs[i][0], objStmGen);
                        Objects.Add(refs[i][0], obj);
                    }
                    // Offsets in the header are relative to /First, so 25 with /First 40 gives 65
                    // within the decompressed data.
                    if (obj.Offset < 0)
                        obj.Offset = refs[i][1] + first;
                    // Each object is loaded from the decompressed stream reader rather than from
                    // the file.
                    obj.Load(br, false);
                }
            }
            // The object stream itself is removed from the table once its contents have been
            // loaded.
            Objects.Remove(objStm.ID);
        }

        /// <summary>
        /// Rebuilds the object table by scanning the whole file for "obj" keywords; it always
        /// returns true.
        /// </summary>
        private bool ScanObjects(BinaryReader br)
        {
            _stream.Position = 0;
            while (_stream.Position < _stream.Length - 3)
            {
                // Each match backs up over "obj" and then over printable bytes to the start of the
                // line, so "\n12 0 obj" gives a start offset at "12".
                if (ReadChar(br) == 'o' && ReadChar(br) == 'b' && ReadChar(br) == 'j')
                {
                    long objpos = _stream.Position;
                    _stream.Position = _stream.Position - 3;

                    while (_stream.Position > 0 && PeekChar(br) >= 32)
                    {
                        _stream.Position = _stream.Position - 1;
                    }

                    int startobjpos = (int)_stream.Position;

                    string n2 = GetToken(br);

                    // The "obj" inside "endobj" also matches; that case reads the token "endobj"
                    // and moves on.
                    if (n2 == "endobj") continue;

                    string r2 = GetToken(br);
                    int r1;
                    int r3;

                    if (Int32.TryParse(n2, out r1) && Int32.TryParse(r2, out r3))
                    {
                        var obj = new PdfObject(this, r1, r3);
                        obj.Offset = startobjpos;
                        // Later definitions of the same object number replace earlier ones, so the
                        // last one in the file wins.
                        Objects[r1] = obj;
                    }

                    _stream.Position = objpos;
                }
            }

            // A snapshot is taken because the loop below adds entries to Objects, which would
            // break an enumeration of the dictionary.
            List<PdfObject> list = new List<PdfObject>();
            foreach (var obj in Objects.Values)
            {
                list.Add(obj);
            }

            foreach (var obj in list)
            {
                if (obj.GetString("/Type") == "/ObjStm")
                {
                    int n = obj.GetInt("/N");
                    int first = obj.GetInt("/First");

                    var data = obj.GetStreamData();

                    var br1 = new BinaryReader(new MemoryStream(data));
                    try
                    {
                        // Unlike LoadObjStm, each header pair is read and its object loaded right
                        // away, with generation 0 and an offset relative to /First.
                        for (int i2 = 0; i2 < n; i2 = i2 + 1)
                        {
                            int objNum = Int32.Parse(GetToken(br1));
                            int r3 = Int32.Parse(GetToken(br1));

                            PdfObject contained;
                            if (!(Objects.TryGetValue(objNum, out contained)))
                            {
                                contained = new PdfObject(this, objNum, 0);
                                Objects[objNum] = contained;
                            }
                            if (contained.Offset < 0)
                            {
                                contained.Offset = first + r3;
                            }
                            contained.Load(br1, false);
                        }
                    }
                    finally
                    {
                        br1.Dispose();
                    }
                }
            }

            // The first object in table order whose /Type is /Catalog becomes the catalog.
            foreach (var obj in this.Objects.Values)
            {
                if (obj.GetString("/Type") == "/Catalog")
                {
                    this._catalog = obj;
                    break;
                }
            }

            return true;
        }

        /// <summary>
        /// Starts the page-tree walk with an empty ancestor set.
        /// </summary>
        private void GetPages(PdfObject pages, List<object> mediaBox)
        {
            GetPages(pages, mediaBox, new HashSet<int>());
        }

        /// <summary>
        /// Depth-first walk appending each /Page in document order, with its index and the nearest
        /// inherited /MediaBox.
        /// </summary>
        private void GetPages(PdfObject pages, List<object> mediaBox, HashSet<int> ancestors)
        {
            var t = pages.GetValue("/Type");
            // A node without /Type is treated as a /Pages node.
            string type = t != null ? t.ToString() : "/Pages";
            switch (type)
            {
                case "/Page":
                    _pages.Add(new PdfPage(pages, mediaBox, _pages.Count));
                    break;
                case "/Pages":
                    // A node already on the current path is skipped, so a /Kids cycle cannot
                    // recurse forever.
                    if (!ancestors.Add(pages.ID))
                        break;
                    var r = pages.GetList("/MediaBox");
                    // A node's own /MediaBox replaces the inherited one for its whole subtree.
                    if (r != null)
                        mediaBox = r;
                    var kids = pages.GetList("/Kids");
                    if (kids != null)
                    {
                        foreach (var kid in kids)
                            GetPages(kid as PdfObject, mediaBox, ancestors);
                    }
                    // The node is removed after its subtree, so a node reached again by a
                    // different, non-cyclic path is still walked.
                    ancestors.Remove(pages.ID);
                    break;
                default:
                    break;
            }
        }

    }
}
