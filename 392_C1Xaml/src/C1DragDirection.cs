using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;
using Windows.Foundation;
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Resources;

namespace C1.Xaml
{
    #region enum
    /// <summary>
    /// Specifies direction in which drag-and-drop operation is enabled.
    /// </summary>
    internal enum C1DragDirection
    {
        /// <summary>
        /// None is last, so its value is 3 rather than 0.
        /// </summary>
        Vertical,
        Horizontal,
        Diagonal,
        None
    }
    #endregion
}
