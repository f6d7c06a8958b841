/*
 * Declares what every chart kind shares: legend, header and footer text, selection index and mode,
 * margins, load and update animations and their mode, and a pair of rendering hooks called with an
 * engine and the target width and height. IChart, IPieChart and IRadarChart all build on it.
 */
using System.ComponentModel;
using C1.UWP;
using C1.UWP.Core;
namespace C1.UWP.Chart
{
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public partial interface IChartBase :IStyleProvider,IPalette,IBrushConverter{
    
        IChartLegend Legend { get; }
        string Header { get; set; }
        string Footer { get; set; }
        int SelectedIndex { get; }
        ChartSelectionModeType SelectionMode { get; }
        void OnRendering(IRenderEngine engine, double w, double h);
        void OnRendered(IRenderEngine engine, double w, double h);
        _Margin GetMargin();
        C1Animation LoadAnimation { get; set; }
        C1Animation UpdateAnimation { get; set; }
        AnimationMode AnimationMode { get; set; }
    
    }
}
