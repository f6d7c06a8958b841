/*
 * Takes a charset declared inside the document and reports the character encoding in use.
 */
namespace nu.validator.htmlparser.common
{
  internal interface EncodingDeclarationHandler
  {
    void internalEncodingDeclaration(string charset);
    string getCharacterEncoding();
  }
}
