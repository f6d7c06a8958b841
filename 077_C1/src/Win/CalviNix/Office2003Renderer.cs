/*
 * Paints the Office 2003 look for CalviNix bars, menus and toolbars by overriding BarPainter
 * hooks. The sizing hooks return fixed pixel metrics and flags, which callers use to lay out items
 * before any drawing. Each drawing method first gets the Office2003Theme tied to the link's or
 * bar's control through a, then takes colors, pens and brushes from it. The choice depends on the
 * link's ItemStateEnum state and on the command's Checked and Pressed flags. IsWordWrap,
 * Horizontal, Floating and RightToLeft decide which edges and corners are drawn. DrawLinkBorder
 * clips rounded corners into a Region, fills it, and passes the trimmed rectangle to
 * DrawLinkChevron.
 */
namespace C1.Win.CalviNix
{
  using System;
  using System.Drawing;
  using System.Windows.Forms;
  using System.Drawing.Drawing2D;

  internal class Office2003Renderer : BarPainter
  {
    public override LookAndFeelEnum LookAndFeel
    {
      get { return LookAndFeelEnum.Office2003; }
    }

    /// <summary>
    /// Adds 8 pixels of padding to the content height but never goes below the system menu height.
    /// For example, content 10 with MenuHeight 19 gives 18 &lt; 19, so the result is 19; content 14
    /// gives 22.
    /// </summary>
    public override int GetMenuItemHeight(ICommandTextStyle bar, int height)
    {
      if (height + 8 < SystemInformation.MenuHeight)
        return SystemInformation.MenuHeight;
      return height + 8;
    }

    public override int GetArrowWidth()
    {
      return 7;
    }

    /// <summary>
    /// Toolbars get a 6-pixel grip and other bars 3. DrawLinkSeparator uses the same 6/3 split for
    /// separator thickness.
    /// </summary>
    public override int GetGripWidth(ICommandTextStyle bar)
    {
      return bar is C1ToolBar ? 6 : 3;
    }

    /// <summary>
    /// DrawToolBarBackground also uses this 13-pixel width to shorten its edge line when the
    /// toolbar shows a customize button.
    /// </summary>
    public override int GetCheckAreaWidth()
    {
      return 13;
    }

    public override bool ShowsImageGutter()
    {
      return true;
    }

    public override bool IsShadowEnabled()
    {
      return true;
    }

    public override bool UsesGradientBackground()
    {
      return true;
    }

    /// <summary>
    /// Trims a link's bounds depending on bar type and IsWordWrap; service links on toolbars keep r
    /// unchanged. With IsWordWrap, toolbar links drop 1 pixel at the top and 2 at the bottom, and
    /// other bars lose 1 at each end: (0,0,24,22) on a toolbar becomes (0,1,24,19). Without
    /// IsWordWrap, only toolbar links change, moving right 1 and narrowing by 3; other bars keep r.
    /// </summary>
    public override Rectangle AdjustLinkBounds(CalviNixLink link, Rectangle r)
    {
      Rectangle result = r;
      ICommandTextStyle bar = link.CommandBar;
      if (bar.IsWordWrap())
      {
        if (bar is C1ToolBar)
        {
          if (!link.IsServiceLink)
            result = new Rectangle(r.Left, r.Top + 1, r.Width, r.Height - 3);
          else
            result = r;
        }
        else
          result = new Rectangle(r.Left, r.Top + 1, r.Width, r.Height - 2);
      }
      else if (bar is C1ToolBar)
      {
        if (!link.IsServiceLink)
          result = new Rectangle(r.Left + 1, r.Top, r.Width - 3, r.Height);
        else
          result = r;
      }
      return result;
    }

    public override void DrawLinkImage(CalviNixLink link, Graphics graphics, Rectangle r)
    {
      // An empty rectangle, or a true result from c, means nothing more is drawn here.
      if (r.IsEmpty || c(link, graphics, r, false))
        return;
      Rectangle temp = r;
      // Shrinks the image area by 1 pixel on every side; for example, 24x24 at (0,0) becomes 22x22
      // at (1,1).
      temp.Inflate(-1, -1);
      // temp is passed by reference, and the image is drawn into whatever rectangle temp holds
      // after this call.
      Image image = RendererFactory.FitImageToRect(link.Command.Image,
        link.Command.TransparentColor, ref temp);
      if (image == null)
        return;
      // Enabled links draw the whole source image scaled into temp; disabled links hand it to a
      // instead.
      if (link.Enabled)
        graphics.DrawImage(image, temp, 0, 0, image.Width, image.Height,
          GraphicsUnit.Pixel);
      else
        a(graphics, temp, image);
    }

