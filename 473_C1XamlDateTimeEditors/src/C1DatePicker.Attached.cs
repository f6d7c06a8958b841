using System;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.DateTimeEditors
{
	public partial class C1DatePicker : Control
	{
		/// <summary>
		/// Identifies the <see cref="AllowNull"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty AllowNullProperty =
			DependencyProperty.Register("AllowNull", typeof(bool), typeof(C1DatePicker), new PropertyMetadata(false, OnAllowNullPropertyChanged));

		/// <summary>
		/// Identifies the <see cref="CalendarStyle"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty CalendarStyleProperty =
			DependencyProperty.Register("CalendarStyle", typeof(Style), typeof(C1DatePicker), new PropertyMetadata(null, OnCalendarStylePropertyChanged));

		/// <summary>
		/// Identifies the <see cref="CornerRadius"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty CornerRadiusProperty =
			DependencyProperty.Register("CornerRadius", typeof(CornerRadius), typeof(C1DatePicker), null);

		/// <summary>
		/// Identifies the <see cref="CustomFormat"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty CustomFormatProperty =
			DependencyProperty.Register("CustomFormat", typeof(string), typeof(C1DatePicker), new PropertyMetadata(null, OnCustomFormatPropertyChanged));

		/// <summary>
		/// Identifies the <see cref="DisplayDate"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty DisplayDateProperty =
			DependencyProperty.Register("DisplayDate", typeof(DateTime), typeof(C1DatePicker), new PropertyMetadata(DateTime.Today, OnDisplayDateChanged));

		/// <summary>
		/// Identifies the <see cref="DisplayDateEnd"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty DisplayDateEndProperty =
			DependencyProperty.Register("DisplayDateEnd", typeof(DateTime?), typeof(C1DatePicker), new PropertyMetadata(null, OnDisplayDateEndChanged));

		/// <summary>
		/// Identifies the <see cref="DisplayDateStart"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty DisplayDateStartProperty =
			DependencyProperty.Register("DisplayDateStart", typeof(DateTime?), typeof(C1DatePicker), new PropertyMetadata(null, OnDisplayDateStartChanged));


		/// <summary>
		/// Identifies the <see cref="FirstDayOfWeek"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty FirstDayOfWeekProperty =
			DependencyProperty.Register("FirstDayOfWeek", typeof(DayOfWeek), typeof(C1DatePicker), new PropertyMetadata(DayOfWeek.Sunday, OnFirstDayOfWeekPropertyChanged));

		/// <summary>
		/// Identifies the <see cref="IsDropDownOpen"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty IsDropDownOpenProperty =
			DependencyProperty.Register("IsDropDownOpen", typeof(bool), typeof(C1DatePicker), new PropertyMetadata(false, OnIsDropDownOpenPropertyChanged));

		/// <summary>
		/// Identifies the <see cref="IsReadOnly"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty IsReadOnlyProperty =
			DependencyProperty.Register("IsReadOnly", typeof(bool), typeof(C1DatePicker), new PropertyMetadata(false, OnIsReadOnlyPropertyChanged));

		/// <summary>
		/// Identifies the <see cref="Mask"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty MaskProperty =
			DependencyProperty.Register("Mask", typeof(string), typeof(C1DatePicker), new PropertyMetadata(string.Empty, OnMaskPropertyChanged));

		/// <summary>
		/// Identifies the <see cref="Prompt"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty PromptProperty =
			DependencyProperty.Register("Prompt", typeof(string), typeof(C1DatePicker), new PropertyMetadata("_", OnPromptPropertyChanged));

		/// <summary>
		/// Identifies the <see cref="SelectedDate"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty SelectedDateProperty =
			DependencyProperty.Register("SelectedDate", typeof(DateTime?), typeof(C1DatePicker), new PropertyMetadata(null, OnSelectedDateChanged));

		/// <summary>
		/// Identifies the <see cref="SelectedDateFormat"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty SelectedDateFormatProperty =
			DependencyProperty.Register("SelectedDateFormat", typeof(C1DatePickerFormat), typeof(C1DatePicker), new PropertyMetadata(C1DatePickerFormat.Short, OnSelectedDateFormatPropertyChanged));

		/// <summary>
		/// Identifies the <see cref="Text"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty TextProperty =
			DependencyProperty.Register("Text", typeof(string), typeof(C1DatePicker), new PropertyMetadata(string.Empty, OnTextPropertyChanged));

		/// <summary>
		/// Identifies the <see cref="Watermark"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty WatermarkProperty =
			DependencyProperty.Register("Watermark", typeof(object), typeof(C1DatePicker), new PropertyMetadata((object)null, OnWatermarkPropertyChanged));

		/// <summary>
		/// Identifies the <see cref="FocusCuesVisibility"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty FocusCuesVisibilityProperty =
			DependencyProperty.Register("FocusCuesVisibility", typeof(Visibility), typeof(C1DatePicker), new PropertyMetadata(Visibility.Visible));

		/// <summary>
		/// Identifies the <see cref="DisabledCuesVisibility"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty DisabledCuesVisibilityProperty =
			DependencyProperty.Register("DisabledCuesVisibility", typeof(Visibility), typeof(C1DatePicker), new PropertyMetadata(Visibility.Visible));

		/// <summary>
		/// Identifies the <see cref="IsFocused"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty IsFocusedProperty =
			DependencyProperty.Register("IsFocused", typeof(bool), typeof(C1DatePicker), new PropertyMetadata(false, OnIsFocusedPropertyChanged));

		/// <summary>
		/// Identifies the <see cref="ValidationDecoratorStyle"/> dependency property.
		/// </summary>		
		public static readonly DependencyProperty ValidationDecoratorStyleProperty =
			DependencyProperty.Register("ValidationDecoratorStyle", typeof(Style), typeof(C1DatePicker), null);

		/// <summary>
		/// Identifies the <see cref="MouseOverBrush"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty MouseOverBrushProperty =
			DependencyProperty.Register("MouseOverBrush", typeof(Brush), typeof(C1DatePicker), null);

		/// <summary>
		/// Identifies the <see cref="PressedBrush"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty PressedBrushProperty =
			DependencyProperty.Register("PressedBrush", typeof(Brush), typeof(C1DatePicker), null);

		/// <summary>
		/// Identifies the <see cref="FocusBrush"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty FocusBrushProperty =
			DependencyProperty.Register("FocusBrush", typeof(Brush), typeof(C1DatePicker), null);

		/// <summary>
		/// Identifies the <see cref="ButtonBackground"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ButtonBackgroundProperty =
			DependencyProperty.Register("ButtonBackground", typeof(Brush), typeof(C1DatePicker), null);

		/// <summary>
		/// Identifies the <see cref="ButtonForeground"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ButtonForegroundProperty =
			DependencyProperty.Register("ButtonForeground", typeof(Brush), typeof(C1DatePicker), null);

		/// <summary>
		/// When false, a null SelectedDate is replaced with DateTime.Today both here and when the
		/// text is emptied.
		/// </summary>
		public bool AllowNull
		{
			get
			{
				return (bool)GetValue(AllowNullProperty);
			}
			set
			{
				SetValue(AllowNullProperty, value);
			}
		}

		/// <summary>
		/// Setting AllowNull to false fills an existing null SelectedDate with a date.
		/// </summary>
		private static void OnAllowNullPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var obj = d as C1DatePicker;
			bool oldValue = (bool)e.OldValue;
			obj.OnAllowNullChanged(oldValue);
		}

		public Style CalendarStyle
		{
			get
			{
				return (Style)GetValue(CalendarStyleProperty);
			}
			set
			{
				SetValue(CalendarStyleProperty, value);
			}
		}

		private static void OnCalendarStylePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var obj = d as C1DatePicker;
			Style oldValue = (Style)e.OldValue;
			obj.OnCalendarStyleChanged(oldValue);
		}


		public CornerRadius CornerRadius
		{
			get
			{
				return (CornerRadius)GetValue(CornerRadiusProperty);
			}
			set
			{
				SetValue(CornerRadiusProperty, value);
			}
		}

		/// <summary>
		/// Setting a non-empty value switches SelectedDateFormat to Custom. This is applied
		/// asynchronously through OnCustomFormatChanged.
		/// </summary>
		public string CustomFormat
		{
			get
			{
				return (string)GetValue(CustomFormatProperty);
			}
			set
			{
				SetValue(CustomFormatProperty, value);
			}
		}

		/// <summary>
		/// The handler defers its work to the dispatcher, so the text box updates after this call
		/// returns.
		/// </summary>
		private static void OnCustomFormatPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var obj = d as C1DatePicker;
			string oldValue = (string)e.OldValue;
			obj.OnCustomFormatChanged(oldValue);
		}

		public DayOfWeek FirstDayOfWeek
		{
			get
			{
				return (DayOfWeek)GetValue(FirstDayOfWeekProperty);
			}
			set
			{
				SetValue(FirstDayOfWeekProperty, value);
			}
		}

		private static void OnFirstDayOfWeekPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var obj = d as C1DatePicker;
			DayOfWeek oldValue = (DayOfWeek)e.OldValue;
			obj.OnFirstDayOfWeekChanged(oldValue);
		}

		/// <summary>
		/// Opening and closing happen in OnIsDropDownOpenChanged. Opening does nothing while
		/// IsReadOnly is true.
		/// </summary>
		public bool IsDropDownOpen
		{
			get
			{
				return (bool)GetValue(IsDropDownOpenProperty);
			}
			set
			{
				SetValue(IsDropDownOpenProperty, value);
			}
		}

		private static void OnIsDropDownOpenPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var obj = d as C1DatePicker;
			bool oldValue = (bool)e.OldValue;
			obj.OnIsDropDownOpenChanged(oldValue);
		}

		/// <summary>
		/// The metadata default is false, which is unboxed to bool in the changed handler.
		/// </summary>
		public bool IsReadOnly
		{
			get
			{
				return (bool)GetValue(IsReadOnlyProperty);
			}
			set
			{
				SetValue(IsReadOnlyProperty, value);
			}
		}

		private static void OnIsReadOnlyPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var obj = d as C1DatePicker;
			bool oldValue = (bool)e.OldValue;
			obj.OnIsReadOnlyChanged(oldValue);
		}

		/// <summary>
		/// This only has an effect when the template's text box is a C1MaskedTextBox.
		/// </summary>
		public string Mask
		{
			get
			{
				return (string)GetValue(MaskProperty);
			}
			set
			{
				SetValue(MaskProperty, value);
			}
		}

		/// <summary>
		/// The handler receives the old value but always reapplies the current Mask.
		/// </summary>
		private static void OnMaskPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var obj = d as C1DatePicker;
			string oldValue = (string)e.OldValue;
			obj.OnMaskChanged(oldValue);
		}

		/// <summary>
		/// Determines the <see cref="Char"/> used as the placeholder for character input in the masked
		/// region. The default is  <b>_</b>.
		/// </summary>
		public string Prompt
		{
			get
			{
				return (string)GetValue(PromptProperty);
			}
			set
			{
				SetValue(PromptProperty, value);
			}
		}

		/// <summary>
		/// Changing the prompt reapplies the whole mask setup so that the new prompt character
		/// takes effect.
		/// </summary>
		private static void OnPromptPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var obj = d as C1DatePicker;
			string oldValue = (string)e.OldValue;
			obj.OnPromptChanged(oldValue);
		}

		public C1DatePickerFormat SelectedDateFormat
		{
			get
			{
				return (C1DatePickerFormat)GetValue(SelectedDateFormatProperty);
			}
			set
			{
				SetValue(SelectedDateFormatProperty, value);
			}
		}

		/// <summary>
		/// A value outside Empty, Short, Long and Custom makes the handler throw
		/// ArgumentOutOfRangeException after it has been stored.
		/// </summary>
		private static void OnSelectedDateFormatPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var obj = d as C1DatePicker;
			C1DatePickerFormat oldValue = (C1DatePickerFormat)e.OldValue;
			obj.OnSelectedDateFormatChanged(oldValue);
		}

		/// <summary>
		/// Represents the text 
		/// </summary>
		public string Text
		{
			get
			{
				return (string)GetValue(TextProperty);
			}
			set
			{
				SetValue(TextProperty, value);
			}
		}

		/// <summary>
		/// The text box echoes back through OnTextChanged. The _typing and _settingSelectedDate
		/// flags stop that loop.
		/// </summary>
		private static void OnTextPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var obj = d as C1DatePicker;
			string oldValue = (string)e.OldValue;
			obj.OnTextChanged(oldValue);
		}

		/// <summary>
		/// Gets or sets an instance of a <see cref="System.Object"/> that is presented as
		/// an <b>Watermark</b>.
		/// </summary>
		public object Watermark
		{
			get
			{
				return (object)GetValue(WatermarkProperty);
			}
			set
			{
				SetValue(WatermarkProperty, value);
			}
		}

		/// <summary>
		/// The box's current text is run through SetTextBoxValue again, so an empty box shows the
		/// new watermark.
		/// </summary>
		private static void OnWatermarkPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var obj = d as C1DatePicker;
			var oldValue = (object)e.OldValue;
			obj.OnWatermarkChanged(oldValue);
		}

		/// <summary>
		/// Gets or sets a <see cref="Visibility"/> indicating whether the focus cues are visible.
		/// </summary>
		public Visibility FocusCuesVisibility
		{
			get
			{
				return (Visibility)GetValue(FocusCuesVisibilityProperty);
			}
			set
			{
				SetValue(FocusCuesVisibilityProperty, value);
			}
		}


		/// <summary>
		/// Gets or sets a <see cref="Visibility"/> indicating whether the control is disabled.
		/// </summary>
		public Visibility DisabledCuesVisibility
		{
			get
			{
				return (Visibility)GetValue(DisabledCuesVisibilityProperty);
			}
			set
			{
				SetValue(DisabledCuesVisibilityProperty, value);
			}
		}

		/// <summary>
		/// Only the GotFocus and LostFocus handlers set this. A change moves the control to the
		/// Focused or Unfocused visual state.
		/// </summary>
		public bool IsFocused
		{
			get
			{
				return (bool)GetValue(IsFocusedProperty);
			}
			internal set
			{
				SetValue(IsFocusedProperty, value);
			}
		}

		private static void OnIsFocusedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var control = d as C1DatePicker;
			control.ChangeVisualStateFocus(true);
		}


		///<summary>
		/// Gets a Style value for ValidationDecorator for the inner ValidationDecorator.
		/// </summary>
		public Style ValidationDecoratorStyle
		{
			get
			{
				return (Style)GetValue(ValidationDecoratorStyleProperty);
			}
			set
			{
				SetValue(ValidationDecoratorStyleProperty, value);
			}
		}

		/// <summary>
		/// Gets or sets color of the mouse over visual state of the control.
		/// </summary>
		public Brush MouseOverBrush
		{
			get
			{
				return (Brush)GetValue(MouseOverBrushProperty);
			}
			set
			{
				SetValue(MouseOverBrushProperty, value);
			}
		}

		public Brush PressedBrush
		{
			get
			{
				return (Brush)GetValue(PressedBrushProperty);
			}
			set
			{
				SetValue(PressedBrushProperty, value);
			}
		}

		public Brush FocusBrush
		{
			get
			{
				return (Brush)GetValue(FocusBrushProperty);
			}
			set
			{
				SetValue(FocusBrushProperty, value);
			}
		}

		public Brush ButtonBackground
		{
			get
			{
				return (Brush)GetValue(ButtonBackgroundProperty);
			}
			set
			{
				SetValue(ButtonBackgroundProperty, value);
			}
		}

		public Brush ButtonForeground
		{
			get
			{
				return (Brush)GetValue(ButtonForegroundProperty);
			}
			set
			{
				SetValue(ButtonForegroundProperty, value);
			}
		}

		private void C1Control_LostFocus(object sender, RoutedEventArgs e)
		{
			IsFocused = false;
		}

		private void C1Control_GotFocus(object sender, RoutedEventArgs e)
		{
			IsFocused = true;
		}
	}
}
