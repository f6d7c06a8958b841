/*
 * Registers design-time metadata for the rich text box from within the base class hook. It names
 * the main control and its parts, then marks properties of the editor, text ranges and text
 * elements so the designer does not serialize them.
 */
using C1.Xaml.RichTextBox.Documents;
using System.ComponentModel;
using System.Windows.Controls;

namespace C1.Xaml.RichTextBox.Design
{
	public class ProvideAttributeTable : ProvideAttributeTableBase
	{
		protected override void AttributeTableHook()
		{
			this.Main<C1RichTextBox>();
			Part<C1PagesPanel>();
			Part<C1RichTextPresenter>();
			Part<ScrollPresenter>();

			// Hidden keeps the designer from writing these range, HTML, selection and filter
			// values into generated markup or code.
			AddCustomAttributes<BeldaTor>(x => x.FragmentRange, DesignerSerializationVisibilityAttribute.Hidden);
			AddCustomAttributes<C1TextRange>(x => x.Fragment, DesignerSerializationVisibilityAttribute.Hidden);
			AddCustomAttributes<C1TextRange>(x => x.Html, DesignerSerializationVisibilityAttribute.Hidden);
			AddCustomAttributes<C1RichTextBox>(x => x.Selection, DesignerSerializationVisibilityAttribute.Hidden);

			AddCustomAttributes<C1RichTextBox>(x => x.HtmlFilter, DesignerSerializationVisibilityAttribute.Hidden);
			AddCustomAttributes<C1RichTextBox>(x => x.Painters, DesignerSerializationVisibilityAttribute.Hidden);

			AddCustomAttributes<C1TextElement>(x => x.Style, DesignerSerializationVisibilityAttribute.Hidden);

			// Painters gets a second attribute: Browsable(false) also hides it from the property
			// grid.
			AddCustomAttributes<C1RichTextBox>(x => x.Painters, System.ComponentModel.BrowsableAttribute.No);
		}
	}
}
