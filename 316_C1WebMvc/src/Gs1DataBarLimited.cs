using C1.JsonNet;
using C1.Web.Mvc.Barcode;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Represents the Gs1DataBarLimited control, that renders the <see cref="BarcodeBase.Text"/> property as an Gs1DataBarLimited code.
    /// </summary>
    /// <remarks>
    /// Use the Gs1DataBarLimited control to render the Text property value as a Gs1DataBarLimited code.
    /// </remarks>
    public class Gs1DataBarLimited : Gs1DataBarBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Gs1DataBarLimited"/> class.
        /// </summary>
        public Gs1DataBarLimited()
        {
            // Nothing is added here, so every option keeps the defaults set by Gs1DataBarBase.
            Initialize();
        }

        private void Initialize()
        {
        }
    }
}
