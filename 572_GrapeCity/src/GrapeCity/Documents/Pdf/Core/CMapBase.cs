// The PDF fonts' CMaps: a Type 0 font's Encoding (character codes to CIDs, the writing mode) and any font's
// ToUnicode map (character codes to text), as Font, FontType0, FontSimple and UnknownCMap use them. A CMap is
// given by name (the predefined Identity-H and Identity-V; other names the library ships no data for stand as
// UnknownCMap) or as a stream holding a CMap program (code space ranges, cidchar/cidrange, bfchar/bfrange,
// usecmap, /WMode, /CIDSystemInfo), read here. Written from their callers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using GrapeCity.Documents.Pdf.Parser;
using GrapeCity.Documents.Pdf.Spec;
using GrapeCity.Documents.Pdf.Writer;

namespace GrapeCity.Documents.Pdf.Text.CMap
{
    /// <summary>
    /// The character collection a CMap or a CIDFont names: registry, ordering and supplement.
    /// </summary>
    internal class CIDSystemInfo
    {
        public string Registry { get; set; }
        public string Ordering { get; set; }
        public int Supplement { get; set; }

        internal static CIDSystemInfo Read(IPdfDictHolder pdh)
        {
            return new CIDSystemInfo
            {
                Registry = pdh.GetString("Registry", null),
                Ordering = pdh.GetString("Ordering", null),
                Supplement = pdh.GetInt("Supplement", 0),
            };
        }
    }

    /// <summary>
    /// A CMap: the code space (how many bytes each character code takes), the code to CID mappings, the code to
    /// Unicode mappings, the writing mode and the CMap it uses as its base.
    /// </summary>
    internal abstract class CMapBase : IPdfIndirectSerializableObject
    {
        private struct CodeSpaceRange
        {
            public int Length;
            public uint Low, High;
        }

        private struct CodeRange
        {
            public uint Low, High, First;
        }

        private readonly List<CodeSpaceRange> _codeSpace = new List<CodeSpaceRange>();
        private readonly Dictionary<uint, uint> _cidChars = new Dictionary<uint, uint>();
        private readonly List<CodeRange> _cidRanges = new List<CodeRange>();
        private readonly Dictionary<uint, string> _unicode = new Dictionary<uint, string>();
        private PdfObjID _oldObjID;

        public string Name { get; protected set; }

        /// <summary>
        /// 0 horizontal, 1 vertical; null when the CMap does not say.
        /// </summary>
        public int? WMode { get; protected set; }

        public CIDSystemInfo CIDSystemInfo { get; protected set; }

        /// <summary>
        /// The CMap named by usecmap, whose mappings apply where this one has none.
        /// </summary>
        public CMapBase UseCMap { get; protected set; }

        /// <summary>
        /// Identity CMaps map each two-byte code to the CID of the same value.
        /// </summary>
        protected virtual bool IsIdentity => false;

        protected void AddCodeSpaceRange(int length, uint low, uint high)
        {
            _codeSpace.Add(new CodeSpaceRange { Length = length, Low = low, High = high });
        }

        protected void AddCIDChar(uint code, uint cid) => _cidChars[code] = cid;

        protected void AddCIDRange(uint low, uint high, uint first)
        {
            _cidRanges.Add(new CodeRange { Low = low, High = high, First = first });
        }

        protected void AddUnicode(uint code, string text) => _unicode[code] = text;

        /// <summary>
        /// Reads one character code from a string at p, its length given by the code space ranges (the shortest
        /// range of matching length that holds the code). A code that no range holds takes as many bytes as the
        /// shortest range (one byte when there are none). False when the string has no more bytes.
        /// </summary>
        public bool ReadPdfCode(PdfString str, ref int p, out uint code)
        {
            code = 0;
            if (str == null || p >= str.Count)
                return false;
            var ranges = GetCodeSpace();
            if (ranges.Count == 0)
            {
                code = str[p++];
                return true;
            }
            int minLength = int.MaxValue;
            uint value = 0;
            for (int n = 1; n <= 4 && p + n <= str.Count; n++)
            {
                value = (value << 8) | str[p + n - 1];
                foreach (var r in ranges)
                {
                    minLength = Math.Min(minLength, r.Length);
                    if (r.Length == n && value >= r.Low && value <= r.High)
                    {
                        code = value;
                        p += n;
                        return true;
                    }
                }
            }
            if (minLength == int.MaxValue)
                minLength = 1;
            int len = Math.Min(minLength, str.Count - p);
            for (int i = 0; i < len; i++)
                code = (code << 8) | str[p + i];
            p += len;
            return true;
        }

        private List<CodeSpaceRange> GetCodeSpace()
        {
            if (_codeSpace.Count == 0 && UseCMap != null)
                return UseCMap.GetCodeSpace();
            return _codeSpace;
        }

