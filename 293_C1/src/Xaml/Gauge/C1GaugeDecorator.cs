using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Windows.Foundation;
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Automation.Peers;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;
using Windows.UI.Xaml.Shapes;
namespace C1.Xaml.Gauge
{
    /// <summary>
    /// Defines a base class for <see cref="C1LinearGauge"/> and <see cref="C1RadialGauge"/> decorator classes.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Always)]
    public abstract class C1GaugeDecorator : DependencyObject
    {
        private GaugeDrawingContext _context;
        private Canvas _canvas;
        /// <summary>
        /// Presenters are keyed by the exact repeater value, so values that differ only by rounding
        /// get separate presenters.
        /// </summary>
        private Dictionary<double, ContentPresenter> _cache = new Dictionary<double, ContentPresenter>();
        #region   Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="C1GaugeDecorator"/> class.
        /// </summary>
        protected C1GaugeDecorator()
        { }
        #endregion Constructors

        #region   Properties
        /// <summary>
        /// Gets or sets the actual from value for the decorator.
        /// </summary>
        protected double CalculatedFrom { get; set; }
        /// <summary>
        /// Gets or sets the actual to value for the decorator.
        /// </summary>
        protected double CalculatedTo { get; set; }
        /// <summary>
        /// Gets or sets the actual location value for the decorator.
        /// </summary>
        protected double CalculatedLocation { get; set; }
        internal bool IsResetting { get; set; }
        internal bool IsInternalSetting { get; set; }
        internal GaugeDrawingContext Context
        {
            get
            {
                return _context;
            }
            set
            {
                // The field is assigned before OnContextChanged runs, so overrides see the new
                // context through Context and the old one only through the argument.
                GaugeDrawingContext oldValue = _context;
                _context = value;
                // Cached presenters are removed from the old context's surface and the cache is
                // cleared, so GetPresenter creates new instances on the new context.
                if (oldValue != null)
                {
                    // This runs before OnContextChanged, so the new context's first layout pass
                    // starts with an empty cache.
                    foreach (ContentPresenter contentPresenter in _cache.Values)
                    {
                        oldValue.RemoveElement(contentPresenter);
                    }
                    _cache.Clear();
                }
                this.OnContextChanged(oldValue);
            }
        }
        /// <summary>
        /// Gets or sets the value indicating whether this decorator is a repeater.
        /// </summary>
        protected bool IsRepeater { get; set; }
        #endregion Properties

        #region   Event handlers
        private void OnToChanged(double oldValue)
        {
            UpdateLayout(UpdateLayoutReason.DefinitionChanged);
        }

        private void OnFromChanged(double oldValue)
        {
            UpdateLayout(UpdateLayoutReason.DefinitionChanged);
        }

        private void OnVisibilityChanged(Windows.UI.Xaml.Visibility oldValue)
        {
            UpdateLayout(UpdateLayoutReason.DefinitionChanged);
        }

        private void OnOpacityMaskChanged(Brush oldValue)
        {
            UpdateLayout(UpdateLayoutReason.AppearanceChanged);
        }

        private void OnOpacityChanged(double oldValue)
        {
            UpdateLayout(UpdateLayoutReason.AppearanceChanged);
        }

        private void OnLocationChanged(double oldValue)
        {
            UpdateLayout(UpdateLayoutReason.DefinitionChanged);
        }
        #endregion

