/*
 * Builds a style whose table colours come almost entirely from SystemColors, so it follows the
 * Windows system colour scheme rather than fixed literals. It derives from VsdOffice2010Blue and
 * reports the same LookAndFeel and VisualStyle values, but none of its four Fill overrides calls
 * base. Each override constructs its own NavBarColors, MenuColors, TabColors or set of BtnColors
 * and assigns a few properties afterwards. The collapsed-header pressed colour is the only fixed
 * RGB value in the class.
 */
using System.Collections.Generic;
using System.Drawing;
using C1.Util.Win;
using System.Windows.Forms;
using C1.Win.CalviNix;

namespace C1.Win.CalviNix
{
    #region Office2010System
    internal class VsdOffice2010System : VsdOffice2010Blue
	{
		public VsdOffice2010System(IC1StyledControl bar)
			: base(bar)
		{
		}

        /// <summary>
        /// Returns the same value VsdOffice2010Blue already returns.
        /// </summary>
        public override LookAndFeelEnum LookAndFeel
        {
            get
            {
                return LookAndFeelEnum.Office2010;
            }
        }

		/// <summary>
		/// Returns Office2010Blue, the same value VsdOffice2010Blue reports, so VisualStyle alone
		/// does not distinguish this style from that one.
		/// </summary>
		public override VisualStyle VisualStyle
		{
			get
			{
                return VisualStyle.Office2010Blue;
			}
		}

		/// <summary>
		/// Builds a new NavBarColors instead of patching the inherited one, so none of
		/// VsdOffice2010Blue's nav-bar values carry over. The three-stop colour array has
		/// ControlDark at both ends and Control at 0.5. DraggerFirstLine and the collapsed-header
		/// colours are assigned after construction.
		/// </summary>
		protected override NavBarColors FillNavBarColorTable()
		{
			NavBarColors nc = new NavBarColors(
				SystemColors.ActiveBorder,
				SystemColors.GradientActiveCaption,
				SystemColors.ActiveCaption,
				SystemColors.ActiveCaption,
                SystemColors.ActiveBorder, 
                SystemColors.InactiveBorder,
				SystemColors.ControlText,
			new[] // m_colors
					{
						SystemColors.ControlDark,
						SystemColors.Control,
						SystemColors.ControlDark
					},
				new[] // m_positions
					{
						0.0F,
						0.5F,
						1.0F
					});

            nc.DraggerFirstLine = SystemColors.Control;
            nc.CollapsedHeaderTextColor = SystemColors.ControlText;
            nc.CollapsedHeaderHotBackColor = SystemColors.ButtonShadow;
            // This value matches the pressed collapsed-header colour of VsdOffice2010Blue and
            // VsdOffice2010Black.
            nc.CollapsedHeaderPressedBackColor = Color.FromArgb(186, 196, 207);
			return nc;
		}

		public override Color DefaultBackColor
		{
			get
			{
				return SystemColors.Control;
			}
		}

		public override Color NavBackColor
		{
			get
			{
				return SystemColors.ControlLight;
			}
		}

		/// <summary>
		/// Constructs the menu table from twelve system colours and two four-entry arrays with
		/// positions 0, 0.49, 0.5 and 1.0, then sets MainArea. Because base is not called, the
		/// SelItemPositions, SelItemColors and SelItemBorder values assigned by VsdOffice2010Blue
		/// do not apply here.
		/// </summary>
		protected override MenuColors FillMenuColorTable()
		{
			MenuColors mc = new MenuColors(
                    SystemColors.InactiveBorder,  // m_borderColor
                    SystemColors.Window, // m_backColor
					SystemColors.ActiveBorder, // m_imagePressedColor
					SystemColors.ActiveBorder, // m_sideStripColor
					SystemColors.Window, // m_selItemBackColor
					SystemColors.ControlText,  // m_selItemBorderColor
					SystemColors.Window,  // m_selItemInnerBorderColor
					SystemColors.MenuText, // m_textColor
					SystemColors.GrayText, // m_mdiArrowItemBorderColor
					SystemColors.ActiveCaption, // m_mdiArrowItemBackColor
					SystemColors.Window, // m_mdiArrowItemInnerBorderColor
					SystemColors.ControlText,  // m_mdiArrowIconItemColor
				new[] {
                            SystemColors.ControlLight,
                            SystemColors.ControlLightLight,
                            SystemColors.ControlLight,
                            SystemColors.ControlLightLight,
					},
                    new[]
                    {
                        SystemColors.Control, 
                        SystemColors.ControlLight,
                        SystemColors.ControlLight,
                        SystemColors.Control
                    },
                    new[] { 0F, 0.49F, 0.5F, 1.0F });
            mc.MainArea = SystemColors.Control;
			return mc;
		}

