/*
 * Supplies the colors and brushes for the Office2010Silver visual style by overriding ColorTheme.
 * Its Init methods write into the BorderState and ButtonState2 dictionaries, the
 * AppearanceSettings and the CaptionColors passed to them, and hold no state of their own. Color
 * properties return literals passed through ControlAppearance.ToOpaqueColor, SystemColors values,
 * Color.Empty or p_a. The two brush methods create a new solid or multi-stop gradient brush every
 * time they are called.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections.Generic;
using System.Windows.Forms;
using C1.Win.GaldaZo;
namespace C1.Win.GaldaZo
{
	#region Office2010SilverTheme
	
	
	
	internal class Office2010SilverTheme : ColorTheme
	{
		/// <summary>
		/// Calls the ColorTheme constructor with null and does nothing more.
		/// </summary>
		public Office2010SilverTheme() : base(null)
		{
		}
	
		public override C1.Win.GaldaZo.VisualStyle Theme
		{
			// Names Office2010Silver as the style this object answers for.
			get { return C1.Win.GaldaZo.VisualStyle.Office2010Silver; }
		}
		
		#region Theme settings
		
		
		
		/// <summary>
		/// Initialize the theme-specific display sets.
		/// </summary>
		protected override void InitBorderColors(Dictionary<BorderState, BorderColors> borders)
		{
			// Each indexer assignment adds the key or replaces an existing entry, so running this
			// again simply overwrites. Only entry d uses something other than Color.Black in its
			// first slot.
			borders[BorderState.a] = new BorderColors(Color.Black, ControlAppearance.ToOpaqueColor(0x00e8eaec), ControlAppearance.ToOpaqueColor(0x00a9b1b8));
			borders[BorderState.b] = new BorderColors(Color.Black, ControlAppearance.ToOpaqueColor(0x00ffffff), ControlAppearance.ToOpaqueColor(0x00a4a4a4));
			borders[BorderState.c] = new BorderColors(Color.Black, ControlAppearance.ToOpaqueColor(0x00efefef), ControlAppearance.ToOpaqueColor(0x00b3c7e1));
			borders[BorderState.d] = new BorderColors(ControlAppearance.ToOpaqueColor(0x00b7b7b7), ControlAppearance.ToOpaqueColor(0x00efefef), ControlAppearance.ToOpaqueColor(0x00b1bbc6));
		}
		
				
				
		/// <summary>
		/// Initialize the "edit" or "button" colorsets.
		/// </summary>
		protected override void InitStateColors(Dictionary<ButtonState2, StateColors> states)
		{
			// Entry a leaves three slots as Color.Empty, the zero-alpha struct value with IsEmpty
			// true.
			states[ButtonState2.a] = new StateColors(Color.Empty, Color.Empty, ControlAppearance.ToOpaqueColor(0x00b7c8f7), ControlAppearance.ToOpaqueColor(0x00eeefe9), ControlAppearance.ToOpaqueColor(0x008d9aba), Color.Empty);
			states[ButtonState2.b] = new StateColors(ControlAppearance.ToOpaqueColor(0x0089b7f8), Color.Empty, ControlAppearance.ToOpaqueColor(0x007ba9cc), Color.Empty, ControlAppearance.ToOpaqueColor(0x004c637c), ControlAppearance.ToOpaqueColor(0x00e7ead7));
			// Five slots take PlaceholderColor, and the fifth gets a fixed value.
			states[ButtonState2.c] = new StateColors(this.PlaceholderColor, this.PlaceholderColor, this.PlaceholderColor, this.PlaceholderColor, ControlAppearance.ToOpaqueColor(0x004c637c), this.PlaceholderColor);
			// From entry d on, each entry pairs a color array with a position array of the same
			// length that runs from 0 to 1.
			states[ButtonState2.d] = new StateColors(ControlAppearance.ToOpaqueColor(0x00b7c8f7), Color.Empty, ControlAppearance.ToOpaqueColor(0x007ba9cc), ControlAppearance.ToOpaqueColor(0x00a9b3b8), ControlAppearance.ToOpaqueColor(0x004c637c), new[] { ControlAppearance.ToOpaqueColor(0x00f6f6f8), ControlAppearance.ToOpaqueColor(0x00f2eeeb), ControlAppearance.ToOpaqueColor(0x00f2eeeb), ControlAppearance.ToOpaqueColor(0x00f7f6f4) }, new float[] { 0, 0.38f, 0.42f, 1 });
			// White at alpha 96 of 255 gives a slot of about 38 percent opacity.
			states[ButtonState2.e] = new StateColors(ControlAppearance.ToOpaqueColor(0x00dbe6f9), Color.FromArgb(96, Color.White), ControlAppearance.ToOpaqueColor(0x007ba9cc), ControlAppearance.ToOpaqueColor(0x00a9b3b8), ControlAppearance.ToOpaqueColor(0x004c637c), new[] { ControlAppearance.ToOpaqueColor(0x00fffcf8), ControlAppearance.ToOpaqueColor(0x00fffae6), ControlAppearance.ToOpaqueColor(0x00fff7e4), ControlAppearance.ToOpaqueColor(0x00fff9ee) }, new float[] { 0, 0.38f, 0.42f, 1 });
			states[ButtonState2.f] = new StateColors(ControlAppearance.ToOpaqueColor(0x00b1cdfa), Color.FromArgb(96, Color.White), ControlAppearance.ToOpaqueColor(0x007ba9cc), ControlAppearance.ToOpaqueColor(0x00a9b3b8), ControlAppearance.ToOpaqueColor(0x004c637c), new[] { ControlAppearance.ToOpaqueColor(0x00c0d0f0), ControlAppearance.ToOpaqueColor(0x00dce4f8), ControlAppearance.ToOpaqueColor(0x00e8eef5), ControlAppearance.ToOpaqueColor(0x00efeff8), ControlAppearance.ToOpaqueColor(0x00f0e8fb), ControlAppearance.ToOpaqueColor(0x00fff3e8) }, new float[] { 0, 0.05f, 0.12f, 0.45f, 0.55f, 1 });
		}
		
		
		
		/// <summary>
		/// Initialize the dropdown button colorsets.
		/// </summary>
		protected override void InitButtonColors(Dictionary<ButtonState2, StateColors> states, C1.Win.GaldaZo.ButtonType buttonType)
		{
			// Entries a, b and d each build the same four-color array and stops. Each call makes
			// new arrays, so keeping the three in step means editing every line.
			states[ButtonState2.a] = new StateColors(ControlAppearance.ToOpaqueColor(0x00c8cace), Color.FromArgb(96, Color.White), ControlAppearance.ToOpaqueColor(0x00758bb5), ControlAppearance.ToOpaqueColor(0x00eeefe9), ControlAppearance.ToOpaqueColor(0x00b1bcc1), new[] { ControlAppearance.ToOpaqueColor(0x00eff0f4), ControlAppearance.ToOpaqueColor(0x00ecedf1), ControlAppearance.ToOpaqueColor(0x00e7e6e9), ControlAppearance.ToOpaqueColor(0x00eaeaee) }, new float[] { 0, 0.38f, 0.42f, 1 });
			states[ButtonState2.b] = new StateColors(ControlAppearance.ToOpaqueColor(0x00c8caca), Color.Empty, ControlAppearance.ToOpaqueColor(0x00758bb5), Color.Empty, ControlAppearance.ToOpaqueColor(0x00154d73), new[] { ControlAppearance.ToOpaqueColor(0x00eff0f4), ControlAppearance.ToOpaqueColor(0x00ecedf1), ControlAppearance.ToOpaqueColor(0x00e7e6e9), ControlAppearance.ToOpaqueColor(0x00eaeaee) }, new float[] { 0, 0.38f, 0.42f, 1 });
			states[ButtonState2.c] = new StateColors(this.PlaceholderColor, this.PlaceholderColor, this.PlaceholderColor, this.PlaceholderColor, this.PlaceholderColor, this.PlaceholderColor);
			states[ButtonState2.d] = new StateColors(ControlAppearance.ToOpaqueColor(0x00c8caca), Color.FromArgb(96, Color.White), ControlAppearance.ToOpaqueColor(0x00758bb5), Color.Empty, ControlAppearance.ToOpaqueColor(0x00154d73), new[] { ControlAppearance.ToOpaqueColor(0x00eff0f4), ControlAppearance.ToOpaqueColor(0x00ecedf1), ControlAppearance.ToOpaqueColor(0x00e7e6e9), ControlAppearance.ToOpaqueColor(0x00eaeaee) }, new float[] { 0, 0.38f, 0.42f, 1 });
			// Entry e keeps the four-stop layout with its own color array.
			states[ButtonState2.e] = new StateColors(ControlAppearance.ToOpaqueColor(0x00c8caca), Color.FromArgb(96, Color.White), ControlAppearance.ToOpaqueColor(0x00758bb5), Color.Empty, ControlAppearance.ToOpaqueColor(0x00154d73), new[] { ControlAppearance.ToOpaqueColor(0x00fffcf8), ControlAppearance.ToOpaqueColor(0x00fff9f4), ControlAppearance.ToOpaqueColor(0x00fffae7), ControlAppearance.ToOpaqueColor(0x00fff7ea) }, new float[] { 0, 0.38f, 0.42f, 1 });
			// Entry f pairs six colors with stops 0, 0.05, 0.12, 0.45, 0.55 and 1, and the line
			// matches entry f of the Blue theme's InitButtonColors value for value.
			states[ButtonState2.f] = new StateColors(ControlAppearance.ToOpaqueColor(0x007b94d5), Color.Empty, ControlAppearance.ToOpaqueColor(0x00566b91), ControlAppearance.ToOpaqueColor(0x00fff6f3), ControlAppearance.ToOpaqueColor(0x004c637c), new[] { ControlAppearance.ToOpaqueColor(0x00c6cef3), ControlAppearance.ToOpaqueColor(0x00cceff7), ControlAppearance.ToOpaqueColor(0x00d2ddeb), ControlAppearance.ToOpaqueColor(0x00d6dcee), ControlAppearance.ToOpaqueColor(0x00cedff9), ControlAppearance.ToOpaqueColor(0x00fdeedc) }, new float[] { 0, 0.05f, 0.12f, 0.45f, 0.55f, 1 });
		}
		
		
		/// <summary>
		/// Writes three members without calling base.InitPalette first, so members not set here
		/// keep whatever they held on entry.
		/// </summary>
		protected override void InitPalette(ControlAppearance.AppearanceSettings settings)
		{
			settings.BackColor = ControlAppearance.ToOpaqueColor(0x00f0f1f2);
			settings.CaptionForeColor = ControlAppearance.ToOpaqueColor(0x006e6d8f);
			settings.BaseColor = ControlAppearance.ToOpaqueColor(0x00a5a4bd);
		}
		
		protected override void InitCaptionColors(ColorTheme.CaptionColors captions)
		{
			// Captions member a repeats the BackColor literal from InitPalette, and the two are
			// kept equal only by editing both.
			captions.a = ControlAppearance.ToOpaqueColor(0x00f0f1f2);
		}
		
		#endregion Theme settings
	
	#region Colors
	
	
		
		internal override bool UseGradient
		{
			get { return false; }
		}
		
		/// <summary>
		/// BorderColor and ShadowColor return Color.Empty rather than a themed color.
		/// </summary>
		internal override Color BorderColor
		{
			get { return Color.Empty; }
		}
		
		internal override Color InnerBackColor
		{
			get { return ControlAppearance.ToOpaqueColor(0x00ffffff); }
		}
		
		internal override Color HoverBorderColor
		{
			// All nine hover, pressed, arrow and checked getters return one literal, each holding
			// its own copy, so a change applies only to the getter edited.
			get { return ControlAppearance.ToOpaqueColor(0x00c7c8c8); }
		}
		
		internal override Color ControlBackColor
		{
			get { return ControlAppearance.ToOpaqueColor(0x00ffffff); }
		}
		
		internal override Color HoverFillColor
		{
			get { return ControlAppearance.ToOpaqueColor(0x00c7c8c8); }
		}
		
		internal override Color OuterBorderColor
		{
			get { return ControlAppearance.ToOpaqueColor(0x00efefef); }
		}
		
		internal override Color PressedBorderColor
		{
			get { return ControlAppearance.ToOpaqueColor(0x00c7c8c8); }
		}
		
		internal override Color ShadowColor
		{
			get { return Color.Empty; }
		}
		
		internal override Color FaceColor
		{
			// The four SystemColors-based getters follow the Windows color settings, unlike the
			// fixed literals.
			get { return SystemColors.Control; }
		}
		
		internal override Color ArrowColor
		{
			get { return ControlAppearance.ToOpaqueColor(0x00c7c8c8); }
		}
		
		internal override Color ArrowHoverColor
		{
			get { return ControlAppearance.ToOpaqueColor(0x00c7c8c8); }
		}
		
		internal override Color HighlightColor
		{
			get { return SystemColors.ControlLightLight; }
		}
		
		internal override Color ArrowPressedColor
		{
			get { return ControlAppearance.ToOpaqueColor(0x00c7c8c8); }
		}
		
		internal override Color ArrowDisabledColor
		{
			get { return ControlAppearance.ToOpaqueColor(0x00c7c8c8); }
		}
		
		internal override Color ShadowDarkColor
		{
			get { return SystemColors.ControlDarkDark; }
		}
		
		internal override Color DisabledBorderColor
		{
			// Both disabled getters pass one decimal literal.
			get { return ControlAppearance.ToOpaqueColor(8087109); }
		}
		
		internal override Color DisabledFillColor
		{
			get { return ControlAppearance.ToOpaqueColor(8087109); }
		}
		
		internal override Color SelectionColor
		{
			get { return SystemColors.InactiveCaption; }
		}
		
		internal override Color CheckedColor
		{
			get { return ControlAppearance.ToOpaqueColor(0x00c7c8c8); }
		}
		
		internal override Color CheckedHoverColor
		{
			get { return ControlAppearance.ToOpaqueColor(0x00c7c8c8); }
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
			// Returns a fresh Padding with zero on all four sides.
			get { return new System.Windows.Forms.Padding(0); }
		}
	
	#endregion Colors
	
	#region Brushes
	
		
		
		#region Brush creation
		
		
		internal override System.Drawing.Brush GetBackgroundBrush(Rectangle bounds, bool enabled, int angle)
		{
			// Only the enabled flag chooses the color. The disabled value matches
			// OuterBorderColor, the enabled one matches ControlBackColor, and the new brush
			// belongs to the caller to dispose.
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
			// The endpoint colors are replaced when InterpolationColors is assigned. The rectangle
			// needs nonzero width and height, and angle is read as degrees clockwise from the
			// x-axis.
			LinearGradientBrush br = new LinearGradientBrush(bounds, Color.Empty, Color.Empty, angle);
			
			Color[] colors;
			float[] positions;
			// Precedence is pressed, then hot, then enabled. For example, pressed=true with
			// hot=true takes the six-stop ramp, and hot=true with enabled=false takes the hot
			// ramp.
			if (pressed == true)
			{
				colors = new []{ ControlAppearance.ToOpaqueColor(0x00cc9666), ControlAppearance.ToOpaqueColor(0x00e7a66d), ControlAppearance.ToOpaqueColor(0x00fcb16d), ControlAppearance.ToOpaqueColor(0x00ffaa46), ControlAppearance.ToOpaqueColor(0x00ff8d05), ControlAppearance.ToOpaqueColor(0x00ffc450) };
				// For a 50-pixel span the stops fall at 0, 2.5, 6, 22.5, 27.5 and 50 pixels.
				positions = new []{0, 0.05f, 0.12f, 0.45f, 0.55f, 1};
			}
			else if (hot == true)
			{
				colors = new []{ ControlAppearance.ToOpaqueColor(0x00fef7d5), ControlAppearance.ToOpaqueColor(0x00fae5a8), ControlAppearance.ToOpaqueColor(0x00ffd048), ControlAppearance.ToOpaqueColor(0x00ffe59f) };
				// For a 50-pixel span the middle stops fall at 19 and 21 pixels, a 2-pixel band.
				positions = new []{0, 0.38f, 0.42f, 1};
			}
			else if (enabled == false)
			{
				colors = new []{ ControlAppearance.ToOpaqueColor(0x00f1f3f3), ControlAppearance.ToOpaqueColor(0x00f0f2f2), ControlAppearance.ToOpaqueColor(0x00e7eaee), ControlAppearance.ToOpaqueColor(0x00f6f7f8) };
				positions = new []{0, 0.38f, 0.42f, 1};
			}
			else
			{
				colors = new []{ ControlAppearance.ToOpaqueColor(0x00f1f3f3), ControlAppearance.ToOpaqueColor(0x00f0f2f2), ControlAppearance.ToOpaqueColor(0x00e7eaee), ControlAppearance.ToOpaqueColor(0x00f6f7f8) };
				positions = new []{0, 0.38f, 0.42f, 1};
			}
			
			// The blend is accepted only when Colors and Positions are the same length, start at 0
			// and end at 1, and each branch above satisfies this.
			ColorBlend cb = new ColorBlend(colors.Length);
			cb.Colors = colors;
			cb.Positions = positions;
			br.InterpolationColors = cb;
			
			// A new brush is returned on every call, and the caller disposes it.
			return br;
		}
	
	#endregion Brushes
	
	}
	
	#endregion Office2010SilverTheme
	
}
