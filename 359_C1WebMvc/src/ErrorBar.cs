using C1.JsonNet;
using C1.Web.Mvc.Chart;
using System.ComponentModel;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Defines the FlexChart's ErrorBar.
    /// </summary>
    public class ErrorBar<T> : ExtraSeries<T>
    {
        /// <summary>
        /// Stays null until ErrorBarStyle is first read or set internally, so an untouched style
        /// costs nothing and is not serialized.
        /// </summary>
        private SVGStyle _errorBarStyle;

        /// <summary>
        /// Create new ErrorBar instance.
        /// </summary>
        public ErrorBar(FlexChartCore<T> owner)
            : base(owner)
        {
            Initialize();
        }

        private SVGStyle _GetErrorBarStyle()
        {
            return _errorBarStyle ?? (_errorBarStyle = new SVGStyle());
        }

        private void _SetErrorBarStyle(SVGStyle style)
        {
            _errorBarStyle = style;
        }

        private bool _ShouldSerializeErrorBarStyle()
        {
            // Just reading ErrorBarStyle creates an empty style, and that alone does not make it
            // serializable.
            return _errorBarStyle != null && !_errorBarStyle.IsDefault;
        }

        /// <summary>
        /// Gets the extra series type name.
        /// </summary>
        public override string ExtraSeriesTypeName { get { return "ErrorBar"; } }

        internal ErrorBar()
        {
            Initialize();
        }

        private void Initialize()
        {
        }

        /// <summary>
        /// Gets or sets the direction of the error bars.
        /// </summary>
        public C1.Web.Mvc.Chart.ErrorBarDirection Direction { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the error bars represent errors.
        /// </summary>
        public C1.Web.Mvc.Chart.ErrorAmount ErrorAmount { get; set; }

        /// <summary>
        /// Gets the custom styles settings applied to the FlexChart's ErrorBar.
        /// </summary>
        public SVGStyle ErrorBarStyle { get { return _GetErrorBarStyle(); } internal set { _SetErrorBarStyle(value); } }

        /// <summary>
        /// Indicates whether the style settings for the error bar should be persisted.
        /// </summary>
        /// <returns>Returns true if the style settings for the error bar should be persisted. Otherwise, returns false.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeErrorBarStyle()
        {
            return _ShouldSerializeErrorBarStyle();
        }

        /// <summary>
        /// Gets or sets the value used to create error bars.
        /// </summary>
        public object Value { get; set; }

        /// <summary>
        /// Gets or sets a value indicating which type of ends to show: 
        /// both (default), plus, minus, or none.
        /// </summary>
        public ErrorBarEndStyle EndStyle { get; set; }
    }
}
