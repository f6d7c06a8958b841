/*
 * Paints a C1NavBar in a flatter look on top of NavBarRendererOffice2007. No outer border is
 * drawn, and buttons, strip panel and dragger start from a solid fill of the normal button
 * background. The header is a plain fill of its style background. Hot, pressed and selected
 * buttons get an outer border, an inner border and a fill from Style.Button.Buttons for the
 * TOOLBAR state given by the inherited GetBtnState. Colors handed to other callers come from the
 * VsdOffice2007 BtnColors of the matching toolbar state, and the plain Enabled state gets no
 * borders.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using C1.Util.Win;

namespace C1.Win.CalviNix
{
    internal class NavBarRendererOffice2010 : NavBarRendererOffice2007
    {
        /// <summary>
        /// Renderer that draws a C1NavBar in the Office2010 style.
        /// </summary>
        public NavBarRendererOffice2010(VisualStyle style)
            : base(style)
        {
        }

        #region Borders

        #region Visual parts
        /// <summary>
        /// Left empty, so no outer border is painted; this matches GetBorderColor returning
        /// Color.Empty.
        /// </summary>
        public override void DrawBorder(C1NavBar Owner, Graphics g, Rectangle rect)
        {
        }

        #endregion Visual parts

        #endregion Borders

        #region Images

        #region Images

        #region Collapse

        /// <summary>
        /// Same state-to-arrow mapping as NavBarRendererThemed, but PrepareImageNoScale is called
        /// without a fore color argument.
        /// </summary>
        protected override void DrawCollapseImage(C1NavBar Owner, Graphics g, Rectangle rect)
        {
            Image collapseImage = ImageStore.CollapseLeft;
            Rectangle imageRect = rect;

            switch (Owner.CollapseButtonState)
            {
                case CollapseButtonState.Down:
                    collapseImage = PrepareImageNoScale(ImageStore.CollapseBottom2010, Color.Empty, ref imageRect);
                    break;
                case CollapseButtonState.Left:
                    collapseImage = PrepareImageNoScale(ImageStore.CollapseLeft2010, Color.Empty, ref imageRect);
                    break;
                case CollapseButtonState.Right:
                    collapseImage = PrepareImageNoScale(ImageStore.CollapseRight2010, Color.Empty, ref imageRect);
                    break;
                case CollapseButtonState.Up:
                    collapseImage = PrepareImageNoScale(ImageStore.CollapseTop2010, Color.Empty, ref imageRect);
                    break;
            }

            DrawImage(Owner, g, collapseImage, imageRect);
        }

        #endregion Collapse

        #endregion Images

        #endregion Images

        #region Backgrounds

        #region Background methods

        /// <summary>
        /// Shared by buttons, dragger and strip panel, so all three sit on the normal button
        /// background color.
        /// </summary>
        private void DrawThemeBackground(C1NavBar Owner, Graphics g, Rectangle rect)
        {
            using (Brush br = new SolidBrush(Owner.Style.Button.Normal.Background))
                g.FillRectangle(br, rect);
        }

        #endregion Background methods

        #region Visual parts

        #region Dragger
        /// <summary>
        /// Draws one line along the top of rect, ending one border width short of Right.
        /// </summary>
        public override void DrawDraggerImage(C1NavBar Owner, Graphics g, Rectangle rect)
        {
            VsdOffice2007 vsd = ((VsdOffice2007)GetStyleDescriptorAndCheck(Owner));
            g.DrawLine(vsd.CreatePen(vsd.NavBarColor.DraggerFirstLine, Owner.Scaler.Border),
                rect.Location, new Point(rect.Right - Owner.Scaler.Border, rect.Top));
        }

        public override void DrawDraggerBackground(C1NavBar Owner, Graphics g, Rectangle rect)
        {
            VsdOffice2007 vsd = ((VsdOffice2007)GetStyleDescriptorAndCheck(Owner));

            // Draw background
            DrawThemeBackground(Owner, g, rect);

            // After the solid fill, only a band DraggerBorder high, starting one border width
            // down, gets the vertical gradient. Example: Y = 200, Border = 1 and DraggerBorder = 5
            // paint the gradient over rows 201 to 205.
            rect.Y += Owner.Scaler.Border;
            rect.Height = Owner.Scaler.DraggerBorder;
            LinearGradientBrush draggerBackgroundBrush = new LinearGradientBrush(
                rect,
                vsd.NavBarColor.DraggerGradientBegin,
                vsd.NavBarColor.DraggerGradientEnd,
                LinearGradientMode.Vertical);
            g.FillRectangle(draggerBackgroundBrush, rect);
        }

        #endregion Dragger

        #region NavBar header
        public override void DrawHeaderBackground(C1NavBar Owner, Graphics g, Rectangle rect)
        {
            // Uses the same negative-height check as the base class. Otherwise the header is a
            // plain fill with no gradient, highlights or bottom line.
            if (Owner.Scaler.StylePanelHeaderHeight < 0)
                return;

            using (Brush br = new SolidBrush(Owner.Style.Panel.Header.Background))
                g.FillRectangle(br, rect);

        }
        #endregion NavBar header

        #region Buttons

        #region Background
        public override System.Drawing.Color GetButtonBackgroundColor(
            C1NavBar Owner,
            NavBarBaseStyle.ButtonState state)
        {
            // Enabled and PanelHeader use the control's own BackColor, and SectionHeader returns
            // Color.Empty. Every other state maps through GetToolBarState to a BtnColors entry.
            if (state == NavBarBaseStyle.ButtonState.Enabled ||
                state == NavBarBaseStyle.ButtonState.PanelHeader)
            {
                return Owner.BackColor;
            }

            if (state == NavBarBaseStyle.ButtonState.SectionHeader)
            {
                return Color.Empty;
            }

            TOOLBAR tbState = NavBarBaseStyle.GetToolBarState(state);
            VsdOffice2007 vsd = ((VsdOffice2007)GetStyleDescriptorAndCheck(Owner));
            VsdOffice2007.BtnColors state_colors = vsd.GetBtnColors(tbState);
            return state_colors.Background;
        }
        #endregion Background

        #region Borders
        public override System.Drawing.Color GetBorderColor(C1NavBar Owner)
        {
            return Color.Empty;
        }

        public override System.Drawing.Color GetButtonInnerBorderColor(C1NavBar Owner, NavBarBaseStyle.ButtonState state)
        {
            TOOLBAR tbState = NavBarBaseStyle.GetToolBarState(state);
            // Enabled and any state that maps to TS_DISABLED return Color.Empty, so those buttons
            // draw no inner border.
            if (state == NavBarBaseStyle.ButtonState.Enabled || tbState == TOOLBAR.TS_DISABLED)
                return Color.Empty;

            VsdOffice2007 vsd = ((VsdOffice2007)GetStyleDescriptorAndCheck(Owner));
            VsdOffice2007.BtnColors state_colors = vsd.GetBtnColors(tbState);

            return state_colors.InnerBorder;
        }

        public override System.Drawing.Color GetButtonOuterBorderColor(C1NavBar Owner, NavBarBaseStyle.ButtonState state)
        {
            TOOLBAR tbState = NavBarBaseStyle.GetToolBarState(state);
            // Applies the same Enabled and TS_DISABLED rule as the inner border.
            if (state == NavBarBaseStyle.ButtonState.Enabled || tbState == TOOLBAR.TS_DISABLED)
                return Color.Empty;

            VsdOffice2007 vsd = ((VsdOffice2007)GetStyleDescriptorAndCheck(Owner));
            VsdOffice2007.BtnColors state_colors = vsd.GetBtnColors(tbState);

            return state_colors.OuterBorder;
        }
        #endregion

        #region Background(s)
        /// <summary>
        /// Always paints the solid base first. For any non-normal state the rect is shrunk by
        /// DoubleBorder on every side and moved down by Border. An outer outline is drawn there, an
        /// inner outline one border further in, and a fill one border further in again. Example
        /// with Border 1, DoubleBorder 2 and rect 0,0,100,30: outer 2,3,96,26, inner 3,4,94,24,
        /// fill 4,5,92,22.
        /// </summary>
        public override void DrawButtonBackground(C1NavBar Owner, Graphics g, Rectangle rect, int n, bool small)
        {
            // Draw background
            DrawThemeBackground(Owner, g, rect);

            // Continue with selection rect (without border)
            TOOLBAR btnState = GetBtnState(Owner, n);
            if (btnState == TOOLBAR.TS_HOTCHECKED) // We don't need this, but set code for Hover is the same as Select
                btnState = TOOLBAR.TS_CHECKED;

            if (btnState != TOOLBAR.TS_NORMAL)
            {
                NavBarButtonStyle bs = Owner.Style.Button.Buttons[btnState];

                rect.Inflate(-Owner.Scaler.DoubleBorder, -Owner.Scaler.DoubleBorder);
                rect.Y += Owner.Scaler.Border;

                using (Pen outerBorderPen = new Pen(bs.OuterBorder, Owner.Scaler.Border))
                    g.DrawRectangle(outerBorderPen, rect);

                rect.Inflate(-Owner.Scaler.Border, -Owner.Scaler.Border);
                Pen innerBorderPen = new Pen(bs.InnerBorder, Owner.Scaler.Border);
                g.DrawRectangle(innerBorderPen, rect);

                rect.Inflate(-Owner.Scaler.Border, -Owner.Scaler.Border);
                g.FillRectangle(new SolidBrush(bs.Background), rect);
            }
        }
        #endregion Background(s)

        #region Text
        public override void DrawButtonText(C1NavBar Owner, Graphics g, Rectangle textRect, int n)
        {
            VsdOffice2007 vsd = ((VsdOffice2007)GetStyleDescriptorAndCheck(Owner));
            VsdOffice2007.BtnColors stateColors = vsd.GetBtnColors(GetBtnState(Owner, n));

            C1NavBarButton button = Owner.Buttons[n];
            if (button.Text.Length > 0)
            {
                if (Owner.Enabled)
                {
                    // Enabled text always uses NavBarColor.TextColor, whatever the button state.
                    Brush textBrush = vsd.CreateForeBrush(vsd.NavBarColor.TextColor);
                    g.DrawString(button.Text, Owner.Style.Button.Font, textBrush, textRect, Owner.DefaultStringFormat);
                }
                else
                    ControlPaint.DrawStringDisabled(g, button.Text, Owner.Style.Button.Font, Color.Transparent,
                        textRect, Owner.DefaultStringFormat);
            }
        }
        #endregion Text

        #endregion Buttons

        /// <summary>
        /// The strip panel is only the solid base fill, with no state gradient.
        /// </summary>
        public override void DrawStripPanelBackground(C1NavBar Owner, Graphics g, Rectangle rect)
        {
            DrawThemeBackground(Owner, g, rect);
        }

        #endregion Visual

        #endregion Backgrounds
    }
}
