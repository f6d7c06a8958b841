using C1.JsonNet;
using C1.Web.Mvc.Barcode;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Represents the Gs1DataBarOmnidirectional control, that renders the <see cref="BarcodeBase.Text"/> property as an Gs1DataBarOmnidirectional code.
    /// </summary>
    /// <remarks>
    /// Use the Gs1DataBarOmnidirectional control to render the Text property value as a Gs1DataBarOmnidirectional code.
    /// </remarks>
    public class Gs1DataBarOmnidirectional : Gs1DataBarBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Gs1DataBarOmnidirectional"/> class.
        /// </summary>
        public Gs1DataBarOmnidirectional()
        {
            // Nothing is added here, so every option keeps the defaults set by Gs1DataBarBase.
            Initialize();
        }

        private void Initialize()
        {
        }
    }
}
