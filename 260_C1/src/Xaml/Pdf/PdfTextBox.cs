using XamlWindows = Windows.UI.Xaml;

namespace C1.Xaml.Pdf
{
    /// <summary>
    /// Represents PDF acro form text field.
    /// </summary>
    public class PdfTextBox : PdfTextFieldBase
    {
        /// <summary>
        /// Text starts left-aligned unless Alignment is changed.
        /// </summary>
        internal XamlWindows.HorizontalAlignment _alignment = XamlWindows.HorizontalAlignment.Left;
        /// <summary>
        /// Zero is the starting value. The setter does no range check, so negative values are
        /// stored as given.
        /// </summary>
        private int _maxLength = 0;

        /// <summary>
        /// Initializes a new instance of a <see cref="PdfTextBox"/> class.
        /// </summary>
        public PdfTextBox()
            : base()
        {
        }

        /// <summary>
        /// Gets or sets whether generated PDF's text-box will be multiline input field.
        /// </summary>
        public bool IsMultiline
        {
            get
            {
                // Multiline, Password and FileSelect each toggle only their own bit in the shared
                // option value.
                return ((_options & PdfAcrofieldFlags.Multiline) != 0);
            }
            set
            {
                if (value == true)
                {
                    _options |= PdfAcrofieldFlags.Multiline;
                }
                else
                {
                    _options = (_options & ~(PdfAcrofieldFlags.Multiline));
                }
            }
        }

        /// <summary>
        /// Gets or sets whether generated PDF's text-box will be password input field.
        /// </summary>
        public bool IsPassword
        {
            get
            {
                return ((_options & PdfAcrofieldFlags.Password) != 0);
            }
            set
            {
                if (value == true)
                {
                    _options |= PdfAcrofieldFlags.Password;
                }
                else
                {
                    _options = (_options & ~(PdfAcrofieldFlags.Password));
                }
            }
        }

        /// <summary>
        /// Gets or sets whether generated PDF's text-box value will represent file path.
        /// </summary>
        public bool IsFileSelect
        {
            get
            {
                return ((_options & PdfAcrofieldFlags.FileSelect) != 0);
            }
            set
            {
                if (value == true)
                {
                    _options |= PdfAcrofieldFlags.FileSelect;
                }
                else
                {
                    _options = (_options & ~(PdfAcrofieldFlags.FileSelect));
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the input will allows scrolling of long text.
        /// Default value is True.
        /// </summary>
        public bool IsScroll
        {
            get
            {
                // Scrolling is stored inverted as DoNotScroll, so a new text box reports true, and
                // setting false sets that bit.
                return ((_options & PdfAcrofieldFlags.DoNotScroll) == 0);
            }
            set
            {
                if (value == false)
                {
                    _options |= PdfAcrofieldFlags.DoNotScroll;
                }
                else
                {
                    _options = (_options & ~(PdfAcrofieldFlags.DoNotScroll));
                }
            }
        }

        /// <summary>
        /// Gets or sets text alignment of the field.
        /// Default value is <see cref="XamlWindows.HorizontalAlignment.Left"/>.
        /// </summary>
        public XamlWindows.HorizontalAlignment Alignment
        {
            get { return _alignment; }
            set { _alignment = value; }
        }

        /// <summary>
        /// Returns or sets maximum text length of the field.
        /// </summary>
        public int MaxLength
        {
            get { return _maxLength; }
            set
            {
                _maxLength = value;
            }
        }

        internal override PdfFieldType FieldType
        {
            // This type tag picks the text-field form of the field when it is written.
            get { return PdfFieldType.Text; }
        }
    }
}
