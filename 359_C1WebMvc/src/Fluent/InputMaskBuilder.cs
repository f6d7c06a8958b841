using System;
using System.Dynamic;
using Microsoft.AspNetCore.Mvc;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Builder for masked text input; it derives from FormInputBaseBuilder, not DropDownBuilder, so
    /// it declares its own Placeholder, IsRequired and similar setters.
    /// </summary>
    public class InputMaskBuilder : FormInputBaseBuilder<InputMask, InputMaskBuilder>
    {
        /// <summary>
        /// Creates one <see cref="InputMaskBuilder"/> instance.
        /// </summary>
        /// <param name="component">The control to be configured.</param>
        public InputMaskBuilder(InputMask component) : base(component)
        {
        }

        /// <summary>
        /// Sets the <see cref="InputMask.Value"/> property value.
        /// </summary>
        /// <param name="value">The <see cref="string"/> value.</param>
        public InputMaskBuilder Value(string value)
        {
            // Value and RawValue are separate setters; the builder does not reconcile them, so
            // setting both leaves it to the control which one wins.
            Object.Value = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="InputMask.Mask"/> property value.
        /// </summary>
        public InputMaskBuilder Mask(string value)
        {
            Object.Mask = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="InputMask.PromptChar"/> property value.
        /// </summary>
        public InputMaskBuilder PromptChar(char value)
        {
            // A char, so exactly one prompt character is stored.
            Object.PromptChar = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="InputMask.Placeholder"/> property value.
        /// </summary>
        public InputMaskBuilder Placeholder(string value)
        {
            Object.Placeholder = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="InputMask.OnClientValueChanged"/> property value.
        /// </summary>
        public InputMaskBuilder OnClientValueChanged(string value)
        {
            Object.OnClientValueChanged = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="InputMask.RawValue"/> property value.
        /// </summary>
        public InputMaskBuilder RawValue(string value)
        {
            // Stored as given; applying it against the mask is left to the control.
            Object.RawValue = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="InputMask.IsRequired"/> property value.
        /// </summary>
        public InputMaskBuilder IsRequired(bool value)
        {
            Object.IsRequired = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="InputMask.IsReadOnly"/> property value.
        /// </summary>
        public InputMaskBuilder IsReadOnly(bool value)
        {
            Object.IsReadOnly = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="InputMask.InputType"/> property value.
        /// </summary>
        public InputMaskBuilder InputType(string value)
        {
            Object.InputType = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="InputMask.OnClientInvalidInput"/> property value.
        /// </summary>
        public InputMaskBuilder OnClientInvalidInput(string value)
        {
            Object.OnClientInvalidInput = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="InputMask.OverwriteMode"/> property value.
        /// </summary>
        public InputMaskBuilder OverwriteMode(bool value)
        {
            // Stored without interaction with Mask or PromptChar here.
            Object.OverwriteMode = value;
            return this;
        }
    }
}
