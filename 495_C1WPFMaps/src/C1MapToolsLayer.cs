/*
 * Gives a parent C1Maps a pan pad, a zoom slider, and metric and imperial scale bars, all of them
 * optional template parts. Dragging on the pan part adds a per-frame CompositionTarget.Rendering
 * handler that moves the map centre toward the drag offset until the drag ends. Meanwhile a marker
 * follows the pointer, clamped to a circle. The zoom part is bound two-way to the map's
 * TargetZoom, MaxZoom and MinZoom. Zoom, centre and map-size changes recompute both scale bars.
 * Each bar measures the ground distance spanned by its min and max pixel widths, picks the
 * roundest number between them, and resizes itself to match.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Data;


namespace C1.WPF.Maps
{
    /// <summary>
    /// Represents the user interface tools for C1Maps.
    /// </summary>
    [TemplatePart(Name = PanElementName, Type = typeof(FrameworkElement))]
    [TemplatePart(Name = ZoomElementName, Type = typeof(RangeBase))]
	[TemplatePart(Name = MetersScaleElementName, Type = typeof(FrameworkElement))]
	[TemplatePart(Name = MetersLabelElementName, Type = typeof(TextBlock))]
    [TemplatePart(Name = MilesScaleElementName, Type = typeof(FrameworkElement))]
	[TemplatePart(Name = MilesLabelElementName, Type = typeof(TextBlock))]
    [TemplatePart(Name = PanMarkerElementName, Type = typeof(FrameworkElement))]
    public class C1MapToolsLayer : Control, IMapLayer, IDisposable
    {
        #region Fields
        /// <summary>
        /// Last pointer position relative to the pan part; UpdatePan reads it on every rendered
        /// frame.
        /// </summary>
        private Point _mousePos;
		/// <summary>
		/// Fraction of the pointer's offset from the pad centre that is applied per frame: an
		/// offset of 40 px targets a point 20 px from the map centre.
		/// </summary>
		private const double speed = .5;

        internal const string PanElementName = "Pan";
        internal const string ZoomElementName = "Zoom";
        internal const string MetersScaleElementName = "MetersScale";
        internal const string MetersLabelElementName = "MetersLabel";
        internal const string MilesScaleElementName = "MilesScale";
        internal const string MilesLabelElementName = "MilesLabel";
        internal const string PanMarkerElementName = "PanMarker";

        private C1Maps _maps;
        internal bool _isLoaded;
        internal FrameworkElement _elementPan;
        internal RangeBase _elementZoom;
        internal FrameworkElement _elementMetersScale;
        internal TextBlock _elementMetersLabel;
        internal FrameworkElement _elementMilesScale;
        internal TextBlock _elementMilesLabel;
        internal FrameworkElement _elementPanMarker;
        #endregion

        #region Construction
        /// <summary>
        /// Initializes a new instance of the <see cref="C1MapToolsLayer"/> class.
        /// </summary>
        public C1MapToolsLayer()
        {
            DefaultStyleKey = typeof(C1MapToolsLayer);
        }

        #endregion

        #region Parts

        /// <summary>
        /// Applies the control template.
        /// </summary>
        public override void OnApplyTemplate()
        {
            string errors = string.Empty;
            base.OnApplyTemplate();
            _isLoaded = true;
            // Every part is looked up as optional, so a template may omit any of them; whatever
            // VerifyTemplateChild reports still fails template application outside design mode.
            _elementPan = GetTemplateChild<FrameworkElement>(PanElementName, false, ref errors);
            if (_elementPan != null)
                InitializePanPart();
            _elementZoom = GetTemplateChild<RangeBase>(ZoomElementName, false, ref errors);
            if (_elementZoom != null)
                InitializeZoomPart();
            _elementMetersScale = GetTemplateChild<FrameworkElement>(MetersScaleElementName, false, ref errors);
            if (_elementMetersScale != null)
                InitializeMetersScalePart();
            _elementMetersLabel = GetTemplateChild<TextBlock>(MetersLabelElementName, false, ref errors);
            if (_elementMetersLabel != null)
                InitializeMetersLabelPart();
            _elementMilesScale = GetTemplateChild<FrameworkElement>(MilesScaleElementName, false, ref errors);
            if (_elementMilesScale != null)
                InitializeMilesScalePart();
            _elementMilesLabel = GetTemplateChild<TextBlock>(MilesLabelElementName, false, ref errors);
            if (_elementMilesLabel != null)
                InitializeMilesLabelPart();
            // Needs no setup; moveMarker checks it for null on each drag event.
            _elementPanMarker = GetTemplateChild<FrameworkElement>(PanMarkerElementName, false, ref errors);
            if (!string.IsNullOrEmpty(errors))
            {
                _isLoaded = false;
                if (Template == null)
                    return;
                if (!PlatformIndependent.IsInDesignMode(this))
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture,
                        "Template cannot be applied to C1MapToolsLayer.\nDetails: {0}", errors));
            }
        }

        T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
        {
            DependencyObject child = GetTemplateChild(childName);
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, child, required, ref errors);
            return child as T;
        }

        void InitializePanPart()
        {
            // Offset is measured from the pad centre and clamped to a radius of half the pad
            // width, using the width for both axes. Example: width 100, pointer (110, 50) gives x
            // = 60, y = 0, k = 60 > 50, so x becomes 50.
            Action moveMarker = () =>
            {
                if (_elementPanMarker != null)
                {
                    _elementPanMarker.Visibility = System.Windows.Visibility.Visible;
                    double x = _mousePos.X - _elementPan.ActualWidth / 2;
                    double y = _mousePos.Y - _elementPan.ActualWidth / 2;
                    var k = Math.Sqrt(x * x + y * y);
                    if (k > _elementPan.ActualWidth / 2)
                    {
                        x *= _elementPan.ActualWidth / 2 / k;
                        y *= _elementPan.ActualWidth / 2 / k;
                    }
                    _elementPanMarker.RenderTransform = new TranslateTransform() { X = x, Y = y };
                }
            };
            var dragHelper = new C1DragHelper(_elementPan, C1DragHelperMode.TranslateXY, 0, true, false, false, false);
            dragHelper.DragStarted += (s, e) =>
            {
                // Removing before adding keeps a single UpdatePan subscription even if DragStarted
                // fires twice without a DragCompleted.
                CompositionTarget.Rendering -= UpdatePan;
                _mousePos = e.GetPosition(_elementPan);
                CompositionTarget.Rendering += UpdatePan;
                moveMarker();
                e.Handled = true;
            };
            dragHelper.DragDelta += (s, e) =>
            {
                _mousePos = e.GetPosition(_elementPan);
                moveMarker();
            };
            dragHelper.DragCompleted += (s, e) =>
                {
                    // Stops per-frame panning and hides the marker.
                    CompositionTarget.Rendering -= UpdatePan;
                    if (_elementPanMarker != null)
                        _elementPanMarker.Visibility = System.Windows.Visibility.Collapsed;
              };
        }

        /// <summary>
        /// Panning continues while the pointer is held still, because every frame moves the centre
        /// again. Example: pad 100×100, pointer (90, 50) gives offset (40, 0), so each frame
        /// targets the map point (width/2 + 20, height/2).
        /// </summary>
        void UpdatePan(object sender, EventArgs e)
        {
            if (_maps != null)
                _maps.Center = _maps.ScreenToGeographic(new Point(_maps.ActualWidth / 2 + (_mousePos.X - _elementPan.ActualWidth / 2) * speed,
                    _maps.ActualHeight / 2 + (_mousePos.Y - _elementPan.ActualHeight / 2) * speed));
        }

        void InitializeMetersScalePart()
        {
			// If no map is set yet, the ParentMaps setter performs this update later.
			if (_maps != null)
				UpdateScale();
        }

		void InitializeMetersLabelPart()
		{
			if (_maps != null)
				UpdateScale();
		}

        void InitializeMilesScalePart()
        {
            if (_maps != null)
                UpdateScale();
        }

        void InitializeMilesLabelPart()
        {
            if (_maps != null)
                UpdateScale();
        }

        void InitializeZoomPart()
        {
            // The bindings need a map as their source; the ParentMaps setter calls this again when
            // a map is assigned.
            if (_elementZoom != null && _maps != null)
            {
                _elementZoom.SetBinding(RangeBase.ValueProperty, new Binding("TargetZoom")
				{
					Mode = BindingMode.TwoWay, Source = _maps,
				});
                _elementZoom.SetBinding(RangeBase.MaximumProperty,
                    new Binding("MaxZoom") { Mode = BindingMode.TwoWay, Source = _maps });
                _elementZoom.SetBinding(RangeBase.MinimumProperty,
                    new Binding("MinZoom") { Mode = BindingMode.TwoWay, Source = _maps });
            }
        }

        #endregion

		C1Maps IMapLayer.ParentMaps { get { return ParentMaps; } set { ParentMaps = value; } }
		internal C1Maps ParentMaps
		{
			get { return _maps; }
			set
			{
				if (_maps != null)
				{
					_maps.ZoomChanged -= OnZoomChanged;
					_maps.CenterChanged -= OnCenterChanged;
					_maps.SizeChanged -= OnSizeChanged;
					// Only the Value binding is cleared here; InitializeZoomPart below rebinds all
					// three properties to the new map.
					if (_elementZoom != null)
						_elementZoom.ClearValue(RangeBase.ValueProperty);
				}
				_maps = value;
				if (_maps != null)
				{
					_maps.ZoomChanged += OnZoomChanged;
					_maps.CenterChanged += OnCenterChanged;
					_maps.SizeChanged += OnSizeChanged;
                    InitializeZoomPart();
					UpdateScale();
				}
			}
		}

        void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            UpdateScale();
        }

		void OnCenterChanged(object sender, PropertyChangedEventArgs<Point> e)
		{
			UpdateScale();
		}

		void OnZoomChanged(object sender, PropertyChangedEventArgs<double> e)
		{
			UpdateScale();
		}

		void UpdateScale()
		{
			// Metric uses meters and 1000 m per km; imperial uses 3.2808399 feet per meter and
			// 5280 feet per mile.
			UpdateScale(_elementMetersScale, _elementMetersLabel, 1, 1000, "km", "m");
			UpdateScale(_elementMilesScale, _elementMilesLabel, 3.2808399, 5280, "mi", "ft");
		}

		/// <summary>
		/// Example, metric, MinWidth 50, MaxWidth 150: distances of 1234 and 3702 give Roundest
		/// 3000, which has 4 digits, more than 3, so the bar switches to km. 1.234 and 3.702 give
		/// 3, so the label reads "3 km". Then d = 1.766/2.468 ≈ 0.716 and the width is about
		/// 50·0.284 + 150·0.716 ≈ 121.6.
		/// </summary>
		void UpdateScale(FrameworkElement scale, TextBlock label, double meterToUnit, double largeToSmall, string largeUnit, string unit)
		{
			if (scale == null)
				return;

			// A NaN bound falls back to 0 or 500 pixels.
			var min = double.IsNaN(scale.MinWidth) ? 0 : scale.MinWidth;
			var max = double.IsNaN(scale.MaxWidth) ? 500 : scale.MaxWidth;
			var minDistance = GetDistance(min) * meterToUnit;
			var maxDistance = GetDistance(max) * meterToUnit;
			var rounded = Roundest((int)minDistance, (int)maxDistance);
			// The limit is the digit count of largeToSmall: 1000 gives 3, so up to 999 m; 5280
			// gives ceil(3.72) = 4, so up to 9999 ft.
			if (rounded.ToString(CultureInfo.CurrentCulture).Length <= Math.Ceiling(Math.Log10(largeToSmall)))
			{
				if (label != null)
					label.Text = rounded + " " + unit;
			}
			else
			{
				minDistance /= largeToSmall;
				maxDistance /= largeToSmall;
				rounded = Roundest((int)minDistance, (int)maxDistance);
				if (label != null)
					label.Text = rounded + " " + largeUnit;
			}
			// d is where the rounded value lies between the two distances; the width is
			// interpolated linearly between the pixel bounds and clamped at zero.
			var d = (rounded - minDistance) * 1.0 / (maxDistance - minDistance);
			scale.Width = Math.Max(min * (1.0 - d) + max * d, 0);
		}

		/// <summary>
		/// Ground distance from the map centre to the point `pixels` to the right of it on the same
		/// row; the callers' conversion factors treat it as meters.
		/// </summary>
		double GetDistance(double pixels)
		{
			return C1Maps.Distance(_maps.Center, _maps.ScreenToGeographic(new Point(_maps.ActualWidth / 2 + pixels, _maps.ActualHeight / 2)));
		}

		/// <summary>
		/// Keeps max's digits up to and including the first one that differs from min, then pads
		/// with zeros. Example: (1234, 1267) gives 1260, and (95, 1234) gives 1000 because the
		/// lengths differ. If the two are equal, max is returned.
		/// </summary>
		static int Roundest(int min, int max)
		{
			string smax = max.ToString(CultureInfo.InvariantCulture);
			string smin = min.ToString(CultureInfo.InvariantCulture);
			for (int i = 0; i < smax.Length; i++)
			{
				if (smax.Length > smin.Length || smax[i] != smin[i])
				{
					return int.Parse(smax.Substring(0, i + 1).PadRight(smax.Length, '0'), CultureInfo.InvariantCulture);

				}
			}
			return max;
		}

		/// <summary>
		/// Releases resources used by the layer.
		/// </summary>
		public void Dispose()
		{
		}

	}
}
