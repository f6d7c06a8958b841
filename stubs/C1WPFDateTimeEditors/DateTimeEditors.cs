// Stand-in for C1.WPF.DateTimeEditors (the WPF date and time editors, in no part). Written from its callers, the
// property grid's DateEditor, DateTimeEditor and TimeEditor and the data filter's DateFilterPresenter: each editor holds a nullable value and tells when it
// changes. The date picker hands on to WPF's DatePicker; the date-time picker and the time editor are plain controls
// holding their value (no template of their own).
using System;
using System.Windows;
using System.Windows.Controls;

namespace C1.WPF.DateTimeEditors
{
    /// <summary>
    /// The data of a nullable value's change.
    /// </summary>
    public class NullablePropertyChangedEventArgs<T> : EventArgs where T : struct
    {
        public NullablePropertyChangedEventArgs(T? oldValue, T? newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public T? OldValue { get; private set; }

        public T? NewValue { get; private set; }
    }

    /// <summary>
    /// A date picker: WPF's DatePicker, whose selected-date change is raised as a selection change.
    /// </summary>
    public class C1DatePicker : DatePicker
    {
        public C1DatePicker()
        {
            base.SelectedDateChanged += (s, e) =>
            {
                var handler = SelectedDateChanged;
                if (handler != null)
                    handler(this, e);
            };
        }

        /// <summary>
        /// Occurs when the selected date changes.
        /// </summary>
        public new event SelectionChangedEventHandler SelectedDateChanged;

        /// <summary>
        /// Gets or sets the format the date is shown in (held only: WPF's DatePicker shows its short or long date).
        /// </summary>
        public string CustomFormat { get; set; }
    }

    /// <summary>
    /// A date and time editor holding a nullable DateTime.
    /// </summary>
    public class C1DateTimePicker : Control
    {
        public static readonly DependencyProperty DateTimeProperty = DependencyProperty.Register("DateTime", typeof(DateTime?), typeof(C1DateTimePicker),
            new PropertyMetadata(null, (d, e) => ((C1DateTimePicker)d).OnDateTimeChanged((DateTime?)e.OldValue, (DateTime?)e.NewValue)));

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
            var handler = DateTimeChanged;
            if (handler != null)
                handler(this, new NullablePropertyChangedEventArgs<DateTime>(oldValue, newValue));
        }
    }

    /// <summary>
    /// A time editor holding a nullable TimeSpan.
    /// </summary>
    public class C1TimeEditor : Control
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(TimeSpan?), typeof(C1TimeEditor),
            new PropertyMetadata(null, (d, e) => ((C1TimeEditor)d).OnValueChanged((TimeSpan?)e.OldValue, (TimeSpan?)e.NewValue)));

        public TimeSpan? Value
        {
            get { return (TimeSpan?)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        /// <summary>
        /// Occurs when Value changes.
        /// </summary>
        public event EventHandler<NullablePropertyChangedEventArgs<TimeSpan>> ValueChanged;

        private void OnValueChanged(TimeSpan? oldValue, TimeSpan? newValue)
        {
            var handler = ValueChanged;
            if (handler != null)
                handler(this, new NullablePropertyChangedEventArgs<TimeSpan>(oldValue, newValue));
        }
    }
}
