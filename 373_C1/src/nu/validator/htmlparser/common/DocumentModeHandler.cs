/*
 * Callback that receives the document mode along with the doctype's public and system identifiers.
 */
namespace nu.validator.htmlparser.common
{
  internal interface DocumentModeHandler
  {
    void documentMode(DocumentMode mode, string publicIdentifier, string systemIdentifier, bool html4SpecificAdditionalErrorChecks);
  }
}
