// Written for the build from its callers (the mask's TokenizedMask and its converted character sets): what kind a
// character is (digit, letter, hiragana, katakana, small kana, full or half width) and its other forms. Width
// conversion of katakana follows Unicode's compatibility mappings (NFKC joins a half-width kana and its sound mark).
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace C1.Xaml
{
    internal static class CharHelper
    {
        // Small kana and the normal kana they are the small form of.
        private const string SmallKana = "ぁぃぅぇぉっゃゅょゎゕゖァィゥェォッャュョヮヵヶｧｨｩｪｫｯｬｭｮ";
        private const string NormalKana = "あいうえおつやゆよわかけアイウエオツヤユヨワカケｱｲｳｴｵﾂﾔﾕﾖ";

        // Full-width katakana (and marks) to their half-width form.
        private static readonly Dictionary<char, char> _halfKatakana = BuildHalfKatakana();

        private static Dictionary<char, char> BuildHalfKatakana()
        {
            var map = new Dictionary<char, char>();
            for (char c = '\uFF61'; c <= '\uFF9D'; c++)
            {
                var full = c.ToString().Normalize(NormalizationForm.FormKC);
                if (full.Length == 1 && !map.ContainsKey(full[0]))
                    map.Add(full[0], c);
            }
            // The sound marks, spacing and combining.
            map['\u309B'] = '\uFF9E';
            map['\u309C'] = '\uFF9F';
            map['\u3099'] = '\uFF9E';
            map['\u309A'] = '\uFF9F';
            return map;
        }

        public static bool IsDigit(char c)
        {
            return (c >= '0' && c <= '9') || (c >= '\uFF10' && c <= '\uFF19');
        }

        public static bool IsDigit(string s, int index)
        {
            return s != null && index < s.Length && IsDigit(s[index]);
        }

        public static bool IsAlphabet(char c)
        {
            return (c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z') || (c >= '\uFF21' && c <= '\uFF3A') || (c >= '\uFF41' && c <= '\uFF5A');
        }

        public static bool IsLower(char c)
        {
            return IsAlphabet(c) && char.IsLower(c);
        }

        public static bool IsUpper(char c)
        {
            return IsAlphabet(c) && char.IsUpper(c);
        }

        public static bool IsSpace(char c)
        {
            return c == ' ' || c == '\u3000';
        }

        /// <summary>
        /// Half width are ASCII, the half-width katakana and the other half-width forms; everything else is full width.
        /// </summary>
        public static bool IsFullWidth(char c)
        {
            return !(c < '\u0080' || (c >= '\uFF61' && c <= '\uFFDC') || (c >= '\uFFE8' && c <= '\uFFEE'));
        }

        public static bool IsFullWidth(string s, int index)
        {
            return s != null && index < s.Length && IsFullWidth(s[index]);
        }

        public static bool IsHiragana(char c)
        {
            return (c >= '\u3041' && c <= '\u3096') || c == '\u309D' || c == '\u309E';
        }

        public static bool IsHiragana(string s, int index)
        {
            return s != null && index < s.Length && IsHiragana(s[index]);
        }

        public static bool IsKatakana(char c)
        {
            return (c >= '\u30A1' && c <= '\u30FA') || c == '\u30FC' || c == '\u30FD' || c == '\u30FE' || (c >= '\uFF66' && c <= '\uFF9D');
        }

        public static bool IsLowerKana(char c)
        {
            return SmallKana.IndexOf(c) >= 0;
        }

        public static bool HasLowerKana(char c)
        {
            return NormalKana.IndexOf(c) >= 0;
        }

        public static char ToLowerKana(char c)
        {
            int i = NormalKana.IndexOf(c);
            return i >= 0 ? SmallKana[i] : c;
        }

        public static char ToUpperKana(char c)
        {
            int i = SmallKana.IndexOf(c);
            return i >= 0 ? NormalKana[i] : c;
        }

        public static char ToHiragana(char c)
        {
            return c >= '\u30A1' && c <= '\u30F6' ? (char)(c - 0x60) : c;
        }

        public static char ToKatakana(char c)
        {
            return c >= '\u3041' && c <= '\u3096' ? (char)(c + 0x60) : c;
        }

        public static char ToFullWidth(char c)
        {
            if (c == ' ')
                return '\u3000';
            if (c >= '!' && c <= '~')
                return (char)(c + 0xFEE0);
            if (c >= '\uFF61' && c <= '\uFF9F')
            {
                var full = c.ToString().Normalize(NormalizationForm.FormKC);
                if (full.Length == 1)
                    return full[0];
            }
            return c;
        }

        /// <summary>
        /// The full-width form of a half-width katakana; a sound mark after it joins it where the pair makes one kana
        /// (ｶﾞ gives ガ), and combined tells whether it did.
        /// </summary>
        public static char ToFullWidth(out bool combined, char[] chars)
        {
            combined = false;
            if (chars.Length >= 2 && (chars[1] == '\uFF9E' || chars[1] == '\uFF9F'))
            {
                var joined = new string(chars, 0, 2).Normalize(NormalizationForm.FormKC);
                if (joined.Length == 1)
                {
                    combined = true;
                    return joined[0];
                }
            }
            return ToFullWidth(chars[0]);
        }

        public static char ToHalfWidth(char c)
        {
            if (c == '\u3000')
                return ' ';
            if (c >= '\uFF01' && c <= '\uFF5E')
                return (char)(c - 0xFEE0);
            char half;
            return _halfKatakana.TryGetValue(c, out half) ? half : c;
        }

        /// <summary>
        /// The half-width form of a full-width katakana, in two characters where it carries a sound mark (ガ gives ｶﾞ).
        /// </summary>
        public static char[] ToHalfWidthEx(char c)
        {
            var parts = c.ToString().Normalize(NormalizationForm.FormD);
            var result = new char[parts.Length];
            for (int i = 0; i < parts.Length; i++)
                result[i] = ToHalfWidth(parts[i]);
            return result;
        }

        /// <summary>
        /// Marks that hiragana and katakana text share (the prolonged sound mark and the voiced sound marks, full
        /// and half width, spacing and combining): the IME's reading check accepts them beside kana.
        /// </summary>
        internal static readonly char[] _jpnMixed = { '\u30FC', '\uFF70', '\u309B', '\u309C', '\uFF9E', '\uFF9F', '\u3099', '\u309A' };

        /// <summary>
        /// The kind of a character (one base code of CharType), with FullWidth added for a full-width character.
        /// </summary>
        public static CharType GetCharType(char c)
        {
            CharType type;
            if (char.IsControl(c))
                type = CharType.Control;
            else if (IsSpace(c) || char.IsWhiteSpace(c))
                type = CharType.Space;
            else if (IsHiragana(c))
                type = CharType.Hiragana;
            else if (IsKatakana(c))
                type = CharType.Katakana;
            else if ((c >= '\uAC00' && c <= '\uD7A3') || (c >= '\u1100' && c <= '\u11FF') || (c >= '\u3130' && c <= '\u318F') || (c >= '\uFFA0' && c <= '\uFFDC'))
                type = CharType.Hangul;
            else
            {
                switch (char.GetUnicodeCategory(c))
                {
                    case UnicodeCategory.DecimalDigitNumber:
                    case UnicodeCategory.LetterNumber:
                    case UnicodeCategory.OtherNumber:
                        type = CharType.Numeric;
                        break;
                    case UnicodeCategory.UppercaseLetter:
                    case UnicodeCategory.TitlecaseLetter:
                        type = CharType.UpperCase;
                        break;
                    case UnicodeCategory.LowercaseLetter:
                        type = CharType.LowerCase;
                        break;
                    case UnicodeCategory.MathSymbol:
                        type = CharType.MathSymbol;
                        break;
                    case UnicodeCategory.CurrencySymbol:
                    case UnicodeCategory.ModifierSymbol:
                    case UnicodeCategory.OtherSymbol:
                        type = CharType.Symbol;
                        break;
                    case UnicodeCategory.ConnectorPunctuation:
                    case UnicodeCategory.DashPunctuation:
                    case UnicodeCategory.OpenPunctuation:
                    case UnicodeCategory.ClosePunctuation:
                    case UnicodeCategory.InitialQuotePunctuation:
                    case UnicodeCategory.FinalQuotePunctuation:
                    case UnicodeCategory.OtherPunctuation:
                        // CJK symbols and punctuation (U+3000-U+303F) and the half-width ideographic ones
                        type = (c >= '\u3000' && c <= '\u303F') || (c >= '\uFF61' && c <= '\uFF65') ? CharType.FarEastPunctation : CharType.Punctuation;
                        break;
                    default:
                        type = CharType.OtherChar;
                        break;
                }
            }
            if (IsFullWidth(c))
                type |= CharType.FullWidth;
            return type;
        }

        /// <summary>
        /// The symbol with its character at index in the other width.
        /// </summary>
        public static string Convert(string symbol, int index)
        {
            char c = symbol[index];
            char converted = IsFullWidth(c) ? ToHalfWidth(c) : ToFullWidth(c);
            return symbol.Substring(0, index) + converted + symbol.Substring(index + 1);
        }
    }
}
