/*
 * Registers design-time attributes for C1OrgChart by overriding the base class's attribute-table
 * hook.
 */
using C1.Xaml.OrgChart;
using System.ComponentModel;
using System.Linq.Expressions;

namespace C1.Xaml.OrgChart.Design
{
    public class ProvideAttributeTable : global::ProvideAttributeTableBase
    {
        protected override void AttributeTableHook()
        {
            Main<C1OrgChart>();
            // Tags ChildNodes with BrowsableAttribute.No so property browsers hide it.
            AddCustomAttributes<C1OrgChart>((x) => x.ChildNodes, BrowsableAttribute.No);
        }
    }
}
