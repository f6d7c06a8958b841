/*
 * The clickable caption bar of one filter column: an expand button docked left, the caption text
 * filling the middle and a clear button docked right. It keeps its own Expanded flag and raises
 * ExpandedStateChanged only on real changes, whether from a button click or from Space or Enter.
 * The clear button raises ClearRequested, and FilterColumn2 listens to both events. Colors and
 * glyphs are worked out in UpdateStyle from the style name of each part and from the pressed, hot
 * and expanded states. The theme, tooltip and images come from ancestor FilterColumn2 and
 * FilterEditorContainer elements, so the header only works once it is placed inside both.
 */
using System;
using System.Drawing;
using C1.DataFilter;
using C1.Framework;
using C1.Win.DataFilter;
using C1.Win.DataFilter.Styles;

internal class FilterHeader : DockPanel, IToolTipElement
{
    private readonly HeaderLabel _captionText;
    private readonly ButtonElement _buttonExpand;
    private readonly ButtonElement _buttonClear;
    /// <summary>
    /// This starts as true, so a new header counts as expanded until it is told otherwise.
    /// </summary>
    private bool _expanded;
    /// <summary>
    /// Created and refreshed by ApplyTheme. Render reads its border width, so ApplyTheme must have
    /// run before a focused header is drawn with ShowFocusBorder on.
    /// </summary>
    private Style _captionFocusBorder;
    public event EventHandler ExpandedStateChanged;
    public event EventHandler ClearRequested;

    public FilterHeader()
    {
        _expanded = true;

        Focusable = true;
        HitTestable = true;
        // The built-in focus rectangle is turned off because Render draws its own focus indicator.
        ShowFocusRectangle = false;
        // The name Header selects the caption branch in UpdateStyle.
        Style = new Style(this) { Name = "Header" };

        _buttonExpand = CreateButton("ExpandButton");
        // A click toggles Expanded, and the setter raises ExpandedStateChanged.
        _buttonExpand.Click += (s, e) => Expanded = !Expanded;
        var expandPanel = CreatePanel();
        expandPanel.Children.Add(_buttonExpand);
        AddChild(expandPanel, System.Windows.Forms.DockStyle.Left);

        // A one-cell grid holds the caption text, filling the space left between the two button
        // panels.
        var panel = new GridPanel();
        panel.Columns.Add();
        panel.Rows.Add();
        _captionText = new HeaderLabel();
        AddChild(panel, System.Windows.Forms.DockStyle.Fill);
        panel.Rows[0].Children.Add(_captionText);

        _buttonClear = CreateButton("ClearButton");
        _buttonClear.Click += (s, e) => RaiseClearClick();
        var clearPanel = CreatePanel();
        clearPanel.Children.Add(_buttonClear);
        AddChild(clearPanel, System.Windows.Forms.DockStyle.Right);
    }

    public string ToolTipText
    {
        get
        {
            // This requires a FilterColumn2 ancestor. A filter with no tooltip returns empty text
            // without raising the event.
            var folder = (FilterColumn2)GetParentOfType(typeof(FilterColumn2));
            if (!string.IsNullOrEmpty(folder.Filter.ToolTip))
            {
                var panel = (FilterEditorContainer)GetParentOfType(typeof(FilterEditorContainer));
                var bt = new BeforeTooltipShowEventArgs(folder.Filter, folder.Filter.ToolTip) { ToolTip = folder.Filter.ToolTip };
                panel.RaiseBeforeTooltipShow(bt);
                // A TooltipShowing handler can suppress the tooltip by setting Cancel, or change the
                // shown text through ToolTip.
                return bt.Cancel ? string.Empty : bt.ToolTip;
            }
            return string.Empty;
        }
    }

    protected DataFilterTheme Theme
    {
        get { return ((FilterEditorContainer)GetParentOfType(typeof(FilterEditorContainer))).Theme; }
    }

    public bool Expanded
    {
        get { return _expanded; }
        set
        {
            // Only real changes raise the event, which stops the header and the filter from
            // echoing the same value back and forth.
            if (value != _expanded)
            {
                _expanded = value;
                RaiseExpandedChanged();
            }
        }
    }

    public string HeaderText
    {
        get { return _captionText.Text; }
        set { _captionText.Text = value; }
    }

    public void ApplyTheme(DataFilterTheme theme)
    {
        // caption section
        theme.FilterCaption.ApplyToStyle(Style);
        _buttonExpand.Style.Padding = theme.FilterCaption.Glyph.Padding;
        _buttonExpand.Style.Margins = theme.FilterCaption.Glyph.Margins;
        // The expand button is a square whose side is the theme's glyph size scaled for the
        // display DPI.
        int size = DpiScaling.Scale(GlyphLayout.GetGlyphSize(theme.FilterCaption.Glyph.GlyphSize));
        _buttonExpand.Size = new System.Drawing.Size(size, size);

        // The clear button keeps a fixed 18 by 18 size that is not DPI-scaled.
        _buttonClear.Size = new System.Drawing.Size(18, 18);

        // text section
        _captionText.Style.WordWrap = Style.WordWrap;
        _captionText.Style.HorizontalAlignment = Style.HorizontalAlignment;
        _captionText.Style.VerticalAlignment = Style.VerticalAlignment;

        // The focus style is reused across theme changes, and only its border width and color are
        // refreshed.
        if (_captionFocusBorder == null) _captionFocusBorder = new Style();
        _captionFocusBorder.Border = new Thickness(2);
        _captionFocusBorder.BorderColor = theme.FocusBorderColor;

        // Marking the header dirty forces a new layout so the new sizes, paddings and margins take
        // effect.
        SetDirty(true);
    }

