/*
 * Row view that forwards child size queries to its parent view, or to the base class when it has
 * no parent, and lays out nothing itself.
 */
using Windows.Foundation;

namespace C1.Xaml.RichTextBox
{
    using C1.Xaml.RichTextBox.Documents;

    public class C1TableRowView : C1TextElementView
    {
        public C1TableRowView(C1RichTextViewManager viewManager, C1TextElement element)
            : base(viewManager, element)
        {
        }

        /// <summary>
        /// A cell's available size is therefore decided by the view above the row.
        /// </summary>
        internal override Size GetChildAvailableSize(C1TextElementView child, double height)
        {
            return this.Parent == null ? base.GetChildAvailableSize(child, height) : this.Parent.GetChildAvailableSize(child, height);
        }

        internal override Size GetChildContainerSize(C1TextElementView child, double height)
        {
            return this.Parent == null ? base.GetChildContainerSize(child, height) : this.Parent.GetChildContainerSize(child, height);
        }

        internal override void Layout(LayoutContext context)
        {
            // nothing, done within C1TableView
        }
    }
}
