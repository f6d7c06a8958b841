using C1.JsonNet;
using C1.Web.Mvc.Serialization;
using System;
using System.ComponentModel;
using System.Linq;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Creates a time picker based on the HTML INPUT and input elements. When the user focuses on the element,
    /// a drop-down list is shown, allowing the user to select from pre-defined values.
    /// </summary>
    public class InputTime<T> : ComboBoxBase<T>
    {
        /// <summary>
        /// Gets or sets the currently selected DateTime property.
        /// </summary>
        [Json(false, 1, "value")]
        [JsonConverter(typeof(DateTimeConverter))]
        public DateTime? Value { get; set; }

        /// <summary>
        /// Gets or sets the minimum date that can be selected.
        /// </summary>
        [Json(2)]
        [JsonConverter(typeof(TimeConverter))]
        public DateTime Min { get; set; }

        /// <summary>
        /// Gets or sets the maximum date that can be selected.
        /// </summary>
        [Json(2)]
        [JsonConverter(typeof(TimeConverter))]
        public DateTime Max { get; set; }

        /// <summary>
        /// Gets or sets the date format used to display the values in the list, using the
        /// .NET date and time format specifications.<br />
        /// The default value is "t", corresponding to the short time format.
        /// </summary>
        [DefaultValue("t")]
        public string Format { get; set; }

        /// <summary>
        /// Gets or sets the input mask to be used when editing the text in the control.
        /// </summary>
        public string Mask { get; set; }

        /// <summary>
        /// Gets or sets the function to invoke when the value is changed.
        /// </summary>
        [Json("valueChanged")]
        public string OnClientValueChanged { get; set; }

        /// <summary>
        /// Gets or sets the time step, in minutes, between entries.
        /// </summary>
        [Json(1)]
        [DefaultValue(15)]
        public int Step { get; set; }

        /// <summary>
        /// Gets or sets the 'type' attribute added to the HTML input element used to edit the value.
        /// </summary>
        [DefaultValue("tel")]
        public string InputType { get; set; }

        /// <summary>
        /// A function called when the user enters an invalid value.
        /// </summary>
        public string OnClientInvalidInput { get; set; }

        #region Inherited properties

        /// <summary>
        /// Gets or sets the name of the input.
        /// </summary>
        [Ignore]
        public new string Name
        {
            // Hides the base Name with "new" and stores it only under the "wj-name" HTML
            // attribute.
            get { return HtmlAttributes["wj-name"]; }
            set { HtmlAttributes["wj-name"] = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the DropDownList should expand to show a matching item when a key is pressed.
        /// </summary>
        [DefaultValue(true)]
        public override bool AutoExpandSelection { get => base.AutoExpandSelection; set => base.AutoExpandSelection = value; }

        /// <summary>
        /// Gets or sets a value indicating whether the user is allowed to edit the content of the control (editable combo box).
        /// </summary>
        [DefaultValue(true)]
        public override bool IsEditable { get => base.IsEditable; set => base.IsEditable = value; }

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="InputTime{T}" /> class.
        /// </summary>
        /// <param name="helper">HtmlHelper object used to get MVC context</param>
        /// <param name="selector">
        /// jQuery selector string, DOM element, or jQuery object to be used as the host element.
        /// </param>
        public InputTime(IHtmlHelper helper, string selector = null) : base(helper, selector)
        {
            // Runs after the ComboBoxBase defaults.
            Initialize();
        }

        private void Initialize()
        {
            // Format "t", the short time pattern, is the default here, as documented, since
            // this is a time picker.
            Format = "t";
            // Step is in minutes. 15 gives 96 entries over a full day.
            Step = 15;
            InputType = "tel";

            // Runs last so its assignments win over anything set before.
            CustomInitialize();
        }

        #endregion

        /// <summary>
        /// These values must agree with DefaultValue(true) on the AutoExpandSelection and
        /// IsEditable overrides.
        /// </summary>
        private void CustomInitialize()
        {
            AutoExpandSelection = true;
            // Today's date at midnight, taken from the server's local clock.
            Value = DateTime.Today;
            IsEditable = true;
        }
    }
}
