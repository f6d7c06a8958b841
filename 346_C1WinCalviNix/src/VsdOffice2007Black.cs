/*
 * Supplies the fixed colour tables for the VsdOffice2007Black style. It reports
 * VisualStyle.Office2007Black and a default back colour, and overrides the protected Fill methods
 * of VsdOffice2007 for toolbar buttons, the nav bar, menus and tabs. Nearly every colour is built
 * by SolidColor from a hex literal; the exceptions are the 96-alpha white inner borders and the
 * Color.Empty arguments in the button table. The class keeps no state of its own: each Fill method
 * either stores new BtnColors in the dictionary it is given or returns a newly built object.
 * VsdOffice2010Black derives from this class, calls these methods through base, and then changes
 * individual properties.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using C1.Util.Win;
using C1.Win.CalviNix;

namespace C1.Win.CalviNix
{
	#region VsdOffice2007Black
	/// <summary>
	/// Every table value defined here passes into VsdOffice2010Black unless that subclass assigns
	/// the same property afterwards.
	/// </summary>
	internal class VsdOffice2007Black : VsdOffice2007
	{
		/// <summary>
		/// Passes the styled control straight to VsdOffice2007; this class adds no setup of its
		/// own.
		/// </summary>
		public VsdOffice2007Black(IC1StyledControl bar) : base(bar)
		{
		}

		/// <summary>
		/// VsdOffice2010Black overrides this again, so only instances of this exact class report
		/// Office2007Black.
		/// </summary>
		public override VisualStyle VisualStyle
		{
			get
			{
				return VisualStyle.Office2007Black;
			}
		}

		/// <summary>
		/// VsdOffice2010Black replaces this with its own colour, so the value applies only to this
		/// style.
		/// </summary>
		public override Color DefaultBackColor
		{
			get
			{
				return base.SolidColor(0x00e3e5e9);
			}
		}

		/// <summary>
		/// Writes one BtnColors entry for each of six toolbar states through the dictionary
		/// indexer, so an existing entry for a key is replaced and a missing one is added. The
		/// arguments follow the field comments: outer border, inner border, text colour, two
		/// further colours, m_colors, m_ddColors and m_positions. In every entry, m_colors,
		/// m_ddColors and m_positions have the same length (four, or six for TS_PRESSED), and the
		/// positions climb from 0 to 1. Keep all three arrays matched when editing.
		/// </summary>
		protected override void FillBtnColorTable(Dictionary<TOOLBAR, BtnColors> btnColorTable)
		{
			// The hex literals line up with the RGB triples noted beside them; for example,
			// 0x004c535c sits beside 76, 83, 92, so new colours can be written in the same form.
			// In this entry m_ddColors repeats m_colors exactly, as it does for TS_NORMAL.
			btnColorTable[TOOLBAR.TS_DISABLED] = new BtnColors(
                base.SolidColor(0x004c535c), // m_borderOutColor = Color.FromArgb(76, 83, 92);
			    Color.FromArgb(96, Color.White), // m_borderInColor
                base.SolidColor(0x00567db1), // m_textColor = Color.FromArgb(86, 125, 177);
				base.SolidColor(0x00ededed), // m_backColor1 = Color.FromArgb(237, 237, 237);
				base.SolidColor(0x008d8d8d), // m_backColor2 = Color.FromArgb(141, 141, 141);
				new[] // m_colors
					{
						base.SolidColor(0x00f8f8f9), // 248, 248, 249
						base.SolidColor(0x00e2e4e7), // 226, 228, 231
						base.SolidColor(0x00c7cbd1), // 199, 203, 209
						base.SolidColor(0x00dcdfe2), // 220, 223, 226
					},
				new[] // m_ddColors
					{
						base.SolidColor(0x00f8f8f9), // 248, 248, 249
						base.SolidColor(0x00e2e4e7), // 226, 228, 231
						base.SolidColor(0x00c7cbd1), // 199, 203, 209
						base.SolidColor(0x00dcdfe2), // 220, 223, 226
					},
				new[] // m_positions
					{
						0F,
						0.38F, 0.42F,
						1.0F,
					});//TS_DISABLED

			// Checked shares the outer border, inner border and text colour of the disabled entry
			// but passes Color.Empty in the fourth slot. The first three m_colors entries repeat
			// one colour. VsdOffice2010Black later overwrites this entry's OuterBorder,
			// InnerBorder and Background.
			btnColorTable[TOOLBAR.TS_CHECKED] = new BtnColors(
				base.SolidColor(0x004c535c), // m_borderOutColor = Color.FromArgb(76, 83, 92);
				Color.FromArgb(96, Color.White), // m_borderInColor
				base.SolidColor(0x00567db1), // m_textColor = Color.FromArgb(86, 125, 177);
				Color.Empty,
				base.SolidColor(0x00000000), // Color.Black
				new[] // m_colors
					{
						base.SolidColor(0x008e8165), // 142, 129, 101
						base.SolidColor(0x008e8165), // 142, 129, 101
                        base.SolidColor(0x008e8165), // 142, 129, 101
                        base.SolidColor(0x00ffd442), // 255, 212, 66
					},
				new[] // m_ddColors
					{
						base.SolidColor(0x00ffd6a5), // 255, 214, 165
						base.SolidColor(0x00ffbc6f), // 255, 188, 111
						base.SolidColor(0x00ffab3f), // 255, 171, 63
						base.SolidColor(0x00fee17b), // 254, 225, 123
					},
				new[] // m_positions
					{
						0F,
						0.38F, 0.42F,
						1.0F,
					});//TS_CHECKED

			// Hot-checked shares checked's positions and its first three m_colors values. It
			// differs in the last m_colors entry, in m_ddColors and in the fifth argument.
			// VsdOffice2010Black leaves this entry untouched.
			btnColorTable[TOOLBAR.TS_HOTCHECKED] = new BtnColors(
				base.SolidColor(0x004c535c), // m_borderOutColor = Color.FromArgb(76, 83, 92);
				Color.FromArgb(96, Color.White), // m_borderInColor
				base.SolidColor(0x00567db1), // m_textColor = Color.FromArgb(86, 125, 177);
				Color.Empty,
				base.SolidColor(0x15428b), // 21, 66, 139
				new[] // m_colors
					{
						base.SolidColor(0x008e8165), // Color.FromArgb(142, 129, 101);
						base.SolidColor(0x008e8165), // Color.FromArgb(142, 129, 101);
						base.SolidColor(0x008e8165), // Color.FromArgb(142, 129, 101);
						base.SolidColor(0x00d4c5ad), // Color.FromArgb(212, 197, 173);
					},
				new[] // m_ddColors
					{
						base.SolidColor(0x00f5b06d), // Color.FromArgb(245, 176, 109);
						base.SolidColor(0x00e89352), // Color.FromArgb(232, 147, 82);
						base.SolidColor(0x00e17b2f), // Color.FromArgb(225, 123, 47);
						base.SolidColor(0x00fccf64), // Color.FromArgb(252, 207, 100);
					},
				new[] // m_positions
					{
						0F,
						0.38F, 0.42F,
						1.0F,
					});//TS_HOTCHECKED

			// Normal repeats m_colors in m_ddColors, as the disabled entry does, but passes
			// Color.Empty and a separate fifth colour instead of the two m_backColor values.
			btnColorTable[TOOLBAR.TS_NORMAL] = new BtnColors(
                base.SolidColor(0x004c535c), // m_borderOutColor = Color.FromArgb(76, 83, 92);
				Color.FromArgb(96, Color.White), // m_borderInColor
				base.SolidColor(0x00567db1), // m_textColor = Color.FromArgb(86, 125, 177);
				Color.Empty,
				base.SolidColor(0x464646), // 70, 70, 70
				new[] // m_colors
					{
						base.SolidColor(0x00f0f0f1), // 240, 240, 241
						base.SolidColor(0x00d5d7da), // 213, 215, 218
						base.SolidColor(0x00c2c6cc), // 194, 198, 204
						base.SolidColor(0x00d7dadd), // 215, 218, 221
					},
				new[] // m_ddColors
					{
						base.SolidColor(0x00f0f0f1), // 240, 240, 241
						base.SolidColor(0x00d5d7da), // 213, 215, 218
						base.SolidColor(0x00c2c6cc), // 194, 198, 204
						base.SolidColor(0x00d7dadd), // 215, 218, 221
					},
				new[] // m_positions
					{
						0F,
						0.38F, 0.42F,
						1.0F,
					});//TS_NORMAL

			// Hot is the only state here whose outer border is not 0x004c535c, and its first
			// m_colors entry reuses that same outer-border value. Its middle stops sit 0.24 apart
			// (0.38 and 0.62), while the other four-stop states place them 0.04 apart.
			btnColorTable[TOOLBAR.TS_HOT] = new BtnColors(
                base.SolidColor(0x00ddcf9b), // m_borderOutColor = Color.FromArgb(221, 207, 155);
				Color.FromArgb(96, Color.White), // m_borderInColor
                base.SolidColor(0x00567db1), // m_textColor = Color.FromArgb(86, 125, 177);
				Color.Empty,
                base.SolidColor(0x15428b), // m_highlightBorderOutColor = Color.FromArgb(21, 66, 139);
				new[] // m_colors
					{
						base.SolidColor(0x00ddcf9b), // Color.FromArgb(221, 207, 155);
						base.SolidColor(0x00c5ae7d), // Color.FromArgb(197, 174, 125);
						base.SolidColor(0x00c2aa79), // Color.FromArgb(194, 170, 121);
						base.SolidColor(0x00d3cfbc), // Color.FromArgb(211, 207, 188);
					},
				new[] // m_ddColors
					{
						base.SolidColor(0x00ffeea0), // Color.FromArgb(255, 238, 160);
						base.SolidColor(0x00ffe167), // Color.FromArgb(255, 225, 103);
						base.SolidColor(0x00ffe36e), // Color.FromArgb(255, 227, 110);
						base.SolidColor(0x00fff7b8), // Color.FromArgb(255, 247, 184);
					},
				new[] // m_positions
					{
						0F,
						0.38F, 0.62F,
						1.0F,
					});//TS_HOT

			// Pressed uses six stops (0, 0.1, 0.16, 0.45, 0.55, 1), so both colour arrays carry
			// six entries. Adding or removing a stop means editing all three arrays together.
			btnColorTable[TOOLBAR.TS_PRESSED] = new BtnColors(
                base.SolidColor(0x004c535c), // m_borderOutColor = Color.FromArgb(76, 83, 92);
				Color.FromArgb(96, Color.White), // m_borderInColor
				base.SolidColor(0x00567db1), // m_textColor = Color.FromArgb(86, 125, 177);
				Color.Empty,
				base.SolidColor(0x204d89), // 32, 77, 137
				new[] // m_colors
					{
						base.SolidColor(0x008e8165), // 142, 129, 101
						base.SolidColor(0x008e8165), // 142, 129, 101
                        base.SolidColor(0x008e8165), // 142, 129, 101
                        base.SolidColor(0x00908368), // 144, 131, 104
                        base.SolidColor(0x00908368), // 144, 131, 104
						base.SolidColor(0x00fdad11), // 253, 173, 17
					},
				new[] // m_ddColors
					{
						base.SolidColor(0x00cc9666), // 204, 150, 102
						base.SolidColor(0x00e7a66d), // 231, 166, 109
						base.SolidColor(0x00fcb16d), // 252, 177, 109
						base.SolidColor(0x00ffaa46), // 255, 170, 70
						base.SolidColor(0x00ff8d05), // 255, 141, 5
						base.SolidColor(0x00ffc450), // 255, 196, 80
					},
				new[] // m_positions
					{
						0F,
						0.1F, 0.16F,
						0.45F, 0.55F,
						1.0F,
					});//TS_PRESSED
		}

		/// <summary>
		/// Builds a new NavBarColors from seven single colours and a three-entry colour array. Its
		/// positions 0, 0.5 and 1.0 match that array, and the first and last colours are identical,
		/// so the sequence is symmetric about 0.5. VsdOffice2010Black starts from this object and
		/// overwrites several of its properties.
		/// </summary>
		protected override NavBarColors FillNavBarColorTable()
		{
			NavBarColors nc = new NavBarColors(
				base.SolidColor(0x00f0f1f2),
				base.SolidColor(0x00c4c8ce),
				base.SolidColor(0x00eeeff0),
				base.SolidColor(0x00bdc2c9),
				base.SolidColor(0x4c535c),
				base.SolidColor(0x00c7cbd1),
			base.SolidColor(0x00000000), // Color.Black
			new[] // m_colors
					{
				base.SolidColor(0x00dde0e3), // 221, 224, 227
						base.SolidColor(0x00f0f1f2), // 240, 241, 242
						base.SolidColor(0x00dde0e3), // 221, 224, 227
					},
				new[] // m_positions
					{
						0.0F,
						0.5F,
						1.0F
					});
			return nc;
		}

		/// <summary>
		/// Returns a new MenuColors built from twelve single colours named by the trailing field
		/// comments. These are followed by two unlabelled four-entry colour arrays and a four-entry
		/// positions array (0, 0.49, 0.5, 1.0). VsdOffice2010Black takes this object from base and
		/// then assigns MainArea, SelItemPositions, SelItemColors and SelItemBorder on it.
		/// </summary>
		protected override MenuColors FillMenuColorTable()
		{
			MenuColors mc = new MenuColors(
				base.SolidColor(0x00868686), // m_borderColor = Color.FromArgb(134, 134, 134);
				base.SolidColor(0xe9eeee), // m_backColor = Color.FromArgb(233, 238, 238);
				base.SolidColor(0x00c5c5c5), // m_imagePressedColor = Color.FromArgb(197, 197, 197);
				base.SolidColor(0x00f29536), // m_sideStripColor = Color.FromArgb(242, 149, 54);
				base.SolidColor(0x00ffe395), // m_selItemBackColor = Color.FromArgb(255, 227, 149);
				base.SolidColor(0x32357b), // m_selItemBorderColor = Color.FromArgb(50, 53, 123);
				base.SolidColor(0x00fafafa), // m_selItemInnerBorderColor = Color.FromArgb(250, 250, 250);
				base.SolidColor(0x00000000), // m_textColor = Color.Black;
				base.SolidColor(0x006a7ec5), // m_mdiArrowItemBorderColor = Color.FromArgb(106, 126, 197);
                base.SolidColor(0x00dde7ee), // m_mdiArrowItemBackColor = Color.FromArgb(221, 231, 238);
				base.SolidColor(0x00535353), // m_mdiArrowItemInnerBorderColor = Color.FromArgb(83, 83, 83);
				base.SolidColor(0x00ffffff),  // m_mdiArrowIconItemColor = Color.White;
				new[] // m_colors
					{
						base.SolidColor(0x00dbce99),
						base.SolidColor(0x00c1a877),
						base.SolidColor(0x00c0a776),
						base.SolidColor(0x00d7d0b3),
					},
				new[]
					{
						base.SolidColor(0x00fffde7),
						base.SolidColor(0x00ffeba9),
						base.SolidColor(0x00ffd567),
						base.SolidColor(0x00ffe491),
					},
				new[] { 0F, 0.49F, 0.5F, 1.0F }
				);
			return mc;
		}

		/// <summary>
		/// Returns a new TabColors built from seven single colours named by the field comments.
		/// These are followed by four-entry m_tabColors and m_tabSelColors arrays and four
		/// positions (0, 0.4, 0.7, 1.0). VsdOffice2010Black takes this object from base and
		/// replaces its positions and its hot and selected colour arrays with three-entry versions.
		/// </summary>
		protected override TabColors FillTabColorTable()
		{
			TabColors tc = new TabColors(
				base.SolidColor(0x00d2d5dc), // m_tabBackColor = Color.FromArgb(210, 213, 220);
				base.SolidColor(0x00535353), // m_tabBorderDarkColor = Color.FromArgb(83, 83, 83);
				base.SolidColor(0x0000), // Color.Black // m_tabForeColor = Color.Black;
				base.SolidColor(0x00ffffff), // m_tabForeSelColor = Color.White;
				base.SolidColor(0x00bebebe), // m_tabBorderLightColor = Color.FromArgb(190, 190, 190);
				base.SolidColor(0x00edb968), // m_tabBorderSelLightColor = Color.FromArgb(237, 185, 104);
				base.SolidColor(0x009f9c96), // m_tabAreaBackColor = Color.FromArgb(159, 156, 150);
			new[] // m_tabColors
					{
						base.SolidColor(0xeff0f0),
						base.SolidColor(0xd9dde2),
						base.SolidColor(0xd1d4db),
						base.SolidColor(0xcdd2d6),
					},
				new[] // m_tabSelColors
					{
						base.SolidColor(0x00989896), // Color.FromArgb(152, 152, 150);
						base.SolidColor(0x00888170), // Color.FromArgb(136, 129, 112);
						base.SolidColor(0x00a48e48), // Color.FromArgb(164, 142, 72);
						base.SolidColor(0x00ecc328)  // Color.FromArgb(236, 195, 40);
					},
				new[] // m_positions // m_colorPositions
					{
						0.0F,
						0.4F, 0.7F,
						1.0F
					}
			);
			return tc;
		}
	}
	#endregion
}
