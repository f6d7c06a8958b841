// The chart's legend drawing on iOS: its Android form, in points (which need no scaling for the screen's density),
// over the iOS core's render engine; the iOS charts have no tree map and
// no step or histogram chart types.
using System;
using System.Collections.Generic;
using System.Linq;
using C1.iOS.Core;

namespace C1.iOS.Chart
{
    internal class LegendRenderer
    {
        IChartLegend _legend;
        IChartBase _chart;
        List<_Rect?> _areas = new List<_Rect?>();

        double defaultLegendItemWidth = 10;
        double defaultLegendItemHeight = 10;
        double defaultLegendItemMargin = 4;

        public LegendRenderer(IChartBase chart, IChartLegend legend)
        {
            _chart = chart;
            _legend = legend;
        }

        public _Size GetDesiredSize(IRenderEngine engine, double w, double h)
        {
            var legendStyle = _legend.GetStyle(null);
            var titleSize = new _Size();
            if (!string.IsNullOrEmpty(_legend.Title))
            {
                var titleStyle = _legend.GetStyle("Title");
                engine.SetFont(titleStyle.Font as C1Font);
                var sz = engine.MeasureString(_legend.Title);
                titleSize = new _Size(sz.Width, sz.Height);
                titleSize.Height *= 1.1;
            }

            var size = new _Size();
            var count = GetItemsCount();
            var hh = 0.0;
            var ww = 0.0;
            var pos = GetPosition(w, h);
            var orient = _legend.Orientation;
            var isVert = orient == Orientation.Vertical ||
                (orient == Orientation.Auto && (pos == ChartPositionType.Left || pos == ChartPositionType.Right));
            for (int i = 0; i < count; i++)
            {
                var visibility = GetItemVisibility(i);
                var name = GetItemName(i);
                if (string.IsNullOrEmpty(name) ||
                    visibility == ChartSeriesVisibilityType.Hidden ||
                    visibility == ChartSeriesVisibilityType.Plot)
                {                    
                    continue;
                }
                var itemStyle = _legend.GetStyle("Item");
                engine.SetFont(itemStyle.Font as C1Font);
                var itemSize = MeasureLegendItem(engine, i);
                if (isVert)
                {
                    if (hh + itemSize.Height > h)
                    {
                        size.Width += ww;
                        ww = 0.0;

                        if (size.Height < hh)
                            size.Height = hh;
                        
                        hh = 0;
                    }
                    else
                    {
                        hh += itemSize.Height;
                    }

                    if (ww < itemSize.Width)
                        ww = itemSize.Width;
                }
                else
                {
                    if (ww + itemSize.Width > w)
                    {
                        size.Height += hh;
                        hh = 0.0;

                        if (size.Width < ww)
                            size.Width = ww;

                        ww = itemSize.Width;
                    }
                    else
                    {
                        ww += itemSize.Width;
                    }

                    if (hh < itemSize.Height)
                        hh = itemSize.Height;
                }
            }

            if (isVert)
            {
                if (size.Height < hh)
                    size.Height = hh;

                size.Width += ww;
            }
            else
            {
                if (size.Width < ww)
                    size.Width = ww;

                size.Height += hh;
            }

            size.Height += titleSize.Height;
            size.Width = Math.Max(size.Width, titleSize.Width);

            return size;
        }

