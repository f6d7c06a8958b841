using System.Web.Mvc;

namespace C1.Web.Mvc
{
    /// <summary>
    /// UPC-E0 barcode; all its options come from UpcBase.
    /// </summary>
    public class UpcE0 : UpcBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UpcE0"/> class.
        /// </summary>
        /// <param name="helper">The <see cref="HtmlHelper"/> object.</param>
        /// <param name="selector">The selector name into page.</param>
        public UpcE0(HtmlHelper helper, string selector = null)
            : base(helper, selector)
        {
            Initialize();
        }

        private void Initialize()
        {
        }
    }
}
