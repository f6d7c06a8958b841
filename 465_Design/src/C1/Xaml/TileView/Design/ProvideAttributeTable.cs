using Microsoft.VisualStudio.DesignTools.Extensibility;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;
using System.ComponentModel;
using System.Linq;
using System.Windows;

namespace C1.Xaml.TileView.Design
{
    /// <summary>
    /// Defines components of attribute table to return from its <see cref="ProvideAttributeTable.AttributeTable" />
    /// </summary>
    public class ProvideAttributeTable : ProvideAttributeTableBase
    {
        /// <summary>
        /// Fills attribute table
        /// </summary>
        protected override void AttributeTableHook()
        {
            // Registers C1TileView as the main control; the others become its parts.
            Main("C1TileView");
            Part("C1TileViewItem");
            // Restricts new entries in the Items collection to the C1TileViewItem type.
            AddCustomAttributes("C1TileView", "Items",
                new NewItemTypesAttribute("C1.Xaml.TileView.C1TileViewItem"));
            Part("C1TileViewPanel");

            // Hides MaximizedItem from the property grid so it is not edited at design time.
            AddCustomAttributes("C1TileView", "MaximizedItem", BrowsableAttribute.No);
        }
    }
}
