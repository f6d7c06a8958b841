/*
 * Builds the Office XP palette for a styled control. ApplyPalette applies the base palette, then
 * picks one of two initializers by caption size. Both initializers fill all twenty color fields
 * from inherited and system colors, and the read-only properties return those fields. The XP path
 * blends toward white and reworks colors through HSL, while the classic path mostly copies
 * existing colors. Fields hold Color.Empty until ApplyPalette has run.
 */
using System.Drawing;
using System.Windows.Forms;
using C1.Util.Win;

namespace C1.Win.CalviNix
{
	internal class OfficeXpTheme : LookAndFeelBase
	{
		Color baseColor = Color.Empty;
		Color frameColor = Color.Empty;
		Color borderColor = Color.Empty;
		Color gripColor = Color.Empty;
		Color menuBackground = Color.Empty;
		Color menuBorder = Color.Empty;
		Color checkColor = Color.Empty;
		Color separatorColor = Color.Empty;
		Color selectedColor = Color.Empty;
		Color highlightColor = Color.Empty;
		Color hoverColor = Color.Empty;
		Color pressedColor = Color.Empty;
		Color toolbarColor = Color.Empty;
		Color iconShadow = Color.Empty;
		Color textShadow = Color.Empty;
		Color accentColor = Color.Empty;
		Color shadowColor = Color.Empty;
		Color outlineColor = Color.Empty;
		Color darkColor = Color.Empty;
		Color disabledColor = Color.Empty;

		public OfficeXpTheme(C1.Win.CalviNix.IStyledControl owner) : base(owner)
		{
		}
		/// <summary>
		/// Gets the <see cref="LookAndFeelEnum"/> of this color table.
		/// </summary>
		public override LookAndFeelEnum LookAndFeel
		{
			get
			{
				return LookAndFeelEnum.OfficeXP;
			}
		}

		/// <summary>
		/// Gets the <see cref="VisualStyle"/> of this color table.
		/// </summary>
		public override VisualStyle VisualStyle
		{
			get
			{
				return VisualStyle.OfficeXP;
			}
		}

		public override Color BackColor
		{
			get
			{
				return base.BackColor;
			}
		}

		public override Color ForeColor
		{
			get
			{
				// Fixed to the system control text color, whatever palette is active.
				return SystemColors.ControlText;
			}
		}
		protected override void ApplyPalette()
		{
			base.ApplyPalette();
			// A caption size of 16 or more selects the blended XP palette, and 15 or less selects
			// the classic one. The base call above comes first, and both initializers then read
			// inherited colors such as ControlBack and SecondaryBack.
			if (this.GetCaptionSize() >= 16)
				this.InitializeXPColor();
			else
				this.InitializeClassicColor();
		}

		/// <summary>
		/// Weighs color1 by alpha/255 and color2 by the rest, per channel, after making both
		/// opaque, and the result is opaque too. With alpha 150 and channels 255 and 100, the sum
		/// is 255*150/255 + 100*105/255 = 150 + 41.18, which the byte cast truncates to 191. Alpha
		/// 0 returns color2.
		/// </summary>
		static Color BlendColors(Color color1, Color color2, int alpha)
		{
			Color first = Color.FromArgb(255, color1);
			Color second = Color.FromArgb(255, color2);
			float r1 = (float)first.R;
			float g1 = (float)first.G;
			float b1 = (float)first.B;
			float r2 = (float)second.R;
			float g2 = (float)second.G;
			float b2 = (float)second.B;
			float r = r1 * (float)alpha / 255f + r2 * ((float)(255 - alpha) / 255f);
			float g = g1 * (float)alpha / 255f + g2 * ((float)(255 - alpha) / 255f);
			float b = b1 * (float)alpha / 255f + b2 * ((float)(255 - alpha) / 255f);
			byte red = (byte)r;
			byte green = (byte)g;
			byte blue = (byte)b;
			return Color.FromArgb(255, (int)red, (int)green, (int)blue);
		}

