/*
 * Draws the parts of a C1NavBar in an Office 2003 look: button, header, strip, grip and section
 * backgrounds, separators, borders, the close and collapse buttons, and the button, header and
 * section text. Each draw method picks colors from Owner.Style, often by comparing a button index
 * with the owner's selected, highlighted and pressed indexes. It then tries a theme brush from
 * Owner.Theme through VsdThemes.GetBrush and falls back to a vertical linear gradient of the
 * style's begin and end colors. The Get...Color methods instead map a ButtonState straight to
 * theme colors. Subclasses can change gradient creation, border drawing and button border color
 * through GetGradientBrush, FullBorder and GetButtonBorderColor.
 */
#pragma warning disable 1591

using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel.Design.Serialization;

namespace C1.Win.CalviNix
{
	/// <summary>
	/// Holds no fields of its own; every method reads what it needs from the C1NavBar passed in, so
	/// one instance can serve any owner.
	/// </summary>
	internal class NavBarRendererOffice2003 : NavBarRenderer
	{
        /// <summary>
        /// The style argument is not read here; colors come from the owner's Style and Theme at
        /// draw time.
        /// </summary>
        public NavBarRendererOffice2003(VisualStyle style)
        {
        }

        public override void Dispose()
        {
	        base.Dispose();
        }

        public override LookAndFeelEnum LookAndFeel
        {
            get { return LookAndFeelEnum.Office2003; }
        }

        /// <summary>
        /// Returns true, matching the draw and color methods below, which read Owner.Theme for
        /// brushes and colors.
        /// </summary>
        public override bool DependsOnThemes()
        {
            return true;
        }

        /// <summary>
        /// Reuses the regular button background with MoreButtonIndex as the index and small set to
        /// true, so no border line is drawn; the pressed look comes from the MoreButtonPressed
        /// check inside DrawButtonBackground.
        /// </summary>
        public override void DrawMoreButtonBackground(
            C1NavBar Owner,
            Graphics g, Rectangle rect)
        {
            DrawButtonBackground(Owner, g, rect, Owner.MoreButtonIndex, true);
        }

        /// <summary>
        /// Maps a state to the start color of the matching theme gradient; any state without a case
        /// falls through to Color.Empty.
        /// </summary>
        public override Color GetButtonBackgroundColor(C1NavBar Owner, NavBarBaseStyle.ButtonState state)
        {
            C1NavBarTheme theme = Owner.Theme;

            switch (state)
            {
                case NavBarBaseStyle.ButtonState.Normal:
                    return theme.ButtonNormalGradientBegin;
                case NavBarBaseStyle.ButtonState.Checked:
                    return theme.ButtonCheckedGradientBegin;
                case NavBarBaseStyle.ButtonState.Pressed:
                    return theme.ButtonPressedGradientBegin;
                case NavBarBaseStyle.ButtonState.Highlighted:
                    return theme.ButtonHighlightedGradientBegin;
                case NavBarBaseStyle.ButtonState.SectionHeader:
                    return theme.SectionHeaderGradientBegin;
                case NavBarBaseStyle.ButtonState.PanelHeader:
                    return theme.PanelHeaderGradientBegin;
                case NavBarBaseStyle.ButtonState.Grip:
                    return theme.GripGradientBegin;
            }

            return Color.Empty;
        }

        /// <summary>
        /// Same mapping as GetButtonBackgroundColor but for the end color of each gradient, so the
        /// two calls together give a begin/end pair for one state.
        /// </summary>
        public override Color GetButtonBackgroundGradientEnd(C1NavBar Owner, NavBarBaseStyle.ButtonState state)
        {
            C1NavBarTheme theme = Owner.Theme;

            switch (state)
            {
                case NavBarBaseStyle.ButtonState.Normal:
                    return theme.ButtonNormalGradientEnd;
                case NavBarBaseStyle.ButtonState.Checked:
                    return theme.ButtonCheckedGradientEnd;
                case NavBarBaseStyle.ButtonState.Pressed:
                    return theme.ButtonPressedGradientEnd;
                case NavBarBaseStyle.ButtonState.Highlighted:
                    return theme.ButtonHighlightedGradientEnd;
                case NavBarBaseStyle.ButtonState.SectionHeader:
                    return theme.SectionHeaderGradientEnd;
                case NavBarBaseStyle.ButtonState.PanelHeader:
                    return theme.PanelHeaderGradientEnd;
                case NavBarBaseStyle.ButtonState.Grip:
                    return theme.GripGradientEnd;
            }

            return Color.Empty;
        }

