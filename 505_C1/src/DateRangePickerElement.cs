/*
 * Date picker element that edits one end of a DateRangeFilter. The lower-bound editor hands the
 * calendar the filter's Minimum and current UpperValue as limits. The upper-bound editor hands it
 * the current LowerValue and the filter's Maximum. ApplyStyle copies the theme's editor states
 * into cached styles, and UpdateStyle later copies from those caches into the frame style
 * according to focus, press and hover. UpdateStyle reads _normalStyle without a null check, so
 * ApplyStyle has to run before the frame is styled. Both the theme and the drop-down arrow image
 * come from the enclosing FilterEditorContainer, so the element only works while hosted inside
 * one.
 */
using C1.Framework;
using C1.Win.DataFilter;
using C1.Win.DataFilter.Styles;
using System;
using System.Drawing;

#region ** DateRangePickerElement
internal class DateRangePickerElement : DatePickerElementBase
{
    /// <summary>
    /// Chooses which pair of filter bounds GetMinDate and GetMaxDate return.
    /// </summary>
    private readonly bool _isUpperValueEditor;
    private readonly DateRangeFilter _dateRangeFilter;
    /// <summary>
    /// These caches are created and refilled by ApplyStyle and read by UpdateStyle. _focusStyle is
    /// null whenever the theme turns the focus border off.
    /// </summary>
    private Style _normalStyle;
    private Style _hotStyle;
    private Style _selectedStyle;
    private Style _hotSelectedStyle;
    private Style _focusStyle;

    /// <summary>
    /// The style name set here is the one UpdateStyle matches to apply the cached state styles.
    /// </summary>
    public DateRangePickerElement(DateRangeFilter dateRangeFilter, bool isUpperValueEditor = false) : base("")
    {
        _dateRangeFilter = dateRangeFilter;
        _isUpperValueEditor = isUpperValueEditor;

        Style = new Style(this);
        Style.Name = "RangeDatePickerElement";
    }

    /// <summary>
    /// Resolved on every access by walking up to the enclosing FilterEditorContainer, so it depends
    /// on the element being parented there.
    /// </summary>
    protected DataFilterTheme Theme
    {
        get
        {
            return ((FilterEditorContainer)GetParentOfType(typeof(FilterEditorContainer))).Theme;
        }
    }

    #region ** override
    /// <summary>
    /// The style named "RangeDatePickerElement" is first reset to the normal look. Precedence then
    /// runs focus, pressed and hot together, pressed alone, hot alone. Focus replaces only the
    /// border, so a focused editor keeps its normal background and text colour. Names handled here
    /// return true; every other name falls through to the base class.
    /// </summary>
    protected override bool UpdateStyle(DynamicStyle style, Element host)
    {
        Color back;
        Color border;
        Color fore;
        this.GetGlyphFore(host, out back, out border, out fore);

        // The drop-down arrow is drawn as a small glyph image in the arrow colours matching the
        // host's current state.
        if (style.Name == "DropDownButton")
        {
            FilterEditorContainer container = (FilterEditorContainer)GetParentOfType(typeof(FilterEditorContainer));
            style.BackImage = container.GetImage(Glyphs.SpinArrowDown, back, border, fore, GlyphSize.Small);
            return true;
        }

        if (style.Name == "RangeDatePickerElement")
        {
            style.BackBrushProvider = _normalStyle.BackBrushProvider;
            style.BorderBrush = _normalStyle.BorderBrush;
            style.Border = _normalStyle.Border;
            style.ForeColor = _normalStyle.ForeColor;
            // The handle check comes first because Focused is only meaningful once the WinForms
            // text box exists.
            if (_focusStyle != null && DateText.TextBox != null && DateText.TextBox.IsHandleCreated && DateText.TextBox.Focused)
            {
                style.BorderBrush = _focusStyle.BorderBrush;
                style.Border = _focusStyle.Border;
                return true;
            }
            else if (IsPressed && IsHot)
            {
                style.BackBrushProvider = _hotSelectedStyle.BackBrushProvider;
                style.BorderBrush = _hotSelectedStyle.BorderBrush;
                style.ForeColor = _hotSelectedStyle.ForeColor;
                return true;
            }
            else if (IsPressed)
            {
                style.BackBrushProvider = _selectedStyle.BackBrushProvider;
                style.BorderBrush = _selectedStyle.BorderBrush;
                style.ForeColor = _selectedStyle.ForeColor;
                return true;
            }
            else if (IsHot)
            {
                style.BackBrushProvider = _hotStyle.BackBrushProvider;
                style.BorderBrush = _hotStyle.BorderBrush;
                style.ForeColor = _hotStyle.ForeColor;
                return true;
            }
            return true;
        }
        return base.UpdateStyle(style, host);
    }
    /// <summary>
    /// Pressed takes precedence over hot. For example, a host that is both pressed and hovered gets
    /// the Arrow.Pressed colours.
    /// </summary>
    private void GetGlyphFore(Element host, out Color back, out Color border, out Color fore)
    {
        Style nodeStyle;
        if (host.IsPressed)
        {
            nodeStyle = Theme.Editor.Arrow.Pressed.GetStyle();
        }
        else if (host.IsHot)
        {
            nodeStyle = Theme.Editor.Arrow.Hot.GetStyle();
        }
        else
        {
            nodeStyle = Theme.Editor.Arrow.GetStyle();
        }
        back = nodeStyle.BackColor;
        border = nodeStyle.BorderColor;
        fore = nodeStyle.ForeColor;
    }

