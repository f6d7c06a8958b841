using System.Collections.Generic;
using System.Drawing;
using C1.Util.Licensing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
#if GRAPECITY
using GrapeCity.Win.Editors;
using GrapeCity.Win.Editors.Util.Licensing;
using GrapeCity.Win.Editors.Design;
namespace GrapeCity.Win.Editors
#else
using C1.Win.GaldaZo;
namespace C1.Win.GaldaZo
#endif
{
    internal class VsdOffice2007Blue : VsdOffice2007
    {
        #region construction
        public VsdOffice2007Blue()
            : base(null)
        {
        }
        #endregion

        #region Public methods
        public override VisualStyle VisualStyle
        {
            get
            {
                return VisualStyle.Office2007Blue;
            }
        }
        protected override void FillTxtColorTable(Dictionary<TxtState, TxtColors> txtColorTable)
        {
            txtColorTable[TxtState.Inactive] = new TxtColors(Color.Black, VisualStyleDescriptor.SolidColor(0xEAF2FB)/*TxtActiveBck 15397627*/, VisualStyleDescriptor.SolidColor(0xB3C7E1)/*TxtBrdr 11782113*/);
            txtColorTable[TxtState.Active] = new TxtColors(Color.Black, VisualStyleDescriptor.SolidColor(0xffffff)/*TxtActiveBck 16777215*/, VisualStyleDescriptor.SolidColor(0xB3C7E1)/*TxtBrdr 11782113*/);
            txtColorTable[TxtState.Readonly] = new TxtColors(Color.Black, VisualStyleDescriptor.SolidColor(0xEFEFEF)/*TxtReadonlyBck 15724527*/, VisualStyleDescriptor.SolidColor(0xB3C7E1)/*TxtBrdr 11782113*/);
            txtColorTable[TxtState.Disabled] = new TxtColors(VisualStyleDescriptor.SolidColor(0xB7B7B7)/*BtnSubduedTxt 12040119*/, VisualStyleDescriptor.SolidColor(0xEFEFEF)/*TxtReadonlyBck 15724527*/, VisualStyleDescriptor.SolidColor(0xB1BBC6)/*TxtDisabledBrdr 11647942*/);
        }
        protected override void FillBtnColorTableSubdued(Dictionary<BtnState, BtnColors> btnColorTable)
        {
            // disabled
            btnColorTable[BtnState.Disabled] = new BtnColors(
                Color.Empty,   // not used: text color
                Color.Empty,       // back color[0]
                VisualStyleDescriptor.SolidColor(0xB7B7B7),    // BtnSubduedTxt
                VisualStyleDescriptor.SolidColor(0xEDEDED),    // outer border
                VisualStyleDescriptor.SolidColor(0x8D8D8D),    // BtnInnerBrdrDsbld 9276813
                Color.Empty);
            // pressed disabled (not used)

            // normal
            btnColorTable[BtnState.Inactive] = new BtnColors(
                VisualStyleDescriptor.SolidColor(0xB3C7E1),    // BtnBrdrActv 11782113, not used? text color
                Color.Empty,
                VisualStyleDescriptor.SolidColor(0x567DB1),    // BtnInnerBrdrInact 5668273
                Color.Empty,
                VisualStyleDescriptor.SolidColor(0x4C535C),    // BtnCrnDarkBrdr 5002076,  ?
                VisualStyleDescriptor.SolidColor(0xEAF2FB));    //                      BtnInactBck 15397627
            // pressed normal (not used)
            btnColorTable[BtnState.InactiveChecked] = new BtnColors(TodoColor, TodoColor, TodoColor, TodoColor, TodoColor, TodoColor);

            // hover
            btnColorTable[BtnState.Active] = new BtnColors(
                VisualStyleDescriptor.SolidColor(0xAFC4DF),    // BtnBrdrHvr 11519199
                Color.Empty,
                VisualStyleDescriptor.SolidColor(0x567DB1),    // BtnInnerBrdrInact 5668273
                VisualStyleDescriptor.SolidColor(0xFFF8CB),    // BtnInnerHvrBck0 16775371,    actually btnInnerColors 
                VisualStyleDescriptor.SolidColor(0x4C535C),    // BtnCrnDarkBrdr 5002076,
                new Color[]                                    // Wpf BtnInnerHvrBck1 15003902, BtnInnerHvrBck2 13623283, BtnInnerHvrBck3 13623283, BtnInnerHvrBck5 15266301,
                {
                        VisualStyleDescriptor.SolidColor(0xE4F0FE),
                        VisualStyleDescriptor.SolidColor(0xCFDFF3),
                        VisualStyleDescriptor.SolidColor(0xCFDFF3),
                        VisualStyleDescriptor.SolidColor(0xE8F1FD)

                },
                new float[] { 0f, 0.38f, 0.42f, 1f });    // from wpf BtnInnerHvrBck4 1f
            // hover hilite
            btnColorTable[BtnState.ActiveHover] = new BtnColors(
                VisualStyleDescriptor.SolidColor(0xDBCE99),     // BtnOuterBrdrHvr0 14405273
                Color.FromArgb(0x60, Color.White),              // BtnBrdrHilite
                VisualStyleDescriptor.SolidColor(0x567DB1),     // BtnInnerBrdrInact 5668273
                VisualStyleDescriptor.SolidColor(0xFFF8CB),     // BtnInnerColors
                VisualStyleDescriptor.SolidColor(0x4C535C),     // BtnCrnDarkBrdr 5002076
                new Color[]                                     // Wpf BtnInnerHvrBck0 16776418, BtnInnerHvrBck1 16771222, BtnInnerHvrBck2 16767349, BtnInnerHvrBck3 16770981,
                {
                    VisualStyleDescriptor.SolidColor(0xFFFCE2),
                    VisualStyleDescriptor.SolidColor(0xFFE896),
                    VisualStyleDescriptor.SolidColor(0xFFD975),
                    VisualStyleDescriptor.SolidColor(0xFFE7A5)
                }, 
                new float[] { 0f, 0.38f, 0.42f, 1f });          // from wps BtnInnerHvrBck4 1f

            // clicked btn color
            btnColorTable[BtnState.ActivePressed] = new BtnColors(
                VisualStyleDescriptor.SolidColor(0xB1A572),     //  BtnBtnBrdrClkNml 11642226
                Color.FromArgb(0x60, Color.White),              // BtnBrdrHilite 6316128
                VisualStyleDescriptor.SolidColor(0x567DB1),     // BtnInnerBrdrInact 5668273
                VisualStyleDescriptor.SolidColor(0xFFF8CB),     // BtnInnerColors 16775371
                VisualStyleDescriptor.SolidColor(0x4C535C),     // BtnCrnDarkBrdr 5002076
                new Color[]                            // from wpf BtnInnerClkdBck0 12630437, BtnInnerClkdBck1 14734514, BtnInnerClkdBck2 15392959, BtnInnerClkdBck3 15711607, BtnInnerHvrBck1 251635768, BtnInnerHvrBck5 16766038,
                {
                    VisualStyleDescriptor.SolidColor(0xC0B9A5),
                    VisualStyleDescriptor.SolidColor(0xE0D4B2),
                    VisualStyleDescriptor.SolidColor(0xEAE0BF),
                    VisualStyleDescriptor.SolidColor(0xEFBD77),
                    VisualStyleDescriptor.SolidColor(0x0EFFA838),
                    VisualStyleDescriptor.SolidColor(0xFFD456)
                },
                new float[] { 0f, 0.05f, 0.12f, 0.45f, 0.55f, 1f });
        }
        protected override void FillBtnColorTableBright(Dictionary<BtnState, BtnColors> btnColorTable)
        {
            // disabled
            btnColorTable[BtnState.Disabled] = new BtnColors(
                VisualStyleDescriptor.SolidColor(0x99B6DB),    // 0.65f, 10073819
                Color.FromArgb(0x60, Color.White),              // BtnBrdrHilite 6316128
                VisualStyleDescriptor.SolidColor(0x567DB1),     // BtnInnerBrdrInact 5668273
                VisualStyleDescriptor.SolidColor(0xEDEDED),    // outer border
                VisualStyleDescriptor.SolidColor(0x8D8D8D),    // BtnInnerBrdrDsbld 9276813
                new Color[]                                     // 0.5f, from wpf BtnInnerHvrBck0 BtnInnerDsbldBck0 13163502, BtnInnerDsbldBck1 13229558, BtnInnerDsbldBck2 12374249, BtnInnerDsbldBck3 13689335,
                {
                    VisualStyleDescriptor.SolidColor(0xC8DBEE),
                    VisualStyleDescriptor.SolidColor(0xC9DDF6),
                    VisualStyleDescriptor.SolidColor(0xBCD0E9),
                    VisualStyleDescriptor.SolidColor(0xD0E1F7)
                },
                new float[] { 0f, 0.38f, 0.42f, 1f });  
            // pressed disabled (not used)

            // normal
            btnColorTable[BtnState.Inactive] = new BtnColors(
                VisualStyleDescriptor.SolidColor(0x99B6DB),    // 0.65f, BtnInnerBrdrInact 10073819 
                Color.Empty,
                VisualStyleDescriptor.SolidColor(0x567DB1),    // BtnInnerBrdrInact 5668273
                Color.Empty,
                VisualStyleDescriptor.SolidColor(0x15428B),    // BtnCrnBrdrInact 1393291, 
                new Color[]                                     // 0.5f, from wpf BtnInnerHvrBck0 BtnInnerDsbldBck0 13163502, BtnInnerDsbldBck1 13229558, BtnInnerDsbldBck2 12374249, BtnInnerDsbldBck3 13689335,
                {
                    VisualStyleDescriptor.SolidColor(0xC8DBEE),
                    VisualStyleDescriptor.SolidColor(0xC9DDF6),
                    VisualStyleDescriptor.SolidColor(0xBCD0E9),
                    VisualStyleDescriptor.SolidColor(0xD0E1F7)
                },
                new float[] { 0f, 0.38f, 0.42f, 1f });          // from wpf BtnInnerHvrBck4 1f
            // pressed normal (not used)
            btnColorTable[BtnState.InactiveChecked] = new BtnColors(TodoColor, TodoColor, TodoColor, TodoColor, TodoColor, TodoColor);

            // hover
            btnColorTable[BtnState.Active] = new BtnColors(
                VisualStyleDescriptor.SolidColor(0x99B6DB),    // 0.65f, BtnBrdrHvr BtnInnerBrdrInact 10073819
                Color.FromArgb(0x60,Color.White),   // 0.65f,BtnBrdrHilite 16777215
                VisualStyleDescriptor.SolidColor(0x567DB1),    // BtnInnerBrdrInact 5668273
                Color.Empty,       //                                              BtnInnerHvrBck0 16775371
                VisualStyleDescriptor.SolidColor(0x15428B),    // BtnCrnBrdrInact 1393291, BtnCrnDarkBrdr 5002076, 
                new Color[]                                     // 0.5f, from wpf BtnInnerHvrBck0 BtnInnerDsbldBck0 13163502, BtnInnerDsbldBck1 13229558, BtnInnerDsbldBck2 12374249, BtnInnerDsbldBck3 13689335,
                {
                    VisualStyleDescriptor.SolidColor(0xC8DBEE),
                    VisualStyleDescriptor.SolidColor(0xC9DDF6),
                    VisualStyleDescriptor.SolidColor(0xBCD0E9),
                    VisualStyleDescriptor.SolidColor(0xD0E1F7)
                },
                new float[] { 0f, 0.38f, 0.42f, 1f });

            // hover hilite
            btnColorTable[BtnState.ActiveHover] = new BtnColors(
                VisualStyleDescriptor.SolidColor(0x99B6DB),     // BtnOuterBrdrHvr0 10073819
                Color.FromArgb(0x60, Color.White),              // BtnBrdrHilite
                VisualStyleDescriptor.SolidColor(0x567DB1),     // BtnInnerBrdrInact 5668273
                Color.Empty,                                    // BtnInnerColors
                VisualStyleDescriptor.SolidColor(0x15428B),     // BtnCrnBrdrInact 1393291
                new Color[]                                     // 0.5f, BtnInnerHvrBck0 16709589, BtnInnerHvrBck1 16442792, BtnInnerHvrBck2 16765000, BtnInnerHvrBck3 16770463,
                {
                    VisualStyleDescriptor.SolidColor(0xFEF7D5),
                    VisualStyleDescriptor.SolidColor(0xFAE5A8),
                    VisualStyleDescriptor.SolidColor(0xFFD048),
                    VisualStyleDescriptor.SolidColor(0xFFE59F)
                }, 
                new float[] { 0f, 0.38f, 0.42f, 1f });          // from wps BtnInnerHvrBck4 1f

            // clicked btn color
            btnColorTable[BtnState.ActivePressed] = new BtnColors(
                VisualStyleDescriptor.SolidColor(0x7B6645),     // BtnOuterBrdrPrssd
                Color.Empty,                                    // BtnBrdrHilite
                VisualStyleDescriptor.SolidColor(0x567DB1),     // BtnInnerBrdrInact 5668273
                VisualStyleDescriptor.SolidColor(0xFFF8CB),     // BtnInnerColors
                VisualStyleDescriptor.SolidColor(0x4C535C),     // BtnCrnBrdrInact 5002076
                new Color[]            // 0.55f, BtnInnerClkdBck0 13407846, BtnInnerClkdBck1 15181421, BtnInnerClkdBck2 16560493, BtnInnerClkdBck3 16755270, BtnInnerHvrBck1 16747781, BtnInnerHvrBck5 16761936,
                {
                    VisualStyleDescriptor.SolidColor(0xCC9666),
                    VisualStyleDescriptor.SolidColor(0xE7A66D),
                    VisualStyleDescriptor.SolidColor(0xFCB16D),
                    VisualStyleDescriptor.SolidColor(0xFFAA46),
                    VisualStyleDescriptor.SolidColor(0xFF8D05),
                    VisualStyleDescriptor.SolidColor(0xFFC450)
                },
                new float[] { 0f, 0.05f, 0.12f, 0.45f, 0.55f, 1f });

        }
        #endregion

        #region Protected methods
        protected override void AdjustMonthCalendarProps(VisualStyleDescriptor.MonthCalendarProps mcp)
        {
            base.AdjustMonthCalendarProps(mcp);
            mcp.Background = VisualStyleDescriptor.SolidColor(0xE3EFFF);
            mcp.LineColor = VisualStyleDescriptor.SolidColor(0X9AC6FF);
            mcp.ArrowColor = VisualStyleDescriptor.SolidColor(0x6F9DD9);
        }
        protected override void AdjustCalculatorProps(CalculatorProps cp)
        {
            cp.Background = VisualStyleDescriptor.SolidColor(0xE3EFFF);
        }
        #endregion

        #region RangeSlider support
        internal override Color RangeSliderBarBackColor => VisualStyleDescriptor.SolidColor(0xffffff);
        internal override Color RangeSliderBarBorderColor => VisualStyleDescriptor.SolidColor(0x99B6DB);
        internal override Color RangeSliderBarDisabledBackColor => VisualStyleDescriptor.SolidColor(0xEFEFEF);
        internal override Color RangeSliderBarDisabledBorderColor => VisualStyleDescriptor.SolidColor(0x99B6DB);
        internal override Color RangeSliderBarSelectedAreaColor => Color.Empty;
        internal override Color RangeSliderThumbBackColor => SystemColors.Control;
        internal override Color RangeSliderThumbBorderColor => VisualStyleDescriptor.SolidColor(0x99B6DB);
        internal override Color RangeSliderThumbHotBackColor => SystemColors.ControlLightLight;
        internal override Color RangeSliderThumbHotBorderColor => VisualStyleDescriptor.SolidColor(0x99B6DB);
        internal override Color RangeSliderThumbPressedBackColor => SystemColors.ControlDarkDark;
        internal override Color RangeSliderThumbPressedBorderColor => VisualStyleDescriptor.SolidColor(0x7B6645);
        internal override Color RangeSliderThumbDisabledBackColor => SystemColors.InactiveCaption;
        internal override Color RangeSliderThumbDisabledBorderColor => VisualStyleDescriptor.SolidColor(0x99B6DB);
        internal override int RangeSliderThumbCornerRadius => Corners;
        internal override Padding RangeSliderThumbPadding => new Padding(0);
        internal override Brush GetRangeSliderBarBrush(Rectangle rect, bool enabled, int angle)
        {
            if (!enabled)
            {
                return new SolidBrush(VisualStyleDescriptor.SolidColor(0xEFEFEF));
            }
            return new SolidBrush(VisualStyleDescriptor.SolidColor(0xffffff));
        }

        internal override Brush GetRangeSliderThumbBrush(Rectangle rect, bool hot, bool pressed, bool enabled, int angle)
        {
            var b = new LinearGradientBrush(rect, Color.Empty, Color.Empty, angle);
            Color[] bc;
            float[] bp;
            if (pressed)
            {
                bc = new Color[] { 
                    VisualStyleDescriptor.SolidColor(0xC0B9A5),
                    VisualStyleDescriptor.SolidColor(0xE0D4B2),
                    VisualStyleDescriptor.SolidColor(0xEAE0BF),
                    VisualStyleDescriptor.SolidColor(0xEFBD77),
                    VisualStyleDescriptor.SolidColor(0x0EFFA838),
                    VisualStyleDescriptor.SolidColor(0xFFD456) };
                bp = new float[] { 0f, 0.05f, 0.12f, 0.45f, 0.55f, 1f };
            }
            else if (hot)
            {
                bc = new Color[] {
                    VisualStyleDescriptor.SolidColor(0xFFFCE2),
                    VisualStyleDescriptor.SolidColor(0xFFE896),
                    VisualStyleDescriptor.SolidColor(0xFFD975),
                    VisualStyleDescriptor.SolidColor(0xFFE7A5) };
                bp = new float[] { 0f, 0.38f, 0.42f, 1f };
            }
            else if (!enabled)
            {
                bc = new Color[] {
                    VisualStyleDescriptor.SolidColor(0xC8DBEE),
                    VisualStyleDescriptor.SolidColor(0xC9DDF6),
                    VisualStyleDescriptor.SolidColor(0xBCD0E9),
                    VisualStyleDescriptor.SolidColor(0xD0E1F7) };
                bp = new float[] { 0f, 0.38f, 0.42f, 1f };
            }
            else
            {
                bc = new Color[] {
                    VisualStyleDescriptor.SolidColor(0xE4F0FE),
                    VisualStyleDescriptor.SolidColor(0xCFDFF3),
                    VisualStyleDescriptor.SolidColor(0xCFDFF3),
                    VisualStyleDescriptor.SolidColor(0xE8F1FD) };
                bp = new float[] { 0f, 0.38f, 0.42f, 1f };
            }
            var cr = new ColorBlend(bc.Length);
            cr.Colors = bc;
            cr.Positions = bp;
            b.InterpolationColors = cr;
            return b;
        }
        #endregion
    }
}
