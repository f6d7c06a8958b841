using System.Web.Mvc;

namespace C1.Web.Mvc
{
    /// <summary>
    /// UPC-E1 barcode; all its options come from UpcBase.
    /// </summary>
    public class UpcE1 : UpcBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UpcE1"/> class.
        /// </summary>
        /// <param name="helper">The <see cref="HtmlHelper"/> object.</param>
        /// <param name="selector">The selector name into page.</param>
        public UpcE1(HtmlHelper helper, string selector = null)
            : base(helper, selector)
        {
            Initialize();
        }

        private void Initialize()
        {
        }
    }
}
