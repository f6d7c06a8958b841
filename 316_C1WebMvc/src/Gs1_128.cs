using System.ComponentModel;
using C1.JsonNet;
using C1.Web.Mvc.Barcode;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Represents the <see cref="Gs1_128"/> control, that renders the <see cref="BarcodeBase.Text"/> property as an Gs1_128 code.
    /// </summary>
    /// <remarks>
    /// Use the <see cref="Gs1_128"/> control to render the Text property value as a Gs1_128 code.
    /// </remarks>
    public class Gs1_128 : BarcodeBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Gs1_128"/> class.
        /// </summary>
        public Gs1_128()
        {
            Initialize();
        }

        private void Initialize()
        {
            // These must match the DefaultValue attributes. AutoWidthZoom has a default of 1.
            AutoWidth = true;
            AutoWidthZoom = 1;
            ShowLabel = true;
            LabelPosition = LabelPosition.Bottom;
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
        /// Specifies whether to show the text contained in barcode below the barcode.
        /// </summary>
        [Json(1)]
        [DefaultValue(true)]
        public virtual bool ShowLabel
        {
            get;
            set;
        }

        /// <summary>
        /// If <see cref="ShowLabel"/> is true, specifies 
        /// the position of the label text relative to the barcode.
        /// </summary>
        [Json(1)]
        [DefaultValue(LabelPosition.Bottom)]
        public virtual LabelPosition LabelPosition
        {
            get;
            set;
        }
    }
}
