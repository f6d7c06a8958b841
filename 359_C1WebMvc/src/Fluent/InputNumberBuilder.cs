using System;
using System.Dynamic;
using Microsoft.AspNetCore.Mvc;
using System.ComponentModel;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Builder for numeric input; Value, Min and Max are nullable so each can be left unset.
    /// </summary>
    public class InputNumberBuilder : FormInputBaseBuilder<InputNumber, InputNumberBuilder>
    {
        /// <summary>
        /// Creates one <see cref="InputNumberBuilder"/> instance.
        /// </summary>
        /// <param name="component">The control to be configured.</param>
        public InputNumberBuilder(InputNumber component) : base(component)
        {
        }

        /// <summary>
        /// Sets the <see cref="InputNumber.InputType"/> property value.
        /// </summary>
        public InputNumberBuilder InputType(string value)
        {
            Object.InputType = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="InputNumber.Value"/> property value.
        /// </summary>
        /// <param name="value">The nullable <see cref="double"/> value.</param>
        public InputNumberBuilder Value(double? value)
        {
            // Null means no value; it is stored without clamping to Min or Max.
            Object.Value = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="InputNumber.Required"/> property value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Deprecated: use IsRequired instead to avoid confusion with 'required' HTML attribute.")]
        public InputNumberBuilder Required(bool value)
        {
            // Hidden and obsolete; it writes Required, which is separate from IsRequired.
            Object.Required = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="InputNumber.Min"/> property value.
        /// </summary>
        /// <param name="value">The nullable <see cref="double"/> value.</param>
        public InputNumberBuilder Min(double? value)
        {
            // Min and Max are stored independently; an inverted range is not rejected here.
            Object.Min = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="InputNumber.Max"/> property value.
        /// </summary>
        /// <param name="value">The nullable <see cref="double"/> value.</param>
        public InputNumberBuilder Max(double? value)
        {
            Object.Max = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="InputNumber.Step"/> property value.
        /// </summary>
        public InputNumberBuilder Step(double value)
        {
            // Non-nullable double; zero or negative steps are not rejected here.
            Object.Step = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="InputNumber.Format"/> property value.
        /// </summary>
        public InputNumberBuilder Format(string value)
        {
            Object.Format = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="InputNumber.Text"/> property value.
        /// </summary>
        public InputNumberBuilder Text(string value)
        {
            // Text and Value are separate setters; the builder does not keep them in agreement.
            Object.Text = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="InputNumber.Placeholder"/> property value.
        /// </summary>
        public InputNumberBuilder Placeholder(string value)
        {
            Object.Placeholder = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="InputNumber.ShowSpinner"/> property value.
        /// </summary>
        public InputNumberBuilder ShowSpinner(bool value)
        {
            Object.ShowSpinner = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="InputNumber.OnClientTextChanged"/> property value.
        /// </summary>
        public InputNumberBuilder OnClientTextChanged(string value)
        {
            Object.OnClientTextChanged = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="InputNumber.OnClientValueChanged"/> property value.
        /// </summary>
        public InputNumberBuilder OnClientValueChanged(string value)
        {
            Object.OnClientValueChanged = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="InputNumber.IsReadOnly"/> property value.
        /// </summary>
        public InputNumberBuilder IsReadOnly(bool value)
        {
            Object.IsReadOnly = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="InputNumber.IsRequired"/> property value.
        /// </summary>
        public InputNumberBuilder IsRequired(bool value)
        {
            Object.IsRequired = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="InputNumber.RepeatButtons"/> property value.
        /// </summary>
        public InputNumberBuilder RepeatButtons(bool value)
        {
            Object.RepeatButtons = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="InputNumber.OnClientInvalidInput"/> property value.
        /// </summary>
        public InputNumberBuilder OnClientInvalidInput(string value)
        {
            Object.OnClientInvalidInput = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="InputNumber.HandleWheel"/> property value.
        /// </summary>
        public InputNumberBuilder HandleWheel(bool value)
        {
            Object.HandleWheel = value;
            return this;
        }
    }
}
