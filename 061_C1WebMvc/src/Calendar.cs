using System;
using System.Web.Mvc;
using System.ComponentModel;
using C1.JsonNet;
using C1.JsonNet.Converters;

namespace C1.Web.Mvc
{
    /// <summary>
    /// The <see cref="Calendar"/> control displays a one-month calendar and allows users to select a date.
    /// </summary>
    public class Calendar : InputBase
    {
        /// <summary>
        /// Creates a new instance of the Calendar.
        /// </summary>
        /// <param name="helper">The <see cref="HtmlHelper"/> object.</param>
        /// <param name="selector">The html selector.</param>
        public Calendar(HtmlHelper helper, string selector = null)
            : base(helper, selector)
        {
            // Runs after the InputBase constructor, so these defaults replace anything the base
            // set.
            Initialize();
        }

        private void Initialize()
        {
            // Every value here must equal its DefaultValue attribute below, or defaults would be
            // serialized or wrongly omitted.
            ShowHeader = true;
            MonthView = true;
            SelectionMode = DateSelectionMode.Day;
            FormatDayHeaders = "ddd";
            // The trailing space in "d " is part of the format string and must match the attribute
            // exactly.
            FormatDays = "d ";
            FormatMonths = "MMM";
            // "yyy" and "y" are the stored defaults; the doc examples ("yyyy", "Y") differ from
            // them and are not the defaults.
            FormatYear = "yyy";
            FormatYearMonth = "y";
            RepeatButtons = true;
            ShowYearPicker = true;
        }

        /// <summary>
        /// Gets or sets the value of the <see cref="Calendar"/>.
        /// </summary>
        [Json(1)]
        public DateTime Value { get; set; }

        /// <summary>
        /// Gets or sets the earliest date that the user can select.
        /// </summary>
        [Json(2)]
        public DateTime Min { get; set; }

        /// <summary>
        /// Gets or sets the latest date that the user can select.
        /// </summary>
        [Json(2)]
        public DateTime Max { get; set; }

        /// <summary>
        /// Gets or sets the first day of the week.
        /// </summary>
        public DayOfWeek FirstDayOfWeek { get; set; }

        /// <summary>
        /// Gets or sets the month that is currently visible on the control.
        /// </summary>
        public DateTime DisplayMonth { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the control shows a header above the calendar.
        /// </summary>
        [DefaultValue(true)]
        public bool ShowHeader { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether the control shows a one-month calendar or a one-year
        /// display where each item represents a month.
        /// </summary>
        [DefaultValue(true)]
        public bool MonthView { get; set; }

        /// <summary>
        /// Gets or sets the function used to customize the appearance of items in the calendar.
        /// </summary>
        [JsonConverter(typeof(FunctionConverter))]
        public string ItemFormatter { get; set; }

        /// <summary>
        /// Gets or sets a client-side statement to be evaluated when the value changed has been changed.
        /// </summary>
        public string OnClientValueChanged { get; set; }

        /// <summary>
        /// Gets or sets a client-side statement to be evaluated when the display month changed has been changed.
        /// </summary>
        public string OnClientDisplayMonthChanged { get; set; }

        /// <summary>
        /// Gets or sets the function used to validate individual items.
        /// </summary>
        /// <remarks>
        /// The function takes two parameters: the object representing the item and the date as a string.
        /// It can return either a boolean or a string. A Boolean function is okay if the item does not
        /// have any validation error. The function may also return a string with the reason why that
        /// particular item is invalid (return null if the item is valid).
        /// </remarks>
        [JsonConverter(typeof(FunctionConverter))]
        public string ItemValidator { get; set; }

        /// <summary>
        /// Gets or sets a client-side function that is called when the Calendar is about to format an item to display it to the user.
        /// </summary>
        public string OnClientFormatItem { get; set; }


        /// <summary>
        /// Gets or sets a value indicating whether the calendar is in a read-only state.
        /// </summary>
        public bool IsReadOnly { get; set; }



        /// <summary>
        /// Gets or sets the selection type.
        /// </summary>
        [DefaultValue(DateSelectionMode.Day)]
        public DateSelectionMode SelectionMode { get; set; }


        /// <summary>
        /// Gets or sets format for day headers. (e.g. "ddd")
        /// </summary>
        [DefaultValue("ddd")]
        public string FormatDayHeaders { get; set; }

        /// <summary>
        /// Gets or sets format for days. (e.g. "d ")
        /// </summary>
        [DefaultValue("d ")]
        public string FormatDays { get; set; }

        /// <summary>
        /// Gets or sets format for months. (e.g. "MMMM")
        /// </summary>
        [DefaultValue("MMM")]
        public string FormatMonths { get; set; }

        /// <summary>
        /// Gets or sets format for year. (e.g. "yyyy")
        /// </summary>
        [DefaultValue("yyy")]
        public string FormatYear { get; set; }

        /// <summary>
        /// Gets or sets format for year and month. (e.g. "Y")
        /// </summary>
        [DefaultValue("y")]
        public string FormatYearMonth { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the control repeats the month/year navigation buttons while being pressed.
        /// </summary>
        [DefaultValue(true)]
        public bool RepeatButtons { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether a year picker dropdown is included along with the header.
        /// </summary>
        [DefaultValue(true)]
        public bool ShowYearPicker { get; set; }
    }
}
