/*
 * Draws waterfall charts on top of the column plotter: each bar starts at the previous entry of
 * GetYValues, while the first bar, intermediate totals and the final total start at the axis
 * origin. Bars are styled as Start, IntermediateTotal, Total, Falling or Rising. After the columns
 * are plotted, their rectangle hit areas are read back to draw connector lines between bars.
 */
using System.Collections.Generic;
using C1.UWP.Chart;

namespace DorviRo.Plotters
{
  internal class WaterfallPlotter : ColumnPlotter
  {
    public WaterfallPlotter(IChart chart, DataInfo info)
      : base(chart, info)
    {
    }

    public override double GetSymbolOrigin(IChartSeries ser, double origin, int i, int len)
    {
      var series = ser as IWaterfall;
      var values = series.GetYValues();

      if (i == 0)
      {
        return origin;
      }
      else if (series.ShowIntermediateTotal && series.IsIntermediateTotal(i))
      {
        return origin;
      }
      else if (i == len - 1 && series.ShowTotal)
      {
        return origin;
      }
      else
      {
        // With values [10, 15], bar 1 spans from 10 to 15.
        return values[i - 1];
      }
    }

    public override _Style GetSymbolStyle(IChartSeries ser, int i, int len)
    {
      var series = ser as IWaterfall;
      var values = series.GetYValues();
      _Style style = null;

      // The first matching case wins, so a Start style overrides any total style on bar 0.
      if (i == 0 && series.Start != null)
      {
        style = ((IStyleProvider)series).GetStyle("Start");
      }
      else if (series.IsIntermediateTotal(i))
      {
        style = ((IStyleProvider)series).GetStyle("IntermediateTotal");
      }
      else if (i == len - 1 && series.ShowTotal)
      {
        style = ((IStyleProvider)series).GetStyle("Total");
      }
      else if (i == 0)
      {
        // Bar 0 has no predecessor, so its direction is judged against the y-axis origin.
        var originY = this.Chart.AxisY.Origin;
        style = values[0] < originY ? ((IStyleProvider)series).GetStyle("Falling") : ((IStyleProvider)series).GetStyle("Rising");
      }
      else
      {
        style = values[i] < values[i - 1] ? ((IStyleProvider)series).GetStyle("Falling") : ((IStyleProvider)series).GetStyle("Rising");
      }
      return style;
    }

    public override void PlotSeries(UWP.Core.IRenderEngine engine, IChartSeries series)
    {
      base.PlotSeries(engine, series);

      var ws = series as IWaterfall;

      // The connector lines reuse the rectangles that the base column plot registered, one per
      // bar.
      List<IHitArea> areas = HitTester.GetArea(0);
      if (areas == null)
        return;
      var values = ws.GetYValues();
      var n = areas.Count;
      bool rotated = this.Chart.IsRotated();
      var originY = this.Chart.AxisY.Origin;
      var previousFalling = values[0] < originY;

      // draw connector lines
      if (ws.ConnectorLines)
      {
        _Style style = ((IStyleProvider)ws).GetStyle("ConnectorLine");
        var prevArea = areas[0];
        for (int i = 1; i < n; i++)
        {
          if (style != null)
          {
            engine.SetStroke(style.Stroke);
            engine.SetStrokePattern(style.StrokePattern);
            engine.SetStrokeThickness(style.StrokeThickness);
            engine.SetFill(style.Fill);
          }
          // Intermediate totals get no connector of their own, except when the total is the last
          // bar. prevArea and the direction stay on the last connected bar.
          if (!ws.IsIntermediateTotal(i) || i == n - 1)
          {
            DrawConnectorLine(engine, rotated, (prevArea as RectArea).Rect, (areas[i] as RectArea).Rect, previousFalling);
            prevArea = areas[i];
            previousFalling = values[i] < values[i - 1];
          }
        }
      }
    }

    private void DrawConnectorLine(UWP.Core.IRenderEngine engine, bool rotated, _Rect preArea, _Rect currArea, bool falling)
    {
      double startX = 0, startY = 0, endX = 0, endY = 0; //use doubles for #0048553

      // In rotated charts the connector is vertical, at the previous bar's left edge when falling
      // and its right edge when rising. It runs from that bar's bottom to the current bar's top.
      if (rotated)
      {
        if (falling)
        {
          startX = preArea.Left;
          startY = preArea.Top + preArea.Height;
          endX = preArea.Left;
          endY = currArea.Top;
        }
        else
        {
          startX = preArea.Left + preArea.Width;
          startY = preArea.Top + preArea.Height;
          endX = preArea.Left + preArea.Width;
          endY = currArea.Top;
        }
      }
      else
      {
        // Otherwise a horizontal line is drawn at the previous bar's bottom when falling, or its
        // top when rising. It extends from that bar's left edge to the current bar's right edge.
        if (falling)
        {
          startX = preArea.Left;
          startY = preArea.Top + preArea.Height;
          endX = currArea.Left + currArea.Width;
          endY = preArea.Top + preArea.Height;
        }
        else
        {
          startX = preArea.Left;
          startY = preArea.Top;
          endX = currArea.Left + currArea.Width;
          endY = preArea.Top;
        }
      }

      engine.DrawLine(startX, startY, endX, endY);
    }
  }
}