        public override Color GetBorderColor(C1NavBar Owner)
        {
            return Owner.Theme.BorderColor;
        }

        public override Color GetSeparatorLightColor(C1NavBar Owner)
        {
            return Owner.Theme.SeparatorLightColor;

        }

        public override Color GetSeparatorNormalColor(C1NavBar Owner)
        {
            return Owner.Theme.SeparatorNormalColor;
        }

        /// <summary>
        /// Unlike the two background getters there is no Grip case, so Grip and any other unlisted
        /// state return Color.Empty.
        /// </summary>
        public override Color GetButtonForeColor(C1NavBar Owner, NavBarBaseStyle.ButtonState state)
        {
            C1NavBarTheme theme = Owner.Theme;
            switch (state)
            {
                case NavBarBaseStyle.ButtonState.Normal:
                    return theme.ButtonNormalForeColor;
                case NavBarBaseStyle.ButtonState.Checked:
                    return theme.ButtonCheckedForeColor;
                case NavBarBaseStyle.ButtonState.Pressed:
                    return theme.ButtonPressedForeColor;
                case NavBarBaseStyle.ButtonState.Highlighted:
                    return theme.ButtonHighlightedForeColor;
                case NavBarBaseStyle.ButtonState.SectionHeader:
                    return theme.SectionHeaderForeColor;
                case NavBarBaseStyle.ButtonState.PanelHeader:
                    return theme.PanelHeaderForeColor;
            }
            return Color.Empty;
        }

