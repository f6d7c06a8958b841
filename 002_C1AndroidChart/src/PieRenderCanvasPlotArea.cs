/*
 * Draws a pie plot area, rotating the canvas about the pie's center by the renderer's animation
 * angle before the chart renders and undoing the rotation afterwards. A NaN angle means no
 * rotation.
 */
using System;

namespace C1.Android.Chart
{
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  internal class PieRenderCanvasPlotArea : FlexChartRenderCanvasPlotArea
  {
    public PieRenderCanvasPlotArea(global::Android.Content.Context context)
      : base(context)
    {
    }

    protected override void Render()
    {
      var piePlotAreaRender = ChartRenderer as PiePlotAreaRender;
      var renderer = piePlotAreaRender.PieRenderer;
      if (!Double.IsNaN(renderer.animationAngle))
      {
        ((ChartRenderEngine)Engine).RotateCanvas((float)renderer._center.X, (float)renderer._center.Y, (float)renderer.animationAngle);
      }

      ChartRenderer.Render(Chart, Engine, AnimationManager, size.Width, size.Height);

      // The reset runs under the same NaN test as the rotation, so the canvas transform is undone
      // only when one was applied.
      if (!Double.IsNaN(renderer.animationAngle))
      {
        ((ChartRenderEngine)Engine).ResetRotateCanvas();
      }
    }
  }
}
