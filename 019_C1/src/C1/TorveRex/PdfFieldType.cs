using System.Collections.Generic;
using System.ComponentModel;

namespace C1.TorveRex
{
	/// <summary>
	/// Specifies the type of PDF form fields in an AcroForm.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public enum PdfFieldType
	{
		/// <summary>
		/// Specifies that this is not a PDF Form field.
		/// </summary>
		None,
		/// <summary>
		/// Pushbutton PDF form field.
		/// </summary>
		PushButton,
		/// <summary>
		/// Check box PDF form field.
		/// </summary>
		CheckBox,
		/// <summary>
		/// Radio button PDF form field.
		/// </summary>
		RadioButton,
		/// <summary>
		/// Text PDF form field.
		/// </summary>
		Text,
		/// <summary>
		/// List box PDF form field.
		/// </summary>
		List,
		/// <summary>
		/// Combo box PDF form field.
		/// </summary>
		Combo,
		/// <summary>
		/// Signature PDF form field.
		/// </summary>
		Signature
	}
}
