// The reader's font records and encodings: they stood in no part of this library and are written from their callers
// in this folder (C1.TorveRex.Render.cs: PdfFillRule; TextState: FontObject, FontWidths, EmbeddedFont, FontWeight, FontStretch, ParsingErrorEventArgs,
// PdfCharReader; GraphicsState: ColorSpace; PdfEncoding.CMapReadingAndDecoding.cs: Encoding with its Windows1252Encoding, PdfEncodingMap;
// PredefinedEncoding: the five code-to-glyph-name tables), with the members those callers use. The tables follow the
// PDF reference's appendix D and the TrueType post table's standard Macintosh order (PostTable.MacGlyphNames).
using System;
using System.Collections.Generic;
using C1.TorveRex.Reader.Font;
using C1.TorveRex.Reader.Font.OpenType;

namespace C1.TorveRex.Reader
{
    // public: the render interfaces' IPdfFont (C1.TorveRex.Render) is public
    public enum FontWeight
    {
        Normal,
        DemiBold,
        Bold
    }

    public enum FontStretch
    {
        Normal
    }

    /// <summary>
    /// How a path is filled (the render interfaces' IPdfPageRender): the nonzero winding or the even-odd rule.
    /// </summary>
    internal enum PdfFillRule
    {
        Nonzero,
        EvenOdd
    }

    /// <summary>
    /// A colour space of the graphics state, by its name (/DeviceRGB, /DeviceGray…).
    /// </summary>
    internal class ColorSpace
    {
        public string Name { get; set; }
    }

    /// <summary>
    /// An embedded font program's bytes.
    /// </summary>
    internal class EmbeddedFont
    {
        public byte[] FontData { get; set; }
    }

    /// <summary>
    /// A font's glyph widths: by character code, the raw /Widths (or /W) list, its first code and the default.
    /// </summary>
    internal class FontWidths
    {
        public Dictionary<int, double> DicCharIndexWidth { get; set; }
        public List<object> Widths { get; set; }
        public int FirstIndex { get; set; }
        public double DefaultWidth { get; set; }

        /// <summary>
        /// The width of a code in thousandths of the font size; the default width when the font lists none.
        /// </summary>
        public double GetWidth(int code)
        {
            double width;
            return DicCharIndexWidth != null && DicCharIndexWidth.TryGetValue(code, out width) ? width : DefaultWidth;
        }
    }

    /// <summary>
    /// What the text state learns of a font dictionary: its names, style, widths and embedded program.
    /// </summary>
    internal class FontObject
    {
        public string FontID { get; set; }
        public string BaseFont { get; set; }
        public string Subtype { get; set; }
        public string FontFamily { get; set; }
        public FontWeight Weight { get; set; }
        public FontStretch Stretch { get; set; }
        public bool Italic { get; set; }
        public EmbeddedFont EmbeddedFont { get; set; }
        public FontWidths Widths { get; set; }
    }

    /// <summary>
    /// An error the parser met and went on from, handed to its ParsingErrorAction.
    /// </summary>
    internal class ParsingErrorEventArgs : EventArgs
    {
        public ParsingErrorEventArgs(Exception exception)
        {
            Exception = exception;
        }

        public Exception Exception { get; private set; }
    }

    /// <summary>
    /// Maps a PDF base font's family to the family the system shows it with.
    /// </summary>
    internal static class PdfCharReader
    {
        public static string GetFontFamily(string family)
        {
            switch (family)
            {
                case "Helvetica":
                case "Arial":
                case "ArialMT":
                    return "Arial";
                case "Times":
                case "Times-Roman":
                case "TimesNewRoman":
                case "TimesNewRomanPSMT":
                    return "Times New Roman";
                case "Courier":
                case "CourierNew":
                case "CourierNewPSMT":
                    return "Courier New";
            }
            return family;
        }
    }

    /// <summary>
    /// The text encodings the reader decodes strings with (Default: Windows-1252, as WinAnsiEncoding).
    /// </summary>
    internal static class Encoding
    {
        static readonly Windows1252Encoding s_default = new Windows1252Encoding();

