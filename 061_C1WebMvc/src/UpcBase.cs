using System.ComponentModel;
using System.Web.Mvc;
using C1.JsonNet;
using C1.Web.Mvc.Barcode;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Base for the UPC variants, holding the label, add-on and quiet zone options.
    /// </summary>
    public abstract class UpcBase : BarcodeBase
    {
        internal override string ClientSubModule
        {
            get
            {
                return "barcode.";
            }
        }

        #region Ctors

        /// <summary>
        /// Initializes a new instance of the <see cref="UpcBase"/> controller.
        /// </summary>
        /// <param name="helper">
        ///	A <see cref="System.Web.Mvc.HtmlHelper"/> object to help render wijbarcode
        /// </param>
        /// <param name="selector">
        /// Specifies the selector of the barcode.
        /// </param>
        protected UpcBase(HtmlHelper helper, string selector = null)
            : base(helper, selector)
        {
            Initialize();
        }

        /// <summary>
        /// Initializes new instance.
        /// </summary>
        private void Initialize()
        {
            // set default value.
            ShowLabel = true;
            LabelPosition = LabelPosition.Bottom;
            AddOnLabelPosition = LabelPosition.Top;
        }

        #endregion Ctors

        #region QuietZone

        /// <summary>
        /// Gets or sets a value indicates whether to show label.
        /// </summary>
        [Json(true)]
        [DefaultValue(true)]
        public virtual bool ShowLabel { get; set; }

        [Json(true)]
        [DefaultValue(LabelPosition.Bottom)]
        public virtual LabelPosition LabelPosition { get; set; }

        [Json(true)]
        public virtual string AddOn { get; set; }

        [Json(true)]
        public virtual string AddOnHeight { get; set; }

        [Json(true)]
        [DefaultValue(LabelPosition.Top)]
        public virtual LabelPosition AddOnLabelPosition { get; set; }

        /// <summary>
        /// Hides the base QuietZone with the add-on aware type; the base property stays a separate
        /// member.
        /// </summary>
        [Json(true)]
        public virtual IQuietZoneWithAddOn QuietZone { get; set; }

        #endregion QuietZone
    }
}
