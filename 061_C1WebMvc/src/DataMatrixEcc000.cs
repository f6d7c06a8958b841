using C1.JsonNet;
using System.Web.UI;
using System.ComponentModel;
using System.Web.Mvc;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Provides a JSON representation of the ECC000 ~ 140 barcode.
    /// </summary>
    public class DataMatrixEcc000 : DataMatrixBase
    {
        /// <summary> 
        /// Initializes a new instance of the <see cref="DataMatrixEcc000" /> class. 
        /// </summary>
        /// <param name="helper">The <see cref="HtmlHelper"/> object.</param>
        /// <param name="selector">The selector string.</param>
        public DataMatrixEcc000(HtmlHelper helper, string selector = null)
            : base(helper, selector)
        {
            Initialize();
        }

        private void Initialize()
        {
            Version = DataMatrixVersion.Ecc000;
            SymbolSize = Ecc000_140SymbolSize.Auto;
        }

        #region Properties

        /// <summary>
        /// Gets or sets the Data Matrix version.
        /// </summary>
        [Json(
#if CLIENTSIDE
            false
#endif
        )]
        [DefaultValue(DataMatrixVersion.Ecc000)]
        public virtual DataMatrixVersion Version { get; set; }

        /// <summary>
        /// Gets or sets the symbol size.
        /// </summary>
        [Json(
#if CLIENTSIDE
            false
#endif
        )]
        [DefaultValue(Ecc000_140SymbolSize.Auto)]
        public virtual Ecc000_140SymbolSize SymbolSize { get; set; }

        #endregion
    }
}
