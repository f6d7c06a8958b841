using System.ComponentModel;
using System.Security.Permissions;

using Microsoft.Windows.Design.Features;
using Microsoft.Windows.Design.PropertyEditing;
using C1.Xaml.TileView;

namespace C1.Xaml.TileView.Design
{
    /// <summary>
    /// Provides design time metadata for the <see cref="C1TileView"/> control.
    /// </summary>
    public class ProvideAttributeTable : ProvideAttributeTableBase
    {
        /// <summary>
        /// Registers the design time attributes of the tile view types.
        /// </summary>
        protected override void AttributeTableHook()
        {
            this.Main<C1TileView>(true);
            this.Part<C1TileViewItem>(true);
            // The designer's add-item list for Items offers only C1TileViewItem, so other element
            // types cannot be added there through the designer.
            this.AddCustomAttributes<C1TileView>(x => x.Items, new NewItemTypesAttribute(typeof(C1TileViewItem)));
            this.Part<C1TileViewPanel>(null);
            // Attaching the parent adapter as a feature lets the designer handle reparenting of
            // each C1TileViewItem.
            this.AddCustomAttributes<C1TileViewItem>(new FeatureAttribute(typeof(ItemParentAdapter<C1TileViewItem>)));
            // MaximizedItem is hidden from the property grid.
            this.AddCustomAttributes<C1TileView>(x => x.MaximizedItem, BrowsableAttribute.No);            
        }
    }
}
