using System;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using C1.Win.DorviRoBase;
using System.Windows.Forms;


namespace C1.Win.DorviRoBase
{
	/// <summary>
	/// Wrapper around a Font object. Usefull for overriding font settings of 
	/// e.g. LegendStyle or TextStyle.
	/// </summary>
	[TypeConverterAttribute(typeof(dorviRoTypeConverter))]
	public class baseChartFont
	{
		/// <summary>
		/// Cached Font; null means it is rebuilt from the fields on the next read of Font.
		/// </summary>
		private Font _font;

		private FontFamily _fam;
		private bool _fBold, _fItalic, _fUnderline, _fStrikeout;
		private float _fSize;
		private GraphicsUnit _fUnit;

		/// <summary>
		/// Keeps the given instance itself as the cache; a null font throws NullReferenceException
		/// at the first property read.
		/// </summary>
		private void init(Font font)
		{
			_fBold = font.Bold;
			_fItalic = font.Italic;
			_fUnderline = font.Underline;
			_fStrikeout = font.Strikeout;
			_fSize = font.Size;
			_fUnit = font.Unit;
			_fam = font.FontFamily;
			_font = font;
		}

		private void initFConstructors()
		{
			// The platform default control font seeds a wrapper built without arguments.
			init(Control.DefaultFont);
		}


		/// <summary>
		/// Creates a new font object.
		/// </summary>
		public baseChartFont()
		{
			initFConstructors();
		}

		/// <summary>
		/// Creates a new font object from a font object.
		/// </summary>
		/// <param name="font">The <see cref="Font"/> object to create the font object from.</param>
		public baseChartFont(Font font)
		{
			init(font);
		}

		/// <summary>
		/// Rebuilds from family, size, unit and style flags, e.g. Bold and Italic set gives
		/// FontStyle.Bold | FontStyle.Italic.
		/// </summary>
		private void UpdateFont()
		{
			FontStyle style = FontStyle.Regular;
			if (_fBold)
				style |= FontStyle.Bold;
			if (_fItalic)
				style |= FontStyle.Italic;
			if (_fUnderline)
				style |= FontStyle.Underline;
			if (_fStrikeout)
				style |= FontStyle.Strikeout;

			_font = new Font(_fam, _fSize, style, _fUnit);
		}

		/// <summary>
		/// Gets or sets a <see cref="Font"/> property based on this font.
		/// </summary>
		/// <value>
		/// A <see cref="Font"/> instance.
		/// </value>
		public Font Font
		{
			get
			{
				// Lazy rebuild means several setter calls in a row create only one Font.
				if (_font == null)
					UpdateFont();
				return _font;
			}
			set
			{
				init(value);
			}
		}

		/// <summary>
		/// Gets or sets the font name.
		/// </summary>
		/// <value>
		/// A <see cref="String"/> value.
		/// </value>
		public string Name
		{
			get
			{
				return _fam.Name;
			}
			set
			{
				// A new FontFamily is built only when the name differs; an unknown name makes
				// FontFamily throw. The cache is cleared either way.
				if (_fam.Name != value)
					_fam = new FontFamily(value);
				_font = null;
			}
		}

		/// <summary>
		/// Determines wether the font is rendered bold.
		/// </summary>
		/// <value>
		/// A <see cref="bool"/> value.
		/// </value>
		public bool Bold
		{
			get
			{
				return _fBold;
			}
			set
			{
				// Every setter clears the cache so the next Font read reflects the change.
				_fBold = value;
				_font = null;
			}
		}

		/// <summary>
		/// Determines wether the font is rendered italic.
		/// </summary>
		/// <value>
		/// A <see cref="bool"/> value.
		/// </value>
		public bool Italic
		{
			get
			{
				return _fItalic;
			}
			set
			{
				_fItalic = value;
				_font = null;
			}
		}

		/// <summary>
		/// Determines wether the font is rendered underlined.
		/// </summary>
		/// <value>
		/// A <see cref="bool"/> value.
		/// </value>
		public bool Underline
		{
			get
			{
				return _fUnderline;
			}
			set
			{
				_fUnderline = value;
				_font = null;
			}
		}

		/// <summary>
		/// Determines wether the font is rendered struck out.
		/// </summary>
		/// <value>
		/// A <see cref="bool"/> value.
		/// </value>
		public bool Strikeout
		{
			get
			{
				return _fStrikeout;
			}
			set
			{
				_fStrikeout = value;
				_font = null;
			}
		}

		/// <summary>
		/// Gets or sets the font size (em-size).
		/// </summary>
		/// <value>
		/// A <see cref="float"/> value.
		/// </value>
		public float Size
		{
			get
			{
				return _fSize;
			}
			set
			{
				_fSize = value;
				_font = null;
			}
		}
	}
}
