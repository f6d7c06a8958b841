/*
 * Draws each part of a C1NavBar, namely buttons and their text, the panel header, the close and
 * collapse buttons, the grip, the panel background, separators and section headers, with colors
 * from navBar.Theme or navBar.Style. Most fills first try a theme GradientBrushCache: when it is
 * non-null and its d() is non-null, ShellTheme.a supplies the brush, and otherwise a vertical
 * LinearGradientBrush is built from the matching Style colors. Button background and button text
 * share one rule that picks normal, highlighted, pressed or checked colors from the highlighted,
 * selected and pressed indexes the nav bar holds. Derived renderers change the result through
 * LookAndFeel and the virtual CreateGradientBrush, UsesFullBorder and GetButtonBorderColor
 * members.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
namespace C1.Win.CalviNix {
    internal class Office2003Renderer2 : LinkRendererBase {
        public Office2003Renderer2(VisualStyle visualStyle)
            : base() {
        }
        public override void Reset() {
            base.Reset();
        }
        public override LookAndFeelEnum LookAndFeel {
            get {
                return LookAndFeelEnum.Office2003;
            }
        }
        public override bool IsThemed() {
            return true;
        }
        /// <summary>
        /// Paints the more button as an ordinary button at MoreButtonIndex; passing drawGroup true
        /// leaves out the border, so only the fill is drawn.
        /// </summary>
        public override void DrawMoreButton(C1NavBar navBar, Graphics g, Rectangle imageRect) {
            this.DrawButtonBackground(navBar, g, imageRect, navBar.MoreButtonIndex, true);
        }
        /// <summary>
        /// Maps a style kind to a theme start color: Main takes the normal button color, Item the
        /// checked one, Group the pressed one and Button the highlighted one, while SectionHeader,
        /// PanelHeader and Grip take their own entries; any other kind yields Color.Empty.
        /// </summary>
        public override Color GetButtonGradientBegin(C1NavBar navBar, NavBarBaseStyle.StyleKind alternativeStyle) {
            C1NavBarTheme l = navBar.Theme;
            switch (alternativeStyle) {
                case NavBarBaseStyle.StyleKind.Main:
                    return l.ButtonNormalGradientBegin;
                case NavBarBaseStyle.StyleKind.Item:
                    return l.ButtonCheckedGradientBegin;
                case NavBarBaseStyle.StyleKind.Group:
                    return l.ButtonPressedGradientBegin;
                case NavBarBaseStyle.StyleKind.Button:
                    return l.ButtonHighlightedGradientBegin;
                case NavBarBaseStyle.StyleKind.SectionHeader:
                    return l.SectionHeaderGradientBegin;
                case NavBarBaseStyle.StyleKind.PanelHeader:
                    return l.PanelHeaderGradientBegin;
                case NavBarBaseStyle.StyleKind.Grip:
                    return l.GripGradientBegin;
                default:
                    return Color.Empty;
            }
        }
        /// <summary>
        /// Same kind-to-state mapping as GetButtonGradientBegin but returning end colors, so a
        /// caller pairing the two gets a matching begin and end for one kind.
        /// </summary>
        public override Color GetButtonGradientEnd(C1NavBar navBar, NavBarBaseStyle.StyleKind alternativeStyle) {
            C1NavBarTheme l = navBar.Theme;
            switch (alternativeStyle) {
                case NavBarBaseStyle.StyleKind.Main:
                    return l.ButtonNormalGradientEnd;
                case NavBarBaseStyle.StyleKind.Item:
                    return l.ButtonCheckedGradientEnd;
                case NavBarBaseStyle.StyleKind.Group:
                    return l.ButtonPressedGradientEnd;
                case NavBarBaseStyle.StyleKind.Button:
                    return l.ButtonHighlightedGradientEnd;
                case NavBarBaseStyle.StyleKind.SectionHeader:
                    return l.SectionHeaderGradientEnd;
                case NavBarBaseStyle.StyleKind.PanelHeader:
                    return l.PanelHeaderGradientEnd;
                case NavBarBaseStyle.StyleKind.Grip:
                    return l.GripGradientEnd;
                default:
                    return Color.Empty;
            }
        }
        /// <summary>
        /// Border and separator colors here come straight from the theme, whereas the draw methods
        /// below take their border and separator colors from Style.
        /// </summary>
        public override Color GetBorderColor(C1NavBar navBar) {
            return navBar.Theme.BorderColor;
        }
        public override Color GetSeparatorLightColor(C1NavBar navBar) {
            return navBar.Theme.SeparatorLightColor;
        }
        public override Color GetSeparatorNormalColor(C1NavBar navBar) {
            return navBar.Theme.SeparatorNormalColor;
        }
        /// <summary>
        /// Same mapping for text colors, but with no Grip case, so Grip falls to Color.Empty
        /// together with any unlisted kind.
        /// </summary>
        public override Color GetButtonForeColor(C1NavBar navBar, NavBarBaseStyle.StyleKind alternativeStyle) {
            C1NavBarTheme l = navBar.Theme;
            switch (alternativeStyle) {
                case NavBarBaseStyle.StyleKind.Main:
                    return l.ButtonNormalForeColor;
                case NavBarBaseStyle.StyleKind.Item:
                    return l.ButtonCheckedForeColor;
                case NavBarBaseStyle.StyleKind.Group:
                    return l.ButtonPressedForeColor;
                case NavBarBaseStyle.StyleKind.Button:
                    return l.ButtonHighlightedForeColor;
                case NavBarBaseStyle.StyleKind.SectionHeader:
                    return l.SectionHeaderForeColor;
                case NavBarBaseStyle.StyleKind.PanelHeader:
                    return l.PanelHeaderForeColor;
                default:
                    return Color.Empty;
            }
        }
        /// <summary>
        /// Fills one button and, unless drawGroup is set, draws its border. iButton is compared
        /// with the nav bar's selected, highlighted, pressed and more-button indexes to choose a
        /// theme brush cache and a pair of Style fallback colors, which are always switched
        /// together.
        /// </summary>
        public override void DrawButtonBackground(C1NavBar navBar, Graphics g, Rectangle r, int iButton, bool drawGroup) {
            C1NavBarTheme l = navBar.Theme;
            // The three state flags go to the virtual GetButtonBorderColor, so a derived renderer
            // can color the border by state even though this class ignores them.
            Pen p = new Pen(this.GetButtonBorderColor(navBar, iButton == navBar.SelectedButtonIndex, iButton == navBar.HighlightedButtonIndex, navBar.PressedButtonIndex == iButton));
            // Start from the normal colors; the branches below only replace them.
            Color gradStartColor = navBar.Style.Button.Normal.Background,
                  gradEndColor = navBar.Style.Button.Normal.BackgroundGradientEnd;
            C1.Win.C1Themes.Shared.GradientBrushCache fillStyle = l.ButtonNormalBackground;
            // A highlighted button that is also selected shows pressed colors. A highlighted
            // unselected button shows highlighted colors only while PressedButtonIndex is below
            // zero; if some other button is pressed it keeps normal colors. E.g. highlighted 2,
            // selected 0, pressed 1 leaves button 2 normal, while pressed -1 makes it highlighted.
            if (iButton == navBar.HighlightedButtonIndex) {
                if (iButton == navBar.SelectedButtonIndex) {
                    gradStartColor = navBar.Style.Button.Pressed.Background;
                    gradEndColor = navBar.Style.Button.Pressed.BackgroundGradientEnd;
                    fillStyle = l.ButtonPressedBackground;
                } else {
                    if (navBar.PressedButtonIndex >= 0) {
                        if (navBar.PressedButtonIndex == iButton) {
                            gradStartColor = navBar.Style.Button.Pressed.Background;
                            gradEndColor = navBar.Style.Button.Pressed.BackgroundGradientEnd;
                            fillStyle = l.ButtonPressedBackground;
                        }
                    } else {
                        gradStartColor = navBar.Style.Button.Highlighted.Background;
                        gradEndColor = navBar.Style.Button.Highlighted.BackgroundGradientEnd;
                        fillStyle = l.ButtonHighlightedBackground;
                    }
                }
            } else {
                // Not highlighted: a selected button shows checked colors, any other stays normal.
                if (iButton == navBar.SelectedButtonIndex) {
                    gradStartColor = navBar.Style.Button.Checked.Background;
                    gradEndColor = navBar.Style.Button.Checked.BackgroundGradientEnd;
                    fillStyle = l.ButtonCheckedBackground;
                }
            }
            // Checked last, so a pressed more button shows pressed colors whatever the branches
            // above chose.
            if (iButton == navBar.MoreButtonIndex && navBar.MoreButtonPressed) {
                gradStartColor = navBar.Style.Button.Pressed.Background;
                gradEndColor = navBar.Style.Button.Pressed.BackgroundGradientEnd;
                fillStyle = l.ButtonPressedBackground;
            }
            // If the theme path is skipped or gives null, the vertical gradient from the chosen
            // Style colors is used instead.
            Brush tb = null;
            if (fillStyle != null && fillStyle.d() != null) {
                tb = ShellTheme.a(fillStyle, r);
            }
            if (tb == null) {
                LinearGradientBrush fb = this.CreateGradientBrush(gradStartColor, gradEndColor, r);
                // TileFlipXY mirrors the gradient past its bounds instead of restarting it, which
                // keeps the end color from showing up along the first row of the fill.
                fb.WrapMode = WrapMode.TileFlipXY;
                tb = fb;
            }
            g.FillRectangle(tb, r);
            if (drawGroup == false) {
                // Without a full border only one separating edge is drawn: the bottom row of r, or
                // its right column when the bar is collapsed horizontally.
                if (this.UsesFullBorder == false) {
                    if (navBar.CollapsedHorizontal == false) {
                        g.DrawLine(p, r.Left, r.Bottom - 1, r.Right, r.Bottom - 1);
                    } else {
                        g.DrawLine(p, r.Right - 1, r.Top, r.Right - 1, r.Bottom - 1);
                    }
                } else {
                    // DrawRectangle covers Width+1 by Height+1 pixels, so shrinking by one keeps
                    // the outline inside r; a 100x30 button gets a 99x29 outline that spans
                    // exactly its 100x30 pixels.
                    r.Width -= 1; r.Height -= 1;
                    g.DrawRectangle(p, r);
                }
            }
        }
        /// <summary>
        /// Fallback gradient hook. In this class only DrawButtonBackground and DrawGrip call it;
        /// the other methods build their vertical brushes directly, so an override changes those
        /// two fills alone.
        /// </summary>
        public virtual LinearGradientBrush CreateGradientBrush(Color beginColor, Color endColor, Rectangle rect) {
            return new LinearGradientBrush(rect, beginColor, endColor, LinearGradientMode.Vertical);
        }
        /// <summary>
        /// When true, buttons get a full rectangle outline instead of one edge line, and the grip
        /// gets an outline in GripBorderColor; this class returns false.
        /// </summary>
        public virtual bool UsesFullBorder {
            get {
                return false;
            }
        }
        /// <summary>
        /// Returns the panel border color for every button, ignoring the selected, highlighted and
        /// pressed flags; overrides may use them.
        /// </summary>
        public virtual Color GetButtonBorderColor(C1NavBar navBar, bool selected, bool highlighted, bool pressed) {
            return navBar.Style.Panel.Border.Color;
        }
        /// <summary>
        /// Picks the text color with the same state rule as DrawButtonBackground, but from Style
        /// fore colors only, and draws the button's text in the button font. buttonIndex must be a
        /// valid index into Buttons; an empty Text draws nothing.
        /// </summary>
        public override void DrawButtonText(C1NavBar navBar, Graphics g, Rectangle textRect, int buttonIndex) {
            NavBarStyle s = navBar.Style;
            var textColor = s.Button.Normal.ForeColor;
            if (buttonIndex == navBar.HighlightedButtonIndex) {
                if (buttonIndex == navBar.SelectedButtonIndex) {
                    textColor = s.Button.Pressed.ForeColor;
                } else {
                    if (navBar.PressedButtonIndex >= 0) {
                        if (navBar.PressedButtonIndex == buttonIndex) {
                            textColor = s.Button.Pressed.ForeColor;
                        }
                    } else {
                        textColor = s.Button.Highlighted.ForeColor;
                    }
                }
            } else {
                if (buttonIndex == navBar.SelectedButtonIndex) {
                    textColor = s.Button.Checked.ForeColor;
                }
            }
            C1NavBarButton b = navBar.Buttons[buttonIndex];
            if (b.Text.Length > 0) {
                using (SolidBrush tb = new SolidBrush(textColor)) {
                    g.DrawString(b.Text, navBar.Style.Button.Font, tb, textRect, navBar.DefaultStringFormat);
                }
            }
        }
        /// <summary>
        /// Draws the border line first, then fills the header. r.Bottom is the first row past r, so
        /// the fill never covers that line. With a style header height of zero or less nothing is
        /// drawn.
        /// </summary>
        public override void DrawPanelHeader(C1NavBar navBar, Graphics g, Rectangle r) {
            C1NavBarTheme l = navBar.Theme;
            NavBarStyle m = navBar.Style;
            Pen p = new Pen(m.Panel.Border.Color);
            if (navBar.Style.Panel.Header.Height > 0) {
                g.DrawLine(p, r.Left, r.Bottom, r.Right, r.Bottom);
            }
            if (navBar.Style.Panel.Header.Height < 1) {
                return;
            }
            // Same theme-first rule as the button fill; the fallback gradient is built here
            // directly rather than through CreateGradientBrush.
            Brush tb = null;
            if (l.PanelHeaderBackground != null && l.PanelHeaderBackground.d() != null) {
                tb = ShellTheme.a(l.PanelHeaderBackground, r);
            }
            if (tb == null) {
                tb = new LinearGradientBrush(r,
                    m.Panel.Header.Background,
                    m.Panel.Header.BackgroundGradientEnd,
                    LinearGradientMode.Vertical) { WrapMode = WrapMode.TileFlipXY};
            }
            g.FillRectangle(tb, r);
        }
        /// <summary>
        /// The title comes from the selected button: its PanelHeader, or its Text when PanelHeader
        /// is empty. With no valid selection, such as -1 or a value equal to Count, the nav bar's
        /// Name is shown instead. An empty result draws nothing.
        /// </summary>
        public override void DrawPanelHeaderText(C1NavBar navBar, Graphics g, Rectangle textRect) {
            NavBarStyle s = navBar.Style;
            string text = null;
            if (navBar.SelectedButtonIndex < 0 || navBar.SelectedButtonIndex >= navBar.Buttons.Count) {
                text = navBar.Name;
            } else {
                C1NavBarButton b = navBar.Buttons[navBar.SelectedButtonIndex];
                text = b.PanelHeader;
                if (text.Length == 0) {
                    text = b.Text;
                }
            }
            if (text.Length > 0) {
                using (SolidBrush tb = new SolidBrush(s.Panel.Header.ForeColor)) {
                    g.DrawString(
                        text,
                        navBar.Style.Panel.Header.Font,
                        tb,
                        textRect,
                        navBar.DefaultStringFormat);
                }
            }
        }
        /// <summary>
        /// A background is painted only while the close button is hot, in highlighted colors or in
        /// pressed colors when it is also pressed, with the theme brush preferred over the
        /// gradient. The image ayj is drawn in every state.
        /// </summary>
        public override void DrawCloseButton(C1NavBar navBar, Graphics g, Rectangle closeRect) {
            var l = navBar.Theme;
            var m = navBar.Style;
            if (navBar.CloseButtonHot) {
                Color c1 = m.Button.Highlighted.Background, c2 = m.Button.Highlighted.BackgroundGradientEnd;
                C1.Win.C1Themes.Shared.GradientBrushCache fillStyle = l.ButtonHighlightedBackground;
                if (navBar.CloseButtonPressed) {
                    c1 = m.Button.Pressed.Background;
                    c2 = m.Button.Pressed.BackgroundGradientEnd;
                    fillStyle = l.ButtonPressedBackground;
                }
                Brush tb = null;
                if (fillStyle != null && fillStyle.d() != null) {
                    tb = ShellTheme.a(fillStyle, closeRect);
                }
                if (tb == null) {
                    tb = new LinearGradientBrush(closeRect, c1, c2, LinearGradientMode.Vertical) { WrapMode = WrapMode.TileFlipXY };
                }
                g.FillRectangle(tb, closeRect);
            }
            // Centers the image in closeRect; Math.Max keeps it from starting left of or above the
            // rectangle when the image is larger. E.g. X 10, width 12, image width 16: 10 + (12 -
            // 16) / 2 = 8, clamped to 10.
            int x = Math.Max(closeRect.X + (closeRect.Width - LinkRendererBase.ayj.Width) / 2, closeRect.X),
                y = Math.Max(closeRect.Y + (closeRect.Height - LinkRendererBase.ayj.Height) / 2, closeRect.Y);
            g.DrawImage(LinkRendererBase.ayj, x, y);
        }
        /// <summary>
        /// Same hot and pressed fill as DrawCloseButton. The call to j comes after the fill and
        /// runs in every state, so whatever it draws lies over the background.
        /// </summary>
        public override void DrawCollapseButton(C1NavBar navBar, Graphics g, Rectangle collapseRect) {
            var l = navBar.Theme;
            var m = navBar.Style;
            if (navBar.CollapseButtonHot) {
                Color c1 = m.Button.Highlighted.Background, c2 = m.Button.Highlighted.BackgroundGradientEnd;
                C1.Win.C1Themes.Shared.GradientBrushCache fillStyle = l.ButtonHighlightedBackground;
                if (navBar.CollapseButtonPressed) {
                    c1 = m.Button.Pressed.Background;
                    c2 = m.Button.Pressed.BackgroundGradientEnd;
                    fillStyle = l.ButtonPressedBackground;
                }
                Brush tb = null;
                if (fillStyle != null && fillStyle.d() != null) {
                    tb = ShellTheme.a(fillStyle, collapseRect);
                }
                if (tb == null) {
                    tb = new LinearGradientBrush(collapseRect, c1, c2, LinearGradientMode.Vertical) { WrapMode = WrapMode.TileFlipXY };
                }
                g.FillRectangle(tb, collapseRect);
            }
            this.j(navBar, g, collapseRect);
        }
        /// <summary>
        /// Width and height are reduced by one because DrawRectangle includes the far edge pixels;
        /// this keeps the outline inside clipRect.
        /// </summary>
        public override void DrawPanelBorder(C1NavBar navBar, Graphics g, Rectangle clipRect) {
            var l = navBar.Theme;
            Pen p = new Pen(navBar.Style.Panel.Border.Color);
            g.DrawRectangle(p, clipRect.X, clipRect.Y, clipRect.Width - 1, clipRect.Height - 1);
        }
        /// <summary>
        /// Fills the grip with the theme GripBackground brush when available, otherwise through
        /// CreateGradientBrush with the Style grip colors; only renderers reporting UsesFullBorder
        /// add the outline.
        /// </summary>
        public override void DrawGrip(C1NavBar navBar, Graphics g, Rectangle clientRect) {
            var l = navBar.Theme;
            var s = navBar.Style;
            Brush tb = null;
            if (l.GripBackground != null && l.GripBackground.d() != null) {
                tb = ShellTheme.a(l.GripBackground, clientRect);
            }
            if (tb == null) {
                LinearGradientBrush fb = this.CreateGradientBrush(s.Grip.Background, s.Grip.BackgroundGradientEnd, clientRect);
                fb.WrapMode = WrapMode.TileFlipXY;
                tb = fb;
            }
            g.FillRectangle(tb, clientRect);
            if (this.UsesFullBorder) {
                Pen p = new Pen(l.GripBorderColor);
                g.DrawRectangle(p, clientRect);
            }
        }
        /// <summary>
        /// Draws the bottom line at clientRect.Bottom, the first row past the rectangle, then fills
        /// the rectangle with the normal button background, so the panel matches unselected
        /// buttons.
        /// </summary>
        public override void DrawPanelBackground(C1NavBar navBar, Graphics g, Rectangle clientRect) {
            var l = navBar.Theme;
            var m = navBar.Style;
            Pen p = new Pen(m.Panel.Border.Color);
            g.DrawLine(p, clientRect.Left, clientRect.Bottom, clientRect.Right, clientRect.Bottom);
            Brush tb = null;
            if (l.ButtonNormalBackground != null && l.ButtonNormalBackground.d() != null) {
                tb = ShellTheme.a(l.ButtonNormalBackground, clientRect);
            }
            if (tb == null) {
                tb = new LinearGradientBrush(clientRect,
                    m.Button.Normal.Background,
                    m.Button.Normal.BackgroundGradientEnd,
                    LinearGradientMode.Vertical) { WrapMode = WrapMode.TileFlipXY };
            }
            g.FillRectangle(tb, clientRect);
        }
        /// <summary>
        /// Plain solid fill in the style's normal separator color, with no theme brush path.
        /// </summary>
        public override void DrawSeparator(C1NavBar m, Graphics g, Rectangle clientRect) {
            using (SolidBrush tb = new SolidBrush(m.Style.Separator.NormalColor)) {
                g.FillRectangle(tb, clientRect);
            }
        }
        /// <summary>
        /// Lays out downward from clientRect.Y: a one-pixel line in the separator light color, a
        /// band of the style's section header height, then a line in the border color. E.g. Y 50
        /// and height 20 give the light line at row 50, the band over rows 51 to 70 and the border
        /// at row 71; with a height of zero or less the border lands at row 51. clientRect's own
        /// height is replaced by the style height.
        /// </summary>
        public override void DrawSectionHeader(C1NavBar navBar, Control section, Graphics g, Rectangle clientRect) {
            NavBarStyle s = navBar.Style;
            Pen p = new Pen(s.Panel.Border.Color);
            int L = clientRect.X, R = L + clientRect.Width - 1, Y = clientRect.Y;
            using (Pen lightPen = new Pen(s.Separator.LightColor)) {
                g.DrawLine(lightPen, L, Y, R, Y);
            }
            Y++;
            int hh = navBar.Style.Section.Header.Height;
            if (hh > 0) {
                clientRect = new Rectangle(L, Y, clientRect.Width, hh);
                Brush tb = null;
                C1NavBarTheme m = navBar.Theme;
                if (m.SectionHeaderBackground != null && m.SectionHeaderBackground.d() != null) {
                    tb = ShellTheme.a(m.SectionHeaderBackground, clientRect);
                }
                // Without a theme brush, the gradient is used while the section shares its
                // parent's BackColor; a section with its own BackColor is filled solid in that
                // color. section.Parent must be set on this path.
                if (tb == null) {
                    if (section.BackColor == section.Parent.BackColor) {
                        tb = new LinearGradientBrush(clientRect,
                            s.Section.Header.Background,
                            s.Section.Header.BackgroundGradientEnd,
                            LinearGradientMode.Vertical);
                        ((LinearGradientBrush)tb).WrapMode = WrapMode.TileFlipXY;
                    } else {
                        tb = new SolidBrush(section.BackColor);
                    }
                }
                g.FillRectangle(tb, clientRect);
                Y += hh;
            }
            g.DrawLine(p, L, Y, R, Y);
        }
        /// <summary>
        /// A section whose ForeColor equals its parent's takes the style's header fore color;
        /// otherwise its own ForeColor is kept. text must not be null.
        /// </summary>
        public override void DrawSectionHeaderText(C1NavBar navBar, Control section, Graphics g, Rectangle clientRect, string text) {
            NavBarStyle s = navBar.Style;
            Color foreColor = section.ForeColor == section.Parent.ForeColor ?
                s.Section.Header.ForeColor :
                section.ForeColor;
            if (text.Length > 0) {
                // The text box moves right by SectionHeaderIndent and narrows by the same amount,
                // so its right edge stays put; X 0 and width 200 with indent 8 become X 8, width
                // 192.
                clientRect.X += navBar.SectionHeaderIndent;
                clientRect.Width -= navBar.SectionHeaderIndent;
                using (SolidBrush tb = new SolidBrush(foreColor)) {
                    g.DrawString(text,
                        navBar.Style.Section.Header.Font,
                        tb,
                        clientRect,
                        navBar.DefaultStringFormat);
                }
            }
        }
    }
}
