/*
 * Receives parse problems at three severities, each carried as a ParseException.
 */
namespace nu.validator.htmlparser.impl
{
  internal interface ErrorHandler
  {
    void warning(ParseException exception);
    void error(ParseException exception);
    void fatalError(ParseException exception);
  }
}
