/*
 * Represents CMaps and decodes byte strings shown with them into codes, CIDs and text. CMapParser
 * reads tokens from a stream, pushing operands and running a handler for each keyword. The
 * handlers fill the result's codespace ranges, bf mappings to text, CID mappings and notdef
 * mappings, and the ranges are sorted once the stream ends. TryDecode splits bytes into codes by
 * codespace length with TryReadCode, then turns each code into text with TryGetUnicode. The
 * standard CMaps are listed from embedded assembly resources when the type initializes, then
 * parsed on first request and cached.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Text;

internal class CidSystemInfo
{
    public string Registry;

    public string Ordering;
    public int Supplement;

    /// <summary>
    /// Only keys that are present overwrite a field, so absent keys keep earlier values (null or 0
    /// on a fresh object).
    /// </summary>
    public void Load(Dictionary<string, object> attributes)
    {
        object v;
        if (attributes.TryGetValue("/Registry", out v))
            Registry = ObjectConverter.ToText(v);
        if (attributes.TryGetValue("/Ordering", out v))
            Ordering = ObjectConverter.ToText(v);
        if (attributes.TryGetValue("/Supplement", out v))
            Supplement = ObjectConverter.AsInt(v);
    }

    public override bool Equals(object obj)
    {
        var si = obj as CidSystemInfo;
        if (si == null)
            return false;

        // C# string equality is ordinal and treats two nulls as equal, so two infos with no
        // registry match.
        return Registry == si.Registry && Ordering == si.Ordering && Supplement == si.Supplement;
    }

    public override int GetHashCode()
    {
        // Null strings are skipped in the XOR. Infos that are equal under Equals have the same
        // three fields, so they hash alike.
        int n = Supplement;
        if (Registry != null)
            n ^= Registry.GetHashCode();
        if (Ordering != null)
            n ^= Ordering.GetHashCode();
        return n;
    }
}

internal class CMap
{
    public CidSystemInfo SystemInfo;

    public string CMapName;

    /// <summary>
    /// Null means no mode has been set. ApplyOperator assigns it only while it is still null, so
    /// the first value seen is kept.
    /// </summary>
    public int? WMode;

    /// <summary>
    /// Set from /UseCMap through GetStandard, so it is null when the name is not an embedded
    /// standard CMap.
    /// </summary>
    public CMap BaseCMap;

    /// <summary>
    /// Pairs an embedded resource name with its parsed CMap, which GetStandard fills on first use.
    /// </summary>
    class CMapReference
    {
        public string ResourceName;
        public CMap Cached;
    }

    /// <summary>
    /// Maps a code span to consecutive CIDs from StartCid. It is used for both cidranges and
    /// notdefranges.
    /// </summary>
    class CidRange : System.IComparable<CidRange>
    {
        public uint StartCode;
        public uint EndCode;
        public uint StartCid;

        int System.IComparable<CidRange>.CompareTo(CidRange other)
        {
            return System.Math.Sign((long)StartCode - (long)EndCode);
        }
    }

    /// <summary>
    /// Chars is the text for StartCode; TryGetUnicode offsets its last char for later codes in the
    /// span.
    /// </summary>
    protected class UnicodeRange : System.IComparable<UnicodeRange>
    {
        public uint StartCode;
        public uint EndCode;
        public char[] Chars;

        int System.IComparable<UnicodeRange>.CompareTo(UnicodeRange other)
        {
            return System.Math.Sign((long)StartCode - (long)other.StartCode);
        }
    }

    /// <summary>
    /// Low and High are code values. The byte-array constructor converts each byte string with
    /// ToCode.
    /// </summary>
    protected class CodespaceRange : System.IComparable<CodespaceRange>
    {
        public uint Low;
        public uint High;

        public CodespaceRange(uint v1, uint v2)
        {
            Low = v1;
            High = v2;
        }

        public CodespaceRange(byte[] low, byte[] high)
        {
            Low = ObjectConverter.ToCode(low);
            High = ObjectConverter.ToCode(high);
        }

        int System.IComparable<CodespaceRange>.CompareTo(CodespaceRange other)
        {
            return System.Math.Sign((long)Low - (long)other.Low);
        }
    }

    protected class CMapParser
    {
        /// <summary>
        /// The keyword-to-handler table is built once and shared by every parser instance.
        /// </summary>
        static readonly Dictionary<string, CMapParser.CommandHandler> Commands;

        static CMapParser()
        {
            Commands = new Dictionary<string, CommandHandler>();
            Commands.Add("def", (parser) =>
            {
                // "def" pops the value first and then the key beneath it, and applies the pair
                // only when the key is a non-empty string.
                if (parser.Operands.Count >= 2)
                {
                    var value = parser.Operands.Pop();
                    var s = parser.Operands.Pop() as string;
                    if (!string.IsNullOrEmpty(s))
                    {
                        parser.ApplyOperator(s, value);
                    }
                }
                // The stack is cleared whether or not the def applied, so leftover operands do not
                // reach the next command.
                parser.Operands.Clear();
            });
            // Each begin handler reads its own tokens up to the matching end keyword. The clear
            // then drops the entry count that preceded the begin keyword.
            Commands.Add("begincodespacerange", (parser) => { parser.ReadCodespaceRange(); parser.Operands.Clear(); });
            Commands.Add("beginbfchar", (parser) => { parser.ReadBfChar(); parser.Operands.Clear(); });
            Commands.Add("beginbfrange", (parser) => { parser.ReadBfRange(); parser.Operands.Clear(); });
            Commands.Add("begincidchar", (parser) => { parser.ReadCidChar(); parser.Operands.Clear(); });
            Commands.Add("begincidrange", (parser) => { parser.ReadCidRange(); parser.Operands.Clear(); });
            Commands.Add("beginnotdefchar", (parser) => { parser.ReadNotdefChar(); parser.Operands.Clear(); });
            Commands.Add("beginnotdefrange", (parser) => { parser.ReadNotdefRange(); parser.Operands.Clear(); });
        }

        protected System.Collections.Generic.Stack<object> Operands = new System.Collections.Generic.Stack<object>();
        protected Tokenizer Lexer;
        protected CMap Result;
        /// <summary>
        /// Parsing stops at the end of tokens (null) or at "endcmap". A string that names a command
        /// runs its handler; every other token, including unknown keywords, is pushed as an
        /// operand.
        /// </summary>
        private void ParseStream(System.IO.Stream s)
        {
            Lexer = new Tokenizer(s);

            while (true)
            {
                var token = Lexer.m();
                if (token == null)
                    break;

                var o = token as string;
                if (o != null)
                {
                    if (o == "endcmap")
                        break;

                    CMapParser.CommandHandler handler;
                    if (Commands.TryGetValue(o, out handler))
                    {
                        handler(this);
                        continue;
                    }
                }
                Operands.Push(token);
            }

            // Each codespace list is sorted by Low so IsInRanges can stop early. UnicodeRanges are
            // sorted by StartCode for the same early exit in TryGetUnicode.
            for (int i = 0; i < Result.CodespaceRanges.Length; i++)
                Result.CodespaceRanges[i].Sort();
            Result.UnicodeRanges.Sort();
        }

        /// <summary>
        /// Runs before the body is parsed. Because ApplyOperator fills only unset fields, values
        /// from the stream dictionary win over the same keys defined inside the body.
        /// </summary>
        private void ReadAttributes(PdfObject obj)
        {
            var attributes = obj.Entries;
            if (attributes == null)
                return;

            object v;
            if (attributes.TryGetValue("/CMapName", out v))
                Result.CMapName = (string)v;

            if (attributes.TryGetValue("/CIDSystemInfo", out v))
            {
                var systemInfo = v as Dictionary<string, object>;
                if (systemInfo == null)
                {
                    var infoObject = v as PdfObject;
                    if (infoObject != null)
                        systemInfo = infoObject.Entries;
                }

                if (systemInfo != null)
                {
                    Result.SystemInfo = new CidSystemInfo();
                    Result.SystemInfo.Load(systemInfo);
                }
            }

            if (attributes.TryGetValue("/WMode", out v))
            {
                Result.WMode = ObjectConverter.AsInt(v);
            }

            if (attributes.TryGetValue("/UseCMap", out v))
            {
                // A /UseCMap that is not a name throws here, and ParseObject turns that into a
                // null result.
                if (v is string)
                    Result.BaseCMap = CMap.GetStandard((string)v);
                else
                    throw new System.Exception("Base CMap specified not as string.");
            }
        }

        /// <summary>
        /// Names outside these four cases are ignored. A value of the wrong type throws on its cast
        /// and makes the parse return null.
        /// </summary>
        protected virtual void ApplyOperator(string name, object value)
        {
            switch (name)
            {
                case "/CMapName":
                    {
                        string s = (string)value;
                        if (Result.CMapName == null)
                            Result.CMapName = s;
                        break;
                    }

                case "/CIDSystemInfo":
                    {
                        CidSystemInfo si = new CidSystemInfo();
                        si.Load((Dictionary<string, object>)value);
                        if (Result.SystemInfo == null)
                            Result.SystemInfo = si;
                        break;
                    }

                case "/WMode":
                    {
                        int n = ObjectConverter.AsInt(value);
                        if (Result.WMode == null)
                            Result.WMode = n;
                        break;
                    }

                case "/UseCMap":
                    {
                        if (Result.BaseCMap == null)
                        {
                            string s = (string)value;
                            Result.BaseCMap = CMap.GetStandard(s);
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Reads low/high byte-string pairs until "endcodespacerange". The list is chosen by byte
        /// length: one-byte strings go to index 0 and two-byte strings to index 1. A length of 0 or
        /// above 4 throws, and the parse returns null.
        /// </summary>
        protected virtual void ReadCodespaceRange()
        {
            while (true)
            {
                var o = Lexer.m();
                if ((o is string) && (string)o == "endcodespacerange")
                    break;
                byte[] low = (byte[])o;
                byte[] high = (byte[])Lexer.m();

                Result.CodespaceRanges[low.Length - 1].Add(new CodespaceRange(low, high));
            }
        }

        /// <summary>
        /// Maps one code to one text string. The indexer is used, so a repeated code keeps the last
        /// text.
        /// </summary>
        protected virtual void ReadBfChar()
        {
            while (true)
            {
                var codeToken = Lexer.m();
                if ((codeToken is string) && (string)codeToken == "endbfchar")
                    break;

                var u = ObjectConverter.ToCode((byte[])codeToken);
                var textToken = Lexer.m();

                var s = new string(ObjectConverter.ToChars((byte[])textToken));
                Result.CharMap[u] = s;
            }
        }

        /// <summary>
        /// With an array destination, code low+k gets list[k] as its own string, and Add throws if
        /// that code is already mapped. Otherwise the span becomes a UnicodeRange that
        /// TryGetUnicode resolves by offset.
        /// </summary>
        protected virtual void ReadBfRange()
        {
            while (true)
            {
                var o = Lexer.m();
                if ((o is string) && (string)o == "endbfrange")
                    break;

                uint low = ObjectConverter.ToCode((byte[])o);
                uint high = ObjectConverter.ToCode((byte[])Lexer.m());

                o = Lexer.m();
                if (o is System.Collections.Generic.List<object>)
                {
                    var list = (System.Collections.Generic.List<object>)o;
                    for (uint code = low; code <= high; code++)
                        Result.CharMap.Add(code, new string(ObjectConverter.ToChars((byte[])list[(int)(code - low)])));
                }
                else
                    Result.UnicodeRanges.Add(new UnicodeRange() { StartCode = low, EndCode = high, Chars = ObjectConverter.ToChars((byte[])o) });
            }
        }

        /// <summary>
        /// An array destination gives each code its own CID through cidByCode. A number gives the
        /// first CID of the span, so for example low 0x8140 with CID 633 makes code 0x8141 resolve
        /// to 634.
        /// </summary>
        protected virtual void ReadCidRange()
        {
            while (true)
            {
                var o = Lexer.m();
                if ((o is string) && (string)o == "endcidrange")
                    break;

                uint low = ObjectConverter.ToCode((byte[])o);
                uint high = ObjectConverter.ToCode((byte[])Lexer.m());

                o = Lexer.m();
                if (o is System.Collections.Generic.List<object>)
                {
                    var list = (System.Collections.Generic.List<object>)o;
                    for (uint code = low; code <= high; code++)
                        Result.cidByCode.Add(code, (uint)ObjectConverter.AsInt(list[(int)(code - low)]));
                }
                else
                    Result.cidRanges.Add(new CidRange() { StartCode = low, EndCode = high, StartCid = (uint)ObjectConverter.AsInt(o) });
            }
        }

        /// <summary>
        /// Each pair maps a single code to a CID. Add throws on a code that is already present.
        /// </summary>
        protected virtual void ReadCidChar()
        {
            while (true)
            {
                var o = Lexer.m();
                if ((o is string) && (string)o == "endcidchar")
                    break;

                uint code = ObjectConverter.ToCode((byte[])o);
                uint cid = (uint)ObjectConverter.AsInt(Lexer.m());

                Result.cidByCode.Add(code, cid);
            }
        }

        protected virtual void ReadNotdefChar()
        {
            while (true)
            {
                var o = Lexer.m();
                if ((o is string) && (string)o == "endnotdefchar")
                    break;

                uint code = ObjectConverter.ToCode((byte[])o);
                uint cid = (uint)ObjectConverter.AsInt(Lexer.m());

                Result.notdefByCode.Add(code, cid);
            }
        }

        /// <summary>
        /// Uses the same shapes as ReadCidRange but stores into the notdef tables.
        /// </summary>
        protected virtual void ReadNotdefRange()
        {
            while (true)
            {
                var o = Lexer.m();
                if ((o is string) && (string)o == "endnotdefrange")
                    break;

                uint low = ObjectConverter.ToCode((byte[])o);
                uint high = ObjectConverter.ToCode((byte[])Lexer.m());

                o = Lexer.m();
                if (o is System.Collections.Generic.List<object>)
                {
                    var list = (System.Collections.Generic.List<object>)o;
                    for (uint code = low; code <= high; code++)
                        Result.notdefByCode.Add(code, (uint)ObjectConverter.AsInt(list[(int)(code - low)]));
                }
                else
                    Result.notdefRanges.Add(new CidRange() { StartCode = low, EndCode = high, StartCid = (uint)ObjectConverter.AsInt(o) });
            }
        }

        protected delegate void CommandHandler(CMapParser parser);

        /// <summary>
        /// Result is replaced on each call, so a parser can be reused. Any exception, or a stream
        /// body that is null or empty, yields null.
        /// </summary>
        public virtual CMap ParseObject(PdfObject obj)
        {
            Result = new CMap();

            try
            {
                ReadAttributes(obj);

                var raw = obj.GetDecodedBytes();
                if (raw == null || raw.Length == 0)
                    return null;

                using (var m = new System.IO.MemoryStream(raw))
                    ParseStream(m);

                return Result;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Unlike ParseObject, this reads no stream dictionary, so only "def" operators inside the
        /// body set the name, system info, mode and base CMap.
        /// </summary>
        public virtual CMap ParseTokens(System.IO.Stream s)
        {
            Result = new CMap();

            try
            {
                ParseStream(s);

                return Result;
            }
            catch
            {
                return null;
            }
        }
    }

    /// <summary>
    /// Embedded resources whose names contain this text are treated as standard CMaps.
    /// </summary>
    private const string StandardResourcePrefix = ".Font.CMap.Standard.";

    static readonly Dictionary<string, CMapReference> StandardCMaps;

    /// <summary>
    /// The key is "/" plus the text after the prefix, minus its last four characters. For example,
    /// a resource "A.Font.CMap.Standard.Foo.xyz" is registered as "/Foo".
    /// </summary>
    static CMap()
    {
        StandardCMaps = new Dictionary<string, CMapReference>();

        foreach (string name in typeof(PdfDocument).Assembly.GetManifestResourceNames())
        {
            int i = name.IndexOf(StandardResourcePrefix);
            if (i >= 0)
            {
                string n = '/' + name.Substring(i + StandardResourcePrefix.Length, name.Length - i - StandardResourcePrefix.Length - 4);
                StandardCMaps.Add(n, new CMapReference() { ResourceName = name });
            }
        }
    }

    /// <summary>
    /// One list for each code length from 1 to 4 bytes; a code length n uses index n - 1.
    /// </summary>
    protected List<CodespaceRange>[] CodespaceRanges = new[]
    {
        new List<CodespaceRange>(),
        new List<CodespaceRange>(),
        new List<CodespaceRange>(),
        new List<CodespaceRange>()
    };

    /// <summary>
    /// Relies on the list being sorted by Low, so it stops at the first range starting above the
    /// code.
    /// </summary>
    private bool IsInRanges(List<CodespaceRange> ranges, uint code)
    {
        foreach (var v in ranges)
        {
            if (code < v.Low)
                break;
            else if (code <= v.High)
                return true;
        }
        return false;
    }

    protected Dictionary<uint, string> CharMap = new Dictionary<uint, string>();
    /// <summary>
    /// Tries code lengths from shortest to longest, skipping lengths that have no ranges. It
    /// returns the first length whose code lies in a range of that length, and advances position by
    /// that length. It gives up without moving position if too few bytes remain for a length that
    /// has ranges, or if no length matches.
    /// </summary>
    public bool TryReadCode(byte[] data, ref int position, out uint code)
    {
        code = 0;
        for (int i = 0; i < CodespaceRanges.Length; i++)
        {
            if (CodespaceRanges[i].Count > 0)
            {
                if (data.Length - position < i + 1)
                    return false;

                code = ObjectConverter.ToCode(data, position, i + 1);
                if (IsInRanges(CodespaceRanges[i], code))
                {
                    position += i + 1;
                    return true;
                }
            }
        }
        return false;
    }

    protected List<UnicodeRange> UnicodeRanges = new List<UnicodeRange>();

    /// <summary>
    /// Looks up the code in the bfchar map first, then in the bf ranges, and finally falls back to
    /// the CID itself as a single char. For example, for a range starting at 0x10 with text "X",
    /// code 0x12 yields "X" with its last char raised by 2.
    /// </summary>
    public bool TryGetUnicode(uint code, out string text)
    {
        if (CharMap.TryGetValue(code, out text))
            return true;

        foreach (var v in UnicodeRanges)
        {
            if (code < v.StartCode)
                break;
            if (code <= v.EndCode)
            {
                // The clone keeps the stored Chars unchanged when the last char is offset.
                var chars = (char[])v.Chars.Clone();
                chars[chars.Length - 1] += (char)(code - v.StartCode);
                text = new string(chars);
                return true;
            }
        }

        uint tt;
        if (TryGetCid(code, out tt))
        {
            // The cast keeps only the low 16 bits of the CID.
            text = new string(new char[] { (char)tt });
            return true;
        }

        text = null;
        return false;
    }

    /// <summary>
    /// Codes with no text become "?". The result is true only when every byte was consumed;
    /// decoding stops at the first bytes that fit no codespace, and the result is then null and
    /// false. Empty data decodes to "".
    /// </summary>
    public bool TryDecode(byte[] data, out string text)
    {
        var r = new StringBuilder();
        int p = 0;
        uint acode = 0;

        while (TryReadCode(data, ref p, out acode))
        {
            string t;
            if (TryGetUnicode(acode, out t))
                r.Append(t);
            else
                r.Append("?");
        }

        if (p >= data.Length)
        {
            text = r.ToString();
            return true;
        }

        text = null;
        return false;
    }

    /// <summary>
    /// True only for CMaps obtained through GetStandard.
    /// </summary>
    public bool IsStandard
    {
        get
        {
            return isStandard;
        }
    }

    private Dictionary<uint, uint> cidByCode = new Dictionary<uint, uint>();
    private List<CidRange> cidRanges = new List<CidRange>();

    /// <summary>
    /// Checks single-code entries first, then scans every range without assuming an order. For
    /// example, a range 0x8140..0x817E starting at CID 633 gives code 0x8145 the CID 633 + 5 = 638.
    /// </summary>
    public bool TryGetCid(uint code, out uint cid)
    {
        if (cidByCode.TryGetValue(code, out cid))
            return true;

        foreach (var v in cidRanges)
        {
            if (code >= v.StartCode && code <= v.EndCode)
            {
                cid = v.StartCid + (code - v.StartCode);
                return true;
            }
        }

        cid = 0;
        return false;
    }

    private Dictionary<uint, uint> notdefByCode = new Dictionary<uint, uint>();
    private List<CidRange> notdefRanges = new List<CidRange>();

    /// <summary>
    /// Unlike TryGetCid, every code in a notdef range maps to the same StartCid. The scan stops at
    /// the first range starting above the code.
    /// </summary>
    public bool TryGetNotdefCid(uint code, out uint cid)
    {
        if (notdefByCode.TryGetValue(code, out cid))
            return true;

        foreach (var v in notdefRanges)
        {
            if (code < v.StartCode)
                break;
            else if (code <= v.EndCode)
            {
                cid = v.StartCid;
                return true;
            }
        }

        cid = 0;
        return false;
    }

    bool isStandard;

    /// <summary>
    /// Uses a fresh parser per call and returns null if parsing fails.
    /// </summary>
    public static CMap Parse(PdfObject stream)
    {
        var loader = new CMapParser();
        return loader.ParseObject(stream);
    }

    public static CMap LoadResource(string resourceName)
    {
        var loader = new CMapParser();
        using (var stream = typeof(PdfDocument).Assembly.GetManifestResourceStream(resourceName))
            return loader.ParseTokens(stream);
    }

    /// <summary>
    /// Returns null for names that have no embedded resource. Otherwise the CMap is parsed on the
    /// first request, marked standard, and the same instance is returned afterwards.
    /// </summary>
    public static CMap GetStandard(string name)
    {
        CMapReference prefCMap;
        if (!StandardCMaps.TryGetValue(name, out prefCMap))
            return null;

        if (prefCMap.Cached == null)
        {
            prefCMap.Cached = CMap.LoadResource(prefCMap.ResourceName);
            prefCMap.Cached.isStandard = true;
        }
        return prefCMap.Cached;
    }
}
