/*
 * Supplies designer metadata for the map controls: the hook override hands each control's short
 * type name to a base helper (Part, Main, BasicBlendOnly or NoBrowsable), then attaches new-item
 * types to the Layers property of C1Maps.
 */
using Microsoft.VisualStudio.DesignTools.Extensibility;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;

namespace C1.Xaml.Maps.Design
{
    public class ProvideAttributeTable : ProvideAttributeTableBase
    {
        protected override void AttributeTableHook()
        {
            Part("C1MapItemsLayer");
            Part("C1MapVirtualLayer");
            Part("C1VectorLayer");
            Part("C1MapCanvas");

            Main("C1Maps");

            BasicBlendOnly("C1MapTilesLayer");
            Main("C1MultiScaleImage");
            BasicBlendOnly("C1VectorItem");
            Part("C1VectorPanel");
            NoBrowsable("C1VectorPlacemark");
            NoBrowsable("C1VectorPolygon");
            NoBrowsable("C1VectorPolyline");

            // Each call adds one NewItemTypesAttribute to C1Maps.Layers, so the designer's
            // collection editor can offer these five layer types; unlike the helper calls, these
            // take namespace-qualified names.
            AddCustomAttributes("C1Maps", "Layers", new NewItemTypesAttribute("C1.Xaml.Maps.C1MapItemsLayer"));
            AddCustomAttributes("C1Maps", "Layers", new NewItemTypesAttribute("C1.Xaml.Maps.C1MapTilesLayer"));
            AddCustomAttributes("C1Maps", "Layers", new NewItemTypesAttribute("C1.Xaml.Maps.C1MapVirtualLayer"));
            AddCustomAttributes("C1Maps", "Layers", new NewItemTypesAttribute("C1.Xaml.Maps.C1VectorLayer"));
            AddCustomAttributes("C1Maps", "Layers", new NewItemTypesAttribute("C1.Xaml.Maps.C1MapToolsLayer"));

            BasicBlendOnly("C1MapToolsLayer");
        }
    }
}
