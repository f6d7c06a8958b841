/*
 * Supplies designer metadata that attaches ToolboxBrowsableAttribute.No to four Office 2016 theme
 * types, so the Visual Studio WPF designer keeps them out of the toolbox. The getter builds a new
 * table on every read, so nothing is cached between calls.
 */
using C1.WPF.Theming.Office2016;
using Microsoft.Windows.Design;
using Microsoft.Windows.Design.Metadata;

namespace C1.WPF.VisualStudio.Design
{
    public class ProvideAttributeTable : IProvideAttributeTable
    {
        static ProvideAttributeTable()
        {
        }

        public AttributeTable AttributeTable
        {
            get
            {
                var builder = new AttributeTableBuilder();
                // Each call attaches the attribute to one type, so every further theme type to
                // hide needs its own call before CreateTable.
                builder.AddCustomAttributes(
                    typeof(C1ThemeOffice2016Base),
                    ToolboxBrowsableAttribute.No);
                builder.AddCustomAttributes(
                    typeof(C1ThemeOffice2016Colorful),
                    ToolboxBrowsableAttribute.No);
                builder.AddCustomAttributes(
                    typeof(C1ThemeOffice2016DarkGray),
                    ToolboxBrowsableAttribute.No);
                builder.AddCustomAttributes(
                    typeof(C1ThemeOffice2016White),
                    ToolboxBrowsableAttribute.No);
                return builder.CreateTable();
            }
        }
    }

}
