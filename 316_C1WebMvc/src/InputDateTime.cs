using System;
using System.ComponentModel;
using C1.Web.Mvc.Serialization;
using C1.JsonNet;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Represents the GaldaZoDateTime control, built on the HTML5 <c>&lt;input type=tel&gt;</c> and lets users enter date and time. 
    /// If script is not enabled for the browser, this UI reverts to the default date input.
    /// </summary>
    public class InputDateTime : InputDateBase, ISupportUpdater
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Mvc.InputDateTime"/> class.
        /// </summary>
        public InputDateTime()
        {
            Initialize();
        }

        private void Initialize()
        {
            // These values must match the DefaultValue attributes. TimeStep is in minutes, so 15
            // gives 4 entries per hour.
            TimeFormat = "g";
            TimeStep = 15;
        }

        /// <summary>
        /// Gets or sets a format string to be applied to Time section of the input.
        /// </summary>
        /// <remarks>
        /// A <c>TimeFormat</c> value is used to define the way of the Time part of input be displayed.  This member is
        /// similar to the Format property supplied by the base InputDate class in that a format drop-down list
        /// appear as you click to part of the DateTime which include the Time.  This in turn allows you choose the
        /// appropriate format to apply.  For example if the format property is set to
        /// <c>yyyy-MM-dd HH:mm:ss</c> and the TimeFormat is set to "h:mm tt"
        /// then you have the option of replacing the <c>HH:mm:ss</c> section with the <c>h:mm tt</c>.  
        /// The available formats (which you can also configure using the Format property) are the same as the built-in
        /// .Net formats supported by the DateTime.ToString() function. 
        /// see: http://docs.microsoft.com/en-us/dotnet/standard/base-types/custom-date-and-time-format-strings, 
        /// http://docs.microsoft.com/en-us/dotnet/standard/base-types/standard-date-and-time-format-strings#Table2.
        /// </remarks>
        [DefaultValue("g")]
        public string TimeFormat { get; set; }

        /// <summary>
        /// Gets or sets a value indicating the latest time that users can select from the time drop-down list.
        /// </summary>
        /// <remarks>
        /// A <c>TimeMax</c> value is a DateTime object represents the latest time
        /// that user can select from the drop-down list.
        /// If <c>TimeMax</c> is not set, then the InputDateTime control does not limit the
        /// maximum time.
        /// Note: TimeMax must be specifying a time or time span. If the TimeMax value
        /// specifies a date or date range it will be ignore. For example, if limiting the maximum time
        /// user can select from drop-down time list to 10:35:30 AM on a date range from
        /// today to 3 days later. DateTime TimeMax = new DateTime(3000, 1, 1, 10, 35, 30); //set the maximum time to
        /// 10:35:30 AM.//
        /// </remarks>
        public DateTime TimeMax { get; set; }

        /// <summary>
        /// Gets or sets a value indicating the earliest time that users can select from the time drop-down list.
        /// </summary>
        /// <remarks>
        /// A <c>TimeMin</c> value is a DateTime object represents the earliest time
        /// that user can select from the drop-down list.
        /// If <c>TimeMin</c> is not set, then the InputDateTime control does not limit the
        /// minimum time.
        /// Note: TimeMin must be specifying the time or time span. If the TimeMin value
        /// specifies a date or date range it will be ignore. For example, if limiting the minimum time
        /// user can select from drop-down time list to 10:35:30 AM on a date range from
        /// today to 3 days later. DateTime TimeMin = new DateTime(3000, 1, 1, 10, 35, 30); //set the minimum time to
        /// 10:35:30 AM.//
        /// </remarks>
        public DateTime TimeMin { get; set; }

        /// <summary>
        /// Gets or sets a value indicating the time interval in minutes between different
        /// hours shown on the drop-down list.
        /// </summary>
        [DefaultValue(15)]
        public int TimeStep { get; set; }

        #region Objction Model
        #region Public properties 
	    /// <summary>
		/// Gets or sets a value indicating the selected date value in the input and text in the input element.
		/// </summary>
		/// <remarks>
		/// Setting this property changes only the date part of the value and keeps its time part.
		/// </remarks>
		[C1Ignore]
		public DateTime DateValue
        {
            get
            {
                // A null Value is read as the current date and time, and nothing is stored.
                return this.Value == null ? DateTime.Now : Value.Value;
            }
            set 
            {
                // When Value is null the time part comes from midnight today, so setting a date
                // gives 00:00:00 on that date. Milliseconds are always dropped.
                var timeValue = this.Value == null ? DateTime.Now.Date : Value.Value;
                // For example, if Value is 5 March at 14:30:10 and the new date is 1 June, the
                // result is 1 June at 14:30:10.
                this.Value = new DateTime(value.Year, value.Month, value.Day, timeValue.Hour, timeValue.Minute, timeValue.Second);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the selected time value in the input and text in the input element.
        /// </summary>
        /// <remarks>
        /// Setting this property changes only the time part of the value and keeps its date part.
        /// </remarks>
		[C1Ignore]
		public DateTime TimeValue
        {
            get
            {
                return this.Value == null ? DateTime.Now : Value.Value;
            }
            set
            {
                // When Value is null the date comes from today. For example, setting 09:15:00
                // gives today at 09:15:00, and milliseconds are dropped.
                var dateValue = this.Value == null ? DateTime.Now.Date : Value.Value;
                this.Value = new DateTime(dateValue.Year, dateValue.Month, dateValue.Day, value.Hour, value.Minute, value.Second);
            }
        }

        /// <summary>
        /// Gets or sets the parsed setting of the control.
        /// </summary>
        [C1Ignore]
        [Browsable(false)]
        public MVCControl ParsedSetting { get; set; }
        #endregion end of Public properties
        #endregion end of Object Model
    }
}
