using System.ComponentModel;

namespace C1.Xaml.Document
{
    /// <summary>
    /// Detailed alignment type for elements aligned vertically.
    /// </summary>
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public enum AlignVertEnum
    {
        /// <summary>
        /// Aligned to top
        /// </summary>
        Top,
        /// <summary>
        /// Aligned to center
        /// </summary>
        Center,
        /// <summary>
        /// Aligned to bottom
        /// </summary>
        Bottom,
        /// <summary>
        /// Aligned and distributed between top and bottom borders using spaces
        /// </summary>
        Justify
    }
}
