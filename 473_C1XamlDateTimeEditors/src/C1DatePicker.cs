using System;
using C1.Xaml.Calendar;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Automation.Peers;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Input;
using DatePickerDateValidationErrorEventArgs = System.Windows.Controls.DatePickerDateValidationErrorEventArgs;

namespace C1.Xaml.DateTimeEditors
{
	/// <summary>
	/// Represents a control that allows the user to select a date.
	/// </summary>
	[TemplatePart(Name = C1DatePicker.TextBoxElementName, Type = typeof(C1TextBoxBase))]
	[TemplatePart(Name = C1DatePicker.RootElementName, Type = typeof(FrameworkElement))]
	[TemplatePart(Name = C1DatePicker.ButtonElementName, Type = typeof(Button))]
	[TemplatePart(Name = C1DatePicker.PopupElementName, Type = typeof(Popup))]
	[TemplateVisualState(Name = "Focused", GroupName = "FocusStates")]
	[TemplateVisualState(Name = "Unfocused", GroupName = "FocusStates")]
	[TemplateVisualState(Name = "Valid", GroupName = "ValidationStatesStates")]
	[TemplateVisualState(Name = "InvalidUnfocused", GroupName = "ValidationStatesStates")]
	[TemplateVisualState(Name = "InvalidFocused", GroupName = "ValidationStatesStates")]
	[TemplateVisualState(Name = "Normal", GroupName = "CommonStates")]
	[TemplateVisualState(Name = "Disabled", GroupName = "CommonStates")]
	[TemplateVisualState(Name = "PointerOver", GroupName = "CommonStates")]

	[StyleTypedPropertyAttribute(Property = "CalendarStyle", StyleTargetType = typeof(C1Calendar))]

	public partial class C1DatePicker : Control
	{
		internal const string TextBoxElementName = "TextBox";
		internal const string RootElementName = "Root";
		internal const string ButtonElementName = "Button";
		internal const string PopupElementName = "Popup";

		private AutomationPeer _peer;

		/// <summary>
		/// Identifies the <see cref="IsPointerOver"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty IsPointerOverProperty =
			DependencyProperty.Register("IsPointerOver", typeof(bool), typeof(C1DatePicker), new PropertyMetadata(false, OnIsPointerOverPropertyChanged));

		/// <summary>
		/// Identifies the <see cref="ForcePointerOver"/> dependency property.
		/// </summary>
		internal static readonly DependencyProperty ForcePointerOverProperty =
			DependencyProperty.Register("ForcePointerOver", typeof(bool), typeof(C1DatePicker), null);

		/// <summary>
		/// Gets a value indicating whether the pointer is over the control.
		/// </summary>
		public bool IsPointerOver
		{
			get
			{
				return (bool)GetValue(IsPointerOverProperty);
			}
			internal set
			{
				SetValue(IsPointerOverProperty, value);
			}
		}

		/// <summary>
		/// Occurs when <see cref="IsPointerOver"/> property value is changed.
		/// </summary>
		public event EventHandler<PropertyChangedEventArgs<bool>> IsPointerOverChanged;

		/// <summary>
		/// This flag is never set in the code shown. While it stays false, IsPointerOverChanged is
		/// not raised even when handlers are attached.
		/// </summary>
		private bool _throwIsPointerOverChanged;

		private static void OnIsPointerOverPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var obj = d as C1DatePicker;
			// A default of null, unboxed to bool here, would throw. PropertyChangedEventArgs only
			// reports a real change, so OldValue is a bool by then.
			if (obj.IsPointerOverChanged != null && obj._throwIsPointerOverChanged)
			{
				obj.IsPointerOverChanged(obj, new PropertyChangedEventArgs<bool>() { OldValue = (bool)e.OldValue, NewValue = (bool)e.NewValue });
			}
		}

		internal bool ForcePointerOver
		{
			get
			{
				return (bool)GetValue(ForcePointerOverProperty);
			}
			set
			{
				SetValue(ForcePointerOverProperty, value);
			}
		}

		/// <summary>
		/// PointerEntered and PointerExited keep IsPointerOver in step for the PointerOver and
		/// Normal visual states.
		/// </summary>
		private void C1Control_PointerEntered(object sender, PointerRoutedEventArgs e)
		{
			IsPointerOver = true;
		}

		private void C1Control_PointerExited(object sender, PointerRoutedEventArgs e)
		{
			IsPointerOver = false;
		}

		private C1Calendar _calendar;
		private string _defaultText;
		private Canvas _outsideCanvas;
		private Canvas _outsidePopupCanvas;
		/// <summary>
		/// The SelectedDate at the moment the popup opened. Escape in the calendar restores it.
		/// </summary>
		private DateTime? _onOpenSelectedDate;
		/// <summary>
		/// Set while OnSelectedDateChanged writes Text, so that OnTextChanged does not parse the
		/// text back into SelectedDate again.
		/// </summary>
		private bool _settingSelectedDate;
		private C1MaskedTextBox _maskedBox;
		/// <summary>
		/// Set while text typed in the box is copied into Text. OnTextChanged then leaves the box
		/// and SelectedDate alone.
		/// </summary>
		private bool _typing;

