using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.Rendering;
using System;
using System.ComponentModel;
using System.Linq;
using C1.JsonNet;
using C1.Web.Mvc.Serialization;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Represents an input control that allows user to select or enter a numeric value.
    /// </summary>
    public class InputNumber : FormInputBase
    {
        /// <summary>
        /// Gets or sets the 'type' attribute added to the HTML input element used to edit the value.
        /// </summary>
        [DefaultValue("tel")]
        public string InputType { get; set; }

        /// <summary>
        /// Gets or sets the selected value.
        /// </summary>
        [Json(1)]
        [DefaultValue(0d)]
        public double? Value { get; set; }

        /// <summary>
        /// Obsolete alias of IsRequired, with no separate state.
        /// </summary>
        [C1Ignore, EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Deprecated: use IsRequired instead to avoid confusion with 'required' HTML attribute.")]
        public bool Required
        {
            get { return _GetRequired(); }
            set { _SetRequired(value); }
        }

        /// <summary>
        /// Gets or sets the minimum value the user can select or enter.
        /// </summary>
        [Json(2)]
        public double? Min { get; set; }

        /// <summary>
        /// Gets or sets the maximum value the user can select or enter.
        /// </summary>
        [Json(2)]
        public double? Max { get; set; }

        /// <summary>
        /// Gets or sets the increment used to change values.
        /// </summary>
        public double Step { get; set; }

        /// <summary>
        /// Gets or sets the format used to display the value.
        /// </summary>
        [Json(2)]
        public string Format { get; set; }

        /// <summary>
        /// Gets or sets the currently displayed value, which may be
        /// different from the selected value if the control is in edit mode.
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// Gets or sets a hint displayed in the control's input element when it is empty.
        /// </summary>
        public string Placeholder { get; set; }

        /// <summary>
        /// Gets or sets a value determining whether the control should show
        /// spinner buttons.
        /// </summary>
        [DefaultValue(true)]
        public bool ShowSpinner { get; set; }

        /// <summary>
        /// A function called when the host element's text is changed.
        /// </summary>
        public string OnClientTextChanged { get; set; }

        /// <summary>
        /// A function called when the value is changed.
        /// </summary>
        public string OnClientValueChanged { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the control is read-only.
        /// </summary>
        public bool IsReadOnly { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether a value is required.
        /// </summary>
        [DefaultValue(true)]
        public bool IsRequired { get; set; }

        /// <summary>
        /// Gets or sets a value indicating if repeat buttons should be added to the spinner buttons.
        /// If true, pressing and holding the spinner buttons will repeat the calls to increase/decrease values.
        /// </summary>
        [DefaultValue(true)]
        public bool RepeatButtons { get; set; }

        /// <summary>
        /// A function called when the user enters an invalid value.
        /// </summary>
        public string OnClientInvalidInput { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the control responds to the mouse wheel.
        /// </summary>
        [DefaultValue(true)]
        public bool HandleWheel { get; set; }

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="InputNumber" /> class.
        /// </summary>
        /// <param name="helper">HtmlHelper object used to get MVC context</param>
        /// <param name="selector">
        /// jQuery selector string, DOM element, or jQuery object to be used as the host element.
        /// </param>
        public InputNumber(IHtmlHelper helper, string selector = null) : base(helper, selector)
        {
            Initialize();
        }

        private void Initialize()
        {
            // Hides no base property here, because FormInputBase declares no InputType.
            InputType = "tel";
            // Value is nullable, but it starts at 0 rather than null. This matches
            // DefaultValue(0d).
            Value = 0;
            ShowSpinner = true;
            IsRequired = true;
            RepeatButtons = true;
            HandleWheel = true;
        }

        #endregion Constructors

        /// <summary>
        /// Backs the obsolete Required property.
        /// </summary>
        private bool _GetRequired()
        {
            return IsRequired;
        }

        private void _SetRequired(bool value)
        {
            IsRequired = value;
        }
    }
}
