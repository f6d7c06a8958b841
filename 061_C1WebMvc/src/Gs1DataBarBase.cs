using C1.JsonNet;
using C1.Web.Mvc.Barcode;
using System.Web.UI;
using System.ComponentModel;
using System.Web.Mvc;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Provides the base JSON representation of the GS-1 DataBar barcodes.
    /// </summary>
    public abstract class Gs1DataBarBase : BarcodeBase
    {
        internal override string ClientSubModule
        {
            get
            {
                return "barcode.";
            }
        }

        /// <summary> 
        /// Initializes a new instance of the <see cref="Gs1DataBarBase" /> class. 
        /// </summary>
        /// <param name="helper">The <see cref="HtmlHelper"/> object.</param>
        /// <param name="selector">The selector string.</param>
        protected Gs1DataBarBase(HtmlHelper helper, string selector = null)
            : base(helper, selector)
        {
            Initialize();
        }

        private void Initialize()
        {
            ShowLabel = true;
            LabelPosition = LabelPosition.Bottom;
            LinkageVersion = Gs1DataBarLinkageVersion.Cca;
            HideLinkageText = false;
            HideAiText = false;
        }

        #region Properties

        /// <summary>
        /// Gets or sets whether to display the label.
        /// </summary>
        [Json(
#if CLIENTSIDE
            false
#endif
        )]
        [DefaultValue(true)]
        public virtual bool ShowLabel { get; set; }

        /// <summary>
        /// Gets or sets the label position.
        /// </summary>
        [Json(
#if CLIENTSIDE
            false
#endif
        )]
        [DefaultValue(LabelPosition.Bottom)]
        public virtual LabelPosition LabelPosition { get; set; }

        /// <summary>
        /// Gets or sets the value of the linkage component.
        /// </summary>
        [Json(
#if CLIENTSIDE
            false
#endif
        )]
        public virtual string Linkage { get; set; }

        /// <summary>
        /// Gets or sets the linkage type.
        /// </summary>
        [Json(
#if CLIENTSIDE
            false
#endif
        )]
        [DefaultValue(Gs1DataBarLinkageVersion.Cca)]
        public virtual Gs1DataBarLinkageVersion LinkageVersion { get; set; }

        /// <summary>
        /// Gets or sets the linkage vertical height as a fraction of the symbol height. So 0.5 is half the symbol height.
        /// </summary>
        [Json(
#if CLIENTSIDE
            false
#endif
        )]
        public virtual string LinkageHeight { get; set; }
        
        /// <summary>
        /// Gets or sets whether to hide the linkage value alphanumeric text. Only relevant for non-AM components (CCA and CCB).
        /// </summary>
        [Json(
#if CLIENTSIDE
            false
#endif
        )]
        [DefaultValue(false)]
        public virtual bool HideLinkageText { get; set; }

        /// <summary>
        /// Gets or sets whether to hide the human-readable text for the encoded data.
        /// </summary>
        [Json(
#if CLIENTSIDE
            false
#endif
        )]
        [DefaultValue(false)]
        public virtual bool HideAiText { get; set; }

        #endregion
    }
}
