/*
 * Declares the axis contract that charts work with. Convert and ConvertBack map values in both
 * directions. Read-only properties describe position, type, ticks, grid, units, labels, range and
 * format.
 */
namespace C1.Xamarin.Forms.Chart
{
    using System;
    using System.ComponentModel;
    using C1.Xamarin.Forms.Core;
    using Xamarin.Forms;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IChartAxis : IStyleProvider
    {
        double Convert(double val);

        double ConvertBack(double val);

        ChartPositionType Position { get; }

        AxisType AxisType { get; }

        double Origin { get; }

        bool Reversed { get; }

        bool Labels { get; }

        bool HasCustomLabel { get; }

        ChartTickMarkType MajorTickMarks { get; }

        bool MajorGrid { get; }

        double MajorUnit { get; }

        ChartTickMarkType MinorTickMarks { get; }

        bool MinorGrid { get; }

        double MinorUnit { get; }

        double LogBase { get; }

        bool AxisLine { get; }

        AxisLabelAlignment LabelAlignment { get; }

        double LabelAngle { get; }

        double Min { get; }

        double Max { get; }

        /// <summary>
        /// These are methods declared beside the Min and Max properties; code reading the range has
        /// to choose which pair it uses.
        /// </summary>
        double GetMin();

        double GetMax();

        string Format { get; }

        string Title { get; }

        ChartOverlappingLabels OverlappingLabels { get; }

        /// <summary>
        /// The axis holds a settable back-reference to its chart, while IChart exposes AxisX and
        /// AxisY, so the two refer to each other.
        /// </summary>
        IChart Chart { get; set; }

        string FormatValue(double value);
    }
}
