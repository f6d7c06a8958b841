// Joined from 373_C1's copy of this class (the same rich text box on UWP): it stands in no WPF part.
using C1.WPF.RichTextBox.Documents;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows;

namespace C1.WPF.RichTextBox
{
    /// <summary>
    /// Static helpers for layout: packing font settings into one uint, measuring characters and
    /// strings with cached widths, shaping Arabic letters, classifying script ranges and building
    /// configured TextBlocks. All lists and caches here are static and shared by every caller.
    /// </summary>
    internal static class TextHelper
    {
        /// <summary>
        /// Letters that count as a joining neighbour when they come before the character being
        /// converted.
        /// </summary>
        internal static char[] _prevArabicSet = { 'ج', 'ح', 'خ', 'ه', 'ع', 'غ', 'ف', 'ق',
                                                    'ث', 'ص', 'ض', 'ط', 'ك', 'م', 'ن', 'ت',
                                                    'ل', 'ب', 'ي', 'س', 'ش', 'ظ', 'ئ' };
        /// <summary>
        /// Letters that count as a joining neighbour when they come after it. This set also lists
        /// letters that _prevArabicSet lacks, so some letters join only as the following neighbour.
        /// </summary>
        internal static char[] _nextArabicSet = { 'ج', 'ح', 'خ', 'ه', 'ع', 'غ', 'ف', 'ق', 'ث',
                                                    'ص', 'ض', 'ط', 'ك', 'م', 'ن', 'ت', 'ل', 'ب',
                                                    'ي', 'س', 'ش', 'ظ', 'ئ', 'ا', 'أ', 'إ', 'آ', 'د',
                                                    'ذ', 'ر', 'ز', 'و','ؤ', 'ة', 'ى'};
        /// <summary>
        /// Letters ConvertArabicCharacter can reshape. Its 36 entries line up by index with the 36
        /// rows of _resultArabicSet.
        /// </summary>
        internal static char[] _mappingArabicSet = { 'ء', 'آ', 'أ', 'ؤ', 'إ', 'ئ', 'ا', 'ب',
                                                    'ة', 'ت', 'ث', 'ج', 'ح', 'خ', 'د', 'ذ', 'ر', 'ز',
                                                    'س', 'ش', 'ص', 'ض', 'ط', 'ظ', 'ع', 'غ', 'ف', 'ق', 'ك',
                                                    'ل', 'م', 'ن', 'ه', 'و', 'ى', 'ي' };
        /// <summary>
        /// Each row holds four forms of the matching letter. The column is chosen from the two
        /// neighbours, as ConvertArabicCharacter does it.
        /// </summary>
        internal static char[][] _resultArabicSet = {
                new char[]{ '\uFE80', '\uFE80', '\uFE80', '\uFE80' },
                new char[]{ '\uFE82', '\uFE81', '\uFE82', '\uFE81' },
                new char[]{ '\uFE84', '\uFE83', '\uFE84', '\uFE83' },
                new char[]{ '\uFE86', '\uFE85', '\uFE86', '\uFE85' },
                new char[]{ '\uFE88', '\uFE87', '\uFE88', '\uFE87' },
                new char[]{ '\uFE8A', '\uFE8B', '\uFE8C', '\uFE89' },
                new char[]{ '\uFE8E', '\uFE8D', '\uFE8E', '\uFE8D' },
                new char[]{ '\uFE90', '\uFE91', '\uFE92', '\uFE8F' },
                new char[]{ '\uFE94', '\uFE93', '\uFE93', '\uFE93' },
                new char[]{ '\uFE96', '\uFE97', '\uFE98', '\uFE95' },
                new char[]{ '\uFE9A', '\uFE9B', '\uFE9C', '\uFE99' },
                new char[]{ '\uFE9E', '\uFE9F', '\uFEA0', '\uFE9D' },
                new char[]{ '\uFEA2', '\uFEA3', '\uFEA4', '\uFEA1' },
                new char[]{ '\uFEA6', '\uFEA7', '\uFEA8', '\uFEA5' },
                new char[]{ '\uFEAA', '\uFEA9', '\uFEAA', '\uFEA9' },
                new char[]{ '\uFEAC', '\uFEAB', '\uFEAC', '\uFEAB' },
                new char[]{ '\uFEAE', '\uFEAD', '\uFEAE', '\uFEAD' },
                new char[]{ '\uFEB0', '\uFEAF', '\uFEB0', '\uFEAF' },
                new char[]{ '\uFEB2', '\uFEB3', '\uFEB4', '\uFEB1' },
                new char[]{ '\uFEB6', '\uFEB7', '\uFEB8', '\uFEB5' },
                new char[]{ '\uFEBA', '\uFEBB', '\uFEBC', '\uFEB9' }, 
                new char[]{ '\uFEBE', '\uFEBF', '\uFEC0', '\uFEBD' },
                new char[]{ '\uFEC2', '\uFEC3', '\uFEC4', '\uFEC1' },
                new char[]{ '\uFEC6', '\uFEC7', '\uFEC8', '\uFEC5' },
                new char[]{ '\uFECA', '\uFECB', '\uFECC', '\uFEC9' },
                new char[]{ '\uFECE', '\uFECF', '\uFED0', '\uFECD' },
                new char[]{ '\uFED2', '\uFED3', '\uFED4', '\uFED1' },
                new char[]{ '\uFED6', '\uFED7', '\uFED8', '\uFED5' },
                new char[]{ '\uFEDA', '\uFEDB', '\uFEDC', '\uFED9' },
                new char[]{ '\uFEDE', '\uFEDF', '\uFEE0', '\uFEDD' },
                new char[]{ '\uFEE2', '\uFEE3', '\uFEE4', '\uFEE1' },
                new char[]{ '\uFEE6', '\uFEE7', '\uFEE8', '\uFEE5' },
                new char[]{ '\uFEEA', '\uFEEB', '\uFEEC', '\uFEE9' },
                new char[]{ '\uFEEE', '\uFEED', '\uFEEE', '\uFEED' },
                new char[]{ '\uFEF0', '\uFEEF', '\uFEF0', '\uFEEF' },
                new char[]{ '\uFEF2', '\uFEF3', '\uFEF4', '\uFEF1' }
            };
        /// <summary>
        /// Width per unit of font size, keyed by a font-and-text code. The code here only adds or
        /// overwrites entries.
        /// </summary>
        private static Dictionary<uint, double> _charWidth = new Dictionary<uint, double>();

