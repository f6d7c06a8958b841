/*
 * Receives a charset declared inside the document and returns the character encoding.
 */
namespace nu.validator.htmlparser.common
{
    internal interface EncodingDeclarationHandler
    {
        void internalEncodingDeclaration(string charset);
        string getCharacterEncoding();
    }
}
