/*
 * Holds only the font and text color of the today caption, stored by name in the base style. Each
 * has a ShouldSerialize method that reports a non-default value and a Reset method that restores
 * the system default font or black.
 */
using System.ComponentModel;
using System.Drawing;
using System.ComponentModel.Design.Serialization;
using C1.Framework;
using C1.Win.Calendar.Localization;

namespace C1.Win.Calendar.UI
{
	public class TodayCaptionStyle : BaseStyle, ITextStyle
	{
		[C1Description("TodayCaptionStyle.Font", "Gets or sets text font of TodayCaption element.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Font Font
		{
			get { return (Font) GetProperty("Font"); }
			set { SetProperty(value, "Font"); }
		}

		/// <summary>
		/// Public, while the color pair below is internal. Designers match both by their
		/// ShouldSerialize and Reset name prefixes.
		/// </summary>
		public bool	ShouldSerializeFont()
		{
			return !IsDefaultProperty("Font");
		}

		public void ResetFont()
		{
			ResetProperty("Font", SystemFonts.DefaultFont);
		}

		[C1Description("TodayCaptionStyle.ForeColor", "Gets or sets the System.Drawing.Color used to paint the text of TodayCaption element.")]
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
	}
}