        #region   Overrides
        /// <summary>
        /// Called when the <see cref="Context"/> property has been changed.
        /// </summary>
        /// <param name="oldValue">
        /// An old value.
        /// </param>
        protected virtual void OnContextChanged(GaugeDrawingContext oldValue)
        {
            if (oldValue != null)
            {
                // Unsubscribing matters because the old context would otherwise keep calling this
                // decorator and hold it alive.
                oldValue.LayoutChanged -= new EventHandler<GaugeLayoutChangedEventArgs>(this.gauge_LayoutChanged);
                if (IsRepeater)
                {
                    // Use the old context's manager, because Context already refers to the new
                    // one.
                    this.GetRepeaterManager(oldValue).RemoveDecorator(oldValue, this);
                }
            }
            if (Context != null)
            {
                // The first layout pass runs before subscribing, so it is never counted as a
                // LayoutChanged notification and never runs with IsResetting set.
                UpdateLayout(UpdateLayoutReason.DefinitionChanged);
                Context.LayoutChanged += new EventHandler<GaugeLayoutChangedEventArgs>(this.gauge_LayoutChanged);
            }
        }
        private void gauge_LayoutChanged(object sender, GaugeLayoutChangedEventArgs e)
        {
            // IsResetting tells overrides that this pass comes from a gauge layout change and not
            // from a property change. If UpdateLayout throws, the flag stays true.
            IsResetting = true;
            UpdateLayout(UpdateLayoutReason.DefinitionChanged);
            IsResetting = false;
        }
        #endregion

        #region   Protected and internal methods

        /// <summary>
        /// Updates the <see cref="CalculatedFrom"/>, <see cref="CalculatedTo"/>,
        /// <see cref="CalculatedLocation"/> values.
        /// </summary>
        protected internal virtual void UpdateLayout(UpdateLayoutReason reason)
        {
            // This is set while GetPresenter adds an element to the context. Any layout request
            // raised by that addition is dropped here, so presenter creation cannot re-enter
            // layout.
            if (IsInternalSetting)
            {
                return;
            }
            // Property changes that arrive before the decorator is attached to a gauge are
            // ignored. The values are calculated once a context is assigned.
            if (Context == null)
            {
                return;
            }
            // Calculated values must be current before the repeater manager is told, because it
            // reads them when redrawing.
            UpdateCalculatedValues();
            if (IsRepeater)
            {
                GetRepeaterManager(Context).OnDecoratorChanged(Context, this, reason);
            }
        }

        /// <summary>
        /// Updates the <see cref="CalculatedFrom"/>,
        /// <see cref="CalculatedTo"/> and <see cref="CalculatedLocation"/> values.
        /// </summary>
        protected virtual void UpdateCalculatedValues()
        {
            // NaN means unset. For example, with From and To unset on a gauge from 0 to 100,
            // CalculatedFrom is 0 and CalculatedTo is 100. No check keeps From at or below To.
            CalculatedFrom = this.From;
            if (double.IsNaN(CalculatedFrom))
            {
                CalculatedFrom = Context.Gauge.Minimum;
            }
            CalculatedTo = this.To;
            if (double.IsNaN(CalculatedTo))
            {
                CalculatedTo = Context.Gauge.Maximum;
            }
            CalculatedLocation = this.Location;
            // A Location that is NaN or outside the gauge's logical bounds is replaced, not
            // clamped. For example, with bounds 0..1, a Location of 1.2 becomes the gauge default,
            // not 1.
            if (!IsSafeLocation(CalculatedLocation))
            {
                CalculatedLocation = Context.Gauge.DefaultDecoratorLocation;
            }
        }

        /// <summary>
        /// Checks whether the location is in valid range.
        /// </summary>
        /// <param name="location">The location value to check.</param>
        /// <returns>True if location is in range, false otherwise.</returns>
        protected bool IsSafeLocation(double location)
        {
            // Both bounds are inclusive, so MinLocation and MaxLocation themselves count as valid.
            return !double.IsNaN(location) && (location >= Context.Gauge.LogicalBounds.MinLocation
                &&
                location <= Context.Gauge.LogicalBounds.MaxLocation);
        }

        /// <summary>
        /// Makes the location safe.
        /// </summary>
        /// <param name="location">Location to make safe.</param>
        /// <returns>The Location value.</returns>
        protected double ToSafeLocation(double location)
        {
            // This clamps to the bounds. For example, with bounds 0..1, 1.3 gives 1 and -0.2 gives
            // 0. A NaN input stays NaN, because Math.Min and Math.Max both return NaN when an
            // argument is NaN.
            return Math.Max(Context.Gauge.LogicalBounds.MinLocation, Math.Min(location, Context.Gauge.LogicalBounds.MaxLocation));
        }

