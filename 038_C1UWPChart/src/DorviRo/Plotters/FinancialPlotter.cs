/*
 * Plots financial series as candlesticks or as high-low bars, reading highs from value index 0, X
 * from 1, lows from 2, opens from 3 and closes from 4. AdjustLimits widens the Y range with lows,
 * opens and closes of series on the main Y axis, and pads X by the largest symbol size. PlotSeries
 * stores the arrays in fields, calls the Calculate hook, builds a FinItem for each visible point
 * through GetItem and passes it to DrawSymbol. DrawSymbol converts the item to screen units,
 * registers a hit area and saves a FinancialToDraw entry.
 */
using C1.UWP.Chart;
using C1.UWP.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using Windows.Foundation;

namespace DorviRo.Plotters
{
    internal class FinancialPlotter : BasePlotter
    {
        #region fields
        /// <summary>
        /// Arrays of the series last plotted, set by PlotSeries and read by GetItem; any of them
        /// except _highs may be null when GetItem runs.
        /// </summary>
        protected double[] _highs, _lows, _opens, _closes;
        /// <summary>
        /// When true, the symbol width is SymbolSize in pixels; when false it is one X step in data
        /// units.
        /// </summary>
        protected bool _isPixel = true;
        #endregion

        public FinancialPlotter(IChart chart, DataInfo dataInfo) : base(chart, dataInfo)
        {
            // With the Candle flag PlotSeries draws candle bodies; without it, it draws high-low
            // bars.
            Flags = PlotterFlags.Candle;
        }

        /// <summary>
        /// The Y range from the data info is widened only by lows, opens and closes; highs are not
        /// read here.
        /// </summary>
        public override _Rect AdjustLimits(_Rect plotRect)
        {
            double xMin = _dataInfo.getMinX();
            double yMin = _dataInfo.getMinY();
            double xMax = _dataInfo.getMaxX();
            double yMax = _dataInfo.getMaxY();
            double deltaX = _dataInfo.getDeltaX();

            var seriesList = Chart.Series;
            var n = seriesList.Count;
            int maxSymbolSize = 0;

            for (int i = 0; i < n; i++)
            {
                IChartSeries ser = seriesList[i];
                if (ser.AxisY != null && ser.AxisY != Chart.AxisY)
                    continue;
                var lows = ser.GetValues(2);
                var opens = ser.GetValues(3);
                var closes = ser.GetValues(4);

                // xlen starts from the lows, so a series without lows is skipped, and the other
                // arrays can only shorten it.
                int xlen = 0;
                if (lows != null)
                    xlen = lows.Length;
                if (opens != null)
                    xlen = Math.Min(xlen, opens.Length);
                if (closes != null)
                    xlen = Math.Min(xlen, closes.Length);
                if (xlen <= 0)
                    continue;

                int symbolSize = ser.SymbolSize;
                if (symbolSize > maxSymbolSize)
                    maxSymbolSize = symbolSize;

                for (int j = 0; j < xlen; j++)
                {
                    List<double> values = new List<double>();
                    if (lows != null)
                        values.Add(lows[j]);
                    if (opens != null)
                        values.Add(opens[j]);
                    if (closes != null)
                        values.Add(closes[j]);

                    foreach (var z in values)
                    {
                        if (DataUtils.IsValid(z))
                        {
                            // NaN limits are replaced by the first valid value.
                            if (double.IsNaN(yMin) || z < yMin)
                                yMin = z;
                            if (double.IsNaN(yMax) || z > yMax)
                                yMax = z;
                        }
                    }
                }
            }

            var xExt = xMax - xMin;
            var plotBounds = Chart.GetPlotRect();
            if (plotBounds.Width > 0)
            {
                // Pads X so a symbol of the largest size plus 2 pixels fits. Plot width 400, size
                // 8 and X extent 10 give 400/390*10 ≈ 10.26, and xMin moves left by about 0.13,
                // half the increase.
                maxSymbolSize += 2;
                var xExt2 = plotBounds.Width / (plotBounds.Width - maxSymbolSize) * xExt;
                xMin -= 0.5 * (xExt2 - xExt);
                xExt = xExt2;
            }

            // Rotated charts get the value range first.
            if (!Chart.IsRotated())
                return new _Rect(xMin, yMin, xExt, yMax - yMin);
            else
                return new _Rect(yMin, xMin, yMax - yMin, xExt);
        }

