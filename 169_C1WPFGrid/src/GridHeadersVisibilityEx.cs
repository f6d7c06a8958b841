/*
 * True only when every bit of the second visibility value is also set in the first.
 */
namespace C1.WPF.Grid
{
    internal static class GridHeadersVisibilityEx
    {
        public static bool Has(this GridHeadersVisibility headersVisibility1, GridHeadersVisibility headersVisibility2)
        {
            return (headersVisibility1 & headersVisibility2) == headersVisibility2;
        }
    }
}
