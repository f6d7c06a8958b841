using C1.JsonNet;
using System.Web.UI;
using System.ComponentModel;
using System.Web.Mvc;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Provides a JSON representation of the Data Matrix barcode with ECC200 algorithm.
    /// </summary>
    public class DataMatrixEcc200 : DataMatrixBase
    {
        /// <summary> 
        /// Initializes a new instance of the <see cref="DataMatrixEcc200" /> class. 
        /// </summary>
        /// <param name="helper">The <see cref="HtmlHelper"/> object.</param>
        /// <param name="selector">The selector string.</param>
        public DataMatrixEcc200(HtmlHelper helper, string selector = null)
            : base(helper, selector)
        {
            Initialize();
        }

        private void Initialize()
        {
            SymbolSize = Ecc200SymbolSize.SquareAuto;
            EncodingMode = Ecc200EncodingMode.Auto;
            StructuredAppend = false;
            StructureNumber = 0;
            FileIdentifier = 0;
        }

        #region Properties

        /// <summary>
        /// Gets or sets the symbol size.
        /// </summary>
        [Json(
#if CLIENTSIDE
            false
#endif
        )]
        [DefaultValue(Ecc200SymbolSize.SquareAuto)]
        public virtual Ecc200SymbolSize SymbolSize { get; set; }

        /// <summary>
        /// Gets or sets the encoding mode.
        /// </summary>
        [Json(
#if CLIENTSIDE
            false
#endif
        )]
        [DefaultValue(Ecc200EncodingMode.Auto)]
        public virtual Ecc200EncodingMode EncodingMode { get; set; }

        /// <summary>
        /// Gets or sets whether to enable structure append.
        /// </summary>
        [Json(
#if CLIENTSIDE
            false
#endif
        )]
        [DefaultValue(false)]
        public virtual bool StructuredAppend { get; set; }

        /// <summary>
        /// Gets or sets the structure number.
        /// </summary>
        [Json(
#if CLIENTSIDE
            false
#endif
        )]
        [DefaultValue(0)]
        public virtual int StructureNumber { get; set; }

        /// <summary>
        /// Gets or sets the file identifier.
        /// </summary>
        [Json(
#if CLIENTSIDE
            false
#endif
        )]
        [DefaultValue(0)]
        public virtual int FileIdentifier { get; set; }

        #endregion
    }
}