        /// <summary>
        /// Family codes are indexes into this list, so existing entries must keep their order. The
        /// list must also stay above DefaultFontPack, whose initializer calls EncodeFamily, because
        /// static fields are initialized in text order.
        /// </summary>
        private static List<FontFamilyInfo> _families = new List<FontFamilyInfo>()
        {
            new FontFamilyInfo(new FontFamily("Segoe UI")){ XHeight = 0.53f },
            new FontFamilyInfo(new FontFamily("Arial")){ XHeight = 0.52f },
            new FontFamilyInfo(new FontFamily("Arial Black")){ XHeight = 0.519f },
            new FontFamilyInfo(new FontFamily("Comic Sans MS")){ XHeight = 0.532f },
            new FontFamilyInfo(new FontFamily("Courier New")){ XHeight = 0.424f },
            new FontFamilyInfo(new FontFamily("Lucida Grande")){ XHeight = 0.53f },
            new FontFamilyInfo(new FontFamily("Lucida Sans Unicode")){ XHeight = 0.53f },
            new FontFamilyInfo(new FontFamily("Times New Roman")){ XHeight = 0.448f },
            new FontFamilyInfo(new FontFamily("Trebuchet MS")){ XHeight = 0.522f },
            new FontFamilyInfo(new FontFamily("Verdana")){ XHeight = 0.545f }
        };
        /// <summary>
        /// Returns the live list, which EncodeFamily may extend.
        /// </summary>
        public static List<FontFamilyInfo> Families
        {
            get { return _families; }
        }
        /// <summary>
        /// The order defines weight codes and the three-step moves of Bolder and Lighter. Its ten
        /// entries fit the four bits reserved for weight, and like _families it must be initialized
        /// before DefaultFontPack.
        /// </summary>
        private static List<FontWeight> _fontWeights = new List<FontWeight>()
        {
            FontWeights.Thin,
            FontWeights.ExtraLight,
            FontWeights.Light,
            FontWeights.Normal,
            FontWeights.Medium,
            FontWeights.SemiBold,
            FontWeights.Bold,
            FontWeights.ExtraBold,
            FontWeights.Black,
            FontWeights.ExtraBlack
        };
        /// <summary>
        /// Two-character pairs that IsThaiDiphthongs looks up.
        /// </summary>
        private static List<string> _thaiDiphthongs = new List<string>()
        {
            "อะ", "อย", "ยะ", "ยว", "าะ", "าย", "าว", "วะ", "วย"
        };
        /// <summary>
        /// ASCII and full-width sentence-ending marks.
        /// </summary>
        private static List<char> _sentenceEnd = new List<char>()
        {
            '.',
            '!',
            '?',
            '。',
            '！',
            '？'
        };



