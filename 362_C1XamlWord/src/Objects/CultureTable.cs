using System;
using System.Collections.Generic;

#if WINDOWS_UWP
namespace C1.Xaml.Word.Objects
#else
namespace C1.ElbeLio.Objects
#endif
{
    // Store culture infomation:
    //  - Name: language and region. Example: English(US), Vietnamese(VN)
    //  - Code: using to set text information

    internal class CultureTable
    {
        /// <summary>
        /// Keys are the lower-cased tags from _list, filled on the first GetCodeByName call. A
        /// lookup of "EN-us" therefore finds the entry stored as "en-us".
        /// </summary>
        static Dictionary<string, ushort> _nameToCode;
        /// <summary>
        /// This is filled on the first GetNameByCode call. Values keep the tag's original casing,
        /// so 0x082C yields "Cy-az-AZ", not a lower-cased form.
        /// </summary>
        static Dictionary<ushort, string> _codeToName;
        /// <summary>
        /// This is the single source for both dictionaries and is set once by the static
        /// constructor. Every Code and every lower-cased Name in it must be unique, because
        /// Dictionary.Add throws ArgumentException on a duplicate key. That exception would surface
        /// on the first lookup call, not when the table is built.
        /// </summary>
        static List<CultureItem> _list;
        /// <summary>
        /// Returns the tag for a numeric language identifier, or String.Empty when none matches,
        /// including for 0.
        /// </summary>
        public static string GetNameByCode(int code)
        {
            // An empty dictionary means it has not been built yet, so it is filled from _list on
            // the first call. Any later call reuses it.
            if (_codeToName.Count == 0)
            {
                foreach (var ci in _list)
                {
                    _codeToName.Add(ci.Code, ci.Name);
                }
            }

            // The cast keeps only the low 16 bits, so values outside the ushort range wrap. For
            // example, 0x10409 becomes 0x0409 and returns "en-US", and -1 becomes 0xFFFF, which
            // has no entry.
            if (_codeToName.ContainsKey((ushort)code))
                return _codeToName[(ushort)code];
            else
                return String.Empty;
        }
        /// <summary>
        /// Returns the numeric identifier for a tag, matched without regard to case, or 0 when none
        /// matches. 0 is never a table code (the smallest is 0x0004 for "zh-CHS"), so it reliably
        /// means "not found". A null name throws on ToLower.
        /// </summary>
        public static int GetCodeByName(string name)
        {
            // As in GetNameByCode, the first call builds the map from _list.
            if (_nameToCode.Count == 0)
            {
                foreach (var ci in _list)
                {
                    // Keys are lower-cased here and the query is lower-cased below, which is how
                    // the match ignores case. Both sides must use the same lowering, or a lookup
                    // will miss its key.
                    _nameToCode.Add(ci.Name.ToLower(), ci.Code);
                }
            }

            // ToLower uses the current culture. The same call on both sides keeps keys and queries
            // consistent within one culture.
            if (_nameToCode.ContainsKey(name.ToLower()))
                return _nameToCode[name.ToLower()];
            else
                return 0x0000;
        }
        /// <summary>
        /// One row of the table: a language-region tag and its 16-bit Windows language identifier.
        /// </summary>
        struct CultureItem
        {
            public string Name { get; set; }
            public UInt16 Code { get; set; }
        }
        /// <summary>
        /// Runs before any static member is first used, so _list and both empty dictionaries exist
        /// before either lookup method reads them. Only _list is filled here; the dictionaries are
        /// filled lazily.
        /// </summary>
        static CultureTable()
        {
            _nameToCode = new Dictionary<string, ushort>();
            _codeToName = new Dictionary<ushort, string>();

            List<CultureItem> items = new List<CultureItem>();

            items.Add(new CultureItem() { Name = "af-ZA", Code = 0x0436 });
            items.Add(new CultureItem() { Name = "sq-AL", Code = 0x041C });
            items.Add(new CultureItem() { Name = "ar-DZ", Code = 0x1401 });
            items.Add(new CultureItem() { Name = "ar-BH", Code = 0x3C01 });
            items.Add(new CultureItem() { Name = "ar-EG", Code = 0x0C01 });
            items.Add(new CultureItem() { Name = "ar-IQ", Code = 0x0801 });
            items.Add(new CultureItem() { Name = "ar-JO", Code = 0x2C01 });
            items.Add(new CultureItem() { Name = "ar-KW", Code = 0x3401 });
            items.Add(new CultureItem() { Name = "ar-LB", Code = 0x3001 });
            items.Add(new CultureItem() { Name = "ar-LY", Code = 0x1001 });
            items.Add(new CultureItem() { Name = "ar-MA", Code = 0x1801 });
            items.Add(new CultureItem() { Name = "ar-OM", Code = 0x2001 });
            items.Add(new CultureItem() { Name = "ar-QA", Code = 0x4001 });
            items.Add(new CultureItem() { Name = "ar-SA", Code = 0x0401 });
            items.Add(new CultureItem() { Name = "ar-SY", Code = 0x2801 });
            items.Add(new CultureItem() { Name = "ar-TN", Code = 0x1C01 });
            items.Add(new CultureItem() { Name = "ar-AE", Code = 0x3801 });
            items.Add(new CultureItem() { Name = "ar-YE", Code = 0x2401 });
            items.Add(new CultureItem() { Name = "hy-AM", Code = 0x042B });
            // The script prefixes "Cy-" and "Lt-" separate entries that share a language and
            // region. Lower-casing keeps them distinct keys, "cy-az-az" and "lt-az-az".
            items.Add(new CultureItem() { Name = "Cy-az-AZ", Code = 0x082C });
            items.Add(new CultureItem() { Name = "Lt-az-AZ", Code = 0x042C });
            items.Add(new CultureItem() { Name = "eu-ES", Code = 0x042D });
            items.Add(new CultureItem() { Name = "be-BY", Code = 0x0423 });
            items.Add(new CultureItem() { Name = "bg-BG", Code = 0x0402 });
            items.Add(new CultureItem() { Name = "ca-ES", Code = 0x0403 });
            items.Add(new CultureItem() { Name = "zh-CN", Code = 0x0804 });
            items.Add(new CultureItem() { Name = "zh-HK", Code = 0x0C04 });
            items.Add(new CultureItem() { Name = "zh-MO", Code = 0x1404 });
            items.Add(new CultureItem() { Name = "zh-SG", Code = 0x1004 });
            items.Add(new CultureItem() { Name = "zh-TW", Code = 0x0404 });
            // The code for this tag is 0x0004, which is nonzero, so it stays distinguishable from
            // the 0 that GetCodeByName returns on a miss.
            items.Add(new CultureItem() { Name = "zh-CHS", Code = 0x0004 });
            items.Add(new CultureItem() { Name = "zh-CHT", Code = 0x7C04 });
            items.Add(new CultureItem() { Name = "hr-HR", Code = 0x041A });
            items.Add(new CultureItem() { Name = "cs-CZ", Code = 0x0405 });
            items.Add(new CultureItem() { Name = "da-DK", Code = 0x0406 });
            items.Add(new CultureItem() { Name = "div-MV", Code = 0x0465 });
            items.Add(new CultureItem() { Name = "nl-BE", Code = 0x0813 });
            items.Add(new CultureItem() { Name = "nl-NL", Code = 0x0413 });
            items.Add(new CultureItem() { Name = "en-AU", Code = 0x0C09 });
            items.Add(new CultureItem() { Name = "en-BZ", Code = 0x2809 });
            items.Add(new CultureItem() { Name = "en-CA", Code = 0x1009 });
            items.Add(new CultureItem() { Name = "en-CB", Code = 0x2409 });
            items.Add(new CultureItem() { Name = "en-IE", Code = 0x1809 });
            items.Add(new CultureItem() { Name = "en-JM", Code = 0x2009 });
            items.Add(new CultureItem() { Name = "en-NZ", Code = 0x1409 });
            items.Add(new CultureItem() { Name = "en-PH", Code = 0x3409 });
            items.Add(new CultureItem() { Name = "en-ZA", Code = 0x1C09 });
            items.Add(new CultureItem() { Name = "en-TT", Code = 0x2C09 });
            items.Add(new CultureItem() { Name = "en-GB", Code = 0x0809 });
            items.Add(new CultureItem() { Name = "en-US", Code = 0x0409 });
            items.Add(new CultureItem() { Name = "en-ZW", Code = 0x3009 });
            items.Add(new CultureItem() { Name = "et-EE", Code = 0x0425 });
            items.Add(new CultureItem() { Name = "fo-FO", Code = 0x0438 });
            items.Add(new CultureItem() { Name = "fa-IR", Code = 0x0429 });
            items.Add(new CultureItem() { Name = "fi-FI", Code = 0x040B });
            items.Add(new CultureItem() { Name = "fr-BE", Code = 0x080C });
            items.Add(new CultureItem() { Name = "fr-CA", Code = 0x0C0C });
            items.Add(new CultureItem() { Name = "fr-FR", Code = 0x040C });
            items.Add(new CultureItem() { Name = "fr-LU", Code = 0x140C });
            items.Add(new CultureItem() { Name = "fr-MC", Code = 0x180C });
            items.Add(new CultureItem() { Name = "fr-CH", Code = 0x100C });
            items.Add(new CultureItem() { Name = "gl-ES", Code = 0x0456 });
            items.Add(new CultureItem() { Name = "ka-GE", Code = 0x0437 });
            items.Add(new CultureItem() { Name = "de-AT", Code = 0x0C07 });
            items.Add(new CultureItem() { Name = "de-DE", Code = 0x0407 });
            items.Add(new CultureItem() { Name = "de-LI", Code = 0x1407 });
            items.Add(new CultureItem() { Name = "de-LU", Code = 0x1007 });
            items.Add(new CultureItem() { Name = "de-CH", Code = 0x0807 });
            items.Add(new CultureItem() { Name = "el-GR", Code = 0x0408 });
            items.Add(new CultureItem() { Name = "gu-IN", Code = 0x0447 });
            items.Add(new CultureItem() { Name = "he-IL", Code = 0x040D });
            items.Add(new CultureItem() { Name = "hi-IN", Code = 0x0439 });
            items.Add(new CultureItem() { Name = "hu-HU", Code = 0x040E });
            items.Add(new CultureItem() { Name = "is-IS", Code = 0x040F });
            items.Add(new CultureItem() { Name = "id-ID", Code = 0x0421 });
            items.Add(new CultureItem() { Name = "it-IT", Code = 0x0410 });
            items.Add(new CultureItem() { Name = "it-CH", Code = 0x0810 });
            items.Add(new CultureItem() { Name = "ja-JP", Code = 0x0411 });
            items.Add(new CultureItem() { Name = "kn-IN", Code = 0x044B });
            items.Add(new CultureItem() { Name = "kk-KZ", Code = 0x043F });
            items.Add(new CultureItem() { Name = "kok-IN", Code = 0x0457 });
            items.Add(new CultureItem() { Name = "ko-KR", Code = 0x0412 });
            items.Add(new CultureItem() { Name = "ky-KZ", Code = 0x0440 });
            items.Add(new CultureItem() { Name = "lv-LV", Code = 0x0426 });
            items.Add(new CultureItem() { Name = "lt-LT", Code = 0x0427 });
            items.Add(new CultureItem() { Name = "mk-MK", Code = 0x042F });
            items.Add(new CultureItem() { Name = "ms-BN", Code = 0x083E });
            items.Add(new CultureItem() { Name = "ms-MY", Code = 0x043E });
            items.Add(new CultureItem() { Name = "mr-IN", Code = 0x044E });
            items.Add(new CultureItem() { Name = "mn-MN", Code = 0x0450 });
            items.Add(new CultureItem() { Name = "nb-NO", Code = 0x0414 });
            items.Add(new CultureItem() { Name = "nn-NO", Code = 0x0814 });
            items.Add(new CultureItem() { Name = "pl-PL", Code = 0x0415 });
            items.Add(new CultureItem() { Name = "pt-BR", Code = 0x0416 });
            items.Add(new CultureItem() { Name = "pt-PT", Code = 0x0816 });
            items.Add(new CultureItem() { Name = "pa-IN", Code = 0x0446 });
            items.Add(new CultureItem() { Name = "ro-RO", Code = 0x0418 });
            items.Add(new CultureItem() { Name = "ru-RU", Code = 0x0419 });
            items.Add(new CultureItem() { Name = "sa-IN", Code = 0x044F });
            // Like the az and uz pairs, the two sr-SP tags differ only by script prefix and map to
            // different codes.
            items.Add(new CultureItem() { Name = "Cy-sr-SP", Code = 0x0C1A });
            items.Add(new CultureItem() { Name = "Lt-sr-SP", Code = 0x081A });
            items.Add(new CultureItem() { Name = "sk-SK", Code = 0x041B });
            items.Add(new CultureItem() { Name = "sl-SI", Code = 0x0424 });
            items.Add(new CultureItem() { Name = "es-AR", Code = 0x2C0A });
            items.Add(new CultureItem() { Name = "es-BO", Code = 0x400A });
            items.Add(new CultureItem() { Name = "es-CL", Code = 0x340A });
            items.Add(new CultureItem() { Name = "es-CO", Code = 0x240A });
            items.Add(new CultureItem() { Name = "es-CR", Code = 0x140A });
            items.Add(new CultureItem() { Name = "es-DO", Code = 0x1C0A });
            items.Add(new CultureItem() { Name = "es-EC", Code = 0x300A });
            items.Add(new CultureItem() { Name = "es-SV", Code = 0x440A });
            items.Add(new CultureItem() { Name = "es-GT", Code = 0x100A });
            items.Add(new CultureItem() { Name = "es-HN", Code = 0x480A });
            items.Add(new CultureItem() { Name = "es-MX", Code = 0x080A });
            items.Add(new CultureItem() { Name = "es-NI", Code = 0x4C0A });
            items.Add(new CultureItem() { Name = "es-PA", Code = 0x180A });
            items.Add(new CultureItem() { Name = "es-PY", Code = 0x3C0A });
            items.Add(new CultureItem() { Name = "es-PE", Code = 0x280A });
            items.Add(new CultureItem() { Name = "es-PR", Code = 0x500A });
            items.Add(new CultureItem() { Name = "es-ES", Code = 0x0C0A });
            items.Add(new CultureItem() { Name = "es-UY", Code = 0x380A });
            items.Add(new CultureItem() { Name = "es-VE", Code = 0x200A });
            items.Add(new CultureItem() { Name = "sw-KE", Code = 0x0441 });
            items.Add(new CultureItem() { Name = "sv-FI", Code = 0x081D });
            items.Add(new CultureItem() { Name = "sv-SE", Code = 0x041D });
            items.Add(new CultureItem() { Name = "syr-SY", Code = 0x045A });
            items.Add(new CultureItem() { Name = "ta-IN", Code = 0x0449 });
            items.Add(new CultureItem() { Name = "tt-RU", Code = 0x0444 });
            items.Add(new CultureItem() { Name = "te-IN", Code = 0x044A });
            items.Add(new CultureItem() { Name = "th-TH", Code = 0x041E });
            items.Add(new CultureItem() { Name = "tr-TR", Code = 0x041F });
            items.Add(new CultureItem() { Name = "uk-UA", Code = 0x0422 });
            items.Add(new CultureItem() { Name = "ur-PK", Code = 0x0420 });
            items.Add(new CultureItem() { Name = "Cy-uz-UZ", Code = 0x0843 });
            items.Add(new CultureItem() { Name = "Lt-uz-UZ", Code = 0x0443 });
            items.Add(new CultureItem() { Name = "vi-VN", Code = 0x042A });

            // Lookups read _list only after this assignment, so every entry must be added above
            // it.
            _list = items;
        }

        /// <summary>
        /// Maps a numeric code page to an encoding name string. Any code page without a case below
        /// returns null, so callers must handle null rather than an empty string.
        /// </summary>
        public static string GetEncodingString(int codePage)
        {
            string enc = null;
            switch (codePage)
            {
                // Each case sets enc and breaks, so exactly one name is chosen per code page.
                // There is no default, which leaves enc null for unlisted values.
                case 37:
                    enc = "IBM037";
                    break;
                case 437:
                    enc = "IBM437";
                    break;
                case 500:
                    enc = "IBM500";
                    break;
                case 708:
                    enc = "ASMO-708";
                    break;
                case 720:
                    enc = "DOS-720";
                    break;
                case 737:
                    // The casing of names varies between entries, for example "ibm737" here and
                    // "IBM855" below. Each is returned exactly as written.
                    enc = "ibm737";
                    break;
                case 775:
                    enc = "ibm775";
                    break;
                case 850:
                    enc = "ibm850";
                    break;
                case 852:
                    enc = "ibm852";
                    break;
                case 855:
                    enc = "IBM855";
                    break;
                case 857:
                    enc = "ibm857";
                    break;
                case 858:
                    enc = "IBM00858";
                    break;
                case 860:
                    enc = "IBM860";
                    break;
                case 861:
                    enc = "ibm861";
                    break;
                case 862:
                    enc = "DOS-862";
                    break;
                case 863:
                    enc = "IBM863";
                    break;
                case 864:
                    enc = "IBM864";
                    break;
                case 865:
                    enc = "IBM865";
                    break;
                case 866:
                    enc = "cp866";
                    break;
                case 869:
                    enc = "ibm869";
                    break;
                case 870:
                    enc = "IBM870";
                    break;
                case 874:
                    enc = "windows-874";
                    break;
                case 875:
                    enc = "cp875";
                    break;
                case 932:
                    enc = "shift_jis";
                    break;
                case 936:
                    enc = "gb2312";
                    break;
                case 949:
                    enc = "ks_c_5601-1987";
                    break;
                case 950:
                    enc = "big5";
                    break;
                case 1026:
                    enc = "IBM1026";
                    break;
                case 1047:
                    enc = "IBM01047";
                    break;
                case 1140:
                    enc = "IBM01140";
                    break;
                case 1141:
                    enc = "IBM01141";
                    break;
                case 1142:
                    enc = "IBM01142";
                    break;
                case 1143:
                    enc = "IBM01143";
                    break;
                case 1144:
                    enc = "IBM01144";
                    break;
                case 1145:
                    enc = "IBM01145";
                    break;
                case 1146:
                    enc = "IBM01146";
                    break;
                case 1147:
                    enc = "IBM01147";
                    break;
                case 1148:
                    enc = "IBM01148";
                    break;
                case 1149:
                    enc = "IBM01149";
                    break;
                // 1200 and 1201 both return UTF-16 names. The second name, "unicodeFFFE", is the
                // one used for code page 1201.
                case 1200:
                    enc = "utf-16";
                    break;
                case 1201:
                    enc = "unicodeFFFE";
                    break;
                case 1250:
                    enc = "windows-1250";
                    break;
                case 1251:
                    enc = "windows-1251";
                    break;
                case 1252:
                    enc = "Windows-1252";
                    break;
                case 1253:
                    enc = "windows-1253";
                    break;
                case 1254:
                    enc = "windows-1254";
                    break;
                case 1255:
                    enc = "windows-1255";
                    break;
                case 1256:
                    enc = "windows-1256";
                    break;
                case 1257:
                    enc = "windows-1257";
                    break;
                case 1258:
                    enc = "windows-1258";
                    break;
                case 1361:
                    enc = "Johab";
                    break;
                case 10000:
                    enc = "macintosh";
                    break;
                case 10001:
                    enc = "x-mac-japanese";
                    break;
                case 10002:
                    enc = "x-mac-chinesetrad";
                    break;
                case 10003:
                    enc = "x-mac-korean";
                    break;
                case 10004:
                    enc = "x-mac-arabic";
                    break;
                case 10005:
                    enc = "x-mac-hebrew";
                    break;
                case 10006:
                    enc = "x-mac-greek";
                    break;
                case 10007:
                    enc = "x-mac-cyrillic";
                    break;
                case 10008:
                    enc = "x-mac-chinesesimp";
                    break;
                case 10010:
                    enc = "x-mac-romanian";
                    break;
                case 10017:
                    enc = "x-mac-ukrainian";
                    break;
                case 10021:
                    enc = "x-mac-thai";
                    break;
                case 10029:
                    enc = "x-mac-ce";
                    break;
                case 10079:
                    enc = "x-mac-icelandic";
                    break;
                case 10081:
                    enc = "x-mac-turkish";
                    break;
                case 10082:
                    enc = "x-mac-croatian";
                    break;
                // 12000 returns "utf-32" and 12001 returns "utf-32BE".
                case 12000:
                    enc = "utf-32";
                    break;
                case 12001:
                    enc = "utf-32BE";
                    break;
                case 20000:
                    enc = "x-Chinese-CNS";
                    break;
                case 20001:
                    enc = "x-cp20001";
                    break;
                case 20002:
                    enc = "x-Chinese-Eten";
                    break;
                case 20003:
                    enc = "x-cp20003";
                    break;
                case 20004:
                    enc = "x-cp20004";
                    break;
                case 20005:
                    enc = "x-cp20005";
                    break;
                case 20105:
                    enc = "x-IA5";
                    break;
                case 20106:
                    enc = "x-IA5-German";
                    break;
                case 20107:
                    enc = "x-IA5-Swedish";
                    break;
                case 20108:
                    enc = "x-IA5-Norwegian";
                    break;
                case 20127:
                    enc = "us-ascii";
                    break;
                case 20261:
                    enc = "x-cp20261";
                    break;
                case 20269:
                    enc = "x-cp20269";
                    break;
                case 20273:
                    enc = "IBM273";
                    break;
                case 20277:
                    enc = "IBM277";
                    break;
                case 20278:
                    enc = "IBM278";
                    break;
                case 20280:
                    enc = "IBM280";
                    break;
                case 20284:
                    enc = "IBM284";
                    break;
                case 20285:
                    enc = "IBM285";
                    break;
                case 20290:
                    enc = "IBM290";
                    break;
                case 20297:
                    enc = "IBM297";
                    break;
                case 20420:
                    enc = "IBM420";
                    break;
                case 20423:
                    enc = "IBM423";
                    break;
                case 20424:
                    enc = "IBM424";
                    break;
                case 20833:
                    enc = "x-EBCDIC-KoreanExtended";
                    break;
                case 20838:
                    enc = "IBM-Thai";
                    break;
                case 20866:
                    enc = "koi8-r";
                    break;
                case 20871:
                    enc = "IBM871";
                    break;
                case 20880:
                    enc = "IBM880";
                    break;
                case 20905:
                    enc = "IBM905";
                    break;
                case 20924:
                    enc = "IBM00924";
                    break;
                // 20932 returns "EUC-JP" and 51932 returns "euc-jp". These are two code pages with
                // names that differ only in case.
                case 20932:
                    enc = "EUC-JP";
                    break;
                case 20936:
                    enc = "x-cp20936";
                    break;
                case 20949:
                    enc = "x-cp20949";
                    break;
                case 21025:
                    enc = "cp1025";
                    break;
                case 21866:
                    enc = "koi8-u";
                    break;
                case 28591:
                    enc = "iso-8859-1";
                    break;
                case 28592:
                    enc = "iso-8859-2";
                    break;
                case 28593:
                    enc = "iso-8859-3";
                    break;
                case 28594:
                    enc = "iso-8859-4";
                    break;
                case 28595:
                    enc = "iso-8859-5";
                    break;
                case 28596:
                    enc = "iso-8859-6";
                    break;
                case 28597:
                    enc = "iso-8859-7";
                    break;
                case 28598:
                    enc = "iso-8859-8";
                    break;
                case 28599:
                    enc = "iso-8859-9";
                    break;
                case 28603:
                    enc = "iso-8859-13";
                    break;
                case 28605:
                    enc = "iso-8859-15";
                    break;
                case 29001:
                    enc = "x-Europa";
                    break;
                case 38598:
                    enc = "iso-8859-8-i";
                    break;
                // 50220 and 50222 both return "iso-2022-jp", so converting back from this name
                // cannot tell which of the two code pages it came from.
                case 50220:
                    enc = "iso-2022-jp";
                    break;
                // 50221 returns a different name from its neighbours 50220 and 50222.
                case 50221:
                    enc = "csISO2022JP";
                    break;
                case 50222:
                    enc = "iso-2022-jp";
                    break;
                case 50225:
                    enc = "iso-2022-kr";
                    break;
                case 50227:
                    enc = "x-cp50227";
                    break;
                case 51932:
                    enc = "euc-jp";
                    break;
                case 51936:
                    enc = "EUC-CN";
                    break;
                case 51949:
                    enc = "euc-kr";
                    break;
                case 52936:
                    enc = "hz-gb-2312";
                    break;
                case 54936:
                    enc = "GB18030";
                    break;
                case 57002:
                    enc = "x-iscii-de";
                    break;
                case 57003:
                    enc = "x-iscii-be";
                    break;
                case 57004:
                    enc = "x-iscii-ta";
                    break;
                case 57005:
                    enc = "x-iscii-te";
                    break;
                case 57006:
                    enc = "x-iscii-as";
                    break;
                case 57007:
                    enc = "x-iscii-or";
                    break;
                case 57008:
                    enc = "x-iscii-ka";
                    break;
                case 57009:
                    enc = "x-iscii-ma";
                    break;
                case 57010:
                    enc = "x-iscii-gu";
                    break;
                case 57011:
                    enc = "x-iscii-pa";
                    break;
                case 65000:
                    enc = "utf-7";
                    break;
                // 65001 returns "utf-8".
                case 65001:
                    enc = "utf-8";
                    break;
            }

            // This is null when no case matched, for example for code page 0 or any negative
            // value.
            return enc;
        }
    }
}
