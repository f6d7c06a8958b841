using System;

namespace C1.Blazor.Input
{
    /// <summary>
    /// Holds either a number or a date, selected by Type; the unused field keeps its default.
    /// </summary>
    public struct TextBoxMinMax
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TextBoxMinMax" /> struct with <see cref="number" />.
        /// </summary>
        /// <param name="number">The value for the new instance.</param>
        public TextBoxMinMax(double number)
        {
            Type = TextBoxMinMaxType.Number;
            Number = number;
            // Date is left at DateTime.MinValue for number bounds and is ignored by ToString.
            Date = new DateTime();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TextBoxMinMax" /> struct with <see cref="DateTime" />.
        /// </summary>
        /// <param name="date">The value for new instance.</param>
        public TextBoxMinMax(DateTime date)
        {
            Type = TextBoxMinMaxType.Date;
            // Number is 0 for date bounds and is ignored by ToString.
            Number = 0;
            Date = date;
        }

        /// <summary>
        /// Gets a value representing the type of this instance.
        /// </summary>
        public TextBoxMinMaxType Type { get; private set; }

        /// <summary>
        /// Gets a double value, which is represented by this instance.
        /// </summary>
        public double Number { get; private set; }

        /// <summary>
        /// Gets a <see cref="System.DateTime" /> value, which is represented by this instance.
        /// </summary>
        public DateTime Date { get; private set; }

        /// <summary>
        /// Converts a <c><see cref="TextBoxMinMax" /> = <see cref="double" /></c>.
        /// </summary>
        /// <param name="value">The double value.</param>
        public static implicit operator TextBoxMinMax(double value) => new TextBoxMinMax(value);

        /// <summary>
        /// Converts a <c><see cref="TextBoxMinMax" /> = <see cref="DateTime" /></c>.
        /// </summary>
        /// <param name="date">The <see cref="DateTime"/> value.</param>
        public static implicit operator TextBoxMinMax(DateTime date) => new TextBoxMinMax(date);

        public override string ToString()
        {
            if (Type == TextBoxMinMaxType.Date)
            {
                // Only the date part is emitted, in the fixed yyyy-MM-dd form the input element
                // accepts; the time of day is dropped.
                return Date.ToString("yyyy-MM-dd");
            }
            // Uses the invariant culture, so 1.5 always renders as "1.5".
            return Number.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
