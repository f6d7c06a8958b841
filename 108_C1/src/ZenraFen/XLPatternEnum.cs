/*
 * Names fill pattern codes as sixteen-bit values.
 */
namespace C1.ZenraFen
{
    /// <summary>
    /// Members run without gaps from 0x00 to 0x12, so any short in that range casts to a named
    /// pattern.
    /// </summary>
    internal enum XLPatternEnum : short
    {
        /// <summary>
        /// Zero is also the default for an unset field of this type.
        /// </summary>
        None = 0x00,
        Solid = 0x01,
        Gray50 = 0x02,
        Gray75 = 0x03,
        Gray25 = 0x04,
        HorizontalStripe = 0x05,
        VerticalStripe = 0x06,
        ReverseDiagonalStripe = 0x07,
        DiagonalStripe = 0x08,
        DiagonalCrosshatch = 0x09,
        ThickDiagonalCrosshatch = 0x0A,
        ThinHorizontalStripe = 0x0B,
        ThinVerticalStripe = 0x0C,
        ThinReverseDiagonalStripe = 0x0D,
        ThinDiagonalStripe = 0x0E,
        ThinHorizontalCrosshatch = 0x0F,
        ThinDiagonalCrosshatch = 0x10,
        Gray12 = 0x11,
        Gray06 = 0x12
    }

    
}
