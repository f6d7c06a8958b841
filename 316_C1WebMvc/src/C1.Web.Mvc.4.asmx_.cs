namespace C1.Web.Mvc
{
    using C1.JsonNet;
    using C1.Web.Mvc;
    using C1.Web.Mvc.Serialization;
    /// <summary>
    /// Extends <see cref="InputBase" /> to provide monthly calendar.
    /// </summary>
    public class Calendar : InputBase
    {
        #region ** initialize

        /// <summary>
        /// Sets the same defaults that the DefaultValue attributes below declare. If a value here
        /// and its attribute differ, the serializer treats the wrong value as the default, so the
        /// real default is either left out of the output or written out needlessly.
        /// </summary>
        private void Initialize()
        {
            // These values mirror the DefaultValue attributes one for one, so a property that
            // still holds its default can be left out of the generated settings.
            this.ShowHeader = true;
            this.MonthView = true;
            this.SelectionMode = DateSelectionMode.Day;
            this.FormatDayHeaders = "ddd";
            // The trailing space is part of the default format and matches the DefaultValue
            // attribute exactly. Trimming it in only one of the two places makes every calendar
            // look changed from its default.
            this.FormatDays = "d ";
            this.FormatMonths = "MMM";
            // "yyy" is kept exactly as the DefaultValue attribute declares it. Both must change
            // together or neither.
            this.FormatYear = "yyy";
            this.FormatYearMonth = "y";
            this.RepeatButtons = true;
            this.ShowYearPicker = true;
        }

        #endregion

        #region ** options

        #region Value

        /// <summary>
        /// Gets or sets the value of input.
        /// </summary>
        [C1Ignore]
        [Json(1)]
        public System.DateTime Value { get; set; }

        #endregion

        #region Min

        /// <summary>
        /// Gets or sets a minimum date to choose from.
        /// </summary>
        [C1Ignore]
        [Json(2)]
        public System.DateTime Min { get; set; }

        #endregion

        #region Max

        /// <summary>
        /// Gets or sets a maximum date to choose from.
        /// </summary>
        [C1Ignore]
        [Json(2)]
        public System.DateTime Max { get; set; }

        #endregion

        #region FirstDayOfWeek

        /// <summary>
        /// Gets or sets a value indicating the day of the week to display in the first day
        /// column of the calendar.
        /// </summary>
        [C1Ignore]
        public System.DayOfWeek FirstDayOfWeek { get; set; }

        #endregion

        #region DisplayMonth

        /// <summary>
        /// Gets or sets the month displayed by the calendar.
        /// </summary>
        [C1Ignore]
        public System.DateTime DisplayMonth { get; set; }

        #endregion

        #region ShowHeader

        /// <summary>
        /// Gets or sets a value indicating whether to show a header with navigation buttons.
        /// </summary>
        [C1Ignore]
        [System.ComponentModel.DefaultValue(true)]
        public bool ShowHeader { get; set; }

        #endregion

        #region MonthView

        /// <summary>
        /// Gets or sets a value indicating whether the control displays one month at a time, or
        /// multiple months next to each other.
        /// </summary>
        [C1Ignore]
        [System.ComponentModel.DefaultValue(true)]
        public bool MonthView { get; set; }

        #endregion

        #region ItemFormatter

        /// <summary>
        /// Gets or sets a format function that customizes the calendar's appearance, for example
        /// by adding elements such as bar charts or holiday banners.
        /// </summary>
        [C1Ignore]
        public string ItemFormatter { get; set; }

        #endregion

        #region OnClientValueChanged

        /// <summary>
        /// Sets a client-side value change event handler.
        /// </summary>
        [C1Ignore]
        public string OnClientValueChanged { get; set; }

        #endregion

        #region OnClientDisplayMonthChanged

        /// <summary>
        /// Sets a client-side display month changed event handler.
        /// </summary>
        [C1Ignore]
        public string OnClientDisplayMonthChanged { get; set; }

        #endregion

        #region ItemValidator

        /// <summary>
        /// Gets or sets a function that receives view items before they are added to the calendar,
        /// and returns false to prevent certain items from being added.
        /// </summary>
        [C1Ignore]
        public string ItemValidator { get; set; }

        #endregion

        #region OnClientFormatItem

        /// <summary>
        /// Gets or sets the client-side method used to get or set properties of 
        /// the items created to represent the data in the ItemsSource. 
        /// </summary>
        [C1Ignore]
        public string OnClientFormatItem { get; set; }

        #endregion

        #region IsReadOnly
        
        /// <summary>
        /// Gets or sets a value indicating whether the user can modify the value in the editor.
        /// </summary>
        [C1Ignore]
        public bool IsReadOnly { get; set; }

        #endregion

        #region SelectionMode

        /// <summary>
        /// Gets or sets a value indicating whether to allow Days, Months, or Years
        /// to be selected.
        /// </summary>
        [C1Ignore]
        [System.ComponentModel.DefaultValue(DateSelectionMode.Day)]
        public DateSelectionMode SelectionMode { get; set; }

        #endregion

        #region FormatDayHeaders

        /// <summary>
        /// Gets or sets a value indicating the format used to display day-of-week
        /// column headers.
        /// </summary>
        [C1Ignore]
        [System.ComponentModel.DefaultValue("ddd")]
        public string FormatDayHeaders { get; set; }

        #endregion

        #region FormatDays

        /// <summary>
        /// Gets or sets a value indicating the format used to display dates in
        /// the calendar.
        /// </summary>
        [C1Ignore]
        [System.ComponentModel.DefaultValue("d ")]
        public string FormatDays { get; set; }

        #endregion

        #region FormatMonths

        /// <summary>
        /// Gets or sets a value indicating the format used to display month
        /// headers.
        /// </summary>
        [C1Ignore]
        [System.ComponentModel.DefaultValue("MMM")]
        public string FormatMonths { get; set; }

        #endregion

        #region FormatYear

        /// <summary>
        /// Gets or sets a value indicating the format used to display year
        /// headers.
        /// </summary>
        [C1Ignore]
        [System.ComponentModel.DefaultValue("yyy")]
        public string FormatYear { get; set; }

        #endregion

        #region FormatYearMonth

        /// <summary>
        /// Gets or sets a value indicating the format used to display the year
        /// and month in the header.
        /// </summary>
        [C1Ignore]
        [System.ComponentModel.DefaultValue("y")]
        public string FormatYearMonth { get; set; }

        #endregion

        #region RepeatButtons

        /// <summary>
        /// Gets or sets a value indicating whether the navigation should support repeating
        /// button behavior (increment while pressed).
        /// </summary>
        [C1Ignore]
        [System.ComponentModel.DefaultValue(true)]
        public bool RepeatButtons { get; set; }

        #endregion

        #region ShowYearPicker

        /// <summary>
        /// Gets or sets a value indicating whether to show a drop-down menu item for choosing
        /// years. Works only if IsTransposed property set to false.
        /// </summary>
        [C1Ignore]
        [System.ComponentModel.DefaultValue(true)]
        public bool ShowYearPicker { get; set; }

        #endregion

        #endregion

        #region ** initializer

        /// <summary>
        /// Initializes a new instance of the <see cref="Calendar" /> class.
        /// </summary>
        public Calendar()
        {
            // Runs before any caller can set a property, so values assigned after construction
            // always override these defaults.
            this.Initialize();
        }

        #endregion
    }
}
