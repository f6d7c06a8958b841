/*
 * Hosts a C1MultiScaleImage in the template's Root panel and keeps its viewport in step with a
 * parent C1Maps. Assigning ParentMaps subscribes to the map's zoom and center changes. A zoom
 * change copies the map's ViewportWidth into the image and then recomputes ViewportOrigin from the
 * projected map center. Changing Source or FadeInTiles rebuilds the image, and the image's tile
 * progress is raised again as TilesLoadProgress. Unloading calls Dispose, which detaches handlers
 * and drops the image; a later Loaded builds it again.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Globalization;
/*
	Project:	Maps
*/
namespace C1.WPF.Maps
{
	/// <summary>
	/// Represents a tiles layer.
	/// </summary>
	[TemplatePart(Name = RootElementName, Type = typeof(Panel))]
	public class C1MapTilesLayer : Control, IMapLayer, IDisposable
	{
		/// <summary>
		/// Required part: OnApplyTemplate looks it up as a Panel, and the tile image is placed
		/// inside it.
		/// </summary>
		internal const string RootElementName = "Root";

		C1Maps _maps;
		/// <summary>
		/// Replaced by CreateImage and set to null by CleanImages; the ViewportOrigin and
		/// ViewportWidth helpers forward to it.
		/// </summary>
		C1MultiScaleImage _c1msi;
		internal bool _isLoaded;
		internal Panel _elementRoot;

		#region Methods
		#region C1MapTilesLayer()
		/// <summary>
		/// Creates new instance of C1MapTilesLayer class.
		/// </summary>
		public C1MapTilesLayer()
		{
			DefaultStyleKey = typeof(C1MapTilesLayer);
			SetCustomDefaultValues();
		}
		#endregion C1MapTilesLayer()

		void SetCustomDefaultValues()
		{
			// From construction, resizing only re-centres; the ParentMaps setter adds a second
			// SizeChanged handler that runs the full zoom update.
			SizeChanged += OnDefaultSizeChanged;
			Unloaded += OnUnloaded;
			Loaded += OnLoaded;
		}

		void InitializeRootPart()
		{
			CreateImage();
		}

