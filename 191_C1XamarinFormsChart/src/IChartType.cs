/*
 * Declares several chart extension points. These are a custom render engine that attaches to and
 * detaches from a chart, and a component that accepts such an engine and renders it at a given
 * size. There is also a palette that maps an index to a color and derives a border color, an
 * internal check for whether a point is a data label, and the waterfall series contract with
 * totals, connector lines and its own legend entries.
 */
using System.Collections.Generic;
using System.ComponentModel;
using C1.Xamarin.Forms.Core;

namespace C1.Xamarin.Forms.Chart
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface ICustomRenderEngine : IRenderEngine
    {
        void Attach(IChart chart);

        void Detach();
    }

    interface IDataLabelProvider
    {
        bool IsDataLabel(ChartDataPoint pt);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IPalette
    {
        object GetColor(int i);

        object GenerateBorderColor(object color);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface ISupportCustomRenderEngine
    {
        void Attach(ICustomRenderEngine engine);

        /// <summary>
        /// Width and height are int here, whereas IChartBase.OnRendering takes them as double.
        /// </summary>
        void Render(IRenderEngine engine, int w, int h);

        void Detach();
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IWaterfall : IStyleProvider, IChartSeries
    {
        bool ConnectorLines { get; set; }

        object IntermediateTotalLabels { get; set; }

        IList<int> IntermediateTotalPositions { get; set; }

        bool RelativeData { get; set; }

        bool ShowIntermediateTotal { get; set; }

        bool ShowTotal { get; set; }

        double? Start { get; set; }

        string StartLabel { get; set; }

        string TotalLabel { get; set; }

        double[] GetYValues();

        bool IsIntermediateTotal(int index);

        void UpdateXItems(List<object> items);

        int GetLegendItemsCount();

        string GetLegendItemName(int index);

        _Style GetLegendStyles(int index);
    }
}
