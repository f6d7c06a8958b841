using C1.Web.Mvc.Barcode;
using System.Web.Mvc;

namespace C1.Web.Mvc
{
    /// <summary>
    /// DataMatrix Base class.
    /// </summary>
    public abstract class DataMatrixBase : BarcodeBase
    {
        /// <summary>
        /// DataMatrix types share the common barcode sub-module and add no options at this level.
        /// </summary>
        internal override string ClientSubModule
        {
            get { return "barcode."; }
        }

        #region Ctors

        /// <summary>
        /// Initializes a new instance of the <see cref="DataMatrixBase"/> class.
        /// </summary>
        /// <param name="helper">
        ///	A <see cref="HtmlHelper"/> object to help render wijbarcode
        /// </param>
        /// <param name="selector">
        /// Specifies the selector of the barcode.
        /// </param>
        protected DataMatrixBase(HtmlHelper helper, string selector = null)
            : base(helper, selector)
        {
            Initialize();
        }

        /// <summary>
        /// Initializes new instance.
        /// </summary>
        private void Initialize()
        {
        }
        #endregion Ctors
    }
}