        public void Render(IRenderEngine engine, ChartPositionType pos, _Rect rect)
        {
            _areas.Clear();

            var legendStyle = _legend.GetStyle(null);
            var rct = rect;
            if (legendStyle != null &&
                (legendStyle.Fill != null || legendStyle.Stroke != null))
            {
                engine.SetFill(legendStyle.Fill);
                engine.SetStroke(legendStyle.Stroke);
                engine.SetStrokeThickness(legendStyle.StrokeThickness);
                engine.SetStrokePattern(legendStyle.StrokePattern);

                if (pos == ChartPositionType.Left)
                    rct.Left += legendStyle.StrokeThickness;
                else if (pos == ChartPositionType.Right)
                    rct.Left -= legendStyle.StrokeThickness;                                

                engine.DrawRect(rct.Left, rect.Top, rect.Width, rect.Height);
            }

            var pt = new _Point(rct.Left, rect.Top);
            if (!string.IsNullOrEmpty(_legend.Title))
            {
                var titleStyle = _legend.GetStyle("Title");
                engine.SetFont(titleStyle.Font as C1Font);
                engine.SetFill(titleStyle.Stroke);

                var sz = engine.MeasureString(_legend.Title);
                RenderUtils.RenderText(engine, _legend.Title, new _Point(rect.Left + 0.5 * rect.Width, rect.Top), 1, 0);
                pt.Y += sz.Height * 1.1;
            }

            var count = GetItemsCount();
            var start = pt.Clone();
            var hh = 0.0;
            var ww = 0.0;
            var orient = _legend.Orientation;
            var isVert = orient == Orientation.Vertical ||
                (orient == Orientation.Auto && (pos == ChartPositionType.Left || pos == ChartPositionType.Right));
                
            for (int i = 0; i < count; i++)
            {
                var visibility = GetItemVisibility(i);
                var name = GetItemName(i);
                if (string.IsNullOrEmpty(name) ||
                    visibility == ChartSeriesVisibilityType.Hidden ||
                    visibility == ChartSeriesVisibilityType.Plot)
                {
                    _areas.Add(null);
                    continue;
                }
                var itemStyle = _legend.GetStyle("Item");
                engine.SetFont(itemStyle.Font as C1Font);
                var itemSize = MeasureLegendItem(engine, i);

                if (isVert)
                {
                    if (pt.Y + itemSize.Height - (rect.Top + rect.Height) > 1.0)
                    {
                        pt.Y = start.Y;
                        pt.X += ww;
                        ww = 0;
                    }
                }
                else
                {
                    if (pt.X + itemSize.Width - (start.X + rect.Width) > 1.0)
                    {
                        pt.X = start.X;
                        pt.Y += hh;
                        hh = 0.0;
                    }
                }

                var itemRect = new _Rect(pt.X, pt.Y, itemSize.Width, itemSize.Height);

                if (visibility == ChartSeriesVisibilityType.Legend ||
                    visibility == ChartSeriesVisibilityType.Visible)
                {
                    DrawLegendItem(engine, i, itemRect);
                }

                _areas.Add(itemRect);

                if (isVert)
                {
                    pt.Y += itemSize.Height;

                    if (ww < itemSize.Width)
                        ww = itemSize.Width;
                }
                else
                {
                    pt.X += itemSize.Width;

                    if (hh < itemSize.Height)
                        hh = itemSize.Height;
                }
            }
            
            engine.SetFill(null);
        }

        public ChartPositionType GetPosition(double w, double h)
        {
            if (_legend.Position == ChartPositionType.Auto)
                return w < h ? ChartPositionType.Bottom : ChartPositionType.Right;
                
            return _legend.Position;
        }

        public int HitTest(_Point pt)
        {
            var areas = _areas;
            for (var i = 0; i < _areas.Count; i++)
            {
                var r = areas[i];
                if (r.HasValue &&
                    r.Value.Contains((float)pt.X, (float)pt.Y))
                {
                    return i;
                }
            }

            return -1;
        }

        protected virtual ChartType GetItemChartType(int i)
        {
            if (Chart != null)
            {
                if (Waterfall != null)
                    return (ChartType)Waterfall.ChartType;

                var series = Chart.Series[i];
                var ct = series.ChartType;
                if (ct == null)
                    ct = Chart.ChartType;
                if (series.SymbolSize == 0 &&   // no symbols defined on series level
                    (ct == ChartType.LineSymbols ||
                     ct == ChartType.SplineSymbols))
                {
                    ct = ChartType.Line;
                }
                return (ChartType)ct;
            }

            return ChartType.Column;
        }

