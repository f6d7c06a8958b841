/*
 * Exposes the rendered layout size of the current window's root content.
 */
using Windows.Foundation;
using Windows.UI.Popups;
using Windows.UI.Xaml;
using static System.FormattableString;
namespace C1.Xaml
{
    internal static class DomUtil
    {
        public static Size SilverlightSize { get { return Window.Current.Content.RenderSize; } }
    }
}