    /// <summary>
    /// Each state style is created once and then refilled on later theme changes, so references
    /// held elsewhere stay valid.
    /// </summary>
    public override void ApplyStyle(C1.Win.Themes.BaseTheme theme)
    {
        DataFilterTheme filterEditorTheme = theme as DataFilterTheme;

        filterEditorTheme.Editor.ApplyToStyle(Style);

        if (_normalStyle == null)
        {
            _normalStyle = new Style();
        }
        filterEditorTheme.Editor.ApplyToStyle(_normalStyle);

        if (_hotStyle == null)
        {
            _hotStyle = new Style();
        }
        filterEditorTheme.Editor.Hot.ApplyToStyle(_hotStyle);

        if (_selectedStyle == null)
        {
            _selectedStyle = new Style();
        }
        filterEditorTheme.Editor.Selected.ApplyToStyle(_selectedStyle);

        if (_hotSelectedStyle == null)
        {
            _hotSelectedStyle = new Style();
        }
        filterEditorTheme.Editor.HotSelected.ApplyToStyle(_hotSelectedStyle);

        // With the focus border on, the focus style is a two-unit border in the theme's focus
        // colour.
        if (filterEditorTheme.ShowFocusBorder)
        {
            if (_focusStyle == null)
            {
                _focusStyle = new Style();
            }
            _focusStyle.BorderColor = filterEditorTheme.FocusBorderColor;
            _focusStyle.Border = (Thickness)2;
        }
        else
        {
            _focusStyle = null;
        }

        // Marking the element dirty makes the next layout and paint use the new styles.
        SetDirty(true);
    }
    #endregion


    #region ** DatapickerHelper methods
    /// <summary>
    /// The drop-down calendar takes its theme from the container's theme provider before it is
    /// shown.
    /// </summary>
    protected override void PrepareCalendar()
    {
        ApplyTheme(Theme.GetThemeProvider());
    }

    /// <summary>
    /// The calendar settings are shared with the filter itself rather than held per editor.
    /// </summary>
    protected override C1.DataFilter.CalendarSettings GetCalendarSettings()
    {
        return _dateRangeFilter.CalendarSettings;
    }

    /// <summary>
    /// Example: with Minimum=0, Maximum=100, LowerValue=20 and UpperValue=70, the lower editor
    /// allows 0..70 and the upper editor allows 20..100. A picked bound therefore stays on its side
    /// of the other.
    /// </summary>
    protected override DateTime GetMaxDate()
    {
        return _isUpperValueEditor ? _dateRangeFilter.Maximum : _dateRangeFilter.UpperValue;
    }

    protected override DateTime GetMinDate()
    {
        return _isUpperValueEditor ? _dateRangeFilter.LowerValue : _dateRangeFilter.Minimum;
    }

    #endregion ** DatapickerHelper methods
}
#endregion ** DateRangePickerElement