		/// <summary>
		/// Constructs the tab table with three positions (0, 0.3, 1.0), matched by three-entry
		/// m_tabColors and m_tabSelColors. The inline stop comments on m_tabColors mark which
		/// position each entry pairs with.
		/// </summary>
		protected override TabColors FillTabColorTable()
		{
			TabColors tc = new TabColors( // for normal color table
				SystemColors.Window, // m_tabBackColor
				SystemColors.ControlLight, // m_tabBorderDarkColor
				SystemColors.ControlText, // m_tabForeColor
				SystemColors.ControlText, // m_tabForeSelColor
				SystemColors.ActiveBorder, // m_tabBorderLightColor
				SystemColors.HotTrack, // m_tabBorderSelLightColor
				SystemColors.Control, // m_tabAreaBackColor
                new[] // m_tabColors
					{
                                SystemColors.ControlLightLight, //0 
                                SystemColors.ControlLightLight, //0.3F
                                SystemColors.Control //1.0F
					},
                new[] // m_tabSelColors
					{
                                SystemColors.Control, 
                                SystemColors.ControlLight, 
				                SystemColors.ControlLight 
					},
				new[] // m_positions // m_colorPositions
					{
						0.0F,
						0.3F,
						1.0F
					}
			);
			return tc;
		}

