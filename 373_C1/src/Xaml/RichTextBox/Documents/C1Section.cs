// Taken across from the WPF copy (178_C1WPFRichTextBox/src/Documents/C1Section.cs): no UWP part holds this class. The namespace and the WPF usings were
// changed to UWP's (Windows.UI.Xaml), the [ContentProperty] attribute to UWP's form (Name = ...).
namespace C1.Xaml.RichTextBox.Documents
{
    using Windows.UI.Xaml.Markup;

    /// <summary>
    /// Represents a container for other <see cref="C1Block"/>.
    /// </summary>
    [Windows.UI.Xaml.Markup.ContentProperty(Name = "Blocks")]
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
