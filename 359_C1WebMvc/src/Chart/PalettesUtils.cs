/*
 * Passes a palette string sequence straight through: GetReadOnlyValue returns the same reference
 * it receives, null included, without copying or wrapping it.
 */
using C1.Web.Mvc.Chart;

namespace C1.Web.Mvc.Chart
{
    internal static class PalettesUtils
    {
        internal static System.Collections.Generic.IEnumerable<string> GetReadOnlyValue(
            System.Collections.Generic.IEnumerable<string> value)
        {
            return value;
        }
    }
}
