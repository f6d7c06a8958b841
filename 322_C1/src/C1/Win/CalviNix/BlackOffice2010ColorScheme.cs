/*
 * Supplies the Office 2010 black color scheme by taking each color table the Office 2007 black
 * parent builds and overwriting a few entries, so any color not set here keeps the parent's value.
 * Each Fill method calls its base version first and then edits the returned object or dictionary,
 * so the base must already have created every entry edited here. The two color properties replace
 * the parent's values outright.
 */
using C1.Util.Win;
using System.Collections.Generic;
using System.Drawing;
using C1.Win.CalviNix;
using static C1.Win.CalviNix.VsdOffice2007;

namespace C1.Win.CalviNix
{
    internal class BlackOffice2010ColorScheme : Office2007BlackColors
    {
        public BlackOffice2010ColorScheme(IC1StyledControl c) : base(c)
        {
        }

        /// <summary>
        /// Reporting Office2010Black lets callers tell this scheme apart from its Office 2007
        /// parent.
        /// </summary>
        public override VisualStyle VisualStyle => VisualStyle.Office2010Black;

        protected override NavBarColors FillNavBarColorTable()
        {
            // Starting from the base table keeps every navigation-bar color not listed below at
            // its inherited value.
            var colors = base.FillNavBarColorTable();

            colors.DraggerFirstLine = Color.FromArgb(48, 48, 48);
            colors.DraggerGradientBegin = Color.FromArgb(102, 102, 102);
            colors.DraggerGradientEnd = Color.FromArgb(78, 78, 78);
            colors.CollapsedHeaderTextColor = Color.Black;
            colors.CollapsedHeaderHotBackColor = Color.FromArgb(219, 225, 231);
            colors.CollapsedHeaderPressedBackColor = Color.FromArgb(186, 196, 207);
            colors.TextColor = Color.White;
            return colors;
        }

        private protected override void FillBtnColorTable(Dictionary<TOOLBAR, BtnColors> c)
        {
            // The base call must run first: the indexers below read existing TS_HOT, TS_CHECKED
            // and TS_PRESSED entries, and a Dictionary indexer throws KeyNotFoundException on a
            // missing key. Only borders and backgrounds change here; other fields of those
            // BtnColors stay as the base set them.
            base.FillBtnColorTable(c);

            c[TOOLBAR.TS_HOT].InnerBorder = Color.FromArgb(146, 146, 146);
            c[TOOLBAR.TS_HOT].Background = Color.FromArgb(118, 118, 118);
            c[TOOLBAR.TS_CHECKED].OuterBorder = Color.FromArgb(46, 46, 46);
            c[TOOLBAR.TS_CHECKED].InnerBorder = Color.FromArgb(94, 94, 93);
            c[TOOLBAR.TS_CHECKED].Background = Color.FromArgb(82, 82, 82);
            c[TOOLBAR.TS_PRESSED].OuterBorder = Color.FromArgb(50, 50, 50);
            c[TOOLBAR.TS_PRESSED].InnerBorder = Color.FromArgb(66, 66, 66);
            c[TOOLBAR.TS_PRESSED].Background = Color.FromArgb(72, 72, 72);
        }

        public override Color DefaultBackColor => SolidColor(0xbebebe);

        public override Color NavBackColor => SolidColor(0x878787);

        protected override MenuColors FillMenuColorTable()
        {
            var colors = base.FillMenuColorTable();

            colors.MainArea = SolidColor(0x717171);
            // Five positions line up with the five SelItemColors and five SelItemBorder entries,
            // one color per stop; for example, stop 0.45 pairs with the second color.
            colors.SelItemPositions = new float[] { 0.0f, 0.45f, 0.55f, 0.65f, 1.0f };
            colors.SelItemColors = new Color[]
            {
                SolidColor(0xFDEEB3), SolidColor(0xFDE48C), SolidColor(0xFDE68D), SolidColor(0xFDEAA1), SolidColor(0xFDFDEB)
            };
            colors.SelItemBorder = new Color[]
            {
                SolidColor(0xF7D84B), SolidColor(0xF7D84B), SolidColor(0xF7D84B), SolidColor(0xF7D84B), SolidColor(0xF7D84B)
            };
            return colors;
        }

        protected override TabColors FillTabColorTable()
        {
            var colors = base.FillTabColorTable();

            colors.TabAreaBackColor = SolidColor(0x717171);
            colors.TabBorderSelColor = SolidColor(0x5E5E5E);
            colors.TabBorderSelHiColor = SolidColor(0x5E5E5E);
            colors.TabForeColor = Color.White;
            colors.TabForeSelColor = Color.Black;
            // Three stops pair with the three TabHiColors and three TabSelColors entries below.
            colors.TabPositions = new float[] { 0.0f, 0.3f, 1.0f };
            colors.TabHiColors = new Color[]
            {
                    SolidColor(0x949597), SolidColor(0x7E7E7E), SolidColor(0x7F7F7F)
            };
            colors.TabSelColors = new Color[]
            {
                    SolidColor(0xCFCFCF), SolidColor(0xCECECE), SolidColor(0xCACACA)
            };
            return colors;
        }
    }
}
