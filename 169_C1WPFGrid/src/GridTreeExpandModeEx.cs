/*
 * Exact-equality tests for two GridTreeExpandMode values; any other mode makes both return false.
 */
namespace C1.WPF.Grid
{
    internal static class GridTreeExpandModeEx
    {
        public static bool IsOnDemand(this GridTreeExpandMode treeExpandMode)
        {
            return treeExpandMode == GridTreeExpandMode.OnDemand;
        }

        public static bool IsExpanded(this GridTreeExpandMode treeExpandMode)
        {
            return treeExpandMode == GridTreeExpandMode.Expanded;
        }
    }
}
