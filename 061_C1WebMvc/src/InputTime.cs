using System;
using System.ComponentModel;
using System.Web;
using System.Web.Mvc;
using C1.JsonNet;
using C1.Web.Mvc.Localization;
using C1.Web.Mvc.Serialization;
namespace C1.Web.Mvc
{
	/// <summary>
	/// Represents an input element for time values.
	/// </summary>
	public class InputTime<T> : ComboBoxBase<T>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="InputTime{T}"/> class.
		/// </summary>
		/// <param name="helper">Helper object for creating C1 controls.</param>
		/// <param name="selector">The selector of the host element.</param>
		public InputTime(HtmlHelper helper, string selector = null)
			: base(helper, selector)
        {
            // Runs after ComboBoxBase has set its defaults, so these take precedence.
            Initialize();
        }

		private void CustomInitialize()
		{
			// These go through the overrides below, which store them in the base properties.
			AutoExpandSelection = true;
			// Today at 00:00 local server time.
			Value = DateTime.Today;
			IsEditable = true;
		}
		private void Initialize()
		{
			// Format "t" and Step 15 must match their DefaultValue attributes.
			Format = "t";
			Step = 15;
			InputType = "tel";
            // Called last, so its Value and flag settings come after the other defaults.
            CustomInitialize();
        }

		/// <summary>
		/// Gets or sets the selected time.
		/// </summary>
		[Json(false, 1, "value")]
		[JsonConverter(typeof(DateTimeConverter))]
		public DateTime? Value { get; set; }

		/// <summary>
		/// Gets or sets the earliest time that can be input or selected.
		/// </summary>
		[Json(2)]
		[JsonConverter(typeof(TimeConverter))]
		public DateTime Min { get; set; }

		/// <summary>
		/// Gets or sets the latest time that can be input or selected.
		/// </summary>
		[Json(2)]
		[JsonConverter(typeof(TimeConverter))]
		public DateTime Max { get; set; }

        /// <summary>
        /// Gets or sets the format used to display the text in the input element. 
        /// </summary>
        /// <remarks>
        /// By default, "t" format is used.
        /// </remarks>
        [DefaultValue("t")]
        public string Format { get; set; }

        /// <summary>
        /// Gets or sets the increment used to calculate the values to include in the timepicker, in minutes.
        /// </summary>
        [Json(1)]
        [DefaultValue(15)]
        public int Step { get; set; }

		/// <summary>
		/// Gets or sets the name of the event handler to be called when the value property changes.
		/// </summary>
		[Json("valueChanged")]
		public string OnClientValueChanged { get; set; }

        /// <summary>
        /// Gets or sets the input mask to use while the input element has focus. 
        /// </summary>
        public string Mask { get; set; }

		/// <summary>
		/// Gets or sets the "type" attribute of the underlying input element. 
		/// </summary>
		/// <remarks>
		/// By default, the type is set to "tel" to minimize screen scrolling on touch devices
		/// when the input element has focus. 
		/// </remarks>
		[DefaultValue("tel")]
		public string InputType { get; set; }


		/// <summary>
		/// Gets or sets the client-side function that is invoked when the user enters an invalid value.
		/// </summary>
		public string OnClientInvalidInput
		{
			// Holds a client function name; it is not checked on the server.
			get;
			set;
		}


		/// <summary>
		/// Gets or sets the name of the 'input'.
		/// </summary>
		[Ignore]
		public string Name
		{
			get
			{
				// Stored only in HtmlAttributes under "wj-name".
				return HtmlAttributes["wj-name"];
			}
			set
			{
				// Assigning null stores a null entry under "wj-name" rather than removing the key.
				HtmlAttributes["wj-name"] = value;
			}
		}

        /// <summary>
        /// Gets or sets whether the current value of the combo should be automatically
        /// selected when user clicks the content.
        /// </summary>
        [DefaultValue(true)]
        public override bool AutoExpandSelection
        {
            // Overridden only to declare DefaultValue(true); storage remains in the base class.
            get { return base.AutoExpandSelection; }
            set { base.AutoExpandSelection = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the input is editable.
        /// </summary>
        [DefaultValue(true)]
        public override bool IsEditable
        {
            // Overridden only to declare DefaultValue(true); storage remains in the base class.
            get { return base.IsEditable; }
            set { base.IsEditable = value; }
        }
    }
}