        private DecoratorRepeaterManager GetRepeaterManager(GaugeDrawingContext context)
        {
            // The key is the runtime type, so all decorators of the same concrete type on one
            // context share a single manager. Decorators of different subclasses get separate
            // managers.
            String key = this.GetType().FullName;
            DecoratorRepeaterManager result;
            // The manager is created the first time it is needed and then stored on the context,
            // so it lives as long as the context's custom data does.
            if (!context.ContainsCustomData(key))
            {
                result = new DecoratorRepeaterManager();
                context.AddCustomData<DecoratorRepeaterManager>(key, result);
            }
            else
            {
                result = context.GetCustomData<DecoratorRepeaterManager>(key);
            }
            return result;
        }

        /// <summary>
        /// Gets the repeater values.
        /// </summary>
        protected internal virtual IList<double> RepeaterValues
        {
            get
            {
                // A new empty list is returned on each call, so the base class has no values to
                // repeat. Changing the returned list has no effect.
                return new List<double>();
            }
        }

        /// <summary>
        /// Checks whether the repeater value is visible.
        /// </summary>
        /// <param name="value">Value to check.</param>
        /// <returns>True if visible, false otherwise.</returns>
        protected internal virtual bool IsVisible(double value)
        {
            // The base ignores the value, so every repeated value is visible or hidden together
            // according to Visibility.
            return this.Visibility.ToBool();
        }
        /// <summary>
        /// Shows the visual representation of this Gauge.
        /// </summary>
        /// <param name="context">The drawing context.</param>
        protected internal virtual void ShowVisual(GaugeDrawingContext context, double value)
        { }

        /// <summary>
        /// Hides the visual representation of this Gauge.
        /// </summary>
        /// <param name="context">The drawing context.</param>
        protected internal virtual void HideVisual(GaugeDrawingContext context, double value)
        {
            // Hiding a value that has no presenter does nothing.
            if (this._cache.ContainsKey(value))
            {
                context.RemoveElement(_cache[value]);
                _cache.Remove(value);
            }
        }
        /// <summary>
        /// Obtains visual representation for this Gauge.
        /// </summary>
        /// <param name="context">The drawing context.</param>
        protected ContentPresenter GetPresenter(GaugeDrawingContext context, double value)
        {
            ContentPresenter element;
            if (!_cache.ContainsKey(value))
            {
                element = new ContentPresenter();
                // The transform group is not shared between presenters, so transforms added for
                // one value do not move the others.
                element.RenderTransform = new TransformGroup(); //each presenter has its own transform group!
                IsInternalSetting = true;
                // Tag links the visual element back to the decorator that owns it.
                element.Tag = this;
                // Adding the element can raise a layout request. IsInternalSetting suppresses it,
                // and it is not reset if AddElement throws.
                context.AddElement(element);
                IsInternalSetting = false;
                _cache.Add(value, element);
            }
            else
            {
                element = _cache[value];
            }
            return element;
        }

        /// <summary>
        /// Obtains a <see cref="Canvas"/> drawing context.
        /// </summary>
        internal Canvas Canvas
        {
            get
            {
                // The canvas is created the first time it is read and then reused.
                if (this._canvas == null)
                {
                    this._canvas = new Canvas();
                }
                return this._canvas;
            }
        }
        #endregion

        #region   Dependency properties
        /// <summary>
        /// Identifies the <see cref="From"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty FromProperty =
            DependencyProperty.Register("From", typeof(Double), typeof(C1GaugeDecorator),
            new PropertyMetadata(Double.NaN, OnFromPropertyChanged)
            );
        /// <summary>
        /// Obtains the decorator's range start value.
        /// </summary>

