/*
 * Decodes PDF character codes through a CMap, either one embedded as a PDF stream object or one of
 * the predefined CMaps shipped as assembly resources. The nested Parser reads the CMap program
 * token by token and fills codespace, bfchar/bfrange (Unicode), cidchar/cidrange and notdef tables
 * on a fresh AdobeCMap. Callers then use ReadPdfCode to split a byte string into codes by
 * codespace length, and TryGetUnicode or TryGetCID to translate each code. Predefined CMaps are
 * indexed by name in the static constructor but parsed only when GetStandardCMap first asks for
 * them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Reflection;

namespace C1.Xaml.Pdf.Reader
{
    internal class AdobeCMap
    {
        public CIDSystemInfo CIDSystemInfo;
        public string CMapName;
        public int? WMode;
        public AdobeCMap BaseCMap;

        #region fields

        /// <summary>
        /// One bucket per code length, where index i holds ranges for codes of i + 1 bytes, so
        /// codes of one to four bytes are supported. ReadPdfCode walks these buckets from the
        /// shortest length up.
        /// </summary>
        protected List<codespacerange>[] m_codeSpaceRanges = {
            new List<codespacerange>(),
            new List<codespacerange>(),
            new List<codespacerange>(),
            new List<codespacerange>()
        };

        /// <summary>
        /// Exact code-to-Unicode entries, consulted before the ranges in TryGetUnicode.
        /// </summary>
        protected Dictionary<uint, string> m_bfcharMapping = new Dictionary<uint, string>();

        /// <summary>
        /// Sorted after parsing so that TryGetUnicode can stop scanning at the first range that
        /// starts above the code.
        /// </summary>
        protected List<bfrange> m_bfrangeMapping = new List<bfrange>();

        Dictionary<uint, uint> _cidcharMapping = new Dictionary<uint, uint>();
        List<cidrange> _cidrangeMapping = new List<cidrange>();

        Dictionary<uint, uint> _notdefcharMapping = new Dictionary<uint, uint>();
        List<cidrange> _notdefrangeMapping = new List<cidrange>();

        const string c_StandardCMapResourcePrefix = ".Font.CMap.Standard.";
        /// <summary>
        /// Maps a name with a leading slash to its resource, plus the parsed CMap once it has been
        /// requested.
        /// </summary>
        static readonly Dictionary<string, StandardCMap> s_StandardCMaps;
        /// <summary>
        /// Set only by GetStandardCMap, so maps parsed from a PDF object report false.
        /// </summary>
        bool _standard;

        #endregion fields

        #region helpers

        class StandardCMap
        {
            public string ResourceName;
            public AdobeCMap CMap;
        }

        protected class codespacerange : IComparable<codespacerange>
        {
            public uint Start;
            public uint End;

            public codespacerange(uint start, uint end)
            {
                Start = start;
                End = end;
            }
            public codespacerange(byte[] start, byte[] end)
            {
                // Both bounds are decoded from the hex byte strings read from the codespacerange
                // block.
                Start = Util.ReadUInt(start);
                End = Util.ReadUInt(end);
            }

            int IComparable<codespacerange>.CompareTo(codespacerange other)
            {
                // The values are widened to long before subtracting, so two uint values far apart
                // cannot wrap around and produce the wrong sign.
                return Math.Sign((long)Start - (long)other.Start);
            }
        }

        protected class bfrange : IComparable<bfrange>
        {
            public uint Start;
            public uint End;
            /// <summary>
            /// UTF-16 text for the Start code. Later codes in the range change only the last char,
            /// by their offset from Start.
            /// </summary>
            public char[] Unicode;

            int IComparable<bfrange>.CompareTo(bfrange other)
            {
                return Math.Sign((long)Start - (long)other.End);
            }
        }

        class cidrange : IComparable<cidrange>
        {
            public uint Start;
            public uint End;
            /// <summary>
            /// In a cidrange this is the CID of Start, and later codes add their offset. In a
            /// notdefrange every code maps to this same CID.
            /// </summary>
            public uint StartCID;

            int IComparable<cidrange>.CompareTo(cidrange other)
            {
                return Math.Sign((long)Start - (long)End);
            }
        }

        #endregion helpers


        #region constructors

        static AdobeCMap()
        {
            s_StandardCMaps = new Dictionary<string, StandardCMap>();

            // Scans the resource names of the assembly that holds PdfParser, so a predefined CMap
            // becomes available simply by being embedded there.
            foreach (string resname in typeof(PdfParser).GetTypeInfo().Assembly.GetManifestResourceNames())
            {
                int pos;
                if ((pos = resname.IndexOf(c_StandardCMapResourcePrefix)) >= 0)
                {
                    // Keeps the text after the prefix, drops the last four characters of the
                    // resource name and adds a slash, so a resource ending in
                    // ".Font.CMap.Standard.Name.xyz" is keyed as "/Name", which matches a PDF name
                    // as it appears in /UseCMap.
                    var cmapname = "/" + resname.Substring(pos + c_StandardCMapResourcePrefix.Length, resname.Length - pos - c_StandardCMapResourcePrefix.Length - 4);
                    s_StandardCMaps.Add(cmapname, new StandardCMap() { ResourceName = resname });
                }
            }
        }

        #endregion constructors

        #region Special helpers
        // helper
        bool IsInCodeSpaceRanges(List<codespacerange> csps, uint code)
        {
            // The list must be sorted by Start: the loop stops at the first range that begins
            // above the code, because no later range can contain it.
            foreach (var cspr in csps)
            {
                if (code < cspr.Start)
                    break;
                else if (code <= cspr.End)
                    return true;
            }
            return false;
        }

        #endregion


        #region public methods

        /// <summary>
        /// Parses next PDF code from the code stream.
        /// </summary>
        /// <returns>True if code has been successfully read</returns>
        public bool ReadPdfCode(byte[] str, ref int p, out uint code)
        {
            code = 0;
            // Lengths are tried from shortest to longest, and the first length whose bytes fall
            // inside a range of that length wins. For example, if the one-byte value at p lies in
            // no one-byte range, the two-byte value at p is tried next.
            for (int i = 0; i < m_codeSpaceRanges.Length; ++i)
            {
                if (m_codeSpaceRanges[i].Count > 0)
                {
                    // Too few bytes remain for this length, and every longer length would also run
                    // past the end.
                    if (str.Length - p < i + 1)
                        return false;

                    code = Util.ReadUInt(str, p, i + 1);
                    if (IsInCodeSpaceRanges(m_codeSpaceRanges[i], code))
                    {
                        // The position moves past the consumed bytes only when a match is found.
                        // On failure p stays where it was, which lets TryGetUnicodeString detect
                        // that bytes were left unread.
                        p += i + 1;
                        return true;
                    }
                }
            }
            return false;
        }

        /// <returns>True if corresponding Unicode value is found</returns>
        public bool TryGetUnicode(uint pdfCode, out string value)
        {
            if (m_bfcharMapping.TryGetValue(pdfCode, out value))
                return true;

            foreach (var bfr in m_bfrangeMapping)
            {
                if (pdfCode < bfr.Start)
                    break;
                else if (pdfCode <= bfr.End)
                {
                    // A copy is changed, so the shared range entry keeps its base value for later
                    // lookups.
                    var chars = (char[])bfr.Unicode.Clone();
                    // For a range starting at code 0x10 whose base text is "A", code 0x12 is two
                    // past Start, so the last char becomes 'A' + 2 = 'C'.
                    chars[chars.Length - 1] += (char)(pdfCode - bfr.Start);
                    value = new string(chars);
                    return true;
                }
            }

            uint cid;
            // As a last resort, the CID itself is used as a UTF-16 code unit.
            if (TryGetCID(pdfCode, out cid))
            {
                value = new string((char)cid, 1);
                return true;
            }

            value = null;
            return false;
        }

        /// <returns>True if all PDF codes in str have been successfully parsed and converted.</returns>
        public bool TryGetUnicodeString(byte[] str, out string value)
        {
            var sb = new StringBuilder();
            int p = 0;
            uint code;
            // Decoding stops at the first position where no codespace range matches, or at the end
            // of the data.
            while (ReadPdfCode(str, ref p, out code))
            {
                string uni;
                if (TryGetUnicode(code, out uni))
                {
                    sb.Append(uni);
                }
                else
                {
                    // A code that has a valid length but no mapping still produces one
                    // placeholder, so the text keeps one char per code.
                    sb.Append("?");
                }
            }

            // Success requires every byte to be consumed. An empty input yields an empty string
            // and true.
            if (p >= str.Length)
            {
                value = sb.ToString();
                return true;
            }
            else
            {
                value = null;
                return false;
            }
        }

        public bool TryGetCID(uint pdfCode, out uint cid)
        {
            if (_cidcharMapping.TryGetValue(pdfCode, out cid))
                return true;

            foreach (var a in _cidrangeMapping)
            {
                // This is a linear scan over all ranges and does not depend on their order. For a
                // range 0x20–0x7E starting at CID 1, code 0x41 gives 1 + 0x21 = 34.
                if (pdfCode >= a.Start && pdfCode <= a.End)
                {
                    cid = a.StartCID + pdfCode - a.Start;
                    return true;
                }
            }

            cid = 0;
            return false;
        }

        public bool TryGetNotDefCID(uint pdfCode, out uint cid)
        {
            if (_notdefcharMapping.TryGetValue(pdfCode, out cid))
                return true;

            foreach (var a in _notdefrangeMapping)
            {
                if (pdfCode < a.Start)
                    break;
                if (pdfCode <= a.End)
                {
                    // Unlike a cidrange, every code in a notdef range maps to the same CID, with
                    // no offset added.
                    cid = a.StartCID;
                    return true;
                }
            }

            cid = 0;
            return false;
        }

        #endregion

        #region object model

        public bool Standard
        {
            get { return _standard; }
        }

        #endregion

        #region static methods

        public static AdobeCMap Create(PdfObject pdfObject)
        {
            // Returns null when the stream is empty or when parsing throws, so callers must check
            // for null.
            return new Parser().Read(pdfObject);
        }

        public static AdobeCMap Create(string resourceName)
        {
            var parser = new Parser();
            // The resource name must be one of the full names collected by the static constructor.
            using (var stream = typeof(PdfParser).GetTypeInfo().Assembly.GetManifestResourceStream(resourceName))
            {
                return parser.Read(stream);
            }
        }

        public static AdobeCMap GetStandardCMap(string cMapName)
        {
            StandardCMap cre;
            if (!s_StandardCMaps.TryGetValue(cMapName, out cre))
                return null;

            // The map is parsed on first request and the same instance is returned on later calls.
            if (cre.CMap == null)
            {
                cre.CMap = Create(cre.ResourceName);
                cre.CMap._standard = true;
            }
            return cre.CMap;
        }

        #endregion

        #region helpers

        protected class Parser
        {
            private static readonly Dictionary<string, OperatorDelegate> Operators;

            /// <summary>
            /// Holds operands until an operator consumes them. Every operator clears it, so
            /// leftover operands never carry over to the next operator.
            /// </summary>
            protected Stack<object> m_Stack = new Stack<object>();

            protected AdobeStreamReader m_Reader;

            protected AdobeCMap m_CMap;

            static Parser()
            {
                Operators = new Dictionary<string, OperatorDelegate>();

                // Operands arrive in the order key then value, so the value is popped first. A key
                // that is not a non-empty string is ignored.
                Operators.Add("def", p => {
                    if (p.m_Stack.Count >= 2)
                    {
                        var value = p.m_Stack.Pop();

                        var key = p.m_Stack.Pop() as string;
                        if (!string.IsNullOrEmpty(key))
                            p.def(key, value);
                    }
                    p.m_Stack.Clear();
                });
                Operators.Add("begincodespacerange", p => { p.begincodespacerange(); p.m_Stack.Clear(); });
                Operators.Add("beginbfchar", p => { p.beginbfchar(); p.m_Stack.Clear(); });
                Operators.Add("beginbfrange", p => { p.beginbfrange(); p.m_Stack.Clear(); });

                Operators.Add("begincidchar", p => { p.begincidchar(); p.m_Stack.Clear(); });
                Operators.Add("begincidrange", p => { p.begincidrange(); p.m_Stack.Clear(); });
                Operators.Add("beginnotdefchar", p => { p.beginnotdefchar(); p.m_Stack.Clear(); });
                Operators.Add("beginnotdefrange", p => { p.beginnotdefrange(); p.m_Stack.Clear(); });
            }

            private void ReadStream(Stream stream)
            {
                m_Reader = new AdobeStreamReader(stream);

                while (true)
                {
                    // A token is either an operator name, which is dispatched, or an operand,
                    // which is pushed. The begin* handlers read their own entries directly from
                    // m_Reader until their matching end keyword, bypassing the stack.
                    object val = m_Reader.Read();

                    if (val == null)
                        break; // EOF reached

                    var str = val as string;
                    if (str != null)
                    {
                        // Anything after endcmap is never read.
                        if (str == "endcmap")
                            break;
                        
                        OperatorDelegate oper;
                        if (Operators.TryGetValue(str, out oper))
                        {
                            oper(this);
                            continue;
                        }
                    }

                    m_Stack.Push(val);
                }

                // Sorting is required by the early-exit scans in IsInCodeSpaceRanges and
                // TryGetUnicode.
                for (int i = 0; i < m_CMap.m_codeSpaceRanges.Length; ++i)
                    m_CMap.m_codeSpaceRanges[i].Sort();

                m_CMap.m_bfrangeMapping.Sort();
            }

            private void ReadPdfDict(PdfObject pdfObject)
            {
                var dict = pdfObject.Dictionary;
                if (dict == null)
                    return;

                object val;

                // The dictionary is read before the stream. Because def fills only fields that are
                // still null, values from the PDF dictionary take precedence over in-stream
                // definitions.
                if (dict.TryGetValue("/CMapName", out val))
                    m_CMap.CMapName = (string)val;

                if (dict.TryGetValue("/CIDSystemInfo", out val))
                {
                    // /CIDSystemInfo may be an inline dictionary or a PdfObject that carries a
                    // dictionary. Any other type is skipped.
                    var d = val as Dictionary<string, object>;
                    if (d == null)
                    {
                        var po = val as PdfObject;
                        if (po != null)
                            d = po.Dictionary;
                    }

                    if (d != null)
                    {
                        m_CMap.CIDSystemInfo = new CIDSystemInfo();
                        m_CMap.CIDSystemInfo.Init(d);
                    }
                }

                if (dict.TryGetValue("/WMode", out val))
                    m_CMap.WMode = Util.ParseInt(val);

                if (dict.TryGetValue("/UseCMap", out val))
                {
                    // A non-string value throws, and Read catches the exception and returns null,
                    // so the whole CMap is rejected.
                    if (val is string)
                        m_CMap.BaseCMap = GetStandardCMap((string)val);
                    else throw new Exception("Base CMap specified not as string.");
                }
            }

            protected virtual void def(string name, object value)
            {
                switch (name)
                {
                    case "/CMapName":
                        var cmn = (string)value;
                        if (m_CMap.CMapName == null)
                            m_CMap.CMapName = cmn;
                        break;

                    case "/CIDSystemInfo":
                        // A value that is not a dictionary throws here, and Read turns this into a
                        // null result.
                        var d = (Dictionary<string, object>)value;
                        var cis = new CIDSystemInfo();
                        cis.Init(d);
                        if (m_CMap.CIDSystemInfo == null)
                            m_CMap.CIDSystemInfo = cis;
                        break;

                    case "/WMode":
                        var mode = Util.ParseInt(value);
                        if (m_CMap.WMode == null)
                            m_CMap.WMode = mode;
                        break;

                    case "/UseCMap":
                        if (m_CMap.BaseCMap == null)
                        {
                            string base_cmap_name = (string)value;
                            // Only predefined CMaps can be named as a base. An unknown name leaves
                            // BaseCMap null.
                            m_CMap.BaseCMap = GetStandardCMap(base_cmap_name);
                        }
                        break;
                }
            }

            protected virtual void begincodespacerange()
            {
                while (true)
                {
                    var val = m_Reader.Read();
                    if ((val as string) == "endcodespacerange")
                        break;

                    // Entries are read in pairs of start and end byte strings.
                    var start = (byte[])val;
                    var end = (byte[])m_Reader.Read();
                        
                    // The length of the start string selects the bucket. A start longer than four
                    // bytes falls outside the array and throws, which makes Read return null.
                    m_CMap.m_codeSpaceRanges[start.Length - 1].Add(new codespacerange(start, end));
                }
            }

            protected virtual void beginbfchar()
            {
                while (true)
                {
                    var val = m_Reader.Read();
                    if ((val as string) == "endbfchar")
                        break;

                    var pdf_code = Util.ReadUInt((byte[])val);
                    var unicode = (new string(Util.ReadUTF16((byte[])(m_Reader.Read()))));

                    // The indexer is used, so a repeated code keeps the last value read.
                    m_CMap.m_bfcharMapping[pdf_code] = unicode;
                }
            }

            protected virtual void beginbfrange()
            {
                while (true)
                {
                    var val = m_Reader.Read();
                    if ((val as string) == "endbfrange")
                        break;

                    var from = Util.ReadUInt((byte[])val);
                    var to = Util.ReadUInt((byte[])m_Reader.Read());
                    val = m_Reader.Read();


                    // In the array form, each code in from..to gets its own string, taken by index
                    // from the array. Add throws on a code that has already been defined, which
                    // fails the whole read.
                    if (val is List<object>) 
                    {
                        var list = (List<object>)val;
                        for (uint pdf_code = from; pdf_code <= to; ++pdf_code)
                            m_CMap.m_bfcharMapping.Add(pdf_code, new string(Util.ReadUTF16((byte[])list[(int)(pdf_code - from)])));
                    }
                    else
                    {
                        var uni = Util.ReadUTF16((byte[])val);

                        // In the single-string form, one range entry is stored and expanded later
                        // by TryGetUnicode.
                        m_CMap.m_bfrangeMapping.Add(new bfrange() { Start = from, End = to, Unicode = uni });
                    }
                }
            }

            protected virtual void begincidrange()
            {
                while (true)
                {
                    var val = m_Reader.Read();
                    if ((val as string) == "endcidrange")
                        break;

                    var from = Util.ReadUInt((byte[])val);
                    var to = Util.ReadUInt((byte[])m_Reader.Read());
                    val = m_Reader.Read();
                    
                    
                    if (val is List<object>) 
                    {
                        var cids = (List<object>)val;
                        // In the array form, each code receives its own CID from the array, and
                        // codes are stored as individual entries.
                        for (uint pdf_code = from; pdf_code <= to; ++pdf_code)
                            m_CMap._cidcharMapping.Add(pdf_code, (uint)Util.ParseInt(cids[(int)(pdf_code - from)]));
                    }
                    else
                    {
                        var cid = (uint)Util.ParseInt(val);
                        m_CMap._cidrangeMapping.Add(new cidrange() { Start = from, End = to, StartCID = cid });
                    }
                }
            }

            protected virtual void begincidchar()
            {
                while (true)
                {
                    var val = m_Reader.Read();
                    if ((val as string) == "endcidchar")
                        break;

                    var pdf_code = Util.ReadUInt((byte[])val);
                    var cid = (uint)Util.ParseInt(m_Reader.Read());

                    // Add throws if the same code is defined twice, and Read then returns null.
                    m_CMap._cidcharMapping.Add(pdf_code, cid);
                }
            }

            protected virtual void beginnotdefchar()
            {
                while (true)
                {
                    var val = m_Reader.Read();
                    if ((val as string) == "endnotdefchar")
                        break;

                    var pdf_code = Util.ReadUInt((byte[])val);
                    var cid = (uint)Util.ParseInt(m_Reader.Read());

                    m_CMap._notdefcharMapping.Add(pdf_code, cid);
                }
            }

            protected virtual void beginnotdefrange()
            {
                while (true)
                {
                    var val = m_Reader.Read();
                    if ((val as string) == "endnotdefrange")
                        break;

                    var from = Util.ReadUInt((byte[])val);
                    var to = Util.ReadUInt((byte[])m_Reader.Read());
                    val = m_Reader.Read();


                    if (val is List<object>)
                    {
                        var cids = (List<object>)val;
                        for (uint pdf_code = from; pdf_code <= to; ++pdf_code)
                        {
                            m_CMap._notdefcharMapping.Add(pdf_code, (uint)Util.ParseInt(cids[(int)(pdf_code - from)]));
                        }
                    }
                    else
                    {
                        var cid = (uint)Util.ParseInt(val);
                        m_CMap._notdefrangeMapping.Add(new cidrange() { Start = from, End = to, StartCID = cid });
                    }
                }
            }

            protected delegate void OperatorDelegate(Parser parser);

            public virtual AdobeCMap Read(PdfObject pdfObject)
            {
                m_CMap = new AdobeCMap();
                // Any exception during parsing, including an invalid cast of a token or a
                // duplicate code, produces null instead of a partially filled map.
                try
                {
                    ReadPdfDict(pdfObject);

                    var data = pdfObject.GetStreamData();
                    // A CMap with dictionary entries but no stream data is treated as missing.
                    if (data == null || data.Length == 0)
                        return null;

                    using (var ms = new MemoryStream(data))
                        ReadStream(ms);

                    return m_CMap;
                }
                catch
                {
                    return null;
                }
            }
            /// <summary>
            /// Used for predefined resource CMaps, which have no PDF dictionary, so metadata comes
            /// only from def operators in the stream.
            /// </summary>
            public virtual AdobeCMap Read(Stream stream)
            {
                m_CMap = new AdobeCMap();
                try
                {
                    ReadStream(stream);

                    return m_CMap;
                }
                catch
                {
                    return null;
                }
            }
        }

        #endregion helpers
    }
}
