/*
 * Supplies two concrete Office 2007 palettes, Blue and Silver, by overriding the abstract Fill
 * methods of VsdOffice2007 with RGB literals passed through SolidColor. Each button table fills
 * six TOOLBAR states: disabled, checked, hot-checked, normal, hot and pressed. Arguments are
 * positional, so the constructor order of BtnColors, NavBarColors, MenuColors and TabColors
 * decides which value lands in which field. The two classes share the checked, hot and pressed
 * gradients and most menu colors, and differ in borders, backgrounds and the nav-bar and tab
 * values.
 */
namespace C1.Win.CalviNix
{
    using C1.Util.Win;
    using System.Drawing;
    using System.Collections.Generic;


    /// <summary>
    /// Reports VisualStyle.Office2007Blue and builds every color table from the literals below.
    /// </summary>
    internal class VsdOffice2007Blue : VsdOffice2007
    {
        public VsdOffice2007Blue(IC1StyledControl bar)
            : base(bar)
        { }

        public override VisualStyle VisualStyle
        {
            get { return VisualStyle.Office2007Blue; }
        }

        /// <summary>
        /// Both base page back color overrides return this value, recomputed on each read.
        /// </summary>
        public override Color DefaultBackColor
        {
            get { return SolidColor(0xeaf1fa); }
        }

