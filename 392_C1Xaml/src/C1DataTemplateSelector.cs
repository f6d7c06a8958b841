using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;

namespace C1.Xaml
{
    /// <summary>
    /// Provides template selection based on the item's content.
    /// </summary>
    public class C1DataTemplateSelector: DataTemplateSelector
    {
        /// <summary>
        /// Gets or sets resource dictionary
        /// </summary>
        public virtual ResourceDictionary Resources { get; set; }
    }
}
