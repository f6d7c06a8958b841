/*
 * Converts a WinForms map legend into a FlexMap legend, copying the layout and adding one
 * converted item per source item in the same order.
 */
using System;
using C1.Win.Interop;

internal class MapLegendConverter
{
    public C1.FlexMap.MapLegend ConvertLegend(C1.Win.Map.MapLegend legend)
    {
        var flexLegend = new C1.FlexMap.MapLegend() { Layout = legend.Layout };
        foreach (var item in legend.Items)
        {
            var flexItem = Convert(item);
            flexLegend.Items.Add(flexItem);
        }
        return flexLegend;
    }

    /// <summary>
    /// The nested Marker initializer sets properties on the marker object that the new item already
    /// holds, instead of assigning a new marker.
    /// </summary>
    private C1.FlexMap.MapLegendItem Convert(C1.Win.Map.MapLegendItem item)
    {
        return new C1.FlexMap.MapLegendItem()
        {
            Label = item.Label,
            Style = item.Style,
            Kind = item.Kind,
            Marker =
                {
                    MarkerShape = item.Shape,
                    Size = item.Size,
                    CustomShape = item.CustomShape
                }
        };
    }
}
