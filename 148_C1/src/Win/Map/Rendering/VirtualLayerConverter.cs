/*
 * Creates a new FlexMap vector layer for the given map and fills it from the virtual layer through
 * the inherited conversion.
 */
using System;

namespace C1.Win.Map.Rendering
{
    internal class VirtualLayerConverter : VectorLayerBaseConverter
    {
        public C1.FlexMap.VectorLayer Convert(VirtualLayer virtualLayer, C1.FlexMap.C1FlexMap flexMap)
        {
            C1.FlexMap.VectorLayer result = new C1.FlexMap.VectorLayer(flexMap);
            InternalConvert(virtualLayer, result);
            return result;
        }
    }
}
