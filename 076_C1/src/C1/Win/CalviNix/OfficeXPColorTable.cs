/*
 * Office XP look-and-feel color table. After the base class reloads its four colors, UpdateColors
 * fills twenty palette fields for bars, menus, items, buttons, focus, shadows and grips. At 16 or
 * more bits per pixel the palette is blended from the base colors and the highlight. Below that,
 * it reuses base and system colors as they are. Every field is Color.Empty until the first
 * Refresh, CopyFrom or SetColors.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace C1.Win.CalviNix
{
	internal sealed class OfficeXPColorTable : ColorTable
	{

		#region private data

		Color _barBackColor=Color.Empty;
		Color _barGradientColor=Color.Empty;
		Color _barForeColor=Color.Empty;
		Color _barForeHiColor=Color.Empty;

		Color _menuBackColor=Color.Empty;
		Color _menuForeColor=Color.Empty;
		Color _itemBaseColor=Color.Empty;
		Color _itemForeColor=Color.Empty;
		Color _itemBorderColor=Color.Empty;
		Color _separatorColor=Color.Empty;

		Color _buttonBackColor=Color.Empty;
		Color _buttonBorderColor=Color.Empty;
		Color _buttonPressedColor=Color.Empty;
		Color _buttonHoverColor=Color.Empty;

		Color _focusBorderColor=Color.Empty;
		Color _focusInnerColor=Color.Empty;

		Color _shadowColor=Color.Empty;
		Color _shadowDarkColor=Color.Empty;
		Color _darkBorderColor=Color.Empty;
		Color _gripColor=Color.Empty;

        #endregion

		public OfficeXPColorTable(IBarStyle bar) : base(bar)
		{
		}

		#region static method

		/// <summary>
		/// Weighted mix of alpha/255 of c1 and the rest of c2, with both colors forced opaque;
		/// alpha 0 gives c2 and 255 gives c1. Example: White with (51,153,255) at 150 gives about
		/// (171,213,255), with each channel truncated by the byte cast.
		/// </summary>
		static private Color ProfessionalRendererAddColor(Color c1, Color c2, int alpha)
		{
            Color one = Color.FromArgb(255, c1);
            Color two = Color.FromArgb(255, c2);
			float r1 = one.R;
			float g1 = one.G;
			float b1 = one.B;
			float r2 = two.R;
			float g2 = two.G;
			float b2 = two.B;
      
			float red = r1*alpha/255f + r2*((255-alpha)/255f);
			float green = g1*alpha/255f + g2*((255-alpha)/255f);
			float blue = b1*alpha/255f + b2*((255-alpha)/255f);

			    byte a = (byte)red;
			    byte b = (byte)green;
			    byte d = (byte)blue;

			return Color.FromArgb(255,a,b,d);
		}

		#endregion


		#region Properties
		override public Color DefaultBackColor
		{
			get
			{
				return base.DefaultBackColor;
			}
		}

		/// <summary>
		/// Takes effect only without an owner, because the base class otherwise uses the owner's
		/// ForeHiColor.
		/// </summary>
		override public Color DefaultForeHiColor
		{
			get
			{
				return System.Drawing.SystemColors.ControlText;
			}
		}
		#endregion


		#region Overrides

		public override LookAndFeelEnum LookAndFeel
		{
			get
			{
				return LookAndFeelEnum.OfficeXP;
			}
		}
		protected override void UpdateColors()
		{
			base.UpdateColors();
            // A depth of 16 or more selects the blended palette. The base value of 4, used when
            // depth detection fails, selects the plain one.
            if (ColorDepth >= 16)
            {
                InitColorOfDepth32Bits();
            }
            else
                InitColorOfDepth16Bits();


		}

		#endregion

		#region color init
		private void InitColorOfDepth32Bits()
		{
			_barBackColor=this.BackColor;
			_barForeColor=this.ForeColor;
			_barForeHiColor=this.ForeHiColor;

			float TempHue;
			float TempSaturation;
			float TempBrightness;

			#region _stripInner Color
			
			// Mixes white with the highlight, and also takes the highlight itself at weight 0. The
			// brighter of the two becomes the bar gradient and item base, and the darker becomes
			// the item and focus borders.
			Color _stripInner1 = OfficeXPColorTable.ProfessionalRendererAddColor(Color.White,this.BackHiColor,150);
			Color _stripInner2 = OfficeXPColorTable.ProfessionalRendererAddColor(Color.White,this.BackHiColor,0);

			Color result1;
			Color result2;

			if(_stripInner1.GetBrightness()>_stripInner2.GetBrightness())
			{
				result1 = _stripInner1;
				result2 = _stripInner2;
			}
			else
			{
				result1 = _stripInner2;
				result2 = _stripInner1;
			}
			_barGradientColor = result1;
			#endregion

			// From here on, order matters: BarBackColor, BarGradientColor, ItemBaseColor and
			// ButtonBackColor are read through properties, so each field is assigned before any
			// line that reads it.
			_menuBackColor=ColorTable.Blend(SystemColors.Window,this.BarBackColor,.2f);
			_menuForeColor=this.ForeColor;
			_itemBaseColor=this.BarGradientColor;
			_itemForeColor=this.ForeHiColor;
			_itemBorderColor=result2;

			_buttonBackColor=ColorTable.Blend(this.BackColor,SystemColors.Window,.2f);
			_buttonBorderColor=this.BarGradientColor;

			// Despite their names, the out values are red, green and blue on 0–255. The pressed
			// color keeps the item hue with the button's saturation and lightness.
			ColorSpace.HslToRgb(this.ItemBaseColor.GetHue(),this.ButtonBackColor.GetSaturation(),this.ButtonBackColor.GetBrightness(),out TempHue,out TempSaturation,out TempBrightness);
			_buttonPressedColor=Color.FromArgb((int)TempHue,(int)TempSaturation,(int)TempBrightness);

			// Hover is the item base color at 80% of its lightness.
			ColorSpace.HslToRgb(this.ItemBaseColor.GetHue(),this.ItemBaseColor.GetSaturation(),this.ItemBaseColor.GetBrightness()*.8f,out TempHue,out TempSaturation,out TempBrightness);
			_buttonHoverColor=Color.FromArgb((int)TempHue,(int)TempSaturation,(int)TempBrightness);

			_separatorColor=this.ButtonHoverColor;
	
			_focusBorderColor=result2;
			_focusInnerColor=result2;

			_shadowColor = Color.Black;
			_shadowDarkColor = Color.Black;
			_darkBorderColor = SystemColors.ControlDarkDark;
			_gripColor=this.ButtonBackColor;
		}

		private void InitColorOfDepth16Bits()
		{
			// Plain palette: highlight and back colors are used unchanged, menus and buttons take
			// SystemColors.Menu, and borders and focus use ForeHiColor.
			_barGradientColor=this.BackHiColor;
			_barBackColor=this.BackColor;
			_barForeColor=this.ForeColor;
			_barForeHiColor=this.ForeHiColor;

			_menuBackColor = SystemColors.Menu;
			_menuForeColor=_barForeColor;
			_itemBaseColor=_barGradientColor;
			_itemForeColor=_barForeHiColor;
			_itemBorderColor=this.ForeHiColor;

			_buttonBackColor=SystemColors.Menu;
			_buttonBorderColor=_itemBaseColor;
			_buttonPressedColor=_buttonBackColor;
			_buttonHoverColor=_itemBaseColor;
			_separatorColor=_buttonHoverColor;

			_focusBorderColor=this.ForeHiColor;
			_focusInnerColor=this.ForeHiColor;

			_shadowColor = Color.Black;
			_shadowDarkColor = Color.Black;
			_darkBorderColor = SystemColors.ControlDarkDark;
			_gripColor=_buttonBackColor;
		}


		#endregion

		#region public fields
		public Color BarBackColor
		{
			get{return _barBackColor;}
		}
		public Color BarGradientColor
		{
			get{return _barGradientColor;}
		}
		public Color BarForeColor
		{
			get{return _barForeColor;}
		}
		public Color BarForeHiColor
		{
			get{return _barForeHiColor;}
		}
		public Color MenuBackColor
		{
			get{return _menuBackColor;}
		}
		public Color MenuForeColor
		{
			get{return _menuForeColor;}
		}
		public Color ItemBaseColor
		{
			get{return _itemBaseColor;}
		}
		public Color ItemForeColor
		{
			get{return _itemForeColor;}
		}
		public Color ItemBorderColor
		{
			get{return _itemBorderColor;}
		}
		public Color SeparatorColor
		{
			get{return _separatorColor;}
		}
		public Color ButtonBackColor
		{
			get{return _buttonBackColor;}
		}
		public Color ButtonBorderColor
		{
			get{return _buttonBorderColor;}
		}
		public Color ButtonPressedColor
		{
			get{return _buttonPressedColor;}
		}
		public Color ButtonHoverColor
		{
			get{return _buttonHoverColor;}
		}
		public Color FocusBorderColor
		{
			get{return _focusBorderColor;}
		}
		public Color FocusInnerColor
		{
			get{return _focusInnerColor;}
		}
		public Color ShadowColor
		{
			get{return _shadowColor;}
		}
		public Color ShadowDarkColor
		{
			get{return _shadowDarkColor;}
		}
		public Color DarkBorderColor
		{
			get{return _darkBorderColor;}
		}

		public Color GripColor
		{
			get{return _gripColor;}
		}
		#endregion

	}
}
