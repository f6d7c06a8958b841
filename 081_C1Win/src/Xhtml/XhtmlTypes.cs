// Written from the callers in 081_C1Win/src/Xhtml (EditorSink, ValidateError, XmlTextReaderExt, XHTMLConverter): the enumerations and delegates of the XHTML layer that stand in no part.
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

	internal delegate void AddValidationEventHandler(ValidateErrorType type, string message, int lineNumber, int linePosition);

	internal delegate void FixupDelegate(XmlDocument xmlDoc);
}
