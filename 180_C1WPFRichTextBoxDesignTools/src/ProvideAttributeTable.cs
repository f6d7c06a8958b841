/*
 * Registers design-time metadata for the rich text box types by overriding the base class hook,
 * whose Builder takes each attribute keyed by a type name and, where given, a property name. It
 * keeps several properties out of serialized markup and hides Painters from the property grid. It
 * attaches the default-value initializer and the suggested-action provider as designer features,
 * and links the control to a documentation page.
 */
using System.ComponentModel;
using Microsoft.VisualStudio.DesignTools.Extensibility;
using Microsoft.VisualStudio.DesignTools.Extensibility.Features;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;

namespace C1.WPF.RichTextBox.DesignTools
{
	public class ProvideAttributeTable : C1.WPF.Core.DesignTools.ProvideAttributeTableBase
	{
		protected override void AttributeTableHook()
		{

            // Hide
            Builder.AddCustomAttributes("C1.WPF.RichTextBox.Documents.BeldaTor", "FragmentRange", DesignerSerializationVisibilityAttribute.Hidden);
            // Type and property names are plain strings, so the compiler cannot check them against
            // the runtime assembly and a rename there goes unnoticed here.
            Builder.AddCustomAttributes("C1.WPF.RichTextBox.Documents.C1TextRange", "Fragment", DesignerSerializationVisibilityAttribute.Hidden);
            Builder.AddCustomAttributes("C1.WPF.RichTextBox.Documents.C1TextRange", "Html", DesignerSerializationVisibilityAttribute.Hidden);
            Builder.AddCustomAttributes("C1.WPF.RichTextBox.Documents.C1TextElement", "Style", DesignerSerializationVisibilityAttribute.Hidden);
            Builder.AddCustomAttributes("C1.WPF.RichTextBox.C1RichTextBox", "Selection", DesignerSerializationVisibilityAttribute.Hidden);
            Builder.AddCustomAttributes("C1.WPF.RichTextBox.C1RichTextBox", "HtmlFilter", DesignerSerializationVisibilityAttribute.Hidden);
            Builder.AddCustomAttributes("C1.WPF.RichTextBox.C1RichTextBox", "Painters", DesignerSerializationVisibilityAttribute.Hidden);

			Builder.AddCustomAttributes("C1.WPF.RichTextBox.C1RichTextBox", new FeatureAttribute(typeof(RichTextBoxItemInitializer)));
            // Painters gets both attributes: Hidden keeps it out of serialized markup, and
            // Browsable(false) also removes it from the property grid.
            Builder.AddCustomAttributes("C1.WPF.RichTextBox.C1RichTextBox", "Painters", BrowsableAttribute.No);
			Builder.AddCustomAttributes("C1.WPF.RichTextBox.C1RichTextBox", new FeatureAttribute(typeof(RichTextBoxSuggestedActionProvider)));
            Builder.AddCustomAttributes("C1.WPF.RichTextBox.C1RichTextBox", new DocumentationAttribute("https://docs.example/wpf/online-richtextbox/overview.html"));
		}
	}
}
