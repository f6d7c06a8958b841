using System;

namespace C1.Framework
{
    /// <summary>
	/// Specifies classification of a character with Unicode character data.
	/// </summary>
    [Serializable]
    [Flags]
    public enum CharType
	{
        /// <summary>
        /// Undefined character.
        /// </summary>
		OtherChar          = 0,

        /// <summary>
        /// Control character.
        /// </summary>
		Control            = 0x1,

        /// <summary>
        /// Numbers.
        /// </summary>
		Numeric            = 0x2,

        /// <summary>
        /// Math symbols.
        /// </summary>
		MathSymbol         = 0x3,

        /// <summary>
        /// Symbols.
        /// </summary>
		Symbol             = 0x4,

        /// <summary>
        /// Letter punctuation.
        /// </summary>
		Punctuation        = 0x5,

        /// <summary>
        /// Space character.
        /// </summary>
		Space              = 0x6,

        /// <summary>
        /// Upper-case alphabet.
        /// </summary>
		UpperCase          = 0x7,

        /// <summary>
        /// Lower-case alphabet.
        /// </summary>
		LowerCase          = 0x8,

        /// <summary>
        /// Full-size katakana character.
        /// </summary>
		Katakana           = 0x9,

        /// <summary>
        /// Full-size hiragana character.
        /// </summary>
		Hiragana           = 0xa,

        /// <summary>
        /// Character for far east language punctuation.
        /// </summary>
		FarEastPunctation  = 0xb,

        /// <summary>
        /// An alphabet of traditional Korean is covered by expanded cell
        /// size. It is almost the same as CCharType::FullWidth.
        /// </summary>
		Hangul             = 0xc,


        /// <summary>
        /// Full-size character (two-byte or Unicode).
        /// </summary>
		FullWidth = 0x8000,
	}
}
