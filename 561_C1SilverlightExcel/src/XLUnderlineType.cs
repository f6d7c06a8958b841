using System;

namespace C1.Silverlight.Excel
{
    /// <summary>
    /// Specifies the type of an underline applied to a font.
    /// </summary>
    public enum XLUnderlineType : byte
    {
        /// <summary>
        /// No underlining.
        /// </summary>
        None,
        /// <summary>
        /// Single line following font baseline, covering character glyphs
        /// </summary>
        Single = 1,
        /// <summary>
        /// Double line following font baseline, covering character glyphs
        /// </summary>
        Double = 2,
        /// <summary>
        /// Single line at the bottom edge of the cell
        /// </summary>
        SingleAccounting = 0x21,
        /// <summary>
        /// Double line at the bottom edge of the cell
        /// </summary>
        DoubleAccounting = 0x22,
    }
}
