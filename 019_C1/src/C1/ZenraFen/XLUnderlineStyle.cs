/*
 * Underline byte codes; the accounting variants use 0x21 and 0x22.
 */
using System;

namespace C1.ZenraFen
{
    internal enum XLUnderlineStyle : byte
    {
        None = 0,
        Single = 1,
        Double = 2,
        SingleAccounting = 0x21,
        DoubleAccounting = 0x22,
    }
}
