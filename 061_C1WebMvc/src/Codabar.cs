using System.ComponentModel;
using System.Web.Mvc;
using C1.JsonNet;
using C1.Web.Mvc.Barcode;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Codabar barcode. Defaults set in Initialize match the DefaultValue attributes, so unchanged
    /// values can be left out of the output.
    /// </summary>
    public class Codabar : BarcodeBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Codabar"/> class.
        /// </summary>
        /// <param name="helper">The <see cref="HtmlHelper"/> object.</param>
        /// <param name="selector">The selector name into page.</param>
        public Codabar(HtmlHelper helper, string selector = null)
            : base(helper, selector)
        {
            Initialize();
        }

        /// <summary>
        /// Runs after the base constructor, so base defaults are already in place; values changed
        /// here must also change in the matching DefaultValue.
        /// </summary>
        private void Initialize()
        {
            // set default value.
            AutoWidth = true;
            AutoWidthZoom = 1;
            ShowLabel = true;
            CheckDigit = false;
            LabelPosition = LabelPosition.Bottom;
            NwRatio = NarrowWideRatio.OneToThree;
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
        [DefaultValue(LabelPosition.Bottom)]
        public virtual LabelPosition LabelPosition { get; set; }

        /// <summary>
        /// Gets or sets the ratio to draw narrow or wide bar.
        /// </summary>
        [Json(true)]
        [DefaultValue(NarrowWideRatio.OneToThree)]
        public virtual NarrowWideRatio NwRatio { get; set; }
    }
}
