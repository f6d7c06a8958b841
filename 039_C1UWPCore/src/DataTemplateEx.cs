/*
 * Wraps DataTemplate.LoadContent, so each call builds a new content tree from the template.
 */
using Windows.UI.Xaml;

namespace C1.UWP.Core
{
    internal static class DataTemplateEx
    {
        public static DependencyObject CreateContent(this DataTemplate dataTemplate)
        {
            return dataTemplate.LoadContent();
        }
    }
}
