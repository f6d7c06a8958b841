namespace C1.Web.Mvc
{
    using C1.Web.Mvc.Chart;
    using System.ComponentModel;



    /// <summary>
    /// Represents the error bar rendering definition which graphically reports the variablility of data.
    /// </summary>
    /// <typeparam name="T">The typeof the source datasource.</typeparam>
    public class ErrorBar<T> : ExtraSeries<T>
    {
        private SVGStyle _errorBarStyle;
        internal ErrorBar()
        {
            Initialize();
        }

        private void Initialize()
        {
        }

        /// <summary>
        /// Gets or sets which direction of the error bar, 
        /// this feature support the first serie that only display on Flexchart, FlexChart and animation are not supported.
        /// </summary>
        public ErrorBarDirection Direction { get; set; }
        
        /// <summary>
        /// Gets or sets kinds of error amount.
        /// </summary>
        public ErrorAmount ErrorAmount { get; set; }
        /// <summary>
        /// Gets or sets a <see cref="T:C1.Web.Mvc.SVGStyle" /> object that represents the style for error bars. 
        /// </summary>
        public SVGStyle ErrorBarStyle
        {
            get { return _GetErrorBarStyle(); }
            internal set { _SetErrorBarStyle(value); }
        }

        /// <summary>
        /// Indicates whether the ErrorBarStyle property should be persisted.
        /// </summary>
        /// <returns>Returns true if the property should be persisted; otherwise false.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeErrorBarStyle()
        {
            // Kept separate so the serializer's ShouldSerialize naming convention finds a public
            // method while the check itself stays private.
            return _ShouldSerializeErrorBarStyle();
        }

        /// <summary>
        /// Gets or sets the value to display in error bar. It depends on the ErrorAmount property. For colum/ bar chart or bubble chart.
        /// the value can be string, number or datetime. For scatter chart, the value must be number and is an array of string, 
        /// number or datatime or object The object has either a x and y  value or a minx,miny, maxx and maxy value.
        /// </summary>
        /// <example>{ min: value, max: value } or { value: value, error: value } or { x: value, y: value }</example>
        public object Value { get; set; }

        /// <summary>
        /// Gets or sets the end style of error bar, this feature only support LineChart.
        /// </summary>
        public ErrorBarEndStyle EndStyle { get; set; }

        /// <summary>
        /// Initializes a new instance of the ErrorBar class. 
        /// </summary>
        /// <param name="owner">The owner.</param>
        public ErrorBar(FlexChartCore<T> owner) : base(owner)
        {
            // Initialize runs here too because the owner constructor does not chain to the
            // internal parameterless one.
            Initialize();
        }

        private SVGStyle _GetErrorBarStyle()
        {
            // Created lazily on first read, so the getter never returns null while the field stays
            // null until the style is read or assigned.
            return _errorBarStyle ?? (_errorBarStyle = new SVGStyle());
        }

        private void _SetErrorBarStyle(SVGStyle style)
        {
            _errorBarStyle = style;
        }

        private bool _ShouldSerializeErrorBarStyle()
        {
            // Only a style that exists and differs from its defaults is written out; reading
            // ErrorBarStyle alone creates an empty style, which this still skips.
            return _errorBarStyle != null && !_errorBarStyle.IsDefault;
        }

        /// <summary>
        /// Gets the name of the series type in client.
        /// </summary>
        public override string ExtraSeriesTypeName
        {
            // This name is how the client picks the series type to build, so it must match the
            // client type name exactly.
            get { return "ErrorBar"; }
        }
    }
}
