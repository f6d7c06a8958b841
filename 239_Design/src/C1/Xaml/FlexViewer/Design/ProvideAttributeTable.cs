/*
 * Fills the design-time attribute table through base-class helpers: two viewer types go through
 * Main and six inner parts through NoBrowsable.
 */
using System.Windows;
using System.ComponentModel;
using Microsoft.Windows.Design.Metadata;

namespace C1.Xaml.FlexViewer.Design
{
    public class ProvideAttributeTable : ProvideAttributeTableBase
    {
        protected override void AttributeTableHook()
        {
            Main<C1FlexViewer>();
            Main<C1FlexViewerPane>();
            NoBrowsable<PagesFlipView>();
            NoBrowsable<PagesPresenter>();
            NoBrowsable<SearchToolBar>();
            NoBrowsable<SelectionGripper>();
            NoBrowsable<ToolMenu>();
            NoBrowsable<ViewHeader>();
            // BrowsableAttribute.No on ToolMenuItems normally keeps that property out of designer
            // property lists.
            AddCustomAttributes<C1FlexViewer>(x => x.ToolMenuItems, BrowsableAttribute.No);
        }
    }
}
