/*
 * Declares what a pie chart adds to the shared contract: values, names and legend labels as
 * arrays, items by index, start angle, inner radius, an offset for all slices and a separate
 * position and offset for the selected one, direction, and its data label.
 */
using System.ComponentModel;
namespace C1.UWP.Chart
{
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public partial interface IPieChart:IChartBase,IStyleProvider,IPalette,IBrushConverter{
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
