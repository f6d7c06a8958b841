using C1.JsonNet;
using System.ComponentModel;
using C1.Web.Mvc.Chart;
using C1.Web.Mvc.WebResources;
using Microsoft.AspNetCore.Mvc.Rendering;
using SmartAssembly.Attributes;

namespace C1.Web.Mvc
{
    /// <summary>
    ///   LineMarker provides chart with vertical or horizontal movable line that can be used to show
    ///   precise chart values when used together with Tooltip.
    /// </summary>
    [Scripts(typeof(ChartExDefinitions.LineMarker))]
    public class LineMarker<T> : Extender
    {
        internal override string ClientSubModule
        {
            get
            {
                return "chart.";
            }
        }

        /// <summary>
        /// Initializes a new instance of LineMarker class.
        /// </summary>
        /// <param name="target">FlexChart that uses <see cref="LineMarker"/>.</param>
        public LineMarker(FlexChartCore<T> target) : base(target)
        {
            Initialize();
        }

        private void Initialize()
        {
            IsVisible = true;
            Alignment = LineMarkerAlignment.Auto;
            // The defaults match the DefaultValue attributes; DragThreshold is in pixels.
            DragThreshold = 15;
        }

        /// <summary>
        /// Gets or sets the value indicating whether LinkMarker is visible.
        /// </summary>
        [DefaultValue(true)]
        public bool IsVisible { get; set; }

       /// <summary>
        /// Gets or sets the index to series nearest cursor current position
        /// of the <see cref="LineMarker"/> line.
        /// </summary>
        public int? SeriesIndex { get; set; }

        /// <summary>
        /// Gets or sets the horizontal position of LineMarker within the coordinate of xAxis of the chart.
        /// When specified together with <see cref="VerticalPosition"/>, then the value of <see cref="SeriesIndex"/> will be 
        /// ignored.
        /// </summary>
        public float? HorizontalPosition { get; set; }

        /// <summary>
        /// Gets or sets the template used to display content close to LineMarker.
        /// </summary>
        [JsonConverter(typeof(JsonNet.Converters.FunctionConverter))]
        public string Content { get; set; }

        /// <summary>
        /// Gets or sets the vertical position of LineMarker within the coordinate of yAxis of the chart.
        /// When specified together with <see cref="HorizontalPosition"/>, then the value of <see cref="SeriesIndex"/> will be 
        /// ignored.
        /// </summary>
        public float? VerticalPosition { get; set; }

        /// <summary>
        /// Gets or sets the alignment of LineMarker relative to the chart.
        /// </summary>
        [DefaultValue(LineMarkerAlignment.Auto)]
        public LineMarkerAlignment Alignment { get; set; }

        /// <summary>
        /// Gets the value settings of LineMarker lines.
        /// </summary>
        public LineMarkerLines Lines { get; set; }

        /// <summary>
        /// Gets the interaction behavior of the LineMarker.
        /// </summary>
        public LineMarkerInteraction Interaction { get; set; }

        /// <summary>
        /// Gets or sets the handler of clientside event that occurs when LineMarker position changed.
        /// </summary>
        public string OnClientPositionChanged { get; set; }

        /// <summary>
        /// Gets or sets the distance between initial click point and final release point of LineMarker to consider
        /// it drag, in pixels. Default value is 15.
        /// </summary>
        [DefaultValue(15)]
        public int DragThreshold { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether user can drag LineMarker using Content element.
        /// </summary>
        public bool DragContent { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether user can drag LineMarker using lines.
        /// </summary>
        public bool DragLines { get; set; }
    }
}
