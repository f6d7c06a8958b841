/*
 * Lists the tick mark styles an axis reports for its major and minor ticks.
 */
using C1.UWP.Chart;
using Windows.UI.Xaml.Controls;
namespace C1.UWP.Chart
{
    public enum ChartTickMarkType
    {
        None,
        Outside,
        Inside,
        Cross
    }
}
