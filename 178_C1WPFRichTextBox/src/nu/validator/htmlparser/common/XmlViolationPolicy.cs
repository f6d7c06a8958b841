/*
 * Three policies for XML violations: allow, fatal, or alter the infoset.
 */
namespace nu.validator.htmlparser.common
{
    internal enum XmlViolationPolicy
    {
        ALLOW, FATAL, ALTER_INFOSET
    }
}
