/*
 * Holds the formatting options for a run of text written with FontSubSet, plus static tables that
 * turn cultures and script codes into OpenType language and script tags. The static constructor
 * builds three tables, in this order. First, a culture-name dictionary that CultureToLanguage
 * reads. Second, an array indexed by ScriptTag, giving each tag's script code, which
 * ScriptCodeFromTag reads. Third, a reverse dictionary from code to tag, derived from that array
 * plus a few extra codes, which ScriptTagFromCode reads; it falls back to a switch for Indic codes
 * that have both an older and a newer tag. The instance properties are mostly plain wrappers over
 * fields, while the flag properties edit single bits of the decoration and font style masks.
 * CopyTo and SameFormat copy or compare those fields, and small private rule classes at the end
 * hold lookup indexes, input glyph sequences and coverage tables.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;

namespace C1.Util
{
    /// <summary>
    /// FontSubSet
    /// </summary>
    public partial class FontSubSet
    {
        /// <summary>
        /// The text format is designed to be used together with the <see cref="FontSubSet"/>
        /// when writing text, and supports styles such as kerning and subscript.
        /// </summary>
        public partial class TextFormat
        {
            /// <summary>
            /// Starts at 12 points; the FontSize setter stores any value unchanged, including zero
            /// or a negative number, since only GlyphAdvanceFactor clamps its input.
            /// </summary>
            private float _fontSize = 12;
            /// <summary>
            /// Starts at 1.0, which already meets the 0.5 lower bound that the GlyphAdvanceFactor
            /// setter enforces; within this code the field is written only by that setter and by
            /// CopyTo from another format, so it stays at or above 0.5.
            /// </summary>
            private float _glyphAdvanceFactor = 1.0f;
            /// <summary>
            /// Black is the starting foreground; SameFormat compares it with ==, so two formats
            /// that differ only in fore color are treated as different runs.
            /// </summary>
            private Color _foreColor = Color.Black;
            private Color _backColor = Color.Transparent;
            /// <summary>
            /// Runs once, before TextFormat is first used, and fills the lookup tables in a fixed
            /// order: the culture dictionary, then the tag-to-code array, then the code-to-tag
            /// dictionary, which must come last because it is built by reading the array. An
            /// exception thrown here, such as one from a duplicate key, surfaces as a
            /// TypeInitializationException and leaves the type unusable.
            /// </summary>
            static TextFormat()
            {
                // Keys are culture names as CultureInfo.Name reports them, either a bare language
                // code or a language-script form. Lookup uses the default case-sensitive comparer,
                // so a key must match that casing exactly, as in zh-Hans. Many keys share one
                // value; for example az, az-Cyrl and az-Latn all give Azerbaijani. The collection
                // initializer calls Add, so listing a key twice throws while the type initializes.
                _langDict = new Dictionary<string, Language>()
                {
                    { "aa", Language.Afar },
                    { "af", Language.Afrikaans },
                    { "ak", Language.Akan },
                    { "am", Language.Amharic },
                    { "ar", Language.Arabic },
                    { "arn", Language.Mapudungun },
                    { "as", Language.Assamese },
                    { "ast", Language.Asturian },
                    { "az", Language.Azerbaijani },
                    { "az-Cyrl", Language.Azerbaijani },
                    { "az-Latn", Language.Azerbaijani },
                    { "ba", Language.Bashkir },
                    { "be", Language.Belarusian },
                    { "bem", Language.Bemba },
                    { "bg", Language.Bulgarian },
                    { "bin", Language.Bini },
                    { "bm", Language.Bambara },
                    { "bm-Latn", Language.Bambara },
                    { "bn", Language.Bengali },
                    { "bo", Language.Tibetan },
                    { "br", Language.Breton },
                    { "brx", Language.Bodo },
                    { "bs", Language.Bosnian },     // Latin  or Cyrillic
                    { "bs-Cyrl", Language.Bosnian },
                    { "bs-Latn", Language.Bosnian },
                    { "ca", Language.Catalan },
                    { "ca-ES", Language.Catalan },
                    { "ce", Language.Chechen },
                    { "cgg", Language.Chiga },
                    { "chr", Language.Cherokee },
                    { "chr-Cher", Language.Cherokee },
                    { "co", Language.Corsican },
                    { "cs", Language.Czech },
                    { "cu", Language.ChurchSlavonic },
                    { "cy", Language.Welsh },
                    { "da", Language.Danish },
                    { "de", Language.German },
                    { "dje", Language.Zarma },
                    { "dsb", Language.LowerSorbian },
                    { "dv", Language.Dhivehi },
                    { "dz", Language.Dzongkha },
                    { "ee", Language.Ewe },
                    { "el", Language.Greek },
                    { "en", Language.English },
                    { "eo", Language.Esperanto },
                    { "es", Language.Spanish },
                    { "et", Language.Estonian },
                    { "eu", Language.Basque },
                    { "fa", Language.Persian },
                    { "ff", Language.Fulah },
                    { "ff-Latn", Language.Fulah },
                    { "fi", Language.Finnish },
                    { "fil", Language.Filipino },
                    { "fo", Language.Faroese },
                    { "fr", Language.French },
                    { "fur", Language.Friulian },
                    { "fy", Language.DutchFrisian },
                    { "ga", Language.Irish },
                    { "gd", Language.ScottishGaelic },
                    { "gl", Language.Galician },
                    { "gn", Language.Guarani },
                    { "gsw", Language.Alsatian },       // German Swiss
                    { "gu", Language.Gujarati },
                    { "guz", Language.Gusii },
                    { "gv", Language.Manx },
                    { "ha", Language.Hausa },
                    { "ha-Latn", Language.Hausa },
                    { "haw", Language.Hawaiian },
                    { "he", Language.Hebrew },
                    { "hi", Language.Hindi },
                    { "hr", Language.Croatian },
                    { "hsb", Language.UpperSorbian },
                    { "hu", Language.Hungarian },
                    { "hy", Language.Armenian },
                    { "ia", Language.Interlingua },
                    { "ibb", Language.Ibibio },
                    { "id", Language.Indonesian },
                    { "ig", Language.Igbo },
                    { "ii", Language.YiHan },
                    { "is", Language.Icelandic },
                    { "it", Language.Italian },
                    { "iu", Language.Inuktitut },
                    { "iu-Cans", Language.Inuktitut },
                    { "iu-Latn", Language.Inuktitut },
                    { "ja", Language.Japanese },
                    { "jv", Language.Javanese },
                    { "jv-Java", Language.Javanese },   // Javanese in Javanese script
                    { "jv-Latn", Language.Javanese },
                    { "ka", Language.Georgian },
                    { "kab", Language.Kabyle },
                    { "kam", Language.Kamba },
                    { "kde", Language.Makonde },
                    { "kea", Language.Capeverdean },
                    { "ki", Language.Kikuyu },
                    { "kk", Language.Kazakh },
                    { "kl", Language.Greenlandic },
                    { "kln", Language.Kalenjin },
                    { "km", Language.Khmer },
                    { "kn", Language.Kannada },
                    { "ko", Language.Korean },
                    { "kok", Language.Konkani },
                    { "kr", Language.Kanuri },
                    { "ks", Language.Kashmiri },
                    { "ks-Arab", Language.Kashmiri },
                    { "ks-Deva", Language.Kashmiri },
                    { "ksh", Language.Kölsch },
                    { "ku", Language.KurdishSorani },
                    { "ku-Arab", Language.KurdishSorani },
                    { "kw", Language.Cornish },
                    { "ky", Language.Kyrgyz },
                    { "la", Language.Latin },
                    { "lb", Language.Luxembourgish },
                    { "lg", Language.Ganda },
                    { "ln", Language.Lingala },
                    { "lo", Language.Lao },
                    { "lrc", Language.LuriNorthern },
                    { "lt", Language.Lithuanian },
                    { "lu", Language.LubaKatanga },
                    { "luo", Language.Luo },
                    { "luy", Language.Luyia },
                    { "lv", Language.Latvian },
                    { "mer", Language.Meru },
                    { "mfe", Language.MorisyenMauritian },   // Mauritian Creole French
                    { "mg", Language.Malagasy },
                    { "mgh", Language.Makhuwa },
                    { "mi", Language.Maori },
                    { "mk", Language.Macedonian },
                    { "ml", Language.Malayalam },
                    { "mn", Language.Mongolian },
                    { "mn-Cyrl", Language.Mongolian },
                    { "mni", Language.Manipuri },
                    { "mn-Mong", Language.Mongolian },
                    { "moh", Language.Mohawk },
                    { "mr", Language.Marathi },
                    { "ms", Language.Malay },
                    { "mt", Language.Maltese },
                    { "my", Language.Burmese },
                    { "mzn", Language.Mazanderani },
                    { "nb", Language.NorwegianBokmal },
                    { "nd", Language.NdebeleNorth },
                    { "nds", Language.LowGerman },
                    { "ne", Language.Nepali },
                    { "nl", Language.Dutch },
                    { "nn", Language.NorwegianNynorsk },
                    { "no", Language.NorwegianBokmal }, // Bokmal or Nynorsk (no specific language code)
                    { "nqo", Language.NKo },
                    { "nr", Language.NdebeleNorth },
                    { "nyn", Language.Nkore },
                    { "oc", Language.Occitan },
                    { "om", Language.Oromo },
                    { "or", Language.Odia },
                    { "os", Language.Ossetian },
                    { "pa", Language.Punjabi },
                    { "pa-Arab", Language.Punjabi },
                    { "pap", Language.Papiamentu },
                    { "pl", Language.Polish },
                    { "prs", Language.Dari },
                    { "ps", Language.Pashto },
                    { "pt", Language.Portuguese },
                    { "quc", Language.Kʼicheʼ },
                    { "quc-Latn", Language.Kʼicheʼ },
                    { "quz", Language.Quechua },
                    { "rm", Language.Romansh },
                    { "rn", Language.Kirundi },
                    { "ro", Language.Romanian },
                    { "ru", Language.Russian },
                    { "rw", Language.Kinyarwanda },
                    { "sa", Language.Sanskrit },
                    { "sah", Language.Yakut },
                    { "sd", Language.Sindhi },
                    { "sd-Arab", Language.Sindhi },
                    { "sd-Deva", Language.Sindhi },
                    { "se", Language.NorthernSami },
                    { "seh", Language.Sena },
                    { "sg", Language.Sango },
                    { "shi", Language.Tachelhit },
                    { "shi-Latn", Language.Tachelhit },
                    { "shi-Tfng", Language.Tachelhit },
                    { "si", Language.Sinhala },
                    { "sk", Language.Slovak },
                    { "sl", Language.Slovenian },
                    { "sma", Language.SouthernSami },
                    { "smj", Language.LuleSami },
                    { "smn", Language.InariSami },
                    { "sms", Language.SkoltSami },
                    { "sn", Language.Shona },
                    { "sn-Latn", Language.Shona },
                    { "so", Language.Somali },
                    { "sq", Language.Albanian },
                    { "sr", Language.Serbian },     // Cyrillic or Latin
                    { "sr-Cyrl", Language.Serbian },
                    { "sr-Latn", Language.Serbian },
                    { "ss", Language.Swati },
                    { "st", Language.SouthernSotho },
                    { "sv", Language.Swedish },
                    { "syr", Language.Syriac },
                    { "ta", Language.Tamil },
                    { "te", Language.Telugu },
                    { "tg", Language.Tajik },       // Cyrillic or Nastaliq
                    { "tg-Cyrl", Language.Tajik },
                    { "th", Language.Thai },
                    { "ti", Language.Tigrinya },
                    { "tig", Language.Tigre },
                    { "tk", Language.TurkmenCyrillic },
                    { "to", Language.Tongan },
                    { "tr", Language.Turkish },
                    { "ts", Language.Tsonga },
                    { "tt", Language.Tatar },
                    { "tzm", Language.TachelhitCentralAtlasTamazight },
                    { "tzm-Arab", Language.TachelhitCentralAtlasTamazight },
                    { "tzm-Latn", Language.TachelhitCentralAtlasTamazight },
                    { "tzm-Tfng", Language.TachelhitCentralAtlasTamazight },
                    { "ug", Language.Uyghur },
                    { "uk", Language.Ukrainian },
                    { "ur", Language.Urdu },
                    { "uz", Language.UzbekCyrillic },
                    { "uz-Arab", Language.UzbekCyrillic },
                    { "uz-Cyrl", Language.UzbekCyrillic },
                    { "uz-Latn", Language.UzbekCyrillic },
                    { "ve", Language.Venda },
                    { "vi", Language.Vietnamese },
                    { "vo", Language.Volapuk },
                    { "wo", Language.Wolof },
                    { "xh", Language.Xhosa },
                    { "xog", Language.Soga },
                    { "yi", Language.Yiddish },
                    { "yo", Language.Yoruba },
                    { "zgh", Language.StandardMoroccanTamazight },
                    { "zgh-Tfng", Language.StandardMoroccanTamazight },
                    { "zh", Language.Chinese },     // Simplified or Traditional
                    { "zh-CHS", Language.Chinese },
                    { "zh-CHT", Language.ChineseTraditional },
                    { "zh-Hans", Language.Chinese },
                    { "zh-Hant", Language.ChineseTraditional },
                    { "zu", Language.Zulu }
                };
                // One slot per ScriptTag name, and each tag is cast to int to pick its slot, so
                // the tag values must run from zero upward with no value at or beyond this count.
                // Slots that no assignment below sets keep the default ScriptCode value.
                int numScripts = Enum.GetNames(typeof(ScriptTag)).Length;
                _scriptTagToCode = new ScriptCode[numScripts];
                _scriptTagToCode[(int)ScriptTag.Unknown] = ScriptCode.Zxxx; // Code for undetermined script, as tag Unknown is used when no script tag is set.
                _scriptTagToCode[(int)ScriptTag.DFLT] = ScriptCode.Zxxx;    // Code for undetermined script, used when script tags are not available.

                // Most tags map to the code spelled with the same letters, but several tags share
                // one code. For example, beng and bng2 both give Beng, and byzm, music, DFLT and
                // Unknown all give Zxxx, which is why the reverse table cannot simply invert this
                // array.
                _scriptTagToCode[(int)ScriptTag.adlm] = ScriptCode.Adlm;
                _scriptTagToCode[(int)ScriptTag.aghb] = ScriptCode.Aghb;
                _scriptTagToCode[(int)ScriptTag.ahom] = ScriptCode.Ahom;
                _scriptTagToCode[(int)ScriptTag.arab] = ScriptCode.Arab;
                _scriptTagToCode[(int)ScriptTag.armi] = ScriptCode.Armi;
                _scriptTagToCode[(int)ScriptTag.armn] = ScriptCode.Armn;
                _scriptTagToCode[(int)ScriptTag.avst] = ScriptCode.Avst;
                _scriptTagToCode[(int)ScriptTag.bali] = ScriptCode.Bali;
                _scriptTagToCode[(int)ScriptTag.bamu] = ScriptCode.Bamu;
                _scriptTagToCode[(int)ScriptTag.bass] = ScriptCode.Bass;
                _scriptTagToCode[(int)ScriptTag.batk] = ScriptCode.Batk;
                _scriptTagToCode[(int)ScriptTag.beng] = ScriptCode.Beng;
                _scriptTagToCode[(int)ScriptTag.bhks] = ScriptCode.Bhks;
                // bng2 is the second Bengali tag and shares Beng with beng; the same pairing
                // repeats for dev2, gjr2, gur2, knd2, mlm2, mym2, ory2, tel2 and tml2.
                _scriptTagToCode[(int)ScriptTag.bng2] = ScriptCode.Beng;
                _scriptTagToCode[(int)ScriptTag.bopo] = ScriptCode.Bopo;
                _scriptTagToCode[(int)ScriptTag.brah] = ScriptCode.Brah;
                _scriptTagToCode[(int)ScriptTag.brai] = ScriptCode.Brai;
                _scriptTagToCode[(int)ScriptTag.bugi] = ScriptCode.Bugi;
                _scriptTagToCode[(int)ScriptTag.buhd] = ScriptCode.Buhd;
                _scriptTagToCode[(int)ScriptTag.byzm] = ScriptCode.Zxxx;    // Code used for  Byzantine Music
                _scriptTagToCode[(int)ScriptTag.cakm] = ScriptCode.Cakm;
                _scriptTagToCode[(int)ScriptTag.cans] = ScriptCode.Cans;
                _scriptTagToCode[(int)ScriptTag.cari] = ScriptCode.Cari;
                _scriptTagToCode[(int)ScriptTag.cham] = ScriptCode.Cham;
                _scriptTagToCode[(int)ScriptTag.cher] = ScriptCode.Cher;
                _scriptTagToCode[(int)ScriptTag.copt] = ScriptCode.Copt;
                _scriptTagToCode[(int)ScriptTag.cprt] = ScriptCode.Cprt;
                _scriptTagToCode[(int)ScriptTag.cyrl] = ScriptCode.Cyrl;
                _scriptTagToCode[(int)ScriptTag.deva] = ScriptCode.Deva;
                _scriptTagToCode[(int)ScriptTag.dev2] = ScriptCode.Deva;
                _scriptTagToCode[(int)ScriptTag.dsrt] = ScriptCode.Dsrt;
                _scriptTagToCode[(int)ScriptTag.dupl] = ScriptCode.Dupl;
                _scriptTagToCode[(int)ScriptTag.egyp] = ScriptCode.Egyp;
                _scriptTagToCode[(int)ScriptTag.elba] = ScriptCode.Elba;
                _scriptTagToCode[(int)ScriptTag.ethi] = ScriptCode.Ethi;
                _scriptTagToCode[(int)ScriptTag.geor] = ScriptCode.Geor;
                _scriptTagToCode[(int)ScriptTag.glag] = ScriptCode.Glag;
                _scriptTagToCode[(int)ScriptTag.goth] = ScriptCode.Goth;
                _scriptTagToCode[(int)ScriptTag.gran] = ScriptCode.Gran;
                _scriptTagToCode[(int)ScriptTag.grek] = ScriptCode.Grek;
                _scriptTagToCode[(int)ScriptTag.gujr] = ScriptCode.Gujr;
                _scriptTagToCode[(int)ScriptTag.gjr2] = ScriptCode.Gujr;
                _scriptTagToCode[(int)ScriptTag.guru] = ScriptCode.Guru;
                _scriptTagToCode[(int)ScriptTag.gur2] = ScriptCode.Guru;
                _scriptTagToCode[(int)ScriptTag.hang] = ScriptCode.Hang;
                _scriptTagToCode[(int)ScriptTag.hani] = ScriptCode.Hani;
                _scriptTagToCode[(int)ScriptTag.hano] = ScriptCode.Hano;
                _scriptTagToCode[(int)ScriptTag.hatr] = ScriptCode.Hatr;
                _scriptTagToCode[(int)ScriptTag.hebr] = ScriptCode.Hebr;
                _scriptTagToCode[(int)ScriptTag.hluw] = ScriptCode.Hluw;
                _scriptTagToCode[(int)ScriptTag.hmng] = ScriptCode.Hmng;
                _scriptTagToCode[(int)ScriptTag.hung] = ScriptCode.Hung;
                _scriptTagToCode[(int)ScriptTag.ital] = ScriptCode.Ital;
                _scriptTagToCode[(int)ScriptTag.jamo] = ScriptCode.Jamo;
                _scriptTagToCode[(int)ScriptTag.java] = ScriptCode.Java;
                _scriptTagToCode[(int)ScriptTag.kali] = ScriptCode.Kali;
                // kana maps to the combined Hrkt code rather than to Hira or Kana; the reverse
                // table adds Hira and Kana separately so that either code finds this tag.
                _scriptTagToCode[(int)ScriptTag.kana] = ScriptCode.Hrkt;
                _scriptTagToCode[(int)ScriptTag.khar] = ScriptCode.Khar;
                _scriptTagToCode[(int)ScriptTag.khmr] = ScriptCode.Khmr;
                _scriptTagToCode[(int)ScriptTag.khoj] = ScriptCode.Khoj;
                _scriptTagToCode[(int)ScriptTag.knda] = ScriptCode.Knda;
                _scriptTagToCode[(int)ScriptTag.knd2] = ScriptCode.Knda;
                _scriptTagToCode[(int)ScriptTag.kthi] = ScriptCode.Kthi;
                _scriptTagToCode[(int)ScriptTag.lana] = ScriptCode.Lana;
                _scriptTagToCode[(int)ScriptTag.laoo] = ScriptCode.Laoo;
                _scriptTagToCode[(int)ScriptTag.latn] = ScriptCode.Latn;
                _scriptTagToCode[(int)ScriptTag.lepc] = ScriptCode.Lepc;
                _scriptTagToCode[(int)ScriptTag.limb] = ScriptCode.Limb;
                _scriptTagToCode[(int)ScriptTag.lina] = ScriptCode.Lina;
                _scriptTagToCode[(int)ScriptTag.linb] = ScriptCode.Linb;
                _scriptTagToCode[(int)ScriptTag.lisu] = ScriptCode.Lisu;
                _scriptTagToCode[(int)ScriptTag.lyci] = ScriptCode.Lyci;
                _scriptTagToCode[(int)ScriptTag.lydi] = ScriptCode.Lydi;
                _scriptTagToCode[(int)ScriptTag.mahj] = ScriptCode.Mahj;
                _scriptTagToCode[(int)ScriptTag.mand] = ScriptCode.Mand;
                _scriptTagToCode[(int)ScriptTag.mani] = ScriptCode.Mani;
                _scriptTagToCode[(int)ScriptTag.marc] = ScriptCode.Marc;
                // math has no script code of its own spelled the same way, so it takes Zmth.
                _scriptTagToCode[(int)ScriptTag.math] = ScriptCode.Zmth;
                _scriptTagToCode[(int)ScriptTag.mend] = ScriptCode.Mend;
                _scriptTagToCode[(int)ScriptTag.merc] = ScriptCode.Merc;
                _scriptTagToCode[(int)ScriptTag.mero] = ScriptCode.Mero;
                _scriptTagToCode[(int)ScriptTag.mlym] = ScriptCode.Mlym;
                _scriptTagToCode[(int)ScriptTag.mlm2] = ScriptCode.Mlym;
                _scriptTagToCode[(int)ScriptTag.modi] = ScriptCode.Modi;
                _scriptTagToCode[(int)ScriptTag.mong] = ScriptCode.Mong;
                _scriptTagToCode[(int)ScriptTag.mroo] = ScriptCode.Mroo;
                _scriptTagToCode[(int)ScriptTag.mtei] = ScriptCode.Mtei;
                _scriptTagToCode[(int)ScriptTag.mult] = ScriptCode.Mult;
                _scriptTagToCode[(int)ScriptTag.music] = ScriptCode.Zxxx;   // Code used for  Music also
                _scriptTagToCode[(int)ScriptTag.mym2] = ScriptCode.Mymr;
                _scriptTagToCode[(int)ScriptTag.mymr] = ScriptCode.Mymr;
                _scriptTagToCode[(int)ScriptTag.narb] = ScriptCode.Narb;
                _scriptTagToCode[(int)ScriptTag.nbat] = ScriptCode.Nbat;
                _scriptTagToCode[(int)ScriptTag.newa] = ScriptCode.Newa;
                _scriptTagToCode[(int)ScriptTag.nkoo] = ScriptCode.Nkoo;
                _scriptTagToCode[(int)ScriptTag.ogam] = ScriptCode.Ogam;
                _scriptTagToCode[(int)ScriptTag.olck] = ScriptCode.Olck;
                _scriptTagToCode[(int)ScriptTag.orkh] = ScriptCode.Orkh;
                _scriptTagToCode[(int)ScriptTag.orya] = ScriptCode.Orya;
                _scriptTagToCode[(int)ScriptTag.ory2] = ScriptCode.Orya;
                _scriptTagToCode[(int)ScriptTag.osge] = ScriptCode.Osge;
                _scriptTagToCode[(int)ScriptTag.osma] = ScriptCode.Osma;
                _scriptTagToCode[(int)ScriptTag.palm] = ScriptCode.Palm;
                _scriptTagToCode[(int)ScriptTag.pauc] = ScriptCode.Pauc;
                _scriptTagToCode[(int)ScriptTag.perm] = ScriptCode.Perm;
                _scriptTagToCode[(int)ScriptTag.phag] = ScriptCode.Phag;
                _scriptTagToCode[(int)ScriptTag.phli] = ScriptCode.Phli;
                _scriptTagToCode[(int)ScriptTag.phlp] = ScriptCode.Phlp;
                _scriptTagToCode[(int)ScriptTag.phnx] = ScriptCode.Phnx;
                _scriptTagToCode[(int)ScriptTag.plrd] = ScriptCode.Plrd;
                _scriptTagToCode[(int)ScriptTag.prti] = ScriptCode.Prti;
                _scriptTagToCode[(int)ScriptTag.rjng] = ScriptCode.Rjng;
                _scriptTagToCode[(int)ScriptTag.runr] = ScriptCode.Runr;
                _scriptTagToCode[(int)ScriptTag.samr] = ScriptCode.Samr;
                _scriptTagToCode[(int)ScriptTag.sarb] = ScriptCode.Sarb;
                _scriptTagToCode[(int)ScriptTag.saur] = ScriptCode.Saur;
                _scriptTagToCode[(int)ScriptTag.sgnw] = ScriptCode.Sgnw;
                _scriptTagToCode[(int)ScriptTag.shaw] = ScriptCode.Shaw;
                _scriptTagToCode[(int)ScriptTag.shrd] = ScriptCode.Shrd;
                _scriptTagToCode[(int)ScriptTag.sidd] = ScriptCode.Sidd;
                _scriptTagToCode[(int)ScriptTag.sind] = ScriptCode.Sind;
                _scriptTagToCode[(int)ScriptTag.sinh] = ScriptCode.Sinh;
                _scriptTagToCode[(int)ScriptTag.sora] = ScriptCode.Sora;
                _scriptTagToCode[(int)ScriptTag.sund] = ScriptCode.Sund;
                _scriptTagToCode[(int)ScriptTag.sylo] = ScriptCode.Sylo;
                _scriptTagToCode[(int)ScriptTag.syrc] = ScriptCode.Syrc;
                _scriptTagToCode[(int)ScriptTag.tagb] = ScriptCode.Tagb;
                _scriptTagToCode[(int)ScriptTag.takr] = ScriptCode.Takr;
                _scriptTagToCode[(int)ScriptTag.tale] = ScriptCode.Tale;
                _scriptTagToCode[(int)ScriptTag.talu] = ScriptCode.Talu;
                _scriptTagToCode[(int)ScriptTag.taml] = ScriptCode.Taml;
                _scriptTagToCode[(int)ScriptTag.tang] = ScriptCode.Tang;
                _scriptTagToCode[(int)ScriptTag.tavt] = ScriptCode.Tavt;
                _scriptTagToCode[(int)ScriptTag.telu] = ScriptCode.Telu;
                _scriptTagToCode[(int)ScriptTag.tel2] = ScriptCode.Telu;
                _scriptTagToCode[(int)ScriptTag.tfng] = ScriptCode.Tfng;
                _scriptTagToCode[(int)ScriptTag.tglg] = ScriptCode.Tglg;
                _scriptTagToCode[(int)ScriptTag.thaa] = ScriptCode.Thaa;
                _scriptTagToCode[(int)ScriptTag.thai] = ScriptCode.Thai;
                _scriptTagToCode[(int)ScriptTag.tibt] = ScriptCode.Tibt;
                _scriptTagToCode[(int)ScriptTag.tirh] = ScriptCode.Tirh;
                _scriptTagToCode[(int)ScriptTag.tml2] = ScriptCode.Taml;
                _scriptTagToCode[(int)ScriptTag.ugar] = ScriptCode.Ugar;
                _scriptTagToCode[(int)ScriptTag.vaii] = ScriptCode.Vaii;
                _scriptTagToCode[(int)ScriptTag.wara] = ScriptCode.Wara;
                _scriptTagToCode[(int)ScriptTag.xpeo] = ScriptCode.Xpeo;
                _scriptTagToCode[(int)ScriptTag.xsux] = ScriptCode.Xsux;
                _scriptTagToCode[(int)ScriptTag.yiii] = ScriptCode.Yiii;
                // The capacity argument only presizes the dictionary; Add grows it when more
                // entries arrive, so the figure affects allocation only and not which entries are
                // stored.
                _scriptCodeToTag = new Dictionary<ScriptCode, ScriptTag>(numScripts - 16);
                // Invert _scriptTagToCode - some codes are skipped, due to being parents
                for (int st = 2; st < numScripts; ++st)
                {
                    // The loop starts at 2, so the first two slots of the array are never read.
                    // Any slot holding Zxxx is also dropped by the switch below, whatever its
                    // position, so no code lookup can return Unknown, DFLT, byzm or music.
                    ScriptCode code = _scriptTagToCode[st];
                    // Each listed code is produced by two or more tags, so adding it here would
                    // raise a duplicate-key exception; ScriptTagFromCode resolves these codes
                    // instead. Every other code must sit in only one slot, including the default
                    // value held by any slot left unassigned, or Add throws during type
                    // initialization.
                    switch (code)
                    {
                        case ScriptCode.Guru:
                        case ScriptCode.Deva:
                        case ScriptCode.Gujr:
                        case ScriptCode.Beng:
                        case ScriptCode.Orya:
                        case ScriptCode.Telu:
                        case ScriptCode.Knda:
                        case ScriptCode.Mlym:
                        case ScriptCode.Taml:
                        case ScriptCode.Mymr:
                        case ScriptCode.Zxxx:
                            continue;
                    }
                    // Casting the loop index back to ScriptTag recovers the tag whose slot was
                    // read. For example, the latn slot holds Latn, so Latn maps back to latn.
                    _scriptCodeToTag.Add(code, (ScriptTag)st);
                }

                // Other codes mapped to a tag
                _scriptCodeToTag.Add(ScriptCode.Hira, ScriptTag.kana);
                // Hira on the line above and Kana here both point to kana, because the array holds
                // only their combined code Hrkt. Neither code appears in the array, so these Add
                // calls cannot collide with entries added by the loop.
                _scriptCodeToTag.Add(ScriptCode.Kana, ScriptTag.kana);
                // Cyrs is produced by no tag and is folded into cyrl, just as Latf and Latg fold
                // into latn and Syre, Syrj and Syrn into syrc. These entries work one way only:
                // ScriptCodeFromTag(latn) still gives Latn, not Latf.
                _scriptCodeToTag.Add(ScriptCode.Cyrs, ScriptTag.cyrl);
                _scriptCodeToTag.Add(ScriptCode.Latf, ScriptTag.latn);
                _scriptCodeToTag.Add(ScriptCode.Latg, ScriptTag.latn);
                _scriptCodeToTag.Add(ScriptCode.Syre, ScriptTag.syrc);
                _scriptCodeToTag.Add(ScriptCode.Syrj, ScriptTag.syrc);
                _scriptCodeToTag.Add(ScriptCode.Syrn, ScriptTag.syrc);
            }

            /// <summary>
            /// Convert CultureInfo to Language enum used by OpenType.
            /// </summary>
            /// <param name="culture">CultureInfo for the text font.</param>
            /// <returns>OpenType Language enum.</returns>
            /// <remarks>
            /// Returns <see cref="Language.Default"/> when <paramref name="culture"/> is <c>null</c>.
            /// </remarks>
            public static Language CultureToLanguage(CultureInfo culture)
            {
                // Default survives both a null culture and a name that has no key in the table, so
                // the caller cannot tell those two cases apart from the result.
                Language lang = Language.Default;
                if (culture != null)
                {
                    // A specific culture is replaced by its parent, so de-AT becomes de and one
                    // key serves every region. Only one step up is taken, so the parent's name
                    // itself must be a key.
                    if (!culture.IsNeutralCulture)
                        culture = culture.Parent;
                    Language value;
                    string name = culture.Name;
                    // An empty name is the invariant culture, which is not neutral and is its own
                    // parent. It is mapped to English rather than left at Default.
                    if (name.Length == 0)
                        lang = Language.English;
                    else if (_langDict.TryGetValue(name, out value))
                        lang = value;
                }
                // Traces: de-AT steps up to de and gives German; nl-BE steps up to nl and gives
                // Dutch; a culture whose neutral name has no key, or whose name differs in casing,
                // gives Default.
                return lang;
            }

            /// <summary>
            /// Convert ScriptCode to OpenType ScriptTag.
            /// </summary>
            /// <param name="scriptCode">Script code.</param>
            /// <param name="useOldTags">If true then use old tags for Indic scripts.</param>
            /// <returns>An OpenType script tag.</returns>
            public static ScriptTag ScriptCodeToTag(ScriptCode scriptCode, bool useOldTags = false)
            {
                // Inherited, Common and Unknown give the Unknown tag here, while every other code
                // goes through ScriptTagFromCode, where a code with no mapping gives DFLT instead.
                // Example: Common gives Unknown, but Zxxx gives DFLT. useOldTags defaults to
                // false, so Indic scripts get their newer tags unless the caller asks otherwise.
                if (scriptCode == ScriptCode.Inherited || scriptCode == ScriptCode.Common || scriptCode == ScriptCode.Unknown)
                    return ScriptTag.Unknown;
                else
                    return ScriptTagFromCode(scriptCode, useOldTags);
            }

            /// <summary>
            /// Reads the array slot for the tag's integer value with no range check, so a value
            /// outside the array throws IndexOutOfRangeException. Several tags return the same
            /// code; for example, deva and dev2 both give Deva.
            /// </summary>
            internal static ScriptCode ScriptCodeFromTag(ScriptTag scriptTag)
            {
                return _scriptTagToCode[(int)scriptTag];
            }

            /// <summary>
            /// Tries the reverse dictionary first, and only codes left out of it reach the switch.
            /// useOldTags picks between the older and newer Indic tag, so Deva gives dev2 by
            /// default and deva when useOldTags is true.
            /// </summary>
            internal static ScriptTag ScriptTagFromCode(ScriptCode scriptCode, bool useOldTags)
            {
                ScriptTag tag;
                // When the lookup fails, the out value is just the default, and each branch of the
                // switch, default included, overwrites it, so tag is always set on return.
                if (!_scriptCodeToTag.TryGetValue(scriptCode, out tag))
                {
                    // Script code maps to multiple Indic tags, the choice is based on recommended set
                    switch (scriptCode)
                    {
                        // Example: Beng gives bng2, or beng when useOldTags is true. Both tags
                        // lead back to Beng through ScriptCodeFromTag, so either choice
                        // round-trips to the same code.
                        case ScriptCode.Beng: tag = useOldTags ? ScriptTag.beng : ScriptTag.bng2; break;
                        case ScriptCode.Deva: tag = useOldTags ? ScriptTag.deva : ScriptTag.dev2; break;
                        case ScriptCode.Gujr: tag = useOldTags ? ScriptTag.gujr : ScriptTag.gjr2; break;
                        case ScriptCode.Guru: tag = useOldTags ? ScriptTag.guru : ScriptTag.gur2; break;
                        case ScriptCode.Knda: tag = useOldTags ? ScriptTag.knda : ScriptTag.knd2; break;
                        case ScriptCode.Mlym: tag = useOldTags ? ScriptTag.mlym : ScriptTag.mlm2; break;
                        case ScriptCode.Mymr: tag = useOldTags ? ScriptTag.mymr : ScriptTag.mym2; break;
                        case ScriptCode.Orya: tag = useOldTags ? ScriptTag.orya : ScriptTag.ory2; break;
                        case ScriptCode.Taml: tag = useOldTags ? ScriptTag.taml : ScriptTag.tml2; break;
                        case ScriptCode.Telu: tag = useOldTags ? ScriptTag.telu : ScriptTag.tel2; break;
                        // Codes with no dictionary entry and no Indic pairing, Zxxx among them,
                        // give DFLT. Example: ScriptCodeFromTag(byzm) gives Zxxx, but
                        // ScriptTagFromCode(Zxxx) gives DFLT, not byzm.
                        default: tag = ScriptTag.DFLT; break;
                    }
                }
                return tag;
            }

            /// <summary>
            /// Font used to write the text - must be set.
            /// </summary>
            public Font Font
            {
                get
                {
                    return _font;
                }
                set
                {
                    // Stores the reference as given with no null check. SameFormat compares a
                    // separate font argument against this field, not against the other format's
                    // Font.
                    _font = value;
                }
            }

            /// <summary>
            /// Gets or sets the name of the font to use.
            /// </summary>
            public string FontName
            {
                get
                {
                    return _fontName;
                }
                set
                {
                    // Kept apart from Font; neither setter updates the other, and SameFormat does
                    // not compare FontName.
                    _fontName = value;
                }
            }

            /// <summary>
            /// The font features used to select spcific glyphs from the font.
            /// </summary>
            public FontFeature[] FontFeatures
            {
                get
                {
                    return _fontFeatures;
                }
                set
                {
                    // The array is kept by reference, so later changes to its elements show
                    // through this format and through any copy made by CopyTo. SameFormat compares
                    // the reference, not the elements.
                    _fontFeatures = value;
                }
            }

            /// <summary>
            /// The OpenType language code used to determine appropriate glyph forms.
            /// </summary>
            public Language Language
            {
                get
                {
                    return _language;
                }
                set
                {
                    // Any Language value is accepted, and CultureToLanguage is one way to derive
                    // it from a CultureInfo.
                    _language = value;
                }
            }

            /// <summary>
            /// The OpenType script tag used to select the appropriate script features
            /// </summary>
            public ScriptTag Script
            {
                get
                {
                    return _scriptTag;
                }
                set
                {
                    // Any tag is accepted, and ScriptCodeToTag is one way to derive it from a
                    // script code.
                    _scriptTag = value;
                }
            }

            /// <summary>
            /// Determines which decorations are applied in addition to the normal font styles.
            /// </summary>
            public TextDecorations TextDecorations
            {
                get
                {
                    return _decorations;
                }
                set
                {
                    // Replaces the whole mask, so it overwrites any flags set through Underline
                    // and Strikethrough, which read and edit this same field.
                    _decorations = value;
                }
            }

            /// <summary>
            /// Determines whether an underline is drawn below writing cell.
            /// </summary>
            public bool Underline
            {
                get
                {
                    // Tests only the Underline bit, so a mask that also holds Strikethrough still
                    // reports true.
                    return (_decorations & TextDecorations.Underline) != 0;
                }
                set
                {
                    // Setting true ORs the bit in, and setting false masks it out, leaving other
                    // decorations alone. For example, Underline|Strikethrough with Underline set
                    // to false leaves Strikethrough.
                    if (value)
                        _decorations |= TextDecorations.Underline;
                    else
                        _decorations &= ~TextDecorations.Underline;
                }
            }

            /// <summary>
            /// Determines whether a line is drawn through the horizontal middle of the writing cell.
            /// </summary>
            public bool Strikethrough
            {
                get
                {
                    return (_decorations & TextDecorations.Strikethrough) != 0;
                }
                set
                {
                    // The same single-bit edit as Underline, applied to the Strikethrough flag of
                    // the shared mask.
                    if (value)
                        _decorations |= TextDecorations.Strikethrough;
                    else
                        _decorations &= ~TextDecorations.Strikethrough;
                }
            }

            /// <summary>
            /// Gets or sets the font size to use, in point units.
            /// </summary>
            /// <remarks>
            /// The default value is 12.
            /// </remarks>
            public float FontSize
            {
                get
                {
                    return _fontSize;
                }
                set
                {
                    _fontSize = value;
                }
            }

            /// <summary>
            /// Gets or sets whether the font size specifies measurement units or graphic units.
            /// </summary>
            public bool FontSizeInGraphicUnits
            {
                get
                {
                    return _fontSizeInGraphicUnits;
                }
                set
                {
                    _fontSizeInGraphicUnits = value;
                }
            }

            /// <summary>Gets or sets the style information for the text cell.</summary>
            public FontStyle FontStyle
            {
                get
                {
                    return _fontStyle;
                }
                set
                {
                    // Replaces the whole style mask, including the bits that FontBold and
                    // FontItalic edit one at a time.
                    _fontStyle = value;
                }
            }

            /// <summary>
            /// Gets or sets whether the font shall be rendered bold.
            /// </summary>
            /// <remarks>
            /// See also <see cref="FontStyle"/>.
            /// </remarks>
            public bool FontBold
            {
                get
                {
                    // Tests only the Bold bit, so a style of Bold|Italic still reports true.
                    return (_fontStyle & FontStyle.Bold) != 0;
                }
                set
                {
                    // Only the Bold bit changes; any Italic, Underline or Strikeout bits already
                    // in the style stay as they were.
                    if (value)
                        _fontStyle |= FontStyle.Bold;
                    else
                        _fontStyle &= ~FontStyle.Bold;
                }
            }

            /// <summary>
            /// Gets or sets whether the font shall be rendered using italic text.
            /// </summary>
            /// <remarks>
            /// See also <see cref="FontStyle"/>.
            /// </remarks>
            public bool FontItalic
            {
                get
                {
                    return (_fontStyle & FontStyle.Italic) != 0;
                }
                set
                {
                    // Only the Italic bit changes; for example, Bold|Italic with FontItalic set to
                    // false leaves Bold.
                    if (value)
                        _fontStyle |= FontStyle.Italic;
                    else
                        _fontStyle &= ~FontStyle.Italic;
                }
            }

            /// <summary>
            /// Gets or sets the advance factor of glyphs in the font.
            /// </summary>
            /// <remarks>
            /// <para>
            /// Default is 1.
            /// </para>
            /// <para>
            /// Values smaller than 0.5 will be adjusted to 0.5.
            /// </para>
            /// </remarks>
            public float GlyphAdvanceFactor
            {
                get
                {
                    return _glyphAdvanceFactor;
                }
                set
                {
                    // Math.Max raises any value below 0.5 to 0.5 and keeps larger ones: 0.3 is
                    // stored as 0.5, while 0.75 and 2 are stored as given. There is no upper
                    // limit.
                    _glyphAdvanceFactor = Math.Max(value, 0.5f);
                }
            }

            /// <summary>
            /// Gets or sets the transformation of the origin of most lines in the glyph
            /// in the direction perpendicular to the writing direction.
            /// </summary>
            /// <remarks>
            /// Specifies the shift length of origin, which is measured as a fraction
            /// of font size (vertical for horizontal text and horizontal for
            /// vertical text.) Normally zero. Set to -0.5f for subscript, and 0.5f for
            /// superscript.
            /// </remarks>
            public float TransverseOffset
            {
                get
                {
                    return _transverseOffset;
                }
                set
                {
                    // Stored without clamping, so both the sign and the size of the offset are
                    // kept as given.
                    _transverseOffset = value;
                }
            }

            /// <summary>
            /// Gets or sets the multiple of line height.
            /// </summary>
            /// <remarks>
            /// <para>Default value is null, which uses the font preferred line gap.</para>
            /// </remarks>
            public float? LineGap
            {
                get
                {
                    return _lineGap;
                }
                set
                {
                    // Null and a number are kept distinct here, and SameLineGap uses HasValue to
                    // tell them apart.
                    _lineGap = value;
                }
            }

            /// <summary>
            /// Gets or sets the color to use for drawing the font.
            /// </summary>
            public Color ForeColor
            {
                get
                {
                    return _foreColor;
                }
                set
                {
                    _foreColor = value;
                }
            }

            /// <summary>
            /// Gets or sets the color to use for drawing the background of the font cell.
            /// </summary>
            /// <remarks>
            /// <para>Default is <see cref="Color.Transparent"/>, which means no background color.</para>
            /// </remarks>
            public Color BackColor
            {
                get
                {
                    return _backColor;
                }
                set
                {
                    // Transparent is only the starting value; any color is stored as passed.
                    _backColor = value;
                }
            }

            /// <summary>
            /// Gets or sets an application-defined object associated with the format.
            /// </summary>
            public object Tag
            {
                get
                {
                    return _tag;
                }
                set
                {
                    // Held by reference; CopyTo shares the same object with the destination, and
                    // SameFormat ignores it.
                    _tag = value;
                }
            }

            /// <summary>
            /// Copies this style into another.
            /// </summary>
            /// <param name="destination">An empty or filled with unused style.</param>
            public void CopyTo(TextFormat destination)
            {
                // Copies field by field into the destination, replacing whatever it held.
                // Reference-typed values, namely the Font, the FontFeatures array and Tag, are
                // shared rather than cloned. A null destination throws NullReferenceException on
                // this first assignment.
                destination._font = _font;
                destination._fontName = _fontName;
                destination._fontFeatures = _fontFeatures;
                destination._lineGap = _lineGap;
                destination._fontSize = _fontSize;
                destination._glyphAdvanceFactor = _glyphAdvanceFactor;
                destination._transverseOffset = _transverseOffset;
                destination._foreColor = _foreColor;
                destination._backColor = _backColor;
                destination._scriptTag = _scriptTag;
                destination._language = _language;
                destination._decorations = _decorations;
                destination._fontStyle = _fontStyle;
                destination._fontSizeInGraphicUnits = _fontSizeInGraphicUnits;
                destination._tag = _tag;
            }

            /// <summary>
            /// Returns false at once when this format's font differs from the font argument; the
            /// other format's own font field is not read. Every remaining listed field must then
            /// match: floats and colors by ==, the features array by reference and line gaps
            /// through SameLineGap. FontName and Tag play no part.
            /// </summary>
            internal bool SameFormat(TextFormat format, Font font)
            {
                if (_font != font)
                    return false;
                // The && chain stops at the first mismatch. Two formats that differ only in
                // holding separate FontFeatures arrays with equal contents compare unequal,
                // because arrays use reference equality.
                return _fontStyle == format._fontStyle &&
                    _fontSize == format._fontSize &&
                    _foreColor == format._foreColor &&
                    _transverseOffset == format._transverseOffset &&
                    _backColor == format._backColor &&
                    _decorations == format._decorations &&
                    _language == format._language &&
                    _glyphAdvanceFactor == format._glyphAdvanceFactor &&
                    _fontFeatures == format._fontFeatures &&
                    SameLineGap(format._lineGap) &&
                    _fontSizeInGraphicUnits == format._fontSizeInGraphicUnits &&
                    _scriptTag == format._scriptTag;
            }

            internal bool SameLineGap(float? lineGap)
            {
                // Each side's HasValue decides the case before any value is read, so Value is
                // touched only when both sides have one.
                bool useSelf = _lineGap.HasValue, useOther = lineGap.HasValue;
                if (useSelf && useOther)
                    return _lineGap.Value == lineGap.Value;
                // Two nulls match, a null and a number never match, and two numbers compare with
                // float ==. Examples: (null, null) gives true, (1.2, null) gives false and (1.2,
                // 1.2) gives true.
                return useSelf == useOther;
            }
        }

        /// <summary>
        /// A pair of integers fixed by the constructor; the private setters stop later changes.
        /// Values are stored as passed, with no range check.
        /// </summary>
        private class RuleLookup
        {
            public RuleLookup(int sequenceIndex, int lookupIndex)
            {
                SequenceIndex = sequenceIndex;
                LookupIndex = lookupIndex;
            }

            public int SequenceIndex { get; private set; }
            public int LookupIndex { get; private set; }
        }

        /// <summary>
        /// Holds one rule: the lookups to apply, an input sequence length, the glyph ids that
        /// follow the first glyph, and a coverage table. Every property has a public setter, so
        /// instances are filled in after construction.
        /// </summary>
        private class SubGlyphRule
        {
            internal SubGlyphRule() { }

            public RuleLookup[] Lookups { get;  set; }
            public int InputSequenceLength { get; set; }
            public ushort[] Inputs { get; set; }

            /// <summary>
            /// Builds a new array with first in slot 0 and Inputs after it, so its length is
            /// Inputs.Length + 1. For example, first 3 with Inputs {5, 7} gives {3, 5, 7}. Inputs
            /// is left untouched and each call returns a fresh array; a null Inputs throws on the
            /// first line.
            /// </summary>
            public ushort[] GetItems(ushort first)
            {
                ushort[] glyphs = new ushort[Inputs.Length + 1];
                glyphs[0] = first;
                // Array.Copy fills slots 1 onward; an empty Inputs leaves a one-element array
                // holding just first.
                Array.Copy(Inputs, 0, glyphs, 1, Inputs.Length);
                return glyphs;
            }
            public CoverageTable Coverage { get; set; }
        }

        /// <summary>
        /// Adds no members, so it differs from SubGlyphRule only in its type, and its constructor
        /// is public where the base one is internal.
        /// </summary>
        private class SubClassRule : SubGlyphRule
        {
            public SubClassRule()
            {
            }
        }

        private partial class SubCoverageRule
        {
            /// <summary>
            /// Stores the three arguments as given, without copying the arrays or checking them, so
            /// later changes to those arrays show through the rule.
            /// </summary>
            internal SubCoverageRule(RuleLookup[] lookups, int inputSequenceLength, CoverageTable[] coverages)
            {
                Lookups = lookups;
                InputSequenceLength = inputSequenceLength;
                Coverages = coverages;
            }
        }
    }
}