    /// <summary>
    /// The states are checked in priority order: pressed, then hot, then expanded, then the plain
    /// caption style.
    /// </summary>
    private Style GetDefaultCaptionStyle()
    {
        if (IsPressed)
        {
            return Theme.FilterCaption.Pressed.GetStyle();
        }
        if (IsHot)
        {
            return Theme.FilterCaption.Hot.GetStyle();
        }
        if (Expanded)
        {
            return Theme.FilterCaption.Expanded.GetStyle();
        }
        return Theme.FilterCaption.GetStyle();
    }

    /// <summary>
    /// Collapse is true when the header is expanded, which selects the Expanded glyph family. The
    /// pressed state wins over hot. CaptionGlyphType.Default picks the plain glyphs, and any other type
    /// picks the arrow glyphs.
    /// </summary>
    private Glyphs GetCurrentGlyph(Element element, DataFilterCaptionGlyphStyle theme, bool collapse)
    {
        if (collapse)
        {
            if (element.IsPressed)
            {
                return theme.GlyphType == CaptionGlyphType.Default
                    ? Glyphs.ExpandedPressed
                    : Glyphs.ExpandedArrowPressed;
            }
            if (element.IsHot)
            {
                return theme.GlyphType == CaptionGlyphType.Default
                    ? Glyphs.ExpandedHot
                    : Glyphs.ExpandedArrowHot;
            }

            return theme.GlyphType == CaptionGlyphType.Default ? Glyphs.Expanded : Glyphs.ExpandedArrow;
        }

        else
        {
            // expand
            if (element.IsPressed)
            {
                return theme.GlyphType == CaptionGlyphType.Default
                    ? Glyphs.CollapsedPressed
                    : Glyphs.CollapsedArrowPressed;
            }
            if (element.IsHot)
            {
                return theme.GlyphType == CaptionGlyphType.Default
                    ? Glyphs.CollapsedHot
                    : Glyphs.CollapsedArrowHot;
            }

            return theme.GlyphType == CaptionGlyphType.Default
                ? Glyphs.Collapsed
                : Glyphs.CollapsedArrow;
        }
    }

    /// <summary>
    /// Dispatches on the style name given in the constructor and in CreateButton. Names that match
    /// none of the branches go to the base implementation.
    /// </summary>
    protected override bool UpdateStyle(DynamicStyle style, Element element)
    {
        if (style.Name == "Header")
        {
            // caption background
            var innerStyle = GetDefaultCaptionStyle();

            style.BackBrushProvider = innerStyle.BackBrushProvider;
            style.BorderBrush = innerStyle.BorderBrush;

            // caption text
            style.ForeColor = innerStyle.ForeColor;

            // The border thickness always comes from the caption theme, whatever the state.
            style.Border = Theme.FilterCaption.Border;
            return true;
        }

        if (style.Name == "ExpandButton")
        {
            // expand button
            var theme = Theme.FilterCaption.Glyph;
            var parent = (FilterEditorContainer)GetParentOfType(typeof(FilterEditorContainer));
            // The glyph shape is chosen by state, while the colors below come separately from the
            // Expanded or Collapsed set, by pressed, then hot, then normal.
            var glyph = GetCurrentGlyph(element, theme, Expanded);

            if (Expanded)
            {
                if (element.IsPressed)
                {
                    style.BackImage = 
                        parent.GetImage(glyph, theme.Expanded.Pressed.BackColor, 
                        theme.Expanded.Pressed.BorderColor, theme.Expanded.Pressed.ForeColor, theme.GlyphSize);
                }
                else if (element.IsHot)
                {
                    style.BackImage = 
                        parent.GetImage(glyph, theme.Expanded.Hot.BackColor, 
                        theme.Expanded.Hot.BorderColor, theme.Expanded.Hot.ForeColor, theme.GlyphSize);
                }
                else
                {
                    style.BackImage = 
                        parent.GetImage(glyph, theme.Expanded.BackColor, 
                        theme.Expanded.BorderColor, theme.Expanded.ForeColor, theme.GlyphSize);
                }
            }
            else
            {
                if (element.IsPressed)
                {
                    style.BackImage = 
                        parent.GetImage(glyph, theme.Collapsed.Pressed.BackColor, 
                        theme.Collapsed.Pressed.BorderColor, theme.Collapsed.Pressed.ForeColor, theme.GlyphSize);
                }
                else if (element.IsHot)
                {
                    style.BackImage = 
                        parent.GetImage(glyph, theme.Collapsed.Hot.BackColor, 
                        theme.Collapsed.Hot.BorderColor, theme.Collapsed.Hot.ForeColor, theme.GlyphSize);
                }
                else
                {
                    style.BackImage = 
                        parent.GetImage(glyph, theme.Collapsed.BackColor, 
                        theme.Collapsed.BorderColor, theme.Collapsed.ForeColor, theme.GlyphSize);
                }
            }

            return true;
        }

        if (style.Name == "ClearButton")
        {
            // The clear button always draws the ClearFilter glyph at the default small size. Only
            // its colors follow the pressed and hot states.
            var theme = Theme.FilterCaption.FilterClearGlyph;
            var parent = (FilterEditorContainer)GetParentOfType(typeof(FilterEditorContainer));

            if (element.IsPressed)
            {
                style.BackImage = parent.GetImage(Glyphs.ClearFilter,
                    theme.Pressed.BackColor,
                    theme.Pressed.BorderColor,
                    theme.Pressed.ForeColor);
            }
            else if (element.IsHot)
            {
                style.BackImage = parent.GetImage(Glyphs.ClearFilter,
                    theme.Hot.BackColor,
                    theme.Hot.BorderColor,
                    theme.Hot.ForeColor);
            }
            else
            {
                style.BackImage = parent.GetImage(Glyphs.ClearFilter,
                    theme.BackColor,
                    theme.BorderColor,
                    theme.ForeColor);
            }

            return true;
        }

        return base.UpdateStyle(style, element);
    }

