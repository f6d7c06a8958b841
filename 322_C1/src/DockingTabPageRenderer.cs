/*
 * Paints the parts of a docking tab control from the style object of the tab it wraps: the tab
 * area background and borders, pinned tabs, auto-hidden (unpinned) tabs, page captions, and the
 * caption and tab-area buttons. The constructor stores that tab and one box renderer, and all
 * drawing methods share both; DockingStyle reads the tab's Style again on each call. A draw method
 * first works out a state (disabled, pressed, hot, selected or a caption state) and picks the
 * matching style entry through GetButtonStyle, GetTabStyle, GetUnpinnedTabStyle or
 * GetCaptionStyle. It then draws the background and puts the image, glyph or text over it. The tab
 * window argument supplies layout rectangles, user-set colors that override style values, and
 * whether scrolling is possible.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using C1.Win.CalviNix;
using C1.Win.CalviNix.Docking.Drawing;
using C1.Win.CalviNix.Docking.Style;
using System.Drawing.Design;

/// <summary>
/// Renders the instance of <see cref="C1DockingTab"/>.
/// </summary>
internal class DockingTabPageRenderer : IDockingTabRenderer, IDockingTabPageRenderer
{
    /// <summary>
    /// The tab being rendered. Its Style supplies colors, corners and per-state styles through
    /// DockingStyle, and its HotPage, ElementPressed, HasBackgroundImage, Alignment and
    /// TextDirection steer several drawing choices.
    /// </summary>
    private readonly IDockingTab _dockingTab;
    /// <summary>
    /// Created once in the constructor and reused by every method that draws a themed box: buttons,
    /// tabs and captions.
    /// </summary>
    private readonly BoxRenderer _boxRenderer;

    #region Public Members

    /// <summary>
    /// Creates an instance of <see cref="DockingTabPageRenderer"/> class for rendering <paramref name="dockingTab"/> instance.
    /// </summary>
    /// <param name="dockingTab">DockingTab instance to be rendered.</param>
    public DockingTabPageRenderer(IDockingTab dockingTab)
    {
        // Null is rejected at construction, so DockingStyle, CurrentTab and the drawing methods
        // can dereference the field without checks.
        if (dockingTab == null)
        {
            throw new ArgumentNullException("dockingTab");
        }

        this._dockingTab = dockingTab;
        this._boxRenderer = new BoxRenderer();
    }

    /// <summary>
    /// Gets style of IDockingTab instance.
    /// </summary>
    public IDockingTabStyle DockingStyle
    {
        get { return this._dockingTab.Style; }
    }

    /// <summary>
    /// Gets IDockingTab instance which is rendered by this renderer.
    /// </summary>
    public IDockingTab CurrentTab
    {
        get { return this._dockingTab; }
    }

    /// <summary>
    /// Gets the page renderer.
    /// </summary>
    public IDockingTabPageRenderer PageRenderer
    {
        // Returns this same object, because the class implements both the tab renderer and the
        // page renderer interfaces.
        get { return this; }
    }

    /// <summary>
    /// A Tab.Spacing of -1 in the style falls back to the tab window's Indent. For example, Spacing
    /// 4 returns 4, while Spacing -1 with Indent 6 returns 6.
    /// </summary>
    public int GetEndIndent(C1DockingTab tabWnd)
    {
        int indent = this.DockingStyle.Tab.Spacing;
        if (indent == -1)
        {
            indent = tabWnd.Indent;
        }

        return indent;
    }

    /// <summary>
    /// Uses the same rule as GetEndIndent, so both ends of the tab strip get the same indent.
    /// </summary>
    public int GetStartIndent(C1DockingTab tabWnd)
    {
        int indent = this.DockingStyle.Tab.Spacing;
        if (indent == -1)
        {
            indent = tabWnd.Indent;
        }

        return indent;
    }

    /// <summary>
    /// Every tab gets a zero margin whatever its index. The style's TabMargin is applied later, in
    /// DrawTabBackground.
    /// </summary>
    public Point GetTabMargin(int index)
    {
        return new Point(0, 0);
    }

    /// <summary>
    /// Every tab gets the same TabsSpacing from the style; the index does not change the result.
    /// </summary>
    public int GetTabSpace(int index)
    {
        return this.DockingStyle.TabArea.TabsSpacing;
    }

    public int GetTabCorner(C1DockingTab tabWnd)
    {
        return this.DockingStyle.Corners.Tab;
    }

    /// <summary>
    /// Resolves the color in three steps. A user-set TabAreaBackColor wins over the style's
    /// TabArea.BackColor. If the chosen color is empty, the parent's back color is used when the
    /// tab area color still equals the control default and a parent exists. Otherwise a lightened
    /// form of the control's own back color is returned.
    /// </summary>
    public Color GetTabAreaColor(C1DockingTab tabWnd)
    {
        Color color;
        // By the designer's ShouldSerialize convention this reports that the property was changed
        // from its default, so a color the user set outranks the style.
        if (tabWnd.ShouldSerializeTabAreaBackColor())
        {
            color = tabWnd.TabAreaBackColor;
        }
        else
        {
            color = this.DockingStyle.TabArea.BackColor;
        }

        if (!color.IsEmpty)
        {
            return color;
        }

        // Borrowing the parent's color makes an unstyled tab area blend with its container.
        if (tabWnd.TabAreaBackColor == tabWnd.GetDefaultBackColor() &&
            tabWnd.Parent != null)
        {
            return tabWnd.Parent.BackColor;
        }

        return ControlPaint.Light(tabWnd.BackColor);
    }

    public Rectangle InflateBorder(C1DockingTab tabWnd, Rectangle rect)
    {
        // Delegates to the shared static helper, so this renderer and DockingTabRenderer inflate
        // for borders in the same way.
        return DockingTabRenderer.SInflateBorder(tabWnd, rect);
    }

    #endregion

    #region IDockingTabPageRenderer Members

    /// <summary>
    /// Draws an unpinned page background.
    /// </summary>
    /// <returns>True if already painted in one step, otherwise False</returns>
    public bool DrawPageBackground(C1DockingTabPage dockingTabPage, Graphics g, Rectangle imageRectangle)
    {
        // Paints nothing here and returns false, which by the contract above means the background
        // was not painted in one step.
        return false;
    }

    /// <summary>
    /// Draws the DockingTabPage caption for the pinned state.
    /// </summary>
    /// <param name="tabWnd">C1DockingTab instance to draw on.</param>
    /// <param name="g">Graphics to draw on.</param>
    /// <param name="page">TabPage which caption should be drawn.</param>
    public void DrawTabCaption(C1DockingTab tabWnd, Graphics g, C1DockingTabPage page, bool autoHidden)
    {
        // The caption state is computed once and passed to all three steps, so background, text
        // and trail image use the same style. The order matters because text and trail image are
        // painted over the background.
        CaptionState captionState = page.GetCaptionState();
        this.DrawTabCaptionBackground(g, page, captionState);
        this.DrawTabCaptionText(g, page, captionState);
        this.DrawTabCaptionTrailImage(g, page, captionState);
    }

    /// <summary>
    /// Draws the pin button.
    /// </summary>
    /// <param name="tabWnd">C1DockingTab instance to draw on.</param>
    /// <param name="g">Graphics to draw on.</param>
    /// <param name="page">Dock Tab Page to which button relates to.</param>
    /// <param name="pressed">True if the button is pressed.</param>
    /// <param name="hot">True if the button is hot.</param>
    /// <param name="pinned">True if the page is pinned.</param>
    public void DrawPinButton(C1DockingTab tabWnd, Graphics g, C1DockingTabPage page, bool pressed, bool hot, bool pinned, bool forceHot)
    {
        // The button box takes its style from the caption style's Button group for the current
        // caption state; the glyph is tinted with the caption fore color in
        // DrawCaptionButtonImage.
        CaptionState captionState = page.GetCaptionState();
        ICaptionStyle captionStyle = this.GetCaptionStyle(page, captionState);
        IBoxStyle boxStyle = this.GetButtonStyle(captionStyle.Button, page.Enabled, hot, pressed);
        using (Brush backgroundBrush = boxStyle.GetBackgroundBrush(page.PinRectangle))
        {
            this._boxRenderer.DrawThemedBox(g, page.PinRectangle, backgroundBrush, boxStyle.BorderColor, this.DockingStyle.Corners.Button, true);
        }

        // pinned chooses between the pin-on and pin-off glyphs. A non-null custom image from the
        // tab window's style replaces the built-in one.
        Image defaultImage = pinned ? DockingTabRenderer.PinOnImage : DockingTabRenderer.PinOffImage;
        Image customImage = pinned ? tabWnd.Style.PinOnImage : tabWnd.Style.PinOffImage;
        this.DrawCaptionButtonImage(page, g, page.PinRectangle, defaultImage, customImage, tabWnd.RenderOptions);
    }

    /// <summary>
    /// Draws the close button in the caption.
    /// </summary>
    /// <param name="tabWnd">C1DockingTab instance to draw on.</param>
    /// <param name="g">Graphics to draw on.</param>
    /// <param name="page">Dock Tab Page to which button relates to.</param>
    /// <param name="pressed">True if the button is pressed.</param>
    /// <param name="hot">True if the button is hot.</param>
    public void DrawCloseButtonOnCaption(C1DockingTab tabWnd, Graphics g, C1DockingTabPage page, bool pressed, bool hot, bool forceHot)
    {
        // Follows the same sequence as DrawPinButton, but draws over CloseCaptionRectangle with
        // the close glyph.
        CaptionState captionState = page.GetCaptionState();
        ICaptionStyle captionStyle = this.GetCaptionStyle(page, captionState);
        IBoxStyle boxStyle = this.GetButtonStyle(captionStyle.Button, page.Enabled, hot, pressed);
        using (Brush backgroundBrush = boxStyle.GetBackgroundBrush(page.CloseCaptionRectangle))
        {
            this._boxRenderer.DrawThemedBox(g, page.CloseCaptionRectangle, backgroundBrush, boxStyle.BorderColor, this.DockingStyle.Corners.Button, true);
        }

        this.DrawCaptionButtonImage(page, g, page.CloseCaptionRectangle, DockingTabRenderer.CloseImage, tabWnd.Style.CloseImage, tabWnd.RenderOptions);
    }

    /// <summary>
    /// Draws a button on caption for list pages.
    /// </summary>
    /// <param name="tabWnd">C1DockingTab instance to draw on.</param>
    /// <param name="g">Graphics to draw on.</param>
    /// <param name="page">Dock Tab Page to which button relates to.</param>
    /// <param name="pressed">True if the button is pressed.</param>
    /// <param name="hot">True if the button is hot.</param>
    public void DrawListButtonOnCaption(C1DockingTab tabWnd, Graphics g, C1DockingTabPage page, bool pressed, bool hot, bool forceHot)
    {
        // Follows the same sequence as DrawPinButton, but draws over ListRectangle with the list
        // glyph.
        CaptionState captionState = page.GetCaptionState();
        ICaptionStyle captionStyle = this.GetCaptionStyle(page, captionState);
        IBoxStyle boxStyle = this.GetButtonStyle(captionStyle.Button, page.Enabled, hot, pressed);
        using (Brush backgroundBrush = boxStyle.GetBackgroundBrush(page.ListRectangle))
        {
            this._boxRenderer.DrawThemedBox(g, page.ListRectangle, backgroundBrush, boxStyle.BorderColor, this.DockingStyle.Corners.Button, true);
        }

        this.DrawCaptionButtonImage(page, g, page.ListRectangle, DockingTabRenderer.ListImage, tabWnd.Style.ListImage, tabWnd.RenderOptions);
    }

    /// <summary>
    /// Fills a one-pixel-thick outline path that follows the requested corners. The int corner
    /// value is cast to the drawing utility's Corners type, so it carries whatever the style stores
    /// in Corners.Outer.
    /// </summary>
    public void FillCornerBorder(Graphics g, Rectangle rc, Color color, int corner)
    {
        Rectangle rect = new Rectangle(rc.X, rc.Y, rc.Width, rc.Height);
        using (GraphicsPath path = C1.Framework.DrawUtil.CreateBorderPath((C1.Framework.Corners)corner, false, rect, (C1.Framework.Thickness)1))
        {
            using (SolidBrush solidBrush = new SolidBrush(color))
            {
                g.FillPath(solidBrush, path);
            }
        }
    }

    /// <summary>
    /// Draws borders of Tabs area.
    /// </summary>
    /// <param name="tabWnd">C1DockingTab instance to draw on.</param>
    /// <param name="g">Graphics to draw on.</param>
    /// <param name="rect">Tab's rectangle.</param>
    public void DrawBorders(C1DockingTab tabWnd, Graphics g, Rectangle rect)
    {
        // A non-zero outer corner value means rounded outer corners. It decides both the corner
        // fill below and whether the border is drawn as a path or side by side.
        int rendCorner = tabWnd.Style.Corners.Outer;
        // With rounded corners and no background image, the region inside rect but outside the
        // rounded path (the corner slivers) is filled with the tab area color.
        if (rendCorner != 0 && !_dockingTab.HasBackgroundImage)
        {
            Region reg = new Region(rect);
            using (GraphicsPath path = C1.Framework.DrawUtil.CreatePath((C1.Framework.Corners)rendCorner, false, rect))
            {
                reg.Exclude(path);
            }

            // The previous clip is saved and restored after the fill; otherwise later drawing on g
            // would stay limited to the corner slivers.
            Region oldClip = g.Clip;
            g.Clip = reg;

            // draw a color in corner
            Color color = this.GetTabAreaColor(tabWnd);
            // An empty or transparent color leaves the slivers unpainted.
            if (!color.IsEmpty && color != Color.Transparent)
            {
                using (SolidBrush solidBrush = new SolidBrush(color))
                {
                    g.FillRectangle(solidBrush, rect);
                }
            }

            g.Clip = oldClip;
        }

        // The corner fill above still runs when BorderStyle is None; only the border line is
        // skipped.
        if (tabWnd.BorderStyle == BorderStyle.None)
        {
            return;
        }

        // The border color follows the caption state of the selected page. With no selected page,
        // the Disabled entry of the BorderColor table is used.
        CaptionState state;
        C1DockingTabPage tabPage = tabWnd.SelectedTab;
        if (tabPage == null)
        {
            state = CaptionState.Disabled;
        }
        else
        {
            state = tabPage.GetCaptionState();
        }

        Color borderColor = this.DockingStyle.BorderColor[state];
        // Rounded corners get the border as a filled one-pixel path, and square corners get it
        // through ControlPaint side by side. An empty border color skips drawing in both cases.
        if (rendCorner != 0)
        {
            if (borderColor != Color.Empty)
            {
                this.FillCornerBorder(g, rect, borderColor, rendCorner);
            }
        }
        else
        {
            ButtonBorderStyle left, top, right, bottom;
            int tabCount = tabWnd.TabPages.VisibleCount;
            // This covers no visible tabs, or a single visible tab that is not shown because
            // ShowSingleTab is false. In that case no side is left open for the strip: FixedSingle
            // draws all four sides and other styles draw only right and bottom.
            if (tabCount == 0 || (tabCount == 1 && !tabWnd.ShowSingleTab))
            {
                if (tabWnd.BorderStyle == BorderStyle.FixedSingle)
                {
                    left = top = right = bottom = ButtonBorderStyle.Solid;
                }
                else
                {
                    top = left = ButtonBorderStyle.None;
                    right = bottom = ButtonBorderStyle.Solid;
                }
            }
            else if (tabWnd.BorderStyle == BorderStyle.FixedSingle)
            {
                // For FixedSingle, the side the tabs sit on is left open so the strip joins the
                // page. For example, Alignment Left gives left None and the other three sides
                // Solid.
                left = (tabWnd.Alignment == TabAlignment.Left) ? ButtonBorderStyle.None : ButtonBorderStyle.Solid;
                top = (tabWnd.Alignment == TabAlignment.Top) ? ButtonBorderStyle.None : ButtonBorderStyle.Solid;
                right = (tabWnd.Alignment == TabAlignment.Right) ? ButtonBorderStyle.None : ButtonBorderStyle.Solid;
                bottom = (tabWnd.Alignment == TabAlignment.Bottom) ? ButtonBorderStyle.None : ButtonBorderStyle.Solid;
            }
            else
            {
                // The remaining border style never draws top or left. It draws right and bottom
                // unless the tabs are aligned to that side.
                top = left = ButtonBorderStyle.None;
                right = (tabWnd.Alignment == TabAlignment.Right) ? ButtonBorderStyle.None : ButtonBorderStyle.Solid;
                bottom = (tabWnd.Alignment == TabAlignment.Bottom) ? ButtonBorderStyle.None : ButtonBorderStyle.Solid;
            }

            if (borderColor != Color.Empty)
            {
                ControlPaint.DrawBorder(g, rect, borderColor, 1, left, borderColor, 1, top, borderColor, 1, right, borderColor, 1, bottom);
            }
        }
    }

    /// <summary>
    /// Draws the close button in Tabs area.
    /// </summary>
    /// <param name="tabWnd">C1DockingTab instance to draw on.</param>
    /// <param name="g">Graphics to draw on.</param>
    /// <param name="rect">Button's rectangle.</param>
    /// <param name="isHot">True if button is hot, otherwise - false.</param>
    public void DrawCloseButtonOnTabArea(C1DockingTab tabWnd, Graphics g, Rectangle rect, bool isHot, bool visible = true)
    {
        // draw button border
        IBoxStyle boxStyle = this.GetButtonStyle(this.DockingStyle.TabArea.Button, this.CurrentTab.Enabled, isHot, false);

        // The box style is chosen with pressed set to false, so the button background shows only
        // normal, hot or disabled. The glyph call below passes hot && MouseIsDown as pressed, so
        // the glyph can use the pressed style.
        using (Brush backgroundBrush = boxStyle.GetBackgroundBrush(rect))
        {
            this._boxRenderer.DrawThemedBox(g, rect, backgroundBrush, boxStyle.BorderColor, this.DockingStyle.Corners.Button, true);
        }

        this.DrawTabAreaButtonImage(g, rect, DockingTabRenderer.CloseImage, tabWnd.Style.CloseImage, isHot, isHot && tabWnd.MouseIsDown, tabWnd.RenderOptions);
    }

    /// <summary>
    /// Draws the list button in tab area.
    /// </summary>
    /// <param name="tabWnd">C1DockingTab instance to draw on.</param>
    /// <param name="g">Graphics to draw on.</param>
    /// <param name="rect">Button's rectangle.</param>
    /// <param name="isHot">True if button is hot, otherwise - false.</param>
    public void DrawListButtonOnTabArea(C1DockingTab tabWnd, Graphics g, Rectangle rect, bool isHot)
    {
        // draw button border
        IBoxStyle boxStyle = this.GetButtonStyle(this.DockingStyle.TabArea.Button, this.CurrentTab.Enabled, isHot, isHot && tabWnd.MouseIsDown);

        // Here pressed is hot && MouseIsDown for both the box and the glyph, so the whole button
        // shows pressed while the mouse is held down over it.
        using (Brush backgroundBrush = boxStyle.GetBackgroundBrush(rect))
        {
            this._boxRenderer.DrawThemedBox(g, rect, backgroundBrush, boxStyle.BorderColor, this.DockingStyle.Corners.Button, true);
        }

        this.DrawTabAreaButtonImage(g, rect, DockingTabRenderer.ListImage, tabWnd.Style.ListImage, isHot, isHot && tabWnd.MouseIsDown, tabWnd.RenderOptions);
    }

    /// <summary>
    /// Draws both scroll buttons of the tab area.
    /// </summary>
    public void DrawScrollButtons(C1DockingTab tabWnd, Graphics g, Rectangle leftRect, Rectangle rightRect, bool leftHot, bool rightHot, bool pressed)
    {
        // Both arrows get the same pressed flag. Each arrow's fill depends on that flag and on
        // whether the tab window can scroll.
        this.DrawLeftScrollButton(tabWnd, g, leftRect, leftHot, pressed);
        this.DrawRightScrollButton(tabWnd, g, rightRect, rightHot, pressed);
    }

    /// <summary>
    /// Draws the tab of an unpinned page.
    /// </summary>
    public void DrawUnpinnedPage(C1DockingTab tabWnd, Graphics g, C1DockingTabPage page, int x, int y, bool vertical)
    {
        // A hidden tab draws nothing. A visible one draws background, then image, then text, each
        // only when the layout gave it a non-empty rectangle.
        if (!page.TabVisible)
        {
            return;
        }

        // The dock side of the master dock decides which edge the unpinned tab background is
        // extended toward.
        this.DrawUnpinnedTabBackground(g, page, tabWnd.MasterDock.Dock);
        if (!page.ImageRectangle.IsEmpty)
        {
            this.DrawUnpinnedTabImage(tabWnd, g, page, page.ImageRectangle);
        }

        if (!page.TextRectangle.IsEmpty)
        {
            DrawButtonText(tabWnd, g, page, page.TextRectangle, x, vertical);
        }
    }

    /// <summary>
    /// Draws the tab of a pinned page.
    /// </summary>
    public void DrawTabPage(C1DockingTab tabWnd, Graphics g, C1DockingTabPage page, int x, int y)
    {
        // Only the first character of the text is measured, to decide whether any text fits at
        // all.
        StringFormat format = tabWnd.GetTextStringFormat();
        Size firstCharSize = Size.Empty;
        if (!string.IsNullOrEmpty(page.Text))
        {
            // If the text rectangle is narrower than one character, the text is skipped rather
            // than squeezed. For example, a first character 7 px wide in a 5 px rectangle means no
            // text is drawn.
            firstCharSize = tabWnd.MeasureTabText(page.Text.Substring(0, 1), g, format);
        }

        // The background is drawn first so the image, text and close box are painted over it.
        this.DrawTabBackground(g, page, true);
        if (!page.ImageRectangle.IsEmpty)
        {
            DrawTabImage(tabWnd, g, page, page.ImageRectangle, x, y);
        }

        if (!page.TextRectangle.IsEmpty && page.Text != null)
        {
            if (page.TextRectangle.Width >= firstCharSize.Width)
            {
                this.DrawTabText(tabWnd, g, page, page.TextRectangle);
            }
        }

        // The close box is drawn only when the layout gave it a rectangle and the page shows a
        // close box; CloseTabOver supplies the hot state.
        if (!page.CloseTabRectangle.IsEmpty && page.ShowsCloseBox)
        {
            DrawCloseButtonOnTabArea(tabWnd, g, page.CloseTabRectangle, page.CloseTabOver, page.IsSelected);
        }
    }

    /// <summary>
    /// A sliding tab area gets the same borders and corner fill as the docked control, and nothing
    /// else.
    /// </summary>
    public void DrawTabSlide(C1DockingTab tabWnd, Graphics g, Rectangle rect, DockStyle dock)
    {
        DrawBorders(tabWnd, g, rect);
    }

    public void DrawFocusRectangle(Graphics g, Rectangle rect)
    {
        ControlPaint.DrawFocusRectangle(g, rect);
    }

    /// <summary>
    /// Draws the border line between the tab area and the page.
    /// </summary>
    public void DrawTabAreaBorder(C1DockingTab tabWnd, Graphics g, Rectangle rect, Rectangle tabAreaRect)
    {
        // Picks the border color the same way as DrawBorders: from the selected page's caption
        // state, or Disabled when no page is selected.
        CaptionState state;
        C1DockingTabPage tabPage = tabWnd.SelectedTab;
        if (tabPage == null)
        {
            state = CaptionState.Disabled;
        }
        else
        {
            state = tabPage.GetCaptionState();
        }

        Color borderColor = this.DockingStyle.BorderColor[state];
        if (borderColor == Color.Empty)
        {
            return;
        }

        Point start, end;
        int corner = tabWnd.Style.Corners.Outer;
        // With rounded outer corners, the line is shortened by the corner value at both ends so it
        // stops where the rounding starts, and it moves in one pixel on the right and bottom
        // edges. Example: Top alignment, a rect spanning x 0..100, corner 4 gives a line from x 4
        // to x 96 on rect.Top.
        int offset = corner > 0 ? 1 : 0;
        switch (tabWnd.Alignment)
        {
            case TabAlignment.Left:
                start = new Point(rect.Left, rect.Top + corner);
                end = new Point(rect.Left, rect.Bottom - corner);
                break;
            case TabAlignment.Right:
                start = new Point(rect.Right - offset, rect.Top + corner);
                end = new Point(rect.Right - offset, rect.Bottom - corner);
                break;
            case TabAlignment.Top:
                start = new Point(rect.Left + corner, rect.Top);
                end = new Point(rect.Right - corner, rect.Top);
                break;
            // Bottom and any other value fall here, so the line is drawn along the bottom edge.
            default:
                start = new Point(rect.Left + corner, rect.Bottom - offset);
                end = new Point(rect.Right - corner, rect.Bottom - offset);
                break;
        }

        using (Pen pen = new Pen(borderColor))
        {
            g.DrawLine(pen, start, end);
        }
    }

    /// <summary>
    /// Fills the tab area background.
    /// </summary>
    public void DrawTabArea(C1DockingTab tabWnd, Graphics g, Rectangle rect, Rectangle tabAreaRect)
    {
        // When the tab has a background image the fill is skipped, so the image stays visible.
        // Only tabAreaRect is filled.
        if (!this.CurrentTab.HasBackgroundImage)
        {
            Color color = this.GetTabAreaColor(tabWnd);
            if (!color.IsEmpty && color != Color.Transparent)
            {
                using (SolidBrush solidBrush = new SolidBrush(color))
                {
                    g.FillRectangle(solidBrush, tabAreaRect);
                }
            }
        }
    }

    /// <summary>
    /// The brush is disposed by hand after the box is drawn. The arrow is then painted in the
    /// button style's fore color, using a pen and a brush built from that color.
    /// </summary>
    public void DrawLeftScrollButton(C1DockingTab tabWnd, Graphics g, Rectangle rect, bool hot, bool pressed)
    {
        IBoxStyle boxStyle = this.GetButtonStyle(this.DockingStyle.TabArea.Button, this.CurrentTab.Enabled, hot, hot && tabWnd.MouseIsDown);
        Brush backgroundBrush = boxStyle.GetBackgroundBrush(rect);
        // Theming is turned off for exactly one tab style value, and on for every other.
        bool themed = this.DockingStyle.Tab.TabStyle != TabStyleEnum.Office365;
        this._boxRenderer.DrawThemedBox(g, rect, backgroundBrush, boxStyle.BorderColor, this.DockingStyle.Corners.Button, themed);
        if (backgroundBrush != null)
        {
            backgroundBrush.Dispose();
        }

        using (SolidBrush foreBrush = new SolidBrush(boxStyle.ForeColor))
        {
            using (Pen forePen = new Pen(foreBrush))
            {
                DrawLeftArrow(tabWnd, g, rect, forePen, foreBrush, pressed);
            }
        }
    }

    /// <summary>
    /// Mirrors DrawLeftScrollButton, but ends with DrawRightArrow.
    /// </summary>
    public void DrawRightScrollButton(C1DockingTab tabWnd, Graphics g, Rectangle rect, bool hot, bool pressed)
    {
        IBoxStyle boxStyle = this.GetButtonStyle(this.DockingStyle.TabArea.Button, this.CurrentTab.Enabled, hot, hot && tabWnd.MouseIsDown);
        Brush backgroundBrush = boxStyle.GetBackgroundBrush(rect);
        bool themed = this.DockingStyle.Tab.TabStyle != TabStyleEnum.Office365;
        this._boxRenderer.DrawThemedBox(g, rect, backgroundBrush, boxStyle.BorderColor, this.DockingStyle.Corners.Button, themed);
        if (backgroundBrush != null)
        {
            backgroundBrush.Dispose();
        }

        using (SolidBrush foreBrush = new SolidBrush(boxStyle.ForeColor))
        {
            using (Pen forePen = new Pen(foreBrush))
            {
                DrawRightArrow(tabWnd, g, rect, forePen, foreBrush, pressed);
            }
        }
    }

    /// <summary>
    /// In a vertical layout the back button shows an up arrow centred in a 9x5 box; in a horizontal
    /// layout it shows a left arrow centred in a 5x9 box. Example: a horizontal 17x17 button puts
    /// the 5x9 box at Left+6, Top+4.
    /// </summary>
    internal static void DrawLeftArrow(C1DockingTab tabWnd, Graphics g, Rectangle rect, Pen pen, Brush brush, bool pressed)
    {
        Rectangle rc;
        Point[] points;

        if (!tabWnd.IsHorizontal)
        {
            // Example: a 17x15 button gives offsets (17-9)/2 = 4 and (15-5)/2 = 5.
            rc = new Rectangle(rect.Left + (rect.Width - 9) / 2, rect.Top + (rect.Height - 5) / 2, 9, 5);
            points = DockingTabRenderer.GetUpArrowPoints(rc);
            // The up arrow is filled when the strip can scroll back and only outlined otherwise.
            if (tabWnd.CanScrollBack())
            {
                g.FillPolygon(brush, DockingTabRenderer.GetUpArrowPoints(rc));
            }
            else
            {
                g.DrawPolygon(pen, DockingTabRenderer.GetUpArrowPoints(rc));
            }
        }
        else
        {
            rc = new Rectangle(rect.Left + (rect.Width - 5) / 2, rect.Top + (rect.Height - 9) / 2, 5, 9);
            points = DockingTabRenderer.GetLeftArrowPoints(rc);

            // While pressed, the left arrow's fill follows CanScrollForward; when not pressed, it
            // follows CanScrollBack.
            if (pressed)
            {
                if (tabWnd.CanScrollForward())
                {
                    g.FillPolygon(brush, points);
                }
                else
                {
                    g.DrawPolygon(pen, points);
                }
            }
            else if (tabWnd.CanScrollBack())
            {
                g.FillPolygon(brush, points);
            }
            else
            {
                g.DrawPolygon(pen, points);
            }
        }

        // For either orientation the outline is drawn once more. The fill is then repeated using
        // the same pressed and scroll tests as the horizontal branch.
        g.DrawPolygon(pen, points);

        if (pressed)
        {
            if (tabWnd.CanScrollForward())
            {
                g.FillPolygon(brush, points);
            }
        }
        else if (tabWnd.CanScrollBack())
        {
            g.FillPolygon(brush, points);
        }
    }

    /// <summary>
    /// Mirrors DrawLeftArrow: a down arrow in vertical layout that is filled when it can scroll
    /// forward, or a right arrow whose fill follows CanScrollBack while pressed and
    /// CanScrollForward otherwise.
    /// </summary>
    internal static void DrawRightArrow(C1DockingTab tabWnd, Graphics g, Rectangle rect, Pen pen, Brush brush, bool pressed)
    {
        Rectangle rc;
        Point[] points;

        if (!tabWnd.IsHorizontal)
        {
            rc = new Rectangle(rect.Left + (rect.Width - 9) / 2, rect.Top + (rect.Height - 5) / 2, 9, 5);
            points = DockingTabRenderer.GetDownArrowPoints(rc);
            if (tabWnd.CanScrollForward())
            {
                g.FillPolygon(brush, DockingTabRenderer.GetDownArrowPoints(rc));
            }
            else
            {
                g.DrawPolygon(pen, DockingTabRenderer.GetDownArrowPoints(rc));
            }
        }
        else
        {
            rc = new Rectangle(rect.Left + (rect.Width - 5) / 2, rect.Top + (rect.Height - 9) / 2, 5, 9);
            points = DockingTabRenderer.GetRightArrowPoints(rc);

            if (pressed)
            {
                if (tabWnd.CanScrollBack())
                {
                    g.FillPolygon(brush, points);
                }
                else
                {
                    g.DrawPolygon(pen, points);
                }
            }
            else if (tabWnd.CanScrollForward())
            {
                g.FillPolygon(brush, points);
            }
            else
            {
                g.DrawPolygon(pen, points);
            }
        }

        g.DrawPolygon(pen, points);

        if (pressed)
        {
            if (tabWnd.CanScrollBack())
            {
                g.FillPolygon(brush, points);
            }
        }
        else if (tabWnd.CanScrollForward())
        {
            g.FillPolygon(brush, points);
        }
    }

    /// <summary>
    /// Right-to-left controls use the right-aligned format. Font and color come from the caption
    /// style for the given state.
    /// </summary>
    private void DrawTabCaptionText(Graphics g, IDockingTabPage tabPage, CaptionState captionState)
    {
        Rectangle rect = tabPage.CaptionTextRect;
        StringFormat sf = _dockingTab.RightToLeft ? DockingTabRenderer.RightAlignedTextFormat : DockingTabRenderer.HorizontalTextFormat;

        ICaptionStyle boxStyle = _dockingTab.Style.Caption[captionState];
        Brush brush = new SolidBrush(boxStyle.ForeColor);
        g.DrawString(tabPage.CaptionText, boxStyle.Font, brush, rect, sf);
        brush.Dispose();
    }

    /// <summary>
    /// Nothing is drawn when the trail rectangle has no area or the caption style has no trail
    /// image.
    /// </summary>
    private void DrawTabCaptionTrailImage(Graphics g, C1DockingTabPage tabPage, CaptionState captionState)
    {
        Rectangle imageRect = tabPage.CaptionTrailRectangle;
        Image trailImage = _dockingTab.Style.Caption[captionState].TrailImage;
        if (imageRect.Height <= 0 || imageRect.Width <= 0 || trailImage == null)
        {
            return;
        }

        Size imageSize = trailImage.Size;
        // A rectangle taller than the image is centred and cut to the image height. Example:
        // height 24 with a 16 px image gives dy 4, so the image is drawn at Top+4 with height 16.
        if (imageRect.Height > imageSize.Height)
        {
            int dy = (imageRect.Height - imageSize.Height) / 2;
            imageRect = new Rectangle(imageRect.Left, imageRect.Top + dy, imageRect.Width, imageSize.Height);
        }

        // Use a texture brush in case the width of the caption area is larger than the trail image
        using (Bitmap bmp = new Bitmap(imageRect.Width, imageRect.Height))
        {
            // The image is tiled into an offscreen bitmap starting at its origin, so the pattern
            // begins at the left of the caption area. A texture brush used directly on g would
            // align its tiles to the world origin instead.
            using (Graphics bmpGraph = Graphics.FromImage(bmp))
            {
                using (TextureBrush brush = new TextureBrush(trailImage, System.Drawing.Drawing2D.WrapMode.Tile))
                {
                    bmpGraph.FillRectangle(brush, new Rectangle(new Point(), imageRect.Size));
                }
            }

            // When the rectangle is shorter than the image, the tiles are clipped to the
            // rectangle's height.
            g.DrawImage(bmp, imageRect);
        }
    }

    /// <summary>
    /// Draws the tab image, if Image is found.
    /// </summary>
    /// <param name="tabWnd">C1DockingTab instance to draw on.</param>
    /// <param name="g">Graphics to draw on.</param>
    /// <param name="tabPage">DockingTabPage instance which image should be drawn.</param>
    /// <param name="rect">Image rectangle.</param>
    protected virtual void DrawTabImage(C1DockingTab tabWnd, Graphics g, C1DockingTabPage tabPage, Rectangle rect, int x, int y)
    {
        // The image list's transparent color is used only when the page uses an image index and
        // the list exists. FitImageToRectangle may shrink drawRect, and the whole source image is
        // then scaled into it.
        Rectangle drawRect = rect;
        Color transparentColor = tabPage.ImageIndex >= 0 && tabWnd.ImageList != null
            ? tabWnd.ImageList.TransparentColor
            : Color.Empty;
        Image image = VisualStyleRenderer.FitImageToRectangle(tabPage.Image, transparentColor, ref drawRect);
        if (image != null && !drawRect.IsEmpty)
        {
            g.DrawImage(image, drawRect, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel);
        }
    }

    /// <summary>
    /// Draws the text of an unpinned tab.
    /// </summary>
    /// <param name="tabWnd">C1DockingTab instance to draw on.</param>
    /// <param name="g">Graphics to draw on.</param>
    /// <param name="tabPage">DockingTabPage instance which text should be drawn.</param>
    /// <param name="rect">Text rectangle.</param>
    /// <param name="vertical">True if the text is drawn vertically.</param>
    protected virtual void DrawButtonText(C1DockingTab tabWnd, Graphics g, C1DockingTabPage tabPage, Rectangle rect, int x, bool vertical)
    {
        if (!rect.IsEmpty)
        {
            // Vertical text uses the shared vertical format. The style's unpinned alignment is
            // written onto the shared format object before each draw.
            StringFormat format = vertical ? DockingTabRenderer.VerticalTextFormat : DockingTabRenderer.ButtonTextFormat;
            format.Alignment = this.DockingStyle.Unpinned.TextAlignment;
            string text = tabPage.Text;
            Font font = tabWnd.Font;
            // The color comes from the unpinned state style, but the font comes from the tab
            // window.
            using (SolidBrush brush = new SolidBrush(this.GetUnpinnedTabStyle(tabPage).ForeColor))
            {
                this.DrawText(g, text, font, brush, rect, format);
            }
        }
    }

    /// <summary>
    /// Enabled is passed as true, so the glyph color follows only hot or pressed and never the
    /// disabled style. Built-in glyphs are recolored through ImageStore; custom images go through
    /// the tint cache.
    /// </summary>
    private void DrawTabAreaButtonImage(Graphics g, Rectangle rect, Image defaultImage, Image customImage, bool hot, bool pressed, ImageTintCache tintCache)
    {
        IBoxStyle boxStyle = this.GetButtonStyle(this.DockingStyle.TabArea.Button, true, hot, pressed);
        if (customImage == null)
        {
            DockingTabRenderer.DrawCenteredImage(g, ImageStore.GetImage(defaultImage, Color.Transparent, boxStyle.ForeColor, ref rect), rect, false);
            return;
        }

        DockingTabRenderer.DrawCenteredImage(g, tintCache.GetTintedImage(customImage, boxStyle.ForeColor, true), rect, false);
    }

    /// <summary>
    /// The glyph color comes from the caption style's fore color for the page's current state, not
    /// from the button style.
    /// </summary>
    private void DrawCaptionButtonImage(C1DockingTabPage tabPage, Graphics g, Rectangle rect, Image defaultImage, Image customImage, ImageTintCache tintCache)
    {
        CaptionState captionState = tabPage.GetCaptionState();
        Color foreColor = this.GetCaptionStyle(tabPage, captionState).ForeColor;
        if (customImage == null)
        {
            DockingTabRenderer.DrawCenteredImage(g, ImageStore.GetImage(defaultImage, Color.Transparent, foreColor, ref rect), rect, false);
            return;
        }

        DockingTabRenderer.DrawCenteredImage(g, tintCache.GetTintedImage(customImage, foreColor, true), rect, false);
    }

    private void DrawTabBackground(Graphics g, C1DockingTabPage tabPage, bool selected = true)
    {
        // A selected tab with no border color in its style borrows the control's border color for
        // its caption state.
        ITabStyle style = this.GetTabStyle(tabPage);
        Color borderColor = style.BorderColor;
        if (borderColor == Color.Empty && tabPage.IsSelected)
        {
            borderColor = this.DockingStyle.BorderColor[tabPage.GetCaptionState()];
        }

        Brush brush = this.GetTabBackgroundBrush(tabPage, style);
        Rectangle rect = tabPage.TabRectangle;
        Point margin = style.TabMargin;
        // The margin is applied by alignment: the tab grows away from the page by the trimmed
        // amount. Example for Top: margin (2,3) on rect (10,0,80,20) gives (12,3,78,17). For
        // Bottom the origin stays and the width and height shrink instead.
        if (margin != Point.Empty)
        {
            switch (tabPage.Owner.Alignment)
            {
                case TabAlignment.Left:
                    rect = new Rectangle(rect.X + margin.Y, rect.Y + margin.X, rect.Width - margin.Y, rect.Height - margin.X);
                    break;
                case TabAlignment.Right:
                    rect = new Rectangle(rect.X, rect.Y, rect.Width - margin.Y, rect.Height - margin.X);
                    break;
                case TabAlignment.Bottom:
                    rect = new Rectangle(rect.X, rect.Y, rect.Width - margin.X, rect.Height - margin.Y);
                    break;
                default:
                    rect = new Rectangle(rect.X + margin.X, rect.Y + margin.Y, rect.Width - margin.X, rect.Height - margin.Y);
                    break;
            }
        }

        bool themed = this.DockingStyle.Tab.TabStyle != TabStyleEnum.Office365;
        // With rounded outer corners, tabs on the bottom or right move one pixel up or left. This
        // matches the one-pixel inset of the border line in DrawTabAreaBorder on those edges.
        if (tabPage.Owner.Style.Corners.Outer > 0)
        {
            TabAlignment alignment = tabPage.Owner.Alignment;
            if (alignment == TabAlignment.Bottom)
            {
                rect.Y -= 1;
            }
            else if (alignment == TabAlignment.Right)
            {
                rect.X -= 1;
            }
        }

        // The brush may be a new SolidBrush or a style brush; either way this method disposes it
        // after drawing.
        this._boxRenderer.DrawThemedBox(g, rect, brush, borderColor, style.BorderColor2, style.BorderColor3, this.GetTabCorner(tabPage.Owner), this._dockingTab.Alignment, selected, themed);
        if (brush != null)
        {
            brush.Dispose();
        }
    }

    /// <summary>
    /// selected is true only when theming is off. Only then is the tab drawn with the extended
    /// rectangle that reaches the docked edge.
    /// </summary>
    private void DrawUnpinnedTabBackground(Graphics g, IDockingTabPage tabPage, DockStyle itemPinSide)
    {
        ITabStyle style = this.GetUnpinnedTabStyle(tabPage);

        Rectangle rect = tabPage.TabRect;

        bool themed = this.DockingStyle.Tab.TabStyle != TabStyleEnum.Office365;
        Boolean selected = tabPage.Selected && !themed;

        Rectangle drawRect = rect;

        Brush brush = style.GetBackgroundBrush(rect);

        TabAlignment alignment;
        // Top adds 2 to the height. Right stretches to x 0, e.g. (5,3,20,60) becomes (0,3,25,60).
        // Left adds 2 to the width. Other sides add 2 to the height and move Y to 0.
        switch (itemPinSide)
        {
            case DockStyle.Top:
                alignment = TabAlignment.Top;
                drawRect.Height += 2;

                break;
            case DockStyle.Right:
                alignment = TabAlignment.Right;
                drawRect.Width += drawRect.X;
                drawRect.X = 0;

                break;
            case DockStyle.Left:
                alignment = TabAlignment.Left;
                drawRect.Width += 2;

                break;
            default:
                alignment = TabAlignment.Bottom;
                drawRect.Height += 2;
                drawRect.Y = 0;
                break;
        }

        if (selected)
        {
            rect = drawRect;
        }

        // The box is always drawn as themed here, unlike pinned tabs.
        this._boxRenderer.DrawThemedBox(g, rect, brush, style.BorderColor, style.BorderColor2, style.BorderColor3, this.DockingStyle.Corners.Unpinned, alignment, selected, true);
        if (brush != null)
        {
            brush.Dispose();
        }
    }

    /// <summary>
    /// The caption box is drawn as a top-aligned, unselected box with only the primary border
    /// color, using the caption corner value.
    /// </summary>
    private void DrawTabCaptionBackground(Graphics g, IDockingTabPage tabPage, CaptionState captionState)
    {
        ICaptionStyle style = this.GetCaptionStyle(tabPage, captionState);
        using (Brush bgBrush = style.GetBackgroundBrush(tabPage.CaptionRect))
        {
            this._boxRenderer.DrawThemedBox(g, tabPage.CaptionRect, bgBrush, style.BorderColor, Color.Empty, Color.Empty, this.DockingStyle.Corners.Caption, TabAlignment.Top, false, true);
        }
    }

    /// <summary>
    /// Uses the same image fitting and transparent-color rule as DrawTabImage.
    /// </summary>
    private void DrawUnpinnedTabImage(C1DockingTab tabWnd, Graphics g, C1DockingTabPage tabPage, Rectangle rect)
    {
        Rectangle drawRect = rect;
        Color transparentColor = tabPage.ImageIndex >= 0 && tabWnd.ImageList != null
            ? tabWnd.ImageList.TransparentColor
            : Color.Empty;
        Image image = VisualStyleRenderer.FitImageToRectangle(tabPage.Image, transparentColor, ref drawRect);
        if (image != null && !drawRect.IsEmpty)
        {
            g.DrawImage(image, drawRect, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel);
        }
    }

    /// <summary>
    /// Draws the tab text for the pinned tab, if text is provided.
    /// </summary>
    /// <param name="tabWnd">C1DockingTab instance to draw on.</param>
    /// <param name="g">Graphics to draw on.</param>
    /// <param name="tabPage">DockingTabPage instance which text should be drawn.</param>
    /// <param name="rect">Text rectangle.</param>
    private void DrawTabText(C1DockingTab tabWnd, Graphics g, C1DockingTabPage tabPage, Rectangle rect)
    {
        if (rect.IsEmpty)
        {
            return;
        }

        // A user-set TabTextAlignment wins over the style's Tab.TextAlignment.
        StringFormat baseFormat = tabWnd.GetTextStringFormat();

        baseFormat.Alignment = tabWnd.ShouldSerializeTabTextAlignment() ? tabWnd.TabTextAlignment : this.DockingStyle.Tab.TextAlignment;

        string text = DockingTabRenderer.PrepareText(tabPage.Text, baseFormat);
        // Text is rotated when the direction is VerticalLeft, or when it is Auto and the tabs sit
        // on the left.
        bool isRotated = _dockingTab.TextDirection == TabTextDirectionEnum.VerticalLeft ||
            (_dockingTab.TextDirection == TabTextDirectionEnum.Auto &&
            _dockingTab.Alignment == TabAlignment.Left);

        ITabStyle tabStyle = this.GetTabStyle(tabPage);
        Font font = tabStyle.Font;
        // The selected tab uses the bold font only when SelectedTabBold is set; otherwise the
        // state style's font is used.
        if (tabPage.IsSelected && tabWnd.SelectedTabBold)
        {
            font = tabWnd.BoldFont;
        }

        GraphicsContainer graphContainer = null;
        if (isRotated)
        {
            // The graphics are rotated 180 degrees around the rectangle centre, and rect is
            // re-expressed around the new origin. Example: (10,20,40,100) translates by (30,70)
            // and becomes (-20,-50,40,100).
            graphContainer = this.RotateGraphics(g, rect);
            rect = new Rectangle(-rect.Width / 2, -rect.Height / 2, rect.Width, rect.Height);
        }

        using (Brush brush = new SolidBrush(GetTabForeColor(tabPage, tabStyle)))
        {
            this.DrawText(g, text, font, brush, rect, baseFormat);
        }

        // Ending the container restores the transform, so drawing after this is not rotated.
        if (isRotated)
        {
            g.EndContainer(graphContainer);
        }
    }

    /// <summary>
    /// Priority runs from the selected fore color (selected pages only, when not default), to the
    /// page's TabForeColor when not default, to the state style's fore color.
    /// </summary>
    private Color GetTabForeColor(C1DockingTabPage tabPage, ITabStyle tabStyle = null)
    {
        if (tabStyle == null)
        {
            tabStyle = this.GetTabStyle(tabPage);
        }

        Color foreColor = Color.Empty;

        if (!tabPage.TabForeColorIsDefault)
        {
            foreColor = tabPage.TabForeColor;
        }

        if (tabPage.IsSelected && !tabPage.TabForeColorSelectedIsDefault)
        {
            foreColor = tabPage.TabForeColorSelected;
        }

        if (foreColor != Color.Empty)
        {
            return foreColor;
        }

        return tabStyle.ForeColor;
    }

    /// <summary>
    /// If the page's tab back color for its selection state equals the page BackColor, the style's
    /// background brush is used; otherwise a solid brush of that color. Either way the caller
    /// disposes the result.
    /// </summary>
    private Brush GetTabBackgroundBrush(C1DockingTabPage tabPage, ITabStyle tabStyle = null)
    {
        if (tabStyle == null)
        {
            tabStyle = this.GetTabStyle(tabPage);
        }

        Color backColor = tabPage.IsSelected ? tabPage.TabBackColorSelected : tabPage.TabBackColor;
        if (tabPage.BackColor == backColor)
        {
            return tabStyle.GetBackgroundBrush(tabPage.TabRectangle);
        }
        else
        {
            return new SolidBrush(backColor);
        }
    }

    /// <summary>
    /// Returns the container so the caller can end it and restore the previous transform.
    /// </summary>
    private GraphicsContainer RotateGraphics(Graphics g, Rectangle textRect)
    {
        int cx = textRect.X + textRect.Width / 2;
        int cy = textRect.Y + textRect.Height / 2;
        GraphicsContainer graphContainer = g.BeginContainer();
        g.TranslateTransform(cx, cy);
        g.RotateTransform(180);

        return graphContainer;
    }

    /// <summary>
    /// Only vertical text is cut by hand. If fewer characters fit than the text holds and more than
    /// 3 fit, the text is cut to charFit-1 characters plus an ellipsis. Example: 20 characters with
    /// 12 fitting gives 11 characters plus the ellipsis. This changes Trimming on the passed format
    /// object.
    /// </summary>
    private void DrawText(Graphics g, string text, Font font, Brush brush, Rectangle textRect, StringFormat format)
    {
        if ((format.FormatFlags & StringFormatFlags.DirectionVertical) != 0)
        {
            format.Trimming = StringTrimming.Character;
            int charFit;
            int linesFit;
            g.MeasureString(text, font, textRect.Size, format, out charFit, out linesFit);
            string ellipsis = '…'.ToString();
            if (charFit < text.Length && (charFit > 3))
            {
                text = text.Substring(0, charFit - 1) + ellipsis;
                format.Trimming = StringTrimming.None;
            }
        }

        g.DrawString(text, font, brush, textRect, format);
    }

    /// <summary>
    /// Precedence is disabled, then pressed, then hot, then normal, so a disabled tab never shows
    /// hot or pressed buttons.
    /// </summary>
    private IBoxStyle GetButtonStyle(IButtonStyles styleGroup, bool tabEnabled, bool hot, bool pressed)
    {
        State state = State.Normal;
        if (!tabEnabled)
        {
            state = State.Disabled;
        }
        else if (pressed)
        {
            state = State.Pressed;
        }
        else if (hot)
        {
            state = State.Hot;
        }

        return styleGroup[state];
    }

    /// <summary>
    /// Precedence is disabled, pressed, selected and hot, selected, hot, then normal.
    /// </summary>
    internal ITabStyle GetTabStyle(IDockingTabPage tabPage)
    {
        if (!tabPage.Enabled)
        {
            return this.DockingStyle.Tab[State.Disabled];
        }

        if (tabPage.PressedTab)
        {
            return this.DockingStyle.Tab[State.Pressed];
        }

        if (tabPage.Selected && tabPage.HotTab)
        {
            return this.DockingStyle.Tab[State.SelectedHot];
        }

        if (tabPage.Selected)
        {
            return this.DockingStyle.Tab[State.Selected];
        }

        if (tabPage.HotTab)
        {
            return this.DockingStyle.Tab[State.Hot];
        }

        return this.DockingStyle.Tab[State.Normal];
    }

    /// <summary>
    /// Unlike GetTabStyle, the pressed state comes from the control-wide ElementPressed flag, so
    /// any enabled unpinned page uses the pressed style while it is set.
    /// </summary>
    internal ITabStyle GetUnpinnedTabStyle(IDockingTabPage tabPage)
    {
        if (!tabPage.Enabled)
        {
            return this.DockingStyle.Unpinned[State.Disabled];
        }

        if (this._dockingTab.ElementPressed)
        {
            return this.DockingStyle.Unpinned[State.Pressed];
        }

        // The object casts force a reference comparison, so only this exact page counts as hot.
        if ((object)this._dockingTab.HotPage == (object)tabPage && tabPage.Selected)
        {
            return this.DockingStyle.Unpinned[State.SelectedHot];
        }

        if (tabPage.Selected)
        {
            return this.DockingStyle.Unpinned[State.Selected];
        }

        if ((object)this._dockingTab.HotPage == (object)tabPage)
        {
            return this.DockingStyle.Unpinned[State.Hot];
        }

        return this.DockingStyle.Unpinned[State.Normal];
    }

    /// <summary>
    /// The caption style depends only on the caption state.
    /// </summary>
    internal ICaptionStyle GetCaptionStyle(IDockingTabPage tabPage, CaptionState captionState)
    {
        return this.DockingStyle.Caption[captionState];
    }

    /// <summary>
    /// Picks the button style inside the caption style for the given state, with the page's Enabled
    /// flag taking part in the choice.
    /// </summary>
    internal IBoxStyle GetCaptionButtonStyle(IDockingTabPage tabPage, CaptionState captionState, bool hot, bool pressed)
    {
        ICaptionStyle style = this.DockingStyle.Caption[captionState];
        return this.GetButtonStyle(style.Button, tabPage.Enabled, hot, pressed);
    }

    #endregion
}
