using System.Web.Mvc;

namespace C1.Web.Mvc
{
    /// <summary>
    /// UPC-A barcode; all its options come from UpcBase.
    /// </summary>
    public class UpcA : UpcBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UpcA"/> class.
        /// </summary>
        /// <param name="helper">The <see cref="HtmlHelper"/> object.</param>
        /// <param name="selector">The selector name into page.</param>
        public UpcA(HtmlHelper helper, string selector = null)
            : base(helper, selector)
        {
            Initialize();
        }

        private void Initialize()
        {
        }
    }
}
