/*
 * Standards, almost-standards and quirks document modes, numbered zero to two.
 */
namespace nu.validator.htmlparser.common
{
    internal enum DocumentMode
    {
        STANDARDS_MODE = 0,
        ALMOST_STANDARDS_MODE = 1,
        QUIRKS_MODE = 2
    }
}
