using System;
using Windows.UI.Xaml.Controls;

namespace C1.Xaml
{
    /// <summary>
    /// Represents hour item used in <see cref="C1TimeSelector"/> template.
    /// </summary>
    internal class HourItem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="HourItem"/> class.
        /// </summary>
        public HourItem(int hourNumber, string format)
        {
            // Formatting goes through a DateTime set to that hour of today, so the culture hour
            // pattern is applied. For example, hour 13 with "%h" gives "1".
            Hour = hourNumber;
            DateTime dt = DateTime.Today;
            dt = dt.AddHours(hourNumber);
            HourNumber = dt.ToString(format);
        }

        /// <summary>
        /// Gets the hour.
        /// </summary>
        public int Hour { get; private set; }

        public string HourNumber { get; private set; }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>
        /// A string that represents the current object.
        /// </returns>
        public override string ToString()
        {
            return HourNumber;
        }
    }

    /// <summary>
    /// Represents minute item used in <see cref="C1TimeSelector"/> template.
    /// </summary>
    internal class MinuteItem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MinuteItem"/> class.
        /// </summary>
        public MinuteItem(int minuteNumber, string format)
        {
            Minute = minuteNumber;
            // Uses the numeric format chosen by the selector, so 7 becomes "07" with "D2" and "7"
            // with "N0".
            MinuteNumber = minuteNumber.ToString(format);
        }

        /// <summary>
        /// Gets the minute.
        /// </summary>
        public int Minute { get; private set; }

        public string MinuteNumber { get; private set; }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>
        /// A string that represents the current object.
        /// </returns>
        public override string ToString()
        {
            return MinuteNumber;
        }
    }

    /// <summary>
    /// Wraps AM and PM string for internal <see cref="ComboBox"/>.
    /// </summary>
    internal class AMPMItem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AMPMItem"/> class.
        /// </summary>
        public AMPMItem(string AMPM)
        {
            // Holds the culture designator text as given, and the item list index (0 or 1) is what
            // selects AM or PM.
            AMPMName = AMPM;
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        public string AMPMName { get; private set; }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>
        /// A string that represents the current object.
        /// </returns>
        public override string ToString()
        {
            return AMPMName;
        }
    }
}
