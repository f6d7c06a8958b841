using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Media;

namespace C1.WPF.Gauge
{
    /// <summary>
    /// Represents a <see cref="C1RadialGauge"/> gauge decorator, which is structure 
    /// used to associate arbitrary XAML with gauge positional values. Gauge decorators
    /// enrich the gauge's appearance with the UI elements.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Always)]
    public abstract class C1GaugeDecorator : DependencyObject
    {
        #region dependency properties

        /// <summary>
        /// Identifies the <see cref="From"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty FromProperty =
            DependencyProperty.Register("From", typeof(double), typeof(C1GaugeDecorator),
            new PropertyMetadata(double.NaN, OnFromPropertyChanged));

        /// <summary>
        /// Gets or sets the From property for the decorator.
        /// </summary>
        public double From
        {
            get { return (double)GetValue(FromProperty); }
            set { SetValue(FromProperty, value); }
        }

        private static void OnFromPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var decorator = d as C1GaugeDecorator;
            var oldValue = (double)e.OldValue;
            decorator.OnFromChanged(oldValue);
        }

        /// <summary>
        /// Identifies the <see cref="To"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ToProperty =
            DependencyProperty.Register("To", typeof(double), typeof(C1GaugeDecorator),
            new PropertyMetadata(double.NaN, OnToPropertyChanged));

        /// <summary>
        /// Gets or sets the To property for the decorator. 
        /// </summary>
        public double To
        {
            get { return (double)GetValue(ToProperty); }
            set { SetValue(ToProperty, value); }
        }

