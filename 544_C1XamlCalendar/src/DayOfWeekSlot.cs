/*
 * Represents one weekday header of a calendar, deciding from the owning calendar whether it is a
 * weekend and how its name is written.
 */
using System;
using Windows.UI.Text;

namespace C1.Xaml.Calendar
{
    public class DayOfWeekSlot
    {
        internal DayOfWeekSlot(DayOfWeek dayOfWeek, C1Calendar owner)
        {
            if (owner == null)
                throw new ArgumentNullException("owner");
            Calendar = owner;
            DayOfWeek = dayOfWeek;   
        }
        
        public DayOfWeek DayOfWeek { get; private set; }

        public bool IsWeekend
        {
            // Any day missing from the calendar's WorkDays counts as weekend.
            get { return !Calendar.WorkDays.Contains(DayOfWeek); }
        }

        public C1Calendar Calendar { get; private set; }

        /// <summary>
        /// Returns a <see cref="String"/> that represents the DayOfWeek property. 
        /// </summary>
        /// <returns>
        /// A <see cref="String"/> that represents this day of week.
        /// </returns>
        public override string ToString()
        {
            // "dddd" gives the full name and "ddd" the abbreviated one; any other format falls
            // back to the shortest name, indexed by DayOfWeek.
            if ("dddd".Equals(Calendar.DayOfWeekFormat))
                return Calendar.Culture.DateTimeFormat.GetDayName(DayOfWeek);
            else if ("ddd".Equals(Calendar.DayOfWeekFormat))
                return Calendar.Culture.DateTimeFormat.GetAbbreviatedDayName(DayOfWeek);
            return
              Calendar.Culture.DateTimeFormat.ShortestDayNames[(int)DayOfWeek];
        }
    }
}
