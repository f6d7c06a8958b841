using System;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;

namespace C1.Silverlight
{
    /// <summary>
    /// Represents an item that allows numeric input by ratating a slider.
    /// </summary>
    /// <remarks>
    /// This item allows numeric input by ratating a slider. The minimum and maximum values of the 
    /// slider as shown on the menu UI is 0 or the value assigned to the Minimum property and 1 or 
    /// a value slightly smaller than the value assigned to te Maximum property, resulting in 
    /// omitting a marking for the maximum value from the UI as it is almost identical to the minimum 
    /// value.
    /// </remarks>
    public class C1RadialNumericItem : C1RadialMenuItem
    {
		/// <summary>
		/// The property definition for the <see cref="Value"/> property.
		/// </summary>
		public static readonly DependencyProperty ValueProperty = 
			DependencyProperty.Register("Value", typeof(double), typeof(C1RadialNumericItem), new PropertyMetadata(double.NaN, OnValuePropertyChanged));
        
        /// <summary>
		/// The property definition for the <see cref="Minimum"/> property.
		/// </summary>
        public static readonly DependencyProperty MinimumProperty =
            DependencyProperty.Register("Minimum", typeof(double), typeof(C1RadialNumericItem), new PropertyMetadata(double.NaN, OnMinimumPropertyChanged));
        
        /// <summary>
		/// The property definition for the <see cref="Maximum"/> property.
		/// </summary>
        public static readonly DependencyProperty MaximumProperty =
            DependencyProperty.Register("Maximum", typeof(double), typeof(C1RadialNumericItem), new PropertyMetadata(double.NaN, OnMaximumPropertyChanged));

		/// <summary>
		/// The property definition for the <see cref="Interval"/> property.
		/// </summary>
		public static readonly DependencyProperty IntervalProperty =
			DependencyProperty.Register("Interval", typeof(double), typeof(C1RadialNumericItem), new PropertyMetadata(double.NaN, OnIntervalPropertyChanged));
	
        /// <summary>
		/// The property definition for the <see cref="GaugeStartAngle"/> property.
		/// </summary>
		public static readonly DependencyProperty GaugeStartAngleProperty = 
			DependencyProperty.Register("GaugeStartAngle", typeof(double), typeof(C1RadialNumericItem), new PropertyMetadata(-180.0, OnGaugeStartAnglePropertyChanged));
        
        /// <summary>
		/// The property definition for the <see cref="MarkStartAngle"/> property.
		/// </summary>
		public static readonly DependencyProperty MarkStartAngleProperty =
			DependencyProperty.Register("MarkStartAngle", typeof(double), typeof(C1RadialNumericItem), new PropertyMetadata(-180.0, OnMarkStartAnglePropertyChanged));
        
        /// <summary>
		/// The property definition for the <see cref="MarkEndAngle"/> property.
		/// </summary>
		public static readonly DependencyProperty MarkEndAngleProperty =
			DependencyProperty.Register("MarkEndAngle", typeof(double), typeof(C1RadialNumericItem), new PropertyMetadata(180.0, OnMarkEndAnglePropertyChanged));

		/// <summary>
		/// The property definition for the <see cref="SliderMargin"/> property.
		/// </summary>
		public static readonly DependencyProperty SliderMarginProperty = 
			DependencyProperty.Register("SliderMargin", typeof(Thickness), typeof(C1RadialNumericItem), new PropertyMetadata(OnSliderMarginPropertyChanged));
        
        /// <summary>
		/// The property definition for the <see cref="PointerStyle"/> property.
		/// </summary>
		public static readonly DependencyProperty PointerStyleProperty =
			DependencyProperty.Register("PointerStyle", typeof(Style), typeof(C1RadialNumericItem), new PropertyMetadata(OnPointerStylePropertyChanged));
        
        /// <summary>
		/// The property definition for the <see cref="MarkStyle"/> property.
		/// </summary>
		public static readonly DependencyProperty MarkStyleProperty =
			DependencyProperty.Register("MarkStyle", typeof(Style), typeof(C1RadialNumericItem), new PropertyMetadata(OnMarkStylePropertyChanged));

        /// <summary>
		/// The property definition for the <see cref="FocusCuesVisibility"/> property.
		/// </summary>
        public static readonly DependencyProperty FocusCuesVisibilityProperty =
            DependencyProperty.Register("FocusCuesVisibility", typeof(Visibility), typeof(C1RadialNumericItem), new PropertyMetadata(Visibility.Visible));

