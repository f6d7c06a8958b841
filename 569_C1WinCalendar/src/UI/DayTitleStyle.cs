/*
 * Holds the font, text color and background-image settings for day title elements, each stored by
 * name in the base style's property store. Every property is paired with a ShouldSerialize method,
 * which reports a non-default value, and a Reset method, which restores the default given there.
 * Designers find these pairs by name. A style not named Day reports its owning title theme's Day
 * style as its parent.
 */
using System.ComponentModel;
using System.Drawing;
using System.ComponentModel.Design.Serialization;
using C1.Framework;
using C1.Win.Calendar.Localization;
using C1.Win.C1Themes;

namespace C1.Win.Calendar.UI
{
	/// <summary>
	/// The DayTitleStyle class defines formatting information for the DayTitle.
	/// </summary>
	public class DayTitleStyle : BaseStyle, ITextStyle
	{
		private const string c_parentName = "Day";

		[C1.Win.C1Themes.StyledPropertyCollection.ExcludeFromStyledProperty]
		protected override StyledPropertyCollection Parent
		{
			get
			{
				// The style named Day returns null, so it never reports itself as its own parent.
				// Any other instance returns the owning TitleTheme's Day style, or null when the
				// owner is not a TitleTheme.
				return Name == c_parentName ? null : (Owner as TitleTheme)?.Day;
			}
		}

		[C1Description("DayTitleStyle.Font", "Gets or sets text font of DayTitle element.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Font Font
		{
			get { return (Font) GetProperty("Font"); }
			set { SetProperty(value, "Font"); }
		}

		public bool	ShouldSerializeFont()
		{
			return !IsDefaultProperty("Font");
		}

		public void ResetFont()
		{
			// The reset value is the system default font, not null.
			ResetProperty("Font", SystemFonts.DefaultFont);
		}

		[C1Description("DayTitleStyle.ForeColor", "Gets or sets the System.Drawing.Color used to paint the text of DayTitle element.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Color ForeColor
		{
			get { return (Color) GetProperty("ForeColor"); }
			set { SetProperty(value, "ForeColor"); }
		}

		/// <summary>
		/// This pair and the background pairs below are internal. The designer's name-based lookup
		/// of ShouldSerialize and Reset methods also finds non-public methods.
		/// </summary>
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
			// Black is the value restored on reset.
			ResetProperty("ForeColor", Color.Black);
		}

        [C1Description("DayTitleStyle.BackImage", "Gets or sets the background image for the DayTitle element.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public System.Drawing.Image BackImage
        {
            // Read with as, so a missing value or one that is not an Image comes back as null
            // instead of throwing.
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
            // Null is the reset value, so resetting removes the background image.
            ResetProperty("BackImage", null);
        }

		[C1Description("DayTitleStyle.BackImageAlignment", "Gets or sets the alignment used to render the background image of DayTitle element.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Framework.ImageAlignment BackImageAlignment
		{
			// A direct cast, so the store is expected to hold an ImageAlignment under this name.
			// Reset restores ImageAlignment.Default.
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

		[C1Description("DayTitleStyle.BackImageScaling", "Gets or sets the scaling used to render the background image of DayTitle element.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Framework.ImageScaling BackImageScaling
		{
			// Same pattern as the alignment: a direct cast, with ImageScaling.Default restored on
			// reset.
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
