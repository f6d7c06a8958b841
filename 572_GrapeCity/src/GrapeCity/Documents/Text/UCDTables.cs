/*
 * Answers Unicode character-property queries for text layout: bidi class, bracket pairs and mirror
 * images, combining class, joining group and type, East Asian width, general category, grapheme,
 * word and line break classes, script and script extensions, and vertical orientation. It also
 * maps script tags to script codes and back, and culture names to Language values. The static
 * constructor first calls Load, which builds interval lookup tables from embedded resource
 * streams. It then fills fixed arrays and dictionaries for script, language and bracket data.
 * Nearly every query follows one pattern: IndexOf finds the interval that holds a code point, the
 * interval's stored byte is cast to the property enum, and when no interval matches a hard-coded
 * default is returned, sometimes chosen by code-point range. All fields are assigned only during
 * type initialization, and the query methods afterwards only read them.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System;

namespace GrapeCity.Documents.Text
{
  using BracketDictionary = Dictionary<int, int>;
  using LanguageDictionary = Dictionary<string, Language>;
  using ScriptCodeToTagDictionary = Dictionary<ScriptCode, ScriptTag>;

  /// <summary>
  /// As a static class with a static constructor, it is initialized by the runtime once, on first
  /// access to any member. If resource loading or any Dictionary.Add in that constructor throws,
  /// the type cannot be initialized and every later access raises TypeInitializationException.
  /// </summary>
  internal static class UCDTables
  {
    /// <summary>
    /// Fallback ranges that GetVerticalOrientation reports as upright (U) when the loaded
    /// vertical-orientation table has no interval for a code point. Single-point ranges such as
    /// 0x2065–0x2065 show that both ends are inclusive. As a static field initializer it is built
    /// before the static constructor body runs, so it is ready even though Load never touches it.
    /// Example: if 0x20000 has no table interval, it falls in 0x20000–0x2FFFD and yields U, while
    /// 0x0041 with no interval lies in no range and yields R.
    /// </summary>
    static readonly UCDCodeSet _uVertOrient = new UCDCodeSet(new UCDSetRange[] {
        new UCDSetRange(0x18B0, 0x18FF),
        new UCDSetRange(0x2065, 0x2065),
        new UCDSetRange(0x2150, 0x218F),
        new UCDSetRange(0x2400, 0x245F),
        new UCDSetRange(0x2BB8, 0x2BFF),
        new UCDSetRange(0x2E80, 0xA4CF),
        new UCDSetRange(0xA960, 0xA97F),
        new UCDSetRange(0xAC00, 0xD7FF),
        new UCDSetRange(0xE000, 0xFAFF),
        new UCDSetRange(0xFE10, 0xFE1F),
        new UCDSetRange(0xFE50, 0xFE6F),
        new UCDSetRange(0xFFE7, 0xFFE7),
        new UCDSetRange(0xFFF0, 0xFFF8),
        new UCDSetRange(0x11580, 0x115FF),
        new UCDSetRange(0x11A00, 0x11AAF),
        new UCDSetRange(0x13000, 0x1342F),
        new UCDSetRange(0x14400, 0x1467F),
        new UCDSetRange(0x16FE0, 0x18AFF),
        new UCDSetRange(0x1B100, 0x1B12F),
        new UCDSetRange(0x1B170, 0x1B2FF),
        new UCDSetRange(0x1D000, 0x1D1FF),
        new UCDSetRange(0x1D300, 0x1D37F),
        new UCDSetRange(0x1D800, 0x1DAAF),
        new UCDSetRange(0x1F000, 0x1F0FF),
        new UCDSetRange(0x1F100, 0x1F2FF),
        new UCDSetRange(0x1F680, 0x1F7FF),
        new UCDSetRange(0x1F900, 0x1F9FF),
        new UCDSetRange(0x20000, 0x2FFFD),
        new UCDSetRange(0x30000, 0x3FFFD),
        new UCDSetRange(0xF0000, 0xFFFFD),
        new UCDSetRange(0x100000, 0x10FFFD),
      });

    /// <summary>
    /// Load assigns these fields, and C# lets a static readonly field be set only in its
    /// initializer or in the static constructor itself, so fields filled by a helper method cannot
    /// be readonly. Apart from Load, nothing in the class writes them.
    /// </summary>
    static UCDCodeSet _primaryComposites;
    /// <summary>
    /// Built from its own resource by DecompositionLookup and handed out unchanged through the
    /// DecompositionMapping property; no query method here reads it.
    /// </summary>
    static DecompositionLookup _decompositionMapping;

    /// <summary>
    /// Jagged array indexed by the integer value of a ScriptExtension. Each row lists the scripts
    /// that a code point carrying that extension value may belong to. Any slot the constructor does
    /// not assign stays null, and ExtensionToScriptCodes returns that null as is.
    /// </summary>
    static readonly ScriptCode[][] _extScriptCodes;
    /// <summary>
    /// Indexed by the byte stored in the scripts table, read as a UnicodeScript ordinal, and yields
    /// the matching four-letter ScriptCode for GetScriptCode. Slots not assigned in the constructor
    /// hold default(ScriptCode).
    /// </summary>
    static readonly ScriptCode[] _uScriptToCode;
    /// <summary>
    /// Indexed by a ScriptTag's integer value; several tags can share one ScriptCode, for example
    /// both deva and dev2 give Deva, and DFLT, dflt, CRT and musc all give Zxxx.
    /// </summary>
    static readonly ScriptCode[] _scriptTagToCode;
    /// <summary>
    /// Reverse of _scriptTagToCode for codes reached by exactly one tag, plus a few alias codes.
    /// Codes that have both an old and a new Indic tag are not stored; ScriptTagFromCode resolves
    /// them in its switch.
    /// </summary>
    static readonly ScriptCodeToTagDictionary _scriptCodeToTag;
    /// <summary>
    /// Culture name to Language, matched with the default string comparer, so a lookup is exact and
    /// case-sensitive.
    /// </summary>
    static readonly LanguageDictionary _langDict;
    /// <summary>
    /// Maps a bracket code point to its partner and uses the sign to mark the side: a positive
    /// value belongs to an opening bracket, a negated value to a closing one.
    /// </summary>
    static readonly BracketDictionary _bidiBrackets;
    /// <summary>
    /// Maps a code point to the code point of its mirror image, always unsigned; most pairs are
    /// stored once in each direction.
    /// </summary>
    static readonly BracketDictionary _bidiMirroring;

    /// <summary>
    /// Interval tables, one per property resource, each filled by Load. IndexOf returns the index
    /// of the interval that contains a code point, or a negative value when none does, and
    /// Intervals[iv].Value holds the property as a byte that each query casts to its enum.
    /// </summary>
    static UCDLookup _bidiClasses;
    static UCDLookup _combiningClasses;
    static UCDLookup _joiningGroups;
    static UCDLookup _joiningTypes;
    static UCDLookup _eaWidths;
    static UCDLookup _extPict;
    static UCDLookup _generalCats;
    static UCDLookup _graphemeBreaks;
    static UCDLookup _lineBreaks;
    static UCDLookup _scriptExtensions;
    static UCDLookup _scripts;
    static UCDLookup _vertOrientation;
    static UCDLookup _wordBreaks;

    /// <summary>
    /// Order matters: Load runs first so the interval tables exist, then the fixed arrays and
    /// dictionaries are built. _scriptCodeToTag must come after _scriptTagToCode because the loop
    /// that fills it reads that array.
    /// </summary>
    static UCDTables()
    {
      // GetTypeInfo().Assembly selects the assembly that contains this class, so the embedded
      // resources Load reads must live in that same assembly.
      Load(typeof(UCDTables).GetTypeInfo().Assembly);

      // The array length equals the number of ScriptExtension names, so each extension value used
      // as an index below must be a distinct integer in 0 to count−1; a value outside that range
      // would throw IndexOutOfRangeException here or in ExtensionToScriptCodes.
      _extScriptCodes = new ScriptCode[Enum.GetNames(typeof(ScriptExtension)).Length][];

      // Single-script extension values get a row of one script, so callers can treat every
      // extension value as a list without a special case.
      _extScriptCodes[(int)ScriptExtension.Bengali] = new ScriptCode[] { ScriptCode.Beng };
      _extScriptCodes[(int)ScriptExtension.Devanagari] = new ScriptCode[] { ScriptCode.Deva };
      _extScriptCodes[(int)ScriptExtension.Duployan] = new ScriptCode[] { ScriptCode.Dupl };
      _extScriptCodes[(int)ScriptExtension.Greek] = new ScriptCode[] { ScriptCode.Grek };
      _extScriptCodes[(int)ScriptExtension.Latin] = new ScriptCode[] { ScriptCode.Latn };

      // Nandinagari and Han also get one-element rows; they share the indexing rule above and add
      // nothing else.
      _extScriptCodes[(int)ScriptExtension.Nandinagari] = new ScriptCode[] { ScriptCode.Nand };
      _extScriptCodes[(int)ScriptExtension.Han] = new ScriptCode[] { ScriptCode.Hani };
      
      // Two-script rows. The order of codes inside a row is the order ExtensionToScriptCodes hands
      // back to its callers.
      _extScriptCodes[(int)ScriptExtension.Arabic_Coptic] = new ScriptCode[] { ScriptCode.Arab, ScriptCode.Copt };
      _extScriptCodes[(int)ScriptExtension.Arabic_Rohingya] = new ScriptCode[] { ScriptCode.Arab, ScriptCode.Rohg };
      _extScriptCodes[(int)ScriptExtension.Arabic_Syriac] = new ScriptCode[] { ScriptCode.Arab, ScriptCode.Syrc };
      _extScriptCodes[(int)ScriptExtension.Arabic_Thaana] = new ScriptCode[] { ScriptCode.Arab, ScriptCode.Thaa };
      _extScriptCodes[(int)ScriptExtension.Bengali_Devanagari] = new ScriptCode[] { ScriptCode.Beng, ScriptCode.Deva };
      _extScriptCodes[(int)ScriptExtension.Bopomofo_Han] = new ScriptCode[] { ScriptCode.Bopo, ScriptCode.Hani };
      _extScriptCodes[(int)ScriptExtension.Buginese_Javanese] = new ScriptCode[] { ScriptCode.Bugi, ScriptCode.Java };
      _extScriptCodes[(int)ScriptExtension.Cypriot_LinearB] = new ScriptCode[] { ScriptCode.Cprt, ScriptCode.Linb };
      _extScriptCodes[(int)ScriptExtension.Cyrillic_Glagolitic] = new ScriptCode[] { ScriptCode.Cyrl, ScriptCode.Glag };
      _extScriptCodes[(int)ScriptExtension.Cyrillic_Latin] = new ScriptCode[] { ScriptCode.Cyrl, ScriptCode.Latn };
      _extScriptCodes[(int)ScriptExtension.Cyrillic_Old_Permic] = new ScriptCode[] { ScriptCode.Cyrl, ScriptCode.Perm };
      _extScriptCodes[(int)ScriptExtension.Cyrillic_Syriac] = new ScriptCode[] { ScriptCode.Cyrl, ScriptCode.Syrc };
      _extScriptCodes[(int)ScriptExtension.Devanagari_Grantha] = new ScriptCode[] { ScriptCode.Deva, ScriptCode.Gran };
      _extScriptCodes[(int)ScriptExtension.Devanagari_Nandinagari] = new ScriptCode[] { ScriptCode.Deva, ScriptCode.Nand };
      _extScriptCodes[(int)ScriptExtension.Devanagari_Sharada] = new ScriptCode[] { ScriptCode.Deva, ScriptCode.Shrd };
      _extScriptCodes[(int)ScriptExtension.Devanagari_Tamil] = new ScriptCode[] { ScriptCode.Deva, ScriptCode.Taml };
      _extScriptCodes[(int)ScriptExtension.Georgian_Latin] = new ScriptCode[] { ScriptCode.Geor, ScriptCode.Latn };
      _extScriptCodes[(int)ScriptExtension.Grantha_Tamil] = new ScriptCode[] { ScriptCode.Gran, ScriptCode.Taml };
      _extScriptCodes[(int)ScriptExtension.Gujarati_Khojki] = new ScriptCode[] { ScriptCode.Gujr, ScriptCode.Khoj };
      _extScriptCodes[(int)ScriptExtension.Gurmukhi_Multani] = new ScriptCode[] { ScriptCode.Guru, ScriptCode.Mult };
      _extScriptCodes[(int)ScriptExtension.Han_Latin] = new ScriptCode[] { ScriptCode.Hani, ScriptCode.Latn };
      _extScriptCodes[(int)ScriptExtension.Hiragana_Katakana] = new ScriptCode[] { ScriptCode.Hira, ScriptCode.Kana };
      _extScriptCodes[(int)ScriptExtension.Kannada_Nandinagari] = new ScriptCode[] { ScriptCode.Knda, ScriptCode.Nand };
      _extScriptCodes[(int)ScriptExtension.Latin_Mongolian] = new ScriptCode[] { ScriptCode.Latn, ScriptCode.Mong };
      _extScriptCodes[(int)ScriptExtension.Mongolian_PhagsPa] = new ScriptCode[] { ScriptCode.Mong, ScriptCode.Phag };
      // Three-script rows; each row is a fresh array, so no two extension values share an array
      // instance.
      _extScriptCodes[(int)ScriptExtension.Arabic_Syriac_Thaana] = new ScriptCode[] { ScriptCode.Arab, ScriptCode.Syrc, ScriptCode.Thaa };
      _extScriptCodes[(int)ScriptExtension.Arabic_Thaana_Yezidi] = new ScriptCode[] { ScriptCode.Arab, ScriptCode.Thaa, ScriptCode.Yezi };
      _extScriptCodes[(int)ScriptExtension.Bengali_Chakma_Sylheti] = new ScriptCode[] { ScriptCode.Beng, ScriptCode.Cakm, ScriptCode.Sylo };
      _extScriptCodes[(int)ScriptExtension.Chakma_Myanmar_Tai_Laing] = new ScriptCode[] { ScriptCode.Cakm, ScriptCode.Mymr, ScriptCode.Tale };
      _extScriptCodes[(int)ScriptExtension.Cypriot_Linear_A_B] = new ScriptCode[] { ScriptCode.Cprt, ScriptCode.Lina, ScriptCode.Linb };
      _extScriptCodes[(int)ScriptExtension.Devanagari_Grantha_Kannada] = new ScriptCode[] { ScriptCode.Deva, ScriptCode.Gran, ScriptCode.Knda };
      _extScriptCodes[(int)ScriptExtension.Devanagari_Grantha_Latin] = new ScriptCode[] { ScriptCode.Deva, ScriptCode.Gran, ScriptCode.Latn };
      _extScriptCodes[(int)ScriptExtension.Han_Hiragana_Katakana] = new ScriptCode[] { ScriptCode.Hani, ScriptCode.Hira, ScriptCode.Kana };
      _extScriptCodes[(int)ScriptExtension.Kayah_Li_Latin_Myanmar] = new ScriptCode[] { ScriptCode.Kali, ScriptCode.Latn, ScriptCode.Mymr };
      // Rows with four or more scripts follow the same indexing rule; row length is whatever the
      // array literal lists.
      _extScriptCodes[(int)ScriptExtension.Bengali_Devanagari_Grantha_Kannada] = new ScriptCode[] { ScriptCode.Beng, ScriptCode.Deva, ScriptCode.Gran, ScriptCode.Knda };
      _extScriptCodes[(int)ScriptExtension.Buhid_Hanunoo_Tagalog_Tagbanwa] = new ScriptCode[] { ScriptCode.Buhd, ScriptCode.Hano, ScriptCode.Tagb, ScriptCode.Tglg };
      _extScriptCodes[(int)ScriptExtension.Devanagari_Dogra_Kaithi_Mahajani] = new ScriptCode[] { ScriptCode.Deva, ScriptCode.Dogr, ScriptCode.Kthi, ScriptCode.Mahj };
      _extScriptCodes[(int)ScriptExtension.Arabic_Rohingya_Syriac_Thaana_Yezidi] = new ScriptCode[] { ScriptCode.Arab, ScriptCode.Rohg, ScriptCode.Syrc, ScriptCode.Thaa, ScriptCode.Yezi };
      _extScriptCodes[(int)ScriptExtension.Bopomofo_Hangul_Han_Hiragana_Katakana] = new ScriptCode[] { ScriptCode.Bopo, ScriptCode.Hang, ScriptCode.Hani, ScriptCode.Hira, ScriptCode.Kana };
      _extScriptCodes[(int)ScriptExtension.Bopomofo_Hangul_Han_Hiragana_Katakana_Yi] = new ScriptCode[] { ScriptCode.Bopo, ScriptCode.Hang, ScriptCode.Hani, ScriptCode.Hira, ScriptCode.Kana, ScriptCode.Yiii };
      _extScriptCodes[(int)ScriptExtension.Devanagari_Kannada_Malayalam_Oriya_Tamil_Telugu] = new ScriptCode[] { ScriptCode.Deva, ScriptCode.Knda, ScriptCode.Mlym, ScriptCode.Orya, ScriptCode.Taml, ScriptCode.Telu };
      _extScriptCodes[(int)ScriptExtension.Adlam_Arabic_Mandaic_Manichaean_PhagsPa_Rohingya_Sogdian_Syriac] = new ScriptCode[] { ScriptCode.Adlm, ScriptCode.Arab, ScriptCode.Mand, ScriptCode.Mani, ScriptCode.Phlp, ScriptCode.Rohg, ScriptCode.Sogd, ScriptCode.Syrc };
      _extScriptCodes[(int)ScriptExtension.Bengali_Devanagari_Grantha_Kannada_Nandinagari_Oriya_Telugu_Tirhuta] = new ScriptCode[] { ScriptCode.Beng, ScriptCode.Deva, ScriptCode.Gran, ScriptCode.Knda, ScriptCode.Nand, ScriptCode.Orya, ScriptCode.Telu, ScriptCode.Tirh };
      _extScriptCodes[(int)ScriptExtension.Devanagari_Dogra_Gujarati_Gurmukhi_Khojki_Kaithi_Mahajani_Modi_Sindhi_Takri_Tirhuta] = new ScriptCode[] { ScriptCode.Deva, ScriptCode.Dogr, ScriptCode.Gujr, ScriptCode.Guru, ScriptCode.Khoj, ScriptCode.Kthi, ScriptCode.Mahj, ScriptCode.Modi, ScriptCode.Sind, ScriptCode.Takr, ScriptCode.Tirh };
      _extScriptCodes[(int)ScriptExtension.Bengali_Devanagari_Gujarati_Gurmukhi_Kannada_Latin_Malayalam_Oriya_Tamil_Telugu_Tirhuta] = new ScriptCode[] { ScriptCode.Beng, ScriptCode.Deva, ScriptCode.Gran, ScriptCode.Gujr, ScriptCode.Guru, ScriptCode.Knda, ScriptCode.Latn, ScriptCode.Mlym, ScriptCode.Orya, ScriptCode.Taml, ScriptCode.Telu, ScriptCode.Tirh };
      _extScriptCodes[(int)ScriptExtension.Bengali_Devanagari_Gujarati_Gurmukhi_Kannada_Latin_Malayalam_Oriya_Sharada_Tamil_Telugu_Tirhuta] = new ScriptCode[] { ScriptCode.Beng, ScriptCode.Deva, ScriptCode.Gran, ScriptCode.Gujr, ScriptCode.Guru, ScriptCode.Knda, ScriptCode.Latn, ScriptCode.Mlym, ScriptCode.Orya, ScriptCode.Shrd, ScriptCode.Taml, ScriptCode.Telu, ScriptCode.Tirh };
      _extScriptCodes[(int)ScriptExtension.Devanagari_Dogra_Gujarati_Gurmukhi_Khojki_Kannada_Kaithi_Mahajani_Modi_Nandinagari_Sindhi_Takri_Tirhuta] = new ScriptCode[] { ScriptCode.Deva, ScriptCode.Dogr, ScriptCode.Gujr, ScriptCode.Guru, ScriptCode.Khoj, ScriptCode.Knda, ScriptCode.Kthi, ScriptCode.Mahj, ScriptCode.Modi, ScriptCode.Nand, ScriptCode.Sind, ScriptCode.Takr, ScriptCode.Tirh };
      _extScriptCodes[(int)ScriptExtension.Devanagari_Dogra_Gujarati_Gurmukhi_Khojki_Kannada_Kaithi_Mahajani_Malayalam_Modi_Nandinagari_Sindhi_Takri_Tirhuta] = new ScriptCode[] { ScriptCode.Deva, ScriptCode.Dogr, ScriptCode.Gujr, ScriptCode.Guru, ScriptCode.Khoj, ScriptCode.Knda, ScriptCode.Kthi, ScriptCode.Mahj, ScriptCode.Mlym, ScriptCode.Modi, ScriptCode.Nand, ScriptCode.Sind, ScriptCode.Takr, ScriptCode.Tirh };
      _extScriptCodes[(int)ScriptExtension.Bengali_Devanagari_Dogra_Masaram_Gondi_Gunjala_Gondi_Grantha_Gujarati_Gurmukhi_Kannada_Mahajani_Malayalam_Nandinagari_Oriya_Sindhi_Sinhala_Sylheti_Takri_Tamil_Telugu_Tirhuta] = new ScriptCode[] { ScriptCode.Beng, ScriptCode.Deva, ScriptCode.Dogr, ScriptCode.Gong, ScriptCode.Gonm, ScriptCode.Gran, ScriptCode.Gujr, ScriptCode.Guru, ScriptCode.Knda, ScriptCode.Mahj, ScriptCode.Mlym, ScriptCode.Nand, ScriptCode.Orya, ScriptCode.Sind, ScriptCode.Sinh, ScriptCode.Sylo, ScriptCode.Takr, ScriptCode.Taml, ScriptCode.Telu, ScriptCode.Tirh };
      // The row for this Limbu variant holds 21 scripts, the most of any row set here.
      _extScriptCodes[(int)ScriptExtension.Bengali_Devanagari_Dogra_Limbu_Masaram_Gondi_Gunjala_Gondi_Grantha_Gujarati_Gurmukhi_Kannada_Mahajani_Malayalam_Nandinagari_Oriya_Sindhi_Sinhala_Sylheti_Takri_Tamil_Telugu_Tirhuta] = new ScriptCode[] { ScriptCode.Beng, ScriptCode.Deva, ScriptCode.Dogr, ScriptCode.Gong, ScriptCode.Gonm, ScriptCode.Gran, ScriptCode.Gujr, ScriptCode.Guru, ScriptCode.Knda, ScriptCode.Limb, ScriptCode.Mahj, ScriptCode.Mlym, ScriptCode.Nand, ScriptCode.Orya, ScriptCode.Sind, ScriptCode.Sinh, ScriptCode.Sylo, ScriptCode.Takr, ScriptCode.Taml, ScriptCode.Telu, ScriptCode.Tirh };

      // Sized from UnicodeScript's name count; each assignment turns a UnicodeScript member into
      // its four-letter ScriptCode, for example Han gives Hani and Latin gives Latn. GetScriptCode
      // uses the table byte as the index.
      _uScriptToCode = new ScriptCode[Enum.GetNames(typeof(UnicodeScript)).Length];
      _uScriptToCode[(int)UnicodeScript.Adlam] = ScriptCode.Adlm;
      _uScriptToCode[(int)UnicodeScript.Caucasian_Albanian] = ScriptCode.Aghb;
      _uScriptToCode[(int)UnicodeScript.Ahom] = ScriptCode.Ahom;
      _uScriptToCode[(int)UnicodeScript.Arabic] = ScriptCode.Arab;
      _uScriptToCode[(int)UnicodeScript.Imperial_Aramaic] = ScriptCode.Armi;
      _uScriptToCode[(int)UnicodeScript.Armenian] = ScriptCode.Armn;
      _uScriptToCode[(int)UnicodeScript.Avestan] = ScriptCode.Avst;
      _uScriptToCode[(int)UnicodeScript.Balinese] = ScriptCode.Bali;
      _uScriptToCode[(int)UnicodeScript.Bamum] = ScriptCode.Bamu;
      _uScriptToCode[(int)UnicodeScript.Bassa_Vah] = ScriptCode.Bass;
      _uScriptToCode[(int)UnicodeScript.Batak] = ScriptCode.Batk;
      _uScriptToCode[(int)UnicodeScript.Bengali] = ScriptCode.Beng;
      _uScriptToCode[(int)UnicodeScript.Bhaiksuki] = ScriptCode.Bhks;
      _uScriptToCode[(int)UnicodeScript.Bopomofo] = ScriptCode.Bopo;
      _uScriptToCode[(int)UnicodeScript.Brahmi] = ScriptCode.Brah;
      _uScriptToCode[(int)UnicodeScript.Braille] = ScriptCode.Brai;
      _uScriptToCode[(int)UnicodeScript.Buginese] = ScriptCode.Bugi;
      _uScriptToCode[(int)UnicodeScript.Buhid] = ScriptCode.Buhd;
      _uScriptToCode[(int)UnicodeScript.Chakma] = ScriptCode.Cakm;
      _uScriptToCode[(int)UnicodeScript.Canadian_Aboriginal] = ScriptCode.Cans;
      _uScriptToCode[(int)UnicodeScript.Carian] = ScriptCode.Cari;
      _uScriptToCode[(int)UnicodeScript.Cham] = ScriptCode.Cham;
      _uScriptToCode[(int)UnicodeScript.Cherokee] = ScriptCode.Cher;
      _uScriptToCode[(int)UnicodeScript.Chorasmian] = ScriptCode.Chrs;
      _uScriptToCode[(int)UnicodeScript.Coptic] = ScriptCode.Copt;
      _uScriptToCode[(int)UnicodeScript.Cypriot] = ScriptCode.Cprt;
      _uScriptToCode[(int)UnicodeScript.Cyrillic] = ScriptCode.Cyrl;
      _uScriptToCode[(int)UnicodeScript.Devanagari] = ScriptCode.Deva;
      _uScriptToCode[(int)UnicodeScript.Dives_Akuru] = ScriptCode.Diak;
      _uScriptToCode[(int)UnicodeScript.Dogra] = ScriptCode.Dogr;
      _uScriptToCode[(int)UnicodeScript.Deseret] = ScriptCode.Dsrt;
      _uScriptToCode[(int)UnicodeScript.Duployan] = ScriptCode.Dupl;
      _uScriptToCode[(int)UnicodeScript.Egyptian_Hieroglyphs] = ScriptCode.Egyp;
      _uScriptToCode[(int)UnicodeScript.Elbasan] = ScriptCode.Elba;
      _uScriptToCode[(int)UnicodeScript.Elymaic] = ScriptCode.Elym;
      _uScriptToCode[(int)UnicodeScript.Ethiopic] = ScriptCode.Ethi;
      _uScriptToCode[(int)UnicodeScript.Georgian] = ScriptCode.Geor;
      _uScriptToCode[(int)UnicodeScript.Glagolitic] = ScriptCode.Glag;
      _uScriptToCode[(int)UnicodeScript.Gunjala_Gondi] = ScriptCode.Gong;
      _uScriptToCode[(int)UnicodeScript.Masaram_Gondi] = ScriptCode.Gonm;
      _uScriptToCode[(int)UnicodeScript.Gothic] = ScriptCode.Goth;
      _uScriptToCode[(int)UnicodeScript.Grantha] = ScriptCode.Gran;
      _uScriptToCode[(int)UnicodeScript.Greek] = ScriptCode.Grek;
      _uScriptToCode[(int)UnicodeScript.Gujarati] = ScriptCode.Gujr;
      _uScriptToCode[(int)UnicodeScript.Gurmukhi] = ScriptCode.Guru;
      _uScriptToCode[(int)UnicodeScript.Hangul] = ScriptCode.Hang;
      _uScriptToCode[(int)UnicodeScript.Han] = ScriptCode.Hani;
      _uScriptToCode[(int)UnicodeScript.Hanifi_Rohingya] = ScriptCode.Rohg;
      _uScriptToCode[(int)UnicodeScript.Hanunoo] = ScriptCode.Hano;
      _uScriptToCode[(int)UnicodeScript.Hatran] = ScriptCode.Hatr;
      _uScriptToCode[(int)UnicodeScript.Hebrew] = ScriptCode.Hebr;
      _uScriptToCode[(int)UnicodeScript.Hiragana] = ScriptCode.Hira;
      _uScriptToCode[(int)UnicodeScript.Anatolian_Hieroglyphs] = ScriptCode.Hluw;
      _uScriptToCode[(int)UnicodeScript.Pahawh_Hmong] = ScriptCode.Hmng;
      // Katakana_Or_Hiragana keeps its own code, Hrkt, and is not folded into Hira or Kana.
      _uScriptToCode[(int)UnicodeScript.Katakana_Or_Hiragana] = ScriptCode.Hrkt;
      _uScriptToCode[(int)UnicodeScript.Old_Hungarian] = ScriptCode.Hung;
      _uScriptToCode[(int)UnicodeScript.Old_Italic] = ScriptCode.Ital;
      _uScriptToCode[(int)UnicodeScript.Javanese] = ScriptCode.Java;
      _uScriptToCode[(int)UnicodeScript.Kayah_Li] = ScriptCode.Kali;
      _uScriptToCode[(int)UnicodeScript.Katakana] = ScriptCode.Kana;
      _uScriptToCode[(int)UnicodeScript.Kharoshthi] = ScriptCode.Khar;
      _uScriptToCode[(int)UnicodeScript.Khmer] = ScriptCode.Khmr;
      _uScriptToCode[(int)UnicodeScript.Khojki] = ScriptCode.Khoj;
      _uScriptToCode[(int)UnicodeScript.Khitan_Small_Script] = ScriptCode.Kits;
      _uScriptToCode[(int)UnicodeScript.Kannada] = ScriptCode.Knda;
      _uScriptToCode[(int)UnicodeScript.Kaithi] = ScriptCode.Kthi;
      _uScriptToCode[(int)UnicodeScript.Tai_Tham] = ScriptCode.Lana;
      _uScriptToCode[(int)UnicodeScript.Lao] = ScriptCode.Laoo;
      _uScriptToCode[(int)UnicodeScript.Latin] = ScriptCode.Latn;
      _uScriptToCode[(int)UnicodeScript.Lepcha] = ScriptCode.Lepc;
      _uScriptToCode[(int)UnicodeScript.Limbu] = ScriptCode.Limb;
      _uScriptToCode[(int)UnicodeScript.Linear_A] = ScriptCode.Lina;
      _uScriptToCode[(int)UnicodeScript.Linear_B] = ScriptCode.Linb;
      _uScriptToCode[(int)UnicodeScript.Lisu] = ScriptCode.Lisu;
      _uScriptToCode[(int)UnicodeScript.Lycian] = ScriptCode.Lyci;
      _uScriptToCode[(int)UnicodeScript.Lydian] = ScriptCode.Lydi;
      _uScriptToCode[(int)UnicodeScript.Mahajani] = ScriptCode.Mahj;
      _uScriptToCode[(int)UnicodeScript.Makasar] = ScriptCode.Maka;
      _uScriptToCode[(int)UnicodeScript.Mandaic] = ScriptCode.Mand;
      _uScriptToCode[(int)UnicodeScript.Manichaean] = ScriptCode.Mani;
      _uScriptToCode[(int)UnicodeScript.Marchen] = ScriptCode.Marc;
      _uScriptToCode[(int)UnicodeScript.Medefaidrin] = ScriptCode.Medf;
      _uScriptToCode[(int)UnicodeScript.Mende_Kikakui] = ScriptCode.Mend;
      _uScriptToCode[(int)UnicodeScript.Meroitic_Cursive] = ScriptCode.Merc;
      _uScriptToCode[(int)UnicodeScript.Meroitic_Hieroglyphs] = ScriptCode.Mero;
      _uScriptToCode[(int)UnicodeScript.Malayalam] = ScriptCode.Mlym;
      _uScriptToCode[(int)UnicodeScript.Modi] = ScriptCode.Modi;
      _uScriptToCode[(int)UnicodeScript.Mongolian] = ScriptCode.Mong;
      _uScriptToCode[(int)UnicodeScript.Mro] = ScriptCode.Mroo;
      _uScriptToCode[(int)UnicodeScript.Meetei_Mayek] = ScriptCode.Mtei;
      _uScriptToCode[(int)UnicodeScript.Multani] = ScriptCode.Mult;
      _uScriptToCode[(int)UnicodeScript.Myanmar] = ScriptCode.Mymr;
      _uScriptToCode[(int)UnicodeScript.Nabataean] = ScriptCode.Narb;
      _uScriptToCode[(int)UnicodeScript.Nag_Mundari] = ScriptCode.Nbat;
      _uScriptToCode[(int)UnicodeScript.Nandinagari] = ScriptCode.Nand;
      _uScriptToCode[(int)UnicodeScript.Newa] = ScriptCode.Newa;
      _uScriptToCode[(int)UnicodeScript.Nko] = ScriptCode.Nkoo;
      _uScriptToCode[(int)UnicodeScript.Nushu] = ScriptCode.Nshu;
      _uScriptToCode[(int)UnicodeScript.Hmnp] = ScriptCode.Hmnp;
      _uScriptToCode[(int)UnicodeScript.Ogham] = ScriptCode.Ogam;
      _uScriptToCode[(int)UnicodeScript.Ol_Chiki] = ScriptCode.Olck;
      _uScriptToCode[(int)UnicodeScript.Old_Turkic] = ScriptCode.Orkh;
      _uScriptToCode[(int)UnicodeScript.Oriya] = ScriptCode.Orya;
      _uScriptToCode[(int)UnicodeScript.Osage] = ScriptCode.Osge;
      _uScriptToCode[(int)UnicodeScript.Osmanya] = ScriptCode.Osma;
      _uScriptToCode[(int)UnicodeScript.Palmyrene] = ScriptCode.Palm;
      _uScriptToCode[(int)UnicodeScript.Pau_Cin_Hau] = ScriptCode.Pauc;
      _uScriptToCode[(int)UnicodeScript.Old_Permic] = ScriptCode.Perm;
      _uScriptToCode[(int)UnicodeScript.Phags_Pa] = ScriptCode.Phag;
      _uScriptToCode[(int)UnicodeScript.Inscriptional_Pahlavi] = ScriptCode.Phli;
      _uScriptToCode[(int)UnicodeScript.Psalter_Pahlavi] = ScriptCode.Phlp;
      _uScriptToCode[(int)UnicodeScript.Phoenician] = ScriptCode.Phnx;
      _uScriptToCode[(int)UnicodeScript.Miao] = ScriptCode.Plrd;
      _uScriptToCode[(int)UnicodeScript.Inscriptional_Parthian] = ScriptCode.Prti;
      _uScriptToCode[(int)UnicodeScript.Rejang] = ScriptCode.Rjng;
      _uScriptToCode[(int)UnicodeScript.Runic] = ScriptCode.Runr;
      _uScriptToCode[(int)UnicodeScript.Samaritan] = ScriptCode.Samr;
      _uScriptToCode[(int)UnicodeScript.Old_South_Arabian] = ScriptCode.Sarb;
      _uScriptToCode[(int)UnicodeScript.Saurashtra] = ScriptCode.Saur;
      _uScriptToCode[(int)UnicodeScript.SignWriting] = ScriptCode.Sgnw;
      _uScriptToCode[(int)UnicodeScript.Shavian] = ScriptCode.Shaw;
      _uScriptToCode[(int)UnicodeScript.Sharada] = ScriptCode.Shrd;
      _uScriptToCode[(int)UnicodeScript.Siddham] = ScriptCode.Sidd;
      _uScriptToCode[(int)UnicodeScript.Khudawadi] = ScriptCode.Sind;
      _uScriptToCode[(int)UnicodeScript.Sinhala] = ScriptCode.Sinh;
      _uScriptToCode[(int)UnicodeScript.Sogdian] = ScriptCode.Sogd;
      _uScriptToCode[(int)UnicodeScript.Old_Sogdian] = ScriptCode.Sogo;
      _uScriptToCode[(int)UnicodeScript.Sora_Sompeng] = ScriptCode.Sora;
      _uScriptToCode[(int)UnicodeScript.Soyombo] = ScriptCode.Soyo;
      _uScriptToCode[(int)UnicodeScript.Sundanese] = ScriptCode.Sund;
      _uScriptToCode[(int)UnicodeScript.Syloti_Nagri] = ScriptCode.Sylo;
      _uScriptToCode[(int)UnicodeScript.Syriac] = ScriptCode.Syrc;
      _uScriptToCode[(int)UnicodeScript.Tagbanwa] = ScriptCode.Tagb;
      _uScriptToCode[(int)UnicodeScript.Takri] = ScriptCode.Takr;
      _uScriptToCode[(int)UnicodeScript.Tai_Le] = ScriptCode.Tale;
      _uScriptToCode[(int)UnicodeScript.New_Tai_Lue] = ScriptCode.Talu;
      _uScriptToCode[(int)UnicodeScript.Tamil] = ScriptCode.Taml;
      _uScriptToCode[(int)UnicodeScript.Tangut] = ScriptCode.Tang;
      _uScriptToCode[(int)UnicodeScript.Tai_Viet] = ScriptCode.Tavt;
      _uScriptToCode[(int)UnicodeScript.Telugu] = ScriptCode.Telu;
      _uScriptToCode[(int)UnicodeScript.Tifinagh] = ScriptCode.Tfng;
      _uScriptToCode[(int)UnicodeScript.Tagalog] = ScriptCode.Tglg;
      _uScriptToCode[(int)UnicodeScript.Thaana] = ScriptCode.Thaa;
      _uScriptToCode[(int)UnicodeScript.Thai] = ScriptCode.Thai;
      _uScriptToCode[(int)UnicodeScript.Tibetan] = ScriptCode.Tibt;
      _uScriptToCode[(int)UnicodeScript.Tirhuta] = ScriptCode.Tirh;
      _uScriptToCode[(int)UnicodeScript.Ugaritic] = ScriptCode.Ugar;
      _uScriptToCode[(int)UnicodeScript.Vai] = ScriptCode.Vaii;
      _uScriptToCode[(int)UnicodeScript.Wancho] = ScriptCode.Wcho;
      _uScriptToCode[(int)UnicodeScript.Warang_Citi] = ScriptCode.Wara;
      _uScriptToCode[(int)UnicodeScript.Old_Persian] = ScriptCode.Xpeo;
      _uScriptToCode[(int)UnicodeScript.Cuneiform] = ScriptCode.Xsux;
      _uScriptToCode[(int)UnicodeScript.Yezidi] = ScriptCode.Yezi;
      _uScriptToCode[(int)UnicodeScript.Yi] = ScriptCode.Yiii;
      _uScriptToCode[(int)UnicodeScript.Zanabazar_Square] = ScriptCode.Zanb;
      // The three special script values map to special ScriptCode members of the same names, so
      // callers can tell inherited, common and unknown characters apart from real scripts.
      _uScriptToCode[(int)UnicodeScript.Inherited] = ScriptCode.Inherited;
      _uScriptToCode[(int)UnicodeScript.Common] = ScriptCode.Common;
      _uScriptToCode[(int)UnicodeScript.Unknown] = ScriptCode.Unknown;

      // Sized from ScriptTag's name count; ScriptCodeFromTag indexes this array directly with the
      // tag's value.
      _scriptTagToCode = new ScriptCode[Enum.GetNames(typeof(ScriptTag)).Length];

      // The default tags map to Zxxx, as do CRT and musc below; the reverse-map loop skips Zxxx,
      // so none of these tags can come back from the dictionary in ScriptTagFromCode.
      _scriptTagToCode[(int)ScriptTag.DFLT] = ScriptCode.Zxxx;
      _scriptTagToCode[(int)ScriptTag.dflt] = ScriptCode.Zxxx;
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
      // Indic scripts have two tags each, an older one and a '2' one (beng and bng2, deva and
      // dev2, and so on), both mapped to the same code. A code can have only one key in the
      // reverse dictionary, so ScriptTagFromCode picks between them with its useOldTags flag.
      _scriptTagToCode[(int)ScriptTag.bng2] = ScriptCode.Beng;
      _scriptTagToCode[(int)ScriptTag.bopo] = ScriptCode.Bopo;
      _scriptTagToCode[(int)ScriptTag.brah] = ScriptCode.Brah;
      _scriptTagToCode[(int)ScriptTag.brai] = ScriptCode.Brai;
      _scriptTagToCode[(int)ScriptTag.bugi] = ScriptCode.Bugi;
      _scriptTagToCode[(int)ScriptTag.buhd] = ScriptCode.Buhd;
      _scriptTagToCode[(int)ScriptTag.CRT] = ScriptCode.Zxxx;
      _scriptTagToCode[(int)ScriptTag.cakm] = ScriptCode.Cakm;
      _scriptTagToCode[(int)ScriptTag.cans] = ScriptCode.Cans;
      _scriptTagToCode[(int)ScriptTag.cari] = ScriptCode.Cari;
      _scriptTagToCode[(int)ScriptTag.cham] = ScriptCode.Cham;
      _scriptTagToCode[(int)ScriptTag.cher] = ScriptCode.Cher;
      _scriptTagToCode[(int)ScriptTag.chrs] = ScriptCode.Chrs;
      _scriptTagToCode[(int)ScriptTag.copt] = ScriptCode.Copt;
      _scriptTagToCode[(int)ScriptTag.cprt] = ScriptCode.Cprt;
      _scriptTagToCode[(int)ScriptTag.cyrl] = ScriptCode.Cyrl;
      _scriptTagToCode[(int)ScriptTag.deva] = ScriptCode.Deva;
      _scriptTagToCode[(int)ScriptTag.dev2] = ScriptCode.Deva;
      _scriptTagToCode[(int)ScriptTag.diak] = ScriptCode.Diak;
      _scriptTagToCode[(int)ScriptTag.dsrt] = ScriptCode.Dsrt;
      _scriptTagToCode[(int)ScriptTag.dupl] = ScriptCode.Dupl;
      _scriptTagToCode[(int)ScriptTag.egyp] = ScriptCode.Egyp;
      _scriptTagToCode[(int)ScriptTag.elba] = ScriptCode.Elba;
      _scriptTagToCode[(int)ScriptTag.ethi] = ScriptCode.Ethi;
      _scriptTagToCode[(int)ScriptTag.geor] = ScriptCode.Geor;
      _scriptTagToCode[(int)ScriptTag.gjr2] = ScriptCode.Gujr;
      _scriptTagToCode[(int)ScriptTag.glag] = ScriptCode.Glag;
      _scriptTagToCode[(int)ScriptTag.goth] = ScriptCode.Goth;
      _scriptTagToCode[(int)ScriptTag.gran] = ScriptCode.Gran;
      _scriptTagToCode[(int)ScriptTag.grek] = ScriptCode.Grek;
      _scriptTagToCode[(int)ScriptTag.gujr] = ScriptCode.Gujr;
      _scriptTagToCode[(int)ScriptTag.gur2] = ScriptCode.Guru;
      _scriptTagToCode[(int)ScriptTag.guru] = ScriptCode.Guru;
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
      // kana maps to Hrkt; later the constructor also adds Hira and Kana to the reverse map with
      // kana, so all three codes find the same tag.
      _scriptTagToCode[(int)ScriptTag.kana] = ScriptCode.Hrkt;
      _scriptTagToCode[(int)ScriptTag.khar] = ScriptCode.Khar;
      _scriptTagToCode[(int)ScriptTag.khmr] = ScriptCode.Khmr;
      _scriptTagToCode[(int)ScriptTag.khoj] = ScriptCode.Khoj;
      _scriptTagToCode[(int)ScriptTag.kits] = ScriptCode.Kits;
      _scriptTagToCode[(int)ScriptTag.knd2] = ScriptCode.Knda;
      _scriptTagToCode[(int)ScriptTag.knda] = ScriptCode.Knda;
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
      // math maps to Zmth, and no other tag yields that code, so the reverse loop adds Zmth → math
      // without conflict.
      _scriptTagToCode[(int)ScriptTag.math] = ScriptCode.Zmth;
      _scriptTagToCode[(int)ScriptTag.mend] = ScriptCode.Mend;
      _scriptTagToCode[(int)ScriptTag.merc] = ScriptCode.Merc;
      _scriptTagToCode[(int)ScriptTag.mero] = ScriptCode.Mero;
      _scriptTagToCode[(int)ScriptTag.mlm2] = ScriptCode.Mlym;
      _scriptTagToCode[(int)ScriptTag.mlym] = ScriptCode.Mlym;
      _scriptTagToCode[(int)ScriptTag.modi] = ScriptCode.Modi;
      _scriptTagToCode[(int)ScriptTag.mong] = ScriptCode.Mong;
      _scriptTagToCode[(int)ScriptTag.mroo] = ScriptCode.Mroo;
      _scriptTagToCode[(int)ScriptTag.mtei] = ScriptCode.Mtei;
      _scriptTagToCode[(int)ScriptTag.mult] = ScriptCode.Mult;
      _scriptTagToCode[(int)ScriptTag.musc] = ScriptCode.Zxxx;
      _scriptTagToCode[(int)ScriptTag.mym2] = ScriptCode.Mymr;
      _scriptTagToCode[(int)ScriptTag.mymr] = ScriptCode.Mymr;
      _scriptTagToCode[(int)ScriptTag.narb] = ScriptCode.Narb;
      _scriptTagToCode[(int)ScriptTag.nbat] = ScriptCode.Nbat;
      _scriptTagToCode[(int)ScriptTag.newa] = ScriptCode.Newa;
      _scriptTagToCode[(int)ScriptTag.nko] = ScriptCode.Nkoo;
      _scriptTagToCode[(int)ScriptTag.ogam] = ScriptCode.Ogam;
      _scriptTagToCode[(int)ScriptTag.olck] = ScriptCode.Olck;
      _scriptTagToCode[(int)ScriptTag.orkh] = ScriptCode.Orkh;
      _scriptTagToCode[(int)ScriptTag.ory2] = ScriptCode.Orya;
      _scriptTagToCode[(int)ScriptTag.orya] = ScriptCode.Orya;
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
      _scriptTagToCode[(int)ScriptTag.tel2] = ScriptCode.Telu;
      _scriptTagToCode[(int)ScriptTag.telu] = ScriptCode.Telu;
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
      _scriptTagToCode[(int)ScriptTag.yezi] = ScriptCode.Yezi;
      _scriptTagToCode[(int)ScriptTag.yiii] = ScriptCode.Yiii;

      // The capacity argument is only an initial size hint; Dictionary grows when more entries are
      // added, so the figure affects allocation, not the result.
      _scriptCodeToTag = new ScriptCodeToTagDictionary(_scriptTagToCode.Length - 16);

      // Starting at adlm leaves out any tag whose enum value is lower. For each remaining tag the
      // pair code → tag is added, unless the switch below skips its code.
      for (int i = (int)ScriptTag.adlm; i < _scriptTagToCode.Length; ++i)
      {
        // Codes shared by an old and a new Indic tag, and Zxxx which several tags share, are
        // skipped. Dictionary.Add throws ArgumentException when a key already exists, and inside
        // this static constructor that would stop the whole type from initializing.
        switch (_scriptTagToCode[i])
        {
          case ScriptCode.Deva:
          case ScriptCode.Gujr:
          case ScriptCode.Beng:
          case ScriptCode.Orya:
          case ScriptCode.Taml:
          case ScriptCode.Telu:
          case ScriptCode.Guru:
          case ScriptCode.Knda:
          case ScriptCode.Mlym:
          case ScriptCode.Mymr:
          case ScriptCode.Zxxx:
            continue;
        }

        // Any other code reached twice here would throw for the same reason, so each code outside
        // the skip list must come from exactly one tag at or above adlm. Example: tag latn gives
        // the entry Latn → latn.
        _scriptCodeToTag.Add(_scriptTagToCode[i], (ScriptTag)i);
      }

      // Alias codes that have no tag of their own: Hira and Kana use kana, the Cyrillic and Latin
      // variant codes use cyrl and latn, and the three Syriac variants use syrc. None of these
      // keys may already be present from the loop, or Add throws.
      _scriptCodeToTag.Add(ScriptCode.Hira, ScriptTag.kana);
      _scriptCodeToTag.Add(ScriptCode.Kana, ScriptTag.kana);
      _scriptCodeToTag.Add(ScriptCode.Cyrs, ScriptTag.cyrl);
      _scriptCodeToTag.Add(ScriptCode.Latf, ScriptTag.latn);
      _scriptCodeToTag.Add(ScriptCode.Latg, ScriptTag.latn);
      _scriptCodeToTag.Add(ScriptCode.Syrn, ScriptTag.syrc);
      _scriptCodeToTag.Add(ScriptCode.Syrj, ScriptTag.syrc);
      _scriptCodeToTag.Add(ScriptCode.Syre, ScriptTag.syrc);

      // Keys are mostly bare language codes or language-script names, the forms a neutral
      // culture's Name takes, because CultureToLanguage replaces a specific culture with its
      // parent before looking up. Several keys can map to one value, for example uz, uz-Arab,
      // uz-Cyrl and uz-Latn all give UzbekLatin. A name with no key leaves the result at
      // Language.Default.
      _langDict = new LanguageDictionary()
        {
          { "aa", Language.Afar },
          { "af", Language.Afrikaans },
          { "ak", Language.Akan },
          { "am", Language.Amharic },
          { "ar", Language.Arabic },
          { "arn", Language.Mapudungun },
          { "as", Language.Assamese },
          { "ast", Language.Asturian },
          { "az", Language.AzeriLatin },
          { "az-Cyrl", Language.AzeriLatin },
          { "az-Latn", Language.AzeriLatin },
          { "gsw", Language.Alsatian },
          { "ba", Language.Bashkir },
          { "be", Language.Belarusian },
          { "bem", Language.Bemba },
          { "bg", Language.Bulgarian },
          { "bin", Language.BiniEdo },
          { "bm", Language.BamananKeneJamablu },
          { "bm-Latn", Language.BamananKeneJamablu },
          { "bn", Language.Bangla },
          { "bo", Language.Tibetan },
          { "br", Language.Breton },
          { "brx", Language.Bodo },
          { "bs", Language.Bosnian },
          { "bs-Cyrl", Language.Bosnian },
          { "bs-Latn", Language.Bosnian },
          { "ca", Language.Catalan },
          { "ca-ES", Language.Catalan },
          { "ce", Language.Chechen },
          { "cgg", Language.Kiga },
          { "chr", Language.Cherokee },
          { "chr-Cher", Language.Cherokee },
          { "co", Language.Corsican },
          { "cs", Language.Czech },
          { "cu", Language.OldChurchSlavonic },
          { "cy", Language.Welsh },
          { "da", Language.Danish },
          { "de", Language.German },
          { "dje", Language.Zarma },
          { "dsb", Language.LowerSorbian },
          { "dv", Language.Divehi },
          { "dz", Language.Dzongkha },
          { "ee", Language.Ewe },
          { "el", Language.Greek },
          { "en", Language.English },
          { "eo", Language.Esperanto },
          { "es", Language.Spanish },
          { "et", Language.Estonian },
          { "eu", Language.Basque },
          { "fa", Language.Persian },
          { "ff", Language.PularLatin },
          { "ff-Latn", Language.PularLatin },
          { "fi", Language.Finnish },
          { "fil", Language.Filipino },
          { "fo", Language.Faroese },
          { "fr", Language.French },
          { "fur", Language.Friulian },
          { "fy", Language.WesternFrisian },
          { "ga", Language.Irish },
          { "gd", Language.ScottishGaelic },
          { "gl", Language.Galician },
          { "gn", Language.Guarani },
          { "gu", Language.Gujarati },
          { "guz", Language.Ekegusii },
          { "gv", Language.Manx },
          { "ha", Language.HausaLatin },
          { "ha-Latn", Language.HausaLatin },
          { "haw", Language.Hawaiian },
          { "he", Language.Hebrew },
          { "hi", Language.Hindi },
          { "hr", Language.Croatian },
          { "hsb", Language.UpperSorbian },
          { "hu", Language.Hungarian },
          { "hy", Language.Armenian },
          { "ia", Language.Interlingua },
          { "ibb", Language.CentralYupik },
          { "id", Language.Indonesian },
          { "ig", Language.Igbo },
          { "ii", Language.Sichuan_Yi },
          { "is", Language.Icelandic },
          { "it", Language.Italian },
          { "iu", Language.InuktitutSyllabics },
          { "iu-Cans", Language.InuktitutSyllabics },
          { "iu-Latn", Language.InuktitutSyllabics },
          { "ja", Language.Japanese },
          { "jv", Language.JavaneseLatin },
          { "jv-Java", Language.JavaneseLatin },
          { "jv-Latn", Language.JavaneseLatin },
          { "ka", Language.Georgian },
          { "kab", Language.Kabyle },
          { "kam", Language.Kamba },
          { "kde", Language.Makonde },
          { "kea", Language.Kabuverdianu },
          { "ki", Language.Kikuyu },
          { "kk", Language.Kazakh },
          { "kl", Language.Kalaallisut },
          { "kln", Language.KalenjinLatin },
          { "km", Language.KhmerAkhmimic },
          { "kn", Language.Kannada },
          { "ko", Language.Korean },
          { "kok", Language.Konkani },
          { "kr", Language.Kanuri },
          { "ks", Language.KashmiriArabic },
          { "ks-Arab", Language.KashmiriArabic },
          { "ks-Deva", Language.KashmiriArabic },
          { "ksh", Language.Colognian },
          { "ku", Language.CentralKurdish },
          { "ku-Arab", Language.CentralKurdish },
          { "kw", Language.Cornish },
          { "ky", Language.Kyrgyz },
          { "la", Language.Latin },
          { "lb", Language.Luxembourgish },
          { "lg", Language.Ganda },
          { "ln", Language.Lingala },
          { "lo", Language.Lao },
          { "lrc", Language.NorthernLuri },
          { "lt", Language.Lithuanian },
          { "lu", Language.LubaKatanga },
          { "luo", Language.Luo },
          { "luy", Language.LuyiaLatin },
          { "lv", Language.Latvian },
          { "mer", Language.Kimeru },
          { "mfe", Language.Morisyen },
          { "mg", Language.Malagasy },
          { "mgh", Language.MakhuwaMeetto },
          { "mi", Language.Maori },
          { "mk", Language.Macedonian },
          { "ml", Language.Malayalam },
          { "mn", Language.MongolianCyrillic },
          { "mni", Language.Manipuri },
          { "mn-Cyrl", Language.MongolianCyrillic },
          { "mn-Mong", Language.MongolianCyrillic },
          { "moh", Language.Mohawk },
          { "mr", Language.Marathi },
          { "ms", Language.MalayLatin },
          { "mt", Language.Maltese },
          { "my", Language.Burmese },
          { "mzn", Language.Mazanderani },
          { "nb", Language.Norwegian_Bokmal },
          { "nd", Language.NorthernNdebele },
          { "nds", Language.LowGerman },
          { "ne", Language.Nepali },
          { "nl", Language.Dutch },
          { "nn", Language.Nynorsk },
          { "no", Language.Norwegian_Bokmal },
          { "nqo", Language.NKo },
          { "nr", Language.NorthernNdebele },
          { "nyn", Language.Nyankole },
          { "oc", Language.Occitan },
          { "om", Language.Oromo },
          { "or", Language.Odia },
          { "os", Language.Ossetian },
          { "pa", Language.Punjabi },
          { "pa-Arab", Language.Punjabi },
          { "pap", Language.Papiamento },
          { "pl", Language.Polish },
          { "prs", Language.Dari },
          { "ps", Language.Pashto },
          { "pt", Language.Portuguese },
          { "quc", Language.K_iche },
          { "quc-Latn", Language.K_iche },
          { "quz", Language.CuscoQuechua },
          { "rm", Language.Romansh },
          { "rn", Language.Rundi },
          { "ro", Language.Romanian },
          { "ru", Language.Russian },
          { "rw", Language.Kinyarwanda },
          { "sa", Language.Sanskrit },
          { "sah", Language.Sakha },
          { "sd", Language.Sindhi },
          { "sd-Arab", Language.Sindhi },
          { "sd-Deva", Language.Sindhi },
          { "se", Language.NorthernSami },
          { "seh", Language.Sena },
          { "sg", Language.Sango },
          { "shi", Language.TachelhitTifinagh },
          { "shi-Latn", Language.TachelhitTifinagh },
          { "shi-Tfng", Language.TachelhitTifinagh },
          { "si", Language.Sinhala },
          { "sk", Language.Slovak },
          { "sl", Language.Slovenian },
          { "sma", Language.SouthernSami },
          { "smj", Language.LuleSami },
          { "smn", Language.InariSami },
          { "sms", Language.SkoltSami },
          { "sn", Language.ShonaLatin },
          { "sn-Latn", Language.ShonaLatin },
          { "so", Language.Somali },
          { "sq", Language.AlbanianAlbania },
          { "sr", Language.SerbianCyrillic },
          { "sr-Cyrl", Language.SerbianCyrillic },
          { "sr-Latn", Language.SerbianCyrillic },
          { "ss", Language.SwatiLatin },
          { "st", Language.SesothoSouthernSotho },
          { "sv", Language.Swedish },
          { "syr", Language.SyriacEastern },
          { "ta", Language.Tamil },
          { "te", Language.Telugu },
          { "tg", Language.TajikCyrillic },
          { "tg-Cyrl", Language.TajikCyrillic },
          { "th", Language.Thai },
          { "ti", Language.Tigrinya },
          { "tig", Language.Tigre },
          { "tk", Language.Turkmen },
          { "to", Language.Tongan },
          { "tr", Language.Turkish },
          { "ts", Language.Tsonga },
          { "tt", Language.TatarCyrillic },
          { "tzm", Language.Tamazight },
          { "tzm-Arab", Language.Tamazight },
          { "tzm-Latn", Language.Tamazight },
          { "tzm-Tfng", Language.Tamazight },
          { "ug", Language.Uyghur },
          { "uk", Language.Ukrainian },
          { "ur", Language.Urdu },
          { "uz", Language.UzbekLatin },
          { "uz-Arab", Language.UzbekLatin },
          { "uz-Cyrl", Language.UzbekLatin },
          { "uz-Latn", Language.UzbekLatin },
          { "ve", Language.Venda },
          { "vi", Language.Vietnamese },
          { "vo", Language.Volapuk },
          { "wo", Language.Wolof },
          { "xh", Language.Xhosa },
          { "xog", Language.Soga },
          { "yi", Language.YiddishHebrew },
          { "yo", Language.Yoruba },
          { "zgh", Language.Tamazight_standard_Morocco_Tifinagh },
          { "zgh-Tfng", Language.Tamazight_standard_Morocco_Tifinagh },
          { "zh", Language.ChineseSimplified },
          { "zh-CHS", Language.ChineseSimplified },
          { "zh-CHT", Language.ChineseTraditional },
          { "zh-Hans", Language.ChineseSimplified },
          { "zh-Hant", Language.ChineseTraditional },
          { "zu", Language.Zulu }
      };

      // Each bracket is entered twice: the opener maps to its positive closer and the closer to
      // its negated opener. The capacity of 120 equals the number of Add calls that follow.
      _bidiBrackets = new BracketDictionary(120);
      _bidiBrackets.Add(0x0028, 0x0029);
      // Example: 0x0029 stores -0x0028, so GetPairedBracket(0x0029) returns -40; the minus sign
      // marks 0x0029 as the closing side, and the absolute value names its opener.
      _bidiBrackets.Add(0x0029, -0x0028);
      _bidiBrackets.Add(0x005B, 0x005D);
      _bidiBrackets.Add(0x005D, -0x005B);
      _bidiBrackets.Add(0x007B, 0x007D);
      _bidiBrackets.Add(0x007D, -0x007B);
      _bidiBrackets.Add(0x0F3A, 0x0F3B);
      _bidiBrackets.Add(0x0F3B, -0x0F3A);
      _bidiBrackets.Add(0x0F3C, 0x0F3D);
      _bidiBrackets.Add(0x0F3D, -0x0F3C);
      _bidiBrackets.Add(0x169B, 0x169C);
      _bidiBrackets.Add(0x169C, -0x169B);
      _bidiBrackets.Add(0x2045, 0x2046);
      _bidiBrackets.Add(0x2046, -0x2045);
      _bidiBrackets.Add(0x207D, 0x207E);
      _bidiBrackets.Add(0x207E, -0x207D);
      _bidiBrackets.Add(0x208D, 0x208E);
      _bidiBrackets.Add(0x208E, -0x208D);
      _bidiBrackets.Add(0x2308, 0x2309);
      _bidiBrackets.Add(0x2309, -0x2308);
      _bidiBrackets.Add(0x230A, 0x230B);
      _bidiBrackets.Add(0x230B, -0x230A);
      _bidiBrackets.Add(0x2329, 0x232A);
      _bidiBrackets.Add(0x232A, -0x2329);
      _bidiBrackets.Add(0x2768, 0x2769);
      _bidiBrackets.Add(0x2769, -0x2768);
      _bidiBrackets.Add(0x276A, 0x276B);
      _bidiBrackets.Add(0x276B, -0x276A);
      _bidiBrackets.Add(0x276C, 0x276D);
      _bidiBrackets.Add(0x276D, -0x276C);
      _bidiBrackets.Add(0x276E, 0x276F);
      _bidiBrackets.Add(0x276F, -0x276E);
      _bidiBrackets.Add(0x2770, 0x2771);
      _bidiBrackets.Add(0x2771, -0x2770);
      _bidiBrackets.Add(0x2772, 0x2773);
      _bidiBrackets.Add(0x2773, -0x2772);
      _bidiBrackets.Add(0x2774, 0x2775);
      _bidiBrackets.Add(0x2775, -0x2774);
      _bidiBrackets.Add(0x27C5, 0x27C6);
      _bidiBrackets.Add(0x27C6, -0x27C5);
      _bidiBrackets.Add(0x27E6, 0x27E7);
      _bidiBrackets.Add(0x27E7, -0x27E6);
      _bidiBrackets.Add(0x27E8, 0x27E9);
      _bidiBrackets.Add(0x27E9, -0x27E8);
      _bidiBrackets.Add(0x27EA, 0x27EB);
      _bidiBrackets.Add(0x27EB, -0x27EA);
      _bidiBrackets.Add(0x27EC, 0x27ED);
      _bidiBrackets.Add(0x27ED, -0x27EC);
      _bidiBrackets.Add(0x27EE, 0x27EF);
      _bidiBrackets.Add(0x27EF, -0x27EE);
      _bidiBrackets.Add(0x2983, 0x2984);
      _bidiBrackets.Add(0x2984, -0x2983);
      _bidiBrackets.Add(0x2985, 0x2986);
      _bidiBrackets.Add(0x2986, -0x2985);
      _bidiBrackets.Add(0x2987, 0x2988);
      _bidiBrackets.Add(0x2988, -0x2987);
      _bidiBrackets.Add(0x2989, 0x298A);
      _bidiBrackets.Add(0x298A, -0x2989);
      _bidiBrackets.Add(0x298B, 0x298C);
      _bidiBrackets.Add(0x298C, -0x298B);
      _bidiBrackets.Add(0x298D, 0x2990);
      _bidiBrackets.Add(0x298E, -0x298F);
      _bidiBrackets.Add(0x298F, 0x298E);
      _bidiBrackets.Add(0x2990, -0x298D);
      _bidiBrackets.Add(0x2991, 0x2992);
      _bidiBrackets.Add(0x2992, -0x2991);
      _bidiBrackets.Add(0x2993, 0x2994);
      _bidiBrackets.Add(0x2994, -0x2993);
      _bidiBrackets.Add(0x2995, 0x2996);
      _bidiBrackets.Add(0x2996, -0x2995);
      _bidiBrackets.Add(0x2997, 0x2998);
      _bidiBrackets.Add(0x2998, -0x2997);
      _bidiBrackets.Add(0x29D8, 0x29D9);
      _bidiBrackets.Add(0x29D9, -0x29D8);
      _bidiBrackets.Add(0x29DA, 0x29DB);
      _bidiBrackets.Add(0x29DB, -0x29DA);
      _bidiBrackets.Add(0x29FC, 0x29FD);
      _bidiBrackets.Add(0x29FD, -0x29FC);
      _bidiBrackets.Add(0x2E22, 0x2E23);
      _bidiBrackets.Add(0x2E23, -0x2E22);
      _bidiBrackets.Add(0x2E24, 0x2E25);
      _bidiBrackets.Add(0x2E25, -0x2E24);
      _bidiBrackets.Add(0x2E26, 0x2E27);
      _bidiBrackets.Add(0x2E27, -0x2E26);
      _bidiBrackets.Add(0x2E28, 0x2E29);
      _bidiBrackets.Add(0x2E29, -0x2E28);
      _bidiBrackets.Add(0x3008, 0x3009);
      _bidiBrackets.Add(0x3009, -0x3008);
      _bidiBrackets.Add(0x300A, 0x300B);
      _bidiBrackets.Add(0x300B, -0x300A);
      _bidiBrackets.Add(0x300C, 0x300D);
      _bidiBrackets.Add(0x300D, -0x300C);
      _bidiBrackets.Add(0x300E, 0x300F);
      _bidiBrackets.Add(0x300F, -0x300E);
      _bidiBrackets.Add(0x3010, 0x3011);
      _bidiBrackets.Add(0x3011, -0x3010);
      _bidiBrackets.Add(0x3014, 0x3015);
      _bidiBrackets.Add(0x3015, -0x3014);
      _bidiBrackets.Add(0x3016, 0x3017);
      _bidiBrackets.Add(0x3017, -0x3016);
      _bidiBrackets.Add(0x3018, 0x3019);
      _bidiBrackets.Add(0x3019, -0x3018);
      _bidiBrackets.Add(0x301A, 0x301B);
      _bidiBrackets.Add(0x301B, -0x301A);
      _bidiBrackets.Add(0xFE59, 0xFE5A);
      _bidiBrackets.Add(0xFE5A, -0xFE59);
      _bidiBrackets.Add(0xFE5B, 0xFE5C);
      _bidiBrackets.Add(0xFE5C, -0xFE5B);
      _bidiBrackets.Add(0xFE5D, 0xFE5E);
      _bidiBrackets.Add(0xFE5E, -0xFE5D);
      _bidiBrackets.Add(0xFF08, 0xFF09);
      _bidiBrackets.Add(0xFF09, -0xFF08);
      _bidiBrackets.Add(0xFF3B, 0xFF3D);
      _bidiBrackets.Add(0xFF3D, -0xFF3B);
      _bidiBrackets.Add(0xFF5B, 0xFF5D);
      _bidiBrackets.Add(0xFF5D, -0xFF5B);
      _bidiBrackets.Add(0xFF5F, 0xFF60);
      _bidiBrackets.Add(0xFF60, -0xFF5F);
      _bidiBrackets.Add(0xFF62, 0xFF63);
      _bidiBrackets.Add(0xFF63, -0xFF62);

      // Mirror images, unsigned, one entry per direction for most pairs. The capacity of 364
      // equals the number of Add calls that follow.
      _bidiMirroring = new BracketDictionary(364);
      _bidiMirroring.Add(0x0028, 0x0029);
      _bidiMirroring.Add(0x0029, 0x0028);
      _bidiMirroring.Add(0x003C, 0x003E);
      _bidiMirroring.Add(0x003E, 0x003C);
      _bidiMirroring.Add(0x005B, 0x005D);
      _bidiMirroring.Add(0x005D, 0x005B);
      _bidiMirroring.Add(0x007B, 0x007D);
      _bidiMirroring.Add(0x007D, 0x007B);
      _bidiMirroring.Add(0x00AB, 0x00BB);
      _bidiMirroring.Add(0x00BB, 0x00AB);
      _bidiMirroring.Add(0x0F3A, 0x0F3B);
      _bidiMirroring.Add(0x0F3B, 0x0F3A);
      _bidiMirroring.Add(0x0F3C, 0x0F3D);
      _bidiMirroring.Add(0x0F3D, 0x0F3C);
      _bidiMirroring.Add(0x169B, 0x169C);
      _bidiMirroring.Add(0x169C, 0x169B);
      _bidiMirroring.Add(0x2039, 0x203A);
      _bidiMirroring.Add(0x203A, 0x2039);
      _bidiMirroring.Add(0x2045, 0x2046);
      _bidiMirroring.Add(0x2046, 0x2045);
      _bidiMirroring.Add(0x207D, 0x207E);
      _bidiMirroring.Add(0x207E, 0x207D);
      _bidiMirroring.Add(0x208D, 0x208E);
      _bidiMirroring.Add(0x208E, 0x208D);
      // Not every pair is adjacent: 0x2208 maps to 0x220B and 0x220B back to 0x2208, so a caller
      // cannot assume the mirror is the code point plus or minus one.
      _bidiMirroring.Add(0x2208, 0x220B);
      _bidiMirroring.Add(0x2209, 0x220C);
      _bidiMirroring.Add(0x220A, 0x220D);
      _bidiMirroring.Add(0x220B, 0x2208);
      _bidiMirroring.Add(0x220C, 0x2209);
      _bidiMirroring.Add(0x220D, 0x220A);
      // The reverse of a distant pair sits where its own key falls in numeric order: 0x2215 →
      // 0x29F5 here, 0x29F5 → 0x2215 further down. Dictionary order does not matter; each key just
      // has to be added once, or Add throws.
      _bidiMirroring.Add(0x2215, 0x29F5);
      _bidiMirroring.Add(0x223C, 0x223D);
      _bidiMirroring.Add(0x223D, 0x223C);
      _bidiMirroring.Add(0x2243, 0x22CD);
      _bidiMirroring.Add(0x2252, 0x2253);
      _bidiMirroring.Add(0x2253, 0x2252);
      _bidiMirroring.Add(0x2254, 0x2255);
      _bidiMirroring.Add(0x2255, 0x2254);
      _bidiMirroring.Add(0x2264, 0x2265);
      _bidiMirroring.Add(0x2265, 0x2264);
      _bidiMirroring.Add(0x2266, 0x2267);
      _bidiMirroring.Add(0x2267, 0x2266);
      _bidiMirroring.Add(0x2268, 0x2269);
      _bidiMirroring.Add(0x2269, 0x2268);
      _bidiMirroring.Add(0x226A, 0x226B);
      _bidiMirroring.Add(0x226B, 0x226A);
      _bidiMirroring.Add(0x226E, 0x226F);
      _bidiMirroring.Add(0x226F, 0x226E);
      _bidiMirroring.Add(0x2270, 0x2271);
      _bidiMirroring.Add(0x2271, 0x2270);
      _bidiMirroring.Add(0x2272, 0x2273);
      _bidiMirroring.Add(0x2273, 0x2272);
      _bidiMirroring.Add(0x2274, 0x2275);
      _bidiMirroring.Add(0x2275, 0x2274);
      _bidiMirroring.Add(0x2276, 0x2277);
      _bidiMirroring.Add(0x2277, 0x2276);
      _bidiMirroring.Add(0x2278, 0x2279);
      _bidiMirroring.Add(0x2279, 0x2278);
      _bidiMirroring.Add(0x227A, 0x227B);
      _bidiMirroring.Add(0x227B, 0x227A);
      _bidiMirroring.Add(0x227C, 0x227D);
      _bidiMirroring.Add(0x227D, 0x227C);
      _bidiMirroring.Add(0x227E, 0x227F);
      _bidiMirroring.Add(0x227F, 0x227E);
      _bidiMirroring.Add(0x2280, 0x2281);
      _bidiMirroring.Add(0x2281, 0x2280);
      _bidiMirroring.Add(0x2282, 0x2283);
      _bidiMirroring.Add(0x2283, 0x2282);
      _bidiMirroring.Add(0x2284, 0x2285);
      _bidiMirroring.Add(0x2285, 0x2284);
      _bidiMirroring.Add(0x2286, 0x2287);
      _bidiMirroring.Add(0x2287, 0x2286);
      _bidiMirroring.Add(0x2288, 0x2289);
      _bidiMirroring.Add(0x2289, 0x2288);
      _bidiMirroring.Add(0x228A, 0x228B);
      _bidiMirroring.Add(0x228B, 0x228A);
      _bidiMirroring.Add(0x228F, 0x2290);
      _bidiMirroring.Add(0x2290, 0x228F);
      _bidiMirroring.Add(0x2291, 0x2292);
      _bidiMirroring.Add(0x2292, 0x2291);
      _bidiMirroring.Add(0x2298, 0x29B8);
      _bidiMirroring.Add(0x22A2, 0x22A3);
      _bidiMirroring.Add(0x22A3, 0x22A2);
      _bidiMirroring.Add(0x22A6, 0x2ADE);
      _bidiMirroring.Add(0x22A8, 0x2AE4);
      _bidiMirroring.Add(0x22A9, 0x2AE3);
      _bidiMirroring.Add(0x22AB, 0x2AE5);
      _bidiMirroring.Add(0x22B0, 0x22B1);
      _bidiMirroring.Add(0x22B1, 0x22B0);
      _bidiMirroring.Add(0x22B2, 0x22B3);
      _bidiMirroring.Add(0x22B3, 0x22B2);
      _bidiMirroring.Add(0x22B4, 0x22B5);
      _bidiMirroring.Add(0x22B5, 0x22B4);
      _bidiMirroring.Add(0x22B6, 0x22B7);
      _bidiMirroring.Add(0x22B7, 0x22B6);
      _bidiMirroring.Add(0x22C9, 0x22CA);
      _bidiMirroring.Add(0x22CA, 0x22C9);
      _bidiMirroring.Add(0x22CB, 0x22CC);
      _bidiMirroring.Add(0x22CC, 0x22CB);
      _bidiMirroring.Add(0x22CD, 0x2243);
      _bidiMirroring.Add(0x22D0, 0x22D1);
      _bidiMirroring.Add(0x22D1, 0x22D0);
      _bidiMirroring.Add(0x22D6, 0x22D7);
      _bidiMirroring.Add(0x22D7, 0x22D6);
      _bidiMirroring.Add(0x22D8, 0x22D9);
      _bidiMirroring.Add(0x22D9, 0x22D8);
      _bidiMirroring.Add(0x22DA, 0x22DB);
      _bidiMirroring.Add(0x22DB, 0x22DA);
      _bidiMirroring.Add(0x22DC, 0x22DD);
      _bidiMirroring.Add(0x22DD, 0x22DC);
      _bidiMirroring.Add(0x22DE, 0x22DF);
      _bidiMirroring.Add(0x22DF, 0x22DE);
      _bidiMirroring.Add(0x22E0, 0x22E1);
      _bidiMirroring.Add(0x22E1, 0x22E0);
      _bidiMirroring.Add(0x22E2, 0x22E3);
      _bidiMirroring.Add(0x22E3, 0x22E2);
      _bidiMirroring.Add(0x22E4, 0x22E5);
      _bidiMirroring.Add(0x22E5, 0x22E4);
      _bidiMirroring.Add(0x22E6, 0x22E7);
      _bidiMirroring.Add(0x22E7, 0x22E6);
      _bidiMirroring.Add(0x22E8, 0x22E9);
      _bidiMirroring.Add(0x22E9, 0x22E8);
      _bidiMirroring.Add(0x22EA, 0x22EB);
      _bidiMirroring.Add(0x22EB, 0x22EA);
      _bidiMirroring.Add(0x22EC, 0x22ED);
      _bidiMirroring.Add(0x22ED, 0x22EC);
      _bidiMirroring.Add(0x22F0, 0x22F1);
      _bidiMirroring.Add(0x22F1, 0x22F0);
      _bidiMirroring.Add(0x22F2, 0x22FA);
      _bidiMirroring.Add(0x22F3, 0x22FB);
      _bidiMirroring.Add(0x22F4, 0x22FC);
      _bidiMirroring.Add(0x22F6, 0x22FD);
      _bidiMirroring.Add(0x22F7, 0x22FE);
      _bidiMirroring.Add(0x22FA, 0x22F2);
      _bidiMirroring.Add(0x22FB, 0x22F3);
      _bidiMirroring.Add(0x22FC, 0x22F4);
      _bidiMirroring.Add(0x22FD, 0x22F6);
      _bidiMirroring.Add(0x22FE, 0x22F7);
      _bidiMirroring.Add(0x2308, 0x2309);
      _bidiMirroring.Add(0x2309, 0x2308);
      _bidiMirroring.Add(0x230A, 0x230B);
      _bidiMirroring.Add(0x230B, 0x230A);
      _bidiMirroring.Add(0x2329, 0x232A);
      _bidiMirroring.Add(0x232A, 0x2329);
      _bidiMirroring.Add(0x2768, 0x2769);
      _bidiMirroring.Add(0x2769, 0x2768);
      _bidiMirroring.Add(0x276A, 0x276B);
      _bidiMirroring.Add(0x276B, 0x276A);
      _bidiMirroring.Add(0x276C, 0x276D);
      _bidiMirroring.Add(0x276D, 0x276C);
      _bidiMirroring.Add(0x276E, 0x276F);
      _bidiMirroring.Add(0x276F, 0x276E);
      _bidiMirroring.Add(0x2770, 0x2771);
      _bidiMirroring.Add(0x2771, 0x2770);
      _bidiMirroring.Add(0x2772, 0x2773);
      _bidiMirroring.Add(0x2773, 0x2772);
      _bidiMirroring.Add(0x2774, 0x2775);
      _bidiMirroring.Add(0x2775, 0x2774);
      _bidiMirroring.Add(0x27C3, 0x27C4);
      _bidiMirroring.Add(0x27C4, 0x27C3);
      _bidiMirroring.Add(0x27C5, 0x27C6);
      _bidiMirroring.Add(0x27C6, 0x27C5);
      _bidiMirroring.Add(0x27C8, 0x27C9);
      _bidiMirroring.Add(0x27C9, 0x27C8);
      _bidiMirroring.Add(0x27CB, 0x27CD);
      _bidiMirroring.Add(0x27CD, 0x27CB);
      _bidiMirroring.Add(0x27D5, 0x27D6);
      _bidiMirroring.Add(0x27D6, 0x27D5);
      _bidiMirroring.Add(0x27DD, 0x27DE);
      _bidiMirroring.Add(0x27DE, 0x27DD);
      _bidiMirroring.Add(0x27E2, 0x27E3);
      _bidiMirroring.Add(0x27E3, 0x27E2);
      _bidiMirroring.Add(0x27E4, 0x27E5);
      _bidiMirroring.Add(0x27E5, 0x27E4);
      _bidiMirroring.Add(0x27E6, 0x27E7);
      _bidiMirroring.Add(0x27E7, 0x27E6);
      _bidiMirroring.Add(0x27E8, 0x27E9);
      _bidiMirroring.Add(0x27E9, 0x27E8);
      _bidiMirroring.Add(0x27EA, 0x27EB);
      _bidiMirroring.Add(0x27EB, 0x27EA);
      _bidiMirroring.Add(0x27EC, 0x27ED);
      _bidiMirroring.Add(0x27ED, 0x27EC);
      _bidiMirroring.Add(0x27EE, 0x27EF);
      _bidiMirroring.Add(0x27EF, 0x27EE);
      _bidiMirroring.Add(0x2983, 0x2984);
      _bidiMirroring.Add(0x2984, 0x2983);
      _bidiMirroring.Add(0x2985, 0x2986);
      _bidiMirroring.Add(0x2986, 0x2985);
      _bidiMirroring.Add(0x2987, 0x2988);
      _bidiMirroring.Add(0x2988, 0x2987);
      _bidiMirroring.Add(0x2989, 0x298A);
      _bidiMirroring.Add(0x298A, 0x2989);
      _bidiMirroring.Add(0x298B, 0x298C);
      _bidiMirroring.Add(0x298C, 0x298B);
      _bidiMirroring.Add(0x298D, 0x2990);
      _bidiMirroring.Add(0x298E, 0x298F);
      _bidiMirroring.Add(0x298F, 0x298E);
      _bidiMirroring.Add(0x2990, 0x298D);
      _bidiMirroring.Add(0x2991, 0x2992);
      _bidiMirroring.Add(0x2992, 0x2991);
      _bidiMirroring.Add(0x2993, 0x2994);
      _bidiMirroring.Add(0x2994, 0x2993);
      _bidiMirroring.Add(0x2995, 0x2996);
      _bidiMirroring.Add(0x2996, 0x2995);
      _bidiMirroring.Add(0x2997, 0x2998);
      _bidiMirroring.Add(0x2998, 0x2997);
      _bidiMirroring.Add(0x29B8, 0x2298);
      // 10689 is the decimal form of 0x29C1, so these two lines make 0x29C0 and 0x29C1 mirror each
      // other exactly as if both were written in hex.
      _bidiMirroring.Add(0x29C0, 10689);
      _bidiMirroring.Add(10689, 0x29C0);
      _bidiMirroring.Add(0x29C4, 0x29C5);
      _bidiMirroring.Add(0x29C5, 0x29C4);
      _bidiMirroring.Add(0x29CF, 0x29D0);
      _bidiMirroring.Add(0x29D0, 0x29CF);
      _bidiMirroring.Add(0x29D1, 0x29D2);
      _bidiMirroring.Add(0x29D2, 0x29D1);
      _bidiMirroring.Add(0x29D4, 0x29D5);
      _bidiMirroring.Add(0x29D5, 0x29D4);
      _bidiMirroring.Add(0x29D8, 0x29D9);
      _bidiMirroring.Add(0x29D9, 0x29D8);
      _bidiMirroring.Add(0x29DA, 0x29DB);
      _bidiMirroring.Add(0x29DB, 0x29DA);
      _bidiMirroring.Add(0x29F5, 0x2215);
      _bidiMirroring.Add(0x29F8, 0x29F9);
      _bidiMirroring.Add(0x29F9, 0x29F8);
      _bidiMirroring.Add(0x29FC, 0x29FD);
      _bidiMirroring.Add(0x29FD, 0x29FC);
      _bidiMirroring.Add(0x2A2B, 0x2A2C);
      _bidiMirroring.Add(0x2A2C, 0x2A2B);
      _bidiMirroring.Add(0x2A2D, 0x2A2E);
      _bidiMirroring.Add(0x2A2E, 0x2A2D);
      _bidiMirroring.Add(0x2A34, 0x2A35);
      _bidiMirroring.Add(0x2A35, 0x2A34);
      _bidiMirroring.Add(0x2A3C, 0x2A3D);
      _bidiMirroring.Add(0x2A3D, 0x2A3C);
      _bidiMirroring.Add(0x2A64, 0x2A65);
      _bidiMirroring.Add(0x2A65, 0x2A64);
      _bidiMirroring.Add(0x2A79, 0x2A7A);
      _bidiMirroring.Add(0x2A7A, 0x2A79);
      _bidiMirroring.Add(0x2A7D, 0x2A7E);
      _bidiMirroring.Add(0x2A7E, 0x2A7D);
      _bidiMirroring.Add(0x2A7F, 0x2A80);
      _bidiMirroring.Add(0x2A80, 0x2A7F);
      _bidiMirroring.Add(0x2A81, 0x2A82);
      _bidiMirroring.Add(0x2A82, 0x2A81);
      _bidiMirroring.Add(0x2A83, 0x2A84);
      _bidiMirroring.Add(0x2A84, 0x2A83);
      _bidiMirroring.Add(0x2A8B, 0x2A8C);
      _bidiMirroring.Add(0x2A8C, 0x2A8B);
      _bidiMirroring.Add(0x2A91, 0x2A92);
      _bidiMirroring.Add(0x2A92, 0x2A91);
      _bidiMirroring.Add(0x2A93, 0x2A94);
      _bidiMirroring.Add(0x2A94, 0x2A93);
      _bidiMirroring.Add(0x2A95, 0x2A96);
      _bidiMirroring.Add(0x2A96, 0x2A95);
      _bidiMirroring.Add(0x2A97, 0x2A98);
      _bidiMirroring.Add(0x2A98, 0x2A97);
      _bidiMirroring.Add(0x2A99, 0x2A9A);
      _bidiMirroring.Add(0x2A9A, 0x2A99);
      _bidiMirroring.Add(0x2A9B, 0x2A9C);
      _bidiMirroring.Add(0x2A9C, 0x2A9B);
      _bidiMirroring.Add(0x2AA1, 0x2AA2);
      _bidiMirroring.Add(0x2AA2, 0x2AA1);
      _bidiMirroring.Add(0x2AA6, 0x2AA7);
      _bidiMirroring.Add(0x2AA7, 0x2AA6);
      _bidiMirroring.Add(0x2AA8, 0x2AA9);
      _bidiMirroring.Add(0x2AA9, 0x2AA8);
      _bidiMirroring.Add(0x2AAA, 0x2AAB);
      _bidiMirroring.Add(0x2AAB, 0x2AAA);
      _bidiMirroring.Add(0x2AAC, 0x2AAD);
      _bidiMirroring.Add(0x2AAD, 0x2AAC);
      _bidiMirroring.Add(0x2AAF, 0x2AB0);
      _bidiMirroring.Add(0x2AB0, 0x2AAF);
      _bidiMirroring.Add(0x2AB3, 0x2AB4);
      _bidiMirroring.Add(0x2AB4, 0x2AB3);
      _bidiMirroring.Add(0x2ABB, 0x2ABC);
      _bidiMirroring.Add(0x2ABC, 0x2ABB);
      _bidiMirroring.Add(0x2ABD, 0x2ABE);
      _bidiMirroring.Add(0x2ABE, 0x2ABD);
      _bidiMirroring.Add(0x2ABF, 0x2AC0);
      _bidiMirroring.Add(0x2AC0, 0x2ABF);
      // 10945 is the decimal form of 0x2AC1, so this pair and the next line map 0x2AC1 and 0x2AC2
      // to each other.
      _bidiMirroring.Add(10945, 0x2AC2);
      _bidiMirroring.Add(0x2AC2, 10945);
      _bidiMirroring.Add(0x2AC3, 0x2AC4);
      _bidiMirroring.Add(0x2AC4, 0x2AC3);
      _bidiMirroring.Add(0x2AC5, 0x2AC6);
      _bidiMirroring.Add(0x2AC6, 0x2AC5);
      _bidiMirroring.Add(0x2ACD, 0x2ACE);
      _bidiMirroring.Add(0x2ACE, 0x2ACD);
      _bidiMirroring.Add(0x2ACF, 0x2AD0);
      _bidiMirroring.Add(0x2AD0, 0x2ACF);
      _bidiMirroring.Add(0x2AD1, 0x2AD2);
      _bidiMirroring.Add(0x2AD2, 0x2AD1);
      _bidiMirroring.Add(0x2AD3, 0x2AD4);
      _bidiMirroring.Add(0x2AD4, 0x2AD3);
      _bidiMirroring.Add(0x2AD5, 0x2AD6);
      _bidiMirroring.Add(0x2AD6, 0x2AD5);
      _bidiMirroring.Add(0x2ADE, 0x22A6);
      _bidiMirroring.Add(0x2AE3, 0x22A9);
      _bidiMirroring.Add(0x2AE4, 0x22A8);
      _bidiMirroring.Add(0x2AE5, 0x22AB);
      _bidiMirroring.Add(0x2AEC, 0x2AED);
      _bidiMirroring.Add(0x2AED, 0x2AEC);
      _bidiMirroring.Add(0x2AF7, 0x2AF8);
      _bidiMirroring.Add(0x2AF8, 0x2AF7);
      _bidiMirroring.Add(0x2AF9, 0x2AFA);
      _bidiMirroring.Add(0x2AFA, 0x2AF9);
      _bidiMirroring.Add(0x2E02, 0x2E03);
      _bidiMirroring.Add(0x2E03, 0x2E02);
      _bidiMirroring.Add(0x2E04, 0x2E05);
      _bidiMirroring.Add(0x2E05, 0x2E04);
      _bidiMirroring.Add(0x2E09, 0x2E0A);
      _bidiMirroring.Add(0x2E0A, 0x2E09);
      _bidiMirroring.Add(0x2E0C, 0x2E0D);
      _bidiMirroring.Add(0x2E0D, 0x2E0C);
      _bidiMirroring.Add(0x2E1C, 0x2E1D);
      _bidiMirroring.Add(0x2E1D, 0x2E1C);
      _bidiMirroring.Add(0x2E20, 0x2E21);
      _bidiMirroring.Add(0x2E21, 0x2E20);
      _bidiMirroring.Add(0x2E22, 0x2E23);
      _bidiMirroring.Add(0x2E23, 0x2E22);
      _bidiMirroring.Add(0x2E24, 0x2E25);
      _bidiMirroring.Add(0x2E25, 0x2E24);
      _bidiMirroring.Add(0x2E26, 0x2E27);
      _bidiMirroring.Add(0x2E27, 0x2E26);
      _bidiMirroring.Add(0x2E28, 0x2E29);
      _bidiMirroring.Add(0x2E29, 0x2E28);
      _bidiMirroring.Add(0x3008, 0x3009);
      _bidiMirroring.Add(0x3009, 0x3008);
      _bidiMirroring.Add(0x300A, 0x300B);
      _bidiMirroring.Add(0x300B, 0x300A);
      _bidiMirroring.Add(0x300C, 0x300D);
      _bidiMirroring.Add(0x300D, 0x300C);
      _bidiMirroring.Add(0x300E, 0x300F);
      _bidiMirroring.Add(0x300F, 0x300E);
      _bidiMirroring.Add(0x3010, 0x3011);
      _bidiMirroring.Add(0x3011, 0x3010);
      _bidiMirroring.Add(0x3014, 0x3015);
      _bidiMirroring.Add(0x3015, 0x3014);
      _bidiMirroring.Add(0x3016, 0x3017);
      _bidiMirroring.Add(0x3017, 0x3016);
      _bidiMirroring.Add(0x3018, 0x3019);
      _bidiMirroring.Add(0x3019, 0x3018);
      _bidiMirroring.Add(0x301A, 0x301B);
      _bidiMirroring.Add(0x301B, 0x301A);
      _bidiMirroring.Add(0xFE59, 0xFE5A);
      _bidiMirroring.Add(0xFE5A, 0xFE59);
      _bidiMirroring.Add(0xFE5B, 0xFE5C);
      _bidiMirroring.Add(0xFE5C, 0xFE5B);
      _bidiMirroring.Add(0xFE5D, 0xFE5E);
      _bidiMirroring.Add(0xFE5E, 0xFE5D);
      _bidiMirroring.Add(0xFE64, 0xFE65);
      _bidiMirroring.Add(0xFE65, 0xFE64);
      _bidiMirroring.Add(0xFF08, 0xFF09);
      _bidiMirroring.Add(0xFF09, 0xFF08);
      _bidiMirroring.Add(0xFF1C, 0xFF1E);
      _bidiMirroring.Add(0xFF1E, 0xFF1C);
      _bidiMirroring.Add(0xFF3B, 0xFF3D);
      _bidiMirroring.Add(0xFF3D, 0xFF3B);
      _bidiMirroring.Add(0xFF5B, 0xFF5D);
      _bidiMirroring.Add(0xFF5D, 0xFF5B);
      _bidiMirroring.Add(0xFF5F, 0xFF60);
      _bidiMirroring.Add(0xFF60, 0xFF5F);
      _bidiMirroring.Add(0xFF62, 0xFF63);
      _bidiMirroring.Add(0xFF63, 0xFF62);
    }

    /// <summary>
    /// Builds each lookup from a named manifest resource of the given assembly, one stream at a
    /// time. Each using block disposes its stream as soon as the constructor call returns, so
    /// UCDCodeSet, DecompositionLookup and UCDLookup have to read all their data inside their
    /// constructors. The blocks are independent of each other, so their order carries no dependency
    /// between tables.
    /// </summary>
    static void Load(Assembly asm)
    {
      // Primary composites are loaded as a plain code-point set, which IsPrimaryComposite queries
      // with Contains.
      using (Stream stm = asm.GetManifestResourceStream(Const.PrimaryCompositeResourceName))
      {
        _primaryComposites = new UCDCodeSet(stm);
      }

      // Decomposition data uses its own reader type and is exposed through the
      // DecompositionMapping property; no method in this class queries it.
      using (Stream stm = asm.GetManifestResourceStream(Const.DecompositionMappingResourceName))
      {
        _decompositionMapping = new DecompositionLookup(stm);
      }

      // From here on every resource is an interval table read by UCDLookup; each field feeds
      // exactly one group of query methods below, for example _bidiClasses feeds GetBidiClass and
      // IsNSM.
      using (Stream stm = asm.GetManifestResourceStream(Const.DerivedBidiClassResourceName))
      {
        _bidiClasses = new UCDLookup(stm);
      }

      using (Stream stm = asm.GetManifestResourceStream(Const.DerivedCombiningClassResourceName))
      {
        // Combining classes serve both IsStarter and GetCombiningClass, which interpret a missing
        // interval the same way, as class 0.
        _combiningClasses = new UCDLookup(stm);
      }

      using (Stream stm = asm.GetManifestResourceStream(Const.DerivedJoiningGroupResourceName))
      {
        _joiningGroups = new UCDLookup(stm);
      }

      using (Stream stm = asm.GetManifestResourceStream(Const.DerivedJoiningTypeResourceName))
      {
        _joiningTypes = new UCDLookup(stm);
      }

      using (Stream stm = asm.GetManifestResourceStream(Const.EastAsianWidthResourceName))
      {
        _eaWidths = new UCDLookup(stm);
      }

      using (Stream stm = asm.GetManifestResourceStream(Const.ExtendedPictographicResourceName))
      {
        // Extended-pictographic data is used only for membership: IsExtendedPictographic ignores
        // the stored value.
        _extPict = new UCDLookup(stm);
      }

      using (Stream stm = asm.GetManifestResourceStream(Const.GeneralCategoryResourceName))
      {
        _generalCats = new UCDLookup(stm);
      }

      using (Stream stm = asm.GetManifestResourceStream(Const.GraphemeBreakResourceName))
      {
        _graphemeBreaks = new UCDLookup(stm);
      }

      using (Stream stm = asm.GetManifestResourceStream(Const.LineBreakResourceName))
      {
        _lineBreaks = new UCDLookup(stm);
      }

      using (Stream stm = asm.GetManifestResourceStream(Const.ScriptExtensionsResourceName))
      {
        // Script extensions and scripts are separate tables: GetScriptExtension reads the first,
        // GetScriptCode the second, and they are not combined here.
        _scriptExtensions = new UCDLookup(stm);
      }

      using (Stream stm = asm.GetManifestResourceStream(Const.ScriptsResourceName))
      {
        _scripts = new UCDLookup(stm);
      }

      using (Stream stm = asm.GetManifestResourceStream(Const.VerticalOrientationResourceName))
      {
        _vertOrientation = new UCDLookup(stm);
      }

      using (Stream stm = asm.GetManifestResourceStream(Const.WordBreaksResourceName))
      {
        _wordBreaks = new UCDLookup(stm);
      }
    }

    internal static DecompositionLookup DecompositionMapping
    {
      // Reading this property triggers the static constructor if it has not run yet, so the
      // returned table is already loaded.
      get { return _decompositionMapping; }
    }

  #region paired bracket

    /// <summary>
    /// Returns the signed partner from _bidiBrackets, or 0 when the code point is not a paired
    /// bracket. Example: 0x005B gives 0x005D (positive, so 0x005B opens), 0x005D gives -0x005B
    /// (negative, so 0x005D closes), and 0x0041 gives 0. Callers test the sign to learn the side
    /// and negate a negative result to get the opener.
    /// </summary>
    internal static int GetPairedBracket(int code)
    {
      int res;
      if (_bidiBrackets.TryGetValue(code, out res))
        return res;

      return 0;
    }

  #endregion

  #region canonical bracket equivalent used in mirroring rule L4

    /// <summary>
    /// Maps 0x2329 and 0x232A to 0x3008 and 0x3009 and back, so brackets that differ only by these
    /// alternatives can be matched as the same bracket; any other code returns 0, meaning no
    /// equivalent. Example: a closer 0x3009 and an opener 0x2329 match once the opener is mapped to
    /// 0x3008 and compared with the closer's entry in _bidiBrackets.
    /// </summary>
    internal static int GetCanonicalBracketEquivalent(int code)
    {
      switch (code)
      {
        case 0x2329:
          return 0x3008;
        case 0x232A:
          return 0x3009;
        case 0x3008:
          return 0x2329;
        case 0x3009:
          return 0x232A;
        default:
          return 0;
      }
    }

  #endregion

  #region mirroring codepoint

    /// <summary>
    /// Returns the mirror-image code point, or 0 when none is listed. Unlike GetPairedBracket the
    /// result is never negated, and the table also covers non-bracket pairs such as 0x2264 and
    /// 0x2265.
    /// </summary>
    internal static int GetMirroringCodePoint(int code)
    {
      int res;
      if (_bidiMirroring.TryGetValue(code, out res))
        return res;

      return 0;
    }

  #endregion

  #region testing bidi NSM class

    internal static bool IsNSM(int code)
    {
      // Reads the interval table directly and skips the range defaults of GetBidiClass, so a code
      // point with no interval is never reported as NSM; the result is true only for an explicit
      // interval whose value equals BidiClass.NSM.
      int iv = _bidiClasses.IndexOf(code);
      return iv >= 0 && _bidiClasses.Intervals[iv].Value == (byte)BidiClass.NSM;
    }

  #endregion

  #region testing if a character is primary composite

    internal static bool IsPrimaryComposite(int code)
    {
      // Membership test in the set loaded from the primary-composite resource; there is no
      // fallback for code points outside it.
      return _primaryComposites.Contains(code);
    }

  #endregion

  #region testing if a character is a combining starter (combining class==0)

    internal static bool IsStarter(int code)
    {
      // A code point counts as a starter exactly when the combining-class table has no interval
      // for it; any interval present, whatever its value, yields false. This matches
      // GetCombiningClass, which returns 0 in the same no-interval case, provided the table lists
      // only code points with a non-zero class.
      int iv = _combiningClasses.IndexOf(code);
      return iv < 0;
    }

  #endregion

  #region canonical combining classes

    internal static byte GetCombiningClass(int code)
    {
      // Returns the stored byte of the matching interval, or 0 when there is none; the result
      // always lies in 0–255 because the value is a byte.
      int iv = _combiningClasses.IndexOf(code);
      if (iv >= 0)
        return _combiningClasses.Intervals[iv].Value;
      return 0;
    }

  #endregion

  #region bidi classes

    internal static BidiClass GetBidiClass(int code)
    {
      int iv = _bidiClasses.IndexOf(code);
      // An interval always wins, so the range tests below only apply to code points the table does
      // not cover. Without an interval they fall back in order: AL, then R, then ET for
      // 0x20A0–0x20CF, then BN for noncharacters and default-ignorable code points, and finally L.
      if (iv >= 0)
      {
        return (BidiClass)_bidiClasses.Intervals[iv].Value;
      }
      else if (code>=0x0600 && code<=0x08FF 
        && (code<=0x07BF || code>=0x08A0 || code>=0x0860 && code<=0x086F)
        || code>=0xFB50 && code<=0xFEFF
         && (code<=0xFDCF || code>=0xFE70 || code>=0xFDF0 && code<=0xFDFF)
        || code>=0x10D00 && code<=0x10F6F
         && (code<=0x10D3F || code>=0x10F30)
        || code>=0x1EC70 && code<=0x1ED4F
         && (code<=0x1ECBF || code>=0x1ED00)
        || (code & 0x1FFF00) == 0x1EE00)
        return BidiClass.AL;
      else if (code>=0x07C0 && code<=0x085F 
        || code>=0x0590 && code<=0x05FF 
        || code>=0x0870 && code<=0x089F 
        || code>=0xFB1D && code<=0xFB4F 
        || code>=0x10800 && code<=0x10FFF 
         && (code<=0x10CFF || code>=0x10F70 || code>=0x10D40 && code<=0x10F2F)
        || code>=0x1E800 && code<=0x1EDFF
         && (code<=0x1EC6F || code>=0x1ED50 || code>=0x1ECC0 && code<=0x1ECFF)
        || (code & 0x1FFF00) == 0x1EF00)
        return BidiClass.R;
      else if (code >= 0x20A0 && code <= 0x20CF)
        return BidiClass.ET;
      else if (IsNoncharacterCodePoint(code) || IsDefaultIgnorableCodePoint(code))
        return BidiClass.BN;
      // Reached only when no earlier test matched. Example trace: if 0x0860 has no interval, it
      // lies in 0x0600–0x08FF, is above 0x07BF and below 0x08A0 but inside 0x0860–0x086F, so it
      // gets AL; 0x0800 fails that inner test and lands in 0x07C0–0x085F, giving R. For code
      // points up to 0x10FFFF, the mask test (code & 0x1FFF00) == 0x1EE00 accepts exactly
      // 0x1EE00–0x1EEFF.
      return BidiClass.L;
    }

    internal static bool IsBidiFormattingCharacter(int code)
    {
      // True only for 0x200E, 0x200F, 0x061C and 0x2066–0x2069; it is a fixed list and does not
      // consult the bidi table.
      return code == 0x200E || code == 0x200F || code == 0x061C
        || code >= 0x2066 && code <= 0x2069;
    }

  #endregion

  #region joining stuff

    internal static JoiningGroup GetJoiningGroup(int code)
    {
      // Returns the stored group, or No_Joining_Group when the code point has no interval.
      int iv = _joiningGroups.IndexOf(code);
      if (iv >= 0)
      {
        return (JoiningGroup)_joiningGroups.Intervals[iv].Value;
      }
      else
      {
        return JoiningGroup.No_Joining_Group;
      }
    }

    internal static JoiningType GetJoiningType(int code)
    {
      // Returns the stored joining type, or U when no interval matches, so every code point
      // outside the table is treated as non-joining type U.
      int iv = _joiningTypes.IndexOf(code);
      if (iv >= 0)
      {
        return (JoiningType)_joiningTypes.Intervals[iv].Value;
      }
      else
      {
        return JoiningType.U;
      }
    }

  #endregion

  #region east asian width

    internal static EastAsianWidth GetEastAsianWidth(int code)
    {
      // Reads the table through GetValue, with both the interval index and the code point, rather
      // than through the interval's single Value. Without an interval, the listed ranges up to
      // plane 3 default to W and everything else to N. Example: 0x20000 with no interval gives W,
      // and 0x0041 with no interval gives N.
      int iv = _eaWidths.IndexOf(code);
      if (iv >= 0)
      {
        return (EastAsianWidth)_eaWidths.GetValue(iv, code);
      }
      else if (code >= 0x3400 && code <= 0x4DBF
        || code >= 0x4E00 && code <= 0x9FFF
        || code >= 0xF900 && code <= 0xFAFF
        || code >= 0x20000 && code <= 0x2FFFD
        || code >= 0x30000 && code <= 0x3FFFD
        )
        return EastAsianWidth.W;
      return EastAsianWidth.N;
    }

  #endregion

  #region extended pictographic

    internal static bool IsExtendedPictographic(int code)
    {
      // Only membership counts: any interval containing the code point makes this true, whatever
      // value it stores.
      return _extPict.IndexOf(code) >= 0;
    }

    #endregion

  #region general category

    internal static GeneralCategory GetGeneralCategory(int code)
    {
      // Uses GetValue like GetEastAsianWidth; code points with no interval are reported as Cn.
      int iv = _generalCats.IndexOf(code);
      if (iv >= 0)
      {
        return (GeneralCategory)_generalCats.GetValue(iv, code);
      }
      else
      {
        return GeneralCategory.Cn;
      }
    }

  #endregion

  #region grapheme break

    internal static GraphemeBreak GetGraphemeBreak(int code)
    {
      // A code point without an interval gets GraphemeBreak.Other.
      int iv = _graphemeBreaks.IndexOf(code);
      if (iv >= 0)
      {
        return (GraphemeBreak)_graphemeBreaks.Intervals[iv].Value;
      }
      else
      {
        return GraphemeBreak.Other;
      }
    }

  #endregion

  #region word break

    internal static WordBreak GetWordBreak(int code, bool simpleWB)
    {
      // Other is the starting value, kept when the table has no interval for the code point.
      var res = WordBreak.Other;
      int iv = _wordBreaks.IndexOf(code);
      
      if (iv >= 0)
      {
        res = (WordBreak)_wordBreaks.Intervals[iv].Value;
      }

      // In simple mode every code point above 0x20 is widened to ALetter unless its class is
      // WSegSpace or Newline. Example: with simpleWB set, 0x002E becomes ALetter whatever its
      // table class, while 0x000A keeps its class because it is not above 0x20.
      if (simpleWB)
      {
        if (code>0x20 && res != WordBreak.WSegSpace && res != WordBreak.Newline)
          res = WordBreak.ALetter;
      }

      return res;
    }

  #endregion

  #region line breaking

    internal static LineBreakingClass GetLineBreaking(int code)
    {
      // Table value via GetValue first; otherwise ID for the listed ranges, which include all of
      // planes 2 and 3 up to their last two code points, PR for 0x20A0–0x20CF, and XX for anything
      // else. Example: 0x1F600 with no interval falls in 0x1F000–0x1FAFF and gives ID.
      int iv = _lineBreaks.IndexOf(code);
      if (iv >= 0)
      {
        var b = (LineBreakingClass)_lineBreaks.GetValue(iv, code);
        return b;
      }
      else if (code >= 0x3400 && code <= 0x4DBF
        || code >= 0x4E00 && code <= 0x9FFF 
        || code >= 0xF900 && code <= 0xFAFF 
        || code >= 0x1F000 && code <= 0x1FAFF 
        || code >= 0x1FC00 && code <= 0x1FFFD 
        || code >= 0x20000 && code <= 0x2FFFD
        || code >= 0x30000 && code <= 0x3FFFD
        )
        return LineBreakingClass.ID;
      else if (code >= 0x20A0 && code <= 0x20CF)
        return LineBreakingClass.PR;
      return LineBreakingClass.XX;
    }

  #endregion

  #region script extensions

    internal static ScriptExtension GetScriptExtension(int code)
    {
      // Returns the stored extension value, or NoExtension when the code point has no interval;
      // ExtensionToScriptCodes turns the value into its list of scripts.
      int iv = _scriptExtensions.IndexOf(code);
      if (iv >= 0)
      {
        var res = (ScriptExtension)_scriptExtensions.Intervals[iv].Value;
        return res;
      }
      else
      {
        return ScriptExtension.NoExtension;
      }
    }

    /// <summary>
    /// Possible scripts when applying script extensions
    /// </summary>
    internal static ScriptCode[] ExtensionToScriptCodes(ScriptExtension ext)
    {
      // Indexes the array directly by enum value: a value whose row was not assigned in the
      // constructor returns null, and one at or past the array length throws
      // IndexOutOfRangeException.
      return _extScriptCodes[(int)ext];
    }

  #endregion

  #region scripts

    internal static ScriptCode GetScriptCode(int code)
    {
      // The table byte is a UnicodeScript ordinal and is converted through _uScriptToCode; no
      // interval gives Unknown. Example: an interval storing UnicodeScript.Latin's value maps to
      // Latn.
      int iv = _scripts.IndexOf(code);
      if (iv >= 0)
      {
        return _uScriptToCode[(int)_scripts.Intervals[iv].Value];
      }

      return ScriptCode.Unknown;
    }

    internal static ScriptCode ScriptCodeFromTag(ScriptTag scriptTag)
    {
      // Casts the tag to short and indexes _scriptTagToCode; a tag not assigned in the constructor
      // returns default(ScriptCode).
      return _scriptTagToCode[(short)scriptTag];
    }

    internal static ScriptTag ScriptTagFromCode(ScriptCode scriptCode, bool useOldTags)
    {
      ScriptTag res;
      // The dictionary covers every code with a single tag plus the alias codes; the switch below
      // handles only what it lacks.
      if (_scriptCodeToTag.TryGetValue(scriptCode, out res))
        return res;
      // The ten Indic codes excluded from the dictionary pick the old tag when useOldTags is true
      // and the '2' tag otherwise; every other code not found, including Zxxx, gives DFLT.
      // Example: Deva with useOldTags false gives dev2, Deva with true gives deva, and Latn
      // returns latn earlier from the dictionary.
      switch (scriptCode)
      {
        case ScriptCode.Beng:
          res = useOldTags ? ScriptTag.beng : ScriptTag.bng2; break;
        case ScriptCode.Deva:
          res = useOldTags ? ScriptTag.deva : ScriptTag.dev2; break;
        case ScriptCode.Gujr:
          res = useOldTags ? ScriptTag.gujr : ScriptTag.gjr2; break;
        case ScriptCode.Guru:
          res = useOldTags ? ScriptTag.guru : ScriptTag.gur2; break;
        case ScriptCode.Knda:
          res = useOldTags ? ScriptTag.knda : ScriptTag.knd2; break;
        case ScriptCode.Mlym:
          res = useOldTags ? ScriptTag.mlym : ScriptTag.mlm2; break;
        case ScriptCode.Mymr:
          res = useOldTags ? ScriptTag.mymr : ScriptTag.mym2; break;
        case ScriptCode.Orya:
          res = useOldTags ? ScriptTag.orya : ScriptTag.ory2; break;
        case ScriptCode.Taml:
          res = useOldTags ? ScriptTag.taml : ScriptTag.tml2; break;
        case ScriptCode.Telu:
          res = useOldTags ? ScriptTag.telu : ScriptTag.tel2; break;
        default:
          res = ScriptTag.DFLT; break;
      }
      return res;
    }

  #endregion

  #region language codes

    internal static Language CultureToLanguage(CultureInfo culture)
    {
      // Default is returned for a null culture or a name with no key in _langDict.
      var lang = Language.Default;
      if (culture != null)
      {
        // A specific culture is replaced by its parent, so de-DE is looked up as de and yields
        // German. A neutral culture is used as is, so zh-Hant yields ChineseTraditional.
        if (!culture.IsNeutralCulture)
          culture = culture.Parent;

        var nm = culture.Name;
        // An empty name belongs to the invariant culture, which is its own parent, so it is mapped
        // to English here instead of being looked up.
        if (nm.Length == 0)
          lang = Language.English;
        else
        {
          Language theLang;
          // TryGetValue leaves the result unchanged on a miss, so an unknown name such as a
          // language with no key returns Language.Default.
          if (_langDict.TryGetValue(nm, out theLang))
            lang = theLang;
        }
      }

      return lang;
    }

  #endregion

  #region vertical orientation

    internal static bool IsVerticalChar(int code)
    {
      // Upright means U or Tu; any other orientation value returns false.
      var vo = GetVerticalOrientation(code);
      return vo == VerticalOrientation.U || vo == VerticalOrientation.Tu;
    }

    internal static VerticalOrientation GetVerticalOrientation(int code)
    {
      // Table value first; otherwise U if the code point lies in _uVertOrient, else R. Example:
      // 0xAC00 with no interval lies in 0xAC00–0xD7FF and yields U.
      int iv = _vertOrientation.IndexOf(code);
      if (iv >= 0)
      {
        return (VerticalOrientation)_vertOrientation.Intervals[iv].Value;
      }
      else if (_uVertOrient.Contains(code))
        return VerticalOrientation.U;

      return VerticalOrientation.R;
    }

  #endregion

  #region character classes

    internal static bool IsWhitespace(int code)
    {
      // Accepts 0x20, the controls 0x09–0x0D and 0x1C–0x1F, and a fixed set of other spaces and
      // separators; 0x00A0 matches no branch and returns false.
      if (code == 0x20) //space
        return true;

      if (code >= 0x09 && code <= 0x0D || code >= 0x1C && code <= 0x1F) //whitespace control characters
        return true;

      // The range 0x2000–0x200B includes 0x2007, which the check below rejects; 0x200B is included
      // and counts as whitespace.
      if (code >= 0x2000 && code <= 0x200B
        || code == 0x0085 || code == 0x1680
        || code == 0x2028 || code == 0x2029 
        || code == 0x205F || code == 0x3000)
      {
        // Example: 0x2007 enters this branch and returns false, while its neighbours 0x2006 and
        // 0x2008 return true.
        if (code == 0x2007) // FIGURE SPACE
          return false;
        return true;
      }

      return false;
    }

    internal static bool IsHiddenWhitespace(int code)
    {
      // Line and paragraph breaks, 0x1C–0x1F, 0x0085 and 0x200B. Tab 0x09 and space 0x20 are left
      // out, so both count as whitespace in IsWhitespace but not here.
      if (code >= 0x0A && code <= 0x0D || code >= 0x1C && code <= 0x1F
       || code == 0x0085 || code == 0x200B || code == 0x2028 || code == 0x2029)
        return true;
      return false;
    }

    internal static bool IsInlineObject(int code)
    {
      return code == 0xFFFC;
    }

    internal static bool IsTabulation(int code)
    {
      return code == 0x09;
    }

    internal static bool IsLineSeparator(int code)
    {
      return code == 0x2028;
    }

    internal static bool IsParagraphSeparator(int code)
    {
      return code == 0x2029;
    }

    internal static bool IsVariationSelector(int code)
    {
      // Three inclusive ranges: 0xFE00–0xFE0F, 0xE0100–0xE01EF and 0x180B–0x180D; 0x180E and
      // 0x180F return false.
      return code >= 0xFE00 && code <= 0xFE0F || code >= 0xE0100 && code <= 0xE01EF
        || code >= 0x180B && code <= 0x180D;
    }

    internal static bool IsDefaultIgnorableCodePoint(int code)
    {
      // Listed code points return true directly; otherwise 0xFFF0–0xFFF8 and the 0xE0002–0xE0FFF
      // block minus two holes qualify. GetBidiClass uses this to assign BN to code points with no
      // table interval.
      switch (code)
      {
        case 0x034F:    // COMBINING GRAPHEME JOINER
        case 0x115F:    // HANGUL CHOSEONG FILLER
        case 0x1160:    // HANGUL JUNGSEONG FILLER
        case 0x17B4:    // KHMER VOWEL INHERENT AQ
        case 0x17B5:    // KHMER VOWEL INHERENT AA
        case 0x2065:    // NOT DEFINED
        case 0x3164:    // HANGUL FILLER
        case 0xFFA0:    // HALFWIDTH HANGUL FILLER
        case 0xE0000:
          return true;
        default:
          // The inner test removes 0xE0020–0xE007F and 0xE0100–0xE01EF from the block: 0xE0050
          // fails all three alternatives and returns false, while 0xE0090 passes the
          // 0xE0080–0xE00FF alternative and returns true. 0xE0001 is neither in the case list nor
          // at or above 0xE0002, so it returns false.
          return code >= 0xFFF0 && code <= 0xFFF8
            || code >= 0xE0002 && code <= 0xE0FFF
             && (code <= 0xE001F || code >= 0xE01F0 || code >= 0xE0080 && code <= 0xE00FF);
      }
    }

    internal static bool IsNoncharacterCodePoint(int code)
    {
      // (code & 0xFFFE) == 0xFFFE holds for the last two code points of every plane, because the
      // mask ignores the plane bits: 0x1FFFF & 0xFFFE = 0xFFFE gives true, while 0x1FFFD & 0xFFFE
      // = 0xFFFC gives false. The second test adds 0xFDD0–0xFDEF.
      return (code & 0xFFFE) == 0xFFFE || code >= 0xFDD0 && code <= 0xFDEF;
    }

    #endregion
  }
}
