using Microsoft.AspNetCore.Mvc.Rendering;
using C1.Web.Mvc.Serialization;
using System;
using System.ComponentModel;
using System.Linq;
using System.Web;
using C1.JsonNet;
using Resources = C1.Web.Mvc.Localization.Resources;

namespace C1.Web.Mvc
{
    /// <summary>
    /// The Calendar control creates input editor for date input from where user can view/select the current, 
    /// next month or earlier dates.
    /// Calendar element are auto generated depending on the type of calendar such as month and year
    /// </summary>
    public class Calendar : InputBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Calendar" /> class.
        /// </summary>
        public Calendar(IHtmlHelper helper, string selector = null) : base(helper, selector)
        {
            // These defaults run after InputBase's constructor and must match the DefaultValue
            // attributes; a mismatch makes the property serialize on every calendar.
            Initialize();
        }

        private void Initialize()
        {
            ShowHeader = true;
            MonthView = true;
            SelectionMode = DateSelectionMode.Day;
            FormatDayHeaders = "ddd";
            // The trailing space in "d " is part of the value and must be kept in step with
            // DefaultValue("d ").
            FormatDays = "d ";
            FormatMonths = "MMM";
            // "yyy" here and "y" below are the exact strings the DefaultValue attributes compare
            // against.
            FormatYear = "yyy";
            FormatYearMonth = "y";
            RepeatButtons = true;
            ShowYearPicker = true;
            // RangeMin and RangeMax of 0 are the values DefaultValue treats as unset.
            RangeMin = 0;
            RangeMax = 0;
            MonthCount = 1;
            WeeksBefore = 0;
            WeeksAfter = 0;
            ShowMonthPicker = ShowMonthPicker.FirstMonth;
            HandleWheel = true;
        }

        /// <summary>
        ///Gets or sets the calendar date value.
        /// </summary>
        [Json(1)]
        public DateTime Value { get; set; }

        /// <summary>
        /// Gets or sets the earliest date that may be selected in the control.
        /// </summary>
        [Json(2)]
        public DateTime Min { get; set; }

        /// <summary>
        /// Gets or sets the latest date that may be selected in the control.
        /// </summary>
        [Json(2)]
        public DateTime Max { get; set; }

        /// <summary>
        /// Gets or sets a value that indicates the first day of the week.
        /// </summary>
        public DayOfWeek FirstDayOfWeek { get; set; }

        /// <summary>
        /// Gets or sets a value indicating the month that appears when no date is selected yet.
        /// </summary>
        public DateTime DisplayMonth { get; set; }

