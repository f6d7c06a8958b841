using C1.Web.Mvc.Serialization;

namespace C1.Web.Mvc
{
    /// <summary>
    /// The <see cref="LinearGauge"/> element represents a gauge that fills in a linear fashion. It can be vertical or horizontal.
    /// </summary>
    public class LinearGauge : LinearGaugeBase
    {
        /// <summary>
        /// Creates new instance of <see cref="LinearGauge"/> class
        /// </summary>
        public LinearGauge()
        {
            // Initialize is empty. It is kept so all settings classes follow the same constructor
            // shape.
            Initialize();
        }

        /// <summary>
        /// No defaults beyond those of LinearGaugeBase.
        /// </summary>
        private void Initialize()
        {
        }
    }
}
