/*
 * Supplies the C1GridView smart-tag panel: one localized Property Builder item in the Action
 * category, followed by the base items. Choosing it opens the designer's property builder dialog
 * on its first panel, index 0.
 */
using System.ComponentModel.Design;
using System.Web.UI.Design;
using C1.Web.UI.Design.Localization;

namespace C1.Web.UI.Design
{
    public class C1GridViewActionList : BaseDesignerActionList
    {
        public C1GridViewActionList(C1GridViewDesigner designer)
            : base(designer)
        {}

        public override DesignerActionItemCollection GetSortedActionItems()
        {
            DesignerActionItemCollection col = new DesignerActionItemCollection();
            col.Add(new DesignerActionMethodItem(this, "PropertyBuilder", C1Localizer.GetString("C1GridView.SmartTag.PropertyBuilder"), "Action", C1Localizer.GetString("C1GridView.SmartTag.PropertyBuilderDescription")));

            AddBaseSortedActionItems(col);

            return col;
        }

        public void PropertyBuilder()
        {
            ((C1GridViewDesigner)Designer).PropertyBuilder(0);
        }
    }
}
