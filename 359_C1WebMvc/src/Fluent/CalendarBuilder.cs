using System;

namespace C1.Web.Mvc.Fluent
{
	/// <summary>
	/// Contains a fluent API to set <see cref="Calendar"/> properties.
	/// </summary>
	public class CalendarBuilder : InputBaseBuilder<Calendar, CalendarBuilder>
	{
		/// <summary>
		/// Create a <see cref="CalendarBuilder" /> instance.
		/// </summary>
		/// <param name="component"><see cref="Calendar" /> object that current object manages.</param>
		/// <returns>A <see cref="CalendarBuilder" /> object.</returns>
		public CalendarBuilder(Calendar component) : base(component)
        {
        }
		/// <summary>
		/// Sets the <see cref="Calendar.Value" /> property.
		/// </summary>
		/// <param name="value">Gets or sets the selected <see cref="DateTime" /> value.</param>
		/// <returns>The current object.</returns>
		public CalendarBuilder Value(DateTime value)
		{
			// The value is not checked against Min, Max or RangeEnd. Keeping them consistent is up
			// to the caller or the control.
			Object.Value = value; return this;
		}
		/// <summary>
		/// Sets the <see cref="Calendar.Min" /> property.
		/// </summary>
		/// <param name="value">Gets or sets the minimum <see cref="DateTime" /> value. The default value is 1900-01-01.</param>
		/// <returns>The current object.</returns>
		public CalendarBuilder Min(DateTime value)
		{
			// Min is not checked against Max, so setting Min later than Max is accepted here.
			Object.Min = value; return this;
		}
		/// <summary>
		/// Sets the <see cref="Calendar.Max" /> property.
		/// </summary>
		/// <param name="value">Gets or sets the maximum <see cref="DateTime" /> value. The default value is 2100-01-01.</param>
		/// <returns>The current object.</returns>
		public CalendarBuilder Max(DateTime value)
		{
			Object.Max = value; return this;
		}
		/// <summary>
		/// Sets the <see cref="Calendar.FirstDayOfWeek" /> property.
		/// </summary>
		/// <param name="value">Gets or sets the first day of the week.</param>
		/// <returns>The current object.</returns>
		public CalendarBuilder FirstDayOfWeek(DayOfWeek value)
		{
			Object.FirstDayOfWeek = value; return this;
		}
		/// <summary>
		/// Sets the <see cref="Calendar.DisplayMonth" /> property.
		/// </summary>
		/// <param name="value">Gets or sets the month being displayed.</param>
		/// <returns>The current object.</returns>
		public CalendarBuilder DisplayMonth(DateTime value)
		{
			// DisplayMonth is stored as given and is independent of Value.
			Object.DisplayMonth = value; return this;
		}
		/// <summary>
		/// Sets the <see cref="Calendar.ShowHeader" /> property.
		/// </summary>
		/// <param name="value">Indicates whether a header with year and next/previous buttons is visible on top.</param>
		/// <returns>The current object.</returns>
		public CalendarBuilder ShowHeader(bool value)
		{
			Object.ShowHeader = value; return this;
		}
		/// <summary>
		/// Sets the <see cref="Calendar.MonthView" /> property.
		/// </summary>
		/// <param name="value">Indicates whether the control shows days or a month list.</param>
		/// <returns>The current object.</returns>
		public CalendarBuilder MonthView(bool value)
		{
			Object.MonthView = value; return this;
		}
		/// <summary>
		/// Sets the <see cref="Calendar.ItemFormatter" /> property.
		/// </summary>
		/// <param name="value">Sets the name of the function to be called when a cell is created.</param>
		/// <returns>The current object.</returns>
		public CalendarBuilder ItemFormatter(string value)
		{
			// ItemFormatter and OnClientFormatItem are separate properties, and setting one does
			// not change the other.
			Object.ItemFormatter = value; return this;
		}
		/// <summary>
		/// Sets the <see cref="Calendar.OnClientValueChanged" /> property.
		/// </summary>
		/// <param name="value">Sets the name of the function to be invoked when the <see cref="Calendar.Value" /> property changes.</param>
		/// <returns>The current object.</returns>
		public CalendarBuilder OnClientValueChanged(string value)
		{
			Object.OnClientValueChanged = value; return this;
		}
		/// <summary>
		/// Sets the <see cref="Calendar.OnClientDisplayMonthChanged" /> property.
		/// </summary>
		/// <param name="value">Sets the name of the function to be invoked when the <see cref="Calendar.DisplayMonth" /> property changes.</param>
		/// <returns>The current object.</returns>
		public CalendarBuilder OnClientDisplayMonthChanged(string value)
		{
			Object.OnClientDisplayMonthChanged = value; return this;
		}
		/// <summary>
		/// Sets the <see cref="Calendar.ItemValidator" /> property.
		/// </summary>
		/// <param name="value">Sets the name of a function used to determine what dates are valid for selection.</param>
		/// <returns>The current object.</returns>
		public CalendarBuilder ItemValidator(string value)
		{
			// This holds a function name, not a list of dates. The set of valid dates is decided
			// on the client.
			Object.ItemValidator = value; return this;
		}

        
		/// <summary>
		/// Sets the <see cref="Calendar.OnClientFormatItem" /> property.
		/// </summary>
		/// <param name="value">Sets the name of the function to be called when a cell is created.</param>
		/// <returns>The current object.</returns>
		public CalendarBuilder OnClientFormatItem(string value)
		{
			Object.OnClientFormatItem = value; return this;
		}
		/// <summary>
		/// Sets the <see cref="Calendar.IsReadOnly" /> property.
		/// </summary>
		/// <param name="value">value whether the value is read-only.</param>
		/// <returns>The current object.</returns>
		public CalendarBuilder IsReadOnly(bool value)
		{
			Object.IsReadOnly = value; return this;
		}
		/// <summary>
		/// Sets the <see cref="Calendar.SelectionMode" /> property.
		/// </summary>
		/// <param name="value">value of the selection mode.</param>
		/// <returns>The current object.</returns>
		public CalendarBuilder SelectionMode(DateSelectionMode value)
		{
			// The mode is stored on its own. RangeMin, RangeMax and RangeEnd are separate settings
			// and are not adjusted here.
			Object.SelectionMode = value; return this;
		}
		/// <summary>
		/// Sets the <see cref="Calendar.FormatDayHeaders" /> property.
		/// </summary>
		/// <param name="value">A string value that sets the format of days headers.</param>
		/// <returns>The current object.</returns>
		public CalendarBuilder FormatDayHeaders(string value)
		{
			Object.FormatDayHeaders = value; return this;
		}
		/// <summary>
		/// Sets the <see cref="Calendar.FormatDays" /> property.
		/// </summary>
		/// <param name="value">A string value that sets the format of days in month view.</param>
		/// <returns>The current object.</returns>
		public CalendarBuilder FormatDays(string value)
		{
			Object.FormatDays = value; return this;
		}
		/// <summary>
		/// Sets the <see cref="Calendar.FormatMonths" /> property.
		/// </summary>
		/// <param name="value">A string value that sets the format of months in day mode.</param>
		/// <returns>The current object.</returns>
		public CalendarBuilder FormatMonths(string value)
		{
			Object.FormatMonths = value; return this;
		}
		/// <summary>
		/// Sets the <see cref="Calendar.FormatYear" /> property.
		/// </summary>
		/// <param name="value">A string value that sets the format of year header.</param>
		/// <returns>The current object.</returns>
		public CalendarBuilder FormatYear(string value)
		{
			Object.FormatYear = value; return this;
		}
		/// <summary>
		/// Sets the <see cref="Calendar.FormatYearMonth" /> property.
		/// </summary>
		/// <param name="value">A string value that sets the format of year and month header.</param>
		/// <returns>The current object.</returns>
		public CalendarBuilder FormatYearMonth(string value)
		{
			Object.FormatYearMonth = value; return this;
		}
		/// <summary>
		/// Sets the <see cref="Calendar.RepeatButtons" /> property.
		/// </summary>
		/// <param name="value">value whether the next/prev buttons are repeated.</param>
		/// <returns>The current object.</returns>
		public CalendarBuilder RepeatButtons(bool value)
		{
			Object.RepeatButtons = value; return this;
		}
		/// <summary>
		/// Sets the <see cref="Calendar.ShowYearPicker" /> property.
		/// </summary>
		/// <param name="value">Indicates whether to show year picker.</param>
		/// <returns>The current object.</returns>
		public CalendarBuilder ShowYearPicker(bool value)
		{
			Object.ShowYearPicker = value; return this;
		}
		/// <summary>
		/// Sets the <see cref="Calendar.RangeMin" /> property.
		/// </summary>
		/// <param name="value">Minimum number of days to select.</param>
		/// <returns>The current object.</returns>
		public CalendarBuilder RangeMin(int value)
		{
			// The value is stored without checking it against RangeMax or against zero.
			Object.RangeMin = value; return this;
		}
		/// <summary>
		/// Sets the <see cref="Calendar.RangeMax" /> property.
		/// </summary>
		/// <param name="value">Maximum number of days to select.</param>
		/// <returns>The current object.</returns>
		public CalendarBuilder RangeMax(int value)
		{
			// The value is stored without checking it against RangeMin.
			Object.RangeMax = value; return this;
		}
		/// <summary>
		/// Sets the <see cref="Calendar.RangeEnd" /> property.
		/// </summary>
		/// <param name="value">Gets or sets the end <see cref="DateTime" /> of range.</param>
		/// <returns>The current object.</returns>
		public CalendarBuilder RangeEnd(DateTime value)
		{
			// The range end is not checked against Value, Min or Max.
			Object.RangeEnd = value; return this;
		}
		/// <summary>
		/// Sets the <see cref="Calendar.OnClientRangeEndChanged" /> property.
		/// </summary>
		/// <param name="value">Sets the name of the function to be invoked when the <see cref="Calendar.RangeEnd" /> property changes.</param>
		/// <returns>The current object.</returns>
		public CalendarBuilder OnClientRangeEndChanged(string value)
		{
			Object.OnClientRangeEndChanged = value; return this;
		}
		/// <summary>
		/// Sets the <see cref="Calendar.MonthCount" /> property.
		/// </summary>
		/// <param name="value">Gets or sets the month count of this <see cref="Calendar" />.</param>
		/// <returns>The current object.</returns>
		public CalendarBuilder MonthCount(int value)
		{
			// The month count is stored as an int. Zero or negative values are not rejected here.
			Object.MonthCount = value; return this;
		}
		/// <summary>
		/// Sets the <see cref="Calendar.WeeksBefore" /> property.
		/// </summary>
		/// <param name="value">Gets or sets the weeks before of this <see cref="Calendar" />.</param>
		/// <returns>The current object.</returns>
		public CalendarBuilder WeeksBefore(int value)
		{
			// WeeksBefore and WeeksAfter are stored without range checks.
			Object.WeeksBefore = value; return this;
		}
		/// <summary>
		/// Sets the <see cref="Calendar.WeeksAfter" /> property.
		/// </summary>
		/// <param name="value">Gets or sets the weeks after of this <see cref="Calendar" />.</param>
		/// <returns>The current object.</returns>
		public CalendarBuilder WeeksAfter(int value)
		{
			Object.WeeksAfter = value; return this;
		}
		/// <summary>
		/// Sets the <see cref="Calendar.ShowMonthPicker" /> property.
		/// </summary>
		/// <param name="value">Gets or sets the mode of month picker.</param>
		/// <returns>The current object.</returns>
		public CalendarBuilder ShowMonthPicker(ShowMonthPicker value)
		{
			Object.ShowMonthPicker = value; return this;
		}
		/// <summary>
		/// Sets the <see cref="Calendar.OnClientRangeChanged" /> property.
		/// </summary>
		/// <param name="value">A string value contains a client-side function called when the value of range is changed.</param>
		/// <returns>The current object.</returns>
		public CalendarBuilder OnClientRangeChanged(string value)
		{
			Object.OnClientRangeChanged = value; return this;
		}
		/// <summary>
		/// Sets the <see cref="Calendar.HandleWheel" /> property.
		/// </summary>
		/// <param name="value">Gets or sets whether the mouse wheel is handled.</param>
		/// <returns>The current object.</returns>
		public CalendarBuilder HandleWheel(bool value)
		{
			Object.HandleWheel = value; return this;
		}
    }
}
