/*
 * Defines the silver palette that the VsdOffice2007 constructor loads through these overrides.
 * They fill four TxtState entries and six BtnState entries in each of the subdued and bright
 * tables, then set the calculator background. Lookups use the dictionary indexer, so a missing
 * state makes GetTxtColors or GetBtnColors throw KeyNotFoundException. The range-slider members
 * return fixed colors, and the two brush methods create a new brush per call. The thumb gradient
 * reuses the button-table stops, and month-calendar colors override three base defaults.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Collections.Generic;

namespace C1.Win.GaldaZo
{
    partial class VsdOffice2007Silver
    {
        public override VisualStyle VisualStyle
        {
            get { return VisualStyle.Office2007Silver; }
        }

        /// <summary>
        /// Readonly and Disabled share one background value, the same one used by the disabled
        /// slider bar. Each state still gets its own TxtColors object, because SetCustomBackColor
        /// overwrites Background on every entry in place.
        /// </summary>
        protected override void FillTxtColorTable(Dictionary<VsdOffice2007.TxtState, VsdOffice2007.TxtColors> txtColorTable)
        {
            txtColorTable[VsdOffice2007.TxtState.Inactive] = new VsdOffice2007.TxtColors(
                Color.Black, SolidColor(0xf0effb), SolidColor(0xb5b6ce));
            txtColorTable[VsdOffice2007.TxtState.Active] = new VsdOffice2007.TxtColors(
                Color.Black, SolidColor(0xffffff), SolidColor(0xb5b6ce));
            txtColorTable[VsdOffice2007.TxtState.Readonly] = new VsdOffice2007.TxtColors(
                Color.Black, SolidColor(0xeff0f2), SolidColor(0xb5b6ce));
            txtColorTable[VsdOffice2007.TxtState.Disabled] = new VsdOffice2007.TxtColors(
                SolidColor(0xb7babc), SolidColor(0xeff0f2), SolidColor(0xb2b2b4));
        }

        /// <summary>
        /// Disabled and Inactive use the six-argument form, which gives a single-color background;
        /// Disabled passes Color.Empty, so nothing is filled. The gradient entries below pass
        /// colors and positions arrays of equal length, as the BtnColors fields require.
        /// </summary>
        protected override void FillBtnColorTableSubdued(Dictionary<VsdOffice2007.BtnState, VsdOffice2007.BtnColors> btnColorTable)
        {
            btnColorTable[VsdOffice2007.BtnState.Disabled] = new VsdOffice2007.BtnColors(
                Color.Empty, Color.Empty, SolidColor(0xb7babc), SolidColor(0xeeeef2),
                SolidColor(0x8c8b9a), Color.Empty);
            btnColorTable[VsdOffice2007.BtnState.Inactive] = new VsdOffice2007.BtnColors(
                SolidColor(0xb5b6ce), Color.Empty, SolidColor(0x55537f), Color.Empty,
                SolidColor(0x444444), SolidColor(0xf0effb));
            btnColorTable[VsdOffice2007.BtnState.InactiveChecked] = new VsdOffice2007.BtnColors(
                TodoColor, TodoColor, TodoColor, TodoColor, TodoColor, TodoColor);
            // With positions 0, 0.38, 0.42 and 1 on a 30 px field, the colors blend over 11.4 px,
            // then across a 1.2 px band, then over 17.4 px. The middle two colors are equal, so
            // the band is flat.
            btnColorTable[VsdOffice2007.BtnState.Active] = new VsdOffice2007.BtnColors(
                SolidColor(0xafb0cb), Color.Empty, SolidColor(0x55537f), SolidColor(0xffffff),
                SolidColor(0x444444), new Color[]
                    {
                        SolidColor(0xe6e5f9), SolidColor(0xd2d0ea), SolidColor(0xd2d0ea), SolidColor(0xe9e8f5)
                    }, new float[] { 0, 0.38f, 0.42f, 1 });
            btnColorTable[VsdOffice2007.BtnState.ActiveHover] = new VsdOffice2007.BtnColors(
                SolidColor(0xdad7ed), Color.FromArgb(96, Color.White), SolidColor(0x55537f), SolidColor(0xffffff),
                SolidColor(0x444444), new Color[]
                    {
                        SolidColor(0xfdfdfe), SolidColor(0xfcfbff), SolidColor(0xf4f2ff), SolidColor(0xfaf9ff)
                    }, new float[] { 0, 0.38f, 0.42f, 1 });
            // This entry and the bright ActivePressed entry share the same six-stop gradient. They
            // differ only in their outer and inner borders.
            btnColorTable[VsdOffice2007.BtnState.ActivePressed] = new VsdOffice2007.BtnColors(
                SolidColor(0xb0aecb), Color.FromArgb(96, Color.White), SolidColor(0x55537f), SolidColor(0xffffff),
                SolidColor(0x444444), new Color[]
                    {
                        SolidColor(0xc0c0c3), SolidColor(0xd7d7db), SolidColor(0xe5e4f1), SolidColor(0xeeeefb), SolidColor(0x0dbbbabc), SolidColor(0xf9f8fe)
                    }, new float[] { 0, 0.05f, 0.12f, 0.45f, 0.55f, 1 });
        }

        /// <summary>
        /// Disabled, Inactive and Active share one four-color gradient and one outer border, and
        /// differ in inner border, arrow shadow and text. Hover and pressed change the gradient,
        /// and pressed also changes the outer border and text.
        /// </summary>
        protected override void FillBtnColorTableBright(Dictionary<VsdOffice2007.BtnState, VsdOffice2007.BtnColors> btnColorTable)
        {
            btnColorTable[VsdOffice2007.BtnState.Disabled] = new VsdOffice2007.BtnColors(
                SolidColor(0xc9cadd), Color.FromArgb(96, Color.White), SolidColor(0x55537f),
                SolidColor(0xeeeef2), SolidColor(0x8c8b9a),
                new Color[] { SolidColor(0xc8c7df), SolidColor(0xcdcce0), SolidColor(0xbbbace), SolidColor(0xd1d0e5) },
                new float[] { 0, 0.38f, 0.42f, 1 });
            btnColorTable[VsdOffice2007.BtnState.Inactive] = new VsdOffice2007.BtnColors(
                SolidColor(0xc9cadd), Color.Empty, SolidColor(0x55537f), Color.Empty,
                SolidColor(0x15154b), new Color[] { SolidColor(0xc8c7df), SolidColor(0xcdcce0), SolidColor(0xbbbace), SolidColor(0xd1d0e5) },
                new float[] { 0, 0.38f, 0.42f, 1 });
            btnColorTable[VsdOffice2007.BtnState.InactiveChecked] = new VsdOffice2007.BtnColors(
                TodoColor, TodoColor, TodoColor, TodoColor, TodoColor, TodoColor);
            btnColorTable[VsdOffice2007.BtnState.Active] = new VsdOffice2007.BtnColors(
                SolidColor(0xc9cadd), Color.FromArgb(96, Color.White), SolidColor(0x55537f), Color.Empty,
                SolidColor(0x15154b), new Color[] { SolidColor(0xc8c7df), SolidColor(0xcdcce0), SolidColor(0xbbbace), SolidColor(0xd1d0e5) },
                new float[] { 0, 0.38f, 0.42f, 1 });
            btnColorTable[VsdOffice2007.BtnState.ActiveHover] = new VsdOffice2007.BtnColors(
                SolidColor(0xc9cadd), Color.FromArgb(96, Color.White), SolidColor(0x55537f), Color.Empty,
                SolidColor(0x15154b), new Color[] { SolidColor(0xfdfdfe), SolidColor(0xfcfbff), SolidColor(0xf4f2ff), SolidColor(0xfaf9ff) },
                new float[] { 0, 0.38f, 0.42f, 1 });
            btnColorTable[VsdOffice2007.BtnState.ActivePressed] = new VsdOffice2007.BtnColors(
                SolidColor(0x495cea), Color.Empty, SolidColor(0x55537f), SolidColor(0xffffff),
                SolidColor(0x444444), new Color[]
                        {
                            SolidColor(0xc0c0c3), SolidColor(0xd7d7db), SolidColor(0xe5e4f1), SolidColor(0xeeeefb), SolidColor(0x0dbbbabc), SolidColor(0xf9f8fe)
                        }, new float[] { 0, 0.05f, 0.12f, 0.45f, 0.55f, 1 });
        }

        /// <summary>
        /// The base defaults are applied first, and then only Background, LineColor and ArrowColor
        /// change. Calling the base afterwards would set those three back to Color.Empty.
        /// </summary>
        protected override void AdjustMonthCalendarProps(VisualStyleDescriptor.MonthCalendarProps mcp)
        {
            base.AdjustMonthCalendarProps(mcp);
            mcp.Background = SolidColor(0xffffff);
            mcp.LineColor = SolidColor(0xdddddd);
            mcp.ArrowColor = SolidColor(0x6b6b83);
        }

        /// <summary>
        /// Foreground keeps its Color.Black initializer, and only the button-area background is
        /// set.
        /// </summary>
        protected override void AdjustCalculatorProps(VsdOffice2007.CalculatorProps cp)
        {
            cp.Background = SolidColor(0xffffff);
        }

        internal override System.Drawing.Color RangeSliderBarBackColor
        {
            get { return VisualStyleDescriptor.SolidColor(0xffffff); }
        }

        /// <summary>
        /// Same value as the outer border of the subdued ActivePressed entry.
        /// </summary>
        internal override System.Drawing.Color RangeSliderBarBorderColor
        {
            get { return VisualStyleDescriptor.SolidColor(0xb0aecb); }
        }

        internal override System.Drawing.Color RangeSliderBarDisabledBackColor
        {
            get { return VisualStyleDescriptor.SolidColor(0xeff0f2); }
        }

        internal override System.Drawing.Color RangeSliderBarDisabledBorderColor
        {
            get { return VisualStyleDescriptor.SolidColor(0xb7babc); }
        }

        internal override System.Drawing.Color RangeSliderBarSelectedAreaColor
        {
            get { return Color.Empty; }
        }

        internal override System.Drawing.Color RangeSliderThumbBackColor
        {
            get { return System.Drawing.SystemColors.Control; }
        }

        /// <summary>
        /// Matches the outer border of the subdued Active entry, and the hot and disabled thumb
        /// borders reuse it. The pressed thumb border matches the bright ActivePressed outer
        /// border.
        /// </summary>
        internal override System.Drawing.Color RangeSliderThumbBorderColor
        {
            get { return SolidColor(0xafb0cb); }
        }

        internal override System.Drawing.Color RangeSliderThumbHotBackColor
        {
            get { return System.Drawing.SystemColors.ControlLightLight; }
        }

        internal override System.Drawing.Color RangeSliderThumbHotBorderColor
        {
            get { return SolidColor(0xafb0cb); }
        }

        internal override System.Drawing.Color RangeSliderThumbPressedBackColor
        {
            get { return System.Drawing.SystemColors.ControlDarkDark; }
        }

        internal override System.Drawing.Color RangeSliderThumbPressedBorderColor
        {
            get { return SolidColor(0x495cea); }
        }

        internal override System.Drawing.Color RangeSliderThumbDisabledBackColor
        {
            get { return System.Drawing.SystemColors.InactiveCaption; }
        }

        internal override System.Drawing.Color RangeSliderThumbDisabledBorderColor
        {
            get { return SolidColor(0xafb0cb); }
        }

        /// <summary>
        /// Follows the shared Corners value, which starts at 1 from the base constructor.
        /// </summary>
        internal override int RangeSliderThumbCornerRadius
        {
            get { return Corners; }
        }

        internal override Padding RangeSliderThumbPadding
        {
            get { return new Padding(0); }
        }

        /// <summary>
        /// Each call allocates a SolidBrush that the caller must dispose. The two colors duplicate
        /// RangeSliderBarDisabledBackColor and RangeSliderBarBackColor.
        /// </summary>
        internal override Brush GetRangeSliderBarBrush(Rectangle rect, bool enabled, int angle)
        {
            if (!enabled)
                return new SolidBrush(SolidColor(0xeff0f2));
            return new SolidBrush(SolidColor(0xffffff));
        }

        /// <summary>
        /// Pressed is tested before hot, and hot before disabled. So pressed with hot gives the
        /// pressed gradient, and disabled with hot gives the hot gradient. A rect with zero width
        /// or height makes the LinearGradientBrush constructor throw ArgumentException.
        /// </summary>
        internal override Brush GetRangeSliderThumbBrush(Rectangle rect, bool hot, bool pressed, bool enabled, int angle)
        {
            var brush = new LinearGradientBrush(rect, Color.Empty, Color.Empty, angle);
            Color[] colors;
            float[] positions;
            if (pressed)
            {
                // Copies the subdued ActivePressed gradient. The hot, disabled and default arrays
                // below copy subdued ActiveHover, bright Disabled and subdued Active, so edits
                // must be kept in step.
                colors = new Color[]
                             {
                                 SolidColor(0xc0c0c3), SolidColor(0xd7d7db), SolidColor(0xe5e4f1), SolidColor(0xeeeefb), SolidColor(0x0dbbbabc),
                                 SolidColor(0xf9f8fe)
                             };
                positions = new float[] { 0, 0.05f, 0.12f, 0.45f, 0.55f, 1 };
            }
            else if (hot)
            {
                colors = new Color[]
                             {
                                 SolidColor(0xfdfdfe), SolidColor(0xfcfbff), SolidColor(0xf4f2ff), SolidColor(0xfaf9ff)
                             };
                positions = new float[] { 0, 0.38f, 0.42f, 1 };
            }
            else if (!enabled)
            {
                colors = new Color[]
                             {
                                 SolidColor(0xc8c7df), SolidColor(0xcdcce0), SolidColor(0xbbbace), SolidColor(0xd1d0e5)
                             };
                positions = new float[] { 0, 0.38f, 0.42f, 1 };
            }
            else
            {
                colors = new Color[]
                             {
                                 SolidColor(0xe6e5f9), SolidColor(0xd2d0ea), SolidColor(0xd2d0ea), SolidColor(0xe9e8f5)
                             };
                positions = new float[] { 0, 0.38f, 0.42f, 1 };
            }

            // Every branch supplies positions starting at 0 and ending at 1, with as many entries
            // as colors, as ColorBlend requires.
            ColorBlend cblend = new ColorBlend(colors.Length);
            cblend.Colors = colors;
            cblend.Positions = positions;
            brush.InterpolationColors = cblend;
            return brush;
        }
    }
}
