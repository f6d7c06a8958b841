using System;
#if ASPNETCORE
#endif
using System.Resources;

namespace C1.Web.Mvc.Olap
{
    /// <summary>
    /// Specifies the type of dimension or measure in PivotGrid.
    /// </summary>
    public enum DimensionType
    {
        /// <summary>
        /// A dimension of a regular type.
        /// </summary>
        Dimension,
        /// <summary>
        /// A measure.
        /// </summary>
        Measure,
        /// <summary>
        /// A key performance indicator.
        /// </summary>
        Kpi,
        /// <summary>
        /// A user-defined named set.
        /// </summary>
        NameSet,
        /// <summary>
        /// An attribute.
        /// </summary>
        Attribute,
        /// <summary>
        /// A client hierarchy folder.
        /// </summary>
        Folder,
        /// <summary>
        /// A client hierarchy.
        /// </summary>
        Hierarchy,
        /// <summary>
        /// A dimension of type date.
        /// </summary>
        Date,
        /// <summary>
        /// A dimension of type currency.
        /// </summary>
        Currency,
    }

    /// <summary>
    /// Specifies the calculation to apply to the pivot engine aggregates.
    /// </summary>
    /// <remarks>
    /// <para>
    /// When the <see cref="ShowAs"/> property is set to PctGrand, PctRow or PctCol,
    /// the control expects each row to have a weighting factor that can be used to
    /// adjust the percentages. By default, the weighting factor is the Count value cell.
    /// You can select a different weighting factor by setting the <see cref="PivotField.WeightField"/>
    /// property.
    /// </para>
    /// </remarks>
    public enum ShowAs
    {
        /// <summary>
        /// No calculation is applied.
        /// </summary>
        NoCalculation,
        /// <summary>
        /// Shows the differences with the previous rows.
        /// </summary>
        DiffRow,
        /// <summary>
        /// Shows the differences rows with the previous as a percentage.
        /// </summary>
        DiffRowPct,
        /// <summary>
        /// Shows the differences with the previous columns.
        /// </summary>
        DiffCol,
        /// <summary>
        /// Shows the differences with the previous columns as a percentage.
        /// </summary>
        DiffColPct,
        /// <summary>
        /// Shows the percentages of the grand totals.
        /// </summary>
        PctGrand,
        /// <summary>
        /// Shows the percentages of the row totals.
        /// </summary>
        PctRow,
        /// <summary>
        /// Shows the percentages of the column totals.
        /// </summary>
        PctCol,
        /// <summary>
        /// Shows the running total in the order in which the values are sorted.
        /// </summary>
        RunTot,
        /// <summary>
        /// Shows the running totals as a percentage.
        /// </summary>
        RunTotPct,
    }

    /// <summary>
    /// Specifies the subtotals and grand totals displaying options.
    /// </summary>
    public enum ShowTotals
    {    	
        /// <summary>
        /// No totals are displayed.
        /// </summary>
    	None = 0x0,
        /// <summary>
        /// Only show the grand totals.
        /// </summary>
        GrandTotals = 0x1,
        /// <summary>
        /// Only show the subtotals.
        /// </summary>
        Subtotals = 0x2,
    }

    /// <summary>
    /// Specifies the visibility of a PivotChart legend.
    /// </summary>
    public enum LegendVisibility
    {
        /// <summary>
        /// Always show the legend.
        /// </summary>
        Always,
        /// <summary>
        /// Never show the legend.
        /// </summary>
        Never,
        /// <summary>
        /// Automatically select whether the legend should be displayed.
        /// </summary>
        Auto,
    }

    /// <summary>
    /// Specifies the type of chart to draw on a <see cref="PivotChart"/>.
    /// </summary>
    public enum PivotChartType
    {
        /// <summary>
        /// A column graph type.
        /// </summary>
        Column,
        /// <summary>
        /// A bar graph type.
        /// </summary>
        Bar,
        /// <summary>
        /// A scatter graph type.
        /// </summary>
        Scatter,
        /// <summary>
        /// A line graph type.
        /// </summary>
        Line,
        /// <summary>
        /// An area graph type.
        /// </summary>
        Area,
        /// <summary>
        /// A pie graph type.
        /// </summary>
        Pie
    }
}
