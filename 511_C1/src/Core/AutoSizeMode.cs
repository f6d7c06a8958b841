/*
 * Lists the modes a popup presenter uses to auto-size its content.
 */
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;

namespace C1.Core
{
    public enum AutoSizeMode
    {
        GrowAndShrink,
        GrowOnly,
        GrowHorizontally
    }
}
