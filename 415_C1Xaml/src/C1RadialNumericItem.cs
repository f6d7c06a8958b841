using System;
using System.Globalization;
using Windows.Foundation;
using Windows.UI.Core;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Media;

namespace C1.Xaml
{
    /// <summary>
    /// Represents a <see cref="C1RadialMenuItem"/> hosting a <see cref="C1RadialSlider"/>.
    /// </summary>
    /// <remarks>
    /// This class is intended to be used within <see cref="C1RadialMenu.Items"/> collection.
    /// </remarks>
    public class C1RadialNumericItem : C1RadialMenuItem
    {
        #region members

        /// <summary>
        /// Identifies the <see cref="Value"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register(nameof(Value), typeof(double), typeof(C1RadialNumericItem),
                new PropertyMetadata(double.NaN, OnValuePropertyChanged));

        /// <summary>
        /// Identifies the <see cref="Minimum"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MinimumProperty =
            DependencyProperty.Register(nameof(Minimum), typeof(double), typeof(C1RadialNumericItem),
                new PropertyMetadata(double.NaN, OnMinimumPropertyChanged));

        /// <summary>
        /// Identifies the <see cref="Maximum"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MaximumProperty =
            DependencyProperty.Register(nameof(Maximum), typeof(double), typeof(C1RadialNumericItem),
                new PropertyMetadata(double.NaN, OnMaximumPropertyChanged));

        /// <summary>
        /// Identifies the <see cref="Interval"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IntervalProperty =
            DependencyProperty.Register(nameof(Interval), typeof(double), typeof(C1RadialNumericItem),
                new PropertyMetadata(double.NaN, OnIntervalPropertyChanged));

        /// <summary>
        /// Identifies the <see cref="GaugeStartAngle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty GaugeStartAngleProperty =
            DependencyProperty.Register(nameof(GaugeStartAngle), typeof(double), typeof(C1RadialNumericItem),
                new PropertyMetadata(-180d, OnGaugeStartAnglePropertyChanged));

        /// <summary>
        /// Identifies the <see cref="MarkStartAngle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MarkStartAngleProperty =
            DependencyProperty.Register(nameof(MarkStartAngle), typeof(double), typeof(C1RadialNumericItem),
                new PropertyMetadata(-180d, OnMarkStartAnglePropertyChanged));

        /// <summary>
        /// Identifies the <see cref="MarkEndAngle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MarkEndAngleProperty =
            DependencyProperty.Register(nameof(MarkEndAngle), typeof(double), typeof(C1RadialNumericItem),
                new PropertyMetadata(180d, OnMarkEndAnglePropertyChanged));

        /// <summary>
        /// Identifies the <see cref="SliderMargin"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SliderMarginProperty =
            DependencyProperty.Register(nameof(SliderMargin), typeof(Thickness), typeof(C1RadialNumericItem),
                new PropertyMetadata(default(Thickness), OnSliderMarginPropertyChanged));

        /// <summary>
        /// Identifies the <see cref="PointerStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PointerStyleProperty =
            DependencyProperty.Register(nameof(PointerStyle), typeof(Style), typeof(C1RadialNumericItem),
                new PropertyMetadata(null, OnPointerStylePropertyChanged));

        /// <summary>
        /// Identifies the <see cref="MarkStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MarkStyleProperty =
            DependencyProperty.Register(nameof(MarkStyle), typeof(Style), typeof(C1RadialNumericItem),
                new PropertyMetadata(null, OnMarkStylePropertyChanged));

        /// <summary>
        /// Identifies the <see cref="FocusCuesVisibility"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty FocusCuesVisibilityProperty =
            DependencyProperty.Register(nameof(FocusCuesVisibility), typeof(Visibility), typeof(C1RadialNumericItem),
                new PropertyMetadata(Visibility.Visible));

        /// <summary>
        /// Identifies the <see cref="DisabledCuesVisibility"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DisabledCuesVisibilityProperty =
            DependencyProperty.Register(nameof(DisabledCuesVisibility), typeof(Visibility), typeof(C1RadialNumericItem),
                new PropertyMetadata(Visibility.Visible));


        /// <summary>
        /// Cached range used by the slider; keeps the last non-NaN Minimum, or the bounds taken
        /// from the first and last of a hand-filled Items list.
        /// </summary>
        double _min = Double.NaN;
        double _max = Double.NaN;

