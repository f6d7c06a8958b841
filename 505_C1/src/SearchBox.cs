/*
 * Single-line search text box that raises TextValueChanged after every text change. It draws its
 * SearchEditor style from per-state styles captured by ApplyTheme. UpdateStyle starts from the
 * base editor colours, then applies only the first overlay that fits: focus border,
 * pressed-and-hot, pressed, or hot. ApplyTheme must run before the style is first updated, because
 * those styles are used without null checks.
 */
using System;
using C1.Framework;
using System.Windows.Forms;
using C1.Win.DataFilter.Styles;
using C1.Win.C1Themes;

internal class SearchBox : TextBoxElement
{
    /// <summary>
    /// Per-state copies of the theme's editor styles; _fStyle is null when no focus border override
    /// is in use.
    /// </summary>
    private Style _baseStyle, _hotStyle, _selStyle, _hotSelStyle, _fStyle;
    public SearchBox()
    {
        Focusable = true;
        HitTestable = true;
    }

    public event EventHandler TextValueChanged;

    public override void OnTextChanged(EventArgs e)
    {
        base.OnTextChanged(e);
        TextValueChanged?.Invoke(this, e);
    }

    protected override TextBox CreateTextBoxControl()
    {
        return new SingleLineTextBox();
    }

    /// <summary>
    /// The host must be an XView; the box scrolls into view there and then focuses the native text
    /// box.
    /// </summary>
    public override void OnGotFocus(EventArgs e)
    {
        base.OnGotFocus(e);
        ((XView)HostControl).ScrollIntoView(this);
        Control.Focus();
    }

    protected override bool UpdateStyle(DynamicStyle style, Element e)
    {
        if (style.Name == "SearchEditor")
        {
            style.BackBrushProvider = _baseStyle.BackBrushProvider;
            style.BorderBrush = _baseStyle.BorderBrush;
            style.Border = _baseStyle.Border;
            style.ForeColor = _baseStyle.ForeColor;

            if (_fStyle != null)
            {
                // Focus is checked only once the native handle exists; a focused box keeps the
                // base background and text colour and takes only the focus border colour and
                // width.
                if (TextBox != null &&
                    TextBox.IsHandleCreated &&
                    TextBox.Focused)
                {
                    style.BorderBrush = _fStyle.BorderBrush;
                    style.Border = _fStyle.Border;
                    return true;
                }
            }
            // Pressed-and-hot is tested first because the plain pressed and hot branches would
            // otherwise catch it.
            if (this.IsPressed && this.IsHot)
            {
                style.BackBrushProvider = _hotSelStyle.BackBrushProvider;
                style.BorderBrush = _hotSelStyle.BorderBrush;
                style.ForeColor = _hotSelStyle.ForeColor;
                return true;
            }
            else if (this.IsPressed)
            {
                style.BackBrushProvider = _selStyle.BackBrushProvider;
                style.BorderBrush = _selStyle.BorderBrush;
                style.ForeColor = _selStyle.ForeColor;
                return true;
            }
            else if (this.IsHot)
            {
                style.BackBrushProvider = _hotStyle.BackBrushProvider;
                style.BorderBrush = _hotStyle.BorderBrush;
                style.ForeColor = _hotStyle.ForeColor;
                return true;
            }
            // With no state active, the base style alone is used; true is returned for this style
            // in every case.
            return true;
        }
        return base.UpdateStyle(style, e);
    }

    public void ApplyTheme(DataFilterTheme theme)
    {
        if(this.Style == null)
        {
            // Created once, with word wrap off and the name SearchEditor that UpdateStyle looks
            // for.
            this.Style = new Style(this) { WordWrap = false, Name = "SearchEditor" };
        }
        theme.Editor.ApplyToStyle(this.Style);

        if (_baseStyle == null)
        {
            _baseStyle = new Style();
        }
        theme.Editor.ApplyToStyle(_baseStyle);

        if (_hotStyle == null)
        {
            _hotStyle = new Style();
        }
        theme.Editor.Hot.ApplyToStyle(_hotStyle);

        if (_selStyle == null)
        {
            _selStyle = new Style();
        }
        theme.Editor.Selected.ApplyToStyle(_selStyle);

        if (_hotSelStyle == null)
        {
            _hotSelStyle = new Style();
        }
        theme.Editor.HotSelected.ApplyToStyle(_hotSelStyle);

        // When ShowFocusBorder is false, a 2-pixel border in FocusBorderColor is prepared; when it
        // is true, the override is dropped and focus changes nothing.
        if (!theme.ShowFocusBorder)
        {
            if (_fStyle == null)
            {
                _fStyle = new Style();
            }
            _fStyle.BorderColor = theme.FocusBorderColor;
            _fStyle.Border = 2;
        }
        else
        {
            _fStyle = null;
        }

        // Marks the element dirty so the new colours are picked up.
        SetDirty(true);
    }
}
