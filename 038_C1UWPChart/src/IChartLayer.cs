/*
 * Declares a layer that holds a settable reference to its chart.
 */
namespace C1.UWP.Chart
{
    public partial interface IChartLayer
    {
        IChart Chart { get; set; }
    }
}