        /// <summary>
        /// Writes through the indexer, so each call replaces all six entries. Arguments run outer
        /// border, inner border, arrow, arrow shadow, text, selection border colors, top-down
        /// colors and top-down positions. The stops at 0.38 and 0.42 sit 0.04 apart, so the
        /// gradient changes quickly within that narrow band.
        /// </summary>
        protected override void FillBtnColorTable(Dictionary<TOOLBAR, BtnColors> btnColorTable)
        {
            // Disabled shares the normal state's borders and gradients but uses arrow 0x567db1 and
            // text 0x8d8d8d instead of 0x15428b.
            btnColorTable[TOOLBAR.TS_DISABLED] = new BtnColors(
                SolidColor(0x6593cf),
                SolidColor(0xd8e6f6),
                SolidColor(0x567db1),
                SolidColor(0xeaf2f9),
                SolidColor(0x8d8d8d),
                new Color[]
				{
					SolidColor(0xe3efff),
					SolidColor(0xc5deff),
					SolidColor(0xadd1ff),
					SolidColor(0xc1dbff)
				},
                new Color[]
				{
					SolidColor(0xe3efff),
					SolidColor(0xc5deff),
					SolidColor(0xadd1ff),
					SolidColor(0xc1dbff)
				},
                new float[]
				{
					0.0f,
					0.38f,
					0.42f,
					1.0f
				});
            // Checked and hot-checked keep the normal outer border but swap both gradients and
            // differ from each other only in gradient colors; TS_CHECKED's text is what the base
            // class returns for special page captions and arrows.
            btnColorTable[TOOLBAR.TS_CHECKED] = new BtnColors(
                SolidColor(0x6593cf),
                SolidColor(0xd8e6f6),
                SolidColor(0x567db1),
                SolidColor(0xeaf2f9),
                SolidColor(0x15428b),
                new Color[]
				{
					SolidColor(0x8e8165),
					SolidColor(0x8e8165),
					SolidColor(0x8e8165),
					SolidColor(0xffd442)
				},
                new Color[]
				{
					SolidColor(0xffd6a5),
					SolidColor(0xffbc6f),
					SolidColor(0xffab3f),
					SolidColor(0xfee17b)
				},
                new float[]
				{
					0.0f,
					0.38f,
					0.42f,
					1.0f
				});
            btnColorTable[TOOLBAR.TS_HOTCHECKED] = new BtnColors(
                SolidColor(0x6593cf),
                SolidColor(0xd8e6f6),
                SolidColor(0x567db1),
                SolidColor(0xeaf2f9),
                SolidColor(0x15428b),
                new Color[]
				{
					SolidColor(0x8e8165),
					SolidColor(0x8e8165),
					SolidColor(0x8e8165),
					SolidColor(0xd4c5ad)
				},
                new Color[]
				{
					SolidColor(0xf5b06d),
					SolidColor(0xe89352),
					SolidColor(0xe17b2f),
					SolidColor(0xfccf64)
				},
                new float[]
				{
					0.0f,
					0.38f,
					0.42f,
					1.0f
				});
            // TS_NORMAL is the entry the base class reads for BarColors,
            // DefaultPageCaptionForeColor and the default page arrow colors, so text 0x15428b
            // appears in all of them.
            btnColorTable[TOOLBAR.TS_NORMAL] = new BtnColors(
                SolidColor(0x6593cf),
                SolidColor(0xd8e6f6),
                SolidColor(0x15428b),
                SolidColor(0xeaf2f9),
                SolidColor(0x15428b),
                new Color[]
				{
					SolidColor(0xe3efff),
					SolidColor(0xc5deff),
					SolidColor(0xadd1ff),
					SolidColor(0xc1dbff)
				},
                new Color[]
				{
					SolidColor(0xe3efff),
					SolidColor(0xc5deff),
					SolidColor(0xadd1ff),
					SolidColor(0xc1dbff)
				},
                new float[]
				{
					0.0f,
					0.38f,
					0.42f,
					1.0f
				});
            // Hot replaces both border colors, and its first selection-border stop repeats the
            // outer border value 0xddcf9b.
            btnColorTable[TOOLBAR.TS_HOT] = new BtnColors(
                SolidColor(0xddcf9b),
                SolidColor(0xfff2ba),
                SolidColor(0x15428b),
                SolidColor(0xeaf2f9),
                SolidColor(0x15428b),
                new Color[]
				{
					SolidColor(0xddcf9b),
					SolidColor(0xc5ae7d),
					SolidColor(0xc2aa79),
					SolidColor(0xd3cfbc)
				},
                new Color[]
				{
					SolidColor(0xfef7d5),
					SolidColor(0xfae5a8),
					SolidColor(0xffd048),
					SolidColor(0xffe59f)
				},
                new float[]
				{
					0.0f,
					0.38f,
					0.42f,
					1.0f
				});
            // Pressed uses six stops at 0, 0.1, 0.16, 0.45, 0.55 and 1, so both color arrays need
            // six entries; it keeps the normal outer border but changes the inner border.
            btnColorTable[TOOLBAR.TS_PRESSED] = new BtnColors(
                SolidColor(0x6593cf),
                SolidColor(0xfac061),
                SolidColor(0x567db1),
                SolidColor(0xeaf2f9),
                SolidColor(0x204d89),
                new Color[]
				{
					SolidColor(0x8e8165),
					SolidColor(0x8e8165),
					SolidColor(0x8e8165),
					SolidColor(0x908368),
					SolidColor(0x908368),
					SolidColor(0xfdad11)
				},
                new Color[]
				{
					SolidColor(0xcc9666),
					SolidColor(0xe7a66d),
					SolidColor(0xfcb16d),
					SolidColor(0xffaa46),
					SolidColor(0xff8d05),
					SolidColor(0xffc450)
				},
                new float[]
				{
					0.0f,
					0.1f,
					0.16f,
					0.45f,
					0.55f,
					1.0f
				});
        }

        /// <summary>
        /// Arguments run dragger begin and end, header begin and end, border, light border, text,
        /// then section stops; the section colors end on their first value so both edges of the
        /// gradient match, with the middle stop at 0.5. Border 0x6593cf is what both page border
        /// overrides return.
        /// </summary>
        protected override NavBarColors FillNavBarColorTable()
        {
            return new NavBarColors(
                SolidColor(0xe3efff),
                SolidColor(0xb6d6ff),

                SolidColor(0xe3efff),
                SolidColor(0xafd2ff),

                SolidColor(0x6593cf),
                SolidColor(0xadd1ff),
                SolidColor(0x15428b),
                new Color[]
				{
					SolidColor(0xd6e8ff),
					SolidColor(0xe2eeff),
					SolidColor(0xd6e8ff),
				},
                new float[]
				{
					0.0f,
					0.5f,
					1.0f
				});
        }

