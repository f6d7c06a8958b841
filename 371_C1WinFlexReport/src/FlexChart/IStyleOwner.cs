// Written from its callers (371's FlexChartFieldBase, Series, Axis, Legend, DataLabel and 456's ChartStyle and
// ChartTitle): what owns a chart style; a style finds its chart field (and the field's font) through it. No Windows
// Forms part holds the report's one (443's C1.Win.BeldaTor.IStyleOwner is the document library's, another type).
namespace C1.Win.FlexReport.FlexChart
{
    /// <summary>
    /// The owner of a <see cref="ChartStyle"/>: gives the chart field the style belongs to.
    /// </summary>
    public interface IStyleOwner
    {
        /// <summary>The chart field that holds the style's owner.</summary>
        FlexChartFieldBase Field { get; }
    }
}
