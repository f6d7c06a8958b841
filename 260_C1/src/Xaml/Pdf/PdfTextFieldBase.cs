namespace C1.Xaml.Pdf
{
    /// <summary>
    /// Represents PDF acro form text field.
    /// </summary>
    public abstract class PdfTextFieldBase : PdfFieldBase
    {
        /// <summary>
        /// Gets or sets whether the field is to be spell.
        /// </summary>
        public bool IsSpellCheck
        {
            get
            {
                // The flag is stored inverted, so spell checking is on until it is turned off, and
                // turning it off sets DoNotSpellCheck.
                return ((_options & PdfAcrofieldFlags.DoNotSpellCheck) == 0);
            }
            set
            {
                if (value == false)
                {
                    _options |= PdfAcrofieldFlags.DoNotSpellCheck;
                }
                else
                {
                    _options = (_options & ~(PdfAcrofieldFlags.DoNotSpellCheck));
                }
            }
        }
    }
}
