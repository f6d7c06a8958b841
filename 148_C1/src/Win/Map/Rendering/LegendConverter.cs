/*
 * Builds a FlexMap legend from a map legend. The layout is copied first, then each source item
 * becomes a new FlexMap item, added in source order, with its label, style, kind and marker shape,
 * size and custom shape copied over.
 */
using C1.Win.Interop;
using System;
using FlexLegend = C1.FlexMap.MapLegend;
using FlexLegendItem = C1.FlexMap.MapLegendItem;

namespace C1.Win.Map.Rendering
{
  internal class LegendConverter
  {
    public FlexLegend Convert(MapLegend legend)
    {
      FlexLegend flexLegend = new FlexLegend();
      flexLegend.Layout = legend.Layout;

      foreach (MapLegendItem legendItem in legend.Items)
      {
        FlexLegendItem item = CreateFlexLegendItem(legendItem);
        flexLegend.Items.Add(item);
      }
      return flexLegend;
    }

    private FlexLegendItem CreateFlexLegendItem(MapLegendItem legendItem)
    {
      FlexLegendItem item = new FlexLegendItem();
      item.Label = legendItem.Label;
      item.Style = legendItem.Style;
      item.Kind = legendItem.Kind;
      item.Marker.MarkerShape = legendItem.Shape;

      item.Marker.Size = (C1.Win.Interop.Size)legendItem.Size;
      item.Marker.CustomShape = legendItem.CustomShape;
      return item;
    }
  }
}
