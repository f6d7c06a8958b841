/*
 * Declares a legend that has a settable position, resolves a position for a given width and
 * height, measures its desired size, renders into a rectangle at a chosen position, and maps a
 * point to an integer through HitTest.
 */
using System.ComponentModel;
using C1.UWP;
using C1.UWP.Core;
namespace C1.UWP.Chart
{
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public partial interface IChartLegend :IStyleProvider{
		ChartPositionType Position { get; set; }
        ChartPositionType GetPosition(double w, double h);
        _Size GetDesiredSize(IRenderEngine engine, double w, double h);
        void Render(IRenderEngine engine, ChartPositionType pos, _Rect rect);
        int HitTest(double x, double y);

        string Title { get; }
        Orientation Orientation { get; }
    }
}
