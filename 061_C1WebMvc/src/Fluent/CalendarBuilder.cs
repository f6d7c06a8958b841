namespace C1.Web.Mvc.Fluent
{
    using System;

    /// <summary>
    /// Defines fluent interface for <see cref="Calendar" />.
    /// </summary>
	public class CalendarBuilder : InputBaseBuilder<Calendar, CalendarBuilder>
    {
		/// <summary>
		/// Initializes a new instance of the <see cref="CalendarBuilder" /> class.
		/// </summary>
		/// <param name="component">The component.</param>
		public CalendarBuilder(Calendar component) : base(component) { }

        /// <summary>
        /// Sets the <see cref="Calendar.Value" />.
        /// </summary>
        /// <param name="value"><see cref="Calendar.Value" />.</param>
		public CalendarBuilder Value(DateTime value)
		{
			// The value is not checked against Min or Max here.
			Object.Value = value;
			return this;
		}

        /// <summary>
        /// Sets the <see cref="Calendar.Min" />.
        /// </summary>
        /// <param name="value"><see cref="Calendar.Min" />.</param>
        public CalendarBuilder Min(DateTime value)
		{
			// Min is not checked against Max, so calling order does not matter.
			Object.Min = value;
			return this;
		}

        /// <summary>
        /// Sets the <see cref="Calendar.Max" />.
        /// </summary>
        /// <param name="value"><see cref="Calendar.Max" />.</param>
        public CalendarBuilder Max(DateTime value)
		{
			Object.Max = value;
			return this;
		}

        /// <summary>
        /// Sets the <see cref="Calendar.FirstDayOfWeek" />.
        /// </summary>
        /// <param name="value"><see cref="Calendar.FirstDayOfWeek" />.</param>
        public CalendarBuilder FirstDayOfWeek(DayOfWeek value)
		{
			// This uses the System.DayOfWeek enum, hence the System import.
			Object.FirstDayOfWeek = value;
			return this;
		}

        /// <summary>
        /// Sets the <see cref="Calendar.DisplayMonth" />.
        /// </summary>
        /// <param name="value"><see cref="Calendar.DisplayMonth" />.</param>
        public CalendarBuilder DisplayMonth(DateTime value)
		{
			// DisplayMonth is stored separately from Value.
			Object.DisplayMonth = value;
			return this;
		}

        /// <summary>
        /// Sets the <see cref="Calendar.ShowHeader" />.
        /// </summary>
        /// <param name="value"><see cref="Calendar.ShowHeader" />.</param>
        public CalendarBuilder ShowHeader(bool value)
		{
			Object.ShowHeader = value;
			return this;
		}

        /// <summary>
        /// Sets the <see cref="Calendar.MonthView" />.
        /// </summary>
        /// <param name="value"><see cref="Calendar.MonthView" />.</param>
        public CalendarBuilder MonthView(bool value)
		{
			// The boolean is stored as given; its effect on the view is decided by the control.
			Object.MonthView = value;
			return this;
		}

        /// <summary>
        /// Sets the <see cref="Calendar.ItemFormatter" />.
        /// </summary>
        /// <param name="value"><see cref="Calendar.ItemFormatter" />.</param>
        public CalendarBuilder ItemFormatter(string value)
		{
			// This names a client function, stored as a string.
			Object.ItemFormatter = value;
			return this;
		}

        /// <summary>
        /// Sets the <see cref="Calendar.OnClientValueChanged" />.
        /// </summary>
        /// <param name="value"><see cref="Calendar.OnClientValueChanged" />.</param>
        public CalendarBuilder OnClientValueChanged(string value)
		{
			Object.OnClientValueChanged = value;
			return this;
		}

        /// <summary>
        /// Sets the <see cref="Calendar.OnClientDisplayMonthChanged" />.
        /// </summary>
        /// <param name="value"><see cref="Calendar.OnClientDisplayMonthChanged" />.</param>
        public CalendarBuilder OnClientDisplayMonthChanged(string value)
		{
			Object.OnClientDisplayMonthChanged = value;
			return this;
		}

        /// <summary>
        /// Sets the <see cref="Calendar.ItemValidator" />.
        /// </summary>
        /// <param name="value"><see cref="Calendar.ItemValidator" />.</param>
        public CalendarBuilder ItemValidator(string value)
		{
			// This names a client function used to validate items, stored as a string.
			Object.ItemValidator = value;
			return this;
		}

        /// <summary>
        /// Sets the <see cref="Calendar.OnClientFormatItem" />.
        /// </summary>
        /// <param name="value"><see cref="Calendar.OnClientFormatItem" />.</param>
        public CalendarBuilder OnClientFormatItem(string value)
        {            
            Object.OnClientFormatItem = value;
            return this;
        }
    
        /// <summary>
        /// Sets the <see cref="Calendar.IsReadOnly" />.
        /// </summary>
        /// <param name="value"><see cref="Calendar.IsReadOnly" />.</param>
		public CalendarBuilder IsReadOnly(bool value)
		{
			Object.IsReadOnly = value;
			return this;
		}

        /// <summary>
        /// Sets the <see cref="Calendar.SelectionMode" />.
        /// </summary>
        /// <param name="value"><see cref="Calendar.SelectionMode" />.</param>
        public CalendarBuilder SelectionMode(DateSelectionMode value)
		{
			Object.SelectionMode = value;
			return this;
		}

        /// <summary>
        /// Sets the <see cref="Calendar.FormatDayHeaders" />.
        /// </summary>
        /// <param name="value"><see cref="Calendar.FormatDayHeaders" />.</param>
        public CalendarBuilder FormatDayHeaders(string value)
		{
			// Format strings are passed to the control unparsed.
			Object.FormatDayHeaders = value;
			return this;
		}

        /// <summary>
        /// Sets the <see cref="Calendar.FormatDays" />.
        /// </summary>
        /// <param name="value"><see cref="Calendar.FormatDays" />.</param>
        public CalendarBuilder FormatDays(string value)
		{
			Object.FormatDays = value;
			return this;
		}

        /// <summary>
        /// Sets the <see cref="Calendar.FormatMonths" />.
        /// </summary>
        /// <param name="value"><see cref="Calendar.FormatMonths" />.</param>
        public CalendarBuilder FormatMonths(string value)
		{
			Object.FormatMonths = value;
			return this;
		}

        /// <summary>
        /// Sets the <see cref="Calendar.FormatYear" />.
        /// </summary>
        /// <param name="value"><see cref="Calendar.FormatYear" />.</param>
        public CalendarBuilder FormatYear(string value)
		{
			Object.FormatYear = value;
			return this;
		}

        /// <summary>
        /// Sets the <see cref="Calendar.FormatYearMonth" />.
        /// </summary>
        /// <param name="value"><see cref="Calendar.FormatYearMonth" />.</param>
        public CalendarBuilder FormatYearMonth(string value)
		{
			Object.FormatYearMonth = value;
			return this;
		}

        /// <summary>
        /// Sets the <see cref="Calendar.RepeatButtons" />.
        /// </summary>
        /// <param name="value"><see cref="Calendar.RepeatButtons" />.</param>
        public CalendarBuilder RepeatButtons(bool value)
		{
			Object.RepeatButtons = value;
			return this;
		}

        /// <summary>
        /// Sets the <see cref="Calendar.ShowYearPicker" />.
        /// </summary>
        /// <param name="value"><see cref="Calendar.ShowYearPicker" />.</param>
        public CalendarBuilder ShowYearPicker(bool value)
        {           
           // This only sets the flag on the control.
           Object.ShowYearPicker = value;
           return this;
        }
    }
}
