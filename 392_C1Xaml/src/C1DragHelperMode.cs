using System.Diagnostics.CodeAnalysis;
using Windows.Foundation;
using Windows.System.Threading;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;

namespace C1.Xaml
{
    #region enum

    /// <summary>
    /// Specifies drag helper behavior.
    /// </summary>
    public enum C1DragHelperMode : byte
    {
        /// <summary>
        /// Sets horizontal transformation.
        /// <see cref="C1DragHelper">C1DragHelper</see> modifies translation matrix property.
        /// </summary>
        TranslateX = 0x01,
        /// <summary>
        /// Sets vertical transformation.
        /// <see cref="C1DragHelper">C1DragHelper</see> modifies translation matrix property.
        /// </summary>
        TranslateY = 0x02,
        /// <summary>
        /// Sets horizontal and vertical transformation.
        /// <see cref="C1DragHelper">C1DragHelper</see> modifies translation matrix property.
        /// </summary>
        TranslateXY = 0x03,
        /// <summary>
        /// Simulates inertia and bounce.
        /// </summary>
        Inertia = 0x04,
        /// <summary>
        /// Sets horizontal transformation using rail.
        /// <see cref="C1DragHelper">C1DragHelper</see> modifies translation matrix property.
        /// </summary>
        TranslateRailX = 0x08,
        /// <summary>
        /// Sets vertical transformation using rail.
        /// <see cref="C1DragHelper">C1DragHelper</see> modifies translation matrix property.
        /// </summary>
        TranslateRailY = 0x10

    }

    #endregion
}
