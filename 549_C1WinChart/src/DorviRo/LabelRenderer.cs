using System.Collections.Generic;

namespace DorviRo
{
    /// <summary>
    /// Draws the data labels of a Cartesian chart after its series: for each data point hit area of the render
    /// (the columns, symbols and points the plotters registered), the label's content (the series' DataLabel, else
    /// the chart's, with its keywords replaced by the point's values) is placed at the position the label asks
    /// (left, top, right, bottom of the point or at its centre), offset by its Offset, with its style and border;
    /// the chart's label events may change or cancel it. Written from its callers (ChartRenderer).
    /// </summary>
    internal class LabelRenderer
    {
        private readonly IChart _chart;
        private readonly ChartRendererBase _renderer;

        public LabelRenderer(IChart chart, ChartRendererBase renderer)
        {
            _chart = chart;
            _renderer = renderer;
        }

        public void RenderDataLabels(IRenderEngine engine, HitTester hitTester)
        {
            if (hitTester == null)
                return;
            var series = _chart.Series;
            for (int si = 0; si < series.Count; si++)
            {
                var ser = series[si];
                if (ser.Visibility == SeriesVisibility.Hidden || ser.Visibility == SeriesVisibility.Legend)
                    continue;
                var dl = ser.DataLabel != null && !string.IsNullOrEmpty(ser.DataLabel.Content) ? ser.DataLabel : _chart.DataLabel;
                if (dl == null || dl.Position == LabelPosition.None || string.IsNullOrEmpty(dl.Content))
                    continue;
                var areas = hitTester.GetArea(si);
                if (areas == null)
                    continue;
                var provider = ser as IDataLabelProvider;
                var style = dl.GetStyle(null);
                var bdrStyle = dl.Border ? dl.GetStyle("Border") : null;
                foreach (var area in areas)
                {
                    var dp = area.Tag as DataPoint;
                    if (dp == null || dp.PointIndex < 0 || area is LinesArea)
                        continue;
                    if (provider != null && !provider.IsDataLabel(dp))
                        continue;
                    RenderLabel(engine, dl, ser, area, dp, style, bdrStyle);
                }
            }
        }

        private void RenderLabel(IRenderEngine engine, IDataLabel dl, ISeries ser, IHitArea area, DataPoint dp, _Style style, _Style bdrStyle)
        {
            var hti = new HitTestInfo(_chart, new _Point(), ChartElement.DataLabel);
            hti.SetData(ser, dp.PointIndex);
            string text = hti.Format(dl.Content);
            if (string.IsNullOrEmpty(text))
                return;

            _Rect? bounds = Bounds(area);
            if (bounds == null)
                return;
            _Rect r = bounds.Value;
            double off = dl.Offset;
            double x = r.Left + 0.5 * r.Width, y = r.Top + 0.5 * r.Height;
            int ha = 1, va = 1;
            var pos = dl.Position == LabelPosition.Auto ? LabelPosition.Top : dl.Position;
            switch (pos)
            {
                case LabelPosition.Top:
                    y = r.Top - off;
                    va = 2;
                    break;
                case LabelPosition.Bottom:
                    y = r.Bottom + off;
                    va = 0;
                    break;
                case LabelPosition.Left:
                    x = r.Left - off;
                    ha = 2;
                    break;
                case LabelPosition.Right:
                    x = r.Right + off;
                    ha = 0;
                    break;
            }
            if (!_chart.OnLabelRendering(engine, ref text, ser, dp.PointIndex, ref x, ref y))
                return;
            engine.SetFont(style?.Font);
            RenderUtils.RenderText(engine, text, new _Point(x, y), ha, va, style, bdrStyle, null);
            _chart.OnLabelRendered(engine, text, ser, dp.PointIndex, x, y);
        }

        // the rectangle a point's label is placed by: a column's rectangle, a symbol's bounds
        private static _Rect? Bounds(IHitArea area)
        {
            var ra = area as RectArea;
            if (ra != null)
                return ra.Rect;
            var ca = area as CircleArea;
            if (ca != null)
                return new _Rect(ca.Center.X - ca.Radius, ca.Center.Y - ca.Radius, 2 * ca.Radius, 2 * ca.Radius);
            return null;
        }
    }
}
