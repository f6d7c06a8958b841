/*
 * Edits date-and-time properties, nullable or not, with a date-time picker and reports each picker
 * change through the valueChanged callback. Supports unwraps Nullable<T> before testing, so a
 * DateTime? property is handled the same way as a DateTime one.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using C1.WPF.Core;
using C1.WPF.DateTimeEditors;
using System.Reflection;

namespace C1.WPF.PropertyGrid
{
    public class DateTimeEditor : BaseEditor<object, C1DateTimePicker>
    {
        public override bool Supports(PropertyInfo property)
        {
            return TypeEx.IsDateAndTime(TypeEx.GetNonNullableType(property.PropertyType));
        }

        public override C1DateTimePicker Create(C1PropertyGrid parent)
        {
            var dp = new C1DateTimePicker();
            ApplyEditorStyleProperties(parent, dp);
            return dp;
        }

        public override void Attach(C1DateTimePicker dateTimePicker, PropertyGroup group, Action<C1DateTimePicker, object> valueChanged)
        {
            dateTimePicker.IsEnabled = !group.IsReadOnly;

            // The value is read as DateTime?, so a nullable property holding null leaves the
            // picker empty.
            dateTimePicker.DateTime = group.GetValue<DateTime?>();

            // The callback receives the picker's current DateTime, which may be null, rather than
            // a value taken from the event args.
            EventHandler<NullablePropertyChangedEventArgs<DateTime>> changed = (s, e) => valueChanged?.Invoke(dateTimePicker, dateTimePicker.DateTime);
            dateTimePicker.DateTimeChanged += changed;
            // Tag holds the delegate so that Detach can unsubscribe this same instance.
            dateTimePicker.Tag = changed;
        }

        public override void Detach(C1DateTimePicker dateTimePicker)
        {
            var changed = dateTimePicker.Tag as EventHandler<NullablePropertyChangedEventArgs<DateTime>>;
            dateTimePicker.DateTimeChanged -= changed;
        }
    }
}
