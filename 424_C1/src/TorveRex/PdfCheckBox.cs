namespace C1.TorveRex
{
    /// <summary>
    /// Represents a PDF AcroFrom check box.
    /// </summary>
    public class PdfCheckBox : PdfRadioCheckBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfCheckBox"/> class.
        /// </summary>
        public PdfCheckBox()
            : base()
        {
        }

        internal override PdfFieldType FieldType
        {
            get
            {
                // This is the only member that sets a check box apart from PdfRadioButton. Both
                // share PdfRadioCheckBase.
                return PdfFieldType.CheckBox;
            }
        }
    }
}
