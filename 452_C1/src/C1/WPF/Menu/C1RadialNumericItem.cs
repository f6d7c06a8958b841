using C1.CodeGeneration;
using C1.Util.Licensing;
using C1.WPF.Core;
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;

namespace C1.WPF.Menu
{
    /// <summary>
    /// Represents the radial slider as a menu item of <seealso cref="C1RadialMenu"/> for numeric input.
    /// </summary>
    [C1Control]
    public class C1RadialNumericItem : C1RadialMenuItem, IComponent
    {
        #region Fields

        /// <summary>
        /// These are the resolved ends of the range, read through MinimumInternal and
        /// MaximumInternal. They stay NaN until Minimum and Maximum are set or numeric items are
        /// supplied.
        /// </summary>
        private double _min = double.NaN;
        private double _max = double.NaN;
        private C1RadialSlider _slider;

        #endregion Fields

        #region DependencyProperties

        [C1DependencyProperty]
        private double _value = double.NaN;

        /// <summary>
        /// A NaN Minimum, Maximum or Interval means not set. Values are generated only when all
        /// three are numbers.
        /// </summary>
        [C1DependencyProperty]
        private double _minimum = double.NaN;

        [C1DependencyProperty]
        private double _maximum = double.NaN;

        [C1DependencyProperty]
        private double _interval = double.NaN;

        [C1DependencyProperty]
        private double _gaugeStartAngle = -180;

        [C1DependencyProperty]
        private double _markStartAngle = -180;

        [C1DependencyProperty]
        private double _markEndAngle = 180;

        [C1DependencyProperty]
        private Thickness _sliderMargin = default(Thickness);

        [C1DependencyProperty]
        private Style _pointerStyle;

        [C1DependencyProperty]
        private Style _markStyle;

        /// <summary>
        /// Identifies the <see cref="Value"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ValueProperty;

        /// <summary>
        /// Identifies the <see cref="Minimum"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MinimumProperty;

        /// <summary>
        /// Identifies the <see cref="Maximum"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MaximumProperty;

        /// <summary>
        /// Identifies the <see cref="Interval"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IntervalProperty;

        /// <summary>
        /// Identifies the <see cref="GaugeStartAngle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty GaugeStartAngleProperty;

        /// <summary>
        /// Identifies the <see cref="MarkStartAngle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MarkStartAngleProperty;

        /// <summary>
        /// Identifies the <see cref="MarkEndAngle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MarkEndAngleProperty;

        /// <summary>
        /// Identifies the <see cref="SliderMargin"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SliderMarginProperty;

        /// <summary>
        /// Identifies the <see cref="PointerStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PointerStyleProperty;

        /// <summary>
        /// Identifies the <see cref="MarkStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MarkStyleProperty;

        #endregion DependencyProperties

        #region Ctor

        static C1RadialNumericItem()
        {
            // Each change callback forwards to an instance handler. The defaults match the field
            // initialisers above.
            ValueProperty = DependencyPropertyEx.Register<C1RadialNumericItem, double>("Value", double.NaN, null,
                (c, o, n) => c.OnValueChanged(), false);
            MinimumProperty = DependencyPropertyEx.Register<C1RadialNumericItem, double>("Minimum", double.NaN, null,
                (c, o, n) => c.OnMinimumChanged(), false);
            MaximumProperty = DependencyPropertyEx.Register<C1RadialNumericItem, double>("Maximum", double.NaN, null,
                (c, o, n) => c.OnMaximumChanged(), false);
            IntervalProperty = DependencyPropertyEx.Register<C1RadialNumericItem, double>("Interval", double.NaN, null,
                (c, o, n) => c.OnIntervalChanged(), false);
            GaugeStartAngleProperty = DependencyPropertyEx.Register<C1RadialNumericItem, double>("GaugeStartAngle", -180d, null,
                (c, o, n) => c.OnGaugeStartAngleChanged(), false);
            MarkStartAngleProperty = DependencyPropertyEx.Register<C1RadialNumericItem, double>("MarkStartAngle", -180d, null,
                (c, o, n) => c.OnMarkStartAngleChanged(), false);
            MarkEndAngleProperty = DependencyPropertyEx.Register<C1RadialNumericItem, double>("MarkEndAngle", 180d, null,
                (c, o, n) => c.OnMarkEndAngleChanged(), false);
            SliderMarginProperty = DependencyPropertyEx.Register<C1RadialNumericItem, Thickness>("SliderMargin", default(Thickness), null,
                (c, o, n) => c.OnSliderMarginChanged(), false);
            PointerStyleProperty = DependencyPropertyEx.Register<C1RadialNumericItem, Style>("PointerStyle", null, null,
                (c, o, n) => c.OnPointerStyleChanged(), false);
            MarkStyleProperty = DependencyPropertyEx.Register<C1RadialNumericItem, Style>("MarkStyle", null, null,
                (c, o, n) => c.OnMarkStyleChanged(), false);

            // Lets the theme supply a default style keyed to this type.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1RadialNumericItem), new FrameworkPropertyMetadata(typeof(C1RadialNumericItem)));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1RadialNumericItem"/> class.
        /// </summary>
        public C1RadialNumericItem()
        {
            Theme = ThemeEx.ForContext(this);

            LicenseHelper.Validate(typeof(C1RadialNumericItem), this);

            // Sets the defaults through the dependency properties, so their change callbacks
            // already run during construction.
            InitializeModel();
        }

        #endregion Ctor

        #region Control

        internal double MinimumInternal
        {
            get
            {
                return _min;
            }
        }

        internal double MaximumInternal
        {
            get
            {
                return _max;
            }
        }

        private C1RadialSlider Slider
        {
            get
            {
                // The slider belongs to the menu and is shared between numeric items. It is cached
                // once the menu supplies it and looked up again while it is null.
                if (_slider == null)
                {
                    _slider = Menu?.Slider;
                }

                return _slider;
            }
        }

        /// <inheritdoc />
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Set before InitializeUI, which pushes the current Value to the slider.
            IsUIInitialized = true;

            InitializeUI();
        }

