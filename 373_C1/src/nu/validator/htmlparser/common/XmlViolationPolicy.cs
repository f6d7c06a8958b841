/*
 * Choices for input that breaks XML rules: allow it, fail, or alter the infoset.
 */
namespace nu.validator.htmlparser.common
{
  internal enum XmlViolationPolicy
  {
    ALLOW,
    FATAL,
    ALTER_INFOSET
  }
}