        public static System.Text.Encoding Default { get { return s_default; } }
        public static System.Text.Encoding BigEndianUnicode { get { return System.Text.Encoding.BigEndianUnicode; } }
        public static System.Text.Encoding UTF8 { get { return System.Text.Encoding.UTF8; } }
        public static System.Text.Encoding Macintosh { get { return System.Text.Encoding.GetEncoding(10000); } }

        // the characters of codes 0x80-0x9F in Windows-1252 ('\0' where none)
        internal const string Cp1252High = "\u20AC\0\u201A\u0192\u201E\u2026\u2020\u2021\u02C6\u2030\u0160\u2039\u0152\0\u017D\0"
            + "\0\u2018\u2019\u201C\u201D\u2022\u2013\u2014\u02DC\u2122\u0161\u203A\u0153\0\u017E\u0178";

        /// <summary>
        /// Windows-1252: Latin-1 with the printable characters of 0x80-0x9F.
        /// </summary>
        internal class Windows1252Encoding : System.Text.Encoding
        {
            public static char ToChar(byte b)
            {
                return b >= 0x80 && b < 0xA0 && Cp1252High[b - 0x80] != '\0' ? Cp1252High[b - 0x80] : (char)b;
            }

            public override int GetByteCount(char[] chars, int index, int count)
            {
                return count;
            }

            public override int GetBytes(char[] chars, int charIndex, int charCount, byte[] bytes, int byteIndex)
            {
                for (int i = 0; i < charCount; i++)
                {
                    char c = chars[charIndex + i];
                    int high = Cp1252High.IndexOf(c);
                    bytes[byteIndex + i] = c < 0x100 ? (byte)c : high >= 0 && c != '\0' ? (byte)(0x80 + high) : (byte)'?';
                }
                return charCount;
            }

            public override int GetCharCount(byte[] bytes, int index, int count)
            {
                return count;
            }

            public override int GetChars(byte[] bytes, int byteIndex, int byteCount, char[] chars, int charIndex)
            {
                for (int i = 0; i < byteCount; i++)
                    chars[charIndex + i] = ToChar(bytes[byteIndex + i]);
                return byteCount;
            }

            public override int GetMaxByteCount(int charCount)
            {
                return charCount;
            }

            public override int GetMaxCharCount(int byteCount)
            {
                return byteCount;
            }
        }
    }

    /// <summary>
    /// Glyph names with their characters (the Latin names of the Adobe glyph list, LgtMap) and, for text shown by
    /// TrueType glyph index in the standard Macintosh order, the Windows-1252 byte of a glyph index (CharMap) where it
    /// is not the index + 29 of the printable ASCII glyphs.
    /// </summary>
    internal static class PdfEncodingMap
    {
        // the names of U+00A0…U+00FF
        const string Latin1Names = "space exclamdown cent sterling currency yen brokenbar section dieresis copyright ordfeminine " +
            "guillemotleft logicalnot hyphen registered macron degree plusminus twosuperior threesuperior acute mu paragraph " +
            "periodcentered cedilla onesuperior ordmasculine guillemotright onequarter onehalf threequarters questiondown Agrave " +
            "Aacute Acircumflex Atilde Adieresis Aring AE Ccedilla Egrave Eacute Ecircumflex Edieresis Igrave Iacute Icircumflex " +
            "Idieresis Eth Ntilde Ograve Oacute Ocircumflex Otilde Odieresis multiply Oslash Ugrave Uacute Ucircumflex Udieresis " +
            "Yacute Thorn germandbls agrave aacute acircumflex atilde adieresis aring ae ccedilla egrave eacute ecircumflex " +
            "edieresis igrave iacute icircumflex idieresis eth ntilde ograve oacute ocircumflex otilde odieresis divide oslash " +
            "ugrave uacute ucircumflex udieresis yacute thorn ydieresis";