        // bit length of font characteristics
        internal const int weightBits = 4;
        /// <summary>
        /// Packed layout, from low bits to high: 16 bits of character, 4 bits of weight, 1 bit of
        /// style, and the remaining 11 bits for family.
        /// </summary>
        internal const int styleBits = 1;
        internal const int charBits = 16;
        /// <summary>
        /// Added to, or swapped in for, whitespace so that it is measured next to a visible glyph
        /// whose own width is then subtracted.
        /// </summary>
        private const string additionalText = "a";
        #region ** packed font codes

        /// <summary>
        /// Gets code that represents the default font.
        /// </summary>
        public static readonly uint DefaultFontPack = PackFont(EncodeFamily(DefaultFontFamily), EncodeWeight(FontWeights.Normal), EncodeStyle(FontStyles.Normal));

        /// <summary>
        /// Encode font settings to a 32bit integer.
        /// </summary>
        /// <param name="family"></param>
        /// <param name="weight"></param>
        /// <param name="style"></param>
        /// <returns></returns>
        /// <remarks>
        /// Use UnpackFont to get codes of each part.
        /// </remarks>
        public static uint PackFont(uint family, uint weight, uint style)
        {
            // Example: family 1, weight 3, style 0 gives (3 ^ 0 ^ (1 << 5)) << 16 = 35 << 16 =
            // 2,293,760. The low 16 bits stay zero for a character. XOR works like OR here because
            // the fields don't overlap, as long as weight is below 16 and style below 2.
            return (weight ^ (style << weightBits) ^ (family << (weightBits + styleBits))) << charBits;
        }

        public static void UnpackFont(uint fontpack, out uint family, out uint weight, out uint style)
        {
            // Reverses PackFont: 2,293,760 gives family 1, style 0 and weight 3. Any character
            // bits in the low 16 are dropped by the shifts.
            family = fontpack >> (weightBits + styleBits + charBits);
            style = fontpack >> (weightBits + charBits) & 1u;
            weight = fontpack >> charBits & ((1u << weightBits) - 1);
        }
        #endregion
        #region ** character conversion

