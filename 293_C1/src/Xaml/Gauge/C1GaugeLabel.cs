using System;
using System.Collections.Generic;
using Windows.Foundation;
using Windows.UI;
using Windows.UI.Text;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.Gauge
{
    /// <summary>
    /// Represents a label of the gauge that is used to display values on the axis.
    /// </summary>
    public class C1GaugeLabel : C1GaugeDecorator
    {
        /// <summary>
        /// Never read or written in the shown code.
        /// </summary>
        private bool _isLoaded;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1GaugeLabel"/> class.
        /// </summary>
        public C1GaugeLabel()
        {
            SetCustomDefaultValues();
        }

        /// <summary>
        /// Custom set default return values for properties defined by C1Xaml coding.
        /// </summary>
        private void SetCustomDefaultValues()
        {
            // Labels repeat along the axis, one for each value from RepeaterValues, instead of
            // being drawn once.
            this.IsRepeater = true;
        }

        /// <summary>
        /// Associates a property with this instance.
        /// </summary>
        /// <param name="property">The property to attach.</param>
        private void Set(DependencyProperty property)
        {
            // Each property is added only once, so the list stays free of duplicates however often
            // it changes.
            if (!_localProperties.Contains(property))
            {
                _localProperties.Add(property);
            }
        }

        /// <summary>
        /// Detects whether property was changed by user.
        /// </summary>
        /// <param name="property">The <see cref="DependencyProperty"/> to check.</param>
        /// <returns>if true property was updated by user, if false property still contains default value.</returns>
        private bool IsSet(DependencyProperty property)
        {
            // Tells a user-set value apart from the registered default. The change handlers below
            // feed the list, and nothing removes an entry from it.
            return _localProperties.Contains(property);
        }

        #region Internal, Private Methods

        private void OnIsRotatedChanged(bool oldValue)
        {
            // Rotation changes the label geometry, so a full definition update is requested rather
            // than an appearance one.
            this.UpdateLayout(UpdateLayoutReason.DefinitionChanged);
        }

        private void OnForegroundChanged(Brush oldValue)
        {
            // Recorded as set by the user so it is not treated as the default brush.
            Set(ForegroundProperty);
            this.UpdateLayout(UpdateLayoutReason.AppearanceChanged);
        }

        private void OnFontWeightChanged(FontWeight? oldValue)
        {
            Set(FontWeightProperty);
            this.UpdateLayout(UpdateLayoutReason.AppearanceChanged);
        }

        private void OnFontStyleChanged(FontStyle? oldValue)
        {
            Set(FontStyleProperty);
            this.UpdateLayout(UpdateLayoutReason.AppearanceChanged);
        }

        private void OnFontStretchChanged(FontStretch? oldValue)
        {
            Set(FontStretchProperty);
            this.UpdateLayout(UpdateLayoutReason.AppearanceChanged);
        }

        private void OnFontSizeChanged(double? oldValue)
        {
            Set(FontSizeProperty);
            this.UpdateLayout(UpdateLayoutReason.AppearanceChanged);
        }

        private void OnFontFamilyChanged(FontFamily oldValue)
        {
            // A null family is replaced with a default font. Setting it fires this handler again,
            // and that second call takes the else branch, records the property and updates the
            // layout.
            if (FontFamily == null)
            {
                FontFamily = new FontFamily("Portable User Interface");
            }
            else
            {
                Set(FontFamilyProperty);
                this.UpdateLayout(UpdateLayoutReason.AppearanceChanged);
            }
        }

        private void OnFormatChanged(string oldValue)
        {
            this.UpdateLayout(UpdateLayoutReason.AppearanceChanged);
        }


        private void OnAlignmentChanged(C1GaugeAlignment oldValue)
        {
            this.UpdateLayout(UpdateLayoutReason.AppearanceChanged);
        }

        private void OnAlignmentOffsetChanged(double oldValue)
        {
            this.UpdateLayout(UpdateLayoutReason.AppearanceChanged);
        }

        private void OnTextStyleChanged(Style oldValue)
        {
            this.UpdateLayout(UpdateLayoutReason.AppearanceChanged);
        }

        private void OnIntervalChanged(double oldValue)
        {
            // A negative interval is clamped to 0. The assignment fires this handler again, which
            // then finds 0 and updates the layout; the first call also updates, so the layout is
            // refreshed twice.
            if (this.Interval < 0)
            {
                this.Interval = 0;
            }
            // The interval decides which values get a label, so the set of repeated labels has to
            // be rebuilt.
            this.UpdateLayout(UpdateLayoutReason.DefinitionChanged);
        }
        #endregion

        #region Override Methods
        /// <summary>
        /// Acquires the values of decorator for repeating.
        /// </summary>
        protected internal override IList<double> RepeaterValues => DecoratorUtils.GenerateValues(this.CalculatedFrom, this.CalculatedTo, this.Interval);

        /// <summary>
        /// Determines whether current value is visible.
        /// </summary>
        /// <param name="value">The value to verify.</param>
        /// <returns>If true decorator is visible, in false - not.</returns>
        protected internal override bool IsVisible(double value)
        {
            // A label that is not in a gauge's decorator collection has no gauge range to check
            // against, so it is hidden.
            if (this.Context == null)
            {
                return false;
            }

            // Only values inside the gauge's Minimum..Maximum range are shown.
            return DecoratorUtils.IsInRange(value, Context.Gauge.Minimum, this.Context.Gauge.Maximum);
        }
        #endregion
        #region Properties

        /// <summary>
        /// Keyed by value. Never used in the shown code.
        /// </summary>
        private Dictionary<double, RoutedEventHandler> loadedHandlers = new Dictionary<double, RoutedEventHandler>();
        #endregion
        #region Dependency Properties

        /// <summary>
        /// Identifies the <see cref="Interval"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IntervalProperty =
            DependencyProperty.Register("Interval", typeof(double), typeof(C1GaugeLabel), new PropertyMetadata(0.0, OnIntervalPropertyChanged));

        /// <summary>
        /// Specifies the distance between displayed labels.
        /// </summary>
        public double Interval
        {
            get { return (double)GetValue(IntervalProperty); }
            set { SetValue(IntervalProperty, value); }
        }

        private static void OnIntervalPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {

            C1GaugeLabel ctl = d as C1GaugeLabel;

            // The unboxing cast throws if the previous value was not a boxed double.
            double oldValue = (double)e.OldValue;

            ctl.OnIntervalChanged(oldValue);
        }

        /// <summary>
        /// Identifies the <see cref="Alignment"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty AlignmentProperty =
            DependencyProperty.Register("Alignment", typeof(C1GaugeAlignment), typeof(C1GaugeLabel), new PropertyMetadata(C1GaugeAlignment.In, OnAlignmentPropertyChanged));

        /// <summary>
        /// Gets or sets the position of the decorator on the parent <see cref="C1GaugeDecoratorPanel" />. See <see cref="C1GaugeAlignment" />.
        /// </summary>
        public C1GaugeAlignment Alignment
        {
            get { return (C1GaugeAlignment)GetValue(AlignmentProperty); }
            set { SetValue(AlignmentProperty, value); }
        }

        private static void OnAlignmentPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {

            C1GaugeLabel ctl = d as C1GaugeLabel;

            C1GaugeAlignment oldValue = (C1GaugeAlignment)e.OldValue;

            ctl.OnAlignmentChanged(oldValue);
        }

        /// <summary>
        /// Identifies the <see cref="AlignmentOffset"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty AlignmentOffsetProperty =
            DependencyProperty.Register("AlignmentOffset", typeof(double), typeof(C1GaugeLabel), new PropertyMetadata(0.0, OnAlignmentOffsetPropertyChanged));

        /// <summary>
        /// Gets or sets a value that determines the offset distance of the decorator from the <see cref="C1GaugeDecoratorPanel" />.
        /// </summary>
        public double AlignmentOffset
        {
            get { return (double)GetValue(AlignmentOffsetProperty); }
            set { SetValue(AlignmentOffsetProperty, value); }
        }

        private static void OnAlignmentOffsetPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {

            C1GaugeLabel ctl = d as C1GaugeLabel;

            double oldValue = (double)e.OldValue;

            ctl.OnAlignmentOffsetChanged(oldValue);
        }



        /// <summary>
        /// Identifies the <see cref="FontFamily"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty FontFamilyProperty =
            DependencyProperty.Register("FontFamily", typeof(FontFamily), typeof(C1GaugeLabel), new PropertyMetadata(null, OnFontFamilyPropertyChanged));

        /// <summary>
        /// Gets or sets a value that determines the font family of the C1GaugeLabel.
        /// </summary>
        public FontFamily FontFamily
        {
            get { return (FontFamily)GetValue(FontFamilyProperty); }
            set { SetValue(FontFamilyProperty, value); }
        }

        private static void OnFontFamilyPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {

            C1GaugeLabel ctl = d as C1GaugeLabel;

            FontFamily oldValue = (FontFamily)e.OldValue;

            ctl.OnFontFamilyChanged(oldValue);
        }



        /// <summary>
        /// Identifies the <see cref="FontSize"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty FontSizeProperty =
            DependencyProperty.Register("FontSize", typeof(double), typeof(C1GaugeLabel), new PropertyMetadata(10.0, OnFontSizePropertyChanged));

        /// <summary>
        /// Gets or sets a value that determines the font size of <see cref="C1GaugeLabel" /> text.
        /// </summary>
        public double FontSize
        {
            get { return (double)GetValue(FontSizeProperty); }
            set { SetValue(FontSizeProperty, value); }
        }

        private static void OnFontSizePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {

            C1GaugeLabel ctl = d as C1GaugeLabel;

            double oldValue = (double)e.OldValue;

            ctl.OnFontSizeChanged(oldValue);
        }



        /// <summary>
        /// Identifies the <see cref="FontStretch"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty FontStretchProperty =
            DependencyProperty.Register("FontStretch", typeof(FontStretch), typeof(C1GaugeLabel), new PropertyMetadata(FontStretch.Normal, OnFontStretchPropertyChanged));

        /// <summary>
        /// Gets or sets a value that determines the font stretch of the <see cref="C1GaugeLabel" />.
        /// </summary>
        public FontStretch FontStretch
        {
            get { return (FontStretch)GetValue(FontStretchProperty); }
            set { SetValue(FontStretchProperty, value); }
        }

        private static void OnFontStretchPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {

            C1GaugeLabel ctl = d as C1GaugeLabel;

            FontStretch oldValue = (FontStretch)e.OldValue;

            ctl.OnFontStretchChanged(oldValue);
        }



        /// <summary>
        /// Identifies the <see cref="FontStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty FontStyleProperty =
            DependencyProperty.Register("FontStyle", typeof(FontStyle), typeof(C1GaugeLabel), new PropertyMetadata(FontStyle.Normal, OnFontStylePropertyChanged));

        /// <summary>
        /// Gets or sets a value that determines the font style of the <see cref="C1GaugeLabel" />.
        /// </summary>
        public FontStyle FontStyle
        {
            get { return (FontStyle)GetValue(FontStyleProperty); }
            set { SetValue(FontStyleProperty, value); }
        }

        private static void OnFontStylePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {

            C1GaugeLabel ctl = d as C1GaugeLabel;

            FontStyle oldValue = (FontStyle)e.OldValue;

            ctl.OnFontStyleChanged(oldValue);
        }



        /// <summary>
        /// Identifies the <see cref="FontWeight"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty FontWeightProperty =
            DependencyProperty.Register("FontWeight", typeof(FontWeight), typeof(C1GaugeLabel), new PropertyMetadata(FontWeights.Normal, OnFontWeightPropertyChanged));

        /// <summary>
        /// Gets or sets a value that determines the font weight of the <see cref="C1GaugeLabel" />.
        /// </summary>
        public FontWeight FontWeight
        {
            get { return (FontWeight)GetValue(FontWeightProperty); }
            set { SetValue(FontWeightProperty, value); }
        }

        private static void OnFontWeightPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {

            C1GaugeLabel ctl = d as C1GaugeLabel;

            FontWeight oldValue = (FontWeight)e.OldValue;

            ctl.OnFontWeightChanged(oldValue);
        }



        /// <summary>
        /// Identifies the <see cref="Foreground"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ForegroundProperty =
            DependencyProperty.Register("Foreground", typeof(Brush), typeof(C1GaugeLabel), new PropertyMetadata(new SolidColorBrush(Colors.Transparent), OnForegroundPropertyChanged));

        /// <summary>
        /// Gets or sets a value that determines the color of <see cref="C1GaugeLabel" /> text.
        /// </summary>
        public Brush Foreground
        {
            get { return (Brush)GetValue(ForegroundProperty); }
            set { SetValue(ForegroundProperty, value); }
        }

        private static void OnForegroundPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {

            C1GaugeLabel ctl = d as C1GaugeLabel;

            Brush oldValue = (Brush)e.OldValue;

            ctl.OnForegroundChanged(oldValue);
        }

        /// <summary>
        /// Identifies the <see cref="IsRotated"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsRotatedProperty =
            DependencyProperty.Register("IsRotated", typeof(bool), typeof(C1GaugeLabel), new PropertyMetadata(false, OnIsRotatedPropertyChanged));

        /// <summary>
        /// Gets or sets whether <see cref="C1GaugeLabel" /> text blocks are rotated according to position on the circle.
        /// </summary>
        public bool IsRotated
        {
            get { return (bool)GetValue(IsRotatedProperty); }
            set { SetValue(IsRotatedProperty, value); }
        }

        private static void OnIsRotatedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {

            C1GaugeLabel ctl = d as C1GaugeLabel;

            bool oldValue = (bool)e.OldValue;

            ctl.OnIsRotatedChanged(oldValue);
        }


        /// <summary>
        /// Identifies the <see cref="Format"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty FormatProperty =
            DependencyProperty.Register("Format", typeof(string), typeof(C1GaugeLabel), new PropertyMetadata("n0", OnFormatPropertyChanged));

        /// <summary>
        /// Gets or sets a string that defines the format of the label text.
        /// </summary>
        public string Format
        {
            get { return (string)GetValue(FormatProperty); }
            set { SetValue(FormatProperty, value); }
        }

        private static void OnFormatPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {

            C1GaugeLabel ctl = d as C1GaugeLabel;

            string oldValue = (string)e.OldValue;

            ctl.OnFormatChanged(oldValue);
        }



        /// <summary>
        /// Identifies the <see cref="TextStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TextStyleProperty =
            DependencyProperty.Register("TextStyle", typeof(Style), typeof(C1GaugeLabel), new PropertyMetadata(null, OnTextStylePropertyChanged));

        /// <summary>
        /// Gets or sets a value that determines the style of the TextBlock class.
        /// </summary>
        public Style TextStyle
        {
            get { return (Style)GetValue(TextStyleProperty); }
            set { SetValue(TextStyleProperty, value); }
        }

        private static void OnTextStylePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {

            C1GaugeLabel ctl = d as C1GaugeLabel;

            Style oldValue = (Style)e.OldValue;

            ctl.OnTextStyleChanged(oldValue);
        }


        /// <summary>
        /// Properties the user has changed at least once; filled by Set and read by IsSet.
        /// </summary>
        private List<DependencyProperty> _localProperties = new List<DependencyProperty>();
        #endregion
    }
}
