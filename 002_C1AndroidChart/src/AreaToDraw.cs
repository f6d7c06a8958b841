/*
 * Fills the area under a line series and animates it, closing each shape either onto the single
 * baseLine value or back along a second line of baseline points. Draw handles the load animation.
 * DrawUpdate moves between the data saved by BackupData and the current arrays, using start and
 * end arrays that PrepareUpdateAnimationStartAndEndStatus sets beforehand. Both paths end in
 * DrawPolygons, which breaks the coordinates at NaN gaps into separate runs and passes each run to
 * DrawPolygon to be filled and outlined.
 */
using System;
using System.Collections.Specialized;

namespace C1.Android.Chart
{
  internal class AreaToDraw : LineToDraw
  {
    /// <summary>
    /// Optional lower edge of the area, paired by index with baseLineYS; when it is null the area
    /// closes onto the scalar baseLine instead.
    /// </summary>
    internal double[] baseLineXS;
    internal double[] baseLineYS;

    /// <summary>
    /// Previous baseline arrays saved by BackupData; they hold the same array references as the
    /// fields they came from, not copies.
    /// </summary>
    private double[] oldBaseLineXS;
    private double[] oldBaseLineYS;
    /// <summary>
    /// Tween endpoints for the baseline points, set by PrepareUpdateAnimationStartAndEndStatus;
    /// DrawUpdate tweens the baseline only while baseLineStartXS is non-null.
    /// </summary>
    private double[] baseLineStartXS;
    private double[] baseLineStartYS;
    private double[] baseLineEndXS;
    private double[] baseLineEndYS;

    public AreaToDraw(double[] xs, double[] ys, _Style style)
      : base(xs, ys, style)
    {
    }

    internal override void Draw(IChartSeries series, ChartRenderEngine engine, AnimationMode animationMode = AnimationMode.None, bool isRotated = false, bool isStacked = false)
    {
      // At progress 0 nothing is drawn, and at 1 the stored arrays are drawn directly without
      // building intermediate arrays.
      if (animationValue == 0) return;

      if (animationValue == 1)
      {
        this.DrawPolygons(engine, xs, ys, this.baseLineXS, baseLineYS, isRotated);
        return;
      }

      double[] xsCache;
      double[] ysCache;
      this.GenerateAnimationLines(xs, ys, out xsCache, out ysCache, animationMode, isRotated);

      double[] baseLineXsCache = null;
      double[] baseLineYsCache = null;

      if (this.baseLineXS != null)
      {
        this.GenerateAnimationLines(this.baseLineXS, this.baseLineYS, out baseLineXsCache, out baseLineYsCache, animationMode, isRotated);
        // An empty intermediate baseline is turned into null, so DrawPolygon closes the shape onto
        // the scalar baseLine instead of appending no points at all.
        if (null != baseLineXsCache && 0 == baseLineXsCache.Length)
        {
          baseLineXsCache = null;
          baseLineYsCache = null;
        }
      }

      this.DrawPolygons(engine, xsCache, ysCache, baseLineXsCache, baseLineYsCache, isRotated);
    }

    protected void DrawPolygons(ChartRenderEngine engine, double[] xs, double[] ys, double[] baseLineXS, double[] baseLineYS, bool isRotated)
    {
      engine.Style = style; // we need to reset style every time, cause we may changed theme.
      // xs and ys are split separately, so their runs pair up only if both arrays hold NaN at the
      // same positions; runs of fewer than two points are dropped.
      var xsList = this.SplitListByNullDatas(new System.Collections.Generic.List<double>(xs), 2);
      var ysList = this.SplitListByNullDatas(new System.Collections.Generic.List<double>(ys), 2);
      System.Collections.Generic.List<System.Collections.Generic.List<double>> baseLineXSList = null;
      System.Collections.Generic.List<System.Collections.Generic.List<double>> baseLineYSList = null;
      // A baseline is used only when both of its arrays are present, and its runs are matched to
      // the data runs by index, so it must break at the same places.
      if (baseLineXS != null && baseLineYS != null)
      {
        baseLineXSList = this.SplitListByNullDatas(new System.Collections.Generic.List<double>(baseLineXS), 2);
        baseLineYSList = this.SplitListByNullDatas(new System.Collections.Generic.List<double>(baseLineYS), 2);
      }

      for (int i = 0; i < xsList.Count; i++)
      {
        if (baseLineXSList == null)
        {
          this.DrawPolygon(engine, xsList[i], ysList[i], null, null, isRotated);
        }
        else
        {
          this.DrawPolygon(engine, xsList[i], ysList[i], baseLineXSList[i], baseLineYSList[i], isRotated);
        }
      }
    }

