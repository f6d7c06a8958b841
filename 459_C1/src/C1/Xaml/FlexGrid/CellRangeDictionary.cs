namespace C1.Xaml.FlexGrid
{
    /// <summary>
    /// Dictionary of cell elements keyed by cell range.
    /// </summary>
    internal class CellRangeDictionary : System.Collections.Generic.Dictionary<CellRange, Windows.UI.Xaml.FrameworkElement>
    {
    }
}
