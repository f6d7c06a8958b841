// The date-time picker, written from its callers (no part holds it; the XAML type info of 473/578 only lists it):
// 619's DateTimeEditor and 294's date parameter set and read its nullable DateTime and follow DateTimeChanged; on UWP
// 566's edit-appointment dialog also sets EditMode (date only for an all-day event) and MinDate (the earliest end of a
// recurrence). Its template holds the date part, a C1DatePicker ("DatePicker"), and the time part, a C1TimeEditor
// ("TimeEditor"): an edit in either part makes the new DateTime from the date of the one and the time of the other.
using System;
#if WINDOWS_UWP
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;

namespace C1.Xaml.DateTimeEditors
#else
using System.Windows;
using System.Windows.Controls;

namespace C1.WPF.DateTimeEditors
#endif
{
    /// <summary>
    /// A date and time editor holding a nullable DateTime.
    /// </summary>
    [TemplatePart(Name = DatePickerElementName, Type = typeof(C1DatePicker))]
    [TemplatePart(Name = TimeEditorElementName, Type = typeof(C1TimeEditor))]
    public class C1DateTimePicker : Control
    {
        internal const string DatePickerElementName = "DatePicker";
        internal const string TimeEditorElementName = "TimeEditor";
        private C1DatePicker _elementDatePicker;
        private C1TimeEditor _elementTimeEditor;
        // set while DateTime is handed to the parts, so their change events don't write it back
        private bool _updatingParts;

        public static readonly DependencyProperty DateTimeProperty = DependencyProperty.Register("DateTime", typeof(DateTime?), typeof(C1DateTimePicker),
            new PropertyMetadata(null, (d, e) => ((C1DateTimePicker)d).OnDateTimeChanged((DateTime?)e.OldValue, (DateTime?)e.NewValue)));

        public C1DateTimePicker()
        {
            DefaultStyleKey = typeof(C1DateTimePicker);
        }

        public DateTime? DateTime
        {
            get { return (DateTime?)GetValue(DateTimeProperty); }
            set { SetValue(DateTimeProperty, value); }
        }

        /// <summary>
        /// Occurs when DateTime changes.
        /// </summary>
        public event EventHandler<NullablePropertyChangedEventArgs<DateTime>> DateTimeChanged;

        private void OnDateTimeChanged(DateTime? oldValue, DateTime? newValue)
        {
#if WINDOWS_UWP
            // a value before MinDate is raised to it
            if (newValue != null && newValue.Value < MinDate)
            {
                DateTime = MinDate;
                return;
            }
#endif
            UpdateParts();
            DateTimeChanged?.Invoke(this, new NullablePropertyChangedEventArgs<DateTime> { OldValue = oldValue, NewValue = newValue });
        }

#if WINDOWS_UWP
        public static readonly DependencyProperty MinDateProperty = DependencyProperty.Register("MinDate", typeof(DateTime), typeof(C1DateTimePicker),
            new PropertyMetadata(System.DateTime.MinValue, (d, e) => ((C1DateTimePicker)d).OnMinDateChanged()));

        /// <summary>
        /// The earliest DateTime: a value before it is raised to it.
        /// </summary>
        public DateTime MinDate
        {
            get { return (DateTime)GetValue(MinDateProperty); }
            set { SetValue(MinDateProperty, value); }
        }

        private void OnMinDateChanged()
        {
            if (DateTime != null && DateTime.Value < MinDate)
                DateTime = MinDate;
        }

        public static readonly DependencyProperty EditModeProperty = DependencyProperty.Register("EditMode", typeof(C1DateTimePickerEditMode), typeof(C1DateTimePicker),
            new PropertyMetadata(C1DateTimePickerEditMode.DateTime, (d, e) => ((C1DateTimePicker)d).UpdateEditMode()));

        /// <summary>
        /// Which parts are shown: the date, the time, or both.
        /// </summary>
        public C1DateTimePickerEditMode EditMode
        {
            get { return (C1DateTimePickerEditMode)GetValue(EditModeProperty); }
            set { SetValue(EditModeProperty, value); }
        }

        private void UpdateEditMode()
        {
            if (_elementDatePicker != null)
                _elementDatePicker.Visibility = EditMode == C1DateTimePickerEditMode.Time ? Visibility.Collapsed : Visibility.Visible;
            if (_elementTimeEditor != null)
                _elementTimeEditor.Visibility = EditMode == C1DateTimePickerEditMode.Date ? Visibility.Collapsed : Visibility.Visible;
        }
#endif

#if WINDOWS_UWP
        protected override void OnApplyTemplate()
#else
        public override void OnApplyTemplate()
#endif
        {
            if (_elementDatePicker != null)
                _elementDatePicker.SelectedDateChanged -= DatePicker_SelectedDateChanged;
            if (_elementTimeEditor != null)
                _elementTimeEditor.ValueChanged -= TimeEditor_ValueChanged;
            base.OnApplyTemplate();
            _elementDatePicker = GetTemplateChild(DatePickerElementName) as C1DatePicker;
            _elementTimeEditor = GetTemplateChild(TimeEditorElementName) as C1TimeEditor;
#if WINDOWS_UWP
            UpdateEditMode();
#endif
            UpdateParts();
            if (_elementDatePicker != null)
                _elementDatePicker.SelectedDateChanged += DatePicker_SelectedDateChanged;
            if (_elementTimeEditor != null)
                _elementTimeEditor.ValueChanged += TimeEditor_ValueChanged;
        }

        private void UpdateParts()
        {
            _updatingParts = true;
            if (_elementDatePicker != null)
                _elementDatePicker.SelectedDate = DateTime == null ? (DateTime?)null : DateTime.Value.Date;
            if (_elementTimeEditor != null)
                _elementTimeEditor.Value = DateTime == null ? (TimeSpan?)null : DateTime.Value.TimeOfDay;
            _updatingParts = false;
        }

        // the picker raises its change later (through the dispatcher): a date that is already DateTime's changes nothing
        private void DatePicker_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            var date = _elementDatePicker.SelectedDate;
            if (_updatingParts || date == null || (DateTime != null && DateTime.Value.Date == date.Value.Date))
                return;
            var time = DateTime != null ? DateTime.Value.TimeOfDay : _elementTimeEditor != null ? _elementTimeEditor.Value.GetValueOrDefault() : TimeSpan.Zero;
            DateTime = date.Value.Date + time;
        }

        private void TimeEditor_ValueChanged(object sender, NullablePropertyChangedEventArgs<TimeSpan> e)
        {
            if (_updatingParts || e.NewValue == null)
                return;
            var date = DateTime != null ? DateTime.Value.Date : _elementDatePicker != null && _elementDatePicker.SelectedDate != null ? _elementDatePicker.SelectedDate.Value.Date : System.DateTime.Today;
            // the time part holds a time of day
            DateTime = date + TimeSpan.FromTicks(e.NewValue.Value.Ticks % TimeSpan.TicksPerDay);
        }
    }
}
