/*
 * Holds the menu and toolbar palette for the OfficeXP look in twenty colour fields, each read
 * through a matching getter, that stay Color.Empty until InternalReset fills them. InternalReset
 * runs the base reset and then, depending on the screen's colour depth, one of two palette
 * builders. At 16 bits per pixel or more, ResetHiColor derives shades by blending toward white,
 * mixing with system colours and recombining hue, saturation and brightness. Below that,
 * ResetLowColor copies base and system colours unchanged. In both builders later entries read
 * entries assigned earlier, so reordering the assignments can pick up empty or stale values.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace C1.Win.CalviNix
{
	internal class VsdOfficeXP : VisualStyleDescriptor
	{
		/// <summary>
		/// Each palette field starts as Color.Empty, so its getter returns Empty until one of the
		/// builders has run.
		/// </summary>
		private Color _cMainMenuBack = Color.Empty;
		private Color _cMainMenuBackHi = Color.Empty;
		private Color _cMainMenuFore = Color.Empty;
		private Color _cMainMenuForeHi = Color.Empty;
		private Color _cSubMenuItemBack = Color.Empty;
		private Color _cSubMenuItemFore = Color.Empty;
		private Color _cSubMenuItemBackHi = Color.Empty;
		private Color _cSubMenuItemForeHi = Color.Empty;
		private Color _cSubMenuItemBordHi = Color.Empty;
		private Color _cSubMenuItemBackPressed = Color.Empty;
		private Color _cSubMenuBarBack = Color.Empty;
		private Color _cSubMenuBarBackHi = Color.Empty;
		private Color _cSubMenuCheckBack = Color.Empty;
		private Color _cSubMenuCheckBackHi = Color.Empty;
		private Color _cSubMenuCheckBord = Color.Empty;
		private Color _cSubMenuCheckBordHi = Color.Empty;
		private Color _cSubMenuCheckFore = Color.Empty;
		private Color _cSubMenuCheckForeHi = Color.Empty;
		private Color _cSubMenuDelim = Color.Empty;
		private Color _cToolBarBack = Color.Empty;

		public VsdOfficeXP(IC1StyledControl bar)
			: base(bar)
		{}

		//Public class properties:

		//LookAndFeel
		public override LookAndFeelEnum LookAndFeel { get { return LookAndFeelEnum.OfficeXP; } }

		//Paint style
		public override VisualStyle VisualStyle { get { return VisualStyle.OfficeXP; } }
		public override Color DefaultBackColor { get { return base.DefaultBackColor; } }
		public override Color DefaultForeHiColor { get { return SystemColors.ControlText; } }
		
		// overridden
		protected override void InternalReset()
		{
			// The base reset runs before either builder reads BackColor, ForeColor, ForeHiColor
			// and BackHiColor to derive the palette.
			base.InternalReset();
			// Any depth below 16 bits per pixel takes the unblended palette.
			if (this.BitsPerPixel >= 16) this.ResetHiColor();
			else this.ResetLowColor();
		}

		/// <summary>
		/// Mixes front over back by alpha out of 255, channel by channel, after forcing both inputs
		/// opaque so their own alpha is ignored; the byte casts truncate. With alpha 150, front red
		/// 255 and back red 100: 255*150/255 = 150, plus 100*105/255 ≈ 41.18, gives 191.18, stored
		/// as 191. Alpha 0 returns back and alpha 255 returns front, both opaque.
		/// </summary>
		private static Color _light(Color front, Color back, int alpha)
		{
			Color _front = Color.FromArgb(255, front);
			Color _back = Color.FromArgb(255, back);
			float _r1 = _front.R, _g1 = _front.G, _b1 = _front.B;
			float _r2 = _back.R, _g2 = _back.G, _b2 = _back.B;
			float _r = _r1 * alpha / 255f + _r2 * ((255 - alpha) / 255f);
			float _g = _g1 * alpha / 255f + _g2 * ((255 - alpha) / 255f);
			float _b = _b1 * alpha / 255f + _b2 * ((255 - alpha) / 255f);
			byte r = (byte)_r, g = (byte)_g, b = (byte)_b;
			return Color.FromArgb(255, r, g, b);
		}

		private void ResetHiColor()
		{
			this._cMainMenuBack = this.BackColor;
			this._cMainMenuFore = this.ForeColor;
			this._cMainMenuForeHi = this.ForeHiColor;
			// color1 lifts BackHiColor toward white at weight 150/255, while color2, with alpha 0,
			// is just BackHiColor made opaque.
			Color color1 = _light(Color.White, this.BackHiColor, 150);
			Color color2 = _light(Color.White, this.BackHiColor, 0);
			Color colorHigh, colorStd;
			// The brighter of the two becomes the hover back and the darker one becomes the border
			// colour. When they tie, as with a white BackHiColor, the else branch makes color2 the
			// high colour.
			if (color1.GetBrightness() > color2.GetBrightness()) { colorHigh = color1; colorStd = color2; }
			else { colorHigh = color2; colorStd = color1; }
			this._cMainMenuBackHi = colorHigh;
			// Reads MainMenuBack, which the first assignment in this method has already set, and
			// mixes it with the window colour at weight 0.2.
			this._cSubMenuItemBack = VisualStyleDescriptor.BlendColors(SystemColors.Window, this.MainMenuBack, 0.2f);
			this._cSubMenuItemFore = this.ForeColor;
			this._cSubMenuItemBackHi = this.MainMenuBackHi;
			this._cSubMenuItemForeHi = this.ForeHiColor;
			this._cSubMenuItemBordHi = colorStd;
			this._cSubMenuBarBack = VisualStyleDescriptor.BlendColors(this.BackColor, SystemColors.Window, 0.2f);
			this._cSubMenuBarBackHi = this.MainMenuBackHi;
			float r, g, b;
			// The check back takes the hue of the hover colour with the saturation and brightness
			// of the bar back, so SubMenuItemBackHi and SubMenuBarBack must both be assigned
			// above. The HSVtoRGB outputs are truncated to int.
			ColorHelper.HSVtoRGB(this.SubMenuItemBackHi.GetHue(), this.SubMenuBarBack.GetSaturation(), this.SubMenuBarBack.GetBrightness(), out r, out g, out b);
			this._cSubMenuCheckBack = Color.FromArgb((int)r, (int)g, (int)b);
			// The hot check back keeps the hover colour's hue and saturation but scales its
			// brightness by 0.8; the pressed item colour on the next line reuses this shade.
			ColorHelper.HSVtoRGB(this.SubMenuItemBackHi.GetHue(), this.SubMenuItemBackHi.GetSaturation(), this.SubMenuItemBackHi.GetBrightness()*0.8f, out r, out g, out b);
			this._cSubMenuCheckBackHi = Color.FromArgb((int)r, (int)g, (int)b);
			this._cSubMenuItemBackPressed = this.SubMenuCheckBackHi;
			this._cSubMenuCheckBord = colorStd;
			this._cSubMenuCheckBordHi = colorStd;
			this._cSubMenuCheckFore = Color.Black;
			this._cSubMenuCheckForeHi = Color.Black;
			this._cSubMenuDelim = SystemColors.ControlDarkDark;
			this._cToolBarBack = this.SubMenuBarBack;
		}

		/// <summary>
		/// Every entry here copies a base colour, a system colour, black or an entry assigned
		/// earlier in this method, so those earlier assignments must stay above the ones that copy
		/// them.
		/// </summary>
		private void ResetLowColor()
		{
			this._cMainMenuBackHi	= this.BackHiColor;
			this._cMainMenuBack		= this.BackColor;
			this._cMainMenuFore		= this.ForeColor;
			this._cMainMenuForeHi	= this.ForeHiColor;
			this._cSubMenuItemBack		= SystemColors.Menu;
			this._cSubMenuItemFore		= this._cMainMenuFore;
			this._cSubMenuItemBackHi	= this._cMainMenuBackHi;
			this._cSubMenuItemForeHi	= this._cMainMenuForeHi;
			this._cSubMenuItemBordHi	= this.ForeHiColor;
			this._cSubMenuBarBack		= SystemColors.Menu;
			this._cSubMenuBarBackHi		= this._cSubMenuItemBackHi;
			this._cSubMenuCheckBack		= this._cSubMenuBarBack;
			this._cSubMenuCheckBackHi	= this._cSubMenuItemBackHi;
			this._cSubMenuItemBackPressed = this._cSubMenuCheckBackHi;
			this._cSubMenuCheckBord		= this.ForeHiColor;
			this._cSubMenuCheckBordHi	= this.ForeHiColor;
			this._cSubMenuCheckFore		= Color.Black;
			this._cSubMenuCheckForeHi	= Color.Black;
			this._cSubMenuDelim			= SystemColors.ControlDarkDark;
			this._cToolBarBack = this._cSubMenuBarBack;
		}

		//MainMenuBack ...
		public Color MainMenuBack { get { return this._cMainMenuBack; } }
		public Color MainMenuBackHi { get { return this._cMainMenuBackHi; } }
		public Color MainMenuFore { get { return this._cMainMenuFore; } }
		public Color MainMenuForeHi { get { return this._cMainMenuForeHi; } }
		public Color SubMenuItemBack { get { return this._cSubMenuItemBack; } }
		public Color SubMenuItemFore { get { return this._cSubMenuItemFore; } }
		public Color SubMenuItemBackHi { get { return this._cSubMenuItemBackHi; } }
		public Color SubMenuItemForeHi { get { return this._cSubMenuItemForeHi; } }
		public Color SubMenuItemBordHi { get { return this._cSubMenuItemBordHi; } }
		public Color SubMenuItemBackPressed { get { return this._cSubMenuItemBackPressed; } }
		public Color SubMenuBarBack { get { return this._cSubMenuBarBack; } }
		public Color SubMenuBarBackHi { get { return this._cSubMenuBarBackHi; } }
		public Color SubMenuCheckBack { get { return this._cSubMenuCheckBack; } }
		public Color SubMenuCheckBackHi { get { return this._cSubMenuCheckBackHi; } }
		public Color SubMenuCheckBord { get { return this._cSubMenuCheckBord; } }
		public Color SubMenuCheckBordHi { get { return this._cSubMenuCheckBordHi; } }
		public Color SubMenuCheckFore { get { return this._cSubMenuCheckFore; } }
		public Color SubMenuCheckForeHi { get { return this._cSubMenuCheckForeHi; } }
		public Color SubMenuDelim { get { return this._cSubMenuDelim; } }
		public Color ToolBarBack { get { return this._cToolBarBack; } }

	}
}