        /// <summary>
        /// Converts an Arabic character to its presentation form-b shape.
        /// </summary>
        /// <param name="c">A current character</param>
        /// <param name="prev">The character before current character.</param>
        /// <param name="next">The character after current character.</param>
        /// <returns></returns>
        public static char ConvertArabicCharacter(char c, char prev, char next)
        {
           int arrIndex = -1;
            // Non-Arabic characters, and Arabic ones outside _mappingArabicSet, come back
            // unchanged.
            if (IsArabicCharacter(c))
            {
                if ((arrIndex = Array.IndexOf(_mappingArabicSet, c)) != -1)
                {
                    bool prevBool = false;
                    bool nextBool = false;
                    // A zero char means there is no neighbour, such as at either end of the text.
                    if (prev != 0 && Array.IndexOf(_prevArabicSet, prev) != -1)
                    {
                        prevBool = true;
                    }
                    if (next != 0 && Array.IndexOf(_nextArabicSet, next) != -1) 
                    {
                        nextBool = true;
                    }
                    // Column 2 when both neighbours join, column 0 when only the previous one
                    // does, column 1 when only the next one does, and column 3 when neither does.
                    if (prevBool)
                    {
                        if (nextBool)
                        {
                            c = _resultArabicSet[arrIndex][2];
                        }
                        else
                        {
                            c = _resultArabicSet[arrIndex][0];
                        }
                    }
                    else if (nextBool)
                    {
                        c = _resultArabicSet[arrIndex][1];
                    }
                    else
                    {
                        c = _resultArabicSet[arrIndex][3];
                    }
                }
            }
            return c;
        }
        #endregion
        #region ** character information
        /// <summary>
        /// Measure the width of a given character.
        /// </summary>
        /// <param name="c">A current character</param>
        /// <param name="next">The character after current character.</param>
        /// <param name="prev">The character before current character.</param>
        /// <param name="fontpack">The code that represents the font of the character.</param>
        /// <param name="fontsize">The size of character font.</param>
        /// <returns></returns>
        public static double Measure(char c, char prev, char next, uint fontpack, double fontsize)
        {
            
            // Shaping happens before the key is built, so cached widths belong to the shaped form.
            c = ConvertArabicCharacter(c, prev, next);
            double width;
            // The character fills the low 16 bits that PackFont leaves zero, so each character and
            // font pair gets its own key. E.g. fontpack 2,293,760 with 'a' (97) gives 2,293,857.
            uint key = fontpack ^ c; // unique key for this character and font combination (xor)
            // These characters get no width of their own here and add nothing to a running sum.
            if (IsThaiCharacter(c) && !IsThaiBaseLevel(c)) // Thai characters except for base level aren't measured
                return 0;
            if (IsNiqqudCharacter(c))
                return 0;
            // Widths are cached per unit of font size, so one entry serves every size. A cached
            // zero is measured again.
            if (_charWidth.TryGetValue(key, out width) && width > 0) // return cached value if we got one
                return width * fontsize;
            var textBlock = CreateTextBlock(c, fontpack, fontsize);
            // The text is a single character, so only an ideographic or plain space takes this
            // path.
            bool needsRecalculation = (textBlock.Text.Equals("　") || textBlock.Text.Equals(" "));
            if (needsRecalculation)
                textBlock.Text = textBlock.Text + additionalText;
            else
                textBlock.Text = textBlock.Text.Replace(" ", additionalText);
            textBlock.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            // Measuring the space followed by 'a' and subtracting the width of 'a' alone leaves
            // the width of the space.
            if (needsRecalculation)
                width = textBlock.ActualWidth - Measure('a', prev, next, fontpack, fontsize);
            else
                width = textBlock.ActualWidth;
            
            // Stores the normalized width. The value returned now equals what a later cache hit
            // returns, width times fontsize.
            if (_charWidth.ContainsKey(key))
                _charWidth[key] = width / fontsize;
            else
                _charWidth.Add(key, width / fontsize);
            return width;
        }
        private static TextBlock CreateTextBlock(char c, uint fontpack, double fontsize)
        {
            // Also passes fontsize as a fixed line height with BlockLineHeight.
            uint f, w, s;
            UnpackFont(fontpack, out f, out w, out s);
            return CreateTextBlock(c.ToString(), DecodeFamily(f), DecodeWeight(w),
                s == 1 ? FontStyles.Italic : FontStyles.Normal, fontsize, LineStackingStrategy.BlockLineHeight, fontsize);
        }

        internal static double Measure(C1.WPF.RichTextBox.Documents.C1Run run, C1LineFragment fragment, int start, int end)
        {
            // Sums the widths of run.Text from start up to, but not including, end in the
            // fragment's font. Each step goes through the offset overload, which corrects for Thai
            // Sara Am and surrogate pairs.
            uint fontpack = TextHelper.PackFont(fragment.FontFamilyCode, fragment.FontWeightCode, fragment.FontStyleCode);
            double fontsize = fragment.FontSize;
            double width = 0;
            for (int i = start; i < end; i++)
            {
                char c = run.Text[i];
                width = Measure(run.Text, fontpack, fontsize, i, width);
            }
            return width;
        }

        #endregion
        #region ** encode decode font symbols

