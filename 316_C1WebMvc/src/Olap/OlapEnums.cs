/*
 * Declares the enumerations for Olap controls: dimension types, legend visibility, pivot chart
 * types, value calculation modes and totals display. Every member has an explicit integer.
 */
namespace C1.Web.Mvc.Olap
{
    public enum DimensionType
    {
        Dimension = 0,
        Measure = 1,
        Kpi = 2,
        NameSet = 3,
        Attribute = 4,
        Folder = 5,
        Hierarchy = 6,
        Date = 7,
        Currency = 8
    }

    public enum LegendVisibility
    {
        Always = 0,
        Never = 1,
        Auto = 2
    }

    public enum PivotChartType
    {
        Column = 0,
        Bar = 1,
        Scatter = 2,
        Line = 3,
        Area = 4,
        Pie = 5
    }

    /// <summary>
    /// NoCalculation, at 0, is what an unset ShowAs field holds.
    /// </summary>
    public enum ShowAs
    {
        NoCalculation = 0,
        DiffRow = 1,
        DiffRowPct = 2,
        DiffCol = 3,
        DiffColPct = 4,
        PctGrand = 5,
        PctRow = 6,
        PctCol = 7,
        RunTot = 8,
        RunTotPct = 9
    }

    public enum ShowTotals
    {
        None = 0,
        GrandTotals = 1,
        Subtotals = 2
    }
}
