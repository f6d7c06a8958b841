/*
 * Declares the pie chart contract on top of IChartBase. It provides value and name arrays,
 * per-index items and legend labels. It also exposes read-only layout settings for start angle,
 * inner radius, offsets, direction and pie data labels.
 */
namespace C1.Xamarin.Forms.Chart
{
    using System.ComponentModel;

    /// <summary>
    /// Provides the methods and properties required to format <see cref="C1PieChart"/>
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IPieChart : IChartBase
    {
        double[] GetValues();

        string[] GetNames();

        object GetItem(int i);

        string[] GetLegendLabels();

        double StartAngle { get; }

        double InnerRadius { get; }

        ChartPositionType SelectedItemPosition { get; }

        double SelectedItemOffset { get; }

        double Offset { get; }

        bool Reversed { get; }

        IPieDataLabel DataLabel { get; }
    }
}
