/*
 * Provides an overridable SelectTemplate hook that returns null unless a subclass overrides it.
 */
using Windows.UI.Xaml;

namespace C1.Xaml.OrgChart
{
    public class DataTemplateSelector
    {
        public virtual DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            return null;
        }
    }
}
