/*
 * Lists the three HTML document modes: standards, almost standards and quirks.
 */
namespace nu.validator.htmlparser.common
{
  internal enum DocumentMode
  {
    STANDARDS_MODE,
    ALMOST_STANDARDS_MODE,
    QUIRKS_MODE
  }
}
