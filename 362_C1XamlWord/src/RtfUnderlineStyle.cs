#if WINDOWS_UWP
namespace C1.Xaml.Word
#else
namespace C1.ElbeLio
#endif
{
    /// <summary>
    /// Specifies the underline style applied to a specific underline attribure.
    /// </summary>
    public enum RtfUnderlineStyle : byte
    {
        /// <summary>
        /// Specifies that a character is not underlined.
        /// </summary>
        None = 0x00,

        /// <summary>
        /// Specifies that a single underline should be applied to a character.
        /// </summary>
        Single = 0x01,
        /// <summary>
        /// Values up to 0x0C are the base styles; the Heavy and double variants use separate higher
        /// codes, so none of them can be derived from a base value.
        /// </summary>
        ByWord = 0x02,

        Double = 0x03,

        Dotted = 0x04,
        /// <summary>
        /// 0x29 is a separate code, not Dotted with a flag added, so styles cannot be combined with
        /// bitwise operations.
        /// </summary>
        DottedHeavy = 0x29,

        Hidden = 0x05,

        /// <summary>
        /// Specifies that a thick underline should be applied to a character.
        /// </summary>
        Thick = 0x06,

        Dash = 0x07,
        DashedHeavy = 0x47,

        Dot = 0x08,

        DotDash = 0x09,
        DotDashHeavy = 0x5B,

        DotDotDash = 0x0A,
        DotDotDashHeavy = 0x65,

        Wave = 0x0B,
        WavyHeavy = 0x6F,
        WavyDouble = 0x70,

        DashLong = 0x0C,
        DashLongHeavy = 0x79,
    }
}
