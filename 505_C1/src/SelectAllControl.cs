/*
 * Draws and drives a check button whose glyph and colors come from the theme of the enclosing
 * FilterEditorContainer. ResolveGlyph picks a glyph and a style from the check state, the pressed
 * or hover state and the glyph size, using radio glyphs when IsFixed is true and rounded glyphs
 * for GlyphSize.Large; GetCheckboxImage then asks the container to render that glyph. ApplyStyle
 * has to run before painting because UpdateStyle reads the theme it stores. Mouse and focus
 * handlers keep _shouldBeChecked true only while the left button is held over the element, which
 * gives a checked box its pressed look.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.C1Themes;
using C1.Win.DataFilter;
using C1.Win.DataFilter.Styles;

internal class SelectAllControl : C1.Framework.CheckButtonElement
{
    private TextElement _text;
    private DataFilterTheme _theme;
    /// <summary>
    /// Created once by ApplyStyle and reused; supplies the 2-pixel focus border that UpdateStyle
    /// swaps in while focused.
    /// </summary>
    private Style _focusRectStyle;
    private readonly bool _isFixed;
    /// <summary>
    /// True while the left mouse button is held down over the element; selects the pressed style
    /// when the state is Checked.
    /// </summary>
    private bool _shouldBeChecked;

    public SelectAllControl()
    {
        HitTestable = true;
        CheckBoxIndex = 0;
        Style = new Style(this);
        Style.Name = "CheckBox";

        // Children[0] is the glyph child; it gets its own style so ApplyStyle can fill it from the
        // theme's glyph settings.
        this.Children[0].Style = new Style();
        _text = GetTextElement(true);
        _text.Style = new Style
        {
            FontPadding = true
        };
    }

    public virtual bool IsFixed
    {
        get
        {
            return _isFixed;
        }
    }

    public override void OnGotFocus(EventArgs e)
    {
        // After base focus handling the element is scrolled into view in its host, which must be
        // an XView for the cast to succeed.
        base.OnGotFocus(e);

        ((XView)HostControl).ScrollIntoView(this);
    }

    protected override System.Drawing.Image GetCheckboxImage()
    {
        Glyphs glyph;
        Color backColor, borderColor, foreColor;
        ResolveGlyph(out glyph, out backColor, out borderColor, out foreColor);

        // Requires a FilterEditorContainer ancestor; the image is requested at GlyphSize.Small,
        // and the theme's Large setting only affects which glyph ResolveGlyph chose.
        return (GetParentOfType(typeof(FilterEditorContainer)) as FilterEditorContainer).GetImage(glyph, backColor, borderColor, foreColor, GlyphSize.Small);
    }

    public event EventHandler CheckChanged;

    protected override void OnCheckedChanged()
    {
        base.OnCheckedChanged();

        // CheckChanged fires after the base class has processed the change, so handlers see the
        // new CheckState.
        if (CheckChanged != null)
            CheckChanged(this, EventArgs.Empty);
    }

    public virtual void ApplyStyle(BaseTheme theme)
    {
        DataFilterTheme t = theme as DataFilterTheme;
        _theme = t;

        if (_focusRectStyle == null)
            _focusRectStyle = new Style();

        _focusRectStyle.Border = 2;
        _focusRectStyle.BorderColor = _theme.FocusBorderColor;
        // Either the theme's focus border, drawn through UpdateStyle, or the base focus rectangle
        // is shown, never both.
        ShowFocusRectangle = !_theme.ShowFocusBorder;

        // Theme settings are applied to the element and glyph styles first, and alignment and font
        // padding are set afterwards so the theme cannot override them.
        t.CheckBox.ApplyToStyle(Style);
        t.CheckBox.Glyph.ApplyToStyle(Children[0].Style);

        Style.VerticalAlignment = Alignment.Center;

        _text.Style.FontPadding = true;

        // Marking the element dirty makes the next layout pass pick up the new styles.
        SetDirty(true);
    }

    protected override bool UpdateStyle(DynamicStyle style, Element currentElement)
    {
        // Only the style named CheckBox is rebuilt from the theme on each update; returning true
        // reports it handled, and all other styles fall through to the base class.
        if (style.Name == "CheckBox")
        {
            Style s = _theme.CheckBox.GetStyle();
            style.BackBrushProvider = s.BackBrushProvider;
            style.Border = s.Border;
            style.BorderBrush = s.BorderBrush;
            style.ForeColor = s.ForeColor;

            if (_theme.ShowFocusBorder)
            {
                // When the theme wants a focus border and the element or a child has focus, border
                // brush and width come from _focusRectStyle, a 2-pixel border in the theme's
                // FocusBorderColor.
                if (Focused || ContainsFocus)
                {
                    style.BorderBrush = _focusRectStyle.BorderBrush;
                    style.Border = _focusRectStyle.Border;
                }
            }

            return true;
        }
        return base.UpdateStyle(style, currentElement);
    }

    /// <summary>
    /// Virtual so a derived control can supply other glyph styles; the default reads them from the
    /// enclosing FilterEditorContainer's theme.
    /// </summary>
    protected virtual void GetItemStyles(out BaseItemStyle checked1, out BaseItemStyle indeterminate, out BaseItemStyle unchecked1, out GlyphSize glyphSize)
    {
        var t = ((FilterEditorContainer)GetParentOfType(typeof(FilterEditorContainer))).Theme;

        checked1 = t.CheckBox.Glyph.Checked;
        indeterminate = t.CheckBox.Glyph.Indeterminate;
        unchecked1 = t.CheckBox.Glyph.Unchecked;
        glyphSize = t.CheckBox.Glyph.GlyphSize;
    }

    protected void ResolveGlyph(out Glyphs glyph, out Color backColor, out Color borderColor, out Color foreColor)
    {
        Style s;
        BaseItemStyle checkedStyle, indeterminateStyle, uncheckedStyle;
        GlyphSize glyphSize;
        GetItemStyles(out checkedStyle, out indeterminateStyle, out uncheckedStyle, out glyphSize);

        // Example: Unchecked, hot, Small and not fixed yields uncheckedStyle.Hot with
        // Glyphs.CheckBoxUncheckedHot; Checked with the left button held yields
        // checkedStyle.Pressed with Glyphs.CheckBoxCheckedPressed.
        switch (CheckState)
        {
            case CheckState.Indeterminate:
                if (IsPressed)
                {
                    s = indeterminateStyle.Pressed.GetStyle();
                    glyph = glyphSize == GlyphSize.Large ? Glyphs.CheckBoxRoundedIndeterminatePressed : Glyphs.CheckBoxIndeterminatePressed;
                }
                else if (IsHot)
                {
                    s = indeterminateStyle.Hot.GetStyle();
                    glyph = glyphSize == GlyphSize.Large ? Glyphs.CheckBoxRoundedIndeterminateHot : Glyphs.CheckBoxIndeterminateHot;
                }
                else
                {
                    s = indeterminateStyle.GetStyle();
                    glyph = glyphSize == GlyphSize.Large ? Glyphs.CheckBoxRoundedIndeterminate : Glyphs.CheckBoxIndeterminate;
                }
                break;
            case CheckState.Checked:
                // Unlike the other states, Checked uses _shouldBeChecked rather than IsPressed to
                // choose the pressed look.
                if (_shouldBeChecked)
                {
                    s = checkedStyle.Pressed.GetStyle();
                    if (this.IsFixed)
                    {
                        glyph = glyphSize == GlyphSize.Large ? Glyphs.RadioRoundedCheckedPressed : Glyphs.RadioCheckedPressed;
                    }
                    else
                    {
                        glyph = glyphSize == GlyphSize.Large ? Glyphs.CheckBoxRoundedCheckedPressed : Glyphs.CheckBoxCheckedPressed;
                    }
                }
                else if (IsHot)
                {
                    s = checkedStyle.Hot.GetStyle();
                    if (this.IsFixed)
                    {
                        glyph = glyphSize == GlyphSize.Large ? Glyphs.RadioRoundedCheckedHot : Glyphs.RadioCheckedHot;
                    }
                    else
                    {
                        glyph = glyphSize == GlyphSize.Large ? Glyphs.CheckBoxRoundedCheckedHot : Glyphs.CheckBoxCheckedHot;
                    }
                }
                else
                {
                    s = checkedStyle.GetStyle();
                    if (this.IsFixed)
                    {
                        glyph = glyphSize == GlyphSize.Large ? Glyphs.RadioRoundedChecked : Glyphs.RadioChecked;
                    }
                    else
                    {
                        glyph = glyphSize == GlyphSize.Large ? Glyphs.CheckBoxRoundedChecked : Glyphs.CheckBoxChecked;
                    }
                }
                break;
            // Unchecked and any other state value land here.
            default:
                if (IsPressed)
                {
                    s = uncheckedStyle.Pressed.GetStyle();
                    if (this.IsFixed)
                    {
                        glyph = glyphSize == GlyphSize.Large ? Glyphs.RadioRoundedUncheckedPressed : Glyphs.RadioUncheckedPressed;
                    }
                    else
                    {
                        glyph = glyphSize == GlyphSize.Large ? Glyphs.CheckBoxRoundedUncheckedPressed : Glyphs.CheckBoxUncheckedPressed;
                    }
                }
                else if (IsHot)
                {
                    s = uncheckedStyle.Hot.GetStyle();
                    if (this.IsFixed)
                    {
                        glyph = glyphSize == GlyphSize.Large ? Glyphs.RadioRoundedUncheckedHot : Glyphs.RadioUncheckedHot;
                    }
                    else
                    {
                        glyph = glyphSize == GlyphSize.Large ? Glyphs.CheckBoxRoundedUncheckedHot : Glyphs.CheckBoxUncheckedHot;
                    }
                }
                else
                {
                    s = uncheckedStyle.GetStyle();
                    if (this.IsFixed)
                    {
                        glyph = glyphSize == GlyphSize.Large ? Glyphs.RadioRoundedUnchecked : Glyphs.RadioUnchecked;
                    }
                    else
                    {
                        glyph = glyphSize == GlyphSize.Large ? Glyphs.CheckBoxRoundedUnchecked : Glyphs.CheckBoxUnchecked;
                    }
                }
                break;
        }

        // Only these three colors are taken from the chosen style; the rest of it is not used.
        backColor = s.BackColor;
        borderColor = s.BorderColor;
        foreColor = s.ForeColor;
    }
    public override void OnLostFocus(EventArgs e)
    {
        base.OnLostFocus(e);
        // Losing focus, losing capture, leaving hover and releasing the left button all clear the
        // flag, so a checked box returns to its normal look.
        _shouldBeChecked = false;
    }

    public override void OnMouseLostCapture(MouseEventArgs e)
    {
        base.OnMouseLostCapture(e);
        _shouldBeChecked = false;
    }

    public override void OnMouseUp(MouseEventArgs e)
    {
        base.OnMouseUp(e);

        if (e.Button == MouseButtons.Left)
        {
            _shouldBeChecked = false;
            Invalidate();
        }
    }

    public override void OnMouseDown(MouseEventArgs e)
    {
        base.OnMouseDown(e);

        if (e.Button == MouseButtons.Left)
        {
            // Only the left button sets the flag; other buttons leave it unchanged.
            _shouldBeChecked = true;
        }
    }

    public override void OnMouseLeaveHover(EventArgs e)
    {
        base.OnMouseLeaveHover(e);
        _shouldBeChecked = false;
    }

    public override void OnMouseEnterHover(EventArgs e)
    {
        base.OnMouseEnterHover(e);

        // Control.MouseButtons reads the current button state, so re-entering with the left button
        // still held restores the pressed look.
        if (IsHot && (Control.MouseButtons & MouseButtons.Left) != 0)
        {
            _shouldBeChecked = true;
        }
    }
}
