using C1.JsonNet;
using System.Web.UI;
using System.ComponentModel;
using System.Web.Mvc;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Provides a JSON representation of the Expanded GS-1 DataBar barcode.
    /// </summary>
    public class Gs1DataBarExpanded : Gs1DataBarBase
    {
        /// <summary> 
        /// Initializes a new instance of the <see cref="Gs1DataBarExpanded" /> class. 
        /// </summary>
        /// <param name="helper">The <see cref="HtmlHelper"/> object.</param>
        /// <param name="selector">The selector string.</param>
        public Gs1DataBarExpanded(HtmlHelper helper, string selector = null)
            : base(helper, selector)
        {
            Initialize();
        }

        private void Initialize()
        {
            AutoWidth = true;
            AutoWidthZoom = 1;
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

        #endregion
    }
}
