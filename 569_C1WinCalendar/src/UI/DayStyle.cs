using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using C1.Framework;
using C1.Win.Calendar.Localization;
using C1.Win.C1Themes;
using SmartAssembly.Attributes;
using StyleFont = System.Drawing.Font;
using Reflection = System.Reflection;

namespace C1.Win.Calendar.UI
{
	/// <summary>
	/// Defines the common properties for day element.
	/// </summary>
	public class DayStyle : BaseStyle, ITextStyle
	{
		#region ** const
		const string c_ordinary = "Ordinary";
		const string c_bolded = "Bolded";
		#endregion

		#region ** fields 
		/// <summary>
		/// Cached derived font. Key is the parent font it was built from and Value is the bold font
		/// made from it. This style creates and owns Value and disposes it when it is replaced or
		/// on Dispose.
		/// </summary>
		KeyValuePair<StyleFont, StyleFont>? _boldFont = null; // field for cash bold font. 
		#endregion

		#region ** constructor

		internal DayStyle()
		{
		}

		internal DayStyle(Style style)
			: base(style.Name)
		{
			Padding = style.Padding;
			Margins = style.Margins;
			BackColor = style.BackColor;
			Border = style.Border;
			BorderColor = style.BorderColor;
			HorizontalAlignment = style.HorizontalAlignment;
			VerticalAlignment = style.VerticalAlignment;
			Font = style.Font;
			ForeColor = style.ForeColor;
		}
		#endregion

		#region Public properties

		/// <summary>
		/// Gets or sets text font of day element.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[C1Description("DayStyle.Font", "Gets or sets text font of day element.")]
		public virtual StyleFont Font
		{
			get
			{
				StyleFont fo = (StyleFont)GetProperty("Font");
				// Only the Bolded style derives its font. If it has no font of its own and the
				// parent has one, it returns a bold variant of the parent font.
				if (Name == c_bolded)
				{
					StyleFont parentFont = (Parent as DayStyle)?.Font;
					if (parentFont != null && !IsInitialized("Font"))
					{
						// check for cashed font
						if (_boldFont != null)
						{
							// This is a reference comparison, so a new parent Font instance
							// rebuilds the cache even if its face and size are the same.
							if (_boldFont.Value.Key == parentFont)
							{
								return _boldFont.Value.Value;
							}
						}

						// check if bolded
						if (!parentFont.Bold)
						{
							// remove previous cashing font
							if (_boldFont != null)
							{
								// The previous bold font was created here, so it is disposed
								// before being replaced. A caller that kept the old returned font
								// cannot use it after the parent font changes.
								_boldFont.Value.Value.Dispose();
								_boldFont = null;
							}

							// Example: a parent font of 9pt Regular gives a 9pt Bold font of the
							// same family.
							StyleFont styleBold = new StyleFont(parentFont, FontStyle.Bold);
							_boldFont = new KeyValuePair<StyleFont, StyleFont>(parentFont, styleBold);
							return styleBold;
						}
					}
				}
				// This is reached when the style is not Bolded, has its own font, has no parent
				// font, or the parent font is already bold. In these cases the stored value is
				// returned.
				return fo;
			}
			set { SetProperty(value, "Font"); }
		}
		
		/// <summary>
		/// Indicates whether the font property should be persisted.
		/// </summary>
		public bool ShouldSerializeFont()
		{
			return !IsDefaultProperty("Font");
		}

		/// <summary>
		/// Resets the Font property to its default value.
		/// </summary>
		public void ResetFont()
		{
			// The default value used for reset and the default check is SystemFonts.DefaultFont.
			ResetProperty("Font", SystemFonts.DefaultFont);
		}

		/// <summary>
		/// Gets or sets the System.Drawing.Color used to paint the text of a day element.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[C1Description("DayStyle.ForeColor", "Gets or sets the System.Drawing.Color used to paint the text of a day element.")]
		public virtual Color ForeColor
		{
			get { return (Color)GetProperty("ForeColor"); }
			set { SetProperty(value, "ForeColor"); }
		}

