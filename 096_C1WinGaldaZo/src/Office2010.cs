/*
 * Two visual style descriptors derived from VsdOffice2007 supply colors for textboxes, drop-down
 * buttons, the month calendar, the calculator and the range slider. VsdOffice2010Black passes a
 * null descriptor to its base and hard-codes every color as a hex literal through
 * VisualStyleDescriptor.SolidColor. VsdTheme instead copies colors and brush helpers from the
 * ThemeDescriptor given to its constructor, which the class reads back as _themeDescriptor. The
 * Fill overrides write into state-keyed dictionaries they receive, and the Adjust overrides mutate
 * the props object they receive. The range slider brush methods return a new brush on each call:
 * VsdOffice2010Black builds gradients itself, while VsdTheme asks the descriptor's brush helpers.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using C1.Win.C1Themes.Shared;

namespace C1.Win.GaldaZo
{
    /// <summary>
    /// Fixed-palette descriptor: no member reads the theme descriptor, so its colors do not change
    /// with any theme file.
    /// </summary>
    internal class VsdOffice2010Black : VsdOffice2007
    {
        /// <summary>
        /// Null is passed as the theme descriptor, so every color below must come from literals or
        /// inherited members.
        /// </summary>
        public VsdOffice2010Black()
            : base(null)
        {
        }

        public override VisualStyle VisualStyle { get { return VisualStyle.Office2010Black; } }

        #region Color table properties overridings

        #region Textbox colors

        /// <summary>
        /// Assignment through the indexer adds each state or replaces an existing entry. Arguments
        /// are ordered text, background, border, the same order VsdTheme fills from ForeColor,
        /// BackColor and BorderColor.
        /// </summary>
        protected override void FillTxtColorTable(Dictionary<TxtState, TxtColors> txtColorTable)
        {
            txtColorTable[TxtState.Inactive] = new TxtColors(
                    Color.Black,
                    VisualStyleDescriptor.SolidColor(0xE8E8E8),
                    VisualStyleDescriptor.SolidColor(0x898989)
                );
            txtColorTable[TxtState.Active] = new TxtColors(
                    Color.Black,
                    VisualStyleDescriptor.SolidColor(0xFFFFFF),     // white
                    VisualStyleDescriptor.SolidColor(0x898989)
                );
            // Read-only keeps black text but uses a light gray background and a bluish border, so
            // it differs from Inactive only in fill and frame.
            txtColorTable[TxtState.Readonly] = new TxtColors(
                    Color.Black,
                    VisualStyleDescriptor.SolidColor(0xEFEFEF),
                    VisualStyleDescriptor.SolidColor(0xB3C7E1)
                );
            // Disabled is the only textbox state whose text is not black; it uses the gray
            // 0xB7B7B7 against an 0xEFEFEF background.
            txtColorTable[TxtState.Disabled] = new TxtColors(
                    VisualStyleDescriptor.SolidColor(0xB7B7B7),
                    VisualStyleDescriptor.SolidColor(0xEFEFEF),
                    VisualStyleDescriptor.SolidColor(0xCCCCCC)
                );
        }

        #endregion

        #region Drawing Button

        /// <summary>
        /// Color.Empty marks slots this state leaves unpainted. The trailing comments identify the
        /// fourth slot as the encompassing border and the fifth as the bottom border.
        /// </summary>
        protected override void FillBtnColorTableSubdued(Dictionary<BtnState, BtnColors> btnColorTable)
        {
            btnColorTable[BtnState.Disabled] = new BtnColors(
                     Color.Empty,
                     Color.Empty,
                    VisualStyleDescriptor.SolidColor(0xB7B7B7),
                    VisualStyleDescriptor.SolidColor(0xEDEDED),
                    VisualStyleDescriptor.SolidColor(0x8D8D8D),   // bottom border
                    Color.Empty
                );

            // The last slot here is a single color (0xE8E8E8) rather than a gradient, giving a
            // flat fill for the idle button.
            btnColorTable[BtnState.Inactive] = new BtnColors(
                     VisualStyleDescriptor.SolidColor(0x898989),
                     Color.Empty,
                     VisualStyleDescriptor.SolidColor(0x7C7C7C),
                     Color.Empty, // encompassing border
                     VisualStyleDescriptor.SolidColor(0x4C535C),   // bottom border
                     VisualStyleDescriptor.SolidColor(0xE8E8E8)
                );

            btnColorTable[BtnState.InactiveChecked] = new BtnColors(
                     TodoColor,
                     TodoColor,     // inner
                     TodoColor,
                     TodoColor, // encompassing border
                     VisualStyleDescriptor.SolidColor(0x4C535C),   // bottom border
                     TodoColor
                );

          // The gradient positions pair one-to-one with the four colors and run from 0 to 1. The
          // two middle stops at 0.38 and 0.42 hold the same color 0xDAE0E7, so the fill has a flat
          // band across that 4% of the button.
          btnColorTable[BtnState.Active] = new BtnColors(
                     VisualStyleDescriptor.SolidColor(0xB7B7B7),
                     Color.Empty,
                     VisualStyleDescriptor.SolidColor(0x7C7C7C),
                     VisualStyleDescriptor.SolidColor(0xFFF8CB),
                     VisualStyleDescriptor.SolidColor(0x4C535C),   // bottom border
                     new Color[] {
                        VisualStyleDescriptor.SolidColor(0xECF0F5),
                        VisualStyleDescriptor.SolidColor(0xDAE0E7),
                        VisualStyleDescriptor.SolidColor(0xDAE0E7),
                        VisualStyleDescriptor.SolidColor(0xEFF2F6)
                     }, new float[] { 0, .38f, 0.42f, 1 }
                );
            // Color.FromArgb(96, Color.White) is white at alpha 96 of 255, about 38% opacity, so
            // whatever is drawn beneath shows through that slot.
            btnColorTable[BtnState.ActiveHover] = new BtnColors(
                VisualStyleDescriptor.SolidColor(0xDBCE99),
                Color.FromArgb(96, Color.White),
                VisualStyleDescriptor.SolidColor(0x7C7C7C),
                VisualStyleDescriptor.SolidColor(0xFEF8CB),
                VisualStyleDescriptor.SolidColor(0x4C535C),   // bottom border
                new Color[] { // inner border
                        VisualStyleDescriptor.SolidColor(0XFFFCE2),
                        VisualStyleDescriptor.SolidColor(0XFFE896),
                        VisualStyleDescriptor.SolidColor(0XFFD975),
                        VisualStyleDescriptor.SolidColor(0XFFE7A5)
                     },
               new float[] { 0, .38f, 0.42f, 1 }
            );
            // The pressed gradient uses six colors against six positions (0, .05, .12, .45, .55,
            // 1). The extra stops near the start give a thin darker edge before the main body.
            btnColorTable[BtnState.ActivePressed] = new BtnColors(
                VisualStyleDescriptor.SolidColor(0xB1A572),
                Color.FromArgb(96, Color.White),
                VisualStyleDescriptor.SolidColor(0x7C7C7C),
                VisualStyleDescriptor.SolidColor(0xFFF8CB),
                VisualStyleDescriptor.SolidColor(0x4C535C),   // bottom border
                new Color[] { // inner border
                        VisualStyleDescriptor.SolidColor(0xC0B9A5),
                        VisualStyleDescriptor.SolidColor(0xE0D4B2),
                        VisualStyleDescriptor.SolidColor(0xEAE0BF),
                        VisualStyleDescriptor.SolidColor(0xEFBD77),
                        VisualStyleDescriptor.SolidColor(0x0EEFA838),
                        VisualStyleDescriptor.SolidColor(0xFFD456)
                        },
                new float[] { 0, .05f, .12f, .45f, .55f, 1 }
            );
        }

        /// <summary>
        /// The bright table uses 0x567DB1 in the third slot of most states and a gradient for idle
        /// states too, whereas the subdued table uses flat or empty fills when idle.
        /// </summary>
        protected override void FillBtnColorTableBright(Dictionary<BtnState, BtnColors> btnColorTable)
        {
            // Unlike the subdued table, the disabled bright button still carries a full four-stop
            // gray gradient and the translucent white slot.
            btnColorTable[BtnState.Disabled] = new BtnColors(
                VisualStyleDescriptor.SolidColor(0x969FA3),
                Color.FromArgb(96, Color.White),  // rgb(96 alpha)
                VisualStyleDescriptor.SolidColor(0x567DB1),
                VisualStyleDescriptor.SolidColor(0xEDEDED),
                VisualStyleDescriptor.SolidColor(0x8D8D8D),   // bottom border
                new Color[] {  // inner border
                    VisualStyleDescriptor.SolidColor(0xD6DEDF),
                    VisualStyleDescriptor.SolidColor(0xDBE2E4),
                    VisualStyleDescriptor.SolidColor(0xCED5D7),
                    VisualStyleDescriptor.SolidColor(0xE0E5E7) }, 
                new float[] { 0, .38f,.42f, 1 }
            );

            btnColorTable[BtnState.Inactive] = new BtnColors(
                     VisualStyleDescriptor.SolidColor(0x969FA3),
                     Color.Empty,
                     VisualStyleDescriptor.SolidColor(0x567DB1),
                     Color.Empty,
                     VisualStyleDescriptor.SolidColor(0x464646),   // bottom border
                    new Color[] {  // inner border
                        VisualStyleDescriptor.SolidColor(0xD6DEDF),
                        VisualStyleDescriptor.SolidColor(0xDBE2E4),
                        VisualStyleDescriptor.SolidColor(0xD2D9DB),
                        VisualStyleDescriptor.SolidColor(0xE0E5E7) }, 
                new float[] { 0, .38f, .42f, 1 }
            );

            btnColorTable[BtnState.InactiveChecked] = new BtnColors(
                     TodoColor,   
                     TodoColor,
                     TodoColor,    
                     TodoColor,
                     TodoColor,   // bottom border
                    TodoColor
            );
            // The active bright button reuses the inactive gradient almost unchanged and only adds
            // the translucent white slot. Active and idle therefore look nearly alike here.
            btnColorTable[BtnState.Active] = new BtnColors(
                     VisualStyleDescriptor.SolidColor(0x969FA3),
                     Color.FromArgb(96, Color.White),
                     VisualStyleDescriptor.SolidColor(0x567DB1),
                     Color.Empty,
                     VisualStyleDescriptor.SolidColor(0x464646),   // bottom border
                    new Color[] {  // inner border
                        VisualStyleDescriptor.SolidColor(0xD6DEDF),
                        VisualStyleDescriptor.SolidColor(0xDBE2E4),
                        VisualStyleDescriptor.SolidColor(0xCED5D7),
                        VisualStyleDescriptor.SolidColor(0xE0E5E7) }, 
                new float[] { 0, .38f, .42f, 1 }
            );
            // Hover swaps the gray gradient for a yellow one on the same 0, .38, .42, 1 stops, so
            // only the colors change between states, not the band layout.
            btnColorTable[BtnState.ActiveHover] = new BtnColors(
                VisualStyleDescriptor.SolidColor(0x969FB3),
                Color.FromArgb(96, Color.White),
                VisualStyleDescriptor.SolidColor(0x567DB1),
                Color.Empty,
                VisualStyleDescriptor.SolidColor(0x464646),   // bottom border
                    new Color[] {  // inner border
                        VisualStyleDescriptor.SolidColor(0XFEF7D5),
                        VisualStyleDescriptor.SolidColor(0XFAE5A8),
                        VisualStyleDescriptor.SolidColor(0XFED048),
                        VisualStyleDescriptor.SolidColor(0XFEE59F)
                     }, 
                new float[] { 0, .38f, .42f, 1 }
            );
            // The pressed bright gradient uses the same six-stop layout as the subdued pressed
            // state, filled with orange tones. GetRangeSliderThumbBrush reuses these exact colors
            // for a pressed thumb.
            btnColorTable[BtnState.ActivePressed] = new BtnColors(
                VisualStyleDescriptor.SolidColor(0x7B6644),
                Color.Empty,
                VisualStyleDescriptor.SolidColor(0x567DB1),
                VisualStyleDescriptor.SolidColor(0xFEF8CB),
                VisualStyleDescriptor.SolidColor(0x575757),   // bottom border
                        new Color[] {   //inner border
                            VisualStyleDescriptor.SolidColor(0xCC9766),
                            VisualStyleDescriptor.SolidColor(0xE7A66E),
                            VisualStyleDescriptor.SolidColor(0xFDB16D),
                            VisualStyleDescriptor.SolidColor(0xFEAA46),
                            VisualStyleDescriptor.SolidColor(0xFD8D05),
                            VisualStyleDescriptor.SolidColor(0xFFC460)
                        }, 
                new float[] { 0, .05f, .12f, .45f, .55f, 1 }
            );
        }
        #endregion

        #region Calendar colors

        /// <summary>
        /// The props object is mutated in place; the method returns nothing, so the caller must
        /// already hold the instance it passes in.
        /// </summary>
        protected override void AdjustMonthCalendarProps(VisualStyleDescriptor.MonthCalendarProps mcp)
        {
            mcp.Background = VisualStyleDescriptor.SolidColor(0xF1F1F2);
            // Line and arrow colors share 0x9299A4, so the calendar grid and navigation arrows
            // match.
            mcp.LineColor = VisualStyleDescriptor.SolidColor(0x9299A4);
            mcp.ArrowColor = VisualStyleDescriptor.SolidColor(0x9299A4);
        }

        #endregion

        #region Calculator color

        protected override void AdjustCalculatorProps(CalculatorProps cp)
        {
            // The calculator uses the same background, 0xF1F1F2, as the month calendar above.
            cp.Background = VisualStyleDescriptor.SolidColor(0xF1F1F2);
        }

        #endregion

        #region Drawing Track Bar

        /// <summary>
        /// The bar colors match the solid fills GetRangeSliderBarBrush returns: white when enabled,
        /// 0xEFEFEF when disabled.
        /// </summary>
        internal override Color RangeSliderBarBackColor { get { return VisualStyleDescriptor.SolidColor(0xFFFFFF); } }

        internal override Color RangeSliderBarBorderColor { get { return VisualStyleDescriptor.SolidColor(0x969FA3); } }

        internal override Color RangeSliderBarDisabledBackColor { get { return VisualStyleDescriptor.SolidColor(0xEFEFEF); } }

        internal override Color RangeSliderBarDisabledBorderColor { get { return VisualStyleDescriptor.SolidColor(0x969FA3); } }

        /// <summary>
        /// Color.Empty here means this style specifies no separate color for the selected range.
        /// </summary>
        internal override Color RangeSliderBarSelectedAreaColor { get { return Color.Empty; } }

        /// <summary>
        /// Thumb back colors come from SystemColors, so they follow the current Windows palette.
        /// The border colors stay fixed hex values.
        /// </summary>
        internal override Color RangeSliderThumbBackColor { get { return SystemColors.Control; } }

        internal override Color RangeSliderThumbBorderColor { get { return VisualStyleDescriptor.SolidColor(0x969FA3); } }

        internal override Color RangeSliderThumbHotBackColor { get { return SystemColors.ControlLightLight; } }

        internal override Color RangeSliderThumbHotBorderColor { get { return VisualStyleDescriptor.SolidColor(0x969FB3); } }

        internal override Color RangeSliderThumbPressedBackColor { get { return SystemColors.ControlDarkDark; } }

        /// <summary>
        /// The pressed thumb border 0x7B6644 is the same as the first slot of the bright pressed
        /// button, tying the slider to the button palette.
        /// </summary>
        internal override Color RangeSliderThumbPressedBorderColor { get { return VisualStyleDescriptor.SolidColor(0x7B6644); } }

        internal override Color RangeSliderThumbDisabledBackColor { get { return SystemColors.InactiveCaption; } }

        internal override Color RangeSliderThumbDisabledBorderColor { get { return VisualStyleDescriptor.SolidColor(0x969FA3); } }

        /// <summary>
        /// The thumb radius follows the inherited Corners value rather than a literal.
        /// </summary>
        internal override int RangeSliderThumbCornerRadius { get { return Corners; } }

        internal override System.Windows.Forms.Padding RangeSliderThumbPadding { get { return new Padding(0); } }

        /// <summary>
        /// A new SolidBrush is created on every call, and the caller owns and must dispose it. rect
        /// and angle are ignored, because a solid fill has no direction.
        /// </summary>
        internal override Brush GetRangeSliderBarBrush(Rectangle rect, bool enabled, int angle)
        {
            if (!enabled)
            {
                return new SolidBrush(VisualStyleDescriptor.SolidColor(0xEFEFEF));
            }
            else
                return new SolidBrush(VisualStyleDescriptor.SolidColor(0xFFFFFF));
        }

        /// <summary>
        /// State precedence is pressed, then hot, then disabled, then default. For example, a thumb
        /// that is both pressed and hot gets the six-stop orange gradient. Disabled and default
        /// build identical gray gradients. The brush is new on each call and owned by the caller.
        /// </summary>
        internal override Brush GetRangeSliderThumbBrush(Rectangle rect, bool hot, bool pressed, bool enabled, int angle)
        {

            // The two end colors are placeholders that InterpolationColors overrides below. GDI+
            // throws if rect has zero width or height, so callers must pass a non-empty rectangle.
            LinearGradientBrush result = new LinearGradientBrush(rect, Color.Empty, Color.Empty, angle);
            Color[] cs;
            float[] ps;
            if (pressed)
            {
                // These six colors and stops repeat the bright pressed button gradient, so a
                // pressed thumb matches a pressed button.
                cs = new Color[] { VisualStyleDescriptor.SolidColor(0xCC9766),VisualStyleDescriptor.SolidColor(0xE7A66E),VisualStyleDescriptor.SolidColor(0xFDB16D),VisualStyleDescriptor.SolidColor(0xFEAA46),
                                         VisualStyleDescriptor.SolidColor(0xFD8D05),VisualStyleDescriptor.SolidColor(0xFFC460) };
                ps = new float[] { 0, .05f, .12f, .45f, .55f, 1 };
            }
            else if (hot)
            {
                // These hover colors repeat the bright ActiveHover button gradient.
                cs = new Color[] { VisualStyleDescriptor.SolidColor(0xFEF7D5),VisualStyleDescriptor.SolidColor(0xFAE5A8),VisualStyleDescriptor.SolidColor(0xFED048),VisualStyleDescriptor.SolidColor(0xFEE59F) };
                ps = new float[] { 0, .38f, .42f, 1 };
            }
            else if (!enabled)
            {
                cs = new Color[] { VisualStyleDescriptor.SolidColor(0xD6DEDF), VisualStyleDescriptor.SolidColor(0xDBE2E4),VisualStyleDescriptor.SolidColor(0xCED5D7),VisualStyleDescriptor.SolidColor(0xE0E5E7) };
                ps = new float[] { 0, .38f, .42f, 1 };
            }
            else
            {
                cs = new Color[] { VisualStyleDescriptor.SolidColor(0xD6DEDF), VisualStyleDescriptor.SolidColor(0xDBE2E4),VisualStyleDescriptor.SolidColor(0xCED5D7),VisualStyleDescriptor.SolidColor(0xE0E5E7) };
                ps = new float[] { 0, .38f, .42f, 1 };
            }
            // ColorBlend requires Colors and Positions of equal length, with the first position 0
            // and the last 1. Setting InterpolationColors throws otherwise, so each branch above
            // pairs its arrays by count.
            ColorBlend cb = new ColorBlend(cs.Length);
            cb.Colors = cs;
            cb.Positions = ps;

            result.InterpolationColors = cb;
            return result;
        }
        #endregion

        #endregion

    }

    /// <summary>
    /// This descriptor takes every color from a ThemeDescriptor instead of literals. Most members
    /// read _themeDescriptor without a check, so only FillTxtColorTable tolerates a missing
    /// descriptor.
    /// </summary>
    internal class VsdTheme : VsdOffice2007
    {
        /// <summary>
        /// The descriptor is handed to the base constructor, and the members below read it back as
        /// _themeDescriptor.
        /// </summary>
        internal VsdTheme(ThemeDescriptor themeDescriptor)
            : base(themeDescriptor)
        {
        }

        /// <summary>
        /// Reports Office2010Blue even though the actual colors come from whatever descriptor was
        /// supplied.
        /// </summary>
        public override VisualStyle VisualStyle { get { return VisualStyle.Office2010Blue; } }

        /// <summary>
        /// Copies the theme's corner radius into the inherited Corners value.
        /// </summary>
        protected override void SetThemeProperties()
        {
            this.Corners = this._themeDescriptor.Corners;
        }

        #region Color table properties overridings

        #region Textbox colors

        /// <summary>
        /// Textbox states map to descriptor states as follows: Inactive to Default, Active to Hot,
        /// and Readonly and Disabled to their namesakes. Each TxtColors takes fore, back and border
        /// in that order.
        /// </summary>
        protected override void FillTxtColorTable(Dictionary<TxtState, TxtColors> txtColorTable)
        {
            // if the descriptor is not found - _themeDescriptor==null
            if (this._themeDescriptor == null)
            {
                // Returning early leaves the table exactly as received, so any entries placed
                // there before the call remain in use.
                return;
            }
            txtColorTable[TxtState.Inactive] = new TxtColors(
                    this._themeDescriptor.MainStates.Default.ForeColor,
                    this._themeDescriptor.MainStates.Default.BackColor,
                    this._themeDescriptor.MainStates.Default.BorderColor
                );
            txtColorTable[TxtState.Active] = new TxtColors(
                    this._themeDescriptor.MainStates.Hot.ForeColor,
                    this._themeDescriptor.MainStates.Hot.BackColor,
                    this._themeDescriptor.MainStates.Hot.BorderColor
                );
            txtColorTable[TxtState.Readonly] = new TxtColors(
                    this._themeDescriptor.MainStates.Readonly.ForeColor,
                    this._themeDescriptor.MainStates.Readonly.BackColor,
                    this._themeDescriptor.MainStates.Readonly.BorderColor
                );
            txtColorTable[TxtState.Disabled] = new TxtColors(
                    this._themeDescriptor.MainStates.Disabled.ForeColor,
                    this._themeDescriptor.MainStates.Disabled.BackColor,
                    this._themeDescriptor.MainStates.Disabled.BorderColor
                );
        }
        #endregion

        #region Drawing Button

        /// <summary>
        /// Each of five states gets a fresh BtnColors with five properties copied from the
        /// descriptor, and any other BtnColors properties keep their defaults. Both Inactive and
        /// Active read the Default state, so they look the same. ActiveHover reads Hot, and
        /// ActivePressed reads HotPressed. InactiveChecked is never written, so whatever entry the
        /// table already holds for it stays.
        /// </summary>
        private void FillBtnColorTableState(Dictionary<BtnState, BtnColors> btnColorTable, ThemeDescriptor.ButtonStates buttonStates)
        {
            // The new object is stored first and then configured through the indexer lookup, so
            // each following line edits the instance just placed under that key.
            btnColorTable[BtnState.Disabled] = new BtnColors();
            btnColorTable[BtnState.Disabled].Arrow = buttonStates.Disabled.ArrowColor;
            btnColorTable[BtnState.Disabled].ArrowShadow = buttonStates.Disabled.ArrowShadowColor;
            btnColorTable[BtnState.Disabled].OuterBorder = buttonStates.Disabled.BorderColor;
            // Backgrounds are passed as brush helpers rather than colors, so a theme can supply
            // gradients or other brush types.
            btnColorTable[BtnState.Disabled].BackgroundBrushHelper = buttonStates.Disabled.BackgroundBrushHelper;
            btnColorTable[BtnState.Disabled].Text = buttonStates.Disabled.ForeColor;

            btnColorTable[BtnState.Inactive] = new BtnColors();
            btnColorTable[BtnState.Inactive].Arrow = buttonStates.Default.ArrowColor;
            btnColorTable[BtnState.Inactive].ArrowShadow = buttonStates.Default.ArrowShadowColor;
            btnColorTable[BtnState.Inactive].OuterBorder = buttonStates.Default.BorderColor;
            btnColorTable[BtnState.Inactive].BackgroundBrushHelper = buttonStates.Default.BackgroundBrushHelper;
            btnColorTable[BtnState.Inactive].Text = buttonStates.Default.ForeColor;

            // Active repeats the Inactive assignments from buttonStates.Default; changing one
            // without the other would make focus visible on buttons.
            btnColorTable[BtnState.Active] = new BtnColors();
            btnColorTable[BtnState.Active].Arrow = buttonStates.Default.ArrowColor;
            btnColorTable[BtnState.Active].ArrowShadow = buttonStates.Default.ArrowShadowColor;
            btnColorTable[BtnState.Active].OuterBorder = buttonStates.Default.BorderColor;
            btnColorTable[BtnState.Active].BackgroundBrushHelper = buttonStates.Default.BackgroundBrushHelper;
            btnColorTable[BtnState.Active].Text = buttonStates.Default.ForeColor;

            btnColorTable[BtnState.ActiveHover] = new BtnColors();
            btnColorTable[BtnState.ActiveHover].Arrow = buttonStates.Hot.ArrowColor;
            btnColorTable[BtnState.ActiveHover].ArrowShadow = buttonStates.Hot.ArrowShadowColor;
            btnColorTable[BtnState.ActiveHover].OuterBorder = buttonStates.Hot.BorderColor;
            btnColorTable[BtnState.ActiveHover].BackgroundBrushHelper = buttonStates.Hot.BackgroundBrushHelper;
            btnColorTable[BtnState.ActiveHover].Text = buttonStates.Hot.ForeColor;

            btnColorTable[BtnState.ActivePressed] = new BtnColors();
            btnColorTable[BtnState.ActivePressed].Arrow = buttonStates.HotPressed.ArrowColor;
            btnColorTable[BtnState.ActivePressed].ArrowShadow = buttonStates.HotPressed.ArrowShadowColor;
            btnColorTable[BtnState.ActivePressed].OuterBorder = buttonStates.HotPressed.BorderColor;
            btnColorTable[BtnState.ActivePressed].BackgroundBrushHelper = buttonStates.HotPressed.BackgroundBrushHelper;
            btnColorTable[BtnState.ActivePressed].Text = buttonStates.HotPressed.ForeColor;
        }

        /// <summary>
        /// The subdued variant reads the descriptor's SubStates, while FillBtnColorTableBright
        /// reads MainStates. Both go through the same state mapping.
        /// </summary>
        protected override void FillBtnColorTableSubdued(Dictionary<BtnState, BtnColors> btnColorTable)
        {
            FillBtnColorTableState(btnColorTable, this._themeDescriptor.SubStates);
        }

        protected override void FillBtnColorTableBright(Dictionary<BtnState, BtnColors> btnColorTable)
        {
            FillBtnColorTableState(btnColorTable, this._themeDescriptor.MainStates);
        }

        #endregion

        #region Calculator color

        /// <summary>
        /// An empty override: the calculator props are left as received.
        /// </summary>
        protected override void AdjustCalculatorProps(CalculatorProps cp)
        {
            // no changes are expected
        }

        #endregion

        #region Drawing Track Bar

        /// <summary>
        /// Every slider color is Color.Empty in this style, because painting relies on the brushes
        /// from the two Get methods below.
        /// </summary>
        internal override Color RangeSliderBarBackColor { get { return Color.Empty; } }

        internal override Color RangeSliderBarBorderColor { get { return Color.Empty; } }
            
        internal override Color RangeSliderBarDisabledBackColor { get { return Color.Empty; } }

        internal override Color RangeSliderBarDisabledBorderColor { get { return Color.Empty; } }

        internal override Color RangeSliderBarSelectedAreaColor { get { return Color.Empty; } }

        internal override Color RangeSliderThumbBackColor { get { return Color.Empty; } }

        internal override Color RangeSliderThumbBorderColor { get { return Color.Empty; } }

        internal override Color RangeSliderThumbHotBackColor { get { return Color.Empty; } }

        internal override Color RangeSliderThumbHotBorderColor { get { return Color.Empty; } }

        internal override Color RangeSliderThumbPressedBackColor { get { return Color.Empty; } }

        internal override Color RangeSliderThumbPressedBorderColor { get { return Color.Empty; } }
            
        internal override Color RangeSliderThumbDisabledBackColor { get { return Color.Empty; } }

        internal override Color RangeSliderThumbDisabledBorderColor { get { return Color.Empty; } }

        /// <summary>
        /// A zero radius gives square thumbs, unlike VsdOffice2010Black, which uses Corners.
        /// </summary>
        internal override int RangeSliderThumbCornerRadius { get { return 0; } }

        internal override System.Windows.Forms.Padding RangeSliderThumbPadding { get { return new Padding(0); } }

        /// <summary>
        /// Chooses the BarDefault or BarDisabled helper from the descriptor's slider states. A
        /// missing helper yields a null brush, which callers must handle. Any brush returned is
        /// created by the helper, so the caller owns it.
        /// </summary>
        internal override Brush GetRangeSliderBarBrush(Rectangle rect, bool enabled, int angle)
        {
                ThemeBrushHelper backgroundBrushHelper = enabled?this._themeDescriptor.RSStates.BarDefault.BackgroundBrushHelper:this._themeDescriptor.RSStates.BarDisabled.BackgroundBrushHelper;

                if (backgroundBrushHelper == null) return null;
                Brush result = backgroundBrushHelper.GetBrush(rect);
                // The full type name test matches LinearGradientBrush exactly, so other brush
                // types pass through unchanged. With angle 0, ResetTransform clears any transform
                // the helper applied and leaves the gradient in its untransformed orientation. Any
                // other angle keeps the helper's transform.
                if ((result != null) && (result.GetType().ToString() == "System.Drawing.Drawing2D.LinearGradientBrush") && (angle == 0))
                    ((LinearGradientBrush)result).ResetTransform();
                return result;
                
        }

        /// <summary>
        /// Precedence matches VsdOffice2010Black: pressed, then hot, then disabled, then default.
        /// For example, a disabled thumb under the mouse still uses ThumbHot, because hot is tested
        /// before enabled.
        /// </summary>
        internal override Brush GetRangeSliderThumbBrush(Rectangle rect, bool hot, bool pressed, bool enabled, int angle)
        {

            ThemeBrushHelper thumbBackgroundBrushHelper;

            if (pressed) thumbBackgroundBrushHelper = this._themeDescriptor.RSStates.ThumbPressed.BackgroundBrushHelper;
            else if (hot) thumbBackgroundBrushHelper = this._themeDescriptor.RSStates.ThumbHot.BackgroundBrushHelper;
            else if (!enabled) thumbBackgroundBrushHelper = this._themeDescriptor.RSStates.ThumbDisabled.BackgroundBrushHelper;
            else thumbBackgroundBrushHelper = this._themeDescriptor.RSStates.ThumbDefault.BackgroundBrushHelper;

            // A theme without a helper for the chosen state yields null rather than a fallback
            // brush.
            if (thumbBackgroundBrushHelper == null) return null;
            Brush result = thumbBackgroundBrushHelper.GetBrush(rect);
            // The same angle-0 transform reset as in GetRangeSliderBarBrush, so bar and thumb
            // gradients stay aligned.
            if ((result != null) && (result.GetType().ToString() == "System.Drawing.Drawing2D.LinearGradientBrush") && (angle == 0))
                ((LinearGradientBrush)result).ResetTransform();
            return result;

        }


        #endregion

        #endregion

    }


}
