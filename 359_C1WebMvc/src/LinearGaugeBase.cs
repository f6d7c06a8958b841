using C1.JsonNet;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Base class for horizonal and vertical <see cref="LinearGauge"/> and <see cref="BulletGraph"/>
    /// </summary>
    public abstract class LinearGaugeBase : Gauge
    {
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="LinearGaugeBase"/> class.
        /// </summary>
        /// <param name="helper">HtmlHelper object used to get MVC context</param>
        /// <param name="selector">jQuery selector string, DOM element, or jQuery object to be used as the host element.</param>
        protected LinearGaugeBase(IHtmlHelper helper, string selector = null) : base(helper, selector)
        {
            // Sets nothing. Direction keeps the first value of GaugeDirection, the enum's default.
            Initialize();
        }

        /// <summary>
        /// Empty hook kept for the same constructor pattern as the other controls.
        /// </summary>
        private void Initialize()
        {
        }
        #endregion

        /// <summary>
        /// Gets or sets the direction of the gauge (up, down, left, or right).
        /// </summary>
        /// <value>The direction.</value>
        public GaugeDirection Direction { get; set; }
    }
}
