using System.ComponentModel;
using System.Web.Mvc;
using C1.JsonNet;
using C1.Web.Mvc.Barcode;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Code93 barcode, with the same options as Code39 except the start/stop label and narrow/wide
    /// ratio.
    /// </summary>
    public class Code93 : BarcodeBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Code93"/> class.
        /// </summary>
        /// <param name="helper">The <see cref="HtmlHelper"/> object.</param>
        /// <param name="selector">The selector name into page.</param>
        public Code93(HtmlHelper helper, string selector = null)
            : base(helper, selector)
        {
            Initialize();
        }

        /// <summary>
        /// Keep these values in step with the DefaultValue attributes below.
        /// </summary>
        private void Initialize()
        {
            // set default value.
            AutoWidth = true;
            AutoWidthZoom = 1;
            ShowLabel = true;
            CheckDigit = false;
            FullAscii = false;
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
        [DefaultValue(false)]
        public virtual bool CheckDigit { get; set; }

        [Json(true)]
        [DefaultValue(false)]
        public virtual bool FullAscii { get; set; }

        [Json(true)]
        [DefaultValue(LabelPosition.Bottom)]
        public virtual LabelPosition LabelPosition { get; set; }
    }
}
