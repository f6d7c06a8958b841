/*
 * Supplies the Office 2007 and Office 2010 painters for the navigation bar. Each override gets the
 * owner control, a Graphics and a target rectangle. It reads colors from the owner's style, its
 * theme, or the VsdOffice2007 descriptor returned by GetStyleDescriptorAndCheck, then fills or
 * outlines that rectangle. NavBarRendererOffice2010 derives from NavBarRendererOffice2007 and
 * mostly swaps its gradients for flat fills. NavBarRendererThemed derives from
 * NavBarRendererOffice2003 and takes its colors from Owner.Theme. Button painting relies on
 * GetBtnState, which turns the owner's highlighted, selected and pressed indices into a TOOLBAR
 * state used to pick colors. The collapse button fills its hot or pressed background first, then
 * calls the virtual DrawCollapseImage, which both 2010-look classes override.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using C1.Util.Win;
using C1.Win.CalviNix;

namespace C1.Win.CalviNix
{
    // ================================================================
    // NavBarRendererOffice2010 (derived from Office2007)
    // ================================================================
    internal class NavBarRendererOffice2010 : NavBarRendererOffice2007
    {
        /// <summary>
        /// Identifies this renderer as the Office2010 look; any member not overridden here still
        /// paints the Office2007 way through the base class.
        /// </summary>
        public override LookAndFeelEnum LookAndFeel { get { return LookAndFeelEnum.Office2010; } }

        /// <summary>
        /// Left empty so the outline drawn by NavBarRendererOffice2007.DrawBorder is not drawn;
        /// GetBorderColor below also returns Color.Empty for the same look.
        /// </summary>
        public override void DrawBorder(C1NavBar Owner, Graphics g, Rectangle rect)
        {
            // no border around the whole control
        }

        /// <summary>
        /// Picks the arrow image that matches the owner's CollapseButtonState; any other state
        /// keeps ImageStore.CollapseLeft and the unchanged rectangle.
        /// </summary>
        protected override void DrawCollapseImage(C1NavBar Owner, Graphics g, Rectangle rect)
        {
            Image img = ImageStore.CollapseLeft;
            // Rectangle is a struct, so r is a copy; PrepareImageNoScale can adjust the
            // destination through ref without changing rect.
            Rectangle r = rect;
            switch (Owner.CollapseButtonState)
            {
                case CollapseButtonState.Down:
                    img = PrepareImageNoScale(ImageStore.CollapseBottom2010, Color.Empty, ref r); break;
                case CollapseButtonState.Left:
                    img = PrepareImageNoScale(ImageStore.CollapseLeft2010, Color.Empty, ref r); break;
                case CollapseButtonState.Right:
                    img = PrepareImageNoScale(ImageStore.CollapseRight2010, Color.Empty, ref r); break;
                case CollapseButtonState.Up:
                    img = PrepareImageNoScale(ImageStore.CollapseTop2010, Color.Empty, ref r); break;
                default: break;
            }
            DrawImage(Owner, g, img, r);
        }

        /// <summary>
        /// Flat fill in the normal button background color; the dragger, buttons and strip panel of
        /// this class paint it as their base layer.
        /// </summary>
        private void DrawThemeBackground(C1NavBar Owner, Graphics g, Rectangle rect)
        {
            using (Brush brush = new SolidBrush(Owner.Style.Button.Normal.Background))
                g.FillRectangle(brush, rect);
        }

        public override void DrawDraggerImage(C1NavBar Owner, Graphics g, Rectangle rect)
        {
            // Draws a single one-pixel line along the top edge; it ends at Right - 1 because Right
            // is exclusive, keeping the line inside the rectangle.
            VsdOffice2007 desc = GetStyleDescriptorAndCheck(Owner) as VsdOffice2007;
            g.DrawLine(desc.CreatePen(desc.NavBarColor.DraggerFirstLine),
                rect.Location, new Point(rect.Right - 1, rect.Top));
        }

        public override void DrawDraggerBackground(C1NavBar Owner, Graphics g, Rectangle rect)
        {
            VsdOffice2007 desc = GetStyleDescriptorAndCheck(Owner) as VsdOffice2007;
            // The flat fill comes first, so the gradient band below is painted over it.
            DrawThemeBackground(Owner, g, rect);

            // rect is a value copy, so moving it down one pixel and limiting it to 3 pixels gives
            // a thin band; for example (0,100,200,8) becomes (0,101,200,3).
            rect.Y += 1;
            rect.Height = 3;
            LinearGradientBrush br = new LinearGradientBrush(
                rect, desc.NavBarColor.DraggerGradientBegin, desc.NavBarColor.DraggerGradientEnd,
                LinearGradientMode.Vertical);
            g.FillRectangle(br, rect);
        }

        public override void DrawHeaderBackground(C1NavBar Owner, Graphics g, Rectangle rect)
        {
            // A negative header height means no header is shown, so nothing is painted; a height
            // of zero still reaches the fill.
            if (Owner.Style.Panel.Header.Height < 0) return;

            using (Brush brush = new SolidBrush(Owner.Style.Panel.Header.Background))
                g.FillRectangle(brush, rect);
        }

        /// <summary>
        /// Normal and PanelHeader buttons return the owner's BackColor so they blend into the
        /// control, and SectionHeader gets no color. Every other state is mapped to a TOOLBAR state
        /// and takes the descriptor's background for it.
        /// </summary>
        public override Color GetButtonBackgroundColor(C1NavBar Owner, NavBarBaseStyle.ButtonState state)
        {
            if (state == NavBarBaseStyle.ButtonState.Normal || state == NavBarBaseStyle.ButtonState.PanelHeader)
                return Owner.BackColor;
            if (state == NavBarBaseStyle.ButtonState.SectionHeader)
                return Color.Empty;

            TOOLBAR tstate = NavBarBaseStyle.GetToolBarState(state);
            VsdOffice2007 desc = GetStyleDescriptorAndCheck(Owner) as VsdOffice2007;
            return desc.GetBtnColors(tstate).Background;
        }

        public override Color GetBorderColor(C1NavBar Owner) { return Color.Empty; }

        public override Color GetButtonInnerBorderColor(C1NavBar Owner, NavBarBaseStyle.ButtonState state)
        {
            TOOLBAR tstate = NavBarBaseStyle.GetToolBarState(state);
            // Normal buttons, and any state that maps to TS_DISABLED, get no border (Color.Empty).
            if (state == NavBarBaseStyle.ButtonState.Normal || tstate == TOOLBAR.TS_DISABLED) return Color.Empty;
            VsdOffice2007 desc = GetStyleDescriptorAndCheck(Owner) as VsdOffice2007;
            return desc.GetBtnColors(tstate).InnerBorder;
        }

        public override Color GetButtonOuterBorderColor(C1NavBar Owner, NavBarBaseStyle.ButtonState state)
        {
            TOOLBAR tstate = NavBarBaseStyle.GetToolBarState(state);
            // Same rule as the inner border: Normal and disabled states return Color.Empty.
            if (state == NavBarBaseStyle.ButtonState.Normal || tstate == TOOLBAR.TS_DISABLED) return Color.Empty;
            VsdOffice2007 desc = GetStyleDescriptorAndCheck(Owner) as VsdOffice2007;
            return desc.GetBtnColors(tstate).OuterBorder;
        }

        public override void DrawButtonBackground(C1NavBar Owner, Graphics g, Rectangle rect, int n, bool small)
        {
            DrawThemeBackground(Owner, g, rect);

            // Hot-checked is drawn like checked, so hovering over the selected button does not
            // change its look; a normal button gets only the flat fill.
            TOOLBAR tstate = GetBtnState(Owner, n);
            if (tstate == TOOLBAR.TS_HOTCHECKED) tstate = TOOLBAR.TS_CHECKED;
            if (tstate == TOOLBAR.TS_NORMAL) return;

            // Colors come from the owner's per-state button style collection, not from the
            // descriptor, so customized button styles take effect here.
            NavBarButtonStyle style = Owner.Style.Button.Buttons[tstate];

            // Builds a nested frame: shrink 2 pixels per side and shift down 1 for the outer
            // border, then 1 pixel in for the inner border, then 1 more for the fill. Rect
            // (0,0,100,30) gives outer (2,3,96,26), inner (3,4,94,24) and fill (4,5,92,22).
            rect.Inflate(-2, -2);
            rect.Y += 1;
            using (Pen pen = new Pen(style.OuterBorder))
                g.DrawRectangle(pen, rect);
            rect.Inflate(-1, -1);
            g.DrawRectangle(new Pen(style.InnerBorder), rect);
            rect.Inflate(-1, -1);
            g.FillRectangle(new SolidBrush(style.Background), rect);
        }

        /// <summary>
        /// Unlike the base version, the text color is NavBarColor.TextColor for every button state.
        /// </summary>
        public override void DrawButtonText(C1NavBar Owner, Graphics g, Rectangle textRect, int n)
        {
            VsdOffice2007 desc = GetStyleDescriptorAndCheck(Owner) as VsdOffice2007;
            VsdOffice2007.BtnColors colors = desc.GetBtnColors(GetBtnState(Owner, n));
            C1NavBarButton b = Owner.Buttons[n];

            // Empty text draws nothing; when the owner is disabled, the text is drawn with
            // ControlPaint.DrawStringDisabled instead of a brush.
            if (b.Text.Length > 0)
            {
                if (Owner.Enabled)
                {
                    Brush brush = desc.CreateForeBrush(desc.NavBarColor.TextColor);
                    g.DrawString(b.Text, Owner.Style.Button.Font, brush, textRect, Owner.DefaultStringFormat);
                }
                else
                    ControlPaint.DrawStringDisabled(g, b.Text, Owner.Style.Button.Font, Color.Transparent, textRect, Owner.DefaultStringFormat);
            }
        }

        /// <summary>
        /// The strip panel gets only the flat theme background, with no gradient.
        /// </summary>
        public override void DrawStripPanelBackground(C1NavBar Owner, Graphics g, Rectangle rect)
        {
            DrawThemeBackground(Owner, g, rect);
        }
    }

    // ================================================================
    // NavBarRendererOffice2007
    // ================================================================
    internal class NavBarRendererOffice2007 : NavBarRenderer
    {
        public NavBarRendererOffice2007() : base() { }

        public override void Dispose() { base.Dispose(); }

        public override LookAndFeelEnum LookAndFeel { get { return LookAndFeelEnum.Office2007; } }

        public override bool DependsOnThemes() { return false; }

        /// <summary>
        /// Maps a button index to a TOOLBAR state. Pressed counts only while the button is also
        /// highlighted. With highlighted=2, selected=2 and pressed=-1, index 2 gives TS_HOTCHECKED;
        /// if pressed=2 it gives TS_PRESSED. A button that is only selected gives TS_CHECKED, and
        /// any other gives TS_NORMAL.
        /// </summary>
        internal static TOOLBAR GetBtnState(C1NavBar Owner, int n)
        {
            TOOLBAR tstate = TOOLBAR.TS_NORMAL;
            if (n == Owner.HighlightedButtonIndex)
            {
                tstate = (n == Owner.SelectedButtonIndex) ? TOOLBAR.TS_HOTCHECKED : TOOLBAR.TS_HOT;
                if (n == Owner.PressedButtonIndex) tstate = TOOLBAR.TS_PRESSED;
            }
            else if (n == Owner.SelectedButtonIndex)
                tstate = TOOLBAR.TS_CHECKED;
            return tstate;
        }

        /// <summary>
        /// Overload used for the close and collapse buttons, which have plain hot/pressed flags;
        /// pressed wins over hot.
        /// </summary>
        private static TOOLBAR GetBtnState(C1NavBar Owner, bool pressed, bool hot)
        {
            TOOLBAR tstate = TOOLBAR.TS_NORMAL;
            if (hot) tstate = TOOLBAR.TS_HOT;
            if (pressed) tstate = TOOLBAR.TS_PRESSED;
            return tstate;
        }

        /// <summary>
        /// Starts from the descriptor's BackColor. Hot and pressed colors apply only when
        /// ShowVerticalTextOnCollapse is set, and pressed takes priority over hot.
        /// </summary>
        public override Color GetCollapsedHeaderBackColor(C1NavBar Owner)
        {
            VsdOffice2007 desc = GetStyleDescriptorAndCheck(Owner) as VsdOffice2007;
            Color color = desc.BackColor;
            if (Owner.ShowVerticalTextOnCollapse)
            {
                if (Owner.CollapsedHeaderPressed)
                    color = desc.NavBarColor.CollapsedHeaderPressedBackColor;
                else if (Owner.CollapsedHeaderHot)
                    color = desc.NavBarColor.CollapsedHeaderHotBackColor;
            }
            return color;
        }

        public override Color GetCollapsedHeaderForeColor(C1NavBar Owner)
        {
            VsdOffice2007 desc = GetStyleDescriptorAndCheck(Owner) as VsdOffice2007;
            return desc.NavBarColor.CollapsedHeaderTextColor;
        }

        /// <summary>
        /// Reuses the virtual DrawButtonBackground with the More button's index and small=true, so
        /// it gets state colors but no separating border line.
        /// </summary>
        public override void DrawMoreButtonBackground(C1NavBar Owner, Graphics g, Rectangle rect)
        {
            DrawButtonBackground(Owner, g, rect, Owner.MoreButtonIndex, true);
        }

        public override Color GetBorderColor(C1NavBar Owner)
        {
            VsdOffice2007 desc = GetStyleDescriptorAndCheck(Owner) as VsdOffice2007;
            return desc.NavBarColor.BorderColor;
        }

        public override Color GetSeparatorLightColor(C1NavBar Owner)
        {
            VsdOffice2007 desc = GetStyleDescriptorAndCheck(Owner) as VsdOffice2007;
            return desc.NavBarColor.LightBorderColor;
        }

        public override Color GetSeparatorNormalColor(C1NavBar Owner)
        {
            VsdOffice2007 desc = GetStyleDescriptorAndCheck(Owner) as VsdOffice2007;
            return desc.NavBarColor.BorderColor;
        }

        public override void DrawButtonBackground(C1NavBar Owner, Graphics g, Rectangle rect, int n, bool small)
        {
            VsdOffice2007 desc = GetStyleDescriptorAndCheck(Owner) as VsdOffice2007;
            VsdOffice2007.BtnColors colors = desc.GetBtnColors(GetBtnState(Owner, n));
            NavBarStyle style = Owner.Style;

            // Gradient fill in the colors for the button's state; its direction follows
            // CollapsedHorizontal.
            Brush brush = desc.CreateTopDownBrush(colors, rect, Owner.CollapsedHorizontal);
            g.FillRectangle(brush, rect);

            // Large buttons get a separating line in the panel border color: at the bottom when
            // stacked, or at the right when the bar is collapsed horizontally.
            if (!small)
            {
                if (!Owner.CollapsedHorizontal)
                    Office2007DrawUtil.DrawBottomBorder(g, rect, desc.CreatePen(style.Panel.Border.Color));
                else
                    Office2007DrawUtil.DrawRightBorder(g, rect, desc.CreatePen(style.Panel.Border.Color));
            }
        }

        public override void DrawButtonText(C1NavBar Owner, Graphics g, Rectangle textRect, int n)
        {
            VsdOffice2007 desc = GetStyleDescriptorAndCheck(Owner) as VsdOffice2007;
            VsdOffice2007.BtnColors colors = desc.GetBtnColors(GetBtnState(Owner, n));
            C1NavBarButton b = Owner.Buttons[n];

            if (b.Text.Length > 0)
            {
                if (Owner.Enabled)
                {
                    Brush brush = desc.CreateForeBrush(colors.Text);
                    g.DrawString(b.Text, Owner.Style.Button.Font, brush, textRect, Owner.DefaultStringFormat);
                }
                else
                    ControlPaint.DrawStringDisabled(g, b.Text, Owner.Style.Button.Font, Color.Transparent, textRect, Owner.DefaultStringFormat);
            }
        }

        public override void DrawHeaderBackground(C1NavBar Owner, Graphics g, Rectangle rect)
        {
            if (Owner.Style.Panel.Header.Height < 0) return;
            VsdOffice2007 desc = GetStyleDescriptorAndCheck(Owner) as VsdOffice2007;
            NavBarStyle style = Owner.Style;

            // Headers taller than one pixel get the gradient plus white left and top highlight
            // lines. The bottom border is drawn for any non-negative height, so a header of height
            // 0 or 1 shows only that line.
            if (Owner.Style.Panel.Header.Height > 1)
            {
                using (Brush brush = desc.NavBarColor.HeaderGradientBrush(rect))
                    g.FillRectangle(brush, rect);

                Office2007DrawUtil.DrawLeftBorder(g, rect, desc.CreatePen(Color.White));
                Office2007DrawUtil.DrawTopBorder(g, rect, desc.CreatePen(Color.White));
            }
            Office2007DrawUtil.DrawBottomBorder(g, rect, desc.CreatePen(style.Panel.Border.Color));
        }

        public override void DrawHeaderText(C1NavBar Owner, Graphics g, Rectangle rect)
        {
            string text = null;

            // If the selected index is out of range, for example -1 with nothing selected, the
            // owner's Name is shown. Otherwise the button's PanelHeader is used, falling back to
            // its Text when empty.
            if (Owner.SelectedButtonIndex < 0 || Owner.SelectedButtonIndex >= Owner.Buttons.Count)
                text = Owner.Name;
            else
            {
                C1NavBarButton b = Owner.Buttons[Owner.SelectedButtonIndex];
                text = b.PanelHeader;
                if (text.Length == 0)
                    text = b.Text;
            }

            // Nothing is drawn when the chosen text is empty.
            if (text.Length > 0)
            {
                VsdOffice2007 desc = GetStyleDescriptorAndCheck(Owner) as VsdOffice2007;
                DrawString(Owner, g, text, Owner.Style.Panel.Header.Font, desc.NavBarColor.TextColor, rect);
            }
        }

        public override void DrawCloseButton(C1NavBar Owner, Graphics g, Rectangle rect)
        {
            TOOLBAR tstate = GetBtnState(Owner, Owner.CloseButtonPressed, Owner.CloseButtonHot);
            VsdOffice2007 desc = GetStyleDescriptorAndCheck(Owner) as VsdOffice2007;
            VsdOffice2007.BtnColors colors = desc.GetBtnColors(tstate);

            // The background is filled only while the button is hot or pressed; in the normal
            // state the image sits on whatever is already painted.
            if (tstate != TOOLBAR.TS_NORMAL)
            {
                Brush brush = desc.CreateTopDownBrush(colors, rect, false);
                g.FillRectangle(brush, rect);
            }

            // Centers the close image, but Math.Max stops it from starting left of or above the
            // rectangle. With rect.X=10, Width=16 and an image 20 wide, 10+(16-20)/2=8 is clamped
            // to 10.
            int x = Math.Max(rect.X + (rect.Width - s_imgClose.Width) / 2, rect.X);
            int y = Math.Max(rect.Y + (rect.Height - s_imgClose.Height) / 2, rect.Y);
            DrawImage(Owner, g, s_imgClose, x, y);
        }

        public override void DrawCollapseButton(C1NavBar Owner, Graphics g, Rectangle rect)
        {
            TOOLBAR tstate = GetBtnState(Owner, Owner.CollapseButtonPressed, Owner.CollapseButtonHot);
            VsdOffice2007 desc = GetStyleDescriptorAndCheck(Owner) as VsdOffice2007;
            VsdOffice2007.BtnColors colors = desc.GetBtnColors(tstate);

            if (tstate != TOOLBAR.TS_NORMAL)
            {
                // Same hot/pressed rule as the close button, but the fill uses the descriptor's
                // explicit TopDownColors and TopDownPositions.
                Brush brush = desc.CreateBrush(colors.TopDownColors, colors.TopDownPositions, rect, false);
                g.FillRectangle(brush, rect);
            }

            // The image is drawn through the virtual DrawCollapseImage, so subclasses choose the
            // arrow and its tint.
            DrawCollapseImage(Owner, g, rect);
        }

        public override void DrawBorder(C1NavBar Owner, Graphics g, Rectangle rect)
        {
            VsdOffice2007 desc = GetStyleDescriptorAndCheck(Owner) as VsdOffice2007;

            // DrawRectangle covers Width+1 by Height+1 pixels, so both are reduced by one to keep
            // the right and bottom edges inside; a 200x300 area is outlined from 0..199 by 0..299.
            rect.Width -= 1; rect.Height -= 1;
            g.DrawRectangle(desc.CreatePen(Owner.Style.Panel.Border.Color), rect);
        }

        public override void DrawDraggerBackground(C1NavBar Owner, Graphics g, Rectangle rect)
        {
            VsdOffice2007 desc = GetStyleDescriptorAndCheck(Owner) as VsdOffice2007;
            Brush brush = desc.CreateBrush(desc.NavBarColor.DraggerGradientBegin,
                desc.NavBarColor.DraggerGradientEnd, rect, Owner.CollapsedHorizontal);
            g.FillRectangle(brush, rect);

            // The white highlight line sits one pixel below the top edge.
            Rectangle r = new Rectangle(rect.X, rect.Y + 1, rect.Width, rect.Height - 1);
            Office2007DrawUtil.DrawTopBorder(g, r, desc.CreatePen(Color.White));
            // Widens the rectangle by one pixel on each side before outlining, so the outline's
            // vertical edges fall outside the dragger area and its top and bottom lines span the
            // full width.
            rect.Inflate(1, 0);
            g.DrawRectangle(desc.CreatePen(Owner.Style.Panel.Border.Color), rect);
        }

        /// <summary>
        /// The strip panel uses the same top-down gradient as a normal-state button.
        /// </summary>
        public override void DrawStripPanelBackground(C1NavBar Owner, Graphics g, Rectangle rect)
        {
            VsdOffice2007 desc = GetStyleDescriptorAndCheck(Owner) as VsdOffice2007;
            VsdOffice2007.BtnColors colors = desc.GetBtnColors(TOOLBAR.TS_NORMAL);

            Brush brush = desc.CreateTopDownBrush(colors, rect, false);
            g.FillRectangle(brush, rect);
        }

        public override void DrawSeparator(C1NavBar Owner, Graphics g, Rectangle rect)
        {
            VsdOffice2007 desc = GetStyleDescriptorAndCheck(Owner) as VsdOffice2007;
            NavBarStyle style = Owner.Style;

            // Two-tone separator: a light line along the top edge and a normal-color line along
            // the bottom.
            Office2007DrawUtil.DrawTopBorder(g, rect, desc.CreatePen(style.Separator.LightColor));
            Office2007DrawUtil.DrawBottomBorder(g, rect, desc.CreatePen(style.Separator.NormalColor));
        }

        public override void DrawSectionBackground(C1NavBar Owner, Control section, Graphics g, Rectangle rect)
        {
            VsdOffice2007 desc = GetStyleDescriptorAndCheck(Owner) as VsdOffice2007;

            // A section whose BackColor equals its parent's is treated as not customized and gets
            // the themed gradient; an explicitly different BackColor is painted solid.
            if (section.BackColor == section.Parent.BackColor)
            {
                using (Brush brush = desc.NavBarColor.SectionGradientBrush(rect))
                    g.FillRectangle(brush, rect);
            }
            else
            {
                using (Brush brush = new SolidBrush(section.BackColor))
                    g.FillRectangle(brush, rect);
            }

            // The white left and top highlights and the light bottom line are drawn over either
            // fill.
            Office2007DrawUtil.DrawLeftBorder(g, rect, desc.CreatePen(Color.White));
            Office2007DrawUtil.DrawTopBorder(g, rect, desc.CreatePen(Color.White));
            Office2007DrawUtil.DrawBottomBorder(g, rect, desc.CreatePen(Owner.Style.Separator.LightColor));
        }

        public override void DrawSectionText(C1NavBar Owner, Control section, Graphics g, Rectangle rect, string text)
        {
            C1NavBarTheme theme = Owner.Theme;
            // Section text uses the theme's SectionHeaderForeColor unless the section's ForeColor
            // differs from its parent's.
            Color cs = section.ForeColor == section.Parent.ForeColor ? theme.SectionHeaderForeColor : section.ForeColor;

            if (text.Length > 0)
            {
                // Shifts the left edge by SectionHeaderIndent and shrinks the width by the same
                // amount, so the right edge stays put.
                rect.X += Owner.SectionHeaderIndent; rect.Width -= Owner.SectionHeaderIndent;
                VsdOffice2007 desc = GetStyleDescriptorAndCheck(Owner) as VsdOffice2007;
                DrawString(Owner, g, text, Owner.Style.Section.Header.Font, cs, rect);
            }
        }
    }

    // ================================================================
    // NavBarRendererThemed (Office2010 theme)
    // ================================================================
    internal class NavBarRendererThemed : NavBarRendererOffice2003
    {
        public override LookAndFeelEnum LookAndFeel { get { return LookAndFeelEnum.Office2010; } }

        /// <summary>
        /// The VisualStyle is passed unchanged to the Office2003 base renderer.
        /// </summary>
        public NavBarRendererThemed(VisualStyle style) : base(style) { }

        public override bool FullBorder { get { return true; } }

        /// <summary>
        /// Border color priority is pressed, then hot, then active, then normal, all taken from the
        /// owner's theme.
        /// </summary>
        public override Color GetButtonBorderColor(C1NavBar owner, bool active, bool hot, bool pressed)
        {
            if (pressed) return owner.Theme.ButtonPressedBorderColor;
            if (hot) return owner.Theme.ButtonHighlightedBorderColor;
            if (active) return owner.Theme.ButtonCheckedBorderColor;
            return owner.Theme.ButtonNormalBorderColor;
        }

        /// <summary>
        /// Three-stop vertical blend c1 to c2 to c1, so the gradient peaks at the middle; for a
        /// 20-pixel-high rect, c2 falls at y+10. The Color.Empty endpoints passed to the
        /// constructor are replaced by InterpolationColors.
        /// </summary>
        public override LinearGradientBrush GetGradientBrush(Color c1, Color c2, Rectangle rect)
        {
            ColorBlend blend = new ColorBlend();
            blend.Colors = new Color[] { c1, c2, c1 };
            blend.Positions = new float[] { 0f, 0.5f, 1f };
            return new LinearGradientBrush(rect, Color.Empty, Color.Empty, 90f) { InterpolationColors = blend };
        }

        /// <summary>
        /// Left empty so no grip image is drawn on the dragger.
        /// </summary>
        public override void DrawDraggerImage(C1NavBar Owner, Graphics g, Rectangle rect) { }

        /// <summary>
        /// Same image choice as the Office2010 renderer, but each arrow is tinted with
        /// GetCollapseImageForeColor so it follows the theme.
        /// </summary>
        protected override void DrawCollapseImage(C1NavBar Owner, Graphics g, Rectangle rect)
        {
            Image img = ImageStore.CollapseLeft;
            Rectangle r = rect;
            switch (Owner.CollapseButtonState)
            {
                case CollapseButtonState.Down:
                    img = PrepareImageNoScale(ImageStore.CollapseBottom2010, Color.Empty,
                        GetCollapseImageForeColor(Owner), ref r); break;
                case CollapseButtonState.Left:
                    img = PrepareImageNoScale(ImageStore.CollapseLeft2010, Color.Empty,
                        GetCollapseImageForeColor(Owner), ref r); break;
                case CollapseButtonState.Right:
                    img = PrepareImageNoScale(ImageStore.CollapseRight2010, Color.Empty,
                        GetCollapseImageForeColor(Owner), ref r); break;
                case CollapseButtonState.Up:
                    img = PrepareImageNoScale(ImageStore.CollapseTop2010, Color.Empty,
                        GetCollapseImageForeColor(Owner), ref r); break;
                default: break;
            }
            DrawImage(Owner, g, img, r);
        }
    }
}
