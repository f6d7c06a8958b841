using System;

#if WINFORMS
namespace C1.Win.FlexReport
#else
namespace C1.Xaml.FlexReport
#endif
{
	/// <summary>
	/// Bit flags that combine, for example Bold | Italic = 3.
	/// </summary>
	[Flags]
	internal enum FontStyle
	{
		Regular = 0,
		Bold = 1,
		Italic = 2,
		Underline = 4,
		Strikeout = 8,
	}

	internal class Font
	{
		public readonly string Name;
		public readonly FontStyle Style;
		public readonly float Size;
		public readonly byte GdiCharSet;

		public Font(string name, float size, FontStyle style, byte gdiCharSet)
		{
			Name = name;
			Size = size;
			Style = style;
			GdiCharSet = gdiCharSet;
		}

		/// <summary>
		/// Shorthand constructors always use character set 1.
		/// </summary>
		public Font(string name, float size)
			: this(name, size, FontStyle.Regular, (byte)1) { }

		/// <summary>
		/// Keeps the name, size and character set of the given font and replaces only the style.
		/// </summary>
		public Font(Font font, FontStyle style)
			: this(font.Name, font.Size, style, font.GdiCharSet) { }

		public Font(string name, float size, FontStyle style)
			: this(name, size, style, (byte)1) { }

		public override int GetHashCode()
		{
			return StringComparer.OrdinalIgnoreCase.GetHashCode(Name) ^ (int)Style ^ (int)Size ^ GdiCharSet;
		}

		public override bool Equals(object obj)
		{
			var other = obj as Font;
			if (other == null) return false;
			// Names compare ignoring case. Size must match exactly as a float.
			return String.Compare(Name, other.Name, StringComparison.OrdinalIgnoreCase) == 0 && Style == other.Style && Size == other.Size && GdiCharSet == other.GdiCharSet;
		}

		/// <summary>
		/// Each property tests one bit, so Style 3 makes both Bold and Italic true.
		/// </summary>
		// The document library's font holds the same four values; the style keys and measurements of the fields
		// use one or the other.
#if WINFORMS
		public static implicit operator C1.Win.BeldaTor.Util.Font(Font f)
#else
		public static implicit operator C1.Xaml.Document.Util.Font(Font f)
#endif
		{
#if WINFORMS
			return f == null ? null : new C1.Win.BeldaTor.Util.Font(f.Name, f.Size, (C1.Win.BeldaTor.Util.FontStyle)(int)f.Style, f.GdiCharSet);
#else
			return f == null ? null : new C1.Xaml.Document.Util.Font(f.Name, f.Size, (C1.Xaml.Document.Util.FontStyle)(int)f.Style, f.GdiCharSet);
#endif
		}

#if WINFORMS
		public static implicit operator Font(C1.Win.BeldaTor.Util.Font f)
#else
		public static implicit operator Font(C1.Xaml.Document.Util.Font f)
#endif
		{
			return f == null ? null : new Font(f.Name, f.Size, (FontStyle)(int)f.Style, f.GdiCharSet);
		}

		public bool Bold { get { return (Style & FontStyle.Bold) != 0; } }
		public bool Italic { get { return (Style & FontStyle.Italic) != 0; } }
		public bool Strikeout { get { return (Style & FontStyle.Strikeout) != 0; } }
		public bool Underline { get { return (Style & FontStyle.Underline) != 0; } }
	}
}
