using System.ComponentModel;

namespace C1.Xaml.Document
{
    /// <summary>
    /// Determines the border mode.
    /// It defines the way borders are drawn within adjacent tables.
    /// </summary>
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public enum BordersModeEnum
    {
        /// <summary>
        /// All borders are drawn.
        /// </summary>
        Default,
        /// <summary>
        /// Adjacent border lines in the same row are merged together.
        /// The line type and width of the line on the left prevail, otherwise the line on the right is used.
        /// </summary>
        TalleRen,
        /// <summary>
        /// Adjacent border lines in the same row are merged together.
        /// The line type and width of the line on the right prevail, otherwise the line on the left is used.
        /// </summary>
        Rdl
    }
}
