namespace C1.Xamarin.Forms.Chart
{
    using System.ComponentModel;
    using Xamarin.Forms;

    /// <summary>
    /// Provides access to series data that can be plotted by <see cref="IChart"></see>.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IChartSeries : IStyleProvider
    {
        /// <summary>
        /// Gets or sets the ChartType for the series which overrides its defined ChartType.
        /// </summary>
        ChartType? ChartType { get; set; }

        /// <summary>
        /// Gets or sets the visibility of the series.
        /// </summary>
        ChartSeriesVisibilityType Visibility { get; set; }

        /// <summary>
        /// Gets or sets the name of the series.
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Gets the x-axis associated with the series.
        /// </summary>
        IChartAxis AxisX { get; }

        /// <summary>
        /// Gets the y-axis associated with the series.
        /// </summary>
        IChartAxis AxisY { get; }

        /// <summary>
        /// Gets or sets the chart to which this series belongs.
        /// </summary>
        IChart Chart { get; set; }

        /// <summary>
        /// GetValues and GetDataType take the same dimension index, so a series answers both for
        /// each dimension it exposes.
        /// </summary>
        double[] GetValues(int dim);

        DataType GetDataType(int dim);

        int SymbolSize { get; set; }

        ChartMarkerType SymbolMarker { get; set; }

        /// <summary>
        /// GetItem returns the item at index i as object, leaving its type to the caller.
        /// </summary>
        object GetItem(int i);

        bool HasCustomSymbol { get; }

        bool HasCustomSymbolRendering { get; }

        /// <summary>
        /// For CustomRendering returns true if the symbol rendering is handled in handler.
        /// For regular rendering returns true if symbol should be rendered.
        /// </summary>
        bool OnSymbolRendering(SymbolEventArgs e);

        void OnSymbolRendered(SymbolEventArgs e);

        /// <summary>
        /// OnSymbolLoading returns a bool like OnSymbolRendering, while OnSymbolUnloaded and
        /// OnSymbolRendered return nothing.
        /// </summary>
        bool OnSymbolLoading(SymbolEventArgs e);

        void OnSymbolUnloaded(SymbolEventArgs e);

        object DataSource { get; set; }

        string Binding { get; set; }

        string BindingX { get; set; }
    }
}
