using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Input;
using System.Windows.Input;

namespace C1.Xaml
{
	public partial class C1NumericBox
	{
		/// <summary>
		/// Gets or sets the format to apply to the text value.
		/// </summary>
		public string Format
		{
			get { return (string)GetValue(FormatProperty); }
			set { SetValue(FormatProperty, value); }
		}

		/// <summary>
		/// The change callbacks cast without a null check and assume the object is always a
		/// C1NumericBox.
		/// </summary>
		private static void OnFormatPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var nb = d as C1NumericBox;
			var oldFormat = (string)e.OldValue;
			nb.OnFormatChanged(oldFormat);
		}

		/// <summary>
		/// Gets or sets the upper limit of acceptable values for the <see cref="C1NumericBox"/>.
		/// </summary>
		public double Maximum
		{
			get { return (double)GetValue(MaximumProperty); }
			set { SetValue(MaximumProperty, value); }
		}

		private static void OnMaximumPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var nb = d as C1NumericBox;
			var oldValue = (double)e.OldValue;
			nb.OnMaximumChanged(oldValue);
		}

		/// <summary>
		/// Gets or sets the lower limit of acceptable values for the <see cref="C1NumericBox"/>.
		/// </summary>
		public double Minimum
		{
			get { return (double)GetValue(MinimumProperty); }
			set { SetValue(MinimumProperty, value); }
		}

		private static void OnMinimumPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var nb = d as C1NumericBox;
			var oldValue = (double)e.OldValue;
			nb.OnMinimumChanged(oldValue);
		}

		/// <summary>
		/// Gets or sets amount that changed value when incremented or decremented.
		/// </summary>
		public double Increment
		{
			get { return (double)GetValue(IncrementProperty); }
			set { SetValue(IncrementProperty, value); }
		}

		/// <summary>
		/// Gets or sets value of this <see cref="C1NumericBox"/>.
		/// </summary>
		public double Value
		{
			get { return (double)GetValue(ValueProperty); }
			set { SetValue(ValueProperty, value); }
		}

		/// <summary>
		/// Value is the stored number, not the displayed one; with percent or scaling formats the
		/// text differs from it by the value scale.
		/// </summary>
		private static void OnValuePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var nb = d as C1NumericBox;
			var oldValue = (double)e.OldValue;
			nb.OnValueChanged(oldValue);
		}

		/// <summary>
		/// Gets or sets a value indicating whether show or hide the buttons.
		/// </summary>
		public bool ShowButtons
		{
			get { return (bool)GetValue(ShowButtonsProperty); }
			set { SetValue(ShowButtonsProperty, value); }
		}

		private static void OnShowButtonsPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var nb = d as C1NumericBox;
			nb.ChangeVisualStateButtonsVisibility(true);
		}

		/// <summary>
		/// Gets or sets whether the <see cref="C1NumericBox"/> displays numeric data as read only text (default is false).
		/// </summary>
		public bool IsReadOnly
		{
			get { return (bool)GetValue(IsReadOnlyProperty); }
			set { SetValue(IsReadOnlyProperty, value); }
		}

		private static void OnIsReadOnlyPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var nb = d as C1NumericBox;
			var oldValue = (bool)e.OldValue;
			nb.OnIsReadOnlyChanged(oldValue);
		}

		/// <summary>
		/// Gets or sets a value indicating whether the numeric data is aligned in the <see cref="C1NumericBox"/> (default is Right).
		/// </summary>
		public TextAlignment TextAlignment
		{
			get { return (TextAlignment)GetValue(TextAlignmentProperty); }
			set { SetValue(TextAlignmentProperty, value); }
		}

		/// <summary>
		/// The getter reads the inner text box directly and needs the template applied; the setter
		/// writes a separate internal property the box does not read.
		/// </summary>
		internal string Text
		{
			get { return GetTextValue(); }
			set { SetValue(TextProperty, value); }
		}

		/// <summary>
		/// Gets or sets the index of the current text selection in the control.
		/// </summary>
		public int SelectionStart
		{
			get { return (int)GetValue(SelectionStartProperty); }
			set { SetValue(SelectionStartProperty, value); }
		}

		/// <summary>
		/// Gets or sets the number of characters in the current selection in the control.
		/// </summary>
		public int SelectionLength
		{
			get { return (int)GetValue(SelectionLengthProperty); }
			set { SetValue(SelectionLengthProperty, value); }
		}
		/// <summary>
		/// Gets or sets a value indicating whether the value may be double.NaN when the text is empty.
		/// </summary>
		public bool AllowNull
		{
			get { return (bool)GetValue(AllowNullProperty); }
			set { SetValue(AllowNullProperty, value); }
		}
		/// <summary>
		/// Gets or sets how long the buttons continue to repeat its action when held down.
		/// </summary>
		public int Delay
		{
			get { return (int)GetValue(DelayProperty); }
			set { SetValue(DelayProperty, value); }
		}
		/// <summary>
		/// Gets or sets the desired time, in milliseconds, of the auto-repeat of value change during button hold action
		/// </summary>
		public int Interval
		{
			get { return (int)GetValue(IntervalProperty); }
			set { SetValue(IntervalProperty, value); }
		}

		private static void OnIntervalPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var nb = d as C1NumericBox;
			var oldValue = (int)e.OldValue;
			nb.OnIntervalChanged(oldValue);
		}

		/// <summary>
		/// Gets or sets the input scope used for text entry in the <see cref="C1NumericBox"/>.
		/// </summary>
		public InputScope InputScope
		{
			get { return (InputScope)GetValue(InputScopeProperty); }
			set { SetValue(InputScopeProperty, value); }
		}
		/// <summary>
		/// Gets or sets the text displayed in the text element when the control does not have content.
		/// </summary>
		public object Watermark
		{
			get { return GetValue(WatermarkProperty); }
			set { SetValue(WatermarkProperty, value); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the <see cref="C1NumericBox"/> should respond to up or down keys (default is True).
		/// </summary>
		public bool HandleUpDownKeys
		{
			get { return (bool)GetValue(HandleUpDownKeysProperty); }
			set { SetValue(HandleUpDownKeysProperty, value); }
		}

		/// <summary>
		/// Gets or sets a value indicating how values should be validated against minimum and maximum Value.
		/// </summary>
		public RangeValidationMode RangeValidationMode
		{
			get { return (RangeValidationMode)GetValue(RangeValidationModeProperty); }
			set { SetValue(RangeValidationModeProperty, value); }
		}
	}
}