        // the names of Windows-1252's 0x80-0x9F (as Encoding.Cp1252High; '-' where none)
        const string Cp1252HighNames = "Euro - quotesinglbase florin quotedblbase ellipsis dagger daggerdbl circumflex perthousand " +
            "Scaron guilsinglleft OE - Zcaron - - quoteleft quoteright quotedblleft quotedblright bullet endash emdash tilde " +
            "trademark scaron guilsinglright oe - zcaron Ydieresis";

        // other names of the standard encodings with their characters
        const string OtherNames = "fi FB01 fl FB02 fraction 2044 Lslash 0141 lslash 0142 dotlessi 0131 breve 02D8 caron 02C7 " +
            "dotaccent 02D9 hungarumlaut 02DD ogonek 02DB ring 02DA minus 2212 notequal 2260 infinity 221E lessequal 2264 " +
            "greaterequal 2265 partialdiff 2202 summation 2211 product 220F pi 03C0 integral 222B Omega 2126 radical 221A " +
            "approxequal 2248 Delta 2206 lozenge 25CA apple F8FF nonbreakingspace 00A0 nbspace 00A0 sfthyphen 00AD " +
            "franc 20A3 Gbreve 011E gbreve 011F Idotaccent 0130 Scedilla 015E scedilla 015F Cacute 0106 cacute 0107 Ccaron 010C " +
            "ccaron 010D dcroat 0111 quotesingle 0027 grave 0060";

        static Dictionary<string, char> s_lgtMap;
        static Dictionary<byte, byte> s_charMap;

        /// <summary>
        /// Glyph name to character, for the names of printable ASCII, Latin-1, Windows-1252 and the standard encodings.
        /// </summary>
        public static Dictionary<string, char> LgtMap
        {
            get
            {
                if (s_lgtMap == null)
                {
                    var map = new Dictionary<string, char>();
                    var ascii = CFFTable.StandardStrings;      // SIDs 1-95 name 0x20-0x7E
                    for (int c = 0x20; c <= 0x7E; c++)
                        map[ascii[c - 0x1F]] = (char)c;
                    map["quoteright"] = '\u2019';
                    map["quoteleft"] = '\u2018';
                    var high = Cp1252HighNames.Split(' ');
                    for (int i = 0; i < high.Length; i++)
                        if (high[i] != "-" && !map.ContainsKey(high[i]))
                            map[high[i]] = Encoding.Cp1252High[i];
                    var latin = Latin1Names.Split(' ');
                    for (int i = 0; i < latin.Length; i++)
                        if (!map.ContainsKey(latin[i]))
                            map[latin[i]] = (char)(0xA0 + i);
                    var other = OtherNames.Split(' ');
                    for (int i = 0; i + 1 < other.Length; i += 2)
                        map[other[i]] = (char)Convert.ToInt32(other[i + 1], 16);
                    s_lgtMap = map;
                }
                return s_lgtMap;
            }
        }

        /// <summary>
        /// Glyph index (standard Macintosh order) to its Windows-1252 byte, for the indexes past printable ASCII.
        /// </summary>
        public static Dictionary<byte, byte> CharMap
        {
            get
            {
                if (s_charMap == null)
                {
                    var map = new Dictionary<byte, byte>();
                    var names = PostTable.MacGlyphNames;
                    for (int g = 98; g < Math.Min(names.Length, 256); g++)
                    {
                        char c;
                        if (!LgtMap.TryGetValue(names[g], out c))
                            continue;
                        int b = c < 0x100 ? c : Encoding.Cp1252High.IndexOf(c) + 0x80;
                        if (b >= 0x20 && b < 0x100)
                            map[(byte)g] = (byte)b;
                    }
                    s_charMap = map;
                }
                return s_charMap;
            }
        }
    }

