using Microsoft.AspNetCore.Razor.TagHelpers;

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// Provides base TagHelper for <see cref="FlexChartCore{T}"/> control.
    /// </summary>
    /// <typeparam name="T">
    /// Data item type.
    /// </typeparam>
    /// <typeparam name="TControl">
    /// Type of control which uses this TagHelper
    /// </typeparam>
    public abstract class FlexChartCoreTagHelper<T, TControl> :
        FlexChartBaseTagHelper<T, TControl>
        where TControl : FlexChartCore<T>
    {
        #region object model

        /// <summary>
        /// Gets or sets the name of the property that contains independent values for this chart.
        /// </summary>
        /// <remarks>
        /// The default is <b>null</b> which means the unified data source is not used in this case.
        /// The developer could specify <see cref="ItemsSource"/> of FlexChart, <see cref="C1.Web.Mvc.Chart.ChartSeries"/> of each series and <see cref="BindingX"/>.
        /// See <see cref="ItemsSource"/> for unified data sample
        /// </remarks>
        public string BindingX
        {
            // Null means there is no unified X binding, and each series must then supply its own
            // source and binding.
            get { return TObject.BindingX; }
            set { TObject.BindingX = value; }
        }

        /// <summary>
        /// Gets or sets the size of chart series symbol. 
        /// </summary>
        /// <remarks>The property is applied only to chart series that
        /// don't have explicity defined symbol size.</remarks>
        public float SymbolSize
        {
            // Applies only to series that do not set their own symbol size.
            get { return TObject.SymbolSize; }
            set { TObject.SymbolSize = value; }
        }

        /// <summary>
        /// Gets or sets whether the chart should draw lines with gaps across null values in the series.
        /// </summary>
        public bool InterpolateNulls
        {
            // Despite the summary, true joins lines across null values and false leaves gaps.
            get { return TObject.InterpolateNulls; }
            set { TObject.InterpolateNulls = value; }
        }

        /// <summary>
        /// Gets or sets whether clicking legend items should toggle the visibility of their corresponding series.      
        /// </summary>
        public bool LegendToggle
        {
            // When true, a legend click hides or shows the series and raises
            // SeriesVisibilityChanged.
            get { return TObject.LegendToggle; }
            set { TObject.LegendToggle = value; }
        }

        /// <summary>
        /// Gets or sets a client handler that is called when the visibility of a series is changed.
        /// </summary>
        public string SeriesVisibilityChanged
        {
            get { return TObject.OnClientSeriesVisibilityChanged; }
            set { TObject.OnClientSeriesVisibilityChanged = value; }
        }

        /// <summary>
        /// Gets or sets the index of the selected series.
        /// </summary>
        /// <remarks>
        /// If none value assigned, none series selected. While a chart legend is displayed the selected item could be changed by mouse click.
        /// </remarks>
        public int? SelectionIndex
        {
            // Null means no series is selected. Legend clicks can change the selection on the
            // client.
            get { return TObject.SelectionIndex; }
            set { TObject.SelectionIndex = value; }
        }

        /// <summary>
        /// Gets or sets a string that containing properties for the series items separated by comma.
        /// </summary>
        public string Binding
        {
            // Comma-separated property names. Financial series take several values, for example
            // "high,low,open,close".
            get { return TObject.Binding; }
            set { TObject.Binding = value; }
        }

        /// <summary>
        /// Gets or sets type of rendering engine.
        /// </summary>
        /// <remarks>
        /// <para><see cref="C1.Web.Mvc.Chart.RenderEngine"/> determines the library that will be used for rendering:</para>
        /// <list type="bullet">
        /// <item>
        /// <description><see cref="C1.Web.Mvc.Chart.RenderEngine.Svg"/> - defines usage of the core svg-based library of 
        /// Wijmo chart control, which behavior is 
        /// described in Wijmo Documentation.</description>
        /// </item>
        /// <item>
        /// <description><see cref="C1.Web.Mvc.Chart.RenderEngine.Canvas"/> - defines usage of canvas-based 
        /// Wijmo chart control which provides performance improvements for charts with large number of data values (&gt; 1200).</description>
        /// </item>
        /// </list>
        /// </remarks>
        public virtual C1.Web.Mvc.Chart.RenderEngine RenderEngine
        {
            // Canvas is aimed at large data sets of more than about 1200 points, while Svg is the
            // default core renderer.
            get { return TObject.RenderEngine; }
            set { TObject.RenderEngine = value; }
        }

        #endregion object model
    }
}
