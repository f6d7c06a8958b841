/*
 * Draws one financial point as a candlestick or as a high-low bar with open and close ticks,
 * upright or rotated, and animates it. The load animation fades the colours in by scaling their
 * alpha with animationValue. For updates, PrepareUpdateAnimationStartAndEndStatus records start
 * and end values for the six numbers and the style, and DrawUpdate interpolates both, so added
 * points fade in and removed ones fade out. All drawing passes through DrawElementBase with x,
 * high, low, open, close and halfColumnWidth in that order.
 */
using System;
using System.Collections.Specialized;
using C1.Android.Core;

namespace C1.Android.Chart
{
  internal class FinancialToDraw : PlotElementToDraw
  {
    /// <summary>
    /// Chooses the body-and-wicks candle form over the bar form.
    /// </summary>
    internal bool isCandle;
    /// <summary>
    /// Drawing coordinates; high, low, open and close lie on one axis and x on the other, and the
    /// pair is swapped when the chart is rotated.
    /// </summary>
    internal double x;
    internal double high;
    internal double low;
    internal double open;
    internal double close;
    internal double halfColumnWidth;

    /// <summary>
    /// Tween endpoints and styles for DrawUpdate; they stay unset until
    /// PrepareUpdateAnimationStartAndEndStatus runs, and DrawUpdate reads endStyle without a null
    /// check.
    /// </summary>
    private double startX;
    private double endX;
    private double startHigh;
    private double endHigh;
    private double startLow;
    private double endLow;
    private double startOpen;
    private double endOpen;
    private double startClose;
    private double endClose;
    private double startHalfColumnWidth;
    private double endHalfColumnWidth;
    private _Style startStyle;
    private _Style endStyle;

    public FinancialToDraw(_Style style)
      : base(style, -1)
    {
    }

    public FinancialToDraw(_Style style, bool isCandle, bool isRotated, double x, double high, double low, double open, double close, double halfColumnWidth = -1)
      : this(style)
    {
      this.isCandle = isCandle;
      this.x = x;
      this.high = high;
      this.low = low;
      this.open = open;
      this.close = close;
      this.halfColumnWidth = halfColumnWidth;
    }

    internal override void Draw(IChartSeries series, ChartRenderEngine engine, AnimationMode animationMode = AnimationMode.None, bool isRotated = false, bool isStacked = false)
    {
      if (animationValue == 0) return;

      // we need clone it for keep arr[i].Style unchanged.
      engine.Style = this.style.Clone();
      // Between 0 and 1 the stroke and fill keep their RGB but take the style's alpha scaled by
      // progress; SetStroke and SetFill write into the engine's held style, which is why that
      // style is a clone.
      if (animationValue != 1)
      {
        engine.SetStroke(this.GetColorAlpha(null, this.style.Stroke, animationValue));
        engine.SetFill(this.GetColorAlpha(null, this.style.Fill, animationValue));
      }

      this.DrawElementBase(series, engine, isRotated,
        new object[] { x, high, low, open, close, halfColumnWidth });
    }

    private void DrawElement(ChartRenderEngine engine, bool isRotated, double x, double high, double low, double open, double close, double halfColumnWidth)
    {
      // Stays NaN when open or close is invalid, which suppresses both wicks as well as the body.
      double fixedOpen = double.NaN, fixedClose = double.NaN;
      // candle
      if (this.isCandle)
      {
        // The body starts at min(open, close) and is at least 1 tall so equal prices still show;
        // open 10 and close 10.2 give a body from 10 to 11.
        if (DataUtils.IsValid(open, close))
        {
          fixedOpen = Math.Min(open, close);
          var height = Math.Max(1, Math.Abs(open - close));
          fixedClose = fixedOpen + height;
          if (isRotated)
            engine.DrawRect(fixedOpen, x - halfColumnWidth, fixedClose - fixedOpen, halfColumnWidth * 2);
          else
            engine.DrawRect(x - halfColumnWidth, fixedOpen, halfColumnWidth * 2, fixedClose - fixedOpen);
        }

        // Upright, the high wick runs from the body's lower-coordinate edge to high and the low
        // wick runs from its higher-coordinate edge to low; rotated, the two edges are swapped.
        if (DataUtils.IsValid(high) && !double.IsNaN(fixedOpen))
          if (isRotated)
          {
            engine.DrawLine(fixedClose, x, high, x);
          }
          else
            engine.DrawLine(x, fixedOpen, x, high);

        if (DataUtils.IsValid(low) && !double.IsNaN(fixedClose))
          if (isRotated)
            engine.DrawLine(fixedOpen, x, low, x);
          else
            engine.DrawLine(x, fixedClose, x, low);
      }
      else // bar
      {
        // Each part of the bar is drawn only if its values are valid; upright, the open tick is
        // left of x and the close tick right of it, while rotated, open points toward x +
        // halfColumnWidth and close toward x - halfColumnWidth.
        if (DataUtils.IsValid(high, low))
        {
          if (isRotated)
            engine.DrawLine(low, x, high, x);
          else
            engine.DrawLine(x, low, x, high);
        }
        if (DataUtils.IsValid(open))
        {
          if (isRotated)
            engine.DrawLine(open, x + halfColumnWidth, open, x);
          else
            engine.DrawLine(x - halfColumnWidth, open, x, open);
        }

        if (DataUtils.IsValid(close))
        {
          if (isRotated)
            engine.DrawLine(close, x, close, x - halfColumnWidth);
          else
            engine.DrawLine(x, close, x + halfColumnWidth, close);
        }
      }
    }

