using System.ComponentModel;

namespace C1.Xaml.Document.Util
{
    /// <summary>
    /// Describes whether or not a figure is closed.
    /// </summary>
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public enum FigureEnd
    {
        /// <summary>
        /// The figure is open.
        /// </summary>
        Open,
        /// <summary>
        /// The figure is closed.
        /// </summary>
        Closed
    }
}