    public override void DrawLinkText(CalviNixLink link, Graphics graphics, Rectangle r)
    {
      ICommandTextStyle bar = link.CommandBar;
      // The name bShowShortcuts holds the result of IsRightToLeft, and it gates both the
      // default-item font change and the shortcut text below.
      bool bShowShortcuts = bar.IsRightToLeft();

      Font fnt = bar.Font;
      // A default item gets a bold font, or an underlined one if the bar font is already bold. The
      // Font(Font, FontStyle) constructor replaces the whole style, so any other style bits such
      // as italic are dropped. If the font is already bold and underlined, it is used as is.
      if (bShowShortcuts && link.DefaultItem)
      {
        if (!bar.Font.Bold)
          fnt = new Font(bar.Font, FontStyle.Bold);
        else if (!bar.Font.Underline)
          fnt = new Font(bar.Font, FontStyle.Underline);
      }

      Brush brush = null;
      Office2003Theme gnThemeBase = a((IStyledControl)link.CommandBar) as Office2003Theme;
      // Normal, Pressed, Open and Dragged share one text color and Hot has its own. Disabled links
      // use a third color whatever their state.
      if (link.Enabled)
      {
        switch (link.State) 
        {
          case ItemStateEnum.Normal:
          case ItemStateEnum.Pressed:
          case ItemStateEnum.Open:
          case ItemStateEnum.Dragged:
            brush = gnThemeBase.d(gnThemeBase.b1());
            break;
          case ItemStateEnum.Hot:
            brush = gnThemeBase.d(gnThemeBase.bv());
            break;
        }
      }
      else
        brush = gnThemeBase.d(gnThemeBase.aq());

      string text = c(link);
      graphics.DrawString(text, fnt, brush, r, bar.Style());
      // The shortcut is drawn into the same rectangle with the Alignment2 format, so that format
      // alone decides where it sits next to the caption.
      if (bShowShortcuts && link.Command.Shortcut != Shortcut.None && 
        link.Command.ShowShortcut)
      {
        graphics.DrawString(ShortcutText2.FormatShortcut(link.Command), fnt, 
          brush, r, bar.Alignment2());
      }
    }

    public override void DrawLinkHeader(CalviNixLink link, Graphics graphics, Rectangle r)
    {
      ICommandTextStyle bar = link.CommandBar;
      Office2003Theme gnThemeBase = a((IStyledControl)link.CommandBar) as Office2003Theme;
      Rectangle r1 = r;
      // Builds a 1-pixel-high rule through the vertical middle of r, running from r.X to the
      // link's right edge. For example, Y 10 and Height 17 put the rule at y = 10 + 8 = 18.
      r1 = new Rectangle(r1.X, r1.Y + (r1.Height - 1) / 2, link.Bounds.Right - r1.X, 1);
      Pen pen = gnThemeBase.c(gnThemeBase.TrackFace());
      graphics.DrawLine(pen, r1.X, r1.Y, r1.Right, r1.Y);
      // Centers the label box over the rule: a 100-pixel rule and a 40-pixel label give r.X = r1.X
      // + 30. Shrinking by 1 pixel top and bottom keeps the fill behind the text inside the item,
      // and it covers the rule there.
      r.X = r1.X + (r1.Width - r.Width) / 2;
      r.Inflate(0, -1);
      Brush brush = null;
      // Hot swaps both the label fill and the text color for hover colors; every other state uses
      // the plain pair.
      if (link.State == ItemStateEnum.Hot)
        brush = gnThemeBase.d(gnThemeBase.GlowColor());
      else
        brush = gnThemeBase.b(gnThemeBase.LightGlow());
      graphics.FillRectangle(brush, r);
      if (link.State == ItemStateEnum.Hot)
        brush = gnThemeBase.d(gnThemeBase.bv());
      else
        brush = gnThemeBase.d(gnThemeBase.b1());
      graphics.DrawString(b(link), bar.Font, brush,
        r, CommandBarBase.CenteredNoPrefixFormat);
    }

    public override void DrawLinkBackground(CalviNixLink link, Graphics graphics, Rectangle bounds
      , Rectangle clipRect)
    {
      // A zero-width or zero-height item paints nothing. This check also keeps the gradient
      // brushes below from being built on an empty rectangle.
      if (bounds.Width == 0 || bounds.Height == 0)
        return;
      Office2003Theme gnThemeBase = a((IStyledControl)link.CommandBar) as Office2003Theme;
      // flatMenu is passed to every gradient brush here as its last argument.
      bool flatMenu = !link.CommandBar.IsWordWrap();
      Brush brush = null;
      // Checked items fill only in the Normal, Hot and Pressed states; Open and Dragged checked
      // items get no fill, only the outline below.
      if (link.Command.Checked)
      {
        if (link.State == ItemStateEnum.Normal)
          brush = gnThemeBase.d(gnThemeBase.MenuFace(), gnThemeBase.MenuHighlight(), bounds, flatMenu);
        else if (link.State == ItemStateEnum.Hot || link.State == ItemStateEnum.Pressed)
          brush = gnThemeBase.d(gnThemeBase.AccentEdge(), gnThemeBase.AccentGlow(), bounds, flatMenu);
      }
      else 
      {
        // For unchecked items, a pressed command counts as Pressed even when the link state is
        // Normal.
        if (link.State == ItemStateEnum.Pressed || link.Command.Pressed)
          brush = gnThemeBase.d(gnThemeBase.AccentEdge(), gnThemeBase.AccentGlow(), bounds, flatMenu);
        else if (link.State == ItemStateEnum.Open)
        {
          brush = gnThemeBase.d(gnThemeBase.PanelFace(), gnThemeBase.IconFace(), bounds, flatMenu);
          // When ce differs from e, the Open-state gradient is replaced by a solid brush of ce, as
          // in the toolbar and main menu backgrounds.
          if (gnThemeBase.ce() != gnThemeBase.e())
            brush = gnThemeBase.b(gnThemeBase.ce());
        }
        else if (link.State == ItemStateEnum.Hot)
          brush = gnThemeBase.d(gnThemeBase.SideFace(), gnThemeBase.TabEdge(), bounds, flatMenu);
      }
      if (brush != null)
        graphics.FillRectangle(brush, bounds);

      // The outline is drawn for every highlighted, pressed, dragged or checked item. Width-1 and
      // Height-1 are needed because DrawRectangle strokes the right and bottom edges on the pixel
      // past the size, so a 20x20 item gets an outline on pixels 0 to 19.
      if (link.State == ItemStateEnum.Hot || link.State == ItemStateEnum.Pressed
        || link.Command.Pressed || link.State == ItemStateEnum.Dragged 
        || link.Command.Checked)
      {
        graphics.DrawRectangle(gnThemeBase.c(gnThemeBase.TextShade()), 
          new Rectangle(bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1));
      }
    }

