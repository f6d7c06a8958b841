/*
 * Paints a C1NavBar in the Office 2003 look with GDI+, and is the base for the Classic and Office
 * XP renderers. Each Draw method reads the owner's highlighted, selected and pressed indices
 * together with its Style and Theme to choose colours. It fills with a theme brush from VsdThemes
 * when the matching ThemeBrushHelper carries one, and otherwise with a vertical gradient built
 * from the style's begin and end colours. The Get...Color methods map a ButtonState to the theme's
 * colour pairs and return Color.Empty for unmapped states. FullBorder, GetGradientBrush and
 * GetButtonBorderColor are virtual hooks that change borders and gradients on every drawing path
 * that uses them.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using C1.Win.Themes.Shared;

namespace C1.Win.Command
{
  /// <summary>
  /// Holds no state of its own; every method reads colours and indices from the C1NavBar passed in.
  /// </summary>
  internal class NavBarRendererOffice2003 : NavBarRenderer
  {
    /// <summary>
    /// The style argument is not used here; the derived renderers shown call ResetTheme(style)
    /// themselves after this constructor runs.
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

    public override bool DependsOnThemes()
    {
      return true;
    }

    /// <summary>
    /// The More button is drawn as a small button at Owner.MoreButtonIndex, so it gets the state
    /// colours and the pressed override in DrawButtonBackground but no border.
    /// </summary>
    public override void DrawMoreButtonBackground(C1NavBar Owner, Graphics g, Rectangle rect)
    {
      DrawButtonBackground(Owner, g, rect, Owner.MoreButtonIndex, true);
    }

    /// <summary>
    /// Maps a button state to the start colour of the theme gradient; any state not listed returns
    /// Color.Empty.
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
    /// Same mapping as GetButtonBackgroundColor, but for the end colour of the gradient.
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
    /// Grip has no case here, so it falls through to Color.Empty along with any other unlisted
    /// state.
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
    /// Colours follow a precedence. A highlighted button that is also selected, or is itself
    /// pressed, uses Pressed. A highlighted button stays Normal while some other button is pressed,
    /// and uses Highlighted when nothing is pressed. A selected button that is not highlighted uses
    /// Checked, and any other button uses Normal. A pressed More button overrides all of this with
    /// Pressed. The border is drawn only for full-size buttons, where small is false.
    /// </summary>
    public override void DrawButtonBackground(C1NavBar Owner, Graphics g, Rectangle rect, int n, bool small)
    {
      C1NavBarTheme theme = Owner.Theme;
      // The border colour is computed from the three state flags, although the default
      // GetButtonBorderColor ignores them.
      Pen pen = new Pen(GetButtonBorderColor(Owner, n == Owner.SelectedButtonIndex, n == Owner.HighlightedButtonIndex, Owner.PressedButtonIndex == n));

      Color c1 = Owner.Style.Button.Normal.Background,
        c2 = Owner.Style.Button.Normal.BackgroundGradientEnd;
      // tbh tracks the theme brush for the same state as c1 and c2, so the theme path and the
      // gradient fallback always show the same state.
      ThemeBrushHelper tbh = theme.ButtonNormalBackground;

      if (n == Owner.HighlightedButtonIndex)
      {
        if (n == Owner.SelectedButtonIndex)
        {
          c1 = Owner.Style.Button.Pressed.Background;
          c2 = Owner.Style.Button.Pressed.BackgroundGradientEnd;
          tbh = theme.ButtonPressedBackground;
        }
        else if (Owner.PressedButtonIndex >= 0)
        {
          if (Owner.PressedButtonIndex == n)
          {
            c1 = Owner.Style.Button.Pressed.Background;
            c2 = Owner.Style.Button.Pressed.BackgroundGradientEnd;
            tbh = theme.ButtonPressedBackground;
          }
        }
        else
        {
          c1 = Owner.Style.Button.Highlighted.Background;
          c2 = Owner.Style.Button.Highlighted.BackgroundGradientEnd;
          tbh = theme.ButtonHighlightedBackground;
        }
      }
      else if (n == Owner.SelectedButtonIndex)
      {
        c1 = Owner.Style.Button.Checked.Background;
        c2 = Owner.Style.Button.Checked.BackgroundGradientEnd;
        tbh = theme.ButtonCheckedBackground;
      }

      // Applied last so a pressed More button shows Pressed even when it is also highlighted or
      // selected.
      if (n == Owner.MoreButtonIndex && Owner.MoreButtonPressed)
      {
        c1 = Owner.Style.Button.Pressed.Background;
        c2 = Owner.Style.Button.Pressed.BackgroundGradientEnd;
        tbh = theme.ButtonPressedBackground;
      }

      Brush br = null;
      // A theme brush wins when the helper carries one; if GetBrush yields null, the gradient
      // below is used instead.
      if (tbh != null && tbh.ThemeBrush != null)
        br = VsdThemes.GetBrush(tbh, rect);
      if (br == null)
      {
        LinearGradientBrush lgb = GetGradientBrush(c1, c2, rect);
        // TileFlipXY mirrors the gradient past its bounds instead of restarting it, so edge pixels
        // just outside rect get the end colour and not a seam of the start colour.
        lgb.WrapMode = WrapMode.TileFlipXY;
        br = lgb;
      }
      g.FillRectangle(br, rect);

      if (!small)
      {
        // border
        if (!FullBorder)
        {
          // Without a full border only one edge is drawn: the bottom row, or the right column when
          // the bar is collapsed horizontally. For rect (0,0,100,30) the bottom line runs at y =
          // 29.
          if (!Owner.CollapsedHorizontal)
          {
            g.DrawLine(pen, rect.Left, rect.Bottom - 1, rect.Right, rect.Bottom - 1);
          }
          else
          {
            g.DrawLine(pen, rect.Right - 1, rect.Top, rect.Right - 1, rect.Bottom - 1);
          }
        }
        else
        {
          // DrawRectangle outlines Width+1 by Height+1 pixels, so shrinking the rect by one keeps
          // the frame inside the filled area.
          rect.Width--;
          rect.Height--;
          g.DrawRectangle(pen, rect);
        }
      }
    }

    /// <summary>
    /// Vertical gradient from c1 at the top to c2 at the bottom; callers set the WrapMode
    /// afterwards.
    /// </summary>
    public virtual LinearGradientBrush GetGradientBrush(Color c1, Color c2, Rectangle rect)
    {
      return new LinearGradientBrush(rect, c1, c2, LinearGradientMode.Vertical);
    }

    /// <summary>
    /// False here, which gives single-edge button borders and no grip outline; an override
    /// returning true switches both to full rectangles.
    /// </summary>
    public virtual bool FullBorder
    {
      get { return false; }
    }

    /// <summary>
    /// Ignores the state flags and returns the panel border colour, so all buttons share one border
    /// colour unless this is overridden.
    /// </summary>
    public virtual Color GetButtonBorderColor(C1NavBar owner, bool active, bool hot, bool pressed)
    {
      return owner.Style.Panel.Border.Color;
    }

    /// <summary>
    /// Chooses the text colour from the style with the same state precedence as
    /// DrawButtonBackground, but without the More button override.
    /// </summary>
    public override void DrawButtonText(C1NavBar Owner, Graphics g, Rectangle textRect, int n)
    {
      NavBarStyle style = Owner.Style;
      Color fc = style.Button.Normal.ForeColor;
      if (n == Owner.HighlightedButtonIndex)
      {
        if (n == Owner.SelectedButtonIndex)
        {
          fc = style.Button.Pressed.ForeColor;
        }
        else if (Owner.PressedButtonIndex >= 0)
        {
          if (Owner.PressedButtonIndex == n)
          {
            fc = style.Button.Pressed.ForeColor;
          }
        }
        else
        {
          fc = style.Button.Highlighted.ForeColor;
        }
      }
      else if (n == Owner.SelectedButtonIndex)
      {
        fc = style.Button.Checked.ForeColor;
      }

      C1NavBarButton btn = Owner.Buttons[n];
      DrawString(Owner, g, btn.Text, Owner.Style.Button.Font, fc, textRect);
    }

    /// <summary>
    /// The line at rect.Bottom (Y + Height) lies just below the filled area, so the fill does not
    /// cover it. With a header height of zero, neither the line nor the fill is drawn.
    /// </summary>
    public override void DrawHeaderBackground(C1NavBar Owner, Graphics g, Rectangle rect)
    {
      C1NavBarTheme theme = Owner.Theme;
      NavBarStyle style = Owner.Style;

      Pen pen = new Pen(style.Panel.Border.Color);
      if (Owner.Style.Panel.Header.Height > 0)
      {
        g.DrawLine(pen, rect.Left, rect.Bottom, rect.Right, rect.Bottom);
      }

      if (Owner.Style.Panel.Header.Height < 1) return;

      Brush br = null;
      if (theme.PanelHeaderBackground != null && theme.PanelHeaderBackground.ThemeBrush != null)
        br = VsdThemes.GetBrush(theme.PanelHeaderBackground, rect);
      if (br == null)
        br = new LinearGradientBrush(rect,
          style.Panel.Header.Background, style.Panel.Header.BackgroundGradientEnd, LinearGradientMode.Vertical) { WrapMode = WrapMode.TileFlipXY };
      g.FillRectangle(br, rect);
    }

    /// <summary>
    /// Header text is the selected button's PanelHeader, or its Text when PanelHeader is empty;
    /// with no valid selection the control's Name is used. Empty text draws nothing.
    /// </summary>
    public override void DrawHeaderText(C1NavBar Owner, Graphics g, Rectangle rect)
    {
      NavBarStyle style = Owner.Style;
      string text = null;
      if (Owner.SelectedButtonIndex >= 0 && Owner.SelectedButtonIndex < Owner.Buttons.Count)
      {
        C1NavBarButton btn = Owner.Buttons[Owner.SelectedButtonIndex];
        text = btn.PanelHeader;
        if (text.Length == 0)
        {
          text = btn.Text;
        }
      }
      else
      {
        text = Owner.Name;
      }

      if (text.Length > 0)
      {
        DrawString(Owner, g, text, Owner.Style.Panel.Header.Font, style.Panel.Header.ForeColor, rect);
      }
    }

    /// <summary>
    /// The background is filled only while the close button is hot, and Pressed takes precedence
    /// over Highlighted.
    /// </summary>
    public override void DrawCloseButton(C1NavBar Owner, Graphics g, Rectangle rect)
    {
      C1NavBarTheme theme = Owner.Theme;
      NavBarStyle style = Owner.Style;

      if (Owner.CloseButtonHot)
      {
        Color c1 = style.Button.Highlighted.Background;
        Color c2 = style.Button.Highlighted.BackgroundGradientEnd;
        ThemeBrushHelper tbh = theme.ButtonHighlightedBackground;
        if (Owner.CloseButtonPressed)
        {
          c1 = style.Button.Pressed.Background;
          c2 = style.Button.Pressed.BackgroundGradientEnd;
          tbh = theme.ButtonPressedBackground;
        }
        Brush br = null;
        if (tbh != null && tbh.ThemeBrush != null)
          br = VsdThemes.GetBrush(tbh, rect);
        if (br == null)
          br = new LinearGradientBrush(rect, c1, c2, LinearGradientMode.Vertical) { WrapMode = WrapMode.TileFlipXY };
        g.FillRectangle(br, rect);
      }

      // Centres the close image in rect, then clamps it so an image larger than rect is anchored
      // at the top-left. Example: X = 10, width 16 and image width 20 give 10 + (16 - 20) / 2 = 8,
      // which is clamped to 10.
      int l = rect.X + (rect.Width - s_imgClose.Width) / 2;
      int t = rect.Y + (rect.Height - s_imgClose.Height) / 2;

      l = System.Math.Max(l, rect.X);
      t = System.Math.Max(t, rect.Y);

      DrawImage(Owner, g, s_imgClose, l, t);
    }

    /// <summary>
    /// Uses the same hot and pressed fill as DrawCloseButton; the collapse image is drawn whether
    /// or not the button is hot.
    /// </summary>
    public override void DrawCollapseButton(C1NavBar Owner, Graphics g, Rectangle rect)
    {
      C1NavBarTheme theme = Owner.Theme;
      NavBarStyle style = Owner.Style;

      if (Owner.CollapseButtonHot)
      {
        Color c1 = style.Button.Highlighted.Background;
        Color c2 = style.Button.Highlighted.BackgroundGradientEnd;
        ThemeBrushHelper tbh = theme.ButtonHighlightedBackground;
        if (Owner.CollapseButtonPressed)
        {
          c1 = style.Button.Pressed.Background;
          c2 = style.Button.Pressed.BackgroundGradientEnd;
          tbh = theme.ButtonPressedBackground;
        }

        Brush br = null;
        if (tbh != null && tbh.ThemeBrush != null)
          br = VsdThemes.GetBrush(tbh, rect);
        if (br == null)
          br = new LinearGradientBrush(rect, c1, c2, LinearGradientMode.Vertical) { WrapMode = WrapMode.TileFlipXY };
        g.FillRectangle(br, rect);
      }

      DrawCollapseImage(Owner, g, rect);
    }

    /// <summary>
    /// The minus-one size keeps the one-pixel outline inside rect.
    /// </summary>
    public override void DrawBorder(C1NavBar Owner, Graphics g, Rectangle rect)
    {
      C1NavBarTheme theme = Owner.Theme;

      Pen pen = new Pen(Owner.Style.Panel.Border.Color);
      g.DrawRectangle(pen, rect.X, rect.Y, rect.Width - 1, rect.Height - 1);
    }

    /// <summary>
    /// The grip fill uses the same theme-brush-then-gradient fallback as the buttons; the outline
    /// is added only when FullBorder is true.
    /// </summary>
    public override void DrawDraggerBackground(C1NavBar Owner, Graphics g, Rectangle rect)
    {
      C1NavBarTheme theme = Owner.Theme;
      NavBarStyle style = Owner.Style;

      Brush br = null;
      if (theme.GripBackground != null && theme.GripBackground.ThemeBrush != null)
        br = VsdThemes.GetBrush(theme.GripBackground, rect);
      if (br == null)
      {
        LinearGradientBrush lgb = GetGradientBrush(style.Grip.Background, style.Grip.BackgroundGradientEnd, rect);
        lgb.WrapMode = WrapMode.TileFlipXY;
        br = lgb;
      }
      g.FillRectangle(br, rect);

      if (FullBorder)
      {
        Pen pen = new Pen(theme.GripBorderColor);
        g.DrawRectangle(pen, rect);
      }
    }

    /// <summary>
    /// Draws a border line just below rect, then fills rect with the Normal button background.
    /// </summary>
    public override void DrawStripPanelBackground(C1NavBar Owner, Graphics g, Rectangle rect)
    {
      C1NavBarTheme theme = Owner.Theme;
      NavBarStyle style = Owner.Style;

      Pen pen = new Pen(style.Panel.Border.Color);
      g.DrawLine(pen, rect.Left, rect.Bottom, rect.Right, rect.Bottom);

      Brush br = null;
      if (theme.ButtonNormalBackground != null && theme.ButtonNormalBackground.ThemeBrush != null)
        br = VsdThemes.GetBrush(theme.ButtonNormalBackground, rect);
      if (br == null)
        br = new LinearGradientBrush(rect,
          style.Button.Normal.Background, style.Button.Normal.BackgroundGradientEnd, LinearGradientMode.Vertical) { WrapMode = WrapMode.TileFlipXY };
      g.FillRectangle(br, rect);
    }

    public override void DrawSeparator(C1NavBar Owner, Graphics g, Rectangle rect)
    {
      using (SolidBrush brush = new SolidBrush(Owner.Style.Separator.NormalColor))
        g.FillRectangle(brush, rect);
    }

    /// <summary>
    /// Lays out from top to bottom: a light separator line on the first row of rect, the header
    /// band of Section.Header.Height rows directly below it, then a border line under the header.
    /// Example: rect.Y = 50 and header height 20 give the light line at y = 50, header rows 51 to
    /// 70 and the border line at y = 71. With header height 0 the border line is at y = 51.
    /// </summary>
    public override void DrawSectionBackground(C1NavBar Owner, Control section, Graphics g, Rectangle rect)
    {
      NavBarStyle style = Owner.Style;

      // pens
      Pen pen = new Pen(style.Panel.Border.Color);

      // borders
      int left = rect.X;
      int right = left + rect.Width - 1;
      int top = rect.Y;
      using (Pen pdark = new Pen(style.Separator.LightColor))
      {
        g.DrawLine(pdark, left, top, right, top);
      }

      // Steps past the light line so the header does not paint over it.
      top++;
      int hdrHeight = Owner.Style.Section.Header.Height;
      if (hdrHeight > 0)
      {
        // header
        rect = new Rectangle(left, top, rect.Width, hdrHeight);

        Brush br = null;
        C1NavBarTheme theme = Owner.Theme;
        if (theme.SectionHeaderBackground != null && theme.SectionHeaderBackground.ThemeBrush != null)
          br = VsdThemes.GetBrush(theme.SectionHeaderBackground, rect);
        if (br == null)
        {
          // Without a theme brush, the gradient is used only when the section keeps its parent's
          // BackColor; a section with its own colour is filled solid with that colour.
          if (section.BackColor == section.Parent.BackColor)
          {
            br = new LinearGradientBrush(rect,
              style.Section.Header.Background, style.Section.Header.BackgroundGradientEnd, LinearGradientMode.Vertical);
            ((LinearGradientBrush)br).WrapMode = WrapMode.TileFlipXY;
          }
          else
          {
            br = new SolidBrush(section.BackColor);
          }
        }
        g.FillRectangle(br, rect);

        top += hdrHeight;
      }

      g.DrawLine(pen, left, top, right, top);
    }



    /// <summary>
    /// The text colour comes from the style unless the section's ForeColor differs from its
    /// parent's. The rect moves right by SectionHeaderIndent and narrows by the same amount: indent
    /// 8 turns X 0, width 200 into X 8, width 192.
    /// </summary>
    public override void DrawSectionText(C1NavBar Owner, Control section, Graphics g, Rectangle rect, string text)
    {
      NavBarStyle style = Owner.Style;
      Color fc = (section.ForeColor == section.Parent.ForeColor) ? style.Section.Header.ForeColor : section.ForeColor;

      if (text.Length > 0)
      {
        rect.X += Owner.SectionHeaderIndent;
        rect.Width -= Owner.SectionHeaderIndent;

        DrawString(Owner, g, text, Owner.Style.Section.Header.Font, fc, rect);
      }
    }
  }
}
