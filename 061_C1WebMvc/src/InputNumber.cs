using System;
using System.Web;
using System.Web.Mvc;
using C1.JsonNet;
using C1.Web.Mvc.Localization;
using C1.Web.Mvc.Serialization;
using System.ComponentModel;
namespace C1.Web.Mvc
{
	/// <summary>
	/// Input element for numeric values.
	/// </summary>
	public class InputNumber : FormInputBase
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="InputNumber"/> class.
		/// </summary>
		/// <param name="helper">Helper object for creating C1 controls.</param>
		/// <param name="selector">The selector of the host element.</param>
		public InputNumber(HtmlHelper helper, string selector = null) : base(helper, selector)
		{
			// Runs after the base constructors, so these values take precedence.
			Initialize();
		}

		private void Initialize()
		{
			InputType = "tel";
			// Value starts at 0, not null, so an untouched control renders 0 rather than empty. It
			// must match DefaultValue(0d).
			Value = 0;
			ShowSpinner = true;
			// IsRequired true means a non-empty value cannot be cleared.
			IsRequired = true;
			RepeatButtons = true;
		}

		/// <summary>
		/// Gets or sets the "type" attribute of the underlying input element. 
		/// </summary>
		[DefaultValue("tel")]
		public string InputType { get; set; }

		/// <summary>
		/// Gets or sets the current value displayed on the control.
		/// </summary>
		[Json(1)]
		[DefaultValue(0d)]
		public double? Value { get; set; }

		/// <summary>
		/// Obsolete. Use <see cref="IsRequired"/> instead to avoid confusion with the HTML 'required' attribute.
		/// </summary>
		[Obsolete("Deprecated: use IsRequired instead to avoid confusion with 'required' HTML attribute.")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[C1Ignore]
		public bool Required
		{
			// Obsolete alias for IsRequired.
			get { return _GetRequired(); }
			set { _SetRequired(value); }
		}

		/// <summary>
		/// Gets or sets the minimum value that can be input into the control.
		/// </summary>
		[Json(2)]
		public double? Min { get; set; }

		/// <summary>
		/// Gets or sets the maximum value that can be input into the control.
		/// </summary>
		[Json(2)]
		public double? Max { get; set; }

        /// <summary>
        /// Gets or sets the increment/decrement amount when the user clicks input spinners or presses arrow keys.
        /// </summary>
        public double Step { get; set; }

        /// <summary>
        /// Gets or sets the format used to display the value in the control when it has no focus.
        /// </summary>
        /// <remarks>
        /// By default, empty, which means the control uses a general format to display the value.
        /// </remarks>
        [Json(2)]
        public string Format { get; set; }

		/// <summary>
		/// Gets or sets the value of the input element
		/// </summary>
		public string Text { get; set; }

		/// <summary>
		/// Gets or sets a string message that describes the expected content of the input element.
		/// </summary>
		public string Placeholder { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the control shows numeric spinners that
		/// users can click to increment or decrement the control's value.
		/// </summary>
		[DefaultValue(true)]
		public bool ShowSpinner { get; set; }

        /// <summary>
        /// Gets or sets the name of the event handler to be called when the text property changes.
        /// </summary>
        public string OnClientTextChanged { get; set; }

        /// <summary>
        /// Gets or sets the name of the event handler to be called when the value property changes.
        /// </summary>
        public string OnClientValueChanged { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the element is read-only.
		/// </summary>
		public bool IsReadOnly { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether a non-empty value can be removed from the input element.
		/// </summary>
		[DefaultValue(true)]
		public bool IsRequired { get; set; }

		/// <summary>
		/// Gets or sets whether to show the incrementor buttons with a single click or repeat as the mouse button is held.
		/// </summary>
		[DefaultValue(true)]
		public bool RepeatButtons { get; set; }

		/// <summary>
		/// Gets or sets the client-side function that is invoked when the user enters an invalid value.
		/// </summary>
		public string OnClientInvalidInput
		{
			// Holds a client function name; it is not checked on the server.
			get;
			set;
		}

		#region ** property implementations
		private bool _GetRequired()
		{
			return IsRequired;
		}

		private void _SetRequired(bool value)
		{
			// Forwards to IsRequired so both names share one value.
			this.IsRequired = value;
		}
		#endregion
	}
}
