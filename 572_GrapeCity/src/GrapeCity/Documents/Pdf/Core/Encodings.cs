// The simple fonts' encodings (a font's /Encoding: a predefined name or a dictionary with a base encoding and
// /Differences), as the simple, Type 1, Type 3 and TrueType fonts and the two first-commit encodings
// (AdobeStandardEncoding, CustomEncoding) use them: each code's glyph name, each name's code, each code's text.
// A glyph name's text follows the Adobe glyph naming rules: the standard Latin names, "uniXXXX" and "uXXXX[XX]"
// names, ligatures joined by '_' and suffixes after '.'. Written from their callers.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using GrapeCity.Documents.Pdf.Parser;
using GrapeCity.Documents.Pdf.Spec;
using GrapeCity.Documents.Pdf.Writer;

namespace GrapeCity.Documents.Pdf.Text.Encodings
{
    /// <summary>
    /// A single-byte encoding: code to glyph name, glyph name to code, code to text.
    /// </summary>
    internal abstract class Encoding : IPdfIndirectSerializableObject
    {
        public string[] CodeToGlyphName = new string[256];
        public Dictionary<string, byte> GlyphNameToCode = new Dictionary<string, byte>();
        public string[] CodeToUnicode = new string[256];

        /// <summary>
        /// A predefined encoding stands for no object of the file.
        /// </summary>
        internal virtual PdfObjID OldObjID
        {
            get => PdfObjID.Empty;
            set { }
        }

        /// <summary>
        /// Names a code; the name's code is the first code given it.
        /// </summary>
        protected void Register(byte code, string glyphName)
        {
            CodeToGlyphName[code] = glyphName;
            if (glyphName == null)
            {
                CodeToUnicode[code] = null;
                return;
            }
            if (!GlyphNameToCode.ContainsKey(glyphName))
                GlyphNameToCode[glyphName] = code;
            CodeToUnicode[code] = GlyphNames.ToUnicode(glyphName);
        }

        public bool TryGetUnicode(uint code, out string unicode)
        {
            unicode = code < 256 ? CodeToUnicode[code] : null;
            return unicode != null;
        }

        /// <summary>
        /// The encodings a name gives: StandardEncoding, WinAnsiEncoding, MacRomanEncoding; null for others.
        /// </summary>
        public static Encoding GetPredefined(string name)
        {
            switch (name)
            {
                case AdobeStandardEncoding.Name:
                    return AdobeStandardEncoding.Instance;
                case WinAnsiEncoding.Name:
                    return WinAnsiEncoding.Instance;
                case MacRomanEncoding.Name:
                    return MacRomanEncoding.Instance;
            }
            return null;
        }

        PdfObjID IPdfIndirectSerializableObject.OldObjID
        {
            get => OldObjID;
            set => OldObjID = value;
        }

        void IPdfIndirectSerializableObject.Loaded(GcPdfDocument doc)
        {
        }

        /// <summary>
        /// A font's /Encoding: a name, or a dictionary whose Differences ([code name name ... code name ...])
        /// lie over its BaseEncoding (the standard encoding when it names none).
        /// </summary>
        internal class Parser : PdfObjParser<Encoding, object>
        {
            public static readonly Parser Instance = new Parser();

            protected override bool TryParse(PdfParser parser, object value, out Encoding obj)
            {
                obj = null;
                if (value is string name)
                {
                    obj = GetPredefined(name);
                    return obj != null;
                }
                var pdh = value as IPdfDictHolder;
                if (pdh == null)
                    return false;
                var enc = new CustomEncoding();
                enc.BaseEncoding = GetPredefined(pdh.GetName("BaseEncoding")) ?? AdobeStandardEncoding.Instance;
                if (pdh.TryGetArray("Differences", out var diffs))
                {
                    int code = -1;
                    for (int i = 0; i < diffs.Value.Count; i++)
                    {
                        if (diffs.TryGetInt(i, out int c))
                            code = c;
                        else if (code >= 0 && code < 256 && diffs.TryGetName(i, out string glyph))
                            enc.Differences[code++] = glyph;
                    }
                }
                enc.Update();
                obj = enc;
                return true;
            }
        }
    }

    /// <summary>
    /// WinAnsiEncoding (PDF 1.7, annex D): Windows code page 1252's Latin characters.
    /// </summary>
    internal class WinAnsiEncoding : Encoding
    {
        public const string Name = "WinAnsiEncoding";

        public static readonly WinAnsiEncoding Instance = new WinAnsiEncoding();

