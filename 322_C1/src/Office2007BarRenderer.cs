/*
 * Paints command bars in an Office 2007 look: toolbar buttons, menu items, delimiters, arrows,
 * check marks, dragger grips and the backgrounds of toolbars, main menus and popup menus. It also
 * reports fixed pixel metrics that bar layout uses. Each draw call gets a VsdOffice2007 style
 * descriptor for its bar and takes colors from it. GetToolbarState turns a link's item state into
 * a TOOLBAR value, and GetBtnColors maps that value to a set of button colors. Most painting
 * branches on IsLegacyLayout: the legacy path draws themed borders around top-down brushes, and
 * the other path fills an inset area, then adds a three-sided inner border and a glow border. The
 * private helpers at the end choose a color set on the bar or menu when it differs from the style
 * default, and otherwise fall back to the style's menu colors.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using C1.Framework;
using C1.Util.Win;
using C1.Win.CalviNix;

/// <summary>
/// Holds no fields of its own, so every draw call works out its colors again from the style
/// descriptor of the bar it paints.
/// </summary>
internal class Office2007BarRenderer : CommandBarRenderer
{
    #region Ctor
    public Office2007BarRenderer(VisualStyle style)
        : base(style)
    {
    }
    #endregion
    #region Private methods
    /// <summary>
    /// The order of the tests decides the result. A checked command counts as TS_CHECKED only in
    /// the Normal state, so a checked command that is Pressed gives TS_PRESSED. A checked command
    /// that is Hot gives TS_HOTCHECKED. States not listed here, such as Dragged, stay TS_NORMAL.
    /// The disabled test runs last and overrides every earlier choice.
    /// </summary>
    private static TOOLBAR GetToolbarState(CalviNixLink link)
    {
        TOOLBAR to = TOOLBAR.TS_NORMAL;
        if (link.State == ItemStateEnum.Normal &&
            link.Command.Checked)
        {
            to = TOOLBAR.TS_CHECKED;
        }
        else if (link.State == ItemStateEnum.Pressed ||
            link.Command.Pressed)
        {
            to = TOOLBAR.TS_PRESSED;
        }
        else if (link.State == ItemStateEnum.Open)
        {
            to = TOOLBAR.TS_PRESSED;
        }
        else if (link.State == ItemStateEnum.Hot)
        {
            to = (link.Command.Checked) ? TOOLBAR.TS_HOTCHECKED : TOOLBAR.TS_HOT;
        }
        if (!link.Enabled)
        {
            to = TOOLBAR.TS_DISABLED;
        }
        return to;
    }
    #endregion
    #region Overriden virtual methods
    /// <summary>
    /// For a main menu the height is size plus the vertical padding plus 4. For example, size 16
    /// with 2 px padding above and below gives 16 + 4 + 4 = 24. Any other bar gets size + 10, but
    /// never less than the system menu height.
    /// </summary>
    public override int GetItemSize(ICalviNixBar bar, int size)
    {
        if (bar is C1MainMenu)
        {
            var mainMenu = (C1MainMenu)bar;
            return size + mainMenu.Padding.Vertical + 4;
        }
        else
            return Math.Max(size + 10, SystemInformation.MenuHeight);
    }
    public override int GetDragWidth()
    {
        return 7;
    }
    /// <summary>
    /// The values 6 and 3 are also hardcoded in DrawMenuItemRegion and DrawCommandDelimiter, so a
    /// change here has to be made there too.
    /// </summary>
    public override int GetDelimiterWidth(ICalviNixBar bar)
    {
        if (bar is C1ToolBar)
        {
            return 6;
        }
        return 3;
    }
    public override int GetToolbarPadding()
    {
        return 1;
    }
    public override int GetExtArrowWidth()
    {
        return 12;
    }
    public override bool HasMenuTab()
    {
        return false;
    }
    public override bool HasMenuShadow()
    {
        return true;
    }
    public override bool DependsOnThemes()
    {
        return false;
    }
    /// <summary>
    /// Shrinks the item bounds across the bar's thickness: 2 px on each side on toolbars and 1 px
    /// on other bars. For example, a horizontal toolbar item at (0,0,40,24) becomes (0,2,40,20),
    /// and on a vertical toolbar the same item becomes (2,0,36,24).
    /// </summary>
    public override Rectangle GetOutOffset(CalviNixLink link, Rectangle bounds)
    {
        Rectangle result = bounds;
        var bar = link.CommandBar;
        if (bar.Horizontal)
        {
            if (bar is C1ToolBar)
            {
                result = new Rectangle(bounds.Left, bounds.Top + 2, bounds.Width, bounds.Height - 4);
            }
            else
            {
                result = new Rectangle(bounds.Left, bounds.Top + 1, bounds.Width, bounds.Height - 2);
            }
        }
        else
        {
            if (bar is C1ToolBar)
            {
                result = new Rectangle(bounds.Left + 2, bounds.Top, bounds.Width - 4, bounds.Height);
            }
            else
            {
                result = new Rectangle(bounds.Left + 1, bounds.Top, bounds.Width - 2, bounds.Height);
            }
        }
        return result;
    }
    #endregion
    #region Draw methods overrides
    #region DrawCommandPicture, DrawCommandText
    /// <summary>
    /// When the rectangle is empty, or DrawCommandIcon reports that it has already drawn the icon,
    /// nothing more is painted. Otherwise the image is fitted into a rectangle inset by 1 px, and
    /// FitImageToRectangle adjusts that rectangle through ref before the image is drawn normally or
    /// through the disabled-image painter.
    /// </summary>
    public override void DrawCommandPicture(CalviNixLink link, Graphics g, Rectangle rect)
    {
        if ((rect.IsEmpty) || (DrawCommandIcon(link, g, rect, false)))
        {
            return;
        }
        Rectangle imageRect = rect;
        imageRect.Inflate(-1, -1);
        var image = VisualStyleRenderer.FitImageToRectangle(link.Command.Image,
            link.Command.GetEffectiveTransparentColor(), ref imageRect);
        if (link.Enabled)
        {
            g.DrawImage(image, imageRect, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel);
        }
        else
        {
            DrawDisabledImage(g, imageRect, image);
        }
    }
    /// <summary>
    /// On menu-like bars the default item is drawn in bold, or underlined when the bar font is
    /// already bold. A bar font that is already both bold and underlined is used as it is. ownFont
    /// records whether a new Font was made, so that only that font is disposed at the end.
    /// </summary>
    public override void DrawCommandText(CalviNixLink link, Graphics g, Rectangle rect)
    {
        var bar = link.CommandBar;
        var barLikeMenu = bar.BarLikeMenu;
        var isMenu = bar is CalviNixMenu;
        var isMainMenu = bar is C1MainMenu;
        var font = bar.Font;
        var ownFont = false;
        if (barLikeMenu)
        {
            if (link.DefaultItem)
            {
                if (!bar.Font.Bold)
                {
                    font = new Font(bar.Font, FontStyle.Bold);
                    ownFont = true;
                }
                else if (!bar.Font.Underline)
                {
                    font = new Font(bar.Font, FontStyle.Underline);
                    ownFont = true;
                }
            }
        }
        // The state chosen here selects the button color set whose Text color several of the
        // branches below fall back to.
        var style = GetStyleDescriptorAndCheck(link.CommandBar) as VsdOffice2007;
        var state = GetToolbarState(link);
        var colors = style.GetBtnColors(state);
        var text = PrepareText(link);
        Color foreColor = Color.Empty;
        // In legacy layout only a main menu item in the normal state takes the main-menu text
        // color; every other case uses the state's button text color.
        if (style.IsLegacyLayout)
        {
            foreColor = ((isMainMenu) && (state == TOOLBAR.TS_NORMAL)) ? style.MenuColor.MainText : colors.Text;
        }
        else
        {
            if (isMenu)
            {
                foreColor = GetForeColor(link, (VsdOffice2007)style, colors.Text);
            }
            else if (isMainMenu)
            {
                foreColor = GetDefaultForeColor(link, (VsdOffice2007)style, Color.Empty);
            }
            else if (barLikeMenu)
            {
                foreColor = colors.Text;
            }
            else
            {
                foreColor = GetDefaultForeColor(link, (VsdOffice2007)style, Color.Empty);
            }
            // When no custom color applies, a style ForeColor that differs from its default wins
            // over the button text color.
            if (foreColor.IsEmpty)
            {
                foreColor = (style.ForeColor != style.DefaultForeColor) ? style.ForeColor : colors.Text;
            }
        }
        Brush brush = style.CreateForeBrush(foreColor);
        g.DrawString(text, font, brush, rect, bar.TextFormat);
        // The shortcut text goes into the same rectangle but uses the bar's ShortcutFormat, so it
        // is laid out apart from the caption.
        if ((barLikeMenu) && (link.Command.Shortcut != Shortcut.None) && (link.Command.ShowShortcut))
        {
            g.DrawString(ShortcutHelper.GetCommandShortcutText(link.Command), font, brush, rect, bar.ShortcutFormat);
        }
        if (ownFont)
        {
            font.Dispose();
        }
    }
    /// <summary>
    /// Fills the whole caption rectangle with the caption-area color, then draws the caption text
    /// over it in the menu item text color.
    /// </summary>
    public override void DrawCaptionText(CalviNixLink link, Graphics g, Rectangle rect)
    {
        var bar = link.CommandBar;
        var style = GetStyleDescriptorAndCheck(link.CommandBar) as VsdOffice2007;
        Brush brush = null;
        brush = style.CreateBrush(style.MenuColor.CaptionArea);
        g.FillRectangle(brush, rect);
        brush = style.CreateForeBrush(style.MenuColor.ItemText);
        g.DrawString(CaptionText(link), bar.Font, brush, rect, BarAddIn.s_toolBarFormat);
    }
    #endregion
    #region DrawCommandRegion
    public override void DrawCommandRegion(CalviNixLink link, Graphics g, Rectangle bounds, Rectangle arrowBounds)
    {
        // A rectangle with zero width or height paints nothing and leaves early.
        if ((bounds.Width == 0) || (bounds.Height == 0))
        {
            return;
        }
        var style = GetStyleDescriptorAndCheck(link.CommandBar) as VsdOffice2007;
        var state = GetToolbarState(link);
        // Legacy layout has no separate hot-checked look, so that state is drawn with the hot
        // colors.
        if (style.IsLegacyLayout)
        {
            if (state == TOOLBAR.TS_HOTCHECKED)
            {
                state = TOOLBAR.TS_HOT;
            }
        }
        VsdOffice2007.BtnColors colors = style.GetBtnColors(state);
        Brush brush = null;
        Color backColor;
        Brush borderBrush;
        Rectangle fillRect;
        Color borderColor;
        Rectangle textRect;
        if (style.IsLegacyLayout)
        {
            fillRect = bounds;
            brush = style.CreateTopDownBrush(colors, fillRect, false);
            // In legacy layout the button and drop-down arrow kinds get one themed border around the whole
            // item. Only the split button goes on to paint the text and arrow parts apart, and
            // any other kind draws nothing.
            switch (link.ArrowKind)
            {
                case ArrowLayout.Button:
                case ArrowLayout.Dropdown:
                    CommandBarRenderer.DrawThemedBorder(g, bounds, brush, colors.Border, colors.ThemedCorners);
                    return;
                case ArrowLayout.Split:
                    break;
                default:
                    return;
            }
            // For a pressed menu command on a parked bar, the border color is set to transparent
            // just for this draw. It is put back afterwards so the colors object is left as it was
            // found.
            borderColor = colors.Border.Color;
            if ((link.Command is CalviNixMenu) && (link.CommandBar.BarIsParked) && state == TOOLBAR.TS_PRESSED)
                colors.Border.Color = Color.Transparent;
            CommandBarRenderer.DrawThemedBorder(g, bounds, brush, colors.Border, colors.ThemedCorners);
            if ((link.Command is CalviNixMenu) && (link.CommandBar.BarIsParked) && state == TOOLBAR.TS_PRESSED)
                colors.Border.Color = borderColor;
            // The text part is the bounds minus the arrow width. The arrow sits on the left in
            // right-to-left layout, so the text part moves right by the arrow width. For example,
            // bounds 40 wide with a 12 px arrow give a text part 28 wide, starting at X + 12 when
            // right-to-left.
            textRect = bounds;
            textRect.Width -= arrowBounds.Width;
            if (link.Bar.RightToLeft == RightToLeft.Yes)
            {
                textRect.X += arrowBounds.Width;
            }
            // When the item is hot, the part under the mouse gets the state brush, inset by the
            // border thickness so the border stays visible, and the other part gets the lighter
            // top-down colors. In any other state only the border drawn above is shown.
            if (link.IsOverArrow && state == TOOLBAR.TS_HOT)
            {
                fillRect = new Rectangle(arrowBounds.X + colors.Border.Thickness.Left, arrowBounds.Y + colors.Border.Thickness.Top, arrowBounds.Width - colors.Border.Thickness.Left - colors.Border.Thickness.Right,
                    arrowBounds.Height - colors.Border.Thickness.Top - colors.Border.Thickness.Bottom);
                g.FillRectangle(brush, fillRect);
                brush = style.CreateBrush(colors.LightTopDownColors, colors.TopDownPositions, bounds, false);
                g.FillRectangle(brush, textRect);
            }
            else
               if (!link.IsOverArrow && state == TOOLBAR.TS_HOT)
            {
                fillRect = new Rectangle(textRect.X + colors.Border.Thickness.Left, textRect.Y + colors.Border.Thickness.Top, textRect.Width - colors.Border.Thickness.Left - colors.Border.Thickness.Right,
                    textRect.Height - colors.Border.Thickness.Top - colors.Border.Thickness.Bottom);
                g.FillRectangle(brush, fillRect);
                brush = style.CreateBrush(colors.LightTopDownColors, colors.TopDownPositions, bounds, false);
                g.FillRectangle(brush, arrowBounds);
            }
            return;
        }
        // From here on the code paints the non-legacy layout.
        backColor = Color.Empty;
        borderBrush = null;
        Rectangle brushRect;
        // An idle main-menu item blends into the bar: it uses the custom BackColor if one is set,
        // otherwise the main-area color, instead of a gradient.
        if ((link.Bar is C1MainMenu) && (state == TOOLBAR.TS_NORMAL))
        {
            if (style.BackColor != style.DefaultBackColor)
            {
                brush = style.CreateBrush(style.BackColor);
            }
            else
            {
                brush = style.CreateBrush(style.MenuColor.MainArea);
            }
        }
        else
        {
            brushRect = bounds;
            brush = style.CreateTopDownBrush(colors, brushRect, false);
        }
        // A back color is chosen only for active states, through GetDefaultBackColor, or when the
        // style has a custom BackColor. An empty result keeps the gradient brushes.
        if ((state == TOOLBAR.TS_CHECKED) || (state == TOOLBAR.TS_HOTCHECKED) ||
            (state == TOOLBAR.TS_PRESSED) || (state == TOOLBAR.TS_HOT))
        {
            backColor = GetDefaultBackColor(link, style, backColor);
        }
        else if (style.BackColor != style.DefaultBackColor)
        {
            backColor = style.BackColor;
        }
        // Because && binds tighter than ||, this reads as (neither normal nor disabled) or dragged
        // or checked. An inflated item is shrunk by 1 px so the fill leaves room for the glow
        // border drawn at the end.
        bool inflated = (state != TOOLBAR.TS_NORMAL) && (state != TOOLBAR.TS_DISABLED) ||
            ((link.State == ItemStateEnum.Dragged) || (link.Command.Checked));
        if (inflated)
        {
            bounds.Inflate(-1, -1);
        }
        // A solid back color replaces both the fill brush and the brush used for the outer border.
        if (!backColor.IsEmpty)
        {
            brush = style.CreateBrush(backColor);
            borderBrush = style.CreateBrush(backColor, backColor, bounds, false);
        }
        else
        {
            borderBrush = style.CreateBrush(colors.TopDownColors, colors.TopDownPositions, bounds, false);
        }
        switch (link.ArrowKind)
        {
            case ArrowLayout.Button:
            case ArrowLayout.Dropdown:
                g.FillRectangle(brush, bounds);
                break;
            case ArrowLayout.Split:
                // In the split layout, brushRect is the text part, placed the same way as in the
                // legacy path. It is widened by 1 px when inflated so that it meets the arrow part
                // without a gap.
                brushRect = bounds;
                brushRect.Width -= arrowBounds.Width;
                if (link.Bar.RightToLeft == RightToLeft.Yes)
                {
                    brushRect.X += arrowBounds.Width;
                }
                if (inflated)
                    brushRect.Width++;
                if (link.IsOverArrow && state == TOOLBAR.TS_HOT)
                {
                    g.FillRectangle(brush, arrowBounds);
                    brush = style.CreateBrush(colors.LightTopDownColors, colors.TopDownPositions, bounds, false);
                    g.FillRectangle(brush, brushRect);
                }
                else if (!link.IsOverArrow && state == TOOLBAR.TS_HOT)
                {
                    g.FillRectangle(brush, brushRect);
                    brush = style.CreateBrush(colors.LightTopDownColors, colors.TopDownPositions, bounds, false);
                    g.FillRectangle(brush, arrowBounds);
                }
                else
                {
                    g.FillRectangle(brush, bounds);
                }
                break;
        }
        // The inner three-sided border is drawn on the shrunken bounds. The bounds are then grown
        // back to draw the outer glow border with borderBrush, using the first selected-border
        // color.
        if (inflated)
        {
            BorderPainter.DrawThreeSidedBorder(g, bounds, style.CreatePen(colors.InnerBorder));
            bounds.Inflate(1, 1);
            using (var pen = new Pen(borderBrush))
            {
                BorderPainter.DrawGlowBorder(g, bounds, pen, colors.SelBorderColors[0], true);
            }
        }
    }
    #endregion
    #region DrawMenuItemRegion
    /// <summary>
    /// The image bar is a strip imageBarWidth wide along the left edge of the item, or along the
    /// right edge in right-to-left layout. For example, an item at X = 0 that is 200 wide, with a
    /// 24 px image bar, gets its strip at X = 176 when right-to-left.
    /// </summary>
    public override void DrawMenuItemRegion(CalviNixLink link, Graphics g, Rectangle bounds, int imageBarWidth)
    {
        var style = GetStyleDescriptorAndCheck(link.CommandBar) as VsdOffice2007;
        Brush brush = null;
        var imageBarRect = new Rectangle(link.Bounds.X, link.Bounds.Y, imageBarWidth, link.Bounds.Height);
        if (link.Bar.RightToLeft == RightToLeft.Yes)
        {
            imageBarRect = new Rectangle(link.Bounds.Right - imageBarWidth, link.Bounds.Y, imageBarWidth, link.Bounds.Height);
        }
        // For a horizontal delimiter item, the strip starts below the delimiter band: 6 px on
        // toolbars, 3 px on other bars.
        if ((link.Delimiter) && !(link.VerticalSeparator))
        {
            var delimiterWidth = link.CommandBar is C1ToolBar ? 6 : 3;
            imageBarRect.Y += delimiterWidth;
            imageBarRect.Height -= delimiterWidth;
        }
        // The image-bar brush depends on the back image. With no back image and a normal link, the
        // strip gets a very light tint of the image-bar color. When the back image also covers the
        // image bar, a solid brush is used. Otherwise a fore brush is used.
        if (!link.IsRecentLink &&
            style.BackImage == null)
        {
            brush = style.CreateBrush(ControlPaint.LightLight(style.MenuColor.ImageBarArea));
        }
        else if (style.BackImage != null && style.BackImageInImageBar)
        {
            brush = style.CreateBrush(GetImageBarColor(((CalviNixMenu)link.Bar), style, ItemStateEnum.Normal));
        }
        else
        {
            brush = style.CreateForeBrush(GetImageBarColor(((CalviNixMenu)link.Bar), style, ItemStateEnum.Normal));
        }

        CalviNixMenu menu = link.Bar as CalviNixMenu;
        // Rounded corners are used only when the menu has no side caption. The first link rounds
        // its first corner and the last link its third; any other link passes a default Corners
        // value.
        if (menu != null && !menu.SideCaption.HasBounds && menu.Corners > 0)
        {
            Corners corners = default(Corners);
            if (link.ParentLinks[0] == link)
            {
                corners = new Corners(menu.Corners, 0, 0, 0);
            }
            else if (link.ParentLinks[link.ParentLinks.Count - 1] == link)
            {
                corners = new Corners(0, 0, menu.Corners, 0);
            }
            var path = DrawUtil.CreateRoundedRect(imageBarRect, corners);
            g.FillPath(brush, path);
        }
        else
        {
            g.FillRectangle(brush, imageBarRect);
        }

        // A vertical separator draws a line on the inner edge of the image bar: the right edge in
        // left-to-right layout, widened by 1 px, and the left edge in right-to-left layout.
        if ((link.VerticalSeparator))
        {
            var lineRect = imageBarRect;
            if (link.Bar.RightToLeft == RightToLeft.No)
            {
                lineRect.Width++;
                BorderPainter.DrawRightLine(g, lineRect, style.CreatePen(style.MenuColor.Separator));
            }
            else
            {
                BorderPainter.DrawLeftLine(g, lineRect, style.CreatePen(style.MenuColor.Separator));
            }
        }
        // The highlight is painted for hot or open items, and for every item when the layout is
        // legacy.
        if ((link.State == ItemStateEnum.Hot) || (link.State == ItemStateEnum.Open) || (style.IsLegacyLayout))
        {
            if (link.Enabled)
            {
                if (!style.IsLegacyLayout)
                {
                    var hiMenu = link.Bar as CalviNixMenu;
                    if (hiMenu != null && hiMenu.BackHiColor != style.DefaultBackHiColor)
                        brush = style.CreateBrush(hiMenu.BackHiColor);
                    else
                        brush = style.CreateBrush(style.MenuColor.SelItemColors, style.MenuColor.SelItemPositions, imageBarRect, false);
                    // The highlight fill is inset by 1 px. After it, the inner three-sided border
                    // is drawn, then the bounds are restored to draw the glow border in the
                    // selected-item border colors.
                    bounds.Inflate(-1, -1);
                    g.FillRectangle(brush, bounds);
                    BorderPainter.DrawThreeSidedBorder(g, bounds, style.CreatePen(style.MenuColor.SelItemColors[0]));
                    bounds.Inflate(1, 1);
                    brush = style.CreateBrush(style.MenuColor.SelItemBorder, style.MenuColor.SelItemPositions, imageBarRect, false);
                    using (var pen = new Pen(brush))
                    {
                        BorderPainter.DrawGlowBorder(g, bounds, pen, style.MenuColor.SelItemBorder[0], true);
                    }
                }
                else
                {
                    // An enabled legacy item gets a themed border from the button colors of its
                    // toolbar state, with hot-checked treated as hot.
                    var state = GetToolbarState(link);
                    if ((style.IsLegacyLayout) && (state == TOOLBAR.TS_HOTCHECKED))
                    {
                        state = TOOLBAR.TS_HOT;
                    }
                    VsdOffice2007.BtnColors colors = style.GetBtnColors(state);
                    var brushRect = bounds;
                    brush = style.CreateTopDownBrush(colors, brushRect, false);
                    CommandBarRenderer.DrawThemedBorder(g, bounds, brush, colors.Border, colors.ThemedCorners);
                }
            }
            else if (!style.IsLegacyLayout)
            {
                // A disabled item in non-legacy layout gets only the highlight borders, with no
                // fill, so it still shows as selected without looking active.
                bounds.Inflate(-1, -1);
                BorderPainter.DrawThreeSidedBorder(g, bounds, style.CreatePen(style.MenuColor.SelItemColors[0]));
                bounds.Inflate(1, 1);
                brush = style.CreateBrush(style.MenuColor.SelItemBorder, style.MenuColor.SelItemPositions, imageBarRect, false);
                using (var pen = new Pen(brush))
                {
                    BorderPainter.DrawGlowBorder(g, bounds, pen, style.MenuColor.SelItemBorder[0], true);
                }
            }
            else if (link.State == ItemStateEnum.Hot)
            {
                // A disabled legacy item that is hot gets a border in the hot colors. When the hot
                // border is 0 px thick, it is drawn 1 px thick, in gray if its color is
                // transparent, and both values are set back afterwards.
                VsdOffice2007.BtnColors hotColors = style.GetBtnColors(TOOLBAR.TS_HOT);
                brush = Brushes.Transparent;
                if (hotColors.Border.Thickness.All == 0)
                {
                    hotColors.Border.Thickness = new Padding(1);
                    var oldColor = hotColors.Border.Color;
                    if (hotColors.Border.Color == Color.Transparent)
                    {
                        hotColors.Border.Color = Color.Gray;
                    }
                    CommandBarRenderer.DrawThemedBorder(g, bounds, brush, hotColors.Border, hotColors.ThemedCorners);
                    hotColors.Border.Thickness = new Padding(0);
                    hotColors.Border.Color = oldColor;
                }
                else
                {
                    CommandBarRenderer.DrawThemedBorder(g, bounds, brush, hotColors.Border, hotColors.ThemedCorners);
                }
            }
        }
        // A pressed command gets a filled check area with a border, rounded when the menu has
        // corners. This cast assumes the bar is a CalviNixMenu.
        if (link.Command.Pressed)
        {
            // The check area is drawn in CheckRect instead of the item bounds, filled inset by 1
            // px and then outlined on the full rectangle.
            bounds = link.CheckRect;
            var checkMenu = (link.Bar as CalviNixMenu);
            if (checkMenu != null)
                brush = style.CreateForeBrush(GetCheckAreaColor(checkMenu, style, link.State));
            else
                brush = style.CreateForeBrush(style.MenuColor.CheckArea);
            bounds.Inflate(-1, -1);

            int cornerRadius = ((link.Bar as CalviNixMenu)).Corners;

            if (cornerRadius > 0)
            {
                var path = DrawUtil.CreateRoundedRect(bounds, cornerRadius);
                g.FillPath(brush, path);
            }
            else
            {
                g.FillRectangle(brush, bounds);
            }

            bounds.Inflate(1, 1);
            var pen = style.CreatePen(style.MenuColor.CheckBorder);
            if (cornerRadius > 0)
            {
                var path = DrawUtil.CreateRoundedRect(bounds, cornerRadius);
                g.DrawPath(pen, path);
            }
            else
            {
                BorderPainter.DrawGlowBorder(g, bounds, pen, style.MenuColor.CheckBorder, true);
            }
        }
    }
    #endregion
    #region DrawCommandDelimiter
    /// <summary>
    /// The delimiter occupies a band delimiterWidth thick across the item: 6 px on toolbars and 3
    /// px on other bars. The band is vertical on horizontal bars and horizontal otherwise.
    /// </summary>
    public override void DrawCommandDelimiter(CalviNixLink link, Graphics g)
    {
        var delimiterWidth = link.CommandBar is C1ToolBar ? 6 : 3;
        var rect = link.Bounds;
        var style = GetStyleDescriptorAndCheck(link.CommandBar) as VsdOffice2007;
        if (link.CommandBar.Horizontal)
        {
            rect = new Rectangle(rect.X, rect.Y, delimiterWidth, rect.Height);
        }
        else
        {
            rect = new Rectangle(rect.X, rect.Y, rect.Width, delimiterWidth);
        }
        var pen = style.CreatePen(style.MenuColor.Separator);
        Brush brush = null;
        var rightToLeft = (link.Bar.RightToLeft != RightToLeft.No);
        var menu = link.CommandBar as CalviNixMenu;
        if (menu != null)
        {
            var separateCheckBar = ((CalviNixMenu)link.CommandBar).SeparateCheckBar;
            // With a separate check bar the image bar is twice the default item size. For example,
            // a DefaultItemSize of 20 gives a 40 px strip.
            var imageBarWidth = link.CommandBar.DefaultItemSize;
            if (separateCheckBar)
            {
                imageBarWidth *= 2;
            }
            var imageBarRect = new Rectangle(rect.X, rect.Y, imageBarWidth, delimiterWidth);
            // In design mode a hot separator is highlighted across its whole bounds so that it can
            // be seen and picked.
            if ((link.IsSeparator) && (link.State == ItemStateEnum.Hot) && (link.Bar.DesignMode))
            {
                brush = style.CreateBrush(style.MenuColor.SelItemColors, style.MenuColor.SelItemPositions, imageBarRect, false);
                g.FillRectangle(brush, link.Bounds);
            }
            else
            {
                brush = style.CreateForeBrush(GetImageBarColor(menu, style, link.State));
                if ((link.VerticalSeparator))
                {
                    g.FillRectangle(brush, imageBarRect);
                }
                brush = style.CreateBrush(GetMenuBackColor(menu, style));
                // The part of the 3 px band beside the image bar is painted in the menu back
                // color. The band starts after the image bar in left-to-right layout and at rect.X
                // in right-to-left layout.
                g.FillRectangle(brush, rect.X + (rightToLeft ? 0 : imageBarWidth), rect.Y, rect.Width - imageBarWidth + 1, 3);
            }
            // The line is shortened by the horizontal padding. With a vertical separator it starts
            // after the image bar and the padding, except in right-to-left layout. Without one it
            // is indented by a quarter of the item size, 5 px for a size of 20.
            rect.Width -= link.CommandBar.PaddingH;
            if ((link.VerticalSeparator))
            {
                if (!rightToLeft)
                {
                    rect.X += (imageBarWidth + link.CommandBar.PaddingH);
                }
                rect.Width -= imageBarWidth;
            }
            else
            {
                rect.X += link.CommandBar.DefaultItemSize / 4;
                rect.Width -= link.CommandBar.DefaultItemSize / 4;
            }
            g.DrawLine(pen, rect.X, rect.Y + 1, rect.Right, rect.Y + 1);
            return;
        }
        if ((link.IsSeparator) && (link.State == ItemStateEnum.Hot) && (link.Bar.DesignMode))
        {
            brush = style.CreateBrush(style.MenuColor.SelItemColors, style.MenuColor.SelItemPositions, rect, false);
            g.FillRectangle(brush, link.Bounds);
        }

        VsdOffice2007.BtnColors colors = style.GetBtnColors(TOOLBAR.TS_NORMAL);
        pen = style.CreatePen(colors.OuterBorder);
        Pen innerPen = style.CreatePen(colors.InnerBorder);
        if (link.CommandBar.Horizontal)
        {
            g.DrawLine(pen, rect.X + 2, rect.Y + 4, rect.X + 2, rect.Bottom - 4);
            g.DrawLine(innerPen, rect.X + 3, rect.Y + 5, rect.X + 3, rect.Bottom - 3);
            return;
        }
        g.DrawLine(pen, rect.X + 4, rect.Y + 2, rect.Right - 4, rect.Y + 2);
        g.DrawLine(innerPen, rect.X + 5, rect.Y + 3, rect.Right - 3, rect.Y + 3);
    }
    #endregion
    #region DrawCommandDropDownArrow
    public override void DrawCommandDropDownArrow(CalviNixLink link, Graphics g, Rectangle rect, bool drawSplitter)
    {
        var style = GetStyleDescriptorAndCheck(link.CommandBar) as VsdOffice2007;
        var state = GetToolbarState(link);
        VsdOffice2007.BtnColors colors = style.GetBtnColors(state);
        // The splitter line between the button and the arrow goes on the arrow's left edge, or on
        // its right edge in right-to-left layout, inset by 1 px at the top and 2 px at the bottom.
        if (drawSplitter)
        {
            if (link.Bar.RightToLeft == RightToLeft.No)
            {
                g.DrawLine(style.CreatePen(colors.OuterBorder), rect.X, rect.Y + 1, rect.X, rect.Bottom - 2);
            }
            else
            {
                g.DrawLine(style.CreatePen(colors.OuterBorder), rect.Right, rect.Y + 1, rect.Right, rect.Bottom - 2);
            }
        }
        // The arrow is drawn twice: first in the shadow color 1 px lower, then in the arrow color
        // at the original position, which leaves a shadow under it.
        rect.Offset(0, 1);
        SysImages.DrawDownArrow(g, colors.ArrowShadow, rect);
        rect.Offset(0, -1);
        SysImages.DrawDownArrow(g, colors.Arrow, rect);
    }
    #endregion
    #region DrawSubMenuArrow
    public override void DrawSubMenuArrow(CalviNixLink link, Graphics g, Rectangle rect)
    {
        var style = GetStyleDescriptorAndCheck(link.CommandBar) as VsdOffice2007;
        // The submenu arrow points right, or left in right-to-left layout.
        if (link.Bar.RightToLeft == RightToLeft.No)
        {
            SysImages.DrawSubmenuArrow(g, style.MenuColor.SubmenuArrow, rect);
        }
        else
        {
            SysImages.DrawSubmenuArrowLeft(g, style.MenuColor.SubmenuArrow, rect);
        }
    }
    #endregion
    #region DrawToolBarDragger
    /// <summary>
    /// Draws grip dots every 4 px along the bar. The area is cut by 4 px across its length so that
    /// the last dot fits. For example, on a horizontal toolbar with rect.Y = 0 and height 24, the
    /// area ends at Y = 20 and dots fall at Y = 4, 8, 12 and 16.
    /// </summary>
    public override void DrawToolBarDragger(C1ToolBar toolBar, Graphics g, Rectangle rect)
    {
        var horizontal = toolBar.Horizontal;
        var area = rect;
        var point = new Point(rect.X + 3, rect.Y + 4);
        if (horizontal)
        {
            area.Height -= 4;
        }
        else
        {
            point = new Point(rect.X + 4, rect.Y + 3);
            area.Width -= 4;
        }
        var dx = horizontal ? 0 : 4;
        var dy = horizontal ? 4 : 0;
        var style = GetStyleDescriptorAndCheck(toolBar) as VsdOffice2007;
        VsdOffice2007.BtnColors colors = style.GetBtnColors(TOOLBAR.TS_NORMAL);
        var innerBrush = style.CreateForeBrush(colors.InnerBorder);
        var outerBrush = style.CreateForeBrush(colors.OuterBorder);
        while (area.Contains(point))
        {
            // The inner-color square is placed 1 px right and down, and the outer-color square
            // drawn over it, so each dot shows a light edge on its lower right.
            g.FillRectangle(innerBrush, new Rectangle(point.X + 1, point.Y + 1, 2, 2));
            g.FillRectangle(outerBrush, new Rectangle(point.X, point.Y, 2, 2));
            point.Offset(dx, dy);
        }
    }
    #endregion
    #region DrawCheckMark
    public override void DrawCheckMark(CalviNixLink link, Graphics g, Rectangle rect)
    {
        var style = GetStyleDescriptorAndCheck(link.CommandBar) as VsdOffice2007;
        var points = new Point[3];
        // The check mark is scaled from the rectangle width. For width 16: step = 2, tail = 2 and
        // half = 8. The corner point is at (Left+7, Top+10), the start at (Left+5, Top+8) and the
        // end at (Left+11, Top+6).
        int step = rect.Width / 6;
        int tail = rect.Width / 8;
        int half = rect.Width / 2;
        points[1].X = rect.Left + rect.Width / 2 - rect.Width / 10;
        points[1].Y = rect.Top + half + step;
        points[0].X = points[1].X - step;
        points[0].Y = points[1].Y - step;
        points[2].X = points[0].X + step * 2 + tail;
        points[2].Y = points[1].Y - step - tail;
        Brush brush = null;
        var menu = (link.Bar as CalviNixMenu);
        if (menu != null)
            brush = style.CreateForeBrush(GetCheckAreaColor(menu, style, link.State));
        else
            brush = style.CreateForeBrush(style.MenuColor.CheckArea);

        // The background is filled inset by 1 px and then outlined on the restored rectangle, so
        // the border is not covered by the fill.
        rect.Inflate(-1, -1);

        // This cast assumes the link's bar is a CalviNixMenu.
        int cornerRadius = ((link.Bar as CalviNixMenu)).Corners;

        if (cornerRadius > 0)
        {
            var path = DrawUtil.CreateRoundedRect(rect, cornerRadius);
            g.FillPath(brush, path);
        }
        else
        {
            g.FillRectangle(brush, rect);
        }

        Color checkColor = style.MenuColor.CheckMark;
        // The mark is a 2 px polyline. Its color comes from GetForeColor, which falls back to the
        // style's check-mark color.
        g.DrawLines(style.CreatePen(GetForeColor(link, style, checkColor), 2f), points);
        var borderColor = style.MenuColor.CheckBorder;
        rect.Inflate(1, 1);
        if (cornerRadius > 0)
        {
            var path = DrawUtil.CreateRoundedRect(rect, cornerRadius);
            g.DrawPath(style.CreatePen(borderColor), path);
        }
        else
        {
            // The glow flag follows the layout: on for non-legacy and off for legacy.
            BorderPainter.DrawGlowBorder(g, rect, style.CreatePen(borderColor), borderColor, !style.IsLegacyLayout);
        }
    }
    #endregion
    #region DrawToolBarExtension
    public override void DrawToolBarExtension(CalviNixLink link, Graphics g, Rectangle rect)
    {
        // The same rectangle is passed as both the bounds and the arrow bounds, so the button
        // background covers the whole extension area before the glyph is drawn.
        DrawCommandRegion(link, g, rect, rect);
        DrawBarExtension(link, g, rect, false);
    }
    protected override void DrawBarExtension(CalviNixLink link, Graphics g, Rectangle c, bool pressed)
    {
        var style = GetStyleDescriptorAndCheck(link.CommandBar) as VsdOffice2007;
        var state = GetToolbarState(link);
        VsdOffice2007.BtnColors colors = style.GetBtnColors(state);
        Pen arrowPen = style.CreatePen(colors.Arrow);
        Pen shadowPen = style.CreatePen(colors.ArrowShadow);
        // A bar that is taller than it is wide draws the glyph near the bottom of the area;
        // otherwise it goes at the right edge. Each shape is drawn in the shadow pen offset by 1
        // px, then in the arrow pen.
        if (c.Height > c.Width)
        {
            g.DrawLine(shadowPen, c.X + 4, c.Bottom - 9, c.X + 8, c.Bottom - 9);
            g.DrawLine(arrowPen, c.X + 3, c.Bottom - 10, c.X + 7, c.Bottom - 10);
            g.DrawLine(shadowPen, c.X + 4, c.Bottom - 6, c.X + 8, c.Bottom - 6);
            g.DrawLine(shadowPen, c.X + 5, c.Bottom - 5, c.X + 7, c.Bottom - 5);
            g.DrawLine(shadowPen, c.X + 6, c.Bottom - 5, c.X + 6, c.Bottom - 4);
            g.DrawLine(arrowPen, c.X + 3, c.Bottom - 7, c.X + 7, c.Bottom - 7);
            g.DrawLine(arrowPen, c.X + 4, c.Bottom - 6, c.X + 6, c.Bottom - 6);
            g.DrawLine(arrowPen, c.X + 5, c.Bottom - 6, c.X + 5, c.Bottom - 5);
            // A customize link shows only the first part of the glyph; every other link adds the
            // second pair of marks.
            if (!(((object)link) is ToolBarCustomizeLink))
            {
                if (link.Bar.RightToLeft == RightToLeft.No)
                {
                    g.DrawLine(shadowPen, c.X + 3, c.Y + 6, c.X + 3, c.Y + 8);
                    g.DrawLine(shadowPen, c.X + 3, c.Y + 7, c.X + 4, c.Y + 7);
                    g.DrawLine(arrowPen, c.X + 2, c.Y + 5, c.X + 2, c.Y + 7);
                    g.DrawLine(arrowPen, c.X + 2, c.Y + 6, c.X + 3, c.Y + 6);
                    g.DrawLine(shadowPen, c.X + 7, c.Y + 6, c.X + 7, c.Y + 8);
                    g.DrawLine(shadowPen, c.X + 7, c.Y + 7, c.X + 8, c.Y + 7);
                    g.DrawLine(arrowPen, c.X + 6, c.Y + 5, c.X + 6, c.Y + 7);
                    g.DrawLine(arrowPen, c.X + 6, c.Y + 6, c.X + 7, c.Y + 6);
                }
                else
                {
                    // In right-to-left layout the same marks are drawn shifted to mirror the
                    // left-to-right layout.
                    g.DrawLine(shadowPen, c.X + 4, c.Y + 6, c.X + 4, c.Y + 8);
                    g.DrawLine(shadowPen, c.X + 3, c.Y + 7, c.X + 4, c.Y + 7);
                    g.DrawLine(arrowPen, c.X + 3, c.Y + 5, c.X + 3, c.Y + 7);
                    g.DrawLine(arrowPen, c.X + 2, c.Y + 6, c.X + 3, c.Y + 6);
                    g.DrawLine(shadowPen, c.X + 8, c.Y + 6, c.X + 8, c.Y + 8);
                    g.DrawLine(shadowPen, c.X + 7, c.Y + 7, c.X + 8, c.Y + 7);
                    g.DrawLine(arrowPen, c.X + 7, c.Y + 5, c.X + 7, c.Y + 7);
                    g.DrawLine(arrowPen, c.X + 6, c.Y + 6, c.X + 7, c.Y + 6);
                }
            }
        }
        else
        {
            g.DrawLine(shadowPen, c.Right - 9, c.Y + 4, c.Right - 9, c.Y + 8);
            g.DrawLine(arrowPen, c.Right - 10, c.Y + 3, c.Right - 10, c.Y + 7);
            g.DrawLine(shadowPen, c.Right - 6, c.Y + 4, c.Right - 6, c.Y + 8);
            g.DrawLine(shadowPen, c.Right - 5, c.Y + 5, c.Right - 5, c.Y + 7);
            g.DrawLine(shadowPen, c.Right - 5, c.Y + 6, c.Right - 4, c.Y + 6);
            g.DrawLine(arrowPen, c.Right - 7, c.Y + 3, c.Right - 7, c.Y + 7);
            g.DrawLine(arrowPen, c.Right - 6, c.Y + 4, c.Right - 6, c.Y + 6);
            g.DrawLine(arrowPen, c.Right - 6, c.Y + 5, c.Right - 5, c.Y + 5);
            if (!(((object)link) is ToolBarCustomizeLink))
            {
                g.DrawLine(shadowPen, c.X + 6, c.Y + 3, c.X + 8, c.Y + 3);
                g.DrawLine(shadowPen, c.X + 7, c.Y + 3, c.X + 7, c.Y + 4);
                g.DrawLine(arrowPen, c.X + 5, c.Y + 2, c.X + 7, c.Y + 2);
                g.DrawLine(arrowPen, c.X + 6, c.Y + 2, c.X + 6, c.Y + 3);
                g.DrawLine(shadowPen, c.X + 6, c.Y + 7, c.X + 8, c.Y + 7);
                g.DrawLine(shadowPen, c.X + 7, c.Y + 7, c.X + 7, c.Y + 8);
                g.DrawLine(arrowPen, c.X + 5, c.Y + 6, c.X + 7, c.Y + 6);
                g.DrawLine(arrowPen, c.X + 6, c.Y + 6, c.X + 6, c.Y + 7);
            }
        }
    }
    #endregion
    #region DrawMenuBarBorder
    /// <summary>
    /// Non-legacy menus get one rounded border in the menu border color. Legacy menus draw a
    /// rounded outline 1 px smaller in width and height plus the given path, and use BackColor when
    /// the border color is transparent, the same fallback GetBorderColor applies.
    /// </summary>
    public override void DrawMenuBarBorder(CalviNixMenu menu, Graphics g, Rectangle rect, GraphicsPath path)
    {
        var style = GetStyleDescriptorAndCheck(menu) as VsdOffice2007;
        Pen pen;
        GraphicsPath roundedPath;
        if (!style.IsLegacyLayout)
        {
            pen = style.CreatePen(style.MenuColor.Border);
            roundedPath = DrawUtil.CreateRoundedRect(rect, menu.Corners);
            g.DrawPath(pen, roundedPath);
        }
        else
        {
            var borderPen = style.CreatePen(style.MenuColor.Border == Color.Transparent ? style.BackColor : style.MenuColor.Border);
            var outerPath = DrawUtil.CreateRoundedRect(new Rectangle(rect.X, rect.Y, rect.Width - 1, rect.Height - 1), menu.Corners);
            g.DrawPath(borderPen, outerPath);
            g.DrawPath(borderPen, path);
        }
    }
    #endregion
    #region GetBorderColor
    public override Color GetBorderColor(CalviNixMenu menu)
    {
        var style = GetStyleDescriptorAndCheck(menu) as VsdOffice2007;
        if (style.MenuColor.Border != Color.Transparent)
        {
            return style.MenuColor.Border;
        }
        return style.BackColor;
    }
    #endregion
    #region FillDockRegion
    public override void FillDockRegion(Control control, Rectangle rect, Graphics g)
    {
        // Paints only when a control bar exists whose style descriptor is a VsdOffice2007, and
        // only when the control has a positive width and height.
        if (ControlBar == null ||
            !(ControlBar.StyleDescriptor is VsdOffice2007))
        {
            return;
        }
        var style = GetStyleDescriptorAndCheck(ControlBar) as VsdOffice2007;
        if ((ControlBar.Control != null) &&
            (control.Width > 0) && (control.Height > 0))
        {
            Brush brush = style.CreateBrush(style.MenuColor.MainArea);
            g.FillRectangle(brush, rect);
        }
    }
    #endregion
    #region SolidBackground
    public override bool SolidBackgound
    {
        get
        {
            return false;
        }
    }
    #endregion
    #region FillToolBarRegion
    public override void FillToolBarRegion(C1ToolBar toolBar, Rectangle rect, Graphics g)
    {
        var style = GetStyleDescriptorAndCheck(toolBar) as VsdOffice2007;
        Brush brush;
        Color borderColor;
        // A drop-down-menu toolbar is filled like a menu: the item-area color inset by 1 px, with
        // a glow border in the menu border color.
        if ((toolBar.ToolBarStyle == ToolBarStyleEnum.DropDownMenu))
        {
            rect.Inflate(-1, -1);
            brush = style.CreateBrush(style.MenuColor.ItemArea);
            g.FillRectangle(brush, rect);
            rect.Inflate(1, 1);
            borderColor = style.MenuColor.Border;
            BorderPainter.DrawGlowBorder(g, rect, style.CreatePen(borderColor), borderColor, true);
            return;
        }

        // The brush is chosen by priority: a custom style BackColor beats everything, then a
        // top-down gradient for auto-sized bars, and otherwise the flat main-area color.
        VsdOffice2007.BtnColors colors = style.BarColors;
        if (toolBar.AutoSize)
        {
            brush = style.CreateTopDownBrush(colors, rect, false);
        }
        else
        {
            brush = style.CreateBrush(style.MenuColor.MainArea);
        }
        if ((style.BackColor != style.DefaultBackColor))
        {
            brush = style.CreateBrush(style.BackColor);
        }
        Color outerBorder = colors.OuterBorder;
        if ((style.IsLegacyLayout))
        {
            CommandBarRenderer.DrawThemedBorder(g, rect, brush, colors.Border, colors.ThemedCorners);
            return;
        }
        // With no border width or an empty outer border color, the whole rectangle is filled.
        // Otherwise the fill is inset by 1 px to make room for the glow border.
        if ((toolBar.Border.Width == 0) || (outerBorder.IsEmpty))
        {
            g.FillRectangle(brush, rect);
            return;
        }
        rect.Inflate(-1, -1);
        g.FillRectangle(brush, rect);
        rect.Inflate(1, 1);
        BorderPainter.DrawGlowBorder(g, rect, style.CreatePen(outerBorder), outerBorder, true);
    }
    #endregion
    #region FillMainMenuRegion
    public override void FillMainMenuRegion(C1MainMenu mainMenu, Rectangle rect, Graphics g)
    {
        // Uses the custom style BackColor when it differs from the default, otherwise the
        // main-area color.
        var style = GetStyleDescriptorAndCheck(mainMenu) as VsdOffice2007;
        Brush brush = null;
        if (style.BackColor != style.DefaultBackColor)
        {
            brush = style.CreateBrush(style.BackColor);
        }
        else
        {
            brush = style.CreateBrush(style.MenuColor.MainArea);
        }
        g.FillRectangle(brush, rect);
    }
    #endregion
    public override void FillMenuBarRegion(CalviNixMenu menu, Graphics g, GraphicsPath path)
    {
        var style = GetStyleDescriptorAndCheck(menu) as VsdOffice2007;
        // Fills the menu outline path with the menu's own back color, or the item-area color.
        Brush brush = style.CreateBrush(GetMenuBackColor(menu, style));
        g.FillPath(brush, path);
    }
    #endregion
    #region Private helper methods
    /// <summary>
    /// A disabled link always gets the disabled color. In the Normal state a custom bar ForeColor
    /// wins. In the Hot, Pressed and Open states the bar's ForeHiColor wins unless it equals
    /// SystemColors.Highlight or the style default. Any other case returns defaultColor, or the
    /// style ForeColor when defaultColor is null.
    /// </summary>
    private Color GetForeColor(CalviNixLink link, VisualStyleDescriptor style, Color? defaultColor = null)
    {
        if (!link.Enabled)
        {
            return style.ForeDisColor;
        }
        switch (link.State)
        {
            case ItemStateEnum.Normal:
                if (((IC1StyledControl)link.Bar).ForeColor != style.DefaultForeColor)
                {
                    return ((IC1StyledControl)link.Bar).ForeColor;
                }
                break;
            case ItemStateEnum.Hot:
            case ItemStateEnum.Pressed:
            case ItemStateEnum.Open:
                if (((IC1StyledControl)link.Bar).ForeHiColor !=
                    SystemColors.Highlight &&
                    ((IC1StyledControl)link.Bar).ForeHiColor != style.DefaultForeHiColor)
                {
                    return ((IC1StyledControl)link.Bar).ForeHiColor;
                }
                break;
        }
        Color? color = defaultColor;
        return color ?? style.ForeColor;
    }
    private Color GetMenuBackColor(CalviNixMenu menu, VsdOffice2007 style)
    {
        // A null menu, or a menu still using the default back color, gets the style's item-area
        // color.
        if ((menu != null) &&
            (menu.BackColor != style.DefaultBackColor))
        {
            return menu.BackColor;
        }
        return style.MenuColor.ItemArea;
    }
    private Color GetImageBarColor(CalviNixMenu menu, VsdOffice2007 style, ItemStateEnum state)
    {
        // A null menu gets the image-bar color. A hot item prefers a custom BackHiColor, then any
        // item prefers a custom BackColor, and the image-bar color comes last.
        if (menu == null)
        {
            return style.MenuColor.ImageBarArea;
        }
        if (state == ItemStateEnum.Hot)
        {
            if ((menu.BackHiColor != style.DefaultBackHiColor))
                return menu.BackHiColor;
        }
        if ((menu.BackColor != style.DefaultBackColor))
        {
            return menu.BackColor;
        }
        return style.MenuColor.ImageBarArea;
    }
    private Color GetCheckAreaColor(CalviNixMenu menu, VsdOffice2007 style, ItemStateEnum state)
    {
        // Same order as GetImageBarColor, but the final fallback is the check-area color; a null
        // menu still gets the image-bar color.
        if (menu == null)
        {
            return style.MenuColor.ImageBarArea;
        }
        if (state == ItemStateEnum.Hot)
        {
            if ((menu.BackHiColor != style.DefaultBackHiColor))
                return menu.BackHiColor;
        }
        if ((menu.BackColor != style.DefaultBackColor))
        {
            return menu.BackColor;
        }
        return style.MenuColor.CheckArea;
    }
    #endregion
}
