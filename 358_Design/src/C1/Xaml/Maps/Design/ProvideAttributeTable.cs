using System.Runtime.CompilerServices;
using Microsoft.Windows.Design.Policy;
using Microsoft.Windows.Design.Features;
using Microsoft.Windows.Design.PropertyEditing;
using Microsoft.Windows.Design.Metadata;


namespace C1.Xaml.Maps.Design
{
    /// <summary>
    /// The AttributeTableBuilder is the primary unit of metadata registration.
    /// Metadata is programmatically assigned to each type that should have the
    /// new design-time metadata from the builder's build function.
    /// </summary>
    public class ProvideAttributeTable : ProvideAttributeTableBase
    {
        /// <summary>
        /// Called by the base class AttributeTableBuilder, when VS needs metadata.
        /// </summary>
        protected override void AttributeTableHook()
        {
            // Helper layer and panel types are registered as parts, while C1Maps is the one type
            // registered as the main control shown to the designer.
            Part<C1MapItemsLayer>();
            Part<C1MapVirtualLayer>();
            Part<C1VectorLayer>();
            Part<C1MapCanvas>();
            Main<C1Maps>();
            BasicBlendOnly<C1MapTilesLayer>();
            Part<C1MultiScaleImage>();
            BasicBlendOnly<C1VectorItem>();
            Part<C1VectorPanel>();
            // These three vector shapes are registered as not browsable.
            NoBrowsable<C1VectorPlacemark>();
            NoBrowsable<C1VectorPolygon>();
            NoBrowsable<C1VectorPolyline>();

            // One NewItemTypesAttribute is added per layer type on Layers, so the designer offers
            // all four layer kinds when adding items.
            AddCustomAttributes<C1Maps>(map => map.Layers, new NewItemTypesAttribute(typeof(C1MapItemsLayer)));
            AddCustomAttributes<C1Maps>(map => map.Layers, new NewItemTypesAttribute(typeof(C1MapTilesLayer)));
            AddCustomAttributes<C1Maps>(map => map.Layers, new NewItemTypesAttribute(typeof(C1MapVirtualLayer)));
            AddCustomAttributes<C1Maps>(map => map.Layers, new NewItemTypesAttribute(typeof(C1VectorLayer)));
        }
    }
}
