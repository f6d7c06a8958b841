using System.Web.Mvc;

namespace C1.Web.Mvc
{
    /// <summary>
    /// EAN-8 barcode; it adds nothing beyond the EanBase options.
    /// </summary>
    public class Ean8 : EanBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Ean8"/> class.
        /// </summary>
        /// <param name="helper">The <see cref="HtmlHelper"/> object.</param>
        /// <param name="selector">The selector name into page.</param>
        public Ean8(HtmlHelper helper, string selector = null)
            : base(helper, selector)
        {
            Initialize();
        }

        private void Initialize()
        {
        }
    }
}
