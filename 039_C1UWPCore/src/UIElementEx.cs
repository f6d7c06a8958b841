// Joined from 392_C1Xaml's UIElementEx (C1.Xaml, another assembly's internal class): the members the core's
// C1.Core helpers call, and the GeneralTransform.Transform shim of 415_C1Xaml's Extensions.Store.cs.
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Media;

namespace C1.UWP.Core
{
    internal static class UIElementEx
    {
        internal static UIElement GetMainWindow()
        {
            // Returns null when the current window's content can't be read.
            try
            {
                return Window.Current.Content;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Ignores the element and returns the same window content as GetMainWindow.
        /// </summary>
        internal static UIElement C1GetRootVisual(this UIElement element)
        {
            return GetMainWindow();
        }

        internal static Point Transform(this GeneralTransform transform, Point point)
        {
            return transform.TransformPoint(point);
        }
    }
}
