/*
 * Converts WinForms vector and virtual layers into FlexMap vector layers. Both concrete converters
 * create a layer bound to the map and then share CopyLayerProperties. That method copies
 * visibility, tracking, zoom range, opacity and label visibility, then converts each item through
 * VectorItemConverterBase.Convert.
 */
using System;
using System.Text;
using C1.FlexMap;
using C1.Win.Interop;

class VectorLayerConverterBase
{
    protected void CopyLayerProperties(C1.Win.Map.VectorLayerBase layerBase, C1.FlexMap.VectorLayer layerCore)
    {
        layerCore.Visible = layerBase.Visible;
        layerCore.Track = layerBase.Track;
        layerCore.Lod = new LOD(0, 0, layerBase.MinZoom, layerBase.MaxZoom);
        layerCore.Opacity = layerBase.Opacity;
        layerCore.LabelVisibility = layerBase.LabelVisibility;

        // Tag keeps a reference back to the source layer on the converted layer.
        layerCore.Tag = layerBase;

        foreach (var item in layerBase.ItemCollection)
        {
            var itemCore = VectorItemConverterBase.Convert(item, layerBase);
            // Items for which Convert returns null are skipped, so the converted layer can hold
            // fewer items than the source.
            if (itemCore != null)
                layerCore.Items.Add(itemCore);
        }
    }
}

internal class VectorLayerConverter : VectorLayerConverterBase
{
    public C1.FlexMap.VectorLayer ConvertLayer(C1.Win.Map.VectorLayer srcLayer, C1FlexMap flexMap)
    {
        C1.FlexMap.VectorLayer result = new C1.FlexMap.VectorLayer(flexMap);
        CopyLayerProperties(srcLayer, result);

        return result;
    }
}

internal class VirtualLayerConverter : VectorLayerConverterBase
{
    public C1.FlexMap.VectorLayer ConvertLayer(C1.Win.Map.VirtualLayer srcLayer, C1FlexMap flexMap)
    {
        C1.FlexMap.VectorLayer result = new C1.FlexMap.VectorLayer(flexMap);
        CopyLayerProperties(srcLayer, result);

        return result;
    }
}
