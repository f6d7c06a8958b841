/*
 * Supplies design-time metadata that hides the Office 2016 black theme type from the toolbox,
 * building a new table on each read of the property.
 */
using System;
using Microsoft.Windows.Design;
using Microsoft.Windows.Design.Metadata;
using C1.WPF.Theming.Office2016;

namespace C1.WPF.VisualStudio.Design
{
    /// <summary>
    /// AttributeTable provider class.
    /// </summary>
    public class ProvideAttributeTable : IProvideAttributeTable
    {
        static ProvideAttributeTable()
        {
        }

        /// <summary>
        /// C1 Metadata Attribute table.
        /// </summary>
        public AttributeTable AttributeTable
        {
            get
            {
                AttributeTableBuilder builder = new AttributeTableBuilder();
                // Only this one type gets an entry, and ToolboxBrowsableAttribute.No is what keeps
                // it out of the toolbox.
                builder.AddCustomAttributes(typeof(C1ThemeOffice2016Black), ToolboxBrowsableAttribute.No);
                return builder.CreateTable();
            }
        }
    }
}
