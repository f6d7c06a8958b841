using C1.JsonNet;
using System.Web.UI;
using System.ComponentModel;
using System.Web.Mvc;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Provides a JSON representation of the Stacked Omnidirectional GS-1 DataBar barcode.
    /// </summary>
    public class Gs1DataBarStackedOmnidirectional : Gs1DataBarBase
    {
        /// <summary> 
        /// Initializes a new instance of the <see cref="Gs1DataBarStackedOmnidirectional" /> class. 
        /// </summary>
        /// <param name="helper">The <see cref="HtmlHelper"/> object.</param>
        /// <param name="selector">The selector string.</param>
        public Gs1DataBarStackedOmnidirectional(HtmlHelper helper, string selector = null)
            : base(helper, selector)
        {
            Initialize();
        }

        private void Initialize()
        {
            Ratio = 0.4;
        }

        #region Properties

        /// <summary>
        /// Gets or sets the ratio of the barcode width and height. 
        /// Positive number is the ratio, otherwise auto-adjust.
        /// </summary>
        [Json(
#if CLIENTSIDE
            false
#endif
        )]
        [DefaultValue(0.4)]
        public virtual double Ratio { get; set; }

        #endregion
    }
}
