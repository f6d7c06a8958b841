using Microsoft.AspNetCore.Razor.TagHelpers;

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// Tag helper for the ECC000 Data Matrix barcode. Its version and symbol size are forwarded
    /// directly to the control.
    /// </summary>
    [HtmlTargetElement("c1-data-matrix-ecc000")]
    public class DataMatrixEcc000TagHelper : DataMatrixBaseTagHelper<DataMatrixEcc000>
    {
        #region object model
        /// <summary>
        /// Gets or sets the version  of the Data Matrix code that is to be used.
        /// </summary>
        public virtual DataMatrixVersion Version
        {
            get { return TObject.Version; }
            set { TObject.Version = value; }
        }

        /// <summary>
        /// Gets or sets the symbol size of the Data Matrix code that is to be used.
        /// </summary>
        public virtual Ecc000_140SymbolSize SymbolSize
        {
            // This symbol size enum is distinct from the ECC200 one, so the two tags cannot share
            // values.
            get { return TObject.SymbolSize; }
            set { TObject.SymbolSize = value; }
        }
        #endregion object model
    }
}
