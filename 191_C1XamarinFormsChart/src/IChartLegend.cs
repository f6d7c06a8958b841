/*
 * Declares the legend contract: the position can be set, while the title and orientation are
 * read-only.
 */
namespace C1.Xamarin.Forms.Chart
{
    using System.ComponentModel;
    using Xamarin.Forms;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IChartLegend : IStyleProvider
    {
        ChartPositionType Position { get; set; }

        string Title { get; }

        Orientation Orientation { get; }
    }
}
