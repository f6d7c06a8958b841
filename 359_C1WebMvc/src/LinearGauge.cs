using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Renders ASP.NET MVC control with horizontal bar layout, which can be populated with data and bound to the client-side methods of the C1 LinearGauge plugin
    /// </summary>
    public class LinearGauge : LinearGaugeBase
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="LinearGauge"/> class.
        /// </summary>
        /// <param name="helper">HtmlHelper object used to get MVC context</param>
        /// <param name="selector">jQuery selector string, DOM element, or jQuery object to be used as the host element.</param>
        public LinearGauge(IHtmlHelper helper, string selector = null) : base(helper, selector)
        {
            // Has no effect, because LinearGaugeBase supplies no defaults.
            Initialize();
        }

        private void Initialize()
        {
        }

        #endregion
    }
}
