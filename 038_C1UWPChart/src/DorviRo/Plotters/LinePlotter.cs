/*
 * Renders one chart series as straight or spline lines, symbols, or both, depending on the Flags
 * bits. PlotSeries reads the y values (index 0) and the optional x values (index 1), stacks them
 * through the shared stackPos/stackNeg totals, and converts them to plot coordinates. It registers
 * hit areas with HitTester and then records LineToDraw/SplineToDraw and SymbolToDraw objects in
 * the series' PlotElementToDrawList instead of drawing directly. The line element must be stored
 * before any symbols, because symbols that sit on a line are attached to the list's first element.
 * AdjustLimits widens the value range whenever splines are enabled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using C1.UWP.Chart;

namespace DorviRo.Plotters
{
  internal class LinePlotter : BasePlotter
  {
    public LinePlotter(IChart chart, DataInfo info)
      : base(chart, info)
    {
    }

    /// <summary>
    /// Extends the spline plot limits when the value axis is not logarithmic.
    /// </summary>
    /// <param name="plotRect">Curve plot area in logical coordinates.</param>
    /// <returns>Return adjusted plot Area.</returns>
    public _Rect AdjustSplineLimits(_Rect plotRect)
    {
      if (_chart.IsRotated())
      {
        if (double.IsNaN(_chart.AxisX.LogBase))
        {
          var start = plotRect.Left;
          var end = plotRect.Right;

          // With Left = 0 and Right = 100 the pad is 10, so the range becomes -10..110 and Width
          // becomes 120.
          var newAreaNeededSpaceXToAdd = 0.1 * (end - start); // 10% at each side
          start -= newAreaNeededSpaceXToAdd;
          end += newAreaNeededSpaceXToAdd;

          plotRect.Left = start;
          plotRect.Width = end - start;
        }
      }
      else
      {
        if (double.IsNaN(_chart.AxisY.LogBase))
        {
          var start = plotRect.Top;
          var end = plotRect.Bottom;

          // The same 10% pad is applied on the vertical range, e.g. Top 0 and Bottom 50 become -5
          // and 55, giving Height 60.
          var newAreaNeededSpaceYToAdd = 0.1 * (end - start); // 10% at each side
          start -= newAreaNeededSpaceYToAdd;
          end += newAreaNeededSpaceYToAdd;

          plotRect.Top = start;
          plotRect.Height = end - start;
        }
      }

      return plotRect;
    }

    public override _Rect AdjustLimits(_Rect plotRect)
    {
      // The spline padding runs before the base adjustment, so the base class sees the widened
      // rectangle.
      if ((Flags & PlotterFlags.Splines) != 0)
      {
        plotRect = AdjustSplineLimits(plotRect);
      }

      return base.AdjustLimits(plotRect);
    }

    public override void PlotSeries(UWP.Core.IRenderEngine engine, IChartSeries series)
    {
      // When lines are off, both draw lists are emptied, so only symbols are stored for this
      // series.
      bool lines = (Flags & PlotterFlags.Lines) != 0;
      if (lines)
      {
        UpdatePlotElementList((ChartSeries)series);
      }
      else
      {
        ((ChartSeries)series).PlotElementToDrawList.Clear();
        ((ChartSeries)series).AnimationPlotElementToDrawList.Clear();
      }

      IChartAxis xAxis = GetAxisX(series);
      IChartAxis yAxis = GetAxisY(series);
      var convX = GetConvertFuncX(xAxis, yAxis);
      var convY = GetConvertFuncY(xAxis, yAxis);

      int si = _chart.Series.IndexOf(series);
      _Rect plotRect = _chart.GetPlotRect();

      // get data
      var serv = series.GetValues(0);
      var serx = series.GetValues(1);
      // Without y values nothing is plotted; missing x values instead fall back to using the point
      // index.
      if (serv == null)
      {
        return;
      }

      _Style style = GetStyle(series);
      _Style symStyle = ((IStyleProvider)series).GetStyle("Symbol");
      _Style altStyle = ((IStyleProvider)series).GetStyle("AltStyle");

      int selectedPointIndex = -1;
      // The selected index only applies when this series is the chart's selected series; otherwise
      // -1 matches no point.
      if (SeriesIsEqual(_chart.SelectedSeries, series))
      {
        selectedPointIndex = _chart.SelectedIndex;
      }
      else
      {
        selectedPointIndex = -1;
      }
      _Style selectedSymStyle = GetSelectedSymStyle(series);

      // A selected-symbol style without a fill takes the series palette color for this series'
      // index.
      if (selectedSymStyle != null && selectedSymStyle.Fill == null)
      {
        selectedSymStyle.Fill = _chart.GetColor(si);
      }
      // render line
      int len = serv.Length;
      bool hasX = true;
      if (serx == null)
      {
        hasX = false;
        serx = new double[len];
      }
      else
      {
        // When x and y arrays differ in length, only the shared prefix is plotted.
        len = Math.Min(len, serx.Length);
      }
      if (len == 0)
      {
        return;
      }

      double symSize = series.SymbolSize;
      bool symbols = (Flags & PlotterFlags.Symbols) != 0;

      // Fallback chain: series fill, then palette color; stroke, then a border color generated
      // from the fill. Symbol stroke and fill then fall back to these values.
      object symColor = style.Stroke;
      object fill = style.Fill;
      if (fill == null)
      {
        fill = _chart.GetColor(si);
      }
      if (symColor == null)
      {
        symColor = _chart.GenerateBorderColor(fill);
      }
      object symStroke = symStyle.Stroke;
      if (symStroke == null)
      {
        symStroke = symColor;
      }
      object symFill = symStyle.Fill;
      if (symFill == null)
      {
        symFill = fill;
      }

      var styleIfSymbolOnLine = new _Style()
      {
        Stroke = symColor,
        StrokeThickness = style.StrokeThickness,
        StrokePattern = style.StrokePattern
      };

      engine.SetStroke(symColor);
      engine.SetStrokeThickness(style.StrokeThickness);
      engine.SetStrokePattern(style.StrokePattern);

      // calculate points
      var cx = new List<double>();
      var cy = new List<double>();
      // Alternate symbols are tracked only when symbols are drawn and AltStyle sets a stroke, fill
      // or pattern. Each entry records whether the raw value is negative.
      var altPoints = ((altStyle.Stroke != null || altStyle.Fill != null || altStyle.StrokePattern != null) && symbols) ? new List<bool>() : null;

      // check for rotated axes
      bool rotated = _chart.IsRotated();
      bool isRadar = Chart is IRadarChart;

      ChartStackingType st = _chart.Stacking;

      bool stack = st != ChartStackingType.None;
      bool st100 = st == ChartStackingType.Stacked100pc;
      // A series with its own ChartType is never stacked, even when the chart uses stacking.
      if (series.ChartType != null)
      {
        stack = st100 = false;
      }

      bool interpolateNulls = GetOption<bool>("InterpolateNulls");
      bool hasInvalidPoints = false;

      for (int j = 0; j < len; j++)
      {
        // get x
        double itemx = hasX ? serx[j] : j;

        // get Y
        var n = serv[j];
        if (DataUtils.IsValid(itemx, n))
        {
          // stacking math
          if (stack)
          {
            // In 100% stacking each value is first divided by the total that
            // _dataInfo.getStackedAbsSum gives for this x, so the stacked values form fractions of
            // that total.
            if (st100)
            {
              double tot = _dataInfo.getStackedAbsSum(itemx);
              n = n / tot;
            }
            // Positive and negative values accumulate separately per x. If series A has 2 and
            // series B has 3 at x = 1, B is plotted at 5, while a later -1 at x = 1 is plotted at
            // -1.
            if (n >= 0)
            {
              double val;
              // found c# solution here: https://stackoverflow.com/q/5532248
              stackPos.TryGetValue(itemx, out val);
              n = stackPos[itemx] = val + n;
            }
            else
            {
              double val;
              // found c# solution here: https://stackoverflow.com/q/5532248
              stackNeg.TryGetValue(itemx, out val);
              n = stackNeg[itemx] = val + n;
            }
          }

          ChartDataPoint dp;
          // In rotated charts the data point stores the value as its first coordinate, and the
          // converters receive (value, x) so the axes swap on screen.
          if (rotated)
          {
            dp = new ChartDataPoint(si, j, n, itemx);
            var tmp = convX(n, itemx);
            n = convY(n, itemx);
            itemx = tmp;
          }
          else
          {
            dp = new ChartDataPoint(si, j, itemx, n);
            var tmpItemX = itemx;
            itemx = convX(tmpItemX, n);
            n = convY(tmpItemX, n);
          }

          // check that the value is OK
          if (DataUtils.IsValid(itemx, n))
          {
            // valid point
            cx.Add(itemx);
            cy.Add(n);
            altPoints?.Add(serv[j] < 0);

            bool symShouldDraw = true;
            // Only when Symbols is the sole flag is the size taken per point. A point gets a
            // selectable circle only if its size is positive.
            if (Flags == PlotterFlags.Symbols)
            {
              symSize = GetSymbolSize(series, j);
              symShouldDraw = symSize > 0;
            }

            // add only if symbol size > 0
            if (symShouldDraw)
            {
              var area = new CircleArea(new _Point(itemx, n), 0.5 * symSize);
              // provide data for selection here
              area.Tag = dp;
              HitTester.Add(area, si);
            }
          }
          else
          {
            hasInvalidPoints = true;
            // Unless nulls are interpolated, an invalid point is kept as a NaN entry so the line
            // breaks there. With interpolation the point is dropped and its neighbours are joined.
            if (!interpolateNulls)
            {
              cx.Add(double.NaN);
              cy.Add(double.NaN);
              altPoints?.Add(false);
            }
          }
        }
        else
        {
          hasInvalidPoints = true;
          if (!interpolateNulls)
          {
            cx.Add(double.NaN);
            cy.Add(double.NaN);
            altPoints?.Add(false);
          }
        }
      }

      // The baseline is the bottom edge normally and the left edge when rotated; it is stored on
      // the line element.
      var baseLine = plotRect.Bottom;
      if (rotated)
      {
        baseLine = plotRect.Left;
      }

      // plot lines
      if (lines)
      {
        var rect = new Windows.Foundation.Rect(plotRect.Left, plotRect.Top, plotRect.Width, plotRect.Height);
        engine.SetClipRect(rect);
        // Because every invalid point was kept as NaN, cx holds exactly len entries here. Each run
        // of at least two valid points between NaNs becomes its own hit area.
        if (hasInvalidPoints && !interpolateNulls)
        {
          var subLeft = new List<double>();
          var subTop = new List<double>();

          var subxs = new List<double>();
          var subys = new List<double>();

          for (int k = 0; k < len; k++)
          {
            if (double.IsNaN(cx[k]))
            {
              if (subxs.Count > 1)
              {
                HitTester.Add(new LinesArea(subxs, subys), si);
              }
              subxs.Clear();
              subys.Clear();
            }
            else
            {
              subxs.Add(cx[k]);
              subys.Add(cy[k]);
            }

            subLeft.Add(cx[k]);
            subTop.Add(cy[k]);
          }

          if (subLeft.Count > 1)
          {
            // Radar charts repeat the first point at the end, which closes the outline back to its
            // start.
            if (isRadar)
            {
              cx.Add(cx[0]);
              cy.Add(cy[0]);
            }

            HitTester.Add(new LinesArea(subLeft, subTop), si);
          }
        }
        else
        {
          if (isRadar && cx.Count > 0)
          {
            cx.Add(cx[0]);
            cy.Add(cy[0]);
          }
          HitTester.Add(new LinesArea(cx, cy), si);
        }

        // The line is stored while the clip rectangle is set, and clipping is reset afterwards so
        // symbols are not clipped by it.
        SaveElementToDraw(engine, cx, cy, series, styleIfSymbolOnLine, baseLine);
        engine.SetClipRect(null);
      }

      engine.SetStrokePattern(null);

      // then the symbols
      if (symbols && symSize > 0)
      {
        var lsStyle = new _Style();
        engine.SetFill(symFill);
        lsStyle.Fill = symFill;
        // no stroke -> it will hide the line (#2136)
        if (fill == symColor && symStroke == null)
        {
          // A zero stroke is used when the symbol stroke would match the fill.
          engine.SetStroke(0);
          lsStyle.Stroke = 0;
        }
        else
        {
          engine.SetStroke(symStroke);
          lsStyle.Stroke = symStroke;
        }

        engine.SetStrokeThickness(symStyle.StrokeThickness);
        lsStyle.StrokeThickness = symStyle.StrokeThickness;

        var viewerStyle = lsStyle.Clone();
        var altSymStyle = lsStyle.Clone();

        // clip symbols to plot rect
        len = Math.Min(cx.Count, cy.Count);
        // The rectangle is grown by 0.001 on every side so symbols lying exactly on an edge still
        // pass the inclusive bounds check despite rounding.
        plotRect.Left -= 0.001;
        plotRect.Width += 0.002;
        plotRect.Top -= 0.001;
        plotRect.Height += 0.002;

        // draw symbols
        for (int l = 0; l < len; l++)
        {
          var symx = cx[l];
          var symy = cy[l];
          if (IsValid(symx, symy, plotRect))
          {
            bool isSelectedPoint = (selectedSymStyle != null && selectedPointIndex == l);
            // In series selection mode every symbol of the selected series uses the selected
            // style, not just the one at the selected index.
            if (_chart.SelectionMode == ChartSelectionModeType.Series)
            {
              if (SeriesIsEqual(_chart.SelectedSeries, series))
              {
                isSelectedPoint = selectedSymStyle != null;
              }
              else
              {
                isSelectedPoint = false;
              }
            }
            // If the alt list is shorter than the symbol index, the first entry's flag is used
            // instead.
            bool alt = altPoints != null && (l < altPoints.Count ? altPoints[l] : altPoints[0]);

            if (isSelectedPoint)
            {
              engine.SetFill(selectedSymStyle.Fill);
              engine.SetStroke(selectedSymStyle.Stroke);
              engine.SetStrokeThickness(selectedSymStyle.StrokeThickness);
              engine.SetStrokePattern(selectedSymStyle.StrokePattern);

              viewerStyle.Fill = selectedSymStyle.Fill;
              viewerStyle.Stroke = selectedSymStyle.Stroke;
              viewerStyle.StrokeThickness = selectedSymStyle.StrokeThickness;
              viewerStyle.StrokePattern = selectedSymStyle.StrokePattern;

            }
            else if (alt)
            {
              engine.SetFill(altStyle.Fill);
              engine.SetStroke(altStyle.Stroke);
              engine.SetStrokeThickness(altStyle.StrokeThickness);
              engine.SetStrokePattern(altStyle.StrokePattern);

              altSymStyle.Fill = altStyle.Fill;
              altSymStyle.Stroke = altStyle.Stroke;
              altSymStyle.StrokeThickness = altStyle.StrokeThickness;
              altSymStyle.StrokePattern = altStyle.StrokePattern;
            }

            // Style precedence is selected, then alternate, then the normal symbol style. Passing
            // lines makes the symbol attach to the line element instead of becoming a separate
            // element.
            SaveSymbolToDraw(engine, symx, symy, GetSymbolSize(series, l), series.SymbolMarker, series, l, (isSelectedPoint ? viewerStyle : (alt ? altSymStyle : lsStyle)), lines);

            // restore unselected point style
            if (isSelectedPoint || alt)
            {
              engine.SetFill(symFill);
              engine.SetStroke(fill == symColor && symStroke == null ? (object)0 : (object)symStroke);
              engine.SetStrokeThickness(symStyle.StrokeThickness);
              engine.SetStrokePattern(symStyle.StrokePattern);
            }
          }
          else
          {
            // Points outside the plot rectangle are still stored, always with the normal style.
            SaveSymbolToDraw(engine, symx, symy, GetSymbolSize(series, l), series.SymbolMarker, series, l, lsStyle, lines);
          }
        }
      }

      engine.SetStrokePattern(null);
    }

    protected virtual double GetSymbolSize(IChartSeries series, int i)
    {
      return series.SymbolSize;
    }

    /// <summary>
    /// When the symbol sits on a line it goes into the first element's symbolsToDraw array at
    /// pointIndex. That array is resized to the line's point count. If no line element exists yet,
    /// the symbol is discarded.
    /// </summary>
    void SaveSymbolToDraw(UWP.Core.IRenderEngine engine, double x, double y, double sz, ChartMarkerType marker, IChartSeries series, int pointIndex, _Style style, bool isSymbolOnLine)
    {
      var symbolToDraw = new SymbolToDraw(x, y, style);
      symbolToDraw.symbolSize = sz;
      symbolToDraw.marker = marker;
      var plotElementToDrawList = ((ChartSeries)series).PlotElementToDrawList;

      if (isSymbolOnLine)
      {
        if (plotElementToDrawList.Count < 1)
        {
          return;
        }
        var lineToDraw = (LineToDraw)plotElementToDrawList[0];
        if (lineToDraw.symbolsToDraw == null || lineToDraw.symbolsToDraw.Length != lineToDraw.xs.Length)
        {
          lineToDraw.symbolsToDraw = new SymbolToDraw[lineToDraw.xs.Length];
        }
        lineToDraw.symbolsToDraw[pointIndex] = symbolToDraw;
      }
      else
      {
        plotElementToDrawList.Add(symbolToDraw);
      }
    }

    bool IsValid(double x, double y, _Rect prect)
    {
      // Bounds are inclusive on all four sides, and both coordinates must be valid numbers.
      return DataUtils.IsValid(x) && DataUtils.IsValid(y) && prect.Left <= x && prect.Right >= x && prect.Top <= y && prect.Bottom >= y;
    }

    void SaveElementToDraw(UWP.Core.IRenderEngine engine, System.Collections.Generic.IList<double> xs, System.Collections.Generic.IList<double> ys, IChartSeries series, _Style style, double baseLine)
    {
      if (xs.Count < 1)
        return;
      // During point or series update animations an existing first element is updated in place
      // instead of adding a second line. For splines that element must be a SplineToDraw for the
      // cast to succeed.
      var origSeries = ((FlexChart)Chart).animationProcessType == AnimationProcessType.Update_Point || ((FlexChart)Chart).animationProcessType == AnimationProcessType.Update_Series;
      LineToDraw line = null;
      bool spline = (Flags & PlotterFlags.Splines) != 0;
      List<double> newXS = null;
      List<double> newYS = null;
      if (spline)
      {
        // The raw points and the smoothed points are both stored, so the element keeps the
        // original vertices next to the spline curve.
        ConvertToSplinesArray(xs as List<double>, ys as List<double>, out newXS, out newYS);
      }

      var plotElementToDrawList = ((ChartSeries)series).PlotElementToDrawList;
      if (origSeries && plotElementToDrawList.Count > 0)
      {
        line = (LineToDraw)plotElementToDrawList[0];
        line.xs = xs.ToArray();
        line.ys = ys.ToArray();
        if (spline)
        {
          SplineToDraw lineSPline = (SplineToDraw)line;
          lineSPline.splineXS = newXS.ToArray();
          lineSPline.splineYS = newYS.ToArray();
        }
      }
      else
      {
        if (spline)
        {
          line = new SplineToDraw(xs.ToArray(), ys.ToArray(), newXS.ToArray(), newYS.ToArray(), style);
        }
        else
        {
          line = new LineToDraw(xs.ToArray(), ys.ToArray(), style);
        }
        // Only newly created elements get the baseline and the x-axis reversal flag; reused
        // elements keep their earlier values.
        line.baseLine = baseLine;
        line.isAxisXReverted = _chart.AxisX.Reversed;
        plotElementToDrawList.Add(line);
      }
    }

    private void ConvertToSplinesArray(List<double> xs, List<double> ys, out List<double> newXS, out List<double> newYS)
    {
      // Both lists are split the same way, so segment i of x and of y belong together. Each
      // segment is smoothed separately.
      List<List<double>> valuesLists = SplitListByNullDatas(xs, 1);
      List<List<double>> splineList = SplitListByNullDatas(ys, 1);

      newXS = new List<double>();
      newYS = new List<double>();
      for (int i = 0; i < valuesLists.Count; i++)
      {
        Spline.SplineResult splineXY = Spline.ConvertToSpline(valuesLists[i], splineList[i]);
        // If no spline can be produced for a segment, its raw points are used unchanged.
        if (splineXY == null)
        {
          newXS.AddRange(valuesLists[i]);
          newYS.AddRange(splineList[i]);
        }
        else
        {
          newXS.AddRange(splineXY.Xs);
          newYS.AddRange(splineXY.Ys);
        }

        // A NaN pair is placed between segments but not after the last, so three segments give two
        // separators and the gaps stay visible.
        if (i != valuesLists.Count - 1)
        {
          newXS.Add(double.NaN);
          newYS.Add(double.NaN);
        }
      }
    }
  }
}