    public override void DrawLinkCheckBox(CalviNixLink link, Graphics graphics, Rectangle r
      , int checkBarWidth)
    {
      Office2003Theme gnThemeBase = a((IStyledControl)link.CommandBar) as Office2003Theme;
      Brush brush = null;
      Pen pen = gnThemeBase.c(gnThemeBase.TextShade());
      // In the Normal state the full-height check column is painted, starting 1 pixel left of the
      // item and checkBarWidth+1 wide. With RightToLeft it moves to the item's right edge.
      if (link.State == ItemStateEnum.Normal)
      {
        Rectangle r1 = new Rectangle(link.Bounds.X - 1, link.Bounds.Y, checkBarWidth + 1, link.Bounds.Height);
        if (link.Bar.RightToLeft != RightToLeft.No)
          r1 = new Rectangle(link.Bounds.Right - checkBarWidth, link.Bounds.Y, checkBarWidth + 1, link.Bounds.Height);
        // Non-recent items use the CheckFace gradient; recent items use the Scroll colors through
        // c or d, depending on bx and b6.
        if (!link.IsRecent)
          brush = gnThemeBase.c(gnThemeBase.CheckFace(), gnThemeBase.BevelLight(), r1, true);
        else if (gnThemeBase.bx() != null && gnThemeBase.b6())
          brush = gnThemeBase.c(gnThemeBase.ScrollFace(), gnThemeBase.ScrollEdge(), r1, true);
        else
          brush = gnThemeBase.d(gnThemeBase.ScrollFace(), gnThemeBase.ScrollEdge(), r1, true);
        graphics.FillRectangle(brush, r1);
        // A pressed command also gets its CheckRect filled and outlined, using the same
        // Width-1/Height-1 trim as the item outline.
        if (link.Command.Pressed)
        {
          brush = gnThemeBase.d(gnThemeBase.HoverBorder());
          graphics.FillRectangle(brush, link.CheckRect);
          graphics.DrawRectangle(pen, new Rectangle(link.CheckRect.X, link.CheckRect.Y,
            link.CheckRect.Width - 1, link.CheckRect.Height - 1));
        }
      }
      else if (link.State == ItemStateEnum.Hot || link.State == ItemStateEnum.Open)
      {
        if (link.Enabled)
          brush = gnThemeBase.d(gnThemeBase.GlowColor());
        else
          brush = gnThemeBase.b(gnThemeBase.LightGlow());
        graphics.FillRectangle(brush, r);
        if (link.Command.Pressed)
        {
          brush = gnThemeBase.d(gnThemeBase.PressedOutline());
          graphics.FillRectangle(brush, link.CheckRect);
          graphics.DrawRectangle(pen, new Rectangle(link.CheckRect.X, link.CheckRect.Y,
            link.CheckRect.Width - 1, link.CheckRect.Height - 1));
        }
        graphics.DrawRectangle(pen, new Rectangle(r.X, r.Y, r.Width - 1, r.Height - 1));
      }
    }

