// The date-time picker and the time editor, written from their callers (619's DateTimeEditor and TimeEditor, 294's date
// editor): no part holds them (the XAML type info of 473/578 only lists them). Each holds a nullable value and raises
// its change with the old and new values; they have no template of their own.
using System;
using System.Windows;
using System.Windows.Controls;

namespace C1.WPF.DateTimeEditors
{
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
            DateTimeChanged?.Invoke(this, new NullablePropertyChangedEventArgs<DateTime> { OldValue = oldValue, NewValue = newValue });
        }
    }

    /// <summary>
    /// A time editor holding a nullable TimeSpan.
    /// </summary>
    public partial class C1TimeEditor : Control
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
            ValueChanged?.Invoke(this, new NullablePropertyChangedEventArgs<TimeSpan> { OldValue = oldValue, NewValue = newValue });
        }
    }
}
