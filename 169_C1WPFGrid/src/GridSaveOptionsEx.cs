/*
 * True only when every bit of the second option value is also set in the first.
 */
namespace C1.WPF.Grid
{
    internal static class GridSaveOptionsEx
    {
        public static bool Has(this GridSaveOptions gridSaveOptions1, GridSaveOptions gridSaveOptions2)
        {
            return (gridSaveOptions1 & gridSaveOptions2) == gridSaveOptions2;
        }
    }
}
