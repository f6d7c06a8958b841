using System.Linq;
using C1.Xaml.RichTextBox.Documents;
using Windows.Foundation;

namespace C1.Xaml.RichTextBox
{
	/// <summary>
	/// Represents a view for <see cref="C1TableRow"/>.
	/// </summary>
	/// <remarks>View elements are created when a <see cref="C1TextDocument.Text"/> property is assigned or the text is loaded from the stream.</remarks>
	public class C1TableRowView : C1TextElementView
	{
        /// <summary>
        /// Initializes a new instance of the <see cref="C1TableRowView"/> class.
        /// </summary>
        /// <param name="viewManager">The view manager that manages the view.</param>
        /// <param name="element">A text element corresponding to the view.</param>
        public C1TableRowView(C1RichTextViewManager viewManager, C1TextElement element)
            : base(viewManager, element)
        {
        }
        
        /// <summary>
        /// Rows have no sizing of their own. Available and container sizes come from the parent
        /// table, or from the base view when there is no parent.
        /// </summary>
        internal override Size GetChildAvailableSize(C1TextElementView child, double height)
        {
            if (Parent == null)                
                return base.GetChildAvailableSize(child, height);
            return Parent.GetChildAvailableSize(child, height);
        }

        internal override Size GetChildContainerSize(C1TextElementView child, double height)
        {
            if (Parent == null)
                return base.GetChildContainerSize(child, height);
            return Parent.GetChildContainerSize(child, height);
        }

        /// <summary>
        /// Left empty; the row does not lay itself out here.
        /// </summary>
        internal override void Layout(LayoutContext context)
		{
		}
	}	
}
