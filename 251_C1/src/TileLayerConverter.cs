/*
 * Wraps a WinForms tile layer as a FlexMap tile layer bound to the given map, carrying over
 * visibility and tile source, mapping its zoom range into a LOD and keeping the source layer in
 * Tag.
 */
using C1.FlexMap;

class TileLayerConverter
{
    public TileLayer ConvertTileLayer(C1.Win.Map.TileLayer srcLayer, C1FlexMap flexMap)
    {
        return new TileLayer(flexMap)
        {
            Visible = srcLayer.Visible,
            Lod = new LOD(0, 0, srcLayer.MinZoom, srcLayer.MaxZoom),
            TileSource = srcLayer.TileSource,
            Tag = srcLayer
        };
    }
}