    internal class StandardEncoding : PredefinedEncoding
    {
        public StandardEncoding()
        {
            Init();
            var sid = CFFTable.StandardStrings;
            for (int c = 0x20; c <= 0x7E; c++)
                names[c] = sid[c - 0x1F];
            // the codes of SIDs 96-149, in order
            int[] codes = { 0xA1, 0xA2, 0xA3, 0xA4, 0xA5, 0xA6, 0xA7, 0xA8, 0xA9, 0xAA, 0xAB, 0xAC, 0xAD, 0xAE, 0xAF,
                0xB1, 0xB2, 0xB3, 0xB4, 0xB6, 0xB7, 0xB8, 0xB9, 0xBA, 0xBB, 0xBC, 0xBD, 0xBF,
                0xC1, 0xC2, 0xC3, 0xC4, 0xC5, 0xC6, 0xC7, 0xC8, 0xCA, 0xCB, 0xCD, 0xCE, 0xCF, 0xD0,
                0xE1, 0xE3, 0xE8, 0xE9, 0xEA, 0xEB, 0xF1, 0xF5, 0xF8, 0xF9, 0xFA, 0xFB };
            for (int i = 0; i < codes.Length; i++)
                names[codes[i]] = sid[96 + i];
            InitMapping();
        }
    }

    internal class WinAnsiEncoding : PredefinedEncoding
    {
        public WinAnsiEncoding()
        {
            Init();
            var names2 = new Dictionary<char, string>();
            foreach (var pair in PdfEncodingMap.LgtMap)
                if (!names2.ContainsKey(pair.Value))
                    names2[pair.Value] = pair.Key;
            names2['\''] = "quotesingle";
            names2['`'] = "grave";
            names2['\u00A0'] = "space";
            names2['\u00AD'] = "hyphen";
            for (int b = 0x20; b < 0x100; b++)
            {
                string name;
                if (names2.TryGetValue(Encoding.Windows1252Encoding.ToChar((byte)b), out name))
                    names[b] = name;
            }
            names[0x7F] = names[0x81] = names[0x8D] = names[0x8F] = names[0x90] = names[0x9D] = "bullet";
            InitMapping();
        }
    }

    internal class PDFDocEncoding : PredefinedEncoding
    {
        public PDFDocEncoding()
        {
            Init();
            var win = PredefinedEncoding.WinAnsiEncoding.GetNames();
            for (int b = 0x20; b < 0x7F; b++)
                names[b] = win[b];
            for (int b = 0xA1; b < 0x100; b++)
                names[b] = win[b];
            names[0xA0] = "Euro";
            names[0xAD] = ".notdef";
            string[] accents = "breve caron circumflex dotaccent hungarumlaut ogonek ring tilde".Split(' ');
            for (int i = 0; i < accents.Length; i++)
                names[0x18 + i] = accents[i];
            string[] high = ("bullet dagger daggerdbl ellipsis emdash endash florin fraction guilsinglleft guilsinglright minus " +
                "perthousand quotedblbase quotedblleft quotedblright quoteleft quoteright quotesinglbase trademark fi fl Lslash " +
                "OE Scaron Ydieresis Zcaron dotlessi lslash oe scaron zcaron").Split(' ');
            for (int i = 0; i < high.Length; i++)
                names[0x80 + i] = high[i];
            InitMapping();
        }
    }

    /// <summary>
    /// The Macintosh character set in the glyph names of the post table's standard order (codes 0x20-0x7E are glyphs
    /// 3-97, codes 0x80-0xFF glyphs 98-225).
    /// </summary>
    internal class StandardMacEncoding : PredefinedEncoding
    {
        public StandardMacEncoding()
        {
            Init();
            var mac = PostTable.MacGlyphNames;
            for (int c = 0x20; c <= 0x7E; c++)
                names[c] = mac[c - 29];
            for (int c = 0x80; c <= 0xFF; c++)
                names[c] = mac[c - 30];
            InitMapping();
        }
    }

    /// <summary>
    /// PDF's MacRomanEncoding: the Macintosh set with the PDF reference's differences (0xCA space, 0xDB currency, no
    /// apple).
    /// </summary>
    internal class MacRomanEncoding : PredefinedEncoding
    {
        public MacRomanEncoding()
        {
            Init();
            var mac = PredefinedEncoding.StandardMacEncoding.GetNames();
            for (int c = 0x20; c < 0x100; c++)
                names[c] = mac[c];
            names[0xCA] = "space";
            names[0xDB] = "currency";
            names[0xF0] = ".notdef";
            InitMapping();
        }
    }
}
