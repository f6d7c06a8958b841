namespace C1.Xaml.Gauge
{
    /// <summary>
    /// Defines the information about C1GaugeDecorator.
    /// </summary>
    public class C1GaugeDecoratorInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C1GaugeDecoratorInfo"/> class.
        /// </summary>
        /// <param name="dec">The decorator that this info relates to.</param>
        public C1GaugeDecoratorInfo(C1GaugeDecorator dec)
        {
            this.Decorator = dec;
            // Throws NullReferenceException if the decorator has no Context, which happens before
            // it is inserted into a collection or after it is removed.
            this.Gauge = dec.Context.Gauge;
        }

        /// <summary>
        /// Gets or sets decorator which information is provided.
        /// </summary>
        public C1GaugeDecorator Decorator { get; set; }

        /// <summary>
        /// Gets or sets <see cref="C1Gauge"/> control containing the decorator.
        /// </summary>
        public C1Gauge Gauge { get; set; }
    }
}
