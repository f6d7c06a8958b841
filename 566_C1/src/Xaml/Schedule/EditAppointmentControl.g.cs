// Written here: what the XAML compiler, which this build does not have, would generate for EditAppointmentControl.xaml
// (the named elements its code uses, InitializeComponent and the handlers the markup names). The markup is loaded at
// run time and the named elements found.
using System;
using C1.Xaml.DateTimeEditors;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;

namespace C1.Xaml.Schedule
{
    public sealed partial class EditAppointmentControl
    {
        private TextBox subject;
        private TextBox location;
        private C1DateTimePicker startCalendar;
        private C1DateTimePicker endCalendar;
        private CheckBox chkAllDay;
        private ComboBox howOften;
        private StackPanel recPanel;
        private CheckBox recEndDateSet;
        private C1DateTimePicker recEndDate;
        private C1TimeEditor reminderTime;
        private TextBox body;
        private Button saveButton;

        private void InitializeComponent()
        {
            Application.LoadComponent(this, new Uri("ms-appx:///C1.UWP.Schedule/Xaml/Schedule/EditAppointmentControl.xaml"));
            subject = (TextBox)FindName("subject");
            location = (TextBox)FindName("location");
            startCalendar = (C1DateTimePicker)FindName("startCalendar");
            endCalendar = (C1DateTimePicker)FindName("endCalendar");
            chkAllDay = (CheckBox)FindName("chkAllDay");
            howOften = (ComboBox)FindName("howOften");
            recPanel = (StackPanel)FindName("recPanel");
            recEndDateSet = (CheckBox)FindName("recEndDateSet");
            recEndDate = (C1DateTimePicker)FindName("recEndDate");
            reminderTime = (C1TimeEditor)FindName("reminderTime");
            body = (TextBox)FindName("body");
            saveButton = (Button)FindName("saveButton");

            Loaded += EditAppointmentControl_Loaded;
            DataContextChanged += OnDataContextChanged;
            ((Button)FindName("backButton")).Click += backButton_Click;
            subject.TextChanged += subject_TextChanged;
            startCalendar.DateTimeChanged += startCalendar_DateTimeChanged;
            endCalendar.DateTimeChanged += endCalendar_DateTimeChanged;
            chkAllDay.Checked += chkAllDay_Checked;
            chkAllDay.Unchecked += chkAllDay_Unchecked;
            howOften.SelectionChanged += howOften_SelectionChanged;
            recEndDateSet.Checked += recEndDateSet_Checked;
            recEndDateSet.Unchecked += recEndDateSet_Unchecked;
            recEndDate.DateTimeChanged += recEndDate_DateTimeChanged;
            saveButton.Click += saveButton_Click;
        }
    }
}
