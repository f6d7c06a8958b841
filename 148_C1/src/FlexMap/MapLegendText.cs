/*
 * Text part of a legend item, measured and drawn by the device in its style, with 1 unit of
 * padding on every side.
 */
using C1.Win.Interop;

namespace C1.FlexMap
{
  internal sealed class MapLegendText : IMapLegendItemPart
  {
    public MapLegendText(string label, IMapStyle style)
    {
      Label = label;
      Style = style;
    }

    public string Label
    {
      get; private set;
    }

    public IMapStyle Style
    {
      get; private set;
    }

    public Size Measure(IMapDevice device, Size constaints)
    {
      Size size = device.MeasureString(Label, -1, Style);
      // The extra 2 is the 1-unit padding per side that Render takes off again.
      return new Size(size.Width + 2, size.Height + 2);
    }

    public void Render(IMapDevice device, Rect bounds)
    {
      Rect textBounds = new Rect(bounds.X + 1, bounds.Y + 1, bounds.Width - 2, bounds.Height - 2);
      device.DrawString(Label, Style, textBounds);
    }
  }
}