        public static uint EncodeFamily(FontFamily family)
        {
            // A null family is replaced by the default family before the lookup.
            family = family ?? DefaultFontFamily;
            for (uint i = 0; i < _families.Count; i++)
                if (_families[(int)i].FontFamily.Equals(family))
                    return i;
            // An unknown family is appended, so codes grow as new families appear and earlier
            // codes stay valid.
            _families.Add(new FontFamilyInfo(family));
            return (uint)_families.Count - 1;
        }
        public static FontFamily DecodeFamily(uint familyCode)
        {
            // Codes must come from EncodeFamily; any other value indexes outside the list.
            return _families[(int)familyCode].FontFamily;
        }
        public static FontFamilyInfo GetFontFamilyInfo(uint familyCode)
        {
            return _families[(int)familyCode];
        }
        public static uint EncodeWeight(FontWeight weight)
        {
            // The code is the weight's position in _fontWeights.
            return (uint)_fontWeights.IndexOf(weight);
        }
        public static FontWeight DecodeWeight(uint code)
        {
            return _fontWeights[(int)code];
        }
        public static uint EncodeStyle(FontStyle value)
        {
            // Only Italic encodes as 1. Every other style, Oblique included, encodes as 0.
            return value == FontStyles.Italic ? 1u : 0u;
        }
        public static FontStyle DecodeStyle(uint code)
        {
            return code == 1 ? FontStyles.Italic : FontStyles.Normal;
        }

        #endregion

        public static FontFamily DefaultFontFamily
        {
            get
            {
                // Creates a TextBlock on every read to get the default family, while
                // DefaultFontPack captures it once.
                return new TextBlock().FontFamily;
            }
        }

        public static string NormalizeNewlines(string input)
        {
            // Null becomes an empty string. CR LF pairs are replaced first so each pair becomes
            // one newline, e.g. "a\r\nb\rc" gives "a\nb\nc".
            return (input == null) ? "" :
                input
                .Replace("\r\n", "\n")
                .Replace('\r', '\n');
        }

        public static FontWeight Bolder(FontWeight weight)
        {
            int i = _fontWeights.IndexOf(weight);
            if (i < 0)
                return FontWeights.Normal;
            // Moves three entries heavier, capped at the last entry; e.g. Normal gives Bold. A
            // weight not in the list gives Normal.
            return _fontWeights[Math.Min(i + 3, _fontWeights.Count - 1)];
        }
        public static FontWeight Lighter(FontWeight weight)
        {
            int i = _fontWeights.IndexOf(weight);
            if (i < 0)
                return FontWeights.Normal;
            // Moves three entries lighter, floored at the first entry; e.g. Normal gives Thin and
            // Bold gives Normal.
            return _fontWeights[Math.Max(i - 3, 0)];
        }
        internal static bool IsKoreanCharacter(char c)
        {
            return (c >= 0x1100 && c <= 0x11F9) || (c >= 0x3130 && c <= 0x318E) || (c >= 0xAC00 && c <= 0xD7A3);
        }
        internal static bool IsThaiBaseLevel(char c)
        {
            if (IsThaiCharacter(c))
            {
                // Only these code points get a width from Measure. Other Thai code points measure
                // 0.
                return (c >= 0x0E01 && c <= 0x0E2E) || c == 0x0E30 || c == 0x0E32 || c == 0x0E33 || c == 0x0E45
                    || (c >= 0x0E40 && c <= 0x0E44) || (c >= 0x0E50 && c <= 0x0E59) || c == 0x0E2F
                    || c == 0x0E46 || c == 0x0E4F || c == 0x0E5A || c == 0x0E5B;
            }

            return false;
        }
        internal static bool IsThaiAlphabetical(char c)
        {
            if(IsThaiCharacter(c))
            {
                // Used to find where a Sara Am sequence starts when measuring.
                return (c >= 0x0E01 && c <= 0x0E2E && c != 0x0E24 && c != 0x0E26)
                    || (c >= 0x0E50 && c <= 0x0E59) || c == 0x0E2F
                    || c == 0x0E46 || c == 0x0E4F || c == 0x0E5A || c == 0x0E5B;
            }
            return false;
        }
        internal static bool IsThaiCharacter(char c)
        {
            return c >= 0x0E00 && c <= 0x0E7F;
        }
        internal static bool IsThaiVowel(char c)
        {
            if(IsThaiCharacter(c))
            {
                return (c >= 0x0E40 && c <= 0x0E44) || (c >= 0x0E30 && c <= 0x0E39) || c == 0x0E24 || c == 0x0E26;
            }
            return false;
        }
        internal static bool IsThaiIntonation(char c)
        {
            return IsThaiCharacter(c) && (c == 0x0E48 || c == 0x0E49 || c == 0x0E4A || c == 0x0E4B);
        }
        internal static bool IsThaiLeadingVowel(char c)
        {
            return IsThaiCharacter(c) && (c >= 0x0E40 && c <= 0x0E44);
        }
        internal static bool IsThaiDiphthongs(char first, char second)
        {
            // A zero char on either side means no pair.
            return first != '\0' && second != '\0'
                && _thaiDiphthongs.Contains(first.ToString() + second);
        }
        internal static bool IsJapanesePunctuation(char ch)
        {
            return ch >= 0x3000 && ch <= 0x303F;
        }
        internal static bool IsJapaneseCharacter(char ch)
        {
            return IsJapanesePunctuation(ch) || (ch >= 0x3040 && ch <= 0x309F) || (ch >= 0x30A0 && ch <= 0x30FF)
                || (ch >= 0xFF00 && ch <= 0xFFEF) || (ch >= 0x4E00 && ch <= 0x9FAF) || (ch >= 0x3400 && ch <= 0x4DBF);
        }
        internal static bool IsCJKV(char c)
        {
            // http://www.unicode.org/charts/
            return
                // CJK Unified Ideographs
                (c >= 0x4E00 && c <= 0x9FFF) ||
                // CJK Unified Ideographs Extension A
                (c >= 0x3400 && c <= 0x4DBF) ||
                // CJK Unified Ideographs Extension B
                (c >= 0x20000 && c <= 0x2A6DF) ||
                // CJK Unified Ideographs Extension C
                (c >= 0x2A700 && c <= 0x2B73F) ||
                // CJK Unified Ideographs Extension D
                (c >= 0x2B740 && c <= 0x2B81F) ||
                // CJK Compatibility Ideographs
                (c >= 0xF900 && c <= 0xFAFF) ||
                // CJK Radicals Supplement
                (c >= 0x2E80 && c <= 0x2EFF) ||
                // Japanese
                IsJapaneseCharacter(c) ||
                // CJK Strokes
                (c >= 0x31C0 && c <= 0x31EF) ||
                // Ideographic Description Characters
                (c >= 0x2FF0 && c <= 0x2FFF) ||
                // Kangxi Radicals
                (c >= 0x2F00 && c <= 0x2FDF) ||
                // Enclosed CJK Letters and Months
                (c >= 0x3200 && c <= 0x32FF) ||
                // CJK Compatibility
                (c >= 0x3300 && c <= 0x33FF) ||
                // CJK Compatibility Forms
                (c >= 0xFE30 && c <= 0xFE4F) ||
                // CJK Compatibility Ideographs Supplement
                (c >= 0x2F800 && c <= 0x2FA1F);
        }
        #region measuring

