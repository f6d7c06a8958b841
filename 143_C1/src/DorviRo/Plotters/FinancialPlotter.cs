using System;
using System.Collections.Generic;
using System.Linq;
#if MODERN
using _Brush = System.Windows.Media.Brush;
using _Style = DorviRo.ChartStyle;
using _Font = System.Windows.Text.FontInfo;
#else
using System.Drawing;
using _Brush = System.Drawing.Brush;
using _Font = System.Drawing.Font;
using C1.Win.Chart;
#endif

namespace DorviRo.Plotters
{
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal class FinancialPlotter : BasePlotter
    {
        protected double[] _highs;
        protected double[] _lows;
        protected double[] _opens;
        protected double[] _closes;
        protected bool _isPixel = true;

        public FinancialPlotter(IChart chart, DataInfo dataInfo)
            : base(chart, dataInfo)
        {
            Flags = PlotterFlags.Candle;
        }

        public override _Rect AdjustLimits(_Rect plotRect)
        {
            var minx = this._dataInfo.getMinX();
            var miny = this._dataInfo.getMinY();
            var maxx = this._dataInfo.getMaxX();
            var maxy = this._dataInfo.getMaxY();
            var wx = this._dataInfo.getDeltaX();

           var series = Chart.Series;
            int symsize = 0;
            var n = series.Count;
            for (var i = 0; i < n; i++)
            {
                var ser = series[i];
                if (ser.AxisY != null && ser.AxisY != Chart.AxisY)
                    continue;
                var ys = ser.GetValues(2);
                var xs = ser.GetValues(3);
                var zs = ser.GetValues(4);

                var ns = 0;
                if (ys != null) ns = ys.Length;
                if (xs != null) ns = Math.Min(ns, xs.Length);
                if (zs != null) ns = Math.Min(ns, zs.Length);

                if (ns <= 0)
                    continue;

                var ss = ser.SymbolSize;
                if (ss > symsize)
                    symsize = ss;

                for (var j = 0; j < ns; j++)
                {
                    var list = new List<double>();
                    if (ys != null) list.Add(ys[j]);
                    if (xs != null) list.Add(xs[j]);
                    if (zs != null) list.Add(zs[j]);

                    foreach (var val in list)
                    {
                        if (!DataUtils.IsValid(val))
                            continue;
                        if (double.IsNaN(miny) || val < miny)
                            miny = val;

                        if (double.IsNaN(maxy) || val > maxy)
                            maxy = val;
                    }

                }
            }

            var dx = maxx - minx;
            var rect = Chart.GetPlotRect();
            if (rect.Width > 0)
            {
                symsize += 2;
                var wx1 = rect.Width / (rect.Width - symsize) * dx;
                minx -= 0.5 * (wx1 - dx);
                dx = wx1;
            }

            if (Chart.IsRotated())
            {
                return new _Rect(miny, minx, maxy - miny, dx);
            }
            else
            {
                return new _Rect(minx, miny, dx, maxy - miny);
            }
        }

        public override void PlotSeries(IRenderEngine engine, ISeries series)
        {
            var si = this.Chart.Series.IndexOf(series);
            var ax = this.GetAxisX(series);
            var ay = this.GetAxisY(series);

            _highs = series.GetValues(0);
            var xs = series.GetValues(1);
            _lows = series.GetValues(2);
            _opens = series.GetValues(3);
            _closes = series.GetValues(4);

            var width = 1.0;
            var isRotated = this.Chart.IsRotated();
            var isCandle = (this.Flags & PlotterFlags.Candle) > 0;

            if (this._highs == null)
                return;

            if (xs == null)
                xs = this._dataInfo.getXVals()?.ToArray();
            if (xs != null)
            {
                var dx = this._dataInfo.getDeltaX();
                if (dx > 0 && !_isPixel)
                    width *= dx;
            }

            var len = this._highs.Length;
            var firstBar = true;
            if (xs == null)
            {
                firstBar = false;
                xs = new double[len];
            }
            else
            {
                len = Math.Min(len, xs.Length);
            }
            this.Calculate(len);
            var w = _isPixel ? series.SymbolSize : width;
            var style = this.GetStyle(series);
            var selStyle = this.GetSelectedSymStyle(series);
            if (selStyle != null && selStyle.Fill == null)
                selStyle.Fill = this._chart.GetColor(si);
            var altStyle = ((IStyleProvider)series).GetStyle("AltStyle");
            var si_sel = this.Chart.SelectedSeries == series ? this.Chart.SelectedIndex : -1;
            var brdColor = style.Stroke != null ? style.Stroke : _chart.GetColor(si);
            var fillColor = style.Fill != null ? style.Fill : _chart.GetColor(si);
            engine.SetStroke(brdColor);
            engine.SetStrokeThickness(style.StrokeThickness);
            engine.SetStrokePattern(style.StrokePattern);
            var xmin = isRotated ? ay.GetMin() : ax.GetMin();
            var xmax = isRotated ? ay.GetMax() : ax.GetMax();
            var custom = series.HasCustomSymbol;

            var rc = GetClipRect(ax,ay);
            rc.Left -= 10;
            rc.Width += 20;
            engine.SetClipRect(rc);

            for (var k = 0; k < len; k++)
            {
                var x0 = firstBar ? xs[k] : k;
                if (!DataUtils.IsValid(x0) || x0 < xmin || x0 > xmax)
                    continue;
                var item = this.GetItem(k, x0);
                if (altStyle != null)
                {
                    engine.SetFill(item.Open >= item.Close ? fillColor : altStyle.Fill);
                    engine.SetStroke( item.Open >= item.Close ? brdColor : altStyle.Stroke);
                }
                else
                {
                    engine.SetFill(item.Open >= item.Close ? fillColor : null);
                    engine.SetStroke(brdColor);
                }

                if (custom)
                    this.DrawCustomSymbol(engine, series, ax, ay, si, k, w, item, isCandle);
                else
                    this.DrawSymbol(engine, ax, ay, si, k, w, item, isCandle);
            }
            engine.SetClipRect(null);
        }

        protected virtual void DrawSymbol(IRenderEngine engine, IAxis ax, IAxis ay, int si, int pi, double w, FinItem item, bool isCandle)
        {
            var x = item.X;
            var high = item.High;
            var low = item.Low;
            var open = item.Open;
            var close = item.Close;
            var pt = new DataPoint(si, pi, x, high);
            RectArea area;

            double top = double.NaN;
            double bot = double.NaN;
            double left = double.NaN;
            double right = double.NaN;

            var isRotated = this.Chart.IsRotated();
            if (isRotated)
            {
                var t = ay;
                ay = ax;
                ax = t;
            }

            if (!_isPixel)
            {
                left = ax.Convert(x - 0.5 * w);
                right = ax.Convert(x + 0.5 * w);
                if (left > right)
                {
                    var md = left;
                    left = right;
                    right = md;
                }
            }

            x = ax.Convert(x);
            if (_isPixel)
            {
                left = x - 0.5 * w;
                right = x + 0.5 * w;
            }

            if (isCandle)
            {
                if (DataUtils.IsValid(open, close))
                {
                    open = ay.Convert(open);
                    close = ay.Convert(close);
                    top = Math.Min(open, close);

                    double center = Math.Max(1, Math.Abs(open - close));
                    bot = top + center; //bottom pos

                    if (isRotated)
                    {
                        engine.DrawRect(top, left, bot - top, right - left);
                        area = new RectArea(new _Rect(top, left, bot - top, right - left));
                    }
                    else
                    {
                        engine.DrawRect(left, top, right - left, bot - top);
                        area = new RectArea(new _Rect(left, top, right - left, bot - top));
                    }
                    area.Tag = pt;
                    this.HitTester.Add(area, si);
                }
                if (DataUtils.IsValid(high))
                {
                    high = ay.Convert(high);
                    if (!double.IsNaN(top))
                    {
                        if (isRotated)
                            engine.DrawLine(bot, x, high, x);
                        else
                            engine.DrawLine(x, top, x, high);
                    }
                }
                if (DataUtils.IsValid(low))
                {
                    low = ay.Convert(low);
                    if (!double.IsNaN(bot))
                    {
                        if (isRotated)
                            engine.DrawLine(top, x, low, x);
                        else
                            engine.DrawLine(x, bot, x, low);
                    }
                }
            }
            else
            {
                if (DataUtils.IsValid(high, low))
                {
                    high = ay.Convert(high);
                    low = ay.Convert(low);
                    top = Math.Min(high, low);
                    bot = top + Math.Abs(high - low);
                    if (isRotated)
                    {
                        engine.DrawLine(low, x, high, x);
                        area = new RectArea(new _Rect(top, left, bot - top, right - left));
                    }
                    else
                    {
                        engine.DrawLine(x, low, x, high);
                        area = new RectArea(new _Rect(left, top, right - left, bot - top));
                    }
                    area.Tag = pt;
                    this.HitTester.Add(area, si);
                }
                if (DataUtils.IsValid(open))
                {
                    open = ay.Convert(open);
                    if (isRotated)
                        engine.DrawLine(open, left, open, x);
                    else
                        engine.DrawLine(left, open, x, open);
                }
                if (DataUtils.IsValid(close))
                {
                    close = ay.Convert(close);
                    if (isRotated)
                        engine.DrawLine(close, x, close, right);
                    else
                        engine.DrawLine(x, close, right, close);
                }
            }
        }

        private void DrawCustomSymbol(IRenderEngine engine, ISeries series, IAxis ax, IAxis ay, int si, int pi, double w, FinItem item, bool isCandle)
        {
            var x0 = ax.Convert(item.X);
            var y0 = ay.Convert(0.5*(item.High+item.Low));
            if (series.OnSymbolRendering(engine, pi, x0, y0))
            {
                this.DrawSymbol(engine, ax, ay, si, pi, w, item, isCandle);
            }
            series.OnSymbolRendered(engine, pi, x0, y0);
        }

        protected virtual FinItem GetItem(int i, double x)
        {
            return new FinItem
                       {
                           X = x,
                           High = _highs[i],
                           Low = _lows != null && i < _lows.Length ? _lows[i] : double.NaN,
                           Open = _opens != null && i < _opens.Length ? _opens[i] : double.NaN,
                           Close = _closes != null && i < _closes.Length ? _closes[i] : double.NaN,
                       };
        }

        protected virtual void Calculate(int len)
        {

        }
    }
}
