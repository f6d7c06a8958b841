using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace C1.WPF.DataGrid
{
    internal static class WpfUtils
    {
#if UWP
        public static bool IsInPopup(this FrameworkElement element)
#else
        public static bool IsInPopup(this UIElement element)
#endif
        {
            if (element == null)
                return false;
            var child = (DependencyObject)element;
            while (true)
            {
                var parent = VisualTreeHelper.GetParent(child);
                if (parent == null)
                {
                    return (child as FrameworkElement)?.Parent is Popup;
                }
                child = parent;
            }
        }
    }
}
