using System;
using System.Diagnostics.CodeAnalysis;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;

namespace C1.Xaml
{
    #region enum
    /// <summary>
    /// Defines the different selection modes for the <see cref="Selector"/>.
    /// </summary>
    public enum C1SelectionMode
    {
        /// <summary>
        /// There is no selection.
        /// </summary>
        None,
        /// <summary>
        /// Only one item can be selected.
        /// </summary>
        Single,
        /// <summary>
        /// Multiple items can be selected.
        /// </summary>
        Multiple,
        /// <summary>
        /// Multiple items can be selected with shift key pressed.
        /// </summary>
        Extended
    }

    #endregion
}
