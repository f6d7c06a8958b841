/*
 * Holds the font and text color for week titles. When no font is set on this style, it hands out
 * the inherited font shrunk by FontSizeOffset. That derived font is cached, disposed when replaced
 * or when the style is disposed, and pushed into target styles by ApplyToStyle.
 */
using System.ComponentModel;
using System.Drawing;
using System;
using System.ComponentModel.Design.Serialization;
using System.Collections.Generic;
using C1.Framework;
using C1.Win.Calendar.Localization;

namespace C1.Win.Calendar.UI
{
	public class WeekTitleStyle : BaseStyle, ITextStyle
	{
		internal const int FontSizeOffset = 2;

		/// <summary>
		/// Key is the font the derived one was made from, which may be null. Value is the derived
		/// font, which this style created and owns.
		/// </summary>
		private KeyValuePair<Font, Font>? _customFont = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && _customFont.HasValue)
			{
				// Only the derived font is disposed; the key font belongs to whoever supplied it.
				_customFont.Value.Value.Dispose();
				_customFont = null;
			}

			base.Dispose(disposing);
		}

		public override bool ApplyToStyle(Framework.Style dst)
		{
			base.ApplyToStyle(dst);

			// Overwrites whatever font the base call copied, so an uninitialized style passes on
			// the smaller derived font.
			dst.Font = Font;

			return true;
		}

		[C1Description("WeekTitleStyle.Font", "Gets or sets text font of WeekTitle element.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Font Font
		{
			get
			{
				var value = (Font)GetProperty("Font");
				var source = value;
				if (!IsInitialized("Font"))
				{
					if (_customFont.HasValue)
					{
						// The source is compared before the null fallback below, so a null source
						// also hits the cache.
						if (_customFont.Value.Key == value)
						{
							return _customFont.Value.Value;
						}
					}

					if (_customFont.HasValue)
					{
						_customFont.Value.Value.Dispose();
						_customFont = null;
					}

					var style = FontStyle.Regular;
					if (value == null)
					{
						value = SystemFonts.DefaultFont;
					}
					if (value.Bold)
					{
						style |= FontStyle.Bold;
					}

					if (value.Underline)
					{
						style |= FontStyle.Underline;
					}

					if (value.Strikeout)
					{
						style |= FontStyle.Strikeout;
					}

					if (value.Italic)
					{
						style |= FontStyle.Italic;
					}

					// For example, a 9 source gives 7, and a 2.5 source gives 1 because of the
					// lower bound. The font family and the bold, underline, strikeout and italic
					// flags are kept.
					var font = new Font(value.FontFamily, Math.Max(1, value.Size - FontSizeOffset), style);
					_customFont = new KeyValuePair<Font, Font>(source, font);
					return font;
				}

				return value;
			}
			set { SetProperty(value, "Font"); }
		}

		public bool ShouldSerializeFont()
		{
			return !IsDefaultProperty("Font");
		}

		public void ResetFont()
		{
			ResetProperty("Font", SystemFonts.DefaultFont);
		}

		[C1Description("WeekTitleStyle.ForeColor", "Gets or sets the System.Drawing.Color used to paint the text of WeekTitle element.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Color ForeColor
		{
			get { return (Color)GetProperty("ForeColor"); }
			set { SetProperty(value, "ForeColor"); }
		}

		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializeForeColor()
		{
			return !IsDefaultProperty("ForeColor");
		}

		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal void ResetForeColor()
		{
			ResetProperty("ForeColor", Color.Black);
		}
	}
}
