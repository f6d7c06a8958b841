using System.Drawing;

namespace C1.TorveRex
{
    /// <summary>
    /// Base class for single line or multi-line text fields.
    /// </summary>
    public abstract class PdfTextFieldBase : PdfFieldBase
    {
        /// <summary>
        /// Determines whether the field is allowed for spell checking.
        /// </summary>
        public bool IsSpellCheck
        {
            // The flag is inverted: with no DoNotSpellCheck bit set, spell checking is on.
            get { return (_options & PdfAcrofieldFlags.DoNotSpellCheck) == 0; }
            set
            {
                if (!value)
                {
                    // Each flag setter touches only its own bit of _options and leaves all other
                    // flags as they were.
                    _options = _options | PdfAcrofieldFlags.DoNotSpellCheck;
                }
                else
                {
                    _options = _options & ~PdfAcrofieldFlags.DoNotSpellCheck;
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of a <see cref="PdfTextFieldBase"/> object.
        /// </summary>
        protected PdfTextFieldBase()
        {

        }
    }

    /// <summary>
    /// Represents a text box field.
    /// </summary>
    public class PdfTextBox : PdfTextFieldBase
    {

        internal StringAlignment _alignment;
        private int _maxLength;

        /// <summary>
        /// Initializes a new instance of a <see cref="PdfTextBox"/> object.
        /// </summary>
        public PdfTextBox()
        {
            // Text starts near-aligned unless Alignment is set.
            _alignment = StringAlignment.Near;
        }

        /// <summary>
        /// Determines whether the field can contain multiple lines of text.
        /// </summary>
        public bool IsMultiline
        {
            // Multiline is true only while its flag bit is set in _options.
            get { return (_options & PdfAcrofieldFlags.Multiline) != 0; }
            set
            {
                if (value)
                {
                    _options = _options | PdfAcrofieldFlags.Multiline;
                }
                else
                {
                    _options = _options & ~PdfAcrofieldFlags.Multiline;
                }
            }
        }

        /// <summary>
        /// Determines whether the text is rendered with a password character instead of the actual characters.
        /// </summary>
        public bool IsPassword
        {
            get { return (_options & PdfAcrofieldFlags.Password) != 0; }
            set
            {
                if (value)
                {
                    _options = _options | PdfAcrofieldFlags.Password;
                }
                else
                {
                    _options = _options & ~PdfAcrofieldFlags.Password;
                }
            }
        }

        /// <summary>
        /// Determines whether the field holds the path of a file.
        /// </summary>
        public bool IsFileSelect
        {
            get { return (_options & PdfAcrofieldFlags.FileSelect) != 0; }
            set
            {
                if (value)
                {
                    _options = _options | PdfAcrofieldFlags.FileSelect;
                }
                else
                {
                    _options = _options & ~PdfAcrofieldFlags.FileSelect;
                }
            }
        }

        /// <summary>
        /// Determines whether the text box has text scrolling set.
        /// </summary>
        public bool IsScroll
        {
            // The flag is inverted like IsSpellCheck: scrolling is on unless DoNotScroll is set,
            // so the default allows scrolling.
            get { return (_options & PdfAcrofieldFlags.DoNotScroll) == 0; }
            set
            {
                if (!value)
                {
                    _options = _options | PdfAcrofieldFlags.DoNotScroll;
                }
                else
                {
                    _options = _options & ~PdfAcrofieldFlags.DoNotScroll;
                }
            }
        }

        /// <summary>
        /// The text alignment. 
        /// </summary>
        public override StringAlignment Alignment
        {
            get { return _alignment; }
            set
            {
                // Any StringAlignment value is accepted as is.
                _alignment = value;
            }
        }

        /// <summary>
        /// The maximum number of characters in the field.
        /// </summary>
        public int MaxLength 
        {
            get { return _maxLength; }
            set
            {
                // The value is stored without range checks, so zero and negative values are kept
                // as given.
                _maxLength = value;
            }
        }

        internal override PdfFieldType FieldType 
        {
            // Every text box, in any mode, reports the Text field type.
            get { return PdfFieldType.Text; }        
        }
    }
}
