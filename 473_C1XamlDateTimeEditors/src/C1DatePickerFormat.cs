// The date picker's display formats, written from its callers (578's C1DatePicker: the selected date format's
// default, validation and text formatting); the XAML type info of both versions lists Long, Short, Custom in this
// order. No part holds it.
#if WINDOWS_UWP
namespace C1.Xaml.DateTimeEditors
#else
namespace C1.WPF.DateTimeEditors
#endif
{
    /// <summary>
    /// How a <see cref="C1DatePicker"/> shows its date.
    /// </summary>
    public enum C1DatePickerFormat
    {
        /// <summary>The culture's long date pattern.</summary>
        Long = 0,
        /// <summary>The culture's short date pattern.</summary>
        Short = 1,
        /// <summary>The picker's CustomFormat.</summary>
        Custom = 2,
    }
}