        /// <summary>
        /// Arguments run border, image bar, separator, check border, check area, check mark, item
        /// area, item text, submenu arrow, caption, main area, main text, then the selected-item
        /// stops. Positions 0.49 and 0.50 put an abrupt change at the middle of that gradient.
        /// </summary>
        protected override MenuColors FillMenuColorTable()
        {
            return new MenuColors(
                SolidColor(0x868686),
                SolidColor(0xe9eeee),
                SolidColor(0xc5c5c5),
                SolidColor(0xf29536),
                SolidColor(0xffe395),
                SolidColor(0x32357b),
                SolidColor(0xfafafa),
                SolidColor(0x000000),
                SolidColor(0x6a7ec5),
                SolidColor(0xdde7ee),
                SolidColor(0xbfdbff),
                SolidColor(0x000000),
                new Color[]
				{
					SolidColor(0xdbce99),
					SolidColor(0xc1a877),
					SolidColor(0xc0a776),
					SolidColor(0xd7d0b3),
				},
                new Color[]
				{
					SolidColor(0xfffde9),
					SolidColor(0xffeba9),
					SolidColor(0xffd567),
					SolidColor(0xffe491)
				},
                new float[]
				{
					0.0f,
					0.49f,
					0.50f,
					1.0f
				});
        }

        /// <summary>
        /// Arguments run back color, tab area back, selected and normal tab text, then
        /// TabBorderSelColor, TabBorderSelHiColor and TabBorderHiColor, then two gradients sharing
        /// positions 0, 0.4, 0.7 and 1. Through the TabColors constructor, 0x8db2e3 also becomes
        /// both caption border colors.
        /// </summary>
        protected override TabColors FillTabColorTable()
        {
            return new TabColors(
                SolidColor(0xdee8f5),
                SolidColor(0xbfdbff),
                SolidColor(0x000000),
                SolidColor(0x000000),
                SolidColor(0x8db2e3),
                SolidColor(0xeec067),
                SolidColor(0x99bbe8),
                new Color[]
				{
					SolidColor(0xf3f9fe),
					SolidColor(0xdde7f5),
					SolidColor(0xd6e2f2),
					SolidColor(0xcbdaee),
				},
                new Color[]
				{
					SolidColor(0xc4ddfe),
					SolidColor(0xd9e9fe),
					SolidColor(0xdbd9c6),
					SolidColor(0xe1d2a5),
				},
                new float[]
				{
					0.0f,
					0.4f,
					0.7f,
					1.0f
				}
                );
        }
    }


    /// <summary>
    /// Reports VisualStyle.Office2007Silver; it follows the Blue layout but changes borders,
    /// backgrounds and the nav-bar, menu main area and tab values.
    /// </summary>
    internal class VsdOffice2007Silver : VsdOffice2007
    {
        public VsdOffice2007Silver(IC1StyledControl bar)
            : base(bar)
        { }

        public override VisualStyle VisualStyle
        {
            get { return VisualStyle.Office2007Silver; }
        }

        public override Color DefaultBackColor
        {
            get { return SolidColor(0xeaedf2); }
        }

