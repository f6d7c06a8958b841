namespace C1.Win.Map
{
	using System;
	using System.ComponentModel;
	using System.ComponentModel.Design.Serialization;
	using System.Drawing;
	using C1.Win.Map.Localization;
	using Interop = C1.Win.Interop;
	using Design = C1.Win.Map.Design;

	/// <summary>
	/// Defines the current map view (center and zoom).
	/// </summary>
	[DesignerSerializer(typeof(Design.MapViewportCodeDomSerializer), typeof(CodeDomSerializer))]
	public class MapViewport : MapVisualItem
	{
		#region Constants

		/// <summary>
		/// Size of the whole coordinate-limit area at zoom level 0, per the ZoomSize description.
		/// </summary>
		internal static readonly Size DefaultZoomSize = new Size(512, 512);

		private const double DefaultMinZoom = 0.0;
		/// <summary>
		/// Also the hard upper bound for both MinZoom and MaxZoom, so neither limit can ever exceed
		/// 20.
		/// </summary>
		private const double DefaultMaxZoom = 20.0;
		private const double DefaultZoom = 0.0;

		#endregion

		#region Fields

		private double _zoom = DefaultZoom;

		private double _minZoom = DefaultMinZoom;
		private double _maxZoom = DefaultMaxZoom;

		/// <summary>
		/// An empty point is treated as "no center set" and is not serialized.
		/// </summary>
		private Interop.Point _center = Interop.Point.Empty;
		private Size _zoomSize = DefaultZoomSize;

		private readonly C1Map _owner;
		private ViewportHelper _renderer;
		private readonly MapViewportLimits _limits = new MapViewportLimits();

		#endregion

		#region Constructors

		internal MapViewport(C1Map owner)
		{
			_owner = owner;
			// The limits object reports its changes through this viewport, so editing any limit
			// raises the viewport's notification.
			_limits.SetNotifier(this);
		}

        #endregion

        #region Properties

        internal C1Map Map
        {
            get
            {
                return _owner;
            }
        }

        internal ViewportHelper ViewportRenderer
		{
			get
			{
				if (_renderer == null)
				{
					_renderer = new ViewportHelper(_owner);
				}
				return _renderer;
			}
		}

        /// <summary>
        /// Gets or sets the center point of the C1Map.
        /// </summary>
        /// <remarks>
        /// The <see cref="Center"/> is the point at the center of the view port.
        /// </remarks>
        [C1Category("Appearance")]
        [C1Description("MapViewport.Center", "Gets or sets the center point of the C1Map.")]
        [NotifyParentProperty(true)]
        [TypeConverter(typeof(Design.PointConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Interop.Point Center
        {
            get
            {
                return _center;    
            }
            set
            {
                if (_center == value)
                    return;
                _center = value;
                NotifyChanges();
                // Unlike ZoomSize or the zoom limits, a center change also raises the owner's
                // view-changed event, after the viewport's own notification.
                _owner.ExecuteViewChanged();
            }
        }

        private bool ShouldSerializeCenter()
        {
            return !_center.IsEmpty;
        }

        private void ResetCenter()
        {
            Center = Interop.Point.Empty;
        }

        /// <summary>
        /// Gets or sets the size for the whole coordinate system limit bounds when zoom level is 0.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("MapViewport.ZoomSize", "Gets or sets the size for the whole coordinate system limit bounds when zoom level is 0.")]
        [NotifyParentProperty(true)]
        public Size ZoomSize
        {
            get
            {
                return _zoomSize;
            }
            set
            {
                if (_zoomSize == value)
                    return;
                // Both dimensions must be positive; a 0x512 or negative size throws, and the old
                // size stays in place.
                if (value.Width <= 0 || value.Height <= 0)
                {
                    throw new ArgumentException(Strings.ValidZoomSize);
                }

                _zoomSize = value;
                NotifyChanges();
            }
        }

        private bool ShouldSerializeZoomSize()
        {
            return _zoomSize != DefaultZoomSize;
        }

        private void ResetZoomSize()
        {
            ZoomSize = DefaultZoomSize;
        }

        /// <summary>
        /// Gets or sets the zoom level of the C1Map.
        /// </summary>
		/// <remarks>
		/// Zoom level determines the actual dimension of the entire map. If the zoom level is 0, the entire map will display in 1x1 grids at current rendering size. Zoom level increases by one, the actual map size doubles in width and height, the viewable portion of the map dimension will be 4 times bigger than the previous zoom level (two times in width, two times in height). <see cref="MinZoom"/> and <see cref="MaxZoom"/> can be used to control the bound of the zoom level.
        /// </remarks>
        [C1Category("Appearance")]
        [C1Description("MapViewport.Zoom", "Gets or sets the zoom level of the C1Map.")]
        [NotifyParentProperty(true)]
        [DefaultValue(DefaultZoom)]
        public double Zoom
        {
            get
            {
                return _zoom;
            }
            set
            {
                // Values that differ by less than double.Epsilon count as unchanged and are
                // ignored before the range check.
                if (Math.Abs(_zoom - value) < double.Epsilon)
                    return;
                // The value must lie within [MinZoom, MaxZoom]; with the defaults 0 and 20,
                // setting 21 throws and the current zoom is left as is.
                if (value < _minZoom || value > _maxZoom)
                {
                    throw new ArgumentOutOfRangeException("value", string.Format(Strings.ValidZoomRange, _minZoom, _maxZoom));
                }
                _zoom = value;
                NotifyChanges();
                _owner.ExecuteViewportZoomChanged();
            }
        }

        /// <summary>
        /// Gets or sets the limit maximum zoom level.
        /// </summary>
		/// <remarks>
		/// The <see cref="MaxZoom"/> property value must be greater or equal than <see cref="MinZoom"/> property value.
		/// </remarks>
        [C1Category("Behavior")]
        [C1Description("MapViewport.MaxZoom", "Gets or sets the limit maximum zoom level.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        [DefaultValue(DefaultMaxZoom)]
        public double MaxZoom
        {
            get
            {
                return _maxZoom;
            }
            set
            {
                if (_maxZoom == value)
                    return;
                // First checked against the fixed range [0, 20], then against the current MinZoom.
                if (value < 0.0 || value > DefaultMaxZoom)
                {
                    throw new ArgumentOutOfRangeException("value", string.Format(Strings.ValidZoomRange, 0.0, DefaultMaxZoom));
                }
                if (value < _minZoom)
                {
                    throw new ArgumentOutOfRangeException("value", Strings.MaxZoomSmallerThanMinZoom);
                }
                _maxZoom = value;

                // Shrinking MaxZoom below the current zoom clamps the zoom field directly, so no
                // zoom-changed event is raised for that clamp. For example, zoom 15 with MaxZoom
                // set to 10 leaves zoom at 10.
                if (_zoom > _maxZoom)
                    _zoom = _maxZoom;

                NotifyChanges();
            }
        }

        /// <summary>
        /// Gets or sets the limit minimum zoom level.
        /// </summary>
		/// <remarks>
		/// The <see cref="MinZoom"/> property value must be smaller or equal than <see cref="MaxZoom"/> property value.
		/// </remarks>
        [C1Category("Behavior")]
        [C1Description("MapViewport.MinZoom", "Gets or sets the limit minimum zoom level.")]
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.All)]
        [DefaultValue(DefaultMinZoom)]
        public double MinZoom
        {
            get
            {
                return _minZoom;
            }
            set
            {
                if (_minZoom == value)
                    return;
                if (value < 0.0 || value > DefaultMaxZoom)
                {
                    throw new ArgumentOutOfRangeException("value", string.Format(Strings.ValidZoomRange, 0.0, DefaultMaxZoom));
                }
                if (value > _maxZoom)
                {
                    throw new ArgumentOutOfRangeException("value", Strings.MinZoomGreaterThanMaxZoom);
                }
                _minZoom = value;

                // Mirrors the MaxZoom clamp: raising MinZoom above the current zoom pulls the zoom
                // up without raising the zoom-changed event.
                if (_zoom < _minZoom)
                    _zoom = _minZoom;

                NotifyChanges();
            }
        }

        /// <summary>
        /// Gets the viewport limit bounds.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("MapViewport.Limits", "Gets the viewport limit bounds.")]
        [NotifyParentProperty(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public MapViewportLimits Limits
        {
            get
            {
                return _limits;
            }
        }

        private bool ShouldSerializeLimits()
        {
            return _limits.HasLimits();
        }

        private void ResetLimits()
        {
            // ClearLimits raises no notification of its own, so the viewport notifies here on its
            // behalf.
            _limits.ClearLimits();
            NotifyChanges();
        }

        #endregion

        #region Methods

		/// <summary>
		/// Sets zoom and center in a single call without checking MinZoom and MaxZoom, and without
		/// calling NotifyChanges. Each changed part raises only its owner event, zoom first.
		/// Returns true if either part changed.
		/// </summary>
		internal bool UpdateView(double zoom, Interop.Point center)
        {
            bool hasChanges = false;

			if (Math.Abs(_zoom - zoom) > double.Epsilon)
            {
                hasChanges = true;
				_zoom = zoom;
				_owner.ExecuteViewportZoomChanged();
			}

			// The center counts as changed if either coordinate moved by more than double.Epsilon.
			if (Math.Abs(_center.X - center.X) > double.Epsilon || Math.Abs(_center.Y - center.Y) > double.Epsilon)
            {
                hasChanges = true;
				_center = center;
				_owner.ExecuteViewChanged();
			}

            return hasChanges;
        }

		internal override bool HasNonDefaultValues()
        {
			return base.HasNonDefaultValues() || ShouldSerializeCenter() || _minZoom != DefaultMinZoom || _maxZoom != DefaultMaxZoom || _zoom != DefaultZoom || ShouldSerializeZoomSize() || ShouldSerializeLimits();
        }

		/// <summary>
		/// Limits are reset before the zoom fields are cleared so that MaxZoom never sits below
		/// MinZoom. The zoom fields are written directly, so only the center, size and limit resets
		/// can raise notifications.
		/// </summary>
		internal override void ResetAll()
        {
			base.ResetAll();
            _minZoom = DefaultMinZoom;
            _maxZoom = DefaultMaxZoom;
            _zoom = DefaultZoom;
            ResetCenter();
            ResetZoomSize();
            ResetLimits();
        }

        #endregion
    }
}
