/*
 * Gives the public and system ids and the line and column of a position.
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
