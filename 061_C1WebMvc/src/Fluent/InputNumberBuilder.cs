using System;
using System.Web.Mvc;
using C1.Web.Mvc.Serialization;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Defines a <see cref="InputNumber"/> control using a fluent interface.
    /// </summary>
    public class InputNumberBuilder : FormInputBaseBuilder<InputNumber, InputNumberBuilder>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InputNumberBuilder"/> class.
        /// </summary>
        /// <param name="component">The component to be extended.</param>
        public InputNumberBuilder(InputNumber component) : base(component)
        {
        }

        /// <summary>
        /// <para>Sets the <see cref="InputNumber.InputType"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para>Input type to use </para>
        /// </param>
        /// <returns>Current builder.</returns>
        public InputNumberBuilder InputType(string value) {
            // Name is inherited from FormInputBaseBuilder; every other setter is declared here and
            // returns InputNumberBuilder.
            Object.InputType = value;
            return this;
        }

        /// <summary>
        /// <para>Sets the <see cref="InputNumber.Value"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para>A numerical value that is bind to the input control.</para>
        /// </param>
        public InputNumberBuilder Value(double? value) {
            // Value, Min and Max are nullable, so null can be passed to each; Step is not
            // nullable.
            Object.Value = value;
            return this;
        }

        /// <summary>
        /// <para>Sets the <see cref="InputNumber.Required"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para>The property value.</para>
        /// </param>
        [Obsolete("Deprecated: use IsRequired instead to avoid confusion with 'required' HTML attribute.", false)]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public InputNumberBuilder Required(bool value) {
            // Obsolete with false only warns, and EditorBrowsable Never hides the member from
            // IntelliSense. It writes Required, not IsRequired, so the two properties can differ.
            Object.Required = value;
            return this;
        }

        /// <summary>
        /// <para>Sets the <see cref="InputNumber.Min"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para>A value specifying the minimum value allowed.</para>
        /// </param>
        public InputNumberBuilder Min(double? value) {
            // Min is not compared with Max or Value here. For example, Min(10) followed by Max(5)
            // stores both values as given.
            Object.Min = value;
            return this;
        }

        /// <summary>
        /// <para>Sets the <see cref="InputNumber.Max"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para>A value specifying the maximum value allowed.</para>
        /// </param>
        public InputNumberBuilder Max(double? value) {
            Object.Max = value;
            return this;
        }

        /// <summary>
        /// <para>Sets the <see cref="InputNumber.Step"/> property.</para>
        /// <param name="value">
        /// <para> A value specifying the increment value when pressing the spinner up/down arrow buttons.</para>
        /// </param>
        /// </summary>
        public InputNumberBuilder Step(double value) {
            // Step is stored as given, including zero or negative values.
            Object.Step = value;
            return this;
        }

        /// <summary>
        /// <para>Sets the <see cref="InputNumber.Format"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para> A value that specifies the format of the text in the input box.</para>
        /// </param>
        public InputNumberBuilder Format(string value) {
            // Format is not checked against Value or Text here.
            Object.Format = value;
            return this;
        }

        /// <summary>
        /// <para>Sets the <see cref="InputNumber.Text"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para> A value that specifies the text to display in the input box.</para>
        /// </param>
        public InputNumberBuilder Text(string value) {
            // Text and Value are stored separately; setting Text does not parse it into Value.
            Object.Text = value;
            return this;
        }

        /// <summary>
        /// <para>Sets the <see cref="InputNumber.Placeholder"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para> A value that specifies the placeholder attribute of the control.</para>
        /// </param>
        public InputNumberBuilder Placeholder(string value) {
            Object.Placeholder = value;
            return this;
        }

        /// <summary>
        /// <para>Sets the <see cref="InputNumber.ShowSpinner"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para> true to show the spinner buttons on the right side of this control; otherwise, false.</para>
        /// </param>
        public InputNumberBuilder ShowSpinner(bool value) {
            Object.ShowSpinner = value;
            return this;
        }

        /// <summary>
        /// <para>Sets the <see cref="InputNumber.OnClientTextChanged"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para> A value that specifies the name of a JavaScript function that the control calls when text changed.</para>
        /// </param>
        public InputNumberBuilder OnClientTextChanged(string value) {
            // OnClientTextChanged and OnClientValueChanged are separate handler names; setting one
            // leaves the other unchanged.
            Object.OnClientTextChanged = value;
            return this;
        }

        /// <summary>
        /// <para>Sets the <see cref="InputNumber.OnClientValueChanged"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para> A value that specifies the name of a JavaScript function that the control calls when value changed.</para>
        /// </param>
        public InputNumberBuilder OnClientValueChanged(string value) {
            Object.OnClientValueChanged = value;
            return this;
        }

        /// <summary>
        /// <para>Sets the <see cref="InputNumber.IsReadOnly"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para>The property value.</para>
        /// </param>
        public InputNumberBuilder IsReadOnly(bool value) {
            Object.IsReadOnly = value;
            return this;
        }

        /// <summary>
        /// <para>Sets the <see cref="InputNumber.IsRequired"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para>The property value.</para>
        /// </param>
        public InputNumberBuilder IsRequired(bool value) {
            // Independent of the obsolete Required setter above; each writes its own property.
            Object.IsRequired = value;
            return this;
        }

        /// <summary>
        /// <para>Sets the <see cref="InputNumber.RepeatButtons"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para>The property value.</para>
        /// </param>
        public InputNumberBuilder RepeatButtons(bool value) {
            Object.RepeatButtons = value;
            return this;
        }

        /// <summary>
        /// <para>Sets the <see cref="InputNumber.OnClientInvalidInput"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para> A value that specifies the name of a JavaScript function that the control calls when an invalid character
        ///   is entered.</para>
        /// </param>
        public InputNumberBuilder OnClientInvalidInput(string value) {
            Object.OnClientInvalidInput = value;
            return this;
        }
    }
}