    public override void DrawLinkSeparator(CalviNixLink link, Graphics graphics)
    {
      // Separator thickness is 6 pixels on toolbars and 3 elsewhere. With IsWordWrap the separator
      // is a narrow vertical strip; otherwise it is a full-width horizontal band.
      int width = link.CommandBar is C1ToolBar ? 6 : 3;
      Rectangle r = link.Bounds;
      Office2003Theme gnThemeBase = a((IStyledControl)link.CommandBar) as Office2003Theme;
      if (link.CommandBar.IsWordWrap())
        r = new Rectangle(r.X, r.Y, width, r.Height);
      else
        r = new Rectangle(r.X, r.Y, r.Width, width);

      Pen pen1 = gnThemeBase.c(gnThemeBase.TrackFace());
      Pen pen2 = gnThemeBase.c(gnThemeBase.TrackGlow());
      Brush brush = null;
      bool rtl = link.Bar.RightToLeft != RightToLeft.No;
      if (link.CommandBar is CalviNixMenu)
      {
        // The menu check column is LineSpacing wide, or twice that when SeparateCheckBar is set.
        // It matches the column painted for normal items so the separator lines up with it.
        bool bSeparateCheckBar = ((CalviNixMenu)link.CommandBar).SeparateCheckBar; 
        int iCheckBarWidth = link.CommandBar.LineSpacing();
        if (bSeparateCheckBar)
          iCheckBarWidth *= 2;

        Rectangle grip = new Rectangle(r.X - 1, r.Y, iCheckBarWidth + 1, width);
        // A hot separator on a bar where ai is true is filled with the glow color over its whole
        // bounds. Otherwise the check column gets its gradient and a 3-pixel light band covers the
        // rest of the width.
        if (link.IsSeparator && link.State == ItemStateEnum.Hot 
          && link.Bar.ai())
        {
          brush = gnThemeBase.d(gnThemeBase.GlowColor());
          graphics.FillRectangle(brush, link.Bounds);
        }
        else
        {
          brush = gnThemeBase.c(gnThemeBase.ScrollFace(), gnThemeBase.ScrollEdge(), grip, true);
          graphics.FillRectangle(brush, grip);
          brush = gnThemeBase.b(gnThemeBase.LightGlow());
          graphics.FillRectangle(brush, r.X + (rtl ? 0 : iCheckBarWidth), r.Y, r.Width - iCheckBarWidth + 1, 3);
        }
        // Moves the line's start past the check column and the indent; with RightToLeft only the
        // width shrinks, so the line stops short of the right-hand column. For example,
        // left-to-right, X 0, width 150, check column 40 and indent 8 give a line from 48 to 150.
        if (!rtl)
          r.X += iCheckBarWidth + link.CommandBar.IndentWidth();
        r.Width -= iCheckBarWidth + link.CommandBar.IndentWidth();
        graphics.DrawLine(pen1, r.X, r.Y + 1, r.Right, r.Y + 1);
      }
      else
      {
        if (link.IsSeparator && link.State == ItemStateEnum.Hot && link.Bar.ai())
        {
          brush = gnThemeBase.d(gnThemeBase.GlowColor());
          graphics.FillRectangle(brush, link.Bounds);
        }
        // Non-menu separators are two parallel lines, the second offset by 1 pixel in a different
        // color. With IsWordWrap they run vertically, inset 4 pixels from the top and bottom.
        if (link.CommandBar.IsWordWrap())
        {
          graphics.DrawLine(pen1, r.X + 2, r.Y + 4, r.X + 2, r.Bottom - 4);
          graphics.DrawLine(pen2, r.X + 3, r.Y + 5, r.X + 3, r.Bottom - 3);
        }
        else
        {
          graphics.DrawLine(pen1, r.X + 4, r.Y + 2, r.Right - 4, r.Y + 2);
          graphics.DrawLine(pen2, r.X + 5, r.Y + 3, r.Right - 3, r.Y + 3);
        }
      }
    }

    public override void DrawLinkDivider(CalviNixLink link, Graphics graphics, Rectangle r, bool separateCheckBar)
    {
      Office2003Theme gnThemeBase = a((IStyledControl)link.CommandBar) as Office2003Theme;
      // When the check bar is separate, a TextShade line marks its inner edge: the left edge of r
      // for left-to-right bars and the right edge otherwise.
      if (separateCheckBar)
      {
        if (link.Bar.RightToLeft == RightToLeft.No)
          graphics.DrawLine(gnThemeBase.c(gnThemeBase.TextShade()), r.X, r.Y, r.X, r.Bottom - 1);
        else
          graphics.DrawLine(gnThemeBase.c(gnThemeBase.TextShade()), r.Right, r.Y, r.Right, r.Bottom - 1);
      }
      // h().e runs twice: first with BaseFace at r moved 1 pixel right and down, then at the
      // original r with the enabled or disabled color. The second pass is drawn over the first,
      // which stays visible only where the two differ.
      Color bkColor = gnThemeBase.BaseFace();
      r.Offset(1, 1);
      h().e(graphics, bkColor, r);

      bkColor = link.Enabled ? gnThemeBase.b1() : gnThemeBase.aq();
      r.Offset(-1, -1);
      h().e(graphics, bkColor, r);
    }

    public override void DrawToolBarGrip(C1ToolBar toolBar, Graphics graphics, Rectangle r)
    {
      bool horz = toolBar.Horizontal;
      Rectangle originRect = r;
      // Dots start 3 and 4 pixels in from the corner and step 4 pixels along the grip: down for a
      // horizontal toolbar, right for a vertical one. Trimming 4 pixels off originRect stops the
      // loop before the far end. For example, height 24 gives an originRect height of 20, so dots
      // sit at Y+4, 8, 12 and 16, and Y+20 falls outside Contains.
      Point pt = new Point(r.X + 3, r.Y + 4);
      if (horz)
        originRect.Height = originRect.Height - 4;
      else
      {
        pt = new Point(r.X + 4, r.Y + 3);
        originRect.Width = originRect.Width - 4;
      }
      int xInc = horz ? 0 : 4;
      int yInc = horz ? 4 : 0;
      Office2003Theme gnThemeBase = a((IStyledControl)toolBar) as Office2003Theme;
      Brush brush = gnThemeBase.d(gnThemeBase.WhiteColor());
      Brush brush1 = gnThemeBase.d(gnThemeBase.SeparatorLine());
      while (originRect.Contains(pt))
      {
        // The 2x2 white square is drawn 1 pixel down and right first, and the darker square on top
        // covers most of it, leaving a light edge.
        graphics.FillRectangle(brush, new Rectangle(pt.X + 1, pt.Y + 1, 2, 2));
        graphics.FillRectangle(brush1, new Rectangle(pt.X, pt.Y, 2, 2));
        pt.Offset(xInc, yInc);
      }
    }

