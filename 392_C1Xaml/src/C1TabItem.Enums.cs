using System.Diagnostics.CodeAnalysis;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Automation.Peers;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;

namespace C1.Xaml
{
    #region enum

    /// <summary>
    /// Specifies the <see cref="CloseAvailableOptions" /> available in a <see cref="C1TabItem" />.
    /// </summary>
    public enum C1TabItemCloseOptions
    {
        /// <summary>
        /// Explicit values; None is 0, so an unset field means no close option.
        /// </summary>
        None = 0,
        InEachTab = 1,
        GlobalClose = 2
    }

    /// <summary>
    /// Specifies the shape of <see cref="C1TabItem" />.
    /// </summary>
    public enum C1TabItemShape
    {
        /// <summary>
        /// Rectangle is first, so it is the default shape for an unset value.
        /// </summary>
        Rectangle,
        Rounded,
        Sloped,
        Ribbon
    }
    #endregion
}