        internal static double Measure(string text, uint fontpack, double fontsize, int offset, double width)
        {
            // Sara Am is measured together with the text before it, back to the nearest
            // alphabetical Thai character.
            if (text[offset] == (char)0x0E33) // thai vowel Sara Am
            {
                // measure entire sequence beginning with last alphabetical character
                for (int i = offset; i >= 0; i--)
                {
                    if (IsThaiAlphabetical(text[i]))
                    {
                        // Example: for consonant, tone mark, Sara Am, the running width holds the
                        // consonant's width (the tone mark measured 0). The consonant's width is
                        // taken out and the width of the whole three-character string is added.
                        width -= Measure(text[i], '\0', '\0', fontpack, fontsize);
                        width += Measure(
                            new String(text.ToCharArray(), i, offset - i + 1),
                            fontpack, fontsize);
                        break;
                    }
                }
            }
            else if (Extensions.IsHighSurrogate(text[offset]))
            {
                // A high surrogate is measured together with the following char as a two-character
                // string.
                width += Measure(text.Substring(offset, 2), fontpack, fontsize);
            }
            else
            {
                // The characters on either side are passed for Arabic shaping, with a zero char at
                // either end of the text.
                width += Measure(text[offset], offset - 1 >= 0 ? text[offset - 1] : '\0', offset + 1 < text.Length ? text[offset + 1] : '\0', fontpack, fontsize);
            }
            return width;
        }