		[Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializeForeColor()
		{
			return !IsDefaultProperty("ForeColor");
		}

		[Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal void ResetForeColor()
		{
			ResetProperty("ForeColor", Color.Black);
		}
		#endregion

		#region Public methods

		/// <summary>
		/// Specified whether this instance and specified object are equal.
		/// </summary>
		/// <param name="style"></param>
		/// <returns></returns>
		[C1Description("DayStyle.Equals", "Specified whether this instance and specified object are equal.")]
		public bool Equals(DayStyle style)
		{
			// All nine properties must match. Font is compared with object.Equals, so two equal
			// fonts that are different instances still count as equal.
			return ((this.Padding == style.Padding) &&
				(this.Margins == style.Margins) &&
				(this.BackColor == style.BackColor) &&
				(this.Border == style.Border) &&
				(this.BorderColor == style.BorderColor) &&
				(this.HorizontalAlignment == style.HorizontalAlignment) &&
				(this.VerticalAlignment == style.VerticalAlignment) &&
				object.Equals(this.Font, style.Font) &&
				(this.ForeColor == style.ForeColor));
		}

		/// <summary>
		/// Specified whether this instance and specified object are equal.
		/// </summary>
		/// <param name="style"></param>
		/// <returns></returns>
		[C1Description("DayStyle.Equals", "Specified whether this instance and specified object are equal.")]
		public bool Equals(Style style)
		{
			return ((this.Padding == style.Padding) &&
				(this.Margins == style.Margins) &&
				(this.BackColor == style.BackColor) &&
				(this.Border == style.Border) &&
				(this.BorderColor == style.BorderColor) &&
				(this.HorizontalAlignment == style.HorizontalAlignment) &&
				(this.VerticalAlignment == style.VerticalAlignment) &&
				object.Equals(this.Font, style.Font) &&
				(this.ForeColor == style.ForeColor));
		}

		#endregion

		[Obsolete]
		protected override void SetFont(StyleFont font)
		{
			// On this path the Bolded style always stores a bold font, turning any non-bold font
			// it receives into bold.
			base.SetFont((Name == c_bolded && !font.Bold) ? new StyleFont(font, FontStyle.Bold) : font);
		}

		#region ** protected members

		[ExcludeFromStyledProperty]
		protected override StyledPropertyCollection Parent
		{
			// Ordinary is the root and has no parent. Every other day style inherits from the
			// owning theme's Ordinary, and has no parent when the owner is not a DayTheme.
			get { return Name == c_ordinary ? null : Owner as DayTheme != null ? ((DayTheme)Owner).Ordinary : null; }
		}

		public override void Copy(BaseStyle prototype)
		{
			base.Copy(prototype);
			if (Name == c_bolded)
			{
				DayStyle style = prototype as DayStyle;
				if (style != null)
				{
					// If bolded style is not in default state - changing of font of parent styles will not affect it.
					// But we should use bolded font to render bolded days - so try to fix it   
					StyleFont protoFont = style.Font;
					if (_boldFont != null)
					{
						_boldFont.Value.Value.Dispose();
						_boldFont = null;
					}
					if (protoFont != null)
					{
						_boldFont = new KeyValuePair<StyleFont, StyleFont>((Parent as DayStyle)?.Font, new StyleFont(protoFont, protoFont.Style));
					}
				}
			}
		}

		public override bool ApplyToStyle(Style dst)
		{
			base.ApplyToStyle(dst);
			if (Name != c_ordinary)
			{
				// Every style except Ordinary assigns Font explicitly, so the derived bold font of
				// the Bolded style reaches the target.
				dst.Font = Font;
			}

			return true;
		}

		protected override void Dispose(bool disposing)
		{
			// The cached font is released only on the disposing path.
			if (disposing && _boldFont != null)
			{
				_boldFont.Value.Value.Dispose();
				_boldFont = null;
			}

			base.Dispose(disposing);
		}
		#endregion
	}
}
