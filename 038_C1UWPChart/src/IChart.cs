/*
 * Extends the shared chart contract with what an axis-based chart exposes: chart type and
 * stacking, the X and Y axes and the full axis list, the data label, its series and the selected
 * one, plot area geometry, rotation, X items, named options, and hooks to render data and create
 * series.
 */
using System.Collections.Generic;
using System.ComponentModel;
using C1.UWP.Core;
namespace C1.UWP.Chart
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public partial interface IChart:IChartBase,IStyleProvider,IPalette,IBrushConverter{
    
                ChartType ChartType { get; set; }
        ChartStackingType Stacking { get; set; }
        IChartAxis AxisX { get; }
        IChartAxis AxisY { get; }
        IChartDataLabel DataLabel { get; }
        List<IChartAxis> GetAxes();
        IList<IChartSeries> Series { get; set; }
        IChartSeries SelectedSeries { get; }
        _Rect GetPlotRect();
        _Margin GetPlotMargin();
        bool IsRotated();
        List<object> GetXItems();
        object GetOption(string name);
        void OnRenderingData(IRenderEngine engine);
        IChartSeries CreateSeries();

    }
}