        /// <summary>
        /// Chooses colors by precedence: highlighted and selected gives pressed colors; highlighted
        /// while another button is pressed keeps normal colors; highlighted with nothing pressed
        /// gives highlighted colors; selected alone gives checked colors. For example, with n = 2,
        /// HighlightedButtonIndex = 2 and PressedButtonIndex = 1, button 2 stays normal. A pressed
        /// More button overrides all of these.
        /// </summary>
        public override void DrawButtonBackground(
            C1NavBar Owner,
            Graphics g,
            Rectangle rect,
            int n, bool small)
        {
            C1NavBarTheme theme = Owner.Theme;

            // The three flags say whether button n is selected, highlighted or pressed; the base
            // GetButtonBorderColor ignores them and returns the panel border color.
            Pen border = new Pen(GetButtonBorderColor(Owner,
                n == Owner.SelectedButtonIndex,
                n == Owner.HighlightedButtonIndex,
                Owner.PressedButtonIndex == n));

            // Normal colors and the normal theme brush are the defaults that the branches below
            // replace.
            Color backColorBegin = Owner.Style.Button.Normal.Background;
            Color backColorEnd = Owner.Style.Button.Normal.BackgroundGradientEnd;

            C1.Win.C1Themes.Shared.ThemeBrushHelper backBrush = theme.ButtonNormalBackground;

            if (n == Owner.HighlightedButtonIndex)
            {
                if (n == Owner.SelectedButtonIndex)
                {
                    backColorBegin = Owner.Style.Button.Pressed.Background;
                    backColorEnd = Owner.Style.Button.Pressed.BackgroundGradientEnd;
                    backBrush = theme.ButtonPressedBackground;
                }
                else if (Owner.PressedButtonIndex >= 0)
                {
                    // Another button is being pressed while this one is under the mouse, so this
                    // one keeps normal colors unless it is the pressed one.
                    if (Owner.PressedButtonIndex == n)
                    {
                        backColorBegin = Owner.Style.Button.Pressed.Background;
                        backColorEnd = Owner.Style.Button.Pressed.BackgroundGradientEnd;
                        backBrush = theme.ButtonPressedBackground;
                    }
                }
                else
                {
                    backColorBegin = Owner.Style.Button.Highlighted.Background;
                    backColorEnd = Owner.Style.Button.Highlighted.BackgroundGradientEnd;
                    backBrush = theme.ButtonHighlightedBackground;
                }
            }
            else if (n == Owner.SelectedButtonIndex)
            {
                backColorBegin = Owner.Style.Button.Checked.Background;
                backColorEnd = Owner.Style.Button.Checked.BackgroundGradientEnd;
                backBrush = theme.ButtonCheckedBackground;
            }

            // Applied last so the More button's pressed state wins over whatever the highlight and
            // selection checks chose.
            if (n == Owner.MoreButtonIndex && Owner.MoreButtonPressed)
            {
                backColorBegin = Owner.Style.Button.Pressed.Background;
                backColorEnd = Owner.Style.Button.Pressed.BackgroundGradientEnd;
                backBrush = theme.ButtonPressedBackground;
            }


            // A theme brush is used only when the theme supplies one and GetBrush returns
            // non-null; otherwise the style colors build a gradient.
            Brush br = null;
            if (backBrush != null && backBrush.ThemeBrush != null)
            {
                br = VsdThemes.GetBrush(backBrush, rect);
            }
            if (br == null)
            {
                LinearGradientBrush ligr = GetGradientBrush(backColorBegin, backColorEnd, rect);
                // TileFlipXY mirrors the gradient outside its rectangle instead of restarting it
                // from the begin color at the edges.
                ligr.WrapMode = WrapMode.TileFlipXY;
                br = ligr;
            }

            g.FillRectangle(br, rect);

            // Small buttons, such as the More button, get a fill only and no border.
            if (!small)
            {
                if (FullBorder)
                {
                    // DrawRectangle covers Width + 1 by Height + 1 pixels, so shrinking by one
                    // keeps the outline inside the filled area.
                    rect.Width -= 1;
                    rect.Height -= 1;
                    g.DrawRectangle(border, rect);
                }
                else
                {
                    // Without a full border, buttons are divided by one line: along the bottom
                    // edge normally, or along the right edge when the bar is collapsed
                    // horizontally.
                    if (!Owner.CollapsedHorizontal)
                    {
                        g.DrawLine(border,
                            rect.Left, rect.Bottom - 1,
                            rect.Right, rect.Bottom - 1);
                    }
                    else
                    {
                        g.DrawLine(border,
                            rect.Right - 1, rect.Top,
                            rect.Right - 1, rect.Bottom - 1);
                    }
                }
            }
        }

        /// <summary>
        /// Builds a top-to-bottom gradient across rect; DrawButtonBackground and
        /// DrawDraggerBackground go through this method, so an override changes both.
        /// </summary>
        public virtual LinearGradientBrush GetGradientBrush(Color c1, Color c2, Rectangle rect)
        {
            return new LinearGradientBrush(rect, c1, c2, LinearGradientMode.Vertical);
        }

        /// <summary>
        /// False here, so buttons get only a dividing line and the grip gets no border.
        /// </summary>
        public virtual bool FullBorder
        {
            get { return false; }
        }

        /// <summary>
        /// The active, hot and pressed flags are not used here; every button border uses the panel
        /// border color.
        /// </summary>
        public virtual Color GetButtonBorderColor(C1NavBar owner,
            bool active, bool hot, bool pressed)
        {
            return owner.Style.Panel.Border.Color;
        }


        /// <summary>
        /// Uses the same precedence as DrawButtonBackground to pick the fore color, but has no More
        /// button case; n must be a valid index into Owner.Buttons.
        /// </summary>
        public override void DrawButtonText(
            C1NavBar Owner,
            Graphics g,
            Rectangle textRect,
            int n)
        {
            NavBarStyle style = Owner.Style;
            Color fore = style.Button.Normal.ForeColor;
            if (n == Owner.HighlightedButtonIndex)
            {
                if (n == Owner.SelectedButtonIndex)
                    fore = style.Button.Pressed.ForeColor;
                else if (Owner.PressedButtonIndex >= 0)
                {
                    if (Owner.PressedButtonIndex == n)
                        fore = style.Button.Pressed.ForeColor;
                }
                else
                    fore = style.Button.Highlighted.ForeColor;
            }
            else if (n == Owner.SelectedButtonIndex)
                fore = style.Button.Checked.ForeColor;

            C1NavBarButton button = Owner.Buttons[n];
            DrawString(Owner, g, button.Text, Owner.Style.Button.Font, fore, textRect);

        }