        internal static double Measure(string str, uint fontpack, double fontsize)
        {
            double width;
            // fontpack is XORed in once per character, and the key is rotated between characters
            // so the font bits do not cancel for strings of even length.
            uint key = fontpack ^ str[0];
            for (int i = 1; i < str.Length; i++)
            {
                // Example: for "ab", key1 = fontpack ^ 97, and the final key is key1 rotated left
                // one bit, then XORed with fontpack and 98.
                key = ((key << 1) | (key >> 31)) ^ fontpack ^ str[i]; // unique key for this character and font combination (xor)
            }
            // Unlike the single-character cache, a cached zero is returned as it is here.
            if (_charWidth.TryGetValue(key, out width)) // return cached value if we got one
                return width * fontsize;

            var textBlock = CreateTextBlock(str, fontpack, fontsize);
            textBlock.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            width = textBlock.ActualWidth;


            if (_charWidth.ContainsKey(key))
                _charWidth[key] = width / fontsize;
            else
                _charWidth.Add(key, width / fontsize);
            return width;
        }
        private static TextBlock CreateTextBlock(string str, uint fontpack, double fontsize)
        {
            uint f, w, s;
            UnpackFont(fontpack, out f, out w, out s);
            return CreateTextBlock(str, DecodeFamily(f), DecodeWeight(w),
                s == 1 ? FontStyles.Italic : FontStyles.Normal, fontsize, LineStackingStrategy.BlockLineHeight, fontsize);
        }

        internal static Size Measure(string str, FontFamily fontFamily, FontWeight fontWeight, FontStyle fontStyle, double fontSize)
        {
            // Not cached. The height comes from the TextBlock's desired size.
            var textBlock = CreateTextBlock(str, fontFamily, fontWeight, fontStyle, fontSize, LineStackingStrategy.BlockLineHeight, null);
            
            // Trailing whitespace is handled the same way as in the single-character Measure:
            // append "a", then subtract the width of "a" alone.
            bool needsRecalculation = str.LastOrDefault() == '　' || str.LastOrDefault() == ' ';
            if (needsRecalculation) textBlock.Text += "a";
            textBlock.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            if (needsRecalculation) return new Size(textBlock.ActualWidth - Measure("a", fontFamily, fontWeight, fontStyle, fontSize).Width, textBlock.DesiredSize.Height);
            
            return new Size(textBlock.ActualWidth, textBlock.DesiredSize.Height);
        }

        internal static bool IsArabicCharacter(char c)
        {
            // Arabic block: 0x0600 - 0x06FF
            return (c > 0x05FF && c < 0x0700);
        }
        internal static bool IsHebrewCharacter(char c)
        {
            // Both ranges exclude their end values.
            return c > 0x0590 && c < 0x05FF || c > 0xFB1D && c < 0xFB4F;
        }

        internal static bool IsNiqqudCharacter(char c)
        {
            // Decimal code points. Measure gives these characters zero width.
            return c >= 1456 && c <= 1465 || c == 1467 || c == 1468 || c == 1473 || c == 1474;
        }

        #region Create TextBlock
        internal static TextBlock CreateTextBlock(string text, FontFamily fontFamily, FontWeight fontWeight, FontStyle fontStyle, double? fontSize, LineStackingStrategy lineStackingStrategy, double? lineHeight)
        {
            TextBlock textBlock = new TextBlock();
            if (text != null)
            {
                textBlock.Text = text;
            }
            // A family with an empty Source keeps the TextBlock's default family.
            if (!string.IsNullOrEmpty(fontFamily.Source))
            {
                textBlock.FontFamily = fontFamily;
            }
            textBlock.FontWeight = fontWeight;
            textBlock.FontStyle = fontStyle;
            // A null size keeps the TextBlock's default font size.
            if (fontSize != null)
            {
                textBlock.FontSize = (double)fontSize;
            }
            textBlock.LineStackingStrategy = lineStackingStrategy;
            if (lineHeight != null)
            {
                // Limit between the minimum and the maximum height.
                double max = 160000;
                double min = 0.0034;
                double value = Math.Min(lineHeight.Value, max);
                value = Math.Max(value, min);
                textBlock.LineHeight = value;
            }

            return textBlock;
        }
        #endregion
        #endregion

        internal static bool IsSentanceEndPunctuation(char c)
        {
            // Looks up the character in _sentenceEnd.
            if (_sentenceEnd.Contains(c))
                return true;
            return false;
        }
    }
}
