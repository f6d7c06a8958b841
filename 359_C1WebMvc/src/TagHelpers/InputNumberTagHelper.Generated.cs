using System;
using C1.Web.Mvc.Localization;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using Microsoft.AspNetCore.Razor.TagHelpers;
using System.ComponentModel;

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// Declares the <see cref="InputNumber"/> TagHelper.
    /// </summary>
    [HtmlTargetElement("galdazo-number")]
    public partial class InputNumberTagHelper : FormInputBaseTagHelper<InputNumber>
    {
        /// <inheritdoc cref="GaldaZoNumberBuilder.InputType(string)"/>
        public string InputType
        {
            get { return TObject.InputType; }
            set { TObject.InputType = value; }
        }

        /// <summary>
        /// <para>Gets or sets the current numeric value in the control.</para>
        /// </summary>
        public Double? Value
        {
            get { return TObject.Value; }
            set { TObject.Value = value; }
        }

        /// <summary>
        /// <para>Gets or sets a value indicating whether to allow no values.</para>
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.Obsolete("Deprecated: use IsRequired instead to avoid confusion with 'required' HTML attribute.")]
        public bool Required
        {
            // Obsolete alias for markup that still uses required; new code should set IsRequired.
            get { return TObject.Required; }
            set { TObject.Required = value; }
        }

        /// <summary>
        /// <para>Gets or sets the minimum value of the control.</para>
        /// </summary>
        public Double? Min
        {
            // Min and Max are nullable; null leaves that side of the range open.
            get { return TObject.Min; }
            set { TObject.Min = value; }
        }

        /// <summary>
        /// <para>Gets or sets the maximum value in the control.</para>
        /// </summary>
        public Double? Max
        {
            get { return TObject.Max; }
            set { TObject.Max = value; }
        }

        /// <summary>
        /// <para>Gets or sets the increment or decrement value the control will use to increase or decrease its value.</para>
        /// </summary>
        public Double Step
        {
            get { return TObject.Step; }
            set { TObject.Step = value; }
        }

        /// <summary>
        /// <para>Gets or sets the c1numeric specific format that is used to display the value.</para>
        /// </summary>
        public string Format
        {
            get { return TObject.Format; }
            set { TObject.Format = value; }
        }

        /// <summary>
        /// <para>Gets or sets the value displayed in <see cref="InputNumber"/> control.</para>
        /// </summary>
        public string Text
        {
            get { return TObject.Text; }
            set { TObject.Text = value; }
        }

        /// <summary>
        /// <para>Gets or sets the place holder that shows when the control is empty.</para>
        /// </summary>
        public string Placeholder
        {
            get { return TObject.Placeholder; }
            set { TObject.Placeholder = value; }
        }

        /// <summary>
        /// <para>Gets or sets a value indicating whether buttons to increment/decrement a value are displayed.</para>
        /// </summary>
        public bool ShowSpinner
        {
            get { return TObject.ShowSpinner; }
            set { TObject.ShowSpinner = value; }
        }

        /// <summary>
        /// <para>Gets or sets the name of the event that occurs when <see cref="Text"/> is changed.</para>
        /// </summary>
        public string TextChanged
        {
            get { return TObject.OnClientTextChanged; }
            set { TObject.OnClientTextChanged = value; }
        }

        /// <summary>
        /// <para>Gets or sets the name of the event that occurs when <see cref="Value"/> is changed.</para>
        /// </summary>
        public string ValueChanged
        {
            get { return TObject.OnClientValueChanged; }
            set { TObject.OnClientValueChanged = value; }
        }

        /// <summary>
        /// <para>Gets or sets the a value indicating whether the control is read-only.</para>
        /// </summary>
        public bool IsReadOnly
        {
            get { return TObject.IsReadOnly; }
            set { TObject.IsReadOnly = value; }
        }

        /// <summary>
        /// <para>Gets or sets a value indicating whether this input is required.</para>
        /// </summary>
        public bool IsRequired
        {
            get { return TObject.IsRequired; }
            set { TObject.IsRequired = value; }
        }

        /// <summary>
        /// <para>Gets or sets a value indicating whether spin buttons should be repeated.</para>
        /// </summary>
        public bool RepeatButtons
        {
            get { return TObject.RepeatButtons; }
            set { TObject.RepeatButtons = value; }
        }

        /// <summary>
        /// <para>Gets or sets the name of the event that occurs when user entered an invalid text.</para>
        /// </summary>
        public string InvalidInput
        {
            get { return TObject.OnClientInvalidInput; }
            set { TObject.OnClientInvalidInput = value; }
        }

        /// <summary>
        /// <para>Gets or sets a value indicating whether to enable the control to respond to the mouse wheel.</para>
        /// </summary>
        public bool HandleWheel
        {
            get { return TObject.HandleWheel; }
            set { TObject.HandleWheel = value; }
        }

        /// <inheritdoc />
        protected override void ProcessAttributes(Microsoft.AspNetCore.Razor.TagHelpers.TagHelperContext context, object parent)
        {
            // The base call runs first, so any bound model value overrides the Value attribute.
            base.ProcessAttributes(context, parent);

            if (For == null) return;
            // The model goes through ToString and double.TryParse under the current culture, so
            // 3.5 parses, while null, an empty string or text such as "abc" clears the value.
            if (!double.TryParse(For.Model == null ? string.Empty : For.Model.ToString(), out var number)) {
                // A failed parse clears the value rather than keeping the value from the
                // attribute.
                TObject.Value = null;
                return;
            }

            TObject.Value = number;
        }
    }
}
