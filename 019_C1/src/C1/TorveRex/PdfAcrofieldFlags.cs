using System;
using System.ComponentModel;

namespace C1.TorveRex
{
	/// <summary>
	/// Specifies flags for PDF AcroForm fileds.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Flags]
	public enum PdfAcrofieldFlags
	{
		/// <summary>
		/// True means that this field is read only. The user cannot change its value.
		/// </summary>
		ReadOnly		= 0x0001,

		/// <summary>
		/// True means that this field must have a value at the time it is exported.
		/// </summary>
		Required		= 0x0002,

		/// <summary>
		/// True means that the field should not be exported. Used only for XFDF.
		/// </summary>
		NoExport		= 0x0004,

		/// <summary>
		/// Form text field that is a multiline text.
		/// </summary>
		Multiline		= 0x1000,

		/// <summary>
		/// Form text field that does not display a password. Only used in PDF, not XFDF.
		/// </summary>
		Password		= 0x2000,

		/// <summary>
		/// Button field that toggles back to off, True means not toggled back off when released. 
		/// </summary>
		NoToggleToOff	= 0x4000,

		/// <summary>
		/// Button field that is radio button when true, otherwise pushbutton.
		/// </summary>
		Radio			= 0x8000,

		/// <summary>
		/// Button field that is pushbutton when true.
		/// </summary>
		PushButton		= 0x00010000,

		/// <summary>
		/// Choice field that is combo when true, otherwise a list box.
		/// </summary>
		Combo			= 0x00020000,

		/// <summary>
		/// Choice field that has an editable text box as well as a list.
		/// </summary>
		Edit			= 0x00040000,

		/// <summary>
		/// Choice field listbox item indicating sorted field values.
		/// </summary>
		Sort			= 0x00080000,

		/// <summary>
		/// Choice field listbox item indicating the file select control (in PDF). 
		/// In PDF, this is not currently used.
		/// The editor should use a proper file open common dialog to get the file path for this field.
		/// </summary>
		FileSelect		= 0x00100000,

		/// <summary>
		/// Choice field in listbox that allows multiple selections.
		/// </summary>
		Multiselect		= 0x00200000,

		/// <summary>
		/// Form text control that should not be spell checked. Only used in XFDF, ignored in PDF.
		/// </summary>
		DoNotSpellCheck	= 0x00400000,

		/// <summary>
		/// Form text control that should not scroll horizontally to accept more text.
		/// </summary>
		DoNotScroll		= 0x00800000,

		/// <summary>
		/// Form text control is a comb field (to position the text evenly into small boxes).
		/// </summary>
		Comb			= 0x01000000,

		/// <summary>
		/// The radio buttons in this field do not have to be in unison, meaning all check the same.
		/// </summary>
		RadioSinUnison	= 0x02000000,

		/// <summary>
		/// Choice Field that sets an option in the parent when reselected.
		/// </summary>
		CommitOnSelChange = 0x04000000,

		/// <summary>
		/// Text Field that uses Rich Text formatting.
		/// </summary>
		RichText		= 0x08000000
	}
}
