/*
 * Reports a location in the input as public and system identifiers plus line and column.
 */
namespace nu.validator.htmlparser.impl
{
  internal interface Locator
  {
    string getPublicId();
    string getSystemId();
    int getLineNumber();
    int getColumnNumber();
  }
}
