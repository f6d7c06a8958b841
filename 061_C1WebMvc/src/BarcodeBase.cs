/*
 * Abstract base for barcode controls, holding the options all the barcode types share plus the
 * barcode script reference. Properties marked Json(true) are serialized for the client. The
 * constructor sets RenderType and HideExtraChecksum to the values their DefaultValue attributes
 * name.
 */
using System.ComponentModel;
using System.Web.Mvc;
using C1.JsonNet;
using C1.Web.Mvc.WebResources;
using WijDef = C1.Web.Mvc.WebResources.Definitions;

namespace C1.Web.Mvc
{
    [Scripts(typeof(WijDef.Barcode))]
    public abstract class BarcodeBase : Control
    {
        /// <summary>
        /// EanBase, UpcBase and DataMatrixBase return this same module text from their own
        /// overrides.
        /// </summary>
        internal override string ClientSubModule
        {
            get { return "barcode."; }
        }

        #region Ctors
        protected BarcodeBase(HtmlHelper helper, string selector = null)
            : base(helper, selector)
        {
      Initialize();
    }
    private void Initialize()
    {
      // set default value.
      RenderType = RenderType.Canvas;
            HideExtraChecksum = false;
        }

        #endregion Ctors

        #region Properties

        [Json(true)]
        public virtual string Value { get; set; }

        [Json(true)]
        public virtual IQuietZone QuietZone { get; set; }

        [Json(true)]
        [DefaultValue(RenderType.Canvas)]
        public virtual RenderType RenderType { get; set; }

        [Json(true)]
        public virtual string Color { get; set; }

        [Json(true)]
        public virtual string BackgroundColor { get; set; }

        [Json(true)]
        [DefaultValue(false)]
        public virtual bool HideExtraChecksum { get; set; }

        [Json(true)]
        public virtual IBarcodeFont Font { get; set; }

        #endregion Properties
    }
}