        #endregion Control

        #region IComponent

        /// <summary>
        /// Gets whether the item has been disposed.
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <inheritdoc />
        public ISite Site { get; set; }

        /// <inheritdoc />
        public event EventHandler Disposed;

        /// <inheritdoc />
        public void Dispose()
        {
            if (IsUIInitialized)
            {
                IsUIInitialized = false;
            }

            // Nulled after disposal, so a second Dispose call skips the theme. Disposed is raised
            // on every call.
            Theme?.Dispose();
            Theme = null;

            Disposed?.Invoke(this, new EventArgs());
        }

        #endregion IComponent

        #region Internal

        /// <summary>
        /// Updates the items.
        /// </summary>
        private void UpdateItems()
        {
            // Example: Minimum 0, Maximum 10 and Interval 2.5 generate 0, 2.5, 5, 7.5 and 10. The
            // last value falls short of Maximum when Interval does not divide the range: 0 to 1 by
            // 0.3 gives about 0, 0.3, 0.6 and 0.9. An Interval of zero or less adds no items.
            if (!double.IsNaN(Minimum) && !double.IsNaN(Maximum) && !double.IsNaN(Interval))
            {
                // Set before Items.Clear so OnItemsChanged skips validation and does not call back
                // into UpdateItems for each generated value. The flag stays set afterwards, so
                // later Items edits go unchecked until Minimum, Maximum or Interval returns to
                // NaN.
                _autoGeneratedItems = true;
                Items.Clear();
                for (double i = Minimum; Interval > 0 && i <= Maximum; i += Interval)
                {
                    Items.Add(i);
                }
            }
            else if (Items.Count > 0)
            {
                _autoGeneratedItems = false;
                // With explicit items, the first and last entries are taken as the range ends that
                // Minimum and Maximum leave unset, and the smaller one is the minimum. Items 10, 5,
                // 0 give _min 0 and _max 10. Entries in between are not compared.
                if (Convert.ToDouble(Items[0]) < Convert.ToDouble(Items[Items.Count - 1]))
                {
                    if (double.IsNaN(Minimum)) _min = Convert.ToDouble(Items[0]);
                    if (double.IsNaN(Maximum)) _max = Convert.ToDouble(Items[Items.Count - 1]);
                }
                else
                {
                    if (double.IsNaN(Minimum)) _min = Convert.ToDouble(Items[Items.Count - 1]);
                    if (double.IsNaN(Maximum)) _max = Convert.ToDouble(Items[0]);
                }
            }

            UpdateSlider();
        }

        /// <summary>
        /// Updates the slider.
        /// </summary>
        private void UpdateSlider()
        {
            // Pushes changes only while the shared slider is showing this item. Edits to an item
            // not on display do not touch it.
            if (Slider != null && Slider.RadialNumericItem == this)
            {
                Slider.Update();
            }
        }

        /// <summary>
        /// Raises the value click event.
        /// </summary>
        /// <param name="value">The new value.</param>
        internal void OnValueClick(double value)
        {
            // Assigning an equal value raises no property change, so the slider is refreshed here
            // explicitly. Click is raised in both cases.
            if (Value == value)
            {
                UpdateSlider();
            }

            Value = value;

            SourcedEventArgs args = new SourcedEventArgs();
            args.Source = this;
            OnClick(args);
        }

        private bool _autoGeneratedItems = false;

        /// <inheritdoc />
        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            // Explicit items must all be numeric. The whole collection is checked on every change,
            // and any other type throws ArgumentException.
            if (!_autoGeneratedItems)
            {
                foreach (var item in Items)
                {
                    if (!TypeEx.IsNumeric(item.GetType()))
                    {
                        throw new ArgumentException(string.Format("The C1RadialNumerItem only supports numeric items, {0} is not supported.", item.GetType().ToString()));
                    }
                }

                UpdateItems();
            }

            base.OnItemsChanged(e);
        }

        #endregion Internal

        #region UI

        private bool IsUIInitialized { get; set; }

        internal ThemeEx Theme { get; set; }

