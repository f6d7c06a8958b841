/*
 * Turns Adobe CMap programs, from a PDF stream object or from standard CMaps embedded as assembly
 * resources, into lookup tables that map byte codes to Unicode text, to CIDs and to notdef CIDs.
 * The nested Parser reads tokens from AdobeStreamReader and pushes operands on a stack. A static
 * table dispatches the operator names, and each begin handler reads its own entries until its
 * matching end keyword. When input ends or endcmap is read, the codespace and bfrange lists are
 * sorted, because the lookups stop at the first range that starts above the code. Standard CMaps
 * are found by resource name in the static constructor, then parsed once on first request and
 * cached. To decode a string, ReadPdfCode splits the bytes into codes and TryGetUnicode resolves
 * each one.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace C1.TorveRex.Reader.Font
{
    class AdobeCMap
    {
        /// <summary>
        /// Cache entry that pairs a resource name with its parsed CMap; CMap stays null until
        /// GetStandardCMap first asks for it.
        /// </summary>
        private class StandardCMap
        {
            public string ResourceName;
            public AdobeCMap CMap;
        }

        /// <summary>
        /// Any resource name containing this marker counts as a standard CMap, and the text after
        /// it, minus the last four characters, becomes the key.
        /// </summary>
        private const string c_StandardCMapResourcePrefix = ".Font.CMap.Standard.";
        private static readonly Dictionary<string, StandardCMap> s_StandardCMaps;
        /// <summary>
        /// Set only by GetStandardCMap, on the cached instances it hands out.
        /// </summary>
        private bool _standard;

        public CIDSystemInfo CIDSystemInfo;
        public string CMapName;
        /// <summary>
        /// Nullable so the first definition wins, whether it comes from the PDF dictionary or from
        /// a def in the stream; null means neither gave one.
        /// </summary>
        public int? WMode;
        /// <summary>
        /// Resolved only through GetStandardCMap from /UseCMap; none of the lookup methods in this
        /// class consult it.
        /// </summary>
        public AdobeCMap BaseCMap;
        /// <summary>
        /// Maps consecutive codes Start..End to consecutive CIDs beginning at StartCID; in the
        /// notdef lists every code in the range maps to StartCID itself.
        /// </summary>
        private class cidrange : IComparable<cidrange>
        {
            public uint Start;
            public uint End;
            public uint StartCID;
            int IComparable<cidrange>.CompareTo(cidrange other)
            {
                return Math.Sign((long)Start - (long)End);
            }
        }

        /// <summary>
        /// Codes Start..End map to the Unicode text in Unicode, with the last UTF-16 unit raised by
        /// the code's offset from Start.
        /// </summary>
        protected class bfrange : IComparable<bfrange>
        {
            public uint Start;
            public uint End;
            public char[] Unicode;
            int IComparable<bfrange>.CompareTo(bfrange other)
            {
                return Math.Sign((long)Start - (long)other.End);
            }
        }

        /// <summary>
        /// A valid code range for one code length; it compares by Start so that Sort leaves the
        /// list ascending, which the early exit in IsInCodeSpaceRanges relies on.
        /// </summary>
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
                Start = Util.ReadUInt(start);
                End = Util.ReadUInt(end);
            }
            int IComparable<codespacerange>.CompareTo(codespacerange other)
            {
                return Math.Sign((long)Start - (long)other.Start);
            }
        }

        /// <summary>
        /// Slot i holds the ranges for codes that are i + 1 bytes long; begincodespacerange picks
        /// the slot from the length of the start bytes, so a code of zero or more than four bytes
        /// throws and Read returns null.
        /// </summary>
        protected List<codespacerange>[] m_codeSpaceRanges = new List<codespacerange>[] {
            new List<codespacerange>(),
            new List<codespacerange>(),
            new List<codespacerange>(),
            new List<codespacerange>()
        };

        /// <summary>
        /// Single codes mapped to their text; the array form of beginbfrange also fills this, and
        /// TryGetUnicode checks it before the ranges.
        /// </summary>
        protected Dictionary<uint, string> m_bfcharMapping = new Dictionary<uint, string>();
        protected List<bfrange> m_bfrangeMapping = new List<bfrange>();

        private Dictionary<uint, uint> _cidcharMapping = new Dictionary<uint, uint>();
        private List<cidrange> _cidrangeMapping = new List<cidrange>();
        private Dictionary<uint, uint> _notdefcharMapping = new Dictionary<uint, uint>();
        private List<cidrange> _notdefrangeMapping = new List<cidrange>();

        /// <summary>
        /// Scans the manifest resources of the assembly that holds PdfParser. For example,
        /// "X.Font.CMap.Standard.Foo.abc" gives the key "/Foo": the leading slash matches the PDF
        /// name form that /UseCMap passes in. Dictionary.Add throws on a duplicate key, which would
        /// fail type initialization.
        /// </summary>
        static AdobeCMap()
        {
            s_StandardCMaps = new Dictionary<string, StandardCMap>();
            foreach (string s in typeof(PdfParser).Assembly.GetManifestResourceNames())
            {
                int i = s.IndexOf(c_StandardCMapResourcePrefix);
                if (i >= 0)
                {
                    string name = '/' + s.Substring(i + c_StandardCMapResourcePrefix.Length, s.Length - i - c_StandardCMapResourcePrefix.Length - 4);
                    s_StandardCMaps.Add(name, new StandardCMap { ResourceName = s });
                }
            }
        }

        /// <summary>
        /// Walks the sorted list and stops at the first range that starts above code, since no
        /// later range can contain it.
        /// </summary>
        private bool IsInCodeSpaceRanges(List<codespacerange> csps, uint code)
        {
            foreach (codespacerange csp in csps)
            {
                if (code < csp.Start)
                    break;
                if (code <= csp.End)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Tries code lengths from 1 to 4 bytes, skipping lengths that have no codespace ranges.
        /// The first length whose value falls in one of its ranges wins and p moves past it. If a
        /// one-byte read lies outside the one-byte ranges, two bytes are read again from the same
        /// p. On failure p is left unchanged.
        /// </summary>
        public bool ReadPdfCode(byte[] str, ref int p, out uint code)
        {
            code = 0;
            for (int i = 0; i < m_codeSpaceRanges.Length; i++)
            {
                if (m_codeSpaceRanges[i].Count > 0)
                {
                    // Longer lengths need even more bytes, so once this length doesn't fit, none
                    // of the others can.
                    if (str.Length - p < i + 1)
                        return false;
                    code = Util.ReadUInt(str, p, i + 1);
                    if (IsInCodeSpaceRanges(m_codeSpaceRanges[i], code))
                    {
                        p += i + 1;
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Looks in order at the single-code map, then the sorted bfranges, then falls back to the
        /// CID. Example: a range starting at 0x20 with text "A" (U+0041) gives code 0x22 the text
        /// "C" (U+0043).
        /// </summary>
        public bool TryGetUnicode(uint pdfCode, out string value)
        {
            if (m_bfcharMapping.TryGetValue(pdfCode, out value))
                return true;
            foreach (bfrange range in m_bfrangeMapping)
            {
                if (pdfCode < range.Start)
                    break;
                if (pdfCode <= range.End)
                {
                    // Cloned so the increment below doesn't change the array the range shares with
                    // every other lookup.
                    char[] uc = (char[])range.Unicode.Clone();
                    uc[uc.Length - 1] += (char)(pdfCode - range.Start);
                    value = new string(uc);
                    return true;
                }
            }
            // With no Unicode mapping, the CID itself is used as one UTF-16 unit; the cast keeps
            // only its low 16 bits.
            if (TryGetCID(pdfCode, out uint cid))
            {
                value = new string(new char[] { (char)cid });
                return true;
            }
            value = null;
            return false;
        }

        /// <summary>
        /// Unmapped codes become '?'. The call succeeds only if the bytes split into valid codes
        /// all the way to the end. An empty array gives "" and true, while trailing bytes that no
        /// codespace range covers give null and false.
        /// </summary>
        public bool TryGetUnicodeString(byte[] str, out string value)
        {
            StringBuilder sb = new StringBuilder();
            int i = 0;
            while (ReadPdfCode(str, ref i, out uint code))
            {
                if (TryGetUnicode(code, out string v))
                    sb.Append(v);
                else
                    sb.Append('?');
            }
            if (i >= str.Length)
            {
                value = sb.ToString();
                return true;
            }
            value = null;
            return false;
        }

        /// <summary>
        /// Looks at single codes first, then scans every range without an early exit. Example: a
        /// range 0x20–0x7E with StartCID 1 maps code 0x41 to 1 + 0x21 = 34.
        /// </summary>
        public bool TryGetCID(uint pdfCode, out uint cid)
        {
            if (_cidcharMapping.TryGetValue(pdfCode, out cid))
                return true;
            foreach (cidrange range in _cidrangeMapping)
            {
                if (pdfCode >= range.Start && pdfCode <= range.End)
                {
                    cid = range.StartCID + pdfCode - range.Start;
                    return true;
                }
            }
            cid = 0;
            return false;
        }

        /// <summary>
        /// Unlike TryGetCID, every code in a matching range gets the same StartCID, and the scan
        /// stops at the first range that starts above the code.
        /// </summary>
        public bool TryGetNotDefCID(uint pdfCode, out uint cid)
        {
            if (_notdefcharMapping.TryGetValue(pdfCode, out cid))
                return true;
            foreach (cidrange range in _notdefrangeMapping)
            {
                if (pdfCode < range.Start)
                    break;
                if (pdfCode <= range.End)
                {
                    cid = range.StartCID;
                    return true;
                }
            }
            cid = 0;
            return false;
        }

        /// <summary>
        /// True only for the shared, cached instances that GetStandardCMap returns.
        /// </summary>
        public bool Standard { get { return _standard; } }

        /// <summary>
        /// Returns null if the stream is empty or if any step of parsing throws.
        /// </summary>
        public static AdobeCMap Create(PdfObject pdfObject)
        {
            return new Parser().Read(pdfObject);
        }

        /// <summary>
        /// The resource stream is disposed once parsing is done; a parse error gives null.
        /// </summary>
        public static AdobeCMap Create(string resourceName)
        {
            Parser parser = new Parser();
            using (Stream stream = typeof(PdfParser).Assembly.GetManifestResourceStream(resourceName))
            {
                return parser.Read(stream);
            }
        }

        /// <summary>
        /// The name must include its leading slash, as in "/Foo"; an unknown name gives null. Each
        /// standard map is parsed on its first request, and every later caller gets the same
        /// instance back.
        /// </summary>
        public static AdobeCMap GetStandardCMap(string cMapName)
        {
            if (!s_StandardCMaps.TryGetValue(cMapName, out StandardCMap value))
                return null;
            if (value.CMap == null)
            {
                value.CMap = Create(value.ResourceName);
                value.CMap._standard = true;
            }
            return value.CMap;
        }

        /// <summary>
        /// Acts as a small postfix interpreter: operands pile up on m_Stack until an operator token
        /// runs. The handlers are protected virtual so a subclass can change how sections are read.
        /// </summary>
        protected class Parser
        {
            /// <summary>
            /// Only these names act as operators; every other token, including unknown keywords, is
            /// pushed as an operand. Each handler clears the stack afterwards, so leftover operands
            /// such as the entry count before a begin operator don't carry into later definitions.
            /// </summary>
            private static readonly Dictionary<string, OperatorDelegate> Operators;
            protected delegate void OperatorDelegate(Parser parser);
            protected AdobeStreamReader m_Reader;
            protected Stack<object> m_Stack = new Stack<object>();
            protected AdobeCMap m_CMap;
            static Parser()
            {
                Operators = new Dictionary<string, OperatorDelegate>
                {
                    { "def", p =>
                    {
                        // Value is on top of the stack and the name below it; a name that is not a
                        // string, or is empty, is dropped.
                        if (p.m_Stack.Count >= 2)
                        {
                            object value = p.m_Stack.Pop();
                            string name = p.m_Stack.Pop() as string;
                            if (!string.IsNullOrEmpty(name))
                                p.def(name, value);
                        }
                        p.m_Stack.Clear();
                    } },
                    { "begincodespacerange", p =>
                    {
                        p.begincodespacerange();
                        p.m_Stack.Clear();
                    } },
                    { "beginbfchar", p =>
                    {
                        p.beginbfchar();
                        p.m_Stack.Clear();
                    } },
                    { "beginbfrange", p =>
                    {
                        p.beginbfrange();
                        p.m_Stack.Clear();
                    } },
                    { "begincidchar", p =>
                    {
                        p.begincidchar();
                        p.m_Stack.Clear();
                    } },
                    { "begincidrange", p =>
                    {
                        p.begincidrange();
                        p.m_Stack.Clear();
                    } },
                    { "beginnotdefchar", p =>
                    {
                        p.beginnotdefchar();
                        p.m_Stack.Clear();
                    } },
                    { "beginnotdefrange", p =>
                    {
                        p.beginnotdefrange();
                        p.m_Stack.Clear();
                    } }
                };
            }

            /// <summary>
            /// Stops on a null token, meaning the input is exhausted, or on endcmap.
            /// </summary>
            private void ReadStream(Stream stream)
            {
                m_Reader = new AdobeStreamReader(stream);
                while (true)
                {
                    object token = m_Reader.Read();
                    if (token == null)
                        break;
                    string name = token as string;
                    if (name != null)
                    {
                        if (name == "endcmap")
                            break;
                        if (Operators.TryGetValue(name, out OperatorDelegate parser))
                        {
                            parser(this);
                            continue;
                        }
                    }
                    m_Stack.Push(token);
                }
                // The lookups that break early depend on these lists being in ascending order.
                for (int i = 0; i < m_CMap.m_codeSpaceRanges.Length; i++)
                    m_CMap.m_codeSpaceRanges[i].Sort();
                m_CMap.m_bfrangeMapping.Sort();
            }

            /// <summary>
            /// Runs before the stream is parsed, so these dictionary values take precedence,
            /// because def only fills fields that are still unset. /CIDSystemInfo may be an inline
            /// dictionary or an object. A non-string /UseCMap throws, and Read then returns null.
            /// </summary>
            private void ReadPdfDict(PdfObject pdfObject)
            {
                Dictionary<string, object> v = pdfObject.Dictionary;
                if (v == null)
                    return;
                object v2;
                if (v.TryGetValue("/CMapName", out v2))
                    m_CMap.CMapName = (string)v2;
                if (v.TryGetValue("/CIDSystemInfo", out v2))
                {
                    Dictionary<string, object> dict = v2 as Dictionary<string, object>;
                    if (dict == null && v2 is PdfObject v3)
                        dict = v3.Dictionary;
                    if (dict != null)
                    {
                        m_CMap.CIDSystemInfo = new CIDSystemInfo();
                        m_CMap.CIDSystemInfo.Init(dict);
                    }
                }
                if (v.TryGetValue("/WMode", out v2))
                    m_CMap.WMode = Util.ParseInt(v2);
                if (v.TryGetValue("/UseCMap", out v2))
                {
                    if (v2 is string s)
                        m_CMap.BaseCMap = GetStandardCMap(s);
                    else
                        throw new Exception("Base CMap specified not as string.");
                }
            }

            /// <summary>
            /// Each field is set only if it is still empty, so the first source wins; a value of
            /// the wrong type makes the cast throw and ends the whole parse.
            /// </summary>
            protected virtual void def(string name, object value)
            {
                switch (name)
                {
                    case "/CMapName":
                        string cMapName = (string)value;
                        if (m_CMap.CMapName == null)
                            m_CMap.CMapName = cMapName;
                        break;
                    case "/CIDSystemInfo":
                        CIDSystemInfo cidSystemInfo = new CIDSystemInfo();
                        cidSystemInfo.Init((Dictionary<string, object>)value);
                        if (m_CMap.CIDSystemInfo == null)
                            m_CMap.CIDSystemInfo = cidSystemInfo;
                        break;
                    case "/WMode":
                        int wMode = Util.ParseInt(value);
                        if (!m_CMap.WMode.HasValue)
                            m_CMap.WMode = wMode;
                        break;
                    case "/UseCMap":
                        if (m_CMap.BaseCMap == null)
                        {
                            string baseCMapName = (string)value;
                            m_CMap.BaseCMap = GetStandardCMap(baseCMapName);
                        }
                        break;
                }
            }

            /// <summary>
            /// Reads start/end byte-string pairs until endcodespacerange; the length of the start
            /// bytes decides which slot the range goes into.
            /// </summary>
            protected virtual void begincodespacerange()
            {
                while (true)
                {
                    object token = m_Reader.Read();
                    if ((token is string s) && s == "endcodespacerange")
                        break;
                    byte[] start = (byte[])token;
                    byte[] end = (byte[])m_Reader.Read();
                    m_CMap.m_codeSpaceRanges[start.Length - 1].Add(new codespacerange(start, end));
                }
            }

            /// <summary>
            /// Reads code/text pairs; a later entry for the same code replaces the earlier one.
            /// </summary>
            protected virtual void beginbfchar()
            {
                while (true)
                {
                    object token = m_Reader.Read();
                    if ((token is string s1) && s1 == "endbfchar")
                        break;
                    uint code = Util.ReadUInt((byte[])token);
                    string value = new string(Util.ReadUTF16((byte[])m_Reader.Read()));
                    m_CMap.m_bfcharMapping[code] = value;
                }
            }

            /// <summary>
            /// Each entry is start, end, then either one string or an array. An array gives one
            /// single-code entry per code, so &lt;01&gt; &lt;03&gt; [&lt;0041&gt; &lt;0042&gt;
            /// &lt;0043&gt;] maps codes 1 to 3 to "A", "B", "C". These go in with Add, so a code
            /// already mapped throws and Read returns null. A string becomes one sorted range.
            /// </summary>
            protected virtual void beginbfrange()
            {
                while (true)
                {
                    object token;
                    token = m_Reader.Read();
                    if ((token is string s) && s == "endbfrange")
                        break;
                    uint start = Util.ReadUInt((byte[])token);
                    uint end = Util.ReadUInt((byte[])m_Reader.Read());
                    token = m_Reader.Read();
                    if (token is List<object> l)
                    {
                        for (uint value = start; value <= end; value++)
                            m_CMap.m_bfcharMapping.Add(value, new string(Util.ReadUTF16((byte[])l[(int)(value - start)])));
                    }
                    else
                    {
                        m_CMap.m_bfrangeMapping.Add(new bfrange
                        {
                            Start = start,
                            End = end,
                            Unicode = Util.ReadUTF16((byte[])token),
                        });
                    }
                }
            }

            /// <summary>
            /// Same layout as bfrange, with numbers in place of strings: an array spreads its CIDs
            /// one per code, a single number starts a consecutive range, and a duplicate code
            /// throws.
            /// </summary>
            protected virtual void begincidrange()
            {
                while (true)
                {
                    object token;
                    token = m_Reader.Read();
                    if ((token is string s) && s == "endcidrange")
                        break;
                    uint start = Util.ReadUInt((byte[])token);
                    uint end = Util.ReadUInt((byte[])m_Reader.Read());
                    token = m_Reader.Read();
                    if (token is List<object> l)
                    {
                        for (uint value = start; value <= end; value++)
                            m_CMap._cidcharMapping.Add(value, (uint)Util.ParseInt(l[(int)(value - start)]));
                    }
                    else
                    {
                        m_CMap._cidrangeMapping.Add(new cidrange
                        {
                            Start = start,
                            End = end,
                            StartCID = (uint)Util.ParseInt(token),
                        });
                    }
                }
            }

            /// <summary>
            /// Reads code/CID pairs; Add throws on a repeated code, which ends the parse.
            /// </summary>
            protected virtual void begincidchar()
            {
                while (true)
                {
                    object token = m_Reader.Read();
                    if ((token is string s1) && s1 == "endcidchar")
                        break;
                    uint code = Util.ReadUInt((byte[])token);
                    uint cid = (uint)Util.ParseInt(m_Reader.Read());
                    m_CMap._cidcharMapping.Add(code, cid);
                }
            }

            /// <summary>
            /// Same as begincidchar, but fills the notdef map that TryGetNotDefCID uses.
            /// </summary>
            protected virtual void beginnotdefchar()
            {
                while (true)
                {
                    object token = m_Reader.Read();
                    if ((token is string s1) && s1 == "endnotdefchar")
                        break;
                    uint code = Util.ReadUInt((byte[])token);
                    uint cid = (uint)Util.ParseInt(m_Reader.Read());
                    m_CMap._notdefcharMapping.Add(code, cid);
                }
            }

            /// <summary>
            /// The array form gives a separate CID to each code; the scalar form stores a range
            /// whose codes all map to one CID.
            /// </summary>
            protected virtual void beginnotdefrange()
            {
                while (true)
                {
                    object token;
                    token = m_Reader.Read();
                    if ((token is string s) && s == "endnotdefrange")
                        break;
                    uint start = Util.ReadUInt((byte[])token);
                    uint end = Util.ReadUInt((byte[])m_Reader.Read());
                    token = m_Reader.Read();
                    if (token is List<object> l)
                    {
                        for (uint value = start; value <= end; value++)
                            m_CMap._notdefcharMapping.Add(value, (uint)Util.ParseInt(l[(int)(value - start)]));
                    }
                    else
                    {
                        m_CMap._notdefrangeMapping.Add(new cidrange
                        {
                            Start = start,
                            End = end,
                            StartCID = (uint)Util.ParseInt(token),
                        });
                    }
                }
            }

            /// <summary>
            /// The dictionary is read before the stream data. If the stream is empty the result is
            /// null even though the dictionary was parsed, and any exception also yields null.
            /// </summary>
            public virtual AdobeCMap Read(PdfObject pdfObject)
            {
                m_CMap = new AdobeCMap();
                try
                {
                    ReadPdfDict(pdfObject);
                    byte[] b = pdfObject.GetStreamData();
                    if (b == null || b.Length == 0)
                        return null;
                    using (MemoryStream stream = new MemoryStream(b))
                    {
                        ReadStream(stream);
                    }
                    return m_CMap;
                }
                catch
                {
                    return null;
                }
            }

            /// <summary>
            /// Parses a bare CMap program with no PDF dictionary; any exception yields null.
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
    }
}