        /// <summary>
        /// The dividing line is drawn at rect.Bottom, one pixel below the filled area, and only
        /// when the header height is positive; a height below one skips the fill entirely.
        /// </summary>
        public override void DrawHeaderBackground(
            C1NavBar Owner,
            Graphics g,
            Rectangle rect)
        {
            C1NavBarTheme theme = Owner.Theme;
            NavBarStyle style = Owner.Style;
            Pen borderClient = new Pen(style.Panel.Border.Color);

            if (Owner.Style.Panel.Header.Height > 0)
                g.DrawLine(borderClient,
                    rect.Left, rect.Bottom,
                    rect.Right, rect.Bottom);

            if (Owner.Style.Panel.Header.Height < 1)
                return;

            Brush br = null;
            if (theme.PanelHeaderBackground != null && theme.PanelHeaderBackground.ThemeBrush != null)
            {
                br = VsdThemes.GetBrush(theme.PanelHeaderBackground, rect);
            }
            if (br == null)
            {
                LinearGradientBrush linearBr = new LinearGradientBrush(
                    rect,
                    style.Panel.Header.Background,
                    style.Panel.Header.BackgroundGradientEnd,
                    LinearGradientMode.Vertical);
                linearBr.WrapMode = WrapMode.TileFlipXY;
                br = linearBr;
            }

            g.FillRectangle(br, rect);
        }

        /// <summary>
        /// Shows the selected button's PanelHeader, or its Text when PanelHeader is empty; when
        /// SelectedButtonIndex is out of range, such as -1, the owner's Name is shown. Nothing is
        /// drawn for empty text.
        /// </summary>
        public override void DrawHeaderText(
            C1NavBar Owner,
            Graphics g,
            Rectangle rect)
        {
            NavBarStyle style = Owner.Style;
            string text = null;

            if (Owner.SelectedButtonIndex < 0 || Owner.SelectedButtonIndex >= Owner.Buttons.Count)
            {
                text = Owner.Name;
            }
            else
            {
                C1NavBarButton button = Owner.Buttons[Owner.SelectedButtonIndex];
                text = button.PanelHeader;
                if (text.Length == 0)
                    text = button.Text;
            }

            if (text.Length > 0)
            {
                DrawString(Owner, g, text, Owner.Style.Panel.Header.Font, style.Panel.Header.ForeColor, rect);
            }
        }

        /// <summary>
        /// Paints a background only while the close button is hot, switching to pressed colors
        /// while it is also pressed; otherwise just the image is drawn over what is already there.
        /// </summary>
        public override void DrawCloseButton(
           C1NavBar Owner,
            Graphics g,
            Rectangle rect)
        {
            C1NavBarTheme theme = Owner.Theme;
            NavBarStyle style = Owner.Style;

            if (Owner.CloseButtonHot)
            {
                Color startColor = style.Button.Highlighted.Background;
                Color endColor = style.Button.Highlighted.BackgroundGradientEnd;
                C1.Win.C1Themes.Shared.ThemeBrushHelper attrBrush = theme.ButtonHighlightedBackground;
                if (Owner.CloseButtonPressed)
                {
                    startColor = style.Button.Pressed.Background;
                    endColor = style.Button.Pressed.BackgroundGradientEnd;
                    attrBrush = theme.ButtonPressedBackground;
                }

                Brush br = null;
                if (attrBrush != null && attrBrush.ThemeBrush != null)
                {
                    br = VsdThemes.GetBrush(attrBrush, rect);
                }
                if (br == null)
                {
                    LinearGradientBrush linearBr = new LinearGradientBrush(rect, startColor, endColor, LinearGradientMode.Vertical);
                    linearBr.WrapMode = WrapMode.TileFlipXY;
                    br = linearBr;
                }
                g.FillRectangle(br, rect);
            }

            // Centers the close image in rect; Max keeps it at the rect origin when the image is
            // larger, e.g. rect width 10 and image width 16 give an offset of -3, so x becomes
            // rect.X.
            int x = System.Math.Max(rect.X + (rect.Width - NavBarRenderer.s_imgClose.Width) / 2, rect.X);
            int y = System.Math.Max(rect.Y + (rect.Height - NavBarRenderer.s_imgClose.Height) / 2, rect.Y);

            DrawImage(Owner, g,NavBarRenderer.s_imgClose, x, y);
       }

