using System.ComponentModel;
using System.Web.Mvc;
using C1.JsonNet;
using C1.Web.Mvc.Barcode;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Code49 barcode, with grouping options; GroupIndex starts at 0.
    /// </summary>
    public class Code49 : BarcodeBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Code49"/> class.
        /// </summary>
        /// <param name="helper">The <see cref="HtmlHelper"/> object.</param>
        /// <param name="selector">The selector name into page.</param>
        public Code49(HtmlHelper helper, string selector = null)
            : base(helper, selector)
        {
            Initialize();
        }

        /// <summary>
        /// Every value set here mirrors a DefaultValue attribute below.
        /// </summary>
        private void Initialize()
        {
            // set default value.
            ShowLabel = true;
            Grouping = false;
            GroupIndex = 0;
            LabelPosition = LabelPosition.Bottom;
        }

        [Json(true)]
        [DefaultValue(true)]
        public virtual bool ShowLabel { get; set; }

        [Json(true)]
        [DefaultValue(false)]
        public virtual bool Grouping { get; set; }

        [Json(true)]
        [DefaultValue(0)]
        public virtual int GroupIndex { get; set; }

        [Json(true)]
        [DefaultValue(LabelPosition.Bottom)]
        public virtual LabelPosition LabelPosition { get; set; }
    }
}
