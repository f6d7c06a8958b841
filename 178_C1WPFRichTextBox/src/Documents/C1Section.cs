#if WINDOWS_UWP
namespace C1.Xaml.RichTextBox.Documents
#else
namespace C1.WPF.RichTextBox.Documents
#endif
{
#if WINDOWS_UWP
    using Windows.UI.Xaml.Markup;
#else
    using System.Windows.Markup;
#endif

    /// <summary>
    /// Represents a container for other <see cref="C1Block"/>.
    /// </summary>
#if WINDOWS_UWP
    [Windows.UI.Xaml.Markup.ContentProperty(Name = "Blocks")]
#else
    [ContentProperty("Blocks")]
#endif
    public class C1Section : C1Block
    {
        /// <summary>
        /// Gets the collection of block elements within section.
        /// </summary>
        public ProxyCollection<C1Block> Blocks
        {
            get
            {
                // Each get returns a fresh wrapper over Children. Never compare or cache the
                // returned instance.
                return new ProxyCollection<C1Block>(this.Children);
            }
        }

        /// <summary>
        /// When implemented in a derived class, determines whether an instance
        /// of a derived class can be added to an instance of a base class.
        /// </summary>
        /// <param name="type">Type of the child that may be added.</param>
        /// <returns>
        /// True if the type is a valid block child; otherwise false.
        /// </returns>
        public override bool IsValidChild(System.Type type)
        {
            // Children are validated against C1Block, so nested sections and paragraphs are both
            // allowed.
            return typeof(C1Block).IsValidChild(type);
        }

        /// <summary>
        /// Adds straight to Children without calling IsValidChild.
        /// </summary>
        internal void Add(C1Block block)
        {
            this.Children.Add(block);
        }

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the C1Section class.
        /// </summary>
        public C1Section()
        {
            
        }

        #endregion Constructor
    }
}
