/*
 * Measures and draws a title caption as one text block, using the style's font, text colour and a
 * string format that depends on the style and the right-to-left setting; a null or empty caption
 * measures as an empty size and draws nothing.
 */
using System;
using C1.Win.Map;
using System.Drawing;

namespace C1.Win.Map.Rendering
{
  internal class MapSubItemTitleRenderer : MapItemRenderer
  {
    private readonly MapSubItemTitle _title;

    public MapSubItemTitleRenderer(MapSubItemTitle title) : base(title)
    {
      _title = title;
    }

    protected override SizeF MeasureContent(RenderingContext context, SizeF constraints)
    {
      var caption = _title.Caption;

      if (string.IsNullOrEmpty(caption)) return SizeF.Empty;

      var style = _title.Style;

      using (var stringFormat = RenderingUtils.GetStringFormat(style, context.RightToLeft))
      {
        // The width limit of int.MaxValue gives the unwrapped text size. Each dimension is then
        // clipped to the constraints, so a long caption is given less space instead of more
        // height.
        var size = context.Graphics.MeasureString(caption, style.Font, int.MaxValue, stringFormat);

        var width = Math.Min(constraints.Width, size.Width);
        var height = Math.Min(constraints.Height, size.Height);
        return new SizeF(width, height);
      }
    }

    protected override void DrawContent(RenderingContext context, RectangleF bounds)
    {
      var caption = _title.Caption;

      if (string.IsNullOrEmpty(caption)) return;

      var style = _title.Style;

      // The string format and brush are created for each draw and disposed when the text has been
      // drawn.
      using (var stringFormat = RenderingUtils.GetStringFormat(style, context.RightToLeft))
      using (var brush = new SolidBrush(style.ForeColor))
      {
        context.Graphics.DrawString(caption, style.Font, brush, bounds, stringFormat);
      }
    }
  }

  
}
