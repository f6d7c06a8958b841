/*
 * Table row view that answers its children's size queries by passing them up to its parent view,
 * with the child unchanged, and that does nothing when laid out.
 */
using System.Windows;

using C1.WPF.RichTextBox.Documents;

namespace C1.WPF.RichTextBox
{
    /// <summary>
    /// Represents a table row view.
    /// </summary>
    public class C1TableRowView : C1TextElementView
    {
        /// <summary>
        /// Initialize a new instance of the C1TableRowView
        /// </summary>
        public C1TableRowView(C1RichTextViewManager viewManager, C1.WPF.RichTextBox.Documents.C1TextElement element)
            : base(viewManager, element)
        {
        }

        /// <summary>
        /// With no parent the base rule applies; otherwise the parent is asked about the row's
        /// child directly, so the row adds no sizing of its own.
        /// </summary>
        internal override Size GetChildAvailableSize(C1TextElementView child, double height)
        {
            if(Parent == null) {
                return base.GetChildAvailableSize(child, height);
            }

            return Parent.GetChildAvailableSize(child, height);
        }

        /// <summary>
        /// Delegates in the same way as the available-size query above.
        /// </summary>
        internal override Size GetChildContainerSize(C1TextElementView child, double height)
        {
            if (Parent == null) {
                return base.GetChildContainerSize(child, height);
            }

            return Parent.GetChildContainerSize(child, height);
        }

        internal override void Layout(LayoutContext context)
        {
        }
    }
}
