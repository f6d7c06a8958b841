/*
 * Supplies the Office 2010 Silver visual style by deriving from the Office 2007 Silver style and
 * overriding its identity properties and color tables. Each Fill…ColorTable override that returns
 * a table first calls the base method and then replaces only selected entries, so any entry not
 * assigned here keeps its inherited Office 2007 Silver value. The button table is handled
 * differently. It stores freshly built BtnColors for six toolbar states and then patches the
 * border and background colors of three of them. The constructor only forwards the styled control
 * to the base.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using C1.Util.Win;
using System.Drawing;

namespace C1.Win.CalviNix
{
    internal class VsdOffice2010Silver : VsdOffice2007Silver
    {
        #region Construction

        /// <summary>
        /// Passes the styled control straight to the base constructor; this class declares no
        /// fields of its own.
        /// </summary>
        public VsdOffice2010Silver(IC1StyledControl bar)
            : base(bar)
        {
        }
        #endregion

        #region VisualStyle
        /// <summary>
        /// Code that branches on LookAndFeel treats this style as Office 2010, even though its
        /// color tables start from the inherited Office 2007 values.
        /// </summary>
        public override LookAndFeelEnum LookAndFeel
        {
            get { return LookAndFeelEnum.Office2010; }
        }

        /// <summary>
        /// Identifies this exact style, separate from the value the Office 2007 Silver base
        /// reports.
        /// </summary>
        public override VisualStyle VisualStyle
        {
            get { return VisualStyle.Office2010Silver; }
        }
        #endregion

        #region NavigationBar
        protected override VsdOffice2007.NavBarColors FillNavBarColorTable()
        {
            // Starting from the base table keeps every navigation bar color not listed below at
            // its inherited value; only dragger, text and collapsed-header colors change.
            VsdOffice2007.NavBarColors navBar = base.FillNavBarColorTable();
            navBar.DraggerFirstLine = Color.FromArgb(164, 171, 178);
            navBar.DraggerGradientBegin = Color.FromArgb(240, 243, 247);
            navBar.DraggerGradientEnd = Color.FromArgb(213, 218, 223);
            navBar.TextColor = Color.Black;
            navBar.CollapsedHeaderTextColor = Color.FromArgb(21, 66, 139);
            navBar.CollapsedHeaderHotBackColor = Color.FromArgb(219, 225, 231);
            navBar.CollapsedHeaderPressedBackColor = Color.FromArgb(186, 196, 207);
            return navBar;
        }
        #endregion

        #region Default BackColor
        /// <summary>
        /// Overrides the inherited default background; the getter builds the value on each read, so
        /// nothing is cached here.
        /// </summary>
        public override Color DefaultBackColor
        {
            get
            {
                return SolidColor(0xffffff); //White
            }
        }

        /// <summary>
        /// Background for the navigation area, a different value from DefaultBackColor.
        /// </summary>
        public override Color NavBackColor
        {
            get
            {
                return SolidColor(0xdadfe4);
            }
        }

        #endregion

        #region MenuColors (e.g. Context Menu)
        protected override VsdOffice2007.MenuColors FillMenuColorTable()
        {
            // Only the main area and selected-item entries change; all other menu colors stay as
            // the base filled them.
            VsdOffice2007.MenuColors menuColor = base.FillMenuColorTable();
            menuColor.MainArea = SolidColor(0xe3e6e8); 
            // Positions and colors line up by index as gradient stops, so 0.45 goes with the
            // second color. All three arrays are five long, and the border array repeats one
            // value, so the selection border shows no color change along the gradient.
            menuColor.SelItemPositions = new float[] { 0.0f, 0.45f, 0.55f, 0.65f, 1.0f };
            menuColor.SelItemColors = new Color[] { SolidColor(0xfdeeb3), SolidColor(0xfde48c), SolidColor(0xfde68d), SolidColor(0xfdeaa1), SolidColor(0xfdfdeb) };
            menuColor.SelItemBorder = new Color[] { SolidColor(0xf7d84b), SolidColor(0xf7d84b), SolidColor(0xf7d84b), SolidColor(0xf7d84b), SolidColor(0xf7d84b) };
            return menuColor;
        }
        

        #endregion

        #region TabColors
        protected override VsdOffice2007.TabColors FillTabColorTable()
        {
            VsdOffice2007.TabColors tabColor = base.FillTabColorTable();
            tabColor.TabAreaBackColor = SolidColor(0xe3e6e8);
            tabColor.TabBorderSelColor = SolidColor(0xb6babf); 
            tabColor.TabBorderSelHiColor = SolidColor(0xb1b5ba); 
            tabColor.TabForeColor = Color.Black;
            tabColor.TabForeSelColor = Color.Black;
            // Three stops pair with the three entries of each color array, so 0.3 goes with the
            // second color. The selected-tab colors are all the same, so a selected tab draws
            // flat.
            tabColor.TabPositions = new float[] { 0.0f, 0.3f, 1.0f };
            tabColor.TabHiColors = new Color[] { SolidColor(0xe5e8eb), SolidColor(0xe7eaeb), SolidColor(0xe7e9eb) };
            tabColor.TabSelColors = new Color[] { SolidColor(0xffffff), SolidColor(0xffffff), SolidColor(0xffffff) };
            return tabColor;
        }
        
        #endregion

        #region BtnColors
        /// <summary>
        /// Assigns the six states below by key without reading their earlier entries, and fills the
        /// caller's dictionary in place. Keys not listed here keep whatever the dictionary already
        /// held.
        /// </summary>
        protected override void FillBtnColorTable(Dictionary<TOOLBAR, VsdOffice2007.BtnColors> btnColorTable)
        {
            // In each state the two color arrays pair by index with the float array, so 0.38 goes
            // with the second entry of each. The disabled state uses four stops.
            btnColorTable[TOOLBAR.TS_DISABLED] = new VsdOffice2007.BtnColors(
                SolidColor(0x6f7074), Color.FromArgb(96, Color.White), SolidColor(0x567db1),
                SolidColor(0xededed), SolidColor(0x8d8d8d), 
                new Color[] { SolidColor(0xe3efff), SolidColor(0xc5deff), SolidColor(0xadd1ff), SolidColor(0xc1dbff) },
                new Color[] {SolidColor(0xe9ecf8), SolidColor(0xd7dbe5), SolidColor(0xc5c7d1), SolidColor(0xd4d8e2) },
                new float[] {0f, 0.38f, 0.42f, 1.0f}
            );
            
            btnColorTable[TOOLBAR.TS_CHECKED] = new VsdOffice2007.BtnColors(
                SolidColor(0x6f7074), Color.FromArgb(96, Color.White), SolidColor(0x567db1),
                Color.Empty, SolidColor(0x000000),
                new Color[] { SolidColor(0x8e8165), SolidColor(0x8e8165), SolidColor(0x8e8165), SolidColor(0xffd442) },
                new Color[] { SolidColor(0xffd86c), SolidColor(0xffda6c), SolidColor(0xffda6c), SolidColor(0xfff480) },
                new float[] {0f, 0.48f, 0.72f, 1.0f}
            );
           
            btnColorTable[TOOLBAR.TS_HOTCHECKED] = new VsdOffice2007.BtnColors(
                SolidColor(0x6f7074), Color.FromArgb(96, Color.White), SolidColor(0x567db1),
                Color.Empty, SolidColor(0x15428b),
                new Color[] { SolidColor(0x8e8165), SolidColor(0x8e8165), SolidColor(0x8e8165), SolidColor(0xd4c5ad) },
                new Color[] { SolidColor(0xf5b06d), SolidColor(0xe89352), SolidColor(0xe17b2f), SolidColor(0xfccf64) },
                new float[] { 0f, 0.38f, 0.42f, 1f}
            );
            
            btnColorTable[TOOLBAR.TS_NORMAL] = new VsdOffice2007.BtnColors(
                SolidColor(0x6f7074), Color.FromArgb(96, Color.White), SolidColor(0x567db1), 
                Color.Empty, SolidColor(0x15428b),
                new Color[] { SolidColor(0xe3efff), SolidColor(0xc5deff), SolidColor(0xadd1ff), SolidColor(0xc1dbff) },
                new Color[] { SolidColor(0xdde0eb), SolidColor(0xcfd3dd), SolidColor(0xbfc1cb), SolidColor(0xccd0da) },
                new float[] { 0f, 0.38f, 0.42f, 1f }
            );
           
            btnColorTable[TOOLBAR.TS_HOT] = new VsdOffice2007.BtnColors(
                SolidColor(0xddcf9b), Color.FromArgb(96, Color.White), SolidColor(0x567db1), 
                Color.Empty, SolidColor(0x15428b),
                new Color[] { SolidColor(0xddcf9b), SolidColor(0xc5ae7d), SolidColor(0xc2aa79), SolidColor(0xd3cfbc) },
                new Color[] { SolidColor(0xffeea0), SolidColor(0xffe167), SolidColor(0xffe36e), SolidColor(0xfff7b8) },
                new float[] { 0f, 0.38f, 0.62f, 1f }
            );
            
            // Pressed uses six stops instead of four, so both color arrays hold six entries to
            // match the positions 0, 0.10, 0.16, 0.45, 0.55 and 1.
            btnColorTable[TOOLBAR.TS_PRESSED] = new VsdOffice2007.BtnColors(
                SolidColor(0x6f7074), Color.FromArgb(96, Color.White), SolidColor(0x567db1),
                Color.Empty, SolidColor(0x204d89),
                new Color[] { SolidColor(0x8e8165), SolidColor(0x8e8165), SolidColor(0x8e8165), SolidColor(0x908368), SolidColor(0x908368), SolidColor(0xfdad11) },
                new Color[] { SolidColor(0xcc9666), SolidColor(0xe7a66d), SolidColor(0xfcb16d), SolidColor(0xffaa46), SolidColor(0xff8d05), SolidColor(0xffc450) },
                new float[] { 0f, 0.10f, 0.16f, 0.45f, 0.55f, 1f }
            );
            
            // These writes must come after the assignments above because they change the objects
            // just stored. If they ran first, they would be lost when those entries are replaced.
            // They override whatever the constructor set for these three properties.
            btnColorTable[TOOLBAR.TS_HOT].OuterBorder = Color.FromArgb(161, 169, 179);
            btnColorTable[TOOLBAR.TS_HOT].InnerBorder = Color.FromArgb(239, 241, 245);
            btnColorTable[TOOLBAR.TS_HOT].Background = Color.FromArgb(237, 239, 244);

            btnColorTable[TOOLBAR.TS_CHECKED].OuterBorder = Color.FromArgb(161, 169, 179);
            btnColorTable[TOOLBAR.TS_CHECKED].InnerBorder = Color.FromArgb(235, 239, 242);
            btnColorTable[TOOLBAR.TS_CHECKED].Background = Color.FromArgb(221, 227, 233);

            // Same pattern for pressed; the normal, hot-checked and disabled states keep the
            // border and background values their constructor set.
            btnColorTable[TOOLBAR.TS_PRESSED].OuterBorder = Color.FromArgb(156, 165, 176);
            btnColorTable[TOOLBAR.TS_PRESSED].InnerBorder = Color.FromArgb(178, 184, 192);
            btnColorTable[TOOLBAR.TS_PRESSED].Background = Color.FromArgb(192, 199, 207);
        }
        #endregion
    }
}
