using C1.Web.Mvc.Localization;
using Microsoft.AspNetCore.Razor.TagHelpers;

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// Declares the <see cref="InputMask"/> TagHelper.
    /// </summary>
    [HtmlTargetElement("galdazo-mask")]
    public partial class InputMaskTagHelper : FormInputBaseTagHelper<InputMask>
    {
        /// <summary>
        /// <para>Gets or sets the masked edit control value.</para>
        /// </summary>
        /// <remarks>
        /// <para>Note that the value includes all mask literals, prompt characters and
        /// typed characters.</para>
        /// </remarks>
        public string Value
        {
            // Value includes the mask literals and prompt characters; RawValue below holds only
            // what was typed.
            get { return TObject.Value; }
            set { TObject.Value = value; }
        }

        /// <summary>
        /// <para>Gets or sets the input mask.</para>
        /// </summary>
        public string Mask
        {
            get { return TObject.Mask; }
            set { TObject.Mask = value; }
        }

        /// <summary>
        /// <para>Gets or sets the character to show in the positions available for user input.</para>
        /// </summary>
        public char PromptChar
        {
            // PromptChar is a single char, so the attribute must be exactly one character long.
            get { return TObject.PromptChar; }
            set { TObject.PromptChar = value; }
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
        /// <para>Gets or sets the name of the event that occurs when <see cref="Value"/> is changed.</para>
        /// </summary>
        public string ValueChanged
        {
            get { return TObject.OnClientValueChanged; }
            set { TObject.OnClientValueChanged = value; }
        }

        /// <summary>
        /// <para>Gets or sets the unmasked data entered by the user in the edit field.</para>
        /// </summary>
        public string RawValue
        {
            // Bound models are written to RawValue in ProcessAttributes, not to Value, so they
            // must hold only the unmasked characters.
            get { return TObject.RawValue; }
            set { TObject.RawValue = value; }
        }

        /// <summary>
        /// <para>Gets or sets a value indicating whether value of this control is required.</para>
        /// </summary>
        public bool IsRequired
        {
            get { return TObject.IsRequired; }
            set { TObject.IsRequired = value; }
        }

        /// <summary>
        /// <para>Gets or sets a value indicating whether this control is read-only.</para>
        /// </summary>
        public bool IsReadOnly
        {
            get { return TObject.IsReadOnly; }
            set { TObject.IsReadOnly = value; }
        }

        /// <summary>
        /// <para>Gets or sets the type of the input element.</para>
        /// </summary>
        public string InputType
        {
            get { return TObject.InputType; }
            set { TObject.InputType = value; }
        }

        /// <summary>
        /// <para>Gets or sets the name of the event that occurs when <see cref="Value"/> is
        /// invalid.</para>
        /// </summary>
        public string InvalidInput
        {
            get { return TObject.OnClientInvalidInput; }
            set { TObject.OnClientInvalidInput = value; }
        }

        /// <summary>
        /// <para>Gets or sets a value indicating whether pressing a character key will replace the character
        /// at the current caret position or insert character.</para>
        /// </summary>
        public bool OverwriteMode
        {
            get { return TObject.OverwriteMode; }
            set { TObject.OverwriteMode = value; }
        }

        /// <inheritdoc />
        protected override void ProcessAttributes(Microsoft.AspNetCore.Razor.TagHelpers.TagHelperContext context, object parent)
        {
            // The base call runs first, so a bound model overrides a RawValue attribute set in
            // markup.
            base.ProcessAttributes(context, parent);

            if (For == null) return;
            // A null model clears RawValue; any other model is sent as its ToString text and the
            // mask is applied on top of it.
            TObject.RawValue = For.Model == null ? null : For.Model.ToString();
        }
    }
}
