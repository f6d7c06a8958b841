using C1.Util;
using System;
using Windows.Storage;
using DInfo = System.IO.DirectoryInfo;
using FInfo = System.IO.FileInfo;
using Exception = System.Exception;
using Console = System.Diagnostics.Debug;
using Windows.UI.Text;
using Windows.UI.Xaml.Documents;

namespace C1.Xaml.Pdf
{
    /// <summary>
    /// Encapsulates a font style, size, and family grouped together.
    /// </summary>
    public class Font
    {
        private string _name;
        private double _size;
        private PdfFontStyle _style;
        /// <overloads>
        /// Initializes a new instance of the Font class.
        /// </overloads>
        /// <summary>
        /// Initializes a new instance of <see cref="Font"/> with the specified name and size.
        /// </summary>
        /// <param name="name">The name of the <see cref="Font"/></param>
        /// <param name="sizeInPoints">The size in points of the new font.</param>
        /// <param name="style">Font style.</param>
        public Font(string name, double sizeInPoints, PdfFontStyle style)
        {
            this._name = name;
            this._size = sizeInPoints;
            _style = style;
        }

        /// <summary>
        /// Initializes a new instance of <see cref="Font"/> with the specified name and size.
        /// </summary>
        /// <param name="name">The name of the <see cref="Font"/></param>
        /// <param name="sizeInPoints">The size in points of the new font.</param>
        public Font(string name, double sizeInPoints) : this(name, sizeInPoints, PdfFontStyle.Regular) { }

        /// <summary>
        /// Converts a XAML font size in device-independent pixels (1/96 inch) to points; for
        /// example, a size of 16 at scale 1 gives 16 / 96 * 72 = 12 points.
        /// </summary>
        internal Font(Inline inline, double scale)
        {
            _size = (inline.FontSize / 96.0) * 72.0 * scale;
            _name = (inline.FontFamily == null) ? string.Empty : inline.FontFamily.Source;
            // A weight of 600 (SemiBold) or more counts as bold; lighter weights stay regular.
            if (inline.FontWeight.Weight >= 600)
            {
                _style |= PdfFontStyle.Bold;
            }

            // Oblique is mapped to Italic because the PDF style has no separate oblique flag.
            if (inline.FontStyle == FontStyle.Oblique || inline.FontStyle == FontStyle.Italic)
            {
                _style |= PdfFontStyle.Italic;
            }
        }

      
        /// <summary>
        /// Initializes a new instance of <see cref="Font"/>.
        /// </summary>
        /// <param name="style">Font style.</param>
        /// <param name="sizeInPoints">The size in points of the new font.</param>
        /// <param name="subset">Font subset.</param>
        internal Font(PdfFontStyle style, double sizeInPoints, FontSubSet subset)
            : this(string.Empty, sizeInPoints, style)
        {
            Init(subset);
        }

        /// <summary>
        /// Initializes a new instance of <see cref="Font"/>.
        /// </summary>
        /// <param name="style"></param>
        /// <param name="sizeInPoints">The size in points of the new font.</param>
        /// <param name="fontData">Raw font data.</param>
        public Font(PdfFontStyle style, double sizeInPoints, byte[] fontData)
            : this(string.Empty, sizeInPoints, style)
        {
            Init(RawFontSubSet.GetFontSubSet(fontData));
        }

        /// <summary>
        /// Takes the font name from the subset and registers the subset under a key built from that
        /// name and this font's bold and italic flags, so lookups by the same name and style find
        /// it.
        /// </summary>
        private void Init(FontSubSet fss)
        {
            _name = fss.FontName;
            fss._fontKey = new FontKey(_name, Bold, Italic);
            FontSubSet.SetFontSubSet(fss);
        }

		/// <summary>
		/// Gets the font name.
		/// </summary>
		public string Name
		{
			get { return _name; }
		}

		/// <summary>
		/// Gets the em-size of this font.
		/// </summary>
		public double Size
		{
			get { return _size; }
		}

		/// <summary>
		/// Gets the style information for this font.
		/// </summary>
		public PdfFontStyle Style
		{
			get { return _style; }
		}

		/// <summary>
		/// Gets a value indicating whether this font has the Bold style.
		/// </summary>
		public bool Bold
		{
			get { return (_style & PdfFontStyle.Bold) != 0; }
		}

		/// <summary>
		/// Gets a value indicating whether this font has the Italic style.
		/// </summary>
		public bool Italic
		{
			get { return (_style & PdfFontStyle.Italic) != 0; }
		}

		/// <summary>
		/// Gets a value indicating whether this font has the Underline style.
		/// </summary>
		public bool Underline
		{
			get { return (_style & PdfFontStyle.Underline) != 0; }
		}

		/// <summary>
		/// Gets a value indicating whether this font has the Strikeout style.
		/// </summary>
		public bool Strikeout
		{
			get { return (_style & PdfFontStyle.Strikeout) != 0; }
		}

		/// <summary>
		/// Gets or sets a byte value that specifies the GDI character set of this font.
		/// </summary>
		public byte GdiCharSet { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this font is a GDI vertical font.
		/// </summary>
		public bool GdiVerticalFont { get; set; }

        /// <summary>
        /// Narrowed to float for callers that work in single precision, so very precise sizes lose
        /// some digits.
        /// </summary>
        internal float SizeInPoints
		{
			get { return (float)_size; }
        }
    }
}