    private void DrawPolygon(ChartRenderEngine engine, System.Collections.Generic.List<double> xs, System.Collections.Generic.List<double> ys, System.Collections.Generic.List<double> baseLineXS, System.Collections.Generic.List<double> baseLineYS, bool isRotated)
    {
      // Work on copies so the closing points added below go into the filled polygon but not into
      // the outline drawn from xs and ys at the end.
      var xsList = new System.Collections.Generic.List<double>(xs);
      var ysList = new System.Collections.Generic.List<double>(ys);
      if (baseLineXS == null || baseLineYS == null)
      {
        // Without baseline points the shape gets two corners on baseLine; upright, xs [1,2,3], ys
        // [5,6,4] and baseLine 0 give the polygon (1,5),(2,6),(3,4),(3,0),(1,0), while rotated,
        // baseLine is an x value and the corners reuse the first and last y.
        if (isRotated)
        {
          var start = ysList[0];
          var end = ysList[ysList.Count - 1];
          xsList.Add(this.baseLine);
          ysList.Add(end);
          xsList.Add(this.baseLine);
          ysList.Add(start);
        }
        else
        {
          var start = xsList[0];
          var end = xsList[xsList.Count - 1];
          xsList.Add(end);
          ysList.Add(this.baseLine);
          xsList.Add(start);
          ysList.Add(this.baseLine);
        }
      }
      else
      {
        // The baseline run is reversed in place, so the outline goes forward along the top and
        // returns backward along the baseline; these are fresh lists from SplitListByNullDatas, so
        // the caller's arrays are left unchanged.
        baseLineXS.Reverse();
        baseLineYS.Reverse();
        xsList.AddRange(baseLineXS);
        ysList.AddRange(baseLineYS);
      }

      // The fill covers the closed shape, while the stroke follows only the original top line.
      engine.DrawPolygon(xsList.ToArray(), ysList.ToArray());
      engine.DrawLines(xs.ToArray(), ys.ToArray());
    }

    /// <summary>
    /// Splits at each NaN and keeps only runs of at least internalListMinCount values; [1, NaN, 2,
    /// 3, NaN, 4, 5] with a minimum of 2 gives [[2,3],[4,5]], and the lone 1 is dropped. Leading or
    /// repeated NaNs produce no empty runs.
    /// </summary>
    private System.Collections.Generic.List<System.Collections.Generic.List<double>> SplitListByNullDatas(System.Collections.Generic.List<double> sourceList, int internalListMinCount)
    {
      System.Collections.Generic.List<System.Collections.Generic.List<double>> results = new System.Collections.Generic.List<System.Collections.Generic.List<double>>();
      System.Collections.Generic.List<double> internalList = new System.Collections.Generic.List<double>();

      foreach (var data in sourceList)
      {
        if (double.IsNaN(data))
        {
          if (internalList.Count >= internalListMinCount)
          {
            results.Add(internalList);
          }
          internalList = new System.Collections.Generic.List<double>();
        }
        else
        {
          internalList.Add(data);
        }
      }

      // The run after the last NaN is kept under the same minimum.
      if (internalList.Count >= internalListMinCount)
      {
        results.Add(internalList);
      }

      return results;
    }

