using System.Web.Mvc;
using C1.Web.Mvc.Serialization;
using C1.Web.Mvc.WebResources;
namespace C1.Web.Mvc
{
    /// <summary>
    /// Defines the Linear Gauge.
    /// </summary>
    public abstract class LinearGaugeBase : Gauge
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LinearGaugeBase"/> class.
        /// </summary>
        /// <param name="helper">Helper object for creating C1 controls.</param>
        /// <param name="selector">The selector of the host element.</param>
        protected LinearGaugeBase(HtmlHelper helper, string selector = null) : base(helper, selector)
        {
            // Runs after the Gauge defaults; Direction keeps its enum default.
            Initialize();
        }

        /// <summary>
        /// Left empty, so Direction is not given an explicit default here.
        /// </summary>
        private void Initialize()
        {

        }
        /// <summary>
        /// Gets or sets the direction the gauge values increase.
        /// </summary>
        public GaugeDirection Direction { get; set; }
    }

}
