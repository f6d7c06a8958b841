using C1.JsonNet;
using Microsoft.AspNetCore.Html;
using C1.Web.Mvc.Chart;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Represents the FlexPie control, which shows data as a pie chart.
    /// </summary>
    public class FlexPie<T> : FlexPieBase<T>
    {
        /// <summary>
        /// Initializes a new instance of the FlexPie class on the given element.
        /// </summary> 
        /// <param name="helper">HtmlHelper object used to get MVC context</param>
        /// <param name="selector">jQuery selector string, DOM element, or jQuery object to be used as the host element.</param>
        public FlexPie(IHtmlHelper helper, string selector = null) : base(helper, selector)
        {
            // Does nothing, because FlexPie adds no defaults beyond FlexPieBase.
            Initialize();
        }

        /// <summary>
        /// Left empty so the constructor keeps the same shape as the other controls.
        /// </summary>
        private void Initialize()
        {
        }
    }
}
