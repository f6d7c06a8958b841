/*
 * Derives border and shade colors from a foreground and background color for styling part of the
 * combo. The constructors store both colors and call ComputeColors, which fills the other color
 * fields from BackColor and the three factors. After any of those fields changes, ComputeColors
 * must run again or the derived colors go stale.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1List
{
	/// <summary>
	///		Provides properties to control the styling of some part of the
	///		C1Combo.
	/// </summary>
	[Serializable]
	internal class ColorScheme : ICloneable
	{
		//--------Members------------
			internal Color BackColor		= Color.Empty;
			internal Color ForeColor		= Color.Empty;
			internal Color BackShade		= Color.Empty;
			internal Color DarkBorder	= Color.Empty;
			internal Color LightBorder = Color.Empty;
			internal Color LightShade	= Color.Empty;

			internal float BrightnessThreshold		= 0.5f;
			internal float LightFactor		= 1.2f;
			internal float DarkFactor		= 0.9f;
		//---------------------------

		//--------Constructor----------
			internal ColorScheme() : this(SystemColors.ControlText, SystemColors.Control)
			{	}

			internal ColorScheme(Color foreColor, Color backColor)
			{
				ForeColor = foreColor;
				BackColor = backColor;
				ComputeColors();
			}
		//-----------------------------

		//--------Methods------------
			internal virtual void ComputeColors()
			{
				bool highContrast = SystemInformation.HighContrast;
				// The default control background takes the system's own border colors; any other
				// background derives them from BackColor.
				if(BackColor == SystemColors.Control)
				{
					DarkBorder		= SystemColors.ControlDark;
					LightBorder = SystemColors.ControlLightLight;
				} 
				else if(!highContrast)
				{
					DarkBorder		= ControlPaint.Dark(BackColor);
					LightBorder = ControlPaint.LightLight(BackColor);
				} 
				else 
				{
					DarkBorder		= ControlPaint.Dark(BackColor);
					LightBorder = ControlPaint.LightLight(BackColor);
				}

				// Example: BackColor (240,240,240) is brighter than 0.5, so each channel is scaled
				// by 0.9 to 216; a dark (40,40,40) uses 1.2 and becomes 48.
				float highlight = DarkFactor;
				if(BackColor.GetBrightness() < BrightnessThreshold)
					highlight = LightFactor;
				BackShade = Color.FromArgb(ScaleChannel(highlight, BackColor.R),
										ScaleChannel(highlight, BackColor.G),
										ScaleChannel(highlight, BackColor.B));

				highlight = DarkFactor;
				// LightShade follows the same rule but starts from LightBorder, so it must run
				// after the border colors are chosen.
				if(LightBorder.GetBrightness() < BrightnessThreshold)
					highlight = LightFactor;
				LightShade = Color.FromArgb(ScaleChannel(highlight, LightBorder.R),
										ScaleChannel(highlight, LightBorder.G),
										ScaleChannel(highlight, LightBorder.B));

				//When high contrast, set the light color also to the original
				//highlight color for the original scheme.		
				if(highContrast && BackColor == SystemColors.Control)
					LightBorder = LightShade;
			}
    
			/// <summary>
			/// Truncates toward zero and caps at 255, e.g. 1.2 × 230 = 276 gives 255, since
			/// Color.FromArgb rejects channels above 255.
			/// </summary>
			protected virtual int ScaleChannel(float tsc, int value)
			{
				int sc = (int)(tsc * value);
				return sc > 255 ? 255 : sc;
			}
    
			public object Clone()
			{
				return MemberwiseClone();
			}
		//---------------------------
	}
}
