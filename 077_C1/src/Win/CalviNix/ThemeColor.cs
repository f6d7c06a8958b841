/*
 * Supplies two color tables for styled controls. WindowsXpTheme stores nothing: each Explorer bar
 * color is read from the EXPLORERBAR visual-style class on every get, with a theme handle opened
 * and closed each time, and its back color depends on the owner's type. Office2003Theme stores a
 * palette that ApplyPalette fills with a fixed Blue, Olive or Silver table or with colors blended
 * from inherited ones. The choice follows the owner's base style and, for the System style, the
 * theme name; ApplyPalette then derives three focus colors. Its properties only return those
 * fields, several of them in pairs.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Util.Win;

using CLASSES = C1.Util.Win.CLASSES;

namespace C1.Win.CalviNix
{
	/// <summary>
	/// Provides the system theme colors.  Use this class to obtain the current computer theme colors
	/// and apply to your application.
	/// </summary>
	internal class WindowsXpTheme : C1.Win.CalviNix.LookAndFeelBase
	{
		/// <summary>
		/// Creates new instance of the <see cref="WindowsXpTheme"/> class.
		/// </summary>
		public WindowsXpTheme(C1.Win.CalviNix.IStyledControl owner) : base(owner)
		{
		}

		/// <summary>
		/// Gets the <see cref="LookAndFeelEnum"/> of this color table.
		/// </summary>
		public override LookAndFeelEnum LookAndFeel
		{
			get
			{
				return LookAndFeelEnum.WindowsXP;
			}
		}

		/// <summary>
		/// Gets the <see cref="VisualStyle"/> of this color table.
		/// </summary>
		public override VisualStyle VisualStyle
		{
			get
			{
				return VisualStyle.WindowsXP;
			}
		}

		public override Color BackColor
		{
			get
			{
				// Only a C1MainMenu owner gets the system menu color, and every other owner keeps
				// the base back color.
				if(this.VisualStyleOwner is C1MainMenu)
					return SystemColors.Menu;
				else
					return base.BackColor;
			}
		}

		public Color ScrollbarTint
		{
			get
			{
				// Read through ThemeRenderer on each access; nothing is cached.
				return ThemeRenderer.GetSystemColor(30);
			}
		}

		public override Color ExplorerBarTitle
		{
			get
			{
				// The color starts at 0, so if GetThemeColor leaves it untouched, FromWin32 yields
				// opaque black.
				int color = 0;
				CLASSES id = CLASSES.EXPLORERBAR;
				// The enum member's name is passed as the class name, and IntPtr.Zero ties the
				// handle to no window.
				IntPtr theme = ThemeRenderer.OpenThemeData(IntPtr.Zero, id.ToString());
				ThemeRenderer.GetThemeColor(theme, 5, 2, 3803, ref color);
				// Closed before converting, so every get opens and releases its own handle.
				ThemeRenderer.CloseThemeData(theme);
				return ColorTranslator.FromWin32(color);
			}
		}

		public override Color ExplorerBarBackground
		{
			get
			{
				int color = 0;
				CLASSES id = CLASSES.EXPLORERBAR;
				IntPtr theme = ThemeRenderer.OpenThemeData(IntPtr.Zero, id.ToString());
				// Same open, read and close sequence as ExplorerBarTitle, with a different part
				// and state pair.
				ThemeRenderer.GetThemeColor(theme, 5, 1, 3803, ref color);
				ThemeRenderer.CloseThemeData(theme);
				return ColorTranslator.FromWin32(color);
			}
		}

		public override Color ExplorerBarBorder
		{
			get
			{
				int color = 0;
				CLASSES id = CLASSES.EXPLORERBAR;
				IntPtr theme = ThemeRenderer.OpenThemeData(IntPtr.Zero, id.ToString());
				ThemeRenderer.GetThemeColor(theme, 8, 1, 3803, ref color);
				ThemeRenderer.CloseThemeData(theme);
				return ColorTranslator.FromWin32(color);	
			}
		}
		public override Color ExplorerBarText
		{
			get
			{
				int color = 0;
				CLASSES id = CLASSES.EXPLORERBAR;
				IntPtr theme = ThemeRenderer.OpenThemeData(IntPtr.Zero, id.ToString());
				ThemeRenderer.GetThemeColor(theme, 8, 1, 3803, ref color);
				ThemeRenderer.CloseThemeData(theme);
				return ColorTranslator.FromWin32(color);
			}
		}

		public override Color ExplorerBarPanel
		{
			get
			{
				int color = 0;
				CLASSES id = CLASSES.EXPLORERBAR;
				IntPtr theme = ThemeRenderer.OpenThemeData(IntPtr.Zero, id.ToString());
				ThemeRenderer.GetThemeColor(theme, 8, 3, 3803, ref color);
				ThemeRenderer.CloseThemeData(theme);
				return ColorTranslator.FromWin32(color);	
			}
		}

		public override Color ExplorerBarGroupHeader
		{
			get
			{
				int color = 0;
				CLASSES id = CLASSES.EXPLORERBAR;
				IntPtr theme = ThemeRenderer.OpenThemeData(IntPtr.Zero, id.ToString());
				ThemeRenderer.GetThemeColor(theme, 12, 1, 3803, ref color);
				ThemeRenderer.CloseThemeData(theme);
				return ColorTranslator.FromWin32(color);	
			}
		}

		public override Color ExplorerBarGroupText
		{
			get
			{
				int color = 0;
				CLASSES id = CLASSES.EXPLORERBAR;
				IntPtr theme = ThemeRenderer.OpenThemeData(IntPtr.Zero, id.ToString());
				ThemeRenderer.GetThemeColor(theme, 12, 1, 3803, ref color);
				ThemeRenderer.CloseThemeData(theme);
				return ColorTranslator.FromWin32(color);	
			}
		}

		public override Color ExplorerBarGroupBorder
		{
			get
			{
				int color = 0;
				CLASSES id = CLASSES.EXPLORERBAR;
				IntPtr theme = ThemeRenderer.OpenThemeData(IntPtr.Zero, id.ToString());
				ThemeRenderer.GetThemeColor(theme, 12, 3, 3803, ref color);
				ThemeRenderer.CloseThemeData(theme);
				return ColorTranslator.FromWin32(color);
			}
		}

	}

	/// <summary>
	/// Provides the Office 2003 colors, or colors derived from the system colors.
	/// </summary>
	internal class Office2003Theme : C1.Win.CalviNix.LookAndFeelBase
	{
		/// <summary>
		/// ApplyPalette's chosen initializer sets every field except baseFace, focusFace and
		/// focusEdge, which ApplyPalette sets itself afterwards. Before that, all of them read as
		/// Color.Empty.
		/// </summary>
		private Color outerBorder;
		private Color glowColor;
		private Color hoverBorder;
		private Color pressedBorder;
		private Color separatorLine;
		private Color whiteColor;
		private Color faceColor;
		private Color hoverFace;
		private Color checkFace;
		private Color bevelLight;
		private Color pressedFace;
		private Color panelFace;
		private Color iconFace;
		private Color accentEdge;
		private Color accentGlow;
		private Color toolbarFace;
		private Color sideFace;
		private Color tabEdge;
		private Color tabFace;
		private Color tabHighlight;
		private Color tabShadow;
		private Color gripEdge;
		private Color menuFace;
		private Color menuHighlight;
		private Color menuShade;
		private Color scrollFace;
		private Color scrollEdge;
		private Color scrollShade;
		private Color iconShadow;
		private Color lightGlow;
		private Color textShade;
		private Color trackFace;
		private Color trackGlow;
		private Color baseFace;
		private Color focusFace;
		private Color focusEdge;

		/// <summary>
		/// Integer blend of all four ARGB channels that weighs color1 by alpha/255 and color2 by
		/// the rest, with the division truncating. For red 255 and 236 at alpha 150, (255*150 +
		/// 105*236)/255 = 63030/255, which gives 247. Alpha must stay within 0 to 255, or a channel
		/// can leave that range and Color.FromArgb throws.
		/// </summary>
		private static Color Blend(Graphics graphics, Color color1, Color color2, int alpha)
		{
			int red = (color1.R * alpha + (255 - alpha) * color2.R) / 255;
			int green = (color1.G * alpha + (255 - alpha) * color2.G) / 255;
			int blue = (color1.B * alpha + (255 - alpha) * color2.B) / 255;
			int transparency = (color1.A * alpha + (255 - alpha) * color2.A) / 255;
			// Without a Graphics the exact blend is returned. With one, GetNearestColor snaps the
			// blend to a color the device can show.
			if (graphics == null)
				return Color.FromArgb(transparency, red, green, blue);
			return graphics.GetNearestColor(Color.FromArgb(transparency, red, green, blue));
		}

		/// <summary>
		/// Reported by VisualStyle, this field holds Office2003Blue until ApplyPalette records the
		/// style it actually loaded.
		/// </summary>
		private VisualStyle os = VisualStyle.Office2003Blue;

		/// <summary>
		/// Creates new instance of the <see cref="Office2003Theme"/> class.
		/// </summary>
		public Office2003Theme(C1.Win.CalviNix.IStyledControl owner) : base(owner)
		{
		}

		/// <summary>
		/// Gets the <see cref="LookAndFeelEnum"/> of this color table.
		/// </summary>
		public override LookAndFeelEnum LookAndFeel
		{
			get
			{
				return LookAndFeelEnum.Office2003;
			}
		}

		/// <summary>
		/// Gets the <see cref="VisualStyle"/> of this color table.
		/// </summary>
		public override VisualStyle VisualStyle
		{
			get
			{
				return this.os;
			}
		}

		public override Color ContrastColor
		{
			get
			{
				// White's ARGB has every byte at 255, so subtracting an opaque color borrows
				// nowhere and leaves 255 minus each channel with a zero alpha byte. For example,
				// ControlBack 236,233,216 gives 19,22,39, and that color is then lightened twice.
				int brt = System.Drawing.Color.White.ToArgb() - this.ControlBack.ToArgb();
				return System.Windows.Forms.ControlPaint.LightLight(System.Windows.Forms.ControlPaint.LightLight(System.Drawing.Color.FromArgb(brt)));
			}
		}

		public override Color ForeColor
		{
			get
			{
				// Uses the inherited classic control text color for every palette.
				return this.ControlTextClassic;
			}
		}

		/// <summary>
		/// This property and ShadowBorder both return the palette's icon shadow, so they follow
		/// whichever palette was loaded.
		/// </summary>
		public override Color BorderShade
		{
			get
			{
				return this.IconShadow;
			}
		}

		public override Color ShadowBorder
		{
			get
			{
				return this.IconShadow;
			}
		}

		protected override void ApplyPalette()
		{	
			base.ApplyPalette();

			// The theme name counts only while the colors are unchanged. If ControlBack differs
			// from BackColor or SecondaryBack differs from ContrastColor, the name is cleared so
			// none of the name checks below can match.
			String sTheme = ThemeRenderer.GetThemeName();
			if (!this.ControlBack.Equals(this.BackColor) || !this.SecondaryBack.Equals(ContrastColor))
				sTheme = "";
			// Theme names apply only for a System base style; an explicit Olive, Blue or Silver
			// base style is honored whatever the theme.
			bool system = this.VisualStyleOwner.VisualStyleBase == VisualStyle.System;

			// The checks run Olive, Blue, then Silver. Anything else, including System with an
			// unmatched or cleared theme name, gets the blended system palette and reports
			// VisualStyle.System.
			if (this.VisualStyleOwner.VisualStyleBase == VisualStyle.Office2003Olive || (system && sTheme == "HomeStead"))
			{
				this.os = VisualStyle.Office2003Olive;
				this.InitializeOffice2003OliveColors();
			}
			else if (this.VisualStyleOwner.VisualStyleBase == VisualStyle.Office2003Blue || (system && sTheme == "NormalColor"))
			{
				// The style recorded here is Office2003Blue, matching the Blue palette that is
				// loaded.
				this.os = VisualStyle.Office2003Blue;
				this.InitializeOffice2003BlueColors();
			}
			else if (this.VisualStyleOwner.VisualStyleBase == VisualStyle.Office2003Silver || (system && sTheme == "Metallic"))
			{
				this.os = VisualStyle.Office2003Silver;
				this.InitializeOffice2003SilverColors();
			}
			else
			{
				this.os = VisualStyle.System;
				this.InitializeOffice2003SystemColors();
			}

			// Runs after every branch, so these three colors follow the system window and
			// highlight colors even with a fixed palette. The screen Graphics is disposed when the
			// block ends.
			using (Graphics graphics = Graphics.FromHwnd(IntPtr.Zero)) 
			{
				this.baseFace = ThemeRenderer.GetSystemColor(20);
				// The inner blend gives highlight weight 160, and the outer one lays 50/255 of
				// Window on top. With highlight red 49 and window red 255, (49*160 + 95*255)/255 =
				// 125, then (255*50 + 205*125)/255 = 150. Each step is snapped to the device's
				// nearest color.
				this.focusFace = Blend(graphics, SystemColors.Window, Blend(graphics, SystemColors.Highlight, SystemColors.Window, 160), 50);
				this.focusEdge = Blend(graphics, SystemColors.Window, Blend(graphics, SystemColors.Highlight, SystemColors.Window, 80), 20);
			}
		}
		/// <summary>
		/// Derives the palette from ControlBack and SecondaryBack. Weight 150 toward white gives
		/// the lightest tints and weight 80 gives paler ones, while Dark variants blended at 80 or
		/// 70 give darker tones. Graphics is null, so nothing is snapped to device colors.
		/// </summary>
		private void InitializeOffice2003SystemColors()
		{
			// For example, a ControlBack of 236,233,216 makes this tint 247,245,238.
			Color color = Blend((Graphics)null, Color.White, this.ControlBack, 150);
			Color color2 = Blend((Graphics)null, Color.White, this.ControlBack, 80);
			Color color10 = Blend((Graphics)null, Color.White, ControlPaint.Dark(this.ControlBack), 80);

			Color color3 = Blend((Graphics)null, Color.White, this.SecondaryBack, 150);
			Color color4 = Blend((Graphics)null, Color.White, this.SecondaryBack, 80);
			Color color5 = Blend((Graphics)null, Color.White, ControlPaint.Dark(this.SecondaryBack), 80);

			Color color13 = Blend((Graphics)null, Color.White, ControlPaint.Dark(this.SecondaryBack), 70);

			// Roles are filled from this handful of tints, so many fields share one value. Only
			// outerBorder takes SecondaryBack untinted.
			outerBorder = this.SecondaryBack;
			glowColor = color4;
			hoverBorder = color4;
			pressedBorder = color5;
			this.separatorLine = SystemColors.ControlDark;
			whiteColor = SystemColors.Window;
			faceColor = color2;
			hoverFace = color;
			checkFace = color;
			this.bevelLight = color10;
			pressedFace = color2;
			panelFace = color;
			iconFace = color2;
			accentEdge = color13;
			accentGlow = color3;
			this.toolbarFace = color4;
			this.sideFace = color3;
			tabEdge = color5;
			tabFace = color4;
			tabHighlight = color2;
			tabShadow = System.Windows.Forms.ControlPaint.Dark(color10);
			gripEdge = color10;
			menuFace = color;
			menuHighlight = color10;
			menuShade = color2;
			scrollFace = color;
			scrollEdge = color10;
			scrollShade = color2;
			iconShadow = System.Windows.Forms.ControlPaint.Dark(this.ControlBack);
			lightGlow = Blend((Graphics)null, Color.White, System.Windows.Forms.ControlPaint.Light(this.ControlBack), 150);
			textShade = System.Windows.Forms.ControlPaint.Dark(this.ControlBack);
			// The track colors come from ThemeRenderer system colors rather than from the blends
			// above.
			trackFace = ThemeRenderer.GetSystemColor(16);
			trackGlow = ThemeRenderer.GetSystemColor(20);
		}
		/// <summary>
		/// Fixed Blue table. Thirteen entries hold identical values in the Blue, Olive and Silver
		/// tables: the glow, hover and pressed borders, white, accent edge and glow, toolbar and
		/// side faces, tab edge and face, and the three menu colors. Editing one of them here
		/// changes only this palette.
		/// </summary>
		private void InitializeOffice2003BlueColors()
		{
			outerBorder = Color.FromArgb(0, 0, 128);
			glowColor = Color.FromArgb(255, 238, 194);
			hoverBorder = Color.FromArgb(255, 192, 111);
			this.pressedBorder = Color.FromArgb(254, 128, 62);
			this.separatorLine = Color.FromArgb(39, 65, 118);
			whiteColor = Color.FromArgb(255, 255, 255);
			faceColor = Color.FromArgb(158, 190, 245);
			this.hoverFace = Color.FromArgb(196, 218, 250);
			this.checkFace = Color.FromArgb(203, 221, 246);
			this.bevelLight = Color.FromArgb(114, 155, 215);
			this.pressedFace = Color.FromArgb(161, 197, 249);
			this.panelFace = Color.FromArgb(227, 239, 255);
			this.iconFace = Color.FromArgb(123, 164, 224);
			this.accentEdge = Color.FromArgb(232, 127, 8);
			this.accentGlow = Color.FromArgb(248, 219, 124);
			toolbarFace = Color.FromArgb(255, 177, 109);
			sideFace = Color.FromArgb(255, 255, 220);
			this.tabEdge = Color.FromArgb(247, 192, 91);
			this.tabFace = Color.FromArgb(255, 225, 172);
			tabHighlight = Color.FromArgb(127, 177, 250);
			this.tabShadow = Color.FromArgb(0, 53, 145);
			// In this table, gripEdge repeats the tab face value.
			gripEdge = Color.FromArgb(255, 225, 172);
			this.menuFace = Color.FromArgb(251, 230, 148);
			menuHighlight = Color.FromArgb(239, 150, 21);
			menuShade = Color.FromArgb(255, 195, 116);
			scrollFace = Color.FromArgb(203, 225, 252);
			scrollEdge = Color.FromArgb(126, 166, 225);
			this.scrollShade = Color.FromArgb(203, 225, 252);
			this.iconShadow = Color.FromArgb(0, 45, 150);
			this.lightGlow = Color.FromArgb(246, 246, 246);
			this.textShade = Color.FromArgb(59, 97, 156);
			trackFace = Color.FromArgb(106, 140, 203);
			trackGlow = Color.FromArgb(241, 249, 255);
		}
		/// <summary>
		/// Fixed Olive table, setting the same fields as the Blue one.
		/// </summary>
		private void InitializeOffice2003OliveColors()
		{
			outerBorder = Color.FromArgb(63, 93, 56);
			glowColor = Color.FromArgb(255, 238, 194);
			hoverBorder = Color.FromArgb(255, 192, 111);
			this.pressedBorder = Color.FromArgb(254, 128, 62);
			this.separatorLine = Color.FromArgb(81, 94, 51);
			whiteColor = Color.FromArgb(255, 255, 255);
			faceColor = Color.FromArgb(217, 217, 167);
			hoverFace = Color.FromArgb(242, 241, 228);
			checkFace = Color.FromArgb(230, 230, 209);
			this.bevelLight = Color.FromArgb(160, 177, 116);
			this.pressedFace = Color.FromArgb(186, 201, 143);
			this.panelFace = Color.FromArgb(237, 240, 214);
			this.iconFace = Color.FromArgb(181, 196, 143);
			this.accentEdge = Color.FromArgb(232, 127, 8);
			this.accentGlow = Color.FromArgb(248, 219, 124);
			toolbarFace = Color.FromArgb(255, 177, 109);
			sideFace = Color.FromArgb(255, 255, 220);
			this.tabEdge = Color.FromArgb(247, 192, 91);
			this.tabFace = Color.FromArgb(255, 225, 172);
			tabHighlight = Color.FromArgb(186, 204, 150);
			this.tabShadow = Color.FromArgb(96, 119, 107);
			gripEdge = Color.FromArgb(141, 160, 107);
			this.menuFace = Color.FromArgb(251, 230, 148);
			menuHighlight = Color.FromArgb(239, 150, 21);
			menuShade = Color.FromArgb(255, 195, 116);
			scrollFace = Color.FromArgb(234, 240, 207);
			scrollEdge = Color.FromArgb(178, 193, 140);
			this.scrollShade = Color.FromArgb(206, 220, 167);
			this.iconShadow = Color.FromArgb(117, 141, 94);
			this.lightGlow = Color.FromArgb(244, 244, 238);
			this.textShade = Color.FromArgb(96, 128, 88);
			trackFace = Color.FromArgb(96, 128, 88);
			trackGlow = Color.FromArgb(244, 247, 222);
		}
		/// <summary>
		/// Fixed Silver table, setting the same fields as the Blue one.
		/// </summary>
		private void InitializeOffice2003SilverColors()
		{
			outerBorder = Color.FromArgb(75, 75, 111);
			glowColor = Color.FromArgb(255, 238, 194);
			hoverBorder = Color.FromArgb(255, 192, 111);
			this.pressedBorder = Color.FromArgb(254, 128, 62);
			this.separatorLine = Color.FromArgb(84, 84, 117);
			whiteColor = Color.FromArgb(255, 255, 255);
			faceColor = Color.FromArgb(215, 215, 229);
			this.hoverFace = Color.FromArgb(243, 243, 247);
			this.checkFace = Color.FromArgb(215, 215, 226);
			this.bevelLight = Color.FromArgb(118, 116, 151);
			this.pressedFace = Color.FromArgb(184, 185, 202);
			this.panelFace = Color.FromArgb(232, 233, 242);
			this.iconFace = Color.FromArgb(172, 170, 194);
			this.accentEdge = Color.FromArgb(232, 127, 8);
			this.accentGlow = Color.FromArgb(248, 219, 124);
			toolbarFace = Color.FromArgb(255, 177, 109);
			sideFace = Color.FromArgb(255, 255, 220);
			this.tabEdge = Color.FromArgb(247, 192, 91);
			this.tabFace = Color.FromArgb(255, 225, 172);
			tabHighlight = Color.FromArgb(186, 185, 206);
			this.tabShadow = Color.FromArgb(118, 116, 146);
			gripEdge = Color.FromArgb(156, 155, 180);
			this.menuFace = Color.FromArgb(251, 230, 148);
			menuHighlight = Color.FromArgb(239, 150, 21);
			menuShade = Color.FromArgb(255, 195, 116);
			scrollFace = Color.FromArgb(225, 226, 236);
			scrollEdge = Color.FromArgb(150, 148, 178);
			this.scrollShade = Color.FromArgb(225, 226, 236);
			this.iconShadow = Color.FromArgb(124, 124, 148);
			this.lightGlow = Color.FromArgb(253, 250, 255);
			this.textShade = Color.FromArgb(124, 124, 148);
			trackFace = Color.FromArgb(110, 109, 143);
			trackGlow = Color.FromArgb(255, 255, 255);
		}

		/// <summary>
		/// Set by ApplyPalette from a system color for every palette, not by the table
		/// initializers.
		/// </summary>
		public Color BaseFace
		{
			get
			{
				return this.baseFace;
			}
		}

		public Color MenuFace
		{
			get
			{
				return this.menuFace;
			}
		}

		public Color MenuHighlight
		{
			get
			{
				return this.menuHighlight;
			}
		}

		public Color MenuShade
		{
			get
			{
				return this.menuShade;
			}
		}

		public Color FocusEdge
		{
			get
			{
				return this.focusEdge;
			}
		}

		/// <summary>
		/// This property and ActiveSelectionColor read the live system highlight, ignoring the
		/// loaded palette.
		/// </summary>
		public Color SelectionColor
		{
			get
			{
				return SystemColors.Highlight;
			}
		}

		public Color OuterBorder
		{
			get
			{
				return this.outerBorder;
			}
		}

		public Color AccentEdge
		{
			get
			{
				return this.accentEdge;
			}
		}

		public Color AccentGlow
		{
			get
			{
				return this.accentGlow;
			}
		}

		public Color ToolbarFace
		{
			get
			{
				return this.toolbarFace;
			}
		}

		public Color FocusFace
		{
			get
			{
				return this.focusFace;
			}
		}

		public Color ActiveSelectionColor
		{
			get
			{
				return SystemColors.Highlight;
			}
		}

		public Color TextShade
		{
			get
			{
				return this.textShade;
			}
		}

		public Color SideFace
		{
			get
			{
				return this.sideFace;
			}
		}

		public Color TabEdge
		{
			get
			{
				return this.tabEdge;
			}
		}

		public Color TabFace
		{
			get
			{
				return this.tabFace;
			}
		}

		/// <summary>
		/// Shares its field with FocusEdge, so the two never differ.
		/// </summary>
		public Color FocusBorder
		{
			get
			{
				return this.focusEdge;
			}
		}

		/// <summary>
		/// Shares its field with OuterBorder, so the two never differ.
		/// </summary>
		public Color BorderColor
		{
			get
			{
				return this.outerBorder;
			}
		}

		public Color HoverBorder
		{
			get
			{
				return this.hoverBorder;
			}
		}

		public Color PressedBorder
		{
			get
			{
				return this.pressedBorder;
			}
		}

		/// <summary>
		/// Shares its field with PressedBorder.
		/// </summary>
		public Color PressedOutline
		{
			get
			{
				return this.pressedBorder;
			}
		}

		public Color SeparatorLine
		{
			get
			{
				return this.separatorLine;
			}
		}

		public Color WhiteColor
		{
			get
			{
				return this.whiteColor;
			}
		}

		public Color ScrollFace
		{
			get
			{
				return this.scrollFace;
			}
		}

		public Color ScrollEdge
		{
			get
			{
				return this.scrollEdge;
			}
		}

		public Color ScrollShade
		{
			get
			{
				return this.scrollShade;
			}
		}

		public Color CheckFace
		{
			get
			{
				return this.checkFace;
			}
		}

		public Color BevelLight
		{
			get
			{
				return this.bevelLight;
			}
		}

		public Color PressedFace
		{
			get
			{
				return this.pressedFace;
			}
		}

		public Color IconShadow
		{
			get
			{
				return this.iconShadow;
			}
		}

		public Color PanelFace
		{
			get
			{
				return this.panelFace;
			}
		}

		public Color IconFace
		{
			get
			{
				return this.iconFace;
			}
		}

		/// <summary>
		/// Shares its field with PressedFace, so changing one palette entry moves both properties.
		/// </summary>
		public Color PressedSurface
		{
			get
			{
				return this.pressedFace;
			}
		}

		public Color GlowColor
		{
			get
			{
				return this.glowColor;
			}
		}

		/// <summary>
		/// Shares its field with SideFace.
		/// </summary>
		public Color SideShade
		{
			get
			{
				return this.sideFace;
			}
		}

		public Color TabBorder
		{
			get
			{
				return this.tabEdge;
			}
		}

		public Color FaceColor
		{
			get
			{
				return this.faceColor;
			}
		}

		public Color HoverFace
		{
			get
			{
				return this.hoverFace;
			}
		}

		public Color TabHighlight
		{
			get
			{
				return this.tabHighlight;
			}
		}

		public Color TabShadow
		{
			get
			{
				return this.tabShadow;
			}
		}

		public Color GripEdge
		{
			get
			{
				return this.gripEdge;
			}
		}

		/// <summary>
		/// Shares its field with FaceColor, as HoverSurface below does with HoverFace.
		/// </summary>
		public Color FaceSurface
		{
			get
			{
				return this.faceColor;
			}
		}

		public Color HoverSurface
		{
			get
			{
				return this.hoverFace;
			}
		}

		public Color TrackFace
		{
			get
			{
				return this.trackFace;
			}
		}

		public Color TrackGlow
		{
			get
			{
				return this.trackGlow;
			}
		}

		/// <summary>
		/// Shares its field with TextShade.
		/// </summary>
		public Color TextTone
		{
			get
			{
				return this.textShade;
			}
		}

		public Color LightGlow
		{
			get
			{
				return this.lightGlow;
			}
		}

		/// <summary>
		/// ScrollSurface, ScrollBorder and ScrollTone share their fields with ScrollFace,
		/// ScrollEdge and ScrollShade.
		/// </summary>
		public Color ScrollSurface
		{
			get
			{
				return this.scrollFace;
			}
		}

		public Color ScrollBorder
		{
			get
			{
				return this.scrollEdge;
			}
		}

		public Color ScrollTone
		{
			get
			{
				return this.scrollShade;
			}
		}
	}
}