		/// <summary>
		/// Applies the control template.
		/// </summary>
		public override void OnApplyTemplate()
		{
			string errors = string.Empty;
			base.OnApplyTemplate();
			_isLoaded = true;
			// Root is looked up as required, so if it is missing or not a Panel, text is added to
			// errors.
			_elementRoot = GetTemplateChild<Panel>(RootElementName, true, ref errors);
			if (_elementRoot != null)
				InitializeRootPart();
			// If errors were reported, a control with a template throws outside design mode; with
			// no template the method just returns.
			if (!string.IsNullOrEmpty(errors))
			{
				_isLoaded = false;
				if (Template == null)
					return;
				if (!PlatformIndependent.IsInDesignMode(this))
					throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture,
						"Template cannot be applied to C1MapTilesLayer.\nDetails: {0}", errors));
			}
		}

		T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
		{
			DependencyObject child = GetTemplateChild(childName);
			// VerifyTemplateChild appends any problem to errors, and the `as` cast gives null when
			// the child has a different type.
			ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, child, required, ref errors);
			return child as T;
		}

		/// <summary>
		/// Occurs when the loading of tiles progresses.
		/// </summary>
		public event EventHandler<TilesLoadProgressEventArgs> TilesLoadProgress;

		C1Maps IMapLayer.ParentMaps { get { return ParentMaps; } set { ParentMaps = value; } }
		internal C1Maps ParentMaps
		{
			get { return _maps; }
			set
			{
				// Detaching from the previous map first stops a replaced map from still driving
				// this layer.
				if (_maps != null)
				{
					_maps.ZoomChanged -= OnZoomChanged;
					_maps.CenterChanged -= OnCenterChanged;
				}
				_maps = value;
				if (_maps != null)
				{
					_maps.ZoomChanged += OnZoomChanged;
					_maps.CenterChanged += OnCenterChanged;
					SizeChanged += OnSizeChanged;
					// Runs at once so the viewport matches the new map without waiting for its
					// next change.
					OnZoomChanged();
				}
			}
		}

		internal void BeginUpdate()
		{
			if (_c1msi != null)
				_c1msi.BeginUpdate();
		}

		internal void EndUpdate()
		{
			if (_c1msi != null)
				_c1msi.EndUpdate();
		}

		void OnCenterChanged(object sender, PropertyChangedEventArgs<Point> e)
		{
			OnCenterChanged();
		}

		void OnZoomChanged(object sender, PropertyChangedEventArgs<double> e)
		{
			OnZoomChanged();
		}

		void OnTilesLoadProgress(object sender, TilesLoadProgressEventArgs e)
		{
			if (TilesLoadProgress != null)
				TilesLoadProgress(this, e);
		}

		#region public properties

		/// <summary>
		/// Gets or sets whether tiles are fade in after download.
		/// </summary>
		public bool FadeInTiles
		{
			get { return _fadeInTiles; }
			set
			{
				_fadeInTiles = value;
				// The fade setting is only passed when an image is built, so the image has to be
				// rebuilt.
				CreateImage();
			}
		}

		#region Source

		public static readonly DependencyProperty SourceProperty =
			DependencyProperty.Register("Source",
			typeof(MultiScaleTileSource), typeof(C1MapTilesLayer),
			new PropertyMetadata(OnSourcePropertyChanged));

		public MultiScaleTileSource Source
		{
			get { return (MultiScaleTileSource)GetValue(SourceProperty); }
			set { SetValue(SourceProperty, value); }
		}

		static void OnSourcePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var ctor = d as C1MapTilesLayer;

			var oldValue = (MultiScaleTileSource)e.OldValue;
			ctor.OnSourceChanged(oldValue);
		}

		void OnSourceChanged(MultiScaleTileSource oldValue)
		{
			CreateImage();
		}



		#endregion Source

		#endregion public properties

		#region Helper methods

		/// <summary>
		/// Does nothing before the template supplies Root. A null Source empties the panel.
		/// Otherwise it disposes the old image, requires a C1MultiScaleTileSource, adds a new
		/// image, and starts the source.
		/// </summary>
		void CreateImage()
		{
			if (_elementRoot == null)
				return;

			if (Source == null)
			{
				_elementRoot.Children.Clear();
				return;
			}

			CleanImages();

            var source = Source as C1MultiScaleTileSource;
            if (source == null)
                throw new InvalidOperationException("Native tiles mode requires C1MultiScateTileSource as source.");

            _c1msi = new C1MultiScaleImage
			{
                FadeInTiles = FadeInTiles,
			};
			_c1msi.GetLongLatRange = _maps.GetLongLatRange;
			_c1msi.TilesLoadProgress += OnTilesLoadProgress;

			_elementRoot.Children.Clear();
			_elementRoot.Children.Add(_c1msi);

            if (source != null)
            {
                // Subscribing before Initialize means a completion raised inside Initialize still
                // reaches the handler.
                source.InitializeCompleted += source_InitializeCompleted;
                source.Initialize();
            }

			// Sets the new image's viewport from the current map state.
			OnZoomChanged();
		}

        void source_InitializeCompleted(object sender, EventArgs e)
        {
            // The source is given to the image only after it finishes initializing, and always to
            // whichever image is current at that time.
            if (_c1msi != null)
                _c1msi.Source = Source as C1MultiScaleTileSource;
        }

        void CleanImages()
		{
            if (_c1msi != null)
            {
                _c1msi.Dispose();
                _c1msi.Source = null;
                _c1msi = null;
            }
		}

		

		/// <summary>
		/// Returns unless Root, map and Source are all present. ViewportWidth must be assigned
		/// before OnCenterChanged, because the origin is derived from it.
		/// </summary>
		void OnZoomChanged()
		{
			if (_elementRoot == null || _maps == null || Source == null)
                return;

			BeginUpdate();

			#region soft update
			if (_c1msi == null)
				CreateImage();
			#endregion soft update

			ViewportWidth = _maps.ViewportWidth;

			OnCenterChanged();

			EndUpdate();
		}

		void OnCenterChanged()
		{
			if (_elementRoot == null || _maps == null || Source == null)
				return;

			// Example: projected centre (0.5, 0.5), ViewportWidth 0.2, control 800×400 gives X =
			// 0.5 − 0.1 = 0.4 and Y = 0.5 − 0.2·0.5/2 = 0.45.
			var pt1 = _maps.Projection.Project(_maps.Center);
			pt1.X -= ViewportWidth / 2;

			// Before layout ActualWidth is 0; skipping the step avoids a division by zero and
			// leaves Y at the projected centre.
			if (ActualWidth != 0)
				pt1.Y -= ViewportWidth * (ActualHeight / ActualWidth) / 2;
			ViewportOrigin = pt1;
		}
		#endregion Helper methods

		void OnLoaded(object sender, RoutedEventArgs e)
		{
			if (_c1msi == null)
				CreateImage();
		}

		void OnUnloaded(object sender, RoutedEventArgs e)
		{
			Dispose();
		}

		void OnDefaultSizeChanged(object sender, SizeChangedEventArgs e)
		{
			OnCenterChanged();
		}

		void OnSizeChanged(object sender, SizeChangedEventArgs e)
		{
            OnZoomChanged();
		}

		#region Easy access to children

		Point ViewportOrigin { set { _c1msi.ViewportOrigin = value; } }
		double ViewportWidth { get { return _c1msi.ViewportWidth; } set { _c1msi.ViewportWidth = value; } }

		#endregion Easy access to children

		/// <summary>
		/// Leaves the ParentMaps reference in place, so after this the map's events reach the layer
		/// again only if ParentMaps is reassigned.
		/// </summary>
		public void Dispose()
		{
			var source = Source as C1MultiScaleTileSource;
            if (source != null)
                source.InitializeCompleted -= source_InitializeCompleted;
            if (_maps != null)
			{
				_maps.CenterChanged -= OnCenterChanged;
				_maps.ZoomChanged -= OnZoomChanged;
			}
			if (_c1msi != null)
				_c1msi.TilesLoadProgress -= OnTilesLoadProgress;
			SizeChanged -= OnDefaultSizeChanged;
			SizeChanged -= OnSizeChanged;
			CleanImages();
			// Before the template is applied there is no root panel to clear.
			if (_elementRoot != null)
				_elementRoot.Children.Clear();
		}

        /// <summary>
        /// Tiles fade in unless this is turned off.
        /// </summary>
        bool _fadeInTiles = true;
        #endregion Methods
    }
}
