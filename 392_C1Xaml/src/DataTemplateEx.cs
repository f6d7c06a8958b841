/*
 * Lets callers build a template's content through CreateContent, which returns the root element
 * produced by LoadContent.
 */
using Windows.UI.Xaml;

namespace C1.Xaml
{
    #region DataTemplateEx
    internal static class DataTemplateEx
    {
        public static DependencyObject CreateContent(this DataTemplate dataTemplate)
        {
            return dataTemplate.LoadContent();
        }
    }
    #endregion
}
