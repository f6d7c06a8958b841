using System;
using W = Windows.UI.Xaml.Media;
using Windows.UI;

namespace C1.Xaml.Excel
{
	/// <summary>
	/// Represents font attributes for conditional formatting.
	/// </summary>
	public sealed class XLFontFormatting
	{
		byte[] _nameBuffer;

		/// <summary>
		/// Internal use.
		/// </summary>
		public XLFontFormatting()
		{
			// -1 height means no height has been set.
			FontHeight = -1;
			// 400 is normal weight; Bold treats 700 or more as bold.
			FontWeight = 400;
			// The option marks start with the value 0xFC.
			Marks = (cfOptionMarks)0xFC;
		}

		// Font Name (size 64)
		internal string FontName { get; set; }

		/// <summary>
		/// Gets/Sets the font height.
		/// </summary>
		public int FontHeight { get; set; }

		/// <summary>
		/// Gets/Sets flags to define whether the text is none, subscript, or superscript style.
		/// </summary>
		public XLFontScript Escapement { get; set; }

		/// <summary>
		/// Gets/Sets the style of the underline formatting.
		/// </summary>
		public XLUnderlineStyle Underline { get; set; }

		internal XLFontScript EscapementModified { get; set; }
		internal XLUnderlineStyle UnderlineModified { get; set; }
		/// <summary>
		/// Gets/Sets the font weight.
		/// </summary>
		public int FontWeight { get; set; }
		internal int FontWeightModified { get; set; }

		/// <summary>
		/// Gets or sets the color of font.
		/// </summary>
		public Color FontColor { get; set; }

		/// <summary>
		/// Gets/Sets whether to use the Bold font format.
		/// </summary>
		public bool Bold { get { return this.FontWeight >= 700; } set { this.FontWeight = value ? 700 : 400; } }

		/// <summary>
		/// Gets/Sets whether to use the Italic font format.
		/// </summary>
		public bool Italic
		{
			get
			{
				// Italic and strikeout are bits of the private Options field, not separate fields.
				return (this.Options & cfFontOptions.Posture) != 0;
			}
			set
			{
				if (value)
					this.Options |= cfFontOptions.Posture;
				else
					this.Options &= ~cfFontOptions.Posture;
			}
		}

		/// <summary>
		/// Gets/Sets whether to use the cancel font format.
		/// </summary>
		public bool Strikeout
		{
			get
			{
				return (this.Options & cfFontOptions.Cancellation) != 0;
			}
			set
			{
				if (value)
					this.Options |= cfFontOptions.Cancellation;
				else
					this.Options &= ~cfFontOptions.Cancellation;
			}
		}

		private byte[] NameBuffer
		{
			get
			{
				// With no buffer a fresh zeroed array is returned each time and not stored, so
				// writes to it are lost.
				if (_nameBuffer == null)
					return new byte[64];

				// A buffer of another length is replaced by a 64-byte copy, truncated or
				// zero-padded.
				if (_nameBuffer.Length != 64)
				{
					var arr = _nameBuffer;
					_nameBuffer = new byte[64];
					Array.Copy(arr, 0, _nameBuffer, 0, Math.Min(64, arr.Length));
				}
				return _nameBuffer;
			}
			set { _nameBuffer = value; }
		}
		private cfFontOptions Options { get; set; }
		private cfOptionMarks Marks { get; set; }
	}

	/// <summary>
	/// Represents borders attributes for conditional formatting.
	/// </summary>
	public sealed class XLBorderFormatting
	{
		/// <summary>
		/// Internal use.
		/// </summary>
		public XLBorderFormatting()
		{
		}

		/// <summary>
		/// Gets or sets the line style of left border.
		/// </summary>
		public XLLineStyleEnum LeftBorder { get; set; }

		/// <summary>
		/// Gets or sets the line style of right border.
		/// </summary>
		public XLLineStyleEnum RightBorder { get; set; }

		/// <summary>
		/// Gets or sets the line style of top border.
		/// </summary>
		public XLLineStyleEnum TopBorder { get; set; }

		/// <summary>
		/// Gets or sets the line style of bottom border.
		/// </summary>
		public XLLineStyleEnum BottomBorder { get; set; }

		/// <summary>
		/// Gets or sets the color of left border.
		/// </summary>
		public Color LeftColor { get; set; }

		/// <summary>
		/// Gets or sets the color of right border.
		/// </summary>
		public Color RightColor { get; set; }

		/// <summary>
		/// Gets or sets the color of top border.
		/// </summary>
		public Color TopColor { get; set; }

		/// <summary>
		/// Gets or sets the color of bottom border.
		/// </summary>
		public Color BottomColor { get; set; }

		/// <summary>
		/// Gets or sets the diagonal flags.
		/// </summary>
		public XLDiagonalFlags Diagonal { get; set; }

		/// <summary>
		/// Gets or sets the style of diagonal border.
		/// </summary>
		public XLLineStyleEnum DiagonalStyle { get; set; }

		/// <summary>
		/// Gets or sets the color of diagonal border.
		/// </summary>
		public Color DiagonalColor { get; set; }
	}

	/// <summary>
	/// Represents pattern attributes for conditional formatting.
	/// </summary>
	public sealed class XLPatternFormatting
	{

		/// <summary>
		/// Internal use.
		/// </summary>
		public XLPatternFormatting()
		{
		}

		/// <summary>
		/// Gets/Sets the fill pattern.
		/// </summary>
		public XLPatternEnum Pattern { get; set; }

		/// <summary>
		/// Gets/Sets the background color of the pattern.
		/// </summary>
		public Color BackColor { get; set; }

		/// <summary>
		/// Gets/Sets the foreground color of the pattern.
		/// </summary>
		public Color ForeColor { get; set; }
	}
}
