namespace C1.Xaml.Calendar
{
    using System;
    using System.Globalization;
    using Windows.UI.Xaml;
    using Windows.UI.Xaml.Controls;

    /// <summary>
    /// Strucure holding week number which day belonging to.
    /// </summary>
    public class WeekNumberSlot
    {
        internal WeekNumberSlot(DateTime date, C1Calendar owner)
        {
            if (owner == null)
            {
                throw new ArgumentNullException("owner");
            }

            Calendar = owner;
            Date = date;
            var culture = owner.Culture;

            // The week rule comes from the culture, but the first day of the week comes from the
            // owner calendar.
            WeekNumber = culture.Calendar.GetWeekOfYear(date, culture.DateTimeFormat.CalendarWeekRule, owner.FirstDayOfWeek);
            // A week numbered above 52 whose following week is week 2 is shown as week 1. Its
            // year-end days then carry the next year's first week number.
            if (WeekNumber > 52 && culture.Calendar.GetWeekOfYear(date.AddDays(7), culture.DateTimeFormat.CalendarWeekRule, owner.FirstDayOfWeek) == 2)
            {
                WeekNumber = 1;
            }
        }

        /// <summary>
        /// Gets the date.
        /// </summary>
        /// <value>The date.</value>
        public DateTime Date { get; private set; }

        /// <summary>
        /// Gets the week number.
        /// </summary>
        /// <value>The week number.</value>
        public int WeekNumber { get; private set; }

        public C1Calendar Calendar { get; private set; }

        public override string ToString()
        {
            return WeekNumber.ToString();
        }
    }
}
