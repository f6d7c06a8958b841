using System.ComponentModel;
using C1.JsonNet;
using C1.Web.Mvc.Barcode;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Represents the Gs1DataBarExpandedStacked control, that renders the <see cref="BarcodeBase.Text"/> property as an Gs1DataBarExpandedStacked code.
    /// </summary>
    /// <remarks>
    /// Use the Gs1DataBarExpandedStacked control to render the Text property value as a Gs1DataBarExpandedStacked code.
    /// </remarks>
    public class Gs1DataBarExpandedStacked : Gs1DataBarBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Gs1DataBarExpandedStacked"/> class.
        /// </summary>
        public Gs1DataBarExpandedStacked()
        {
            Initialize();
        }

        private void Initialize()
        {
            // RowCount is left at 0, which the property's documentation describes as automatic row
            // calculation.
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

        /// <summary>
        /// Specifies the number of data rows to be drawn in <see cref="Gs1DataBarExpandedStacked"/> barcode. Default value is 0, which enables 
        /// automatic calculation of the optimal number of rows. 
        /// </summary>
        [Json(1)]
        public virtual int RowCount
        {
            get;
            set;
        }
    }
}
