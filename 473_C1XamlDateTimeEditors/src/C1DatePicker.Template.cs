using System;
using System.Collections.Generic;
using System.Globalization;
using C1.Xaml.Calendar;
using Windows.System;
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;
using Point = Windows.Foundation.Point;
using DatePickerDateValidationErrorEventArgs = System.Windows.Controls.DatePickerDateValidationErrorEventArgs;

namespace C1.Xaml.DateTimeEditors
{
	public partial class C1DatePicker : Control
	{
		internal bool _isLoaded;

		internal C1TextBoxBase _elementTextBox;
		internal FrameworkElement _elementRoot;
		internal Button _elementButton;
		internal Popup _elementPopup;

		/// <summary>
		/// Builds the visual tree of the control from its template.
		/// </summary>
		protected override void OnApplyTemplate()
		{
			// Handlers from an earlier template are detached before new parts are looked up, so
			// they are not attached twice.
			OnBeforeApplyTemplate();
			string errors = string.Empty;
			base.OnApplyTemplate();
			_isLoaded = true;

			// The text box is the only required part. A missing or mistyped one adds to errors and
			// causes the throw below.
			_elementTextBox = GetTemplateChild<C1TextBoxBase>(TextBoxElementName, true, ref errors);
			if (_elementTextBox != null)
			{
				InitializeTextBoxPart();
			}

			_elementRoot = GetTemplateChild<FrameworkElement>(RootElementName, false, ref errors);

			_elementButton = GetTemplateChild<Button>(ButtonElementName, false, ref errors);
			if (_elementButton != null)
			{
				InitializeButtonPart();
			}

			_elementPopup = GetTemplateChild<Popup>(PopupElementName, false, ref errors);
			if (_elementPopup != null)
			{
				InitializePopupPart();
			}

			// When a part is missing, the control stays not loaded. It throws only at run time,
			// not in the designer, and not when there is no template at all.
			if (!string.IsNullOrEmpty(errors))
			{
				_isLoaded = false;
				if (Template == null)
				{
					return;
				}

				if (!PlatformIndependent.IsInDesignMode(this))
				{
					throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Template cannot be applied to C1DatePicker.\nDetails: {0}", errors));
				}
			}
			else
			{
				ChangeVisualStateFocus(false);
				OnAfterApplyTemplate();
			}
		}

		private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
		{
			DependencyObject child = GetTemplateChild(childName);
			ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, child, required, ref errors);
			return child as T;
		}