        /// <summary>
        /// Every state uses white at alpha 0x60 (96 of 255) as inner border, so it blends with what
        /// lies beneath; arrow shadow is Color.Empty in each state except TS_DISABLED.
        /// </summary>
        protected override void FillBtnColorTable(Dictionary<TOOLBAR, BtnColors> btnColorTable)
        {
            // Disabled and normal keep Blue's selection-border stops but use their own top-down
            // gradient, and differ from each other in text, 0x8d8d8d against 0x15428b.
            btnColorTable[TOOLBAR.TS_DISABLED] = new BtnColors(
                SolidColor(0x6f7074),
                Color.FromArgb( 0x60, Color.White),
                SolidColor(0x567db1),
                SolidColor(0xededed),
                SolidColor(0x8d8d8d),
                new Color[]
				{
					SolidColor(0xe3efff),
					SolidColor(0xc5deff),
					SolidColor(0xadd1ff),
					SolidColor(0xc1dbff)
				},
                new Color[]
				{
					SolidColor(0xe9ecf8),
					SolidColor(0xd7dbe5),
					SolidColor(0xc5c7d1),
					SolidColor(0xd4d8e2)
				},
                new float[]
				{
					0.0f,
					0.38f,
					0.42f,
					1.0f
				});
            // SolidColor(0x0) yields opaque black, so special page captions and arrows become
            // black through the base class overrides.
            btnColorTable[TOOLBAR.TS_CHECKED] = new BtnColors(
                SolidColor(0x6f7074),
                Color.FromArgb(0x60, Color.White),
                SolidColor(0x567db1),
                Color.Empty,
                SolidColor(0x0),
                new Color[]
				{
					SolidColor(0x8e8165),
					SolidColor(0x8e8165),
					SolidColor(0x8e8165),
					SolidColor(0xffd442)
				},
                new Color[]
				{
					SolidColor(0xffd6a5),
					SolidColor(0xffbc6f),
					SolidColor(0xffab3f),
					SolidColor(0xfee17b)
				},
                new float[]
				{
					0.0f,
					0.38f,
					0.42f,
					1.0f
				});
            btnColorTable[TOOLBAR.TS_HOTCHECKED] = new BtnColors(
                SolidColor(0x6f7074),
                Color.FromArgb(0x60, Color.White),
                SolidColor(0x567db1),
                Color.Empty,
                SolidColor(0x15428b),
                new Color[]
				{
					SolidColor(0x8e8165),
					SolidColor(0x8e8165),
					SolidColor(0x8e8165),
					SolidColor(0xd4c5ad)
				},
                new Color[]
				{
					SolidColor(0xf5b06d),
					SolidColor(0xe89352),
					SolidColor(0xe17b2f),
					SolidColor(0xfccf64)
				},
                new float[]
				{
					0.0f,
					0.38f,
					0.42f,
					1.0f
				});
            btnColorTable[TOOLBAR.TS_NORMAL] = new BtnColors(
                SolidColor(0x6f7074),
                Color.FromArgb(0x60, Color.White),
                SolidColor(0x567db1),
                Color.Empty,
                SolidColor(0x15428b),
                new Color[]
				{
					SolidColor(0xe3efff),
					SolidColor(0xc5deff),
					SolidColor(0xadd1ff),
					SolidColor(0xc1dbff)
				},
                new Color[]
				{
					SolidColor(0xe9ecf8),
					SolidColor(0xd7dbe5),
					SolidColor(0xc5c7d1),
					SolidColor(0xd4d8e2)
				},
                new float[]
				{
					0.0f,
					0.38f,
					0.42f,
					1.0f
				});
            // Hot keeps the 0xddcf9b outer border and hot gradients of the Blue table with the
            // shared Silver inner border.
            btnColorTable[TOOLBAR.TS_HOT] = new BtnColors(
                SolidColor(0xddcf9b),
                Color.FromArgb(0x60, Color.White),
                SolidColor(0x567db1),
                Color.Empty,
                SolidColor(0x15428b),
                new Color[]
				{
					SolidColor(0xddcf9b),
					SolidColor(0xc5ae7d),
					SolidColor(0xc2aa79),
					SolidColor(0xd3cfbc)
				},
                new Color[]
				{
					SolidColor(0xfef7d5),
					SolidColor(0xfae5a8),
					SolidColor(0xffd048),
					SolidColor(0xffe59f)
				},
                new float[]
				{
					0.0f,
					0.38f,
					0.42f,
					1.0f
				});
            // The six-stop layout again needs six entries in each color array.
            btnColorTable[TOOLBAR.TS_PRESSED] = new BtnColors(
                SolidColor(0x6f7074),
                Color.FromArgb( 0x60, Color.White),
                SolidColor(0x567db1),
                Color.Empty,
                SolidColor(0x204d89),
                new Color[]
				{
					SolidColor(0x8e8165),
					SolidColor(0x8e8165),
					SolidColor(0x8e8165),
					SolidColor(0x908368),
					SolidColor(0x908368),
					SolidColor(0xfdad11)
				},
                new Color[]
				{
					SolidColor(0xcc9666),
					SolidColor(0xe7a66d),
					SolidColor(0xfcb16d),
					SolidColor(0xffaa46),
					SolidColor(0xff8d05),
					SolidColor(0xffc450)
				},
                new float[]
				{
					0.0f,
					0.1f,
					0.16f,
					0.45f,
					0.55f,
					1.0f
				});
        }

