using System.ComponentModel;
using System.Web;
using System.Web.Mvc;
using C1.JsonNet;
using C1.Web.Mvc.Localization;

namespace C1.Web.Mvc
{
	/// <summary>
	/// Represents an input element that formats values according to a mask.
	/// </summary>
	public class InputMask : FormInputBase
	{
		#region ** Ctor
		/// <summary>
		/// Initializes a new instance of the <see cref="InputMask"/> class.
		/// </summary>
		/// <param name="helper">Helper object for creating C1 controls.</param>
		/// <param name="selector">The selector of the host element.</param>
		public InputMask(HtmlHelper helper, string selector = null) : base(helper, selector)
        {
            // Runs after FormInputBase and InputBase have set their defaults.
            Initialize();
        }
        #endregion

		private void Initialize()
		{
			// With '_' as prompt, an empty "(999) 000-0000" mask shows as "(___) ___-____".
			PromptChar = '_';
			// This IsRequired is declared here, not as an override, so it hides any base member of
			// the same name.
			IsRequired = true;
		}

		/// <summary>
		/// Gets or sets the current value displayed on the input element.
		/// </summary>
		/// <remarks>
		/// The value depends on the mask and prompt char property settings. For example,
		/// a phone number masked input set to "(999) 000-0000" with a [_] prompt char
		/// will have a value "(___) ___-____" when empty.
		/// </remarks>
		public string Value { get; set; }

		/// <summary>
		/// Gets or sets the input mask to use while the control has focus.
		/// </summary>
		/// <remarks>
		/// The mask is composed of "<b>literals</b>" and "<b>mask elements</b>".
		///
		/// <b>Literals</b> are displayed in the control as they appear in the
		/// mask and cannot be edited by the user. For example, a masked control
		/// that accepts phone numbers may use parentheses around the first three
		/// digits; a masked input that accepts dates may use dashes (slashes) to
		/// separate the month, day, and year.
		///
		/// <b>Mask elements</b> represent user input and can have the following values:
		/// <list type="bullet"><item>
		/// <description><b>0</b> - Digit, required.</description></item><item>
		/// <description><b>9</b> - Digit or space, optional.</description></item><item>
		/// <description><b>#</b> - Digit, sign, or space, optional.</description></item><item>
		/// <description><b>L</b> - Letter, required.</description></item><item>
		/// <description><b>?</b> - Letter or space, optional.</description></item><item>
		/// <description><b>&amp;</b> - Any character or space, required.</description></item><item>
		/// <description><b>C</b> - Any character or space, optional.</description></item><item>
		/// <description><b>A</b> - Alphanumeric, required.</description></item><item>
		/// <description><b>a</b> - Alphanumeric or space, optional.</description></item></list>
		/// </remarks>
		public string Mask { get; set; }

		/// <summary>
		/// Gets or sets the prompt to display when the input element is empty.
		/// </summary>
		[DefaultValue('_')]
		public char PromptChar { get; set; }

		/// <summary>
		/// Gets or sets a string shown in input element when it is empty.
		/// </summary>
		public string Placeholder { get; set; }

		/// <summary>
		/// Gets or sets the name of the event handler to be called when the value property changes.
		/// </summary>
		public string OnClientValueChanged { get; set; }

		/// <summary>
		/// Gets or sets the current unmasked value displayed on the control.
		/// </summary>
		public string RawValue { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether a non-empty value can be removed from the input element.
		/// </summary>
		[DefaultValue(true)]
		public bool IsRequired { get; set; }

		/// <summary>
		/// Gets or sets a value that indicates whether the control is read-only.
		/// </summary>
		public bool IsReadOnly { get; set; }

		/// <summary>
		/// Gets or sets the "type" attribute of the underlying input element. 
		/// </summary>
		public string InputType { get; set; }

		/// <summary>
		/// Gets or sets the client-side function that is invoked when the user enters an invalid value.
		/// </summary>
		/// <remarks>
		/// For example, if "D" (digits only) is used as a date day mask value; it is invalid to enter letter "A".
		/// </remarks>
		public string OnClientInvalidInput
		{
			// Holds a client function name; it is not checked on the server.
			get;
			set;
		}
	}
}
