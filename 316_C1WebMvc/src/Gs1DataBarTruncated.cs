using C1.JsonNet;
using C1.Web.Mvc.Barcode;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Represents the Gs1DataBarTruncated control, that renders the <see cref="BarcodeBase.Text"/> property as an Gs1DataBarTruncated code.
    /// </summary>
    /// <remarks>
    /// Use the Gs1DataBarTruncated control to render the Text property value as a Gs1DataBarTruncated code.
    /// </remarks>
    public class Gs1DataBarTruncated : Gs1DataBarBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Gs1DataBarTruncated"/> class.
        /// </summary>
        public Gs1DataBarTruncated()
        {
            // Nothing is added here, so this control keeps the defaults set by Gs1DataBarBase.
            Initialize();
        }

        private void Initialize()
        {
        }
    }
}