    /// <summary>
    /// Unpacks the six values in GetOriginalParameters order; each must be a boxed double or the
    /// cast throws.
    /// </summary>
    protected override void DrawElement(IChartSeries series, ChartRenderEngine engine, bool isRotated, object[] parameters)
    {
      double x = (double)parameters[0];
      double high = (double)parameters[1];
      double low = (double)parameters[2];
      double open = (double)parameters[3];
      double close = (double)parameters[4];
      double halfColumnWidth = (double)parameters[5];
      this.DrawElement(engine, isRotated, x, high, low, open, close, halfColumnWidth);
    }

    /// <summary>
    /// Builds render event arguments placed at x and halfway between high and low, with zero size;
    /// the series must be a ChartSeries.
    /// </summary>
    private SymbolEventArgs CreateRenderSymbolEventArgs(IChartSeries series, ChartRenderEngine engine, bool isRotated, object[] parameters)
    {
      double x = (double)parameters[0];
      double high = (double)parameters[1];
      double low = (double)parameters[2];

      C1Point posize = new C1Point(x, .5 * (high + low));
      C1Size Symbolsize = new C1Size(0, 0);

      var elementRenderArgs = new SymbolEventArgs(engine, (ChartSeries)series, this.PointIndex, posize, Symbolsize)
      {
        SymbolSize = ((ChartSeries)series).SymbolSize
      };
      return elementRenderArgs;
    }

    internal override object[] GetOriginalParameters()
    {
      object[] parameters = new object[6];

      parameters[0] = x;
      parameters[1] = high;
      parameters[2] = low;
      parameters[3] = open;
      parameters[4] = close;
      parameters[5] = halfColumnWidth;

      return parameters;
    }

    /// <summary>
    /// Reads colours as packed ARGB ints and returns the end colour's RGB with a new alpha. Without
    /// a start colour the end alpha is scaled by rate, so 0x80 at 0.5 becomes 0x40; with one, the
    /// alpha moves from the start alpha toward the end alpha, and the start colour supplies only
    /// its alpha. The result is a boxed int.
    /// </summary>
    private object GetColorAlpha(object startColor, object endColor, double rate)
    {
      int endColorI = ColorEx.GetIntColor(endColor);
      int endColorA = (endColorI >> 24) & 0xFF;
      int red = (endColorI >> 16) & 0xFF;
      int green = (endColorI >> 8) & 0xFF;
      int blue = (endColorI >> 0) & 0xFF;

      int intColor;

      if (startColor == null)
      {
        endColorA = (int)((double)endColorA * rate);
      }
      else
      {
        int startColorI = ColorEx.GetIntColor(startColor);
        int startColorA = (startColorI >> 24) & 0xFF;
        endColorA = (int)((double)startColorA + ((double)endColorA - startColorA) * rate);
      }

      intColor = (endColorA << 24) + (red << 16) + (green << 8) + blue;
      return intColor;
    }

