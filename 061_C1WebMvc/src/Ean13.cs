using System.ComponentModel;
using System.Web.Mvc;
using C1.JsonNet;
using C1.Web.Mvc.Barcode;

namespace C1.Web.Mvc
{
    /// <summary>
    /// EAN-13 barcode, adding add-on options and a quiet zone type that includes add-on settings.
    /// </summary>
    public class Ean13 : EanBase
    {
        /// <summary>
        /// Initializes a new instance of the Ean13 class.
        /// </summary>
        /// <param name="helper">The <see cref="HtmlHelper"/> object.</param>
        /// <param name="selector">The selector name into page.</param>
        public Ean13(HtmlHelper helper, string selector = null)
            : base(helper, selector)
        {
            Initialize();
        }

        private void Initialize()
        {
            AddOnLabelPosition = LabelPosition.Top;
        }

        #region QuietZone

        [Json(true)]
        public virtual string AddOn { get; set; }

        [Json(true)]
        public virtual string AddOnHeight { get; set; }

        [Json(true)]
        [DefaultValue(LabelPosition.Top)]
        public virtual LabelPosition AddOnLabelPosition { get; set; }

        /// <summary>
        /// Hides the base QuietZone with a type that carries add-on settings, so both members are
        /// separate properties.
        /// </summary>
        [Json(true)]
        public virtual IQuietZoneWithAddOn QuietZone { get; set; }

        #endregion QuietZone
    }
}
