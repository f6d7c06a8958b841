/*
 * Overrides a base-class hook to register design-time attributes for the expression editor types,
 * passing BrowsableAttribute(false) for two properties.
 */
using System.ComponentModel;

namespace C1.Xaml.ExpressionEditor.Design
{
    public class ProvideAttributeTable : ProvideAttributeTableBase
    {
        protected override void AttributeTableHook()
        {

            Main<C1ExpressionEditor>();
            Main<C1ExpressionEditorPanel>();

            NoBrowsable<C1ExpressionRichTextBox>();
            // BrowsableAttribute(false) is the standard marker that hides a property from a
            // designer's property grid.
            AddCustomAttributes<C1ExpressionEditorPanel>(x => x.Categories, new BrowsableAttribute(false));
            AddCustomAttributes<ExpressionItemCategory>(x => x.Items, new BrowsableAttribute(false));
        }
    }
}