    public override void DrawLinkArrow(CalviNixLink link, Graphics graphics, Rectangle r)
    {
      Office2003Theme gnThemeBase = a((IStyledControl)link.CommandBar) as Office2003Theme;
      Point[] arrow = new Point[3];
      // Only the width sets the three polyline points. For width 12: w5 2, w8 1, w2 6, giving
      // points (L+3,T+6), (L+5,T+8), (L+8,T+5). The height only affects the fill and the outline.
      int w5 = r.Width / 6;
      int w8 = r.Width / 8;
      int w2 = r.Width / 2;

      arrow[1].X = r.Left + r.Width / 2 - r.Width / 10;
      arrow[1].Y = r.Top + w2 + w5;
      arrow[0].X = arrow[1].X - w5;
      arrow[0].Y = arrow[1].Y - w5;
      arrow[2].X = arrow[0].X + w5 * 2 + w8;
      arrow[2].Y = arrow[1].Y - w5 - w8;
      bool hot = link.State == ItemStateEnum.Hot ;
      // Hot uses PressedOutline and every other state uses HoverBorder; the polyline is then drawn
      // with a 2-pixel ControlText pen from b.
      Brush brush = gnThemeBase.d(hot ? gnThemeBase.PressedOutline() : gnThemeBase.HoverBorder());
      graphics.FillRectangle(brush, r);
      graphics.DrawLines(gnThemeBase.b(SystemColors.ControlText, 2F), arrow);
      graphics.DrawRectangle(gnThemeBase.c(gnThemeBase.TextShade()), 
        new Rectangle(r.X, r.Y, r.Width - 1, r.Height - 1));
    }

    public override void DrawLinkBorder(CalviNixLink link, Graphics graphics, Rectangle clipRect)
    {
      // This flag is true for every state except Normal and is passed unchanged to
      // DrawLinkChevron.
      bool pressedOrChecked = link.State != ItemStateEnum.Normal;
      Office2003Theme gnThemeBase = a((IStyledControl)link.CommandBar) as Office2003Theme;
      Rectangle temp = link.Bounds;
      bool flatMenu = !link.CommandBar.IsWordWrap();
      Region r1 = new Region(temp);
      // Only docked toolbars get corner cutting; floating toolbars and other bars fill the full
      // bounds.
      if (link.CommandBar is C1ToolBar && !((C1ToolBar)link.CommandBar).Floating)
      {
        // With IsWordWrap, the rounded corners go on the right (left-to-right) or left
        // (RightToLeft) end. Two edge columns are removed on the other side, and temp is narrowed
        // by 2 pixels so the fill and chevron skip them.
        if (link.CommandBar.IsWordWrap())
        {
          if (link.Bar.RightToLeft == RightToLeft.No)
          {
            r1.Exclude(new Rectangle(
              temp.Right - 2, 
              temp.Top, 
              2, 
              1));
            r1.Exclude(new Rectangle(
              temp.Right - 1,
              temp.Top + 1,
              1, 
              1));
            r1.Exclude(new Rectangle(
              temp.Right - 1,
              temp.Bottom - 2,
              1,
              1));
            r1.Exclude(new Rectangle(
              temp.Right - 2,
              temp.Bottom - 1,
              2,
              1));
            r1.Exclude(new Rectangle(
              temp.Left,
              temp.Top + 1,
              1,
              temp.Height - 2));
            r1.Exclude(new Rectangle(
              temp.Left + 1,
              temp.Top + 2,
              1,
              temp.Height - 4));
            temp = new Rectangle(temp.Left + 2, temp.Top, temp.Width - 2, temp.Height);
          }
          else
          {
            r1.Exclude(new Rectangle(
              temp.Left,
              temp.Top,
              2,
              1));
            r1.Exclude(new Rectangle(
              temp.Left,
              temp.Top + 1,
              1,
              1));
            r1.Exclude(new Rectangle(
              temp.Left,
              temp.Bottom - 2,
              1,
              1));
            r1.Exclude(new Rectangle(
              temp.Left,
              temp.Bottom - 1,
              2,
              1));
            r1.Exclude(new Rectangle(
              temp.Right - 1,
              temp.Top + 1,
              1,
              temp.Height - 2));
            r1.Exclude(new Rectangle(
              temp.Right - 2,
              temp.Top + 2,
              1,
              temp.Height - 4));
            temp = new Rectangle(temp.Left, temp.Top, temp.Width - 2, temp.Height);
          }
        }
        else 
        {
          r1.Exclude(new Rectangle(
            temp.Left, 
            temp.Bottom - 2, 
            1, 
            1));
          r1.Exclude(new Rectangle(
            temp.Left,
            temp.Bottom - 1,
            2,
            1));
          r1.Exclude(new Rectangle(
            temp.Right - 1,
            temp.Bottom - 2,
            1,
            1));
          r1.Exclude(new Rectangle(
            temp.Right - 2,
            temp.Bottom - 1,
            2,
            1));
          r1.Exclude(new Rectangle(
            temp.Left + 1,
            temp.Top,
            temp.Width - 2,
            1));
          r1.Exclude(new Rectangle(
            temp.Left + 2,
            temp.Top + 1,
            temp.Width - 4,
            1));
          temp = new Rectangle(temp.Left, temp.Top + 2, temp.Width, temp.Height - 2);
        }

      }
      Brush brush = null;
      // Each state picks a gradient over the trimmed temp, except Open, which builds its brush
      // with c over clipRect instead. A state not listed leaves the brush null and skips the fill,
      // but the chevron is still drawn.
      if (link.State == ItemStateEnum.Normal)
        brush = gnThemeBase.d(gnThemeBase.TabHighlight(), gnThemeBase.TabShadow(), temp, flatMenu);
      else if (link.State == ItemStateEnum.Pressed)
        brush = gnThemeBase.d(gnThemeBase.AccentEdge(), gnThemeBase.AccentGlow(), temp, flatMenu);
      else if (link.State == ItemStateEnum.Open)
        brush = gnThemeBase.c(gnThemeBase.PanelFace(), gnThemeBase.IconFace(), clipRect, flatMenu);
      else if (link.State == ItemStateEnum.Hot)
        brush = gnThemeBase.d(gnThemeBase.SideFace(), gnThemeBase.TabEdge(), temp, flatMenu);
      if (brush != null)
        graphics.FillRegion(brush, r1);
      DrawLinkChevron(link, graphics, temp, pressedOrChecked);
    }

