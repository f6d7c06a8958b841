/*
 * Legend item part that draws a marker whose size comes from the device for its item, with a
 * 2-unit margin on every side.
 */
using C1.Win.Interop;

namespace C1.FlexMap
{
  internal sealed class MapLegendMarker : IMapLegendItemPart
  {
    private readonly MapLegendItem _item;

    public MapLegendMarker(MapLegendItem item)
    {
      _item = item;
    }

    private Size GetMarkerSize(IMapDevice device)
    {
      return device.GetLegendMarkerSize(_item);
    }

    public Size Measure(IMapDevice device, Size constaints)
    {
      Size size = GetMarkerSize(device);

      // The extra 4 is the 2-unit margin per side that Render removes again with Inflate(-2, -2).
      return new Size(size.Width + 4, size.Height + 4);
    }

    public void Render(IMapDevice device, Rect bounds)
    {
      Size markerSize = GetMarkerSize(device);

      Rect rect = bounds;
      rect.Inflate(-2, -2);
      // Centres the marker inside the inset rectangle. If the bounds are smaller than the marker,
      // the offsets go negative and the marker extends past them.
      rect.X = rect.X + (rect.Width - markerSize.Width) / 2;
      rect.Y = rect.Y + (rect.Height - markerSize.Height) / 2;
      Rect markerBounds = new Rect(rect.X, rect.Y, markerSize.Width, markerSize.Height);
      device.RenderLegendMarker(_item, markerBounds);
    }
  }
}