        /// <summary>
        /// Gets or sets the value that specify whether to show the header at the top (with the current month) or not.
        /// </summary>
        [DefaultValue(true)]
        public bool ShowHeader { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the calendar shows the month view or the year view.
        /// </summary>
        [DefaultValue(true)]
        public bool MonthView { get; set; }

        /// <summary>
        /// Gets or sets the function used to customize the dates shown in the calendar.
        /// </summary>
        [C1.JsonNet.JsonConverter(typeof(C1.JsonNet.Converters.FunctionConverter))]
        public string ItemFormatter { get; set; }

        /// <summary>
        /// Gets or sets the name of the client side function that will be called when selected value is changed.
        /// </summary>
        public string OnClientValueChanged { get; set; }

        /// <summary>
        /// Gets or sets the name of the client side function that will be called when displayMonth property is changed.
        /// </summary>
        public string OnClientDisplayMonthChanged { get; set; }

        /// <summary>
        /// Gets or sets the function that determines whether an item should be
        /// rendered as enabled.
        /// </summary>
        /// <remarks>
        /// The itemValidator is a function that takes as parameters a date to validate
        /// and a range indicating the date range that currently has the focus
        /// (when the selection mode is Range or WorkingWeek). The function should
        /// return a boolean value with enabled/disabled state for the item.
        /// </remarks>
        [C1.JsonNet.JsonConverter(typeof(C1.JsonNet.Converters.FunctionConverter))]
        public string ItemValidator { get; set; }

        /// <summary>
        /// Gets or sets the name of the JavaScript function that will be called 
        /// when an item is being created in the dropdown.
        /// </summary>
        public string OnClientFormatItem { get; set; }

        /// <summary>
        /// Gets or sets the value indicating whether the user can change the calendar's value in the UI.
        /// </summary>
        public bool IsReadOnly { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether a date or a range of dates should be selected.
        /// </summary>
        [DefaultValue(DateSelectionMode.Day)]
        public DateSelectionMode SelectionMode { get; set; }

        /// <summary>
        /// Gets or sets a value that indicates the format to show day headers.
        /// </summary>
        [DefaultValue("ddd")]
        public string FormatDayHeaders { get; set; }

        /// <summary>
        /// Gets or sets a value that indicates the format to show days.
        /// </summary>
        [DefaultValue("d ")]
        public string FormatDays { get; set; }

        /// <summary>
        /// Gets or sets a value that indicates the format to show months.
        /// </summary>
        [DefaultValue("MMM")]
        public string FormatMonths { get; set; }

        /// <summary>
        /// Gets or sets a value that indicates the format to show the year.
        /// </summary>
        [DefaultValue("yyy")]
        public string FormatYear { get; set; }

        /// <summary>
        /// Gets or sets a value that indicates the format to show month and year.
        /// </summary>
        [DefaultValue("y")]
        public string FormatYearMonth { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to repeat the next and previous buttons while they are pressed.
        /// </summary>
        [DefaultValue(true)]
        public bool RepeatButtons { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to show the year list or a numeric up/down.
        /// </summary>
        [DefaultValue(true)]
        public bool ShowYearPicker { get; set; }

        /// <summary>
        /// when the selectionMode property is set to CalendarSelectionMode.Range, this property suggests the 
        /// minimum range to select.
        /// </summary>
        [Json(1)]
        [DefaultValue(0)]
        public int RangeMin { get; set; }

        /// <summary>
        /// when the selectionMode property is set to CalendarSelectionMode.Range, this property suggests the 
        /// maximum range to select.
        /// </summary>
        [Json(1)]
        [DefaultValue(0)]
        public int RangeMax { get; set; }

        /// <summary>
        /// Gets or sets a value indicating the date at the end of the date range.
        /// </summary>
        [Json(1)]
        public DateTime RangeEnd { get; set; }

        /// <summary>
        /// Gets or sets the name of the custom client function used to change behavior on rangeEnd date change action.
        /// </summary>
        public string OnClientRangeEndChanged { get; set; }

        /// <summary>
        /// Gets or sets a value that specifies how many individual months are displayed simultaneously.
        /// </summary>
        [DefaultValue(1)]
        public int MonthCount { get; set; }

        /// <summary>
        /// Gets or sets a the number of extra weeks shown before the first day of the month.
        /// The weeks before the month would contain continuous weeks with the same week numbers as week number of the week that contains first day of the month.
        /// </summary>
        [DefaultValue(0)]
        public int WeeksBefore { get; set; }

        /// <summary>
        /// Gets or sets a the number of extra weeks shown after the last day of the month.
        /// The weeks after the month would contain continuous weeks with the same week numbers as week number of the week that contains last day of the month.
        /// </summary>
        /// <remarks>
        /// If the number of weeks before the first day of the month will mean that the calendar needs to display less weeks than is specified by MonthCount*GetWeeksPerMonth, 
        /// then the calendar will still assume that it needs to fit in MonthCount*GetWeeksPerMonth, so more weeks may appear after the last day of the month
        /// </remarks>
        [DefaultValue(0)]
        public int WeeksAfter { get; set; }

        /// <summary>
        /// Gets or sets a value indicating if the month picker window could appear when a month name is clicked?
        /// </summary>
        [DefaultValue(ShowMonthPicker.FirstMonth)]
        public ShowMonthPicker ShowMonthPicker { get; set; }

        /// <summary>
        /// Gets or sets the name of the custom client function used to change behavior on range change action.
        /// </summary>
        public string OnClientRangeChanged { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to handle the mouse wheel over the control.
        /// Users can then change the menu selection by pressing the mouse wheel up or down.
        /// </summary>
        [DefaultValue(true)]
        public bool HandleWheel { get; set; }
    }
}
