using System.ComponentModel;
using C1.JsonNet;
using C1.Web.Mvc.Barcode;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Represents the Gs1DataBarExpanded control, that renders the <see cref="BarcodeBase.Text"/> property as an Gs1DataBarExpanded code.
    /// </summary>
    /// <remarks>
    /// Use the Gs1DataBarExpanded control to render the Text property value as a Gs1DataBarExpanded code.
    /// </remarks>
    public class Gs1DataBarExpanded : Gs1DataBarBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Gs1DataBarExpanded"/> class.
        /// </summary>
        public Gs1DataBarExpanded()
        {
            Initialize();
        }

        private void Initialize()
        {
            // The Expanded variants declare their own AutoWidth settings with the same defaults as
            // Gs1_128. These must match the attributes on the properties.
            AutoWidth = true;
            AutoWidthZoom = 1;
        }

        /// <summary>
        /// Automatically calculates the module width of the barcode to fit the specified bounding rectangle.
        /// </summary>
        [Json(1)]
        [DefaultValue(true)]
        public virtual bool AutoWidth
        {
            get;
            set;
        }

        /// <summary>
        /// Specifies the zoom percentage to be applied to the calculated module width when <see cref="AutoWidth"/> option is enabled.
        /// Allow specifying different zoom percentages for each reporting output device (i.e. 100, 233, 312).
        /// </summary>
        [Json(1)]
        [DefaultValue(1)]
        public virtual int AutoWidthZoom
        {
            get;
            set;
        }
    }
}
