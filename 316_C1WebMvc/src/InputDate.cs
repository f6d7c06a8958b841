using System.ComponentModel;
using C1.Web.Mvc.Serialization;
using C1.JsonNet;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Represents the GaldaZoDate control, built on the HTML5 <c>&lt;input type=tel&gt;</c>.
    /// </summary>
    public class InputDate:InputDateBase, ISupportUpdater
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InputDate"/> class.
        /// </summary>
        public InputDate()
        {
            Initialize();
        }
        private void Initialize()
        {
            // These values must match the DefaultValue attributes on the properties.
            RepeatButtons = true;
            ShowYearPicker = true;
        }
        /// <summary>
        /// Gets or sets a value indicating whether the spin button repeats when you press
        /// and hold the mouse down.
        /// </summary>
        [C1Ignore]
        [DefaultValue(true)]
        public bool RepeatButtons { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the year picker should be displayed 
        /// in the drop-down.
        /// The year picker is a combo-box that allows the user to select a value for the 
        /// year quickly.
        /// </summary>
        [C1Ignore]
        [DefaultValue(true)]
        public bool ShowYearPicker { get; set; }

        /// <summary>
        /// Gets or sets the parsed setting of the control.
        /// </summary>
        [C1Ignore]
        [Browsable(false)]
        public MVCControl ParsedSetting { get; set; }
    }
}
