/*
 * Supplies the Office 2010 silver color scheme on top of the Office 2007 silver parent. The
 * navigation-bar, menu and tab tables start from the base result and overwrite selected fields,
 * leaving the rest inherited. The toolbar button table works differently: it does not call its
 * base method, but writes a new BtnColors for each of six button states, then overwrites the outer
 * border, inner border and background of the hot, checked and pressed entries. The menu selection
 * gradient and tab stop positions are the same as in the black 2010 scheme; the remaining values
 * are specific to this scheme.
 */
using static C1.Win.CalviNix.VsdOffice2007;
using C1.Util.Win;
using System.Drawing;
using System.Collections.Generic;

namespace C1.Win.CalviNix
{
    internal class SilverOffice2010ColorScheme : Office2007SilverColors
    {
        public SilverOffice2010ColorScheme(IC1StyledControl c) : base(c)
        {
        }
        /// <summary>
        /// Reporting Office2010Silver lets callers tell this scheme apart from its Office 2007
        /// parent.
        /// </summary>
        public override VisualStyle VisualStyle => VisualStyle.Office2010Silver;

        protected override NavBarColors FillNavBarColorTable()
        {
            // The base table supplies every navigation-bar color not overwritten below.
            var colors = base.FillNavBarColorTable();

            colors.DraggerFirstLine = Color.FromArgb(164, 171, 178);
            colors.DraggerGradientBegin = Color.FromArgb(240, 243, 247);
            colors.DraggerGradientEnd = Color.FromArgb(213, 218, 223);
            colors.TextColor = Color.Black;
            colors.CollapsedHeaderTextColor = Color.FromArgb(21, 66, 139);
            colors.CollapsedHeaderHotBackColor = Color.FromArgb(219, 225, 231);
            colors.CollapsedHeaderPressedBackColor = Color.FromArgb(186, 196, 207);
            return colors;
        }

        /// <summary>
        /// These two properties replace the parent's values directly instead of going through a
        /// color table.
        /// </summary>
        public override Color DefaultBackColor => SolidColor(0xffffff);

        public override Color NavBackColor => SolidColor(0xdadfe4);

        protected override MenuColors FillMenuColorTable()
        {
            // Only the main area and the selection gradient change; the other menu colors come
            // from the base table.
            MenuColors colors = base.FillMenuColorTable();

            colors.MainArea = SolidColor(0xe3e6e8);
            // Five stops pair one-to-one with the five SelItemColors and the five SelItemBorder
            // entries; all five border entries hold the same color.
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
            TabColors colors = base.FillTabColorTable();

            colors.TabAreaBackColor = SolidColor(0xe3e6e8);
            colors.TabBorderSelColor = SolidColor(0xB6BABF);
            colors.TabBorderSelHiColor = SolidColor(0xB1B5BA);
            colors.TabForeColor = Color.Black;
            colors.TabForeSelColor = Color.Black;
            // Three stops pair with three TabHiColors and three TabSelColors; the three selected
            // colors are identical, so the selected-tab fill shows no change along its gradient.
            colors.TabPositions = new float[] { 0.0f, 0.3f, 1.0f };
            colors.TabHiColors = new Color[] {
                    SolidColor(0xE5E8EB), SolidColor(0xE7EAEB), SolidColor(0xE7E9EB)
                };
            colors.TabSelColors = new Color[] {
                    SolidColor(0xFFFFFF), SolidColor(0xFFFFFF), SolidColor(0xFFFFFF)
                };
            return colors;
        }

