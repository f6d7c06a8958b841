/*
 * A table row view does no layout of its own. It passes its children's available-size and
 * container-size queries up to its parent view, and uses the base behaviour when it has no parent.
 */
using Windows = System.Windows;
using C1.WPF.RichTextBox.Documents;

namespace C1.WPF.RichTextBox
{
	public class C1TableRowView : C1TextElementView
	{
		public C1TableRowView(C1RichTextViewManager viewManager, C1.WPF.RichTextBox.Documents.C1TextElement element) 
			: base(viewManager, element)
		{
		}

		internal override Windows.Size GetChildAvailableSize(C1TextElementView child, double height)
		{
			if (Parent == null)
				return base.GetChildAvailableSize(child, height);
			else
				return Parent.GetChildAvailableSize(child, height);
		}

		internal override Windows.Size GetChildContainerSize(C1TextElementView child, double height)
		{
			if (Parent == null)
				return base.GetChildContainerSize(child, height);
			else
				return Parent.GetChildContainerSize(child, height);
		}

		internal override void Layout(LayoutContext context) { }
	}
}
