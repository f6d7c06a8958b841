/*
 * Defines the VsdOffice2010Blue style on top of VsdOffice2007Blue. It reports
 * LookAndFeelEnum.Office2010 and VisualStyle.Office2010Blue and has its own default and nav back
 * colours. The nav-bar, menu and tab tables come from the base class and are then patched property
 * by property. The toolbar-button table is rebuilt without calling base and then patched within
 * the same method. VsdOffice2010System derives from this class but builds all four tables itself
 * without calling these overrides.
 */
using System.Collections.Generic;
using System.Drawing;
using C1.Util.Win;
using System.Windows.Forms;
using C1.Win.CalviNix;

namespace C1.Win.CalviNix
{
    #region Office2010Blue
    internal class VsdOffice2010Blue : VsdOffice2007Blue
	{
		public VsdOffice2010Blue(IC1StyledControl bar)
			: base(bar)
		{
		}

        public override LookAndFeelEnum LookAndFeel
        {
            get
            {
                return LookAndFeelEnum.Office2010;
            }
        }

		public override VisualStyle VisualStyle
		{
			get
			{
                return VisualStyle.Office2010Blue;
			}
		}

		/// <summary>
		/// Patches the nav-bar table produced by VsdOffice2007Blue; the dragger, text and
		/// collapsed-header colours set here replace whatever the base assigned. The hot and
		/// pressed collapsed-header colours are the same values VsdOffice2010Black uses.
		/// </summary>
		protected override NavBarColors FillNavBarColorTable()
		{
			NavBarColors nc = base.FillNavBarColorTable();

			nc.DraggerFirstLine = Color.FromArgb(133, 158, 191);
			nc.DraggerGradientBegin = Color.FromArgb(219, 235, 255);
			nc.DraggerGradientEnd = Color.FromArgb(198, 215, 237);
			nc.TextColor = Color.Black;
            nc.CollapsedHeaderTextColor = Color.FromArgb(21, 66, 139);
            nc.CollapsedHeaderHotBackColor = Color.FromArgb(219, 225, 231);
            nc.CollapsedHeaderPressedBackColor = Color.FromArgb(186, 196, 207);
			return nc;
		}

		public override Color DefaultBackColor
		{
			get
			{
				return SolidColor(0xeff6fd);
			}
		}

		public override Color NavBackColor
		{
			get
			{
				return SolidColor(0xbccde3);
			}
		}

		/// <summary>
		/// Applies the same selected-item values as VsdOffice2010Black: five positions (0, 0.45,
		/// 0.55, 0.65, 1.0), five colours and five identical border colours. Only MainArea differs
		/// between the two styles.
		/// </summary>
		protected override MenuColors FillMenuColorTable()
		{
			MenuColors mc = base.FillMenuColorTable();

			mc.SelItemPositions =
				new[] { 0F, 0.45F, 0.55F, 0.65F, 1.0F };
			mc.SelItemColors = new[]
			{		
					SolidColor(0xfdeeb3),
					SolidColor(0xfde48c),
					SolidColor(0xfde68d),
					SolidColor(0xfdeaa1),
					SolidColor(0xfdfdeb),
				};
			mc.SelItemBorder = new[]
				{
					SolidColor(0xf7d84b), // 247, 216, 75
					SolidColor(0xf7d84b), // 247, 216, 75
					SolidColor(0xf7d84b), // 247, 216, 75
					SolidColor(0xf7d84b), // 247, 216, 75
					SolidColor(0xf7d84b)	// 247, 216, 75
                };
			// Uses the same 0xbbcee6 value that FillTabColorTable gives TabAreaBackColor.
			mc.MainArea = SolidColor(0xbbcee6);
			return mc;
		}

