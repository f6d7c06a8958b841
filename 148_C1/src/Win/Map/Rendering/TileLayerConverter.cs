/*
 * Builds a FlexMap tile layer that carries the source layer's visibility, zoom range and tile
 * source, with the source layer kept in Tag.
 */
using C1.FlexMap;

namespace C1.Win.Map.Rendering
{
	internal class TileLayerConverter
	{
		public C1.FlexMap.TileLayer Convert(TileLayer tileLayer, C1FlexMap flexMap)
		{
			var flexLayer = new C1.FlexMap.TileLayer(flexMap);
			flexLayer.Visible = tileLayer.Visible;
			flexLayer.Lod = new LOD(0, 0, tileLayer.MinZoom, tileLayer.MaxZoom);
			flexLayer.TileSource = tileLayer.TileSource;
			// Keeping the source layer in Tag lets code that holds the FlexMap layer reach the
			// layer it came from.
			flexLayer.Tag = tileLayer;

			return flexLayer;
		}
	}
}
