/*
 * Holds the user-facing message texts. The {0} in each is filled by string formatting with an
 * error list or a name.
 */
using System.Windows.Forms;


namespace C1.Win.Xhtml
{
    internal class StringResources
    {
        /// <summary>
        /// The error list lands inside an HTML paragraph, so these strings are shown as page markup
        /// rather than plain text.
        /// </summary>
        internal static string sErrorPageOnOpen =
@"<p><strong>Invalid XHTML found on loading the document, with the following errors:</strong></p>" +
@"<p>{0}</p>";

        internal static string sErrorPageOnDesign =
@"<p><strong>Invalid XHTML found, with the following errors:</strong></p>" +
@"<p>{0}</p>" +
@"<p>You can revert to the previous state by pressing Ctrl-Z (Undo) in Design mode.</p>";

        /// <summary>
        /// The \n escapes put the error list on its own lines in a plain-text message.
        /// </summary>
        internal static string sErrorValidatingDocument = "Cannot load or validate XML document because of the following errors: \n{0}\n Press OK to fix errors automatically.";
        internal static string sExceptionFileNotFound = "File not found";        
        internal static string sSelectionInDocument = "(Selection in document)";
        internal static string sBookmarkWithExistingNameValidateError = "Bookmark with name '{0}' already exists in the document.";
        // dlgInsertCustomElement strings
        internal static string sExceptionCustomElementExistsAsStansardElement = @"Element '{0}' is a standard XHTML element and cannot be added as a custom element.";
        internal static string sExceptionCustomElementAlreadyExists = @"Custom element '{0}' already exists, cannot be added more than once.";
        /// <summary>
        /// The {0} here and in the two strings above receives the custom element name the user
        /// entered.
        /// </summary>
        internal static string sExceptionCustomElementBadName = @"Custom element name '{0}' must begin with a letter or underscore, and can contain only letters, digits, and underscores.";
    }
}
