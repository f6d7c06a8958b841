/*
 * True only when every bit of the second value is also set in the first.
 */
namespace C1.WPF.Grid
{
    internal static class GridAllowResizingEx
    {
        public static bool Has(this GridAllowResizing allowResizing1, GridAllowResizing allowResizing2)
        {
            return (allowResizing1 & allowResizing2) == allowResizing2;
        }
    }
}