        private WinAnsiEncoding()
        {
            GlyphNames.RegisterAscii(Register);
            string[] high =
            {
                "Euro", null, "quotesinglbase", "florin", "quotedblbase", "ellipsis", "dagger", "daggerdbl",
                "circumflex", "perthousand", "Scaron", "guilsinglleft", "OE", null, "Zcaron", null,
                null, "quoteleft", "quoteright", "quotedblleft", "quotedblright", "bullet", "endash", "emdash",
                "tilde", "trademark", "scaron", "guilsinglright", "oe", null, "zcaron", "Ydieresis",
            };
            for (int i = 0; i < high.Length; i++)
                if (high[i] != null)
                    Register((byte)(0x80 + i), high[i]);
            Register(0xA0, "space");
            for (int i = 1; i < GlyphNames.Latin1.Length; i++)
                Register((byte)(0xA0 + i), GlyphNames.Latin1[i]);
        }
    }

    /// <summary>
    /// MacRomanEncoding (PDF 1.7, annex D): the Mac OS Roman Latin characters.
    /// </summary>
    internal class MacRomanEncoding : Encoding
    {
        public const string Name = "MacRomanEncoding";

        public static readonly MacRomanEncoding Instance = new MacRomanEncoding();

        private MacRomanEncoding()
        {
            GlyphNames.RegisterAscii(Register);
            string[] high =
            {
                "Adieresis", "Aring", "Ccedilla", "Eacute", "Ntilde", "Odieresis", "Udieresis", "aacute",
                "agrave", "acircumflex", "adieresis", "atilde", "aring", "ccedilla", "eacute", "egrave",
                "ecircumflex", "edieresis", "iacute", "igrave", "icircumflex", "idieresis", "ntilde", "oacute",
                "ograve", "ocircumflex", "odieresis", "otilde", "uacute", "ugrave", "ucircumflex", "udieresis",
                "dagger", "degree", "cent", "sterling", "section", "bullet", "paragraph", "germandbls",
                "registered", "copyright", "trademark", "acute", "dieresis", null, "AE", "Oslash",
                null, "plusminus", null, null, "yen", "mu", null, null,
                null, null, null, "ordfeminine", "ordmasculine", null, "ae", "oslash",
                "questiondown", "exclamdown", "logicalnot", null, "florin", null, null, "guillemotleft",
                "guillemotright", "ellipsis", "space", "Agrave", "Atilde", "Otilde", "OE", "oe",
                "endash", "emdash", "quotedblleft", "quotedblright", "quoteleft", "quoteright", "divide", null,
                "ydieresis", "Ydieresis", "fraction", "currency", "guilsinglleft", "guilsinglright", "fi", "fl",
                "daggerdbl", "periodcentered", "quotesinglbase", "quotedblbase", "perthousand", "Acircumflex", "Ecircumflex", "Aacute",
                "Edieresis", "Egrave", "Iacute", "Icircumflex", "Idieresis", "Igrave", "Oacute", "Ocircumflex",
                null, "Ograve", "Uacute", "Ucircumflex", "Ugrave", "dotlessi", "circumflex", "tilde",
                "macron", "breve", "dotaccent", "ring", "cedilla", "hungarumlaut", "ogonek", "caron",
            };
            for (int i = 0; i < high.Length; i++)
                if (high[i] != null)
                    Register((byte)(0x80 + i), high[i]);
        }
    }

    /// <summary>
    /// Glyph names and their text.
    /// </summary>
    internal static class GlyphNames
    {
        /// <summary>
        /// The Latin-1 names of U+00A0 to U+00FF (the first, the no-break space, stands as "space" in the
        /// encodings).
        /// </summary>
        internal static readonly string[] Latin1 =
        {
            "nbspace", "exclamdown", "cent", "sterling", "currency", "yen", "brokenbar", "section",
            "dieresis", "copyright", "ordfeminine", "guillemotleft", "logicalnot", "hyphen", "registered", "macron",
            "degree", "plusminus", "twosuperior", "threesuperior", "acute", "mu", "paragraph", "periodcentered",
            "cedilla", "onesuperior", "ordmasculine", "guillemotright", "onequarter", "onehalf", "threequarters", "questiondown",
            "Agrave", "Aacute", "Acircumflex", "Atilde", "Adieresis", "Aring", "AE", "Ccedilla",
            "Egrave", "Eacute", "Ecircumflex", "Edieresis", "Igrave", "Iacute", "Icircumflex", "Idieresis",
            "Eth", "Ntilde", "Ograve", "Oacute", "Ocircumflex", "Otilde", "Odieresis", "multiply",
            "Oslash", "Ugrave", "Uacute", "Ucircumflex", "Udieresis", "Yacute", "Thorn", "germandbls",
            "agrave", "aacute", "acircumflex", "atilde", "adieresis", "aring", "ae", "ccedilla",
            "egrave", "eacute", "ecircumflex", "edieresis", "igrave", "iacute", "icircumflex", "idieresis",
            "eth", "ntilde", "ograve", "oacute", "ocircumflex", "otilde", "odieresis", "divide",
            "oslash", "ugrave", "uacute", "ucircumflex", "udieresis", "yacute", "thorn", "ydieresis",
        };

