using System;
using System.ComponentModel;
using System.Linq;

namespace C1.Xaml.Document.Util
{
    /// <summary>
    /// Defines a particular format for text, including font face, size, and style attributes. 
    /// </summary>
    /// <remarks> 
    /// This class is used internally by <see cref="C1Graphics"/> to represent a text font.
    /// </remarks>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class Font
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="Font"/> class with the specified attributes.
		/// </summary>
		/// <param name="name">A <see cref="String"/> representation of the font family name.</param>
		/// <param name="size">The size, in points, of the new font.</param>
		/// <param name="style">A <see cref="FontStyle"/> object that contains style information for the new font.</param>
		public Font(string name, float size, FontStyle style, byte gdiCharSet)
		{
			// All four values are readonly fields, so a Font never changes after construction and
			// can serve as a dictionary key.
			Name = name;
			Size = size;
			Style = style;
			// The shorter constructors pass 1 here, so every Font built without an explicit
			// character set carries that value.
			GdiCharSet = gdiCharSet;
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="Font"/> class with the specified attributes.
        /// </summary>
        /// <param name="name">A <see cref="String"/> representation of the font family name.</param>
        /// <param name="size">The size, in points, of the new font.</param>
        public Font(string name, float size) : this(name, size, FontStyle.Regular, 1)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Font"/> class with the specified attributes.
        /// </summary>
        /// <param name="font">An existing font.</param>
        /// <param name="style">A <see cref="FontStyle"/> object that contains style information for the new font.</param>
        public Font(Font font, FontStyle style) : this(font.Name, font.Size, style, font.GdiCharSet)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Font"/> class with the specified attributes.
        /// </summary>
        /// <param name="name">A <see cref="String"/> representation of the font family name.</param>
        /// <param name="size">The size, in points, of the new font.</param>
        /// <param name="style">A <see cref="FontStyle"/> object that contains style information for the new font.</param>
        public Font(string name, float size, FontStyle style) : this(name, size, style, 1)
        {
        }

        /// <summary>
        /// Gets the hash code of this <see cref="Font" /> instance.
        /// </summary>
        /// <returns>
        /// The hash code of this <see cref="Font" /> instance.
        /// </returns>
        public override int GetHashCode()
        {
            // Size is truncated to int before mixing, so 10.2 and 10.7 hash alike; that stays
            // valid because equal fonts have equal sizes, and the name hashes ignoring case as
            // Equals compares it.
            return StringComparer.OrdinalIgnoreCase.GetHashCode(Name) ^ (int)Style ^ (int)Size ^ GdiCharSet;
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj">The <see cref="Object" /> to compare with the current <see cref="Font" />.</param>
        /// <returns>
        /// <c>true</c> if the specified <see cref="Object" /> is equal to this <see cref="Font" />;
        /// otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            Font other = obj as Font;
            if (other == null) return false;
            // Names compare case-insensitively but size compares exactly, so 10f and 10.0001f are
            // different fonts even though they hash the same.
            return string.Compare(Name, other.Name, StringComparison.OrdinalIgnoreCase) == 0
                && Style == other.Style
                && Size == other.Size
                && GdiCharSet == other.GdiCharSet;
        }

        /// <summary>
        /// Gets font attribute whether bold.
        /// </summary>
        public bool Bold
        {
            // Style is a flag set, so Bold, Italic, Strikeout and Underline can all be true at
            // once; each property tests a single bit.
            get { return (Style & FontStyle.Bold) != 0; }
        }

        /// <summary>
        /// Gets font attribute whether italic.
        /// </summary>
        public bool Italic
        {
            get { return (Style & FontStyle.Italic) != 0; }
        }

        /// <summary>
        /// Gets font attribute whether strikeout.
        /// </summary>
        public bool Strikeout
        {
            get { return (Style & FontStyle.Strikeout) != 0; }
        }

        /// <summary>
        /// Gets font attribute whether underline.
        /// </summary>
        public bool Underline
        {
            get { return (Style & FontStyle.Underline) != 0; }
        }

        /// <summary>
        /// The name or family name that is derived from the font object.
        /// Specifies the typeface name of a font.
        /// </summary>
        public readonly string Name;

        /// <summary>
        /// The font style that is derived from the font object.
        /// Specifies attributes of the font's character glyphs.
        /// </summary>
        public readonly FontStyle Style;

        /// <summary>
        /// The size, in points, that is derived from the font object.
        /// Specifies the font size of a font.
        /// </summary>
        public readonly float Size;

        /// <summary>
        /// The character set for GDI that is derived from the font object.
        /// Specifies the character set of the text in an EXTLOGFONT structure.
        /// </summary>
        public readonly byte GdiCharSet;
    }
}
