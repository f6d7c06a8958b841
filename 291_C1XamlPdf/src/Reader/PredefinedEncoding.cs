// Written from its callers (the UWP viewer's PdfEncoding and TrueType font; 291's SimpleFont and Type1Font): the
// members of PredefinedEncoding, whose fields stand in Reader/C1.UWP.Pdf.cs: the code-to-glyph-name tables of the
// PDF reference's predefined encodings (appendix D) and of the TrueType post table's standard Macintosh order, with
// each code's Unicode text. The tables are taken from the font layer's own name lists (CFF's standard strings, the
// post table's Macintosh names) and the glyph list's Latin names (PdfEncodingMap.LgtMap).
using System.Collections.Generic;
using C1.Font.OpenType;

namespace C1.Xaml.Pdf.Reader
{
    partial class PredefinedEncoding
    {
        static readonly Dictionary<string, PredefinedEncoding> s_Encodings = new Dictionary<string, PredefinedEncoding>();

        // Windows-1252's codes 0x80-0x9F ('\0' where it has none)
        const string Win80 = "\u20AC\0\u201A\u0192\u201E\u2026\u2020\u2021\u02C6\u2030\u0160\u2039\u0152\0\u017D\0" +
                             "\0\u2018\u2019\u201C\u201D\u2022\u2013\u2014\u02DC\u2122\u0161\u203A\u0153\0\u017E\u0178";

        static PredefinedEncoding()
        {
            s_GlyphNameToUnicode = new Dictionary<string, char>(C1.Xaml.PdfViewer.PdfEncodingMap.LgtMap);
            s_GlyphNameToUnicode["quotesingle"] = '\'';
            s_GlyphNameToUnicode["grave"] = '`';
        }

        public static PredefinedEncoding StandardEncoding { get { return Get("/StandardEncoding"); } }
        public static PredefinedEncoding WinAnsiEncoding { get { return Get("/WinAnsiEncoding"); } }
        public static PredefinedEncoding MacRomanEncoding { get { return Get("/MacRomanEncoding"); } }
        /// <summary>The TrueType post table's standard Macintosh order (the (1,0) cmap's codes).</summary>
        public static PredefinedEncoding StandardMacEncoding { get { return Get("StandardMac"); } }

        /// <summary>The encoding of a PDF name (/StandardEncoding, /WinAnsiEncoding, /MacRomanEncoding), null for another.</summary>
        public static PredefinedEncoding GetPredefinedEncoding(string name)
        {
            switch (name)
            {
                case "/StandardEncoding":
                case "/WinAnsiEncoding":
                case "/MacRomanEncoding":
                    return Get(name);
            }
            return null;
        }

        static PredefinedEncoding Get(string name)
        {
            lock (s_Encodings)
            {
                PredefinedEncoding e;
                if (!s_Encodings.TryGetValue(name, out e))
                    s_Encodings[name] = e = new Table(name);
                return e;
            }
        }

        /// <summary>The code of a glyph name, 0 when the encoding has none.</summary>
        public byte GetCharId(string name)
        {
            byte code;
            return name != null && GlyphNameToCode.TryGetValue(name, out code) ? code : (byte)0;
        }

        /// <summary>The Unicode character of a glyph name ("A", "eacute", "uni20AC"), or '\0'.</summary>
        public static char GlyphNameToUnicode(string name)
        {
            char c;
            if (name == null)
                return '\0';
            if (s_GlyphNameToUnicode.TryGetValue(name, out c))
                return c;
            int code;
            if (name.Length == 7 && name.StartsWith("uni") && int.TryParse(name.Substring(3), System.Globalization.NumberStyles.HexNumber, null, out code))
                return (char)code;
            if (name.Length == 5 && name.StartsWith("u") && int.TryParse(name.Substring(1), System.Globalization.NumberStyles.HexNumber, null, out code))
                return (char)code;
            return '\0';
        }

        sealed class Table : PredefinedEncoding
        {
            public Table(string name)
            {
                CodeToGlyphName = new string[256];
                switch (name)
                {
                    case "/StandardEncoding":
                        {
                            var sid = CFFTable.StandardStrings;
                            for (int c = 0x20; c <= 0x7E; c++)
                                CodeToGlyphName[c] = sid[c - 0x1F];
                            // the codes of the standard strings 96-149, in order (PDF 1.7, D.2)
                            int[] codes = { 0xA1, 0xA2, 0xA3, 0xA4, 0xA5, 0xA6, 0xA7, 0xA8, 0xA9, 0xAA, 0xAB, 0xAC, 0xAD, 0xAE, 0xAF,
                                0xB1, 0xB2, 0xB3, 0xB4, 0xB6, 0xB7, 0xB8, 0xB9, 0xBA, 0xBB, 0xBC, 0xBD, 0xBF,
                                0xC1, 0xC2, 0xC3, 0xC4, 0xC5, 0xC6, 0xC7, 0xC8, 0xCA, 0xCB, 0xCD, 0xCE, 0xCF, 0xD0,
                                0xE1, 0xE3, 0xE8, 0xE9, 0xEA, 0xEB, 0xF1, 0xF5, 0xF8, 0xF9, 0xFA, 0xFB };
                            for (int i = 0; i < codes.Length; i++)
                                CodeToGlyphName[codes[i]] = sid[96 + i];
                            break;
                        }
                    case "/WinAnsiEncoding":
                        {
                            var byChar = new Dictionary<char, string>();
                            foreach (var pair in s_GlyphNameToUnicode)
                                if (!byChar.ContainsKey(pair.Value) || pair.Key.Length < byChar[pair.Value].Length)
                                    byChar[pair.Value] = pair.Key;
                            byChar['\u00A0'] = "space";
                            byChar['\u00AD'] = "hyphen";
                            for (int b = 0x20; b < 0x100; b++)
                            {
                                char c = b >= 0x80 && b < 0xA0 ? Win80[b - 0x80] : (char)b;
                                string n;
                                if (c != '\0' && byChar.TryGetValue(c, out n))
                                    CodeToGlyphName[b] = n;
                            }
                            CodeToGlyphName[0x7F] = CodeToGlyphName[0x81] = CodeToGlyphName[0x8D] = CodeToGlyphName[0x8F] = CodeToGlyphName[0x90] = CodeToGlyphName[0x9D] = "bullet";
                            break;
                        }
                    case "StandardMac":
                    case "/MacRomanEncoding":
                        {
                            var mac = PostTable.macintoshStandardNames;
                            for (int c = 0x20; c <= 0x7E; c++)
                                CodeToGlyphName[c] = mac[c - 29];
                            for (int c = 0x80; c <= 0xFF; c++)
                                CodeToGlyphName[c] = mac[c - 30];
                            if (name == "/MacRomanEncoding")
                            {
                                // the PDF reference's differences from the Macintosh set
                                CodeToGlyphName[0xCA] = "space";
                                CodeToGlyphName[0xDB] = "currency";
                                CodeToGlyphName[0xF0] = null;
                            }
                            break;
                        }
                }
                GlyphNameToCode = new Dictionary<string, byte>();
                CodeToUnicode = new string[256];
                for (int i = 0; i < 256; i++)
                {
                    string n = CodeToGlyphName[i];
                    if (n == null)
                    {
                        CodeToGlyphName[i] = ".notdef";
                        continue;
                    }
                    if (!GlyphNameToCode.ContainsKey(n))
                        GlyphNameToCode[n] = (byte)i;
                    char u = GlyphNameToUnicode(n);
                    if (u != '\0')
                        CodeToUnicode[i] = u.ToString();
                }
            }
        }
    }
}
