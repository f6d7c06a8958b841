namespace C1.TorveRex
{
    /// <summary>
    /// Represents a PDF AcroFrom combo box.
    /// </summary>
    public class PdfComboBox : PdfComboListBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfComboBox"/> class.
        /// </summary>
        public PdfComboBox()
            : base()
        {
            // Uses OR so flags set by the base constructor survive. It adds combo style, editable
            // text and sorted items.
            _options |= PdfAcrofieldFlags.Combo | PdfAcrofieldFlags.Edit | PdfAcrofieldFlags.Sort;
        }

        internal override PdfFieldType FieldType
        {
            get
            {
                return PdfFieldType.Combo;
            }
        }
    }
}
