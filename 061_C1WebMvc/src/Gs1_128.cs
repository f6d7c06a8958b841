using System.ComponentModel;
using System.Web.Mvc;
using C1.JsonNet;
using C1.Web.Mvc.Barcode;

namespace C1.Web.Mvc
{
    /// <summary>
    /// GS1-128 barcode; it has the auto-width and label options but no check digit setting.
    /// </summary>
    public class Gs1_128 : BarcodeBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Gs1_128"/> class.
        /// </summary>
        /// <param name="helper">The <see cref="HtmlHelper"/> object.</param>
        /// <param name="selector">The selector name into page.</param>
        public Gs1_128(HtmlHelper helper, string selector = null)
            : base(helper, selector)
        {
            Initialize();
        }

        /// <summary>
        /// These values must match the DefaultValue attributes below so defaults are recognised
        /// when serialising.
        /// </summary>
        private void Initialize()
        {
            // set default value
            AutoWidth = true;
            AutoWidthZoom = 1;
            ShowLabel = true;
            LabelPosition = LabelPosition.Bottom;
        }

        /// <Summary>
        /// Gets or sets a value indicates whether auto width is enabled.
        /// </Summary>
        [Json(true)]
        [DefaultValue(true)]
        public virtual bool AutoWidth { get; set; }

        /// <Summary>
        /// Gets or sets the origin barcode width to zoom with the AutoWidth is enabled.
        /// -1 to disable this feature and zoom will calculate with AutoWidth is enabled.
        /// </Summary>
        [Json(true)]
        [DefaultValue(1)]
        public virtual int AutoWidthZoom { get; set; }

        [Json(true)]
        [DefaultValue(true)]
        public virtual bool ShowLabel { get; set; }

        [Json(true)]
        [DefaultValue(LabelPosition.Bottom)]
        public virtual LabelPosition LabelPosition { get; set; }
    }
}
