using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;

namespace C1.Xaml
{
    /// <summary>
    /// Provides styles based on the item's content.
    /// </summary>
    public class C1StyleSelector : StyleSelector
    {
        /// <summary>
        /// A collection of Styles the StyleSelector can use for looking up resources.
        /// </summary>
        public virtual ResourceDictionary Resources { get; set; }
    }
}
