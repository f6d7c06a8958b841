using Windows.UI.Xaml;

namespace C1.Xaml.OrgChart
{
    /// <summary>
    /// Allows to provide custom logic for choosing the proper
    /// <see cref="DataTemplate"/> for every chart node before
    /// its' rendering.
    /// </summary>
    public class DataTemplateSelector
    {
        /// <summary>
        /// DataTemplate selection logic invocation.
        /// </summary>
        /// <param name="item">The node which will be rendered with the DataTemplate.</param>
        /// <param name="container">The container element of the node.</param>
        /// <returns> Selected DataTemplate</returns>
        public virtual DataTemplate SelectTemplate(object item, DependencyObject container) => null;
    }
}
