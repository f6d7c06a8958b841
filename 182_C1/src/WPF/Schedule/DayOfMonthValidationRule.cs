/*
 * Checks a day-of-month string by setting the inherited Min and Max from the month held in Month,
 * then handing the value to NumberStringValidator's parsing and range test.
 */
using System.Windows;
using System.Windows.Controls;
using System.Globalization;

namespace C1.WPF.Schedule
{
    public class DayOfMonthValidationRule : NumberStringValidator
    {
        private DayOfMonthChecker _month;

        public DayOfMonthChecker Month
        {
            get { return _month; }
            set { _month = value; }
        }

        /// <summary>
        /// Month must be set before this runs, because Month.Month is read without a check.
        /// Example: Month 4 gives Max 30, so "31" fails. February always allows 29 because no year
        /// is consulted, and numbers outside 1 to 12 fall to the 31-day default.
        /// </summary>
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            Min = 1;
            // Get current month number
            switch (Month.Month)
            {
                case 2:// February
                    Max = 29;
                    break;
                case 4:// April
                case 6:// June
                case 9:// September
                case 11:// November
                    Max = 30;
                    break;
                default:// All the others - months with 31 days
                    Max = 31;
                    break;
            }

            return base.Validate(value, cultureInfo);
        }
    }
}
