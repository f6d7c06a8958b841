#if WINDOWS_UWP
using C1.Xaml.Calendar;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices.WindowsRuntime;
using Windows.Foundation;
using Windows.System;
using Windows.UI;
using Windows.UI.Core;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;
using Windows.UI.Xaml.Media.Imaging;

namespace C1.Xaml.DateTimeEditors
#else
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using C1.WPF;
// WPF's calendar is the drop-down (C1.Xaml.Calendar's C1Calendar is UWP's)
using System.Windows.Media.Animation;
using C1Calendar = System.Windows.Controls.Calendar;
using ApplyTemplateHelper = C1.WPF.Core.ApplyTemplateHelper;
// the WinRT input names this file uses, as WPF's
using PointerRoutedEventArgs = System.Windows.Input.MouseEventArgs;
using KeyRoutedEventArgs = System.Windows.Input.KeyEventArgs;
using VirtualKey = System.Windows.Input.Key;

namespace C1.WPF.DateTimeEditors
#endif
{
    /// <summary>
    /// Represents a control that allows the user to select a date by using a
    /// text box and a pop up calendar control.
    /// </summary>
    [TemplatePart(Name = TextBoxElementName, Type = typeof(C1TextBoxBase))]
    [TemplatePart(Name = RootElementName, Type = typeof(FrameworkElement))]
    [TemplatePart(Name = ButtonElementName, Type = typeof(Button))]
    [TemplatePart(Name = PopupElementName, Type = typeof(Popup))]
    [TemplateVisualState(Name = "Focused", GroupName = "FocusStates")]
    [TemplateVisualState(Name = "PointerOver", GroupName = "CommonStates")]
    [TemplateVisualState(Name = "Unfocused", GroupName = "FocusStates")]
    [TemplateVisualState(Name = "Disabled", GroupName = "CommonStates")]
    [TemplateVisualState(Name = "Normal", GroupName = "CommonStates")]
    [TemplateVisualState(Name = "Valid", GroupName = "ValidationStatesStates")]
    [TemplateVisualState(Name = "InvalidUnfocused", GroupName = "ValidationStatesStates")]
    [TemplateVisualState(Name = "InvalidFocused", GroupName = "ValidationStatesStates")]
    [StyleTypedProperty(Property = "CalendarStyle", StyleTargetType = typeof(C1Calendar))]
    public partial class C1DatePicker : Control
    {
#if WINDOWS_UWP
        private Windows.UI.Xaml.Automation.Peers.AutomationPeer _peer;
#else
        private System.Windows.Automation.Peers.AutomationPeer _peer;
#endif

        // Changes to the IsPointerOver property will throw PropertyChanged events when true.
        private bool _throwIsPointerOverChanged = false;
        // Calendar associated with this control.
        private C1Calendar _calendar;
        // Parent canvas to return popup click.
        private Canvas _outsideCanvas;
        private Canvas _outsidePopupCanvas;
        // Default text 
        private string _defaultText;
        // restore initial date on Esc
        private DateTime? _onOpenSelectedDate;
        // Let set to SelectedDate to textBox
        private bool _settingSelectedDate;
        private C1MaskedTextBox _maskedBox;
        private bool _changed;
        // True when Text property is set
        private bool _typing;
        // True when text is already processed
        private bool isTextCompleted;
        internal bool _isLoaded;
        internal C1TextBoxBase _elementTextBox;
        internal const string TextBoxElementName = "TextBox";
        internal FrameworkElement _elementRoot;
        internal const string RootElementName = "Root";
        internal Button _elementButton;
        internal const string ButtonElementName = "Button";
        internal Popup _elementPopup;
        internal const string PopupElementName = "Popup";

#if WINDOWS_UWP
        protected override Windows.UI.Xaml.Automation.Peers.AutomationPeer OnCreateAutomationPeer()
#else
        protected override System.Windows.Automation.Peers.AutomationPeer OnCreateAutomationPeer()
#endif
        {
            // The peer is created once and reused. If the factory returns null, the base peer is
            // used.
            if (_peer == null)
                _peer = AutomationPeerFactory.CreateAutomationPeer(this, typeof(C1DatePicker));
            return _peer ?? base.OnCreateAutomationPeer();
        }

        protected void ChangeVisualStateFocus(bool useTransitions)
        {
            if (IsFocused)
            {
                VisualStateHelper.GoToState(this, "Focused", useTransitions);
            }
            else
            {
                VisualStateHelper.GoToState(this, "Unfocused", useTransitions);
            }
        }

        protected void ChangeVisualStateCommon(bool useTransitions)
        {
            if (IsEnabled)
            {
                VisualStateHelper.GoToState(this, (IsPointerOver || ForcePointerOver) 
                    ? "PointerOver" 
                    : "Normal", 
                    useTransitions);
            }
            else
            {
                VisualStateHelper.GoToState(this, "Disabled", useTransitions);
            }
        }

        /// <summary>
        /// Gets whether the pointer (including a finger on a touchscreen or a stylus) is 
        /// positioned over the control.
        /// </summary>
        public bool IsPointerOver
        {
            get { return (bool)GetValue(IsPointerOverProperty); }
            internal set { SetValue(IsPointerOverProperty, value); }
        }

        /// <summary>
        /// Occurs when IsPointerOver changes from false to true or from true to false.
        /// </summary>
        public event EventHandler<PropertyChangedEventArgs<bool>> IsPointerOverChanged;

        private static void OnIsPointerOverPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ctl = d as C1DatePicker;
            // Raised only when _throwIsPointerOverChanged is set. The field starts false.
            if (ctl.IsPointerOverChanged != null && ctl._throwIsPointerOverChanged)
                ctl.IsPointerOverChanged(ctl, new PropertyChangedEventArgs<bool>
                {
                    OldValue = (bool)e.OldValue,
                    NewValue = (bool)e.NewValue
                });
        }

        /// <summary>
        /// Gets a value that represents whether this object is forced into PointerOver visual state.
        /// </summary>
        internal bool ForcePointerOver
        {
            get { return (bool)GetValue(ForcePointerOverProperty); }
            set { SetValue(ForcePointerOverProperty, value); }
        }

        private void C1Control_PointerEntered(object sender, PointerRoutedEventArgs e)
        {
            IsPointerOver = true;
        }

        private void C1Control_PointerExited(object sender, PointerRoutedEventArgs e)
        {
            IsPointerOver = false;
        }

        /// <summary>
        /// Occurs when the drop-down Calendar control for a DatePicker control closes.
        /// </summary>
        public event RoutedEventHandler CalendarClosed;

        private void OnCalendarClosed(RoutedEventArgs e)
        {
            var handler = CalendarClosed;
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Occurs when the drop-down Calendar control for a DatePicker control opens.
        /// </summary>
        public event RoutedEventHandler CalendarOpened;

        private void OnCalendarOpened(RoutedEventArgs e)
        {
            var handler = CalendarOpened;
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Occurs when an exception occurs during the setting of the SelectedDate property.
        /// </summary>
        public event EventHandler<System.Windows.Controls.DatePickerDateValidationErrorEventArgs> DateValidationError;

        protected virtual void OnDateValidationError(System.Windows.Controls.DatePickerDateValidationErrorEventArgs e)
        {
            EventHandler<System.Windows.Controls.DatePickerDateValidationErrorEventArgs> 
                handler = DateValidationError;
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Occurs when the selected date is committed.
        /// </summary>
        public event EventHandler<PropertyChangedEventArgs<object>> SelectionCommitted;

        /// <summary>
        /// Called when SelectionCommitted occurs.
        /// </summary>
        protected virtual void OnSelectionCommitted()
        {
            // Cleared first so a commit is not reported again when the drop-down closes.
            _changed = false;

            if (SelectionCommitted != null)
            {
                SelectionCommitted(this, new PropertyChangedEventArgs<object>()
                {
                    NewValue = SelectedDate
                });
            }
        }

        /// <summary>
        /// Occurs when the selected date in the control changes.
        /// </summary>
        public event SelectionChangedEventHandler SelectedDateChanged;

        /// <summary>
        /// Changes made while the drop-down is open are only marked. SelectionCommitted fires when
        /// it closes (see OnIsDropDownOpenChanged), so browsing in the calendar commits once.
        /// </summary>
        private void OnSelectedDateChanged(SelectionChangedEventArgs e)
        {
            var handler = SelectedDateChanged;
            if (handler != null)
                handler(this, e);
            if (IsDropDownOpen)
                _changed = true;
            else
                OnSelectionCommitted();
        }

        /// <summary>
        /// Wires the text box. Wheel and press handlers also receive events already marked handled,
        /// because the inner box handles them itself.
        /// </summary>
        private void InitializeTextBoxPart()
        {
            _maskedBox = _elementTextBox as C1MaskedTextBox;
            if (_elementTextBox != null)
            {
#if WINDOWS_UWP
                _elementTextBox.AddHandler(PointerWheelChangedEvent, new PointerEventHandler(ElementText_PointerWheelChanged), true /* handleEventsThatAreMarkedHandled */);
                _elementTextBox.AddHandler(PointerPressedEvent, new PointerEventHandler(ElementText_PointerPressed), true);
#else
                _elementTextBox.AddHandler(MouseWheelEvent, new MouseWheelEventHandler(ElementText_PointerWheelChanged), true /* handleEventsThatAreMarkedHandled */);
                _elementTextBox.AddHandler(MouseLeftButtonDownEvent, new MouseButtonEventHandler(ElementText_PointerPressed), true);
#endif
                _elementTextBox.KeyDown += new KeyEventHandler(ElementText_KeyDown);
                _elementTextBox.TextChanged += new TextChangedEventHandler(ElementText_TextChanged);

                // if SelectedDate is not set then attempt to find a value from the default text
                if (SelectedDate == null)
                {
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

                _elementTextBox.GotFocus += (a, d) =>
                {
                    ClosePopUp();
                    // Selecting all is deferred: a selection made during GotFocus would be
                    // replaced by the click that gave focus.
                    PlatformIndependent.C1BeginInvoke(this, () => BeginTextEdit());
                };

                _elementTextBox.LostFocus += (a, d) =>
                {
                    FinalizeEditing();
                };

#if WINDOWS_UWP
                _elementTextBox.TextCompositionEnded += ElementTextBox_TextCompositionEnded;
                _elementTextBox.TextCompositionStarted += ElementTextBox_TextCompositionStarted;

                _elementTextBox.SetBinding(C1TextBoxBase.IsTabStopProperty, new Binding().From(this, x => x.IsTabStop));
#else
                _elementTextBox.AddHandler(TextCompositionManager.TextInputEvent, new TextCompositionEventHandler(ElementTextBox_TextCompositionEnded), true);
                _elementTextBox.AddHandler(TextCompositionManager.TextInputStartEvent, new TextCompositionEventHandler(ElementTextBox_TextCompositionStarted), true);

                _elementTextBox.SetBinding(C1TextBoxBase.IsTabStopProperty, new Binding("IsTabStop") { Source = this });
#endif
            }
        }

        private void ElementText_PointerPressed(object sender, PointerRoutedEventArgs e)
        {
            // When the text box handled the press on empty text, the watermark is cleared here,
            // since GotFocus may not fire again.
            if (e.Handled && _elementTextBox.Text == "")
                BeginTextEdit();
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

        private void Unwatermark()
        {
            if (!IsReadOnly) // do not unwatermark in read-only mode
                VisualStateHelper.GoToState(_elementTextBox, "Unwatermarked", false);
        }

        private void InitializeButtonPart()
        {
            if (_elementButton != null)
            {
                _elementButton.Click += (a, d) =>
                {
                    TogglePopUp();
                };

                _elementButton.IsTabStop = false;

                if (_elementButton.Content == null)
                    _elementButton.Content = "Show Calendar";
            }
        }

        /// <summary>
        /// Builds the popup content once: a transparent full-window canvas behind the calendar
        /// catches outside presses. Later template applies reuse the same canvases.
        /// </summary>
        private void InitializePopupPart()
        {
            if (_elementPopup != null)
            {
                if (_outsideCanvas == null)
                {
                    _outsideCanvas = new Canvas();
                    _outsidePopupCanvas = new Canvas();
                    _outsidePopupCanvas.Background = new SolidColorBrush(Colors.Transparent);
                    _outsideCanvas.Children.Add(_outsidePopupCanvas);
                    _outsideCanvas.Children.Add(_calendar);

#if WINDOWS_UWP
                    _outsidePopupCanvas.PointerPressed += OutsidePopupCanvas_PointerPressed;
#else
                    _outsidePopupCanvas.MouseLeftButtonDown += OutsidePopupCanvas_PointerPressed;
#endif
                }

                _elementPopup.Child = _outsideCanvas;

                // Applies the closed state so the popup starts hidden.
                OnIsDropDownOpenChanged(false);
            }
        }

        /// <summary>
        /// The calendar exists before the template is applied. The popup and the DisplayDate
        /// handlers use it directly.
        /// </summary>
        private void InitializeCalendar()
        {
            _calendar = new C1Calendar();
#if WINDOWS_UWP
            _calendar._isInDatePicker = true;
            _calendar.DisplayDateChanged += new EventHandler<DateChangedEventArgs>(Calendar_DisplayDateChanged);
            _calendar.SelectedDateChanged += new EventHandler<DateChangedEventArgs>(Calendar_SelectedDatesChanged);
            _calendar.PointerPressed += Calendar_PointerPressed;
#else
            _calendar.DisplayDateChanged += Calendar_DisplayDateChanged;
            _calendar.SelectedDatesChanged += Calendar_SelectedDatesChanged;
            _calendar.MouseLeftButtonDown += Calendar_PointerPressed;
#endif
            // Taps and keys are also observed after the calendar's own parts have handled them, so
            // day taps and Enter or Escape still close the drop-down.
#if WINDOWS_UWP
            _calendar.AddHandler(UIElement.TappedEvent, new TappedEventHandler(Calendar_Tapped), true);
#else
            _calendar.AddHandler(UIElement.MouseLeftButtonUpEvent, new MouseButtonEventHandler(Calendar_Tapped), true);
#endif
            _calendar.AddHandler(KeyDownEvent, new KeyEventHandler(Calendar_KeyDown), true);

#if WINDOWS_UWP
            if (PlatformIndependent.IsWindowsPhoneDevice)
                _calendar.MaxHeight = 300;
#else

#endif
            _calendar.HorizontalAlignment = HorizontalAlignment.Left;
            _calendar.VerticalAlignment = VerticalAlignment.Top;
            _calendar.SizeChanged += Calendar_SizeChanged;
            _calendar.IsTabStop = true;
        }

        /// <summary>
        /// Order matters: the mask and custom format must be set before SetSelectedDate, or the
        /// text would be parsed and formatted with the old pattern.
        /// </summary>
        private void OnAfterApplyTemplate()
        {
            ChangeVisualStateCommon(false);
            HandleIsReadOnlyProperty();
            if (SelectedDate == null) SetWaterMarkText();
            OnMaskChanged(Mask);
            OnCustomFormatChangedImpl(CustomFormat); // call OnCustomFormatChanged() before SetSelectedDate()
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
                if (!string.IsNullOrEmpty(Mask))
                {
                    // Only the first character of Prompt is used as the prompt char. An empty
                    // Prompt with a mask set would fail here.
                    _maskedBox.PromptChar = Prompt[0];
                }
                if (SelectedDate != null)
                    _maskedBox.Text = DateTimeToString((DateTime)SelectedDate);
            }
        }

        private void OnCalendarStyleChanged(Style oldValue)
        {
            if (CalendarStyle != null && _calendar != null)
                if (_calendar.Style == oldValue)
                    _calendar.Style = CalendarStyle;
        }

        private void OnFirstDayOfWeekChanged(DayOfWeek oldValue)
        {
            if (_calendar != null)
                _calendar.FirstDayOfWeek = FirstDayOfWeek;
        }

        private void OnSelectedDateFormatChanged(C1DatePickerFormat oldValue)
        {
            // Rejects format values outside the accepted set by throwing
            // ArgumentOutOfRangeException.
            if (IsValidSelectedDateFormat(SelectedDateFormat))
            {
                if (_elementTextBox != null)
                {
                    if (string.IsNullOrEmpty(_elementTextBox.Text))
                    {
                        SetWaterMarkText();
                    }
                    else
                    {
                        // The box text is reformatted in the new format. If it does not parse, the
                        // current date is used; if there is none, the watermark is shown.
                        var finalDate = ParseText(_elementTextBox.Text);
                        if (finalDate != null)
                        {
                            var finalText = DateTimeToString((DateTime)finalDate);
                            Text = finalText;
                        }
                        else if (SelectedDate != null)
                        {
                            var finalText = DateTimeToString((DateTime)SelectedDate);
                            Text = finalText;
                        }
                        else
                            SetWaterMarkText();
                    }
                }
            }
            else
            {
                throw new System.ArgumentOutOfRangeException("SelectedDateFormat",
                     "C1DatePickerFormat value is not valid.");
            }
        }

        private void OnCustomFormatChangedImpl(string oldValue)
        {
            // A non-empty custom format switches the display to Custom.
            if (!string.IsNullOrEmpty(CustomFormat))
            {
                SelectedDateFormat = C1DatePickerFormat.Custom;
            }
            if (_elementTextBox != null)
            {
                if (SelectedDate == null || string.IsNullOrEmpty(_elementTextBox.Text))
                {
                    SetWaterMarkText();
                }
                else
                {
                    // The current date takes priority over reparsing the text, since the text may
                    // be in the old format.
                    DateTime? date = (SelectedDate != null) ? SelectedDate : ParseText(_elementTextBox.Text);
                    if (date != null)
                    {
                        var text = DateTimeToString((DateTime)date);
                        Text = text;
                    }
                }
            }
        }

        private void OnCustomFormatChanged(string oldValue)
        {
            // Deferred so that SelectedDateFormat and the template are in place before the text is
            // reformatted.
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
            // Turning AllowNull off fills a null date, with today when the box is empty.
            if (!AllowNull)
            {
                if (SelectedDate == null)
                {
                    SetSelectedDate();
                }
            }
        }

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

        private static void OnDisplayDateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1DatePicker)d).OnDisplayDateChanged(e);
        }

        private void OnDisplayDateChanged(DependencyPropertyChangedEventArgs e)
        {
            var dt1 = _calendar.DisplayDate;
            var dt2 = (DateTime)e.NewValue;
            // Month distance between the calendar's display date and the new value. Example: Mar
            // 2024 against Nov 2023 gives 12 + (3 - 11) = 4. Only a different month is passed on,
            // so a day change inside the same month never resets the calendar.
            var nm = (dt1.Year - dt2.Year) * 12 + (dt1.Month - dt2.Month);
            if (nm != 0)
            {
                _calendar.DisplayDate = this.DisplayDate;
                // The calendar may clamp the date to its own range. The clamped value is written
                // back so both controls agree. The second change has the same month, so it does
                // not loop.
                if (DateTime.Compare(_calendar.DisplayDate, this.DisplayDate) != 0)
                {
                    this.DisplayDate = _calendar.DisplayDate;
                }
            }
        }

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

        private static void OnDisplayDateEndChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1DatePicker)d).OnDisplayDateEndChanged(e);
        }

        private void OnDisplayDateEndChanged(DependencyPropertyChangedEventArgs e)
        {
            if (DisplayDateEnd != null)
            {
#if WINDOWS_UWP
                _calendar.MaxDate = (DateTime)DisplayDateEnd;
#else
                _calendar.DisplayDateEnd = DisplayDateEnd;
#endif
                // The calendar may coerce MaxDate. The coerced value is copied back, so
                // DisplayDateEnd always matches what the calendar enforces.
#if WINDOWS_UWP
                if (DateTime.Compare(_calendar.MaxDate, (DateTime)DisplayDateEnd) != 0)
                {
                    DisplayDateEnd = _calendar.MaxDate;
                }
#else
                if (_calendar.DisplayDateEnd != DisplayDateEnd)
                {
                    DisplayDateEnd = _calendar.DisplayDateEnd;
                }
#endif
            }
        }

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

        private static void OnDisplayDateStartChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1DatePicker)d).OnDisplayDateStartChanged(e);
        }

        private void OnDisplayDateStartChanged(DependencyPropertyChangedEventArgs e)
        {
            if (DisplayDateStart != null)
            {
#if WINDOWS_UWP
                _calendar.MinDate = (DateTime)DisplayDateStart;
#else
                _calendar.DisplayDateStart = DisplayDateStart;
#endif
                // Same write-back for MinDate. This keeps DisplayDateStart in line with the
                // calendar's coerced minimum.
#if WINDOWS_UWP
                if (DateTime.Compare(_calendar.MinDate, (DateTime)DisplayDateStart) != 0)
                {
                    DisplayDateStart = _calendar.MinDate;
                }
#else
                if (_calendar.DisplayDateStart != DisplayDateStart)
                {
                    DisplayDateStart = _calendar.DisplayDateStart;
                }
#endif
            }
        }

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

        private static void OnSelectedDateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((C1DatePicker)d).OnSelectedDateChanged(e);
        }

        private void OnSelectedDateChanged(DependencyPropertyChangedEventArgs e)
        {
#if WINDOWS_UWP
            IList<object> addedItems = new List<object>();
            IList<object> removedItems = new List<object>();
#else
            var addedItems = new List<object>();
            var removedItems = new List<object>();
#endif

            var newDate = (DateTime?)e.NewValue;
            var oldDate = (DateTime?)e.OldValue;

            if (newDate != null)
            {
                addedItems.Add(newDate.Value);
            }
            if (oldDate != null)
            {
                removedItems.Add(oldDate.Value);
            }

            if (newDate != null && newDate != _calendar.SelectedDate)
            {
                _calendar.SelectedDate = newDate.Value;
            }

            // With AllowNull false, a null SelectedDate is replaced by today. That assignment
            // re-enters this handler with a non-null value before the code below runs.
            if (SelectedDate == null && !AllowNull) SelectedDate = DateTime.Today;
            
            if (SelectedDate != null)
            {
                var date = (DateTime)SelectedDate;
                // Text update and the SelectedDateChanged event are deferred to the dispatcher.
                // The date is captured now, so the deferred work uses the value at this moment.
                // _settingSelectedDate stops the Text change from parsing itself back into
                // SelectedDate.
                PlatformIndependent.C1BeginInvoke(this, () =>
                {
                    _settingSelectedDate = true;
                    Text = DateTimeToString(date);
                    _settingSelectedDate = false;
#if WINDOWS_UWP
    #if WINDOWS_UWP
                OnSelectedDateChanged(new SelectionChangedEventArgs(removedItems, addedItems));
#else
                OnSelectedDateChanged(new SelectionChangedEventArgs(Selector.SelectionChangedEvent, removedItems, addedItems));
#endif
#else
                    OnSelectedDateChanged(new SelectionChangedEventArgs(Selector.SelectionChangedEvent, removedItems, addedItems));
#endif
                });

                if (date.Month != this.DisplayDate.Month ||
                    date.Year != this.DisplayDate.Year)
                {
                    // While the drop-down is open, the calendar's current month is left alone.
                    // This keeps the user's browsing position while they pick.
                    if (!IsDropDownOpen)
                    {
                        this.DisplayDate = date;
                    }
                }
            }
            else
            {
                // The flag stops the Text reset inside SetWaterMarkText from calling
                // SetSelectedDate again.
                _settingSelectedDate = true;
                SetWaterMarkText();
                _settingSelectedDate = false;

#if WINDOWS_UWP
                OnSelectedDateChanged(new SelectionChangedEventArgs(removedItems, addedItems));
#else
                OnSelectedDateChanged(new SelectionChangedEventArgs(Selector.SelectionChangedEvent, removedItems, addedItems));
#endif
            }
        }

        /// <summary>
        /// Gets or sets whether this object can receive focus through a tab action.
        /// </summary>
        public bool IsTabStop
        {
            get { return (bool)GetValue(IsTabStopProperty); }
            set { SetValue(IsTabStopProperty, value); }
        }

        public override string ToString()
        {
            if (SelectedDate != null)
            {
                return ((DateTime)SelectedDate).ToString(C1TimeEditor.GetCurrentDateTimeFormat(this));
            }
            return string.Empty;
        }

        /// <summary>
        /// Commits the text in the box. With AllowNull, empty text clears the date first, and
        /// SetSelectedDate then parses or restores.
        /// </summary>
        public void FinalizeEditing()
        {
            if (_elementTextBox != null)
            {
                Text = _elementTextBox.Text;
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

#if WINDOWS_UWP
        protected override void OnPointerWheelChanged(PointerRoutedEventArgs e)
        {
            base.OnPointerWheelChanged(e);
#else
        protected override void OnMouseWheel(MouseWheelEventArgs e)
        {
            base.OnMouseWheel(e);
#endif

            // Only acts with focus, and only when the text box's own wheel handler has not already
            // taken the event.
            if (!IsFocused || e.Handled)
                return;

            HandlePointerWheel(e);
        }

        /// <summary>
        /// Wheel up moves one day back and wheel down one day forward. Nothing happens when no date
        /// is selected, the control is read-only, or the new day falls outside DisplayDateStart to
        /// DisplayDateEnd.
        /// </summary>
        private void HandlePointerWheel(PointerRoutedEventArgs e)
        {
            if (!IsReadOnly)
            {
                if (SelectedDate.HasValue)
                {
                    DateTime curDate = SelectedDate.Value;
                    DateTime? newDate = null;
                    var calendar = CultureInfo.CurrentCulture.Calendar;

                    try
                    {
                        // Calendar.AddDays throws ArgumentException past the calendar's supported
                        // range. newDate then stays null and the step is ignored.
#if WINDOWS_UWP
                        newDate = calendar.AddDays(curDate, e.GetCurrentPoint(this).Properties.MouseWheelDelta > 0 ? -1 : 1);
#else
                        newDate = calendar.AddDays(curDate, ((MouseWheelEventArgs)e).Delta > 0 ? -1 : 1);
#endif
                    }
                    catch (ArgumentException)
                    {
                        // This intentionally left blank
                    }

                    if(newDate != null && IsValidDateSelection(newDate.Value))
                    {
                        SelectedDate = newDate;
                        // Marked handled only when the date changed. At a range boundary the wheel
                        // event can still scroll the parent.
                        e.Handled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Formats with the editor's current DateTimeFormat. Custom uses CustomFormat; an invalid
        /// pattern throws FormatException and gives null, like any other format value.
        /// </summary>
        private string DateTimeToString(DateTime d)
        {
            var format = C1TimeEditor.GetCurrentDateTimeFormat(this);
            switch (SelectedDateFormat)
            {
                case C1DatePickerFormat.Short:
                    return string.Format(CultureInfo.CurrentCulture, d.ToString(format.ShortDatePattern, format));
                case C1DatePickerFormat.Long:
                    return string.Format(CultureInfo.CurrentCulture, d.ToString(format.LongDatePattern, format));
                case C1DatePickerFormat.Custom:
                    try
                    {
                        return d.ToString(CustomFormat, CultureInfo.CurrentCulture);
                    }
                    catch(FormatException)
                    {
                        // This intentionally left blank.
                    }
                    break;
            }
            return null;
        }

        protected override void OnLostFocus(RoutedEventArgs e)
        {
            // Closes the popup only when focus leaves to something other than the text box, the
            // button or the calendar. The date is committed every time.
            if (e.OriginalSource != null && IsDropDownOpen && _elementButton != null)
                if (!e.OriginalSource.Equals(_elementTextBox))
                    if (!e.OriginalSource.Equals(_elementButton))
                        if (!e.OriginalSource.Equals(_calendar))
                        {
                            ClosePopUp();
                        }
            SetSelectedDate();
            base.OnLostFocus(e);
        }

        private static bool IsValidSelectedDateFormat(C1DatePickerFormat value)
        {
            return (value == 0 || value == C1DatePickerFormat.Short || value == C1DatePickerFormat.Custom);
        }

        /// <summary>
        /// Custom format is tried exactly first, then a culture-aware general parse. Out-of-range
        /// or unparseable text raises DateValidationError. It is rethrown only if a handler sets
        /// ThrowException; otherwise null is returned.
        /// </summary>
        private DateTime? ParseText(string text)
        {
            var date = DateTime.MinValue;

            try
            {
                var success = false;
                if (SelectedDateFormat == C1DatePickerFormat.Custom && !string.IsNullOrEmpty(CustomFormat))
                    success = DateTime.TryParseExact(text, CustomFormat, C1TimeEditor.GetCurrentDateTimeFormat(this), DateTimeStyles.None, out date);

                // DateTime.Parse throws FormatException on bad text, and the catch below turns it
                // into a validation event.
                if (!success)
                    date = DateTime.Parse(text, C1TimeEditor.GetCurrentDateTimeFormat(this));
                
                if (IsValidDateSelection(date))
                    return date;
                
                var ex2 = new System.Windows.Controls.DatePickerDateValidationErrorEventArgs(
                    new System.ArgumentOutOfRangeException("text", "SelectedDate value is not valid."), text);
                OnDateValidationError(ex2);
                if (ex2.ThrowException)
                    throw ex2.Exception;
            }
            catch (FormatException ex)
            {
                var ex2 = new System.Windows.Controls.DatePickerDateValidationErrorEventArgs(ex, text);
                OnDateValidationError(ex2);
                if (ex2.ThrowException)
                    throw ex2.Exception;
            }
            return null;
        }

        /// <summary>
        /// Null counts as valid. Missing bounds default to DateTime.MinValue and MaxValue, and both
        /// ends are inclusive.
        /// </summary>
        private bool IsValidDateSelection(object value)
        {
            if (value == null)
            {
                return true;
            }
            if (DateTime.Compare((DateTime)value, DisplayDateStart.GetValueOrDefault(DateTime.MinValue)) >= 0
                && DateTime.Compare((DateTime)value, DisplayDateEnd.GetValueOrDefault(DateTime.MaxValue)) <= 0)
                return true;
            return false;
        }

        /// <summary>
        /// Reconciles SelectedDate with the text box. An empty box gives null when AllowNull is
        /// set, and today otherwise. Text that matches the current date as formatted does nothing.
        /// Any other text is parsed, and bad text falls back to the current date.
        /// </summary>
        private void SetSelectedDate()
        {
            if (_elementTextBox != null)
            {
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
                        SetTextBoxValue(DateTimeToString((DateTime)SelectedDate));
                    }
                }
                else
                {
                    var textBoxValue = _elementTextBox.Text;

                    if (SelectedDate != null)
                    {
                        // The text already shows the selected date, so returning early avoids
                        // reparsing. Reparsing would lose precision in formats that drop time or
                        // parts of the date.
                        if (DateTimeToString((DateTime)SelectedDate) == textBoxValue)
                        {
                            return;
                        }
                    }

                    DateTime? date = SetTextBoxValue(textBoxValue);
                    // Assigns only on a real change, so the change handler does not run for no
                    // reason.
                    if (!object.Equals(SelectedDate, date))
                    {
                        SelectedDate = date;
                    }
                }
            }
            else
            {
                // No template yet: _defaultText, set from Text before loading, is used as the
                // source.
                DateTime? date = SetTextBoxValue(_defaultText);
                if (!object.Equals(SelectedDate, date))
                {
                    SelectedDate = date;
                }
            }
        }

        /// <summary>
        /// With a mask, the box counts as empty when its value has only prompt characters. For
        /// example, "__/__/____" under prompt "_" is empty, so a bare mask is never parsed as a
        /// date.
        /// </summary>
        private bool IsEmpty()
        {
            if (_maskedBox != null && !string.IsNullOrEmpty(_maskedBox.Mask))
            {
                var value = _maskedBox.Value;
                if (!string.IsNullOrEmpty(value))
                {
                    foreach (var item in value)
                    {
                        if (item != Prompt[0])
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

        /// <summary>
        /// Returns the date the text stands for and writes the normalized text to TextProperty.
        /// Order: empty text keeps the current date; parseable text is reformatted; bad text falls
        /// back to the current date; otherwise the watermark is shown and null is returned.
        /// </summary>
        private DateTime? SetTextBoxValue(string s)
        {
            if (string.IsNullOrEmpty(s))
            {
                SetValue(TextProperty, s);
                if (SelectedDate == null)
                {
                    SetWaterMarkText();
                }
                return SelectedDate;
            }

            var result = ParseText(s);
            if (result != null)
            {
                // The flag stops the Text change from parsing the reformatted string back into
                // SelectedDate.
                _settingSelectedDate = true;
                var t = DateTimeToString((DateTime)result);
                SetValue(TextProperty, t);
                _settingSelectedDate = false;
                return result;
            }

            if (SelectedDate != null)
            {
                _settingSelectedDate = true;
                var text = DateTimeToString((DateTime)SelectedDate);
                SetValue(TextProperty, text);
                _settingSelectedDate = false;
                return SelectedDate;
            }

            SetWaterMarkText();
            return null;
        }

        /// <summary>
        /// Clears the text and shows a watermark. If none is set, the active date pattern is used
        /// as the hint. The "Watermarked" state is skipped while the user is typing, so it does not
        /// cover their input.
        /// </summary>
        private void SetWaterMarkText()
        {
            if (_elementTextBox != null)
            {
                Text = string.Empty;
                _defaultText = string.Empty;
                if (Watermark == null || string.IsNullOrEmpty(Watermark.ToString()))
                {
                    switch (SelectedDateFormat)
                    {
                        case C1DatePickerFormat.Long:
                            _elementTextBox.Watermark = string.Format(CultureInfo.CurrentCulture, "{0}", C1TimeEditor.GetCurrentDateTimeFormat(this).LongDatePattern.ToString());
                            break;
                        case C1DatePickerFormat.Short:
                            _elementTextBox.Watermark = string.Format(CultureInfo.CurrentCulture, "{0}", C1TimeEditor.GetCurrentDateTimeFormat(this).ShortDatePattern.ToString());
                            break;
                        case C1DatePickerFormat.Custom:
                            _elementTextBox.Watermark = string.Format(CultureInfo.CurrentCulture, "{0}", CustomFormat);
                            break;
                    }
                }
                else
                {
                    _elementTextBox.Watermark = Watermark;
                }
                if (!_typing)
                {
                    VisualStateHelper.GoToState(_elementTextBox, "Watermarked", false);
                }
            }
        }

        private void HandleIsReadOnlyProperty()
        {
            // Only after the template is applied: before that the text box may not exist.
            if (_isLoaded)
            {
                if (_elementButton != null)
                {
                    _elementButton.IsEnabled = !IsReadOnly;
                }
                _elementTextBox.IsReadOnly = IsReadOnly;
            }
        }

        private void ElementText_KeyDown(object sender, KeyRoutedEventArgs e)
        {
            if (!e.Handled)
            {
                switch (e.Key)
                {
                    // Enter commits the typed text. Ctrl+Down and F4 without Alt toggle the
                    // calendar.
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
                    case VirtualKey.F4:
                        if (!KeyboardUtil.Alt)
                        {
                            TogglePopUp();
                            e.Handled = true;
                        }
                        break;
                }
            }
        }

#if WINDOWS_UWP
        private void ElementTextBox_TextCompositionEnded(TextBox sender, TextCompositionEndedEventArgs args)
#else
        private void ElementTextBox_TextCompositionEnded(object sender, TextCompositionEventArgs args)
#endif
        {
            isTextCompleted = true;
        }

#if WINDOWS_UWP
        private void ElementTextBox_TextCompositionStarted(TextBox sender, TextCompositionStartedEventArgs args)
#else
        private void ElementTextBox_TextCompositionStarted(object sender, TextCompositionEventArgs args)
#endif
        {
            isTextCompleted = false;
        }

        private void ElementText_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (_elementTextBox != null)
            {
                if (!string.IsNullOrEmpty(_elementTextBox.Text) &&
                    !_elementTextBox.IsWatermarked)
                {
                    Unwatermark();
                }

                try
                {
                    // Marks the copy as coming from the user so OnTextChanged does not write back
                    // to the box and lose the caret. finally clears the flag even if a handler
                    // throws.
                    _typing = true;
                    SetValue(TextProperty, _elementTextBox.Text);
                }
                finally
                {
                    _typing = false;
                }
            }

            // Once an IME composition has finished, the text is converted with ToSBCS and the
            // selection is put back. Replacing Text would otherwise move the caret.
            if (isTextCompleted && !string.IsNullOrEmpty(_elementTextBox.Text) && !_elementTextBox.IsWatermarked)
            {
                int selStart = _elementTextBox.SelectionStart;
                int selLength = _elementTextBox.SelectionLength;
                _elementTextBox.Text = _elementTextBox.Text.ToSBCS();
                _elementTextBox.Select(selStart, selLength);
            }
        }

        private void OnTextChanged(string oldValue)
        {
            // _typing is true only while ElementText_TextChanged copies the box text into Text. In
            // that case the box already holds the text, and the watermark is refreshed only when the
            // typed text emptied Text.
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
                        // Before the template is applied there is no text box. The text is kept
                        // and applied by InitializeTextBoxPart.
                        _defaultText = Text;
                    }
                    // Text set from code is parsed into SelectedDate. When the change comes from
                    // SelectedDate itself (_settingSelectedDate), this step is skipped to break
                    // the two-way loop.
                    if (!_settingSelectedDate)
                    {
                        SetSelectedDate();
                    }
                }
                else if (!_settingSelectedDate)
                {
                    SetValue(SelectedDateProperty, null);
                }
            }
            else if (string.IsNullOrEmpty(Text))
                SetWaterMarkText();
        }

        private void OnIsDropDownOpenChanged(bool oldValue)
        {
            if (_elementPopup != null && _elementPopup.Child != null)
                if (IsDropDownOpen != oldValue)
                {
                    if (IsDropDownOpen)
                    {
                        if (IsReadOnly)
                            return;

                        // Remembers the date at opening so Escape in the calendar can restore it.
                        _onOpenSelectedDate = SelectedDate;
                        _calendar.Focus();
#if WINDOWS_UWP
                        if (Window.Current.Content is FrameworkElement)
#else
                        if (Application.Current != null)
#endif
                        {
                            // With zero height the control has not been measured yet. Opening is
                            // deferred to the dispatcher so the popup is placed after layout.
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
                        // Sends the single commit for changes made while the calendar was open.
                        if (_changed)
                            OnSelectionCommitted();

                        _elementTextBox.Focus();
                    }
                }
        }

        /// <summary>
        /// Focus moves to the control before closing, so the calendar does not keep focus inside a
        /// closed popup. The calendar is set back to month view and its pointer capture is released
        /// so it opens cleanly next time.
        /// </summary>
        private void ClosePopUp()
        {
            if (IsDropDownOpen)
            {
                this.Focus();
                _calendar.DisplayMode = CalendarMode.Month;
#if WINDOWS_UWP
                _calendar.ReleasePointerCaptures();
#else
                _calendar.ReleaseMouseCapture();
#endif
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
                    return;

                // Text typed in the box is committed before opening, so the calendar shows that
                // date.
                SetSelectedDate();
                IsDropDownOpen = true;

                _calendar.Focus();
            }
        }

        // Method returns control when pop-up is open and if clicked outside popup.
        private void OutsidePopupCanvas_PointerPressed(object sender, PointerRoutedEventArgs e)
        {
            ClosePopUp();
        }

        private static bool InvertMatrix(ref Matrix matrix)
        {
            // Determinant of the 2x2 linear part. Zero means the transform squashes the plane onto
            // a line or a point, so it has no inverse and the matrix is left as it was.
            var det = matrix.M11 * matrix.M22 - matrix.M12 * matrix.M21;
            if(det == 0)
            {
                return false;
            }
            // Keeps a copy because every entry below is computed from the original values while
            // the matrix is being overwritten.
            Matrix original = matrix;
            matrix.M11 = original.M22 / det;
            matrix.M12 = -1 * original.M12 / det;
            matrix.M21 = -1 * original.M21 / det;
            matrix.M22 = original.M11 / det;

            // Inverts the translation part of the 2D affine matrix: the new offset is minus the
            // original offset run through the inverted 2x2 part. With a pure translation (M11 =
            // M22 = 1, M12 = M21 = 0, offsets 100 and 40), det is 1 and the new offsets are -100
            // and -40.
            matrix.OffsetX = (original.OffsetY * original.M21 - original.OffsetX * original.M22) / det;
            matrix.OffsetY = (original.OffsetX * original.M12 - original.OffsetY * original.M11) / det;
            return true;
        }

        private void Calendar_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            SetPopUpPosition();
        }

        /// <summary>
        /// Places the calendar in window coordinates every time its size changes, because its final
        /// size is only known after layout.
        /// </summary>
#if WINDOWS_UWP
        private void SetPopUpPosition()
        {
            if (_calendar != null && Window.Current != null)
            {
                // Get Window size
                var windowHeight = Window.Current.Bounds.Height;
                var windowWidth = Window.Current.Bounds.Width;
                var calendarHeight = _calendar.ActualHeight;
                var calendarWidth = _calendar.ActualWidth;
                // The control's height is the vertical gap that puts the calendar just under the
                // text box.
                var correction = this.ActualHeight;

                // Calculates final values and then applies..
                if (_elementRoot != null)
                {
                    var transform = _elementRoot.TransformToVisual(null);
                    if (transform != null)
                    {
                        var cord0 = new Point(0d, 0d);
                        var cord1 = new Point(1d, 0d);
                        var cord2 = new Point(0d, 1d);

                        // Transformed coordinates to Root parent visual element.
                        var transformedCord0 = transform.TransformPoint(cord0);
                        var transformedCord1 = transform.TransformPoint(cord1);
                        var transformedCord2 = transform.TransformPoint(cord2);

                        var originX = transformedCord0.X;
                        var originY = transformedCord0.Y;      
                        var targetX = originX;
                        var targetY = originY + correction;
                        // Opens the calendar below the control. If that would run past the window
                        // bottom, it opens above instead, clamped at 0. Example: window 600,
                        // origin 500, control 30, calendar 250. Below would end at 780, so the top
                        // becomes 250.
                        if (windowHeight < targetY + calendarHeight)
                        {
                            targetY = Math.Max(0, originY - calendarHeight);
                        }
                        if (this.FlowDirection == FlowDirection.LeftToRight)
                        {
                            if (windowWidth < targetX + calendarWidth)
                            {
                                // Left-to-right: pushes the calendar left so its right edge meets
                                // the window edge. Example: width 800, origin 700, calendar 300
                                // gives 500.
                                targetX = windowWidth - calendarWidth;
                            }
                        }
                        else
                        {
                            if (targetX - calendarWidth < 0)
                            {
                                targetX -= calendarWidth - targetX;
                            }
                        }
                        _elementPopup.HorizontalOffset = 0;
                        _elementPopup.VerticalOffset = 0;
                        _outsidePopupCanvas.Width = windowWidth;
                        _outsidePopupCanvas.Height = windowHeight;
                        _calendar.HorizontalAlignment = HorizontalAlignment.Left;
                        _calendar.VerticalAlignment = VerticalAlignment.Top;
                        // The canvas sits at the root's origin, so the calendar position is given
                        // relative to that origin and not to the window.
                        Canvas.SetLeft(_calendar, targetX - originX);
                        Canvas.SetTop(_calendar, targetY - originY);
                        // Builds the root element's window transform from how the unit points
                        // (0,0), (1,0) and (0,1) map. The column differences give the scale,
                        // rotation and skew, and the image of the origin gives the offset.
                        Matrix matrix = Matrix.Identity;
                        matrix.M11 = transformedCord1.X - transformedCord0.X;
                        matrix.M12 = transformedCord1.Y - transformedCord0.Y;
                        matrix.M21 = transformedCord2.X - transformedCord0.X;
                        matrix.M22 = transformedCord2.Y - transformedCord0.Y;
                        matrix.OffsetX = transformedCord0.X;
                        matrix.OffsetY = transformedCord0.Y;
                        var renderTransform = new MatrixTransform();
                        // The inverse is applied to the full-window canvas. This cancels the
                        // popup's own placement, so the transparent canvas covers the whole window
                        // and catches presses anywhere outside the calendar. If the matrix cannot
                        // be inverted, the forward matrix is applied unchanged.
                        InvertMatrix(ref matrix);
                        renderTransform.Matrix = matrix;
                        _outsidePopupCanvas.RenderTransform = renderTransform;
                    }
                }
            }
        }
#else
        private void SetPopUpPosition()
        {
            // WPF's popup places itself at its placement target (the template's)
        }
#endif

#if WINDOWS_UWP
        private void Calendar_DisplayDateChanged(object sender, DateChangedEventArgs e)
        {
            // Passes the calendar's navigation into DisplayDate. OnDisplayDateChanged sees the
            // same month and does not write back.
            if (e.NewValue != this.DisplayDate)
            {
                SetValue(DisplayDateProperty, e.NewValue);
            }
        }
#else
        private void Calendar_DisplayDateChanged(object sender, CalendarDateChangedEventArgs e)
        {
            // Passes the calendar's navigation into DisplayDate.
            if (e.AddedDate != null && e.AddedDate.Value != this.DisplayDate)
            {
                SetValue(DisplayDateProperty, e.AddedDate.Value);
            }
        }
#endif

        private void Calendar_KeyDown(object sender, KeyRoutedEventArgs e)
        {
            if (e.Key == VirtualKey.Enter || e.Key == VirtualKey.Space || e.Key == VirtualKey.Escape)
            {
                // Escape clears the pending change before closing so nothing is committed. The
                // opening date is then put back, and that change commits normally because the
                // drop-down is closed by then.
                if (e.Key == VirtualKey.Escape)
                    _changed = false;

                ClosePopUp();

                if (e.Key == VirtualKey.Escape)
                    this.SelectedDate = _onOpenSelectedDate;
            }
        }

#if WINDOWS_UWP
        private void Calendar_Tapped(object sender, TappedRoutedEventArgs e)
        {
            var daySlotPresenter = e.OriginalSource as DaySlotPresenter ?? VTreeHelper.GetParentOfType(e.OriginalSource as DependencyObject, typeof(DaySlotPresenter)) as DaySlotPresenter;
            if (daySlotPresenter != null)
            {
                // With no date selected, pressing the calendar's already-selected day raises no
                // SelectedDateChanged. This handler copies that day across so the tap still
                // selects it.
                if (SelectedDate == null)
                {
                    var daySlot = daySlotPresenter.DataContext as DaySlot;
                    if (daySlot != null && daySlot.Date == _calendar.SelectedDate)
                        SelectedDate = _calendar.SelectedDate;
                }

                // Delay execution until current processing finishes.
                PlatformIndependent.C1BeginInvoke(this, () => ClosePopUp());
            }
            else
            {
                var button = (e.OriginalSource as Button ?? VTreeHelper.GetParentOfType(e.OriginalSource as DependencyObject, typeof(Button)) as Button);
                // Same case for the Today button when today is already selected in the calendar.
                if (button != null && button == _calendar.TodayButton && _calendar.SelectedDate == DateTime.Today)
                {
                    SelectedDate = _calendar.SelectedDate;
                    PlatformIndependent.C1BeginInvoke(this, () => ClosePopUp());
                }
            }
        }
#else
        private void Calendar_Tapped(object sender, MouseButtonEventArgs e)
        {
            // A click on a day: with no date selected, the calendar's already-selected day raises no
            // SelectedDatesChanged, so it is copied across here; the drop-down then closes.
            DependencyObject d = e.OriginalSource as DependencyObject;
            while (d != null && !(d is CalendarDayButton))
                d = d is Visual ? VisualTreeHelper.GetParent(d) : LogicalTreeHelper.GetParent(d);
            if (d != null)
            {
                if (SelectedDate == null && _calendar.SelectedDate != null)
                    SelectedDate = _calendar.SelectedDate;

                // Delay execution until current processing finishes.
                PlatformIndependent.C1BeginInvoke(this, () => ClosePopUp());
            }
        }
#endif

        /// <summary>
        /// Stops presses inside the calendar from reaching the outside canvas, whose handler closes
        /// the popup.
        /// </summary>
        private void Calendar_PointerPressed(object sender, PointerRoutedEventArgs e)
        {
            e.Handled = true;
        }

#if WINDOWS_UWP
        private void Calendar_SelectedDatesChanged(object sender, DateChangedEventArgs e)
        {
            // Copies the calendar's selection only when it differs, to avoid loops with
            // OnSelectedDateChanged pushing back into the calendar.
            if (SelectedDate == null || DateTime.Compare(e.NewValue, (DateTime)SelectedDate) != 0)
            {
                SelectedDate = e.NewValue;
            }
        }
#else
        private void Calendar_SelectedDatesChanged(object sender, SelectionChangedEventArgs e)
        {
            // Copies the calendar's selection only when it differs, to avoid loops with
            // OnSelectedDateChanged pushing back into the calendar.
            var newValue = _calendar.SelectedDate;
            if (newValue != null && (SelectedDate == null || DateTime.Compare(newValue.Value, (DateTime)SelectedDate) != 0))
            {
                SelectedDate = newValue;
            }
        }
#endif

        /// <summary>
        /// Gets or sets whether a null value is valid.
        /// </summary>
        /// <remarks>
        /// Manages whether a null value is valid for the SelectedDate.
        /// </remarks>
        public bool AllowNull
        {
            get { return (bool)GetValue(AllowNullProperty); }
            set { SetValue(AllowNullProperty, value); }
        }

        private static void OnAllowNullPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ctl = d as C1DatePicker;
            bool ov = (bool)e.OldValue;
            ctl.OnAllowNullChanged(ov);
        }

        /// <summary>
        /// Gets or sets the style to use for the underlying <see cref="C1Calendar"/> control.
        /// </summary>
        /// <remarks>
        /// Style to use for the underlying Calendar control.
        /// </remarks>
        public Style CalendarStyle
        {
            get { return (Style)GetValue(CalendarStyleProperty); }
            set { SetValue(CalendarStyleProperty, value); }
        }

        private static void OnCalendarStylePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ctl = d as C1DatePicker;
            Style ov = (Style)e.OldValue;
            ctl.OnCalendarStyleChanged(ov);
        }

        /// <summary>
        /// Gets or sets the radius of the drop box corners.
        /// </summary>
        /// <remarks>
        /// Radius of the drop box corners.
        /// </remarks>
        public CornerRadius CornerRadius
        {
            get { return (CornerRadius)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }

        /// <summary>
        /// Gets or sets the custom-defined format.
        /// </summary>
        /// <remarks>
        /// Custom-defined format.
        /// </remarks>
        public string CustomFormat
        {
            get { return (string)GetValue(CustomFormatProperty); }
            set { SetValue(CustomFormatProperty, value); }
        }

        private static void OnCustomFormatPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ctl = d as C1DatePicker;
            string ov = (string)e.OldValue;
            ctl.OnCustomFormatChanged(ov);
        }

        /// <summary>
        /// Gets or sets the first day of the week for the calendar display.
        /// </summary>
        /// <remarks>
        /// First day of the week for the calendar display.
        /// </remarks>
        public DayOfWeek FirstDayOfWeek
        {
            get { return (DayOfWeek)GetValue(FirstDayOfWeekProperty); }
            set { SetValue(FirstDayOfWeekProperty, value); }
        }

        private static void OnFirstDayOfWeekPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ctl = d as C1DatePicker;
            DayOfWeek ov = (DayOfWeek)e.OldValue;
            ctl.OnFirstDayOfWeekChanged(ov);
        }

        /// <summary>
        /// Gets or sets whether the drop-down is pulled down.
        /// </summary>
        /// <remarks>
        /// Whether the drop down is pulled down.
        /// </remarks>
        public bool IsDropDownOpen
        {
            get { return (bool)GetValue(IsDropDownOpenProperty); }
            set { SetValue(IsDropDownOpenProperty, value); }
        }

        private static void OnIsDropDownOpenPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ctl = d as C1DatePicker;
            bool ov = (bool)e.OldValue;
            ctl.OnIsDropDownOpenChanged(ov);
        }

        /// <summary>
        /// Gets or sets whether the control is read-only.
        /// </summary>
        /// <remarks>
        /// Whether the control is read-only.
        /// </remarks>
        public bool IsReadOnly
        {
            get { return (bool)GetValue(IsReadOnlyProperty); }
            set { SetValue(IsReadOnlyProperty, value); }
        }

        private static void OnIsReadOnlyPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ctl = d as C1DatePicker;
            bool ov = (bool)e.OldValue;
            ctl.OnIsReadOnlyChanged(ov);
        }

        /// <summary>
        /// Gets or sets the editing mask.
        /// </summary>
        /// <remarks>
        /// Editing mask.
        /// </remarks>
        public string Mask
        {
            get { return (string)GetValue(MaskProperty); }
            set { SetValue(MaskProperty, value); }
        }

        private static void OnMaskPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ctl = d as C1DatePicker;
            string ov = (string)e.OldValue;
            ctl.OnMaskChanged(ov);
        }

        /// <summary>
        /// Gets or sets the prompt symbol (for editing slots).
        /// </summary>
        /// <remarks>
        /// Prompt symbol for editing slots.
        /// </remarks>
        public string Prompt
        {
            get { return (string)GetValue(PromptProperty); }
            set { SetValue(PromptProperty, value); }
        }

        private static void OnPromptPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ctl = d as C1DatePicker;
            string ov = (string)e.OldValue;
            ctl.OnPromptChanged(ov);
        }

        /// <summary>
        /// Gets or sets the display format of the selected date(s).
        /// </summary>
        /// <remarks>
        /// Display format of the control's selected date(s).
        /// </remarks>
        public C1DatePickerFormat SelectedDateFormat
        {
            get { return (C1DatePickerFormat)GetValue(SelectedDateFormatProperty); }
            set { SetValue(SelectedDateFormatProperty, value); }
        }

        private static void OnSelectedDateFormatPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ctl = d as C1DatePicker;
            C1DatePickerFormat ov = (C1DatePickerFormat)e.OldValue;
            ctl.OnSelectedDateFormatChanged(ov);
        }

        /// <summary>
        /// Gets or sets the text that is displayed in the C1DatePicker control.
        /// </summary>
        /// <remarks>
        /// Text that is displayed in the control.
        /// </remarks>
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        private static void OnTextPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ctl = d as C1DatePicker;
            string ov = (string)e.OldValue;
            ctl.OnTextChanged(ov);
        }

        /// <summary>
        /// Gets or sets the content shown when the C1DatePicker is empty of text.
        /// </summary>
        /// <remarks>
        /// Content shown when the control is empty of text.
        /// </remarks>
        public object Watermark
        {
            get { return (object)GetValue(WatermarkProperty); }
            set { SetValue(WatermarkProperty, value); }
        }

        private static void OnWatermarkPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ctl = d as C1DatePicker;
            object ov = (object)e.OldValue;
            ctl.OnWatermarkChanged(ov);
        }

        // Visibility of the focus element.
        public Visibility FocusCuesVisibility
        {
            get { return (Visibility)GetValue(FocusCuesVisibilityProperty); }
            set { SetValue(FocusCuesVisibilityProperty, value); }
        }
        
        // Visibility of the disabled element.
        public Visibility DisabledCuesVisibility
        {
            get { return (Visibility)GetValue(DisabledCuesVisibilityProperty); }
            set { SetValue(DisabledCuesVisibilityProperty, value); }
        }

        public bool IsFocused
        {
            get { return (bool)GetValue(IsFocusedProperty); }
            internal set { SetValue(IsFocusedProperty, value); }
        }

        private static void OnIsFocusedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ctl = d as C1DatePicker;
            ctl.ChangeVisualStateFocus(true);
        }

        public Style ValidationDecoratorStyle
        {
            get { return (Style)GetValue(ValidationDecoratorStyleProperty); }
            set { SetValue(ValidationDecoratorStyleProperty, value); }
        }

        public Brush MouseOverBrush
        {
            get { return (Brush)GetValue(MouseOverBrushProperty); }
            set { SetValue(MouseOverBrushProperty, value); }
        }

        public Brush PressedBrush
        {
            get { return (Brush)GetValue(PressedBrushProperty); }
            set { SetValue(PressedBrushProperty, value); }
        }

        public Brush FocusBrush
        {
            get { return (Brush)GetValue(FocusBrushProperty); }
            set { SetValue(FocusBrushProperty, value); }
        }

        public Brush ButtonBackground
        {
            get { return (Brush)GetValue(ButtonBackgroundProperty); }
            set { SetValue(ButtonBackgroundProperty, value); }
        }

        public Brush ButtonForeground
        {
            get { return (Brush)GetValue(ButtonForegroundProperty); }
            set { SetValue(ButtonForegroundProperty, value); }
        }

        public static readonly DependencyProperty IsPointerOverProperty =
            DependencyProperty.Register("IsPointerOver", typeof(bool), typeof(C1DatePicker),
            new PropertyMetadata(false, OnIsPointerOverPropertyChanged));

        internal static readonly DependencyProperty ForcePointerOverProperty =
            DependencyProperty.Register("ForcePointerOver", typeof(bool), typeof(C1DatePicker), null);

        private void C1Control_LostFocus(object sender, RoutedEventArgs e)
        {
            IsFocused = false;
        }

        private void C1Control_GotFocus(object sender, RoutedEventArgs e)
        {
            IsFocused = true;
        }

        public static readonly DependencyProperty DisplayDateProperty =
            DependencyProperty.Register("DisplayDate", typeof(DateTime), typeof(C1DatePicker),
            new PropertyMetadata(DateTime.Today, OnDisplayDateChanged));

        // Last displayed date
        public static readonly DependencyProperty DisplayDateEndProperty =
            DependencyProperty.Register("DisplayDateEnd", typeof(DateTime?), typeof(C1DatePicker),
            new PropertyMetadata(null, OnDisplayDateEndChanged));

        // First displayed date
        public static readonly DependencyProperty DisplayDateStartProperty =
            DependencyProperty.Register("DisplayDateStart", typeof(DateTime?), typeof(C1DatePicker),
            new PropertyMetadata(null, OnDisplayDateStartChanged));

        public static readonly DependencyProperty SelectedDateProperty =
            DependencyProperty.Register("SelectedDate", typeof(DateTime?), typeof(C1DatePicker),
            new PropertyMetadata(null, OnSelectedDateChanged));

        public static readonly DependencyProperty IsTabStopProperty =
            DependencyProperty.Register("IsTabStop", typeof(bool), typeof(C1DatePicker),
            new PropertyMetadata(true));

        public static readonly DependencyProperty AllowNullProperty =
            DependencyProperty.Register("AllowNull", typeof(bool), typeof(C1DatePicker),
            new PropertyMetadata(false, OnAllowNullPropertyChanged));

        public static readonly DependencyProperty CalendarStyleProperty =
            DependencyProperty.Register("CalendarStyle", typeof(Style), typeof(C1DatePicker),
            new PropertyMetadata(null, OnCalendarStylePropertyChanged));

        public static readonly DependencyProperty CornerRadiusProperty =
            DependencyProperty.Register("CornerRadius", typeof(CornerRadius), typeof(C1DatePicker), null);

        public static readonly DependencyProperty CustomFormatProperty =
            DependencyProperty.Register("CustomFormat", typeof(string), typeof(C1DatePicker),
            new PropertyMetadata(null, OnCustomFormatPropertyChanged));

        public static readonly DependencyProperty FirstDayOfWeekProperty =
            DependencyProperty.Register("FirstDayOfWeek", typeof(DayOfWeek), typeof(C1DatePicker),
            new PropertyMetadata(DayOfWeek.Sunday, OnFirstDayOfWeekPropertyChanged));

        public static readonly DependencyProperty IsDropDownOpenProperty =
            DependencyProperty.Register("IsDropDownOpen", typeof(bool), typeof(C1DatePicker),
            new PropertyMetadata(false, OnIsDropDownOpenPropertyChanged));

        public static readonly DependencyProperty IsReadOnlyProperty =
            DependencyProperty.Register("IsReadOnly", typeof(bool), typeof(C1DatePicker),
            new PropertyMetadata(false, OnIsReadOnlyPropertyChanged));

        public static readonly DependencyProperty MaskProperty =
            DependencyProperty.Register("Mask", typeof(string), typeof(C1DatePicker),
            new PropertyMetadata(string.Empty, OnMaskPropertyChanged));

        // initial value is low-line char
        public static readonly DependencyProperty PromptProperty =
            DependencyProperty.Register("Prompt", typeof(string), typeof(C1DatePicker),
            new PropertyMetadata("_", OnPromptPropertyChanged));

        public static readonly DependencyProperty SelectedDateFormatProperty =
            DependencyProperty.Register("SelectedDateFormat", typeof(C1DatePickerFormat), typeof(C1DatePicker),
            new PropertyMetadata(C1DatePickerFormat.Short, OnSelectedDateFormatPropertyChanged));

        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(C1DatePicker),
            new PropertyMetadata(string.Empty, OnTextPropertyChanged));

        public static readonly DependencyProperty WatermarkProperty =
            DependencyProperty.Register("Watermark", typeof(object), typeof(C1DatePicker),
            new PropertyMetadata(null, OnWatermarkPropertyChanged));

        public static readonly DependencyProperty FocusCuesVisibilityProperty =
            DependencyProperty.Register("FocusCuesVisibility", typeof(Visibility), typeof(C1DatePicker),
            new PropertyMetadata(Visibility.Visible));

        public static readonly DependencyProperty DisabledCuesVisibilityProperty =
            DependencyProperty.Register("DisabledCuesVisibility", typeof(Visibility), typeof(C1DatePicker),
            new PropertyMetadata(Visibility.Visible));

        public static readonly DependencyProperty IsFocusedProperty =
            DependencyProperty.Register("IsFocused", typeof(bool), typeof(C1DatePicker),
            new PropertyMetadata(false, OnIsFocusedPropertyChanged));
        
        public static readonly DependencyProperty ValidationDecoratorStyleProperty =
            DependencyProperty.Register("ValidationDecoratorStyle", typeof(Style), typeof(C1DatePicker), null);

        public static readonly DependencyProperty MouseOverBrushProperty =
            DependencyProperty.Register("MouseOverBrush", typeof(Brush), typeof(C1DatePicker), null);

        public static readonly DependencyProperty PressedBrushProperty =
            DependencyProperty.Register("PressedBrush", typeof(Brush), typeof(C1DatePicker), null);

        public static readonly DependencyProperty FocusBrushProperty =
            DependencyProperty.Register("FocusBrush", typeof(Brush), typeof(C1DatePicker), null);

        public static readonly DependencyProperty ButtonBackgroundProperty =
            DependencyProperty.Register("ButtonBackground", typeof(Brush), typeof(C1DatePicker), null);

        public static readonly DependencyProperty ButtonForegroundProperty =
            DependencyProperty.Register("ButtonForeground", typeof(Brush), typeof(C1DatePicker), null);

        // Joined from 473's copy (C1DatePicker.Template.cs), with the text box handlers that this copy attaches: the
        // shared calendar canvas leaves the old popup and the old text box is let go before a new template's parts.
        private void OnBeforeApplyTemplate()
        {
            if (_elementPopup != null)
            {
                _elementPopup.Child = null;
            }

            if (_elementTextBox != null)
            {
#if WINDOWS_UWP
                _elementTextBox.RemoveHandler(PointerWheelChangedEvent, new PointerEventHandler(ElementText_PointerWheelChanged));
                _elementTextBox.RemoveHandler(PointerPressedEvent, new PointerEventHandler(ElementText_PointerPressed));
#else
                _elementTextBox.RemoveHandler(MouseWheelEvent, new MouseWheelEventHandler(ElementText_PointerWheelChanged));
                _elementTextBox.RemoveHandler(MouseLeftButtonDownEvent, new MouseButtonEventHandler(ElementText_PointerPressed));
#endif
                _elementTextBox.KeyDown -= new KeyEventHandler(ElementText_KeyDown);
                _elementTextBox.TextChanged -= new TextChangedEventHandler(ElementText_TextChanged);
#if WINDOWS_UWP
                _elementTextBox.TextCompositionEnded -= ElementTextBox_TextCompositionEnded;
                _elementTextBox.TextCompositionStarted -= ElementTextBox_TextCompositionStarted;
#else
                _elementTextBox.RemoveHandler(TextCompositionManager.TextInputEvent, new TextCompositionEventHandler(ElementTextBox_TextCompositionEnded));
                _elementTextBox.RemoveHandler(TextCompositionManager.TextInputStartEvent, new TextCompositionEventHandler(ElementTextBox_TextCompositionStarted));
#endif
            }
        }

        /// <summary>
        /// Looks up the template parts. Only the text box is required. A missing required part
        /// throws at run time, but not in the designer or when no template is set.
        /// </summary>