		void InitializeXPColor()
		{
			this.baseColor = this.ControlBack;
			this.borderColor = this.TopMenu;
			this.gripColor = this.SecondaryControl;
			// Weight 0 makes tColor2 SecondaryBack itself, while tColor is that color pulled
			// toward white.
			Color tColor = BlendColors(Color.White, this.SecondaryBack, 150);
			Color tColor2 = BlendColors(Color.White, this.SecondaryBack, 0);
			Color lighter;
			Color darker;
			// The brighter color becomes the frame color, and the other one serves as selection,
			// text shadow and accent. On equal brightness, SecondaryBack counts as the lighter
			// one.
			if (tColor.GetBrightness() > tColor2.GetBrightness())
			{
				lighter = tColor;
				darker = tColor2;
			}
			else
			{
				lighter = tColor2;
				darker = tColor;
			}
			this.frameColor = lighter;
			// BaseColor and FrameColor are read back through properties, so baseColor and
			// frameColor must be assigned before the lines that use them.
			this.menuBackground = LookAndFeelBase.MixColors(SystemColors.Window, this.BaseColor, 0.2f);
			this.menuBorder = this.TopMenu;
			this.checkColor = this.FrameColor;
			this.separatorColor = this.SecondaryControl;
			this.selectedColor = darker;
			this.hoverColor = LookAndFeelBase.MixColors(this.ControlBack, SystemColors.Window, 0.2f);
			this.pressedColor = this.FrameColor;
			float red;
			float green;
			float blue;
			// Combines the check color's hue with the hover color's saturation and brightness, so
			// both fields must be set first. The float outputs are truncated to int.
			HslConverter.HslToRgb(this.CheckColor.GetHue(), this.HoverColor.GetSaturation(), this.HoverColor.GetBrightness(), out red, out green, out blue);
			this.toolbarColor = Color.FromArgb((int)red, (int)green, (int)blue);
			// Keeps the check color's hue and saturation at 80% of its brightness, so 0.75 becomes
			// 0.6. The highlight color then copies this result.
			HslConverter.HslToRgb(this.CheckColor.GetHue(), this.CheckColor.GetSaturation(), this.CheckColor.GetBrightness() * 0.8f, out red, out green, out blue);
			this.iconShadow = Color.FromArgb((int)red, (int)green, (int)blue);
			this.highlightColor = this.IconShadow;
			this.textShadow = darker;
			this.accentColor = darker;
			this.shadowColor = Color.Black;
			this.outlineColor = Color.Black;
			this.darkColor = SystemColors.ControlDarkDark;
			this.disabledColor = this.HoverColor;
		}

		/// <summary>
		/// Copies existing colors without blending. Several fields are chained from ones set
		/// earlier in this method, such as menuBorder from borderColor and pressedColor and
		/// iconShadow from checkColor. Moving an assignment above its source would copy Color.Empty
		/// or the previous palette's value.
		/// </summary>
		void InitializeClassicColor()
		{
			this.frameColor = this.SecondaryBack;
			this.baseColor = this.ControlBack;
			this.borderColor = this.TopMenu;
			this.gripColor = this.SecondaryControl;
			this.menuBackground = SystemColors.Menu;
			this.menuBorder = this.borderColor;
			this.checkColor = this.frameColor;
			this.separatorColor = this.gripColor;
			this.selectedColor = this.SecondaryControl;
			this.hoverColor = SystemColors.Menu;
			this.pressedColor = this.checkColor;
			this.toolbarColor = this.hoverColor;
			this.iconShadow = this.checkColor;
			this.highlightColor = this.iconShadow;
			this.textShadow = this.SecondaryControl;
			this.accentColor = this.SecondaryControl;
			this.shadowColor = Color.Black;
			this.outlineColor = Color.Black;
			this.darkColor = SystemColors.ControlDarkDark;
			this.disabledColor = this.hoverColor;
		}

		public Color BaseColor
		{
			get
			{
				return this.baseColor;
			}
		}

		public Color FrameColor
		{
			get
			{
				return this.frameColor;
			}
		}

		public Color BorderColor
		{
			get
			{
				return this.borderColor;
			}
		}

		public Color GripColor
		{
			get
			{
				return this.gripColor;
			}
		}

		public Color MenuBackground
		{
			get
			{
				return this.menuBackground;
			}
		}

		public Color MenuBorder
		{
			get
			{
				return this.menuBorder;
			}
		}

		public Color CheckColor
		{
			get
			{
				return this.checkColor;
			}
		}

		public Color SeparatorColor
		{
			get
			{
				return this.separatorColor;
			}
		}

		public Color SelectedColor
		{
			get
			{
				return this.selectedColor;
			}
		}

		public Color HighlightColor
		{
			get
			{
				return this.highlightColor;
			}
		}

		public Color HoverColor
		{
			get
			{
				return this.hoverColor;
			}
		}

		public Color PressedColor
		{
			get
			{
				return this.pressedColor;
			}
		}

		public Color ToolbarColor
		{
			get
			{
				return this.toolbarColor;
			}
		}

		public Color IconShadow
		{
			get
			{
				return this.iconShadow;
			}
		}

		public Color TextShadow
		{
			get
			{
				return this.textShadow;
			}
		}

		public Color AccentColor
		{
			get
			{
				return this.accentColor;
			}
		}

		public Color ShadowColor
		{
			get
			{
				return this.shadowColor;
			}
		}

		public Color OutlineColor
		{
			get
			{
				return this.outlineColor;
			}
		}

		public Color DarkColor
		{
			get
			{
				return this.darkColor;
			}
		}

		public Color DisabledColor
		{
			get
			{
				return this.disabledColor;
			}
		}
	}
}
