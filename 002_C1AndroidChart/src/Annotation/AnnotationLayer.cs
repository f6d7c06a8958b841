using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Views;
using C1.Android.Core;

namespace C1.Android.Chart.Annotation
{
    /// <summary>
    /// The layer of a FlexChart (FlexChart.Layers) that holds annotations. No Android file holds it: written from
    /// its callers (FlexChart removes it from the layers canvas, IAnnotationBase2 names it) as the Xamarin.Forms
    /// chart (191) has it: a view over the chart (in its layers canvas) with the annotations, handing each added one
    /// the layer and the chart. It draws them (Annotations.cs) after the iOS chart's annotation renderer (609), in the
    /// plot area, each time the chart is drawn or an annotation changes.
    /// </summary>
    public class AnnotationLayer : View, IAnnotationLayer, IChartLayer
    {
        private readonly ObservableCollection<IAnnotationBase> _annotations = new ObservableCollection<IAnnotationBase>();
        private FlexChart _chart;

        private readonly RenderEngine _engine = new RenderEngine(false);

        public AnnotationLayer(Context context) : base(context)
        {
            _annotations.CollectionChanged += HandleCollectionChanged;
            SetWillNotDraw(false);
        }

        public ObservableCollection<IAnnotationBase> Annotations
        {
            get { return _annotations; }
        }

        public FlexChart Chart
        {
            get { return _chart; }
            set
            {
                if (_chart != null)
                    _chart.Rendered -= HandleRendered;
                _chart = value;
                if (_chart != null)
                    _chart.Rendered += HandleRendered;
                foreach (var anno in _annotations.OfType<AnnotationBase>())
                    anno.Chart = value;
            }
        }

        IChart IChartLayer.Chart
        {
            get { return Chart; }
            set { Chart = value as FlexChart; }
        }

        /// <summary>FlexChart calls it as it removes the layer: the layer keeps no pending redraw (it draws when
        /// invalidated), so there is nothing to drop.</summary>
        internal void CancelRenderAnnotations()
        {
        }