    public bool ClearVisible
    {
        get { return _buttonClear.Visible; }
        set { _buttonClear.Visible = value; }
    }

    protected void RaiseExpandedChanged()
    {
        if (ExpandedStateChanged != null)
        {
            ExpandedStateChanged(this, EventArgs.Empty);
        }
    }

    protected void RaiseClearClick()
    {
        if (ClearRequested != null)
        {
            ClearRequested(this, EventArgs.Empty);
        }
    }

    public override void OnGotFocus(EventArgs e)
    {
        // scroll into view
        ((XView)HostControl).ScrollIntoView(this);
    }

    public override void OnKeyUp(System.Windows.Forms.KeyEventArgs e)
    {
        // Space or Enter toggles only if no earlier handler has marked the key as handled. Marking
        // it handled here keeps later handlers from toggling it again.
        if (e.KeyCode == System.Windows.Forms.Keys.Space || e.KeyCode == System.Windows.Forms.Keys.Return)
        {
            if (!e.Handled)
            {
                Expanded = !Expanded;
                e.Handled = true;
            }
        }

        base.OnKeyUp(e);
    }

    public override void Render(Graphics g, Rectangle rcClip)
    {
        base.Render(g, rcClip);

        // The focus indicator is drawn only when the host control has focus and this header is its
        // focused element.
        if (HostControl.Focused && Focusable && HostView.FocusedElement == this)
        {
            Rectangle rc = Style.Border.Deflate(rcClip);

            var theme = Theme;
            // With ShowFocusBorder off, the standard dotted focus rectangle is drawn. Otherwise a
            // themed border is drawn.
            if (theme.ShowFocusBorder == false)
            {
                System.Windows.Forms.ControlPaint.DrawFocusRectangle(g, rc);
            }
            else
            {
                // A centered pen would stick out by half its width, so the rectangle is moved in
                // by half the width and shrunk by the full width. Example: a width of 2 shifts it
                // 1 pixel right and down and makes it 2 pixels smaller each way.
                var penWidth = _captionFocusBorder.Border.Right;
                rc.Offset(penWidth / 2, penWidth / 2);
                rc.Width -= penWidth;
                rc.Height -= penWidth;

                var captionTheme = theme.FilterCaption;
                // Square corners use a stroked rectangle. Rounded corners instead fill a border
                // path built from the theme's corner settings.
                if (captionTheme.Corners.IsEmpty)
                {
                    using (Pen pen = new Pen(theme.FocusBorderColor, penWidth))
                    {
                        g.DrawRectangle(pen, rc);
                    }
                }
                else
                {
                    g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.High;
                    using (SolidBrush brush = new SolidBrush(theme.FocusBorderColor))
                    using (var bp = DrawUtil.CreateBorderPath(captionTheme.Corners, RightToLeft, rc, penWidth))
                    {
                        g.FillPath(brush, bp);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Each button gets a named style owned by the header, so UpdateStyle supplies its glyph as a
    /// centered back image that is clipped, not scaled.
    /// </summary>
    private ButtonElement CreateButton(string elementName)
    {
        return new ButtonElement()
        {
            Style = new Style(this)
            {
                Name = elementName,
                BackImageAlignment = global::C1.Framework.ImageAlignment.CenterCenter,
                BackImageScaling = ImageScaling.Clip
            }
        };
    }

    /// <summary>
    /// The panel centers its button both ways inside the docked area.
    /// </summary>
    private RowPanel CreatePanel()
    {
        return new RowPanel()
        {
            Style = new Style
            {
                VerticalAlignment = global::C1.Framework.Alignment.Center,
                HorizontalAlignment = global::C1.Framework.Alignment.Center
            }
        };
    }
}