        public bool TryGetCID(uint code, out uint cid)
        {
            if (_cidChars.TryGetValue(code, out cid))
                return true;
            foreach (var r in _cidRanges)
            {
                if (code >= r.Low && code <= r.High)
                {
                    cid = r.First + (code - r.Low);
                    return true;
                }
            }
            if (IsIdentity)
            {
                cid = code;
                return true;
            }
            if (UseCMap != null)
                return UseCMap.TryGetCID(code, out cid);
            cid = 0;
            return false;
        }

        public bool TryGetUnicode(uint code, out string unicode)
        {
            if (_unicode.TryGetValue(code, out unicode))
                return true;
            if (UseCMap != null)
                return UseCMap.TryGetUnicode(code, out unicode);
            unicode = null;
            return false;
        }

        PdfObjID IPdfIndirectSerializableObject.OldObjID
        {
            get => _oldObjID;
            set => _oldObjID = value;
        }

        void IPdfIndirectSerializableObject.Loaded(GcPdfDocument doc)
        {
        }

        /// <summary>
        /// A CMap entry of a font: a name (a predefined CMap) or a stream with a CMap program.
        /// </summary>
        internal class Parser : PdfObjParser<CMapBase, object>
        {
            public static readonly Parser Instance = new Parser();

            protected override bool TryParse(PdfParser parser, object value, out CMapBase obj)
            {
                obj = null;
                if (value is string name)
                {
                    obj = CMap.GetPredefinedCMap(name) ?? new UnknownCMap(name);
                    return true;
                }
                if (value is PdfStreamObject so)
                {
                    var cmap = new CMap();
                    if (so.Value.TryGetName("CMapName", out var cmapName, false))
                        cmap.Name = cmapName;
                    if (so.Value.TryGetDict("CIDSystemInfo", out var csi, false))
                        cmap.CIDSystemInfo = CIDSystemInfo.Read(csi);
                    if (so.Value.TryGetInt("WMode", out var wmode))
                        cmap.WMode = wmode;
                    if (so.Value.TryGetValue("UseCMap", out object use))
                        cmap.UseCMap = Instance.Parse<CMapBase>(parser, use);
                    using (var stream = so.GetStream())
                        cmap.Load(stream, parser);
                    obj = cmap;
                    return true;
                }
                return false;
            }
        }
    }

    /// <summary>
    /// A CMap read from a CMap program, or one of the predefined CMaps.
    /// </summary>
    internal class CMap : CMapBase
    {
        private bool _identity;

        protected override bool IsIdentity => _identity;

        /// <summary>
        /// The predefined CMaps that need no data: Identity-H and Identity-V (two-byte codes, CID = code).
        /// Others (the CJK encodings and the -UCS2 maps) are not shipped with the library: null.
        /// </summary>
        public static CMapBase GetPredefinedCMap(string name)
        {
            if (name != "Identity-H" && name != "Identity-V")
                return null;
            var cmap = new CMap
            {
                Name = name,
                WMode = name == "Identity-V" ? 1 : 0,
                CIDSystemInfo = new CIDSystemInfo { Registry = "Adobe", Ordering = "Identity" },
                _identity = true,
            };
            cmap.AddCodeSpaceRange(2, 0, 0xffff);
            return cmap;
        }

        /// <summary>
        /// Reads the program's operators; operands are collected until each keyword.
        /// </summary>
        internal void Load(Stream stream, PdfParser parser = null)
        {
            var reader = new Reader(stream);
            var operands = new List<object>();
            string section = null;
            object token;
            while ((token = reader.Read()) != null)
            {
                if (!(token is Reader.Keyword kw))
                {
                    operands.Add(token);
                    continue;
                }
                switch (kw.Value)
                {
                    case "begincodespacerange":
                    case "begincidrange":
                    case "begincidchar":
                    case "beginbfrange":
                    case "beginbfchar":
                        section = kw.Value.Substring(5);
                        operands.Clear();
                        break;
                    case "endcodespacerange":
                    case "endcidrange":
                    case "endcidchar":
                    case "endbfrange":
                    case "endbfchar":
                        if (section != null)
                            ReadSection(section, operands);
                        section = null;
                        operands.Clear();
                        break;
                    case "def":
                        if (operands.Count >= 2 && operands[operands.Count - 2] is string key)
                        {
                            var v = operands[operands.Count - 1];
                            if (key == "WMode" && v is int w)
                                WMode = w;
                            else if (key == "CMapName" && v is string n && Name == null)
                                Name = n;
                            else if (key == "CIDSystemInfo" && v is PdfDict d && CIDSystemInfo == null)
                                CIDSystemInfo = CIDSystemInfo.Read(d);
                            else if ((key == "Registry" || key == "Ordering") && v is PdfString text)
                            {
                                // The older form: the keys defined one by one inside the CIDSystemInfo dictionary.
                                CIDSystemInfo = CIDSystemInfo ?? new CIDSystemInfo();
                                if (key == "Registry")
                                    CIDSystemInfo.Registry = text;
                                else
                                    CIDSystemInfo.Ordering = text;
                            }
                        }
                        operands.Clear();
                        break;
                    case "usecmap":
                        if (operands.Count >= 1 && operands[operands.Count - 1] is string useName && UseCMap == null)
                            UseCMap = GetPredefinedCMap(useName) ?? new UnknownCMap(useName);
                        operands.Clear();
                        break;
                    default:
                        if (section == null)
                            operands.Clear();
                        break;
                }
            }
        }

