/*
 * Overrides the base class's attribute-table hook so that it calls the generic Main with C1Image
 * as its type argument.
 */
using Microsoft.Windows.Design.Metadata;
using System.Security.Permissions;
using C1.Xaml.Imaging;
using C1.Xaml.Imaging.Design;

namespace C1.Xaml.Imaging.Design
{
    public class ProvideAttributeTable : ProvideAttributeTableBase
    {
        protected override void AttributeTableHook()
        {
            Main<C1Image>();
        }
    }
}
