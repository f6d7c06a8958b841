using System.Globalization;

namespace C1.WPF.Core
{
    /// <summary>
    /// Represents extension methods for <see cref="System.DayOfWeek"/>.
    /// </summary>
    internal static class DayOfWeekEx
    {
        /// <summary>
        /// Provide conversion to the string.
        /// </summary>
        /// <param name="dayOfWeek">
        /// Instance of <see cref="System.DayOfWeek"/> structure.
        /// </param>
        /// <param name="format">
        /// Format string to use for conversion.
        /// </param>
        /// <param name="dateTimeFormat">
        /// Format provider to use for conversion. If this parameter is null,
        /// then it uses current culture format.
        /// </param>
        /// <returns>
        /// Formated day of week string.
        /// </returns>
        public static string ToString(this System.DayOfWeek dayOfWeek, string format, DateTimeFormatInfo dateTimeFormat = null)
        {            
            // A null provider means the current culture's names are used.
            if (dateTimeFormat == null)
            {
                dateTimeFormat = CultureInfo.CurrentCulture.DateTimeFormat;
            }

            if ("d".Equals(format))
            {
                // The "d", "dd" and "ddd" formats cut the full day name rather than use the
                // culture's short names. Substring throws if the name is shorter than the
                // requested length.
                return dateTimeFormat.GetDayName(dayOfWeek).Substring(0, 1);
            }
            else if ("dd".Equals(format))
            {
                return dateTimeFormat.GetDayName(dayOfWeek).Substring(0, 2);
            }
            else if ("ddd".Equals(format))
            {
                return dateTimeFormat.GetDayName(dayOfWeek).Substring(0, 3);
            }
            else if ("dddd".Equals(format))
            {
                return dateTimeFormat.GetDayName(dayOfWeek);
            }
            else
            {
                // Any other format, null included, falls back to the culture's abbreviated day
                // name.
                return dateTimeFormat.GetAbbreviatedDayName(dayOfWeek);
            }
        }
    }
}
