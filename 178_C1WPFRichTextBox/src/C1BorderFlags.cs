using System;

namespace C1.WPF.RichTextBox
{
    /// <summary>
    /// Specifies flags for borders.
    /// </summary>
    [Flags]
    public enum C1BorderFlags
    {
        /// <summary>
        /// No borders.
        /// </summary>
        None = 0,
        /// <summary>
        /// Left border.
        /// </summary>
        Left = 0x01,
        /// <summary>
        /// Top border.
        /// </summary>
        Top = 0x02,
        /// <summary>
        /// Bottom border.
        /// </summary>
        Bottom = 0x04,
        /// <summary>
        /// Right border.
        /// </summary>
        Right = 0x08,
        /// <summary>
        /// Horizontal line border.
        /// </summary>
        Horizontal = 0x10,
        /// <summary>
        /// Vertical line border.
        /// </summary>
        Vertical = 0x20,
        /// <summary>
        /// Outside borders.
        /// </summary>
        Outside = Left | Top | Bottom | Right,
        /// <summary>
        /// Inside borders.
        /// </summary>
        Inside = Horizontal | Vertical,
        /// <summary>
        /// All borders.
        /// </summary>
        All = Outside | Inside,
    }
}
