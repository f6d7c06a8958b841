using System;
using System.Collections.Generic;
using System.Globalization;
using Windows.UI;
using Windows.UI.Text;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.Gauge
{
	/// <summary>
	/// Represents a decorator that displays tick labels.
	/// </summary>
	public class C1GaugeLabel : C1GaugeDecorator
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="C1GaugeLabel"/> class.
		/// </summary>
		public C1GaugeLabel()
		{
			SetCustomDefaultValues();
		}

		/// <summary>
		/// Identifies the <see cref="Interval"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty IntervalProperty = DependencyProperty.Register(
			"Interval",
			typeof(double),
			typeof(C1GaugeLabel),
			new PropertyMetadata(0.0d, OnIntervalPropertyChanged));

		/// <summary>
		/// Identifies the <see cref="Alignment"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty AlignmentProperty = DependencyProperty.Register(
			"Alignment",
			typeof(C1GaugeAlignment),
			typeof(C1GaugeLabel),
			new PropertyMetadata(C1GaugeAlignment.In, OnAlignmentPropertyChanged));

		/// <summary>
		/// Identifies the <see cref="AlignmentOffset"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty AlignmentOffsetProperty = DependencyProperty.Register(
			"AlignmentOffset",
			typeof(double),
			typeof(C1GaugeLabel),
			new PropertyMetadata(0.0d, OnAlignmentOffsetPropertyChanged));

		/// <summary>
		/// Identifies the <see cref="FontFamily"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty FontFamilyProperty = DependencyProperty.Register(
			"FontFamily",
			typeof(FontFamily),
			typeof(C1GaugeLabel),
			new PropertyMetadata(null, OnFontFamilyPropertyChanged));

		/// <summary>
		/// Identifies the <see cref="FontSize"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty FontSizeProperty = DependencyProperty.Register(
			"FontSize",
			typeof(double),
			typeof(C1GaugeLabel),
			new PropertyMetadata(10.0d, OnFontSizePropertyChanged));

		/// <summary>
		/// Identifies the <see cref="FontStretch"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty FontStretchProperty = DependencyProperty.Register(
			"FontStretch",
			typeof(FontStretch),
			typeof(C1GaugeLabel),
			new PropertyMetadata(null, OnFontStretchPropertyChanged));

		/// <summary>
		/// Identifies the <see cref="FontStyle"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty FontStyleProperty = DependencyProperty.Register(
			"FontStyle",
			typeof(FontStyle),
			typeof(C1GaugeLabel),
			new PropertyMetadata(null, OnFontStylePropertyChanged));

		/// <summary>
		/// Identifies the <see cref="FontWeight"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty FontWeightProperty = DependencyProperty.Register(
			"FontWeight",
			typeof(FontWeight),
			typeof(C1GaugeLabel),
			new PropertyMetadata(null, OnFontWeightPropertyChanged));

		/// <summary>
		/// Identifies the <see cref="Foreground"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ForegroundProperty = DependencyProperty.Register(
			"Foreground",
			typeof(Brush),
			typeof(C1GaugeLabel),
			new PropertyMetadata(new SolidColorBrush(Colors.Transparent), OnForegroundPropertyChanged));

		/// <summary>
		/// Identifies the <see cref="IsRotated"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty IsRotatedProperty = DependencyProperty.Register(
			"IsRotated",
			typeof(bool),
			typeof(C1GaugeLabel),
			new PropertyMetadata(false, OnIsRotatedPropertyChanged));

		/// <summary>
		/// Identifies the <see cref="Format"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty FormatProperty = DependencyProperty.Register(
			"Format",
			typeof(string),
			typeof(C1GaugeLabel),
			new PropertyMetadata("n0", OnFormatPropertyChanged));

		/// <summary>
		/// Identifies the <see cref="TextStyle"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty TextStyleProperty = DependencyProperty.Register(
			"TextStyle",
			typeof(Style),
			typeof(C1GaugeLabel),
			new PropertyMetadata(null, OnTextStylePropertyChanged));

		/// <summary>
		/// Keyed by tick value, so a later ShowVisual for the same value can detach the handler it
		/// attached before. Without this, every redraw would stack one more Loaded handler on that
		/// presenter.
		/// </summary>
		private Dictionary<double, RoutedEventHandler> loadedHandlers = new Dictionary<double, RoutedEventHandler>();
		/// <summary>
		/// Records which font and brush properties have changed at least once. Only these are
		/// copied onto each TextBlock; the rest are left to the TextBlock's own defaults or its
		/// style.
		/// </summary>
		private List<DependencyProperty> _localProperties = new List<DependencyProperty>();
		/// <summary>
		/// Becomes true the first time any presenter's Loaded fires. Until then labels are drawn at
		/// opacity 0 and left unaligned, because alignment works from the laid-out text.
		/// </summary>
		private bool _isLoaded;

		private void SetCustomDefaultValues()
		{
			IsRepeater = true;
		}

		private void Set(DependencyProperty property)
		{
			// Adds each property once only, so repeated changes keep a single entry.
			if (!_localProperties.Contains(property))
				_localProperties.Add(property);
		}

		private bool IsSet(DependencyProperty property)
		{
			return _localProperties.Contains(property);
		}

		/// <summary>
		/// Occurs when the value of the <see cref="IsRotated"/> property changes.
		/// </summary>
		/// <param name="oldValue">The old property value.</param>
		private void OnIsRotatedChanged(bool oldValue)
		{
			UpdateLayout(UpdateLayoutReason.DefinitionChanged);
		}

		/// <summary>
		/// Occurs when the value of the <see cref="Foreground"/> property changes.
		/// </summary>
		/// <param name="oldValue">The old property value.</param>
		private void OnForegroundChanged(Brush oldValue)
		{
			Set(C1GaugeLabel.ForegroundProperty);
			UpdateLayout(UpdateLayoutReason.AppearanceChanged);
		}

		/// <summary>
		/// Occurs when the value of the <see cref="FontWeight"/> property changes.
		/// </summary>
		/// <param name="oldValue">The old property value.</param>
		private void OnFontWeightChanged(FontWeight? oldValue)
		{
			Set(C1GaugeLabel.FontWeightProperty);
			UpdateLayout(UpdateLayoutReason.AppearanceChanged);
		}

		/// <summary>
		/// Occurs when the value of the <see cref="FontStyle"/> property changes.
		/// </summary>
		/// <param name="oldValue">The old property value.</param>
		private void OnFontStyleChanged(FontStyle? oldValue)
		{
			Set(C1GaugeLabel.FontStyleProperty);
			UpdateLayout(UpdateLayoutReason.AppearanceChanged);
		}

		/// <summary>
		/// Occurs when the value of the <see cref="FontStretch"/> property changes.
		/// </summary>
		/// <param name="oldValue">The old property value.</param>
		private void OnFontStretchChanged(FontStretch? oldValue)
		{
			Set(C1GaugeLabel.FontStretchProperty);
			UpdateLayout(UpdateLayoutReason.AppearanceChanged);
		}

		/// <summary>
		/// Occurs when the value of the <see cref="FontSize"/> property changes.
		/// </summary>
		/// <param name="oldValue">The old property value.</param>
		private void OnFontSizeChanged(double? oldValue)
		{
			Set(C1GaugeLabel.FontSizeProperty);
			UpdateLayout(UpdateLayoutReason.AppearanceChanged);
		}

		/// <summary>
		/// Occurs when the value of the <see cref="FontFamily"/> property changes.
		/// </summary>
		/// <param name="oldValue">The old property value.</param>
		private void OnFontFamilyChanged(FontFamily oldValue)
		{
			// A null family is replaced straight away. That assignment re-enters this handler with
			// a non-null value, which records the property and relays out, so FontFamily never
			// stays null after a change.
			if (FontFamily == null)
				FontFamily = new Windows.UI.Xaml.Media.FontFamily("Portable User Interface");
			else
			{
				Set(C1GaugeLabel.FontFamilyProperty);
				UpdateLayout(UpdateLayoutReason.AppearanceChanged);
			}
		}

		/// <summary>
		/// Occurs when the value of the <see cref="Format"/> property changes.
		/// </summary>
		/// <param name="oldValue">The old property value.</param>
		private void OnFormatChanged(string oldValue)
		{
			UpdateLayout(UpdateLayoutReason.AppearanceChanged);
		}

		/// <summary>
		/// Occurs when the value of the <see cref="Alignment"/> property changes.
		/// </summary>
		/// <param name="oldValue">The old property value.</param>
		private void OnAlignmentChanged(C1GaugeAlignment oldValue)
		{
			UpdateLayout(UpdateLayoutReason.AppearanceChanged);
		}

		/// <summary>
		/// Occurs when the value of the <see cref="AlignmentOffset"/> property changes.
		/// </summary>
		/// <param name="oldValue">The old property value.</param>
		private void OnAlignmentOffsetChanged(double oldValue)
		{
			UpdateLayout(UpdateLayoutReason.AppearanceChanged);
		}

		/// <summary>
		/// Occurs when the value of the <see cref="TextStyle"/> property changes.
		/// </summary>
		/// <param name="oldValue">The old property value.</param>
		private void OnTextStyleChanged(Windows.UI.Xaml.Style oldValue)
		{
			UpdateLayout(UpdateLayoutReason.AppearanceChanged);
		}

		/// <summary>
		/// Occurs when the value of the <see cref="Interval"/> property changes.
		/// </summary>
		/// <param name="oldValue">The old property value.</param>
		private void OnIntervalChanged(double oldValue)
		{
			// Negative intervals are clamped to 0. The assignment raises the change again and
			// relays out from there; this outer call then relays out a second time.
			if (Interval < 0d)
				Interval = 0d;
			
			UpdateLayout(UpdateLayoutReason.DefinitionChanged);
		}

		/// <summary>
		/// Gets the values in which the label appears.
		/// </summary>
		protected internal override IList<double> RepeaterValues
		{
			get
			{
				// Values run from CalculatedFrom to CalculatedTo, stepped by Interval.
				return DecoratorUtils.GenerateValues(CalculatedFrom, CalculatedTo, Interval);
			}
		}

		/// <summary>
		/// Determines whether the label is visible for the specified value.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <returns>
		/// <c>True</c> if the label is visible for the specified value; otherwise, <c>false</c>.
		/// </returns>
		protected internal override bool IsVisible(double value)
		{
			// With no context the decorator is not attached to a gauge, so nothing is visible.
			if (Context == null)
				return false;

			// Values generated outside the gauge's Minimum..Maximum get no label.
			return DecoratorUtils.IsInRange(value, Context.Gauge.Minimum, Context.Gauge.Maximum);
		}

		/// <summary>
		/// Visualizes the decorator.
		/// </summary>
		/// <param name="context">The context.</param>
		/// <param name="value">The value.</param>
		protected internal override void ShowVisual(GaugeDrawingContext context, double value)
		{
			base.ShowVisual(context, value);

			var presenter = GetPresenter(context, value);
			// Formats with the current UI culture. With the default "n0", 1234.4 shows as "1,234"
			// under en-US.
			var label = new TextBlock
			{
				Text = value.ToString(Format, CultureInfo.CurrentUICulture),
				VerticalAlignment = VerticalAlignment.Top,
				HorizontalAlignment = HorizontalAlignment.Left,
				UseLayoutRounding = false
			};
			var tb = label;

			// Registered defaults never reach the text unless the property was changed. A
			// transparent Foreground or a FontSize of 10 has no effect until it has been assigned.
			if (IsSet(C1GaugeLabel.ForegroundProperty))
				tb.Foreground = Foreground;
			if (IsSet(C1GaugeLabel.FontSizeProperty))
				tb.FontSize = FontSize;
			if (IsSet(C1GaugeLabel.FontFamilyProperty))
				tb.FontFamily = FontFamily;
			if (IsSet(C1GaugeLabel.FontStretchProperty))
				tb.FontStretch = FontStretch;
			if (IsSet(C1GaugeLabel.FontStyleProperty))
				tb.FontStyle = FontStyle;
			if (IsSet(C1GaugeLabel.FontWeightProperty))
				tb.FontWeight = FontWeight;

			// TextStyle wins over the gauge's DefaultTextStyle. The values copied above are local
			// values, so they take precedence over setters in either style.
			if (TextStyle != null)
				tb.Style = TextStyle;
			else if (Context.Gauge.DefaultTextStyle != null)
				tb.Style = Context.Gauge.DefaultTextStyle;

			presenter.Content = tb;

			// After the first Loaded has fired, later labels are revealed and aligned at once.
			// Before that, they stay hidden until the handler below runs.
			if (_isLoaded)
			{
				presenter.Opacity = Opacity;
				Context.Gauge.ApplyAlignment(tb, Alignment, AlignmentOffset, value);
			}
			else
				presenter.Opacity = 0d;

			presenter.Visibility = Visibility;

			// Finds the handler this decorator attached earlier for this value, so it can be
			// removed before a new one is added.
			RoutedEventHandler handler = loadedHandlers.ContainsKey(value) ? loadedHandlers[value] : null;
			if (handler != null)
				presenter.Loaded -= handler;

			// Captures this call's TextBlock and value. When the presenter enters the tree, it
			// shows and aligns the label and marks the decorator as loaded.
			handler = (s, a) =>
			{
				presenter.Opacity = Opacity;
				Context.Gauge.ApplyAlignment(tb, Alignment, AlignmentOffset, value);
				_isLoaded = true;
			};
			presenter.Loaded += handler;
			loadedHandlers[value] = handler;

			// Slot 0 of the presenter's transform group holds the placement for the value.
			// IsRotated decides whether the label turns with its tick.
			DecoratorUtils.TransformGroup(presenter, 1).Children[0] = Context.Gauge.GetTransform(value, CalculatedLocation, IsRotated);
		}

		#region C1GaugeLabel

		/// <summary>
		/// Gets or sets the tick interval for the labels.
		/// </summary>
		public double Interval
		{
			get { return (double)GetValue(IntervalProperty); }
			set { SetValue(IntervalProperty, value); }
		}

		private static void OnIntervalPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			// The property is registered for this type, so d is taken to be a C1GaugeLabel.
			var label = d as C1GaugeLabel;
			var oldValue = (double)e.OldValue;
			label.OnIntervalChanged(oldValue);
		}

		/// <summary>
		/// Gets or sets the relative location of the labels.
		/// </summary>
		public C1GaugeAlignment Alignment
		{
			get { return (C1GaugeAlignment)GetValue(AlignmentProperty); }
			set { SetValue(AlignmentProperty, value); }
		}

		private static void OnAlignmentPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var label = d as C1GaugeLabel;
			var oldValue = (C1GaugeAlignment)e.OldValue;
			label.OnAlignmentChanged(oldValue);
		}

		/// <summary>
		/// Gets or sets the additional offset for the labels.
		/// </summary>
		public double AlignmentOffset
		{
			get { return (double)GetValue(AlignmentOffsetProperty); }
			set { SetValue(AlignmentOffsetProperty, value); }
		}

		private static void OnAlignmentOffsetPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var label = d as C1GaugeLabel;
			var oldValue = (double)e.OldValue;
			label.OnAlignmentOffsetChanged(oldValue);
		}

		/// <summary>
		/// Gets or sets the font family of the label.
		/// </summary>
		public Windows.UI.Xaml.Media.FontFamily FontFamily
		{
			get { return (Windows.UI.Xaml.Media.FontFamily)GetValue(FontFamilyProperty); }
			set { SetValue(FontFamilyProperty, value); }
		}

		private static void OnFontFamilyPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var label = d as C1GaugeLabel;
			var oldValue = (Windows.UI.Xaml.Media.FontFamily)e.OldValue;
			label.OnFontFamilyChanged(oldValue);
		}

		/// <summary>
		/// Gets or sets the font size of the label.
		/// </summary>
		public double FontSize
		{
			get { return (double)GetValue(FontSizeProperty); }
			set { SetValue(FontSizeProperty, value); }
		}

		private static void OnFontSizePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var label = d as C1GaugeLabel;
			var oldValue = (double)e.OldValue;
			label.OnFontSizeChanged(oldValue);
		}

		/// <summary>
		/// Gets or sets the font stretch of the label.
		/// </summary>
		public FontStretch FontStretch
		{
			get { return (FontStretch)GetValue(FontStretchProperty); }
			set { SetValue(FontStretchProperty, value); }
		}

		private static void OnFontStretchPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var label = d as C1GaugeLabel;
			var oldValue = (FontStretch?)e.OldValue;
			label.OnFontStretchChanged(oldValue);
		}

		/// <summary>
		/// Gets or sets the style of the font that is used to draw the label.
		/// </summary>
		public FontStyle FontStyle
		{
			get { return (FontStyle)GetValue(FontStyleProperty); }
			set { SetValue(FontStyleProperty, value); }
		}

		private static void OnFontStylePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var label = d as C1GaugeLabel;
			var oldValue = (FontStyle?)e.OldValue;
			label.OnFontStyleChanged(oldValue);
		}

		/// <summary>
		/// Gets or sets the weight or thickness of the specified font.
		/// </summary>
		public FontWeight FontWeight
		{
			get { return (FontWeight)GetValue(FontWeightProperty); }
			set { SetValue(FontWeightProperty, value); }
		}

		private static void OnFontWeightPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var label = d as C1GaugeLabel;
			var oldValue = (FontWeight?)e.OldValue;
			label.OnFontWeightChanged(oldValue);
		}

		/// <summary>
		/// Gets or sets the brush that paints the labels' text.
		/// </summary>
		public Brush Foreground
		{
			get { return (Brush)GetValue(ForegroundProperty); }
			set { SetValue(ForegroundProperty, value); }
		}

		private static void OnForegroundPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var label = d as C1GaugeLabel;
			var oldValue = (Brush)e.OldValue;
			label.OnForegroundChanged(oldValue);
		}

		/// <summary>
		/// Gets or sets a value that determines whether each label is rotated according to its respective tick.
		/// </summary>
		public bool IsRotated
		{
			get { return (bool)GetValue(IsRotatedProperty); }
			set { SetValue(IsRotatedProperty, value); }
		}

		private static void OnIsRotatedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var label = d as C1GaugeLabel;
			var oldValue = (bool)e.OldValue;
			label.OnIsRotatedChanged(oldValue);
		}

		/// <summary>
		/// Gets or sets the format string that is used to render the labels.
		/// </summary>
		public string Format
		{
			get { return (string)GetValue(FormatProperty); }
			set { SetValue(FormatProperty, value); }
		}

		private static void OnFormatPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var label = d as C1GaugeLabel;
			var oldValue = (string)e.OldValue;
			label.OnFormatChanged(oldValue);
		}

		/// <summary>
		/// Gets or sets the style that is used when rendering the labels.
		/// </summary>
		public Style TextStyle
		{
			get { return (Style)GetValue(TextStyleProperty); }
			set { SetValue(TextStyleProperty, value); }
		}

		private static void OnTextStylePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var label = d as C1GaugeLabel;
			var oldValue = (Style)e.OldValue;
			label.OnTextStyleChanged(oldValue);
		}

		#endregion
	}
}