        /// <summary>
		/// The property definition for the <see cref="DisabledCuesVisibility"/> property.
		/// </summary>
        public static readonly DependencyProperty DisabledCuesVisibilityProperty =
            DependencyProperty.Register("DisabledCuesVisibility", typeof(Visibility), typeof(C1RadialNumericItem), new PropertyMetadata(Visibility.Visible));

        // Member vars
        private C1RadialSlider _slider;
        /// <summary>
        /// Set once the items have been generated from Minimum, Maximum and Interval. While it is
        /// set, OnItemsChanged skips its numeric check and does not re-read the range from the
        /// items, so the generated items do not feed back into UpdateItems.
        /// </summary>
        private bool _autoGeneratedItems;
        /// <summary>
        /// These hold the range the slider uses. They take Minimum and Maximum when those are set,
        /// or the ends of a custom item list otherwise. They stay NaN until one of those sources
        /// gives a value.
        /// </summary>
        private double _min = double.NaN;
        private double _max = double.NaN;

        // Internal members
        internal bool _isLoaded;
        internal bool _templateLoadedProperly;

        #region C1RadialNumericItem

        /// <summary>
        /// Initializes a new instance of the <see cref="C1RadialNumericItem"/> class.
        /// </summary>
        public C1RadialNumericItem()
        {
            // This must come before the defaults are set, so the item resolves its own default
            // style.
            DefaultStyleKey = typeof(C1RadialNumericItem);

            // SliderMargin is set here through its dependency property, so its change callback
            // runs during construction. UpdateSlider covers that case, because Menu and the slider
            // may not exist yet.
            SetCustomDefaultValues();
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Builds the control's visual tree.
        /// </summary>
        public override void OnApplyTemplate()
        {
            // BEGIN workaround SL framework issue that unnecessarily invokes OnApplyTemplate multiple times.
            // http://forums.silverlight.net/forums/t/165738.aspx
            const string propertiesTemplateVerion = "";
            // END workaround SL framework issue that unnecessarily invokes OnApplyTemplate multiple times.

            //Analysis disable once UseAllMethodsInBaseClass
            base.OnApplyTemplate();
            // This is set before the check below, which clears it again only when the template is
            // rejected.
            _isLoaded = true;

            // BEGIN workaround SL framework issue that unnecessarily invokes OnApplyTemplate multiple times.
            // http://forums.silverlight.net/forums/t/165738.aspx
            if (!string.IsNullOrEmpty(propertiesTemplateVerion))
            {
                // The template is rejected here. Both flags are cleared so the rest of the item
                // treats it as not loaded.
                _templateLoadedProperly = false;
                _isLoaded = false;

                // With no template there is nothing to reject, so the method returns without
                // throwing.
                if (Template == null)
                {
                    return;
                }

                // In design mode the rejection is silent, so the designer can still show the item.
                if (!PlatformIndependent.IsInDesignMode(this))
                {
                    throw new InvalidOperationException(string.Format(System.Globalization.CultureInfo.InvariantCulture,
                        "Template cannot be applied to C1RadialNumericItem.\nDetails: {0}",
                        propertiesTemplateVerion));
                }
            }
            else
            {
                // END workaround SL framework issue that unnecessarily invokes OnApplyTemplate multiple times.
                _templateLoadedProperly = true;
                // This runs only on the accepted path, so the slider is refreshed only once a
                // template has been applied.
                OnAfterApplyTemplate();
            }
        }
        #endregion

        private void SetCustomDefaultValues()
        {
			// A uniform margin of 32 on every side. It is applied through the dependency property,
			// so the change callback runs.
			SliderMargin = new Thickness(32.0);

			// A numeric item picks a value instead of toggling, so it is not checkable by default.
			IsCheckable = false;
			AutoSelect = true;
			ShowSelectedItem = true;
        }

        #region Private methods

        /// <summary>
        /// This function will take place after the template is applied.
        /// </summary>
        private void OnAfterApplyTemplate()
        {
            // The old value is not used by OnValueChanged. Any number here just forces a slider
            // refresh.
            OnValueChanged(-1.0);
        }
        
        /// <summary>
        /// The old value is ignored. Any change to Value only triggers a slider refresh.
        /// </summary>
        private void OnValueChanged(double oldValue)
        {
            UpdateSlider();
        }

        private void OnIntervalChanged(double oldValue)
        {
            // Clearing Interval leaves range-generation mode. The existing items then count as a
            // custom list the next time items change.
            if (double.IsNaN(Interval))
                _autoGeneratedItems = false;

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
            // A NaN Maximum keeps the last known _max, so the slider keeps a usable range while it
            // is unset.
            if (!double.IsNaN(Maximum))
                _max = Maximum;
            else
                _autoGeneratedItems = false;

            UpdateItems();
		}

		private void OnMinimumChanged(double oldValue)
		{
            // A NaN Minimum keeps the last known _min, for the same reason as Maximum.
            if (!double.IsNaN(Minimum))
                _min = Minimum;
            else
                _autoGeneratedItems = false;

            UpdateItems();
		}

        /// <summary>
        /// There are two modes. When Minimum, Maximum and Interval are all set, the items are
        /// regenerated from them. Otherwise a non-empty custom list sets _min and _max, where
        /// Minimum and Maximum are unset, from its first and last entries. An empty list leaves the
        /// range as it was.
        /// </summary>
        private void UpdateItems()
        {
            if (!double.IsNaN(Minimum) && !double.IsNaN(Maximum) && !double.IsNaN(Interval))
            {
                // auto generation
                _autoGeneratedItems = true;

                // remove all items first.
                Items.Clear();

                // The end is inclusive, so Maximum appears only if it is reached exactly by
                // stepping. For example, 0 to 1 by 0.25 gives 0, 0.25, 0.5, 0.75, 1. An Interval
                // of zero or less adds no items. Adding a double each step can build up
                // rounding error over many steps.
                for (var d = Minimum; Interval > 0 && d <= Maximum; d += Interval)
                    Items.Add(d);
            }
            else if (Items.Count > 0)
            {
                // custom collection mode
                _autoGeneratedItems = false;

                // Only the first and last items are compared, so the list is assumed to be sorted
                // in one direction. For example, 10, 5, 1 gives _min 1 and _max 10. The items
                // are converted to double, so any numeric type works here.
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

        /// <summary>
        /// The menu's shared slider is cached on first access once Menu is available. Until then
        /// this returns null.
        /// </summary>
        private C1RadialSlider Slider
        {
            get
            {
                if (_slider == null && Menu != null)
                    _slider = Menu._elementRadialSlider;

                return _slider;
            }
        }

        /// <summary>
        /// Every numeric item in the menu shares one slider. Only the item the slider is currently
        /// bound to may make it redraw.
        /// </summary>
        private void UpdateSlider()
        {
            if (Slider != null && Slider.RadialNumericItem == this)
                Slider.Update();
        }
        #endregion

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

        internal void OnValueClick(double value)
        {
            // Setting the same value raises no property change, so the slider is refreshed here
            // explicitly to reset its pointer.
            if (Value == value)
                UpdateSlider();

            // Click is raised after Value is set, so handlers see the new value.
            Value = value;

			// call the click event after the value got changed.
            SourcedEventArgs sourcedEventArgs = new SourcedEventArgs();
            sourcedEventArgs.Source = this;
            OnClick(sourcedEventArgs);
        }

        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            // User-supplied items are checked. Generated items skip the check because they are
            // doubles made by UpdateItems.
            if (!_autoGeneratedItems)
            {
                foreach (var item in Items)
                {
                    // Any non-numeric item throws, which stops the collection change from being
                    // processed further.
                    if (!TypeEx.IsNumeric(item.GetType()))
                    {
                        throw new ArgumentException(string.Format("The C1RadialNumerItem only supports numeric items, {0} is not supported.", item.GetType().ToString()));
                    }
                }

                // A custom list can change the range, so _min and _max are re-read from its ends.
                UpdateItems();
            }

            base.OnItemsChanged(e);
        }

        #region Public properties

		/// <summary>
		///  Gets or sets the value. This is a dependency property.
		/// </summary>
		public double Value
        {
			get { return (double)GetValue(ValueProperty); }
			set { SetValue(ValueProperty, value); }
		}
    
        private static void OnValuePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
			var item = d as C1RadialNumericItem;
			double oldValue = (double)e.OldValue;
            item.OnValueChanged(oldValue);
        }

		/// <summary>
		///  Gets or sets the minimum. This is a dependency property.
		/// </summary>
        public double Minimum
        {
            get { return (double)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }
        
        private static void OnMinimumPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var item = d as C1RadialNumericItem;
			double oldValue = (double)e.OldValue;
            item.OnMinimumChanged(oldValue);
        }
       
		/// <summary>
		///  Gets or sets the maximum. This is a dependency property.
		/// </summary>
        public double Maximum
        {
            get { return (double)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }

        private static void OnMaximumPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var item = d as C1RadialNumericItem;
            double oldValue = (double)e.OldValue;
            item.OnMaximumChanged(oldValue);
        }

		/// <summary>
		///  Gets or sets the interval. This is a dependency property.
		/// </summary>
		public double Interval
		{
			get { return (double)GetValue(IntervalProperty); }
			set { SetValue(IntervalProperty, value); }
		}

        private static void OnIntervalPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var item = d as C1RadialNumericItem;
            double oldValue = (double)e.OldValue;
            item.OnIntervalChanged(oldValue);
        }