    internal override void DrawUpdate(IChartSeries series, ChartRenderEngine engine, NotifyCollectionChangedEventArgs eventArgs, bool isRotated = false, bool isStacked = false)
    {
      // All six values are interpolated linearly, so x going from 40 to 60 at progress 0.25 gives
      // 45.
      double xcache = this.startX + (this.endX - this.startX) * this.animationValue;
      double highcache = this.startHigh + (this.endHigh - this.startHigh) * this.animationValue;
      double lowcache = this.startLow + (this.endLow - this.startLow) * this.animationValue;
      double opencache = this.startOpen + (this.endOpen - this.startOpen) * this.animationValue;
      double closecache = this.startClose + (this.endClose - this.startClose) * this.animationValue;
      double halfwidthcache = this.startHalfColumnWidth + (this.endHalfColumnWidth - this.startHalfColumnWidth) * this.animationValue;

      // Drawing uses a clone so the faded colours below leave this.style unchanged.
      var currentStyle = this.style.Clone();
      object sfill = null, sstroke = null;
      // With no start style the start alpha counts as 0, so the colour fades in from transparent.
      if (this.startStyle != null)
      {
        sfill = this.startStyle.Fill;
        sstroke = this.startStyle.Stroke;
      }

      currentStyle.Fill = this.GetColorAlpha(sfill, this.endStyle.Fill, this.animationValue);
      currentStyle.Stroke = this.GetColorAlpha(sstroke, this.endStyle.Stroke, this.animationValue);

      engine.Style = currentStyle;

      this.DrawElementBase(series, engine, isRotated,
        new object[] { xcache, highcache, lowcache, opencache, closecache, halfwidthcache });
    }

    internal override void BackupData()
    {
    }

    /// <summary>
    /// With no old element the point stays at its new place and fades in from alpha 0. When
    /// eventArgs reports a removal and isProcessSeries is set, it stays at the old element's place
    /// and fades out to alpha 0. Otherwise it moves from the old values to its own with no colour
    /// change. Any old element must be a FinancialToDraw, and eventArgs must be non-null once one
    /// is given.
    /// </summary>
    internal override void PrepareUpdateAnimationStartAndEndStatus(NotifyCollectionChangedEventArgs eventArgs, AnimationProcessType processType, bool isProcessSeries, bool isRotated, PlotElementToDraw oldElementToDraw = null)
    {
      double value;

      if (oldElementToDraw == null)
      {
        this.endX = this.startX = value = this.x;
        this.endHigh = this.startHigh = value = this.high;
        this.endLow = this.startLow = value = this.low;
        this.endOpen = this.startOpen = value = this.open;
        this.endClose = this.startClose = value = this.close;
        this.endHalfColumnWidth = this.startHalfColumnWidth = value = this.halfColumnWidth;

        this.startStyle = this.style.Clone();
        this.endStyle = this.style.Clone();
        this.startStyle.Fill = this.GetColorAlpha(null, startStyle.Fill, 0);
        this.startStyle.Stroke = this.GetColorAlpha(null, startStyle.Stroke, 0);
        return;
      }

      if ((eventArgs.Action == NotifyCollectionChangedAction.Remove) && isProcessSeries)
      {
        var old = (FinancialToDraw)oldElementToDraw;
        this.endX = this.startX = value = old.x;
        this.endHigh = this.startHigh = value = old.high;
        this.endLow = this.startLow = value = old.low;
        this.endOpen = this.startOpen = value = old.open;
        this.endClose = this.startClose = value = old.close;
        this.endHalfColumnWidth = this.startHalfColumnWidth = value = old.halfColumnWidth;

        this.startStyle = old.style.Clone();
        this.endStyle = old.style.Clone();
        this.endStyle.Fill = this.GetColorAlpha(null, endStyle.Fill, 0);
        this.endStyle.Stroke = this.GetColorAlpha(null, endStyle.Stroke, 0);
      }
      else
      {
        var old = (FinancialToDraw)oldElementToDraw;
        this.startX = old.x;
        this.startHigh = old.high;
        this.startLow = old.low;
        this.startOpen = old.open;
        this.startClose = old.close;
        this.startHalfColumnWidth = old.halfColumnWidth;
        this.endX = this.x;
        this.endHigh = this.high;
        this.endLow = this.low;
        this.endOpen = this.open;
        this.endClose = this.close;
        this.endHalfColumnWidth = this.halfColumnWidth;

        // Start and end share one clone, so GetColorAlpha keeps the alpha constant during the
        // move.
        this.startStyle = this.endStyle = this.style.Clone();
      }
    }
  }
}
