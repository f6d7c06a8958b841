/*
 * Maps 16-bit character codes to named Unicode blocks and lists the blocks that a given culture
 * needs. The static constructor builds one fixed table of ranges sorted by first code. It also
 * indexes each entry in two hashtables, one by number and one by name, so every lookup works as
 * soon as the type is first touched. GetRangeByCode runs a binary search over the sorted table,
 * while GetRangeByNumber and GetRangeByName are plain hashtable lookups that give null when
 * nothing matches. The culture overloads turn an LCID or a name into a CultureInfo, then pick
 * ranges from the number index, always starting with Basic Latin and throwing for cultures that
 * are not listed.
 */
using System;
using System.Collections;
using System.Globalization;

namespace C1.FenleVel
{
    /// <summary>
    /// The UnicodeRange class represents a range of Unicode characters.
    /// </summary>
    internal class UnicodeRange
    {
        // Internal data members.
        private static Hashtable s_numberBy = new Hashtable();
        /// <summary>
        /// Keys are the Name strings compared with the Hashtable's default equality, so a lookup
        /// must match the table's spelling and case exactly.
        /// </summary>
        private static Hashtable s_nameBy = new Hashtable();

        /// <summary>
        /// Key of the number index; the table skips some values (16, 41, 47 and others), so not
        /// every byte has a range.
        /// </summary>
        public readonly byte   Number;
        /// <summary>
        /// First and Last are inclusive bounds: GetRangeByCode treats a code as inside a range when
        /// First &lt;= code &lt;= Last.
        /// </summary>
        public readonly ushort First;
        public readonly ushort Last;
        /// <summary>
        /// Display name and key of the name index; it must be unique across the table, because
        /// Hashtable.Add in the static constructor throws on a duplicate key and type
        /// initialization would then fail.
        /// </summary>
        public readonly string Name;

