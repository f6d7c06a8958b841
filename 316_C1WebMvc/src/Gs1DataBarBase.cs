using System.ComponentModel;
using C1.JsonNet;
using C1.Web.Mvc.Barcode;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Represents the base class for the GS1 DataBar barcodes.
    /// </summary>
    public abstract class Gs1DataBarBase : BarcodeBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Gs1DataBarBase"/> class.
        /// </summary>
        protected Gs1DataBarBase()
        {
            Initialize();
        }

        private void Initialize()
        {
            // These values must match the DefaultValue attributes. Explicitly setting
            // HideLinkageText and HideAiText to false keeps them the same as their attributes.
            ShowLabel = true;
            LabelPosition = LabelPosition.Bottom;
            LinkageVersion = Gs1DataBarLinkageVersion.Cca;
            HideLinkageText = false;
            HideAiText = false;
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

        /// <summary>
        /// Specifies the 2D composite data used in linkage barcode.
        /// </summary>
        [Json(1)]
        public virtual string Linkage
        {
            get;
            set;
        }

        /// <summary>
        /// Specifies the linkage version.
        /// </summary>
        [Json(1)]
        [DefaultValue(Gs1DataBarLinkageVersion.Cca)]
        public virtual Gs1DataBarLinkageVersion LinkageVersion
        {
            get;
            set;
        }

        /// <summary>
        /// Specifies the linkage height.
        /// </summary>
        [Json(1)]
        public virtual string LinkageHeight
        {
            get;
            set;
        }

        /// <summary>
        /// Specifies whether to hide the linkage text.
        /// </summary>
        [Json(1)]
        [DefaultValue(false)]
        public virtual bool HideLinkageText
        {
            get;
            set;
        }

        /// <summary>
        /// Specifies whether to hide the AI text. This is AI (21) or (255) for <see cref="Gs1DataBarLimited"/>, 
        /// (01) or (2x) for <see cref="Gs1DataBarOmnidirectional"/>, <see cref="Gs1DataBarTruncated"/>, <see cref="Gs1DataBarStacked"/> 
        /// and <see cref="Gs1DataBarStackedOmnidirectional"/>, (01) for <see cref="Gs1DataBarExpanded"/> and <see cref="Gs1DataBarExpandedStacked"/>.
        /// </summary>
        [Json(1)]
        [DefaultValue(false)]
        public virtual bool HideAiText
        {
            get;
            set;
        }
    }
}
