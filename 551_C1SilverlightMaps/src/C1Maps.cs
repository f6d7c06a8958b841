namespace C1.Silverlight.Maps
{
	using System;
	using System.Collections.ObjectModel;
	using System.Collections.Specialized;
	using System.ComponentModel;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Input;
	using System.Windows.Markup;
	using System.Windows.Media;
	using System.Threading;
	using System.Windows.Media.Animation;
	using System.Windows.Automation.Peers;

	using System.Globalization;
	using System.Runtime.CompilerServices;


	/// <summary>
	/// Represents a Silverlight control that displays geographic data.
	/// </summary>
	[TemplatePart(Name = LayersElementName, Type = typeof(Panel))]
	[TemplatePart(Name = TilesElementName, Type = typeof(C1MapTilesLayer))]
	[TemplatePart(Name = ToolsElementName, Type = typeof(C1MapToolsLayer))]
	[TemplateVisualState(GroupName="CommonStates", Name="Disabled")]
	[TemplateVisualState(GroupName="CommonStates", Name="MouseOver")]
	[TemplateVisualState(GroupName="CommonStates", Name="Normal")]
	[ContentProperty("Layers")]
	public class C1Maps : Control
	{
		/// <summary>
		/// Represents max zoom.
		/// </summary>
		public const double MaxZoomValue = 20;
		/// <summary>
		/// Represents min zoom.
		/// </summary>
		public const double MinZoomValue = 0;
		/// <summary>
		/// Represents max latitude.
		/// </summary>
		public const double MaxLatValue = 85.05113;
		/// <summary>
		/// Represents min latitude.
		/// </summary>
		public const double MinLatValue = -85.05113;
		/// <summary>
		/// Represents max longitude.
		/// </summary>
		public const double MaxLongValue = 180;
		/// <summary>
		/// Represents min longitude.
		/// </summary>
		public const double MinLongValue = -180;
		/// <summary>
		/// Pixels moved per rendered frame while an arrow key is held.
		/// </summary>
		private const double panSpeed = 5.0;

		/// <summary>
		/// Part name for the Layers element.
		/// </summary>
		internal const string LayersElementName = "Layers";
		/// <summary>
		/// Part name for the Tiles element.
		/// </summary>
		internal const string TilesElementName = "Tiles";
		/// <summary>
		/// Part name for the Tools element.
		/// </summary>
		internal const string ToolsElementName = "Tools";

		/// <summary>
		/// Initializes a new instance of the <see cref="C1Maps"/> class.
		/// </summary>
		public C1Maps()
		{
			// Style key set first so the default template for this type is found.
			DefaultStyleKey = typeof(C1Maps);
			this.Loaded += (s, e) => ChangeVisualStateCommon(false);
			IsEnabledChanged += (s, e) =>
			{
				if (!this.IsEnabled)
				{
					// A disabled control cannot report hover, so the flag is cleared before the
					// state refresh.
					this.IsMouseOver = false;
				}
				ChangeVisualStateCommon(true);
			};
			this.MouseEnter += new MouseEventHandler(C1Control_MouseEnter);
			this.MouseLeave += new MouseEventHandler(C1Control_MouseLeave);
			// Defaults set here run their property-changed callbacks before the template is
			// applied. Part-dependent callbacks check for null parts.
			SetCustomDefaultValues();
		}

		/// <summary>
		/// Builds the visual tree of the control when a new template is applied.
		/// </summary>
		public override void OnApplyTemplate()
		{
			// Clears the layers panel and unsubscribes from the collection first, so
			// InitializeLayersPart can add children and subscribe without duplicates.
			OnBeforeApplyTemplate();
			// Errors from all parts accumulate here and are reported together. Layers is required;
			// Tiles and Tools are optional.
			string errors = string.Empty;
			base.OnApplyTemplate();
			_isLoaded = true;
			_elementLayers = GetTemplateChild<Panel>(LayersElementName, true, ref errors);
			if (_elementLayers != null)
			{
				InitializeLayersPart();
			}
			_elementTiles = GetTemplateChild<C1MapTilesLayer>(TilesElementName, false, ref errors);
			if (_elementTiles != null)
			{
				InitializeTilesPart();
			}
			_elementTools = GetTemplateChild<C1MapToolsLayer>(ToolsElementName, false, ref errors);
			if (_elementTools != null)
			{
				InitializeToolsPart();
			}
			if (!string.IsNullOrEmpty(errors))
			{
				_isLoaded = false;
				if (Template == null)
				{
					return;
				}
				// Outside design mode a broken template throws. In the designer it is tolerated,
				// leaving _isLoaded false.
				if (!PlatformIndependent.IsInDesignMode(this))
				{
					throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Template cannot be applied to C1Maps.\nDetails: {0}", errors));
				}
			}
			else
			{
				ChangeVisualStateCommon(false);
				OnAfterApplyTemplate();
			}
		}

		private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
		{
			DependencyObject child = GetTemplateChild(childName);
			ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, child, required, ref errors);
			return child as T;
		}

		private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors) where T : class
		{
			object resource = root.Resources[resourceName];
			ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, resource, required, ref errors);
			return resource as T;
		}

		private static Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
		{
			return GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
		}

		/// <summary>
		/// Gets or sets map source.
		/// </summary>
		[TypeConverter(typeof(System.ComponentModel.TypeConverter))]
		public MultiScaleTileSource Source
		{
			get { return (MultiScaleTileSource)GetValue(SourceProperty); }
			set { SetValue(SourceProperty, value); }
		}

		private static void OnSourcePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1Maps obj = d as C1Maps;
			MultiScaleTileSource oldValue = (MultiScaleTileSource)e.OldValue;
			obj.OnSourceChanged(oldValue);
		}

		private C1TapHelper _tapHelper;

		#region LayerProperty
		private ObservableCollection<IMapLayer> _layers = new ObservableCollection<IMapLayer>();
		/// <summary>
		/// Gets collection of layers.
		/// </summary>
		public Collection<IMapLayer> Layers
		{
			get { return _layers; }
		}
		#endregion

		internal bool _isLoaded = false;

		private void SetCustomDefaultValues()
		{
			// Scale and offset chosen so projected coordinates fall within 0..1.
			// GetSafeViewOrigin, ViewportWidth and GetLongLatRange all assume that range.
			this.Projection = new MercatorProjection(1 / (2 * Math.PI), -1 / (2 * Math.PI), 0.5, 0.5);
			this.Center = new Point();
			this.IsTabStop = true;
			this.Source = new VirtualEarthAerialSource();
			this.InitialZoomHelper();
			this.InitialDragHelper();
			this.InitialTapHelper();
			this.KeyDown += new KeyEventHandler(OnKeyDown);
			this.KeyUp += new KeyEventHandler(OnKeyUp);
			// Default zoom anchor is the control's middle, used by keyboard and TargetZoom
			// animations.
			this._zoomPoint = new Point(0.5, 0.5);
			// Starts the frame handler so initial TargetZoom or TargetCenter settings are
			// animated. It detaches itself once idle.
			this.BeginMoving();
			this.SizeChanged += new SizeChangedEventHandler(OnSizeChanged);
			this.Loaded += new RoutedEventHandler(OnLoaded);
			this.Unloaded  += new RoutedEventHandler(OnUnloaded);
		}

		/// <summary>
		/// Re-entry after an unload recreates the helpers and handlers released in DetachEvents and
		/// repopulates the parts.
		/// </summary>
		private void OnLoaded(object sender, RoutedEventArgs e)
		{
			if (_dispose)
			{
				this.InitialDragHelper();
				this.InitialZoomHelper();
				this.InitialTapHelper();
				this.KeyDown += new KeyEventHandler(OnKeyDown);
				this.KeyUp += new KeyEventHandler(OnKeyUp);
				SizeChanged += new SizeChangedEventHandler(OnSizeChanged);
				this.InitializeLayersPart();
				this.InitializeTilesPart();
			}
		}

		/// <summary>
		/// Teardown on unload: animation stops, layers are disposed and detached, and input helpers
		/// are released. _dispose marks that OnLoaded must rebuild them.
		/// </summary>
		private void OnUnloaded(object sender, RoutedEventArgs e)
		{
			_dispose = true;
			this.StopMoving();

			foreach(IMapLayer layer in Layers)
			{
				if (layer != null)
				{
					layer.Dispose();
				}
			}
			this.DetachEvents();
			if (_elementLayers != null)
			{
				foreach (UIElement layer in _elementLayers.Children)
				{
					this.DetachLayer(layer);
				}
				_elementLayers.Children.Clear();
			}
			_layers.Clear();
			GC.Collect();
			GC.WaitForPendingFinalizers();
		}

		private void OnBeforeApplyTemplate()
		{
			if (_elementLayers != null)
			{
				_elementLayers.Children.Clear();
			}

				// Unsubscribing with a new delegate matches by target and method, so the handler
				// added in InitializeLayersPart is removed.
				_layers.CollectionChanged -= new NotifyCollectionChangedEventHandler(LayersCollectionChanged);
		}

		private void OnAfterApplyTemplate()
		{
			this.ApplyClip();
		}

		/// <summary>
		/// Clips tiles and layers to the screen rectangle of the bounds box where that box does not
		/// fill the control, so nothing outside the bounds is drawn.
		/// </summary>
		private void ApplyClip()
		{
			if (_elementLayers != null && _elementTiles != null)
			{
				var clipRect = new Rect(0, 0, ActualWidth, ActualHeight);
				// The top-left of the box is minimum longitude with maximum latitude, because
				// screen Y grows downward.
				var minPoint = GeographicToScreen(new Point(MinLong, MaxLat));
				var maxPoint = GeographicToScreen(new Point(MaxLong, MinLat));
				if (minPoint.X > 0) clipRect.X = minPoint.X;
				if (minPoint.Y > 0) clipRect.Y = minPoint.Y;
				if (maxPoint.X < ActualWidth)
					clipRect.Width = maxPoint.X - clipRect.X;
				else
					clipRect.Width = ActualWidth - clipRect.X;
				if (maxPoint.Y < ActualHeight)
					clipRect.Height = maxPoint.Y - clipRect.Y;
				else
					clipRect.Height = ActualHeight - clipRect.Y;
				_elementTiles.Clip = new RectangleGeometry() { Rect=clipRect };
				_elementLayers.Clip = new RectangleGeometry() { Rect = clipRect };
			}
		}

		#region Events support

		#region TilesLoadProgress
		/// <summary>
		/// Occurs when tiles are loading.
		/// </summary>
		public event EventHandler<TilesLoadProgressEventArgs> TilesLoadProgress;
		#endregion

		#endregion

		#region Initialize layers

		/// <summary>
		/// Every layer gets this control as its parent and appears once in the panel, in collection
		/// order. Later changes are mirrored through LayersCollectionChanged.
		/// </summary>
		private void InitializeLayersPart()
		{
			foreach (IMapLayer layer in _layers)
			{
				this.InitializeLayer(layer);
				UIElement element = layer as UIElement;
				if (!_elementLayers.Children.Contains(element))
				{
					_elementLayers.Children.Add(element);
				}
			}
			_layers.CollectionChanged -= new NotifyCollectionChangedEventHandler(LayersCollectionChanged);
			_layers.CollectionChanged += new NotifyCollectionChangedEventHandler(LayersCollectionChanged);
		}

		private void InitializeTilesPart()
		{
			if (_elementTiles != null)
			{
				_elementTiles.ParentMaps = this;
				_elementTiles.FadeInTiles = FadeInTiles;
			}
			if (Source != null)
			{
				SetMapsSource(Source);
			}
			if (_elementTiles != null)
			{ 
				// Tile load progress is re-raised with this control as the sender.
				_elementTiles.TilesLoadProgress +=
					(s, e) =>
					{
						if (TilesLoadProgress != null)
						{
							TilesLoadProgress(this, e);
						}
					};
			}		
		}

		private void InitializeToolsPart()
		{
			if (_elementTools != null)
			{
				_elementTools.ParentMaps = this;
				this.OnShowToolsChanged(false);
			}		
		}

		#endregion

		#region MapProvider

		/// <summary>
		/// Transforms the source point from the model to the destination point on the map.
		/// </summary>
		/// <param name="point">Source point</param>
		/// <returns>Destination point</returns>
		public Point ScreenToGeographic(Point point)
		{
			return Projection.Unproject(ScreenToLogic(point));
		}

		/// <summary>
		/// Transforms the source point from the map to the destination point on the model.
		/// </summary>
		/// <param name="longLat">Source point</param>
		/// <returns>Destination point</returns>
		public Point GeographicToScreen(Point longLat)
		{
			// Pixels per projected unit, equal to 512 * 2^Zoom. Offsets from the projected center
			// are scaled and then shifted to the control's middle. For example, with width 1024
			// and zoom 1 the scale is 1024, so a point 0.25 right of center lands at 256 + 512 =
			// 768.
			double scale = this.ActualWidth / this.ViewportWidth;
			Point centerPoint = Projection.Project(this.Center); ;
			Point onscreenPoint = Projection.Project(longLat);
			return new Point((onscreenPoint.X - centerPoint.X) * scale + this.ActualWidth * 0.5, (onscreenPoint.Y - centerPoint.Y) * scale + this.ActualHeight * 0.5);
		}

		/// <summary>
		/// Transforms the source point from the model to the destination point on the world map.
		/// </summary>
		/// <param name="point">Source point</param>
		/// <returns>Destination point</returns>
		public Point ScreenToLogic(Point point)
		{
			Point centerPoint = Projection.Project(this.Center);
			double scale = this.ViewportWidth / this.ActualWidth;
			// Inverse of GeographicToScreen without the unprojection. A pixel offset from the
			// control's middle is scaled by projected units per pixel and added to the projected
			// center. Width 0 gives NaN or infinity here.
			return new Point((point.X - this.ActualWidth * 0.5) * scale + centerPoint.X, (point.Y - this.ActualHeight * 0.5) * scale + centerPoint.Y);
		}

		/// <summary>
		/// Transforms the source point from the world map to the destination point on the model.
		/// </summary>
		/// <param name="point">Source point</param>
		/// <returns>Destination point</returns>
		public Point LogicToScreen(Point point)
		{
			return GeographicToScreen(Projection.Unproject(point));
		}

		/// <summary>
		/// Gets viewport width.
		/// </summary>
		public double ViewportWidth
		{
			get
			{
				// The projected world spans 0..1 on each axis and is 512 pixels wide at zoom 0,
				// doubling per level, so this is the fraction of the world the control shows
				// horizontally. For example, ActualWidth 1024 at zoom 1 gives 1024 / 512 / 2 = 1,
				// the whole world; at zoom 3 it gives 0.25.
				return (this.ActualWidth / 512) / (Math.Pow(2, Zoom));
			}
		}

		/// <summary>
		/// Gets viewport height.
		/// </summary>
		public double ViewportHeight
		{
			get
			{
				return (this.ViewportWidth * this.ActualHeight) / this.ActualWidth;
			}
		}

		/// <summary>
		/// Calculates the distance in meters between two geographic points.
		/// </summary>
		/// <param name="longLat1">The first point.</param>
		/// <param name="longLat2">The second point.</param>
		/// <returns>Distance in meters.</returns>
		public static double Distance(Point longLat1, Point longLat2)
		{
			// Haversine great-circle distance on a sphere of mean Earth radius in meters. Points
			// are longitude in X and latitude in Y. One degree of longitude on the equator gives
			// about 111195 m.
			double R = 6371000;
			double dLat = (longLat2.Y - longLat1.Y) * Geometry.DegreesToRadians;
			double dLon = (longLat2.X - longLat1.X) * Geometry.DegreesToRadians;
			double a = Math.Sin(dLat * 0.5) * Math.Sin(dLat * 0.5) +
				Math.Cos(longLat1.Y * Geometry.DegreesToRadians) * Math.Cos(longLat2.Y * Geometry.DegreesToRadians) * Math.Sin(dLon * 0.5) * Math.Sin(dLon * 0.5);
			// Atan2 keeps the result accurate for both near and antipodal points.
			double c = 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a));
			double result = R * c;

			return result;
		}
		#endregion

		#region Property Change Timer

		#region Change Tracking

		#region SourceProperty

		/// <summary>
		/// Called when the Source property has changed.
		/// </summary>
		/// <param name="oldValue">The old value of the Source property.</param>
		/// <remarks>
		/// This method is called only when the new value for the Source property is
		/// different from the old one.
		/// </remarks>
		private void OnSourceChanged(MultiScaleTileSource oldValue)
		{
			this.SetMapsSource(Source);
		}

		#endregion

		#region TargetZoomProperty

		/// <summary>
		/// Called when the TargetZoom property has changed.
		/// </summary>
		/// <param name="oldValue">The old value of the TargetZoom property.</param>
		/// <remarks>
		/// This method is called only when the new value for the TargetZoom property is
		/// different from the old one.
		/// </remarks>
		private void OnTargetZoomChanged(double oldValue)
		{
			// Clamped into MinZoom..MaxZoom, with NaN treated as 0. Writing back re-enters this
			// callback once with the clamped value. The animation starts only when there is a real
			// gap to Zoom.
			this.TargetZoom = Math.Min(this.MaxZoom, Math.Max(double.IsNaN(this.TargetZoom) ? 0 : this.TargetZoom, this.MinZoom));
			if (this.TargetZoom != this.Zoom)
			{
				this.Zooming = true;
				this.BeginMoving();
			}
		}

		#endregion

		#region TargetCenterProperty

		/// <summary>
		/// Called when the TargetCenter property has changed.
		/// </summary>
		/// <param name="oldValue">The old value of the TargetCenter property.</param>
		/// <remarks>
		/// This method is called only when the new value for the TargetCenter property is
		/// different from the old one.
		/// </remarks>
		private void OnTargetCenterChanged(Point oldValue)
		{
			// The current center is revalidated. The target itself is not clamped here, so
			// centering may end on a value ValidateCenter later adjusts.
			this.ValidateCenter();
			this.Centering = true;
			this.BeginMoving();
		}

		#endregion

		#region ZoomProperty

		/// <summary>
		/// Called when the Zoom property has changed.
		/// </summary>
		/// <param name="oldValue">The old value of the Zoom property.</param>
		/// <remarks>
		/// This method is called only when the new value for the Zoom property is
		/// different from the old one.
		/// </remarks>
		private void OnZoomChanged(double oldValue)
		{
			// Same clamp as TargetZoom. Writing back re-enters this callback.
			this.Zoom = Math.Min(this.MaxZoom, Math.Max(double.IsNaN(this.Zoom) ? 0 : this.Zoom, this.MinZoom));
			// A direct Zoom change outside an animation also moves the target, so the move timer
			// does not pull the zoom back.
			if (!this.Zooming)
			{
				this.TargetZoom = this.Zoom;
			}

			// The allowed center range depends on viewport size, which depends on zoom.
			this.ValidateCenter();
		}

		#endregion

		#region CenterProperty

		/// <summary>
		/// Called when the Center property has changed.
		/// </summary>
		/// <param name="oldValue">The old value of the Center property.</param>
		/// <remarks>
		/// This method is called only when the new value for the Center property is
		/// different from the old one.
		/// </remarks>
		private void OnCenterChanged(Point oldValue)
		{
			ValidateCenter();
		}

		#endregion

		#region TargetCenterSpeedProperty

		/// <summary>
		/// Called when the TargetCenterSpeed property has changed.
		/// </summary>
		/// <param name="oldValue">The old value of the TargetCenterSpeed property.</param>
		/// <remarks>
		/// This method is called only when the new value for the TargetCenterSpeed property is
		/// different from the old one.
		/// </remarks>
		private void OnTargetCenterSpeedChanged(double oldValue)
		{
			// Speed is the fraction of the remaining gap covered per frame; outside 0..1 the
			// easing would overshoot or diverge.
			this.TargetCenterSpeed = Math.Min(1, Math.Max(this.TargetCenterSpeed, 0));
		}

		#endregion

		#region TargetZoomSpeedProperty

		/// <summary>
		/// Called when the TargetZoomSpeed property has changed.
		/// </summary>
		/// <param name="oldValue">The old value of the TargetZoomSpeed property.</param>
		/// <remarks>
		/// This method is called only when the new value for the TargetZoomSpeed property is
		/// different from the old one.
		/// </remarks>
		private void OnTargetZoomSpeedChanged(double oldValue)
		{
			this.TargetZoomSpeed = Math.Min(1, Math.Max(this.TargetZoomSpeed, 0));
		}

		#endregion

		#region ProjectionProperty

		/// <summary>
		/// Called when the Projection property has changed.
		/// </summary>
		/// <param name="oldValue">The old value of the Projection property.</param>
		/// <remarks>
		/// This method is called only when the new value for the Projection property is
		/// different from the old one.
		/// </remarks>
		private void OnProjectionChanged(IMapProjection oldValue)
		{
			// Null is rejected after restoring the previous projection, so the control keeps a
			// usable projection even though the setter throws.
			if (Projection == null)
			{
				this.Projection = oldValue;
				throw new ArgumentNullException("Projection");
			}
		}

		#endregion

		#region ShowToolsProperty

		/// <summary>
		/// Called when the ShowTools property has changed.
		/// </summary>
		/// <param name="oldValue">The old value of the ShowTools property.</param>
		/// <remarks>
		/// This method is called only when the new value for the ShowTools property is
		/// different from the old one.
		/// </remarks>
		private void OnShowToolsChanged(bool oldValue)
		{
			if (_elementTools != null)
			{
				_elementTools.Visibility = this.ShowTools ? Visibility.Visible : Visibility.Collapsed;
			}
		}

		#endregion

		#region FadeInTilesProperty

		/// <summary>
		/// Called when the FadeInTiles property has changed.
		/// </summary>
		/// <param name="oldValue">The old value of the FadeInTiles property.</param>
		/// <remarks>
		/// This method is called only when the new value for the FadeInTiles property is
		/// different from the old one.
		/// </remarks>
		private void OnFadeInTilesChanged(bool oldValue)
		{
			if (_elementTiles != null)
			{
				_elementTiles.FadeInTiles = this.FadeInTiles;
			}
		}

		#endregion

		#region MaxLatProperty

		/// <summary>
		/// Called when the MaxLat property has changed.
		/// </summary>
		/// <param name="oldValue">The old value of the MaxLat property.</param>
		/// <remarks>
		/// This method is called only when the new value for the MaxLat property is
		/// different from the old one.
		/// </remarks>
		private void OnMaxLatChanged(double oldValue)
		{
			// MaxLat is clamped to the Mercator range first, then raised to at least MinLat.
			double maxLat = MaxLat;

			if (maxLat > MaxLatValue)
			{
				MaxLat = MaxLatValue;
			}
			else if (maxLat < MinLatValue)
			{
				MaxLat = MinLatValue;
			}
			else if (maxLat < MinLat)
			{
				MaxLat = MinLat;
			}

			this.ValidateCenter();
		}

		#endregion

		#region MinLatProperty

		/// <summary>
		/// Called when the MinLat property has changed.
		/// </summary>
		/// <param name="oldValue">The old value of the MinLat property.</param>
		/// <remarks>
		/// This method is called only when the new value for the MinLat property is
		/// different from the old one.
		/// </remarks>
		private void OnMinLatChanged(double oldValue)
		{
			double minLat = MinLat;

			if (minLat < MinLatValue)
			{
				MinLat = MinLatValue;
			}
			else if (minLat > MaxLatValue)
			{
				MinLat = MaxLatValue;
			}
			else if (minLat > MaxLat)
			{
				MaxLat = minLat;
			}

			this.ValidateCenter();
		}

		#endregion

		#region MaxLongProperty

		/// <summary>
		/// Called when the MaxLong property has changed.
		/// </summary>
		/// <param name="oldValue">The old value of the MaxLong property.</param>
		/// <remarks>
		/// This method is called only when the new value for the MaxLong property is
		/// different from the old one.
		/// </remarks>
		private void OnMaxLongChanged(double oldValue)
		{
			double maxLong = MaxLong;

			if (maxLong > MaxLongValue)
			{
				MaxLong = MaxLongValue;
			}
			else if (maxLong < MinLongValue)
			{
				MaxLong = MinLongValue;
			}
			else if (maxLong < MinLong)
			{
				MaxLong = MinLong;
			}

			this.ValidateCenter();
		}

		#endregion

		#region MinLongProperty

		/// <summary>
		/// Called when the MinLong property has changed.
		/// </summary>
		/// <param name="oldValue">The old value of the MinLong property.</param>
		/// <remarks>
		/// This method is called only when the new value for the MinLong property is
		/// different from the old one.
		/// </remarks>
		private void OnMinLongChanged(double oldValue)
		{
			double minLong = MinLong;

			if (minLong < MinLongValue)
			{
				MinLong = MinLongValue;
			}
			else if (minLong > MaxLongValue)
			{
				MinLong = MaxLongValue;
			}
			else if (minLong > MaxLong)
			{
				MaxLong = minLong;
			}

			this.ValidateCenter();
		}

		#endregion

		#region MaxZoomProperty

		/// <summary>
		/// Called when the MaxZoom property has changed.
		/// </summary>
		/// <param name="oldValue">The old value of the MaxZoom property.</param>
		/// <remarks>
		/// This method is called only when the new value for the MaxZoom property is
		/// different from the old one.
		/// </remarks>
		private void OnMaxZoomChanged(double oldValue)
		{
			double maxZoom = MaxZoom;
			// If the range is inverted, MaxZoom is raised to MinZoom and Zoom is forced to that
			// single level.
			if (MinZoom > maxZoom)
			{
				MaxZoom = MinZoom;
				Zoom = MaxZoom;
			}
			if (Zoom > MaxZoom)
			{
				Zoom = MaxZoom;
			}
		}

		#endregion

		#region MinZoomProperty
		
		/// <summary>
		/// Called when the MinZoom property has changed.
		/// </summary>
		/// <param name="oldValue">The old value of the MinZoom property.</param>
		/// <remarks>
		/// This method is called only when the new value for the MinZoom property is
		/// different from the old one.
		/// </remarks>
		private void OnMinZoomChanged(double oldValue)
		{
			double minZoom = MinZoom;
			// If the range is inverted, MaxZoom is raised to the new MinZoom, so MinZoom wins.
			if (MaxZoom < minZoom)
			{
				MaxZoom = minZoom;
				Zoom = MaxZoom;
			}
			if (Zoom < minZoom)
			{
				Zoom = minZoom;
			}
		}

		#endregion

		#endregion

		private void BeginMoving()
		{
			// Removing first keeps a single subscription however often BeginMoving is called.
			// Delegate equality by target and method makes the removal match.
			CompositionTarget.Rendering -= new EventHandler(OnMoveTimer);
			CompositionTarget.Rendering += new EventHandler(OnMoveTimer);
		}

		private void StopMoving()
		{
			this.Zooming = false;
			this.Centering = false;
			CompositionTarget.Rendering -= new EventHandler(OnMoveTimer);
		}

		private void OnMoveTimer(object source, EventArgs e)
		{
			// Without a size no conversion is defined. The handler stays attached and retries next
			// frame.
			if (this.ActualWidth == 0)
			{
				return;
			}
			// Tile updates are batched across all the center and zoom changes of one frame.
			if (_elementTiles != null) _elementTiles.BeginUpdate();
			if (this.Zooming)
			{
				// Captured before Zoom changes, so the projected point under the zoom anchor stays
				// under it after the recenter below.
				Point logicPoint = this.ScreenToLogic(new Point(_zoomPoint.X * this.ActualWidth, _zoomPoint.Y * this.ActualHeight));
				if (Math.Abs(this.Zoom - this.TargetZoom) < 0.001)
				{
					this.Zoom = this.TargetZoom;
					this.Zooming = false;
				}
				else
				{
					// Exponential easing: each frame closes TargetZoomSpeed of the remaining gap.
					// With speed 0.3 from zoom 5 to 6 the frames give 5.3, 5.51, 5.657 and so on,
					// until the gap is under 0.001 and the value snaps.
					this.Zoom = this.TargetZoom * this.TargetZoomSpeed + this.Zoom * (1 - this.TargetZoomSpeed);
				}
				// Places the center so that the anchor, at fraction _zoomPoint of the control,
				// maps back to logicPoint at the new viewport size. Centering is dropped because
				// zooming overrides it.
				this.Center = this.Projection.Unproject(new Point(logicPoint.X - this.ViewportWidth * (_zoomPoint.X - 0.5), logicPoint.Y - this.ViewportHeight * (_zoomPoint.Y - 0.5)));
				this.Centering = false;
			}
			Point pan = new Point();
			if (_panLeft)
			{
				pan.X = -panSpeed;
			}
			else if (_panRight)
			{
				pan.X = panSpeed;
			}
			if (_panUp)
			{
				pan.Y = -panSpeed;
			}
			else if (_panDown)
			{
				pan.Y = panSpeed;
			}
			if (pan != new Point())
			{
				// Keyboard pan moves the center by panSpeed pixels per rendered frame and cancels
				// any animated centering.
				this.Center = this.ScreenToGeographic(new Point(this.ActualWidth / 2 + pan.X, this.ActualHeight / 2 + pan.Y));
				this.Centering = false;
			}
			if (this.Centering)
			{
				this.Zooming = false;
				Point target = this.TargetCenter;
				// Squared distance in degrees. Within one degree of the target the center snaps to
				// it and centering stops.
				if (Math.Pow(target.X - this.Center.X, 2) + Math.Pow(target.Y - this.Center.Y, 2) < 1)
				{
					this.Center = target;
					this.Centering = false;
				}
				else
				{
					// Same easing as zoom, applied to longitude and latitude directly.
					this.Center = new Point(target.X * this.TargetCenterSpeed + this.Center.X * (1 - this.TargetCenterSpeed), target.Y * this.TargetCenterSpeed + this.Center.Y * (1 - this.TargetCenterSpeed));
				}
			}
			// Unsubscribes from per-frame rendering only when nothing remains to animate and no
			// arrow key is held.
			if (!this.Zooming && !this.Centering && !_panLeft && !_panRight && !_panUp && !_panDown)
			{
				CompositionTarget.Rendering -= new EventHandler(OnMoveTimer);
			}
			if (_elementTiles != null) _elementTiles.EndUpdate();
		}

		#endregion

		/// <summary>
		/// Keeps Center inside the MinLong/MaxLong/MinLat/MaxLat box so the viewport never shows
		/// area outside it. On an axis where the box is smaller than the control, the center is
		/// pinned to the box's middle on that axis instead.
		/// </summary>
		private void ValidateCenter()
		{
			double centerLong = Center.X;
			double centerLat = Center.Y;
			double minLong = Math.Min(this.MinLong, this.MaxLong);
			double maxLong = Math.Max(this.MinLong, this.MaxLong);
			double minLat = Math.Min(this.MinLat, this.MaxLat);
			double maxLat = Math.Max(this.MinLat, this.MaxLat);
			var o1 = this.GetSafeViewOrigin(Projection.Project(new Point(minLong, maxLat)));
			var o2 = this.GetSafeViewOrigin(Projection.Project(new Point(maxLong, minLat)));
			double scale = ActualWidth / this.ViewportWidth;
			// Half the viewport in projected units, since scale is pixels per projected unit.
			double halfW = 0.5 * ActualWidth / scale;
			double halfH = 0.5 * ActualHeight / scale;
			double scaledW = (o2.X - o1.X) * scale;
			double scaledH = (o2.Y - o1.Y) * scale;
            // Center limits are the box shrunk by half a viewport on each side. Min/Max order the
            // pair so it stays valid when the box is narrower than the viewport.
            var p1 = new Point(Math.Min(o1.X + halfW, o2.X - halfW), Math.Min(o1.Y + halfH, o2.Y - halfH));
            p1 = GetSafeViewOrigin(p1);
            var p2 = new Point(Math.Max(o1.X + halfW, o2.X - halfW), Math.Max(o1.Y + halfH, o2.Y - halfH));
            p2 = GetSafeViewOrigin(p2);
            var minCenter = Projection.Unproject(p1);
			var maxCenter = Projection.Unproject(p2);
			if (scaledW < ActualWidth)
			{
				var cc = new Point(o1.X + (o2.X - o1.X) / 2, o1.Y);
				var ccl = Projection.Unproject(cc);
				centerLong = ccl.X;
			}
			else
			{
				if (this.Center.X < minCenter.X)
				{
					centerLong = minCenter.X;
				}
				if (this.Center.X > maxCenter.X)
				{
					centerLong = maxCenter.X;
				}
			}
			if (scaledH < ActualHeight)
			{
				var cc = new Point(o1.X, (o2.Y - o1.Y) / 2 + o1.Y);
				var ccl = Projection.Unproject(cc);
				centerLat = ccl.Y;
			}
			else
			{
				// Projected Y grows toward lower latitudes, so minCenter carries the upper
				// latitude limit and maxCenter the lower one. The comparisons are therefore
				// reversed relative to longitude.
				if (this.Center.Y > minCenter.Y)
				{
					centerLat = minCenter.Y;
				}
				if (this.Center.Y < maxCenter.Y)
				{
					centerLat = maxCenter.Y;
				}
			}
			// Setting Center re-enters OnCenterChanged and this method. The dependency property
			// raises no change when the value is equal, so the recursion stops once the center is
			// already within range.
			this.Center = new Point(centerLong, centerLat);
			this.ApplyClip();
		}

        /// <summary>
        /// Pixel rectangle of the bounds box at the given zoom, using 512 * 2^zoom pixels per
        /// projected unit. Corners outside the 0..1 world are clamped first.
        /// </summary>
        internal Rect GetLongLatRange(double zoom)
        {
            Point point1 = new Point(this.MinLong, this.MaxLat);
            Point point2 = new Point(this.MaxLong, this.MinLat);
            Point origin1 = this.GetSafeViewOrigin(this.Projection.Project(point1));
            Point origin2 = this.GetSafeViewOrigin(this.Projection.Project(point2));
            double num = 512.0 * Math.Pow(2.0, zoom);
            double x1 = origin1.X * num;
            double y1 = origin1.Y * num;
            double x2 = origin2.X * num;
            double y2 = origin2.Y * num;
            return new Rect(x1, y1, x2 - x1, y2 - y1);
        }

		/// <summary>
		/// Clamps a projected point into the 0..1 world square.
		/// </summary>
		private Point GetSafeViewOrigin(Point origin)
		{
			origin.X = Math.Max(0.0, Math.Min(1.0, origin.X));
			origin.Y = Math.Max(0.0, Math.Min(1.0, origin.Y));
			return origin;
		}

		/// <summary>
		/// Tile source culture follows the control's Language. Nothing is applied before the Tiles
		/// part exists; InitializeTilesPart calls this again once it does.
		/// </summary>
		private void SetMapsSource(MultiScaleTileSource source)
		{
			if (_elementTiles != null)
			{
				if (source is C1MultiScaleTileSource)
				{
					(Source as C1MultiScaleTileSource).Culture = new CultureInfo(Language.IetfLanguageTag);
				}
				_elementTiles.Source = Source;
			}
		}

		/// <summary>
		/// Panel children mirror _layers index for index, so collection indices are used directly
		/// on the panel. Only the first item of each change is handled.
		/// </summary>
		private void LayersCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (_elementLayers == null) return;
			switch (e.Action)
			{
				case System.Collections.Specialized.NotifyCollectionChangedAction.Add:
					this.InitializeLayer(e.NewItems[0]);
					if (!_elementLayers.Children.Contains(e.NewItems[0]  as UIElement))
					{
						_elementLayers.Children.Insert(e.NewStartingIndex, e.NewItems[0] as UIElement);
					}
					break;
				case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:
					_elementLayers.Children.RemoveAt(e.OldStartingIndex);
					this.DetachLayer(e.OldItems[0]);
					break;
				case System.Collections.Specialized.NotifyCollectionChangedAction.Replace:
					this.InitializeLayer(e.NewItems[0]);
					_elementLayers.Children[e.NewStartingIndex] = e.NewItems[0] as UIElement;
					this.DetachLayer(e.OldItems[0]);
					break;
				case System.Collections.Specialized.NotifyCollectionChangedAction.Reset:
					foreach (UIElement layer in _elementLayers.Children)
					{
						this.DetachLayer(layer);
					}
					_elementLayers.Children.Clear();
					foreach (IMapLayer layer in _layers)
					{
						this.InitializeLayer(layer);
						_elementLayers.Children.Add(layer as UIElement);
					}
					break;
			}	
		}

		/// <summary>
		/// Layers must be UIElements to sit in the panel. Anything else throws before any parent is
		/// assigned.
		/// </summary>
		private void InitializeLayer(object layer)
		{
			if (!(layer is UIElement))
			{
				throw new ArgumentException("Map layers must inherit from UIElement.");
			}
			var l = (layer as IMapLayer);
			if (l.ParentMaps != this)
				l.ParentMaps = this;
		}

		/// <summary>
		/// Clears the parent link of an outgoing layer. Objects that are not layers are ignored.
		/// </summary>
		private void DetachLayer(object layer)
		{
			IMapLayer l = layer as IMapLayer;
			if (l != null) l.ParentMaps = null;
		}

		#region UIElements support
		/// <summary>
		/// Part name for the Layers element.
		/// </summary>
		internal Panel _elementLayers;
		/// <summary>
		/// Part name for the Tiles element.
		/// </summary>
		internal C1MapTilesLayer _elementTiles;
		/// <summary>
		/// Part name for the Tools element.
		/// </summary>
		internal C1MapToolsLayer _elementTools;
		#endregion

		#region Events

		#region Drag Events

		private void OnDragStarting(object sender, C1DragPreviewEventArgs e)
		{
			// Mode is chosen per drag so changes to InertialScrolling apply to the next gesture.
			e.Mode = InertialScrolling ? C1DragHelperMode.TranslateXY | C1DragHelperMode.Inertia : C1DragHelperMode.TranslateXY;
			// Focus lets keyboard panning and zooming work after a click or drag.
			Focus();
		}

		private void OnDragStarted(object sender, C1DragStartedEventArgs e)
		{
			// A user drag cancels animated zoom and centering, so they do not fight over Center.
			this.StopMoving();
		}

		private void OnDragDelta(object sender, C1DragDeltaEventArgs e)
		{
			double x = e.DeltaTranslation.X;
			double y = e.DeltaTranslation.Y;
			var center = this.Projection.Project(this.Center);
			// Pixel movement becomes a projected offset through the viewport size. It is
			// subtracted so the map follows the pointer.
			this.Center = this.Projection.Unproject(new Point(center.X - ((x / this.ActualWidth) * this.ViewportWidth), center.Y - ((y / this.ActualHeight) * this.ViewportHeight)));
			e.Handled = true;
		}

		private void OnDragInertiaStarted(object sender, C1DragInertiaStartedEventArgs e)
		{
			// Deceleration for inertial panning after release.
			e.DesiredDeceleration = 0.0145;
		}

		#endregion

		#region Zoom Events
		private double originalZoom;
		private void OnZoomStarted(object sender, C1ZoomStartedEventArgs e)
		{
			// An ongoing drag is ended so pan and zoom do not both move the center.
			FinalizeDragHelper();
			InitialDragHelper();
			originalZoom = this.Zoom;
			// Position is stored as a 0..1 fraction of the control size, which OnMoveTimer
			// multiplies back by the current size.
			_zoomPoint = e.GetPosition(this);
			// Projected anchor fixed for the whole gesture, so the recenter in delta and
			// completion is relative to where the pinch began.
			_logicZoomPoint = this.ScreenToLogic(_zoomPoint);
			if (this.ActualWidth != 0)
			{
				_zoomPoint.X /= this.ActualWidth;
				_zoomPoint.Y /= this.ActualHeight;
			}
			this.StopMoving();
			e.Handled = true;
		}

		private void OnZoomDelta(object sender, C1ZoomDeltaEventArgs e)
		{
			// Wheel zoom is applied only on completion through TargetZoom, so deltas from the
			// mouse end the gesture at once.
			if (e.PointerDeviceType == C1PointerDeviceType.Mouse)
			{
				//zoom in inertia for Mouse not supported
				e.Complete();
				e.Handled = true;
				return;
			}

			// Pinch scale maps to zoom levels by base-2 logarithm: scale 2 is +1 level, scale 0.5
			// is -1.
			var newzoom = Math.Log(e.UniformCumulativeScale, 2);
			if (_elementTiles != null) _elementTiles.BeginUpdate();
			this.Zoom = originalZoom + newzoom;
			// Keeps the projected point under the fingers at the same fraction of the control
			// while the zoom changes.
			this.Center = this.Projection.Unproject(new Point(_logicZoomPoint.X - this.ViewportWidth * (_zoomPoint.X - 0.5), _logicZoomPoint.Y - this.ViewportHeight * (_zoomPoint.Y - 0.5)));
			if (_elementTiles != null) _elementTiles.EndUpdate();
			e.Handled = true;
		}

		private void OnZoomCompleted(object sender, C1ZoomCompletedEventArgs e)
		{
			double newzoom = Math.Log(e.UniformCumulativeScale, 2);
			if (e.PointerDeviceType == C1PointerDeviceType.Mouse)
			{
				//newzoom should be in range (-1;0) or (0;1)
				newzoom = newzoom > 0 ? 1 : -1;

				//Mouse zoom with movement of the roller forward and reverse should take you back to the original position
				TargetZoom = Math.Round(TargetZoom + newzoom);
			}
			else
			{
				// Touch zoom settles on a whole level in the gesture's direction: 4.3 becomes 5
				// when zooming in, and 3.7 becomes 3 when zooming out.
				double result = Math.Ceiling(originalZoom + newzoom);
				if (newzoom < 0)
				{
					result = Math.Floor(originalZoom + newzoom);
				}
				if (_elementTiles != null) _elementTiles.BeginUpdate();
				this.Zoom = result;
				this.Center = this.Projection.Unproject(new Point(_logicZoomPoint.X - this.ViewportWidth * (_zoomPoint.X - 0.5), _logicZoomPoint.Y - this.ViewportHeight * (_zoomPoint.Y - 0.5)));
				// Matching TargetZoom to Zoom stops the move timer from animating elsewhere.
				this.TargetZoom = result;
				if (_elementTiles != null) _elementTiles.EndUpdate();
			}

			e.Handled = true;
		}

		#endregion

		#region Tap Events
		private void OnDoubleTapped(object source, C1TappedEventArgs e)
		{
			e.Handled = true;
			// Double tap zooms in one whole level around the tapped point, which the move timer
			// uses as the anchor.
			this.TargetZoom = Math.Round(this.Zoom + 1);
			_zoomPoint = e.GetPosition(this);
			if (this.ActualWidth != 0)
			{
				_zoomPoint.X /= this.ActualWidth;
				_zoomPoint.Y /= this.ActualHeight;
			}
		}
		#endregion

		#endregion

		#region Events Handling
		/// <summary>
		/// Handles text input.
		/// </summary>
		/// <param name="e">Event argument.</param>
		protected override void OnTextInput(TextCompositionEventArgs e)
		{
			base.OnTextInput(e);

			// The + and - characters move to the next whole zoom level, animated.
			if (e.Text == "+")
			{
				this.TargetZoom = Math.Round(this.Zoom + 1);
				this.BeginMoving();
			}
			else if (e.Text == "-")
			{
				this.TargetZoom = Math.Round(this.Zoom - 1);
				this.BeginMoving();
			}
		}

		internal void OnKeyDown(C1KeyEventArgs e)
		{
			// Page and Home/End keys shift the target by one viewport in projected units, starting
			// from TargetCenter so repeated presses accumulate.
			Point target = this.Projection.Project(this.TargetCenter);
			switch (e.Key)
			{
				case Key.Left:
					_panLeft = true;
					break;
				case Key.Right:
					_panRight = true;
					break;
				case Key.Up:
					_panUp = true;
					break;
				case Key.Down:
					_panDown = true;
					break;
				case Key.PageDown:
					target.Y += this.ViewportHeight;
					this.TargetCenter = this.Projection.Unproject(target);
					break;
				case Key.PageUp:
					target.Y -= this.ViewportHeight;
					this.TargetCenter = this.Projection.Unproject(target);
					break;
				case Key.Home:
					target.X -= this.ViewportWidth;
					this.TargetCenter = this.Projection.Unproject(target);
					break;
				case Key.End:
					target.X += this.ViewportWidth;
					this.TargetCenter = this.Projection.Unproject(target);
					break;
				default:
					break;
			}
			// Arrow keys only set flags that OnMoveTimer consumes each frame, so the timer must be
			// running.
			BeginMoving();
		}

		/// <summary>
		/// Clearing a flag lets OnMoveTimer unsubscribe once every direction is released.
		/// </summary>
		internal void OnKeyUp(C1KeyEventArgs e)
		{
			switch (e.Key)
			{
				case Key.Left:
					_panLeft = false;
					break;
				case Key.Right:
					_panRight = false;
					break;
				case Key.Up:
					_panUp = false;
					break;
				case Key.Down:
					_panDown = false;
					break;
				default:
					break;
			}
		}

		private void OnSizeChanged(object sender, SizeChangedEventArgs e)
		{
			ValidateCenter();
		}

		private void OnKeyDown(object sender, KeyEventArgs e)
		{
			OnKeyDown(new C1KeyEventArgs(e));
		}

		private void OnKeyUp(object sender, KeyEventArgs e)
		{
			OnKeyUp(new C1KeyEventArgs(e));
		}
		#endregion

		private void InitialZoomHelper()
		{
			this._zoomListener = new C1ZoomHelper(this, false, true, true);
			this._zoomListener.ZoomStarted += new EventHandler<C1ZoomStartedEventArgs>(this.OnZoomStarted);
			this._zoomListener.ZoomDelta += new EventHandler<C1ZoomDeltaEventArgs>(this.OnZoomDelta);
			this._zoomListener.ZoomCompleted += new EventHandler<C1ZoomCompletedEventArgs>(this.OnZoomCompleted);
		}

		private void FinalizeZoomHelper()
		{
			if (this._zoomListener != null)
			{
				this._zoomListener.FinalizeHelper();
				this._zoomListener = null;
			}
		}

		private void InitialDragHelper()
		{
			// Drag helper created with inertia by default; OnDragStarting picks the mode per
			// gesture.
			this._dragHelper = new C1DragHelper(this, C1DragHelperMode.TranslateXY | C1DragHelperMode.Inertia, 1, true, false, false, false);
			this._dragHelper.DragPreview += new EventHandler<C1DragPreviewEventArgs>(this.OnDragStarting);
			this._dragHelper.DragStarted += new EventHandler<C1DragStartedEventArgs>(this.OnDragStarted);
			this._dragHelper.DragDelta += new EventHandler<C1DragDeltaEventArgs>(this.OnDragDelta);
			this._dragHelper.InertiaStarted += new EventHandler<C1DragInertiaStartedEventArgs>(this.OnDragInertiaStarted);
		}

		private void FinalizeDragHelper()
		{
			if (this._dragHelper != null)
			{
				this._dragHelper.FinalizeHelper();
				this._dragHelper = null;
			}
		}

		private void InitialTapHelper()
		{
			this._tapHelper = new C1TapHelper(this, false);
			this._tapHelper.DoubleTapped += new EventHandler<C1TappedEventArgs>(this.OnDoubleTapped);
		}

		private void FinalizeTapHelper()
		{
			if (this._tapHelper != null)
			{
				this._tapHelper.FinalizeHelper();
				this._tapHelper = null;
			}
		}

		/// <summary>
		/// Helpers are finalized and nulled, so OnLoaded must create new ones rather than reuse
		/// these.
		/// </summary>
		private void DetachEvents()
		{
			this.FinalizeDragHelper();
			this.FinalizeZoomHelper();
			this.FinalizeTapHelper();
			this.KeyDown -= new KeyEventHandler(OnKeyDown);
			this.KeyUp -= new KeyEventHandler(OnKeyUp);
			this.SizeChanged -= new SizeChangedEventHandler(OnSizeChanged);
		}

		
		/// <summary>
		/// Gets and sets whether there is a zoom operation.
		/// </summary>
		internal bool Zooming
		{
			get
			{
				return _zooming;
			}
			set
			{
				_zooming = value;
			}
		}
		/// <summary>
		/// Gets and sets whether there is a centering operation.
		/// </summary>
		internal bool Centering
		{
			get
			{
				return _centering;
			}
			set
			{
				_centering = value;
			}
		}

		/// <summary>
		/// Changes the control's visual state(s).
		/// </summary>
		/// <param name="useTransitions">
		/// true to use transitions when updating the visual state, false to
		/// snap directly to the new visual state.
		/// </param>
		protected void ChangeVisualStateCommon(bool useTransitions)
		{
			// MouseOver is entered whenever enabled and then replaced by Normal unless the pointer
			// is over the control or ForceMouseOver is set. Disabled applies only when not
			// enabled.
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

		public static readonly DependencyProperty SourceProperty = DependencyProperty.Register("Source", typeof(MultiScaleTileSource), typeof(C1Maps), new PropertyMetadata(new PropertyChangedCallback(OnSourcePropertyChanged)));
		public static readonly DependencyProperty CenterProperty = DependencyProperty.Register("Center", typeof(Point), typeof(C1Maps), new PropertyMetadata(new PropertyChangedCallback(OnCenterPropertyChanged)));
		public static readonly DependencyProperty ProjectionProperty = DependencyProperty.Register("Projection", typeof(IMapProjection), typeof(C1Maps), new PropertyMetadata(new PropertyChangedCallback(OnProjectionPropertyChanged)));
		public static readonly DependencyProperty ZoomProperty = DependencyProperty.Register("Zoom", typeof(double), typeof(C1Maps), new PropertyMetadata(new PropertyChangedCallback(OnZoomPropertyChanged)));
		public static readonly DependencyProperty TargetZoomProperty = DependencyProperty.Register("TargetZoom", typeof(double), typeof(C1Maps), new PropertyMetadata(new PropertyChangedCallback(OnTargetZoomPropertyChanged)));
		public static readonly DependencyProperty ShowToolsProperty = DependencyProperty.Register("ShowTools", typeof(bool), typeof(C1Maps), new PropertyMetadata(true, new PropertyChangedCallback(OnShowToolsPropertyChanged)));
		public static readonly DependencyProperty TargetZoomSpeedProperty = DependencyProperty.Register("TargetZoomSpeed", typeof(double), typeof(C1Maps), new PropertyMetadata(0.3, new PropertyChangedCallback(OnTargetZoomSpeedPropertyChanged)));
		public static readonly DependencyProperty TargetCenterProperty = DependencyProperty.Register("TargetCenter", typeof(Point), typeof(C1Maps), new PropertyMetadata(new PropertyChangedCallback(OnTargetCenterPropertyChanged)));
		public static readonly DependencyProperty TargetCenterSpeedProperty = DependencyProperty.Register("TargetCenterSpeed", typeof(double), typeof(C1Maps), new PropertyMetadata(0.3, new PropertyChangedCallback(OnTargetCenterSpeedPropertyChanged)));
		public static readonly DependencyProperty TilesModeProperty = DependencyProperty.Register("TilesMode", typeof(MapTilesMode), typeof(C1Maps), new PropertyMetadata(MapTilesMode.Native));
		public static readonly DependencyProperty FadeInTilesProperty = DependencyProperty.Register("FadeInTiles", typeof(bool), typeof(C1Maps), new PropertyMetadata(true, new PropertyChangedCallback(OnFadeInTilesPropertyChanged)));
		public static readonly DependencyProperty InertialScrollingProperty = DependencyProperty.Register("InertialScrolling", typeof(bool), typeof(C1Maps), new PropertyMetadata(true));
		public static readonly DependencyProperty MaxZoomProperty = DependencyProperty.Register("MaxZoom", typeof(double), typeof(C1Maps), new PropertyMetadata(MaxZoomValue, new PropertyChangedCallback(OnMaxZoomPropertyChanged)));
		public static readonly DependencyProperty MinZoomProperty = DependencyProperty.Register("MinZoom", typeof(double), typeof(C1Maps), new PropertyMetadata(MinZoomValue, new PropertyChangedCallback(OnMinZoomPropertyChanged)));
		public static readonly DependencyProperty MaxLongProperty = DependencyProperty.Register("MaxLong", typeof(double), typeof(C1Maps), new PropertyMetadata(MaxLongValue, new PropertyChangedCallback(OnMaxLongPropertyChanged)));
		public static readonly DependencyProperty MinLongProperty = DependencyProperty.Register("MinLong", typeof(double), typeof(C1Maps), new PropertyMetadata(MinLongValue, new PropertyChangedCallback(OnMinLongPropertyChanged)));
		public static readonly DependencyProperty MaxLatProperty = DependencyProperty.Register("MaxLat", typeof(double), typeof(C1Maps), new PropertyMetadata(MaxLatValue, new PropertyChangedCallback(OnMaxLatPropertyChanged)));
		public static readonly DependencyProperty MinLatProperty = DependencyProperty.Register("MinLat", typeof(double), typeof(C1Maps), new PropertyMetadata(MinLatValue, new PropertyChangedCallback(OnMinLatPropertyChanged)));
		public static readonly DependencyProperty IsMouseOverProperty = DependencyProperty.Register("IsMouseOver", typeof(bool), typeof(C1Maps), new PropertyMetadata(new PropertyChangedCallback(OnIsMouseOverPropertyChanged)));
 
		#region CenterProperty

		/// <summary>
		/// Gets or sets the center's Longitute and Latitute,in WGS84 coordinates.
		/// </summary>
		public Point Center
		{
			get { return (Point)GetValue(CenterProperty); }
			set { SetValue(CenterProperty, value); }
		}

		/// <summary>
		/// Occurs when the Center property has changed.
		/// </summary>
		public event EventHandler<PropertyChangedEventArgs<Point>> CenterChanged;

		private static void OnCenterPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1Maps obj = d as C1Maps;
			Point oldValue = (Point)e.OldValue;
			obj.OnCenterChanged(oldValue);
			// Change events are raised after the internal handler, so listeners see values already
			// clamped.
			if (obj.CenterChanged != null && obj._throwCenterChanged)
			{
				obj.CenterChanged(obj, new PropertyChangedEventArgs<Point> { OldValue = (Point)e.OldValue, NewValue = (Point)e.NewValue });
			}
		}

		#endregion

		#region ProjectionProperty


		/// <summary>
		/// Gets or sets the MapProjection need for the MapProvider.
		/// </summary>
		public IMapProjection Projection
		{
			get { return (IMapProjection)GetValue(ProjectionProperty); }
			set { SetValue(ProjectionProperty, value); }
		}

		private static void OnProjectionPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1Maps obj = d as C1Maps;
			IMapProjection oldValue = (IMapProjection)e.OldValue;
			obj.OnProjectionChanged(oldValue);
		}

		#endregion

		#region ZoomProperty

		/// <summary>
		/// Gets or sets the zoom level of the map.
		/// </summary>
		public double Zoom
		{
			get { return (double)GetValue(ZoomProperty); }
			set { SetValue(ZoomProperty, value); }
		}

		/// <summary>
		/// Occurs when the Zoom property has changed.
		/// </summary>
		public event EventHandler<PropertyChangedEventArgs<double>> ZoomChanged;

		private static void OnZoomPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1Maps obj = d as C1Maps;
			double oldValue = (double)e.OldValue;
			obj.OnZoomChanged(oldValue);
			if (obj.ZoomChanged != null && obj._throwZoomChanged)
			{
				obj.ZoomChanged(obj, new PropertyChangedEventArgs<double> { OldValue = (double)e.OldValue, NewValue = (double)e.NewValue });
			}
		}

		#endregion

		#region TargetZoomProperty


		/// <summary>
		/// Gets or sets destination zoom level.
		/// </summary>
		public double TargetZoom
		{
			get { return (double)GetValue(TargetZoomProperty); }
			set { SetValue(TargetZoomProperty, value); }
		}

		/// <summary>
		/// Occurs when the TargetZoom property has changed.
		/// </summary>
		public event EventHandler<PropertyChangedEventArgs<double>> TargetZoomChanged;

		private static void OnTargetZoomPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1Maps obj = d as C1Maps;
			double oldValue = (double)e.OldValue;
			obj.OnTargetZoomChanged(oldValue);
			if (obj.TargetZoomChanged != null && obj._throwTargetZoomChanged)
			{
				obj.TargetZoomChanged(obj, new PropertyChangedEventArgs<double> { OldValue = (double)e.OldValue, NewValue = (double)e.NewValue });
			}
		}

		#endregion

		#region ShowToolsProperty


		/// <summary>
		/// Determines whether to show the control's Tools layer.
		/// </summary>
		public bool ShowTools
		{
			get { return (bool)GetValue(ShowToolsProperty); }
			set { SetValue(ShowToolsProperty, value); }
		}

		private static void OnShowToolsPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1Maps obj = d as C1Maps;
			bool oldValue = (bool)e.OldValue;
			obj.OnShowToolsChanged(oldValue);
		}

		#endregion

		#region TargetZoomSpeedProperty

		/// <summary>
		/// Gets or sets the speed to zoom to its destination.
		/// </summary>
		public double TargetZoomSpeed
		{
			get { return (double)GetValue(TargetZoomSpeedProperty); }
			set { SetValue(TargetZoomSpeedProperty, value); }
		}

		private static void OnTargetZoomSpeedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1Maps obj = d as C1Maps;
			double oldValue = (double)e.OldValue;
			obj.OnTargetZoomSpeedChanged(oldValue);
		}

		#endregion

		#region TargetCenterProperty

		/// <summary>
		/// Gets or sets destination center's Longitute and Latitute,in WGS84 coordinates.
		/// </summary>
		public Point TargetCenter
		{
			get { return (Point)GetValue(TargetCenterProperty); }
			set { SetValue(TargetCenterProperty, value); }
		}

		/// <summary>
		/// Occurs when the TargetCenter property has changed.
		/// </summary>
		public event EventHandler<PropertyChangedEventArgs<Point>> TargetCenterChanged;

		private static void OnTargetCenterPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1Maps obj = d as C1Maps;
			Point oldValue = (Point)e.OldValue;
			obj.OnTargetCenterChanged(oldValue);
			if (obj.TargetCenterChanged != null && obj._throwTargetCenterChanged)
			{
				obj.TargetCenterChanged(obj, new PropertyChangedEventArgs<Point> { OldValue = (Point)e.OldValue, NewValue = (Point)e.NewValue });
			}
		}

		#endregion

		#region TargetCenterSpeedProperty


		/// <summary>
		/// Gets or sets the speed to move to its destination.
		/// </summary>
		public double TargetCenterSpeed
		{
			get { return (double)GetValue(TargetCenterSpeedProperty); }
			set { SetValue(TargetCenterSpeedProperty, value); }
		}

		private static void OnTargetCenterSpeedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1Maps obj = d as C1Maps;
			double oldValue = (double)e.OldValue;
			obj.OnTargetCenterSpeedChanged(oldValue);
		}

		#endregion

		#region TilesModeProperty

		/// <summary>
		/// Gets or sets the easing method to move to its destination.
		/// </summary>
		public MapTilesMode TilesMode
		{
			get { return (MapTilesMode)GetValue(TilesModeProperty); }
			set { SetValue(TilesModeProperty, value); }
		}

		#endregion

		#region FadeInTilesProperty

		/// <summary>
		/// Determines whether to use fade in effect when adding tiles.
		/// </summary>
		/// <remark>
		/// This is a dependency property.
		/// </remark>
		public bool FadeInTiles
		{
			get { return (bool)GetValue(FadeInTilesProperty); }
			set { SetValue(FadeInTilesProperty, value); }
		}

		private static void OnFadeInTilesPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1Maps obj = d as C1Maps;
			bool oldValue = (bool)e.OldValue;
			obj.OnFadeInTilesChanged(oldValue);
		}

		#endregion

		#region InertialScrollingProperty
		/// <summary>
		/// Determines whether to use inertial scrolling.
		/// </summary>
		public bool InertialScrolling
		{
			get { return (bool)GetValue(InertialScrollingProperty); }
			set { SetValue(InertialScrollingProperty, value); }
		}
		#endregion

		#region MaxZoomProperty
		/// <summary>
		/// Gets or sets the maximum zoom level of the map.
		/// </summary>
		public double MaxZoom
		{
			get { return (double)GetValue(MaxZoomProperty); }
			set { SetValue(MaxZoomProperty, value); }
		}

		/// <summary>
		/// Occurs when the MaxZoom property has changed.
		/// </summary>
		public event EventHandler<PropertyChangedEventArgs<double>> MaxZoomChanged;

		private static void OnMaxZoomPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1Maps obj = d as C1Maps;
			double oldValue = (double)e.OldValue;
			obj.OnMaxZoomChanged(oldValue);
			if (obj.MaxZoomChanged != null && obj._throwMaxZoomChanged)
			{
				obj.MaxZoomChanged(obj, new PropertyChangedEventArgs<double> { OldValue = (double)e.OldValue, NewValue = (double)e.NewValue });
			}
		}

		#endregion

		#region MinZoomProperty
		/// <summary>
		/// Gets or sets the minimum zoom level of the map.
		/// </summary>
		public double MinZoom
		{
			get { return (double)GetValue(MinZoomProperty); }
			set { SetValue(MinZoomProperty, value); }
		}

		/// <summary>
		/// Occurs when the MinZoom property has changed.
		/// </summary>
		public event EventHandler<PropertyChangedEventArgs<double>> MinZoomChanged;

		private static void OnMinZoomPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1Maps obj = d as C1Maps;
			double oldValue = (double)e.OldValue;
			obj.OnMinZoomChanged(oldValue);
			if (obj.MinZoomChanged != null && obj._throwMinZoomChanged)
			{
				obj.MinZoomChanged(obj, new PropertyChangedEventArgs<double> { OldValue = (double)e.OldValue, NewValue = (double)e.NewValue });
			}
		}

		#endregion

		#region MaxLongProperty
		/// <summary>
		/// Gets or sets the maximum longitude of the map.
		/// </summary>
		public double MaxLong
		{
			get { return (double)GetValue(MaxLongProperty); }
			set { SetValue(MaxLongProperty, value); }
		}

		/// <summary>
		/// Occurs when the MaxLong property has changed.
		/// </summary>
		public event EventHandler<PropertyChangedEventArgs<double>> MaxLongChanged;

		private static void OnMaxLongPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1Maps obj = d as C1Maps;
			double oldValue = (double)e.OldValue;
			obj.OnMaxLongChanged(oldValue);
			if (obj.MaxLongChanged != null && obj._throwMaxLongChanged)
			{
				obj.MaxLongChanged(obj, new PropertyChangedEventArgs<double> { OldValue = (double)e.OldValue, NewValue = (double)e.NewValue });
			}
		}

		#endregion

		#region MinLongProperty

		/// <summary>
		/// Gets or sets the minimum longitude of the map.
		/// </summary>
		public double MinLong
		{
			get { return (double)GetValue(MinLongProperty); }
			set { SetValue(MinLongProperty, value); }
		}

		/// <summary>
		/// Occurs when the MinLong property has changed.
		/// </summary>
		public event EventHandler<PropertyChangedEventArgs<double>> MinLongChanged;

		private static void OnMinLongPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1Maps obj = d as C1Maps;
			double oldValue = (double)e.OldValue;
			obj.OnMinLongChanged(oldValue);
			if (obj.MinLongChanged != null && obj._throwMinLongChanged)
			{
				obj.MinLongChanged(obj, new PropertyChangedEventArgs<double> { OldValue = (double)e.OldValue, NewValue = (double)e.NewValue });
			}
		}

		#endregion

		#region MaxLatProperty
		/// <summary>
		/// Gets or sets the maximum latitude of the map.
		/// </summary>
		public double MaxLat
		{
			get { return (double)GetValue(MaxLatProperty); }
			set { SetValue(MaxLatProperty, value); }
		}

		/// <summary>
		/// Occurs when the MaxLat property has changed.
		/// </summary>
		public event EventHandler<PropertyChangedEventArgs<double>> MaxLatChanged;

		private static void OnMaxLatPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1Maps obj = d as C1Maps;
			double oldValue = (double)e.OldValue;
			obj.OnMaxLatChanged(oldValue);
			if (obj.MaxLatChanged != null && obj._throwMaxLatChanged)
			{
				obj.MaxLatChanged(obj, new PropertyChangedEventArgs<double> { OldValue = (double)e.OldValue, NewValue = (double)e.NewValue });
			}
		}

		#endregion

		#region MinLatProperty
		/// <summary>
		/// Determines whether map is MouseOver and when the mouse is inside the visible viewport of the map.
		/// </summary>
		public bool IsMouseOver
		{
			get { return (bool)GetValue(IsMouseOverProperty); }
			internal set { SetValue(IsMouseOverProperty, value); }
		}
		/// <summary>
		/// Gets or sets the minimum latitude of the map.
		/// </summary>
		public double MinLat
		{
			get { return (double)GetValue(MinLatProperty); }
			set { SetValue(MinLatProperty, value); }
		}

		/// <summary>
		/// Occurs when the MinLat property has changed.
		/// </summary>
		public event EventHandler<PropertyChangedEventArgs<double>> MinLatChanged;

		private static void OnMinLatPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1Maps obj = d as C1Maps;
			double oldValue = (double)e.OldValue;
			obj.OnMinLatChanged(oldValue);
			if (obj.MinLatChanged != null && obj._throwMinLatChanged)
			{
				obj.MinLatChanged(obj, new PropertyChangedEventArgs<double> { OldValue = (double)e.OldValue, NewValue = (double)e.NewValue });
			}
		}

		#endregion

		#region IsMouseOverProperty
		/// <summary>
		/// Occurs when the IsMouseOver property has changed.
		/// </summary>
		public event EventHandler<PropertyChangedEventArgs<bool>> IsMouseOverChanged;

		private static void OnIsMouseOverPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1Maps obj = d as C1Maps;
			if (obj.IsMouseOverChanged != null && obj._throwIsMouseOverChanged)
			{
				obj.IsMouseOverChanged(obj, new PropertyChangedEventArgs<bool> { OldValue = (bool)e.OldValue, NewValue = (bool)e.NewValue });
			}
			obj.ChangeVisualStateCommon(true);
		}
		#endregion

		#region ForceMouseOverProperty
		internal static readonly DependencyProperty ForceMouseOverProperty = DependencyProperty.Register("ForceMouseOver", typeof(bool), typeof(C1Maps), new PropertyMetadata(new PropertyChangedCallback(OnForceMouseOverPropertyChanged)));
		internal bool ForceMouseOver
		{
			get { return (bool)GetValue(ForceMouseOverProperty); }
			set { SetValue(ForceMouseOverProperty, value); }
		}
		private static void OnForceMouseOverPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1Maps obj = d as C1Maps;
			obj.ChangeVisualStateCommon(true);
		}

		#endregion

		#region FocusCuesVisibilityProperty
		/// <summary>
		/// Identifies the <see cref="FocusCuesVisibility"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty FocusCuesVisibilityProperty = DependencyProperty.Register("FocusCuesVisibility", typeof(Visibility), typeof(C1Maps), new PropertyMetadata(Visibility.Visible));
		/// <summary>
		/// Gets or sets the visibility of the focus cue indicator.
		/// This is a dependency property.
		/// </summary>
		public Visibility FocusCuesVisibility
		{
			get { return (Visibility)GetValue(FocusCuesVisibilityProperty); }
			set { SetValue(FocusCuesVisibilityProperty, value); }
		}
		#endregion
		#region DisabledCuesVisibilityProperty
		/// <summary>
		/// Identifies the <see cref="DisabledCuesVisibility"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty DisabledCuesVisibilityProperty = DependencyProperty.Register("DisabledCuesVisibility", typeof(Visibility), typeof(C1Maps), new PropertyMetadata(Visibility.Visible));
		/// <summary>
		/// Gets or sets the visibility of the disabled cue indicator.
		/// This is a dependency property.
		/// </summary>
		public Visibility DisabledCuesVisibility
		{
			get { return (Visibility)GetValue(DisabledCuesVisibilityProperty); }
			set { SetValue(DisabledCuesVisibilityProperty, value); }
		}
		#endregion
		#region MouseOverBrushProperty
		/// <summary>
		/// Identifies the <see cref="MouseOverBrush"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty MouseOverBrushProperty = DependencyProperty.Register("MouseOverBrush", typeof(Brush), typeof(C1Maps), null);
		/// <summary>
		/// Gets or sets the <see cref="Brush"/> used for mouse over state. 
		/// This is a dependency property.
		/// </summary>
		public Brush MouseOverBrush
		{
			get { return (Brush)GetValue(MouseOverBrushProperty); }
			set { SetValue(MouseOverBrushProperty, value); }
		}
		#endregion
		#region PressedBrushProperty
		/// <summary>
		/// Identifies the <see cref="PressedBrush"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty PressedBrushProperty = DependencyProperty.Register("PressedBrush", typeof(Brush), typeof(C1Maps), null);
		/// <summary>
		/// Gets or sets the <see cref="Brush"/> used for pressed state.
		/// This is a dependency property.
		/// </summary>
		public Brush PressedBrush
		{
			get { return (Brush)GetValue(PressedBrushProperty); }
			set { SetValue(PressedBrushProperty, value); }
		}
		#endregion

		private bool _zooming = false;
		private bool _centering = false;
		private Point _zoomPoint;
		private Point _logicZoomPoint;
		private bool _panLeft;
		private bool _panRight;
		private bool _panUp;
		private bool _panDown;
		private C1DragHelper _dragHelper;
		private C1ZoomHelper _zoomListener;
		private bool _dispose;
		private bool _throwCenterChanged = true;
		private bool _throwZoomChanged = true;
		private bool _throwTargetZoomChanged = true;
		private bool _throwTargetCenterChanged = true;
		private bool _throwMaxZoomChanged = true;
		private bool _throwMinZoomChanged = true;
		private bool _throwMaxLongChanged = true;
		private bool _throwMinLongChanged = true;
		private bool _throwMaxLatChanged = true;
		private bool _throwMinLatChanged = true;
		private bool _throwIsMouseOverChanged = true;

		private void C1Control_MouseLeave(object sender, MouseEventArgs e)
		{
			// Hover state tracks only mouse pointers, so touch or pen contact never leaves the
			// control in MouseOver.
			if (GaldaZoEventArgs.GetPointerType(e) == C1PointerDeviceType.Mouse)
			{
				this.IsMouseOver = false;
			}
		}
		private void C1Control_MouseEnter(object sender, MouseEventArgs e)
		{
			if (GaldaZoEventArgs.GetPointerType(e) == C1PointerDeviceType.Mouse)
			{
				this.IsMouseOver = true;
			}
		}

	}
}
