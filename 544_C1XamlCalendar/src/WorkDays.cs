namespace C1.Xaml.Calendar
{
    using System;
    using System.Collections.ObjectModel;
    using System.Diagnostics.CodeAnalysis;
    using Windows.UI.Xaml;

    /// <summary>
    /// Collection of days which determines what days are working.
    /// </summary>
    public class WorkDays : ObservableCollection<DayOfWeek>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WorkDays"/> class.
        /// </summary>
        public WorkDays()
        {
        }
    }
}
