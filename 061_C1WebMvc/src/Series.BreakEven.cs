namespace C1.Web.Mvc
{
    /// <summary>
    /// Represents a Break even series.
    /// </summary>
    /// <typeparam name="T">An object that contains the data points.</typeparam>
    public class BreakEven<T> : ExtraSeries<T>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BreakEven{T}"/> class.
        /// </summary>
        internal BreakEven()
        {
            Initialize();
        }





        void Initialize()
        {
            
        }

        /// <summary>
        /// Gets or sets the fixed cost property to be used while rendering the break even line.
        /// </summary>
        public int FixedCost { get; set; }

        /// <summary>
        /// Gets or sets the variable cost property to be used while rendering the break even line.
        /// </summary>
        public int VariableCost { get; set; }

        /// <summary>
        /// Gets or sets the selling cost property to be used while rendering the break even line.
        /// </summary>
        public int SalesPrice { get; set; }

        BreakEvenStyles _style;

        /// <summary>
        /// Gets or sets the styles and properties of the break even series.
        /// </summary>
        public BreakEvenStyles Styles { get { return _GetStyles(); } set { _SetStyles(value); } }

        /// <summary>
        /// Initializes a new instance of the <see cref="BreakEven{T}"/> class using a specified <see cref="FlexChart{T}"/>.
        /// </summary>
        /// <param name="owner"><see cref="FlexChart{T}"/> object of the series.</param>
        public BreakEven(FlexChartCore<T> owner) : base(owner)
        {
            Initialize();
        }

        /// <summary>
        /// Gets a string indicating the type of extra series being used in the <see cref="BreakEven{T}"/>.
        /// </summary>
        public override string ExtraSeriesTypeName
        {
            // Fixed series type name; keep it in step with the other code that matches on it.
            get { return "BreakEven"; }
        }

        BreakEvenStyles _GetStyles()
        {
            // Created on first read; setting null makes the next read create a fresh default.
            return _style ?? (_style = new BreakEvenStyles());
        }

        void _SetStyles(BreakEvenStyles value)
        {
            _style = value;
        }
    }
}
