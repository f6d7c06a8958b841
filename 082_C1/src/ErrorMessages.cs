/*
 * Holds the message templates that the editor shows to users, most of them composite-format
 * strings meant for String.Format.
 */
using System;

internal class ErrorMessages
{
  /// <summary>
  /// HTML markup, not plain text; {0} receives the collected error text, so it is meant for display
  /// inside a rendered document.
  /// </summary>
  internal static String InvalidXhtmlOnLoadMessage       = "<p><strong>Invalid XHTML found on loading the document, with the following errors:</strong></p><p>{0}</p>";
  /// <summary>
  /// Same layout as the load message, plus an undo hint, for errors found after editing rather than
  /// on load.
  /// </summary>
  internal static String InvalidXhtmlMessage             = "<p><strong>Invalid XHTML found, with the following errors:</strong></p><p>{0}</p><p>You can revert to the previous state by pressing Ctrl-Z (Undo) in Design mode.</p>";
  /// <summary>
  /// Plain text with \n line breaks, suited to a message box rather than HTML.
  /// </summary>
  internal static String LoadValidationMessage           = "Cannot load or validate XML document because of the following errors: \n{0}\n Press OK to fix errors automatically.";
  internal static String FileNotFoundMessage             = "File not found";
  /// <summary>
  /// A label, not a format string, so it has no placeholder.
  /// </summary>
  internal static String SelectionLabel                  = "(Selection in document)";
  /// <summary>
  /// Each of these four takes the offending name as {0}.
  /// </summary>
  internal static String DuplicateBookmarkMessage        = "Bookmark with name '{0}' already exists in the document.";
  internal static String StandardElementMessage          = "Element '{0}' is a standard XHTML element and cannot be added as a custom element.";
  internal static String DuplicateCustomElementMessage   = "Custom element '{0}' already exists, cannot be added more than once.";
  internal static String InvalidCustomElementNameMessage = "Custom element name '{0}' must begin with a letter or underscore, and can contain only letters, digits, and underscores.";
}
