/*
 * Supplies design-time metadata for the FlexViewer controls by overriding the base provider's hook
 * and making a series of calls to the base helpers with control and part names as strings.
 */
using Microsoft.VisualStudio.DesignTools.Extensibility;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;
using System.ComponentModel;

namespace C1.Xaml.FlexViewer.Design
{
    public class ProvideAttributeTable : ProvideAttributeTableBase
    {
        protected override void AttributeTableHook()
        {
            Main("C1FlexViewer");

            Main("C1FlexViewerPane");

            NoBrowsable("PagesFlipView");
            NoBrowsable("PagesPresenter");
            NoBrowsable("SearchToolBar");
            NoBrowsable("SelectionGripper");
            NoBrowsable("ToolMenu");
            NoBrowsable("ViewHeader");

            // Passes BrowsableAttribute.No for the ToolMenuItems member of C1FlexViewer, so
            // property browsers that honor that attribute keep it hidden.
            AddCustomAttributes("C1FlexViewer", "ToolMenuItems", BrowsableAttribute.No);
        }
    }
}
