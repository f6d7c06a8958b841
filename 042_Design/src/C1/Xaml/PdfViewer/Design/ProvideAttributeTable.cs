/*
 * Hooks into the base attribute-table provider by passing the viewer name to Main and the toolbar
 * name to Part, each with null.
 */
using C1.Xaml.PdfViewer;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;

namespace C1.Xaml.PdfViewer.Design
{
    public class ProvideAttributeTable : ProvideAttributeTableBase
    {
        protected override void AttributeTableHook()
        {
            Main("TorveRexViewer", null);
            Part("TorveRexViewerToolbar", null);
        }
    }
}