    protected override void DrawLinkChevron(CalviNixLink link, Graphics graphics, Rectangle r
      , bool pressedOrChecked)
    {
      Office2003Theme gnThemeBase = a((IStyledControl)link.CommandBar) as Office2003Theme;
      // Every mark is drawn twice: pen2 (BaseFace) offset 1 pixel right and down, then pen1 (b1)
      // at the base position. The pen2 copy shows only where pen1 does not cover it.
      Pen pen1 = gnThemeBase.c(gnThemeBase.b1());
      Pen pen2 = gnThemeBase.c(gnThemeBase.BaseFace());

      // A box taller than wide gets its drop marker 4 to 10 pixels above the bottom edge, made of
      // a bar and a three-row triangle. A box at least as wide as tall gets the rotated marker 4
      // to 10 pixels from the right edge.
      if (r.Height > r.Width)
      {
        graphics.DrawLine(pen2,
          r.X + 4,  
          r.Bottom - 9,
          r.X + 8,
          r.Bottom - 9);

        graphics.DrawLine(pen1,
          r.X + 3,
          r.Bottom - 10,
          r.X + 7,
          r.Bottom - 10);

        graphics.DrawLine(pen2,
          r.X + 4,
          r.Bottom - 6,
          r.X + 8,
          r.Bottom - 6);

        graphics.DrawLine(pen2,
          r.X + 5,
          r.Bottom - 5,
          r.X + 7,
          r.Bottom - 5);

        graphics.DrawLine(pen2,
          r.X + 6,
          r.Bottom - 5,
          r.X + 6,
          r.Bottom - 4);

        graphics.DrawLine(pen1,
          r.X + 3,
          r.Bottom - 7,
          r.X + 7,
          r.Bottom - 7);

        graphics.DrawLine( pen1,
          r.X + 4,
          r.Bottom - 6,
          r.X + 6,
          r.Bottom - 6);

        graphics.DrawLine(pen1,
          r.X + 5,
          r.Bottom - 6,
          r.X + 5,
          r.Bottom - 5);
        // Except on a CustomizeToolBarLink, two small hooked marks 4 pixels apart are added near
        // the top. RightToLeft draws mirrored shapes, shifted 1 pixel right.
        if (!(link is CustomizeToolBarLink))
        {
          //first pair        
          if (link.Bar.RightToLeft == RightToLeft.No)
          {
            graphics.DrawLine(pen2,
              r.X + 3,
              r.Y + 6,
              r.X + 3,
              r.Y + 8);

            graphics.DrawLine(pen2,
              r.X + 3,
              r.Y + 7,
              r.X + 4,
              r.Y + 7);

            graphics.DrawLine(pen1,
              r.X + 2,
              r.Y + 5,
              r.X + 2,
              r.Y + 7);

            graphics.DrawLine(pen1,
              r.X + 2,
              r.Y + 6,
              r.X + 3,
              r.Y + 6);
            //secon pair

            graphics.DrawLine(pen2,
              r.X + 7,
              r.Y + 6,
              r.X + 7,
              r.Y + 8);

            graphics.DrawLine(pen2,
              r.X + 7,
              r.Y + 7,
              r.X + 8,
              r.Y + 7);

            graphics.DrawLine(pen1,
              r.X + 6,
              r.Y + 5,
              r.X + 6,
              r.Y + 7);

            graphics.DrawLine(pen1,
              r.X + 6,
              r.Y + 6,
              r.X + 7,
              r.Y + 6);

          }
          else
          {   //first pair
            graphics.DrawLine(pen2,
              r.X + 4,
              r.Y + 6,
              r.X + 4,
              r.Y + 8);

            graphics.DrawLine(pen2,
              r.X + 3,
              r.Y + 7,
              r.X + 4,
              r.Y + 7);

            graphics.DrawLine(pen1,
              r.X + 3,
              r.Y + 5,
              r.X + 3,
              r.Y + 7);

            graphics.DrawLine(pen1,
              r.X + 2,
              r.Y + 6,
              r.X + 3,
              r.Y + 6);
            //secon pair

            graphics.DrawLine(pen2,
              r.X + 8,
              r.Y + 6,
              r.X + 8,
              r.Y + 8);

            graphics.DrawLine(pen2,
              r.X + 7,
              r.Y + 7,
              r.X + 8,
              r.Y + 7);

            graphics.DrawLine(pen1,
              r.X + 7,
              r.Y + 5,
              r.X + 7,
              r.Y + 7);

            graphics.DrawLine(pen1,
              r.X + 6,
              r.Y + 6,
              r.X + 7,
              r.Y + 6);
          }
        }
      }
      else 
      {
        graphics.DrawLine(pen2, 
          r.Right - 9, 
          r.Y + 4, 
          r.Right - 9,
          r.Y + 8);

        graphics.DrawLine(pen1,
          r.Right - 10,
          r.Y + 3, 
          r.Right - 10,
          r.Y + 7);

        graphics.DrawLine(pen2,
          r.Right - 6, 
          r.Y + 4,
          r.Right - 6,
          r.Y + 8);

        graphics.DrawLine(pen2, 
          r.Right - 5,
          r.Y + 5, 
          r.Right - 5,
          r.Y + 7);

        graphics.DrawLine(pen2,
          r.Right - 5,
          r.Y + 6,
          r.Right - 4,
          r.Y + 6);

        graphics.DrawLine(pen1, 
          r.Right - 7, 
          r.Y + 3, 
          r.Right - 7, 
          r.Y + 7);

        graphics.DrawLine(pen1, 
          r.Right - 6,
          r.Y + 4,
          r.Right - 6,
          r.Y + 6);

        graphics.DrawLine(pen1,
          r.Right - 6, 
          r.Y + 5,
          r.Right - 5,
          r.Y + 5);

        // In the wide layout the extra pair of marks is stacked vertically at Y+2 and Y+6, again
        // skipped for a CustomizeToolBarLink.
        if (!(link is CustomizeToolBarLink))
        {

          graphics.DrawLine(pen2,
            r.X + 6, 
            r.Y + 3,
            r.X + 8,
            r.Y + 3);

          graphics.DrawLine(pen2, 
            r.X + 7, 
            r.Y + 3, 
            r.X + 7,
            r.Y + 4);

          graphics.DrawLine(pen1,
            r.X + 5,
            r.Y + 2, 
            r.X + 7,
            r.Y + 2);

          graphics.DrawLine(pen1,
            r.X + 6,
            r.Y + 2,
            r.X + 6,
            r.Y + 3);

          graphics.DrawLine(pen2, 
            r.X + 6,
            r.Y + 7,
            r.X + 8,
            r.Y + 7);

          graphics.DrawLine(pen2,
            r.X + 7,
            r.Y + 7, 
            r.X + 7,
            r.Y + 8);

          graphics.DrawLine(pen1,
            r.X + 5, 
            r.Y + 6, 
            r.X + 7,
            r.Y + 6);

          graphics.DrawLine(pen1,
            r.X + 6,
            r.Y + 6,
            r.X + 6,
            r.Y + 7);
        }
     }
    }

