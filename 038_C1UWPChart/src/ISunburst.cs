/*
 * Declares a pie chart that also returns a sunburst item for a given index.
 */
using System.ComponentModel;
namespace C1.UWP.Chart
{
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    partial interface ISunburst:IPieChart,IChartBase,IStyleProvider,IPalette,IBrushConverter{
    SunburstItem GetSunburstItem(int i);
    }
}
