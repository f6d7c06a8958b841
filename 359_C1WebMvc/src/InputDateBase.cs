using C1.Web.Mvc.Serialization;
using System;
using System.ComponentModel;
using C1.JsonNet;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Common base functionality for DateTime-type input controls.
    /// Note: not intended to be used standalone.
    /// </summary>
    public abstract class InputDateBase : DropDown
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="InputDateBase" /> class.
        /// </summary>
        /// <param name="helper">HtmlHelper object used to get MVC context</param>
        /// <param name="selector">
        /// jQuery selector string, DOM element, or jQuery object to be used as the host element.
        /// </param>
        protected InputDateBase(IHtmlHelper helper, string selector = null) : base(helper, selector)
        {
            Initialize();
        }

        private void Initialize()
        {
            // These values must match the DefaultValue attributes on each property.
            Format = "d";
            // This assigns InputDateBase's own InputType, which hides the DropDown property of the
            // same name. The DropDown one stays null.
            InputType = "tel";
            // Resolves to the override in this class, which is declared with a default of true.
            IsRequired = true;
            // Virtual property. InputDateRange's constructor runs later and replaces this with
            // Range.
            SelectionMode = DateSelectionMode.Day;
            RepeatButtons = true;
            ShowYearPicker = true;
            WeeksBefore = 0;
            WeeksAfter = 0;
            // InputDateRange later overrides this with 2.
            MonthCount = 1;
            AlwaysShowCalendar = false;
            CloseOnSelection = true;
            ShowMonthPicker = ShowMonthPicker.FirstMonth;
            HandleWheel = true;

            // Runs last so Value starts as today's date, with midnight as the time.
            CustomInitialize();
        }

        #endregion Constructor

        /// <summary>
        /// Gets or sets the currently selected date.
        /// </summary>
        [Json(false, 1, "value")]
        [JsonConverter(typeof(DateTimeConverter))]
        public DateTime? Value { get; set; }

        /// <summary>
        /// Obsolete alias that always reads and writes IsRequired.
        /// </summary>
        [C1Ignore, EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Deprecated: use IsRequired instead to avoid confusion with 'required' HTML attribute.")]
        public bool Required
        {
            get { return _GetRequired(); }
            set { _SetRequired(value); }
        }

        /// <summary>
        /// Gets or sets the minimum date that can be selected.
        /// </summary>
        [Json(2)]
        [JsonConverter(typeof(DateTimeConverter))]
        public DateTime Min { get; set; }

        /// <summary>
        /// Gets or sets the maximum date that can be selected.
        /// </summary>
        [Json(2)]
        [JsonConverter(typeof(DateTimeConverter))]
        public DateTime Max { get; set; }

        /// <summary>
        /// Gets or sets the format used to display the date.
        /// </summary>
        [DefaultValue("d")]
        public string Format { get; set; }

        /// <summary>
        /// Gets or sets the insertion mask to use for user input.
        /// </summary>
        public string Mask { get; set; }

        /// <summary>
        /// Client-side calls after the value property is changed.
        /// </summary>
        public string OnClientValueChanged { get; set; }

        /// <summary>
        /// Client-side validation function used to determine which dates can be selected.
        /// </summary>
        [JsonConverter(typeof(JsonNet.Converters.FunctionConverter))]
        public string ItemValidator { get; set; }

        /// <summary>
        /// Gets or sets the 'type' attribute added to the HTML input element used to edit the value.
        /// </summary>
        [DefaultValue("tel")]
        public string InputType { get; set; }

        /// <summary>
        /// Client-side formatter.
        /// Provide your own function to specify how to format the items in the calendar.
        /// </summary>
        [JsonConverter(typeof(JsonNet.Converters.FunctionConverter))]
        public string ItemFormatter { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether a value is required.
        /// </summary>
        [DefaultValue(true)]
        public override bool IsRequired { get; set; }

        /// <summary>
        /// Gets or sets the selection mode determining what the user can select (day, month, year, etc).
        /// </summary>
        [Json(2)]
        [DefaultValue(DateSelectionMode.Day)]
        public virtual DateSelectionMode SelectionMode { get; set; }

        /// <summary>
        /// Gets or sets the predefined date ranges the user can pick from.
        /// </summary>
        [JsonConverter(typeof(JsonNet.Converters.FunctionConverter))]
        public string PredefinedRanges { get; set; }

        /// <summary>
        /// A function called when the user enters an invalid value.
        /// </summary>
        public string OnClientInvalidInput { get; set; }

        /// <summary>
        /// Gets or sets a value determining whether the control's buttons act as repeat buttons.
        /// </summary>
        [DefaultValue(true)]
        public bool RepeatButtons { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the control displays a year picker.
        /// </summary>
        [DefaultValue(true)]
        public bool ShowYearPicker { get; set; }

        /// <summary>
        /// Gets or sets the end of the date range currently selected in the control.
        /// </summary>
        [JsonConverter(typeof(DateTimeConverter))]
        public DateTime? RangeEnd { get; set; }

        /// <summary>
        /// Gets or sets the minimum length of the date range that can be selected.
        /// </summary>
        [Json(1)]
        public int RangeMin { get; set; }

        /// <summary>
        /// Gets or sets the maximum length of the date range that can be selected.
        /// </summary>
        [Json(1)]
        public int RangeMax { get; set; }

        /// <summary>
        /// A function called when the end of the selected range is changed.
        /// </summary>
        [Json(1)]
        public string OnClientRangeEndChanged { get; set; }

        /// <summary>
        /// Gets or sets the number of extra weeks to show before the current month's first day
        /// (default is 0).
        /// </summary>
        [DefaultValue(0)]
        public int WeeksBefore { get; set; }

        /// <summary>
        /// Gets or sets the number of extra weeks to show after the current month's last day.
        /// </summary>
        [DefaultValue(0)]
        public int WeeksAfter { get; set; }

        /// <summary>
        /// Gets or sets the number of months to show in the control's dropdown calendar.
        /// </summary>
        [DefaultValue(1)]
        public virtual int MonthCount { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the drop-down calendar should always be shown.
        /// </summary>
        [DefaultValue(false)]
        public bool AlwaysShowCalendar { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the drop-down will be hidden after the value
        /// has been selected from the calendar.
        /// </summary>
        [DefaultValue(true)]
        public bool CloseOnSelection { get; set; }

        /// <summary>
        /// Gets or sets a value that indicates when the month picker should be shown.
        /// </summary>
        [DefaultValue(ShowMonthPicker.FirstMonth)]
        public ShowMonthPicker ShowMonthPicker { get; set; }

        /// <summary>
        /// A function called when the range is changed.
        /// </summary>
        public string OnClientRangeChanged { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to allow the user of a mouse with a wheel to change the date.
        /// </summary>

        [DefaultValue(true)]
        public bool HandleWheel { get; set; }

        /// <summary>
        /// DateTime.Today is taken at construction time, so the value depends on the server's local
        /// clock and time zone.
        /// </summary>
        private void CustomInitialize()
        {
            Value = DateTime.Today;
        }

        private bool _GetRequired()
        {
            return IsRequired;
        }

        private void _SetRequired(bool value)
        {
            IsRequired = value;
        }
    }
}