        /// <summary>
        /// Dragger end and border are both 0x6f7074, matching most button outer borders here; the
        /// section stops mirror around 0.5 as in the Blue table.
        /// </summary>
        protected override NavBarColors FillNavBarColorTable()
        {
            return new NavBarColors(
                SolidColor(0x9e9db7),
                SolidColor(0x6f7074),
                
                SolidColor(0xf5f6f7), SolidColor(0xdadfe7),
                
                SolidColor(0x6f7074),
                SolidColor(0xc5c7c7),
                SolidColor(0x15428b),
                new Color[]
				{
					SolidColor(0xd5dbe7),
					SolidColor(0xf2f4f5),
					SolidColor(0xd5dbe7),
				},
                new float[]
				{
					0.0f,
					0.5f,
					1.0f
				});
        }

        /// <summary>
        /// Matches the Blue menu except the main area 0xd0d4dd, which equals this class's tab area
        /// back color.
        /// </summary>
        protected override MenuColors FillMenuColorTable()
        {
            return new MenuColors(
                SolidColor(0x868686),
                SolidColor(0xe9eeee),
                SolidColor(0xc5c5c5),
                SolidColor(0xf29536),
                SolidColor(0xffe395),
                SolidColor(0x32357b),
                SolidColor(0xfafafa),
                SolidColor(0x000000),
                SolidColor(0x6a7ec5),
                SolidColor(0xdde7ee),
                SolidColor(0xd0d4dd),
                SolidColor(0x000000),
                new Color[]
				{
					SolidColor(0xdbce99),
					SolidColor(0xc1a877),
					SolidColor(0xc0a776),
					SolidColor(0xd7d0b3),
				},
                new Color[]
				{
					SolidColor(0xfffde9),
					SolidColor(0xffeba9),
					SolidColor(0xffd567),
					SolidColor(0xffe491)
				},
                new float[]
				{
					0.0f,
					0.49f,
					0.50f,
					1.0f
				});
        }

        /// <summary>
        /// Same argument order as the Blue tab table; 0xc0c0c0 becomes both caption border colors
        /// through the TabColors constructor.
        /// </summary>
        protected override TabColors FillTabColorTable()
        {
            return new TabColors(
                SolidColor(0xe4e8f0),
                SolidColor(0xd0d4dd),
                SolidColor(0x000000),
                SolidColor(0x000000),
                SolidColor(0xc0c0c0),
                SolidColor(0xeec067),
                SolidColor(0xbdbec1),
                new Color[]
				{
					SolidColor(0xf1f6f9),
					SolidColor(0xe8ebf1),
					SolidColor(0xe1e6ee),
					SolidColor(0xd8dde7),
				},
                new Color[]
				{
					SolidColor(0xd3d7df),
					SolidColor(0xe0e3e8),
					SolidColor(0xe1d7bd),
					SolidColor(0xe7cf98),
				},
                new float[]
				{
					0.0f,
					0.4f,
					0.7f,
					1.0f
				}
                );
        }
    }
}