		/// <summary>
		/// Occurs when the drop-down Calendar closed.
		/// </summary>
		public event RoutedEventHandler CalendarClosed;

		private void OnCalendarClosed(RoutedEventArgs e)
		{
			if (CalendarClosed != null)
			{
				CalendarClosed(this, e);
			}
		}

		/// <summary>
		/// Occurs when the drop-down Calendar opens.
		/// </summary>
		public event RoutedEventHandler CalendarOpened;

		private void OnCalendarOpened(RoutedEventArgs e)
		{
			if (CalendarOpened != null)
			{
				CalendarOpened(this, e);
			}
		}

		/// <summary>
		/// Occurs when the entered text cannot be turned into a valid date.
		/// </summary>
		public event EventHandler<DatePickerDateValidationErrorEventArgs> DateValidationError;

		/// <summary>
		/// Performs the processing to respond to date validation changes for the C1DatePicker, if it needs to be done.
		/// </summary>
		/// <param name="e">The event data for the DateValidationError routed event that occurs when date validation changes.</param>
		protected virtual void OnDateValidationError(DatePickerDateValidationErrorEventArgs e)
		{
			if (DateValidationError != null)
			{
				DateValidationError(this, e);
			}
		}

		/// <summary>
		/// True when SelectedDate changed while the drop-down was open and SelectionCommitted has
		/// not been raised yet.
		/// </summary>
		private bool _changed;

		/// <summary>
		/// Occurs when the date selection is committed to the <see cref="C1DatePicker"/>. 
		/// </summary>
		public event EventHandler<PropertyChangedEventArgs<object>> SelectionCommitted;

		/// <summary>
		/// Raises the SelectionCommitted event.
		/// </summary>
		protected virtual void OnSelectionCommitted()
		{
			// The pending flag is cleared before handlers run, so a close that follows does not
			// raise the event a second time.
			_changed = false;
			if (SelectionCommitted != null)
			{
				SelectionCommitted(this, new PropertyChangedEventArgs<object>() { NewValue = SelectedDate });
			}
		}

		/// <summary>
		/// Occurs when the SelectedDate property value is changed.
		/// </summary>
		public event SelectionChangedEventHandler SelectedDateChanged;

		/// <summary>
		/// SelectedDateChanged always fires. SelectionCommitted fires straight away only while the
		/// drop-down is closed.
		/// </summary>
		private void OnSelectedDateChanged(SelectionChangedEventArgs e)
		{
			if (SelectedDateChanged != null)
			{
				SelectedDateChanged(this, e);
			}

			// #2959 Delay SelectionCommitted event if calendar is visible.
			if (IsDropDownOpen)
			{
				// The calendar is still open, so the commit is held back. OnIsDropDownOpenChanged
				// raises SelectionCommitted when the popup closes and this flag is set.
				_changed = true;
				return;
			}

			OnSelectionCommitted();
		}

		/// <summary>
		/// Represents the currently displayed Date.
		/// </summary>
		public DateTime DisplayDate
		{
			get
			{
				return (DateTime)GetValue(DisplayDateProperty);
			}
			set
			{
				SetValue(DisplayDateProperty, value);
			}
		}

		/// <summary>
		/// Represents the end of the range of selectable dates.
		/// </summary>
		public DateTime? DisplayDateEnd
		{
			get
			{
				return (DateTime?)GetValue(DisplayDateEndProperty);
			}
			set
			{
				SetValue(DisplayDateEndProperty, value);
			}
		}

		/// <summary>
		/// Represents the start of the range of selectable dates.
		/// </summary>
		public DateTime? DisplayDateStart
		{
			get
			{
				return (DateTime?)GetValue(DisplayDateStartProperty);
			}
			set
			{
				SetValue(DisplayDateStartProperty, value);
			}
		}

		/// <summary>
		/// Represents the Date that is selected.
		/// </summary>
		public DateTime? SelectedDate
		{
			get
			{
				return (DateTime?)GetValue(SelectedDateProperty);
			}
			set
			{
				SetValue(SelectedDateProperty, value);
			}
		}

		/// <summary>
		/// Changes the visual states of this control taking into account the parameter 'useTransitions'.
		/// </summary>
		/// <param name="useTransitions">A value indicating whether transitions should be used when going to the new states.</param>
		protected void ChangeVisualStateFocus(bool useTransitions)
		{
			// focus visual states
			if (IsFocused)
			{
				VisualStateHelper.GoToState(this, "Focused", useTransitions);
			}

			if (!IsFocused)
			{
				VisualStateHelper.GoToState(this, "Unfocused", useTransitions);
			}
		}
	}
}
