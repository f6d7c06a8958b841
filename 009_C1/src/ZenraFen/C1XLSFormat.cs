/*
 * Byte-backed enums give named codes for font superscript/subscript placement and underline
 * styles.
 */
using System;

namespace C1.ZenraFen
{
    public enum XLEscapementType : byte
    {
        None = 0,
        Superscript = 0x01,
        Subscript = 0x02,
    }

    public enum XLUnderlineType : byte
    {
        None = 0x00,
        Single = 0x01,
        Double = 0x02,
        /// <summary>
        /// Accounting underline codes are not sequential with the three plain underline values
        /// above.
        /// </summary>
        SingleAccounting = 0x21,
        DoubleAccounting = 0x22,
    }

}