        public double From
        {
            get { return (double)GetValue(FromProperty); }
            set { SetValue(FromProperty, value); }
        }
        #region FromProperty property changed handler.
        private static void OnFromPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var sender = d as C1GaugeDecorator;
            var args = (double)e.OldValue;
            sender.OnFromChanged(args);
        }
        #endregion

        /// <summary>
        /// Identifies the <see cref="To"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ToProperty =
            DependencyProperty.Register("To", typeof(Double), typeof(C1GaugeDecorator),
            new PropertyMetadata(Double.NaN, OnToPropertyChanged)
            );
        /// <summary>
        /// Obtains the decorator's range end value.
        /// </summary>
        public double To
        {
            get { return (double)GetValue(ToProperty); }
            set { SetValue(ToProperty, value); }
        }
        #region ToProperty property changed handler.
        private static void OnToPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var sender = d as C1GaugeDecorator;
            var args = (double)e.OldValue;
            sender.OnToChanged(args);
        }
        #endregion

        /// <summary>
        /// Identifies the <see cref="Opacity"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty OpacityProperty =
            DependencyProperty.Register("Opacity", typeof(Double), typeof(C1GaugeDecorator),
            new PropertyMetadata(1.0, OnOpacityPropertyChanged)
            );
        /// <summary>
        /// Obtains the decorator opacity.
        /// </summary>
        public double Opacity
        {
            get { return (double)GetValue(OpacityProperty); }
            set { SetValue(OpacityProperty, value); }
        }
        #region OpacityProperty property changed handler.
        private static void OnOpacityPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var sender = d as C1GaugeDecorator;
            var args = (double)e.OldValue;
            sender.OnOpacityChanged(args);
        }
        #endregion

        /// <summary>
        /// Identifies the <see cref="OpacityMask"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty OpacityMaskProperty =
            DependencyProperty.Register("OpacityMask", typeof(Brush), typeof(C1GaugeDecorator),
            new PropertyMetadata(default(Brush), OnOpacityMaskPropertyChanged)
            );
        /// <summary>
        /// Gets or sets a brush that applies transparency masking to the rendered decorator.
        /// </summary>
        public Brush OpacityMask
        {
            get { return (Brush)GetValue(OpacityMaskProperty); }
            set { SetValue(OpacityMaskProperty, value); }
        }
        #region OpacityMaskProperty property changed handler.
        private static void OnOpacityMaskPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var sender = d as C1GaugeDecorator;
            var args = (Brush)e.OldValue;
            sender.OnOpacityMaskChanged(args);
        }
        #endregion

        /// <summary>
        /// Identifies the <see cref="Visibility"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty VisibilityProperty =
            DependencyProperty.Register("Visibility", typeof(Visibility), typeof(C1GaugeDecorator),
            new PropertyMetadata(default(Visibility), OnVisibilityPropertyChanged)
            );
        /// <summary>
        /// Defines whether to display the decorator.
        /// </summary>
        public Visibility Visibility
        {
            get { return (Visibility)GetValue(VisibilityProperty); }
            set { SetValue(VisibilityProperty, value); }
        }
        #region VisibilityProperty property changed handler.
        private static void OnVisibilityPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var sender = d as C1GaugeDecorator;
            var args = (Visibility)e.OldValue;
            sender.OnVisibilityChanged(args);
        }
        #endregion

        /// <summary>
        /// Identifies the <see cref="Location"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty LocationProperty =
            DependencyProperty.Register("Location", typeof(Double), typeof(C1GaugeDecorator),
            new PropertyMetadata(Double.NaN, OnLocationPropertyChanged)
            );
        /// <summary>
        /// Gets or sets the decorator's relative location.
        /// </summary>
        public double Location
        {
            get { return (double)GetValue(LocationProperty); }
            set { SetValue(LocationProperty, value); }
        }
        #region LocationProperty property changed handler.
        private static void OnLocationPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var sender = d as C1GaugeDecorator;
            var args = (double)e.OldValue;
            sender.OnLocationChanged(args);
        }
        #endregion
        #endregion
    }
}
