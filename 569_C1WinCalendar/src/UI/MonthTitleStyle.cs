/*
 * Holds the settings for the month title: font, text color, trimming of text that does not fit,
 * and a background image with its alignment and scaling. Each value is kept by name in the base
 * style's store. Each has ShouldSerialize and Reset methods that designers locate by name, to
 * decide what to write out and which default to restore. This class does not override the parent
 * lookup.
 */
using System.ComponentModel;
using System.Drawing;
using System.ComponentModel.Design.Serialization;
using C1.Framework;
using C1.Win.Calendar.Localization;

namespace C1.Win.Calendar.UI
{
	public class MonthTitleStyle : BaseStyle, ITextStyle
	{
		[C1Description("MonthTitleStyle.Font", "Gets or sets text font of MonthTitle element.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Font Font
		{
			get { return (Font) GetProperty("Font"); }
			set { SetProperty(value, "Font"); }
		}

		/// <summary>
		/// Public, unlike the internal ShouldSerialize and Reset methods below. The designer's
		/// name-based lookup finds both kinds.
		/// </summary>
		public bool	ShouldSerializeFont()
		{
			return !IsDefaultProperty("Font");
		}

		public void ResetFont()
		{
			// The reset value is the system default font rather than null, so the title always has
			// a font to measure with after a reset.
			ResetProperty("Font", SystemFonts.DefaultFont);
		}

		[C1Description("MonthTitleStyle.ForeColor", "Gets or sets the System.Drawing.Color used to paint the text of MonthTitle element.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Color ForeColor
		{
			get { return (Color) GetProperty("ForeColor"); }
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
			// Black is restored on reset.
			ResetProperty("ForeColor", Color.Black);
		}

		[C1Description("MonthTitleStyle.Trimming", "Gets or sets how to trim characters that do not fit in the space available.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public StringTrimming Trimming
		{
			// The cast assumes the store holds a StringTrimming under this name. ResetTrimming
			// puts back StringTrimming.None, meaning text is cut off without trimming rules.
			get { return (StringTrimming) GetProperty("Trimming"); }
			set { SetProperty(value, "Trimming"); }
		}

		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializeTrimming()
		{
			return !IsDefaultProperty("Trimming");
		}

		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal void ResetTrimming()
		{
			ResetProperty("Trimming", StringTrimming.None);
        }

		[C1Description("MonthTitleStyle.BackImage", "Gets or sets the background image for the MonthTitle element.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public System.Drawing.Image BackImage
		{
			// Read with as, so a missing or non-image value comes back as null instead of
			// throwing.
			get { return GetProperty("BackImage") as System.Drawing.Image; }
			set 
			{ 
				SetProperty(value, "BackImage");
                
			}
		}

		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializeBackImage()
		{
			return !IsDefaultProperty("BackImage");
		}

		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal void ResetBackImage()
		{
			// Null is the reset value, so resetting removes the background image entirely.
			ResetProperty("BackImage", null);
		}

		[C1Description("MonthTitleStyle.BackImageAlignment", "Gets or sets the alignment used to render the background image of MonthTitle element.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Framework.ImageAlignment BackImageAlignment
		{
			// Both background layout values reset to their enum's Default member rather than to a
			// concrete alignment or scaling.
			get { return (Framework.ImageAlignment) GetProperty("BackImageAlignment"); }
			set 
			{ 
				SetProperty(value, "BackImageAlignment");
                
			}
		}

		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializeBackImageAlignment()
		{
			return !IsDefaultProperty("BackImageAlignment");
		}

		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal void ResetBackImageAlignment()
		{
			ResetProperty("BackImageAlignment", ImageAlignment.Default);
		}

		[C1Description("MonthTitleStyle.BackImageScaling", "Gets or sets the scaling used to render the background image of MonthTitle element.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Framework.ImageScaling BackImageScaling
		{
			// A direct cast like the alignment, so the store must hold an ImageScaling value under
			// this name.
			get { return (Framework.ImageScaling) GetProperty("BackImageScaling"); }
			set 
			{ 
				SetProperty(value, "BackImageScaling");
                
			}
		}

		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal bool ShouldSerializeBackImageScaling()
		{
			return !IsDefaultProperty("BackImageScaling");
		}

		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal void ResetBackImageScaling()
		{
			ResetProperty("BackImageScaling", ImageScaling.Default);
		}
	}
}
