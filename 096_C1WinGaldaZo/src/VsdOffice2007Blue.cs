/*
 * Supplies the fixed blue palette for the VsdOffice2007 base. Its constructor calls the overrides
 * here to fill one text table and two button tables, subdued and bright, each keyed by state, and
 * then sets the calculator colors. GetTxtColors and GetBtnColors read those tables with the
 * dictionary indexer, so a state left out here makes a lookup throw KeyNotFoundException. The
 * range-slider members return fixed colors and build a new brush on each call, and the thumb
 * gradients copy stops from the button tables.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Collections.Generic;

namespace C1.Win.GaldaZo
{
    internal class VsdOffice2007Blue : VsdOffice2007
    {
        /// <summary>
        /// Passes null as the theme descriptor, so _themeDescriptor stays null. The base
        /// constructor runs SetThemeProperties, the three fill overrides and AdjustCalculatorProps
        /// before this empty body, so those overrides may use only constants and never fields of
        /// this class.
        /// </summary>
        public VsdOffice2007Blue()
            : base(null)
        {
        }

        public override VisualStyle VisualStyle
        {
            get { return VisualStyle.Office2007Blue; }
        }

        /// <summary>
        /// Creates a separate TxtColors object for each of the four TxtState values.
        /// SetCustomBackColor writes Background into each entry in place, so one shared object
        /// would tie the states together. Only Disabled changes the foreground and the border.
        /// </summary>
        protected override void FillTxtColorTable(Dictionary<VsdOffice2007.TxtState, VsdOffice2007.TxtColors> txtColorTable)
        {
            txtColorTable[VsdOffice2007.TxtState.Inactive] = new VsdOffice2007.TxtColors(
                Color.Black, SolidColor(0xeaf2fb), SolidColor(0xb3c7e1));
            txtColorTable[VsdOffice2007.TxtState.Active] = new VsdOffice2007.TxtColors(
                Color.Black, SolidColor(0xffffff), SolidColor(0xb3c7e1));
            txtColorTable[VsdOffice2007.TxtState.Readonly] = new VsdOffice2007.TxtColors(
                Color.Black, SolidColor(0xefefef), SolidColor(0xb3c7e1));
            txtColorTable[VsdOffice2007.TxtState.Disabled] = new VsdOffice2007.TxtColors(
                SolidColor(0xb7b7b7), SolidColor(0xefefef), SolidColor(0xb1bbc6));
        }

        /// <summary>
        /// The six-argument BtnColors calls give a solid background: a one-element TopDownColors at
        /// position 0. Disabled passes Color.Empty as that background, so nothing is filled, and it
        /// leaves both borders empty.
        /// </summary>
        protected override void FillBtnColorTableSubdued(Dictionary<VsdOffice2007.BtnState, VsdOffice2007.BtnColors> btnColorTable)
        {
            btnColorTable[VsdOffice2007.BtnState.Disabled] = new VsdOffice2007.BtnColors(
                Color.Empty, Color.Empty, SolidColor(0xb7b7b7), SolidColor(0xededed),
                SolidColor(0x8d8d8d), Color.Empty);
            btnColorTable[VsdOffice2007.BtnState.Inactive] = new VsdOffice2007.BtnColors(
                SolidColor(0xb3c7e1), Color.Empty, SolidColor(0x567db1), Color.Empty,
                SolidColor(0x4c535c), SolidColor(0xeaf2fb));
            btnColorTable[VsdOffice2007.BtnState.InactiveChecked] = new VsdOffice2007.BtnColors(
                TodoColor, TodoColor, TodoColor, TodoColor, TodoColor, TodoColor);
            // With stops at 0, 0.38, 0.42 and 1 on a 30 px field, the colors blend over 11.4 px,
            // then across a 1.2 px band, then over the last 17.4 px. The two middle colors are
            // equal, so that band is flat.
            btnColorTable[VsdOffice2007.BtnState.Active] = new VsdOffice2007.BtnColors(
                SolidColor(0xafc4df), Color.Empty, SolidColor(0x567db1), SolidColor(0xfff8cb),
                SolidColor(0x4c535c), new Color[]
                    {
                        SolidColor(0xe4f0fe), SolidColor(0xcfdff3), SolidColor(0xcfdff3), SolidColor(0xe8f1fd)
                    }, new float[] { 0, 0.38f, 0.42f, 1 });
            // Hover and pressed add an inner border of white at alpha 96 of 255, about 38% opaque.
            btnColorTable[VsdOffice2007.BtnState.ActiveHover] = new VsdOffice2007.BtnColors(
                SolidColor(0xdbce99), Color.FromArgb(96, Color.White), SolidColor(0x567db1), SolidColor(0xfff8cb),
                SolidColor(0x4c535c), new Color[]
                    {
                        SolidColor(0xfffce2), SolidColor(0xffe896), SolidColor(0xffd975), SolidColor(0xffe7a5)
                    }, new float[] { 0, 0.38f, 0.42f, 1 });
            // Six stops put two quick changes in the top 12% and a second shift between 45% and
            // 55%. On a 20 px field those boundaries fall at 1, 2.4, 9 and 11 px.
            btnColorTable[VsdOffice2007.BtnState.ActivePressed] = new VsdOffice2007.BtnColors(
                SolidColor(0xb1a572), Color.FromArgb(96, Color.White), SolidColor(0x567db1), SolidColor(0xfff8cb),
                SolidColor(0x4c535c), new Color[]
                    {
                        SolidColor(0xc0b9a5), SolidColor(0xe0d4b2), SolidColor(0xeae0bf), SolidColor(0xefbd77), SolidColor(0x0effa838), SolidColor(0xffd456)
                    }, new float[] { 0, 0.05f, 0.12f, 0.45f, 0.55f, 1 });
        }

        /// <summary>
        /// Disabled, Inactive and Active share one four-color gradient and one outer border, and
        /// differ only in inner border, arrow shadow and text. Hover swaps in another gradient, and
        /// pressed uses the six-stop layout with its own outer border.
        /// </summary>
        protected override void FillBtnColorTableBright(Dictionary<VsdOffice2007.BtnState, VsdOffice2007.BtnColors> btnColorTable)
        {
            btnColorTable[VsdOffice2007.BtnState.Disabled] = new VsdOffice2007.BtnColors(
                SolidColor(0x99b6db), Color.FromArgb(96, Color.White), SolidColor(0x567db1),
                SolidColor(0xededed), SolidColor(0x8d8d8d),
                new Color[] { SolidColor(0xc8dbee), SolidColor(0xc9ddf6), SolidColor(0xbcd0e9), SolidColor(0xd0e1f7) },
                new float[] { 0, 0.38f, 0.42f, 1 });
            btnColorTable[VsdOffice2007.BtnState.Inactive] = new VsdOffice2007.BtnColors(
                SolidColor(0x99b6db), Color.Empty, SolidColor(0x567db1), Color.Empty,
                SolidColor(0x15428b), new Color[] { SolidColor(0xc8dbee), SolidColor(0xc9ddf6), SolidColor(0xbcd0e9), SolidColor(0xd0e1f7) },
                new float[] { 0, 0.38f, 0.42f, 1 });
            btnColorTable[VsdOffice2007.BtnState.InactiveChecked] = new VsdOffice2007.BtnColors(
                TodoColor, TodoColor, TodoColor, TodoColor, TodoColor, TodoColor);
            btnColorTable[VsdOffice2007.BtnState.Active] = new VsdOffice2007.BtnColors(
                SolidColor(0x99b6db), Color.FromArgb(96, Color.White), SolidColor(0x567db1), Color.Empty,
                SolidColor(0x15428b), new Color[] { SolidColor(0xc8dbee), SolidColor(0xc9ddf6), SolidColor(0xbcd0e9), SolidColor(0xd0e1f7) },
                new float[] { 0, 0.38f, 0.42f, 1 });
            btnColorTable[VsdOffice2007.BtnState.ActiveHover] = new VsdOffice2007.BtnColors(
                SolidColor(0x99b6db), Color.FromArgb(96, Color.White), SolidColor(0x567db1), Color.Empty,
                SolidColor(0x15428b), new Color[] { SolidColor(0xfef7d5), SolidColor(0xfae5a8), SolidColor(0xffd048), SolidColor(0xffe59f) },
                new float[] { 0, 0.38f, 0.42f, 1 });
            btnColorTable[VsdOffice2007.BtnState.ActivePressed] = new VsdOffice2007.BtnColors(
                SolidColor(0x7b6645), Color.Empty, SolidColor(0x567db1), SolidColor(0xfff8cb),
                SolidColor(0x4c535c), new Color[]
                        {
                            SolidColor(0xcc9666), SolidColor(0xe7a66d), SolidColor(0xfcb16d), SolidColor(0xffaa46), SolidColor(0xff8d05), SolidColor(0xffc450)
                        }, new float[] { 0, 0.05f, 0.12f, 0.45f, 0.55f, 1 });
        }

        /// <summary>
        /// Calls the base first because it sets Background, LineColor and ArrowColor to Color.Empty
        /// along with the fonts and layout flags. If it ran last, these three colors would be lost.
        /// </summary>
        protected override void AdjustMonthCalendarProps(VisualStyleDescriptor.MonthCalendarProps mcp)
        {
            base.AdjustMonthCalendarProps(mcp);
            mcp.Background = SolidColor(0xe3efff);
            mcp.LineColor = SolidColor(0x9ac6ff);
            mcp.ArrowColor = SolidColor(0x6f9dd9);
        }

        /// <summary>
        /// Only Background changes, so Foreground keeps the Color.Black initializer from
        /// CalculatorProps.
        /// </summary>
        protected override void AdjustCalculatorProps(VsdOffice2007.CalculatorProps cp)
        {
            cp.Background = SolidColor(0xe3efff);
        }

        internal override System.Drawing.Color RangeSliderBarBackColor
        {
            get { return VisualStyleDescriptor.SolidColor(0xffffff); }
        }

        internal override System.Drawing.Color RangeSliderBarBorderColor
        {
            get { return VisualStyleDescriptor.SolidColor(0x99b6db); }
        }

        internal override System.Drawing.Color RangeSliderBarDisabledBackColor
        {
            get { return VisualStyleDescriptor.SolidColor(0xefefef); }
        }

        internal override System.Drawing.Color RangeSliderBarDisabledBorderColor
        {
            get { return VisualStyleDescriptor.SolidColor(0x99b6db); }
        }

        internal override System.Drawing.Color RangeSliderBarSelectedAreaColor
        {
            get { return Color.Empty; }
        }

        internal override System.Drawing.Color RangeSliderThumbBackColor
        {
            get { return System.Drawing.SystemColors.Control; }
        }

        internal override System.Drawing.Color RangeSliderThumbBorderColor
        {
            get { return VisualStyleDescriptor.SolidColor(0x99b6db); }
        }

        internal override System.Drawing.Color RangeSliderThumbHotBackColor
        {
            get { return System.Drawing.SystemColors.ControlLightLight; }
        }

        internal override System.Drawing.Color RangeSliderThumbHotBorderColor
        {
            get { return VisualStyleDescriptor.SolidColor(0x99b6db); }
        }

        internal override System.Drawing.Color RangeSliderThumbPressedBackColor
        {
            get { return System.Drawing.SystemColors.ControlDarkDark; }
        }

        internal override System.Drawing.Color RangeSliderThumbPressedBorderColor
        {
            get { return VisualStyleDescriptor.SolidColor(0x7b6645); }
        }

        internal override System.Drawing.Color RangeSliderThumbDisabledBackColor
        {
            get { return System.Drawing.SystemColors.InactiveCaption; }
        }

        internal override System.Drawing.Color RangeSliderThumbDisabledBorderColor
        {
            get { return VisualStyleDescriptor.SolidColor(0x99b6db); }
        }

        /// <summary>
        /// Reads the shared Corners value, which the base constructor sets to 1, so the thumb
        /// radius follows any later change to Corners.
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
        /// Returns a new SolidBrush on each call, and the caller is responsible for disposing it.
        /// The two colors repeat RangeSliderBarDisabledBackColor and RangeSliderBarBackColor.
        /// </summary>
        internal override Brush GetRangeSliderBarBrush(Rectangle rect, bool enabled, int angle)
        {
            if (!enabled)
                return new SolidBrush(SolidColor(0xefefef));
            return new SolidBrush(SolidColor(0xffffff));
        }

        /// <summary>
        /// The checks run in the order pressed, hot, disabled. With pressed and hot both true, the
        /// pressed stops are used. With enabled false and hot true, the hot stops are used. The
        /// LinearGradientBrush constructor throws ArgumentException if rect has zero width or
        /// height.
        /// </summary>
        internal override Brush GetRangeSliderThumbBrush(Rectangle rect, bool hot, bool pressed, bool enabled, int angle)
        {
            var brush = new LinearGradientBrush(rect, Color.Empty, Color.Empty, angle);
            Color[] colors;
            float[] positions;
            if (pressed)
            {
                // Same colors and stops as the subdued ActivePressed entry. The arrays below
                // likewise copy subdued ActiveHover, bright Disabled and subdued Active, so any
                // palette change has to be made in both places.
                colors = new Color[]
                            {
                                SolidColor(0xc0b9a5), SolidColor(0xe0d4b2), SolidColor(0xeae0bf), SolidColor(0xefbd77), SolidColor(0x0effa838),
                                SolidColor(0xffd456)
                            };
                positions = new float[] { 0, 0.05f, 0.12f, 0.45f, 0.55f, 1 };
            }
            else if (hot)
            {
                colors = new Color[]
                             {
                                 SolidColor(0xfffce2), SolidColor(0xffe896), SolidColor(0xffd975), SolidColor(0xffe7a5)
                             };
                positions = new float[] { 0, 0.38f, 0.42f, 1 };
            }
            else if (!enabled)
            {
                colors = new Color[]
                             {
                                 SolidColor(0xc8dbee), SolidColor(0xc9ddf6), SolidColor(0xbcd0e9), SolidColor(0xd0e1f7)
                             };
                positions = new float[] { 0, 0.38f, 0.42f, 1 };
            }
            else
            {
                colors = new Color[]
                             {
                                 SolidColor(0xe4f0fe), SolidColor(0xcfdff3), SolidColor(0xcfdff3), SolidColor(0xe8f1fd)
                             };
                positions = new float[] { 0, 0.38f, 0.42f, 1 };
            }

            // ColorBlend needs Colors and Positions of equal length, with Positions running from 0
            // to 1. Each branch above meets this with four or six entries.
            ColorBlend cblend = new ColorBlend(colors.Length);
            cblend.Colors = colors;
            cblend.Positions = positions;
            brush.InterpolationColors = cblend;
            return brush;
        }
    }

}
