using System;
using C1.WPF.Core;
using C1.WPF.DateTimeEditors;
using System.Windows.Controls;
using System.Reflection;

namespace C1.WPF.PropertyGrid
{
    /// <summary>
    /// DateTimeEditor / Property Editor with C1DatePicker as value editor
    /// </summary>
    public class DateEditor : BaseEditor<object, C1DatePicker>
    {
        /// <summary>
        /// Checks type of the property that is not DateTime (for instance DateTime?)
        /// </summary>
        public override bool Supports(PropertyInfo property)
        {
            // The property type is unwrapped from Nullable before the date check, so both plain
            // and nullable types qualify.
            return TypeEx.IsDate(TypeEx.GetNonNullableType(property.PropertyType));
        }

        public override C1DatePicker Create(C1PropertyGrid parent)
        {
            var dp = new C1DatePicker();
            ApplyEditorStyleProperties(parent, dp);
            return dp;
        }

        public override void Attach(C1DatePicker datePicker, PropertyGroup group, Action<C1DatePicker, object> valueChanged)
        {
            datePicker.IsEnabled = !group.IsReadOnly;

            // The value is read as DateTime?, so the picker starts empty when a nullable
            // property holds null.
            datePicker.SelectedDate = group.GetValue<DateTime?>();

            // The handler reports SelectedDate, which can be null when the user clears the picker.
            SelectionChangedEventHandler changed = (s, e) => valueChanged?.Invoke(datePicker, datePicker.SelectedDate);
            datePicker.SelectedDateChanged += changed;
            // Kept in Tag so Detach can unsubscribe this exact handler.
            datePicker.Tag = changed;
        }

        public override void Detach(C1DatePicker datePicker)
        {
            var changed = datePicker.Tag as SelectionChangedEventHandler;
            datePicker.SelectedDateChanged -= changed;
        }
    }
}
