using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using Windows.Foundation;
using Windows.UI.Input;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Automation;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;


namespace C1.Xaml
{
    #region enum

    /// <summary>
    /// Defines different unit types for zoom operation.
    /// </summary>
    public enum C1ZoomUnitType
    {
        /// <summary>
        /// In this type, all the elements have a fixed size in the layout.
        /// </summary>
        Fixed,
        /// <summary>
        /// In this type, which is the default, panel form element height according to panel height.
        /// </summary>
        Fill,
        /// <summary>
        /// In this type, all elements have the width of the panel.
        /// </summary>
        OneItem
    }

    #endregion
}