		/// <summary>
		///  Gets or sets the gauge start angle. This is a dependency property.
		/// </summary>
		public double GaugeStartAngle
		{
			get { return (double)GetValue(GaugeStartAngleProperty); }
			set { SetValue(GaugeStartAngleProperty, value); }
		}
    
        private static void OnGaugeStartAnglePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var item = d as C1RadialNumericItem;
            double oldValue = (double)e.OldValue;
            item.OnGaugeStartAngleChanged(oldValue);
        }

		/// <summary>
		///  Gets or sets the mark start angle. This is a dependency property.
		/// </summary>
        public double MarkStartAngle
        {
            get { return (double)GetValue(MarkStartAngleProperty); }
            set { SetValue(MarkStartAngleProperty, value); }
        }

        private static void OnMarkStartAnglePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var item = d as C1RadialNumericItem;
            double oldValue = (double)e.OldValue;
            item.OnMarkStartAngleChanged(oldValue);
        }

		/// <summary>
		///  Gets or sets the mark end angle. This is a dependency property.
		/// </summary>
		public double MarkEndAngle
		{
			get { return (double)GetValue(MarkEndAngleProperty); }
			set { SetValue(MarkEndAngleProperty, value); }
		}
    
        private static void OnMarkEndAnglePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var item = d as C1RadialNumericItem;
            double oldValue = (double)e.OldValue;
            item.OnMarkEndAngleChanged(oldValue);
        }

		/// <summary>
		///  Gets or sets the slider margin. This is a dependency property.
		/// </summary>
        public Thickness SliderMargin
        {
            get { return (Thickness)GetValue(SliderMarginProperty); }
            set { SetValue(SliderMarginProperty, value); }
        }

        private static void OnSliderMarginPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var item = d as C1RadialNumericItem;
            var oldValue = (Thickness)e.OldValue;
            item.OnSliderMarginChanged(oldValue);
        }

		/// <summary>
		///  Gets or sets the pointer style. This is a dependency property.
		/// </summary>
        public Style PointerStyle
        {
            get { return (Style)GetValue(PointerStyleProperty); }
            set { SetValue(PointerStyleProperty, value); }
        }
        
        private static void OnPointerStylePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var item = d as C1RadialNumericItem;
            var oldValue = (Style)e.OldValue;
            item.OnPointerStyleChanged(oldValue);
        }

		/// <summary>
		///  Gets or sets the mark style. This is a dependency property.
		/// </summary>
        public Style MarkStyle
        {
            get { return (Style)GetValue(MarkStyleProperty); }
            set { SetValue(MarkStyleProperty, value); }
        }

        private static void OnMarkStylePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var item = d as C1RadialNumericItem;
            var oldValue = (Style)e.OldValue;
            item.OnMarkStyleChanged(oldValue);
        }

		/// <summary>
		///  Gets or sets the focus cues visibility. This is a dependency property.
		/// </summary>
		public Visibility FocusCuesVisibility
		{
			get { return (Visibility)GetValue(FocusCuesVisibilityProperty); }
			set { SetValue(FocusCuesVisibilityProperty, value); }
		}

		/// <summary>
		///  Gets or sets the disabled cues visibility. This is a dependency property.
		/// </summary>
		public Visibility DisabledCuesVisibility
		{
			get { return (Visibility)GetValue(DisabledCuesVisibilityProperty); }
			set { SetValue(DisabledCuesVisibilityProperty, value); }
		}
        #endregion
    }
}
