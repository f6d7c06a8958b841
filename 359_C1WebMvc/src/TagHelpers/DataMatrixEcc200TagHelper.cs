using Microsoft.AspNetCore.Razor.TagHelpers;

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// Tag helper for the ECC200 Data Matrix barcode, including its Structured Append fields.
    /// </summary>
    [HtmlTargetElement("c1-data-matrix-ecc200")]
    public class DataMatrixEcc200TagHelper : DataMatrixBaseTagHelper<DataMatrixEcc200>
    {
        #region object model
        /// <summary>
        /// Gets or sets the symbol size of the Data Matrix ECC200 code that is to be used.
        /// </summary>
        public virtual Ecc200SymbolSize SymbolSize
        {
            get { return TObject.SymbolSize; }
            set { TObject.SymbolSize = value; }
        }

        /// <summary>
        /// Gets or sets the encoding mode of the Data Matrix ECC200 code that is to be used.
        /// </summary>
        public virtual Ecc200EncodingMode EncodingMode
        {
            get { return TObject.EncodingMode; }
            set { TObject.EncodingMode = value; }
        }

        /// <summary>
        /// Gets or sets whether the code should contain Structured Append fields.
        /// </summary>
        public virtual bool StructuredAppend
        {
            get { return TObject.StructuredAppend; }
            set { TObject.StructuredAppend = value; }
        }

        /// <summary>
        /// Gets or sets the structure number that is to be encoded when <see cref="StructuredAppend"/> is <c>true</c>.
        /// </summary>
        public virtual int StructureNumber
        {
            // Used only when StructuredAppend is true. Otherwise it is carried to the control but
            // does not affect the encoding.
            get { return TObject.StructureNumber; }
            set { TObject.StructureNumber = value; }
        }

        /// <summary>
        /// Gets or sets the file identifier that is to be encoded when <see cref="StructuredAppend"/> is <c>true</c>.
        /// </summary>
        public virtual int FileIdentifier
        {
            // Like StructureNumber, this is encoded only when StructuredAppend is true.
            get { return TObject.FileIdentifier; }
            set { TObject.FileIdentifier = value; }
        }
        #endregion object model
    }
}
