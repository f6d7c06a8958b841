using System;

namespace C1.Xaml
{
    #region enum

    /// <summary>
    /// Specifies the <see cref="C1DateTimePicker"/>mode. 
    /// </summary>
    public enum C1DateTimePickerEditMode
    {
        /// <summary>
        ///  The <see cref="C1DateTimePicker"/> only allows users to select valid dates.
        /// </summary>
        Date,
        /// <summary>
        /// The <see cref="C1DateTimePicker"/> allows users to select valid times.
        /// </summary>
        Time,
        /// <summary>
        /// The <see cref="C1DateTimePicker"/> both displays valid dates and allows users to select valid times.
        /// </summary>
        DateTime,
    }


    #endregion
}
