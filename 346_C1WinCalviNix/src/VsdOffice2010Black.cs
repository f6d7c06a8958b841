/*
 * Derives the VsdOffice2010Black style from VsdOffice2007Black. It reports
 * LookAndFeelEnum.Office2010 and VisualStyle.Office2010Black and supplies its own default and nav
 * back colours. For each of the four tables it first lets the base class build the
 * VsdOffice2007Black version, then overwrites selected properties. Because every Fill override
 * calls base first, any value not assigned here comes from VsdOffice2007Black.
 */
using System.Collections.Generic;
using System.Drawing;
using C1.Util.Win;
using System.Windows.Forms;
using C1.Win.CalviNix;

namespace C1.Win.CalviNix
{
    #region Office2010Black
    internal class VsdOffice2010Black : VsdOffice2007Black
    {
        public VsdOffice2010Black (IC1StyledControl bar)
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
                return VisualStyle.Office2010Black;
            }
        }

        /// <summary>
        /// Keeps the base nav-bar colours and replaces the dragger lines, the collapsed-header
        /// colours and the text colour. These assignments must come after the base call, which
        /// creates the object they modify.
        /// </summary>
        protected override NavBarColors FillNavBarColorTable()
        {
            NavBarColors nc = base.FillNavBarColorTable();

            nc.DraggerFirstLine = Color.FromArgb(48, 48, 48);
            nc.DraggerGradientBegin = Color.FromArgb(102, 102, 102);
            nc.DraggerGradientEnd = Color.FromArgb(78, 78, 78);
            nc.CollapsedHeaderTextColor = Color.Black;
            nc.CollapsedHeaderHotBackColor = Color.FromArgb(219, 225, 231);
            nc.CollapsedHeaderPressedBackColor = Color.FromArgb(186, 196, 207);

            nc.TextColor = Color.White;

            return nc;
        }

        /// <summary>
        /// The base call must run first. It stores new BtnColors for all six states; without it,
        /// the indexer reads below would throw on a missing key. If the base ran later, it would
        /// replace these entries and discard the changes. Only the hot, checked and pressed entries
        /// are adjusted; disabled, normal and hot-checked keep their VsdOffice2007Black colours.
        /// </summary>
        protected override void FillBtnColorTable(Dictionary<TOOLBAR, BtnColors> btnColorTable)
        {
            base.FillBtnColorTable(btnColorTable);

            btnColorTable[TOOLBAR.TS_HOT].InnerBorder = Color.FromArgb(146, 146, 146);
            btnColorTable[TOOLBAR.TS_HOT].Background = Color.FromArgb(118, 118, 118);

            btnColorTable[TOOLBAR.TS_CHECKED].OuterBorder = Color.FromArgb(46, 46, 46);
            btnColorTable[TOOLBAR.TS_CHECKED].InnerBorder = Color.FromArgb(94, 94, 93);
            btnColorTable[TOOLBAR.TS_CHECKED].Background = Color.FromArgb(82, 82, 82);

            btnColorTable[TOOLBAR.TS_PRESSED].OuterBorder = Color.FromArgb(50, 50, 50);
            btnColorTable[TOOLBAR.TS_PRESSED].InnerBorder = Color.FromArgb(66, 66, 66);
            btnColorTable[TOOLBAR.TS_PRESSED].Background = Color.FromArgb(72, 72, 72);
        }

        public override Color DefaultBackColor
        {
            get
            {
                return SolidColor(0xbebebe);
            }
        }

        public override Color NavBackColor
        {
            get
            {
                return SolidColor(0x878787);
            }
        }

        /// <summary>
        /// Replaces MainArea and the selected-item arrays on the base menu table. SelItemPositions,
        /// SelItemColors and SelItemBorder each hold five entries, so their lengths agree, and all
        /// five border entries use one colour.
        /// </summary>
        protected override MenuColors FillMenuColorTable()
        {
            MenuColors mc = base.FillMenuColorTable();
            mc.MainArea = SolidColor(0x717171);
            mc.SelItemPositions = 
                new[] { 0F, 0.45F, 0.55F, 0.65F, 1.0F };
            mc.SelItemColors = new[]
			    {                    
                    SolidColor(0x00FDEEB3),
                    SolidColor(0x00FDE48C),
                    SolidColor(0x00FDE68D),
                    SolidColor(0x00FDEAA1),
                    SolidColor(0x00FDFDEB),
                };
            mc.SelItemBorder = new[]
                {
                    SolidColor(0x00F7D84B), // 247, 216, 75
                    SolidColor(0x00F7D84B), // 247, 216, 75
                    SolidColor(0x00F7D84B), // 247, 216, 75
                    SolidColor(0x00F7D84B), // 247, 216, 75
                    SolidColor(0x00F7D84B), // 247, 216, 75
                };
            return mc;
        }

        /// <summary>
        /// Patches the base tab table. TabPositions, TabHiColors and TabSelColors are all replaced
        /// with three-entry arrays, so their lengths agree with each other.
        /// </summary>
        protected override TabColors FillTabColorTable()
        {
            TabColors tc = base.FillTabColorTable();
            tc.TabAreaBackColor = SolidColor(0x717171);
            tc.TabBorderSelColor = SolidColor(0x5e5e5e);
            tc.TabBorderSelHiColor = SolidColor(0x5e5e5e);
            tc.TabForeColor = Color.White;
            tc.TabForeSelColor = Color.Black;
            tc.TabPositions =
                new[] { 0F, 0.3F, 1.0F };
            tc.TabHiColors = new[]
				{
					SolidColor(0x949597),
					SolidColor(0x7E7E7E),
					SolidColor(0x7F7F7F),
				};
            tc.TabSelColors = new[]
				{
					SolidColor(0xCFCFCF),
					SolidColor(0xCECECE),
					SolidColor(0xCACACA),
				};
            return tc;
        }
    }
    #endregion Office2010Black
}
