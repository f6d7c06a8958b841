using C1.JsonNet;
using System.Web.UI;
using System.Web.Mvc;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Provides a JSON representation of the Truncated GS-1 DataBar barcode.
    /// </summary>
    public class Gs1DataBarTruncated : Gs1DataBarBase
    {
        /// <summary> 
        /// Initializes a new instance of the <see cref="Gs1DataBarTruncated" /> class. 
        /// </summary>
        /// <param name="helper">The <see cref="HtmlHelper"/> object.</param>
        /// <param name="selector">The selector string.</param>
        public Gs1DataBarTruncated(HtmlHelper helper, string selector = null)
            : base(helper, selector)
        {
            // The defaults for label, linkage and text visibility are inherited from the base
            // constructor, which runs first.
            Initialize();
        }

        /// <summary>
        /// Left empty because this type declares no properties; it matches the layout of the
        /// sibling barcode classes.
        /// </summary>
        private void Initialize()
        {
        }
    }
}
