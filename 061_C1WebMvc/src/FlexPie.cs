using System.Web.Mvc;
using C1.Web.Mvc.Chart;

#if !MODEL
namespace C1.Web.Mvc
{
    /// <summary>
    /// Defines a pie chart.
    /// </summary>
    public class FlexPie<T> : FlexPieBase<T>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FlexPie{T}"/> class.
        /// </summary>
        /// <param name="helper">Helper object for creating C1 controls.</param>
        /// <param name="selector">The selector of the host element.</param>
        public FlexPie(HtmlHelper helper, string selector = null) : base(helper, selector)
        {
            Initialize();
        }

        private void Initialize() { }
    }
}
#endif