        _Style GetItemStyle(int i)
        {
            _Style s = null;

            if (Chart != null)
            {
                s = Waterfall != null ?
                    Waterfall.GetLegendStyles(i) :
                    Chart.Series[i].GetStyle(null);

                // need to apply selection style for series
                if (Chart.SelectionMode == ChartSelectionModeType.Series &&
                    Waterfall == null &&
                    Chart.SelectedSeries != null &&
                    Chart.Series[i].Binding == Chart.SelectedSeries.Binding &&
                    (Chart.Series[i] as ChartSeries).SeriesName == (Chart.SelectedSeries as ChartSeries).SeriesName)
                {
                    var style = (_chart as IStyleProvider).GetStyle("Selected");
                    if (style != null)
                        s = style.Combine(s);
                }
            }
            else
            {
                var pie = _chart as IPieChart;
                if (pie != null)
                {
                    var selIndex = pie.SelectedIndex;
                    var sun = pie as ISunburst;
                    if (sun != null)
                    {
                        var item = sun.GetSunburstItem(selIndex);
                        selIndex = item != null ? item.RootIndex : -1;
                    }

                    if (pie.SelectionMode == ChartSelectionModeType.Point &&
                        i == selIndex)
                    {
                        var style = (_chart as IStyleProvider).GetStyle("Selected");
                        if (style != null)
                            s = style;
                    }
                }
            }

            if (s == null)
                s = new _Style();

            if (s.Fill == null && s.Stroke == null)
            {
                // paint using color for point
                s.Fill = s.Stroke = _chart.GetColor(i);
            }
            else if (s.Fill == null)
            {
                s.Fill = _chart.GetColor(i);
            }

            return s;
        }

        ChartSeriesVisibilityType GetItemVisibility(int i)
        {
            if (Chart != null)
            {
                if (Waterfall != null)
                    return Waterfall.Visibility;

                return Chart.Series[i].Visibility;
            }
            else
            {
                return ChartSeriesVisibilityType.Visible;
            }
        }

        ChartMarkerType GetItemMarker(int i)
        {
            if (Chart != null)
            {
                return Chart.Series[i].SymbolMarker;
            }

            return ChartMarkerType.Box;
        }

        _Size MeasureLegendItem(IRenderEngine engine, int i)
        {
            var sz = new _Size();
            sz.Width = defaultLegendItemWidth;
            sz.Height = defaultLegendItemHeight;
            var text = GetItemName(i);
            if (!string.IsNullOrEmpty(text))
            {
                var tsz = engine.MeasureString(text);
                sz.Width += tsz.Width;
                if (sz.Height < tsz.Height)
                    sz.Height = tsz.Height;
            }
            sz.Width += 3 * defaultLegendItemMargin;
            sz.Height += 2 * defaultLegendItemMargin;
            return sz;
        }

