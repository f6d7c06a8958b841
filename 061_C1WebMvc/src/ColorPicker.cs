using System.Web.Mvc;
using System.ComponentModel;
using System.Drawing;
using System.Collections.Generic;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Wijmo ColorPicker control.
    /// </summary>
    public class ColorPicker : InputBase
    {
        /// <summary>
        /// Creates a new instance of the ColorPicker.
        /// </summary>
        /// <param name="helper">The <see cref="HtmlHelper"/> object.</param>
        /// <param name="selector">The html selector.</param>
        public ColorPicker(HtmlHelper helper, string selector = null)
            : base(helper, selector)
        {
            // ShowAlphaChannel is set to true here so that it agrees with its DefaultValue
            // attribute.
            Initialize();
        }

        private void Initialize()
        {
            ShowAlphaChannel = true;
        }

        /// <summary>
        /// Gets or sets a value indicating whether to show the alpha channel.
        /// </summary>
        [DefaultValue(true)]
        public bool ShowAlphaChannel { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to show the color's string value in the
		/// preview box.
        /// </summary>
        public bool ShowColorString { get; set; }

        /// <summary>
        /// This property is obsolete. Use the events on page instead.
        /// Gets or sets a client-side statement to be evaluated when the value has been changed.
        /// </summary>
        public string OnClientValueChanged { get; set; }

        /// <summary>
        /// Gets or sets the selected color.
        /// </summary>
        public Color Value { get; set; }

        /// <summary>
        /// Gets or sets an array of colors used to generate the palette items.
        /// </summary>
        public List<Color> Palette { get; set; }
    }
}
