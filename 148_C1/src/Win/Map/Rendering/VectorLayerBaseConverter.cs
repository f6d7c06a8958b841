/*
 * Fills a FlexMap vector layer that a derived class has already created: it copies the layer
 * settings, then converts each item through VectorItemConverter.Convert and skips the nulls it
 * returns for hidden items, items with empty geometry and unsupported types.
 */
namespace C1.Win.Map.Rendering
{
	internal class VectorLayerBaseConverter
	{
		protected void InternalConvert(VectorLayerBase vectorLayer, C1.FlexMap.VectorLayer flexLayer)
		{
			flexLayer.Visible = vectorLayer.Visible;
			flexLayer.Track = vectorLayer.Track;
			flexLayer.Lod = new C1.FlexMap.LOD(0, 0, vectorLayer.MinZoom, vectorLayer.MaxZoom);
			flexLayer.Opacity = vectorLayer.Opacity;
			flexLayer.LabelVisibility = vectorLayer.LabelVisibility;
			flexLayer.Tag = vectorLayer;

			foreach (VectorItem element in vectorLayer.InternalItems)
			{
				C1.FlexMap.VectorItem flexItem = VectorItemConverter.Convert(element, vectorLayer);
				if (flexItem != null)
				{
					flexLayer.Items.Add(flexItem);
				}
			}
		}
	}
}
