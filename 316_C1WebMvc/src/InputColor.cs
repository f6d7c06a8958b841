using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using C1.Web.Mvc.Serialization;
using C1.JsonNet;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Represents the GaldaZoColor control, built on the HTML5 <c>&lt;input type="text" class="colorpicker"&gt;</c>.
    /// </summary>
    public class InputColor : DropDown, ISupportUpdater
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InputColor"/> class.
        /// </summary>
        public InputColor()
        {
            Initialize();
        }

        private void Initialize()
        {
            // IsRequired is overridden and set to true, which matches its DefaultValue attribute.
            // Value starts as null, meaning no color is chosen.
            IsRequired = true;
            ShowAlphaChannel = true;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the value of the control can be set to null.
        /// </summary>
        /// <remarks>
        /// This property has been obsoleted, and replaced by the <see cref="DropDown.IsRequired"/> property, 
        /// which better achieves its purpose.  IsRequired more accurately reflects the intent of the property, 
        /// and avoids confusion with the replaced property and the HTML5 <c>required</c> property, both of which 
        /// affect form validation.
        /// </remarks>
        [C1Ignore]
        [Obsolete("Deprecated: use IsRequired instead to avoid confusion with 'required' HTML attribute.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool Required
        {
            get 
            { 
                // The obsolete Required property is only an alias for IsRequired, and both read
                // and write the same value.
                return _GetRequired(); 
            }
            set 
            { 
                _SetRequired(value); 
            }
        }

        /// <summary>
        /// Gets or sets value indicating whether the input control value can be empty.
        /// </summary>
        /// <remarks>This overridden property sets the default value to true as the default
        /// input.value for HTML5 is 'required' and thus validationMessage is generated if the input value is empty.
        /// Otherwise validation is not required.</remarks>
        [DefaultValue(true)]
        public override bool IsRequired { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the <see cref="InputColor"/> allows alpha channel
        /// editing in the color pickers.
        /// </summary>
        [DefaultValue(true)]
        public bool ShowAlphaChannel { get; set; }

        /// <summary>
        /// Gets or sets a value indicating the javascript function name that is called 
        /// when the value of the control changes.
        /// </summary>
        [C1Ignore]
        [Json("valueChanged")]
        public string OnClientValueChanged { get; set; }

        /// <summary>
        /// Gets or sets a value indicating the javascript function name that is called 
        /// when the input contains an invalid value.
        /// </summary>
        [C1Ignore]
        public string OnClientInvalidInput { get; set; }

        /// <summary>
        /// Gets or sets a value indicating selected value in the dropdown list and text in the input element.
        /// </summary>
        public new Color? Value { get; set; }

        /// <summary>
        /// Gets or sets an array containing custom color definitions to add to the color picker.
        /// </summary>
        public List<Color> Palette { get; set; }

        #region private function
        private bool _GetRequired()
        {
            return this.IsRequired;
        }

        private void _SetRequired(bool value)
        {
            this.IsRequired = value;
        }
        #endregion

        /// <summary>
        /// Resets the value.
        /// </summary>
        /// <remarks>
        /// Derived classes may override this method to execute server-side actions needed when the value changes via AJAX.
        /// </remarks>
        public override void ResetValue()
        {
            // The base reset runs first, then Value is cleared to null. Because IsRequired
            // defaults to true, an empty value can fail validation.
            base.ResetValue();
            this.Value = null;
        }

        /// <summary>
        /// Gets or sets the parsed setting of the control.
        /// </summary>
        [C1Ignore]
        [Browsable(false)]
        public MVCControl ParsedSetting { get; set; }
    }
}