        C1RadialSlider _slider;
        /// <summary>
        /// True while Items holds values this class generated from Minimum, Maximum and Interval,
        /// so OnItemsChanged skips its numeric check and avoids re-entering UpdateItems.
        /// </summary>
        bool _autoGeneratedItems = false;

        /// <summary>
        /// Set to true only when OnApplyTemplate finds no template errors; reset to false on
        /// failure.
        /// </summary>
        internal bool _isLoaded;
        internal bool _templateLoadedProperly;

        #endregion

        #region constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="C1RadialNumericItem"/> class.
        /// </summary>
        public C1RadialNumericItem()
        {
            this.DefaultStyleKey = typeof(C1RadialNumericItem);
            // Must run after DefaultStyleKey so these defaults apply as local values over the XAML
            // defaults.
            SetCustomDefaultValues();
        }

        #endregion

        #region public

        /// <summary>
        /// Gets or sets the numeric value.
        /// </summary>
        public double Value
        {
            get { return (double)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }
        private static void OnValuePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var target = d as C1RadialNumericItem;
            var oldValue = (double)e.OldValue;
            target.OnValueChanged(oldValue); 
        }

        /// <summary>
        /// Gets or sets the minimum value at which this slider gauge marks start.
        /// </summary>        
        /// <remarks>
        /// If <c>NaN</c> then <see cref="Interval"/> should be set for slider marks to be created.
        /// </remarks>
        public double Minimum
        {
            get { return (double)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }
        private static void OnMinimumPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var target = d as C1RadialNumericItem;
            var oldValue = (double)e.OldValue;
            target.OnMinimumChanged(oldValue); 
        }

        /// <summary>
        /// Gets or sets the maximum value at which this slider gauge marks end.
        /// </summary>
        /// <remarks>
        /// If <c>NaN</c> then <see cref="Interval"/> should be set for slider marks to be created.
        /// </remarks>
        public double Maximum
        {
            get { return (double)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }
        private static void OnMaximumPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var target = d as C1RadialNumericItem;
            var oldValue = (double)e.OldValue;
            target.OnMaximumChanged(oldValue); 
        }

