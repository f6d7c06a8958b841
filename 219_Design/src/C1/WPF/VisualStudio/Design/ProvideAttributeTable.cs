/*
 * Builds design-time metadata that keeps ten ribbon theme types out of the Visual Studio WPF
 * designer toolbox. The designer reads the AttributeTable property. Each read creates a fresh
 * builder, attaches ToolboxBrowsableAttribute.No to every listed type, and returns the finished
 * table, so no state is kept between calls.
 */
using System;
using Microsoft.Windows.Design;
using Microsoft.Windows.Design.Metadata;
using C1.WPF.Theming.Ribbon;

namespace C1.WPF.VisualStudio.Design
{
    public class ProvideAttributeTable : IProvideAttributeTable
    {
        public AttributeTable AttributeTable
        {
            get
            {
                // A new builder on every get means repeated reads produce independent tables
                // instead of sharing one instance.
                AttributeTableBuilder builder = new AttributeTableBuilder();
                // Types not listed here keep their default toolbox visibility.
                builder.AddCustomAttributes(typeof(C1ThemeRibbonBase), new Attribute[] { ToolboxBrowsableAttribute.No });
                builder.AddCustomAttributes(typeof(C1ThemeRibbonCosmopolitan), new Attribute[] { ToolboxBrowsableAttribute.No });
                builder.AddCustomAttributes(typeof(C1ThemeRibbonCosmopolitanDark), new Attribute[] { ToolboxBrowsableAttribute.No });
                builder.AddCustomAttributes(typeof(C1ThemeRibbonOffice2013DarkGray), new Attribute[] { ToolboxBrowsableAttribute.No });
                builder.AddCustomAttributes(typeof(C1ThemeRibbonOffice2013LightGray), new Attribute[] { ToolboxBrowsableAttribute.No });
                builder.AddCustomAttributes(typeof(C1ThemeRibbonOffice2013White), new Attribute[] { ToolboxBrowsableAttribute.No });
                builder.AddCustomAttributes(typeof(C1ThemeRibbonOffice2016Black), new Attribute[] { ToolboxBrowsableAttribute.No });
                builder.AddCustomAttributes(typeof(C1ThemeRibbonOffice2016Colorful), new Attribute[] { ToolboxBrowsableAttribute.No });
                builder.AddCustomAttributes(typeof(C1ThemeRibbonOffice2016DarkGray), new Attribute[] { ToolboxBrowsableAttribute.No });
                builder.AddCustomAttributes(typeof(C1ThemeRibbonOffice2016White), new Attribute[] { ToolboxBrowsableAttribute.No });
                // CreateTable turns the accumulated registrations into the table handed to the
                // designer.
                return builder.CreateTable();
            }
        }
    }
}
