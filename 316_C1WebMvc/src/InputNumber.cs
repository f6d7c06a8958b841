using System;
using System.ComponentModel;
using C1.Web.Mvc.Serialization;
using JsonNet = C1.JsonNet;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Settings model for a numeric input. The constructor's defaults match the DefaultValue
    /// attributes on the properties, so a value left at its default is recognised as unchanged.
    /// </summary>
    public class InputNumber : FormInputBase, ISupportUpdater
    {
        /// <summary>
        /// Creates new instance of <see cref="InputNumber" /> class
        /// </summary>
        public InputNumber()
        {
            // Runs after the base constructor, so these defaults override anything FormInputBase
            // set.
            Initialize();
        }
        void Initialize()
        {
            // Keeps "tel" in step with the DefaultValue("tel") on InputType.
            this.InputType = "tel";
            // Starts at 0 rather than null so the value equals DefaultValue(0d) on a fresh
            // instance.
            this.Value = 0;
            this.ShowSpinner = true;
            // Required is on by default. The obsolete Required property reads and writes this same
            // flag.
            this.IsRequired = true;
            this.RepeatButtons = true;
        }

        /// <summary>
        /// Gets or sets expected input type.
        /// </summary>
        [C1Ignore, DefaultValue("tel")]
        public string InputType { get; set; }

        /// <summary>
        /// Gets or sets the value of the input.
        /// </summary>
        [JsonNet.Json(1), DefaultValue(0d)]
        public double? Value { get; set; }

        /// <summary>
        /// Gets or sets the value that indicates whether the user must select an item in the control.
        /// </summary>
        [Obsolete("Deprecated: use IsRequired instead to avoid confusion with 'required' HTML attribute."), C1Ignore, EditorBrowsable(EditorBrowsableState.Never)]
        public bool Required
        {
            // Forwards to IsRequired, so Required and IsRequired can never disagree.
            get { return this._GetRequired(); }
            set { this._SetRequired(value); }
        }

        /// <summary>
        /// Gets or sets the minimum value acceptable in the control.
        /// </summary>
        [JsonNet.Json(2)]
        public double? Min { get; set; }

        /// <summary>
        /// Gets or sets the maximum value acceptable in the control.
        /// </summary>
        [JsonNet.Json(2)]
        public double? Max { get; set; }

        /// <summary>
        /// Gets or sets the amount to increment or decrement when spin buttons are pressed.
        /// </summary>
        public double Step { get; set; }

        /// <summary>
        /// Gets or sets the format string used to represent the value of the control.
        /// </summary>
        [JsonNet.Json(2)]
        public string Format { get; set; }

        /// <summary>
        /// Gets or sets the text shown in the control.
        /// </summary>
        [C1Ignore]
        public string Text { get; set; }

        /// <summary>
        /// Gets or sets text that serves as a hint in an empty control.
        /// </summary>
        public string Placeholder { get; set; }

        /// <summary>
        /// Determines whether to show spin buttons in the control.
        /// </summary>
        [DefaultValue(true)]
        public bool ShowSpinner { get; set; }

        /// <summary>
        /// Gets or sets the name of the function to execute when the 'textChanged' event occurs. (C# code equivalent: 'TextChanged'.)
        /// </summary>
        [C1Ignore]
        public string OnClientTextChanged { get; set; }

        /// <summary>
        /// Gets or sets the name of the function to execute when the 'valueChanged' event occurs. (C# code equivalent: 'ValueChanged'.)
        /// </summary>
        [C1Ignore]
        public string OnClientValueChanged { get; set; }

        /// <summary>
        /// Gets or sets whether the input is read-only. (HTML attribute: <c>readonly</c>.)
        /// </summary>
        [C1Ignore]
        public bool IsReadOnly { get; set; }

        /// <summary>
        /// Gets or sets the value that indicates whether the user must select an item in the control.
        /// </summary>
        [DefaultValue(true)]
        public bool IsRequired { get; set; }

        /// <summary>
        /// Determines whether the spin buttons act as repeat buttons.
        /// </summary>
        [DefaultValue(true)]
        public bool RepeatButtons { get; set; }

        /// <summary>
        /// Gets or sets the name of the function to execute when the 'invalidInput' event occurs. (C# code equivalent: 'InvalidInput'.)
        /// </summary>
        [C1Ignore]
        public string OnClientInvalidInput { get; set; }

        /// <summary>
        /// Backing accessor for the obsolete Required property. It only reads IsRequired.
        /// </summary>
        private bool _GetRequired()
        {
            return IsRequired;
        }

        /// <summary>
        /// Writes straight through to IsRequired, so setting Required also changes the serialized
        /// IsRequired value.
        /// </summary>
        private void _SetRequired(bool value)
        {
            IsRequired = value;
        }

        /// <summary>
        /// Resets your settings, returning the value to its default.
        /// </summary>
        public override void ResetValue()
        {
            // The base reset runs first, then Value is put back to 0 instead of null, matching the
            // constructor default.
            base.ResetValue();
            this.Value = 0;
        }

        /// <summary>
        /// Parsed component control which is familiar with <see cref="C1.Web.Mvc.Master"/>
        /// </summary>
        [C1Ignore]
        [Browsable(false)]
        public MVCControl ParsedSetting { get; set; }
    }
}
