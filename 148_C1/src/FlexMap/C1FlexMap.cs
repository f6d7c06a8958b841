using System;
using System.Collections.Generic;
using System.Linq;
using C1.Win.Interop;

namespace C1.FlexMap
{
	/// <summary>
	/// <para>Represents a map generator which is capable of rendering, hit testing and zooming in/out.</para>
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class C1FlexMap
	{
		/// <summary>
		/// Hard range for Zoom; MinZoom and MaxZoom must lie inside it.
		/// </summary>
		private const double MaxAllowedZoom = 20.0d;
		private const double MinAllowedZoom = 0.0d;

		private Rect _viewportBounds = new Rect(0.0d, 0.0d, 512, 512);
		internal static readonly Size DefZoomSize = new Size(512, 512);
		internal Size ZoomSize
		{
			get { return _zoomSize; }
			set
			{
				// Zoom size is a divisor in ViewportWidth and ViewportHeight, so zero or negative
				// values would give infinite or negative spans.
				if (value.Width <= 0 || value.Height <= 0)
					throw new ArgumentException("Zoom size should greater than 0.");
				_zoomSize = value;
			}
		}
		private Size _zoomSize;
		private Rect _clipBounds;
		private double? _minLong, _minLat, _maxLong, _maxLat;
		private Point _center;
		private double _zoom, _maxZoom, _minZoom;
		private ICoordinateSystem _coordinateSystem;
		private DistanceScale _distanceScale;
		private readonly List<IMapLayer> _layers;
		private MapRenderer _render;

		/// <summary>
		/// Initializes a new instance of the <see cref="C1FlexMap"/>.
		/// </summary>
		public C1FlexMap()
		{
			_zoomSize = DefZoomSize;
			_center = new Point(0.0d, 0.0d);
			_zoom = MinAllowedZoom;
			_maxZoom = MaxAllowedZoom;
			_minZoom = MinAllowedZoom;
			_coordinateSystem = new GeographicCoordinateSystem();
			_distanceScale = new DistanceScale(this);
			_clipBounds = Rect.Empty;
			_layers = new List<IMapLayer>();

			// Forwarded as CoordinateSystemChanged. The CoordinateSystem setter moves this
			// subscription when the system is replaced.
			_coordinateSystem.ValueChanged += OnCoordinateSystemValueChanged;
		}

		/// <summary>
		/// Gets or sets the bounds of the viewport.
		/// </summary>
		public Rect ViewportBounds
		{
			get { return _viewportBounds; }
			set
			{
				// Assigning an equal rectangle raises no ViewportBoundsChanged.
				if (_viewportBounds == value)
					return;
				_viewportBounds = value;
				OnSizeChanged();
			}
		}

		/// <summary>
		/// Gets or sets the bounds of cropping.
		/// </summary>
		public Rect ClipBounds
		{
			get { return _clipBounds; }
			set { _clipBounds = value; }
		}

		/// <summary>
		/// Gets the actual bounds of cropping.
		/// </summary>
		internal Rect ActualClipBounds
		{
			// An empty clip rectangle means clipping to the whole viewport.
			get { return _clipBounds.IsEmpty ? _viewportBounds : _clipBounds; }
		}

		/// <summary>
		/// Gets or sets the center of viewport.
		/// </summary>
		public Point Center
		{
			get { return _center; }
			set
			{
				// The check uses the unadjusted value. CenterChanged is raised whenever it
				// differs, even if wrapping and clamping produce the same centre as before.
				if (_center.X == value.X && _center.Y == value.Y) { return; }
				// Wrapping runs before clamping, so with HorizontalLoop a longitude past one edge
				// re-enters from the other side instead of being pinned to the edge.
				_center = MapUtils.EnsureCenter(value = AdjustCoordinates(value), LimitBounds);
				OnCenterChanged();
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="Zoom"/> 
		/// has value of longitude repeat horizontally.
		/// </summary>
		public bool HorizontalLoop { get; set; }
		/// <summary>
		/// Gets or sets the zoom factor.
		/// </summary>
		public double Zoom
		{
			get { return _zoom; }
			set
			{
				// Only the fixed 0..20 range is enforced here; MinZoom and MaxZoom are applied
				// only by ZoomDelta.
				if (value < MinAllowedZoom || value > MaxAllowedZoom)
					throw new ArgumentOutOfRangeException();

				if (_zoom == value)
					return;
				_zoom = value;
				OnZoomChanged();
			}
		}
		/// <summary>
		/// Gets or sets the maximum zoom factor to <see cref="Zoom"/>.
		/// </summary>
		public double MaxZoom
		{
			get { return _maxZoom; }
			set
			{
				// Must stay within MinZoom..20. The current Zoom is not re-clamped when this
				// changes.
				if (value < _minZoom || value > MaxAllowedZoom)
					throw new ArgumentOutOfRangeException();

				_maxZoom = value;
			}
		}
		/// <summary>
		/// Gets or sets the minimum zoom factor to <see cref="Zoom"/>.
		/// </summary>
		public double MinZoom
		{
			get { return _minZoom; }
			set
			{
				// Must stay within 0..MaxZoom. When raising both limits, set MaxZoom first or this
				// throws.
				if (value > _maxZoom || value < 0)
					throw new ArgumentOutOfRangeException();

				_minZoom = value;
			}
		}

		/// <summary>
		/// Gets or sets the bounds that limit viewport moving.
		/// </summary>
		internal Rect LimitBounds
		{
			get
			{
				// Each edge that is not set explicitly falls back to the coordinate system's own
				// bound, so setting only MinLong narrows only the west side.
				var left = _minLong.HasValue ? _minLong.Value : _coordinateSystem.LimitBounds.Left;
				var top = _minLat.HasValue ? _minLat.Value : _coordinateSystem.LimitBounds.Top;
				var right = _maxLong.HasValue ? _maxLong.Value : _coordinateSystem.LimitBounds.Right;
				var bottom = _maxLat.HasValue ? _maxLat.Value : _coordinateSystem.LimitBounds.Bottom;
				return Rect.FromLTRB(left, top, right, bottom);
			}
			set
			{
				// Sets all four edges, after which HasLimitBounds is true. Unlike the public
				// setters, this skips range checks.
				_minLong = value.Left;
				_minLat = value.Top;
				_maxLong = value.Right;
				_maxLat = value.Bottom;
			}
		}

		internal bool HasLimitBounds
		{
			get { return _maxLat.HasValue || _minLat.HasValue || _maxLong.HasValue || _minLong.HasValue; }
		}

		/// <summary>
		/// Gets or sets the east longitude boundary that limits viewport moving.
		/// </summary>
		public double? MaxLong
		{
			get { return _maxLong; }
			set
			{
				// A null value passes both checks, because lifted comparisons with null are false,
				// and it clears the limit. The coordinate-system check is skipped when that
				// system's LimitBounds is empty.
				if ((_minLong.HasValue && value < _minLong) || (!_coordinateSystem.LimitBounds.IsEmpty && value > _coordinateSystem.LimitBounds.Right))
					throw new ArgumentOutOfRangeException();

				_maxLong = value;
			}
		}

		/// <summary>
		/// Gets or sets the west longitude boundary that limits viewport moving.
		/// </summary>
		public double? MinLong
		{
			get { return _minLong; }
			set
			{
				if ((_maxLong.HasValue && value > _maxLong) || (!_coordinateSystem.LimitBounds.IsEmpty && value < _coordinateSystem.LimitBounds.X))
					throw new ArgumentOutOfRangeException();

				_minLong = value;
			}
		}

		/// <summary>
		/// Gets or sets the north latitude boundary that limits viewport moving.
		/// </summary>
		public double? MaxLat
		{
			get { return _maxLat; }
			set
			{
				// Bottom is the largest Y, so it bounds the northern limit.
				if ((_minLat.HasValue && value < _minLat) || (!_coordinateSystem.LimitBounds.IsEmpty && value > _coordinateSystem.LimitBounds.Bottom))
					throw new ArgumentOutOfRangeException();

				_maxLat = value;
			}
		}

		/// <summary>
		/// Gets or sets the south latitude boundary that limits viewport moving.
		/// </summary>
		public double? MinLat
		{
			get { return _minLat; }
			set
			{
				if ((_maxLat.HasValue && value > _maxLat) || (!_coordinateSystem.LimitBounds.IsEmpty && value < _coordinateSystem.LimitBounds.Y))
					throw new ArgumentOutOfRangeException();

				_minLat = value;
			}
		}

		/// <summary>
		///	Gets or sets the coordinate system of map.
		/// </summary>
		public ICoordinateSystem CoordinateSystem
		{
			get { return _coordinateSystem; }
			set
			{
				if (value == null)
					throw new ArgumentNullException();

				// Detaches from the old system first so its later changes no longer raise this
				// map's CoordinateSystemChanged. Existing longitude and latitude limits are not
				// rechecked against the new bounds.
				if (_coordinateSystem != null)
					_coordinateSystem.ValueChanged -= OnCoordinateSystemValueChanged;

				_coordinateSystem = value;
				if (_coordinateSystem != null)
					_coordinateSystem.ValueChanged += OnCoordinateSystemValueChanged;

				// Raised even when the same instance is assigned again.
				OnCoordinateSystemChanged();
			}
		}

		/// <summary>
		/// Gets the distance scale of map.
		/// </summary>
		public DistanceScale DistanceScale
		{
			get { return _distanceScale; }
		}

		public List<IMapLayer> Layers
		{
			get { return _layers; }
		}

		/// <summary>
		/// Gets the width of the viewport.
		/// </summary>
		public double ViewportWidth
		{
			get
			{
				// Logic units visible across the viewport; each zoom step halves this span.
				// Example: a 512 px viewport with ZoomSize 512 gives 1.0 at zoom 0 and 0.25 at
				// zoom 2.
				double scale = Math.Pow(2, _zoom);
				return _viewportBounds.Width / _zoomSize.Width / scale;
			}
		}

		/// <summary>
		/// Gets the height of the viewport.
		/// </summary>
		public double ViewportHeight
		{
			get
			{
				double scale = Math.Pow(2, _zoom);
				return ViewportBounds.Height / _zoomSize.Height / scale;
			}
		}

		internal event EventHandler<EventArgs> CenterChanged;
		internal event EventHandler<EventArgs> ZoomChanged;
		internal event EventHandler<EventArgs> ViewportBoundsChanged;
		internal event EventHandler<EventArgs> CoordinateSystemChanged;

		private void OnCenterChanged()
		{
			if (CenterChanged != null)
				CenterChanged(this, EventArgs.Empty);
		}

		private void OnZoomChanged()
		{
			if (ZoomChanged != null)
				ZoomChanged(this, EventArgs.Empty);
		}

		private void OnSizeChanged()
		{
			if (ViewportBoundsChanged != null)
				ViewportBoundsChanged(this, EventArgs.Empty);
		}

		private void OnCoordinateSystemChanged()
		{
			if (CoordinateSystemChanged != null)
				CoordinateSystemChanged(this, EventArgs.Empty);
		}

		private void OnCoordinateSystemValueChanged(object sender, EventArgs eArgs)
		{
			OnCoordinateSystemChanged();
		}

		/// <summary>
		/// Calculates the distance (in meters) between two longitude/latutitude points.
		/// </summary>
		/// <param name="longLat1">The first pposition.</param>
		/// <param name="longLat2">The second position.</param>
		/// <returns>The distance (in meters) between two longitude/latutitude points.</returns>
		public double Distance(Point longLat1, Point longLat2)
		{
			return _coordinateSystem.Distance(longLat1, longLat2);
		}

		/// <summary>
		/// Transforms a point on screen to the corresponding geographic coordinates.
		/// </summary>
		/// <param name="point">The point on screen.</param>
		/// <returns>The geographic position.</returns>
		public Point ScreenToGeographic(Point point)
		{
			// The result is wrapped horizontally when HorizontalLoop is on, so it can differ from
			// LogicToGeographic of the same logic point.
			return AdjustCoordinates(_coordinateSystem.Unproject(ScreenToLogic(point)));
		}

		/// <summary>
		/// Transforms the specified rectangle from screen coordinates to geographic coordinates.
		/// </summary>
		/// <param name="rect">The rectangle to transform from screen to logic coordinates.</param>
		/// <returns>The transformed rectangle.</returns>
		public Rect ScreenToGeographic(Rect rect)
		{
			// Only the two corners are converted, and MapUtils.GetBounds builds the result from
			// them.
			var topLeft = ScreenToGeographic(rect.TopLeft);
			var bottomRight = ScreenToGeographic(rect.BottomRight);
			return MapUtils.GetBounds(topLeft, bottomRight);
		}

		/// <summary>
		/// Transforms a coordinates on the map to the corresponding screen position.
		/// </summary>
		/// <param name="longLat">The coordinates to transform.</param>
		/// <returns>The position on screen.</returns>
		public Point GeographicToScreen(Point longLat)
		{
			// Pixels per logic unit, equal to ZoomSize times 2^Zoom. Example: ZoomSize 512 at zoom
			// 1 gives 1024, so a point 0.1 logic units right of the centre is drawn 102.4 px right
			// of the viewport centre.
			double scaleX = _viewportBounds.Width / ViewportWidth;
			double scaleY = _viewportBounds.Height / ViewportHeight;
			Point centerLogic = _coordinateSystem.Project(_center);
			Point pointLogic = _coordinateSystem.Project(longLat);

			double offsetX = pointLogic.X - centerLogic.X;
			double offsetY = pointLogic.Y - centerLogic.Y;
			return new Point(offsetX * scaleX + _viewportBounds.Width / 2 + _viewportBounds.Left,
							 offsetY * scaleY + _viewportBounds.Height / 2 + _viewportBounds.Top);
		}

		/// <summary>
		/// Transforms the specified rectangle from geographic coordinates to screen coordinates.
		/// </summary>
		/// <param name="rect">The rectangle to transform from logic to screen coordinates.</param>
		/// <returns>The transformed rectangle.</returns>
		public Rect GeographicToScreen(Rect rect)
		{
			var topLeft = GeographicToScreen(rect.TopLeft);
			var bottomRight = GeographicToScreen(rect.BottomRight);
			return MapUtils.GetBounds(topLeft, bottomRight);
		}

		/// <summary>
		/// Transforms a point on screen to the corresponding coordinates on the logic plane.
		/// </summary>
		/// <param name="point">The point on screen.</param>
		/// <returns>The transformed position on the logic plane.</returns>
		public Point ScreenToLogic(Point point)
		{
			var projectCenter = _coordinateSystem.Project(Center);
			// Inverse of the scale used in GeographicToScreen, so the viewport centre maps to the
			// projected Center.
			double horizontalRangePerPixel = ViewportWidth / _viewportBounds.Width;
			double verticalRangePerPixel = ViewportHeight / _viewportBounds.Height;
			return new Point((point.X - _viewportBounds.Width * 0.5d - _viewportBounds.Left) * horizontalRangePerPixel + projectCenter.X,
							 (point.Y - _viewportBounds.Height * 0.5d - _viewportBounds.Top) * verticalRangePerPixel + projectCenter.Y);
		}

		/// <summary>
		/// Transforms the specified rectangle from screen coordinates to the coordinates on the logic plane.
		/// </summary>
		/// <param name="rect">The rectangle to transform from screen to logic coordinates.</param>
		/// <returns>The transformed rectangle.</returns>
		public Rect ScreenToLogic(Rect rect)
		{
			var topLeft = ScreenToLogic(rect.TopLeft);
			var bottomRight = ScreenToLogic(rect.BottomRight);
			return MapUtils.GetBounds(topLeft, bottomRight);
		}

		/// <summary>
		/// Transforms a coordinates on the logic plane to the corresponding screen position.
		/// </summary>
		/// <param name="point">The coordinates on the logic planet to transform.</param>
		/// <returns>The position on the screen.</returns>
		public Point LogicToScreen(Point point)
		{
			// Goes through geographic coordinates, so the result depends on the Unproject and
			// Project round trip.
			return GeographicToScreen(_coordinateSystem.Unproject(point));
		}

		/// <summary>
		/// Transforms the specified rectangle from logic coordinates to screen coordinates.
		/// </summary>
		/// <param name="rect">The rectangle to transform from logic to screen coordinates.</param>
		/// <returns>The transformed rectangle.</returns>
		public Rect LogicToScreen(Rect rect)
		{
			var topLeft = LogicToScreen(rect.TopLeft);
			var bottomRight = LogicToScreen(rect.BottomRight);
			return MapUtils.GetBounds(topLeft, bottomRight);
		}

		/// <summary>
		/// Transforms a point on geographic coordinates to the corresponding position of logic plane.
		/// </summary>
		/// <param name="longLat">The point on geographic coordinates.</param>
		/// <returns>The resulting position.</returns>
		public Point GeographicToLogic(Point longLat)
		{
			return _coordinateSystem.Project(longLat);
		}

		/// <summary>
		/// Transforms the specified rectangle from geographic coordinates to the coordinates on the logic plane.
		/// </summary>
		/// <param name="rect">The rectangle to transform from geographic to logic coordinates.</param>
		/// <returns>The transformed rectangle.</returns>
		public Rect GeographicToLogic(Rect rect)
		{
			var topLeft = GeographicToLogic(rect.TopLeft);
			var bottomRight = GeographicToLogic(rect.BottomRight);
			return MapUtils.GetBounds(topLeft, bottomRight);
		}

		/// <summary>
		/// Transforms a point on logic plane to the corresponding geographic coordinates.
		/// </summary>
		/// <param name="point">The point on logic plane.</param>
		/// <returns>The resulting position.</returns>
		public Point LogicToGeographic(Point point)
		{
			return _coordinateSystem.Unproject(point);
		}

		/// <summary>
		/// Transforms the specified rectangle from logic coordinates to geographic coordinates.
		/// </summary>
		/// <param name="rect">The rectangle to transform from logic to geographic coordinates.</param>
		/// <returns>The transformed rectangle.</returns>
		public Rect LogicToGeographic(Rect rect)
		{
			var topLeft = LogicToGeographic(rect.TopLeft);
			var bottomRight = LogicToGeographic(rect.BottomRight);
			return MapUtils.GetBounds(topLeft, bottomRight);
		}

		/// <summary>
		/// Moves the center of viewport by the specified distances in x and y.
		/// </summary>
		/// <param name="offsetX">The distance in x.</param>
		/// <param name="offsetY">The distance in y.</param>
		public void Translate(double offsetX, double offsetY)
		{
			// Converts the pixel offset to logic units and subtracts it, so a positive offset
			// moves the centre left or up and the content follows the drag. Assigning Center
			// applies wrapping and limit clamping, and raises CenterChanged.
			double deltaX = offsetX / _viewportBounds.Width * ViewportWidth;
			double deltaY = offsetY / _viewportBounds.Height * ViewportHeight;
			Point tmpCenter = GeographicToLogic(_center);
			Point newCenter = LogicToGeographic(new Point(tmpCenter.X - deltaX, tmpCenter.Y - deltaY));
			Center = newCenter;
		}

		/// <summary>
		/// Adds the delta to Zoom factor.
		/// </summary>
		/// <param name="delta">
		/// If delta less than zero, this method will reduce the zoom factor.
		/// If delta greater than zero, this method will increate the zoom factor.</param>
		public void ZoomDelta(double delta)
		{
			// Clamps to MinZoom..MaxZoom, whereas the Zoom setter only checks the fixed 0..20
			// range. The Zoom setter raises ZoomChanged when the value changes.
			double newZoom = _zoom + delta;
			if (newZoom < MinZoom)
				newZoom = MinZoom;
			if (newZoom > MaxZoom)
				newZoom = MaxZoom;
			Zoom = newZoom;
		}

		/// <summary>
		/// Zoom delta helper function. Compared to <see cref="ZoomDelta(double)"/>, this function
		/// keeps the geographic coordinates of specified point on screen unchanged when you zoom 
		/// in or zoom out.
		/// </summary>
		/// <param name="delta">
		/// If delta less than zero, this method will zoom out the map.
		/// If delta greater than zero, this method will zoom in the map.
		/// </param>
		/// <param name="zoomPoint">The point where you want to zoom in or zoom out around.</param>
		public void ZoomDelta(double delta, Point zoomPoint)
		{
			// Keeps the point under zoomPoint fixed on screen. Its logic position is taken before
			// zooming, projected back to screen after zooming, and the map is then shifted by the
			// pixel difference. This order matters: if the logic position were read after
			// ZoomDelta, it would use the new scale.
			Point zoomPointLogic = ScreenToLogic(zoomPoint);
			ZoomDelta(delta);
			Point zoomTargetCoordinate = LogicToScreen(zoomPointLogic);
			double offsetX = zoomPoint.X - zoomTargetCoordinate.X;
			double offsetY = zoomPoint.Y - zoomTargetCoordinate.Y;
			Translate(offsetX, offsetY);
		}

		/// <summary>
		/// Determines whether the specified point contained in any map layer.
		/// </summary>
		/// <param name="device">The device used to measure.</param>
		/// <param name="point">The specified point.</param>
		/// <returns>The hit test result.</returns>
		public HitTestInfo HitTest(IMapDevice device, Point point)
		{
			// When any limit is set, points outside the limited area never hit anything.
			if (HasLimitBounds)
			{
				if (!MapUtils.IsInViewportBounding(this, LimitBounds, point))
					return null;
			}

			// Walks the list from last to first, so a later layer takes precedence. Layers hidden
			// at the current zoom are skipped.
			foreach (IMapLayer layer in _layers.Reverse<IMapLayer>())
			{
				if (!MapUtils.IsLayerVisible(layer, _zoom))
					continue;

				HitTestInfo info = layer.HitTest(device, point);
				if (info != null)
					return info;
			}

			return null;
		}

		internal Point AdjustCoordinates(Point point)
		{
			// Wraps the longitude once by the width of LimitBounds. Example with -180..180: 190
			// becomes -170 and -190 becomes 170. A point more than one full span beyond an edge
			// stays outside.
			if (HorizontalLoop)
			{
				if (point.X < LimitBounds.Left)
					point.X = LimitBounds.Right - (LimitBounds.Left - point.X);
				else if (point.X > LimitBounds.Right)
					point.X = LimitBounds.Left - (LimitBounds.Right - point.X);
			}
			return point;
		}

		/// <summary>
		/// Renders map using the specified <see cref="IMapDevice"/>.
		/// </summary>
		/// <param name="device">The device to use.</param>
		public void Render(IMapDevice device)
		{
			Render(device, _layers);
		}

		/// <summary>
		/// Renders map with specified map layers using the specified <see cref="IMapDevice"/>.
		/// </summary>
		/// <param name="device">The device to use.</param>
		/// <param name="layers">The map layers to render.</param>
		public void Render(IMapDevice device, IEnumerable<IMapLayer> layers)
		{
			// The renderer is created on first use and kept for later calls. ResetRenderer
			// disposes it, so the next Render builds a new one.
			if (_render == null)
				_render = new MapRenderer(this);

			_render.Render(device, layers);
		}

		/// <summary>
		/// Resets all cached data.
		/// </summary>
		public void ResetRenderer()
		{
			if (_render == null)
				return;

			_render.Dispose();
			_render = null;
		}

		/// <summary>
		/// Sets a flag to full repaint on next render.
		/// </summary>
		public void SetFullRepaint()
		{
			// Does nothing until Render has created a renderer. This overload passes null.
			if (_render == null)
				return;

			_render.SetFullRepaint(null);
		}

		/// <summary>
		/// Sets a flag to full repaint on next render.
		/// </summary>
		public void SetFullRepaint(IMapLayer layer)
		{
			if (_render == null)
				return;

			_render.SetFullRepaint(layer);
		}
	}

	/// <summary>
	/// Represents an hit test info return from <see cref="C1FlexMap.HitTest"/>
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class HitTestInfo
	{
		internal HitTestInfo(IMapLayer layer, VectorItem vector, Point point)
		{
			Layer = layer;
			Vector = vector;
			Point = point;
		}

		/// <summary>
		/// Gets the map layer the target point contained in.
		/// </summary>
		public IMapLayer Layer { get; private set; }

		/// <summary>
		/// Gets the vector the target point contained in.
		/// </summary>
		public VectorItem Vector { get; private set; }

		/// <summary>
		/// Gets the hit test point.
		/// </summary>
		public Point Point { get; private set; }
	}
}