        static readonly string[] s_ascii =
        {
            "space", "exclam", "quotedbl", "numbersign", "dollar", "percent", "ampersand", "quotesingle",
            "parenleft", "parenright", "asterisk", "plus", "comma", "hyphen", "period", "slash",
            "zero", "one", "two", "three", "four", "five", "six", "seven", "eight", "nine",
            "colon", "semicolon", "less", "equal", "greater", "question", "at",
        };

        static readonly string[] s_asciiAfterZ =
        {
            "bracketleft", "backslash", "bracketright", "asciicircum", "underscore", "grave",
        };

        static readonly string[] s_asciiAfterz = { "braceleft", "bar", "braceright", "asciitilde" };

        /// <summary>
        /// Names codes 0x20-0x7E with the ASCII glyph names.
        /// </summary>
        internal static void RegisterAscii(Action<byte, string> register)
        {
            for (int i = 0; i < s_ascii.Length; i++)
                register((byte)(0x20 + i), s_ascii[i]);
            for (int i = 0; i < 26; i++)
            {
                register((byte)('A' + i), ((char)('A' + i)).ToString());
                register((byte)('a' + i), ((char)('a' + i)).ToString());
            }
            for (int i = 0; i < s_asciiAfterZ.Length; i++)
                register((byte)(0x5B + i), s_asciiAfterZ[i]);
            for (int i = 0; i < s_asciiAfterz.Length; i++)
                register((byte)(0x7B + i), s_asciiAfterz[i]);
        }

        static readonly Dictionary<string, string> s_names = Build();

        static Dictionary<string, string> Build()
        {
            var d = new Dictionary<string, string>();
            RegisterAscii((code, name) => d[name] = ((char)code).ToString());
            for (int i = 0; i < Latin1.Length; i++)
                d[Latin1[i]] = ((char)(0xA0 + i)).ToString();
            (string, int)[] others =
            {
                ("quoteleft", 0x2018), ("quoteright", 0x2019), ("quotedblleft", 0x201C), ("quotedblright", 0x201D),
                ("quotesinglbase", 0x201A), ("quotedblbase", 0x201E), ("guilsinglleft", 0x2039), ("guilsinglright", 0x203A),
                ("endash", 0x2013), ("emdash", 0x2014), ("bullet", 0x2022), ("ellipsis", 0x2026), ("dagger", 0x2020),
                ("daggerdbl", 0x2021), ("perthousand", 0x2030), ("trademark", 0x2122), ("Euro", 0x20AC), ("florin", 0x0192),
                ("fraction", 0x2044), ("fi", 0xFB01), ("fl", 0xFB02), ("OE", 0x0152), ("oe", 0x0153), ("Scaron", 0x0160),
                ("scaron", 0x0161), ("Zcaron", 0x017D), ("zcaron", 0x017E), ("Ydieresis", 0x0178), ("Lslash", 0x0141),
                ("lslash", 0x0142), ("dotlessi", 0x0131), ("circumflex", 0x02C6), ("tilde", 0x02DC), ("caron", 0x02C7),
                ("breve", 0x02D8), ("dotaccent", 0x02D9), ("ring", 0x02DA), ("ogonek", 0x02DB), ("hungarumlaut", 0x02DD),
                ("minus", 0x2212),
            };
            foreach (var (name, code) in others)
                d[name] = ((char)code).ToString();
            return d;
        }

        /// <summary>
        /// The text of a glyph name; null when the name gives none.
        /// </summary>
        public static string ToUnicode(string glyphName)
        {
            if (string.IsNullOrEmpty(glyphName))
                return null;
            int dot = glyphName.IndexOf('.');
            if (dot == 0)
                return null;
            if (dot > 0)
                glyphName = glyphName.Substring(0, dot);
            if (glyphName.IndexOf('_') >= 0)
            {
                var sb = new StringBuilder();
                foreach (var part in glyphName.Split('_'))
                {
                    var t = ToUnicode(part);
                    if (t == null)
                        return null;
                    sb.Append(t);
                }
                return sb.ToString();
            }
            if (s_names.TryGetValue(glyphName, out var text))
                return text;
            if (glyphName.Length >= 7 && (glyphName.Length - 3) % 4 == 0 && glyphName.StartsWith("uni", StringComparison.Ordinal))
            {
                var sb = new StringBuilder();
                for (int i = 3; i < glyphName.Length; i += 4)
                {
                    if (!int.TryParse(glyphName.Substring(i, 4), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out int v) ||
                        glyphName.Substring(i, 4).ToUpperInvariant() != glyphName.Substring(i, 4) || v >= 0xD800 && v <= 0xDFFF)
                        return null;
                    sb.Append((char)v);
                }
                return sb.ToString();
            }
            if (glyphName.Length >= 5 && glyphName.Length <= 7 && glyphName[0] == 'u' &&
                int.TryParse(glyphName.Substring(1), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out int u) &&
                glyphName.Substring(1).ToUpperInvariant() == glyphName.Substring(1) && u <= 0x10FFFF && !(u >= 0xD800 && u <= 0xDFFF))
                return char.ConvertFromUtf32(u);
            return null;
        }
    }
}