        private void InitializeModel()
        {
            SliderMargin = new Thickness(32);
            IsCheckable = false;
            AutoSelect = true;
            // ShowSelectedItem keeps C1RadialMenuItemBehavior from opening the generated values as
            // a submenu on release. SliderMargin defaults to 32 on every side.
            ShowSelectedItem = true;
        }

        private void InitializeUI()
        {
            // Pushes the current value once the template exists.
            OnValueChanged();
        }

        #endregion UI

        #region DependencyProperties

        /// <summary>
        /// Gets or sets the value of the <seealso cref="C1RadialNumericItem"/>.
        /// </summary>
        public double Value
        {
            get
            {
                return (double)GetValue(ValueProperty);
            }
            set
            {
                SetValue(ValueProperty, value);
            }
        }

        private void OnValueChanged()
        {
            UpdateSlider();
        }

        /// <summary>
        /// Gets or sets the minmum value of the <seealso cref="C1RadialNumericItem"/>.
        /// </summary>
        public double Minimum
        {
            get
            {
                return (double)GetValue(MinimumProperty);
            }
            set
            {
                SetValue(MinimumProperty, value);
            }
        }

        private void OnMinimumChanged()
        {
            // A NaN Minimum stops generation, so the current items count as explicit and define
            // the range. A number is copied into _min at once.
            if (!double.IsNaN(Minimum))
            {
                _min = Minimum;
            }
            else
            {
                _autoGeneratedItems = false;
            }
            UpdateItems();
        }

        /// <summary>
        /// Gets or sets the maximum value of the <seealso cref="C1RadialNumericItem"/>.
        /// </summary>
        public double Maximum
        {
            get
            {
                return (double)GetValue(MaximumProperty);
            }
            set
            {
                SetValue(MaximumProperty, value);
            }
        }

        private void OnMaximumChanged()
        {
            // A NaN Maximum stops generation, so the current items count as explicit and define
            // the range. A number is copied into _max at once.
            if (!double.IsNaN(Maximum))
            {
                _max = Maximum;
            }
            else
            {
                _autoGeneratedItems = false;
            }
            UpdateItems();
        }

        /// <summary>
        /// Gets or sets the interval between two generated items of the <seealso cref="C1RadialNumericItem"/>.
        /// </summary>
        public double Interval
        {
            get
            {
                return (double)GetValue(IntervalProperty);
            }
            set
            {
                SetValue(IntervalProperty, value);
            }
        }

        private void OnIntervalChanged()
        {
            // A NaN Interval stops generation, so the current items count as explicit and define
            // the range.
            if (double.IsNaN(Interval))
            {
                _autoGeneratedItems = false;
            }
            UpdateItems();
        }

        /// <summary>
        /// Gets or sets the start angle of the gauge of the <seealso cref="C1RadialNumericItem"/>.
        /// </summary>
        public double GaugeStartAngle
        {
            get
            {
                return (double)GetValue(GaugeStartAngleProperty);
            }
            set
            {
                SetValue(GaugeStartAngleProperty, value);
            }
        }

        private void OnGaugeStartAngleChanged()
        {
            UpdateSlider();
        }

        /// <summary>
        /// Gets or sets the start angle of the marks of the <seealso cref="C1RadialNumericItem"/>.
        /// </summary>
        public double MarkStartAngle
        {
            get
            {
                return (double)GetValue(MarkStartAngleProperty);
            }
            set
            {
                SetValue(MarkStartAngleProperty, value);
            }
        }

        private void OnMarkStartAngleChanged()
        {
            UpdateSlider();
        }

        /// <summary>
        /// Gets or sets the end angle of the marks of the <seealso cref="C1RadialNumericItem"/>.
        /// </summary>
        public double MarkEndAngle
        {
            get
            {
                return (double)GetValue(MarkEndAngleProperty);
            }
            set
            {
                SetValue(MarkEndAngleProperty, value);
            }
        }

        private void OnMarkEndAngleChanged()
        {
            UpdateSlider();
        }

        /// <summary>
        /// Gets or sets the margin between the slider of the <seealso cref="C1RadialNumericItem"/> and the container.
        /// </summary>
        public Thickness SliderMargin
        {
            get
            {
                return (Thickness)GetValue(SliderMarginProperty);
            }
            set
            {
                SetValue(SliderMarginProperty, value);
            }
        }

        private void OnSliderMarginChanged()
        {
            UpdateSlider();
        }

        /// <summary>
        /// Gets or sets the style of the pointer of the <seealso cref="C1RadialSlider"/> in this item.
        /// </summary>
        public Style PointerStyle
        {
            get
            {
                return (Style)GetValue(PointerStyleProperty);
            }
            set
            {
                SetValue(PointerStyleProperty, value);
            }
        }

        private void OnPointerStyleChanged()
        {
            UpdateSlider();
        }

        /// <summary>
        /// Gets or sets the style of marks of the <seealso cref="C1RadialSlider"/> in this item.
        /// </summary>
        public Style MarkStyle
        {
            get
            {
                return (Style)GetValue(MarkStyleProperty);
            }
            set
            {
                SetValue(MarkStyleProperty, value);
            }
        }

        private void OnMarkStyleChanged()
        {
            UpdateSlider();
        }

        #endregion DependencyProperties
    }
}
