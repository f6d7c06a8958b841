using System;
using System.Collections.Generic;
using C1.WinUI;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Shapes;
using System.Collections.Specialized;

#if WINDOWS_UWP
namespace C1.Xaml.Maps
#else
namespace C1.WinUI.Maps
#endif
{
    public class C1VectorPolyline : C1VectorItemBase
    {
        /// <summary>
		/// Identifies the <see cref="Points"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty PointsProperty =
            DependencyProperty.Register("Points", typeof(PointCollection),
                typeof(C1VectorPolyline), new PropertyMetadata(null, OnPointsChanged));

        /// <summary>
        /// Gets or sets the points.
        /// </summary>
        /// <value>
        /// The points.
        /// </value>
        public PointCollection Points
        {
            get { return (PointCollection)GetValue(PointsProperty); }
            set { SetValue(PointsProperty, value); }
        }

        /// <summary>
		/// Identifies the <see cref="PointsSource"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty PointsSourceProperty =
            DependencyProperty.Register("PointsSource", typeof(IEnumerable<Point>),
                typeof(C1VectorPolyline), new PropertyMetadata(null, OnPointsSourceChanged));

        /// <summary>
        /// Gets or sets the PointsSource.
        /// </summary>
        /// <value>
        /// The PointsSource.
        /// </value>
        public IEnumerable<Point> PointsSource
        {
            get { return (IEnumerable<Point>)GetValue(PointsSourceProperty); }
            set { SetValue(PointsSourceProperty, value); }
        }

        internal IEnumerable<Point> GetPoints()
        {
            if (_points != null)
                return _points;
            return _pointsSource;
        }

        internal override Geometry DefiningGeometry
        {
            get { return null; }
        }

        private Rect _bnds = Rect.Empty;
        private Rect _gbnds = Rect.Empty;

        /// <summary>
        /// Bounds (view coord)
        /// </summary>
        public override Rect Bounds { get { return _gbnds; } }

		protected internal override Rect GetScreenBounds()
		{
			return _bnds;
		}

        internal override Rect GetScreenBounds(PointConverter pc)
        {
            var p = new Point(_gbnds.Left, _gbnds.Top);
            var p2 = new Point(_gbnds.Right, _gbnds.Bottom);

            p = pc.Invoke(p);
            p2 = pc.Invoke(p2);

            _bnds = new Rect(Math.Min(p.X, p2.X), Math.Min(p.Y, p2.Y), Math.Abs(p2.X - p.X), Math.Abs(p2.Y - p.Y));
            return _bnds;
        }

        private PointConverter _pc;
        private C1SwapChainPanel _panel;

        public override void Dispose()
        {
            if (_panel != null)
            {
                _panel.Dispose();
                _panel = null;
            }
            if (_points != null)
                _points.Clear();
            if (_pointsSource != null)
                _pointsSource = null;
            if (_drawPoints != null)
                _drawPoints.Clear();
            base.Dispose();
        }

        private Point _start;
        private Point _end;
        private List<Point> _points;
        private List<Point> _drawPoints;
        private IEnumerable<Point> _pointsSource;

        internal override void DrawShape(float offsetX, float offsetY)
        {
            var p0 = _start;
            var p1 = _end;
            _panel.Painter.DrawLine(_drawPoints, StrokeStyleProperties, offsetX, offsetY);
        }

        internal override Rect UpdateShape(PointConverter pc, C1SwapChainPanel panel)
        {
            _pc = pc;
            _panel = panel;
            var list = ConvertPoints(GetPoints(), pc);
            _bnds = GetBounds(list);
            if (list != null)
                _drawPoints = list;
            return _bnds;
        }

        private void ClearShape(Shape shape)
        {
            shape.Fill = null;
            shape.Stroke = null;
            shape.StrokeDashArray = null;
        }

        internal void UpdateShape()
        {
            _gbnds = GetBounds(GetPoints());
            if (_pc != null)
                UpdateShape(_pc, _panel);
            if (_vl != null)
                _vl.InvalidateFull();
        }
       
        private static void OnPointsChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            var p = (C1VectorPolyline)obj;
            if (p._points == null)
                p._points = new List<Point>();
            else
                p._points.Clear();
            if (p.Points != null)
            foreach (var point in p.Points)
            {
                p._points.Add(point);
            }
            p.UpdateShape();
        }

        private static void OnPointsSourceChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            var p = (C1VectorPolyline)obj;
            if(args.OldValue is INotifyCollectionChanged)
                ((INotifyCollectionChanged)args.OldValue).CollectionChanged -= p.PointsChanged;
            p._pointsSource = p.PointsSource;
            p.UpdateShape();
            if (args.NewValue is INotifyCollectionChanged)
                ((INotifyCollectionChanged)args.NewValue).CollectionChanged += p.PointsChanged;
        }

        private void PointsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateShape();
        }
    }
}
