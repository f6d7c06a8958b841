/*
 * Turns a C1.Win.Map vector item into a C1.FlexMap vector item for a layer. ConvertForLayer skips
 * items that cannot be drawn, picks a converter by the item's Type, then applies the layer's
 * opacity. Converters implement ConvertItem and can use CopyProperties for the properties all item
 * kinds share.
 */
using System;

// convert class between vector item (public class)
// and vector layer (public class)
internal abstract class VectorItemConverterBase
{
    public abstract C1.FlexMap.VectorItem ConvertItem(C1.Win.Map.VectorItem vectorItem);

    protected virtual void CopyProperties(C1.Win.Map.VectorItem vectorItem, C1.FlexMap.VectorItem convetedItem)
    {
        convetedItem.Visible = vectorItem.Visible;
        convetedItem.Track = vectorItem.Track;
        convetedItem.Geometry = vectorItem.Geometry;
        convetedItem.Style = vectorItem.Style;
        // Tag keeps the source item, so the converted item can be traced back to it.
        convetedItem.Tag = vectorItem;
    }

    public static C1.FlexMap.VectorItem ConvertForLayer(C1.Win.Map.VectorItem vectorItem, C1.Win.Map.VectorLayerBase vectorLayerBase)
    {
        // Hidden items and items with null or empty geometry produce null instead of a converted
        // item.
        if (!vectorItem.Visible || vectorItem.Geometry == null || vectorItem.Geometry.IsEmpty)
        {
            return null;
        }

        var convedItem = GetConvetor(vectorItem);
        if (convedItem == null) return null;

        // Opacity is taken from the layer, not from the item.
        convedItem.Opacity = vectorLayerBase.Opacity;

        return convedItem;
    }

    private static C1.FlexMap.VectorItem GetConvetor(C1.Win.Map.VectorItem vectorItem)
    {
        switch (vectorItem.Type)
        {
            case C1.Win.Map.VectorType.Placemark:
                return new PlacemarkConverter().ConvertItem(vectorItem);
            case C1.Win.Map.VectorType.Polyline:
                return new PolylineConverter().ConvertItem(vectorItem);
            case C1.Win.Map.VectorType.Polygon:
                return new PolygonConverter().ConvertItem(vectorItem);
            // Any type other than Placemark, Polyline or Polygon has no converter, so
            // ConvertForLayer returns null for it.
            default:
                return null;
        }
    }
}