    public override void DrawMenuBorder(CalviNixMenu menu, Graphics graphics, Rectangle r, GraphicsPath roundPath)
    {
      Office2003Theme gnThemeBase = a((IStyledControl)menu) as Office2003Theme;
      Pen pen = gnThemeBase.c(gnThemeBase.LightGlow());
      // Light lines run 1 pixel inside r along the top, right and bottom edges; the left edge gets
      // none. The rounded outline from roundPath is drawn last, on top.
      graphics.DrawLine(pen, r.X + 1, r.Y + 1, r.Right - 2, r.Y + 1);
      graphics.DrawLine(pen, r.Right - 2, r.Y + 1, r.Right - 2, r.Bottom - 2);
      graphics.DrawLine(pen, r.X + 1, r.Bottom - 2, r.Right - 2, r.Bottom - 2);
      graphics.DrawPath(gnThemeBase.c(gnThemeBase.IconShadow()), roundPath);
    }

    public override void DrawControlBackground(Control control, Rectangle r, Graphics graphics)
    {
      // Nothing is drawn unless l returns a value whose own l is an Office2003Theme,
      // SimulateMouseUp is non-null and the control has positive size.
      if (l() == null || !(l().l() is Office2003Theme))
        return;
      Office2003Theme gnThemeBase = a(l()) as Office2003Theme;
      if (l().SimulateMouseUp() != null && control.Width > 0 && control.Height > 0)
      {
        Rectangle rBkg = control.Bounds;
        // Uses the parent's client area, shifted left by the control's Left, as the gradient
        // rectangle, so the horizontal gradient lines up with the parent's. For example, a control
        // at Left 50 gets rBkg.X = -50. Only X is shifted; Y keeps the parent's value.
        if (control.Parent != null)
        {
          rBkg = control.Parent.ClientRectangle;
          rBkg.X -= control.Left;
        }
        Brush brush = gnThemeBase.c(gnThemeBase.FaceSurface(), gnThemeBase.HoverSurface(), rBkg,true);
        graphics.FillRectangle(brush, r);
      }
    }