		/// <summary>
		/// Patches the base tab table's border colours, fore colours, and three-entry position and
		/// colour arrays. Unlike VsdOffice2010Black, it also sets TabBorderHiColor. The last
		/// selected-tab colour, 0xeff6fd, is the same value DefaultBackColor returns.
		/// </summary>
		protected override TabColors FillTabColorTable()
		{
			TabColors tc = base.FillTabColorTable();

			tc.TabAreaBackColor = SolidColor(0xbbcee6);
			tc.TabBorderHiColor = SolidColor(0xb1b5ba);
			tc.TabBorderSelColor = SolidColor(0xb8c9db);
			tc.TabBorderSelHiColor = SolidColor(0xb8c9db);			
			tc.TabForeColor = Color.Black;
			tc.TabForeSelColor = Color.Black;
			tc.TabPositions = 
				new[] { 0F, 0.3F, 1.0F };
			tc.TabHiColors = new[]
				{
					SolidColor(0xd6dfea),
					SolidColor(0xc8d7ea),
					SolidColor(0xc8d7e9),
				};
			tc.TabSelColors = new[]
				{
					SolidColor(0xf5faff),
					SolidColor(0xf5faff),
					SolidColor(0xeff6fd),
				};
			return tc;
		}

		/// <summary>
		/// Does not call base, so all six entries come only from the values written here. Every
		/// constructor call uses the argument order shared with the other styles, with m_colors,
		/// m_ddColors and m_positions of equal length (four, or six for TS_PRESSED).
		/// </summary>
		protected override void FillBtnColorTable(Dictionary<TOOLBAR, BtnColors> btnColorTable)
		{
			// As in the normal entry, m_ddColors repeats m_colors exactly.
			btnColorTable[TOOLBAR.TS_DISABLED] = new BtnColors(
                    SolidColor(0x6593cf), // m_borderOutColor = Color.FromArgb(101, 147, 207);
				SolidColor(0x00d8e6f6), // m_borderInColor = Color.FromArgb(216, 230, 246);
				SolidColor(0x00567db1), // m_textColor = Color.FromArgb(86, 125, 177);
                    SolidColor(0x00eaf2f9), // m_backColor1 = Color.FromArgb(234, 242, 249);
				    SolidColor(0x008d8d8d), // m_backColor2 = Color.FromArgb(141, 141, 141);
				new[] // m_colors
					{
						SolidColor(0x00e3efff), // 227, 239, 255
						SolidColor(0x00c5deff), // 197, 222, 255
						SolidColor(0x00add1ff), // 173, 209, 255
						SolidColor(0x00c1dbff), // 193, 219, 255
					},
				new[] // m_ddColors
					{
						SolidColor(0x00e3efff), // 227, 239, 255
						SolidColor(0x00c5deff), // 197, 222, 255
						SolidColor(0x00add1ff), // 173, 209, 255
						SolidColor(0x00c1dbff), // 193, 219, 255
					},
				new[] // m_positions
					{
						0F,
						0.38F, 0.42F,
						1.0F,
					});//TS_DISABLED

			// Checked is the only entry here whose middle stops sit at 0.48 and 0.72. Its
			// OuterBorder, InnerBorder and Background are overwritten again at the end of this
			// method.
			btnColorTable[TOOLBAR.TS_CHECKED] = new BtnColors(
				SolidColor(0x6593cf), // m_borderOutColor = Color.FromArgb(101, 147, 207);
				SolidColor(0x00d8e6f6), // m_borderInColor = Color.FromArgb(216, 230, 246);
				SolidColor(0x00567db1), // m_textColor = Color.FromArgb(86, 125, 177);
				SolidColor(0x00eaf2f9), // m_backColor1 = Color.FromArgb(234, 242, 249);
				SolidColor(0x15428b), // 21, 66, 139
				new[] // m_colors
					{
						SolidColor(0x008e8165), // 142, 129, 101
						SolidColor(0x008e8165), // 142, 129, 101
                        SolidColor(0x008e8165), // 142, 129, 101
                        SolidColor(0x00ffd442), // 255, 212, 66
					},
				new[] // m_ddColors
					{
						SolidColor(0x00ffd86c), // 255, 216, 108
						SolidColor(0x00ffda6c), // 255, 218, 108
						SolidColor(0x00ffda6c), // 255, 218, 108
						SolidColor(0x00fff480), // 255, 244, 128
				},
				new[] // m_positions
					{
						0F,
						0.48F, 0.72F,
						1.0F,
					});//TS_CHECKED

			// Hot-checked ends its m_ddColors with the same 0x00fff480 used as the last m_ddColors
			// entry for checked.
			btnColorTable[TOOLBAR.TS_HOTCHECKED] = new BtnColors(
				SolidColor(0x6593cf), // m_borderOutColor = Color.FromArgb(101, 147, 207);
				SolidColor(0x00d8e6f6), // m_borderInColor = Color.FromArgb(216, 230, 246);
				SolidColor(0x00567db1), // m_textColor = Color.FromArgb(86, 125, 177);
				SolidColor(0x00eaf2f9), // m_backColor1 = Color.FromArgb(234, 242, 249);
				SolidColor(0x15428b), // 21, 66, 139
				new[] // m_colors
					{
						SolidColor(0x008e8165), // Color.FromArgb(142, 129, 101);
						SolidColor(0x008e8165), // Color.FromArgb(142, 129, 101);
						SolidColor(0x008e8165), // Color.FromArgb(142, 129, 101);
						SolidColor(0x00d4c5ad), // Color.FromArgb(212, 197, 173);
					},
				new[] // m_ddColors
					{
						SolidColor(0x00f5b06d), // 245, 176, 109
						SolidColor(0x00e89352), // 232, 147, 82
						SolidColor(0x00e17b2f), // 225, 123, 47
						SolidColor(0x00fff480), // 255, 244, 128
					},
				new[] // m_positions
					{
						0F,
						0.38F, 0.42F,
						1.0F,
					});//TS_HOTCHECKED

			btnColorTable[TOOLBAR.TS_NORMAL] = new BtnColors(
                    SolidColor(0x6593cf), // m_borderOutColor = Color.FromArgb(101, 147, 207);
                    SolidColor(0x00d8e6f6), // m_borderInColor = Color.FromArgb(216, 230, 246);
                    SolidColor(0x0015428b), // m_textColor = Color.FromArgb(21, 66, 139);
                    SolidColor(0x00eaf2f9), // m_backColor1 = Color.FromArgb(234, 242, 249);
				SolidColor(0x15428b), // 21, 66, 139
				new[] // m_colors
					{
						SolidColor(0x00dbe7f6), // 219, 231, 246
						SolidColor(0x00b8cfee), // 184, 207, 238
						SolidColor(0x00a6c8f4), // 166, 200, 244
						SolidColor(0x00b9d1f4), // 185, 209, 244
					},
				new[] // m_ddColors
					{
						SolidColor(0x00dbe7f6), // 219, 231, 246
						SolidColor(0x00b8cfee), // 184, 207, 238
						SolidColor(0x00a6c8f4), // 166, 200, 244
						SolidColor(0x00b9d1f4), // 185, 209, 244
					},
				new[] // m_positions
					{
						0F,
						0.38F, 0.42F,
						1.0F,
					});//TS_NORMAL

			// Hot uses the same m_colors, m_ddColors and 0.38/0.62 stops as VsdOffice2007Black's
			// hot entry, but has its own inner border, text colour and fourth argument. Its
			// borders and background are overwritten below.
			btnColorTable[TOOLBAR.TS_HOT] = new BtnColors(
				SolidColor(0x00ddcf9b), // m_borderOutColor = Color.FromArgb(221, 207, 155);
				SolidColor(0x00fff2ba), // m_borderInColor = Color.FromArgb(255, 242, 186);
				SolidColor(0x0015428b), // m_textColor = Color.FromArgb(21, 66, 139);
				SolidColor(0x00eaf2f9), // m_backColor1 = Color.FromArgb(234, 242, 249);
                SolidColor(0x15428b), // m_highlightBorderOutColor = Color.FromArgb(21, 66, 139);
				new[] // m_colors
					{
						SolidColor(0x00ddcf9b), // Color.FromArgb(221, 207, 155);
						SolidColor(0x00c5ae7d), // Color.FromArgb(197, 174, 125);
						SolidColor(0x00c2aa79), // Color.FromArgb(194, 170, 121);
						SolidColor(0x00d3cfbc), // Color.FromArgb(211, 207, 188);
					},
				new[] // m_ddColors
					{
						SolidColor(0x00ffeea0), // Color.FromArgb(255, 238, 160);
						SolidColor(0x00ffe167), // Color.FromArgb(255, 225, 103);
						SolidColor(0x00ffe36e), // Color.FromArgb(255, 227, 110);
						SolidColor(0x00fff7b8), // Color.FromArgb(255, 247, 184);
					},
				new[] // m_positions
					{
						0F,
						0.38F, 0.62F,
						1.0F,
					});//TS_HOT

			// The six-stop m_colors, m_ddColors and positions here match VsdOffice2007Black's
			// pressed entry value for value.
			btnColorTable[TOOLBAR.TS_PRESSED] = new BtnColors(
                    SolidColor(0x6593cf), // m_borderOutColor = Color.FromArgb(101, 147, 207);
                    SolidColor(0x00fac061), // m_borderInColor = Color.FromArgb(250, 192, 97);
				SolidColor(0x00567db1), // m_textColor = Color.FromArgb(86, 125, 177);
				SolidColor(0x00eaf2f9), // m_backColor1 = Color.FromArgb(234, 242, 249);
				SolidColor(0x204d89), // 32, 77, 137
				new[] // m_colors
					{
						SolidColor(0x008e8165), // 142, 129, 101
						SolidColor(0x008e8165), // 142, 129, 101
                        SolidColor(0x008e8165), // 142, 129, 101
                        SolidColor(0x00908368), // 144, 131, 104
                        SolidColor(0x00908368), // 144, 131, 104
						SolidColor(0x00fdad11), // 253, 173, 17
					},
				new[] // m_ddColors
					{
						SolidColor(0x00cc9666), // 204, 150, 102
						SolidColor(0x00e7a66d), // 231, 166, 109
						SolidColor(0x00fcb16d), // 252, 177, 109
						SolidColor(0x00ffaa46), // 255, 170, 70
						SolidColor(0x00ff8d05), // 255, 141, 5
						SolidColor(0x00ffc450), // 255, 196, 80
					},
				new[] // m_positions
					{
						0F,
						0.1F, 0.16F,
						0.45F, 0.55F,
						1.0F,
					});//TS_PRESSED

			// These assignments must follow the constructor calls above: they read the entries
			// just stored, and any later assignment to those keys would undo them. Only hot,
			// checked and pressed get these property overrides, the same three states
			// VsdOffice2010Black adjusts.
			btnColorTable[TOOLBAR.TS_HOT].OuterBorder = Color.FromArgb(133, 158, 191);
			btnColorTable[TOOLBAR.TS_HOT].InnerBorder = Color.FromArgb(247, 255, 255);
			btnColorTable[TOOLBAR.TS_HOT].Background = Color.FromArgb(212, 229, 246);


			btnColorTable[TOOLBAR.TS_CHECKED].OuterBorder = Color.FromArgb(133, 158, 191);
			btnColorTable[TOOLBAR.TS_CHECKED].InnerBorder = Color.FromArgb(214, 227, 243);
			btnColorTable[TOOLBAR.TS_CHECKED].Background = Color.FromArgb(190, 210, 233);

			btnColorTable[TOOLBAR.TS_PRESSED].OuterBorder = Color.FromArgb(122, 147, 176);
			btnColorTable[TOOLBAR.TS_PRESSED].InnerBorder = Color.FromArgb(146, 170, 201);
			btnColorTable[TOOLBAR.TS_PRESSED].Background = Color.FromArgb(159, 183, 214);
		}

	}
	#endregion Office2010Blue
}
