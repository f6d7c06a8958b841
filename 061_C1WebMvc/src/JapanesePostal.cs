using C1.JsonNet;
using C1.Web.Mvc.Barcode;
using System.Web.UI;
using System.ComponentModel;
using System.Web.Mvc;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Provides a JSON representation of the Japanese Postal barcode.
    /// </summary>
    public class JapanesePostal : BarcodeBase
    {
        /// <summary> 
        /// Initializes a new instance of the <see cref="JapanesePostal" /> class. 
        /// </summary>
        /// <param name="helper">The <see cref="HtmlHelper"/> object.</param>
        /// <param name="selector">The selector string.</param>
        public JapanesePostal(HtmlHelper helper, string selector = null)
            : base(helper, selector)
        {
            Initialize();
        }

        private void Initialize()
        {
            ShowLabel = true;
            LabelPosition = LabelPosition.Bottom;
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

        #endregion
    }
}
