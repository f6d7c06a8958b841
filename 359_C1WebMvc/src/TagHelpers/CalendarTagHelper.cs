using System;
using C1.Web.Mvc.Serialization;
using C1.Web.Mvc.TagHelpers;
using C1.Web.Mvc.Localization;
using Microsoft.AspNetCore.Razor.TagHelpers;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// TagHelper for the Calendar.
    /// Allows selection of dates using a drop-down calendar. To enable support for multiple 
    /// languages, include the corresponding Globalize (or jquery.ui.datepicker if using jQuery UI) 
    /// files on the page.
    /// </summary>
    [HtmlTargetElement("c1-calendar")]
    public class CalendarTagHelper : InputBaseTagHelper<Calendar>
    {
        /// <summary>
        /// Gets or sets the selected date/time value.
        /// </summary>
        public DateTime Value
        {
            get { return TObject.Value; }
            set { TObject.Value = value; }
        }

        /// <summary>
        /// Gets or sets the earliest date/time that can be selected.
        /// </summary>
        public DateTime Min
        {
            get { return TObject.Min; }
            set { TObject.Min = value; }
        }

        /// <summary>
        /// Gets or sets the latest date/time that can be selected.
        /// </summary>
        public DateTime Max
        {
            get { return TObject.Max; }
            set { TObject.Max = value; }
        }

        /// <summary>
        /// Gets or sets the first day of the week.
        /// </summary>
        public DayOfWeek FirstDayOfWeek
        {
            get { return TObject.FirstDayOfWeek; }
            set { TObject.FirstDayOfWeek = value; }
        }

        /// <summary>
        /// Gets or sets the date at the top-left corner of the control.
        /// </summary>
        public DateTime DisplayMonth
        {
            get { return TObject.DisplayMonth; }
            set { TObject.DisplayMonth = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to show a header area above the calendar, with the current month display and navigation buttons.
        /// </summary>
        public Boolean ShowHeader
        {
            get { return TObject.ShowHeader; }
            set { TObject.ShowHeader = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to show current month as a single month or a 6 rows calendar.
        /// </summary>
        public Boolean MonthView
        {
            get { return TObject.MonthView; }
            set { TObject.MonthView = value; }
        }

        /// <summary>
        /// Gets or sets a name of the global function used to customize item visual representation.
        /// The function is called when a calendar item is generated with item itself,
        /// table cell representing an item, custom state, day and event (optional).
        /// The function should return an Object, i.e. some content representing an item.Usually we strictly use content of a passed ICalendarItem.
        /// </summary>
        public String ItemFormatter
        {
            get { return TObject.ItemFormatter; }
            set { TObject.ItemFormatter = value; }
        }

                
        /// <summary>
        /// Gets or sets function that will be called when Value has changed.
        /// </summary>
        public String ValueChanged
        {
            get { return TObject.OnClientValueChanged; }
            set { TObject.OnClientValueChanged = value; }
        }

                
        /// <summary>
        /// Gets or sets function that will be called when DisplayMonth has changed.
        /// </summary>
        public String DisplayMonthChanged
        {
            get { return TObject.OnClientDisplayMonthChanged; }
            set { TObject.OnClientDisplayMonthChanged = value; }
        }

        /// <summary>
        /// Gets or sets a JavaScript function or the name of one in the global namespace that is called
        /// when items are about to be rendered in order to validate each date's data.
        /// The function is called TWICE for each item being rendered
        /// -once when it is about to be selected in <see cref="Calendar.SelectionMode">SelectionMode</see>
        /// and once when verifying temporarily selected dates
        /// (for example, as the mouse is dragged).
        /// <returns>True if item passes validation, false otherwise.</returns>
        /// </summary>
        public String ItemValidator
        {
            get { return TObject.ItemValidator; }
            set { TObject.ItemValidator = value; }
        }

        /// <summary>
        /// Gets or sets the function used to format individual items of the Calendar.
        /// Should accept two parameters:
        /// item - The calendar item to format.
        /// cell - Table cell the item is placed in.
        /// </summary>
        public String FormatItem
        {
            get { return TObject.OnClientFormatItem; }
            set { TObject.OnClientFormatItem = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the Value property is read-only.
        /// </summary>
        public Boolean IsReadOnly
        {
            get { return TObject.IsReadOnly; }
            set { TObject.IsReadOnly = value; }
        }

        /// <summary>
        /// Gets or sets the selection mode, indicating whether the user is allowed to select
        /// dates, ranges of dates, months, or no selection at all.
        /// </summary>
        public DateSelectionMode SelectionMode
        {
            get { return TObject.SelectionMode; }
            set { TObject.SelectionMode = value; }
        }

        /// <summary>
        /// Gets or sets the format of the day names.
        /// </summary>
        public String FormatDayHeaders
        {
            get { return TObject.FormatDayHeaders; }
            set { TObject.FormatDayHeaders = value; }
        }

        /// <summary>
        /// Gets or sets the format of the days.
        /// </summary>
        public String FormatDays
        {
            get { return TObject.FormatDays; }
            set { TObject.FormatDays = value; }
        }

        /// <summary>
        /// Gets or sets the format of the month names.
        /// </summary>
        public String FormatMonths
        {
            get { return TObject.FormatMonths; }
            set { TObject.FormatMonths = value; }
        }

        /// <summary>
        /// Gets or sets the format of the years.
        /// </summary>
        public String FormatYear
        {
            get { return TObject.FormatYear; }
            set { TObject.FormatYear = value; }
        }

        /// <summary>
        /// Gets or sets the format of the heading.
        /// </summary>
        public String FormatYearMonth
        {
            get { return TObject.FormatYearMonth; }
            set { TObject.FormatYearMonth = value; }
        }

        /// <summary>
        /// Gets or set whether to enable repeat acceleration for previous and next month buttons.
        /// </summary>
        public Boolean RepeatButtons
        {
            get { return TObject.RepeatButtons; }
            set { TObject.RepeatButtons = value; }
        }

        /// <summary>
        /// Gets or sets whether to show year picker.
        /// </summary>
        public Boolean ShowYearPicker
        {
            get { return TObject.ShowYearPicker; }
            set { TObject.ShowYearPicker = value; }
        }

        /// <summary>
        /// Gets or sets the minimum value in SelectionMode.Month selection mode according
        /// to which month can be selected.
        /// </summary>
        public Int32 RangeMin
        {
            get { return TObject.RangeMin; }
            set { TObject.RangeMin = value; }
        }

        /// <summary>
        /// Gets or sets the maximum value in SelectionMode.Month selection mode according
        /// to which month can be selected.
        /// </summary>
        public Int32 RangeMax
        {
            get { return TObject.RangeMax; }
            set { TObject.RangeMax = value; }
        }

        /// <summary>
        /// Gets or sets the end date of the selected date range.
        /// </summary>
        public DateTime RangeEnd
        {
            get { return TObject.RangeEnd; }
            set { TObject.RangeEnd = value; }
        }

        /// <summary>
        /// Gets or sets the function that will be called when RangeEnd has changed.
        /// </summary>
        public String RangeEndChanged
        {
            get { return TObject.OnClientRangeEndChanged; }
            set { TObject.OnClientRangeEndChanged = value; }
        }

        /// <summary>
        /// Gets or sets the number of months to display.
        /// </summary>
        public Int32 MonthCount
        {
            get { return TObject.MonthCount; }
            set { TObject.MonthCount = value; }
        }

        /// <summary>
        /// Gets or sets the number of weeks before the current month in case of month view.
        /// </summary>
        public Int32 WeeksBefore
        {
            get { return TObject.WeeksBefore; }
            set { TObject.WeeksBefore = value; }
        }

        /// <summary>
        /// Gets or sets the number of weeks after the current month in case of month view.
        /// </summary>
        public Int32 WeeksAfter
        {
            get { return TObject.WeeksAfter; }
            set { TObject.WeeksAfter = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the month strip at the top of the control should display the picker list of the months only; year pickers only or both?
        /// </summary>
        public ShowMonthPicker ShowMonthPicker
        {
            get { return TObject.ShowMonthPicker; }
            set { TObject.ShowMonthPicker = value; }
        }

        /// <summary>
        /// Gets or sets the function that will be called when the displayed range has changed.
        /// </summary>
        public String RangeChanged
        {
            get { return TObject.OnClientRangeChanged; }
            set { TObject.OnClientRangeChanged = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the control handles mouse wheel events.
        /// </summary>
        public Boolean HandleWheel
        {
            get { return TObject.HandleWheel; }
            set { TObject.HandleWheel = value; }
        }
    }
}
