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
        TranslateRailY = 0x10,
        /// <summary>
        /// The list box's name for <see cref="TranslateX"/>.
        /// </summary>
        Horizontal = TranslateX,
        /// <summary>
        /// The list box's name for <see cref="TranslateY"/>.
        /// </summary>
        Vertical = TranslateY,
        /// <summary>
        /// Named by the list box beside its drags: taps are left to the element (the helper marks no tap handled),
        /// so the helper does nothing more for it.
        /// </summary>
        Tap = 0x20,
        /// <summary>
        /// A drag that follows the pointer in both directions (written from its caller, the FlexGrid's header drags).
        /// </summary>
        Pointer = TranslateXY,
        /// <summary>
        /// A pointer drag in both directions that also reports a touch gesture's inertia (written from its caller,
        /// the FlexGrid's row header drags).
        /// </summary>
        PointerAndManipulation = TranslateXY | Inertia

    }

    #endregion
}
