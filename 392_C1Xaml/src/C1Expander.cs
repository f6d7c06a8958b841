using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Media;

namespace C1.Xaml
{
    #region enum

    /// <summary>
    /// Specifies expand mode for C1ExpanderGroup control.
    /// </summary>
    public enum ExpandMode
    {
        /// <summary>
        /// Single expand item in <see cref="C1ExpanderGroup"/>.
        /// </summary>
        Single,
        /// <summary>
        /// Multiple expand item in <see cref="C1ExpanderGroup"/>.
        /// </summary>
        Multiple
    }

    /// <summary>
    /// Specifies expanded direction for the <see cref="C1Expander"/>.
    /// </summary>
    public enum C1ExpandDirection
    {
        /// <summary>
        /// Specifies expanding from top to bottom. 
        /// </summary>
        Down,
        /// <summary>
        /// Specifies expanding from bottom to top.
        /// </summary>
        Up,
        /// <summary>
        /// Specifies expanding from left to right.
        /// </summary>
        Left,
        /// <summary>
        /// Specifies expanding from right to left.
        /// </summary>
        Right
    }

    #endregion
}
