using System;

namespace C1.Win.Calendar
{
    /// <summary>
    /// An event that provides information for sending a date.
    /// </summary>
    public class NullableDateTimeEventArgs : EventArgs
    {
        /// <summary>
        /// Date is always set, even when DateIsNull is true, so handlers check the flag first; the
        /// constructor does not tie the two together.
        /// </summary>
        private DateTime _date;
        private bool _dateIsNull;

        /// <summary>
        /// Serves as the default constructor.
        /// </summary>
        /// <param name="date">Date.</param>
        /// <param name="dateIsNull">True if date is null, false otherwise.</param>
        internal NullableDateTimeEventArgs(DateTime date, bool dateIsNull)
        {
            _date = date;
            _dateIsNull = dateIsNull;
        }

        /// <summary>
        /// The date associated with this event.
        /// </summary>
        public DateTime Date => _date;

        /// <summary>
        /// Indicates whether a date is null or not.
        /// </summary>
        public bool DateIsNull => _dateIsNull;
    }
}
