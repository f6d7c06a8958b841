/*
 * Compile-time switches, sizes and scroll steps for the grid, plus default column width and row
 * height as pixel lengths.
 */
namespace C1.WPF.DataGrid
{
  internal static class Params
  {
    public const double FixedColumnWidth = 60;

    public const bool HideUsingClip = true;

    public const int Rows = 1000000;

    public const int Columns = 10000;

    /// <summary>
    /// Built from FixedColumnWidth, so it starts at 60 pixels; unlike the constants, this static
    /// field can be reassigned.
    /// </summary>
    public static DataGridLength ColumnWidth = new DataGridLength(FixedColumnWidth, DataGridUnitType.Pixel);

    /// <summary>
    /// Default row height of 26 pixels.
    /// </summary>
    public static DataGridLength RowHeight = new DataGridLength(26, DataGridUnitType.Pixel);

    public const double HorizontalSmallChange = 20;

    public const double HorizontalLargeChange = 200;

    /// <summary>
    /// Step sizes for vertical scrolling.
    /// </summary>
    public const double VerticalSmallChange = 1000;

    public const double VerticalLargeChange = 200;

    public const bool UseFixedVerticalScroll = false;

    public const bool UseFixedHorizontalScroll = false;

    public const bool ShowDetails = false;

    public const bool UpdateSelection = true;

    public const bool UpdateMouseOver = true;

    public const bool UpdateValidation = true;

    public const bool UpdateCurrentCell = true;

    public const bool UpdateEditingCell = true;

    public const int FrozenColumnCount = 0;

    public const int FrozenTopRowsCount = 0;

    public const int FrozenBottomRowsCount = 0;
  }
}