        private void HandleCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (Chart == null)
                return;
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                foreach (var item in e.NewItems)
                {
                    if (item is IAnnotationBase2 na)
                        na.AnnotationLayer = this;
                    if (item is AnnotationBase anno)
                        anno.Chart = Chart;
                }
            }
            Invalidate();
        }

        /// <summary>The chart was drawn (its axes may have moved): the annotations are drawn again over it.</summary>
        private void HandleRendered(object sender, RenderEventArgs e)
        {
            Invalidate();
        }

        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);
            if (Chart == null)
                return;
            _engine.SetGraphicCanvas(canvas);
            var plot = Chart.PlotRect;
            _engine.SetClipRect(plot);
            foreach (var anno in _annotations.OfType<AnnotationBase>().Where(a => a.IsVisible))
                Render(anno, plot);
            _engine.SetClipRect(null);
        }

        private void Render(AnnotationBase anno, C1Rect plot)
        {
            var style = anno.GetStyle(null);
            _engine.SetFill(style.Fill);
            _engine.SetStroke(style.Stroke);
            _engine.SetStrokePattern(style.StrokePattern);
            _engine.SetStrokeThickness(style.StrokeThickness);
            var dips = anno.GetSize();
            var size = new _Size(Px(dips.Width), Px(dips.Height));
            var at = Position(anno, plot, null);
            var pt = Offset(anno.Position, size, at);
            string content = (anno as Shape)?.Content;
            if (anno is Text text)
            {
                // a text is drawn in the stroke colour, its size measured, and placed as a shape of that size
                if (string.IsNullOrEmpty(text.Content))
                    return;
                _engine.SetFont(style.Font as C1Font);
                _engine.SetFill(style.Stroke);
                var ts = _engine.MeasureString(text.Content);
                pt = Offset(anno.Position, new _Size(ts.Width, ts.Height), at);
                _engine.DrawString(text.Content, new C1Point(pt.X - ts.Width / 2, pt.Y - ts.Height / 2));
                return;
            }
            if (anno is Circle || anno is Ellipse)
                _engine.DrawEllipse(pt.X, pt.Y, size.Width / 2, size.Height / 2);
            else if (anno is Rectangle || anno is Square)
                _engine.DrawRect(pt.X - size.Width / 2, pt.Y - size.Height / 2, size.Width, size.Height);
            else if (anno is Line line)
            {
                var start = Position(anno, plot, line.Start);
                var end = Position(anno, plot, line.End);
                _engine.DrawLine(start.X, start.Y, end.X, end.Y);
                pt = new C1Point((start.X + end.X) / 2, (start.Y + end.Y) / 2);
                size = new _Size(Math.Abs(end.X - start.X), Math.Abs(end.Y - start.Y));
            }
            else if (anno is Polygon polygon)
            {
                if (polygon.Points == null || polygon.Points.Count == 0)
                    return;
                var pts = polygon.Points.Select(p => Position(anno, plot, p)).ToArray();
                _engine.DrawPolygon(pts.Select(p => p.X).Concat(new[] { pts[0].X }).ToArray(), pts.Select(p => p.Y).Concat(new[] { pts[0].Y }).ToArray());
                double l = pts.Min(p => p.X), r = pts.Max(p => p.X), t = pts.Min(p => p.Y), b = pts.Max(p => p.Y);
                pt = new C1Point((l + r) / 2, (t + b) / 2);
                size = new _Size(r - l, b - t);
            }
            else if (anno is Image image)
                _engine.DrawImage(image.Source, pt.X - size.Width / 2, pt.Y - size.Height / 2, size.Width, size.Height);
            else if (anno is Template template && template.AnnoTemplate is View view)
            {
                view.Measure(MeasureSpec.MakeMeasureSpec(Width, MeasureSpecMode.AtMost), MeasureSpec.MakeMeasureSpec(Height, MeasureSpecMode.AtMost));
                pt = Offset(anno.Position, new _Size(view.MeasuredWidth, view.MeasuredHeight), at);
                view.Layout(0, 0, view.MeasuredWidth, view.MeasuredHeight);
                _engine.Canvas.Save();
                _engine.Canvas.Translate((float)(pt.X - view.MeasuredWidth / 2.0), (float)(pt.Y - view.MeasuredHeight / 2.0));
                view.Draw(_engine.Canvas);
                _engine.Canvas.Restore();
            }
            if (string.IsNullOrEmpty(content))
                return;
            // a shape's text, centred on it in the content style, when it fits in the shape (a line's at its middle)
            var cs = anno.GetStyle("Content");
            _engine.SetFont(cs.Font as C1Font);
            _engine.SetFill(cs.Stroke);
            var sz = _engine.MeasureString(content);
            if (anno is Line || (sz.Width <= size.Width && sz.Height <= size.Height))
                _engine.DrawString(content, new C1Point(pt.X - sz.Width / 2, pt.Y - sz.Height / 2));
        }

        /// <summary>
        /// Where an annotation's location (or one of its points) is in pixels: as given in dips (Absolute), at its
        /// data coordinates on its series' axes (DataCoordinate), at a share of the plot area (Relative), or at its
        /// series' data point (DataIndex), offset by a line's or polygon's point in dips. A series or point the
        /// chart lacks leaves it at the plot area's corner.
        /// </summary>
        internal C1Point Position(AnnotationBase anno, C1Rect plot, C1Point? point)
        {
            var loc = point ?? anno.Location;
            var series = anno.SeriesIndex >= 0 && anno.SeriesIndex < Chart.Series.Count ? Chart.Series[anno.SeriesIndex] : null;
            IChartAxis ax = series?.AxisX ?? Chart.AxisX, ay = series?.AxisY ?? Chart.AxisY;
            switch (anno.Attachment)
            {
                case AnnotationAttachment.Absolute:
                    return new C1Point(Px(loc.X), Px(loc.Y));
                case AnnotationAttachment.Relative:
                    return new C1Point(plot.Left + plot.Width * loc.X, plot.Top + plot.Height * loc.Y);
                case AnnotationAttachment.DataCoordinate:
                    return new C1Point(ax.Convert(loc.X), ay.Convert(loc.Y));
                default:
                    var ys = series?.GetValues(0);
                    var xs = series?.GetValues(1);
                    int i = anno.PointIndex;
                    if (ys == null || i < 0 || i >= ys.Length || (xs != null && i >= xs.Length))
                        return new C1Point(plot.Left, plot.Top);
                    double x = xs != null ? xs[i] : i, y = ys[i];
                    var pt = ((IChart)Chart).IsRotated() ? new C1Point(ax.Convert(y), ay.Convert(x)) : new C1Point(ax.Convert(x), ay.Convert(y));
                    return point.HasValue ? new C1Point(pt.X + Px(loc.X), pt.Y + Px(loc.Y)) : pt;
            }
        }

        /// <summary>Annotation sizes are in dips, as the chart's other sizes (its strokes, its fonts).</summary>
        private static double Px(double dips) => RenderEngine.GetDimensionSize((float)dips);

        /// <summary>Moves the centre by half the size to the side the position names (Center leaves it).</summary>
        private static C1Point Offset(AnnotationPosition position, _Size size, C1Point pt)
        {
            switch (position)
            {
                case AnnotationPosition.Top: return new C1Point(pt.X, pt.Y - size.Height / 2);
                case AnnotationPosition.Bottom: return new C1Point(pt.X, pt.Y + size.Height / 2);
                case AnnotationPosition.Left: return new C1Point(pt.X - size.Width / 2, pt.Y);
                case AnnotationPosition.Right: return new C1Point(pt.X + size.Width / 2, pt.Y);
            }
            return pt;
        }
    }
}