        public override void PlotSeries(IRenderEngine engine, IChartSeries series)
        {
            ((ChartSeries)series).PlotElementToDrawList.Clear();
            ((ChartSeries)series).AnimationPlotElementToDrawList.Clear();
            int seriesIndex = Chart.Series.IndexOf(series);
            var axisX = GetAxisX(series);
            var axisY = GetAxisY(series);

            _highs = series.GetValues(0);
            var xx = series.GetValues(1);
            _lows = series.GetValues(2);
            _opens = series.GetValues(3);
            _closes = series.GetValues(4);
            double deltaX = 1.0;

            bool rot = Chart.IsRotated();

            bool doBars = (Flags & PlotterFlags.Candle) > 0;

            // Without high values nothing is drawn. Missing X values come from the data info, and
            // if none exist there, points are placed at their index.
            if (_highs == null)
                return;

            if (xx == null)
            {
                var xvals = _dataInfo.getXVals();
                if (xvals != null)
                    xx = xvals.ToArray();
            }

            if (xx != null)
            {
                var dx = _dataInfo.getDeltaX();
                // In data-unit mode the width becomes one X step.
                if (dx > 0 && !_isPixel)
                {
                    deltaX *= dx;
                }
            }

            // len is the shortest of the arrays present, so no index below runs past any of them.
            int len = _highs.Length;
            if (_lows != null)
                len = Math.Min(len, _lows.Length);
            if (_opens != null)
                len = Math.Min(len, _opens.Length);
            if (_closes != null)
                len = Math.Min(len, _closes.Length);
            bool xDefined = true;
            if (xx == null)
            {
                xDefined = false;
                xx = new double[len];
            }
            else
            {
                len = Math.Min(len, xx.Length);
            }
            // Calculate runs once len is known and before the first GetItem.
            Calculate(len);

            double width = _isPixel ? series.SymbolSize : deltaX;
            var mainStyle = GetStyle(series);
            var selStyle = GetSelectedSymStyle(series);
            if (selStyle != null && selStyle.Fill == null)
                selStyle.Fill = _chart.GetColor(seriesIndex);

            var altStyle = ((IStyleProvider)series).GetStyle("AltStyle");

            int seri = -1;
            if (SeriesIsEqual(Chart.SelectedSeries, series))
                seri = Chart.SelectedIndex;

            object fillColor = mainStyle.Fill != null ? mainStyle.Fill : _chart.GetColor(seriesIndex);
            object strokeColor = mainStyle.Stroke != null ? mainStyle.Stroke : _chart.GenerateBorderColor(fillColor);

            engine.SetStroke(strokeColor);
            engine.SetStrokeThickness(mainStyle.StrokeThickness);
            engine.SetStrokePattern(mainStyle.StrokePattern);

            var xMin = rot ? axisY.GetMin() : axisX.GetMin();
            var xMax = rot ? axisY.GetMax() : axisX.GetMax();

            var r = Chart.GetPlotRect();
            // The clip is widened by 10 pixels on the left and right so that symbols at the plot
            // edges are not cut off there.
            r.Left -= 10;
            r.Width += 20;
            engine.SetClipRect(new Rect(r.Left, r.Top, r.Width, r.Height));

            for (int i = 0; i < len; ++i)
            {
                var x = xDefined ? xx[i] : i;

                // Points with invalid X, or X outside the category axis range (the Y axis when
                // rotated), are skipped.
                if (DataUtils.IsValid(x) && xMin <= x && x <= xMax)
                {
                    // A new style object for each point, because each saved element keeps its own.
                    var d2 = new _Style();
                    d2.Stroke = strokeColor;
                    d2.StrokeThickness = mainStyle.StrokeThickness;
                    d2.StrokePattern = mainStyle.StrokePattern;

                    var item = GetItem(i, x);

                    // Open at or above close uses the series colors. Otherwise the point takes
                    // AltStyle's fill and stroke if AltStyle sets anything, or an empty body with
                    // the series stroke. A NaN open or close makes the comparison false and takes
                    // the second choice, so open 10 with close 12 is drawn hollow when there is no
                    // AltStyle.
                    if (altStyle.Stroke != null || altStyle.Fill != null || altStyle.StrokePattern != null)
                    {
                        engine.SetFill(item.Open >= item.Close ? fillColor : altStyle.Fill);
                        engine.SetStroke(item.Open >= item.Close ? strokeColor : altStyle.Stroke);
                        d2.Fill = item.Open >= item.Close ? fillColor : altStyle.Fill;
                        d2.Stroke = item.Open >= item.Close ? strokeColor : altStyle.Stroke;
                    }
                    else
                    {
                        engine.SetFill(item.Open >= item.Close ? fillColor : null);
                        engine.SetStroke(strokeColor);
                        d2.Fill = item.Open >= item.Close ? fillColor : null;
                        d2.Stroke = strokeColor;
                    }

                    DrawSymbol(engine, d2, axisX, axisY, seriesIndex, i, width, item, doBars, series);
                }
            }

            engine.SetClipRect(null);
        }