		/// <summary>
		/// Fills all six toolbar states without calling base, each with three-entry colour arrays
		/// and stops at 0, 0.3 and 1.0. The OuterBorder, InnerBorder and Background overrides in
		/// VsdOffice2010Blue therefore do not apply to this style. The first five arguments are the
		/// same system colours in every state except TS_DISABLED, whose fifth is GrayText instead
		/// of ControlText, so the states differ mainly in m_colors and m_ddColors.
		/// </summary>
		protected override void FillBtnColorTable(Dictionary<TOOLBAR, BtnColors> btnColorTable)
		{
			btnColorTable[TOOLBAR.TS_DISABLED] = new BtnColors(
				SystemColors.ActiveBorder, // m_borderOutColor
				SystemColors.InactiveBorder, // m_borderInColor
				SystemColors.GrayText, // m_textColor
				SystemColors.ControlLight, // m_backColor1
				SystemColors.GrayText, // m_backColor2
				new[] // m_colors
					{
						SystemColors.ControlLight,
                        SystemColors.ControlLightLight,
                        SystemColors.ControlLight
					},
				new[] // m_ddColors
					{
						SystemColors.Control,
                        SystemColors.Control,
                        SystemColors.Control
					},
				new[] // m_positions
					{
						0F,
						0.3F,
						1.0F
					}
			);//TS_DISABLED

			// Checked fills m_colors with ControlDark and m_ddColors with ControlLight.
			btnColorTable[TOOLBAR.TS_CHECKED] = new BtnColors(
                    SystemColors.ActiveBorder, // m_borderOutColor
                    SystemColors.InactiveBorder, // m_borderInColor
				SystemColors.GrayText, // m_textColor
				SystemColors.ControlLight, // m_backColor1
				SystemColors.ControlText, // m_textColor
				new[] // m_colors
					{
						SystemColors.ControlDark,
						SystemColors.ControlDark,
						SystemColors.ControlDark
					},
				new[] // m_ddColors
					{
						SystemColors.ControlLight,
                        SystemColors.ControlLight,
                        SystemColors.ControlLight
					},
				new[] // m_positions
					{
						0.0F,
						0.3F,
                        1.0F
					}
			);//TS_CHECKED

			// Hot-checked and hot share InactiveCaption for m_colors and differ only in
			// m_ddColors: ControlLight here, Control for hot.
			btnColorTable[TOOLBAR.TS_HOTCHECKED] = new BtnColors(
                    SystemColors.ActiveBorder, // m_borderOutColor
                    SystemColors.InactiveBorder, // m_borderInColor
                    SystemColors.GrayText, // m_textColor
				SystemColors.ControlLight, // m_backColor1
				SystemColors.ControlText, // m_textColor
				new[] // m_colors
					{
						SystemColors.InactiveCaption,
						SystemColors.InactiveCaption,
						SystemColors.InactiveCaption
					},
				new[] // m_ddColors
					{
						SystemColors.ControlLight,
						SystemColors.ControlLight,
						SystemColors.ControlLight
					},
				new[] // m_positions
					{
						0.0F,
						0.3F,
						1.0F
					});//TS_HOTCHECKED

			// Normal has the same colour arrays as the disabled entry, so the two states differ
			// only in their fifth argument.
			btnColorTable[TOOLBAR.TS_NORMAL] = new BtnColors(
                    SystemColors.ActiveBorder, // m_borderOutColor
                    SystemColors.InactiveBorder, // m_borderInColor
                    SystemColors.GrayText, // m_textColor
				SystemColors.ControlLight, // m_backColor1
				SystemColors.ControlText, // m_textColor
				new[] // m_colors
					{
						SystemColors.ControlLight,
						SystemColors.ControlLightLight,
						SystemColors.ControlLight
					},
				new[] // m_ddColors
					{
						SystemColors.Control,
						SystemColors.Control,
						SystemColors.Control
					},
				new[] // m_positions
					{
						0.0F,
						0.3F,
						1.0F
					}
			);//TS_NORMAL

			btnColorTable[TOOLBAR.TS_HOT] = new BtnColors(
                    SystemColors.ActiveBorder, // m_borderOutColor
                    SystemColors.InactiveBorder, // m_borderInColor
                    SystemColors.GrayText, // m_textColor
				SystemColors.ControlLight, // m_backColor2
				SystemColors.ControlText, // m_textColor
				new[] // m_colors
					{
						SystemColors.InactiveCaption,
						SystemColors.InactiveCaption,
						SystemColors.InactiveCaption
					},
				new[] // m_ddColors
					{
						SystemColors.Control,
						SystemColors.Control,
						SystemColors.Control
					},
				new[] // m_positions
					{
						0.0F,
						0.3F,
						1.0F
					}
			);//TS_HOT

			// Pressed is the only state that uses ActiveCaption for m_colors; its m_ddColors match
			// checked and hot-checked.
			btnColorTable[TOOLBAR.TS_PRESSED] = new BtnColors(
                    SystemColors.ActiveBorder, // m_borderOutColor
                    SystemColors.InactiveBorder, // m_borderInColor
                    SystemColors.GrayText, // m_textColor
				SystemColors.ControlLight, // m_backColor1
				SystemColors.ControlText, // m_textColor
				new[] // m_colors
					{
						SystemColors.ActiveCaption,
						SystemColors.ActiveCaption,
						SystemColors.ActiveCaption
					},
				new[] // m_ddColors
					{
						SystemColors.ControlLight,
						SystemColors.ControlLight,
						SystemColors.ControlLight
					},
				new[] // m_positions
					{
						0.0F,
						0.3F,
						1.0F
					}
			);//TS_PRESSED
		}

	}
	#endregion Office2010System
}
