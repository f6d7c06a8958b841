using C1.JsonNet;
using C1.Web.Mvc.Barcode;
using System.Web.UI;
using System.ComponentModel;
using System.Web.Mvc;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Provides a JSON representation of the Interleaved 2 of 5 barcode.
    /// </summary>
    public class Interleaved2of5 : BarcodeBase
    {
        /// <summary> 
        /// Initializes a new instance of the <see cref="Interleaved2of5" /> class. 
        /// </summary>
        /// <param name="helper">The <see cref="HtmlHelper"/> object.</param>
        /// <param name="selector">The selector string.</param>
        public Interleaved2of5(HtmlHelper helper, string selector = null)
            : base(helper, selector)
        {
            Initialize();
        }

        private void Initialize()
        {
            AutoWidth = true;
            AutoWidthZoom = 1;
            ShowLabel = true;
            NwRatio = NarrowWideRatio.OneToThree;
            BearerBar = false;
            LabelPosition = LabelPosition.Bottom;
            CheckCharacter = false;
        }

        #region Properties

        /// <summary>
        /// Gets or sets whether fit to container.
        /// </summary>
        [Json(
#if CLIENTSIDE
            false
#endif
        )]
        [DefaultValue(true)]
        public virtual bool AutoWidth { get; set; }

        /// <summary>
        /// Gets or sets the zoom of auto width.
        /// </summary>
        [Json(
#if CLIENTSIDE
            false
#endif
        )]
        [DefaultValue(1)]
        public virtual int AutoWidthZoom { get; set; }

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
        /// Gets or sets the narrow to wide ratio.
        /// </summary>
        [Json(
#if CLIENTSIDE
            false
#endif
        )]
        [DefaultValue(NarrowWideRatio.OneToThree)]
        public virtual NarrowWideRatio NwRatio { get; set; }

        /// <summary>
        /// Gets or sets whether to display the bearer bar.
        /// </summary>
        [Json(
#if CLIENTSIDE
            false
#endif
        )]
        [DefaultValue(false)]
        public virtual bool BearerBar { get; set; }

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
        /// Gets or sets whether to placing a check character to the end of the code.
        /// </summary>
        [Json(
#if CLIENTSIDE
            false
#endif
        )]
        [DefaultValue(false)]
        public virtual bool CheckCharacter { get; set; }

        #endregion
    }
}
