/*
 * Creates a FlexMap vector layer bound to the given map and fills it through the base class's
 * InternalConvert.
 */
using C1.FlexMap;

namespace C1.Win.Map.Rendering
{
	internal class VectorLayerConverter : VectorLayerBaseConverter
	{
		public C1.FlexMap.VectorLayer Convert(VectorLayer vectorLayer, C1FlexMap flexMap)
		{
			var flexLayer = new C1.FlexMap.VectorLayer(flexMap);
			InternalConvert(vectorLayer, flexLayer);
			return flexLayer;
		}
	}
}
