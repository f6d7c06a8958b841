using System.Web.Mvc;
using C1.JsonNet;
using C1.Web.Mvc.Serialization;
namespace C1.Web.Mvc
{
    using Definitions = WebResources.Definitions;
    /// <summary>
    /// Defines the Linear Gauge.
    /// </summary>
    public class LinearGauge : LinearGaugeBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LinearGauge"/> class.
        /// </summary>
        /// <param name="helper">Helper object for creating C1 controls.</param>
        /// <param name="selector">The selector of the host element.</param>
        public LinearGauge(HtmlHelper helper, string selector = null) : base(helper, selector)
        {
            // Adds nothing; all gauge defaults come from Gauge.
            Initialize();
        }

        /// <summary>
        /// Left empty so this class keeps the gauge defaults unchanged.
        /// </summary>
        private void Initialize()
        {

        }

    }
}