		private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors) where T : class
		{
			object resource = root.Resources[resourceName];
			ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, resource, required, ref errors);
			return resource as T;
		}

		private static Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
		{
			return GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
		}

		private void OnBeforeApplyTemplate()
		{
			if (_elementPopup != null)
			{
				// The shared calendar canvas is detached from the old popup so it can be given to
				// the new one.
				_elementPopup.Child = null;
			}

			//TextBox changed events
			if (_elementTextBox != null)
			{
				_elementTextBox.RemoveHandler(UIElement.PointerWheelChangedEvent, new PointerEventHandler(ElementText_PointerWheelChanged));
				_elementTextBox.RemoveHandler(UIElement.PointerPressedEvent, new PointerEventHandler(ElementText_PointerPressed));
				_elementTextBox.KeyDown -= new KeyEventHandler(ElementText_KeyDown);
				_elementTextBox.TextChanged -= new TextChangedEventHandler(ElementText_TextChanged);
				_elementTextBox.TextInput -= ElementTextBox_TextInput;
			}
		}

		void ElementTextBox_TextInput(object sender, TextCompositionEventArgs e)
		{
			// #96100 
			// if the _elementTextBox has text, but the selected date is null... 
			if (!string.IsNullOrEmpty(_elementTextBox.Text) && !_elementTextBox.IsWatermarked)
			{
				// So force the validation to sync up from watermark state
				// c.f. [ C1DateTimeEditors::ElementText_TextChanged() ] which might otherwise end up with the null date again (IMEonlines issues)
				// there was a problem on the surrogate pair to handle SBCS/DBCS

				// #96100 at this time we grant ENGLISH typing working in SBCS way to DBCS IME
				int ss = _elementTextBox.SelectionStart;
				int sl = _elementTextBox.SelectionLength;
				// Text is converted to single-byte characters for input from a double-byte IME.
				// The selection is saved first and restored after, because replacing Text resets
				// it.
				_elementTextBox.Text = _elementTextBox.Text.ToSBCS();
				_elementTextBox.Select(ss, sl);
			}
		}

		private void InitializeTextBoxPart()
		{
			// This is null for a plain text box. In that case mask handling is skipped and
			// emptiness means empty text.
			_maskedBox = _elementTextBox as C1MaskedTextBox;

			if (_elementTextBox != null)
			{
				_elementTextBox.IsTextCompositionEnabled = true;
				// Registered with handledEventsToo, so the handlers run even after the inner box
				// has marked these events handled.
				_elementTextBox.AddHandler(TextBox.PointerWheelChangedEvent, new PointerEventHandler(ElementText_PointerWheelChanged), true);
				_elementTextBox.AddHandler(TextBox.PointerPressedEvent, new PointerEventHandler(ElementText_PointerPressed), true);
				_elementTextBox.KeyDown += new KeyEventHandler(ElementText_KeyDown);
				_elementTextBox.TextChanged += new TextChangedEventHandler(ElementText_TextChanged);
				if (SelectedDate == null)
				{
					// Text set before the template applied is held in _defaultText and is parsed
					// now.
					if (!string.IsNullOrEmpty(_defaultText))
					{
						_elementTextBox.Text = _defaultText;
						SetSelectedDate();
					}
				}
				else
				{
					_elementTextBox.Text = DateTimeToString(SelectedDate.Value);
				}

				_elementTextBox.GotFocus += delegate
				{
					ClosePopUp();
					// Selecting all of the text is deferred, so it runs after the box has finished
					// its own handling of the focus.
					PlatformIndependent.C1BeginInvoke(this, () => BeginTextEdit());
				};
				_elementTextBox.LostFocus += delegate
				{
					FinalizeEditing();
				};

				_elementTextBox.TextInput += ElementTextBox_TextInput;
			}
		}

		void ElementText_PointerPressed(object sender, PointerRoutedEventArgs e)
		{
			// Only an empty box that already handled the press gets the unwatermark step here.
			if (e.Handled && _elementTextBox.Text == "")
			{
				BeginTextEdit();
			}
		}

		private void BeginTextEdit()
		{
			if (!string.IsNullOrEmpty(_elementTextBox.Text))
			{
				_elementTextBox.SelectionStart = 0;
				_elementTextBox.Select(0, _elementTextBox.Text.Length);
			}

			Unwatermark();
		}

		/// <summary>
		/// Hides the watermark text.
		/// </summary>
		private void Unwatermark()
		{
			if (!IsReadOnly)
			{
				// A read-only box keeps its watermark when focused.
				VisualStateHelper.GoToState(_elementTextBox, "Unwatermarked", false);
			}
		}

		private void InitializeButtonPart()
		{
			if (_elementButton != null)
			{
				_elementButton.Click += delegate
				{
					TogglePopUp();
				};
				// The button stays out of the tab order. Ctrl+Down in the text box opens the
				// calendar instead.
				_elementButton.IsTabStop = false;
				if (_elementButton.Content == null)
				{
					_elementButton.Content = "Show Calendar";
				}
			}
		}


		private void InitializePopupPart()
		{
			if (_elementPopup != null)
			{
				// The canvas is built once and reused for later templates. A transparent
				// full-window canvas under the calendar catches presses outside it to close the
				// popup.
				if (_outsideCanvas == null)
				{
					_outsideCanvas = new Canvas();
					_outsidePopupCanvas = new Canvas();
					_outsidePopupCanvas.Background = new SolidColorBrush(Colors.Transparent);
					_outsideCanvas.Children.Add(_outsidePopupCanvas);
					// This depends on InitializeCalendar having already created _calendar.
					_outsideCanvas.Children.Add(_calendar);

					_outsidePopupCanvas.PointerPressed += new PointerEventHandler(OutsidePopupCanvas_PointerPressed);
				}
				_elementPopup.Child = _outsideCanvas;
				// Called with false, this opens the popup if IsDropDownOpen was already true
				// before the popup part existed.
				OnIsDropDownOpenChanged(false);
			}
		}

		private void InitializeCalendar()
		{
			_calendar = new C1Calendar();

			// NOTE: indicates that the C1Calendar is being used as a drop-down 
			//		within a C1DatePicker.   This enables us to suppress the WatermarkedTextBox
			//		that exists within a normal C1Calendar.
			_calendar._isInDatePicker = true;

			_calendar.DisplayDateChanged += new EventHandler<DateChangedEventArgs>(Calendar_DisplayDateChanged);
			_calendar.SelectedDateChanged += new EventHandler<DateChangedEventArgs>(Calendar_SelectedDatesChanged);

			_calendar.PointerPressed += Calendar_PointerPressed;
			// Registered with handledEventsToo, so taps and keys the calendar consumes internally
			// still reach the picker.
			_calendar.AddHandler(TextBox.TappedEvent, new TappedEventHandler(Calendar_Tapped), true);
			_calendar.AddHandler(TextBox.KeyDownEvent, new KeyEventHandler(Calendar_KeyDown), true);
			_calendar.HorizontalAlignment = HorizontalAlignment.Left;
			_calendar.VerticalAlignment = VerticalAlignment.Top;
			_calendar.SizeChanged += Calendar_SizeChanged;

			_calendar.IsTabStop = true;
		}

		private void OnAfterApplyTemplate()
		{
			ChangeVisualStateCommon(false);
			HandleIsReadOnlyProperty();
			if (SelectedDate == null)
			{
				SetWaterMarkText();
			}
			// The mask is applied before the format and before parsing, so the text is read
			// against the current mask.
			OnMaskChanged(Mask);
			OnCustomFormatChangedImpl(CustomFormat);
			SetSelectedDate();
		}

		private void OnPromptChanged(string oldValue)
		{
			OnMaskChanged(Mask);
		}

		private void OnMaskChanged(string oldValue)
		{
			if (_maskedBox != null)
			{
				_maskedBox.Mask = Mask;

				// default value in MaskedTextBox class
				if (!string.IsNullOrEmpty(Mask))
				{
					// This is applied only when a mask is set. Otherwise the masked box keeps its
					// own default prompt.
					_maskedBox.PromptChar = Prompt[0];
				}

				if (SelectedDate != null)
				{
					_maskedBox.Text = DateTimeToString(SelectedDate.Value);
				}
			}
		}

		private void OnCalendarStyleChanged(Style oldValue)
		{
			// The style is replaced only if nobody restyled the calendar since the last
			// CalendarStyle. A null CalendarStyle leaves the calendar's style unchanged.
			if (CalendarStyle != null && _calendar != null && _calendar.Style == oldValue)
			{
				_calendar.Style = CalendarStyle;
			}
		}

		private void OnFirstDayOfWeekChanged(DayOfWeek oldValue)
		{
			if (_calendar != null)
			{
				_calendar.FirstDayOfWeek = FirstDayOfWeek;
			}
		}

		private void OnSelectedDateFormatChanged(C1DatePickerFormat oldValue)
		{
			if (IsValidSelectedDateFormat(SelectedDateFormat))
			{
				if (_elementTextBox != null)
				{
					if (string.IsNullOrEmpty(_elementTextBox.Text))
					{
						SetWaterMarkText();
						return;
					}

					// Text that was valid is reformatted. Text that was invalid reverts to
					// SelectedDate's text, or to the watermark if there is no date.
					DateTime? parsed = ParseText(_elementTextBox.Text);
					if (parsed != null)
					{
						string strdt = DateTimeToString((DateTime)parsed);
						Text = strdt;
					}
					else
					{
						// #96723
						// in case the user type some random text like 'lotsafun' while the format is set to .Long
						// typing again with a valid SelectedDate value
						// after that revert back to the valid text format from the last valid SelectedDate or stay on Watermark
						if (SelectedDate != null)
						{
							string rdt = DateTimeToString((DateTime)SelectedDate);
							Text = rdt;
							return;
						}

						SetWaterMarkText();
					}
				}
			}
			else
			{
				throw new ArgumentOutOfRangeException("SelectedDateFormat", "C1DatePickerFormat value is not valid.");
			}
		}

		private void OnCustomFormatChangedImpl(string oldValue)
		{
			if (!string.IsNullOrEmpty(CustomFormat))
			{
				SelectedDateFormat = C1DatePickerFormat.Custom;
			}

			if (_elementTextBox != null)
			{
				if (SelectedDate == null || string.IsNullOrEmpty(_elementTextBox.Text))
				{
					SetWaterMarkText();
					return;
				}

				// SelectedDate is non-null by this point, so it wins and ParseText is not reached.
				DateTime? parsed = SelectedDate != null ? SelectedDate : ParseText(_elementTextBox.Text);
				if (parsed != null)
				{
					string strdt = DateTimeToString((DateTime)parsed);
					Text = strdt;
				}
			}
		}

		private void OnCustomFormatChanged(string oldValue)
		{
			// force a repaint 
			// sometimes watermark value not updated in common runtime (not impacting the tests)
			PlatformIndependent.C1BeginInvoke(this, () => OnCustomFormatChangedImpl(oldValue));
		}

		private void OnIsReadOnlyChanged(bool oldValue)
		{
			HandleIsReadOnlyProperty();
		}

		private void OnWatermarkChanged(object oldValue)
		{
			if (_elementTextBox != null)
			{
				SetTextBoxValue(_elementTextBox.Text);
			}
		}

		private void OnAllowNullChanged(bool oldValue)
		{
			if (!AllowNull)
			{
				if (SelectedDate == null)
				{
					SetSelectedDate();
				}
			}
		}

		private static void OnDisplayDateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((C1DatePicker)d).OnDisplayDateChanged(e);
		}

		private void OnDisplayDateChanged(DependencyPropertyChangedEventArgs e)
		{
			// Only a change of month or year is passed to the calendar. For example, moving 3 Mar
			// to 20 Mar gives totNewMonth 0, so nothing is passed on.
			var newMonthCal = _calendar.DisplayDate;
			var newPropValue = (DateTime)e.NewValue;
			var totNewMonth = (newMonthCal.Year - newPropValue.Year) * 12 + (newMonthCal.Month - newPropValue.Month);
			if (totNewMonth != 0)
			{
				_calendar.DisplayDate = DisplayDate;
				// If the calendar adjusted the date, for example to keep it inside its range, the
				// adjusted value is written back.
				if (DateTime.Compare(_calendar.DisplayDate, DisplayDate) != 0)
				{
					DisplayDate = _calendar.DisplayDate;
				}
			}
		}

		private static void OnDisplayDateEndChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((C1DatePicker)d).OnDisplayDateEndChanged(e);
		}

		private void OnDisplayDateEndChanged(DependencyPropertyChangedEventArgs e)
		{
			if (DisplayDateEnd != null)
			{
				// The calendar may clamp the value. Any adjustment is copied back so both sides
				// agree. A null value leaves the calendar's limit unchanged.
				_calendar.MaxDate = DisplayDateEnd.Value;
				if (DateTime.Compare(_calendar.MaxDate, DisplayDateEnd.Value) != 0)
				{
					DisplayDateEnd = _calendar.MaxDate;
				}
			}
		}

		private static void OnDisplayDateStartChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((C1DatePicker)d).OnDisplayDateStartChanged(e);
		}

		private void OnDisplayDateStartChanged(DependencyPropertyChangedEventArgs e)
		{
			if (DisplayDateStart != null)
			{
				_calendar.MinDate = DisplayDateStart.Value;
				if (DateTime.Compare(_calendar.MinDate, DisplayDateStart.Value) != 0)
				{
					DisplayDateStart = _calendar.MinDate;
				}
			}
		}

		private static void OnSelectedDateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((C1DatePicker)d).OnSelectedDateChanged(e);
		}

		private void OnSelectedDateChanged(DependencyPropertyChangedEventArgs e)
		{
			IList<object> addedItems = new List<object>();
			IList<object> removedItems = new List<object>();
			var newSelectedDate = (DateTime?)e.NewValue;
			var oldSelectedDate = (DateTime?)e.OldValue;

			if (newSelectedDate != null)
			{
				addedItems.Add(newSelectedDate.Value);
			}
			if (oldSelectedDate != null)
			{
				removedItems.Add(oldSelectedDate.Value);
			}

			// A null value is not pushed to the calendar, so the calendar keeps its last date.
			if (newSelectedDate != _calendar.SelectedDate && newSelectedDate != null)
			{
				// the new value because it should be changed via user UI input
				// or with the value set externally (originally on the C1DatePicker)
				_calendar.SelectedDate = (DateTime)newSelectedDate;
			}

			// see what can be invalid values, if the allownull is enabled
			// then means null value is possible
			// null value means the value must be set to DateTime.Today
			if (!AllowNull)
			{
				// Setting the value inside its own change callback re-enters this method with
				// Today. The outer call then carries on with the updated SelectedDate.
				if (SelectedDate == null)
				{
					// defaulting the datetime set when null is not allowed
					SelectedDate = DateTime.Today;
				}
			}

			// validation of the as typed date either directly or indirectly with the source of the changes is set to selected date property
			// will be handled here
			if (SelectedDate != null)
			{
				var day = (DateTime)SelectedDate;
				// Writing the text and raising the event are deferred to the dispatcher. Handlers
				// of SelectedDateChanged therefore run after this setter returns.
				PlatformIndependent.C1BeginInvoke(this, () =>
				{
					_settingSelectedDate = true;
					Text = DateTimeToString(day);
					_settingSelectedDate = false;
                    this.OnSelectedDateChanged(new SelectionChangedEventArgs(removedItems, addedItems));
				});

				if (day.Month != DisplayDate.Month || day.Year != DisplayDate.Year)
				{
					// While the calendar is open, the user's browsing month is kept.
					if (!IsDropDownOpen)
					{
						DisplayDate = day;
					}
				}
			}
			else
			{
				_settingSelectedDate = true;
				SetWaterMarkText();
				_settingSelectedDate = false;
                this.OnSelectedDateChanged(new SelectionChangedEventArgs(removedItems, addedItems));
			}
		}

		/// <summary>
		/// Provides the string representation of the currently selected value.
		/// </summary>
		public override string ToString()
		{
			return SelectedDate != null ?
				SelectedDate.Value.ToString(C1TimeEditor.GetCurrentDateTimeFormat(this)) :
				string.Empty;
		}

		/// <summary>
		/// Finalize the text from the <see cref="C1DatePicker.TextProperty"/> value in order to make the right parsing and selection.
		/// </summary>
		public void FinalizeEditing()
		{
			if (_elementTextBox != null)
			{
				Text = _elementTextBox.Text;
				// An emptied box clears the date only when AllowNull is true. Otherwise
				// SetSelectedDate puts back a date.
				if (AllowNull && string.IsNullOrEmpty(Text))
				{
					SelectedDate = null;
				}

				SetSelectedDate();
			}
		}

		private void ElementText_PointerWheelChanged(object sender, PointerRoutedEventArgs e)
		{
			HandlePointerWheel(e);
		}

		/// <summary>
		/// Invokes when the IsMouseWheel happens on the <see cref="C1DatePicker"/> control.
		/// </summary>
		/// <param name="e">The event data.</param>
		protected override void OnPointerWheelChanged(PointerRoutedEventArgs e)
		{
			base.OnPointerWheelChanged(e);
			// The wheel changes the date only while focused, and only when the text box handler
			// has not already moved it.
			if (!IsFocused || e.Handled)
			{
				return;
			}

			HandlePointerWheel(e);
		}

		private void HandlePointerWheel(PointerRoutedEventArgs e)
		{
			if (!IsReadOnly)
			{
				if (SelectedDate != null)
				{
					DateTime dt = (DateTime)SelectedDate;
					DateTime? nextDay = null;
					System.Globalization.Calendar cal = CultureInfo.CurrentCulture.Calendar;
					try
					{
                        // Wheel up moves back one day and wheel down moves forward. A step outside
                        // the calendar's range is dropped, and so is a day outside
                        // DisplayDateStart or DisplayDateEnd.
                        nextDay = cal.AddDays(dt, e.GetCurrentPoint(this).Properties.MouseWheelDelta > 0 ? -1 : 1);
					}
					catch (ArgumentException) // in case the date > less than the MinSupportedDateTime or is greater than the MaxSupportedDateTime
					{
					}

					if (nextDay != null && IsValidDateSelection(nextDay.Value))
					{
						SelectedDate = nextDay;
						e.Handled = true;
					}
				}
			}
		}

		private string DateTimeToString(DateTime d)
		{
			DateTimeFormatInfo info = C1TimeEditor.GetCurrentDateTimeFormat(this);
			switch (SelectedDateFormat)
			{
				case C1DatePickerFormat.Short:
					// The pattern output is passed through string.Format with no arguments. Text
					// containing braces could make that throw FormatException.
					return string.Format(CultureInfo.CurrentCulture, d.ToString(info.ShortDatePattern, info), new object[0]);
				case C1DatePickerFormat.Long:
					return string.Format(CultureInfo.CurrentCulture, d.ToString(info.LongDatePattern, info), new object[0]);
				case C1DatePickerFormat.Custom:
					try
					{
						// this may brown sugar formatting, so exceptions must be taken care of up the code
						return d.ToString(CustomFormat, CultureInfo.CurrentCulture);
					}
					catch (FormatException)
					{
					}
					break;
			}
			// This is also returned for the Empty format or an invalid CustomFormat, so callers
			// may receive null text.
			return null;
		}

		/// <summary>
		/// Called when the control loses focus.
		/// </summary>
		/// <param name="e">The event data.</param>
		protected override void OnLostFocus(RoutedEventArgs e)
		{
			// #72536 - When textBox and ComboboxButton Styles are changed while LostFocus,
			if (e.OriginalSource != null)
			{
				if (IsDropDownOpen)
				{
					if (_elementButton != null)
					{
						// Focus moving to the text box, the button or the calendar keeps the popup
						// open. Any other source closes it.
						if (!e.OriginalSource.Equals(_elementTextBox) && !e.OriginalSource.Equals(_elementButton) && !e.OriginalSource.Equals(_calendar))
						{
							ClosePopUp();
						}
					}
				}
			}

			SetSelectedDate();
			base.OnLostFocus(e);
		}

		private static bool IsValidSelectedDateFormat(C1DatePickerFormat value)
		{
			return value == C1DatePickerFormat.Empty || value == C1DatePickerFormat.Short || value == C1DatePickerFormat.Long || value == C1DatePickerFormat.Custom;
		}

		// Create a DateTime to contain the text, or null if parse error.
		private DateTime? ParseText(string text)
		{
			DateTime dt = DateTime.MinValue;
			try
			{
				bool TryParseExactResult = false;
				if (SelectedDateFormat == C1DatePickerFormat.Custom && !string.IsNullOrEmpty(CustomFormat))
				{
					// Alert: Careful with other cultures on TryParseExact if this is device OS settings considered first before the Parse()
					// particularly interesting upon UWP [10272] TFS test - where culture and session MUST be enabled first before manipulating these configurations;
					TryParseExactResult = DateTime.TryParseExact(text, CustomFormat, C1TimeEditor.GetCurrentDateTimeFormat(this), DateTimeStyles.None, out dt);
				}

				// If the custom format fails, general parsing is tried. Text in another recognised
				// layout is still accepted.
				if (!TryParseExactResult)
				{
					dt = DateTime.Parse(text, C1TimeEditor.GetCurrentDateTimeFormat(this));
				}

				if (IsValidDateSelection(dt))
				{
					return dt;
				}
				else
				{
					// An in-range parse that falls outside the limits raises DateValidationError.
					// It throws only if a handler asks for that. Otherwise null is returned.
					var chevent = new DatePickerDateValidationErrorEventArgs(new ArgumentOutOfRangeException("text", "SelectedDate value is not valid."), text);
					OnDateValidationError(chevent);
					if (chevent.ThrowException)
					{
						throw chevent.Exception;
					}
				}
			}
			catch (FormatException e)
			{
				var chevent = new DatePickerDateValidationErrorEventArgs(e, text);
				OnDateValidationError(chevent);
				if (chevent.ThrowException)
				{
					throw chevent.Exception;
				}
			}

			return null;
		}

		private bool IsValidDateSelection(object value)
		{
			if (value == null)
			{
				return true;
			}

			var dt = (DateTime)value;
			// A missing limit is treated as unbounded, using MinValue or MaxValue.
			return DateTime.Compare(dt, DisplayDateStart ?? DateTime.MinValue) >= 0 && DateTime.Compare(dt, DisplayDateEnd ?? DateTime.MaxValue) <= 0;
		}

		private void SetSelectedDate()
		{
			string newText;
			string cv;

			if (_elementTextBox != null)
			{
				// Date is missing
				if (IsEmpty())
				{
					if (AllowNull)
					{
						if (SelectedDate != null)
						{
							SelectedDate = null;
						}
					}
					else
					{
						if (SelectedDate == null)
						{
							SelectedDate = DateTime.Today;
						}

						SetTextBoxValue(DateTimeToString(SelectedDate.Value));
					}
				}
				else
				{
					newText = _elementTextBox.Text;
					if (SelectedDate != null)
					{
						cv = DateTimeToString(SelectedDate.Value);
						// Text that already matches the current date is left alone. This avoids a
						// reparse and a needless change notification.
						if (cv == newText)
						{
							return;
						}
					}

					DateTime? dt = SetTextBoxValue(newText);

					// update the selected date when its different
					// or clearing the picker's selected date when the datetime value becomes invalid upon edits
					// easily just nullable
					if (!SelectedDate.Equals(dt))
					{
						SelectedDate = dt;
					}
				}
			}
			else
			{
				// Before the template applies, the text set earlier is parsed instead of the box
				// contents.
				DateTime? date = SetTextBoxValue(_defaultText);
				if (!SelectedDate.Equals(date))
				{
					SelectedDate = date;
				}
			}
		}

		private bool IsEmpty()
		{
			if (_maskedBox != null && !string.IsNullOrEmpty(_maskedBox.Mask))
			{
				string val = _maskedBox.Value;

				if (!string.IsNullOrEmpty(val))
				{
					// The masked value counts as empty only if every character is the prompt
					// character. For example, with prompt "_", "__/__/____" is empty but
					// "1_/__/____" is not.
					foreach (char ch in val)
					{
						if (ch != Prompt[0])
						{
							return false;
						}
					}
				}
			}
			else
			{
				return string.IsNullOrEmpty(_elementTextBox.Text);
			}

			return true;
		}

		private DateTime? SetTextBoxValue(string s)
		{
			// Date is missing
			if (string.IsNullOrEmpty(s))
			{
				SetValue(TextProperty, s);
				if (SelectedDate == null)
				{
					SetWaterMarkText();
				}
				return SelectedDate;
			}

			// Text that parses is stored. Invalid text reverts to the last date's text, or to the
			// watermark when there is none.
			DateTime? dt = ParseText(s);
			if (dt != null)
			{
				SetValue(TextProperty, s);
				return dt;
			}

			if (SelectedDate != null)
			{
				// revert to last value if possible
				string revert = DateTimeToString((DateTime)SelectedDate);
				SetValue(TextProperty, revert);
				return SelectedDate;
			}
			else
			{
				SetWaterMarkText();
				return null;
			}
		}

		private void SetWaterMarkText()
		{
			if (_elementTextBox != null)
			{
				// Clearing Text here re-enters OnTextChanged, which reaches SetSelectedDate unless
				// a flag is set.
				_defaultText = Text = string.Empty;

				if (Watermark == null || string.IsNullOrEmpty(Watermark.ToString()))
				{
					switch (SelectedDateFormat)
					{
						case C1DatePickerFormat.Long:
							_elementTextBox.Watermark = string.Format((CultureInfo.CurrentCulture), "<{0}>", C1TimeEditor.GetCurrentDateTimeFormat(this).LongDatePattern);
							break;
						case C1DatePickerFormat.Short:
							_elementTextBox.Watermark = string.Format((CultureInfo.CurrentCulture), "<{0}>", C1TimeEditor.GetCurrentDateTimeFormat(this).ShortDatePattern);
							break;
						case C1DatePickerFormat.Custom:
							_elementTextBox.Watermark = string.Format((CultureInfo.CurrentCulture), "<{0}>", CustomFormat);
							break;
					}
				}
				else
				{
					_elementTextBox.Watermark = Watermark;
				}

				// While the user is typing, the watermark text is updated but the box's visual
				// state is left alone.
				if (!_typing)
				{
					VisualStateHelper.GoToState(_elementTextBox, "Watermarked", false);
				}
			}
		}

		private void HandleIsReadOnlyProperty()
		{
			if (_isLoaded)
			{
				if (_elementButton != null)
				{
					_elementButton.IsEnabled = !IsReadOnly;
				}
				// _elementTextBox is assumed non-null once loaded, because it is a required part.
				_elementTextBox.IsReadOnly = IsReadOnly;
			}
		}

		/// <summary>
		/// This handles the Enter and Control+Down key to make a proper OnSelectionCommitted event call.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The event data.</param>
		private void ElementText_KeyDown(object sender, KeyRoutedEventArgs e)
		{
			if (!e.Handled)
			{
				switch (e.Key)
				{
					case VirtualKey.Enter:
						SetSelectedDate();
						e.Handled = true;
						break;
					case VirtualKey.Down:
						if (KeyboardUtil.Ctrl)
						{
							TogglePopUp();
							e.Handled = true;
						}
						break;
				}
			}
		}

		void ElementText_TextChanged(object sender, TextChangedEventArgs e)
		{
			if (_elementTextBox != null)
			{
				if (!string.IsNullOrEmpty(_elementTextBox.Text) && !_elementTextBox.IsWatermarked)
				{
					Unwatermark();
				}
				try
				{
					_typing = true;
					// _typing is reset in finally so that an exception from the Text callbacks
					// cannot leave it stuck on.
					SetValue(TextProperty, _elementTextBox.Text);
				}
				finally
				{
					_typing = false;
				}
			}
		}

		private void OnTextChanged(string oldValue)
		{
			if (!_typing)
			{
				if (Text != null)
				{
					if (_elementTextBox != null)
					{
						_elementTextBox.Text = Text;
					}
					else
					{
						_defaultText = Text;
					}

					if (!_settingSelectedDate)
					{
						SetSelectedDate();
					}
				}
				else if (!_settingSelectedDate)
				{
					//sets null when property value is set as null.
					SetValue(SelectedDateProperty, null);
				}
			}
			else if (string.IsNullOrEmpty(Text))
			{
				// This path runs only when the typed text emptied Text. It refreshes the watermark
				// text without switching the visual state.
				SetWaterMarkText();
			}
		}

		private void OnIsDropDownOpenChanged(bool oldValue)
		{
			// Nothing happens until the popup holds the calendar. InitializePopupPart calls this
			// again once it does.
			if (_elementPopup != null
				&& _elementPopup.Child != null
				&& IsDropDownOpen != oldValue)
			{
				if (IsDropDownOpen)
				{
					if (IsReadOnly)
					{
						return;
					}
					_onOpenSelectedDate = SelectedDate;

					_calendar.Focus();

					FrameworkElement parent = Window.Current.Content as FrameworkElement;
					if (parent != null)
					{
						// The control has not been measured yet, so opening is deferred until
						// layout has run.
						if (ActualHeight == 0)
						{
							PlatformIndependent.C1BeginInvoke(this, () => _elementPopup.IsOpen = true);
						}
						else
						{
							_elementPopup.IsOpen = true;
						}
					}

					OnCalendarOpened(new RoutedEventArgs());
				}
				else
				{
					_elementPopup.IsOpen = false;
					OnCalendarClosed(new RoutedEventArgs());

					if (_changed)
					{
						OnSelectionCommitted();
					}

					// Closing returns focus to the text box and commits any change made while the
					// calendar was open.
					_elementTextBox.Focus();
				}
			}
		}

		private void ClosePopUp()
		{
			if (IsDropDownOpen)
			{
				// Focus is taken off the calendar first, so its focus loss does not act on a popup
				// that is already closing.
				this.Focus();
				_calendar.DisplayMode = CalendarMode.Month;
				_calendar.ReleasePointerCaptures();
				IsDropDownOpen = false;
			}
		}

		private void TogglePopUp()
		{
			if (IsDropDownOpen)
			{
				ClosePopUp();
			}
			else
			{
				if (IsReadOnly)
				{
					return;
				}

				// Pending typed text is committed before opening, so the calendar shows that date.
				SetSelectedDate();
				IsDropDownOpen = true;
				_calendar.Focus();
			}
		}


		/// <summary>
		/// Closes the calendar popup when the canvas around the popup is pressed.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The event data.</param>
		private void OutsidePopupCanvas_PointerPressed(object sender, PointerRoutedEventArgs e)
		{
			ClosePopUp();
		}

		private static bool InvertMatrix(ref Matrix matrix)
		{
			// This inverts the 2D affine matrix. For example, a scale of 2 with offset (10,0)
			// inverts to a scale of 0.5 with offset (-5,0). A singular matrix is left unchanged.
			double det = matrix.M11 * matrix.M22 - matrix.M12 * matrix.M21;

			if (det == 0.0)
			{
				return false;
			}

			Matrix copy = matrix;

			matrix.M11 = copy.M22 / det;
			matrix.M12 = -1 * copy.M12 / det;
			matrix.M21 = -1 * copy.M21 / det;
			matrix.M22 = copy.M11 / det;
			matrix.OffsetX = (copy.OffsetY * copy.M21 - copy.OffsetX * copy.M22) / det;
			matrix.OffsetY = (copy.OffsetX * copy.M12 - copy.OffsetY * copy.M11) / det;

			return true;
		}

		private void Calendar_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			SetPopUpPosition();
		}

		private void SetPopUpPosition()
		{
			if (_calendar != null && Window.Current != null)
			{
				// get available screen space
				var screenHeight = Window.Current.Bounds.Height;
				var screenWidth = Window.Current.Bounds.Width;

				// get calendar screen size
				double popUpHeight = _calendar.ActualHeight;
				double popUpWidth = _calendar.ActualWidth;

				// get control screen sizes
				double txtBoxHeight = this.ActualHeight;

				if (_elementRoot != null)
				{
					// Grab the coordinates of the popup and it's width and height
					var transform = _elementRoot.TransformToVisual(null);
					if (transform != null)
					{
						// Unit points are mapped to recover the root's screen transform, including
						// any scale or rotation.
						var p0 = new Point(0, 0);
						var p1 = new Point(1, 0);
						var p2 = new Point(0, 1);

						var p00 = transform.TransformPoint(p0);
						var p10 = transform.TransformPoint(p1);
						var p20 = transform.TransformPoint(p2);

						double x = p00.X;
						double y = p00.Y;

						// make sure the calendar is inside the view
						double xPos = x;
						double yPos = y + txtBoxHeight;

						// Check to see if popup is offscreen on the bottom
						if (screenHeight < yPos + popUpHeight)
						{
							// If the calendar would overflow the bottom, it is placed above the
							// control, clamped at the top edge.
							yPos = Math.Max(0, y - popUpHeight);
						}

						if (FlowDirection == FlowDirection.LeftToRight)
						{
							// Check to see if popup is offscreen on the right
							if (screenWidth < xPos + popUpWidth)
							{
								xPos = screenWidth - popUpWidth;
							}
						}
						// right to left 
						else
						{
							if (xPos - popUpWidth < 0)
							{
								// In right-to-left layout, an overflow on the left shifts the
								// calendar by the amount it overflows.
								xPos -= popUpWidth - xPos;
							}
						}

						_elementPopup.HorizontalOffset = 0;
						_elementPopup.VerticalOffset = 0;

						_outsidePopupCanvas.Width = screenWidth;
						_outsidePopupCanvas.Height = screenHeight;

						_calendar.HorizontalAlignment = HorizontalAlignment.Left;
						_calendar.VerticalAlignment = VerticalAlignment.Top;
						// Positions are relative to the control's origin because the popup sits
						// there with zero offset.
						Canvas.SetLeft(_calendar, xPos - x);
						Canvas.SetTop(_calendar, yPos - y);

						//create transform matrix to prevent rendering problems like #86213
						var matrix = Matrix.Identity;

						matrix.M11 = p10.X - p00.X;
						matrix.M12 = p10.Y - p00.Y;
						matrix.M21 = p20.X - p00.X;
						matrix.M22 = p20.Y - p00.Y;
						matrix.OffsetX = p00.X;
						matrix.OffsetY = p00.Y;

						var transformM = new MatrixTransform();

						InvertMatrix(ref matrix);

						transformM.Matrix = matrix;
						// The inverse transform lets the click-catching canvas cover the whole
						// window even when the control is scaled or moved.
						_outsidePopupCanvas.RenderTransform = transformM;
					}
				}
			}
		}

		private void Calendar_DisplayDateChanged(object sender, DateChangedEventArgs e)
		{
			if (e.NewValue != DisplayDate)
			{
				SetValue(DisplayDateProperty, e.NewValue);
			}
		}

		private void Calendar_KeyDown(object sender, KeyRoutedEventArgs e)
		{
			if (e.Key == VirtualKey.Enter || e.Key == VirtualKey.Space || e.Key == VirtualKey.Escape)
			{
				if (e.Key == VirtualKey.Escape)
				{
					// we have to do not perform any selection,
					_changed = false;
				}
				ClosePopUp();
				if (e.Key == VirtualKey.Escape)
				{
					// and we have to revert the original obj (if exists something previosly selected)
					SelectedDate = _onOpenSelectedDate;
				}
			}
		}

		private void Calendar_Tapped(object sender, TappedRoutedEventArgs e)
		{
			var dayButton = e.OriginalSource as DaySlotPresenter;

			if (dayButton == null)
			{
				dayButton = VTreeHelper.GetParentOfType(e.OriginalSource as DependencyObject, typeof(DaySlotPresenter)) as DaySlotPresenter;
			}

			// #70412 code to set selectedDate in DatePicker if Selected Date is empty.
			if (dayButton != null)
			{
				// We intentionally only handle the Empty datepicker, because otherwise Calendar Selection would be ahead out of sync
				if (SelectedDate == null)
				{
					// handling region when the clicked day has the same date as C1Calendar selected date
					var tmp = dayButton.DataContext as DaySlot;
					if (tmp != null)
					{
						// Tapping the day that is already selected in the calendar raises no
						// SelectedDateChanged, so the empty picker takes that date here.
						if (tmp.Date == _calendar.SelectedDate)
						{
							SelectedDate = _calendar.SelectedDate;
						}
					}
				}

				PlatformIndependent.C1BeginInvoke(this, () => ClosePopUp());

				return;
			}


			// #70412 code to set selectedDate in DatePicker if Selected Date is empty.
			// the DateTime.Today value is just used on the "button target" detection
			var btntoday = e.OriginalSource as Button ?? VTreeHelper.GetParentOfType(e.OriginalSource as DependencyObject, typeof(Button)) as Button;
			if (btntoday != null)
			{
				// The Today button only needs handling when the calendar already holds today, for
				// the same reason.
				if (btntoday == _calendar.TodayButton && _calendar.SelectedDate == DateTime.Today)
				{
					SelectedDate = _calendar.SelectedDate;
					PlatformIndependent.C1BeginInvoke(this, () => ClosePopUp());
				}
			}
		}

		private void Calendar_PointerPressed(object sender, PointerRoutedEventArgs e)
		{
			// here we are just locking the ClosePopUp and the selection to be only valid from the tapped method
			// but we are not locking the calendar to be focus before app removes the control
			e.Handled = true;
		}

		private void Calendar_SelectedDatesChanged(object sender, DateChangedEventArgs e)
		{
			if (SelectedDate == null || DateTime.Compare(e.NewValue, SelectedDate.Value) != 0)
			{
				SelectedDate = e.NewValue;
			}
		}
	}
}