        /// <summary>
        /// Runs once before the type is first used. The hashtable field initializers run before
        /// this body, so both indexes exist when the loop below fills them.
        /// </summary>
        static UnicodeRange()
        {
            // Entries must stay sorted by First with no overlaps, because the binary search in
            // GetRangeByCode depends on that order. Gaps between entries are allowed and make
            // codes inside them resolve to null; for example, Thaana ends at 0x07BF and the next
            // entry, Devanagari, starts at 0x0900.
            s_table = new UnicodeRange[] {
                new UnicodeRange(  0, 0x0000, 0x007F, "Basic Latin"),
                new UnicodeRange(  1, 0x0080, 0x00FF, "Latin-1 Supplement"),
                new UnicodeRange(  2, 0x0100, 0x017F, "Latin Extended-A"),
                new UnicodeRange(  3, 0x0180, 0x024F, "Latin Extended-B"),
                new UnicodeRange(  4, 0x0250, 0x02AF, "IPA Extensions"),
                new UnicodeRange(  5, 0x02B0, 0x02FF, "Spacing Modifier Letters"),
                new UnicodeRange(  6, 0x0300, 0x036f, "Combining Diacritical Marks"),
                new UnicodeRange(  7, 0x0370, 0x03FF, "Basic Greek"),
                new UnicodeRange(  8, 0x0400, 0x04FF, "Cyrillic"),
                new UnicodeRange(  9, 0x0500, 0x052F, "Cyrillic Supplement"),
                new UnicodeRange( 10, 0x0530, 0x058F, "Armenian"),
                new UnicodeRange( 11, 0x0590, 0x05FF, "Basic Hebrew"),
                new UnicodeRange( 12, 0x0600, 0x06FF, "Basic Arabic"),
                new UnicodeRange( 13, 0x0700, 0x074F, "Syriac"),
                new UnicodeRange( 14, 0x0750, 0x077F, "Arabic Supplement"),
                new UnicodeRange( 15, 0x0780, 0x07BF, "Thaana"),
                new UnicodeRange( 17, 0x0900, 0x097F, "Devanagari"),
                new UnicodeRange( 18, 0x0980, 0x09FF, "Bengali"),
                new UnicodeRange( 19, 0x0A00, 0x0A7F, "Gurmukhi"),
                new UnicodeRange( 20, 0x0A80, 0x0AFF, "Gujarati"),
                new UnicodeRange( 21, 0x0B00, 0x0B7F, "Oriya"),
                new UnicodeRange( 22, 0x0B80, 0x0BFF, "Tamil"),
                new UnicodeRange( 23, 0x0C00, 0x0C7F, "Telugu"),
                new UnicodeRange( 24, 0x0C80, 0x0CFF, "Kannada"),
                new UnicodeRange( 25, 0x0D00, 0x0D7F, "Malayalam"),
                new UnicodeRange( 26, 0x0D80, 0x0DFF, "Sinhala"),
                new UnicodeRange( 27, 0x0E00, 0x0E7F, "Thai"),
                new UnicodeRange( 28, 0x0E80, 0x0EFF, "Lao"),
                new UnicodeRange( 29, 0x0F00, 0x0FCF, "Tibetan"),
                new UnicodeRange( 30, 0x1000, 0x109f, "Myanmar"),
                new UnicodeRange( 31, 0x10A0, 0x10FF, "Basic Georgian"),
                new UnicodeRange( 32, 0x1100, 0x11FF, "Hangul Jamo"),
                new UnicodeRange( 33, 0x1200, 0x137F, "Ethiopic"),
                new UnicodeRange( 34, 0x1380, 0x139F, "Ethiopic Supplement"),
                new UnicodeRange( 35, 0x13A0, 0x13ff, "Cherokee"),
                new UnicodeRange( 36, 0x1400, 0x167F, "Canadian Aboriginal Syllabics"),
                new UnicodeRange( 37, 0x1680, 0x169F, "Ogham"),
                new UnicodeRange( 38, 0x16A0, 0x16FF, "Runic"),
                new UnicodeRange( 39, 0x1780, 0x17FF, "Khmer"),
                new UnicodeRange( 40, 0x1800, 0x18AF, "Mongolian"),
                new UnicodeRange( 42, 0x1900, 0x194F, "Limbu"),
                new UnicodeRange( 43, 0x1950, 0x197F, "Tai Le"),
                new UnicodeRange( 44, 0x1980, 0x19DF, "New Tai Lue"),
                new UnicodeRange( 45, 0x19E0, 0x19FF, "Khmer Symbols"),
                new UnicodeRange( 46, 0x1A00, 0x1A1F, "Buginese"),
                new UnicodeRange( 48, 0x1D00, 0x1d7F, "Phonetic Extensions"),
                new UnicodeRange( 49, 0x1D80, 0x1DBF, "Phonetic Extensions Supplement"),
                new UnicodeRange( 50, 0x1DC0, 0x1DFF, "Combining Diacritical Marks Supplement"),
                new UnicodeRange( 51, 0x1E00, 0x1EFF, "Latin Extended Additional"),
                new UnicodeRange( 52, 0x1F00, 0x1FFF, "Greek Extended"),
                new UnicodeRange( 53, 0x2000, 0x206F, "General Punctuation"),
                new UnicodeRange( 54, 0x2070, 0x209f, "Subscripts and Superscripts"),
                new UnicodeRange( 55, 0x20A0, 0x20CF, "Currency Symbols"),
                new UnicodeRange( 56, 0x20D0, 0x20FF, "Combining Diacritical Marks for Symbols"),
                new UnicodeRange( 57, 0x2100, 0x214F, "Letter-like Symbols"),
                new UnicodeRange( 58, 0x2150, 0x218F, "Number Forms"),
                new UnicodeRange( 59, 0x2190, 0x21FF, "Arrows"),
                new UnicodeRange( 60, 0x2200, 0x22FF, "Mathematical Operators"),
                new UnicodeRange( 61, 0x2300, 0x23FF, "Miscellaneous Technical"),
                new UnicodeRange( 62, 0x2400, 0x243F, "Control Pictures"),
                new UnicodeRange( 63, 0x2440, 0x245F, "Optical Character Recognition"),
                new UnicodeRange( 64, 0x2460, 0x24FF, "Enclosed Alphanumerics"),
                new UnicodeRange( 65, 0x2500, 0x257F, "Box Drawing"),
                new UnicodeRange( 66, 0x2580, 0x259f, "Block Elements"),
                new UnicodeRange( 67, 0x25A0, 0x25FF, "Geometric Shapes"),
                new UnicodeRange( 68, 0x2600, 0x26FF, "Miscellaneous Symbols"),
                new UnicodeRange( 69, 0x2700, 0x27BF, "Dingbats"),
                new UnicodeRange( 70, 0x27C0, 0x27EF, "Miscellaneous Mathematical Symbols-A"),
                new UnicodeRange( 71, 0x27F0, 0x27FF, "Supplemental Arrows-A"),
                new UnicodeRange( 72, 0x2800, 0x28FF, "Braille"),
                new UnicodeRange( 73, 0x2900, 0x297f, "Supplemental Arrows-B"),
                new UnicodeRange( 74, 0x2980, 0x29FF, "Miscellaneous Mathematical Symbols-B"),
                new UnicodeRange( 75, 0x2A00, 0x2aff, "Supplemental Mathematical Operators"),
                new UnicodeRange( 76, 0x2B00, 0x2bff, "Miscellaneous Symbols and Arrows"),
                new UnicodeRange( 77, 0x2C00, 0x2C5F, "Glagolitic"),
                new UnicodeRange( 79, 0x2C80, 0x2CFF, "Coptic"),
                new UnicodeRange( 80, 0x2D00, 0x2D2F, "Georgian Supplement"),
                new UnicodeRange( 81, 0x2D30, 0x2D7F, "Tifinagh"),
                new UnicodeRange( 82, 0x2D80, 0x2DDF, "Ethiopic Extended"),
                new UnicodeRange( 84, 0x2E00, 0x2E7F, "Supplemental Punctuation"),
                new UnicodeRange( 85, 0x2E80, 0x2EFF, "CJK Radicals Supplement"),
                new UnicodeRange( 86, 0x2F00, 0x2FDF, "Kangxi Radicals"),
                new UnicodeRange( 88, 0x2ff0, 0x2FFF, "Ideographic Description"),
                new UnicodeRange( 89, 0x3000, 0x303f, "Chinese, Japanese, and Korean (CJK) Symbols and Punctuation"),
                new UnicodeRange( 90, 0x3040, 0x309F, "Hiragana"),
                new UnicodeRange( 91, 0x30A0, 0x30FF, "Katakana"),
                new UnicodeRange( 92, 0x3100, 0x312f, "Bopomofo"),
                new UnicodeRange( 93, 0x3130, 0x318F, "Hangul Compatibility Jamo"),
                new UnicodeRange( 94, 0x3190, 0x319F, "CJK Miscellaneous"),
                new UnicodeRange( 95, 0x31a0, 0x31bf, "Extended Bopomofo"),
                new UnicodeRange( 96, 0x31C0, 0x31EF, "CJK Strokes"),
                new UnicodeRange( 97, 0x31f0, 0x31ff, "Katakana Phonetic Extensions"),
                new UnicodeRange( 98, 0x3200, 0x32FF, "Enclosed CJK Letters and Months"),
                new UnicodeRange( 99, 0x3300, 0x33FF, "CJK Compatibility"),
                new UnicodeRange(100, 0x3400, 0x4DBF, "CJK Unified Ideograph Extension A"),
                new UnicodeRange(101, 0x4DC0, 0x4DFF, "Yijing Hexagram Symbols"),
                new UnicodeRange(102, 0x4E00, 0x9FFF, "CJK Unified Ideographs"),
                new UnicodeRange(103, 0xA000, 0xA48C, "Yi Syllables"),
                new UnicodeRange(104, 0xA490, 0xA4CF, "Yi Radicals"),
                new UnicodeRange(106, 0xA700, 0xA71F, "Modifier Tone Letters"),
                new UnicodeRange(108, 0xA800, 0xA82F, "Syloti Nagri"),
                new UnicodeRange(110, 0xAC00, 0xD7A3, "Hangul Syllables"),
                new UnicodeRange(112, 0xD800, 0xDFFF, "Surrogates"),
                new UnicodeRange(113, 0xE000, 0xF8FF, "Private Use Area"),
                new UnicodeRange(114, 0xF900, 0xFAFF, "CJK Compatibility Ideographs"),
                new UnicodeRange(115, 0xFB00, 0xFB4F, "Alphabetic Presentation Forms"),
                new UnicodeRange(116, 0xFB50, 0xFDFF, "Arabic Presentation Forms-A"),
                new UnicodeRange(117, 0xFE20, 0xFE2F, "Combining Half Marks"),
                new UnicodeRange(118, 0xFE30, 0xFE4F, "CJK Compatibility Forms"),
                new UnicodeRange(119, 0xFE50, 0xFE6F, "Small Form Variants"),
                new UnicodeRange(120, 0xFE70, 0xFEFE, "Arabic Presentation Forms-B"),
                new UnicodeRange(121, 0xFF00, 0xFFEF, "Halfwidth and Fullwidth Forms"),
                new UnicodeRange(122, 0xFFF0, 0xFFFD, "Specials"),
            };

            int i;

            // Index every item of the table by number and by name.
            for (i = 0; i < s_table.Length; i++)
            {
                UnicodeRange item = s_table[i];

                // Number is a byte, so the key is a boxed byte and lookups must also pass a byte,
                // as GetRangeByNumber and the (byte) casts below do; a boxed int with the same
                // value is not equal to it and would find nothing. Add also rejects a duplicate
                // number.
                s_numberBy.Add(item.Number, item);
                s_nameBy.Add(item.Name, item);
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="number"></param>
        /// <param name="first"></param>
        /// <param name="last"></param>
        /// <param name="name"></param>
        protected UnicodeRange(byte number, ushort first, ushort last, string name)
        {
            // Values are stored without checks, so first <= last, unique numbers and unique names
            // are rules that the table itself must keep.
            this.Number   = number;
            this.First    = first;
            this.Last     = last;
            this.Name     = name;
        }

        /// <summary>
        /// GetRangeByNumber
        /// </summary>
        /// <param name="number"></param>
        /// <returns></returns>
        public static UnicodeRange GetRangeByNumber(byte number)
        {
            // The Hashtable indexer returns null for a missing key, so a number with no entry,
            // such as 16, gives null rather than an exception.
            return (UnicodeRange)s_numberBy[number];
        }

        /// <summary>
        /// GetRangeByName
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public static UnicodeRange GetRangeByName(string name)
        {
            // Exact match only: "basic latin" in lower case returns null. A null name makes the
            // Hashtable indexer throw ArgumentNullException.
            return (UnicodeRange)s_nameBy[name];
        }

        /// <summary>
        /// Search the range corresponding the character code.
        /// </summary>
        /// <param name="code">Unicode character code</param>
        /// <returns>If existing the range corresponding the character code, returns it.
        /// If don't exist, returns null.</returns>
        public static UnicodeRange GetRangeByCode(ushort code)
        {
            // oldmid holds the previous probe index; seeing the same index twice in a row means
            // the search has stopped moving without a hit.
            int oldmid;
            int mid;

            oldmid = -1;
            int lo, hi;
            lo = 0;
            // lo and hi are inclusive indices over the whole table, which has 113 entries, so hi
            // starts at 112.
            hi = s_table.Length - 1;
            // Hit example for 0x0041: the probes are 56 (Arrows), 27 (Lao), 13 (Syriac), 6, 2 and
            // 0, each lowering hi, until index 0, Basic Latin 0x0000-0x007F, contains the code and
            // is returned.
            while (true)
            {
                // When hi has dropped below lo, (hi - lo) / 2 truncates toward zero, so mid stays
                // at lo; the bounds check and the repeat check below rely on this. For example, lo
                // 16 and hi 15 give mid 16.
                mid = lo + (hi - lo) / 2;
                // Reached when the code lies above the last entry: for 0xFFFF, the probe at index
                // 112 (Specials, ending at 0xFFFD) sets lo to 113, the next mid is 113, and the
                // loop ends before indexing past the array.
                if (mid >= s_table.Length)
                    break;
                UnicodeRange item = (UnicodeRange)s_table[mid];
                // At or above this entry's start, the code is either inside this entry or belongs
                // to a later one, so the lower bound moves up on a miss.
                if (code >= item.First)
                {
                    if (code <= item.Last)
                        return item;
                    lo = mid + 1;
                }
                else
                    hi = mid - 1;

                // A repeated mid means lo and hi have crossed at a gap. For 0x0800: probe 15
                // (Thaana) sets lo to 16, probe 16 (Devanagari) sets hi to 15, and the next mid is
                // 16 again, so the loop stops.
                if (mid == oldmid)
                    break;
                oldmid = mid;
            }
            // Null covers codes that fall in a gap between entries and codes above 0xFFFD.
            return null;
        }

        // Table of all known ranges, ordered by code.
        internal static UnicodeRange[] s_table;

        #region Correct UnicodeRanges for every culture (locale)

        /// <summary>
        /// Get the convert range by culture.
        /// </summary>
        /// <param name="culture">The culture</param>
        /// <returns>The UnicodeRange object array</returns>
        public static UnicodeRange[] GetRangesCulture(int culture) 
        {
            // CultureInfo throws for an identifier it cannot resolve, so that failure comes before
            // the name switch runs.
            return GetRangesCulture(new CultureInfo(culture));
        }

        /// <summary>
        /// Get the convert range by culture.
        /// </summary>
        /// <param name="culture">The culture</param>
        /// <returns>The UnicodeRange object array</returns>
        public static UnicodeRange[] GetRangesCulture(string culture) 
        {
            // Same path for a name string; an empty string yields the invariant culture, whose
            // Name is empty, matches no case and so ends in the ArgumentException below.
            return GetRangesCulture(new CultureInfo(culture));
        }

        /// <summary>
        /// Search at array of the UnicodeRange , since CultureInfo.
        /// </summary>
        /// <param name="ci">CultureInfo</param>
        /// <returns></returns>
        public static UnicodeRange[] GetRangesCulture(CultureInfo ci) 
        {
            // Ranges are collected in the order they are added and copied out at the end, so Basic
            // Latin is always element 0 of the result.
            ArrayList list = new ArrayList();

            // All cultures have "Basic Latin" char.
            list.Add(s_numberBy[(byte)0]);
            // Matching is on CultureInfo.Name with exact, case-sensitive strings, so only the
            // spellings listed here are accepted; any other name, even one CultureInfo accepts,
            // falls to default and throws.
            switch (ci.Name) 
            {
				case "ca": 
				case "ca-ES": 
				case "cs": 
				case "cs-CZ": 
				case "da":
				case "da-DK": 
				case "de":
				case "de-DE":
				case "de-CH":
				case "de-AT":
				case "de-LU":
				case "de-LI":
				case "es":
				case "es-MX": 
				case "es-ES": 
				case "es-GT": 
				case "es-CR": 
				case "es-PA": 
				case "es-DO": 
				case "es-VE": 
				case "es-CO": 
				case "es-PE": 
				case "es-AR": 
				case "es-EC": 
				case "es-CL": 
				case "es-UY": 
				case "es-PY": 
				case "es-BO": 
				case "es-SV": 
				case "es-HN": 
				case "es-NI": 
				case "es-PR": 
				case "fi":
				case "fi-FI": 
				case "fr": 
				case "fr-FR": 
				case "fr-BE": 
				case "fr-CA": 
				case "fr-CH": 
				case "fr-LU": 
				case "fr-MC":
				case "hu":
				case "hu-HU":
				case "is":
				case "is-IS":
				case "it":
				case "it-IT":
				case "it-CH":
				case "nl":
				case "nl-NL":
				case "nl-BE":
				case "no":
				case "nb-NO":
				case "pl":
				case "pl-PL":
				case "pt":
				case "pt-BR":
				case "pt-PT":
				case "ro":
				case "ro-RO":
				case "hr":
				case "hr-HR":
				case "hr-BA":
				case "sk":
				case "sk-SK":
				case "sq":
				case "sq-AL":
				case "sv":
				case "sv-SE":
				case "sv-FI":
				case "sl":
				case "sl-SI":
				case "et":
				case "et-EE":
				case "lv":
				case "lv-LV":
				case "lt":
				case "lt-LT":
				case "fo":
				case "fo-FO":
				case "az-AZ-Latn":
				case "bs-BA-Latn":
				case "sr-BA-Latn":
				case "sr-SP-Latn":
				case "uz-UZ-Latn":
				case "nn-NO":
				case "sma-NO":
				case "se-SE":
				case "sma-SE":
				case "smn-FI":
				case "se-FI":
				case "sms-FI":
				case "tr":
				case "tr-TR":
				case "vi":
				case "vi-VN": 
					list.Add(s_numberBy[(byte)1]);		// "Latin-1 Supplement"
					// Inside this shared case, the language code selects "et", "lv" and "lt" for
					// one more range, so "lv-LV" yields Basic Latin, Latin-1 Supplement and Latin
					// Extended-A, while "fr-FR" stops at Latin-1 Supplement.
					if (ci.TwoLetterISOLanguageName == "et" ||
						ci.TwoLetterISOLanguageName == "lv" ||
						ci.TwoLetterISOLanguageName == "lt")
					{
						list.Add(s_numberBy[(byte)2]);	// also add "Latin Extended-A"
					}
					break;
				// Greek cultures get Basic Latin plus Basic Greek only.
				case "el":
				case "el-GR":
					list.Add(s_numberBy[(byte)7]);		// "Basic Greek"
					break;
				// Every culture in this group, whatever its country, gets the same two ranges:
				// Basic Latin and Cyrillic.
				case "az":
				case "az-AZ-Cyrl":
				case "be":
				case "be-BY":
				case "bg":
				case "bg-BG":
				case "uz":
				case "uz-UZ-Cyrl":
				case "kk":
				case "kk-KZ":
				case "ky":
				case "ky-KG":
				case "mk":
				case "mk-MK":
				case "ru":
				case "ru-RU":
				case "sr":
				case "sr-SP-Cyrl":
				case "sr-BA-Cyrl":
				case "tt":
				case "tt-RU":
				case "uk":
				case "uk-UA":
					list.Add(s_numberBy[(byte)8]);		// "Cyrillic"
					break;
				case "hy":
				case "hy-AM":
					list.Add(s_numberBy[(byte)10]);		// "Armenian" 
					break;
				case "he":
				case "he-IL":
                    list.Add(s_numberBy[(byte)11]);		// "Basic Hebrew"
					break;
				case "ar":
				case "ar-SA":
				case "ar-IQ":
				case "ar-EG":
				case "ar-LY":
				case "ar-DZ":
				case "ar-MA":
				case "ar-TN":
				case "ar-OM":
				case "ar-YE":
				case "ar-SY":
				case "ar-JO":
				case "ar-LB":
				case "ar-KW":
				case "ar-AE":
				case "ar-BH":
				case "ar-QA":
				case "fa":
				case "fa-IR":
				case "ur":
				case "ur-PK":
				case "syr":
				case "syr-SY":
					// Every culture in this group gets Basic Arabic and both presentation-form
					// ranges, in that order after Basic Latin.
					list.Add(s_numberBy[(byte)12]);		// "Basic Arabic"
					list.Add(s_numberBy[(byte)116]);	// "Arabic Presentation Forms-A"
					list.Add(s_numberBy[(byte)120]);	// "Arabic Presentation Forms-B"
					// Syriac is appended as a fifth range only when the language code is "syr", so
					// it comes after the Arabic ranges in the result.
					if (ci.TwoLetterISOLanguageName == "syr")
						list.Add(s_numberBy[(byte)13]);	// "Syriac"
					break;
				case "mn":
				case "mn-MN":
					// Both Cyrillic and Mongolian are added, in that order, after Basic Latin.
					list.Add(s_numberBy[(byte)8]);		// "Cyrillic"
					list.Add(s_numberBy[(byte)40]);		// "Mongolian"
					break;
				case "ka":
				case "ka-GE":
					list.Add(s_numberBy[(byte)31]);		// "Basic Georgian"
					break;
				// Chinese cultures get eight CJK ranges; the Korean list below is the same with
				// CJK Unified Ideograph Extension A inserted before CJK Unified Ideographs.
				case "zh":
				case "zh-CHT":
				case "zh-TW":
				case "zh-CN":
				case "zh-HK":
				case "zh-SG":
				case "zh-MO":
					list.Add(s_numberBy[(byte)85]);		// "CJK Radicals Supplement"
					list.Add(s_numberBy[(byte)88]);		// "Ideographic Description"
					list.Add(s_numberBy[(byte)89]);		// "CJK symbols and punctuation"
					list.Add(s_numberBy[(byte)94]);		// "CJK Miscellaneous"
					list.Add(s_numberBy[(byte)96]);		// "CJK Strokes"
					list.Add(s_numberBy[(byte)98]);		// "Enclosed CJK Letters and Months"
					list.Add(s_numberBy[(byte)99]);		// "CJK Compatibility"
					list.Add(s_numberBy[(byte)102]);	// "CJK Unified Ideographs"
					break;
				// Unlike Chinese and Korean, this list also includes the kana ranges.
				case "ja":
				case "ja-JP":
					list.Add(s_numberBy[(byte)90]);		// "Hiragana"
					list.Add(s_numberBy[(byte)91]);		// "Katakana"
					list.Add(s_numberBy[(byte)102]);	// "CJK Unified Ideographs"
					list.Add(s_numberBy[(byte)97]);		// "Katakana Phonetic Extensions"
					list.Add(s_numberBy[(byte)89]);		// "CJK symbols and punctuation"
					list.Add(s_numberBy[(byte)94]);		// "CJK Miscellaneous"
					list.Add(s_numberBy[(byte)96]);		// "CJK Strokes"
					list.Add(s_numberBy[(byte)98]);		// "Enclosed CJK Letters and Months"
					list.Add(s_numberBy[(byte)99]);		// "CJK Compatibility"
					break;
				// Nine ranges after Basic Latin, in the same order as the Chinese list apart from
				// the added Extension A.
				case "ko":
				case "ko-KR":
					list.Add(s_numberBy[(byte)85]);		// "CJK Radicals Supplement"
					list.Add(s_numberBy[(byte)88]);		// "Ideographic Description"
					list.Add(s_numberBy[(byte)89]);		// "CJK symbols and punctuation"
					list.Add(s_numberBy[(byte)94]);		// "CJK Miscellaneous"
					list.Add(s_numberBy[(byte)96]);		// "CJK Strokes"
					list.Add(s_numberBy[(byte)98]);		// "Enclosed CJK Letters and Months"
					list.Add(s_numberBy[(byte)99]);		// "CJK Compatibility"
					list.Add(s_numberBy[(byte)100]);	// "CJK Unified Ideograph Extension A"
					list.Add(s_numberBy[(byte)102]);	// "CJK Unified Ideographs"
					break;
				// Each of these Indic and Thai cases adds exactly one script range after Basic
				// Latin.
				case "ta":
				case "ta-IN":
					list.Add(s_numberBy[(byte)22]);		// "Tamil"
					break;
				case "te":
				case "te-IN":
					list.Add(s_numberBy[(byte)23]);		// "Telugu"
					break;
				case "kn":
				case "kn-IN":
					list.Add(s_numberBy[(byte)24]);		// "Kannada"
					break;
				case "ms":
				case "ms-MY":
				case "ms-BN":
					list.Add(s_numberBy[(byte)25]);		// "Malayalam"
					break;
				case "th":
				case "th-TH":
					list.Add(s_numberBy[(byte)27]);		// "Thai"
					break;
				// These cultures, including every listed English one, get no range beyond the
				// Basic Latin already added, so the result has a single element.
				case "eu":
				case "eu-ES":
				case "af":
				case "af-ZA":
				case "sw":
				case "sw-KE":
				case "hi":
				case "hi-IN":
				case "pa":
				case "pa-IN":
				case "gu":
				case "gu-IN":
				case "mr":
				case "mr-IN":
				case "sa":
				case "sa-IN":
				case "kok":
				case "kok-IN":
				case "div":
				case "div-MV":
				case "gl":
				case "gl-ES":
				case "id":
				case "id-ID":
				case "zu-ZA":
				case "xh-ZA":
				case "tn-ZA":
				case "quz-PE":
				case "cy-GB":
				case "mi-NZ":
				case "quz-EC":
				case "ns-ZA":
				case "quz-BO":
				case "mt-MT":
				case "en":
				case "en-US":
				case "en-GB":
				case "en-AU":
				case "en-CA":
				case "en-NZ":
				case "en-ZA":
				case "en-IE":
				case "en-JM":
				case "en-CB":
				case "en-BZ":
				case "en-TT":
				case "en-ZW":
				case "en-PH": 
					break;
				default:
					// Thrown for any Name not listed above; callers that must handle unlisted
					// cultures have to catch ArgumentException.
					throw new ArgumentException("Not support culture.");
            }
            // ToArray with an element type builds a UnicodeRange[] rather than an object[], which
            // is what makes the cast valid.
            return (UnicodeRange[])list.ToArray(typeof(UnicodeRange));
        }
	#endregion
    }
}
