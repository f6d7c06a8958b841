/*
 * Which doctype the parser expects: HTML, two HTML 4.01 forms, AUTO or NO_DOCTYPE_ERRORS.
 */
namespace nu.validator.htmlparser.common
{
    internal enum DoctypeExpectation
    {
        HTML,
        HTML401_TRANSITIONAL,
        HTML401_STRICT,
        AUTO,
        NO_DOCTYPE_ERRORS
    }
}
