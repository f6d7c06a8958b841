#if WINDOWS_UWP
using Windows.UI.Xaml.Markup;
#else
using System.Windows.Markup;
#endif

#if WINDOWS_UWP
namespace C1.Xaml.RichTextBox.Documents
#else
namespace C1.WPF.RichTextBox.Documents
#endif
{
    /// <summary>
    /// Groups <see cref="C1TableRow"/> elements to apply common properties.
    /// </summary>
#if WINDOWS_UWP
    [Windows.UI.Xaml.Markup.ContentProperty(Name = "Rows")]
#else
    [ContentProperty("Rows")]
#endif
    public class C1TableRowGroup : C1Block
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C1TableRowGroup"/> class.
        /// </summary>
        public C1TableRowGroup()
        {
            // New row groups start vertically centred, set through InternalSetValue rather than as
            // a user-set value.
            InternalSetValue(C1TextElement.VerticalAlignmentProperty, C1VerticalAlignment.Middle);
        }

        /// <summary>
        /// Gets the collection of <see cref="C1TableRow"/> elements that are hosted in this <see cref="C1TableRowGroup"/>.
        /// </summary>
        public ProxyCollection<C1TableRow> Rows
        {
            // A fresh wrapper over Children is returned on each access, so adding through Rows
            // changes this group's children directly.
            get { return new ProxyCollection<C1TableRow>(Children); }
        }

        /// <summary>
        /// Checks whether a child document element is allowed to be added to this document container.
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public override bool IsValidChild(System.Type type)
        {
            // Cells are accepted here as well as rows, so a group may hold either kind of child.
            return typeof(C1TableRow).IsValidChild(type) || typeof(C1TableCell).IsValidChild(type);
        }

        internal void Add(C1TableRow row)
        {
            Children.Add(row);
        }
    }
}
