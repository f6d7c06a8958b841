// Written from its callers (the presenter, the image attachment's template, the plain text box's template): the
// platform helpers the rich text box calls as C1.Xaml.PlatformIndependent. C1.UWP's copy (392_C1Xaml) is internal to
// that assembly and lacks C1LoadXaml, which stands in no UWP part (WPF's 185_C1 holds it over WPF's XamlReader); its
// IsInVisualTree and IsInDesignMode are repeated here as they are there.
using Windows.ApplicationModel;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Markup;
using Windows.UI.Xaml.Media;

namespace C1.Xaml
{
    internal static class PlatformIndependent
    {
        /// <summary>Whether the element's topmost ancestor is the window's content, i.e. the element is shown.</summary>
        internal static bool IsInVisualTree(this FrameworkElement elem)
        {
            var current = elem;
            FrameworkElement next;
            while ((next = (current.Parent ?? VisualTreeHelper.GetParent(current)) as FrameworkElement) != null)
            {
                current = next;
            }
            return current == UIElementEx.GetMainWindow();
        }

        internal static bool IsInDesignMode(DependencyObject obj)
        {
            return DesignMode.DesignModeEnabled;
        }

        /// <summary>Loads a piece of XAML (a template) as an object of type <typeparamref name="T"/>.</summary>
        internal static T C1LoadXaml<T>(string strXaml) where T : class
        {
            return XamlReader.Load(strXaml) as T;
        }
    }
}
