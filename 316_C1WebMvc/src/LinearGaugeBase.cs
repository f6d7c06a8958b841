using C1.Web.Mvc.Serialization;

namespace C1.Web.Mvc
{
    /// <summary>
    /// The <see cref="LinearGauge"/> element represents a gauge that fills in a linear fashion. It can be vertical or horizontal.
    /// </summary>
    public abstract class LinearGaugeBase : Gauge
    {
        /// <summary>
        /// Creates new instance of <see cref="LinearGaugeBase"/> class
        /// </summary>
        protected LinearGaugeBase()
        {
            // Runs after the Gauge constructor. It sets nothing yet.
            Initialize();
        }

        /// <summary>
        /// Direction keeps the enum's zero value until it is set.
        /// </summary>
        private void Initialize()
        {
        }

        /// <summary>
        /// Gets or sets gauge direction.
        /// </summary>
        [C1Ignore]
        public GaugeDirection Direction { get; set; }
    }
}