        void DrawLegendItem(IRenderEngine engine, int i, _Rect rect)
        {
            var type = GetItemChartType(i);
            engine.SetStrokeThickness(1);

            var margin = defaultLegendItemMargin;
            var tstyle = _legend.GetStyle("Item");

            var style = GetItemStyle(i);            
            if (type == ChartType.Area || type == ChartType.SplineArea)
                style.Fill = RenderUtils.SetOpacity(style.Fill, 0.7);

            object fill = style.Fill, stroke = style.Stroke, text = tstyle.Stroke;

            // set legend color opacity
            var visibility = GetItemVisibility(i);
            if (visibility == ChartSeriesVisibilityType.Legend)
            {
                fill = engine.SetOpacity(fill, 0.5);
                stroke = engine.SetOpacity(stroke, 0.5);
                text = engine.SetOpacity(text, 0.5);
            }

            engine.SetFill(fill);
            engine.SetStroke(stroke);
            engine.SetStrokeThickness(1);
            engine.SetStrokePattern(style.StrokePattern);

            var top = rect.Top + 0.5 * rect.Height;
            var w = defaultLegendItemWidth;
            var h = defaultLegendItemHeight;
            switch (type)
            {
                case ChartType.Area:
                case ChartType.SplineArea:
                    engine.DrawRect(rect.Left + margin, top - 0.5 * h, w, h);
                    break;
                case ChartType.Column:
                case ChartType.Bar:
                    engine.DrawRect(rect.Left + margin, top - 0.5 * h, w, h);
                    break;
                case ChartType.Scatter:
                case ChartType.Bubble:
                    var rx = 0.3 * w;
                    var ry = 0.3 * h;

                    var marker = GetItemMarker(i);
                    switch (marker)
                    {
                        case ChartMarkerType.Dot:
                            engine.DrawEllipse(rect.Left + 0.5 * w + margin, top, rx, ry);
                            break;
                        case ChartMarkerType.Box:
                            engine.DrawRect(rect.Left + margin + 0.5 * w - rx, top - ry, 2 * rx, 2 * ry);
                            break;
                    }
                    break;
                case ChartType.Line:
                case ChartType.Spline:
                    engine.SetStrokeThickness(style.StrokeThickness < 10.0 ? style.StrokeThickness : 10.0);
                    engine.DrawLine(rect.Left + margin, top, rect.Left + w + margin, top);
                    break;
                case ChartType.LineSymbols:
                case ChartType.SplineSymbols:
                    var mx = 0.3 * w;
                    var my = 0.3 * h;
                    var marker1 = GetItemMarker(i);
                    if (marker1 == ChartMarkerType.Box)
                    {
                        engine.DrawRect(rect.Left + margin + 0.5 * w - mx, top - my, 2 * mx, 2 * my);
                    }
                    else
                    {
                        engine.DrawEllipse(rect.Left + 0.5 * w + margin, top, mx, my);
                    }
                    engine.SetStrokeThickness(style.StrokeThickness < 10.0 ? style.StrokeThickness : 10.0);
                    engine.DrawLine(rect.Left + margin, top, rect.Left + w + margin, top);
                    break;
                case ChartType.Candlestick:
                    engine.DrawRect(rect.Left + margin, top - 0.5 * h, w, h);
                    break;
                case ChartType.HighLowOpenClose:
                    engine.SetStrokeThickness(style.StrokeThickness < 10.0 ? style.StrokeThickness : 10.0);
                    engine.DrawLine(rect.Left + margin, top, rect.Left + w + margin, top);
                    break;
            }

            var txt = GetItemName(i);
            if (!string.IsNullOrEmpty(txt))
            {
                engine.SetFill(text);
                engine.SetFont(tstyle.Font as C1Font);
                RenderUtils.RenderText(engine, txt, new _Point(rect.Left + h + 2 * margin, top), 0, 1);
            }

            // restore style
            if (visibility == ChartSeriesVisibilityType.Legend)
            {
                fill = engine.SetOpacity(fill, 1);
                stroke = engine.SetOpacity(stroke, 1);
                text = engine.SetOpacity(text, 1);
            }
        }

        protected IChart Chart
        {
            get { 
                return _chart as IChart; 
            }
        }
        IPieChart PieChart
        {
            get { 
                return _chart as IPieChart; 
            }
        }
        IWaterfall Waterfall
        {
            get
            {
                return this.Chart == null ? null :
                    this.Chart.Series.Where(s => s is IWaterfall).FirstOrDefault() as IWaterfall;
            }
        }

        int GetItemsCount()
        {
            if (Chart != null)
            {
                if (Waterfall != null)
                    return Waterfall.GetLegendItemsCount();
                return Chart.Series.Count;
            }

            if (PieChart != null)
            {
                var labels = PieChart.GetLegendLabels();
                return labels != null ? labels.Length : 0;
            }

            return 0;
        }

        string GetItemName(int i)
        {
            if (Chart != null)
            {
                if (Waterfall != null)
                    return Waterfall.GetLegendItemName(i);
                return Chart.Series[i].Name;
            }

            if (PieChart != null)
            {
                return PieChart.GetLegendLabels()[i];
            }

            return null;
        }
    }
}
