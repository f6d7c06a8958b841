using System.ComponentModel;
using System.Web.Mvc;
using C1.JsonNet;
using C1.Web.Mvc.Barcode;

namespace C1.Web.Mvc
{
    /// <summary>
    /// EAN Base class.
    /// </summary>
    public abstract class EanBase : BarcodeBase
    {
        /// <summary>
        /// Shares the same client sub-module as the other barcodes.
        /// </summary>
        internal override string ClientSubModule
        {
            get
            {
                return "barcode.";
            }
        }

        #region Ctors

        /// <summary>
        /// Initializes a new instance of the <see cref="EanBase"/> controller.
        /// </summary>
        /// <param name="helper">
        ///	A <see cref="HtmlHelper"/> object to help render wijbarcode
        /// </param>
        /// <param name="selector">
        /// Specifies the selector of the barcode.
        /// </param>
        protected EanBase(HtmlHelper helper, string selector = null)
            : base(helper, selector)
        {
            // Runs after the BarcodeBase defaults, then derived EAN constructors add their own.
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
        }

        #endregion Ctors

        /// <summary>
        /// Gets or sets a value indicates whether to show label.
        /// </summary>
        [Json(true)]
        [DefaultValue(true)]
        public virtual bool ShowLabel { get; set; }

        /// <summary>
        /// The default Bottom matches the value set in Initialize.
        /// </summary>
        [Json(true)]
        [DefaultValue(LabelPosition.Bottom)]
        public virtual LabelPosition LabelPosition { get; set; }
    }
}
