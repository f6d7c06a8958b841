using System.Drawing;

namespace C1.Web.Mvc
{
    using System.Collections.Generic;
    using C1.Web.Mvc.Serialization;

    /// <summary>
    /// Extends the <see cref="InputBase" /> control to provide a color picker.
    /// </summary>
    public class ColorPicker : InputBase
    {
        #region ** fields

        #endregion

        #region ** initializer

        /// <summary>
        /// Initializes a new instance of the <see cref="ColorPicker" /> class.
        /// </summary>
        public ColorPicker()
        {
            // Runs before callers configure the picker, so ShowAlphaChannel is true unless it is
            // explicitly turned off.
            this.Initialize();
        }

        #region ** instance initializer

        /// <summary>
        /// Only ShowAlphaChannel has a non-default value here. Value, Palette and ShowColorString
        /// keep their type defaults: an empty Color, null and false.
        /// </summary>
        private void Initialize()
        {
            // Matches the DefaultValue(true) attribute. Changing one without the other makes the
            // serializer misjudge whether the property was changed.
            this.ShowAlphaChannel = true;
        }

        #endregion

        #endregion

        #region ** options

        #region ShowAlphaChannel

        /// <summary>
        /// Gets or sets a value indicating whether to show a transparency (alpha) slider 
        /// for color selection.
        /// </summary>
        [C1Ignore]
        [System.ComponentModel.DefaultValue(true)]
        public bool ShowAlphaChannel { get; set; }

        #endregion

        #region ShowColorString

        /// <summary>
        /// Gets or sets a value indicating whether to display the text of the currently selected color 
        /// in the control.
        /// </summary>
        [C1Ignore]
        public bool ShowColorString { get; set; }

        #endregion

        #region OnClientValueChanged

        /// <summary>
        /// Sets a client-side event handler for value changed event. 
        /// </summary>
        [C1Ignore]
        public string OnClientValueChanged { get; set; }

        #endregion

        #region Value

        /// <summary>
        /// Gets or sets a color value. 
        /// </summary>
        public Color Value { get; set; }

        #endregion

        #region Palette

        /// <summary>
        /// Gets or sets an array of colors that appear in the drop-down list.
        /// </summary>
        public List<Color> Palette { get; set; }

        #endregion

        #endregion

        #region ** methods
        #endregion

        #region ** events
        #endregion
    }
}
