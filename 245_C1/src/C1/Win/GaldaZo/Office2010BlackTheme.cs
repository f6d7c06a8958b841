/*
 * Supplies the colors and brushes for the Office2010Black visual style by overriding ColorTheme.
 * The Init methods write entries into dictionaries and settings objects that the caller passes in,
 * keyed by BorderState and ButtonState2 members. The properties answer single color queries on
 * demand, and the two brush methods build a new GDI+ brush on each call. The class declares no
 * fields, so every answer comes from a literal, SystemColors, Color.Empty or p_a. Each hexadecimal
 * or decimal color value goes through ControlAppearance.ToOpaqueColor.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections.Generic;
using System.Windows.Forms;
using C1.Win.GaldaZo;
namespace C1.Win.GaldaZo
{
	#region Office2010BlackTheme
	
	
	
	internal class Office2010BlackTheme : ColorTheme
	{
		/// <summary>
		/// Passes null to the ColorTheme constructor and runs no code of its own, so everything
		/// this theme supplies comes from the overrides below.
		/// </summary>
		public Office2010BlackTheme() : base(null)
		{
		}
	
		/// <summary>
		/// Reports which VisualStyle member this object serves; apart from their values, the Blue
		/// and Silver classes differ here only in the enum member they return.
		/// </summary>
		public override C1.Win.GaldaZo.VisualStyle Theme
		{
			get { return C1.Win.GaldaZo.VisualStyle.Office2010Black; }
		}
		
		#region Theme settings
		
		
		
		/// <summary>
		/// Initialize the theme-specific display sets.
		/// </summary>
		protected override void InitBorderColors(Dictionary<BorderState, BorderColors> borders)
		{
			// Assigning through the indexer adds a key or overwrites it, so calling this twice on
			// one dictionary keeps the last values instead of throwing as Add would. All four
			// entries use the three-color BorderColors constructor, and only entry d replaces
			// Color.Black in the first slot.
			borders[BorderState.a] = new BorderColors(Color.Black, ControlAppearance.ToOpaqueColor(0x00e8e8e8), ControlAppearance.ToOpaqueColor(0x00898989));
			borders[BorderState.b] = new BorderColors(Color.Black, ControlAppearance.ToOpaqueColor(0x00ffffff), ControlAppearance.ToOpaqueColor(0x00898989));
			borders[BorderState.c] = new BorderColors(Color.Black, ControlAppearance.ToOpaqueColor(0x00efefef), ControlAppearance.ToOpaqueColor(0x00b3c7e1));
			borders[BorderState.d] = new BorderColors(ControlAppearance.ToOpaqueColor(0x00b7b7b7), ControlAppearance.ToOpaqueColor(0x00efefef), ControlAppearance.ToOpaqueColor(0x00cccccc));
		}
		
				
				
		/// <summary>
		/// Initialize the "edit" or "button" colorsets.
		/// </summary>
		protected override void InitStateColors(Dictionary<ButtonState2, StateColors> states)
		{
			// Color.Empty is the all-zero Color struct, with zero alpha and IsEmpty true, and
			// entry a passes it in three of its six slots.
			states[ButtonState2.a] = new StateColors(Color.Empty, Color.Empty, ControlAppearance.ToOpaqueColor(0x00b7c8f7), ControlAppearance.ToOpaqueColor(0x00eeefe9), ControlAppearance.ToOpaqueColor(0x008d9aba), Color.Empty);
			states[ButtonState2.b] = new StateColors(ControlAppearance.ToOpaqueColor(0x008a8d9d), Color.Empty, ControlAppearance.ToOpaqueColor(0x008992b4), Color.Empty, ControlAppearance.ToOpaqueColor(0x004c637c), ControlAppearance.ToOpaqueColor(0x00909ec0));
			// Entry c puts PlaceholderColor in five slots and keeps a fixed value only in the
			// fifth.
			states[ButtonState2.c] = new StateColors(this.PlaceholderColor, this.PlaceholderColor, this.PlaceholderColor, this.PlaceholderColor, ControlAppearance.ToOpaqueColor(0x004c637c), this.PlaceholderColor);
			// Entries d, e and f use the overload that also takes a Color array and a float array.
			// In each of them the position array has one entry per color, starting at 0 and ending
			// at 1.
			states[ButtonState2.d] = new StateColors(ControlAppearance.ToOpaqueColor(0x008a8d9d), Color.Empty, ControlAppearance.ToOpaqueColor(0x008992b4), ControlAppearance.ToOpaqueColor(0x008a8d9c), ControlAppearance.ToOpaqueColor(0x004c637c), new[] { ControlAppearance.ToOpaqueColor(0x00575e75), ControlAppearance.ToOpaqueColor(0x00494d55), ControlAppearance.ToOpaqueColor(0x00494d55), ControlAppearance.ToOpaqueColor(0x005c626e) }, new float[] { 0, 0.38f, 0.42f, 1 });
			// Color.FromArgb(96, Color.White) keeps white's RGB and sets alpha to 96 of 255, about
			// 38 percent, so this slot is partly transparent.
			states[ButtonState2.e] = new StateColors(ControlAppearance.ToOpaqueColor(0x00dbe6f9), Color.FromArgb(96, Color.White), ControlAppearance.ToOpaqueColor(0x008992b4), ControlAppearance.ToOpaqueColor(0x00a5b0cc), ControlAppearance.ToOpaqueColor(0x004c637c), new[] { ControlAppearance.ToOpaqueColor(0x00fffcf8), ControlAppearance.ToOpaqueColor(0x00fffae6), ControlAppearance.ToOpaqueColor(0x00fff7e4), ControlAppearance.ToOpaqueColor(0x00fff9ee) }, new float[] { 0, 0.38f, 0.42f, 1 });
			states[ButtonState2.f] = new StateColors(ControlAppearance.ToOpaqueColor(0x00b1cdfa), Color.FromArgb(96, Color.White), ControlAppearance.ToOpaqueColor(0x008992b4), ControlAppearance.ToOpaqueColor(0x00a0b2d9), ControlAppearance.ToOpaqueColor(0x004c637c), new[] { ControlAppearance.ToOpaqueColor(0x00c0d0f0), ControlAppearance.ToOpaqueColor(0x00dce4f8), ControlAppearance.ToOpaqueColor(0x00e8eef5), ControlAppearance.ToOpaqueColor(0x00efeff8), ControlAppearance.ToOpaqueColor(0x00f0e8fb), ControlAppearance.ToOpaqueColor(0x00fff3e8) }, new float[] { 0, 0.05f, 0.12f, 0.45f, 0.55f, 1 });
		}
		
		
		
		/// <summary>
		/// Initialize the dropdown button colorsets.
		/// </summary>
		protected override void InitButtonColors(Dictionary<ButtonState2, StateColors> states, C1.Win.GaldaZo.ButtonType buttonType)
		{
			// Entries a, b and d each build the same four-color array with stops 0, 0.38, 0.42 and
			// 1. Each call creates new arrays, so no two entries share an instance, and changing
			// that look means editing all three lines.
			states[ButtonState2.a] = new StateColors(ControlAppearance.ToOpaqueColor(0x005a646f), Color.FromArgb(96, Color.White), ControlAppearance.ToOpaqueColor(0x00566b91), ControlAppearance.ToOpaqueColor(0x008a8d9c), ControlAppearance.ToOpaqueColor(0x00454757), new[] { ControlAppearance.ToOpaqueColor(0x006b7481), ControlAppearance.ToOpaqueColor(0x00878e9a), ControlAppearance.ToOpaqueColor(0x00707984), ControlAppearance.ToOpaqueColor(0x007c838e) }, new float[] { 0, 0.38f, 0.42f, 1 });
			states[ButtonState2.b] = new StateColors(ControlAppearance.ToOpaqueColor(0x005a646f), Color.Empty, ControlAppearance.ToOpaqueColor(0x00566b91), Color.Empty, ControlAppearance.ToOpaqueColor(0x00154d73), new[] { ControlAppearance.ToOpaqueColor(0x006b7481), ControlAppearance.ToOpaqueColor(0x00878e9a), ControlAppearance.ToOpaqueColor(0x00707984), ControlAppearance.ToOpaqueColor(0x007c838e) }, new float[] { 0, 0.38f, 0.42f, 1 });
			// Unlike entry c in InitStateColors, this entry c uses PlaceholderColor in all six
			// slots.
			states[ButtonState2.c] = new StateColors(this.PlaceholderColor, this.PlaceholderColor, this.PlaceholderColor, this.PlaceholderColor, this.PlaceholderColor, this.PlaceholderColor);
			states[ButtonState2.d] = new StateColors(ControlAppearance.ToOpaqueColor(0x005a646f), Color.FromArgb(96, Color.White), ControlAppearance.ToOpaqueColor(0x00566b91), Color.Empty, ControlAppearance.ToOpaqueColor(0x00154d73), new[] { ControlAppearance.ToOpaqueColor(0x006b7481), ControlAppearance.ToOpaqueColor(0x00878e9a), ControlAppearance.ToOpaqueColor(0x00707984), ControlAppearance.ToOpaqueColor(0x007c838e) }, new float[] { 0, 0.38f, 0.42f, 1 });
			states[ButtonState2.e] = new StateColors(ControlAppearance.ToOpaqueColor(0x005a646f), Color.FromArgb(96, Color.White), ControlAppearance.ToOpaqueColor(0x00566b91), Color.Empty, ControlAppearance.ToOpaqueColor(0x00154d73), new[] { ControlAppearance.ToOpaqueColor(0x00878e9a), ControlAppearance.ToOpaqueColor(0x0087889a), ControlAppearance.ToOpaqueColor(0x00878e9a), ControlAppearance.ToOpaqueColor(0x00868c95) }, new float[] { 0, 0.38f, 0.42f, 1 });
			// Six colors are paired with six stops, 0, 0.05, 0.12, 0.45, 0.55 and 1.
			states[ButtonState2.f] = new StateColors(ControlAppearance.ToOpaqueColor(0x007b94d5), Color.Empty, ControlAppearance.ToOpaqueColor(0x00566b91), ControlAppearance.ToOpaqueColor(0x00a0b2d9), ControlAppearance.ToOpaqueColor(0x00566b91), new[] { ControlAppearance.ToOpaqueColor(0x00665167), ControlAppearance.ToOpaqueColor(0x00847159), ControlAppearance.ToOpaqueColor(0x007c6d81), ControlAppearance.ToOpaqueColor(0x00826b93), ControlAppearance.ToOpaqueColor(0x00856194), ControlAppearance.ToOpaqueColor(0x00918a9c) }, new float[] { 0, 0.05f, 0.12f, 0.45f, 0.55f, 1 });
		}
		
		
		/// <summary>
		/// Sets only these three members and does not call base.InitPalette, so every other
		/// AppearanceSettings member keeps the value it had before the call.
		/// </summary>
		protected override void InitPalette(ControlAppearance.AppearanceSettings settings)
		{
			settings.BackColor = ControlAppearance.ToOpaqueColor(0x00f1f1f2);
			settings.CaptionForeColor = ControlAppearance.ToOpaqueColor(0x009299a4);
			settings.BaseColor = ControlAppearance.ToOpaqueColor(0x009299a4);
		}
		
		protected override void InitCaptionColors(ColorTheme.CaptionColors captions)
		{
			// Assigns only member a, with the same literal that InitPalette uses for BackColor;
			// the two values are separate literals, so they must be changed together by hand.
			captions.a = ControlAppearance.ToOpaqueColor(0x00f1f1f2);
		}
		
		#endregion Theme settings
	
	#region Colors
	
	
		
		internal override bool UseGradient
		{
			get { return false; }
		}
		
		/// <summary>
		/// BorderColor and ShadowColor return Color.Empty instead of a theme value, so code reading
		/// them sees IsEmpty true.
		/// </summary>
		internal override Color BorderColor
		{
			get { return Color.Empty; }
		}
		
		internal override Color InnerBackColor
		{
			get { return ControlAppearance.ToOpaqueColor(0x00ffffff); }
		}
		
		/// <summary>
		/// HoverBorderColor, HoverFillColor, PressedBorderColor, ArrowColor, ArrowHoverColor,
		/// CheckedColor and CheckedHoverColor return the same literal. Each getter holds its own
		/// copy, so editing one leaves the others unchanged.
		/// </summary>
		internal override Color HoverBorderColor
		{
			get { return ControlAppearance.ToOpaqueColor(0x00969fa3); }
		}
		
		internal override Color ControlBackColor
		{
			get { return ControlAppearance.ToOpaqueColor(0x00ffffff); }
		}
		
		internal override Color HoverFillColor
		{
			get { return ControlAppearance.ToOpaqueColor(0x00969fa3); }
		}
		
		internal override Color OuterBorderColor
		{
			get { return ControlAppearance.ToOpaqueColor(0x00efefef); }
		}
		
		internal override Color PressedBorderColor
		{
			get { return ControlAppearance.ToOpaqueColor(0x00969fa3); }
		}
		
		internal override Color ShadowColor
		{
			get { return Color.Empty; }
		}
		
		internal override Color FaceColor
		{
			// FaceColor, HighlightColor, ShadowDarkColor and SelectionColor read SystemColors, so
			// they follow the Windows color settings rather than the fixed values used elsewhere
			// in this class.
			get { return SystemColors.Control; }
		}
		
		internal override Color ArrowColor
		{
			get { return ControlAppearance.ToOpaqueColor(0x00969fa3); }
		}
		
		internal override Color ArrowHoverColor
		{
			get { return ControlAppearance.ToOpaqueColor(0x00969fa3); }
		}
		
		internal override Color HighlightColor
		{
			get { return SystemColors.ControlLightLight; }
		}
		
		internal override Color ArrowPressedColor
		{
			get { return ControlAppearance.ToOpaqueColor(0x00969fb3); }
		}
		
		internal override Color ArrowDisabledColor
		{
			get { return ControlAppearance.ToOpaqueColor(0x00969fb3); }
		}
		
		internal override Color ShadowDarkColor
		{
			get { return SystemColors.ControlDarkDark; }
		}
		
		internal override Color DisabledBorderColor
		{
			// DisabledBorderColor and DisabledFillColor pass the same decimal literal instead of a
			// hex one.
			get { return ControlAppearance.ToOpaqueColor(8087108); }
		}
		
		internal override Color DisabledFillColor
		{
			get { return ControlAppearance.ToOpaqueColor(8087108); }
		}
		
		internal override Color SelectionColor
		{
			get { return SystemColors.InactiveCaption; }
		}
		
		internal override Color CheckedColor
		{
			get { return ControlAppearance.ToOpaqueColor(0x00969fa3); }
		}
		
		internal override Color CheckedHoverColor
		{
			get { return ControlAppearance.ToOpaqueColor(0x00969fa3); }
		}
		
		internal override int MinThumbSize
		{
			get { return p_a; }
		}
		
		internal override C1.Win.GaldaZo.ThumbType ThumbShape
		{
			get { return C1.Win.GaldaZo.ThumbType.Rectangle; }
		}
		
		internal override System.Windows.Forms.Padding ThumbPadding
		{
			// Padding(0) sets all four sides to zero, and a new Padding value is returned on each
			// read.
			get { return new System.Windows.Forms.Padding(0); }
		}
	
	#endregion Colors
	
	#region Brushes
	
		
		
		#region Brush creation
		
		
		internal override System.Drawing.Brush GetBackgroundBrush(Rectangle bounds, bool enabled, int angle)
		{
			// Returns a new SolidBrush on each call. The disabled value matches OuterBorderColor
			// and the enabled value matches ControlBackColor, and the caller owns the brush and
			// must dispose it.
			if (enabled == false)
			{
				return new SolidBrush(ControlAppearance.ToOpaqueColor(0x00efefef));
			}
			else
			{
				return new SolidBrush(ControlAppearance.ToOpaqueColor(0x00ffffff));
			}
		}
		
		
		
		#endregion Brush creation
		
		
		
		/// <summary>
		/// Create a gradient brush.
		/// </summary>
		internal override System.Drawing.Brush GetGradientBrush(Rectangle bounds, bool hot, bool pressed, bool enabled, int angle)
		{
			// The two endpoint colors never show, because assigning InterpolationColors below
			// replaces the two-color blend. The constructor throws on bounds of zero width or
			// height, and it reads angle as degrees clockwise from the x-axis.
			LinearGradientBrush br = new LinearGradientBrush(bounds, Color.Empty, Color.Empty, angle);
			
			Color[] colors;
			float[] positions;
			// Checks run in the order pressed, then hot, then enabled. A pressed control that is
			// also hot or disabled therefore still gets the six-stop pressed ramp, and hot wins
			// over disabled in the same way.
			if (pressed == true)
			{
				colors = new []{ ControlAppearance.ToOpaqueColor(0x00cc9766), ControlAppearance.ToOpaqueColor(0x00e7a66e), ControlAppearance.ToOpaqueColor(0x00fdb16d), ControlAppearance.ToOpaqueColor(0x00feaa46), ControlAppearance.ToOpaqueColor(0x00fd8d05), ControlAppearance.ToOpaqueColor(0x00ffc460) };
				// Across a 100-pixel span these stops fall at 0, 5, 12, 45, 55 and 100 pixels, so
				// the two middle colors meet over a 10-pixel band.
				positions = new []{0, 0.05f, 0.12f, 0.45f, 0.55f, 1};
			}
			else if (hot == true)
			{
				colors = new []{ ControlAppearance.ToOpaqueColor(0x00fef7d5), ControlAppearance.ToOpaqueColor(0x00fae5a8), ControlAppearance.ToOpaqueColor(0x00fed048), ControlAppearance.ToOpaqueColor(0x00fee59f) };
				// Across 100 pixels, colors two and three sit at 38 and 42, which gives a sharp
				// 4-pixel band.
				positions = new []{0, 0.38f, 0.42f, 1};
			}
			else if (enabled == false)
			{
				colors = new []{ ControlAppearance.ToOpaqueColor(0x00d6dedf), ControlAppearance.ToOpaqueColor(0x00dbe2e4), ControlAppearance.ToOpaqueColor(0x00ced5d7), ControlAppearance.ToOpaqueColor(0x00e0e5e7) };
				positions = new []{0, 0.38f, 0.42f, 1};
			}
			else
			{
				colors = new []{ ControlAppearance.ToOpaqueColor(0x00d6dedf), ControlAppearance.ToOpaqueColor(0x00dbe2e4), ControlAppearance.ToOpaqueColor(0x00ced5d7), ControlAppearance.ToOpaqueColor(0x00e0e5e7) };
				positions = new []{0, 0.38f, 0.42f, 1};
			}
			
			// GDI+ rejects a ColorBlend unless Colors and Positions have equal length, with the
			// first position 0 and the last 1. Every branch above keeps this rule with six and six
			// or four and four entries.
			ColorBlend cb = new ColorBlend(colors.Length);
			cb.Colors = colors;
			cb.Positions = positions;
			br.InterpolationColors = cb;
			
			// Each call hands back a new LinearGradientBrush, and disposing it is left to the
			// caller.
			return br;
		}
	
	#endregion Brushes
	
	}
	
	#endregion Office2010BlackTheme
	
}
