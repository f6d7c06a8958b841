/*
 * Supplies design-time attributes for C1OrgChart, hiding its ChildNodes property from property
 * browsing.
 */
using all = System.ComponentModel;
namespace C1.Xaml.OrgChart.Design
{
  public class ProvideAttributeTable : ProvideAttributeTableBase
  {
    protected override void AttributeTableHook()
    {
      Main<C1OrgChart>();
      AddCustomAttributes<C1OrgChart>(x => x.ChildNodes, all::BrowsableAttribute.No);
    }
  }
}
