namespace C1.Xaml.Pdf
{
    /// <summary>
    /// Represents PDF acro form combo list field.
    /// </summary>
    public class PdfComboBox : PdfComboListBase
    {
        /// <summary>
        /// Initializes a new instance of a <see cref="PdfComboBox"/> class.
        /// </summary>
        public PdfComboBox()
            : base()
        {
            // Every new combo box is a drop-down with the Edit and Sort bits also set.
            _options |= PdfAcrofieldFlags.Combo | PdfAcrofieldFlags.Edit | PdfAcrofieldFlags.Sort;
        }

        internal override PdfFieldType FieldType
        {
            get { return PdfFieldType.Combo; }
        }
    }
}