        /// <summary>
        /// Same hot and pressed background handling as DrawCloseButton; the image itself is left to
        /// DrawCollapseImage.
        /// </summary>
        public override void DrawCollapseButton(
            C1NavBar Owner,
            Graphics g, Rectangle rect)
        {
            C1NavBarTheme theme = Owner.Theme;
            NavBarStyle style = Owner.Style;
            if (Owner.CollapseButtonHot)
            {
                Color startColor = style.Button.Highlighted.Background;
                Color endColor = style.Button.Highlighted.BackgroundGradientEnd;
                C1.Win.C1Themes.Shared.ThemeBrushHelper attrBrush = theme.ButtonHighlightedBackground;
                if (Owner.CollapseButtonPressed)
                {
                    startColor = style.Button.Pressed.Background;
                    endColor = style.Button.Pressed.BackgroundGradientEnd;
                    attrBrush = theme.ButtonPressedBackground;
                }

                Brush br = null;
                if (attrBrush != null && attrBrush.ThemeBrush != null)
                {
                    br = VsdThemes.GetBrush(attrBrush, rect);
                }
                if (br == null)
                {
                    LinearGradientBrush linearBr = new LinearGradientBrush(rect,
                        startColor, endColor, LinearGradientMode.Vertical);
                    linearBr.WrapMode = WrapMode.TileFlipXY;
                    br = linearBr;
                }
                g.FillRectangle(br, rect);
            }
            
            DrawCollapseImage(Owner, g, rect);
        }

        public override void DrawBorder(
            C1NavBar Owner,
            Graphics g,
            Rectangle rect)
        {
            Pen border = new Pen(Owner.Style.Panel.Border.Color);

            // Width and height are reduced by one so the one-pixel outline lands on the last row
            // and column inside rect.
            g.DrawRectangle(border,
                rect.X, rect.Y,
                rect.Width - 1, rect.Height - 1);
        }

        /// <summary>
        /// Fills the grip with the theme grip brush or a GetGradientBrush gradient, so a subclass
        /// gradient override applies here too.
        /// </summary>
        public override void DrawDraggerBackground(
            C1NavBar Owner,
            Graphics g,
            Rectangle rect)
        {
            C1NavBarTheme theme = Owner.Theme;
            NavBarStyle style = Owner.Style;

            Brush br = null;
            if (theme.GripBackground != null && theme.GripBackground.ThemeBrush != null)
            {
                br = VsdThemes.GetBrush(theme.GripBackground, rect);
            }
            if (br == null)
            {
                LinearGradientBrush ligr = GetGradientBrush(
                    style.Grip.Background,
                    style.Grip.BackgroundGradientEnd,
                    rect);
                ligr.WrapMode = WrapMode.TileFlipXY;
                br = ligr;
            }

            g.FillRectangle(br, rect);

	        if (FullBorder)
	        {
		        // Only drawn when FullBorder is true; the rectangle is not shrunk first, so the
		        // right and bottom lines fall one pixel outside rect.
		        Pen border = new Pen(theme.GripBorderColor);

		        g.DrawRectangle(border, rect);
	        }
        }

