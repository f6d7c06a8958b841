namespace C1.TorveRex
{
    /// <summary>
    /// Represents a PDF AcroFrom radio button.
    /// </summary>
    public class PdfRadioButton : PdfRadioCheckBase
    {
        internal PdfAcrofield _af;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfRadioButton"/> class.
        /// </summary>
        public PdfRadioButton()
            : base()
        {
        }

        internal override PdfFieldType FieldType
        {
            get
            {
                // This is what sets a radio button apart from PdfCheckBox, which shares its base
                // class and value handling.
                return PdfFieldType.RadioButton;
            }
        }
    }
}
