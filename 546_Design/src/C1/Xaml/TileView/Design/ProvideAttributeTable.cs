/*
 * Supplies design-time metadata for the tile view control through the base class hook: it passes
 * the control to Main and its item and panel types to Part, then attaches designer attributes.
 */
using System.ComponentModel;
using System.Windows;
using Microsoft.Windows.Design.Features;
using Microsoft.Windows.Design.Metadata;
using Microsoft.Windows.Design.PropertyEditing;
using Microsoft.Windows.Design.Model;
using C1.Design;


namespace C1.Xaml.TileView.Design
{
	public class ProvideAttributeTable : ProvideAttributeTableBase
	{
		protected override void AttributeTableHook()
		{
			Main<C1TileView>(true);
			Part<C1TileViewItem>(true);
			// The Items collection editor offers C1TileViewItem as the type for new entries.
			AddCustomAttributes<C1TileView>(x => x.Items, new NewItemTypesAttribute(typeof(C1TileViewItem)));
			Part<C1TileViewPanel>(true);
			AddCustomAttributes<C1TileViewItem>(new FeatureAttribute(typeof(ItemParentAdapter<C1TileViewItem>)));
			// BrowsableAttribute.No keeps MaximizedItem out of the designer's property browser.
			AddCustomAttributes<C1TileView>(x => x.MaximizedItem, BrowsableAttribute.No);
		}
	}
}