        /// <summary>
        /// Gets or sets the numeric interval for which marks should be created and snapped to.
        /// </summary>
        /// <remarks>
        /// If <c>NaN</c> and <see cref="Items"/> collection is populated then slider marks are created for each numeric item in <see cref="Items"/> collection
        /// or <see cref="Minimum"/> and <see cref="Maximum"/> values are beeing used (if set).
        /// </remarks>
        public double Interval
        {
            get { return (double)GetValue(IntervalProperty); }
            set { SetValue(IntervalProperty, value); }
        }
        private static void OnIntervalPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var target = d as C1RadialNumericItem;
            var oldValue = (double)e.OldValue;
            target.OnIntervalChanged(oldValue);
        }

        /// <summary>
        /// Gets or sets the start angle of the gauge, at which the pointer starts its way in degrees.
        /// </summary>
		/// <remarks>Passing a value that is outside [-180; 180] will cause it to clamp.</remarks>
        public double GaugeStartAngle
        {
            get { return (double)GetValue(GaugeStartAngleProperty); }
            set { SetValue(GaugeStartAngleProperty, value); }
        }
        private static void OnGaugeStartAnglePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var target = d as C1RadialNumericItem;
            var oldValue = (double)e.OldValue;
            target.OnGaugeStartAngleChanged(oldValue);
        }

        /// <summary>
        /// Gets or sets the angle where the marks start rendering from in degrees.
        /// </summary>
		/// <remarks>Passing a value that is outside [-180; 180] will cause it to clamp.</remarks>
        public double MarkStartAngle
        {
            get { return (double)GetValue(MarkStartAngleProperty); }
            set { SetValue(MarkStartAngleProperty, value); }
        }
        private static void OnMarkStartAnglePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var target = d as C1RadialNumericItem;
            var oldValue = (double)e.OldValue;
            target.OnMarkStartAngleChanged(oldValue);
        }

        /// <summary>
        /// Gets or sets the angle where the marks end at in degrees.
        /// </summary>
		/// <remarks>Passing a value that is outside [-180; 180] will cause it to clamp.</remarks>
        public double MarkEndAngle
        {
            get { return (double)GetValue(MarkEndAngleProperty); }
            set { SetValue(MarkEndAngleProperty, value); }
        }
        private static void OnMarkEndAnglePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var target = d as C1RadialNumericItem;
            var oldValue = (double)e.OldValue;
            target.OnMarkEndAngleChanged(oldValue);
        }

        /// <summary>
        /// Gets or sets the margin of the inner <see cref="C1RadialSlider"/>.
        /// </summary>
        public Thickness SliderMargin
        {
            get { return (Thickness)GetValue(SliderMarginProperty); }
            set { SetValue(SliderMarginProperty, value); }
        }
        private static void OnSliderMarginPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var target = d as C1RadialNumericItem;
            var oldValue = (Thickness)e.OldValue;
            target.OnSliderMarginChanged(oldValue);
        }

        /// <summary>
        /// Gets or sets the style to be applied to the pointer (child of gauge canvas).
        /// </summary>
        public Style PointerStyle
        {
            get { return (Style)GetValue(PointerStyleProperty); }
            set { SetValue(PointerStyleProperty, value); }
        }
        private static void OnPointerStylePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var target = d as C1RadialNumericItem;
            var oldValue = (Style)e.OldValue;
            target.OnPointerStyleChanged(oldValue);
        }

        /// <summary>
        /// Gets or sets the style to be applied to numeric marks (children of gauge canvas).
        /// </summary>
        public Style MarkStyle
        {
            get { return (Style)GetValue(MarkStyleProperty); }
            set { SetValue(MarkStyleProperty, value); }
        }
        private static void OnMarkStylePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var target = d as C1RadialNumericItem;
            var oldValue = (Style)e.OldValue;
            target.OnMarkStyleChanged(oldValue);
        }

        /// <summary>
        /// Gets or sets a value that indicates whether to show focus cues.
        /// </summary>
        public Visibility FocusCuesVisibility
        {
            get { return (Visibility)GetValue(FocusCuesVisibilityProperty); }
            set { SetValue(FocusCuesVisibilityProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether to show disabled visual state cues.
        /// </summary>
        public Visibility DisabledCuesVisibility
        {
            get { return (Visibility)GetValue(DisabledCuesVisibilityProperty); }
            set { SetValue(DisabledCuesVisibilityProperty, value); }
        }
        #endregion



        internal double MinimumInternal
        {
            get{ return _min; }
        }

        internal double MaximumInternal
        {
            get{ return _max; }
        }

        private C1RadialSlider Slider
        {
            get
            {
                // Resolved lazily because Menu can be null until the item is attached; once found,
                // the menu's shared slider is cached and never re-read.
                if (_slider == null && this.Menu != null)
                {
                    _slider = Menu._elementRadialSlider;
                }
                return _slider;
            }
        }

        // Sets properties different from XAML default property values.
        private void SetCustomDefaultValues()
        {
            this.SliderMargin = new Thickness(32);
            this.IsCheckable = false;
            this.AutoSelect = true;
            this.ShowSelectedItem = true;
        }

        // Invoked after the control template has been applied.
        private void OnAfterApplyTemplate()
        {
            // Value -1 is passed only as an old value that the handler ignores; the call forces
            // one slider refresh once the template exists.
            OnValueChanged(-1);
        }

        #region event handling

        private void OnValueChanged(double oldValue)
        {
            UpdateSlider();
        }

        private void OnIntervalChanged(double oldValue)
        {
            // Clearing the flag lets the next Items change validate and rescan the current list
            // instead of treating it as generated.
            if (double.IsNaN(Interval))
            {
                _autoGeneratedItems = false;
            }

            // The order matters: the flag is reset before UpdateItems so a NaN Interval falls
            // through to the Items-based branch.
            UpdateItems();
        }

        private void OnPointerStyleChanged(Style oldValue)
        {
            UpdateSlider();
        }

        private void OnMarkStyleChanged(Style oldValue)
        {
            UpdateSlider();
        }

        private void OnSliderMarginChanged(Thickness oldValue)
        {
            UpdateSlider();
        }

        private void OnMaximumChanged(double oldValue)
        {
            // A NaN Maximum leaves _max at its previous value; only the Items-based branch of
            // UpdateItems can replace it then.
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

        private void OnMinimumChanged(double oldValue)
        {
            // As with Maximum, a NaN Minimum keeps the previous _min instead of clearing it.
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
        /// Generates marks when Minimum, Maximum and a positive Interval are all set, else derives
        /// the ends that Minimum and Maximum leave unset from the existing Items.
        /// </summary>
        private void UpdateItems()
        {
            if (!double.IsNaN(Minimum) && !double.IsNaN(Maximum) && !double.IsNaN(Interval) && Interval > 0)
            {
                // Set before Clear and Add so the OnItemsChanged calls they raise skip validation
                // and do not recurse back here.
                _autoGeneratedItems = true;
                base.Items.Clear();
                // Accumulating a double step can drift, so the last mark may be missed: Minimum 0,
                // Maximum 1, Interval 0.1 can end at 0.9. If Minimum is above Maximum, nothing is
                // added.
                for (var i = Minimum; i <= Maximum; i += Interval)
                {
                    base.Items.Add(i);
                }
            }
            else if (base.Items.Count > 0)
            {
                _autoGeneratedItems = false;
                // Only the first and last items are compared, so the list is taken to be sorted in
                // either direction. Items 10, 5, 1 give _min 1 and _max 10; middle values are not
                // checked.
                if (Convert.ToDouble(base.Items[0]) < Convert.ToDouble(base.Items[base.Items.Count - 1]))
                {
                    // The items are converted to double, so numeric items of other types such as
                    // int work too.
                    if (double.IsNaN(Minimum)) _min = Convert.ToDouble(base.Items[0]);
                    if (double.IsNaN(Maximum)) _max = Convert.ToDouble(base.Items[base.Items.Count - 1]);
                }
                else
                {
                    if (double.IsNaN(Minimum)) _min = Convert.ToDouble(base.Items[base.Items.Count - 1]);
                    if (double.IsNaN(Maximum)) _max = Convert.ToDouble(base.Items[0]);
                }
            }

            UpdateSlider();
        }

        private void OnGaugeStartAngleChanged(double oldValue)
        {
            UpdateSlider();
        }

        private void OnMarkStartAngleChanged(double oldValue)
        {
            UpdateSlider();
        }

        private void OnMarkEndAngleChanged(double oldValue)
        {
            UpdateSlider();
        }

        // Updates slider inside of this menu item.
        private void UpdateSlider()
        {
            // The slider is shared by the whole menu, so only the item it currently shows may
            // refresh it.
            if (Slider != null && Slider.RadialNumericItem == this)
            {
                Slider.Update();
            }
        }

        #endregion event handling

        /// <summary>
        /// Handles a value picked on the slider, stores it, then raises Click with this item as the
        /// source.
        /// </summary>
        internal void OnValueClick(double value)
        {
            // Setting an equal Value raises no change callback, so the slider is refreshed here to
            // redraw a pointer the user may have dragged.
            if (Value == value)
            {
                UpdateSlider();
            }

            Value = value;

            var arg = new SourcedEventArgs
            {
                Source = this
            };
            OnClick(arg);
        }

        /// <inheritdoc/>
        protected override void OnItemsChanged(object e)
        {
            // Generated items are numeric by construction; user-supplied items are checked first,
            // so a non-numeric entry throws before the range is read.
            if (!_autoGeneratedItems)
            {
                foreach (var item in base.Items)
                {
                    if (!item.GetType().IsNumeric())
                    {
                        // The error comes before base.OnItemsChanged, so the base class never sees
                        // a list that failed the check.
                        throw new ArgumentException($"The C1RadialNumerItem only supports numeric items, {item.GetType()} is not supported.");
                    }
                }

                UpdateItems();
            }

            base.OnItemsChanged(e);
        }

        #region overrides API

        /// <summary>
        /// When overridden in a derived class, is invoked whenever application code
        /// or internal processes (such as a rebuilding layout pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate"/>.
        /// In simplest terms, this means the method is called just before a UI element
        /// displays in an application. For more information, see Remarks.
        /// </summary>
        protected override void OnApplyTemplate()
        {
            string templateErrors = string.Empty;

            base.OnApplyTemplate();

            // Marked loaded first and reverted only if the error text is non-empty.
            _isLoaded = true;
            if (!string.IsNullOrEmpty(templateErrors))
            {
                _templateLoadedProperly = false;
                _isLoaded = false;

                // Check if in design mode, it's possible that the class is swapped with subclass that don't have a template.
                if (Template == null) return;

                // Check if it's in design mode, since throwing exception may cause crash of UI designer.
                if (!PlatformIndependent.IsInDesignMode(this))
                {
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture,
                        "Template cannot be applied to C1RadialNumericItem.\nDetails: {0}", templateErrors));
                }
            }
            else
            {
                _templateLoadedProperly = true;
                // Triggers the first slider refresh only after the template applied without
                // errors.
                OnAfterApplyTemplate();
            }
        }

        #endregion overrides API
    }
}
