using System.ComponentModel;

namespace C1.Xaml.Document.Util
{
    /// <summary>
    /// Describes how a figure of a geometry is filled.
    /// </summary>
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public enum FigureBegin
    {
        /// <summary>
        /// The figure is filled.
        /// </summary>
        Filled,
        /// <summary>
        /// The figure is not filled.
        /// </summary>
        Hollow
    }
}
