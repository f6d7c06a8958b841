/*
 * Builds the fixed table that pairs single-byte character codes with PostScript glyph names for
 * the standard encoding. All pairs are added once, in the private constructor, through the base
 * Encoding's Register method. The single shared Instance is the only object of this type. Codes
 * that are never registered get no name from this table.
 */
using System.Text;

namespace GrapeCity.Documents.Pdf.Text.Encodings
{
    // Adobe Standard encoding algorithm.
    // 9.6.6.2 Standard Encoding
    // Adobe Technical Note #5091 Appendix A
    // http://pubstorage.arsdigita.com/public/file/adobetechnicalnotesinort/5091.pdf
    internal class AdobeStandardEncoding : Encoding
    {
        /// <summary>
        /// The PDF encoding name of this table, exposed as a constant.
        /// </summary>
        public const string Name = "StandardEncoding";

        /// <summary>
        /// Private, so the shared Instance is the only table. Each code and each glyph name appears
        /// only once among the Register calls, so the order of the calls does not change which
        /// pairs end up registered.
        /// </summary>
        private AdobeStandardEncoding()
        {
            Register(0xB3, "daggerdbl");    // double dagger

            // Codes 0x64 to 0x7E here, together with 0x20 to 0x63 further down, cover the whole
            // printable range 0x20 to 0x7E with one name per code.
            Register(0x64, "d");
            Register(0x65, "e");
            Register(0x66, "f");
            Register(0x67, "g");
            Register(0x68, "h");
            Register(0x69, "i");
            Register(0x6A, "j");
            Register(0x6B, "k");
            Register(0x6C, "l");
            Register(0x6D, "m");
            Register(0x6E, "n");
            Register(0x6F, "o");
            Register(0x70, "p");
            Register(0x71, "q");
            Register(0x72, "r");
            Register(0x73, "s");
            Register(0x74, "t");
            Register(0x75, "u");
            Register(0x76, "v");
            Register(0x77, "w");
            Register(0x78, "x");
            Register(0x79, "y");
            Register(0x7A, "z");
            Register(0x7B, "braceleft");
            Register(0x7C, "bar");
            Register(0x7D, "braceright");
            Register(0x7E, "asciitilde");
            // Above 0x7E only the listed codes get a name. Gaps such as 0xB0, 0xB5, 0xBE, 0xC0,
            // 0xC9, 0xCC and 0xD1 to 0xE0 are never registered.
            Register(0xA1, "exclamdown");
            Register(0xA2, "cent");
            Register(0xA3, "sterling");
            Register(0xA4, "fraction");
            Register(0xA5, "yen");
            Register(0xA6, "florin");
            Register(0xA7, "section");
            Register(0xA8, "currency");
            Register(0xA9, "quotesingle");
            Register(0xAA, "quotedblleft");
            Register(0xAB, "guillemotleft");
            Register(0xAC, "guilsinglleft");
            Register(0xAD, "guilsinglright");
            Register(0xAE, "fi");
            Register(0xAF, "fl");
            Register(0xB1, "endash");
            Register(0xB2, "dagger");
            Register(0xB4, "periodcentered");
            Register(0xB6, "paragraph");
            Register(0xB7, "bullet");
            Register(0xB8, "quotesinglbase");
            Register(0xB9, "quotedblbase");
            Register(0xBA, "quotedblright");
            Register(0xBB, "guillemotright");
            Register(0xBC, "ellipsis");
            Register(0xBD, "perthousand");
            Register(0xBF, "questiondown");
            Register(0xC1, "grave");
            Register(0xC2, "acute");
            Register(0xC3, "circumflex");
            Register(0xC4, "tilde");
            Register(0xC5, "macron");
            Register(0xC6, "breve");
            Register(0xC7, "dotaccent");
            Register(0xC8, "dieresis");
            Register(0xCA, "ring");
            Register(0xCB, "cedilla");
            Register(0xCD, "hungarumlaut");
            Register(0xCE, "ogonek");
            Register(0xCF, "caron");
            Register(0xD0, "emdash");
            Register(0xE1, "AE");
            Register(0xE3, "ordfeminine");
            Register(0xE8, "Lslash");
            Register(0xE9, "Oslash");
            Register(0xEA, "OE");
            Register(0xEB, "ordmasculine");
            Register(0xF1, "ae");
            Register(0xF5, "dotlessi");
            Register(0xF8, "lslash");
            Register(0xF9, "oslash");
            Register(0xFA, "oe");
            Register(0xFB, "germandbls");
            // This block mostly follows the ASCII names, but 0x27 is quoteright and 0x60 is
            // quoteleft rather than the ASCII apostrophe and grave.
            Register(0x20, "space");
            Register(0x21, "exclam");
            Register(0x22, "quotedbl");
            Register(0x23, "numbersign");
            Register(0x24, "dollar");
            Register(0x25, "percent");
            Register(0x26, "ampersand");
            Register(0x27, "quoteright");
            Register(0x28, "parenleft");
            Register(0x29, "parenright");
            Register(0x2A, "asterisk");
            Register(0x2B, "plus");
            Register(0x2C, "comma");
            Register(0x2D, "hyphen");
            Register(0x2E, "period");
            Register(0x2F, "slash");
            Register(0x30, "zero");
            Register(0x31, "one");
            Register(0x32, "two");
            Register(0x33, "three");
            Register(0x34, "four");
            Register(0x35, "five");
            Register(0x36, "six");
            Register(0x37, "seven");
            Register(0x38, "eight");
            Register(0x39, "nine");
            Register(0x3A, "colon");
            Register(0x3B, "semicolon");
            Register(0x3C, "less");
            Register(0x3D, "equal");
            Register(0x3E, "greater");
            Register(0x3F, "question");
            Register(0x40, "at");
            Register(0x41, "A");
            Register(0x42, "B");
            Register(0x43, "C");
            Register(0x44, "D");
            Register(0x45, "E");
            Register(0x46, "F");
            Register(0x47, "G");
            Register(0x48, "H");
            Register(0x49, "I");
            Register(0x4A, "J");
            Register(0x4B, "K");
            Register(0x4C, "L");
            Register(0x4D, "M");
            Register(0x4E, "N");
            Register(0x4F, "O");
            Register(0x50, "P");
            Register(0x51, "Q");
            Register(0x52, "R");
            Register(0x53, "S");
            Register(0x54, "T");
            Register(0x55, "U");
            Register(0x56, "V");
            Register(0x57, "W");
            Register(0x58, "X");
            Register(0x59, "Y");
            Register(0x5A, "Z");
            Register(0x5B, "bracketleft");
            Register(0x5C, "backslash");
            Register(0x5D, "bracketright");
            Register(0x5E, "asciicircum");
            Register(0x5F, "underscore");
            Register(0x60, "quoteleft");
            Register(0x61, "a");
            Register(0x62, "b");
            Register(0x63, "c");
        }

        /// <summary>
        /// Created once, when the type is initialized, and shared by every user.
        /// CustomEncoding.Update clones this table's arrays and copies its dictionary, so
        /// differences are not written into this table.
        /// </summary>
        public static readonly AdobeStandardEncoding Instance = new AdobeStandardEncoding();
    }
}
