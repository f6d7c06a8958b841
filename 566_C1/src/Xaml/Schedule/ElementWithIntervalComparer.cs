using System;
using System.Collections.Generic;
using C1.MisaVia;
using Windows.UI.Xaml;

namespace C1.Xaml.Schedule
{
    /// <summary>
    /// Represents compared class for <see cref="FrameworkElement"/>s
    /// associated with <see cref="VisualInterval"/> and <see cref="Appointment"/> items. 
    /// </summary>
    internal class ElementWithIntervalComparer : System.Collections.Generic.IComparer<FrameworkElement>
    {
        /// <summary>
        /// A default instance for <see cref="ElementWithIntervalComparer"/> class.
        /// </summary>
        public static readonly ElementWithIntervalComparer Default = new ElementWithIntervalComparer();

        public int Compare(FrameworkElement x, FrameworkElement y)
        {
            // Elements are ordered only by start. Equal starts compare as 0, so ordering among
            // them depends on the sort algorithm.
            return DateTime.Compare(GetStart(x), GetStart(y));
        }

        /// <summary>
        /// Compares elements' start values.
        /// </summary>
        private static DateTime GetStart(FrameworkElement element)
        {
            // sorting by start time
            VisualInterval interval = element.DataContext as VisualInterval;
            // DataContext is checked for an interval first and then for an appointment. Any other
            // data context sorts first as DateTime.MinValue. A null element throws.
            if (interval != null)
                return interval.StartTime;
            Appointment appointment = element.DataContext as Appointment;
            if (appointment != null)
                return appointment.Start;
            return DateTime.MinValue;
        }
    }
}
