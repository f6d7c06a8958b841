using System.Collections.Generic;
using System.Resources;
using System.Runtime.Versioning;

namespace C1.Xaml.Pdf.Reader
{
    internal class PdfEncodingMap
    {
        /// <summary>
        /// Keys are ints, so the char literals below are stored under their character codes.
        /// </summary>
        internal static Dictionary<int, byte> CharMap;
        /// <summary>
        /// Glyph-name table. Keys use the default ordinal, case-sensitive comparer, so A and a, or
        /// Euro and euro, are separate entries.
        /// </summary>
        internal static Dictionary<string, char> LgtMap;

        static PdfEncodingMap()
        {
            // Both tables are created here before filling, since the fields have no initializers.
            CharMap = new Dictionary<int, byte>();
            LgtMap = new Dictionary<string, char>();

            // The indexer is used here, so a repeated key would simply replace its earlier byte.
            CharMap['i'] = 0xE1;
            CharMap['k'] = 0xE2;
            CharMap['l'] = 0xE4;
            CharMap['p'] = 0xE9;
            CharMap['q'] = 0xE8;
            CharMap['{'] = 0xF4;
            CharMap['|'] = 0xF6;
            // Numeric keys each map to one byte, and two codes can share a target: 150 and 178
            // both yield 0x2D, so the code cannot be recovered from the byte alone.
            CharMap[150] = 0x2D;
            CharMap[128] = 0xB7;
            CharMap[129] = 0xFC;
            CharMap[137] = 0xDF;
            CharMap[160] = 0xE6;
            CharMap[161] = 0xF8;
            CharMap[164] = 0xA9;
            CharMap[178] = 0x2D;

            // Add throws on a repeated name, and an exception inside a static constructor turns
            // every later use of the class into a TypeInitializationException, so each name must
            // appear once. Single-letter names map to the same letter, and accented capitals
            // follow their base letter in alphabetical order.
            LgtMap.Add("A", 'A');
            LgtMap.Add("AE", 'Æ');
            LgtMap.Add("Aacute", 'Á');
            LgtMap.Add("Acircumflex", 'Â');
            LgtMap.Add("Adieresis", 'Ä');
            LgtMap.Add("Agrave", 'À');
            LgtMap.Add("Aring", 'Å');
            LgtMap.Add("Atilde", 'Ã');
            LgtMap.Add("B", 'B');
            LgtMap.Add("C", 'C');
            LgtMap.Add("Ccedilla", 'Ç');
            LgtMap.Add("D", 'D');
            LgtMap.Add("E", 'E');
            LgtMap.Add("Eacute", 'É');
            LgtMap.Add("Ecircumflex", 'Ê');
            LgtMap.Add("Edieresis", 'Ë');
            LgtMap.Add("Egrave", 'È');
            LgtMap.Add("Eth", 'Ð');
            LgtMap.Add("Euro", '€');
            LgtMap.Add("F", 'F');
            LgtMap.Add("G", 'G');
            LgtMap.Add("H", 'H');
            LgtMap.Add("I", 'I');
            LgtMap.Add("Iacute", 'Í');
            LgtMap.Add("Icircumflex", 'Î');
            LgtMap.Add("Idot", 'İ');
            LgtMap.Add("Idieresis", 'Ï');
            LgtMap.Add("Igrave", 'Ì');
            LgtMap.Add("J", 'J');
            LgtMap.Add("K", 'K');
            LgtMap.Add("L", 'L');
            LgtMap.Add("Lslash", 'Ł');
            LgtMap.Add("M", 'M');
            LgtMap.Add("N", 'N');
            LgtMap.Add("Ntilde", 'Ñ');
            LgtMap.Add("O", 'O');
            LgtMap.Add("OE", 'Œ');
            LgtMap.Add("Oacute", 'Ó');
            LgtMap.Add("Ocircumflex", 'Ô');
            LgtMap.Add("Odieresis", 'Ö');
            LgtMap.Add("Ograve", 'Ò');
            LgtMap.Add("Oslash", 'Ø');
            LgtMap.Add("Otilde", 'Õ');
            LgtMap.Add("P", 'P');
            LgtMap.Add("Q", 'Q');
            LgtMap.Add("R", 'R');
            LgtMap.Add("S", 'S');
            LgtMap.Add("Scaron", 'Š');
            LgtMap.Add("T", 'T');
            LgtMap.Add("Thorn", 'Þ');
            LgtMap.Add("U", 'U');
            LgtMap.Add("Uacute", 'Ú');
            LgtMap.Add("Ucircumflex", 'Û');
            LgtMap.Add("Udieresis", 'Ü');
            LgtMap.Add("Ugrave", 'Ù');
            LgtMap.Add("V", 'V');
            LgtMap.Add("W", 'W');
            LgtMap.Add("X", 'X');
            LgtMap.Add("Y", 'Y');
            LgtMap.Add("Yacute", 'Ý');
            LgtMap.Add("Ydieresis", 'Ÿ');
            LgtMap.Add("Z", 'Z');
            LgtMap.Add("Zcaron", 'Ž');
            // Lowercase names follow, also in alphabetical order. A punctuation mark is looked up
            // by its spelled-out name, such as ampersand for &.
            LgtMap.Add("a", 'a');
            LgtMap.Add("aacute", 'á');
            LgtMap.Add("acircumflex", 'â');
            LgtMap.Add("acute", '´');
            LgtMap.Add("adieresis", 'ä');
            LgtMap.Add("ae", 'æ');
            LgtMap.Add("agrave", 'à');
            LgtMap.Add("ampersand", '&');
            LgtMap.Add("aring", 'å');
            LgtMap.Add("asciicircum", '^');
            LgtMap.Add("asciitilde", '~');
            LgtMap.Add("asterisk", '*');
            LgtMap.Add("at", '@');
            LgtMap.Add("atilde", 'ã');
            LgtMap.Add("b", 'b');
            LgtMap.Add("backslash", '\\');
            LgtMap.Add("bar", '|');
            LgtMap.Add("braceleft", '{');
            LgtMap.Add("braceright", '}');
            LgtMap.Add("bracketleft", '[');
            LgtMap.Add("bracketright", ']');
            LgtMap.Add("breve", '˘');
            LgtMap.Add("brokenbar", '¦');
            LgtMap.Add("bullet", '•');
            LgtMap.Add("c", 'c');
            LgtMap.Add("caron", 'ˇ');
            LgtMap.Add("ccedilla", 'ç');
            LgtMap.Add("cedilla", '¸');
            LgtMap.Add("cent", '¢');
            LgtMap.Add("circumflex", 'ˆ');
            LgtMap.Add("colon", ':');
            LgtMap.Add("comma", ',');
            LgtMap.Add("copyright", '©');
            LgtMap.Add("currency", '¤');
            LgtMap.Add("d", 'd');
            LgtMap.Add("dagger", '†');
            LgtMap.Add("daggerdbl", '‡');
            LgtMap.Add("degree", '°');
            LgtMap.Add("dieresis", '¨');
            LgtMap.Add("divide", '÷');
            LgtMap.Add("dollar", '$');
            LgtMap.Add("dotaccent", '˙');
            LgtMap.Add("dotlessi", 'ı');
            LgtMap.Add("e", 'e');
            LgtMap.Add("eacute", 'é');
            LgtMap.Add("ecircumflex", 'ê');
            LgtMap.Add("edieresis", 'ë');
            LgtMap.Add("egrave", 'è');
            // Digits are spelled out: the names zero to nine each map to their digit character.
            LgtMap.Add("eight", '8');
            LgtMap.Add("ellipsis", '…');
            LgtMap.Add("emdash", '—');
            LgtMap.Add("endash", '–');
            LgtMap.Add("equal", '=');
            LgtMap.Add("eth", 'ð');
            LgtMap.Add("exclam", '!');
            LgtMap.Add("exclamdown", '¡');
            LgtMap.Add("f", 'f');
            // The ligature names fi and fl each map to one precomposed character, so a lookup
            // always returns a single char, even for a two-letter ligature.
            LgtMap.Add("fi", 'ﬁ');
            LgtMap.Add("five", '5');
            LgtMap.Add("fl", 'ﬂ');
            LgtMap.Add("florin", 'ƒ');
            LgtMap.Add("four", '4');
            LgtMap.Add("fraction", '⁄');
            LgtMap.Add("g", 'g');
            LgtMap.Add("germandbls", 'ß');
            LgtMap.Add("grave", '`');
            LgtMap.Add("greater", '>');
            LgtMap.Add("guillemotleft", '«');
            LgtMap.Add("guillemotright", '»');
            LgtMap.Add("guilsinglleft", '‹');
            LgtMap.Add("guilsinglright", '›');
            LgtMap.Add("h", 'h');
            LgtMap.Add("hungarumlaut", '˝');
            // The name hyphen gives the ASCII hyphen-minus, while minus further down gives a
            // separate minus sign, so the two names do not collapse into one character.
            LgtMap.Add("hyphen", '-');
            LgtMap.Add("i", 'i');
            LgtMap.Add("iacute", 'í');
            LgtMap.Add("icircumflex", 'î');
            LgtMap.Add("idieresis", 'ï');
            LgtMap.Add("igrave", 'ì');
            LgtMap.Add("j", 'j');
            LgtMap.Add("k", 'k');
            LgtMap.Add("l", 'l');
            LgtMap.Add("less", '<');
            LgtMap.Add("logicalnot", '¬');
            LgtMap.Add("lslash", 'ł');
            LgtMap.Add("m", 'm');
            // The name is used exactly as spelled, so a lookup of plain macron does not find this
            // entry.
            LgtMap.Add("macron305370257257", '¯');
            LgtMap.Add("minus", '−');
            LgtMap.Add("mu", 'µ');
            LgtMap.Add("multiply", '×');
            LgtMap.Add("n", 'n');
            LgtMap.Add("nine", '9');
            LgtMap.Add("ntilde", 'ñ');
            LgtMap.Add("numbersign", '#');
            LgtMap.Add("o", 'o');
            LgtMap.Add("oacute", 'ó');
            LgtMap.Add("ocircumflex", 'ô');
            LgtMap.Add("odieresis", 'ö');
            LgtMap.Add("oe", 'œ');
            LgtMap.Add("ogonek", '˛');
            LgtMap.Add("ograve", 'ò');
            LgtMap.Add("ohungarumlaut", 'ő');
            LgtMap.Add("one", '1');
            LgtMap.Add("onehalf", '½');
            LgtMap.Add("onequarter", '¼');
            LgtMap.Add("onesuperior", '¹');
            LgtMap.Add("ordfeminine", 'ª');
            LgtMap.Add("ordmasculine", 'º');
            LgtMap.Add("oslash", 'ø');
            LgtMap.Add("otilde", 'õ');
            LgtMap.Add("p", 'p');
            LgtMap.Add("paragraph", '¶');
            LgtMap.Add("parenleft", '(');
            LgtMap.Add("parenright", ')');
            LgtMap.Add("percent", '%');
            LgtMap.Add("period", '.');
            LgtMap.Add("periodcentered", '·');
            LgtMap.Add("perthousand", '‰');
            LgtMap.Add("plus", '+');
            LgtMap.Add("plusminus", '±');
            LgtMap.Add("q", 'q');
            LgtMap.Add("question", '?');
            LgtMap.Add("questiondown", '¿');
            LgtMap.Add("quotedbl", '"');
            LgtMap.Add("quotedblbase", '„');
            LgtMap.Add("quotedblleft", '“');
            LgtMap.Add("quotedblright", '”');
            LgtMap.Add("quoteleft", '‘');
            LgtMap.Add("quoteright", '’');
            LgtMap.Add("quotesinglbase", '‚');
            LgtMap.Add("quotesingle", '\'');
            LgtMap.Add("r", 'r');
            LgtMap.Add("registered", '®');
            LgtMap.Add("ring", '˚');
            LgtMap.Add("s", 's');
            LgtMap.Add("scaron", 'š');
            LgtMap.Add("scedilla", 'ş');
            LgtMap.Add("section", '§');
            LgtMap.Add("semicolon", ';');
            LgtMap.Add("seven", '7');
            LgtMap.Add("six", '6');
            LgtMap.Add("slash", '/');
            LgtMap.Add("space", ' ');
            LgtMap.Add("sterling", '£');
            LgtMap.Add("t", 't');
            LgtMap.Add("thorn", 'þ');
            LgtMap.Add("three", '3');
            LgtMap.Add("threequarters", '¾');
            LgtMap.Add("threesuperior", '³');
            LgtMap.Add("tilde", '˜');
            LgtMap.Add("trademark", '™');
            LgtMap.Add("two", '2');
            LgtMap.Add("twosuperior", '²');
            LgtMap.Add("u", 'u');
            LgtMap.Add("uacute", 'ú');
            LgtMap.Add("ucircumflex", 'û');
            LgtMap.Add("udieresis", 'ü');
            LgtMap.Add("ugrave", 'ù');
            LgtMap.Add("underscore", '_');
            LgtMap.Add("v", 'v');
            LgtMap.Add("w", 'w');
            LgtMap.Add("x", 'x');
            LgtMap.Add("y", 'y');
            LgtMap.Add("yacute", 'ý');
            LgtMap.Add("ydieresis", 'ÿ');
            LgtMap.Add("yen", '¥');
            LgtMap.Add("z", 'z');
            LgtMap.Add("zcaron", 'ž');
            LgtMap.Add("zero", '0');
            // A second alphabetical block starts here with Greek letters, arrows and other
            // symbols. Its euro is a lowercase key separate from Euro above, and both give the
            // same character.
            LgtMap.Add("alpha", 'α');
            LgtMap.Add("arrowdown", '↓');
            LgtMap.Add("arrowleft", '←');
            LgtMap.Add("arrowright", '→');
            LgtMap.Add("arrowup", '↑');
            LgtMap.Add("beta", 'β');
            LgtMap.Add("delta", 'δ');
            LgtMap.Add("eta", 'η');
            LgtMap.Add("euro", '€');
            LgtMap.Add("infinity", '∞');
            LgtMap.Add("integral", '∫');
            LgtMap.Add("kappa", 'κ');
            LgtMap.Add("lambda", 'λ');
            // Written as an escape so the non-breaking space is visible in source; it differs from
            // the ordinary space that the name space maps to.
            LgtMap.Add("nonbreakingspace", '\u00a0');
            LgtMap.Add("nu", 'ν');
            LgtMap.Add("omega", 'ω');
            LgtMap.Add("omicron", 'ο');
            LgtMap.Add("peseta", '₧');
            LgtMap.Add("phi", 'φ');
            LgtMap.Add("pi", 'π');
            // These three names map to characters outside Latin-1, so a caller that narrows the
            // result to one byte would lose them.
            LgtMap.Add("quotedblmonospace", '＂');
            LgtMap.Add("quotedblprime", '〞');
            LgtMap.Add("quotedblprimereversed", '〝');
            LgtMap.Add("rho", 'ρ');
            LgtMap.Add("sigma", 'σ');
            LgtMap.Add("theta", 'θ');
            LgtMap.Add("xi", 'ξ');
            LgtMap.Add("zeta", 'ζ');
        }
    }
}