    public override void DrawToolBarBackground(C1ToolBar toolBar, Rectangle r, Graphics graphics)
    {
      Office2003Theme gnThemeBase = a((IStyledControl)toolBar) as Office2003Theme;
      // Drop-down-menu toolbars get a plain LightGlow fill; all other toolbars get the gradient or
      // the ce override.
      if (toolBar.ToolBarStyle == ToolBarStyleEnum.DropDownMenu)
      {
        Brush brush = gnThemeBase.b(gnThemeBase.LightGlow());
        graphics.FillRectangle(brush, r);
      }
      else
      {
        if (!toolBar.Floating)
        {
          // For docked toolbars, eight small rectangles cut a 2-pixel step from each corner, so
          // FillRegion leaves rounded corners.
          Region r1 = new Region(r);
          r1.Exclude(new Rectangle(
            r.Left, 
            r.Top, 
            2,
            1));
          r1.Exclude(new Rectangle(
            r.Left,
            r.Top + 1,
            1,
            1));
          r1.Exclude(new Rectangle(
            r.Left,
            r.Bottom - 2,
            1,
            1));
          r1.Exclude(new Rectangle(
            r.Left,
            r.Bottom - 1,
            2,
            1));
          r1.Exclude(new Rectangle(
            r.Right - 2,
            r.Top,
            2,
            1));
          r1.Exclude(new Rectangle(
            r.Right - 1,
            r.Top + 1,
            1,
            1));
          r1.Exclude(new Rectangle(
            r.Right - 1,
            r.Bottom - 2,
            1,
            1));
          r1.Exclude(new Rectangle(
            r.Right - 2,
            r.Bottom - 1,
            2,
            1));

          bool horz = toolBar.Horizontal;
          // The gradient direction follows !Horizontal. A ce different from e replaces it with a
          // solid brush, as in DrawMainMenuBackground.
          Brush brush = gnThemeBase.c(gnThemeBase.ScrollSurface(), gnThemeBase.ScrollBorder(), r, !toolBar.Horizontal);
          if (gnThemeBase.ce() != gnThemeBase.e())
            brush = gnThemeBase.b(gnThemeBase.ce());
          graphics.FillRegion(brush, r1);

          Pen pen = gnThemeBase.c(gnThemeBase.TextTone());
          // With a customize button, the TextTone edge line stops 13 pixels early on that button's
          // side. For example, left-to-right from 0 to 200 the line runs from 2 to 185; vertical
          // toolbars always shorten the bottom end.
          int customizeOffs = toolBar.CustomizeButton ? GetCheckAreaWidth() : 0;
          if (horz)
          {
            if (toolBar.RightToLeft == RightToLeft.No)
              graphics.DrawLine(pen,
                r.Left + 2,
                r.Bottom - 1, 
                r.Right - 2 - customizeOffs,
                r.Bottom - 1);
            else
              graphics.DrawLine(pen,
                r.Left + 2 + customizeOffs,
                r.Bottom - 1, 
                r.Right - 2, 
                r.Bottom - 1);
          }
          else
          {
            graphics.DrawLine(pen,
              r.Right - 1,
              r.Top + 2, 
              r.Right - 1, 
              r.Bottom - 2 - customizeOffs);
          }
        }
        else
        {
          // Floating toolbars fill the full rectangle with no corner cuts and no edge line.
          Brush brush = gnThemeBase.c(gnThemeBase.ScrollSurface(), gnThemeBase.ScrollBorder(), r, !toolBar.Horizontal);
          if (gnThemeBase.ce() != gnThemeBase.e())
            brush = gnThemeBase.b(gnThemeBase.ce());
          graphics.FillRectangle(brush, r);
        }
      }
    }

    public override void DrawMainMenuBackground(C1MainMenu mainMenu, Rectangle r
      , Graphics graphics)
    {
      Office2003Theme gnThemeBase = a((IStyledControl)mainMenu) as Office2003Theme;
      Brush brush = null;
      // A ce different from e gives a solid brush; otherwise a FaceColor to HoverFace gradient is
      // built over r with true as its last argument.
      if (gnThemeBase.ce() != gnThemeBase.e())
      {
        brush = gnThemeBase.b(gnThemeBase.ce());
      }
      else
      {
        brush = gnThemeBase.c(gnThemeBase.FaceColor(), gnThemeBase.HoverFace(), r, true);
      }
      graphics.FillRectangle(brush, r);
    }

    /// <summary>
    /// Fills the rounded menu path with LightGlow; DrawMenuBorder later strokes the same kind of
    /// path on top.
    /// </summary>
    public override void FillMenuPath(CalviNixMenu bar, Graphics graphics, GraphicsPath roundPath)
    {
      Office2003Theme gnThemeBase = a((IStyledControl)bar) as Office2003Theme;
      Brush brush = gnThemeBase.b(gnThemeBase.LightGlow());
      graphics.FillPath(brush, roundPath);
    }
  }
}
