/*
 * Sets design-time attributes for C1OrgChart: ChildNodes is hidden from property browsing, and
 * Header is edited as plain text.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace C1.Xaml.OrgChart.Design
{
    public class ProvideAttributeTable : ProvideAttributeTableBase
    {
        protected override void AttributeTableHook()
        {
            Main("C1OrgChart", null);

            #region Own properties

            AddCustomAttributes("C1OrgChart", "ChildNodes", new Attribute[] { BrowsableAttribute.No });
            // StringConverter makes the property grid show and accept Header as an ordinary
            // string.
            AddCustomAttributes("C1OrgChart", "Header", new Attribute[] { new TypeConverterAttribute(typeof(StringConverter)) });
            #endregion
        }
    }
}
