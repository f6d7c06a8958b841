using System.ComponentModel;


namespace C1.Xaml.Document
{
    /// <summary>
    /// Detailed alignment type for elements aligned horizontally.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public enum AlignHorzEnum
    {
        /// <summary>
        /// Aligned to left
        /// </summary>
        Near,
        /// <summary>
        /// Aligned to center
        /// </summary>
        Center,
        /// <summary>
        /// Aligned to right
        /// </summary>
        Far,
        /// <summary>
        /// Aligned and distributed between left and right borders using spaces
        /// </summary>
        Justify,
        /// <summary>
        /// Aligned and distributed between left and right borders using character boundaries
        /// </summary>
        JustifyChars
    }
}
