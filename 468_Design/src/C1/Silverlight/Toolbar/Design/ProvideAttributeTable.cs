/*
 * Registers design-time metadata for the toolbar controls. The hook hides several base and helper
 * types, marks types for the add-item dialog, and limits which item types each collection editor
 * offers. It also attaches designer features to the tab control and its tab items.
 * TabParentAdapter supplies the tab control's current selection to the generic items-control
 * parent adapter it derives from.
 */
using System.Linq.Expressions;
using Microsoft.Windows.Design.Features;
using C1.Silverlight.Toolbar;
using C1.Silverlight;
using Microsoft.Windows.Design.PropertyEditing;

namespace C1.Silverlight.Toolbar.Design
{
    /// <summary>
    /// Represents an storage of dynamic data about design-time metatdata objects implicitly associated with managed types.
    /// </summary>
    public class ProvideAttributeTable : ProvideAttributeTableBase
    {
        /// <summary>
        /// Called to build up the table as it is requested.
        /// </summary>
        protected override void AttributeTableHook()
        {
            // hide influnce types
            NoBrowsable<C1ToolbarStripItem>();
            NoBrowsable<C1ToolbarGroupPanel>();
            NoBrowsable<C1ToolbarPanel>();
            NoBrowsable<C1ToolbarBase>();
            NoBrowsable<C1ToolbarTabControl>();
            NoBrowsable<C1ToolbarTabItem>();

            // Define the type for add item dialog.
			Main<C1Toolbar>();
			Part<C1ToolbarGroup>();
            Main<C1ToolbarStrip>();
            Main<C1ToolbarButton>();
            Main<C1ToolbarDropDown>();
			Main<C1ToolbarToggleButton>();

            // The toolbar's ToolbarItems collection editor offers only C1ToolbarGroup as a new
            // item type.
            AddCustomAttributes<C1Toolbar>(x => x.ToolbarItems, new NewItemTypesAttribute(typeof(C1ToolbarGroup)));
            // Groups and strips offer the same four button types for their Items collections.
            AddCustomAttributes<C1ToolbarGroup>(x => x.Items, new NewItemTypesAttribute(typeof(C1ToolbarButton), typeof(C1ToolbarToggleButton), typeof(C1ToolbarDropDown), typeof(C1ToolbarSplitButton)));
            AddCustomAttributes<C1ToolbarStrip>(x => x.Items, new NewItemTypesAttribute(typeof(C1ToolbarButton), typeof(C1ToolbarToggleButton), typeof(C1ToolbarDropDown), typeof(C1ToolbarSplitButton)));
            // Overflow items are menu entries, so only C1MenuItem is offered here.
            AddCustomAttributes<C1ToolbarStrip>(x => x.OverflowMenuItems, new NewItemTypesAttribute(typeof(C1MenuItem)));

            // FeatureAttribute binds the adapter to the tab control, so the designer goes through
            // TabParentAdapter when placing items in it.
            AddCustomAttributes<C1ToolbarTabControl>(new FeatureAttribute(typeof(TabParentAdapter)));
            AddCustomAttributes<C1ToolbarTabItem>(new FeatureAttribute(typeof(ItemParentAdapter<C1ToolbarTabItem>)));
            AddCustomAttributes<C1ToolbarTabItem>(new FeatureAttribute(typeof(TabItemPrimarySelectionTaskProvider)));
        }
    }

    internal class TabParentAdapter : ProvideAttributeTableBase.ItemsControlParentAdapter<C1ToolbarTabControl, C1ToolbarTabItem>
    {
        /// <summary>
        /// Returns the control's SelectedItem unchanged, which the base adapter uses as the
        /// selected item.
        /// </summary>
        protected override object FindSelectedItem(C1ToolbarTabControl itemControl)
        {
            return itemControl.SelectedItem;
        }
    }
}
