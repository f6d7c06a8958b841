/*
 * Declares a chart series: its type, visibility and name, its axes and owning chart, values and
 * data type per dimension, symbol size and marker with rendering hooks, and data binding settings.
 */
using System.ComponentModel;
namespace C1.UWP.Chart
{
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public partial interface IChartSeries : IStyleProvider
    {
    
        /// <summary>
        /// Nullable, so a series can leave its chart type unset.
        /// </summary>
        ChartType? ChartType { get; set; }
        ChartSeriesVisibilityType Visibility { get; set; }
        string Name { get; set; }
        IChartAxis AxisX { get; }
        IChartAxis AxisY { get; }
        IChart Chart { get; set; }
        /// <summary>
        /// GetValues and GetDataType are indexed by the same dimension number.
        /// </summary>
        double[] GetValues(int dim);
        DataType GetDataType(int dim);
        int SymbolSize { get; set; }
        ChartMarkerType SymbolMarker { get; set; }
        object GetItem(int i);
        bool HasCustomSymbol { get; }
        /// <summary>
        /// OnSymbolRendering returns a bool while OnSymbolRendered returns nothing, so only the
        /// first reports a result to its caller.
        /// </summary>
        bool OnSymbolRendering(RenderSymbolEventArgs e);
        void OnSymbolRendered(RenderSymbolEventArgs e);
        object DataSource { get; set; }
        string Binding { get; set; }
        string BindingX { get; set; }
    }
}
