using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using C1.Win.Interop;

namespace C1.FlexMap
{
	/// <exclude/>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class C1FlexMap
    {
        internal static readonly Size DefaultSize = new Size(512, 512);

        private const double LogicalBoundsHalfSize = 20;

        private const double
            MaxMinZoom = 0;

        private C1.Win.Interop.Point _center = new C1.Win.Interop.Point(0, 0);

        private double _zoom;

        private Size _zoomSize = DefaultSize;

        private Rect _viewportBounds = new Rect(0, 0, DefaultSize.Width, DefaultSize.Height);

        private double? _minX;
        private double? _minY;
        private double? _maxX;
        private double? _maxY;

        private Rect _clipBounds = Rect.Empty;

        private ICoordinateSystem _coord = new GeographicCoordinateSystem();

        private double _maxZoom = LogicalBoundsHalfSize;
        private double _minZoom = MaxMinZoom;

        private DistanceScale _distanceScale;

        private readonly List<IMapLayer> _layers = new List<IMapLayer>();

        public C1FlexMap()
        {
            _distanceScale = new DistanceScale(this);
            _coord.ValueChanged += CoordinateChangedHandler;
        }

        internal Size ZoomSize
        {
            get
            {
                return _zoomSize;
            }
            set
            {
                // ZoomSize is a divisor in ViewportWidth and ViewportHeight, so zero or negative
                // sizes are rejected.
                if (value.Width <= 0 || value.Height <= 0)
                {
                    throw new ArgumentException("Zoom size should greater than 0.");
                }

                _zoomSize = value;
            }
        }

        public C1.Win.Interop.Rect ViewportBounds
        {
            get
            {
                return _viewportBounds;
            }
            set
            {
                // Assigning an equal rectangle raises no ViewportMoved event.
                if (_viewportBounds == value)
                {
                    return;
                }

                _viewportBounds = value;

                OnViewportBoundsChanged();
            }
        }

        public C1.Win.Interop.Rect ClipBounds
        {
            get
            {
                return _clipBounds;
            }
            set
            {
                _clipBounds = value;
            }
        }

        internal C1.Win.Interop.Rect ActiveBounds
        {
            get
            {
                // An empty ClipBounds means clipping is off, and the full viewport is used.
                return _clipBounds.IsEmpty ? ViewportBounds : _clipBounds;
            }
        }

        public C1.Win.Interop.Point Center
        {
            get
            {
                return _center;
            }
            set
            {
                // The change test uses the value before wrapping and clamping, so CenterMoved can
                // be raised even when the stored center ends up the same.
                if (_center.X != value.X || _center.Y != value.Y)
                {
                    // Wrap first, so a looped value lands inside the range instead of being
                    // clamped onto the edge.
                    value = WrapHorizontally(value);
                    // The stored center always lies within LimitArea.
                    _center = MathUtil.Clamp(value, LimitArea);
                    OnCenterChanged();
                }
            }
        }

        public bool HorizontalLoop { get; set; }

        public double Zoom
        {
            get
            {
                return _zoom;
            }

            set
            {
                // Zoom is checked against the fixed range 0..20 here, not against MinZoom and
                // MaxZoom.
                if (value < 0 || value > LogicalBoundsHalfSize)
                {
                    throw new ArgumentOutOfRangeException();
                }

                // Setting the same value raises no ZoomAdjusted event.
                if (_zoom == value)
                {
                    return;
                }

                _zoom = value;
                OnZoomChanged();
            }
        }

        public double MaxZoom
        {
            get
            {
                return _maxZoom;
            }

            set
            {
                // MaxZoom must stay within MinZoom..20, so raise MaxZoom before raising MinZoom
                // above the old maximum.
                if (value < _minZoom || value > LogicalBoundsHalfSize)
                {
                    throw new ArgumentOutOfRangeException();
                }

                _maxZoom = value;
            }
        }

        public double MinZoom
        {
            get
            {
                return _minZoom;
            }

            set
            {
                // MinZoom must stay within 0..MaxZoom.
                if (value > _maxZoom || value < 0)
                {
                    throw new ArgumentOutOfRangeException();
                }

                _minZoom = value;
            }
        }

        internal C1.Win.Interop.Rect LimitArea
        {
            get
            {
                // Each side falls back to the coordinate system's LimitBounds when no explicit
                // limit is set.
                double minY = _minY.HasValue ? _minY.Value : _coord.LimitBounds.Bottom;
                double maxX = _maxY.HasValue ? _maxY.Value : _coord.LimitBounds.Top;
                double maxY = _maxX.HasValue ? _maxX.Value : _coord.LimitBounds.Right;
                double minX = _minX.HasValue ? _minX.Value : _coord.LimitBounds.Left;
                // The rectangle is built from the four resolved values in left, top, right, bottom
                // order.
                return C1.Win.Interop.Rect.FromLTRB(minX, maxX, maxY, minY);
            }
            set
            {
                // Setting the area pins all four limits, so HasLimits becomes true.
                _minX = value.Left;
                _maxY = value.Top;
                _maxX = value.Right;
                _minY = value.Bottom;
            }
        }

        internal bool HasLimits
        {
            get
            {
                return _minY.HasValue || _maxY.HasValue || _maxX.HasValue || _minX.HasValue;
            }
        }

        public double? MaxLong
        {
            get
            {
                return _maxX;
            }
            set
            {
                // The new limit must not cross the opposite limit and must stay inside
                // LimitBounds. An empty LimitBounds skips the second check.
                if ((_minX.HasValue && value < _minX) ||
                    (_coord.LimitBounds.IsEmpty == false && value > _coord.LimitBounds.Right))
                {
                    throw new ArgumentOutOfRangeException();
                }
                _maxX = value;
            }
        }

        public double? MinLong
        {
            get
            {
                return _minX;
            }

            set
            {
                if ((_maxX.HasValue && value > _maxX) ||
                    (_coord.LimitBounds.IsEmpty == false && value < _coord.LimitBounds.X))
                {
                    throw new ArgumentOutOfRangeException();
                }
                _minX = value;
            }
        }

        public double? MaxLat
        {
            get
            {
                return _minY;
            }
            set
            {
                if ((_maxY.HasValue && value < _maxY) ||
                    (_coord.LimitBounds.IsEmpty == false && value > _coord.LimitBounds.Bottom))
                {
                    throw new ArgumentOutOfRangeException();
                }

                _minY = value;
            }
        }

        public double? MinLat
        {
            get
            {
                return _maxY;
            }
            set
            {
                if ((_minY.HasValue && value > _minY) ||
                     (_coord.LimitBounds.IsEmpty == false && value < _coord.LimitBounds.Y))
                {
                    throw new ArgumentOutOfRangeException();
                }

                _maxY = value;
            }
        }

        /// <summary>
        /// Get or sets the coordinate system that this C1FlexMap uses.
        /// </summary>
        public ICoordinateSystem CoordinateSystem
        {
            get
            {
                return _coord;
            }

            set
            {
                // A null coordinate system is rejected, so _coord is never null after
                // construction.
                if (value == null)
                {
                    throw new ArgumentNullException();
                }

                // Unhook the old system first, so its later changes no longer raise
                // CoordinateSystemUpdated on this map.
                if (_coord != null)
                {
                    _coord.ValueChanged -= CoordinateChangedHandler;
                }

                _coord = value;

                if (_coord != null)
                {
                    _coord.ValueChanged += CoordinateChangedHandler;
                }

                // Raised even when the same instance is assigned again.
                OnCoordinateSystemChanged();
            }
        }

        public DistanceScale DistanceScale
        {
            get
            {
                return _distanceScale;
            }
        }

        public List<IMapLayer> Layers
        {
            get
            {
                return _layers;
            }
        }

        public double ViewportWidth
        {
            get
            {
                // Each zoom step halves the projected span shown on screen, so the span is scaled
                // by 2^zoom.
                double tileWidth = Math.Pow(2, _zoom);
                // Projected width covered by the viewport. For example, a 1024 px wide view,
                // ZoomSize width 512 and zoom 1 gives 1024 / 512 / 2 = 1.0.
                return ViewportBounds.Width / (_zoomSize.Width) / tileWidth;
            }
        }

        public double ViewportHeight
        {
            get
            {
                double tileHeight = Math.Pow(2, _zoom);
                return ViewportBounds.Height / (_zoomSize.Height) / tileHeight;
            }
        }

        internal event EventHandler<EventArgs> CenterMoved;

        internal event EventHandler<EventArgs> ZoomAdjusted;

        internal event EventHandler<EventArgs> ViewportMoved;

        internal event EventHandler<EventArgs> CoordinateSystemUpdated;

        private void OnCenterChanged()
        {
            if (CenterMoved != null)
            {
                CenterMoved(this, EventArgs.Empty);
            }
        }

        private void OnZoomChanged()
        {
            if (ZoomAdjusted != null)
            {
                ZoomAdjusted(this, EventArgs.Empty);
            }
        }

        private void OnViewportBoundsChanged()
        {
            if (ViewportMoved != null)
            {
                ViewportMoved(this, EventArgs.Empty);
            }
        }

        private void OnCoordinateSystemChanged()
        {
            if (CoordinateSystemUpdated != null)
            {
                CoordinateSystemUpdated(this, EventArgs.Empty);
            }
        }

        private void CoordinateChangedHandler(object sender, EventArgs e)
        {
            OnCoordinateSystemChanged();
        }

        /// <summary>
        /// Get the distance between two points.
        /// </summary>
        /// <param name="longLat1">The first longitude/latitude.</param>
        /// <param name="longLat2">The second longitude/latitude.</param>
        /// <returns>The distance between two points, the unit is meter.</returns>
        public double Distance(C1.Win.Interop.Point longLat1, C1.Win.Interop.Point longLat2)
        {
            return _coord.Distance(longLat1, longLat2);
        }

        /// <summary>
        /// Convert a screen point to a longitude/latitude point.
        /// </summary>
        /// <remarks>
        /// It is often used to handle mouse events.
        /// </remarks>
        /// <param name="point">A point in screen coordinate space.</param>
        /// <returns>The point in longitude/latitude coordinate space.</returns>
        public Point ScreenToGeographic(Point point)
        {
            // Wrapping is applied after unprojecting, so with HorizontalLoop on a longitude beyond
            // the limit comes back inside it.
            return WrapHorizontally(CoordinateSystem.Unproject(ScreenToLogic(point)));
        }

        /// <summary>
        /// Convert a screen rectangle to a longitude/latitude rectangle.
        /// </summary>
        /// <remarks>
        /// It is often used to handle mouse events.
        /// </remarks>
        /// <param name="rect">A rectangle in screen coordinate space.</param>
        /// <returns>The rectangle in longitude/latitude coordinate space.</returns>
        public Rect ScreenToGeographic(Rect rect)
        {
            C1.Win.Interop.Point p1 = ScreenToGeographic(rect.TopLeft);
            C1.Win.Interop.Point p2 = ScreenToGeographic(rect.BottomRight);
            // The two corners are normalized into a rectangle, because a projection can flip the Y
            // order of top and bottom.
            return MathUtil.FromTwoPoints(p1, p2);
        }

        /// <summary>
        /// Convert a longitude/latitude point to a screen point.
        /// </summary>
        /// <param name="longLat">A point in longitude/latitude coordinate space.</param>
        /// <returns>The point in screen coordinate space.</returns>
        public Point GeographicToScreen(C1.Win.Interop.Point longLat)
        {
            // Pixels per projected unit, the inverse of ViewportWidth / viewport width. With the
            // example above this is 1024 / 1.0 = 1024.
            double HW = _viewportBounds.Width / this.ViewportWidth;
            double HH = _viewportBounds.Height / this.ViewportHeight;

            // The center is projected each time, so the result follows the current Center and
            // coordinate system.
            C1.Win.Interop.Point p1 = CoordinateSystem.Project(Center);
            C1.Win.Interop.Point p2 = CoordinateSystem.Project(longLat);
            // The projected offset from the center is scaled to pixels, then shifted to the middle
            // of the viewport, which may start at a nonzero Left and Top.
            return new C1.Win.Interop.Point(
                            (p2.X - p1.X) * HW + _viewportBounds.Width / 2 + _viewportBounds.Left,
                            (p2.Y - p1.Y) * HH + _viewportBounds.Height / 2 + _viewportBounds.Top);
        }

        /// <summary>
        /// Convert a longitude/latitude rectangle to a screen rectangle.
        /// </summary>
        /// <param name="rect">A rectangle in longitude/latitude coordinate space.</param>
        /// <returns>The rectangle in screen coordinate space.</returns>
        public Rect GeographicToScreen(Rect rect)
        {
            C1.Win.Interop.Point p1 = GeographicToScreen(rect.TopLeft);
            C1.Win.Interop.Point p2 = GeographicToScreen(rect.BottomRight);
            return MathUtil.FromTwoPoints(p1, p2);
        }

        /// <summary>
        /// Convert a screen point to a logical point.
        /// </summary>
        /// <remarks>
        /// It is often used to handle mouse events.
        /// </remarks>
        /// <param name="point">A point in screen coordinate space.</param>
        /// <returns>The point in logical coordinate space.</returns>
        public C1.Win.Interop.Point ScreenToLogic(C1.Win.Interop.Point point)
        {
            C1.Win.Interop.Point p1 = CoordinateSystem.Project(Center);
            // Projected units per pixel, the inverse of the scale used in GeographicToScreen, so
            // the two conversions round-trip.
            double distanceToLogicalX = (ViewportWidth) / _viewportBounds.Width;
            double distanceToLogicalY = (ViewportHeight) / _viewportBounds.Height;

            // Measure the point from the viewport middle (Width * 0.5 + Left), scale it to
            // projected units, then add the projected center.
            return new C1.Win.Interop.Point(
                (point.X - _viewportBounds.Width * 0.5 - _viewportBounds.Left) * distanceToLogicalX + p1.X,
                (point.Y - _viewportBounds.Height * 0.5 - _viewportBounds.Top) * distanceToLogicalY + p1.Y);
        }

        /// <summary>
        /// Convert a screen rectangle to a logical rectangle.
        /// </summary>
        /// <remarks>
        /// It is often used to handle mouse events.
        /// </remarks>
        /// <param name="rect">A rectangle in screen coordinate space.</param>
        /// <returns>The rectangle in logical coordinate space.</returns>
        public C1.Win.Interop.Rect ScreenToLogic(C1.Win.Interop.Rect rect)
        {
            C1.Win.Interop.Point p1 = ScreenToLogic(rect.TopLeft);
            C1.Win.Interop.Point p2 = ScreenToLogic(rect.BottomRight);
            return MathUtil.FromTwoPoints(p1, p2);
        }

        /// <summary>
        /// Convert a logical point to a screen point.
        /// </summary>
        /// <param name="point">A point in logical coordinate space.</param>
        /// <returns>The point in screen coordinate space.</returns>
        public Point LogicToScreen(C1.Win.Interop.Point point)
        {
            // Goes through longitude/latitude because GeographicToScreen works from geographic
            // input.
            return GeographicToScreen(CoordinateSystem.Unproject(point));
        }

        /// <summary>
        /// Convert a logical rectangle to a screen rectangle.
        /// </summary>
        /// <param name="rect">A rectangle in logical coordinate space.</param>
        /// <returns>The rectangle in screen coordinate space.</returns>
        public Rect LogicToScreen(C1.Win.Interop.Rect rect)
        {
            C1.Win.Interop.Point p1 = LogicToScreen(rect.TopLeft);
            C1.Win.Interop.Point p2 = LogicToScreen(rect.BottomRight);
            return MathUtil.FromTwoPoints(p1, p2);
        }

        /// <summary>
        /// Convert a longitude/latitude point to a logical point.
        /// </summary>
        /// <param name="longLat">A point in longitude/latitude coordinate space.</param>
        /// <returns>The point in logical coordinate space.</returns>
        public C1.Win.Interop.Point GeographicToLogic(C1.Win.Interop.Point longLat)
        {
            return CoordinateSystem.Project(longLat);
        }

        /// <summary>
        /// Convert a longitude/latitude rectangle to a logical rectangle.
        /// </summary>
        /// <param name="rect">A rectangle in longitude/latitude coordinate space.</param>
        /// <returns>The rectangle in logical coordinate space.</returns>
        public C1.Win.Interop.Rect GeographicToLogic(C1.Win.Interop.Rect rect)
        {
            C1.Win.Interop.Point p1 = GeographicToLogic(rect.TopLeft);
            C1.Win.Interop.Point p2 = GeographicToLogic(rect.BottomRight);
            return MathUtil.FromTwoPoints(p1, p2);
        }

        /// <summary>
        /// Convert a logical point to a longitude/latitude point.
        /// </summary>
        /// <param name="point">A point in logical coordinate space.</param>
        /// <returns>The point in longitude/latitude coordinate space.</returns>
        public C1.Win.Interop.Point LogicToGeographic(C1.Win.Interop.Point point)
        {
            return CoordinateSystem.Unproject(point);
        }

        /// <summary>
        /// Convert a logical rectangle to a longitude/latitude rectangle.
        /// </summary>
        /// <param name="rect">A rectangle in logical coordinate space.</param>
        /// <returns>The rectangle in longitude/latitude coordinate space.</returns>
        public C1.Win.Interop.Rect LogicToGeographic(C1.Win.Interop.Rect rect)
        {
            C1.Win.Interop.Point p1 = LogicToGeographic(rect.TopLeft);
            C1.Win.Interop.Point p2 = LogicToGeographic(rect.BottomRight);
            return MathUtil.FromTwoPoints(p1, p2);
        }

        /// <summary>
        /// Translates C1FlexMap using the given offsetX and offsetY.
        /// </summary>
        /// <param name="offsetX">Screen offset in X coordinates.</param>
        /// <param name="offsetY">Screen offset in Y coordinates.</param>
        public void Translate(double offsetX, double offsetY)
        {
            // Convert the screen offset to a projected offset using the share of the viewport it
            // covers. For example, 100 px of a 1024 px wide view with ViewportWidth 0.5 gives dx =
            // 0.0977.
            double dx = offsetX / ViewportBounds.Width * ViewportWidth;
            double dy = offsetY / ViewportBounds.Height * ViewportHeight;
            var p1 = GeographicToLogic(Center);
            // The offset is subtracted: dragging content right by dx moves the center left by dx.
            var c = LogicToGeographic(new C1.Win.Interop.Point(p1.X - dx, p1.Y - dy));
            // Going through the Center setter applies horizontal wrapping, clamps to LimitArea and
            // raises CenterMoved.
            Center = c;
        }

        /// <summary>
        /// Zoom in or out by the given delta.
        /// </summary>
        /// <param name="delta">Zoom offset value.</param>
        public void ZoomDelta(double delta)
        {
            double targetZoom = Zoom + delta;
            if (targetZoom < MinZoom)
            {
                targetZoom = MinZoom;
            }

            if (targetZoom > MaxZoom)
            {
                targetZoom = MaxZoom;
            }

            // The target is clamped to MinZoom..MaxZoom, for example Zoom 3, delta 5, MaxZoom 6
            // gives 6. The Zoom setter raises ZoomAdjusted when the value changes.
            Zoom = targetZoom;
        }

        /// <summary>
        /// Zoom in or out by the given delta.
        /// </summary>
        /// <param name="delta">Zoom offset value.</param>
        /// <param name="zoomPoint">The center point of zoom in/out.</param>
        public void ZoomDelta(double delta, C1.Win.Interop.Point zoomPoint)
        {
            // Capture the map position under the cursor before the zoom changes, so it can be
            // moved back under the same screen point afterwards.
            var logicPoint = ScreenToLogic(zoomPoint);
            ZoomDelta(delta);
            // After the zoom change, find where that same map position now lands on screen; the
            // gap to the cursor is the pan needed to keep it fixed.
            var p = LogicToScreen(logicPoint);

            var dx = zoomPoint.X - p.X;
            var dy = zoomPoint.Y - p.Y;
            // Translate moves the view, not the content, so a positive screen offset moves the
            // center the opposite way in projected space.
            this.Translate(dx, dy);
        }

        /// <summary>
        /// Perform a hit-test with the given point on this viewport.
        /// </summary>
        /// <param name="device">The IMapDevice instance that performs the given layers's drawing actions.</param>
        /// <param name="point">A point in screen corrdinate space.</param>
        /// <returns>Return HitTestInfo instance if hit-test success otherwise, return null.</returns>
        public HitTestInfo HitTest(IMapDevice device, C1.Win.Interop.Point point)
        {
            // A point outside the limit area misses every layer, but this check runs only when an
            // explicit limit was set.
            if (this.HasLimits && !MathUtil.Contains(this, LimitArea, point))
            {
                return null;
            }

            // Layers are tested from last to first, so a layer drawn on top wins over the ones
            // below it.
            foreach (var layer in _layers.Reverse<IMapLayer>())
            {
                // Layers not shown at the current zoom cannot be hit.
                if (MathUtil.InZoomScale(layer, _zoom) == false)
                {
                    continue;
                }

                HitTestInfo info = layer.HitTest(device, point);
                if (info != null)
                {
                    return info;
                }
            }

            return null;
        }

        /// <summary>
        /// Only used when HorizontalLoop is set. An X past one edge of LimitArea comes back in from
        /// the other edge by the same overshoot. For example, Left -180, Right 180 and X 190 give
        /// -170.
        /// </summary>
        internal C1.Win.Interop.Point WrapHorizontally(C1.Win.Interop.Point a)
        {
            if (this.HorizontalLoop)
            {
                if (a.X < this.LimitArea.Left)
                {
                    // LimitArea is read several times per call; each read builds a new rectangle
                    // from the limit fields and the coordinate system.
                    a.X = LimitArea.Right - (LimitArea.Left - a.X);
                }
                else if (a.X > this.LimitArea.Right)
                {
                    a.X = LimitArea.Left - (LimitArea.Right - a.X);
                }
            }

            return a;
        }

        #region Renderer

        private MapRenderer _renderController;

        public void Render(IMapDevice device)
        {
            Render(device, _layers);
        }

        public void Render(IMapDevice device, IEnumerable<IMapLayer> layers)
        {
            // The renderer is created on first use and created again after ResetRenderer.
            if (_renderController == null)
            {
                _renderController = new MapRenderer(this);
            }

            _renderController.Render(device, layers);
        }

        public void ResetRenderer()
        {
            if (_renderController == null)
            {
                return;
            }

            // Disposing and dropping the renderer makes the next Render build a fresh one.
            _renderController.Dispose();
            _renderController = null;
        }

        public void SetFullRepaint()
        {
            // Before the first Render there is nothing to invalidate, so the call does nothing.
            if (_renderController == null)
            {
                return;
            }

            // A null layer marks every layer for repaint.
            _renderController.Invalidate(null);
        }

        public void SetFullRepaint(IMapLayer layer)
        {
            if (_renderController == null)
            {
                return;
            }

            _renderController.Invalidate(layer);
        }

        #endregion
    }

    /// <exclude/>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class HitTestInfo
    {
        /// <summary>
        /// Created internally only; callers get these from HitTest.
        /// </summary>
        internal HitTestInfo(IMapLayer layer, VectorItem vector, C1.Win.Interop.Point point)
        {
            this.Layer = layer;
            this.Vector = vector;
            this.Point = point;
        }

        public IMapLayer Layer { get; private set; }

        public VectorItem Vector { get; private set; }

        public C1.Win.Interop.Point Point { get; private set; }
    }
}
