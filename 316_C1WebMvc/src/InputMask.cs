using System.ComponentModel;
using C1.Web.Mvc.Serialization;
using C1.JsonNet;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Represents the GaldaZoMask control, built on the HTML and integrates with the input native events.
    /// </summary>
    /// <remarks>
    /// Use input mask to force the user to enter a string that matches the mask. 
    /// The mask determines which characters can be typed at each point in the input. 
    /// </remarks>
    public class InputMask : FormInputBase, ISupportUpdater
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InputMask"/> class.
        /// </summary>
        public InputMask()
        {
            Initialize();
        }

        private void Initialize()
        {
            // These values must match the DefaultValue attributes on PromptChar and IsRequired.
            PromptChar = '_';
            IsRequired = true;
        }

        /// <summary>
        /// Gets or sets a value indicating selected value in input and text in the input element.
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        /// Gets or sets a value indicating mask of the input as a sequence of mask specifications.
        /// </summary>
        public string Mask { get; set; }

        /// <summary>
        /// Gets or sets a value indicating the character used to represent the absence of user input (default is underscore).
        /// </summary>
        [DefaultValue('_')]
        public char PromptChar { get; set; }

        /// <summary>
        /// Gets or sets a value indicating a placeholder string for the input.
        /// </summary>
        /// <remarks>A placeholder typically consists of a short hint (a sample value or a short
        /// description of the expected format) that aids the user with data entry when
        /// the form loads and the input field is empty.</remarks>
        public string Placeholder { get; set; }

        /// <summary>
        /// Gets or sets a value indicating the javascript function name that is called 
        /// when the value of the control changes.
        /// </summary>
        [C1Ignore]
        public string OnClientValueChanged { get; set; }

        /// <summary>
        /// Gets or sets a value indicating the raw value contained in the InputMask control.
        /// </summary>
        public string RawValue { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the input control value can be empty.
        /// </summary>
        /// <remarks>This property defaults to true as the default
        /// input.value for HTML5 is 'required' and thus validationMessage is generated if the input value is empty.
        /// Otherwise validation is not required.</remarks>
        [DefaultValue(true)]
        public bool IsRequired { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the the text is read-only.
        /// </summary>
        [C1Ignore]
        public bool IsReadOnly{ get; set; }

        /// <summary>
        /// Gets or sets a value indicating the input element type to be created.
        /// </summary>
        [C1Ignore]
        public string InputType { get; set; }

        /// <summary>
        /// Gets or sets a value indicating the javascript function name that is called 
        /// when the input contains an invalid value.
        /// </summary>
        [C1Ignore]
        public string OnClientInvalidInput { get; set; }

        /// <summary>
        /// Resets the value.
        /// </summary>
        /// <remarks>
        /// Overrode to support resetting the <see cref="Value"/> property and the <see cref="RawValue"/> property.
        /// </remarks>
        public override void ResetValue()
        {
            base.ResetValue();
            // Value and RawValue are both cleared, so neither one keeps old text after a reset.
            this.Value = null;
            this.RawValue = null;
        }

        /// <summary>
        /// Gets or sets the parsed setting of the control.
        /// </summary>
        [C1Ignore]
        [Browsable(false)]
        public MVCControl ParsedSetting { get; set; }
    }
}
