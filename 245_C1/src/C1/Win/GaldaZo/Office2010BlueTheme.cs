/*
 * Supplies the colors and brushes for the Office2010Blue visual style through ColorTheme
 * overrides. The Init methods fill the border and state dictionaries, palette settings and caption
 * colors that the caller hands in, and keep nothing themselves. Single color queries go to the
 * properties, which return literals run through ControlAppearance.ToOpaqueColor, SystemColors
 * values, Color.Empty or p_a. GetBackgroundBrush and GetGradientBrush allocate a new brush per
 * call, chosen by the enabled flag or by the pressed, hot and enabled flags.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections.Generic;
using System.Windows.Forms;
using C1.Win.GaldaZo;
namespace C1.Win.GaldaZo
{
	#region Office2010BlueTheme
	
	
	
	internal class Office2010BlueTheme : ColorTheme
	{
		/// <summary>
		/// Hands null to the base constructor and adds no setup, so all theme data lives in the
		/// overrides.
		/// </summary>
		public Office2010BlueTheme() : base(null)
		{
		}
	
		/// <summary>
		/// Returns the enum member that ties this object to the Office2010Blue style.
		/// </summary>
		public override C1.Win.GaldaZo.VisualStyle Theme
		{
			get { return C1.Win.GaldaZo.VisualStyle.Office2010Blue; }
		}
		
		#region Theme settings
		
		
		
		/// <summary>
		/// Initialize the theme-specific display sets.
		/// </summary>
		protected override void InitBorderColors(Dictionary<BorderState, BorderColors> borders)
		{
			// Indexer assignment creates or replaces each BorderState entry, so repeated calls
			// overwrite earlier values without error. Entries a, b and c share Color.Black and the
			// same third color and differ only in the middle slot.
			borders[BorderState.a] = new BorderColors(Color.Black, ControlAppearance.ToOpaqueColor(0x00eaf2ff), ControlAppearance.ToOpaqueColor(0x00b3c7d1));
			borders[BorderState.b] = new BorderColors(Color.Black, ControlAppearance.ToOpaqueColor(0x00fdfdff), ControlAppearance.ToOpaqueColor(0x00b3c7d1));
			borders[BorderState.c] = new BorderColors(Color.Black, ControlAppearance.ToOpaqueColor(0x00ededef), ControlAppearance.ToOpaqueColor(0x00b3c7d1));
			borders[BorderState.d] = new BorderColors(ControlAppearance.ToOpaqueColor(0x00b7b7b7), ControlAppearance.ToOpaqueColor(0x00efefed), ControlAppearance.ToOpaqueColor(0x00b1bbd6));
		}
		
				
				
		/// <summary>
		/// Initialize the "edit" or "button" colorsets.
		/// </summary>
		protected override void InitStateColors(Dictionary<ButtonState2, StateColors> states)
		{
			// Entries a, b and c use the six-Color overload, where Color.Empty marks slots that
			// carry the all-zero, IsEmpty color.
			states[ButtonState2.a] = new StateColors(Color.Empty, Color.Empty, ControlAppearance.ToOpaqueColor(0x00b7c8f7), ControlAppearance.ToOpaqueColor(0x00eeefe9), ControlAppearance.ToOpaqueColor(0x008d9aba), Color.Empty);
			states[ButtonState2.b] = new StateColors(ControlAppearance.ToOpaqueColor(0x00b3b7df), Color.Empty, ControlAppearance.ToOpaqueColor(0x00566b91), Color.Empty, ControlAppearance.ToOpaqueColor(0x004c637c), ControlAppearance.ToOpaqueColor(0x00eaecff));
			// Entry c fills all six slots with PlaceholderColor.
			states[ButtonState2.c] = new StateColors(this.PlaceholderColor, this.PlaceholderColor, this.PlaceholderColor, this.PlaceholderColor, this.PlaceholderColor, this.PlaceholderColor);
			// The array overloads in entries d, e and f give each color one position, running from
			// 0 up to 1.
			states[ButtonState2.d] = new StateColors(ControlAppearance.ToOpaqueColor(0x00afb6d7), Color.Empty, ControlAppearance.ToOpaqueColor(0x00566b91), ControlAppearance.ToOpaqueColor(0x00fff6f3), ControlAppearance.ToOpaqueColor(0x004c637c), new[] { ControlAppearance.ToOpaqueColor(0x00e3eafe), ControlAppearance.ToOpaqueColor(0x00cfd7f2), ControlAppearance.ToOpaqueColor(0x00cfd7f2), ControlAppearance.ToOpaqueColor(0x00e9edfb) }, new float[] { 0, 0.38f, 0.42f, 1 });
			// The second slot uses white with alpha 96 of 255, roughly 38 percent opaque.
			states[ButtonState2.e] = new StateColors(ControlAppearance.ToOpaqueColor(0x00dbe6f9), Color.FromArgb(96, Color.White), ControlAppearance.ToOpaqueColor(0x00566b91), ControlAppearance.ToOpaqueColor(0x00fff6f3), ControlAppearance.ToOpaqueColor(0x004c637c), new[] { ControlAppearance.ToOpaqueColor(0x00fffcf8), ControlAppearance.ToOpaqueColor(0x00fffae6), ControlAppearance.ToOpaqueColor(0x00fff7e4), ControlAppearance.ToOpaqueColor(0x00fff9ee) }, new float[] { 0, 0.38f, 0.42f, 1 });
			states[ButtonState2.f] = new StateColors(ControlAppearance.ToOpaqueColor(0x00b1cdfa), Color.FromArgb(96, Color.White), ControlAppearance.ToOpaqueColor(0x00566b91), ControlAppearance.ToOpaqueColor(0x00fff6f3), ControlAppearance.ToOpaqueColor(0x004c637c), new[] { ControlAppearance.ToOpaqueColor(0x00c0d0f0), ControlAppearance.ToOpaqueColor(0x00dce4f8), ControlAppearance.ToOpaqueColor(0x00e8eef5), ControlAppearance.ToOpaqueColor(0x00efeff8), ControlAppearance.ToOpaqueColor(0x00f0e8fb), ControlAppearance.ToOpaqueColor(0x00fff3e8) }, new float[] { 0, 0.05f, 0.12f, 0.45f, 0.55f, 1 });
		}
		
		
		
		/// <summary>
		/// Initialize the dropdown button colorsets.
		/// </summary>
		protected override void InitButtonColors(Dictionary<ButtonState2, StateColors> states, C1.Win.GaldaZo.ButtonType buttonType)
		{
			// Entries a, b and d repeat one four-color array. A change to that look has to be made
			// in all three places, because each line builds its own arrays.
			states[ButtonState2.a] = new StateColors(ControlAppearance.ToOpaqueColor(0x0099b4d1), Color.FromArgb(96, Color.White), ControlAppearance.ToOpaqueColor(0x00758bb5), ControlAppearance.ToOpaqueColor(0x00dce4f8), ControlAppearance.ToOpaqueColor(0x009db3d1), new[] { ControlAppearance.ToOpaqueColor(0x00c8d7eb), ControlAppearance.ToOpaqueColor(0x00cad9ef), ControlAppearance.ToOpaqueColor(0x00bad3ee), ControlAppearance.ToOpaqueColor(0x00d1ddef) }, new float[] { 0, 0.38f, 0.42f, 1 });
			states[ButtonState2.b] = new StateColors(ControlAppearance.ToOpaqueColor(0x0099b4d3), Color.Empty, ControlAppearance.ToOpaqueColor(0x00566b91), Color.Empty, ControlAppearance.ToOpaqueColor(0x00154d73), new[] { ControlAppearance.ToOpaqueColor(0x00c8d7eb), ControlAppearance.ToOpaqueColor(0x00cad9ef), ControlAppearance.ToOpaqueColor(0x00bad3ee), ControlAppearance.ToOpaqueColor(0x00d1ddef) }, new float[] { 0, 0.38f, 0.42f, 1 });
			states[ButtonState2.c] = new StateColors(this.PlaceholderColor, this.PlaceholderColor, this.PlaceholderColor, this.PlaceholderColor, this.PlaceholderColor, this.PlaceholderColor);
			states[ButtonState2.d] = new StateColors(ControlAppearance.ToOpaqueColor(0x0099b4d3), Color.FromArgb(96, Color.White), ControlAppearance.ToOpaqueColor(0x00566b91), Color.Empty, ControlAppearance.ToOpaqueColor(0x00154d73), new[] { ControlAppearance.ToOpaqueColor(0x00c8d7eb), ControlAppearance.ToOpaqueColor(0x00cad9ef), ControlAppearance.ToOpaqueColor(0x00bad3ee), ControlAppearance.ToOpaqueColor(0x00d1ddef) }, new float[] { 0, 0.38f, 0.42f, 1 });
			// Entry e keeps the 0, 0.38, 0.42, 1 stops but uses a different color array from a, b
			// and d.
			states[ButtonState2.e] = new StateColors(ControlAppearance.ToOpaqueColor(0x0099b4d3), Color.FromArgb(96, Color.White), ControlAppearance.ToOpaqueColor(0x00566b91), Color.Empty, ControlAppearance.ToOpaqueColor(0x00154d73), new[] { ControlAppearance.ToOpaqueColor(0x00fffcf8), ControlAppearance.ToOpaqueColor(0x00fff9f4), ControlAppearance.ToOpaqueColor(0x00fffae7), ControlAppearance.ToOpaqueColor(0x00fff7ea) }, new float[] { 0, 0.38f, 0.42f, 1 });
			// Six colors line up with the six stops 0, 0.05, 0.12, 0.45, 0.55 and 1.
			states[ButtonState2.f] = new StateColors(ControlAppearance.ToOpaqueColor(0x007b94d5), Color.Empty, ControlAppearance.ToOpaqueColor(0x00566b91), ControlAppearance.ToOpaqueColor(0x00fff6f3), ControlAppearance.ToOpaqueColor(0x004c637c), new[] { ControlAppearance.ToOpaqueColor(0x00c6cef3), ControlAppearance.ToOpaqueColor(0x00cceff7), ControlAppearance.ToOpaqueColor(0x00d2ddeb), ControlAppearance.ToOpaqueColor(0x00d6dcee), ControlAppearance.ToOpaqueColor(0x00cedff9), ControlAppearance.ToOpaqueColor(0x00fdeedc) }, new float[] { 0, 0.05f, 0.12f, 0.45f, 0.55f, 1 });
		}
		
		
		protected override void InitPalette(ControlAppearance.AppearanceSettings settings)
		{
			// The base version runs first, so these three assignments win over anything it sets
			// while other members keep the base values. The Black and Silver themes skip this
			// call.
			base.InitPalette(settings);
			settings.BackColor = ControlAppearance.ToOpaqueColor(0x00e3efff);
			settings.CaptionForeColor = ControlAppearance.ToOpaqueColor(0x009ac6ff);
			settings.BaseColor = ControlAppearance.ToOpaqueColor(0x006f9dd9);
		}
		
		protected override void InitCaptionColors(ColorTheme.CaptionColors captions)
		{
			// Sets only member a, reusing the literal given to settings.BackColor in InitPalette;
			// both must be edited together to stay equal.
			captions.a = ControlAppearance.ToOpaqueColor(0x00e3efff);
		}
		
		#endregion Theme settings
	
	#region Colors
	
	
		
		internal override bool UseGradient
		{
			get { return false; }
		}
		
		/// <summary>
		/// BorderColor and ShadowColor answer with Color.Empty, whose IsEmpty is true.
		/// </summary>
		internal override Color BorderColor
		{
			get { return Color.Empty; }
		}
		
		internal override Color InnerBackColor
		{
			// InnerBackColor, ControlBackColor and the enabled brush in GetBackgroundBrush all use
			// one literal, each written separately.
			get { return ControlAppearance.ToOpaqueColor(0x00fdfdff); }
		}
		
		internal override Color HoverBorderColor
		{
			// Hover, arrow and pressed-arrow getters share one literal, while PressedBorderColor,
			// CheckedColor and CheckedHoverColor share another, close one. Each getter keeps its
			// own copy.
			get { return ControlAppearance.ToOpaqueColor(0x0099b6db); }
		}
		
		internal override Color ControlBackColor
		{
			get { return ControlAppearance.ToOpaqueColor(0x00fdfdff); }
		}
		
		internal override Color HoverFillColor
		{
			get { return ControlAppearance.ToOpaqueColor(0x0099b6db); }
		}
		
		internal override Color OuterBorderColor
		{
			get { return ControlAppearance.ToOpaqueColor(0x00efefed); }
		}
		
		internal override Color PressedBorderColor
		{
			get { return ControlAppearance.ToOpaqueColor(0x0099b6cc); }
		}
		
		internal override Color ShadowColor
		{
			get { return Color.Empty; }
		}
		
		internal override Color FaceColor
		{
			// FaceColor, HighlightColor, ShadowDarkColor and SelectionColor come from SystemColors
			// and so track the user's Windows color scheme.
			get { return SystemColors.Control; }
		}
		
		internal override Color ArrowColor
		{
			get { return ControlAppearance.ToOpaqueColor(0x0099b6db); }
		}
		
		internal override Color ArrowHoverColor
		{
			get { return ControlAppearance.ToOpaqueColor(0x0099b6db); }
		}
		
		internal override Color HighlightColor
		{
			get { return SystemColors.ControlLightLight; }
		}
		
		internal override Color ArrowPressedColor
		{
			get { return ControlAppearance.ToOpaqueColor(0x0099b6db); }
		}
		
		internal override Color ArrowDisabledColor
		{
			get { return ControlAppearance.ToOpaqueColor(0x0099b6db); }
		}
		
		internal override Color ShadowDarkColor
		{
			get { return SystemColors.ControlDarkDark; }
		}
		
		internal override Color DisabledBorderColor
		{
			// Both disabled getters pass the same decimal literal to ToOpaqueColor.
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
			get { return ControlAppearance.ToOpaqueColor(0x0099b6cc); }
		}
		
		internal override Color CheckedHoverColor
		{
			get { return ControlAppearance.ToOpaqueColor(0x0099b6cc); }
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
			// Every side of the returned Padding is zero, and a new struct is built per read.
			get { return new System.Windows.Forms.Padding(0); }
		}
	
	#endregion Colors
	
	#region Brushes
	
		
		
		#region Brush creation
		
		
		internal override System.Drawing.Brush GetBackgroundBrush(Rectangle bounds, bool enabled, int angle)
		{
			// Builds a fresh SolidBrush per call. The disabled value equals OuterBorderColor and
			// the enabled value equals ControlBackColor, and the caller must dispose the brush.
			if (enabled == false)
			{
				return new SolidBrush(ControlAppearance.ToOpaqueColor(0x00efefed));
			}
			else
			{
				return new SolidBrush(ControlAppearance.ToOpaqueColor(0x00fdfdff));
			}
		}
	
	
	
		#endregion Brush creation
		
		
		
		/// <summary>
		/// Create a gradient brush.
		/// </summary>
		internal override System.Drawing.Brush GetGradientBrush(Rectangle bounds, bool hot, bool pressed, bool enabled, int angle)
		{
			// The Color.Empty endpoints are overwritten once InterpolationColors is set below.
			// Bounds must have nonzero width and height or the constructor throws, and angle is in
			// degrees clockwise from the x-axis.
			LinearGradientBrush br = new LinearGradientBrush(bounds, Color.Empty, Color.Empty, angle);
			
			Color[] colors;
			float[] positions;
			// Pressed is tested before hot, and hot before enabled, so pressed plus disabled
			// yields the pressed colors.
			if (pressed == true)
			{
				colors = new []{ ControlAppearance.ToOpaqueColor(0x00cc9666), ControlAppearance.ToOpaqueColor(0x00e7a66d), ControlAppearance.ToOpaqueColor(0x00fcb16d), ControlAppearance.ToOpaqueColor(0x00ffaa46), ControlAppearance.ToOpaqueColor(0x00ff8d05), ControlAppearance.ToOpaqueColor(0x00ffc450) };
				// On a 200-pixel gradient these stops land at 0, 10, 24, 90, 110 and 200 pixels.
				positions = new []{0, 0.05f, 0.12f, 0.45f, 0.55f, 1};
			}
			else if (hot == true)
			{
				colors = new []{ ControlAppearance.ToOpaqueColor(0x00fef7d5), ControlAppearance.ToOpaqueColor(0x00fae5a8), ControlAppearance.ToOpaqueColor(0x00ffd048), ControlAppearance.ToOpaqueColor(0x00ffe59f) };
				// On a 200-pixel gradient the second and third colors sit at 76 and 84 pixels, an
				// 8-pixel transition.
				positions = new []{0, 0.38f, 0.42f, 1};
			}
			else if (enabled == false)
			{
				colors = new []{ ControlAppearance.ToOpaqueColor(0x00c8dbee), ControlAppearance.ToOpaqueColor(0x00c9ddf6), ControlAppearance.ToOpaqueColor(0x00bcd0e9), ControlAppearance.ToOpaqueColor(0x00d0e1f7) };
				positions = new []{0, 0.38f, 0.42f, 1};
			}
			else
			{
				colors = new []{ ControlAppearance.ToOpaqueColor(0x00c8dbee), ControlAppearance.ToOpaqueColor(0x00c9ddf6), ControlAppearance.ToOpaqueColor(0x00bcd0e9), ControlAppearance.ToOpaqueColor(0x00d0e1f7) };
				positions = new []{0, 0.38f, 0.42f, 1};
			}
			
			// Colors and Positions need matching lengths, and positions must begin at 0 and end at
			// 1, or GDI+ refuses the blend. The branches above use six and six or four and four
			// entries.
			ColorBlend cb = new ColorBlend(colors.Length);
			cb.Colors = colors;
			cb.Positions = positions;
			br.InterpolationColors = cb;
			
			// The caller owns the returned brush.
			return br;
		}
	
	#endregion Brushes
	
	}
	
	#endregion Office2010BlueTheme
	
}
