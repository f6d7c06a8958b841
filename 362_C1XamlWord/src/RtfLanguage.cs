#if WINDOWS_UWP
namespace C1.Xaml.Word
#else
namespace C1.ElbeLio
#endif
{
    /// <summary>
    /// Language codes for the text; each value is a Windows locale identifier written as a plain
    /// number.
    /// </summary>
    internal enum RtfLanguage
    {
        /// <summary>
        /// 1024 stands for text that carries no language, so it is not checked against any
        /// dictionary.
        /// </summary>
        NoLanguage = 1024,
        Albanian = 1052,
        Arabic = 1025,
        Bahasa = 1057,
        /// <summary>
        /// Regional variants of one language differ by a multiple of 1024, for example Dutch 1043
        /// and Belgian Dutch 2067.
        /// </summary>
        BelgianDutch = 2067,
        BelgianFrench = 2060,
        BrazilianPortuguese = 1046,
        Bulgarian = 1026,
        Catalan = 1027,
        CroatoSerbianLatin = 1050,
        Czech = 1029,
        Danish = 1030,
        Dutch = 1043,
        EnglishAustralia = 3081,
        EnglishUK = 2057,
        EnglishUS = 1033,
        Finnish = 1035,
        French = 1036,
        FrenchCanadian = 3084,
        German = 1031,
        Greek = 1032,
        Hebrew = 1037,
        Hungarian = 1038,
        Icelandic = 1039,
        Italian = 1040,
        Japanese = 1041,
        Korean = 1042,
        NorwegianBokmal = 1044,
        NorwegianNynorsk = 2068,
        Polish = 1045,
        Portuguese = 2070,
        RhaetoRomanic = 1047,
        Romanian = 1048,
        Russian = 1049,
        SerboCroatianCyrillic = 2074,
        SimplifiedChinese = 2052,
        Slovak = 1051,
        SpanishCastilian = 1034,
        SpanishMexican = 2058,
        Swedish = 1053,
        SwissFrench = 4108,
        SwissGerman = 2055,
        SwissItalian = 2064,
        Thai = 1054,
        TraditionalChinese = 1028,
        Turkish = 1055,
        Urdu = 1056,
    }
}
