using System.ComponentModel;
using Windows.UI;

namespace C1.Xaml.Document
{
    /// <summary>
    /// This interface provide information about an rectangle borders.
    /// </summary>
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public interface ILine
    {
        /// <summary>
        /// The style of a line.
        /// </summary>
        DashStyle Style { get; set; }
        /// <summary>
        /// Line width.
        /// </summary>
        double Width { get; set; }
        /// <summary>
        /// Line color.
        /// </summary>
        Color Color { get; set; }
    }
}
