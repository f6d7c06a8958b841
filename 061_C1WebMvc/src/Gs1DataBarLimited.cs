using C1.JsonNet;
using System.Web.UI;
using System.Web.Mvc;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Provides a JSON representation of the Limited GS-1 DataBar barcode.
    /// </summary>
    public class Gs1DataBarLimited : Gs1DataBarBase
    {
        /// <summary> 
        /// Initializes a new instance of the <see cref="Gs1DataBarLimited" /> class. 
        /// </summary>
        /// <param name="helper">The <see cref="HtmlHelper"/> object.</param>
        /// <param name="selector">The selector string.</param>
        public Gs1DataBarLimited(HtmlHelper helper, string selector = null)
            : base(helper, selector)
        {
            // All GS-1 DataBar defaults such as label and linkage settings come from the base
            // constructor; this type adds no properties of its own.
            Initialize();
        }

        /// <summary>
        /// Empty on purpose; kept so this type follows the same constructor pattern as the other
        /// barcode classes.
        /// </summary>
        private void Initialize()
        {
        }
    }
}
