namespace C1.WPF.Schedule
{
    /// <summary>
    /// Holds the month number that a <see cref="DayOfMonthValidationRule"/> checks a day of the month against
    /// (written from its callers: DayOfMonthValidator sets it, the rule reads it).
    /// </summary>
    public class DayOfMonthChecker
    {
        private int _month = 1;

        /// <summary>
        /// Gets or sets the month number (1 to 12).
        /// </summary>
        public int Month
        {
            get { return _month; }
            set { _month = value; }
        }
    }
}
