/*
 * Supplies design-time metadata for the rich text box by overriding a hook of
 * ProvideAttributeTableBase: it calls Main and Part for the control types, then attaches
 * attributes to chosen properties, picked by lambda expressions, so that a designer neither
 * serializes them nor, for Painters, lists them.
 */
using System.ComponentModel;
using System.Linq.Expressions;
using Microsoft.Windows.Design.Metadata;
using C1.Xaml.RichTextBox.Documents;
using C1.Xaml.RichTextBox;

namespace C1.Xaml.RichTextBox.Design
{
    /// <summary>
    /// Overrides <see cref="ProvideAttributeTableBase" /> to provide customized virtual metadata for the C1 RichTextBox.
    /// </summary>
    public class ProvideAttributeTable : ProvideAttributeTableBase
    {
        protected override void AttributeTableHook()
        {
            Main<C1RichTextBox>();
            Part<C1PagesPanel>();
            Part<C1RichTextPresenter>();
            Part<ScrollPresenter>();

            // Each property in this group gets DesignerSerializationVisibility Hidden, so a
            // designer writes no value for it into markup or code.
            AddCustomAttributes<Documents.BeldaTor>(x => x.FragmentRange,
                DesignerSerializationVisibilityAttribute.Hidden);
            AddCustomAttributes<C1TextRange>(x => x.Fragment, DesignerSerializationVisibilityAttribute.Hidden);
            AddCustomAttributes<C1TextRange>(x => x.Html, DesignerSerializationVisibilityAttribute.Hidden);
            AddCustomAttributes<C1RichTextBox>(x => x.Selection, DesignerSerializationVisibilityAttribute.Hidden);
            AddCustomAttributes<C1RichTextBox>(x => x.HtmlFilter, DesignerSerializationVisibilityAttribute.Hidden);
            AddCustomAttributes<C1RichTextBox>(x => x.Painters, DesignerSerializationVisibilityAttribute.Hidden);
            AddCustomAttributes<C1TextElement>(x => x.Style, DesignerSerializationVisibilityAttribute.Hidden);

            // Serialization for Painters is already hidden above; BrowsableAttribute.No also keeps
            // it out of the property browser.
            AddCustomAttributes<C1RichTextBox>(x => x.Painters, BrowsableAttribute.No);

        }
    }
}
