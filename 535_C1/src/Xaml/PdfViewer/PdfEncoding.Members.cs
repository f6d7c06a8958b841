// Written for the UWP viewer from its callers (PdfParser's ParseCharObjects and DecodeString, PdfFont, Type0, Type1,
// TrueType, TextState, DocumentInfo, the outline, annotations and links): the members of PdfEncoding, whose fields
// stand in PdfEncoding.cs. A font's encoding is read from its dictionary: the base encoding (/StandardEncoding,
// /WinAnsiEncoding, /MacRomanEncoding, or the CMap name of a Type0 font, Identity-H/V among them), the /Differences
// that rename codes, and the /ToUnicode CMap; shown strings are decoded into characters through them. The text
// strings of the document (titles, names, URIs) are decoded by GetString (UTF-16BE with its byte order mark, UTF-8
// with its mark, else PDFDocEncoding). The Windows Forms reader's counterpart is 424_C1's.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace C1.Xaml.PdfViewer
{
    partial class PdfEncoding
    {
        // PDFDocEncoding's codes 0x80-0xA0 (PDF 1.7, D.2); the others are Latin-1's
        static readonly string s_pdfDoc80 = "\u2022\u2020\u2021\u2026\u2014\u2013\u0192\u2044\u2039\u203A\u2212\u2030\u201E\u201C\u201D\u2018" +
            "\u2019\u201A\u2122\uFB01\uFB02\u0141\u0152\u0160\u0178\u017D\u0131\u0142\u0153\u0161\u017E\uFFFD\u20AC";

        internal PdfEncoding(PdfObject font)
        {
            _baseFont = font.GetString("/BaseFont") ?? string.Empty;
            encodingObject = PdfObject.Dereference(font.GetValue("/Encoding"));
            string baseName = encodingObject as string;
            var dict = encodingObject as Dictionary<string, object>;
            if (dict != null)
            {
                object value;
                if (dict.TryGetValue("/BaseEncoding", out value))
                    baseName = PdfObject.Dereference(value) as string;
                var diffs = dict.TryGetValue("/Differences", out value) ? PdfObject.AsList(value) : null;
                if (diffs != null)
                {
                    _differences = new Dictionary<int, string>();
                    int code = 0;
                    foreach (object item in diffs.Select(PdfObject.Dereference))
                    {
                        var name = item as string;
                        if (name != null && name.StartsWith("/"))
                            _differences[code++] = name.Substring(1);
                        else if (item != null)
                            code = Util.ParseInt(item);
                    }
                }
            }
            fontEncoding = baseName;
            nameFontEncoding = baseName != null ? baseName.TrimStart('/') : null;
            IsIdentity = baseName == PdfParser.Identity_H || baseName == PdfParser.Identity_V;

            var baseTable = C1.Xaml.Pdf.Reader.PredefinedEncoding.GetPredefinedEncoding(baseName) ?? C1.Xaml.Pdf.Reader.PredefinedEncoding.StandardEncoding;
            names = (string[])baseTable.CodeToGlyphName.Clone();
            if (_differences != null)
                foreach (var d in _differences)
                    if (d.Key >= 0 && d.Key < names.Length)
                        names[d.Key] = d.Value;
            for (int i = 0; i < names.Length; i++)
                if (names[i] != null && !mapping.ContainsKey(names[i]))
                    mapping[names[i]] = (byte)i;
            _encoding = Encoding.Default;

            var toUnicode = font.GetPdfObject("/ToUnicode");
            if (toUnicode != null)
            {
                var cmap = C1.Xaml.PdfViewer.ToUnicode.Parse(toUnicode.GetStreamData());
                if (cmap.Count > 0)
                    _toUnicodes = new List<ToUnicode> { cmap };
            }
        }

        /// <summary>Decodes a text string: UTF-16BE after FE FF, UTF-8 after EF BB BF, else PDFDocEncoding.</summary>
        public static string GetString(byte[] bytes)
        {
            if (bytes == null)
                return null;
            if (bytes.Length >= 2 && bytes[0] == 0xFE && bytes[1] == 0xFF)
                return Encoding.BigEndianUnicode.GetString(bytes, 2, (bytes.Length - 2) & ~1);
            if (bytes.Length >= 3 && bytes[0] == 0xEF && bytes[1] == 0xBB && bytes[2] == 0xBF)
                return Encoding.UTF8.GetString(bytes, 3, bytes.Length - 3);
            var sb = new StringBuilder(bytes.Length);
            foreach (byte b in bytes)
                sb.Append(b >= 0x80 && b <= 0xA0 ? s_pdfDoc80[b - 0x80] : (char)b);
            return sb.ToString();
        }

        internal bool HasToUnicode()
        {
            return _toUnicodes != null && _toUnicodes.Count > 0;
        }

        /// <summary>Whether the font's encoding is the named predefined CMap (e.g. "UniJIS-UCS2-HW-H").</summary>
        internal bool IsAdobeEncoding(string adobeEncoding)
        {
            return nameFontEncoding != null && adobeEncoding != null && nameFontEncoding == adobeEncoding.TrimStart('/');
        }

        /// <summary>The glyph name of a single-byte code in this encoding (".notdef" where it has none).</summary>
        internal string GetName(int charId)
        {
            return charId >= 0 && charId < names.Length && names[charId] != null ? names[charId] : ".notdef";
        }

        /// <summary>The text of a code through the ToUnicode map, null where it has none.</summary>
        string MapCode(int code)
        {
            if (_toUnicodes == null)
                return null;
            foreach (var map in _toUnicodes)
            {
                string s = map.GetUnicode(code);
                if (s != null)
                    return s;
            }
            return null;
        }

        /// <summary>The text of a single-byte code through the encoding's glyph names.</summary>
        string NameText(int code)
        {
            string name = GetName(code);
            char c;
            if (name != ".notdef" && AdobeGlyphList.TryGetCharByName(name, out c))
                return c.ToString();
            return null;
        }

        IEnumerable<byte[]> Codes(byte[] bytes, int length)
        {
            for (int i = 0; i < bytes.Length; i += length)
            {
                var code = new byte[Math.Min(length, bytes.Length - i)];
                Array.Copy(bytes, i, code, 0, code.Length);
                yield return code;
            }
        }

        IEnumerable<byte[]> SplitCodes(byte[] bytes)
        {
            var map = _toUnicodes != null ? _toUnicodes.FirstOrDefault(m => m.CodeRanges.Count > 0) : null;
            if (map != null)
                return map.SplitCodes(bytes);
            return Codes(bytes, IsIdentity || encodingObject is string && !IsSimpleEncoding((string)encodingObject) ? 2 : 1);
        }

        static bool IsSimpleEncoding(string name)
        {
            return name == "/StandardEncoding" || name == "/WinAnsiEncoding" || name == "/MacRomanEncoding" || name == "/MacExpertEncoding" || name == "/PDFDocEncoding";
        }

        static ushort[] Units(string s)
        {
            return s.Select(c => (ushort)c).ToArray();
        }

        List<CharObjectT> Characters(IEnumerable<byte[]> codes, Func<int, string> text)
        {
            var list = new List<CharObjectT>();
            foreach (var code in codes)
            {
                int id = C1.Xaml.PdfViewer.ToUnicode.Code(code);
                string s = text(id);
                list.Add(s != null ? new CharObjectT(id, Units(s), false) : new CharObjectT(id, new ushort[] { (ushort)id }, true));
            }
            return list;
        }

        /// <summary>Two-byte codes (CIDs) through the ToUnicode map.</summary>
        internal List<CharObjectT> ParseUnicodefromCID(byte[] bytes)
        {
            return Characters(Codes(bytes, 2), MapCode);
        }

        /// <summary>Two-byte codes when <paramref name="isCID"/>, else codes split by the CMap's code space.</summary>
        internal List<CharObjectT> ParseUnicodefromCID(byte[] bytes, bool isCID)
        {
            return Characters(isCID ? Codes(bytes, 2) : SplitCodes(bytes), MapCode);
        }

        /// <summary>Identity-H/V: two-byte codes, their text from the ToUnicode map, else the code itself.</summary>
        internal List<CharObjectT> ParseIdentityObject(byte[] bytes)
        {
            return Characters(Codes(bytes, 2), code => MapCode(code) ?? ((char)code).ToString());
        }

        /// <summary>A simple font with a ToUnicode map: single-byte codes, their text from the map, else from the encoding.</summary>
        internal List<CharObjectT> ParseUnicodefromCIDSinglebyte(byte[] bytes)
        {
            return Characters(Codes(bytes, 1), code => MapCode(code) ?? NameText(code));
        }

        /// <summary>WinAnsiEncoding without differences: single-byte codes, through the map, else Windows-1252.</summary>
        internal List<CharObjectT> ParseUnicodefromWin1252(byte[] bytes)
        {
            var win = C1.Xaml.Pdf.Reader.PredefinedEncoding.WinAnsiEncoding;
            return Characters(Codes(bytes, 1), code => MapCode(code) ?? win.CodeToUnicode[code]);
        }

        /// <summary>An encoding with /Differences: single-byte codes, through the map, else their glyph names;
        /// null when a code has neither, so the caller reads the string another way.</summary>
        internal List<CharObjectT> ParseDifference(byte[] bytes)
        {
            var list = Characters(Codes(bytes, 1), code => MapCode(code) ?? NameText(code));
            return list.Any(c => c.HasParseError) ? null : list;
        }

        /// <summary>A shown string as text (<paramref name="differenceErrorBreak"/>: a code without text ends it).</summary>
        public string ToString(byte[] bytes, bool differenceErrorBreak = false)
        {
            var sb = new StringBuilder();
            foreach (var code in SplitCodes(bytes))
            {
                int id = C1.Xaml.PdfViewer.ToUnicode.Code(code);
                string s = MapCode(id) ?? (code.Length == 1 ? NameText(id) : IsIdentity ? ((char)id).ToString() : null);
                if (s == null)
                {
                    if (differenceErrorBreak)
                        break;
                    s = code.Length == 1 ? ((char)_encoding.GetString(code)[0]).ToString() : ((char)id).ToString();
                }
                sb.Append(s);
            }
            return sb.ToString();
        }

        /// <summary>A Type0 font's shown string as character codes (CharIndex), for its CID font to map to glyphs.</summary>
        internal IEnumerable<CharObjectF> GetCharObjects(byte[] bytes)
        {
            foreach (var code in SplitCodes(bytes))
                yield return new CharObjectF { CharId = new CharIndex(code) };
        }

        /// <summary>Gives a character its text: the ToUnicode map, else its glyph name, else its code's name in this encoding.</summary>
        public void ToUnicode(CharObjectF charobject)
        {
            if (charobject.CharId == null || charobject.CharId.IsEmpty)
            {
                charobject.UnicodeString = null;
                return;
            }
            int id = charobject.CharId.ID;
            string s = MapCode(id);
            char c;
            if (s == null && !string.IsNullOrEmpty(charobject.Name) && AdobeGlyphList.TryGetCharByName(charobject.Name, out c))
                s = c.ToString();
            if (s == null && charobject.CharId.Bytes.Length == 1)
                s = NameText(id) ?? ((char)id).ToString();
            if (s == null && IsIdentity)
                s = ((char)id).ToString();
            charobject.UnicodeString = s;
        }

        /// <summary>Drops what was read from the font (the document is closed).</summary>
        public void Clear()
        {
            mapping.Clear();
            if (_toUnicodes != null)
                _toUnicodes.Clear();
            _differences = null;
        }
    }
}
