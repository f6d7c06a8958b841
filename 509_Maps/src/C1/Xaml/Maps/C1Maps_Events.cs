/*
 * Implements the interactive behaviour of the C1Maps control: converting between screen pixels,
 * projected logic coordinates and longitude/latitude, keeping the center inside the allowed
 * bounds, and turning drag, pinch, wheel, double-tap and keyboard input into changes of Zoom and
 * Center. Input handlers either set Zoom and Center directly or set TargetZoom or TargetCenter,
 * whose change callbacks hook OnMoveTimer to CompositionTarget.Rendering so each frame eases the
 * live values toward the targets. Dependency-property callbacks clamp zoom, bounds and speeds and
 * call ValidateCenter, which clamps Center and refreshes the clip. OnApplyTemplate wires the
 * layers panel and tiles layer, keeping the panel's children in step with Layers, and OnUnloaded
 * tears these links down.
 */
using System;
using System.Collections.Generic;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Markup;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.Maps
{
    /// <summary>
    /// <para>Defines an interactive map which displays region, city, street, aerial and hybrid maps.</para>
    /// <para>This control uses standard zoom and pan gestures.</para>
    /// <para>Use the <see cref="P:C1Maps.Source"/> to specify maps source.</para>
    /// </summary>
	[TemplatePart(Name = LayersElementName, Type = typeof(Panel))]
	[TemplatePart(Name = TilesElementName, Type = typeof(C1MapTilesLayer))]
	[TemplateVisualState(Name = "Disabled", GroupName = "CommonStates")]
	[TemplateVisualState(Name = "MouseOver", GroupName = "CommonStates")]
	[TemplateVisualState(Name = "Normal", GroupName = "CommonStates")]
	[ContentProperty(Name = "Layers")]
	public partial class C1Maps : Control
	{
		#region Fields

		/// <summary>
		/// Defaults for MaxZoom and MinZoom; the zoom callbacks clamp against the MaxZoom and
		/// MinZoom properties, not against these constants.
		/// </summary>
		public const double MaxZoomValue = 20d;
		public const double MinZoomValue = 0d;
		/// <summary>
		/// Defaults for MaxLat and MinLat, and the hard limits that OnMaxLatChanged and
		/// OnMinLatChanged pull any latitude back into.
		/// </summary>
		public const double MaxLatValue = 85.05113;
		public const double MinLatValue = -85.05113;
		/// <summary>
		/// Defaults for MaxLong and MinLong, also used as the hard limits in their change
		/// callbacks.
		/// </summary>
		public const double MaxLongValue = 180d;
		public const double MinLongValue = -180d;
		/// <summary>
		/// Screen distance in pixels that the center moves per rendered frame while an arrow key is
		/// held.
		/// </summary>
		private const double panSpeed = 5d;
		/// <summary>
		/// Template part names looked up in OnApplyTemplate: the layers panel is required, the
		/// tiles layer optional.
		/// </summary>
		internal const string LayersElementName = "Layers";
		internal const string TilesElementName = "Tiles";

		private C1TapHelper _tapHelper;
		private IMapLayerCollection _layers;
		/// <summary>
		/// Set while a zoom animation or pinch runs; OnZoomChanged reads it to decide whether
		/// TargetZoom should follow Zoom.
		/// </summary>
		private bool _zooming;
		private bool _centering;
		/// <summary>
		/// Zoom anchor stored as a fraction of the control size, 0..1 on each axis, so OnMoveTimer
		/// can rebuild its pixel position from the current ActualWidth and ActualHeight.
		/// </summary>
		private Point _zoomPoint;
		/// <summary>
		/// Logic coordinate under the pinch anchor when the gesture began; pinch updates keep this
		/// point at the same screen fraction.
		/// </summary>
		private Point _logicZoomPoint;
		/// <summary>
		/// Held-arrow flags set by OnKeyDown and cleared by OnKeyUp; OnMoveTimer stays hooked while
		/// any of them is set.
		/// </summary>
		private bool _panLeft;
		private bool _panRight;
		private bool _panUp;
		private bool _panDown;
		private C1DragHelper _dragHelper;
		private C1ZoomHelper _zoomListener;
		private bool _dispose;
		/// <summary>
		/// Zoom when the pinch began; each update adds log2 of the cumulative scale to this value
		/// rather than to the current Zoom, so steps do not compound.
		/// </summary>
		private double originalZoom;
		/// <summary>
		/// Set by OnApplyTemplate, and reset to false when the template reported missing parts.
		/// </summary>
		internal bool _isLoaded;
		internal Panel _elementLayers;
		internal C1MapTilesLayer _elementTiles;
		#endregion

        #region ** Event handling
		/// <summary>
		/// Tears the control down when it leaves the tree: stops frame updates, disposes each
		/// non-null layer, releases the gesture helpers and handlers, clears ParentMaps on each
		/// panel child and empties the panel, empties Layers, then forces a garbage collection and
		/// waits for pending finalizers.
		/// </summary>
		private void OnUnloaded(object sender, RoutedEventArgs e)
		{
			_dispose = true;
			  StopMoving();
			foreach (IMapLayer layer in Layers)
			{
				if (layer != null) layer.Dispose();
			}
			DetachEvents();
			if (_elementLayers != null)
			{
				foreach (UIElement child in _elementLayers.Children) DetachLayer(child);
				_elementLayers.Children.Clear();
			}
			_layers.Clear();
			GC.Collect();
			GC.WaitForPendingFinalizers();
		}

		/// <summary>
		/// Runs before a new template is applied, while _elementLayers still refers to the old
		/// panel: its children are cleared so the layers can be added to the new panel, and
		/// LayersCollectionChanged is unhooked so InitializeLayersPart can subscribe again without
		/// a second handler.
		/// </summary>
		private void OnBeforeApplyTemplate()
		{
			if (_elementLayers != null)
			{
				_elementLayers.Children.Clear();
			}
			_layers.CollectionChanged -= LayersCollectionChanged;
		}

		/// <summary>
		/// Called only after a template without errors, when both parts exist, so the clip can be
		/// sized.
		/// </summary>
		private void OnAfterApplyTemplate()
		{
			ApplyClip();
		}

		/// <summary>
		/// Clips both the tiles and the layers to the screen rectangle covered by the allowed
		/// MinLong..MaxLong and MinLat..MaxLat box, cut to the control's own bounds. Example: on a
		/// 1024-pixel-wide control at zoom 0, with the bounds projecting to logic x 0 and 1 and the
		/// center at 0.5, the left edge lands at 256 and the right at 768, so the clip starts at x
		/// 256 with width 512.
		/// </summary>
		private void ApplyClip()
		{
			// Does nothing until both template parts exist.
			if (_elementLayers != null && _elementTiles != null)
			{
				var rect = new Rect(0, 0, ActualWidth, ActualHeight);
				var globalTopLeft = GeographicToScreen(new Point(MinLong, MaxLat));
				var globalBottomRight = GeographicToScreen(new Point(MaxLong, MinLat));
				// A box edge inside the control replaces that side of the full-control rectangle;
				// an edge outside leaves the control's own edge in place.
				if (globalTopLeft.X > 0) rect.X = globalTopLeft.X;
				if (globalTopLeft.Y > 0) rect.Y = globalTopLeft.Y;
				if (globalBottomRight.X < ActualWidth) rect.Width = globalBottomRight.X - rect.X;
				else rect.Width = ActualWidth - rect.X;
				if (globalBottomRight.Y < ActualHeight) rect.Height = globalBottomRight.Y - rect.Y;
				else rect.Height = ActualHeight - rect.Y;

				_elementTiles.Clip = new Windows.UI.Xaml.Media.RectangleGeometry() { Rect = rect };
				_elementLayers.Clip = new Windows.UI.Xaml.Media.RectangleGeometry() { Rect = rect };
			}
		}

		/// <summary>
		/// Gives each layer already in Layers its ParentMaps and adds it to the template panel
		/// unless it is already a child, then starts tracking collection changes so later edits
		/// reach the panel. Needs a non-null _elementLayers, which OnApplyTemplate checks before
		/// calling.
		/// </summary>
		private void InitializeLayersPart()
		{
			foreach (IMapLayer layer in _layers)
			{
				InitializeLayer(layer);
				var element = layer as UIElement;
				if (!_elementLayers.Children.Contains(element)) _elementLayers.Children.Add(element);
			}
			_layers.CollectionChanged += LayersCollectionChanged;
		}

		/// <summary>
		/// Points the tiles layer back at this control, pushes any Source set before the template
		/// existed, and relays the tiles layer's TilesLoadProgress as this control's event with
		/// this control as sender.
		/// </summary>
		private void InitializeTilesPart()
		{
			if (_elementTiles != null) _elementTiles.ParentMaps = this;
			if (this.Source != null) SetMapsSource(this.Source);

			if (_elementTiles != null)
			{
				_elementTiles.TilesLoadProgress += (s, e) =>
				{
					if (TilesLoadProgress != null) TilesLoadProgress(this, e);
				};
			}
		}

        private void InitializeToolsPart()
        {

        }
		#endregion

        #region Public API

        /// <summary>
        /// Raised with the tiles layer's own progress arguments; it can fire only after a template
        /// with a tiles part has been applied.
        /// </summary>
        public event EventHandler<TilesLoadProgressEventArgs> TilesLoadProgress;

		public IMapLayerCollection Layers
		{
			get
			{
				return _layers;
			}
		}

		/// <summary>
		/// Converts a pixel position in the control to longitude/latitude (X is longitude, Y
		/// latitude) by going through logic coordinates.
		/// </summary>
		public Point ScreenToGeographic(Point point)
		{
			return Projection.Unproject(ScreenToLogic(point));
		}

		/// <summary>
		/// Projects the point and Center into logic coordinates, scales their difference by pixels
		/// per logic unit, which works out to 512 × 2^Zoom, and offsets it from the control's
		/// middle. Example: at zoom 1 the scale is 1024, so a point 0.1 logic units right of the
		/// center lands 102.4 pixels right of the middle.
		/// </summary>
		public Point GeographicToScreen(Point longLat)
		{
			double scaleFactor = ActualWidth / this.ViewportWidth;
			var origin = Projection.Project(Center);
			var destination = Projection.Project(longLat);
			var scaled = new Point((destination.X - origin.X) * scaleFactor + ActualWidth * 0.5,
										(destination.Y - origin.Y) * scaleFactor + ActualHeight * 0.5);

			return scaled;
		}

		/// <summary>
		/// Inverse of the projected part of GeographicToScreen: the control's middle maps to the
		/// projected Center and each pixel off it spans ViewportWidth / ActualWidth logic units.
		/// Example: ActualWidth 1000 and ViewportWidth 0.5 give 0.0005 units per pixel, so a point
		/// 200 pixels right of the middle lies 0.1 units right of the center.
		/// </summary>
		public Point ScreenToLogic(Point point)
		{
			Point origin = Projection.Project(Center);
			double upp = ViewportWidth / ActualWidth;

			Point scaled = new Point((point.X - ActualWidth * 0.5) * upp + origin.X,
										(point.Y - ActualHeight * 0.5) * upp + origin.Y);
			return scaled;
		}

		/// <summary>
		/// Round-trips through longitude/latitude so the screen position comes from
		/// GeographicToScreen.
		/// </summary>
		public Point LogicToScreen(Point point)
		{
			return GeographicToScreen(Projection.Unproject(point));
		}

		/// <summary>
		/// Width of the visible area in logic units: one logic unit spans 512 pixels at zoom 0 and
		/// twice as many per zoom level. Example: a 1024-pixel-wide control shows 2 units at zoom
		/// 0, 1 at zoom 1 and 0.5 at zoom 2; before layout, when ActualWidth is 0, it is 0.
		/// </summary>
		public double ViewportWidth
		{
			get { return ActualWidth / 512.0 / Math.Pow(2, Zoom); }
		}

		/// <summary>
		/// Uses the same units per pixel as ViewportWidth, so a 1024×768 control with ViewportWidth
		/// 1 has ViewportHeight 0.75.
		/// </summary>
		public double ViewportHeight
		{
			get { return ViewportWidth * ActualHeight / ActualWidth; }
		}

		/// <summary>
		/// Great-circle distance in meters between two points given as (longitude, latitude) in
		/// degrees, by the haversine formula on a sphere of radius 6,371,000 m. Example: two points
		/// on the equator one degree of longitude apart give a ≈ 7.6e-5, c ≈ 0.01745 rad and about
		/// 111,195 m.
		/// </summary>
		public static double Distance(Point longLat1, Point longLat2)
		{
			const double earthRadius = 6371000;
			var dLat = (longLat2.Y - longLat1.Y) * Math.PI / 180.0;
			var dLon = (longLat2.X - longLat1.X) * Math.PI / 180.0;
			var a = Math.Sin(dLat / 2.0) * Math.Sin(dLat / 2.0) +
					Math.Cos(longLat1.Y * Math.PI / 180.0) * Math.Cos(longLat2.Y * Math.PI / 180.0) *
									  Math.Sin(dLon / 2.0) * Math.Sin(dLon / 2.0);

			// c is the central angle in radians between the two points; multiplying by the radius
			// gives the arc length.
			var c = 2.0 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1.0 - a));
			var d = earthRadius * c;
			return d;
		}
		#endregion

		#region Properties

		/// <summary>
		/// Reapplies the current Source to the tiles layer whenever the property changes.
		/// </summary>
		void OnSourceChanged(MultiScaleTileSource oldValue)
		{
			SetMapsSource(this.Source);
		}
		#endregion

		#region Target zoom

		/// <summary>
		/// Clamps the requested zoom into MinZoom..MaxZoom, treating NaN as 0 before clamping, and
		/// starts the per-frame animation when it differs from the current Zoom. Assigning the
		/// clamped value re-enters this callback when the clamp changed it; that pass finds it
		/// already in range. Example: MaxZoom 20 and TargetZoom 25 leave TargetZoom at 20.
		/// </summary>
		private void OnTargetZoomChanged(double oldValue)
		{
			TargetZoom = Math.Min(MaxZoom, Math.Max(double.IsNaN(TargetZoom) ? 0 : TargetZoom, MinZoom));
			if (TargetZoom != Zoom)
			{
				Zooming = true;
				BeginMoving();
			}
		}

		/// <summary>
		/// Clamps the live Center, marks a center animation and hooks the frame handler;
		/// OnMoveTimer then moves Center toward TargetCenter each frame.
		/// </summary>
		private void OnTargetCenterChanged(Point oldValue)
		{
			ValidateCenter();
			Centering = true;
			BeginMoving();
		}

		/// <summary>
		/// Clamps Zoom like TargetZoom. When the change did not come from a running zoom animation
		/// or pinch, TargetZoom is set to match so a later frame does not pull the view back to an
		/// older target. The center is re-validated because the viewport size depends on Zoom.
		/// </summary>
		private void OnZoomChanged(double oldValue)
		{
			Zoom = Math.Min(MaxZoom, Math.Max(double.IsNaN(Zoom) ? 0 : Zoom, MinZoom));
			if (!Zooming) TargetZoom = Zoom;
			ValidateCenter();
		}

		/// <summary>
		/// Keeps any assigned Center inside the allowed bounds for the current zoom and control
		/// size.
		/// </summary>
		private void OnCenterChanged(Point oldValue)
		{
			double center_long = Center.X;
			double center_lat = Center.Y;
			ValidateCenter();
		}

		/// <summary>
		/// The speeds are blend factors applied per frame, so they are clamped to 0..1; a speed of
		/// 1 reaches the target on the next frame.
		/// </summary>
		private void OnTargetCenterSpeedChanged(double oldValue)
		{
			TargetCenterSpeed = Math.Min(1, Math.Max(TargetCenterSpeed, 0));
		}

		/// <summary>
		/// Same 0..1 clamp as TargetCenterSpeed, used as the per-frame blend factor for Zoom.
		/// </summary>
		private void OnTargetZoomSpeedChanged(double oldValue)
		{
			TargetZoomSpeed = Math.Min(1, Math.Max(TargetZoomSpeed, 0));
		}

		/// <summary>
		/// Project property changed.
		/// </summary>
		private void OnProjectionChanged(IMapProjection oldValue)
		{
			// A null projection is rejected: the old value is restored before the exception so
			// every coordinate conversion still has a projection.
			if (Projection == null)
			{
				Projection = oldValue;
				throw new ArgumentNullException("Projection");
			}
		}
		#endregion

		#region Lat/Long/Zoom

		/// <summary>
		/// Clamps MaxLat into the constant latitude range, lifts it to MinLat if it was set below
		/// it, then re-validates the center against the new bounds. Example: with MinLat 10,
		/// setting MaxLat to 5 leaves MaxLat at 10.
		/// </summary>
		private void OnMaxLatChanged(double oldValue)
		{
			var value = MaxLat;
			if (value > MaxLatValue) MaxLat = MaxLatValue;
			else if (value < MinLatValue) MaxLat = MinLatValue;
			else if (value < MinLat) MaxLat = MinLat;
			ValidateCenter();
		}

		/// <summary>
		/// Clamps MinLat into the constant latitude range, then re-validates the center against the
		/// new bounds.
		/// </summary>
		private void OnMinLatChanged(double oldValue)
		{
			var value = MinLat;
			if (value < MinLatValue) MinLat = MinLatValue;
			else if (value > MaxLatValue) MinLat = MaxLatValue;
			else if (value > MaxLat) MaxLat = value;
			ValidateCenter();
		}

		/// <summary>
		/// Clamps MaxLong into -180..180, lifts it to MinLong if it was set below it, then
		/// re-validates the center. Example: with MinLong 20, setting MaxLong to 10 leaves MaxLong
		/// at 20.
		/// </summary>
		private void OnMaxLongChanged(double oldValue)
		{
			var value = MaxLong;
			if (value > MaxLongValue) MaxLong = MaxLongValue;
			else if (value < MinLongValue) MaxLong = MinLongValue;
			else if (value < MinLong) MaxLong = MinLong;
			ValidateCenter();
		}

		/// <summary>
		/// Clamps MinLong into -180..180, then re-validates the center against the new bounds.
		/// </summary>
		private void OnMinLongChanged(double oldValue)
		{
			var value = MinLong;
			if (value < MinLongValue) MinLong = MinLongValue;
			else if (value > MaxLongValue) MinLong = MaxLongValue;
			else if (value > MaxLong) MaxLong = value;
			ValidateCenter();
		}

		/// <summary>
		/// Keeps MinZoom ≤ MaxZoom and Zoom ≤ MaxZoom. A new maximum below MinZoom is raised to
		/// MinZoom and Zoom moves there. Example: with MinZoom 5, setting MaxZoom to 3 gives
		/// MaxZoom 5 and Zoom 5; with MinZoom 0 and Zoom 12, setting MaxZoom to 10 just lowers Zoom
		/// to 10.
		/// </summary>
		private void OnMaxZoomChanged(double oldValue)
		{
			var zoom = MaxZoom;
			if (MinZoom > zoom)
			{
				MaxZoom = MinZoom;
				Zoom = MaxZoom;
			}
			if (Zoom > MaxZoom)
				Zoom = MaxZoom;
		}

		/// <summary>
		/// Mirror of OnMaxZoomChanged: a minimum above MaxZoom lifts MaxZoom to it and moves Zoom
		/// there; otherwise Zoom is raised only if it lies below the new minimum.
		/// </summary>
		private void OnMinZoomChanged(double oldValue)
		{
			var zoom = MinZoom;
			if (MaxZoom < zoom)
			{
				MaxZoom = zoom;
				Zoom = MaxZoom;
			}
			if (Zoom < zoom)
				Zoom = zoom;
		}

        /// <summary>
        /// Clamps Center so the viewport stays inside the allowed box, or centers the box on any
        /// axis where it is smaller than the control. The box corners are projected and clamped to
        /// 0..1, and tl and br bound where the center may sit, half a viewport in from each side.
        /// The Center assignment at the end re-enters through OnCenterChanged when the value
        /// changed; that pass yields the same point. The clip is refreshed last.
        /// </summary>
        private void ValidateCenter()
        {
            double center_long = Center.X;
            double center_lat = Center.Y;
            double lon1 = Math.Min(MinLong, MaxLong);
            double lon2 = Math.Max(MinLong, MaxLong);
            double lat1 = Math.Min(MinLat, MaxLat);
            double lat2 = Math.Max(MinLat, MaxLat);
            var origin = GetSafeViewOrigin(Projection.Project(new Point(lon1, lat2)));
            var destination = GetSafeViewOrigin(Projection.Project(new Point(lon2, lat1)));

            // scale is pixels per logic unit, w and h are half the viewport in logic units, and dx
            // and dy are the box size in pixels.
            double scale = this.ActualWidth / ViewportWidth;
            double w = 0.5 * ActualWidth / scale;
            double h = 0.5 * ActualHeight / scale;
            double dx = (destination.X - origin.X) * scale;
            double dy = (destination.Y - origin.Y) * scale;



            // Min and Max keep tl at or above and left of br even when the box is smaller than the
            // viewport and the half-viewport insets cross.
            var tl = new Point(Math.Min(origin.X + w, destination.X - w), Math.Min(origin.Y + h, destination.Y - h));
            tl = GetSafeViewOrigin(tl);
            var br = new Point(Math.Max(origin.X + w, destination.X - w), Math.Max(origin.Y + h, destination.Y - h));
            br = GetSafeViewOrigin(br);
            var minLatLong = Projection.Unproject(tl);
            var maxLatLong = Projection.Unproject(br);
            // Box narrower than the control: the longitude of its horizontal midpoint is used.
            // Example: a 1024-pixel control at zoom 0 with the box projecting to 0..1 gives dx 512
            // < 1024, so the center goes to logic x 0.5.
            if (dx < ActualWidth)
            {
                var newcenter = new Point(origin.X + (destination.X - origin.X) / 2.0, origin.Y);
                var unproj = Projection.Unproject(newcenter);
                center_long = unproj.X;
            }
            else
            {
                // Otherwise Center is pulled in only if it lies left of tl or right of br; a
                // center already inside is kept.
                if (Center.X < minLatLong.X)
                    center_long = minLatLong.X;
                if (Center.X > maxLatLong.X)
                    center_long = maxLatLong.X;
            }
            if (dy < ActualHeight)
            {
                var newcenter = new Point(origin.X, (destination.Y - origin.Y) / 2.0 + origin.Y);
                var unproj = Projection.Unproject(newcenter);
                center_lat = unproj.Y;
            }
            else
            {
                // tl comes from the top corner, which has the highest latitude, so its latitude is
                // the upper limit and br's the lower one, and the comparisons are reversed
                // relative to longitude.
                if (Center.Y > minLatLong.Y)
                    center_lat = minLatLong.Y;
                if (Center.Y < maxLatLong.Y)
                    center_lat = maxLatLong.Y;
            }

            Center = new Point(center_long, center_lat);
            ApplyClip();
        }

        /// <summary>
        /// Gets long/lat range
        /// </summary>
        internal Rect GetLongLatRange(double zoom)
        {
            // The result is in pixels at the given zoom: the clamped projected corners are
            // multiplied by 512 × 2^zoom. Example: at zoom 1, bounds projecting to 0..1 give a
            // rectangle at 0,0 of size 1024×1024.
            var topleft = new Point(MinLong, MaxLat);
            var bottomright = new Point(MaxLong, MinLat);
            var origin = GetSafeViewOrigin(Projection.Project(topleft));
            var dest = GetSafeViewOrigin(Projection.Project(bottomright));
            double scale = 512.0 * Math.Pow(2, zoom);
            double ox = origin.X * scale;
            double oy = origin.Y * scale;
            double dx = dest.X * scale;
            double dy = dest.Y * scale;
            return new Rect(ox, oy, dx - ox, dy - oy);
        }

        /// <summary>
		/// Gets point with both x and y between 0 and 1.
		/// </summary>
		private Point GetSafeViewOrigin(Point origin)
		{
			// Values below 0 become 0 and values above 1 become 1, so every corner fed through
			// here lies in the logic unit square.
			origin.X = Math.Max(0, Math.Min(1, origin.X));
			origin.Y = Math.Max(0, Math.Min(1, origin.Y));
			return origin;
		}

		/// <summary>
		/// Hands the Source to the tiles layer, first giving a C1MultiScaleTileSource a culture
		/// built from the control's Language. Does nothing before the tiles part exists;
		/// InitializeTilesPart calls it again at that point.
		/// </summary>
		private void SetMapsSource(MultiScaleTileSource source)
		{
			if (_elementTiles != null)
			{
				if (source is C1MultiScaleTileSource)
				{
					var customMap = Source as C1MultiScaleTileSource;
					customMap.Culture = new System.Globalization.CultureInfo(this.Language);
				}
				_elementTiles.Source = this.Source;
			}
		}

		#endregion

		#region Overlay

		/// <summary>
		/// Mirrors edits of Layers onto the template panel's children by index, so panel order must
		/// match collection order. Each branch reads only the first item of NewItems or OldItems.
		/// Added and replacing layers get ParentMaps set to this control; removed and replaced ones
		/// have it cleared. Returns early when there is no panel.
		/// </summary>
		private void LayersCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			if (_elementLayers == null)
			{
				return;
			}

			switch (e.Action)
			{
				case System.Collections.Specialized.NotifyCollectionChangedAction.Add:
					{
						InitializeLayer(e.NewItems[0]);
						// An element already in the panel is not inserted again, since a UIElement
						// can have only one parent.
						if (!_elementLayers.Children.Contains(e.NewItems[0] as UIElement))
						{
							_elementLayers.Children.Insert(e.NewStartingIndex, e.NewItems[0] as UIElement);
						}
						break;
					}

				case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:
					{
						// The child is removed by index first, then the layer loses its
						// ParentMaps.
						_elementLayers.Children.RemoveAt(e.OldStartingIndex);
						DetachLayer(e.OldItems[0]);
						break;
					}

				case System.Collections.Specialized.NotifyCollectionChangedAction.Replace:
					{
						InitializeLayer(e.NewItems[0]);
						_elementLayers.Children[e.NewStartingIndex] = e.NewItems[0] as UIElement;
						DetachLayer(e.OldItems[0]);
						break;
					}

				// Reset rebuilds the panel from the current collection: each old child is
				// detached, then each layer is initialized and appended in collection order.
				case System.Collections.Specialized.NotifyCollectionChangedAction.Reset:
					{
						foreach (UIElement child in _elementLayers.Children)
						{
							DetachLayer(child);
						}
						_elementLayers.Children.Clear();
						foreach (IMapLayer child in _layers)
						{
							InitializeLayer(child);
							_elementLayers.Children.Add(child as UIElement);
						}

						break;
					}
			}
		}

		/// <summary>
		/// Throws ArgumentException for anything that is not a UIElement, since layers are hosted
		/// as panel children; otherwise ParentMaps is assigned only when it differs.
		/// </summary>
		private void InitializeLayer(object layer)
		{
			if (!(layer is UIElement))
			{
				throw new ArgumentException("Map layers must inherit from UIElement.");
			}

			IMapLayer iLayer = layer as IMapLayer;
			if (iLayer.ParentMaps != this) iLayer.ParentMaps = this;
		}

		/// <summary>
		/// Clears ParentMaps on objects implementing IMapLayer and ignores anything else, so Reset
		/// and OnUnloaded can pass any panel child.
		/// </summary>
		private void DetachLayer(object layer)
		{
			IMapLayer ilayer = layer as IMapLayer;
			if (ilayer != null)
			{
				ilayer.ParentMaps = null;
			}
		}
		#endregion

		#region User manipulation

		/// <summary>
		/// Chooses plain XY translation or XY with inertia from InertialScrolling for each drag,
		/// and takes keyboard focus.
		/// </summary>
		private void OnDragStarting(object sender, C1DragStartingEventArgs e)
		{
			e.Mode = this.InertialScrolling ? C1DragHelperMode.TranslateXY | C1DragHelperMode.Inertia : C1DragHelperMode.TranslateXY;
			e.DragHelper.Complete();
			this.Focus();
		}

		/// <summary>
		/// A drag stops any running zoom, center or pan animation so the two do not both move
		/// Center.
		/// </summary>
		private void OnDragStarted(object sender, C1DragStartedEventArgs e)
		{
			StopMoving();
		}

		/// <summary>
		/// Turns a pixel delta into a logic-coordinate shift of the center in the opposite
		/// direction, so the map follows the pointer. Example: a 100-pixel drag right on a
		/// 1000-pixel-wide control with ViewportWidth 0.25 moves the projected center 0.025 units
		/// left.
		/// </summary>
		private void OnDragDelta(object sender, C1DragDeltaEventArgs e)
		{
			var tr_x = e.DeltaTranslation.X;
			var tr_y = e.DeltaTranslation.Y;
			var origin = Projection.Project(Center);
			Center = Projection.Unproject(
				new Point(origin.X - tr_x / this.ActualWidth * ViewportWidth,
										origin.Y - tr_y / this.ActualHeight * ViewportHeight)
				);
			e.Handled = true;
		}

		private void OnDragInertiaStarted(object sender, C1DragInertiaStartedEventArgs e)
		{
			// Deceleration handed to the drag helper for the inertial phase.
			e.DesiredDeceleration = 0.005;
		}

		/// <summary>
		/// Ends any drag, then records the zoom at gesture start, the anchor's logic coordinate and
		/// its position as a fraction of the control size. StopMoving clears Zooming, so Zooming is
		/// set only after it.
		/// </summary>
		private void OnZoomStarted(object sender, C1ZoomStartedEventArgs e)
		{
			_dragHelper.Complete();
			originalZoom = Zoom;
			Point p = e.GetPosition(this);
			_zoomPoint = p;
			_logicZoomPoint = ScreenToLogic(p);
			if (ActualWidth != 0) { _zoomPoint.X /= ActualWidth; _zoomPoint.Y /= ActualHeight; }
			StopMoving();
			e.Handled = true;
			Zooming = true;
		}

		private void OnZoomDelta(object sender, C1ZoomDeltaEventArgs e)
		{

            // Mouse-wheel gestures are completed at once; OnZoomCompleted then applies one whole
            // zoom step instead of following the scale.
            if (e.PointerDeviceType == C1PointerDeviceType.Mouse)
            {
                _zoomListener.Complete(null);
                e.Handled = true;
                return;
            }
            // For touch, Zoom becomes the start zoom plus log2 of the cumulative scale. Example:
            // scale 2 from zoom 3 gives 4, and scale 0.5 gives 2.
            double delta = Math.Log((e.UniformCumulativeScale), 2);

			if (_elementTiles != null) _elementTiles.BeginUpdate();
			Zoom = originalZoom + delta;
			// A point at screen fraction f lies ViewportWidth × (f − 0.5) units from the center,
			// so subtracting that from the anchor's logic point keeps it under the fingers.
			// Example: an anchor at x fraction 0.75 with ViewportWidth 0.25 puts the center 0.0625
			// units left of the anchor.
			Center = Projection.Unproject(
				 new Point(_logicZoomPoint.X - ViewportWidth * (_zoomPoint.X - 0.5),
													  _logicZoomPoint.Y - ViewportHeight * (_zoomPoint.Y - 0.5)));
			if (_elementTiles != null) _elementTiles.EndUpdate();
			e.Handled = true;
		}

		/// <summary>
		/// Zooming is cleared first. For a touch pinch, Zoom is then set while Zooming is false, so
		/// OnZoomChanged already moves TargetZoom to the same value and no animation follows.
		/// </summary>
		private void OnZoomCompleted(object sender, C1ZoomCompletedEventArgs e)
		{
			Zooming = false;
            double delta = Math.Log((e.UniformCumulativeScale), 2);
			if (e.PointerDeviceType == C1PointerDeviceType.Mouse)
			{
                // For the mouse wheel only the sign counts: the target moves one level that way
                // and is rounded, and OnMoveTimer animates around the anchor recorded in
                // OnZoomStarted. A scale of exactly 1 gives log 0 and counts as zoom-out. Example:
                // TargetZoom 3.4 and a wheel-up give Math.Round(4.4) = 4.
                delta = (delta > 0) ? 1 : -1;
				TargetZoom = Math.Round(TargetZoom + delta);
			}
			else
			{
				var newZoom = originalZoom + delta;
				if (_elementTiles != null) _elementTiles.BeginUpdate();
				Zoom = newZoom;
				Center = Projection.Unproject(
				   new Point(_logicZoomPoint.X - ViewportWidth * (_zoomPoint.X - 0.5),
														_logicZoomPoint.Y - ViewportHeight * (_zoomPoint.Y - 0.5)));
				TargetZoom = newZoom;
				if (_elementTiles != null) _elementTiles.EndUpdate();

			}
			e.Handled = true;
		}

		/// <summary>
		/// Zooms in to the next whole level around the tapped point. The target is set before the
		/// anchor is stored; OnMoveTimer reads _zoomPoint only when Rendering fires afterwards.
		/// </summary>
		private void OnDoubleTapped(object source, C1TappedEventArgs e)
		{
			e.Handled = true;
			TargetZoom = Math.Round(Zoom + 1);
			_zoomPoint = e.GetPosition(this);
			if (ActualWidth != 0) { _zoomPoint.X /= ActualWidth; _zoomPoint.Y /= ActualHeight; }
		}


        /// <summary>
        /// Arrow keys set held-pan flags served by OnMoveTimer. PageUp and PageDown shift the
        /// target center one viewport height, Home and End one viewport width, measured from
        /// TargetCenter so repeated presses add up. Add and Subtract step the target zoom to a
        /// whole level. The frame handler is hooked for any key and unhooks itself on the first
        /// frame with nothing to do.
        /// </summary>
        internal void OnKeyDown(C1KeyEventArgs e)
		{
			var pos = Projection.Project(TargetCenter);

			switch (e.Key)
			{
				case Windows.System.VirtualKey.Left:
					_panLeft = true;
					break;
				case Windows.System.VirtualKey.Right:
					_panRight = true;
					break;
				case Windows.System.VirtualKey.Up:
					_panUp = true;
					break;
				case Windows.System.VirtualKey.Down:
					_panDown = true;
					break;
				case Windows.System.VirtualKey.PageDown:
					pos.Y += ViewportHeight;
					TargetCenter = Projection.Unproject(pos);
					break;
				case Windows.System.VirtualKey.PageUp:
					pos.Y -= ViewportHeight;
					TargetCenter = Projection.Unproject(pos);
					break;
				case Windows.System.VirtualKey.Home:
					pos.X -= ViewportWidth;
					TargetCenter = Projection.Unproject(pos);
					break;
				case Windows.System.VirtualKey.End:
					pos.X += ViewportWidth;
					TargetCenter = Projection.Unproject(pos);
					break;
				case Windows.System.VirtualKey.Add:
					TargetZoom = Math.Round(Zoom + 1);
					break;
				case Windows.System.VirtualKey.Subtract:
					TargetZoom = Math.Round(Zoom - 1);
					break;
				case Windows.System.VirtualKey.Separator:
					break;
			}
			BeginMoving();
		}
        /// <summary>
        /// Clears only the arrow flags; once all are clear and no animation runs, OnMoveTimer
        /// unhooks itself.
        /// </summary>
        internal void OnKeyUp(C1KeyEventArgs e)
		{
			switch (e.Key)
			{
				case Windows.System.VirtualKey.Left:
					_panLeft = false;
					break;
				case Windows.System.VirtualKey.Right:
					_panRight = false;
					break;
				case Windows.System.VirtualKey.Up:
					_panUp = false;
					break;
				case Windows.System.VirtualKey.Down:
					_panDown = false;
					break;
			}
		}

		/// <summary>
		/// Resizing changes the viewport's size in logic units, so the center is re-clamped and the
		/// clip recomputed.
		/// </summary>
		private void OnSizeChanged(object sender, SizeChangedEventArgs e)
		{
			ValidateCenter();
		}
		#endregion

        #region Mouse helpers (UWP)

        private void OnKeyDown(object sender, KeyRoutedEventArgs e)
        {
            // Wraps the platform key event for the shared handler that does the work.
            OnKeyDown(new C1KeyEventArgs(e));
        }
        private void OnKeyUp(object sender, KeyRoutedEventArgs e)
        {
            OnKeyUp(new C1KeyEventArgs(e));
        }

        /// <summary>
        /// Takes focus on press when unfocused so arrow and zoom keys reach the control, and marks
        /// the press handled.
        /// </summary>
        private void OnPointerPressed(object sender, Windows.UI.Xaml.Input.PointerRoutedEventArgs e)
        {
            if (this.FocusState == FocusState.Unfocused)
            {
                this.Focus();
            }
            e.Handled = true;
        }

        #endregion

		#region Helpers and misc members

		/// <summary>
		/// Creates the pinch and wheel helper on this control and routes its start, delta and
		/// completion events to the zoom handlers; FinalizeZoomHelper undoes this.
		/// </summary>
		private void InitialZoomHelper()
		{
			_zoomListener = new C1ZoomHelper(this, false, true, true);
			_zoomListener.ZoomStarted += OnZoomStarted;
			_zoomListener.ZoomDelta += OnZoomDelta;
			_zoomListener.ZoomCompleted += OnZoomCompleted;
		}

		/// <summary>
		/// Releases the helper and drops the reference; the null check makes repeated calls
		/// harmless.
		/// </summary>
		private void FinalizeZoomHelper()
		{
			if (_zoomListener != null)
			{
				_zoomListener.FinalizeHelper();
				_zoomListener = null;
			}
		}

		/// <summary>
		/// Creates the drag helper with translation and inertia and routes its starting, started
		/// and delta events; OnDragStarting sets the mode for each drag.
		/// </summary>
		private void InitialDragHelper()
		{
			_dragHelper = new C1DragHelper(this, C1DragHelperMode.TranslateXY | C1DragHelperMode.Inertia, 1.0, true, false, true, false);
			_dragHelper.DragStarting += OnDragStarting;
			_dragHelper.DragStarted += OnDragStarted;
			_dragHelper.DragDelta += OnDragDelta;
		}

		/// <summary>
		/// Releases the drag helper and drops the reference; the null check makes repeated calls
		/// harmless.
		/// </summary>
		private void FinalizeDragHelper()
		{
			if (_dragHelper != null)
			{
				_dragHelper.FinalizeHelper();
				_dragHelper = null;
			}
		}

		/// <summary>
		/// Creates the tap helper on this control and routes double taps to OnDoubleTapped.
		/// </summary>
		private void InitialTapHelper()
		{
			_tapHelper = new C1TapHelper(this, false);
			_tapHelper.DoubleTapped += OnDoubleTapped;
		}

		private void FinalizeTapHelper()
		{
			if (_tapHelper != null)
			{
				_tapHelper.FinalizeHelper();
				_tapHelper = null;
			}
		}

		/// <summary>
		/// Releases all three gesture helpers and removes the keyboard, size and pointer handlers;
		/// called from OnUnloaded.
		/// </summary>
		private void DetachEvents()
		{
			FinalizeZoomHelper();
			FinalizeDragHelper();
			FinalizeTapHelper();
			KeyDown -= OnKeyDown;
			KeyUp -= OnKeyUp;
			SizeChanged -= OnSizeChanged;
			this.PointerPressed -= OnPointerPressed;
		}

		/// <summary>
		/// Gets a value indicating whether mapping engine is performing a zoom operation.
		/// </summary>
		internal bool Zooming
		{
			get { return _zooming; }
			set { _zooming = value; }
		}

		/// <summary>
		/// Gets a value indicating whether mapping engine is performing a center operation.
		/// </summary>
		internal bool Centering
		{
			get { return _centering; }
			set { _centering = value; }
		}

		/// <summary>
		/// Initiates continual zoom/center updating.
		/// </summary>
		private void BeginMoving()
		{
			// Removing before adding leaves a single subscription however often this is called.
			CompositionTarget.Rendering -= new EventHandler<object>(this.OnMoveTimer);
			CompositionTarget.Rendering += new EventHandler<object>(this.OnMoveTimer);
		}

		/// <summary>
		/// Stops zoom/center updating.
		/// </summary>
		private void StopMoving()
		{
			// Clears both animation flags before unhooking; the held-arrow flags are left as they
			// are.
			Zooming = false;
			Centering = false;
			CompositionTarget.Rendering -= OnMoveTimer;
		}

		/// <summary>
		/// Runs once per rendered frame while hooked. It eases Zoom toward TargetZoom around the
		/// stored anchor, applies held-arrow panning, then eases Center toward TargetCenter, all
		/// between BeginUpdate and EndUpdate on the tiles layer, and unhooks when no zoom, center
		/// or pan work is left. Frames are skipped while the control has no width.
		/// </summary>
		private void OnMoveTimer(object source, object e)
		{
			if (ActualWidth == 0) return;

			if (_elementTiles != null) _elementTiles.BeginUpdate();

			if (Zooming)
			{
				// The anchor's logic point is taken before Zoom changes so the new center can keep
				// it at the same screen fraction.
				var logicPoint = ScreenToLogic(new Point(_zoomPoint.X * ActualWidth, _zoomPoint.Y * ActualHeight));
				// Each frame moves Zoom by the TargetZoomSpeed fraction of the remaining gap and
				// snaps once within 0.001. Example: speed 0.3 from zoom 3 toward 4 gives 3.3,
				// 3.51, 3.657 … and snaps after about 20 frames.
				if (Math.Abs(Zoom - TargetZoom) < 0.001)
				{
					Zoom = TargetZoom;
					Zooming = false;
				}
				else
				{
					Zoom = TargetZoom * TargetZoomSpeed + Zoom * (1 - TargetZoomSpeed);
				}
				Center = Projection.Unproject(
				 new Point(logicPoint.X - ViewportWidth * (_zoomPoint.X - 0.5),
													  logicPoint.Y - ViewportHeight * (_zoomPoint.Y - 0.5)));
				// A zoom step sets Center for this frame, so a pending center animation is
				// dropped.
				Centering = false;
			}

			// Left wins over right and up over down when both are held; the pan is applied by
			// recentering on the middle point shifted by panSpeed pixels.
			Point pan = new Point();
			if (_panLeft) pan.X = -panSpeed;
			else if (_panRight) pan.X = panSpeed;
			if (_panUp) pan.Y = -panSpeed;
			else if (_panDown) pan.Y = panSpeed;

			if (pan != new Point())
			{
				Center = ScreenToGeographic(
					new Point(ActualWidth / 2 + pan.X, ActualHeight / 2 + pan.Y)
					);
				// Arrow panning cancels a center animation.
				Centering = false;
			}

			// Center eases toward TargetCenter by TargetCenterSpeed per frame and snaps once the
			// squared difference in degrees is below 1, that is within one degree. Example: speed
			// 0.3 and a 10-degree gap give 7, 4.9, 3.43 … and snap on the eighth frame.
			if (Centering)
			{
				// A running center animation ends any zoom animation.
				Zooming = false;
				if (Math.Pow(TargetCenter.X - Center.X, 2) +
					Math.Pow(TargetCenter.Y - Center.Y, 2) < 1.0)
				{
					Center = TargetCenter;
					Centering = false;
				}
				else
				{
					Center = new Point(TargetCenter.X * TargetCenterSpeed + Center.X * (1 - TargetCenterSpeed),
									   TargetCenter.Y * TargetCenterSpeed + Center.Y * (1 - TargetCenterSpeed));
				}
			}

			// Unhooks only when nothing animates and no arrow is held; otherwise the next frame
			// runs this again.
			if (!Zooming && !Centering  && !_panLeft && !_panRight && !_panUp && !_panDown)
				CompositionTarget.Rendering -= OnMoveTimer;
			if (_elementTiles != null) _elementTiles.EndUpdate();
		}

		/// <summary>
		/// Goes to MouseOver whenever enabled and to Disabled when not, then to Normal when enabled
		/// without IsMouseOver or ForceMouseOver, so the last state set is the one shown.
		/// </summary>
		protected void ChangeVisualStateCommon(bool useTransitions)
		{
			if (this.IsEnabled)
			{
				VisualStateHelper.GoToState(this, "MouseOver", useTransitions);
			}
			if (!this.IsEnabled)
			{
				VisualStateHelper.GoToState(this, "Disabled", useTransitions);
			}
			if (this.IsEnabled && !this.IsMouseOver && !this.ForceMouseOver)
			{
				VisualStateHelper.GoToState(this, "Normal", useTransitions);
			}
		}
		#endregion

        #region Properties

        /// <summary>
        /// Identifies the Source dependency property.
        /// </summary>
        public static readonly DependencyProperty SourceProperty =
            DependencyProperty.Register(
                "Source",
                typeof(MultiScaleTileSource),
                typeof(C1Maps),
				new PropertyMetadata(
					null,
					OnSourcePropertyChanged));
		/// <summary>
		/// Gets or sets the MapSource tilesource
		/// </summary>
		public MultiScaleTileSource Source
		{
			get { return (MultiScaleTileSource)GetValue(SourceProperty); }
			set { SetValue(SourceProperty, value); }
		}

		/// <summary>
		/// SourcePropertyChanged handler
		/// </summary>
		/// <param name="d">C1Maps</param>
		/// <param name="e">DependencyPropertyChangedEventArgs</param>
		private static void OnSourcePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1Maps source = d as C1Maps;
			var oldValue = (MultiScaleTileSource)e.OldValue;
			source.OnSourceChanged(oldValue);
		}

        /// <summary>
        /// Identifies the Center dependency property.
        /// </summary>
        public static readonly DependencyProperty CenterProperty =
            DependencyProperty.Register(
                "Center",
                typeof(Point),
                typeof(C1Maps),
				new PropertyMetadata(null,
					OnCenterPropertyChanged));

		/// <summary>
		/// Gets or sets the center point of map - it's a TargetCenter analog.
		/// </summary>
		public Point Center
		{
			get { return (Point)GetValue(CenterProperty); }
			set { SetValue(CenterProperty, value); }
		}

		/// <summary>
		/// Returns if there is an PropertyChanged event 
		/// </summary>
		private bool _throwCenterChanged = true;

		/// <summary>
		/// Occurs value of property has changed by being changed directlty.
		/// </summary>
		public event EventHandler<PropertyChangedEventArgs<Point>> CenterChanged;

		/// <summary>
		/// CenterPropertyChanged handler
		/// </summary>
		/// <param name="d">C1Maps</param>
		/// <param name="e">DependencyPropertyChangedEventArgs</param>
		private static void OnCenterPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			// OnCenterChanged clamps before listeners are told; if it changes Center, the nested
			// callback raises CenterChanged for the clamped value before this one reports the
			// original NewValue.
			C1Maps source = (C1Maps)d;
			Point oldValue = (Point)e.OldValue;
			source.OnCenterChanged(oldValue);
			// Each _throw flag is set to true at its declaration and in the constructor, and gates
			// its matching event.
			if (source.CenterChanged != null && source._throwCenterChanged)
			{
				source.CenterChanged(source, new PropertyChangedEventArgs<Point>()
				{
					OldValue = ((Point)e.OldValue),
					NewValue = (Point)e.NewValue
				});
			}
		}

        /// <summary>
        /// Identifies the Projection dependency property.
        /// </summary>
        public static readonly DependencyProperty ProjectionProperty =
            DependencyProperty.Register(
                "Projection",
                typeof(IMapProjection),
                typeof(C1Maps),
				new PropertyMetadata(null,
					OnProjectionPropertyChanged));
		/// <summary>
		/// Gets the map projection impolementation.
		/// </summary>
		public IMapProjection Projection
		{
			get { return (IMapProjection)GetValue(ProjectionProperty); }
			set { SetValue(ProjectionProperty, value); }
		}

		/// <summary>
		/// ProjectionPropertyChanged handler
		/// </summary>
		/// <param name="d">C1Maps</param>
		/// <param name="e">DependencyPropertyChangedEventArgs</param>
		private static void OnProjectionPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1Maps source = d as C1Maps;
			var oldValue = (IMapProjection)e.OldValue;
			source.OnProjectionChanged(oldValue);
		}

        /// <summary>
        /// Identifies the Zoom dependency property.
        /// </summary>
        public static readonly DependencyProperty ZoomProperty =
            DependencyProperty.Register(
                "Zoom",
                typeof(double),
                typeof(C1Maps),
				new PropertyMetadata(null,
					OnZoomPropertyChanged));
		/// <summary>
		/// Gets or sets the zoom scale.
		/// </summary>
		public double Zoom
		{
			get { return (double)GetValue(ZoomProperty); }
			set { SetValue(ZoomProperty, value); }
		}

		/// <summary>
		/// Returns if there is an PropertyChanged event 
		/// </summary>
		private bool _throwZoomChanged = true;

		/// <summary>
		/// Occurs value of property has changed by being changed directlty.
		/// </summary>
		public event EventHandler<PropertyChangedEventArgs<double>> ZoomChanged;

		/// <summary>
		/// ZoomPropertyChanged handler
		/// </summary>
		/// <param name="d">C1Maps</param>
		/// <param name="e">DependencyPropertyChangedEventArgs</param>
		private static void OnZoomPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1Maps source = (C1Maps)d;
			double oldValue = (double)e.OldValue;
			// The same ordering as Center applies: a clamp inside OnZoomChanged raises ZoomChanged
			// for the clamped value before this call reports the original one.
			source.OnZoomChanged(oldValue);
			if (source.ZoomChanged != null && source._throwZoomChanged)
			{
				source.ZoomChanged(source, new PropertyChangedEventArgs<double>()
				{
					OldValue = ((double)e.OldValue),
					NewValue = (double)e.NewValue
				});
			}
		}

        /// <summary>
        /// Identifies the TargetZoom dependency property.
        /// </summary>
        public static readonly DependencyProperty TargetZoomProperty =
            DependencyProperty.Register(
                "TargetZoom",
                typeof(double),
                typeof(C1Maps),
				new PropertyMetadata(null,
					OnTargetZoomPropertyChanged));
		/// <summary>
		/// Gets or sets the destination zoom scale.
		/// </summary>
		public double TargetZoom
		{
			get { return (double)GetValue(TargetZoomProperty); }
			set { SetValue(TargetZoomProperty, value); }
		}

		/// <summary>
		/// Returns if there is an PropertyChanged event 
		/// </summary>
		private bool _throwTargetZoomChanged = true;

		/// <summary>
		/// Occurs value of property has changed by being changed directlty.
		/// </summary>
		public event EventHandler<PropertyChangedEventArgs<double>> TargetZoomChanged;

		/// <summary>
		/// TargetZoomPropertyChanged handler
		/// </summary>
		/// <param name="d">C1Maps</param>
		/// <param name="e">DependencyPropertyChangedEventArgs</param>
		private static void OnTargetZoomPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1Maps source = (C1Maps)d;
			double oldValue = (double)e.OldValue;
			source.OnTargetZoomChanged(oldValue);
			if (source.TargetZoomChanged != null && source._throwTargetZoomChanged)
			{
				source.TargetZoomChanged(source, new PropertyChangedEventArgs<double>()
				{
					OldValue = ((double)e.OldValue),
					NewValue = (double)e.NewValue
				});
			}
		}

        /// <summary>
        /// Identifies the TargetZoomSpeed dependency property.
        /// </summary>
        public static readonly DependencyProperty TargetZoomSpeedProperty =
            DependencyProperty.Register(
                "TargetZoomSpeed",
                typeof(double),
                typeof(C1Maps),
				new PropertyMetadata(
					(0.3),
					OnTargetZoomSpeedPropertyChanged));
		/// <summary>
		/// Gets or sets the speed of zooming to the destination zoom scale.
		/// </summary>
		public double TargetZoomSpeed
		{
			get { return (double)GetValue(TargetZoomSpeedProperty); }
			set { SetValue(TargetZoomSpeedProperty, value); }
		}

		/// <summary>
		/// TargetZoomSpeedPropertyChanged handler
		/// </summary>
		/// <param name="d">C1Maps</param>
		/// <param name="e">DependencyPropertyChangedEventArgs</param>
		private static void OnTargetZoomSpeedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1Maps source = (C1Maps)d;
			double oldValue = (double)e.OldValue;
			source.OnTargetZoomSpeedChanged(oldValue);
		}

        /// <summary>
        /// Identifies the TargetCenter dependency property.
        /// </summary>
        public static readonly DependencyProperty TargetCenterProperty =
            DependencyProperty.Register(
                "TargetCenter",
                typeof(Point),
                typeof(C1Maps),
				new PropertyMetadata(
					null,
					OnTargetCenterPropertyChanged));
		/// <summary>
		/// Gets or sets the destination center point of the map.
		/// </summary>
		public Point TargetCenter
		{
			get { return (Point)GetValue(TargetCenterProperty); }
			set { SetValue(TargetCenterProperty, value); }
		}

		/// <summary>
		/// Returns if there is an PropertyChanged event 
		/// </summary>
		private bool _throwTargetCenterChanged = true;

		/// <summary>
		/// Occurs value of property has changed by being changed directlty.
		/// </summary>
		public event EventHandler<PropertyChangedEventArgs<Point>> TargetCenterChanged;

		/// <summary>
		/// TargetCenterPropertyChanged handler
		/// </summary>
		/// <param name="d">C1Maps</param>
		/// <param name="e">DependencyPropertyChangedEventArgs</param>
		private static void OnTargetCenterPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1Maps source = (C1Maps)d;
			Point oldValue = (Point)e.OldValue;
			source.OnTargetCenterChanged(oldValue);
			if (source.TargetCenterChanged != null && source._throwTargetCenterChanged)
			{
				source.TargetCenterChanged(source, new PropertyChangedEventArgs<Point>()
				{
					OldValue = ((Point)e.OldValue),
					NewValue = (Point)e.NewValue
				});
			}
		}

        /// <summary>
        /// Identifies the TargetCenterSpeed dependency property.
        /// </summary>
        public static readonly DependencyProperty TargetCenterSpeedProperty =
            DependencyProperty.Register(
                "TargetCenterSpeed",
                typeof(double),
                typeof(C1Maps),
				new PropertyMetadata(
					(0.3),
					OnTargetCenterSpeedPropertyChanged));
		/// <summary>
		/// Gets or sets the speed of moving to the destination center point.
		/// </summary>
		public double TargetCenterSpeed
		{
			get { return (double)GetValue(TargetCenterSpeedProperty); }
			set { SetValue(TargetCenterSpeedProperty, value); }
		}

		/// <summary>
		/// TargetCenterSpeedPropertyChanged handler
		/// </summary>
		/// <param name="d">C1Maps</param>
		/// <param name="e">DependencyPropertyChangedEventArgs</param>
		private static void OnTargetCenterSpeedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1Maps source = (C1Maps)d;
			double oldValue = (double)e.OldValue;
			source.OnTargetCenterSpeedChanged(oldValue);
		}

        /// <summary>
        /// Identifies the InertialScrolling dependency property.
        /// </summary>
        public static readonly DependencyProperty InertialScrollingProperty =
            DependencyProperty.Register(
                "InertialScrolling",
                typeof(bool),
                typeof(C1Maps),
				new PropertyMetadata((bool)(true)));
		/// <summary>
		/// Gets or sets whether map has inertial scrolling.
		/// </summary>
		public bool InertialScrolling
		{
			// Read by OnDragStarting at the start of each drag, so a change applies from the next
			// drag on.
			get { return (bool)GetValue(InertialScrollingProperty); }
			set { SetValue(InertialScrollingProperty, value); }
		}

        /// <summary>
        /// Identifies the MaxZoom dependency property.
        /// </summary>
        public static readonly DependencyProperty MaxZoomProperty =
            DependencyProperty.Register(
                "MaxZoom",
                typeof(double),
                typeof(C1Maps),
				new PropertyMetadata(
					(MaxZoomValue),
					OnMaxZoomPropertyChanged));
		/// <summary>
		/// Gets or sets the maximum zoom scale.
		/// </summary>
		public double MaxZoom
		{
			get { return (double)GetValue(MaxZoomProperty); }
			set { SetValue(MaxZoomProperty, value); }
		}

		/// <summary>
		/// Returns if there is an PropertyChanged event 
		/// </summary>
		private bool _throwMaxZoomChanged = true;

		/// <summary>
		/// Occurs value of property has changed by being changed directlty.
		/// </summary>
		public event EventHandler<PropertyChangedEventArgs<double>> MaxZoomChanged;

		/// <summary>
		/// MaxZoomPropertyChanged handler
		/// </summary>
		/// <param name="d">C1Maps</param>
		/// <param name="e">DependencyPropertyChangedEventArgs</param>
		private static void OnMaxZoomPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1Maps source = (C1Maps)d;
			double oldValue = (double)e.OldValue;
			source.OnMaxZoomChanged(oldValue);
			if (source.MaxZoomChanged != null && source._throwMaxZoomChanged)
			{
				source.MaxZoomChanged(source, new PropertyChangedEventArgs<double>()
				{
					OldValue = ((double)e.OldValue),
					NewValue = (double)e.NewValue
				});
			}
		}

        /// <summary>
        /// Identifies the MinZoom dependency property.
        /// </summary>
        public static readonly DependencyProperty MinZoomProperty =
            DependencyProperty.Register(
                "MinZoom",
                typeof(double),
                typeof(C1Maps),
				new PropertyMetadata(
					(MinZoomValue),
					OnMinZoomPropertyChanged));
		/// <summary>
		/// Gets or sets the minimum zoom scale.
		/// </summary>
		public double MinZoom
		{
			get { return (double)GetValue(MinZoomProperty); }
			set { SetValue(MinZoomProperty, value); }
		}

		/// <summary>
		/// Returns if there is an PropertyChanged event 
		/// </summary>
		private bool _throwMinZoomChanged = true;

		/// <summary>
		/// Occurs value of property has changed by being changed directlty.
		/// </summary>
		public event EventHandler<PropertyChangedEventArgs<double>> MinZoomChanged;

		/// <summary>
		/// MinZoomPropertyChanged handler
		/// </summary>
		/// <param name="d">C1Maps</param>
		/// <param name="e">DependencyPropertyChangedEventArgs</param>
		private static void OnMinZoomPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1Maps source = (C1Maps)d;
			double oldValue = (double)e.OldValue;
			source.OnMinZoomChanged(oldValue);
			if (source.MinZoomChanged != null && source._throwMinZoomChanged)
			{
				source.MinZoomChanged(source, new PropertyChangedEventArgs<double>()
				{
					OldValue = ((double)e.OldValue),
					NewValue = (double)e.NewValue
				});
			}
		}

        /// <summary>
        /// Identifies the MaxLong dependency property.
        /// </summary>
        public static readonly DependencyProperty MaxLongProperty =
            DependencyProperty.Register(
                "MaxLong",
                typeof(double),
                typeof(C1Maps),
				new PropertyMetadata(
					(MaxLongValue),
					OnMaxLongPropertyChanged));
		/// <summary>
		/// Gets or sets the maximum longitude.
		/// </summary>
		public double MaxLong
		{
			get { return (double)GetValue(MaxLongProperty); }
			set { SetValue(MaxLongProperty, value); }
		}

		/// <summary>
		/// Returns if there is an PropertyChanged event 
		/// </summary>
		private bool _throwMaxLongChanged = true;

		/// <summary>
		/// Occurs value of property has changed by being changed directlty.
		/// </summary>
		public event EventHandler<PropertyChangedEventArgs<double>> MaxLongChanged;

		/// <summary>
		/// MaxLongPropertyChanged handler
		/// </summary>
		/// <param name="d">C1Maps</param>
		/// <param name="e">DependencyPropertyChangedEventArgs</param>
		private static void OnMaxLongPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1Maps source = (C1Maps)d;
			double oldValue = (double)e.OldValue;
			source.OnMaxLongChanged(oldValue);
			if (source.MaxLongChanged != null && source._throwMaxLongChanged)
			{
				source.MaxLongChanged(source, new PropertyChangedEventArgs<double>()
				{
					OldValue = ((double)e.OldValue),
					NewValue = (double)e.NewValue
				});
			}
		}

        /// <summary>
        /// Identifies the MinLong dependency property.
        /// </summary>
        public static readonly DependencyProperty MinLongProperty =
            DependencyProperty.Register(
                "MinLong",
                typeof(double),
                typeof(C1Maps),
				new PropertyMetadata(
					(MinLongValue),
					OnMinLongPropertyChanged));
		/// <summary>
		/// Gets or sets the minimum longitude.
		/// </summary>
		public double MinLong
		{
			get { return (double)GetValue(MinLongProperty); }
			set { SetValue(MinLongProperty, value); }
		}

		/// <summary>
		/// Returns if there is an PropertyChanged event 
		/// </summary>
		private bool _throwMinLongChanged = true;

		/// <summary>
		/// Occurs value of property has changed by being changed directlty.
		/// </summary>
		public event EventHandler<PropertyChangedEventArgs<double>> MinLongChanged;

		/// <summary>
		/// MinLongPropertyChanged handler
		/// </summary>
		/// <param name="d">C1Maps</param>
		/// <param name="e">DependencyPropertyChangedEventArgs</param>
		private static void OnMinLongPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1Maps source = (C1Maps)d;
			double oldValue = (double)e.OldValue;
			source.OnMinLongChanged(oldValue);
			if (source.MinLongChanged != null && source._throwMinLongChanged)
			{
				source.MinLongChanged(source, new PropertyChangedEventArgs<double>()
				{
					OldValue = ((double)e.OldValue),
					NewValue = (double)e.NewValue
				});
			}
		}

        /// <summary>
        /// Identifies the MaxLat dependency property.
        /// </summary>
        public static readonly DependencyProperty MaxLatProperty =
            DependencyProperty.Register(
                "MaxLat",
                typeof(double),
                typeof(C1Maps),
				new PropertyMetadata(
					(MaxLatValue),
					OnMaxLatPropertyChanged));
		/// <summary>
		/// Gets or sets the maximum latitude.
		/// </summary>
		public double MaxLat
		{
			get { return (double)GetValue(MaxLatProperty); }
			set { SetValue(MaxLatProperty, value); }
		}

		/// <summary>
		/// Returns if there is an PropertyChanged event 
		/// </summary>
		private bool _throwMaxLatChanged = true;

		/// <summary>
		/// Occurs value of property has changed by being changed directlty.
		/// </summary>
		public event EventHandler<PropertyChangedEventArgs<double>> MaxLatChanged;

		/// <summary>
		/// MaxLatPropertyChanged handler
		/// </summary>
		/// <param name="d">C1Maps</param>
		/// <param name="e">DependencyPropertyChangedEventArgs</param>
		private static void OnMaxLatPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1Maps source = (C1Maps)d;
			double oldValue = (double)e.OldValue;
			source.OnMaxLatChanged(oldValue);
			if (source.MaxLatChanged != null && source._throwMaxLatChanged)
			{
				source.MaxLatChanged(source, new PropertyChangedEventArgs<double>()
				{
					OldValue = ((double)e.OldValue),
					NewValue = (double)e.NewValue
				});
			}
		}

        /// <summary>
        /// Identifies the MinLat dependency property.
        /// </summary>
        public static readonly DependencyProperty MinLatProperty =
            DependencyProperty.Register(
                "MinLat",
                typeof(double),
                typeof(C1Maps),
				new PropertyMetadata(
					(MinLatValue),
					OnMinLatPropertyChanged));
		/// <summary>
		/// Gets or sets the minimum latitude.
		/// </summary>
		public double MinLat
		{
			get { return (double)GetValue(MinLatProperty); }
			set { SetValue(MinLatProperty, value); }
		}

		/// <summary>
		/// Returns if there is an PropertyChanged event 
		/// </summary>
		private bool _throwMinLatChanged = true;

		/// <summary>
		/// Occurs value of property has changed by being changed directlty.
		/// </summary>
		public event EventHandler<PropertyChangedEventArgs<double>> MinLatChanged;

		/// <summary>
		/// MinLatPropertyChanged handler
		/// </summary>
		/// <param name="d">C1Maps</param>
		/// <param name="e">DependencyPropertyChangedEventArgs</param>
		private static void OnMinLatPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1Maps source = (C1Maps)d;
			double oldValue = (double)e.OldValue;
			source.OnMinLatChanged(oldValue);
			if (source.MinLatChanged != null && source._throwMinLatChanged)
			{
				source.MinLatChanged(source, new PropertyChangedEventArgs<double>()
				{
					OldValue = ((double)e.OldValue),
					NewValue = (double)e.NewValue
				});
			}
		}

        /// <summary>
        /// Identifies the IsMouseOver dependency property.
        /// </summary>
        public static readonly DependencyProperty IsMouseOverProperty =
        DependencyProperty.Register(
                "IsMouseOver",
                typeof(bool),
                typeof(C1Maps),
				new PropertyMetadata(null,
					OnIsMouseOverPropertyChanged));
		/// <summary>
		/// Returns if control is under mouse
		/// </summary>
		public bool IsMouseOver
		{
			get { return (bool)GetValue(IsMouseOverProperty); }
			internal set { SetValue(IsMouseOverProperty, value); }
		}

		/// <summary>
		/// Returns if there is an PropertyChanged event 
		/// </summary>
		private bool _throwIsMouseOverChanged = true;

		/// <summary>
		/// Occurs value of property has changed by being changed directlty.
		/// </summary>
		public event EventHandler<PropertyChangedEventArgs<bool>> IsMouseOverChanged;

		/// <summary>
		/// IsMouseOverPropertyChanged handler
		/// </summary>
		/// <param name="d">C1Maps</param>
		/// <param name="e">DependencyPropertyChangedEventArgs</param>
		private static void OnIsMouseOverPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			// The setter is internal; each change raises IsMouseOverChanged when a handler is
			// present and then refreshes the visual state.
			C1Maps source = (C1Maps)d;
			if (source.IsMouseOverChanged != null && source._throwIsMouseOverChanged)
			{
				source.IsMouseOverChanged(source, new PropertyChangedEventArgs<bool>()
				{
					OldValue = ((bool)e.OldValue),
					NewValue = (bool)e.NewValue
				});
			}
			source.ChangeVisualStateCommon(true);
		}

        /// <summary>
        /// Identifies the ForceMouseOver dependency property.
        /// </summary>
        internal static readonly DependencyProperty ForceMouseOverProperty =
            DependencyProperty.Register(
                "ForceMouseOver",
                typeof(bool),
                typeof(C1Maps),
				new PropertyMetadata(
					null,
					OnForceMouseOverPropertyChanged));
		/// <summary>
		/// While true and enabled, ChangeVisualStateCommon leaves the control in MouseOver even
		/// when IsMouseOver is false; each change refreshes the visual state.
		/// </summary>
		internal bool ForceMouseOver
		{
			get { return (bool)GetValue(ForceMouseOverProperty); }
			set { SetValue(ForceMouseOverProperty, value); }
		}

		/// <summary>
		/// ForceMouseOverPropertyChanged handler
		/// </summary>
		/// <param name="d">C1Maps</param>
		/// <param name="e">DependencyPropertyChangedEventArgs</param>
		private static void OnForceMouseOverPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1Maps source = (C1Maps)d;
			source.ChangeVisualStateCommon(true);
		}

        /// <summary>
        /// Identifies the FocusCuesVisibility dependency property.
        /// </summary>
        public static readonly DependencyProperty FocusCuesVisibilityProperty =
            DependencyProperty.Register(
                "FocusCuesVisibility",
                typeof(Visibility),
                typeof(C1Maps),
				new PropertyMetadata((Visibility.Visible)));
        public Visibility FocusCuesVisibility
        {
            get { return (Visibility)GetValue(FocusCuesVisibilityProperty); }
            set { SetValue(FocusCuesVisibilityProperty, value); }
        }

        /// <summary>
        /// Identifies the DisabledCuesVisibility dependency property.
        /// </summary>
        public static readonly DependencyProperty DisabledCuesVisibilityProperty =
            DependencyProperty.Register(
                "DisabledCuesVisibility",
                typeof(Visibility),
                typeof(C1Maps),
				new PropertyMetadata((Visibility.Visible)));
        /// <summary>
        /// Gets a value indicating whether the disabled cues are visible when the control is disabled.
        /// </summary>
        public Visibility DisabledCuesVisibility
        {
            get { return (Visibility)GetValue(DisabledCuesVisibilityProperty); }
            set { SetValue(DisabledCuesVisibilityProperty, value); }
        }

        public static readonly DependencyProperty MouseOverBrushProperty =
            DependencyProperty.Register(
                "MouseOverBrush",
                typeof(Brush),
                typeof(C1Maps),
                null);

        public static readonly DependencyProperty PressedBrushProperty =
            DependencyProperty.Register(
                "PressedBrush",
                typeof(Brush),
                typeof(C1Maps),
                null);
        /// <summary>
        /// Gets or sets the Brush to apply when the control is in the MouseOver visual state.
        /// </summary>
        public Brush MouseOverBrush
        {
            get { return (Brush)GetValue(MouseOverBrushProperty); }
            set { SetValue(MouseOverBrushProperty, value); }
        }
        /// <summary>
        /// Gets or sets the primary color applied to the object when the mouse is pressed.
        /// </summary>
        public Brush PressedBrush
        {
            get { return (Brush)GetValue(PressedBrushProperty); }
            set { SetValue(PressedBrushProperty, value); }
        }
        #endregion
        #region Ctor
        /// <summary>
        /// Creates C1Maps.
        /// </summary>
        public C1Maps()
		{
			// Layers exists from construction, so layers can be added before a template applies;
			// InitializeLayersPart moves them into the panel later.
			this._layers = new IMapLayerCollection();

			// Every event gate starts open.
			_throwCenterChanged = true;
			_throwZoomChanged = true;
			_throwTargetZoomChanged = true;
			_throwTargetCenterChanged = true;
			_throwMaxZoomChanged = true;
			_throwMinZoomChanged = true;
			_throwMaxLongChanged = true;
			_throwMinLongChanged = true;
			_throwMaxLatChanged = true;
			_throwMinLatChanged = true;
			_throwIsMouseOverChanged = true;

			#region ** event handling
			// Unloaded drives the teardown in OnUnloaded.
			Unloaded += OnUnloaded;

			#region ** init helpers
			SizeChanged += OnSizeChanged;
			#endregion
			#endregion

			// Identify the theme style of the control
			this.DefaultStyleKey = typeof(C1Maps);

			// Disabling also clears IsMouseOver, and the visual state is refreshed on both
			// enabling and disabling.
			this.IsEnabledChanged += delegate(object s, DependencyPropertyChangedEventArgs a)
			{
				if (!IsEnabled)
					this.IsMouseOver = false;
				this.ChangeVisualStateCommon(true);
			};
			SetCustomDefaultValues();
		}
		#endregion

		#region Methods

		/// <summary>
		/// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="M:Windows.UI.Xaml.Controls.Control.ApplyTemplate"/>. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
		/// </summary>
		protected override void OnApplyTemplate()
		{
			// Unhooks the collection handler and clears the old panel before the base call
			// replaces the template.
			this.OnBeforeApplyTemplate();
			string errors = string.Empty;

			base.OnApplyTemplate();
			_isLoaded = true;
			// The layers panel is required, so its absence is added to errors; a missing tiles
			// layer is not.
			_elementLayers = GetTemplateChild<Panel>(LayersElementName, true, ref errors);
			if (_elementLayers != null) InitializeLayersPart();
			_elementTiles = GetTemplateChild<C1MapTilesLayer>(TilesElementName, false, ref errors);
			if (_elementTiles != null) InitializeTilesPart();


			// With errors the control is marked not loaded and throws InvalidOperationException
			// listing them, except when there is no template or in design mode.
			if (!string.IsNullOrEmpty(errors))
			{
				_isLoaded = false;
				if (this.Template == null) return;
                    if (!PlatformIndependent.IsInDesignMode(this))
                        throw new System.InvalidOperationException(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Template cannot be applied to C1Maps.\nDetails: {0}", errors));
            }
			else
			{
				// Only a complete template gets its initial visual state, without transitions, and
				// its clip.
				ChangeVisualStateCommon(false);
				OnAfterApplyTemplate();
			}
		}

		/// <summary>
		/// Gets the object with given name from visual template.
		/// </summary>
		/// <paramname="childName">Name of the element to find.</param>
		/// <paramname="required">Is object required or optional.</param>
		/// <paramname="errors">List of errors to add error to.</param>
		/// <returns>Element from template.</returns>
		private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
		{
			// Looks up the named part, passes it with the required flag to
			// ApplyTemplateHelper.VerifyTemplateChild, which can append to errors, and returns it
			// as T, or null when it is missing or of another type.
			var child = this.GetTemplateChild(childName);
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, child, required, ref errors);
			return child as T;
		}

		/// <summary>
		/// Gets the template child resource.
		/// </summary>
		/// <paramname="root">The root.</param>
		/// <paramname="resourceName">Name of the resource.</param>
		/// <paramname="required">if set to <c>true</c> [required].</param>
		/// <paramname="errors">The errors.</param>
		private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors) where T : class
		{
			// Same check as GetTemplateChild, applied to an entry of the root's resource
			// dictionary.
			var resource = root.Resources[resourceName];
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, resource, required, ref errors);
			return resource as T;
		}

		/// <summary>
		/// Gets the template child resource.
		/// </summary>
		/// <paramname="root">The root.</param>
		/// <paramname="resourceName">Name of the resource.</param>
		/// <paramname="required">if set to <c>true</c> [required].</param>
		/// <paramname="errors">The errors.</param>
		private static Windows.UI.Xaml.Media.Animation.Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
		{
			// Storyboard shortcut for the generic overload.
			return GetTemplateChildResource<Windows.UI.Xaml.Media.Animation.Storyboard>(root, resourceName, required, ref errors);
		}

		#endregion
	}
}
