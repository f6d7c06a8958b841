using System.ComponentModel;
using System.Web.Mvc;
using C1.JsonNet;
using C1.Web.Mvc.Barcode;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Brisaren28 barcode; CodeSet starts at Auto.
    /// </summary>
    public class Brisaren28 : BarcodeBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Brisaren28"/> class.
        /// </summary>
        /// <param name="helper">The <see cref="HtmlHelper"/> object.</param>
        /// <param name="selector">The selector name into page.</param>
        public Brisaren28(HtmlHelper helper, string selector = null)
            : base(helper, selector)
        {
            Initialize();
        }

        /// <summary>
        /// Keep these values in step with the DefaultValue attributes so unchanged settings can be
        /// skipped.
        /// </summary>
        private void Initialize()
        {
            // set default value.
            AutoWidth = true;
            AutoWidthZoom = 1;
            ShowLabel = true;
            CodeSet = Brisaren28CodeSet.Auto;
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
        [DefaultValue(Brisaren28CodeSet.Auto)]
        public virtual Brisaren28CodeSet CodeSet { get; set; }

        [Json(true)]
        [DefaultValue(LabelPosition.Bottom)]
        public virtual LabelPosition LabelPosition { get; set; }
    }
}