        /// <summary>
        /// Converts one item to screen units and saves it; the hit-test point keeps the raw X and
        /// high values.
        /// </summary>
        protected virtual void DrawSymbol(IRenderEngine engine, _Style styleInEngine, IChartAxis ax, IChartAxis ay,
            int si, int pi, double w, FinItem item, bool isCandle, IChartSeries series)
        {
            var x = item.X;
            var hi = item.High;
            var lo = item.Low;
            var op = item.Open;
            var cl = item.Close;

            var dp = new ChartDataPoint(si, pi, x, hi);
            RectArea aa;

            double xe = double.NaN;
            double xre = double.NaN;
            double y1 = double.NaN;
            double y2 = double.NaN;

            bool rot = Chart.IsRotated();
            // The swap puts the category axis in ax and the value axis in ay, so the code below
            // serves both orientations.
            if (rot) // on flip axis ranges
            {
                var tmp = ay;
                ay = ax;
                ax = tmp;
            }

            // Data-unit widths are converted edge by edge and then ordered, so xe is always the
            // smaller screen value.
            if (!_isPixel)
            {
                xe = ax.Convert(x - 0.5 * w);
                xre = ax.Convert(x + 0.5 * w);
                if (xe > xre)
                {
                    var tmp = xe;
                    xe = xre;
                    xre = tmp;
                }
            }

            x = ax.Convert(x);
            // Pixel widths are applied around the center after it is converted.
            if (_isPixel)
            {
                xe = x - 0.5 * w;
                xre = x + 0.5 * w;
            }

            if (isCandle)
            {
                // Candles hit-test on the body between open and close. With open or close invalid
                // no hit area is added, but the element is still saved.
                if (DataUtils.IsValid(op, cl))
                {
                    op = ay.Convert(op);
                    cl = ay.Convert(cl);
                    y1 = Math.Min(op, cl);
                    // The body is at least 1 pixel tall, so equal open and close still give a hit
                    // area.
                    var hgt = Math.Max(1, Math.Abs(op - cl));
                    y2 = y1 + hgt;
                    if (rot)
                    {
                        aa = new RectArea(new _Rect(y1, xe, y2 - y1, xre - xe));
                    }
                    else
                    {
                        aa = new RectArea(new _Rect(xe, y1, xre - xe, y2 - y1));
                    }
                    aa.Tag = dp;
                    HitTester.Add(aa, si);
                }

                if (DataUtils.IsValid(hi))
                    hi = ay.Convert(hi);

                if (DataUtils.IsValid(lo))
                    lo = ay.Convert(lo);
            }
            else
            {
                // Bars hit-test on the span from high to low.
                if (DataUtils.IsValid(hi, lo))
                {
                    hi = ay.Convert(hi);
                    lo = ay.Convert(lo);
                    y1 = Math.Min(hi, lo);
                    y2 = y1 + Math.Abs(hi - lo);
                    if (rot)
                    {
                        aa = new RectArea(new _Rect(y1, xe, y2 - y1, xre - xe));
                    }
                    else
                    {
                        aa = new RectArea(new _Rect(xe, y1, xre - xe, y2 - y1));
                    }
                    aa.Tag = dp;
                    HitTester.Add(aa, si);
                }

                if (DataUtils.IsValid(op))
                    op = ay.Convert(op);

                if (DataUtils.IsValid(cl))
                    cl = ay.Convert(cl);
            }

            // Values that were invalid are passed on unconverted, and the width passed is half the
            // symbol width.
            SaveElementToDraw(series, styleInEngine, isCandle, rot, x, hi, lo, op, cl, w * 0.5);
        }

        private void SaveElementToDraw(IChartSeries series, _Style style, bool isCandle,
            bool isRotated, double x, double high, double low, double open, double close, double columnWidth)
        {
            var ptd = new FinancialToDraw(style, isCandle, isRotated, x, high, low, open, close, columnWidth);
            ((ChartSeries)series).PlotElementToDrawList.Add(ptd);
        }

        /// <summary>
        /// Missing low, open or close arrays give NaN; an override can return other values for
        /// point i.
        /// </summary>
        protected virtual FinItem GetItem(int i, double x)
        {
            return new FinItem
            {
                X = x,
                High = _highs[i],
                Low = _lows != null ? _lows[i] : double.NaN,
                Open = _opens != null ? _opens[i] : double.NaN,
                Close = _closes != null ? _closes[i] : double.NaN,
            };
        }

        /// <summary>
        /// Empty hook, called with the drawable length before any item is built.
        /// </summary>
        protected virtual void Calculate(int len)
        {
        }
    }
}
