using System.Collections.Generic;
using System.ComponentModel;
using System.Web;
using C1.JsonNet;
using C1.Web.Mvc.Serialization;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Represents the color picker input control.
    /// </summary>
    public class ColorPicker : InputBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ColorPicker"/> class.
        /// </summary>
        public ColorPicker(IHtmlHelper helper, string selector = null)
            : base(helper, selector)
        {
            // Sets ShowAlphaChannel to true after InputBase runs, matching DefaultValue(true).
            Initialize();
        }

        private void Initialize()
        {
            //Defaults
            ShowAlphaChannel = true;
        }

        /// <summary>
        /// Gets or sets a value indicating whether a color includes an alpha channel.
        /// </summary>
        [DefaultValue(true)]
        public bool ShowAlphaChannel { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to show the value in the input box.
        /// </summary>
        public bool ShowColorString { get; set; }
        /// <summary>
        /// Gets or sets a Javascript function that will be called when a new color is picked.
        /// </summary>
        public string OnClientValueChanged { get; set; }
        /// <summary>
        /// Gets or sets the color value.
        /// </summary>
        public string Value { get; set; }
        /// <summary>
        /// Gets or sets a predefined color set for the control. 
        /// </summary>
        /// <remarks>
        /// A color set is a collection of string values, and each of these values must be a valid CSS color string.
        /// </remarks>
        public List<string> Palette { get; set; }
    }
}
