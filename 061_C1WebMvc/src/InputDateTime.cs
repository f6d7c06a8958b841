using System;
using System.Web;
using System.Web.Mvc;
using C1.JsonNet;
using C1.Web.Mvc.Localization;
using C1.Web.Mvc.Serialization;
using System.ComponentModel;
namespace C1.Web.Mvc
{
	/// <summary>
	/// Represents an input element for dates and times.
	/// </summary>
    public class InputDateTime : InputDateBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InputDateTime"/> class.
        /// </summary>
        /// <param name="helper">Helper object for creating C1 controls.</param>
        /// <param name="selector">The selector of the host element.</param>
        public InputDateTime(HtmlHelper helper, string selector = null) : base(helper, selector)
        {
            // Runs after InputDateBase, so Format stays "d" while TimeFormat becomes "t".
            Initialize();
        }

        private void Initialize()
        {
            TimeFormat = "t";
            // The time list steps every 15 minutes; for example, one hour gives 4 entries.
            TimeStep = 15;
        }
        
        /// <summary>
        /// Gets or sets the format used to display the text in the time input element. 
        /// </summary>
        /// <remarks>
        /// By default, the format is set to "t". 
        /// </remarks>
        [DefaultValue("t")]
        public string TimeFormat { get; set; }

        /// <summary>
        /// Gets or the sets the latest time that can be input or selected, corresponding to <see cref="InputDateBase.Max"/>
        /// </summary>
        [JsonConverter(typeof(TimeConverter))]
        public DateTime TimeMax { get; set; }

        /// <summary>
        /// Gets or the sets the earliest time that can be input or selected, corresponding to <see cref="InputDateBase.Min"/>
        /// </summary>
        [JsonConverter(typeof(TimeConverter))]
        public DateTime TimeMin { get; set; }

        /// <summary>
        /// Gets or the sets the step used to calculate the values to include in the 
        /// timepicker, in minutes.
        /// </summary>
        [DefaultValue(15)]
        public int TimeStep { get; set; }
    }
}
