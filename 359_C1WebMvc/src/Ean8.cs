using Microsoft.AspNetCore.Mvc.Rendering;
using C1.JsonNet;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Defines an EAN-8 barcode generator.
    /// </summary>
    public class Ean8 : EanBase
    {
        /// <summary>
        /// Initializes a new instance of the Ean8 class.
        /// </summary>
        /// <param name="helper">HtmlHelper instance.</param>
        /// <param name="selector">CSS selector for control placeholder.</param>
        public Ean8(IHtmlHelper helper, string selector = null) : base(helper, selector)
        {
            Initialize();
        }

		/// <summary>
		/// Adds nothing. All defaults come from EanBase and BarcodeBase.
		/// </summary>
		private void Initialize()
        {

        }
    }
}