    internal override void PrepareUpdateAnimationStartAndEndStatus(NotifyCollectionChangedEventArgs eventArgs, AnimationProcessType processType, bool isProcessSeries, bool isRotated, PlotElementToDraw oldElementToDraw = null)
    {
      // The base is given null as the old element, so it works from its own saved data; the
      // baseline is prepared the same way only if BackupData saved one.
      base.PrepareUpdateAnimationStartAndEndStatus(eventArgs, processType, isProcessSeries, isRotated, null);

      if (this.oldBaseLineXS != null)
      {
        this.PreparePointUpdateAnimationStartEndStatus(
          eventArgs,
          this.oldBaseLineXS,
          this.oldBaseLineYS,
          this.baseLineXS,
          this.baseLineYS,
          out this.baseLineStartXS,
          out this.baseLineStartYS,
          out this.baseLineEndXS,
          out this.baseLineEndYS);
      }
    }

    internal override void DrawUpdate(IChartSeries series, ChartRenderEngine engine, NotifyCollectionChangedEventArgs eventArgs, bool isRotated = false, bool isStacked = false)
    {
      // At progress 0 the state saved by BackupData is shown, or nothing at all if no old data
      // exist.
      if (animationValue == 0)
      {
        if (oldYS != null)
        {
          this.DrawPolygons(engine, oldXS, oldYS, this.oldBaseLineXS, this.oldBaseLineYS, isRotated);
        }

        return;
      }

      if (1 == this.animationValue)
      {
        // At progress 1 the new data are drawn unless isRemove is set, in which case nothing is
        // drawn.
        if (!this.isRemove)
        {
          this.DrawPolygons(engine, this.xs, this.ys, this.baseLineXS, this.baseLineYS, isRotated);
        }

        return;
      }

      // Each point is interpolated linearly between start and end, so a y going from 10 to 20 at
      // progress 0.25 becomes 12.5; the end arrays need at least as many entries as
      // animationStartXS.
      var lineCount = this.animationStartXS.Length;
      var xsCache = new double[lineCount];
      var ysCache = new double[lineCount];
      double[] baseLineXSCache = null;
      double[] baseLineYSCache = null;

      for (int i = 0; i < lineCount; i++)
      {
        xsCache[i] = this.animationStartXS[i] + (this.animationEndXS[i] - this.animationStartXS[i]) * this.animationValue;
        ysCache[i] = this.animationStartYS[i] + (this.animationEndYS[i] - this.animationStartYS[i]) * this.animationValue;
      }

      // The baseline is tweened the same way only when its start state was prepared; otherwise the
      // caches stay null and the area closes onto the scalar baseLine.
      if (this.baseLineStartXS != null)
      {
        lineCount = this.baseLineStartXS.Length;
        baseLineXSCache = new double[lineCount];
        baseLineYSCache = new double[lineCount];

        for (int i = 0; i < lineCount; i++)
        {
          baseLineXSCache[i] = this.baseLineStartXS[i] + (this.baseLineEndXS[i] - this.baseLineStartXS[i]) * this.animationValue;
          baseLineYSCache[i] = this.baseLineStartYS[i] + (this.baseLineEndYS[i] - this.baseLineStartYS[i]) * this.animationValue;
        }

        if (null != baseLineXSCache && 0 == baseLineXSCache.Length)
        {
          baseLineXSCache = null;
          baseLineYSCache = null;
        }
      }

      this.DrawPolygons(engine, xsCache, ysCache, baseLineXSCache, baseLineYSCache, isRotated);
    }

    internal override void BackupData()
    {
      base.BackupData();
      // Only references are stored, so the saved baseline stays valid only while those arrays are
      // replaced rather than changed in place.
      this.oldBaseLineXS = this.baseLineXS;
      this.oldBaseLineYS = this.baseLineYS;
    }
  }
}