        /// <summary>
        /// Draws the bottom line at rect.Bottom first; the fill below covers only up to Bottom - 1,
        /// so the line is not painted over.
        /// </summary>
        public override void DrawStripPanelBackground(
            C1NavBar Owner,
            Graphics g,
            Rectangle rect)
        {
            C1NavBarTheme theme = Owner.Theme;
            NavBarStyle style = Owner.Style;
            Pen border = new Pen(style.Panel.Border.Color);

            g.DrawLine(border,
                rect.Left, rect.Bottom,
                rect.Right, rect.Bottom);

            Brush br = null;
            // Uses the normal button brush and colors, so the strip matches unselected buttons.
            if (theme.ButtonNormalBackground != null && theme.ButtonNormalBackground.ThemeBrush != null)
            {
                br = VsdThemes.GetBrush(theme.ButtonNormalBackground, rect);
            }
            if (br == null)
            {
                LinearGradientBrush linearBr = new LinearGradientBrush(
                    rect,
                    style.Button.Normal.Background,
                    style.Button.Normal.BackgroundGradientEnd,
                    LinearGradientMode.Vertical);
                linearBr.WrapMode = WrapMode.TileFlipXY;
                br = linearBr;
            }

            g.FillRectangle(br, rect);
        }

        public override void DrawSeparator(C1NavBar Owner, Graphics g, Rectangle rect)
        {
            NavBarStyle style = Owner.Style;

            // A flat fill in the separator's normal color, with no theme brush or gradient.
            using (Brush separatorBrush = new SolidBrush(style.Separator.NormalColor))
            {
                g.FillRectangle(separatorBrush, rect);
            }
        }

        /// <summary>
        /// Stacks three bands from rect.Y down: a light separator line, the header fill of
        /// Style.Section.Header.Height rows, then a border line. For example, with rect.Y = 100 and
        /// a header height of 20, the light line is at 100, the header fills 101 to 120 and the
        /// border line is at 121.
        /// </summary>
        public override void DrawSectionBackground(
            C1NavBar Owner,
            Control section,
            Graphics g, Rectangle rect)
        {
            NavBarStyle style = Owner.Style;

            Pen border = new Pen(style.Panel.Border.Color);

            int x1 = rect.X;
            int x2 = x1 + rect.Width - 1;
            int y = rect.Y;

            using (Pen lightPen = new Pen(style.Separator.LightColor))
            {
                g.DrawLine(lightPen, x1, y, x2, y);
            }

            // Moves below the light line so the header fill starts on the next row.
            y++;

            int height = Owner.Style.Section.Header.Height;
            if (height > 0)
            {
                rect = new Rectangle(x1, y, rect.Width, height);

                Brush br = null;
                C1NavBarTheme theme = Owner.Theme;
                if (theme.SectionHeaderBackground != null && theme.SectionHeaderBackground.ThemeBrush != null)
                {
                    br = VsdThemes.GetBrush(theme.SectionHeaderBackground, rect);
                }
                if (br == null)
                {
                    // When the section's BackColor matches its parent's, the style gradient is
                    // used; a section with its own BackColor is filled with that color instead.
                    // section.Parent must be non-null here.
                    if (section.BackColor == section.Parent.BackColor)
                    {
                        LinearGradientBrush linearBr = new LinearGradientBrush(
                            rect,
                            style.Section.Header.Background,
                            style.Section.Header.BackgroundGradientEnd,
                            LinearGradientMode.Vertical);
                        linearBr.WrapMode = WrapMode.TileFlipXY;
                        br = linearBr;
                    }
                    else
                    {
                        br = new SolidBrush(section.BackColor);
                    }
                }

                g.FillRectangle(br, rect);

                // Advances past the header so the closing border line sits just below it; with a
                // zero height the border line directly follows the light line.
                y += height;
            }

            g.DrawLine(border, x1, y, x2, y);
        }

        public override void DrawSectionText(
            C1NavBar Owner,
            Control section,
            Graphics g,
            Rectangle rect,
            string text)
        {
            NavBarStyle style = Owner.Style;
            // The section's own ForeColor is used only when it differs from its parent's;
            // otherwise the style's header fore color applies.
            Color foreColor = section.ForeColor == section.Parent.ForeColor ? style.Section.Header.ForeColor : section.ForeColor;

            if (text.Length > 0)
            {
                // Shifts the text right by SectionHeaderIndent and narrows the rect by the same
                // amount, so the right edge stays in place.
                rect.X += Owner.SectionHeaderIndent;
                rect.Width -= Owner.SectionHeaderIndent;
                DrawString(Owner, g, text, Owner.Style.Section.Header.Font, foreColor, rect);
            }
        }
	}
}
