#if WINDOWS_UWP
namespace C1.Xaml.Word
#else
namespace C1.ElbeLio
#endif
{
    /// <summary>
    /// Specifies the style of the table borders.
    /// </summary>
    public enum RtfBorderStyle
    {

        /// <summary>
        /// The border style is undefined.
        /// </summary>
        Undefined = 0,

        /// <summary>
        /// Single (Default) = 0x01.
        /// </summary>
        Single = 0x01,

        /// <summary>
        /// Double thick = 0x02.
        /// </summary>
        DoubleThick = 0x02,

        /// <summary>
        /// Shadowed = 0x03.
        /// </summary>
        Shadowed = 0x03,

        /// <summary>
        /// Dotted = 0x04.
        /// </summary>
        Dotted = 0x04,

        /// <summary>
        /// Dashed = 0x05.
        /// </summary>
        Dashed = 0x05,

        /// <summary>
        /// Dash Small = 0x06.
        /// </summary>
        DashSmall = 0x06,

        /// <summary>
        /// Only for bottom border = 0x07.
        /// </summary>
        Hairline = 0x07,

        /// <summary>
        /// Only for bottom border = 0x08.
        /// </summary>
        Double = 0x08,

        /// <summary>
        /// DotDash = 0x09.
        /// </summary>
        DotDash = 0x09,

        /// <summary>
        /// DotDotDash = 0x0A.
        /// </summary>
        DotDotDash = 0x0A,

        /// <summary>
        /// Only for bottom border = 0x0B.
        /// </summary>
        Triple = 0x0B,

        /// <summary>
        /// Medieval/Beveled = 0x0C.
        /// </summary>
        ThickThin = 0x0C,

        /// <summary>
        /// Medieval/Beveled = 0x0D.
        /// </summary>
        ThinThick = 0x0D,

        /// <summary>
        /// ThinThickThin = 0x0E.
        /// </summary>
        ThinThickThin = 0x0E,

        /// <summary>
        /// Triple Thick/Beveled Medium = 0x0F.
        /// </summary>
        ThickThinMedium = 0x0F,

        /// <summary>
        /// Triple Thick/Beveled Medium = 0x10.
        /// </summary>
        ThinThickMedium = 0x10,

        /// <summary>
        /// Triple Thick/Beveled Medium = 0x11.
        /// </summary>
        ThinThickThinMedium = 0x11,

        /// <summary>
        /// Triple Beveled Large = 0x12.
        /// </summary>
        ThickThinLarge = 0x12,

        /// <summary>
        /// Triple Beveled Large = 0x13.
        /// </summary>
        ThinThickLarge = 0x13,

        /// <summary>
        /// Triple Beveled Large = 0x14.
        /// </summary>
        ThinThickThinLarge = 0x14,

        /// <summary>
        /// Only for bottom border = 0x15.
        /// </summary>
        Wavy = 0x15,

        /// <summary>
        /// Only for bottom border = 0x16.
        /// </summary>
        DoubleWavy = 0x16,

        /// <summary>
        /// Only for bottom border = 0x17.
        /// </summary>
        DashDotStroked = 0x17,

        /// <summary>
        /// Only for bottom border = 0x18.
        /// </summary>
        Emboss = 0x18,

        /// <summary>
        /// Only for bottom border = 0x19.
        /// </summary>
        Engrave = 0x19,
    }
}
