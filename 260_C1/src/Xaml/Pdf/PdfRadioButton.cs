namespace C1.Xaml.Pdf
{
    /// <summary>
    /// Represents PDF radio button field.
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

        /// <summary>
        /// A radio button with an unset checkmark type resolves to Circle, which makes IsRadio
        /// true.
        /// </summary>
        internal override PdfFieldType FieldType
        {
            get { return PdfFieldType.RadioButton; }
        }
    }
}
