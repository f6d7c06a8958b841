using System;
using System.Web.Mvc;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Extends <see cref="InputDateBase"/> and offers to set its members.
    /// </summary>
    /// <typeparam name="TControl">Type of <see cref="InputDateBase"/>.</typeparam>
    /// <typeparam name="TBuilder">Type of builder.</typeparam>
    public abstract class InputDateBaseBuilder<TControl, TBuilder> : DropDownBuilder<TControl, TBuilder>
        where TControl : InputDateBase
        where TBuilder : InputDateBaseBuilder<TControl, TBuilder>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InputDateBaseBuilder{TControl, TBuilder}"/> class.
        /// </summary>
        /// <param name="component">The component.</param>
        protected InputDateBaseBuilder(TControl component) : base(component)
        {
        }

        /// <summary>
        /// <para>Sets the <see cref="InputDateBase.Value"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para>The initial value expressed as a DateTime object.</para>
        /// </param>
        public TBuilder Value(DateTime? value)
        {
            // Value takes a nullable DateTime, so null can be set. Min and Max below take a plain
            // DateTime and cannot be cleared through this builder.
            Object.Value = value;
            return this as TBuilder;
        }

        /// <summary>
        /// <para>Sets the <see cref="InputDateBase.Required"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para>The property value.</para>
        /// </param>
        [Obsolete("Deprecated: use IsRequired instead to avoid confusion with 'required' HTML attribute.", false)]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public TBuilder Required(bool value)
        {
            // Obsolete with false only warns at compile time, and EditorBrowsable Never hides the
            // member from IntelliSense. The call still writes Object.Required, a property distinct
            // from IsRequired.
            Object.Required = value;
            return this as TBuilder;
        }

        /// <summary>
        /// <para>Sets the <see cref="InputDateBase.Min"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para> A Date object that specifies the minimum date that can be selected.</para>
        /// </param>
        public TBuilder Min(DateTime value)
        {
            // Min is not compared with Max or Value here; an inverted pair is stored as given.
            Object.Min = value;
            return this as TBuilder;
        }

        /// <summary>
        /// <para>Sets the <see cref="InputDateBase.Max"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para> A Date object that specifies the maximum date that can be selected.</para>
        /// </param>
        public TBuilder Max(DateTime value)
        {
            Object.Max = value;
            return this as TBuilder;
        }

        /// <summary>
        /// <para>Sets the <see cref="InputDateBase.Format"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para>Specifies how to display the value in this control.</para>
        /// </param>
        public TBuilder Format(string value)
        {
            // Format and Mask are independent strings; setting one does not adjust the other.
            Object.Format = value;
            return this as TBuilder;
        }

        /// <summary>
        /// <para>Sets the <see cref="InputDateBase.Mask"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para>A value that specifies the regular masked expression to use in this control.</para>
        /// </param>
        public TBuilder Mask(string value)
        {
            Object.Mask = value;
            return this as TBuilder;
        }

        /// <summary>
        /// <para>Sets the <see cref="InputDateBase.OnClientValueChanged"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para> A value that specifies the name of a JavaScript function that the control calls when value changed.</para>
        /// </param>
        public TBuilder OnClientValueChanged(string value)
        {
            Object.OnClientValueChanged = value;
            return this as TBuilder;
        }

        /// <summary>
        /// <para>Sets the <see cref="InputDateBase.ItemValidator"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para> A value that specifies the name of a JavaScript function used to validate date items.</para>
        /// </param>
        public TBuilder ItemValidator(string value)
        {
            // ItemValidator and ItemFormatter hold JavaScript function names as strings; nothing
            // here checks that those functions exist.
            Object.ItemValidator = value;
            return this as TBuilder;
        }

        /// <summary>
        /// <para>Sets the <see cref="InputDateBase.InputType"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para> A value that specifies the input type.</para>
        /// </param>
        public TBuilder InputType(string value)
        {
            Object.InputType = value;
            return this as TBuilder;
        }

        /// <summary>
        /// <para>Sets the <see cref="InputDateBase.ItemFormatter"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para> A value that specifies the name of a JavaScript function that's used to apply custom formatting to the
        ///   items in a InputDate control, overriding the default formatting.</para>
        /// </param>
        public TBuilder ItemFormatter(string value)
        {
            Object.ItemFormatter = value;
            return this as TBuilder;
        }

        /// <summary>
        /// <para>Sets the <see cref="DropDown.IsRequired"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para>The property value.</para>
        /// </param>
        public override TBuilder IsRequired(bool value)
        {
            // Overrides the DropDownBuilder member and writes the property through the typed
            // Object; the cast returns the concrete date builder for chaining.
            Object.IsRequired = value;
            return this as TBuilder;
        }

        /// <summary>
        /// <para>Sets the <see cref="InputDate.SelectionMode"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para> A value of the <see cref="DateSelectionMode">DateSelectionMode </see> enum specifying how the value property is determined.</para>
        /// </param>
        public TBuilder SelectionMode(DateSelectionMode value)
        {
            // Object is typed as InputDateBase, so this setter also applies to
            // InputDateTimeBuilder, not only to InputDate.
            Object.SelectionMode = value;
            return this as TBuilder;
        }

        /// <summary>
        /// <para>Sets the <see cref="InputDate.OnClientInvalidInput"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para> A value that specifies the name of a JavaScript function that the control calls when an invalid character
        ///   is entered in the editable part of the control.</para>
        /// </param>
        public TBuilder OnClientInvalidInput(string value)
        {
            Object.OnClientInvalidInput = value;
            return this as TBuilder;
        }
    }
}
