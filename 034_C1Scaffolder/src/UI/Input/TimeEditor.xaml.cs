/*
 * A WPF control that edits the time of day of a DateTime Value through hour, minute and second
 * combo boxes. It rebuilds Value whenever one of those selections changes.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace C1.Scaffolder.UI.Input
{
    /// <summary>
    /// Interaction logic for TimeEditor.xaml
    /// </summary>
    public partial class TimeEditor : UserControl
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            "Value", typeof (DateTime), typeof (TimeEditor));
 

        public TimeEditor()
        {
            InitializeComponent();
            
            // Makes this control the binding source for valueHolder, so bindings declared on it
            // resolve against this control's properties.
            valueHolder.DataContext = this;
        }

        public DateTime Value { 
            get { return (DateTime)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        private void ValueHolder_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Ignores selection changes raised before the control is loaded, so initial setup does
            // not overwrite Value.
            if (!IsLoaded) return;

            var value = Value;
            // A combo box with no selection counts as zero, and a selected value must be an int or
            // the cast throws.
            var hour = cmbHour.SelectedValue == null ? 0 : (int)cmbHour.SelectedValue;
            var minute = cmbMinute.SelectedValue == null ? 0 : (int)cmbMinute.SelectedValue;
            var second = cmbSecond.SelectedValue == null ? 0 : (int)cmbSecond.SelectedValue;

            // Keeps Value's year, month and day and replaces only the time. For example, hour 10,
            // minute 30 and second 0 give 10:30:00 on that day, and milliseconds and Kind are not
            // carried over.
            Value = new DateTime(value.Year, value.Month, value.Day, hour, minute, second);
        }
    }
}