        private protected override void FillBtnColorTable(Dictionary<TOOLBAR, BtnColors> colors)
        {
            // No base table is filled first; each indexer assignment adds the state key or
            // replaces whatever entry is already there, so after this method these six states hold
            // only the values built here. Each BtnColors receives five single colors followed by
            // two color arrays and a position array of matching length, four entries for every
            // state except pressed.
            colors[TOOLBAR.TS_DISABLED] = new BtnColors(SolidColor(0x6F7074), Color.FromArgb(0x60, Color.White), SolidColor(0x567DB1), SolidColor(0xEDEDED), SolidColor(0x8D8D8D), new Color[] {
                    SolidColor(0xE3EFFF), SolidColor(0xC5DEFF), SolidColor(0xADD1FF), SolidColor(0xC1DBFF)
                }, new Color[] {
                    SolidColor(0xE9ECF8), SolidColor(0xD7DBE5), SolidColor(0xC5C7D1), SolidColor(0xD4D8E2)
                }, new float[]{
                    0.0f, 0.38f, 0.42f, 1.0f
                });
            // The checked state uses stops 0.0, 0.48, 0.72 and 1.0 rather than the 0.38/0.42 split
            // used by disabled, normal and hot-checked.
            colors[TOOLBAR.TS_CHECKED] = new BtnColors(SolidColor(0x6F7074), Color.FromArgb(0x60, Color.White), SolidColor(0x567DB1), Color.Empty, SolidColor(0), new Color[] {
                    SolidColor(0x8E8165), SolidColor(0x8E8165), SolidColor(0x8E8165), SolidColor(0xFFD442)
                }, new Color[] {
                    SolidColor(0xFFD86C), SolidColor(0xFFDA6C), SolidColor(0xFFDA6C), SolidColor(0xFFF480)
                }, new float[]{
                        0.0f, 0.48f, 0.72f, 1.0f
                    });
            colors[TOOLBAR.TS_HOTCHECKED] = new BtnColors(SolidColor(0x6F7074), Color.FromArgb(0x60, Color.White), SolidColor(0x567DB1), Color.Empty, SolidColor(0x15428B), new Color[] {
                    SolidColor(0x8E8165), SolidColor(0x8E8165), SolidColor(0x8E8165), SolidColor(0xD4C5AD)
                }, new Color[] {
                    SolidColor(0xF5B06D), SolidColor(0xE89352), SolidColor(0xE17B2F), SolidColor(0xFCCF64)
                }, new float[]{
                        0.0f, 0.38f, 0.42f, 1.0f
                    });
            colors[TOOLBAR.TS_NORMAL] = new BtnColors(SolidColor(0x6F7074), Color.FromArgb(0x60, Color.White), SolidColor(0x567DB1), Color.Empty, SolidColor(0x15428B), new Color[] {
                    SolidColor(0xE3EFFF), SolidColor(0xC5DEFF), SolidColor(0xADD1FF), SolidColor(0xC1DBFF)
                }, new Color[] {
                    SolidColor(0xDDE0EB), SolidColor(0xCFD3DD), SolidColor(0xBFC1CB), SolidColor(0xCCD0DA)
                }, new float[]{
                        0.0f, 0.38f, 0.42f, 1.0f
                    });
            // The hot state places its middle stops at 0.38 and 0.62, giving a wider middle band
            // than the 0.38/0.42 pair of the normal state.
            colors[TOOLBAR.TS_HOT] = new BtnColors(SolidColor(0xDDCF9B), Color.FromArgb(0x60, Color.White), SolidColor(0x567DB1), Color.Empty, SolidColor(0x15428B), new Color[] {
                        SolidColor(0xDDCF9B), SolidColor(0xC5AE7D), SolidColor(0xC2AA79), SolidColor(0xD3CFBC)
                    }, new Color[] {
                        SolidColor(0xFFEEA0), SolidColor(0xFFE167), SolidColor(0xFFE36E), SolidColor(0xFFF7B8)
                    }, new float[]{
                    0.0f, 0.38f, 0.62f, 1.0f
                });
            // The pressed state uses six stops instead of four, so both color arrays and the
            // position array each hold six entries running from 0.0 to 1.0.
            colors[TOOLBAR.TS_PRESSED] = new BtnColors(SolidColor(0x6F7074), Color.FromArgb(0x60, Color.White), SolidColor(0x567DB1), Color.Empty, SolidColor(0x204D89), new Color[] {
                    SolidColor(0x8E8165), SolidColor(0x8E8165), SolidColor(0x8E8165), SolidColor(0x908368), SolidColor(0x908368), SolidColor(0xFDAD11)
                }, new Color[] {
                    SolidColor(0xCC9666), SolidColor(0xE7A66D), SolidColor(0xFCB16D), SolidColor(0xFFAA46), SolidColor(0xFF8D05), SolidColor(0xFFC450)
                }, new float[]{
                    0.0f, 0.1f, 0.16f, 0.45f, 0.55f, 1.0f
                });

            // These writes need the entries created above and replace the OuterBorder, InnerBorder
            // and Background of the hot, checked and pressed states, whatever values the
            // constructor gave those properties. TS_NORMAL, TS_HOTCHECKED and TS_DISABLED keep
            // their constructor values.
            colors[TOOLBAR.TS_HOT].OuterBorder = Color.FromArgb(0xa1, 0xa9, 0xb3);
            colors[TOOLBAR.TS_HOT].InnerBorder = Color.FromArgb(0xef, 0xf1, 0xf5);
            colors[TOOLBAR.TS_HOT].Background = Color.FromArgb(0xed, 0xef, 0xf4);
            colors[TOOLBAR.TS_CHECKED].OuterBorder = Color.FromArgb(0xa1, 0xa9, 0xb3);
            colors[TOOLBAR.TS_CHECKED].InnerBorder = Color.FromArgb(0xeb, 0xef, 0xf2);
            colors[TOOLBAR.TS_CHECKED].Background = Color.FromArgb(0xdd, 0xe3, 0xe9);
            colors[TOOLBAR.TS_PRESSED].OuterBorder = Color.FromArgb(0x9c, 0xa5, 0xb0);
            colors[TOOLBAR.TS_PRESSED].InnerBorder = Color.FromArgb(0xb2, 0xb8, 0xc0);
            colors[TOOLBAR.TS_PRESSED].Background = Color.FromArgb(0xc0, 0xc7, 0xcf);
        }
    }
}
