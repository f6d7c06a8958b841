/*
 * Supplies the Office 2003 palette for a bar style. UpdateColors runs the base refresh first, then
 * fills the private color fields from one of three fixed palettes chosen by the current Windows
 * theme name. When the theme name is anything else, or the bar's BackColor or BackHiColor differs
 * from its default, it uses a palette mixed from those two colors instead. It then derives three
 * more colors from system colors through ColorMix and a screen Graphics. The read-only properties
 * expose the fields under drawing-role names, and several properties share one field. No field has
 * a value until UpdateColors has run.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
namespace C1.Win.CalviNix
{
	internal class Office2003ColorTable : ColorTable
	{
		#region Colors
		/// <summary>
		/// Only the four SetColors methods and UpdateColors assign these fields. Their names do not
		/// match the public properties that read them; for example, SeparatorMidColor returns
		/// _popup.
		/// </summary>
		private Color _active;
		private Color _activeLight;
		private Color _activeHi;
		private Color _activeShadow;
		private Color _activeShadowThin;
		private Color _activeBack1;
		private Color _back2;

		private Color _checkLight;
		private Color _checkLightLight;
		private Color _checkShadow;
		private Color _checkShadow2;
		private Color _checkBack1;
		private Color _checkBack2;

		private Color _dropDownHeaderBack;
		private Color _dropDownHeader;
		private Color _dropDownThin;
		private Color _dropDownHeaderShadow;

        private Color _sel;
		private Color _selLight;
		private Color _selBack;
		private Color _selShadow;
		private Color _selShadowThin;
		private Color _selBack2;
		private Color _selBackShadowThin;

		private Color _popup;
		private Color _popupHi;
		private Color _popupShadow;
		private Color _pop;
		private Color _popupBack1;
		private Color _popupBack1Hi;
		private Color _popupBack2;
		private Color _popupBack2Hi;
		private Color _popup2Removed;

		private Color _gradientTop;
        private Color checkBox;
		private Color _disabledThin2;
        /// <summary>
        /// Blends each channel, alpha included, giving color1 a weight of alpha1/255 and color2 the
        /// rest. For example, White mixed with R=100 at alpha1=80 gives (255*80 + 175*100)/255 =
        /// 148, because integer division truncates. alpha1 must stay within 0..255, otherwise a
        /// channel can leave that range and Color.FromArgb throws.
        /// </summary>
        private static Color ColorMix(Graphics g, Color color1, Color color2, int alpha1)
        {
            int r = (color1.R * alpha1 + (255 - alpha1) * color2.R) / 255;
            int gr = (color1.G * alpha1 + (255 - alpha1) * color2.G) / 255;
            int b = (color1.B * alpha1 + (255 - alpha1) * color2.B) / 255;
            int a = (color1.A * alpha1 + (255 - alpha1) * color2.A) / 255;
            // A null Graphics returns the exact blend. A non-null one snaps the result to the
            // nearest color that device can show, which is how UpdateColors uses it.
            if (g == null)
                return Color.FromArgb(a, r, gr, b);
            else
                return g.GetNearestColor(Color.FromArgb(a, r, gr, b));
        }
		#endregion

		/// <summary>
		/// Only forwards the bar to the base class; no colors are set here.
		/// </summary>
		public Office2003ColorTable(IBarStyle bar) : base(bar)
		{
		}

		#region Colors
		public override LookAndFeelEnum LookAndFeel
		{
			get
			{
				return LookAndFeelEnum.Office2003;
			}
		}

		public override Color DefaultBackHiColor
		{
			get
			{
                // Inverts BackColor by subtracting its packed ARGB from White's. Every White
                // channel is 255, so no channel borrows from the next. The result has alpha 0 and
                // each RGB channel equals 255 minus the back channel; for example, 240,240,240
                // gives 15,15,15.
                int i = BackColor.ToArgb();
                i = System.Drawing.Color.White.ToArgb() - i;
                // The inverted color is then lightened twice in a row by ControlPaint.LightLight.
                Color color = System.Windows.Forms.ControlPaint.LightLight(System.Windows.Forms.ControlPaint.LightLight(Color.FromArgb(i)));
				return color;
			}
		}
		/// <summary>
		/// The highlighted text color is simply the normal default fore color.
		/// </summary>
		public override Color DefaultForeHiColor
		{
			get
			{
				return DefaultForeColor;
			}
		}

		/// <summary>
		/// Rebuilds every palette field. Call it again after BackColor, BackHiColor or the Windows
		/// theme changes, because the fields keep their previous values until then.
		/// </summary>
		override protected void UpdateColors()
		{
			base.UpdateColors ();

			// The theme name selects one of the fixed palettes below.
			string flat = App.Util.Win.ThemeInterop.CurrentThemeName;
			// A custom back or highlight color clears the name, so none of the fixed theme
			// palettes can override the caller's colors and the mixed palette is used.
			if (BackColor != this.DefaultBackColor || BackHiColor != this.DefaultBackHiColor)
				flat = "";

			// The name comparison is exact and case-sensitive. An empty name or any unlisted name
			// falls through to SetColorsDefault.
			if (flat == "HomeStead")
				SetColorsHomestead();
			else if (flat == "NormalColor")
				SetColorsNormalColor();
			else
			if (flat == "Metallic")
				SetColorsMetallic();
			else
				SetColorsDefault();
            // A Graphics for window handle zero lets ColorMix snap to colors the screen can show.
            // The finally block disposes it even if mixing throws.
            Graphics g = Graphics.FromHwnd(System.IntPtr.Zero);
            try
            {
                // Set after, and independently of, whichever palette was chosen above.
                _gradientTop = App.Util.Win.ThemeInterop.ColorFromWin32(20);
                // Highlight is mixed 160/255 into Window, and the result is then mixed with only
                // 50/255 of Window. For example, with Window R=255 and Highlight R=51, the inner
                // mix gives 127 and the outer mix gives (255*50 + 205*127)/255 = 152.
                checkBox = Office2003ColorTable.ColorMix(g, SystemColors.Window, Office2003ColorTable.ColorMix(g, SystemColors.Highlight, SystemColors.Window, 160), 50);
                // Uses the same two-step mix as the line above with lighter weights (80, then 20),
                // so it stays closer to Window. GradientEndColor and GradientBottomColor both
                // return this value.
                _disabledThin2 = Office2003ColorTable.ColorMix(g, SystemColors.Window, Office2003ColorTable.ColorMix(g, SystemColors.Highlight, SystemColors.Window, 80), 20);
            }
            finally
            {
                if (g != null)
                    g.Dispose();
            }
		}

		/// <summary>
		/// Builds the palette from BackColor and BackHiColor alone. Because alpha1 is White's
		/// weight, a weight of 150 gives a lighter tint than 80, so back2 is lighter than back1 and
		/// select2 is lighter than select1.
		/// </summary>
		private void SetColorsDefault()
		{
            Color back2 = ColorMix(null, Color.White, this.BackColor, 150);
            Color back1 = ColorMix(null, Color.White, this.BackColor, 80);
            // The shadow tones start from ControlPaint.Dark of the base color before White is
            // mixed in, so they stay darker than back1 at the same weight.
            Color shadow1 = ColorMix(null, Color.White, ControlPaint.Dark(this.BackColor), 80);

            Color select2 = ColorMix(null, Color.White, this.BackHiColor, 150);
            Color select1 = ColorMix(null, Color.White, this.BackHiColor, 80);
            Color select0 = ColorMix(null, Color.White, ControlPaint.Dark(this.BackHiColor), 80);
            // A White weight of 70 instead of 80 makes sel slightly darker than select0.
            Color sel = ColorMix(null, Color.White, ControlPaint.Dark(this.BackHiColor), 70);
			this._active = this.BackHiColor;
            this._activeLight = select1;
			this._activeHi = select1;
			this._activeShadow = select0;
			// Unlike the rest of this palette, these two come straight from system colors.
			this._activeShadowThin = SystemColors.ControlDark;
			this._activeBack1 = SystemColors.Window;
            this._back2 = back1;

            this._checkLight = back2;
            this._checkLightLight = back2;
            this._checkShadow = shadow1;
            this._checkShadow2 = back1;
            this._checkBack1 = back2;
            this._checkBack2 = back1;

			this._dropDownHeaderBack = sel;
            this._dropDownHeader = select2;
            this._dropDownThin = select1;
			this._dropDownHeaderShadow = select2;

            this._sel = select0;
            this._selLight = select1;
            this._selBack = back1;
            this._selShadow = ControlPaint.Dark(shadow1);
            this._selShadowThin = shadow1;
            this._selBack2 = back2;
            this._selBackShadowThin = shadow1;

			this._pop = back1;
			this._popup = back1;
			this._popupHi = back2;
			this._popupShadow = shadow1;
			this._popupBack1 = ControlPaint.Dark(this.BackColor);
			this._popupBack1Hi = ColorMix(null, Color.White, ControlPaint.Light(this.BackColor), 150);
			this._popupBack2 = ControlPaint.Dark(this.BackColor);
			// These two come from ThemeInterop rather than from blending; the value on the next
			// line uses the same index as _gradientTop.
			this._popupBack2Hi = App.Util.Win.ThemeInterop.ColorFromWin32(16);
			this._popup2Removed = App.Util.Win.ThemeInterop.ColorFromWin32(20);
		}
		/// <summary>
		/// A fixed palette for the NormalColor theme; BackColor and BackHiColor are ignored.
		/// </summary>
		private void SetColorsNormalColor()
		{
            this._active = Color.FromArgb(0, 0, 128);
			this._activeLight = Color.FromArgb(255, 238, 194);
			this._activeHi = Color.FromArgb(255, 192, 111);
			this._activeShadow = Color.FromArgb(254, 128, 62);
			this._activeShadowThin = Color.FromArgb(39, 65, 118);
			this._activeBack1 = Color.FromArgb(255, 255, 255);
			this._back2 = Color.FromArgb(158, 190, 245);

			this._checkLight = Color.FromArgb(196, 218, 250);
			this._checkLightLight = Color.FromArgb(203, 221, 246);
			this._checkShadow = Color.FromArgb(114, 155, 215);
			this._checkShadow2 = Color.FromArgb(161, 197, 249);
			this._checkBack1 = Color.FromArgb(227, 239, 255);
			this._checkBack2 = Color.FromArgb(123, 164, 224);

			// The drop-down values, the orange selection values and _popup are identical in all
			// three fixed palettes; only the remaining tones differ from theme to theme.
			this._dropDownHeaderBack = Color.FromArgb(254, 128, 62);
			this._dropDownHeader = Color.FromArgb(255, 223, 154);
            this._dropDownThin = Color.FromArgb(255, 177, 109);
			this._dropDownHeaderShadow = Color.FromArgb(255, 255, 222);

            this._sel = Color.FromArgb(255, 203, 136);
            this._selLight = Color.FromArgb(255, 225, 172);
            this._selBack = Color.FromArgb(127, 177, 250);
            this._selShadow = Color.FromArgb(0, 53, 145);
            this._selShadowThin = Color.FromArgb(255, 225, 172);
            this._selBack2 = Color.FromArgb(255, 223, 154);
            this._selBackShadowThin = Color.FromArgb(255, 166, 76);

			this._popup = Color.FromArgb(255, 195, 116);
			this._popupHi = Color.FromArgb(227, 239, 255);
			this._popupShadow = Color.FromArgb(123, 164, 224);
			this._pop = Color.FromArgb(203, 225, 252);
			this._popupBack1 = Color.FromArgb(0, 45, 150);
			this._popupBack1Hi = Color.FromArgb(246, 246, 246);
			this._popupBack2 = Color.FromArgb(59, 97, 156);
			this._popupBack2Hi = Color.FromArgb(106, 140, 203);
			this._popup2Removed = Color.FromArgb(241, 249, 255);
		}
		/// <summary>
		/// A fixed palette for the HomeStead theme; it has the same structure as
		/// SetColorsNormalColor, with green and olive tones.
		/// </summary>
		private void SetColorsHomestead()
		{
            this._active = Color.FromArgb(63, 93, 56);
			this._activeLight = Color.FromArgb(255, 238, 194);
			this._activeHi = Color.FromArgb(255, 192, 111);
			this._activeShadow = Color.FromArgb(254, 128, 62);
			this._activeShadowThin = Color.FromArgb(81, 94, 51);
			this._activeBack1 = Color.FromArgb(255, 255, 255);
			this._back2 = Color.FromArgb(217, 217, 167);

			this._checkLight = Color.FromArgb(242, 241, 228);
			this._checkLightLight = Color.FromArgb(230, 230, 209);
			this._checkShadow = Color.FromArgb(160, 177, 116);
			this._checkShadow2 = Color.FromArgb(186, 201, 143);
			this._checkBack1 = Color.FromArgb(237, 240, 214);
			this._checkBack2 = Color.FromArgb(181, 196, 143);

			this._dropDownHeaderBack = Color.FromArgb(254, 128, 62);
			this._dropDownHeader = Color.FromArgb(255, 223, 154);
            this._dropDownThin = Color.FromArgb(255, 177, 109);
			this._dropDownHeaderShadow = Color.FromArgb(255, 255, 222);

            this._sel = Color.FromArgb(255, 203, 136);
            this._selLight = Color.FromArgb(255, 225, 172);
            this._selBack = Color.FromArgb(186, 204, 150);
            this._selShadow = Color.FromArgb(96, 119, 107);
            this._selShadowThin = Color.FromArgb(141, 160, 107);
            this._selBack2 = Color.FromArgb(255, 223, 154);
            this._selBackShadowThin = Color.FromArgb(255, 166, 76);

			this._popup = Color.FromArgb(255, 195, 116);
			this._popupHi = Color.FromArgb(255, 255, 237);
            this._popupShadow = Color.FromArgb(181, 196, 143);
			this._pop = Color.FromArgb(206, 220, 167);
            this._popupBack1 = Color.FromArgb(117, 141, 94);
			this._popupBack1Hi = Color.FromArgb(244, 244, 238);
			this._popupBack2 = Color.FromArgb(96, 128, 88);
			// Here _popupBack2Hi equals _popupBack2, so TabLightColor and TabShadowColor return
			// the same color under this theme.
			this._popupBack2Hi = Color.FromArgb(96, 128, 88);
			this._popup2Removed = Color.FromArgb(244, 247, 222);
		}
		/// <summary>
		/// A fixed palette for the Metallic theme, with grey and lavender tones.
		/// </summary>
		private void SetColorsMetallic()
		{
            this._active = Color.FromArgb(75, 75, 111);
			this._activeLight = Color.FromArgb(255, 238, 194);
			this._activeHi = Color.FromArgb(255, 192, 111);
			this._activeShadow = Color.FromArgb(254, 128, 62);
			this._activeShadowThin = Color.FromArgb(84, 84, 117);
			this._activeBack1 = Color.FromArgb(255, 255, 255);
			this._back2 = Color.FromArgb(215, 215, 229);

			this._checkLight = Color.FromArgb(243, 243, 247);
			this._checkLightLight = Color.FromArgb(215, 215, 226);
			this._checkShadow = Color.FromArgb(118, 116, 151);
			this._checkShadow2 = Color.FromArgb(184, 185, 202);
			this._checkBack1 = Color.FromArgb(232, 233, 242);
			this._checkBack2 = Color.FromArgb(172, 170, 194);

			this._dropDownHeaderBack = Color.FromArgb(254, 128, 62);
			this._dropDownHeader = Color.FromArgb(255, 223, 154);
            this._dropDownThin = Color.FromArgb(255, 177, 109);
			this._dropDownHeaderShadow = Color.FromArgb(255, 255, 222);

            this._sel = Color.FromArgb(255, 203, 136);
            this._selLight = Color.FromArgb(255, 225, 172);
            this._selBack = Color.FromArgb(186, 185, 206);
            this._selShadow = Color.FromArgb(118, 116, 146);
            this._selShadowThin = Color.FromArgb(156, 155, 180);
            this._selBack2 = Color.FromArgb(255, 223, 154);
            this._selBackShadowThin = Color.FromArgb(255, 166, 76);

			this._popup = Color.FromArgb(255, 195, 116);
			this._popupHi = Color.FromArgb(249, 249, 255);
			this._popupShadow = Color.FromArgb(147, 145, 176);
			this._pop = Color.FromArgb(225, 226, 236);
			this._popupBack1 = Color.FromArgb(124, 124, 148);
			this._popupBack1Hi = Color.FromArgb(253, 250, 255);
			this._popupBack2 = Color.FromArgb(124, 124, 148);
			this._popupBack2Hi = Color.FromArgb(110, 109, 143);
			this._popup2Removed = Color.FromArgb(255, 255, 255);
		}

		/// <summary>
		/// It comes from UpdateColors through ThemeInterop, not from the chosen palette.
		/// </summary>
		public Color GradientTopColor
		{
			get { return this._gradientTop; }
		}
		/// <summary>
		/// Separator colors reuse selection and popup fields rather than having fields of their
		/// own.
		/// </summary>
		public Color SeparatorLightColor
		{
			get { return this._selBack2; }
		}
		public Color SeparatorDarkColor
		{
			get { return this._selBackShadowThin; }
		}
		public Color SeparatorMidColor
		{
			get { return this._popup; }
		}
		public Color GradientEndColor
		{
			get { return this._disabledThin2; }
		}
		/// <summary>
		/// Reads the system highlight color directly, so it follows the system setting even under
		/// the fixed palettes; HighlightAccentColor does the same.
		/// </summary>
		public Color HighlightColor
		{
			get { return SystemColors.Highlight; }
		}
		/// <summary>
		/// It returns the same field as MenuBorderColor.
		/// </summary>
		public Color MenuBorderDarkColor
		{
			get { return this._active; }
		}
		public Color CheckedBorderColor
		{
			get { return this._dropDownHeaderBack; }
		}
		public Color CheckedLightColor
		{
			get { return this._dropDownHeader; }
		}
		public Color CheckedMidColor
		{
			get { return this._dropDownThin; }
		}
		/// <summary>
		/// It returns the value mixed from system colors in UpdateColors.
		/// </summary>
		public Color GradientStartColor
		{
			get { return this.checkBox; }
		}
		public Color HighlightAccentColor
		{
			get { return SystemColors.Highlight; }
		}
		public Color TabBorderColor
		{
			get { return this._popupBack2; }
		}
		/// <summary>
		/// ToolStripHighlightColor returns this same field, and ToolStripShadowColor matches
		/// ToolStripMidColor.
		/// </summary>
		public Color ToolStripLightColor
		{
			get { return this._dropDownHeaderShadow; }
		}
		public Color ToolStripMidColor
		{
			get { return this._sel; }
		}
		public Color ToolStripDarkColor
		{
			get { return this._selLight; }
		}
		public Color GradientBottomColor
		{
			get { return this._disabledThin2; }
		}
		public Color MenuBorderColor
		{
			get { return this._active; }
		}
		public Color MenuBorderMidColor
		{
			get { return this._activeHi; }
		}
		/// <summary>
		/// HotBorderShadowColor returns the same field.
		/// </summary>
		public Color HotBorderColor
		{
			get { return this._activeShadow; }
		}
		public Color HotBorderShadowColor
		{
			get { return this._activeShadow; }
		}
		public Color DividerDarkColor
		{
			get { return this._activeShadowThin; }
		}
		public Color WindowBackColor
		{
			get { return this._activeBack1; }
		}
		/// <summary>
		/// OverflowFillColor, OverflowLineColor and OverflowGlowColor below read the same three
		/// fields as OverflowBackColor, OverflowBorderColor and OverflowLightColor.
		/// </summary>
		public Color OverflowBackColor
		{
			get { return this._popupHi; }
		}
		public Color OverflowBorderColor
		{
			get { return this._popupShadow; }
		}
		public Color OverflowLightColor
		{
			get { return this._pop; }
		}
		public Color ItemHoverBorderColor
		{
			get { return this._checkLightLight; }
		}
		public Color ItemPressedBorderColor
		{
			get { return this._checkShadow; }
		}
		/// <summary>
		/// ItemPressedHighlightColor returns the same field.
		/// </summary>
		public Color ItemPressedLightColor
		{
			get { return this._checkShadow2; }
		}
		public Color OverflowDarkColor
		{
			get { return this._popupBack1; }
		}
		public Color ItemPressedBackColor
		{
			get { return this._checkBack1; }
		}
		public Color ItemPressedDarkColor
		{
			get { return this._checkBack2; }
		}
		public Color ItemPressedHighlightColor
		{
			get { return this._checkShadow2; }
		}
		public Color MenuBorderLightColor
		{
			get { return this._activeLight; }
		}
		public Color ToolStripHighlightColor
		{
			get { return this._dropDownHeaderShadow; }
		}
		public Color ToolStripShadowColor
		{
			get { return this._sel; }
		}
		public Color ItemHoverLightColor
		{
			get { return this._back2; }
		}
		public Color ItemHoverBaseColor
		{
			get { return this._checkLight; }
		}
		public Color GripLightColor
		{
			get { return this._selBack; }
		}
		public Color GripDarkColor
		{
			get { return this._selShadow; }
		}
		public Color GripMidColor
		{
			get { return this._selShadowThin; }
		}
		/// <summary>
		/// It pairs with ItemHoverBottomColor and matches ItemHoverLightColor; ItemHoverBottomColor
		/// likewise matches ItemHoverBaseColor.
		/// </summary>
		public Color ItemHoverTopColor
		{
			get { return this._back2; }
		}
		public Color ItemHoverBottomColor
		{
			get { return this._checkLight; }
		}
		/// <summary>
		/// The tab colors read the popup fields, so in the mixed palette they derive from BackColor
		/// apart from the two ThemeInterop values.
		/// </summary>
		public Color TabLightColor
		{
			get { return this._popupBack2Hi; }
		}
		public Color TabHighlightColor
		{
			// In the mixed palette this uses the same ThemeInterop index as GradientTopColor.
			get { return this._popup2Removed; }
		}
		public Color TabShadowColor
		{
			get { return this._popupBack2; }
		}
		public Color TabBackColor
		{
			get { return this._popupBack1Hi; }
		}
		public Color OverflowFillColor
		{
			get { return this._popupHi; }
		}
		public Color OverflowLineColor
		{
			get { return this._popupShadow; }
		}
		public Color OverflowGlowColor
		{
			get { return this._pop; }
		}
		#endregion
	}
}
