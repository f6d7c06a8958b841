#if WINDOWS_UWP
namespace C1.Xaml.RichTextBox.Documents
#else
namespace C1.WPF.RichTextBox.Documents
#endif
{
#if WINDOWS_UWP
    using Windows.UI.Xaml;
    using Windows.UI.Xaml.Markup;
#else
    using System.Windows;
    using System.Windows.Markup;
#endif

    /// <summary>
    /// Represents a paragraph element.
    /// </summary>
#if WINDOWS_UWP
    [Windows.UI.Xaml.Markup.ContentProperty(Name = "Inlines")]
#else
    [ContentProperty("Inlines")]
#endif
    public class C1Paragraph : C1Block
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="C1Paragraph"/> class.
        /// </summary>
        public C1Paragraph()
        {
            // force C1Paragraph to have default margin
            InternalSetValue(C1Paragraph.MarginProperty, new Thickness(0, 0, 0, 10));
            // The default bottom margin of 10 is not counted as a user-set margin, so code reading
            // HasSetMargin sees it as unset.
            HasSetMargin = false;
        }

        #endregion Constructor

        #region Properties

        /// <summary>
        /// Gets the collection of inline elements within paragraph.
        /// </summary>
        public ProxyCollection<C1Inline> Inlines
        {
            get
            {
                // A new wrapper over Children is built on every get, so two reads never return the
                // same instance. Add and remove through it, and don't cache it.
                return new ProxyCollection<C1Inline>(this.Children);
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// When implemented in a derived class, determines whether an instance
        /// of a derived class can be added to an instance of a base class.
        /// </summary>
        /// <param name="type">Type of the child that may be added.</param>
        /// <returns>
        /// True if the type is a valid inline child; otherwise false.
        /// </returns>
        public override bool IsValidChild(System.Type type)
        {
            // The check runs against C1Inline, not this paragraph's own type, so any inline type
            // is accepted as a child.
            return typeof(C1Inline).IsValidChild(type);
        }
        internal void Add(C1Inline inline)
        {
            this.Children.Add(inline);
        }

        #endregion Methods
    }
}
