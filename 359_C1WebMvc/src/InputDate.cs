using Microsoft.AspNetCore.Mvc.Rendering;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Provides a drop-down calendar to let users select a date.
    /// </summary>
    public class InputDate : InputDateBase
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="InputDate" /> class.
        /// </summary>
        /// <param name="helper">HtmlHelper object used to get MVC context</param>
        /// <param name="selector">
        /// jQuery selector string, DOM element, or jQuery object to be used as the host element.
        /// </param>
        public InputDate(IHtmlHelper helper, string selector = null) : base(helper, selector)
        {
            // Has no effect, because InputDateBase already supplies every default.
            Initialize();
        }

        private void Initialize()
        {
        }

        #endregion Constructor
    }
}
