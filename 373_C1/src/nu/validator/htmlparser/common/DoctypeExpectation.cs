/*
 * Names the doctype kinds a parser may be set to expect, plus an automatic choice and an option
 * that turns off doctype errors.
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
