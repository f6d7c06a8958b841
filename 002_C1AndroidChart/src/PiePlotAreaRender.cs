/*
 * Draws the pie plot area from segments a PieRenderer has already laid out, clipped to its plot
 * rectangle. While an animation runs it draws only the animation's segments. When no animation is
 * running it also draws labels and custom labels, and raises the chart's rendered notification.
 */
namespace C1.Android.Chart
{
  class PiePlotAreaRender : IChartRenderer
  {
    PieRenderer pieRenderer;

    internal PieRenderer PieRenderer { get { return pieRenderer; } }

    public PiePlotAreaRender(PieRenderer pieRenderer)
    {
      this.pieRenderer = pieRenderer;
    }
    
    public void Render(IChartBase chart, C1.Android.Core.IRenderEngine engine, AnimationManager animationManager, double width, double height)
    {
      FlexPie flexPie = chart as FlexPie;
      
      var eng = engine as ChartRenderEngine;

      // A negative plot size leaves no room, so nothing is drawn and no rendered notification is
      // raised.
      var rect = pieRenderer.PlotRect;
      if (rect.Width < 0 || rect.Height < 0)
        return;
      
      var clipRect = new C1.Android.Core.C1Rect(rect.Left, rect.Top, rect.Width, rect.Height);
      engine.SetClipRect(clipRect);
      
      Draw(eng);
      
      eng.ClearClipRect();

      // Labels and the rendered callback are held back while animating, so intermediate frames
      // show segments only.
      if (animationManager == null || !animationManager.IsAnimating)
      {
        if (flexPie.DataLabel != null)
          pieRenderer.RenderLabels(eng);

        // Custom labels are drawn first and then passed to the chart for its own handling.
        if (flexPie.HasCustomDataLabel())
        {
          pieRenderer.RenderCustomDataLabels(eng);
          flexPie.HandleCustomDataLabels();
        }
        chart.OnRendered(engine, width, height);
      }
    }


    private void Draw(ChartRenderEngine engine)
    {
      // Animation segments take precedence; the laid-out hit areas are drawn only when there are
      // no animation segments.
      if (pieRenderer.AnimationSegements.Count > 0)
      {
        foreach(PieSegment seg in pieRenderer.AnimationSegements)
        {
          DrawSegment(engine, seg);
        }
      }
      else
      {
        foreach(IHitArea item in pieRenderer.Areas)
        {
          DrawSegment(engine, item);
        }
      }
    }

    /// <summary>
    /// Donut segments are tested first and drawn as rings. A segment with zero sweep, or a donut
    /// whose radius equals its inner radius, has no area and is skipped.
    /// </summary>
    private void DrawSegment(ChartRenderEngine engine, object item)
    {
      if (item is DonutSegment)
      {
        var segment = (DonutSegment)item;
        if (segment.OriginalSweep != 0 && segment.Radius != segment.InnerRadius)
        {
          engine.Style = segment.Style;
          engine.DrawDonutSegment(segment.Center.X, segment.Center.Y, segment.Radius, segment.InnerRadius, segment.OriginalAngle, segment.OriginalSweep, false);
        }
      }
      else if (item is PieSegment)
      {
        var pieSegement = (PieSegment)item;
        if(pieSegement.OriginalSweep != 0)
        {
          engine.Style = pieSegement.Style;
          engine.DrawPieSegment(pieSegement.Center.X, pieSegement.Center.Y, pieSegement.Radius, pieSegement.OriginalAngle, pieSegement.OriginalSweep);
        }
      }
    }
  }
}
