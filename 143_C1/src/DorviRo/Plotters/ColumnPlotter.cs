using System;
using System.Collections.Generic;
using System.Linq;

#if MODERN
using _Brush = System.Windows.Media.Brush;
using _Style = DorviRo.ChartStyle;
#else
using System.Drawing;
using _Brush = System.Drawing.Brush;
using C1.Win.Chart;
#endif

namespace DorviRo.Plotters
{
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal class ColumnPlotter : BasePlotter
    {
        const double DEFAULT_WIDTH = 0.7;

        private double _origin;
        private int iser;
        private int nser;

        protected Dictionary<double, Dictionary<int, double>> stackGroupPos = new Dictionary<double, Dictionary<int, double>>();
        protected Dictionary<double, Dictionary<int, double>> stackGroupNeg = new Dictionary<double, Dictionary<int, double>>();

        public ColumnPlotter(IChart chart, DataInfo info)
            : base(chart, info)
        {
        }

        public bool IsRelative { get; set; }

        public override void Clear()
        {
            base.Clear();
            this.iser = 0;
            this.nser = 0;

            stackGroupPos.Clear();
            stackGroupNeg.Clear();
        }

        public override _Rect AdjustLimits(_Rect plotRect)
        {
            var ch = this.Chart;
            for (var i = 0; i < ch.Series.Count; i++)
            {
                var ser = ch.Series[i];
                if (ser.ChartType != null && ser.ChartType != ChartType.Column && ser.ChartType != ChartType.Bar)
                    continue;
                if (ser.AxisX != null && ser.AxisX != ch.AxisX)
                    continue;
                if (ser.AxisY != null && ser.AxisY != ch.AxisY)
                    continue;
                this.nser++;
            }

            if (this.nser == 0)
                return plotRect;

            var minx = this._dataInfo.getMinX();
            var miny = this._dataInfo.getMinY();
            var maxx = this._dataInfo.getMaxX();
            var maxy = this._dataInfo.getMaxY();
            var dx = this._dataInfo.getDeltaX();
            if (dx <= 0) dx = 1;
            if (ch.IsRotated())
            {
                this._origin = double.IsNaN(ch.AxisY.Origin) ? 0 : ch.AxisY.Origin;
                if (double.IsNaN(ch.AxisY.LogBase) && this.nser > 0)
                {
                    if (this._origin > maxy)
                        maxy = this._origin;
                    else if (this._origin < miny)
                        miny = this._origin;
                }

                return new _Rect(miny, minx - 0.5 * dx, maxy - miny, maxx - minx + dx);
            }
            else
            {
                this._origin = double.IsNaN(ch.AxisX.Origin) ? 0 : ch.AxisX.Origin;
                if (double.IsNaN(this.Chart.AxisY.LogBase) && this.nser > 0)
                {
                    if (this._origin > maxy)
                        maxy = this._origin;
                    else if (this._origin < miny)
                        miny = this._origin;
                }

                return new _Rect(minx - 0.5 * dx, miny, maxx - minx + dx, maxy - miny);
            }
        }

        public virtual double GetSymbolOrigin(ISeries ser, double origin, int i, int len)
        {
            return origin;
        }

        public virtual _Style GetSymbolStyle(ISeries ser, int i, int len)
        {
            return null;
        }

        public override void PlotSeries(IRenderEngine engine, ISeries series)
        {
            var iser = this.iser;
            var nser = this.nser;
            var ignore = false;
            if (this.Chart.ChartType != ChartType.Column && this.Chart.ChartType != ChartType.Bar)
            {
                iser = 0;
                nser = 1;
                ignore = true;
            }
            if ((series.AxisX != null && series.AxisX != this.Chart.AxisX) || (series.AxisY != null && series.AxisY != this.Chart.AxisY))
            {
                iser = 0;
                nser = 1;
                ignore = true;
            }
            if (nser == 0)
                nser = 1;
            var si = this.Chart.Series.IndexOf(series);

            var width = DEFAULT_WIDTH;
            var shift = 0.0;
            var ax = this.GetAxisX(series);
            var ay = this.GetAxisY(series);

            int groupLength = this._dataInfo.GroupLength;

            var cs = this.GetOption<ElementSize>("ClusterSize");
            if (cs.SizeType == ElementSizeType.Percentage)
            {
                shift = 0;
                width = cs.Value / 100;
            }
            else
            {
                shift = cs.Value;
                width = 1.0;
            }
            if (this.IsRelative)
            {
                shift = 0;
                width = 1.0;
            }

            var w2 = width / nser;
            var xs = series.GetValues(0);
            var ys = series.GetValues(1);

            if (xs == null)
                return;

            if (ys != null)
            {
                var deltax = this._dataInfo.getDeltaX();
                if (deltax <= 0 && ys.Length > 1)
                    deltax = Math.Abs(ys[1] - ys[0]);
                if (deltax > 0)
                {
                    width *= deltax;
                    w2 *= deltax;
                }
            }
            var i = this.Chart.Series.IndexOf(series);

            var style = this.GetStyle(series);
            var selStyle = this.GetSelectedSymStyle(series);
            if (selStyle != null && selStyle.Fill == null)
                selStyle.Fill = this._chart.GetColor(i);
            var altStyle = ((IStyleProvider)series).GetStyle("AltStyle");
            var si_sel = this.Chart.SelectedSeries == series ? this.Chart.SelectedIndex : -1;
            var brdColor = style.Stroke;
            var fillColor = style.Fill;
            if (brdColor == null && fillColor == null)
            {
                brdColor = fillColor = _chart.GetColor(i);
                fillColor = AddTransparency(fillColor);
            }
            else if (fillColor == null && IsSelected(series))
            {
                fillColor = _chart.GetColor(i);
                fillColor = AddTransparency(fillColor);
            }
            var serFill = fillColor;
            var serBrd = brdColor;
            var len = xs.Length;
            if (ys != null)
                len = Math.Min(len, ys.Length);

            var origin = this._origin;
            var stacking = Chart.Stacking;
            var stacked = stacking != Stacking.None;
            var stacked100 = stacking == Stacking.Stacked100pc;
            if ((series.ChartType != null) || ignore)
                stacked = stacked100 = false;
            var custom = series.HasCustomSymbol;
            var isRotated = Chart.IsRotated();

            var rc = GetClipRect(ax,ay);

            engine.SetClipRect(rc);
            if (!isRotated)
            {
                if (origin < ay.GetMin())
                    origin = ay.GetMin();
                else if (origin > ay.GetMax())
                    origin = ay.GetMax();
                var orgy = ay.Convert(origin);
                var xmin = ax.GetMin();
                var xmax = ax.GetMax();
                for (var k = 0; k < len; k++)
                {
                    var x0 = ys != null ? ys[k] : (double)k;
                    var y0 = xs[k];
                    var symStyle = GetSymbolStyle(series, k, len);
                    if (symStyle != null)
                    {
                        fillColor = symStyle.Fill;
                        brdColor = symStyle.Stroke;
                    }
                    else
                    {
                        fillColor = serFill;
                        brdColor = serBrd;
                    }
                    orgy = ay.Convert(GetSymbolOrigin(series, origin, k, len));
                    engine.SetFill(fillColor);
                    engine.SetStroke(brdColor);
                    engine.SetStrokeThickness(style.StrokeThickness);

                    if (DataUtils.IsValid(x0, y0))
                    {
                        if (stacked)
                        {
                            var xleft = x0 - 0.5 * width;
                            var xright = x0 + 0.5 * width;
                            if ((xleft < xmin && xright < xmin) || (xleft > xmax && xright > xmax))
                            {
                                continue;
                            }
                            else
                            {
                                xleft = ax.Convert(xleft);
                                xright = ax.Convert(xright);
                            }

                            if (!DataUtils.IsValid(xleft, xright))
                                continue;

                            // add to stacked
                            double po = 0;
                            double pn = 0;
                            if (stacked100)
                            {
                                if (groupLength > 1)
                                {
                                    int sGroup = -1;
                                    _dataInfo.GroupData.TryGetValue(si, out sGroup);
                                    var sum = _dataInfo.getStackedAbsSum(sGroup, x0);
                                    y0 = double.IsNaN(sum) || sum == 0 ? 0 : y0 / sum;
                                }
                                else
                                {
                                    var sum = _dataInfo.getStackedAbsSum(x0);
                                    y0 = double.IsNaN(sum) || sum == 0 ? 0 : y0 / sum;
                                }
                            }

                            var pe = 0.0;
                            var rect = _Rect.Empty;
                            if (groupLength > 1)
                            {
                                Dictionary<int, double> dict = null;
                                int group = 0;
                                _dataInfo.GroupData?.TryGetValue(si, out group);

                                if (y0 > 0)
                                {
                                    stackGroupPos.TryGetValue(x0, out dict);
                                    dict?.TryGetValue(group, out pe);
                                }
                                else
                                {
                                    stackGroupNeg.TryGetValue(x0, out dict);
                                    dict?.TryGetValue(group, out pe);
                                }

                                rect = GetStackedItemRect(ay, x0, y0, xleft, xright, si);
                                pn = ay.Convert(pe + y0);
                            }
                            else
                            {
                                if (y0 > 0)
                                {
                                    stackPos.TryGetValue(x0, out pe);
                                    po = ay.Convert(pe);
                                    pn = ay.Convert(pe + y0);
                                    stackPos[x0] = pe + y0;
                                }
                                else
                                {
                                    stackNeg.TryGetValue(x0, out pe);
                                    po = ay.Convert(pe);
                                    pn = ay.Convert(pe + y0);
                                    stackNeg[x0] = pe + y0;
                                }
                                rect = new _Rect(Math.Min(xleft, xright), Math.Min(po, pn), Math.Abs(xright - xleft), Math.Abs(pn - po));
                            }

                            if (shift > 0)
                            {
                                var width1 = 1 - shift / rect.Width;
                                if (width1 < 0)
                                    width1 = 0;
                                var centerx = rect.Left + 0.5 * rect.Width;
                                rect.Left += (centerx - rect.Left) * width1;
                                rect.Width = Math.Min(shift, rect.Width);
                            }
                            var area = new RectArea(rect);

                            var style1 = (selStyle != null && k == si_sel) ? selStyle : null;
                            if (altStyle != null && style1 == null && y0 < 0)
                                style1 = altStyle;
                            if (custom)
                                DrawCustomSymbol(engine, series, k, 0.5 * (xleft + xright), pn, rect, style1);
                            else
                                DrawSymbol(engine, rect, style1);

                            area.Tag = new DataPoint(si, k, x0, pe + y0);
                            this.HitTester.Add(area, si);
                        }
                        else
                        {
                            var xleft = x0 - 0.5 * width + iser * w2;
                            var xright = x0 - 0.5 * width + (iser + 1) * w2;
                            if ((xleft < xmin && xright < xmin) || (xleft > xmax && xright > xmax))
                            {
                                continue;
                            }
                            else
                            {
                                xleft = ax.Convert(xleft);
                                xright = ax.Convert(xright);
                            }

                            if (!DataUtils.IsValid(xleft, xright))
                                continue;

                            var yp = ay.Convert(y0);
                            var rect = new _Rect(Math.Min(xleft, xright), Math.Min(yp, orgy), Math.Abs(xright - xleft), Math.Abs(orgy - yp));

                            if (shift > 0)
                            {
                                var w = shift / nser;
                                var delta = 1 - w / rect.Width;
                                if (delta < 0)
                                    delta = 0;
                                var centerx = ax.Convert(x0);
                                rect.Left += (centerx - rect.Left) * delta;
                                rect.Width = Math.Min(w, rect.Width);
                            }
                            var area = new RectArea(rect);

                            var style1 = (selStyle != null && k == si_sel) ? selStyle : null;
                            if (altStyle != null && style1 == null && y0 < 0)
                                style1 = altStyle;
                            if (custom)
                                DrawCustomSymbol(engine, series, k, 0.5 * (xleft + xright), yp, rect, style1);
                            else
                                DrawSymbol(engine, rect, style1);

                            area.Tag = new DataPoint(si, k, x0, y0);
                            this.HitTester.Add(area, si);
                        }
                    }
                }
            }
            else
            {
                if (origin < ax.GetMin())
                    origin = ax.GetMin();
                else if (origin > ax.GetMax())
                    origin = ax.GetMax();
                var orgx = ax.Convert(origin);
                var ymin = ay.GetMin();
                var ymax = ay.GetMax();
                for (var k = 0; k < len; k++)
                {
                    var x0 = ys != null ? ys[k] : (double)k;
                    var y0 = xs[k];
                    orgx = ax.Convert(GetSymbolOrigin(series, origin, k, len));
                    var symStyle = GetSymbolStyle(series, k, len);
                    if (symStyle != null)
                    {
                        fillColor = symStyle.Fill;
                        brdColor = symStyle.Stroke;
                    }
                    else
                    {
                        fillColor = serFill;
                        brdColor = serBrd;
                    }

                    engine.SetFill(fillColor);
                    engine.SetStroke(brdColor);
                    engine.SetStrokeThickness(style.StrokeThickness);

                    if (DataUtils.IsValid(x0) && DataUtils.IsValid(y0))
                    {
                        if (stacked)
                        {
                            var lowy = x0 - 0.5 * width;
                            var highy = x0 + 0.5 * width;
                            if ((lowy < ymin && highy < ymin) || (lowy > ymax && highy > ymax))
                            {
                                continue;
                            }
                            else
                            {
                                lowy = ay.Convert(lowy);
                                highy = ay.Convert(highy);
                            }

                            // add to stacked
                            double po = 0;
                            double pn = 0;
                            if (stacked100)
                            {
                                if (groupLength > 1)
                                {
                                    int group = -1;
                                    _dataInfo.GroupData.TryGetValue(si, out group);
                                    var sum = _dataInfo.getStackedAbsSum(group, x0);
                                    y0 = double.IsNaN(sum) || sum == 0 ? 0 : y0 / sum;
                                }
                                else
                                {
                                    var sum = _dataInfo.getStackedAbsSum(x0);
                                    y0 = double.IsNaN(sum) || sum == 0 ? 0 : y0 / sum;
                                }
                            }

                            var pe = 0.0;
                            var rect = _Rect.Empty;
                            if (groupLength > 1)
                            {
                                Dictionary<int, double> dict = null;
                                int group = 0;
                                _dataInfo.GroupData?.TryGetValue(si, out group);
                                if (y0 > 0)
                                {
                                    stackGroupPos.TryGetValue(x0, out dict);
                                    dict?.TryGetValue(group, out pe);
                                }
                                else
                                {
                                    stackGroupNeg.TryGetValue(x0, out dict);
                                    dict?.TryGetValue(group, out pe);
                                }

                                rect = GetStackedItemRect(ax, x0, y0, lowy, highy, si, true);
                                pn = ax.Convert(pe + y0);
                            }
                            else
                            {
                                if (y0 > 0)
                                {
                                    stackPos.TryGetValue(x0, out pe);
                                    po = ax.Convert(pe);
                                    pn = ax.Convert(pe + y0);
                                    stackPos[x0] = pe + y0;
                                }
                                else
                                {
                                    stackNeg.TryGetValue(x0, out pe);
                                    po = ax.Convert(pe);
                                    pn = ax.Convert(pe + y0);
                                    stackNeg[x0] = pe + y0;
                                }

                                rect = new _Rect(Math.Min(po, pn), Math.Min(lowy, highy), Math.Abs(pn - po), Math.Abs(highy - lowy));
                            }

                            if (shift > 0)
                            {
                                var width1 = 1 - shift / rect.Height;
                                if (width1 < 0)
                                    width1 = 0;
                                var centery = rect.Top + 0.5 * rect.Height;
                                rect.Top += (centery - rect.Top) * width1;
                                rect.Height = Math.Min(shift, rect.Height);
                            }
                            var area = new RectArea(rect);
                            var style1 = (selStyle != null && k == si_sel) ? selStyle : null;
                            if (altStyle != null && style1 == null && y0 < 0)
                                style1 = altStyle;
                            if (custom)
                                DrawCustomSymbol(engine, series, k, pn, 0.5 * (lowy + highy), rect, style1);
                            else
                                DrawSymbol(engine, rect, style1);

                            area.Tag = new DataPoint(si, k, pe + y0, x0);
                            this.HitTester.Add(area, si);
                        }
                        else
                        {
                            var lowy = x0 - 0.5 * width + iser*w2;
                            var highy = x0 - 0.5 * width + (iser + 1) * w2;
                            if ((lowy < ymin && highy < ymin)||(lowy > ymax && highy > ymax))
                            {
                                continue;
                            }
                            else
                            {
                                lowy = ay.Convert(lowy);
                                highy = ay.Convert(highy);
                            }

                            var xp = ax.Convert(y0);
                            var rect = new _Rect(Math.Min(xp, orgx), Math.Min(lowy, highy), Math.Abs(orgx - xp), Math.Abs(highy - lowy));
                            if (shift > 0)
                            {
                                var h = shift/nser;
                                var width1 = 1 - h / rect.Height;
                                if (width1 < 0)
                                    width1 = 0;
                                var centery = ay.Convert(x0);
                                rect.Top += (centery - rect.Top) * width1;
                                rect.Height = Math.Min(h, rect.Height);
                            }
                            var area = new RectArea(rect);
                            var style1 = (selStyle != null && k == si_sel) ? selStyle : null;
                            if (altStyle != null && style1 == null && y0 < 0)
                                style1 = altStyle;
                            if (custom)
                                DrawCustomSymbol(engine, series, k, xp, 0.5 * (lowy + highy), rect, style1);
                            else
                                DrawSymbol(engine, rect, style1);

                            area.Tag = new DataPoint(si, k, y0, x0);
                            this.HitTester.Add(area, si);
                        }
                    }
                }
            }
            engine.SetClipRect(null);
            if (!ignore)
                this.iser++;
        }

        private _Rect GetStackedItemRect(IAxis axis, double datax, double datay, double stableValue0, double stableValue1, int si, bool isRotated = false)
        {
            _Rect rect = _Rect.Empty;

            var positionSum0 = 0.0;
            var positionSum1 = 0.0;
            var positionSum2 = 0.0; // for stable Value to multi group position

            int length = _dataInfo.GroupLength;

            var groupDict = _dataInfo.GroupData;
            int groupIndex = 0;
            groupDict.TryGetValue(si, out groupIndex);
            var uniIndex = groupDict.Values.Distinct().ToList().IndexOf(groupIndex);

            Dictionary<int, double> sumDict = null;
            if (datay > 0)
            {
                stackGroupPos.TryGetValue(datax, out sumDict);
                sumDict?.TryGetValue(groupIndex, out positionSum2);

                positionSum0 = axis.Convert(positionSum2);
                positionSum1 = axis.Convert(positionSum2 + datay);

                //accumulate sum value
                if (!stackGroupPos.Keys.Contains(datax))
                    stackGroupPos.Add(datax, new Dictionary<int, double>());
                stackGroupPos[datax][groupIndex] = positionSum2 + datay;
            }
            else
            {
                stackGroupNeg.TryGetValue(datax, out sumDict);
                sumDict?.TryGetValue(groupIndex, out positionSum2);

                positionSum0 = axis.Convert(positionSum2);
                positionSum1 = axis.Convert(positionSum2 + datay);

                //accumulate sum value
                if (!stackGroupNeg.Keys.Contains(datax))
                    stackGroupNeg.Add(datax, new Dictionary<int, double>());
                stackGroupNeg[datax][groupIndex] = positionSum2 + datay;
            }

            if (isRotated)
            {
                rect = new _Rect(Math.Min(positionSum0, positionSum1), Math.Max(stableValue0, stableValue1) - Math.Abs(stableValue1 - stableValue0) / length * (uniIndex + 1), Math.Abs(positionSum1 - positionSum0), Math.Abs(stableValue1 - stableValue0) / length);
            }
            else
            {
                rect = new _Rect(Math.Min(stableValue0, stableValue1) + Math.Abs(stableValue1 - stableValue0) / length * uniIndex, Math.Min(positionSum0, positionSum1), Math.Abs(stableValue1 - stableValue0) / length, Math.Abs(positionSum1 - positionSum0));
            }
            return rect;
        }

        private void DrawSymbol(IRenderEngine engine, _Rect rect, _Style style)
        {
            if (style != null)
            {
                engine.SetStroke(style.Stroke);
                engine.SetFill(style.Fill);
                engine.SetStrokeThickness(style.StrokeThickness);
            }
            engine.DrawRect(rect.Left, rect.Top, rect.Width, rect.Height);
        }

        private void DrawCustomSymbol(IRenderEngine engine, ISeries series, int i, double x, double y, _Rect rect, _Style style)
        {
            if (style != null)
            {
                engine.SetStroke(style.Stroke);
                engine.SetFill(style.Fill);
                engine.SetStrokeThickness(style.StrokeThickness);
            }
            if (series.OnSymbolRendering(engine, i, x, y))
            {
                engine.DrawRect(rect.Left, rect.Top, rect.Width, rect.Height);
            }
            series.OnSymbolRendered(engine, i, x, y);
        }
    }
}
