#if WINDOWS_UWP
namespace C1.Xaml.Word
#else
namespace C1.ElbeLio
#endif
{
    /// <summary>
    /// Contains possible list numbering types.
    /// </summary>
    public enum RtfListType
    {
        /// <summary>
        /// Specifies that the numbers should appear as 1, 2, 3,...
        /// </summary>
        ArabicNumeral = 0x00,

        /// <summary>
        /// Specifies that the numbers should appear as I, II, III,...
        /// </summary>
        UpperRomanNumeral = 0x01,

        /// <summary>
        /// Specifies that the numbers should appear as i, ii, iii,...
        /// </summary>
        LowerRomanNumeral = 0x02,

        /// <summary>
        /// Specifies that the numbers should appear as A, B, C,...
        /// </summary>
        UpperLetter = 0x03,

        /// <summary>
        /// Specifies that the numbers should appear as a, b, c,...
        /// </summary>
        LowerLetter = 0x04,

        /// <summary>
        /// Specifies that the numbers should appear as 1st, 2nd, 3rd,...
        /// </summary>
        OrdinalNumber = 0x05,

        /// <summary>
        /// Specifies that the numbers should appear as One, Two, Three,...
        /// </summary>
        CardinalTextNumber = 0x06,

        /// <summary>
        /// Specifies that the numbers should appear as First, Second, Third,...
        /// </summary>
        OrdinalTextNumber = 0x07,

        /// <summary>
        /// Values from here on are not consecutive with the ones above; the numbers are written to
        /// the file as they stand, so they must keep their exact values.
        /// </summary>
        EnclosedCircle = 0x12,

        FullWidthBullet = 0x14,

        ZeroArabicNumeral = 0x16,

        /// <summary>
        /// Bullet gives a symbol in place of a number, unlike the numbered types around it.
        /// </summary>
        Bullet = 0x17, 

        /// <summary>
        /// The zero-padded numeral styles use the codes 0x3E to 0x40, far from 0x16, so their order
        /// here does not follow their width.
        /// </summary>
        Zero2ArabicNumeral = 0x3E,

        Zero3ArabicNumeral = 0x3F,

        Zero4ArabicNumeral = 0x40,

        /// <summary>
        /// Specifies that no list numbering should appear.
        /// </summary>
        None = 0xFF
    }
}
