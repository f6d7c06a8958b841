// Written from the callers in 081_C1Win/src/Xhtml (EditorSink, ValidateError, XmlTextReaderExt, XHTMLConverter,
// XHTMLSchema, XmlValidator): the enumerations and delegates of the XHTML layer that stand in no part.
using System.Xml;

namespace C1.Win.Xhtml
{
	/// <summary>
	/// The flavour of XHTML a document is validated against.
	/// </summary>
	public enum XhtmlType
	{
		Strict,
		Transitional,
		Compatible,
		InverseTransitional,
		Xhtml,
		HTML,
		HTML5,
	}

	/// <summary>
	/// The severity of a validation message.
	/// </summary>
	public enum ValidateErrorType
	{
		Warning,
		Error,
		Fatal,
	}

	/// <summary>
	/// What becomes of runs of white space when text is loaded.
	/// </summary>
	public enum ConvertExtraWhitespacesMode
	{
		Allow,
		Remove,
		ToNBSP,
	}

	/// <summary>
	/// The kinds of element a style attribute applies to (XHTMLSchema.StyleAttribute, XmlValidator's style checks).
	/// </summary>
	[System.Flags]
	public enum StyleType
	{
		Character = 0x1,
		Paragraph = 0x2,
		Table = 0x4,
		List = 0x8,
		Inline = 0x10,
		ConvertibleBlock = 0x20,
		Block = Paragraph | Table | List | ConvertibleBlock,
		Any = Character | Paragraph | Table | List,
		All = Any | Inline | ConvertibleBlock,
	}

	internal delegate void AddValidationEventHandler(ValidateErrorType type, string message, int lineNumber, int linePosition);

	internal delegate void FixupDelegate(XmlDocument xmlDoc);
}