        private static void OnToPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var decorator = d as C1GaugeDecorator;
            var oldValue = (double)e.OldValue;
            decorator.OnToChanged(oldValue);
        }

        /// <summary>
        /// Identifies the <see cref="Opacity"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty OpacityProperty =
            DependencyProperty.Register("Opacity", typeof(double), typeof(C1GaugeDecorator),
            new PropertyMetadata(1.0, OnOpacityPropertyChanged));

        /// <summary>
        /// Gets or sets the decorator opacity.
        /// </summary>
        public double Opacity
        {
            get { return (double)GetValue(OpacityProperty); }
            set { SetValue(OpacityProperty, value); }
        }

        private static void OnOpacityPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var decorator = d as C1GaugeDecorator;
            var oldValue = (double)e.OldValue;
            decorator.OnOpacityChanged(oldValue);
        }

        /// <summary>
        /// Identifies the <see cref="OpacityMask"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty OpacityMaskProperty =
            DependencyProperty.Register("OpacityMask", typeof(Brush), typeof(C1GaugeDecorator),
            new PropertyMetadata(OnOpacityMaskPropertyChanged));

        /// <summary>
        /// Gets or sets the decorator opacity mask.
        /// </summary>
        public Brush OpacityMask
        {
            get { return (Brush)GetValue(OpacityMaskProperty); }
            set { SetValue(OpacityMaskProperty, value); }
        }

        private static void OnOpacityMaskPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var decorator = d as C1GaugeDecorator;
            var oldValue = (Brush)e.OldValue;
            decorator.OnOpacityMaskChanged(oldValue);
        }

        /// <summary>
        /// Identifies the <see cref="Visibility"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty VisibilityProperty =
            DependencyProperty.Register("Visibility", typeof(Visibility), typeof(C1GaugeDecorator),
            new PropertyMetadata(Visibility.Visible, OnVisibilityPropertyChanged));

        /// <summary>
        /// Gets or sets a value indicating whether the decorator is visible.
        /// </summary>
        public Visibility Visibility
        {
            get { return (Visibility)GetValue(VisibilityProperty); }
            set { SetValue(VisibilityProperty, value); }
        }

        private static void OnVisibilityPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var decorator = d as C1GaugeDecorator;
            var oldValue = (Visibility)e.OldValue;
            decorator.OnVisibilityChanged(oldValue);
        }

        /// <summary>
        /// Identifies the <see cref="Location"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty LocationProperty =
            DependencyProperty.Register("Location", typeof(double), typeof(C1GaugeDecorator),
            new PropertyMetadata(double.NaN, OnLocationPropertyChanged));

        /// <summary>
        /// Gets or sets the decorator location.
        /// </summary>
        public double Location
        {
            get { return (double)GetValue(LocationProperty); }
            set { SetValue(LocationProperty, value); }
        }

        private static void OnLocationPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var decorator = d as C1GaugeDecorator;
            var oldValue = (double)e.OldValue;
            decorator.OnLocationChanged(oldValue);
        }

        #endregion

        #region fields

        private GaugeDrawingContext _context;
        /// <summary>
        /// Presenters are keyed by gauge value, so each repeated value keeps one visual that can be
        /// reused; an equal double key maps to the same presenter.
        /// </summary>
        private Dictionary<double, ContentPresenter> _cache = new Dictionary<double, ContentPresenter>();
        private Canvas _canvas;

        #endregion

        #region methods

        private void OnToChanged(double oldValue)
        {
            this.UpdateLayout(UpdateLayoutReason.DefinitionChanged);
        }

        private void OnFromChanged(double oldValue)
        {
            this.UpdateLayout(UpdateLayoutReason.DefinitionChanged);
        }

        private void OnVisibilityChanged(Visibility oldValue)
        {
            this.UpdateLayout(UpdateLayoutReason.DefinitionChanged);
        }

        private void OnOpacityMaskChanged(Brush oldValue)
        {
            this.UpdateLayout(UpdateLayoutReason.AppearanceChanged);
        }

        private void OnOpacityChanged(double oldValue)
        {
            this.UpdateLayout(UpdateLayoutReason.AppearanceChanged);
        }

        private void OnLocationChanged(double oldValue)
        {
            this.UpdateLayout(UpdateLayoutReason.DefinitionChanged);
        }

        #endregion

        #region properties

        /// <summary>
        /// Gets or sets the value from which to start the decorator.
        /// </summary>
        protected double CalculatedFrom { get; set; }

        /// <summary>
        /// Gets or sets the value at which to end the decorator.
        /// </summary>
        protected double CalculatedTo { get; set; }

        /// <summary>
        /// Gets or sets the decorator location.
        /// </summary>
        protected double CalculatedLocation { get; set; }

        internal bool IsResetting { get; set; }

        internal bool IsInternalSetting { get; set; }

        /// <summary>
        /// Gets or sets whether the decorator uses repeater concept.
        /// </summary>
        /// <remarks>
        /// The repeater manages visual tree to increase performance.
        /// </remarks>
        protected bool IsRepeater { get; set; }

        internal GaugeDrawingContext Context
        {
            get
            {
                return _context;
            }
            set
            {
                // The field is set before OnContextChanged runs, so the override sees the new
                // Context, while the old one is passed in for unhooking.
                var oldValue = _context;
                _context = value;
                OnContextChanged(oldValue);

                // The old context's presenters are removed only after OnContextChanged has run.
                // The cache is not cleared here, so the same presenters may be reused later.
                if (oldValue != null)
                    foreach (var presenter in _cache.Values)
                        oldValue.RemoveElement(presenter);
            }
        }

        #endregion

        #region protected virtual methods

        /// <summary>
        /// Performs action when the decorator context is changed.
        /// </summary>
        /// <param name="oldValue">The old value of the decorator context.</param>
        protected virtual void OnContextChanged(GaugeDrawingContext oldValue)
        {
            if (oldValue != null)
            {
                // Unhook from the old context, or a detached decorator would keep reacting to
                // layout changes on that gauge.
                oldValue.LayoutChanged -= new EventHandler<GaugeLayoutChangedEventArgs>(gauge_LayoutChanged);

                // Repeater managers are kept per context, keyed by decorator type, so removal must
                // go to the manager of the old context.
                if (IsRepeater)
                    GetRepeaterManager(oldValue).RemoveDecorator(oldValue, this);
            }
            if (Context != null)
            {
                // Layout runs before the handler is attached; this initial pass is not flagged as
                // resetting.
                this.UpdateLayout(UpdateLayoutReason.DefinitionChanged);
                Context.LayoutChanged += new EventHandler<GaugeLayoutChangedEventArgs>(gauge_LayoutChanged);
            }
        }

        void gauge_LayoutChanged(object sender, GaugeLayoutChangedEventArgs e)
        {
            // IsResetting marks layout passes caused by the gauge's own layout change, so
            // overrides can tell them apart from property edits; it is cleared afterward.
            this.IsResetting = true;
            this.UpdateLayout(UpdateLayoutReason.DefinitionChanged);
            this.IsResetting = false;
        }


        /// <summary>
        /// Performs action when the decorator layout is changed.
        /// </summary>
        /// <param name="reason">The reason why the layout is changed.</param>
        protected internal virtual void UpdateLayout(UpdateLayoutReason reason)
        {
            // A decorator without a context has no gauge range to work from, so property changes
            // are ignored until it is added to a gauge.
            if (Context == null)
                return;

            UpdateCalculatedValues();

            if (IsRepeater)
            {
                GetRepeaterManager(this.Context).OnDecoratorChanged(this.Context, this, reason);
            }
        }

        /// <summary>
        /// Updates calculated values with respect to normalized values.
        /// </summary>
        protected virtual void UpdateCalculatedValues()
        {
            // NaN is the default for From, To and Location and means "not set": From falls back to
            // gauge Minimum, To to Maximum.
            CalculatedFrom = From;

            if (double.IsNaN(CalculatedFrom))
                CalculatedFrom = Context.Gauge.Minimum;

            CalculatedTo = To;

            if (double.IsNaN(CalculatedTo))
                CalculatedTo = Context.Gauge.Maximum;

            CalculatedLocation = Location;

            // A location outside the gauge's logical bounds, or NaN, is replaced by the gauge
            // default rather than clamped.
            if (!IsSafeLocation(this.CalculatedLocation)) CalculatedLocation = Context.Gauge.DefaultDecoratorLocation;
        }

        /// <summary>
        /// Tests if given value can be used as normal location.
        /// </summary>
        /// <param name="location">The location.</param>
        /// <returns>True if the location is safe; otherwise, False.</returns>
        protected bool IsSafeLocation(double location)
        {
            // NaN is tested first because every comparison with NaN is false, and it must be
            // reported as unsafe.
            if (double.IsNaN(location)) return false;

            return location >= Context.Gauge.LogicalBounds.MinLocation &&
                location <= Context.Gauge.LogicalBounds.MaxLocation;
        }

        /// <summary>
        /// Gets safe location which is greater or equals to gauge minimum location 
        /// and less or equals to gauge maximum location.
        /// </summary>
        /// <param name="location">The current location.</param>
        /// <returns>Safe location</returns>
        protected double ToSafeLocation(double location)
        {
            var bounds = Context.Gauge.LogicalBounds;
            // Clamps into [MinLocation, MaxLocation]; for example, with bounds 0 to 1, the value
            // 1.4 gives 1 and -0.2 gives 0. NaN is not handled here.
            return Math.Max(bounds.MinLocation, Math.Min(location, Context.Gauge.LogicalBounds.MaxLocation));
        }

        private DecoratorRepeaterManager GetRepeaterManager(GaugeDrawingContext context)
        {
            // The full type name is the key, so all decorators of one type on the same context
            // share one repeater manager.
            string key = this.GetType().FullName;
            DecoratorRepeaterManager manager;
            if (!context.ContainsCustomData(key))
            {
                manager = new DecoratorRepeaterManager();
                context.AddCustomData<DecoratorRepeaterManager>(key, manager);
            }
            else
            {
                manager = context.GetCustomData<DecoratorRepeaterManager>(key);
            }
            return manager;
        }

        /// <summary>
        /// Gets decorator values which should be repeated.
        /// </summary>
        protected internal virtual IList<double> RepeaterValues
        {
            // The base returns a new empty list each time, so a decorator that does not override
            // this has nothing to repeat.
            get { return new List<double>(); }
        }

        /// <summary>
        /// Gets the dependency properties that take effect on visual appearance when changed.
        /// </summary>
        protected internal virtual List<DependencyProperty> DependencyProperties
        {
            get
            {
                return new List<DependencyProperty>(){
                FromProperty,
                LocationProperty,
                OpacityMaskProperty, 
                OpacityProperty,
                ToProperty,
                VisibilityProperty
            };
            }
        }

        /// <summary>
        /// Gets a value indicating whether the given value can be drawn.
        /// </summary>
        /// <remarks>
        /// This method is useful for decorators using repeater concept.
        /// </remarks>
        /// <param name="value">The value.</param>
        /// <returns>True if the decorator can draw visual at specified value, otherwise False.</returns>
        protected internal virtual bool IsVisible(double value)
        {
            // The base ignores the value; only the Visibility setting decides.
            return Visibility.ToBool();
        }

        /// <summary>
        /// Shows the decorator visual at specified value.
        /// </summary>
        /// <param name="context">Current gauge context.</param>
        /// <param name="value">Visual will be drawn at the value.</param>
        protected internal virtual void ShowVisual(GaugeDrawingContext context, double value) { }

        /// <summary>
        /// Hides the decorator visual at specified value.
        /// </summary>
        /// <param name="context">Current gauge context.</param>
        /// <param name="value">Visual will be hidden at the value.</param>
        protected internal virtual void HideVisual(GaugeDrawingContext context, double value)
        {
            // Hiding a value that has no presenter does nothing.
            if (_cache.ContainsKey(value))
            {
                context.RemoveElement(_cache[value]);
                _cache.Remove(value);
            }
        }

        /// <summary>
        /// Gets content presenter object
        /// </summary>
        /// <param name="context">The current gauge context.</param>
        /// <param name="value">The value</param>
        /// <returns></returns>
        protected ContentPresenter GetPresenter(GaugeDrawingContext context, double value)
        {
            ContentPresenter presenter;

            if (!_cache.ContainsKey(value))
            {
                presenter = new ContentPresenter();
                presenter.RenderTransform = new TransformGroup();
                // IsInternalSetting is raised only while the presenter is tagged and added, so
                // code reacting to these changes can tell them from user edits.
                IsInternalSetting = true;
                presenter.Tag = this;
                context.AddElement(presenter);
                IsInternalSetting = false;
                _cache.Add(value, presenter);
            }
            else
            {
                presenter = _cache[value];
                // In design mode the cached transform is cloned, so a reused presenter gets a
                // transform it can change.
                if (System.ComponentModel.DesignerProperties.GetIsInDesignMode(this))
                    presenter.RenderTransform = presenter.RenderTransform.Clone();
            }
            return presenter;
        }

        internal Canvas Canvas
        {
            get
            {
                // The canvas is created lazily, on first access.
                if (this._canvas == null)
                {
                    this._canvas = new Canvas();
                }
                return this._canvas;
            }
        }
        #endregion
    }
}
