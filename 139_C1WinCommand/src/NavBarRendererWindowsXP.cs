/*
 * Paints a C1NavBar in the Windows XP look and hands most backgrounds to an XPTheme, which draws
 * visual-style parts chosen by class, part number and state. Button and More button backgrounds
 * map the owner's highlighted, selected and pressed indices to PUSHBUTTON or TOOLBAR states. Close
 * and collapse buttons, borders, separators and text are drawn with GDI+ using colours from the
 * owner's Theme and Style. The renderer owns its XPTheme instance and releases it in Dispose, and
 * ResetTheme does nothing for this look.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using C1.Util.Win;
using C1.Win.Themes.Shared;

namespace C1.Win.Command
{
  internal class NavBarRendererWindowsXP : NavBarRenderer
  {
    /// <summary>
    /// Created with the renderer and disposed in Dispose; every DrawPartState call goes through
    /// this one instance.
    /// </summary>
    private XPTheme _xptheme = new XPTheme();

    public NavBarRendererWindowsXP()
    {
    }

    /// <summary>
    /// Left empty, so a theme reset has no effect on this renderer.
    /// </summary>
    public override void ResetTheme(VisualStyle style)
    {
    }

    /// <summary>
    /// Releases the XPTheme before the base clean-up runs.
    /// </summary>
    public override void Dispose()
    {
      ((System.IDisposable)_xptheme).Dispose();
      base.Dispose();
    }

    /// <summary>
    /// Reads the static XPTheme.Available and not any state of this instance.
    /// </summary>
    public bool Available
    {
      get { return XPTheme.Available; }
    }

    public override LookAndFeelEnum LookAndFeel
    {
      get { return LookAndFeelEnum.WindowsXP; }
    }

    public override bool DependsOnThemes()
    {
      return true;
    }

    /// <summary>
    /// The More button is hot when it is highlighted and nothing is pressed, pressed when it is the
    /// pressed button, and stays normal while another button is pressed. The status-class frame is
    /// drawn first and the toolbar part is drawn over it.
    /// </summary>
    public override void DrawMoreButtonBackground(C1NavBar Owner, Graphics g, Rectangle rect)
    {
      TOOLBAR state = TOOLBAR.TS_NORMAL;
      if (Owner.HighlightedButtonIndex == Owner.MoreButtonIndex)
      {
        if (Owner.PressedButtonIndex >= 0)
        {
          if (Owner.PressedButtonIndex == Owner.MoreButtonIndex)
          {
            state = TOOLBAR.TS_PRESSED;
          }
        }
        else
        {
          state = TOOLBAR.TS_HOT;
        }
      }

      // background frame
      _xptheme.DrawPartState(g, rect, 0, 0, CLASSES.STATUS);

      // raised frame
      _xptheme.DrawPartState(g, rect, 2, (int)state, CLASSES.TOOLBAR);
    }

    /// <summary>
    /// Full-size buttons, where small is false, use BUTTON parts and return early; small buttons
    /// use the status frame plus a TOOLBAR part, as the More button does. The state precedence is:
    /// highlighted and selected, then highlighted and pressed, then highlighted with nothing
    /// pressed, then selected alone.
    /// </summary>
    public override void DrawButtonBackground(C1NavBar Owner, Graphics g, Rectangle rect, int n, bool small)
    {
      if (!small)
      {
        // A button that is neither highlighted nor selected, or is highlighted while another
        // button is pressed, keeps PBS_DISABLED; a selected button that is not highlighted gets
        // PBS_NORMAL.
        PUSHBUTTON state = PUSHBUTTON.PBS_DISABLED;
        if (n == Owner.HighlightedButtonIndex)
        {
          if (n == Owner.SelectedButtonIndex)
          {
            state = PUSHBUTTON.PBS_DEFAULTED;
          }
          else if (Owner.PressedButtonIndex >= 0)
          {
            if (Owner.PressedButtonIndex == n)
            {
              state = PUSHBUTTON.PBS_PRESSED;
            }
          }
          else
          {
            state = PUSHBUTTON.PBS_HOT;
          }
        }
        else if (n == Owner.SelectedButtonIndex)
        {
          state = PUSHBUTTON.PBS_NORMAL;
        }
        _xptheme.DrawPartState(g, rect, 1, (int)state, CLASSES.BUTTON);
        return;
      }

      // Small buttons map the same cases to TOOLBAR states: TS_HOTCHECKED, TS_PRESSED, TS_HOT or
      // TS_CHECKED, and TS_NORMAL otherwise.
      TOOLBAR image = TOOLBAR.TS_NORMAL;
      if (n == Owner.HighlightedButtonIndex)
      {
        if (n == Owner.SelectedButtonIndex)
        {
          image = TOOLBAR.TS_HOTCHECKED;
        }
        else if (Owner.PressedButtonIndex >= 0)
        {
          if (Owner.PressedButtonIndex == n)
          {
            image = TOOLBAR.TS_PRESSED;
          }
        }
        else
        {
          image = TOOLBAR.TS_HOT;
        }
      }
      else if (n == Owner.SelectedButtonIndex)
      {
        image = TOOLBAR.TS_CHECKED;
      }

      // background frame
      _xptheme.DrawPartState(g, rect, 0, 0, CLASSES.STATUS);

      // raised frame
      _xptheme.DrawPartState(g, rect, 2, (int)image, CLASSES.TOOLBAR);
    }

    public override Color GetBorderColor(C1NavBar Owner)
    {
      return Owner.Theme.BorderColor;
    }

    /// <summary>
    /// All four button states share the normal fore colour; Grip and any other unlisted state give
    /// Color.Empty.
    /// </summary>
    public override Color GetButtonForeColor(C1NavBar Owner, NavBarBaseStyle.ButtonState state)
    {
      C1NavBarTheme theme = Owner.Theme;

      switch (state)
      {
        case NavBarBaseStyle.ButtonState.Normal:
        case NavBarBaseStyle.ButtonState.Checked:
        case NavBarBaseStyle.ButtonState.Highlighted:
        case NavBarBaseStyle.ButtonState.Pressed:
          return theme.ButtonNormalForeColor;
        case NavBarBaseStyle.ButtonState.SectionHeader:
          return theme.SectionHeaderForeColor;
        case NavBarBaseStyle.ButtonState.PanelHeader:
          return theme.PanelHeaderForeColor;
      }
      return Color.Empty;
    }

    public override Color GetSeparatorNormalColor(C1NavBar Owner)
    {
      return Owner.Theme.SeparatorNormalColor;
    }

    /// <summary>
    /// Returns Color.Empty for every state, since button backgrounds in this class are drawn as
    /// XPTheme parts and not from colours.
    /// </summary>
    public override Color GetButtonBackgroundColor(C1NavBar Owner, NavBarBaseStyle.ButtonState state)
    {
      return Color.Empty;
    }

    public override Color GetButtonBackgroundGradientEnd(C1NavBar Owner, NavBarBaseStyle.ButtonState state)
    {
      return Color.Empty;
    }

    /// <summary>
    /// A button with empty text draws nothing. Otherwise the fore colour is looked up in
    /// style.Button.Buttons by the TOOLBAR state that NavBarRendererOffice2007.GetBtnState returns.
    /// </summary>
    public override void DrawButtonText(C1NavBar Owner, Graphics g, Rectangle textRect, int n)
    {
      NavBarStyle style = Owner.Style;
      C1NavBarButton btn = Owner.Buttons[n];
      if (btn.Text.Length > 0)
      {
        TOOLBAR state = NavBarRendererOffice2007.GetBtnState(Owner, n);
        DrawString(Owner, g, btn.Text, Owner.Style.Button.Font, style.Button.Buttons[state].ForeColor, textRect);
      }
    }

    public override void DrawHeaderBackground(C1NavBar Owner, Graphics g, Rectangle rect)
    {
      // skip if no header
      if (Owner.Style.Panel.Header.Height < 1) return;

      // Uses a fixed WINDOW-class part and state, whatever the selection.
      _xptheme.DrawPartState(g, rect, 2, 1, CLASSES.WINDOW);
    }

    /// <summary>
    /// Makes the same text choice as the Office 2003 renderer: PanelHeader, then Text, then the
    /// control Name when there is no valid selection. Empty text is not drawn.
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
    /// Unlike the Office 2003 version, the hot fill always uses the theme's gradient colours and
    /// neither the style nor a theme brush, and the brush is disposed after the fill.
    /// </summary>
    public override void DrawCloseButton(C1NavBar Owner, Graphics g, Rectangle rect)
    {
      C1NavBarTheme theme = Owner.Theme;

      if (Owner.CloseButtonHot)
      {
        Color c1 = theme.ButtonHighlightedGradientBegin;
        Color c2 = theme.ButtonHighlightedGradientEnd;
        if (Owner.CloseButtonPressed)
        {
          c1 = theme.ButtonPressedGradientBegin;
          c2 = theme.ButtonPressedGradientEnd;
        }
        LinearGradientBrush lgb = new LinearGradientBrush(rect, c1, c2, LinearGradientMode.Vertical);
        lgb.WrapMode = WrapMode.TileFlipXY;
        g.FillRectangle(lgb, rect);
        lgb.Dispose();
      }

      // Centred, then clamped to the top-left of rect when the image is larger than rect.
      int l = rect.X + (rect.Width - s_imgClose.Width) / 2,
        t = rect.Y + (rect.Height - s_imgClose.Height) / 2;
      l = System.Math.Max(l, rect.X);
      t = System.Math.Max(t, rect.Y);
      DrawImage(Owner, g, s_imgClose, l, t);
    }

    /// <summary>
    /// Uses the same hot and pressed gradient as DrawCloseButton; the collapse image is drawn in
    /// every state.
    /// </summary>
    public override void DrawCollapseButton(C1NavBar Owner, Graphics g, Rectangle rect)
    {
      C1NavBarTheme theme = Owner.Theme;

      if (Owner.CollapseButtonHot)
      {
        Color c1 = theme.ButtonHighlightedGradientBegin;
        Color c2 = theme.ButtonHighlightedGradientEnd;
        if (Owner.CollapseButtonPressed)
        {
          c1 = theme.ButtonPressedGradientBegin;
          c2 = theme.ButtonPressedGradientEnd;
        }

        LinearGradientBrush lgb = new LinearGradientBrush(rect, c1, c2, LinearGradientMode.Vertical);
        lgb.WrapMode = WrapMode.TileFlipXY;
        g.FillRectangle(lgb, rect);
        lgb.Dispose();
      }

      DrawCollapseImage(Owner, g, rect);
    }

    /// <summary>
    /// Fills with the control's BackColor before drawing the outline, because a later fill would
    /// cover it; the minus-one size keeps the outline inside rect.
    /// </summary>
    public override void DrawBorder(C1NavBar Owner, Graphics g, Rectangle rect)
    {
      C1NavBarTheme theme = Owner.Theme;
      Pen pen = new Pen(Owner.Style.Panel.Border.Color);

      //background
      using (SolidBrush brush = new SolidBrush(Owner.BackColor))
        g.FillRectangle(brush, rect);

      g.DrawRectangle(pen, rect.X, rect.Y, rect.Width - 1, rect.Height - 1);
    }

    /// <summary>
    /// The dragger and the strip panel both reuse the status-class background part.
    /// </summary>
    public override void DrawDraggerBackground(C1NavBar Owner, Graphics g, Rectangle rect)
    {
      _xptheme.DrawPartState(g, rect, 0, 0, CLASSES.STATUS);
    }

    public override void DrawStripPanelBackground(C1NavBar Owner, Graphics g, Rectangle rect)
    {
      _xptheme.DrawPartState(g, rect, 0, 0, CLASSES.STATUS);
    }

    public override void DrawSeparator(C1NavBar Owner, Graphics g, Rectangle rect)
    {
      using (SolidBrush brush = new SolidBrush(Owner.Style.Separator.NormalColor))
        g.FillRectangle(brush, rect);
    }

    /// <summary>
    /// When the section keeps its parent's BackColor, the header height grows by one, that band is
    /// drawn as an EXPLORERBAR part, and the border line moves below it. Otherwise the whole rect
    /// is filled with the section's colour and the line stays at rect.Y. Example: Y = 50 and header
    /// 20 give a band of 21 rows, 50 to 70, with the line at y = 71.
    /// </summary>
    public override void DrawSectionBackground(C1NavBar Owner, Control section, Graphics g, Rectangle rect)
    {
      // pens
      Pen pen = new Pen(Owner.Style.Panel.Border.Color);

      // borders
      int left = rect.X;
      int right = left + rect.Width - 1;
      int top = rect.Y;
      int hdrHeight = Owner.Style.Section.Header.Height;

      // if same as panel, use theme
      if (section.BackColor == section.Parent.BackColor)
      {
        if (hdrHeight > 0)
        {
          hdrHeight++;
          rect = new Rectangle(left, top, rect.Width, hdrHeight);
          _xptheme.DrawPartState(g, rect, 5, 0, CLASSES.EXPLORERBAR);

          top += hdrHeight;
        }
      }
      else
      { // fill with user color
        using (Brush brush = new SolidBrush(section.BackColor))
          g.FillRectangle(brush, rect);
      }
      g.DrawLine(pen, left, top, right, top);

      pen.Dispose();
    }

    /// <summary>
    /// Unlike the Office 2003 version, the default colour comes from the theme's
    /// SectionHeaderForeColor and not from the style; the rect is indented by SectionHeaderIndent
    /// before drawing.
    /// </summary>
    public override void DrawSectionText(C1NavBar Owner, Control section, Graphics g, Rectangle rect, string text)
    {
      C1NavBarTheme theme = Owner.Theme;
      Color fc = (section.ForeColor == section.Parent.ForeColor) ? theme.SectionHeaderForeColor : section.ForeColor;

      if (text.Length > 0)
      {
        rect.X += Owner.SectionHeaderIndent;
        rect.Width -= Owner.SectionHeaderIndent;

        DrawString(Owner, g, text, Owner.Style.Section.Header.Font, fc, rect);
      }
    }
  }
}
