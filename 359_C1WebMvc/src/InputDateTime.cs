using System;
using C1.JsonNet;
using C1.Web.Mvc.Serialization;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace C1.Web.Mvc
{
    /// <summary>
    /// ASP.NET MVC control that allows the user to enter times and dates using a
    /// drop-down calendar and time picker list.
    /// (The date and time may be edited as text or selected from the picker elements.)
    /// </summary>
    public class InputDateTime : InputDateBase
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="InputDateTime" /> class.
        /// </summary>
        /// <param name="helper">HtmlHelper object used to get MVC context</param>
        /// <param name="selector">
        /// jQuery selector string, DOM element, or jQuery object to be used as the host element.
        /// </param>
        public InputDateTime(IHtmlHelper helper, string selector = null) : base(helper, selector)
        {
            // Runs after the base defaults, so Value is already today at midnight.
            Initialize();
        }

        private void Initialize()
        {
            // Must match DefaultValue("t") and DefaultValue(15) on the properties. For example, a
            // step of 15 gives four entries per hour.
            TimeFormat = "t";
            TimeStep = 15;
        }

        #endregion Constructor

        /// <summary>
        /// Gets or sets the format that is displayed in the time list.
        /// </summary>
        [System.ComponentModel.DefaultValue("t")]
        public string TimeFormat { get; set; }

        /// <summary>
        /// Gets or sets the maximum time that can be selected.
        /// </summary>
        [JsonConverter(typeof(TimeConverter))]
        public DateTime TimeMax { get; set; }

        /// <summary>
        /// Gets or sets the minimum time that can be selected.
        /// </summary>
        [JsonConverter(typeof(TimeConverter))]
        public DateTime TimeMin { get; set; }

        /// <summary>
        /// Gets or sets the time step used to create array of time entries.
        /// </summary>
        [System.ComponentModel.DefaultValue(15)]
        public int TimeStep { get; set; }
    }
}
