using System.ComponentModel;
using C1.JsonNet;
using C1.Web.Mvc.Barcode;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Represents the Gs1DataBarStacked control, that renders the <see cref="BarcodeBase.Text"/> property as an Gs1DataBarStacked code.
    /// </summary>
    /// <remarks>
    /// Use the Gs1DataBarStacked control to render the Text property value as a Gs1DataBarStacked code.
    /// </remarks>
    public class Gs1DataBarStacked : Gs1DataBarBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Gs1DataBarStacked"/> class.
        /// </summary>
        public Gs1DataBarStacked()
        {
            Initialize();
        }

        private void Initialize()
        {
            // This must match the DefaultValue(0.4) attribute on Ratio.
            Ratio = 0.4;
        }

        /// <summary>
        /// Specifies the ratio between the X and Y dimensions of a Gs1DataBarStacked symbol. Default value is 0.4.
        /// </summary>
        [Json(1)]
        [DefaultValue(0.4)]
        public virtual double Ratio
        {
            get;
            set;
        }
    }
}