#if WINDOWS_UWP
        protected override void OnApplyTemplate()
#else
        public override void OnApplyTemplate()
#endif
        {
            // call OnBeforeApplyTemplate() to avoid override OnApplyTemplate
            OnBeforeApplyTemplate();

            // collects the template errors
            string errors = string.Empty;

            base.OnApplyTemplate();

            _isLoaded = true;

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

            // have any required part are bad - throw exception
            if (!string.IsNullOrEmpty(errors))
            {
                // Marks the control as not loaded so the read-only handling does not touch parts
                // that are missing.
                _isLoaded = false;
                // in design execution we can have no style/template applied.
                if (Template == null)
                    return;
                // if we not a design control - throw about in runtime.
                if (!PlatformIndependent.IsInDesignMode(this))
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, 
                        "Template cannot be applied to C1DatePicker.\nDetails: {0}", errors));
            }
            else
            {
                ChangeVisualStateFocus(false);
                OnAfterApplyTemplate();
            }
        }

        // returns template child by given type, name. set error if the part is required but not found
        private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
        {
            var part = GetTemplateChild(childName);
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, part, required, ref errors);
            return part as T;
        }

        // returns template resource by given type, name. set error if the resource is required but not found
        private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors) where T : class
        {
            var resvalue = root.Resources[resourceName] as object;
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, resvalue, required, ref errors);
            return resvalue as T;
        }

        private static Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
        {
            return GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
        }
    }
}
