/*
 * Represents one PDF object whose value is read lazily from the parser's document stream: reading
 * Content calls Load, which seeks to Offset, reads an optional "id generation obj" header, the
 * object value and any stream bytes, then puts the stream position back. The typed getters
 * (numbers, rectangles, strings, lists, dictionaries, matrices) all read from the dictionary that
 * Load produced, following indirect PdfObject references through Dereference or Content.
 * GetStreamData decrypts the raw stream bytes and then passes them through each /Filter in order,
 * with the matching /DecodeParms entry. GetResource climbs /Parent links, falling back to
 * PageParentForXObject, to find inherited resources. The cached _content and _streamData are
 * shared by all of these and are dropped together by ClearContent.
 */
using C1.Xaml.Pdf.Reader;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Windows.Foundation;
using Windows.UI;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.Pdf
{
    using Util = C1.Xaml.PdfViewer.Util;

    #region PdfObject class

    /// <summary>
    /// Represents an object in a PDF file.
    /// </summary>
    internal partial class PdfObject
    {
        /// <summary>
        /// Set only by the internal constructor; ID and Offset, which Load and GetStreamData use,
        /// are separate properties.
        /// </summary>
        internal int _objID;
        internal long _offset;
        PdfParser _parser;
        /// <summary>
        /// Cached parsed value; while it is non-null, Load does nothing.
        /// </summary>
        object _content;
        /// <summary>
        /// Raw stream bytes as read by Load, before decryption and filter decoding.
        /// </summary>
        internal byte[] _streamData;
        /// <summary>
        /// Passed to the parser's Decrypt call in GetStreamData; Load(bool?) can set it first.
        /// </summary>
        internal bool ContentNotEncrypted;
        /// <summary>
        /// Used by GetResource as the parent when the object has no /Parent entry.
        /// </summary>
        public PdfObject PageParentForXObject;

        internal PdfObject(int id, long offset)
        {
            _offset = offset;
            _objID = id;
        }
        public PdfObject() { }

        /// <summary>
        /// Offset starts at -1, which makes Load a no-op until a real position is assigned.
        /// </summary>
        public PdfObject(PdfParser parser, int id, int generation)
        {
            _parser = parser;
            this.ID = id;
            this.Generation = generation;
            this.Offset = -1;
        }

        /// <summary>
        /// Gets or sets the object number.
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// Gets or sets the generation number of the object.
        /// </summary>
        public int Generation { get; set; }

        /// <summary>
        /// Gets or sets the offset of the object in the document stream.
        /// </summary>
        public int Offset { get; set; }

        internal bool Decrypted { get; set; }

        /// <summary>
        /// Gets or sets the content of the object.
        /// </summary>
        public object Content
        {
            // The first read parses the object from the document stream; later reads return the
            // cache.
            get { Load(); return _content; }
            set { _content = value; }
        }

        // Get the dictionary - if stream data is available, also load the to streamData.
        public Dictionary<string, object> Dictionary
        {
            get
            {
                // Null when the content is not a dictionary, for example an array, a number or an
                // object that was never loaded.
                return Content as Dictionary<string, object>;
            }
        }

        private void ThrowValueNotFound(string value)
        {
            PdfParser.Throw(string.Format("[{0}] value does not exist.", value));
        }

        /// <summary>
        /// Returns null for a missing dictionary or a missing key; with resolveReference it follows
        /// one level of indirect reference to its Content.
        /// </summary>
        private object GetValue(string key, bool resolveReference)
        {
            Dictionary<string, object> dict = Dictionary;
            if (dict == null)
                return null;

            object value;
            if (!dict.TryGetValue(key, out value))
                return null;

            if (!resolveReference)
                return value;

            PdfObject pdfObj = value as PdfObject;
            if (pdfObj == null)
                return value;

            return pdfObj.Content;
        }

        public byte[] GetData(string key)
        {
            // The entry must be a PdfObject reference to a stream object, because the direct cast
            // throws for any other non-null value.
            PdfObject pdfObject = (PdfObject)GetValue(key, false);
            if (pdfObject == null)
                return null;

            return pdfObject.GetStreamData();
        }

        /// <summary>
        /// Returns true whenever the key exists. The result does not depend on how Util.ParseDouble
        /// handles the value.
        /// </summary>
        public bool TryGetDouble(string key, out double value)
        {
            object obj = GetValue(key, true);
            if (obj == null)
            {
                value = 0;
                return false;
            }

            value = Util.ParseDouble(obj);
            return true;
        }

        public double? TryGetDouble(string key)
        {
            double value;
            if (TryGetDouble(key, out value))
                return value;

            return null;
        }

        public double GetDouble(string key)
        {
            double value;
            if (TryGetDouble(key, out value))
                return value;

            // The nullable overloads return null for a missing key; the Get overloads throw
            // instead.
            throw new PdfValueNotFoundException(key);
        }

        public bool TryGetRect(string key, out Rect value)
        {
            // When present, the entry must be an array with at least four entries, otherwise the
            // cast or indexing throws.
            List<object> list = (List<object>)GetValue(key, true);
            if (list == null)
            {
                value = Util.ZeroRect;
                return false;
            }

            double x1, x2, y1, y2;
            if (!Util.TryParseDouble(list[0], out x1) ||
                !Util.TryParseDouble(list[1], out y1) ||
                !Util.TryParseDouble(list[2], out x2) ||
                !Util.TryParseDouble(list[3], out y2))
            {
                value = Util.ZeroRect;
                return false;
            }

            // Corners may come in either order, so they are normalised: [100 200 0 50] gives X=0,
            // Width=100, Y=50, Height=150.
            value = new Rect();
            if (x1 < x2)
            {
                value.X = x1;
                value.Width = x2 - x1;
            }
            else
            {
                value.X = x2;
                value.Width = x1 - x2;
            }
            if (y1 < y2)
            {
                value.Y = y1;
                value.Height = y2 - y1;
            }
            else
            {
                value.Y = y2;
                value.Height = y1 - y2;
            }
            return true;
        }

        public Rect? TryGetRect(string key)
        {
            Rect value;
            if (TryGetRect(key, out value))
                return value;

            return null;
        }

        public bool TryGetInt(string key, out int value)
        {
            object obj = GetValue(key, true);
            if (obj == null)
            {
                value = 0;
                return false;
            }

            // As with TryGetDouble, a present key counts as success whatever the parsed value is.
            value = Util.ParseInt(obj);
            return true;
        }

        public int? TryGetInt(string key)
        {
            int value;
            if (TryGetInt(key, out value))
                return value;

            return null;
        }

        public int GetInt(string key)
        {
            int value;
            if (TryGetInt(key, out value))
                return value;

            throw new PdfValueNotFoundException(key);
        }

        /// <summary>
        /// Gets the <see cref="object"/> specified by key.
        /// Returns null if the corresponding value was not found.
        /// </summary>
        public object GetValue(string key)
        {
            object value = null;
            var dict = Dictionary;
            if (dict != null)
                dict.TryGetValue(key, out value);
            return value;
        }

        public PdfObject GetPdfObject(string key)
        {
            return GetValue(key) as PdfObject;
        }

        public Dictionary<string, object> GetDictionary(string key)
        {
            return AsDict(GetValue(key));
        }

        /// <summary>
        /// Walks up the inheritance chain. For example, a page with no /Resources of its own, or
        /// one lacking the requested key, falls through to its /Parent pages node, and so on to the
        /// root.
        /// </summary>
        public Dictionary<string, object> GetResource(string key)
        {
            var pdfObj = this;
            while (true)
            {
                Dictionary<string, object> resources = pdfObj.GetDictionary("/Resources");
                if (resources != null)
                {
                    object resout;
                    // The first level that holds the key wins, even if its value is not a
                    // dictionary, in which case AsDict gives null and the search stops.
                    if (resources.TryGetValue(key, out resout))
                    {
                        return AsDict(resout);
                    }
                }

                // An XObject has no /Parent, so it uses the page recorded in PageParentForXObject.
                PdfObject parent = pdfObj.GetPdfObject("/Parent");
                if(parent == null)
                    parent = pdfObj.PageParentForXObject;

                if (parent == null)
                    break;

                pdfObj = parent;
            }
            return null;
        }

        public List<object> GetList(string key)
        {
            return AsList(GetValue(key));
        }

        public static List<object> AsList(object obj)
        {
            return Dereference(obj) as List<object>;
        }

        /// <summary>
        /// Resolves only one level: a reference whose content is another reference is returned as
        /// that PdfObject.
        /// </summary>
        public static object Dereference(object obj)
        {
            PdfObject pdfObj = obj as PdfObject;
            if (pdfObj == null)
                return obj;

            return pdfObj.Content;
        }

        public static Dictionary<string, object> AsDict(object obj)
        {
            return Dereference(obj) as Dictionary<string, object>;
        }

        public static Matrix AsMatrix(object obj)
        {
            var x = AsList(obj);
            // Takes the six PDF numbers a b c d e f in order, as M11, M12, M21, M22, OffsetX,
            // OffsetY.
            return new Matrix(
                Util.ParseDouble(x[0].ToString()),
                Util.ParseDouble(x[1].ToString()),
                Util.ParseDouble(x[2].ToString()),
                Util.ParseDouble(x[3].ToString()),
                Util.ParseDouble(x[4].ToString()),
                Util.ParseDouble(x[5].ToString()));
        }

        public string GetString(string key)
        {
            var obj = Dereference(GetValue(key));
            var data = obj as byte[];
            // Byte-string values are first converted to text; anything that is neither bytes nor a
            // string gives null before unquoting.
            return PdfParser.UnquoteString(data != null ? PdfParser.GetString(data) : obj as string);
        }

        public byte[] GetStreamData()
        {
            Load();
            byte[] data = _streamData;
            // A stream-less object or an empty stream yields an empty array rather than null.
            if (data == null || data.Length == 0)
                return new byte[] { };

            // When Decrypted is set the stored bytes come back as they are; otherwise every call
            // decrypts and decodes again, because the result is not cached.
            if (!Decrypted)
            {
                data = _parser.Decrypt(data, ID, Generation, ContentNotEncrypted);
                // /DP is the abbreviated key for decode parameters.
                object decodeParams = GetValue("/DecodeParms") ?? GetValue("/DP");

                // A single filter name is handled here; an array of filter names gives null from
                // GetString and takes the branch below.
                string filter = GetString("/Filter");
                if (filter != null)
                {
                    data = PdfDecoder.Decode(this, filter, Dereference(decodeParams) as Dictionary<string, object>, data, null);
                }
                else
                {
                    var filtersVal = GetValue("/Filter");
                    List<object> filters = null;
                    // The filter array can be indirect, so its content is checked before use.
                    if (filtersVal is PdfObject)
                    {
                        if ((filtersVal as PdfObject).Content is List<object>)
                            filters = (filtersVal as PdfObject).Content as List<object>;
                    }
                    else
                    {
                        filters = filtersVal as List<object>;
                    }
                    if (filters != null)
                    {
                        List<object> dicts = decodeParams as List<object>;
                        if (dicts == null)
                        {
                            for (int i = 0; i < filters.Count; i++)
                            {
                                // Filters are applied in array order, each taking the previous
                                // filter's output.
                                data = PdfDecoder.Decode(this, filters[i] as string, null, data, null);
                            }
                        }
                        else
                        {
                            for (int i = 0; i < filters.Count; i++)
                            {
                                // The parameters array is matched to filters by index, so it needs
                                // at least as many entries as there are filters.
                                data = PdfDecoder.Decode(this, filters[i] as string, Dereference(dicts[i]) as Dictionary<string, object>, data, null);
                            }
                        }
                    }
                }
            }
            return data;
        }

        /// <summary>
        /// The next access to Content or GetStreamData will re-read the object from the document
        /// stream.
        /// </summary>
        public void ClearContent()
        {
            _streamData = null;
            _content = null;
        }

        public PdfParser Parser
        {
            get { return _parser; }
        }

        internal void Load(bool? contentNotEncrypted = null)
        {
            if (contentNotEncrypted != null)
                ContentNotEncrypted = contentNotEncrypted.Value;
            // Objects made without a parser cannot load, so Content simply returns whatever was
            // assigned.
            if (Parser == null)
                return;

            var br = new BinaryReader(Parser.DocumentStream);
            Load(br, true);
        }

        internal void Load(BinaryReader br, bool readHeader)
        {
            // Returns early when content is already present, whether it was loaded or assigned, so
            // repeated calls cost nothing.
            if (_content != null)
                return;

            if (Offset < 0)
                return;

            Stream stream = br.BaseStream;
            // The caller's read position is saved so that a nested load while parsing another
            // object does not disturb it.
            long dispos = stream.Position;
            stream.Seek(Offset, SeekOrigin.Begin);
            // wrapped try-catch for stable parsing in RtfToPdf
            // especially for dense Pdf generated from long table
            try
            {
                if (readHeader)
                {
                    int tmpObjID = -1;
                    int objID = -1;
                    // If the first token is not an integer, ID keeps its current value.
                    if (int.TryParse(Parser.GetToken(br), out tmpObjID))
                    {
                        objID = tmpObjID;
                    }

                    int generation = int.Parse(Parser.GetToken(br));
                    Parser.GetToken(br); // skip "obj"

                    // sometimes an Object is loaded before adding itself to Xref table.
                    // when that happens, a wrong Id will be read from header's token.
                    // check other location of object for the exact id in that case
                    if (objID > -1)
                    {
                        ID = objID;
                    }
                    else
                    {
                        // Consumes one more token when the header had no number, so that GetObject
                        // starts at the value.
                        Parser.GetToken(br);
                    }

                    // keep generation
                    Generation = generation;
                }

                _content = Parser.GetObject(br);

                string token = Parser.GetToken(br);
                if (token == "stream")
                {
                    Dictionary<string, object> dict = Dictionary;

                    // The dictionary read just before is passed on because the parser needs it,
                    // for instance for the stream's length.
                    _streamData = Parser.GetStream(br, dict);
                    token = Parser.GetToken(br);
                }

                // The endobj check applies only to full objects with headers; content read without
                // one may end differently.
                if (readHeader && token != "endobj")
                    PdfParser.Throw("missing 'endobj' token");
            }
            catch { }

            // Always restores the saved position, whether parsing succeeded or not.
            stream.Seek(dispos, SeekOrigin.Begin);
        }
    }
    #endregion PdfObject class
}
