/*
 * Registers design-time metadata for the map control types by overriding the base table's hook,
 * calling its generic helpers for each type and attaching new-item types to the Layers property of
 * C1Maps.
 */
using C1.Xaml.Maps;
using Microsoft.Windows.Design.PropertyEditing;
using System;
using System.Linq.Expressions;
using System.Windows;

namespace C1.Xaml.Maps.Design
{
    /// <summary>
    /// Defines class ProvideAttributeTable
    /// </summary>
    public class ProvideAttributeTable : ProvideAttributeTableBase
    {
        protected override void AttributeTableHook()
        {
            // Part objects
            Part<C1MapItemsLayer>();
            Part<C1MapVirtualLayer>();
            Part<C1VectorLayer>();
            Part<C1MapCanvas>();
            Part<C1MultiScaleImage>();
            Part<C1VectorPanel>();

            // Non-shown objects
            NoBrowsable<C1VectorPlacemark>();
            NoBrowsable<C1VectorPolygon>();
            NoBrowsable<C1VectorPolyline>();

            Main<C1Maps>();

            // The expression names the Layers property once, so each attribute below targets the
            // same member; the four NewItemTypesAttribute calls let a designer's collection editor
            // offer four layer types.
            Expression<Func<C1Maps, object>> layers = x => x.Layers;
            AddCustomAttributes(layers, new NewItemTypesAttribute(typeof(C1MapItemsLayer)));
            AddCustomAttributes(layers, new NewItemTypesAttribute(typeof(C1MapTilesLayer)));
            AddCustomAttributes(layers, new NewItemTypesAttribute(typeof(C1MapVirtualLayer)));
            AddCustomAttributes(layers, new NewItemTypesAttribute(typeof(C1VectorLayer)));

            BasicBlendOnly<C1MapTilesLayer>();
            BasicBlendOnly<C1VectorItem>();
        }
    }
}
