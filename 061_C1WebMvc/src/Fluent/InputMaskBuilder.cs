using System;
using System.Web.Mvc;
using C1.Web.Mvc.Serialization;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Defines a <see cref="InputMask"/> control using a fluent interface.
    /// </summary>
    public class InputMaskBuilder : FormInputBaseBuilder<InputMask, InputMaskBuilder>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InputMaskBuilder"/> class.
        /// </summary>
        /// <param name="component">The component to be extended.</param>
        public InputMaskBuilder(InputMask component) : base(component)
        {
        }

        /// <summary>
        /// <para>Sets the <see cref="InputMask.Value"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para> A string that specifies the unformatted value that is displayed in this control.</para>
        /// </param>
        /// <returns>Current builder.</returns>
        public InputMaskBuilder Value(string value) {
            // Value, RawValue and Mask are stored independently; this builder neither applies the
            // mask to Value nor derives RawValue from it.
            Object.Value = value;
            return this;
        }

        /// <summary>
        /// <para>Sets the <see cref="InputMask.Mask"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para>A value that specifies the regular masked expression to use in this control.</para>
        /// </param>
        public InputMaskBuilder Mask(string value) {
            // The mask is not checked against Value here, so a value that does not fit the mask is
            // still stored.
            Object.Mask = value;
            return this;
        }

        /// <summary>
        /// <para>Sets the <see cref="InputMask.PromptChar"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para>An optional character that specifies the character to display in place of the characters to be typed.</para>
        /// </param>
        public InputMaskBuilder PromptChar(char value) {
            // PromptChar is a char, so it can never be null; whatever character is passed is
            // stored.
            Object.PromptChar = value;
            return this;
        }

        /// <summary>
        /// <para>Sets the <see cref="InputMask.Placeholder"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para>A value that specifies the placeholder attribute of the control.</para>
        /// </param>
        public InputMaskBuilder Placeholder(string value) {
            Object.Placeholder = value;
            return this;
        }

        /// <summary>
        /// <para>Sets the <see cref="InputMask.OnClientValueChanged"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para> A value that specifies the name of a JavaScript function that the control calls when the value changes.</para>
        /// </param>
        public InputMaskBuilder OnClientValueChanged(string value) {
            Object.OnClientValueChanged = value;
            return this;
        }

        /// <summary>
        /// <para>Sets the <see cref="InputMask.RawValue"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para>The property value.</para>
        /// </param>
        public InputMaskBuilder RawValue(string value) {
            // Stored separately from Value; nothing here decides which of the two takes effect
            // when both are set.
            Object.RawValue = value;
            return this;
        }

        /// <summary>
        /// <para>Sets the <see cref="InputMask.IsRequired"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para>The property value.</para>
        /// </param>
        public InputMaskBuilder IsRequired(bool value) {
            // This builder has no Required setter; IsRequired is declared directly here rather
            // than inherited.
            Object.IsRequired = value;
            return this;
        }

        /// <summary>
        /// <para>Sets the <see cref="InputMask.IsReadOnly"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para>The property value.</para>
        /// </param>
        public InputMaskBuilder IsReadOnly(bool value) {
            Object.IsReadOnly = value;
            return this;
        }

        /// <summary>
        /// <para>Sets the <see cref="InputMask.InputType"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para>The property value.</para>
        /// </param>
        public InputMaskBuilder InputType(string value) {
            // InputType is a free string; no check against HTML input type names happens here.
            Object.InputType = value;
            return this;
        }

        /// <summary>
        /// <para>Sets the <see cref="InputMask.OnClientInvalidInput"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para> A value that specifies the name of a JavaScript function that the control calls when an invalid character
        ///   is entered in the editable part of the control.</para>
        /// </param>
        public InputMaskBuilder OnClientInvalidInput(string value) {
            Object.OnClientInvalidInput = value;
            return this;
        }
    }
}
