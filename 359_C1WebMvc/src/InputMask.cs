using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.Rendering;
using System.ComponentModel;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Represents an input control that supports mask-based editing.
    /// <para>
    /// Use the <see cref="InputMask.Mask"/> property to specify how to parse and render the input value.
    /// </para>
    /// </summary>
    public class InputMask : FormInputBase
    {
        /// <summary>
        /// Gets or sets the selected value.
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        /// Gets or sets the current mask to be used.
        /// </summary>
        public string Mask { get; set; }

        /// <summary>
        /// Gets or sets the character used to mark empty positions.
        /// </summary>
        [DefaultValue('_')]
        public char PromptChar { get; set; }

        /// <summary>
        /// Gets or sets a prompt to be shown (as placeholder attribute) when the control is empty.
        /// </summary>
        public string Placeholder { get; set; }

        /// <summary>
        /// Gets or sets the function to be called when the <see cref="Value"/> property has changed.
        /// </summary>
        public string OnClientValueChanged { get; set; }

        /// <summary>
        /// Gets the raw value.
        /// </summary>
        public string RawValue { get; set; }

        /// <summary>
        /// Gets or sets a value that indicates value of the corresponding element is required or not.
        /// </summary>
        [DefaultValue(true)]
        public bool IsRequired { get; set; }

        /// <summary>
        /// Gets or sets a value that indicates whether the InputMask should be read-only.
        /// </summary>
        public bool IsReadOnly { get; set; }

        /// <summary>
        /// Gets or sets the 'type' attribute added to the HTML input element used to edit the value.
        /// </summary>
        public string InputType { get; set; }

        /// <summary>
        /// Gets or sets the function to invoke when the user enters an invalid value for a field being edited.
        /// </summary>
        public string OnClientInvalidInput { get; set; }

        /// <summary>
        /// Gets or sets a value that indicates whether one character only should be replaced anytime user press a key,
        /// and caret position won't need to be adjusted.
        /// </summary>
        [DefaultValue(false)]
        public bool OverwriteMode { get; set; }

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="InputMask"/> class on the given element.
        /// </summary>
        /// <param name="helper">HtmlHelper object used to get MVC context</param>
        /// <param name="selector">
        /// jQuery selector string, DOM element, or jQuery object to be used as the host element.
        /// </param>
        public InputMask(IHtmlHelper helper, string selector = null) : base(helper, selector)
        {
            // FormInputBase sets nothing, so every default of this control comes from here.
            Initialize();
        }

        private void Initialize()
        {
            // This matches DefaultValue('_'). Without it, PromptChar would be '\0', the char
            // default.
            PromptChar = '_';
            IsRequired = true;
            // Explicit, although false is already the bool default, so that it matches the
            // attribute.
            OverwriteMode = false;
        }
        #endregion
    }
}
