/*
 * Holds the English message texts the XHTML code uses for load and validation errors and for
 * bookmark and custom-element name checks.
 */
namespace Presentation.Win.Xhtml
{
	/// <summary>
	/// Message texts used by the XHTML support code.
	/// </summary>
	internal class StringResources
	{

		/// <summary>
		/// {0} takes the error text. These two formats are HTML fragments, so the inserted text
		/// becomes part of the markup.
		/// </summary>
		internal static string InvalidXhtmlOnLoadFormat = "<p><strong>Invalid XHTML found on loading the document, with the following errors:</strong></p><p>{0}</p>";
		internal static string InvalidXhtmlRevertFormat = "<p><strong>Invalid XHTML found, with the following errors:</strong></p><p>{0}</p>" +
			"<p>You can revert to the previous state by pressing Ctrl-Z (Undo) in Design mode.</p>";

		/// <summary>
		/// Uses \n for line breaks instead of HTML markup, unlike the two formats above.
		/// </summary>
		internal static string LoadValidationFormat = "Cannot load or validate XML document because of the following errors: \n{0}\n Press OK to fix errors automatically.";
		internal static string FileNotFound = "File not found";
		internal static string SelectionInDocument = "(Selection in document)";
		internal static string BookmarkExistsFormat = "Bookmark with name '{0}' already exists in the document.";
		internal static string StandardElementFormat = "Element '{0}' is a standard XHTML element and cannot be added as a custom element.";
		internal static string CustomElementExistsFormat = "Custom element '{0}' already exists, cannot be added more than once.";
		internal static string InvalidCustomElementNameFormat = "Custom element name '{0}' must begin with a letter or underscore, and can contain only letters, digits, and underscores.";
	}
}
