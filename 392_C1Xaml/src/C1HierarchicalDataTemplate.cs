using System.ComponentModel;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Data;

namespace C1.Xaml
{
    /// <summary>
    /// Provides a <see cref="DataTemplate"/> capable of displaying child items
    /// from the underlying data.
    /// </summary>
    /// <remarks>
    /// Use this data template to provide information required to efficiently
    /// build and display complex data hierarchies.
    /// The set of properties in Microsoft
    /// Silverlight is much more limited than in Microsoft .NET Framework.  This
    /// data template includes stub properties for <see cref="ItemsSource"/> and
    /// <see cref="ItemTemplate"/>, but does nothing with them.
    /// </remarks>
    public class C1HierarchicalDataTemplate : DataTemplate
    {
        /// <summary>
        /// Both values are only stored. Nothing in this class reads them to produce child items.
        /// </summary>
        private Windows.UI.Xaml.Data.Binding _itemsSource;
        private DataTemplate _itemTemplate;

        /// <summary>
        /// Gets or sets the binding to the collection of child items.
        /// </summary>
        public Binding ItemsSource
        {
            get
            {
                return _itemsSource;
            }
            set
            {
                // The comparison is by reference, so assigning the same Binding instance again is
                // a no-op.
                if (_itemsSource != value)
                {
                    _itemsSource = value;
                }
            }
        }
        /// <summary>
        /// Gets or sets the template for child items.
        /// </summary>
        public DataTemplate ItemTemplate
        {
            get
            {
                return _itemTemplate;
            }
            set
            {
                // Reference comparison as well. The template is only stored here and is not
                // applied to any child items.
                if (_itemTemplate != value)
                {
                    _itemTemplate = value;
                }
            }
        }
        /// <summary>
        /// Gets or sets generic template for <see cref="ItemsSource"/> and <see cref="ItemTemplate"/>.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public DataTemplate Template { get; set; }
    }
}