        private void ReadSection(string section, List<object> ops)
        {
            switch (section)
            {
                case "codespacerange":
                    for (int i = 0; i + 1 < ops.Count; i += 2)
                        if (ops[i] is PdfString lo && ops[i + 1] is PdfString hi && lo.Count > 0)
                            AddCodeSpaceRange(lo.Count, ToCode(lo), ToCode(hi));
                    break;
                case "cidrange":
                    for (int i = 0; i + 2 < ops.Count; i += 3)
                        if (ops[i] is PdfString lo && ops[i + 1] is PdfString hi && ops[i + 2] is int cid)
                            AddCIDRange(ToCode(lo), ToCode(hi), (uint)cid);
                    break;
                case "cidchar":
                    for (int i = 0; i + 1 < ops.Count; i += 2)
                        if (ops[i] is PdfString c && ops[i + 1] is int cid)
                            AddCIDChar(ToCode(c), (uint)cid);
                    break;
                case "bfchar":
                    for (int i = 0; i + 1 < ops.Count; i += 2)
                        if (ops[i] is PdfString c && ops[i + 1] is PdfString dst)
                            AddUnicode(ToCode(c), ToText(dst));
                    break;
                case "bfrange":
                    for (int i = 0; i + 2 < ops.Count; i += 3)
                    {
                        if (!(ops[i] is PdfString lo) || !(ops[i + 1] is PdfString hi))
                            continue;
                        uint low = ToCode(lo), high = ToCode(hi);
                        if (ops[i + 2] is PdfString dst)
                        {
                            // The last byte of the destination is incremented through the range.
                            var bytes = dst.ToArray();
                            for (uint code = low; code <= high && code >= low; code++)
                            {
                                AddUnicode(code, ToText(bytes));
                                IncrementLast(bytes);
                            }
                        }
                        else if (ops[i + 2] is PdfArray arr)
                        {
                            for (int k = 0; k < arr.Count && low + (uint)k <= high; k++)
                                if (arr[k] is PdfString s)
                                    AddUnicode(low + (uint)k, ToText(s));
                        }
                    }
                    break;
            }
        }

        private static void IncrementLast(byte[] bytes)
        {
            for (int i = bytes.Length - 1; i >= 0; i--)
            {
                if (++bytes[i] != 0)
                    break;
            }
        }

        private static uint ToCode(IList<byte> s)
        {
            uint v = 0;
            for (int i = 0; i < s.Count && i < 4; i++)
                v = (v << 8) | s[i];
            return v;
        }

        /// <summary>
        /// A ToUnicode destination is UTF-16BE (a surrogate pair or several characters for a ligature).
        /// </summary>
        private static string ToText(IList<byte> s)
        {
            if (s.Count == 1)
                return ((char)s[0]).ToString();
            var sb = new StringBuilder(s.Count / 2);
            for (int i = 0; i + 1 < s.Count; i += 2)
                sb.Append((char)((s[i] << 8) | s[i + 1]));
            return sb.ToString();
        }

        /// <summary>
        /// The CMap program's tokens: numbers, strings, names, arrays, dictionaries and keywords.
        /// </summary>
        private class Reader : PdfStreamReaderBase
        {
            public class Keyword
            {
                public readonly string Value;
                public Keyword(string value) => Value = value;
            }

            public Reader(Stream stream) : base(stream)
            {
            }

            public override GcPdfDocument Doc => null;

            public override object Read()
            {
                while (true)
                {
                    if (SkipWhiteSpaceChars() < 0)
                        return null;
                    if (m_LastChar == '%')
                    {
                        if (SkipComment() < 0)
                            return null;
                        continue;
                    }
                    if (m_LastChar == '/')
                        return ReadName();
                    if (m_LastChar == '(')
                    {
                        return ReadString();
                    }
                    if (m_LastChar == '[')
                        return ReadArray();
                    if (m_LastChar == '<')
                    {
                        m_LastChar = Stream.ReadByte();
                        if (m_LastChar == '<')
                            return ReadDict();
                        return ReadHexString();
                    }
                    if (m_LastChar == '.' || m_LastChar == '-' || m_LastChar == '+' || (m_LastChar >= '0' && m_LastChar <= '9'))
                        return ReadNumber(false);
                    string ident = ReadIdent();
                    if (ident.Length == 0)
                    {
                        // A delimiter with no token of its own (a stray ']' or '>'): skipped.
                        m_LastChar = Stream.ReadByte();
                        continue;
                    }
                    return new Keyword(ident);
                }
            }
        }
    }
}
