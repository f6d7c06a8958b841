using C1.JsonNet;
using System.Web.UI;
using System.Web.Mvc;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Provides a JSON representation of the Omnidirectional GS-1 DataBar barcode.
    /// </summary>
    public class Gs1DataBarOmnidirectional : Gs1DataBarBase
    {
        /// <summary> 
        /// Initializes a new instance of the <see cref="Gs1DataBarOmnidirectional" /> class. 
        /// </summary>
        /// <param name="helper">The <see cref="HtmlHelper"/> object.</param>
        /// <param name="selector">The selector string.</param>
        public Gs1DataBarOmnidirectional(HtmlHelper helper, string selector = null)
            : base(helper, selector)
        {
            // The base constructor has already set the label and linkage defaults, so nothing here
            // needs to run before or after it.
            Initialize();
        }

        /// <summary>
        /// Intentionally empty; add defaults here only for properties declared by this class, not
        /// by the base.
        /// </summary>
        private void Initialize()
        {
        }
    }
}
