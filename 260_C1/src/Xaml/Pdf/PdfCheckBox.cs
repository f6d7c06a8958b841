namespace C1.Xaml.Pdf
{
    /// <summary>
    /// Represents PDF check box field.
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

        /// <summary>
        /// A check box with an unset checkmark type resolves to Check. Its value is a bool.
        /// </summary>
        internal override PdfFieldType FieldType
        {
            get { return PdfFieldType.CheckBox; }
        }
    }
}
