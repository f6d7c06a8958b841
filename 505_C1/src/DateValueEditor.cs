/*
 * Date picker used as a filter value editor. It exposes its selected date through IValueEditor,
 * takes colours and calendar settings from the nearest FilterNodePresenter ancestor, and allows
 * the full DateTime range. Applying a theme builds each interaction state's style by layering the
 * editor base style and then that state's overlay. The drop-down button image is drawn in the
 * arrow colours for the button's current state.
 */
using System;
using System.Drawing;
using C1.Win.C1Themes;
using C1.Framework;
using System.Windows.Forms;
using C1.Win.DataFilter.Styles;
using C1.Win.DataFilter;

internal class DateValueEditor : DatePickerElementBase, IValueEditor, IThemeAware
{

    public DateValueEditor()
        : base("")
    {

    }
    #region Style helper properties
    /// <summary>
    /// Requires a FilterNodePresenter ancestor; every themed member goes through it.
    /// </summary>
    protected FilterEditorTheme HostTheme
    {
        get
        {
            return ((FilterNodePresenter)GetParentOfType(typeof(FilterNodePresenter))).EditorTheme;
        }
    }
    #endregion

    #region IValueEditor Interface
    object IValueEditor.Value
    {
        get { return this.SelectedDate; }
        // Any non-DateTime value, null included, resets the editor to the current date and time.
        set 
        { 
            if(value is DateTime)
            {
                this.SelectedDate = (DateTime)value;
            }
            else
            {
                this.SelectedDate = DateTime.Now;
            }
        }
    }
    #endregion

    protected override bool UpdateStyle(DynamicStyle style, Element e)
    {
        Color back, border, fore;
        UpdateBasicStyle(e, out back, out border, out fore);

        // Only the DropDownButton style is handled here; its image is the small down-arrow glyph
        // rendered in the current state's arrow colours.
        if (style.Name == "DropDownButton")
        {
            var fp = (FilterNodePresenter)GetParentOfType(typeof(FilterNodePresenter));
            style.BackImage = fp.GetImage(C1.Win.DataFilter.Glyphs.SpinArrowDown, back, border, fore, GlyphSize.Small);

            return true;
        }

        return base.UpdateStyle(style, e);
    }

    private void UpdateBasicStyle(Element e, out Color back, out Color border, out Color fore)
    {
        Style s;
        // Pressed takes priority over hot, so a pressed button under the mouse uses the pressed
        // colours.
        if (e.IsPressed)
        {
            s = HostTheme.Editor.Arrow.Pressed.GetStyle();
        }
        else if (e.IsHot)
        {
            s = HostTheme.Editor.Arrow.Hot.GetStyle();
        }
        else
        {
            s = HostTheme.Editor.Arrow.GetStyle();
        }
        back = s.BackColor;
        border = s.BorderColor;
        fore = s.ForeColor;
    }

    /// <summary>
    /// Each state style is created if missing, filled with the editor base style, then overlaid
    /// with that state's specific style; the Pressed state uses the Selected overlay.
    /// </summary>
    public void ApplyStyle(FilterEditorTheme style)
    {
        style.Editor.ApplyToStyle(this.Style);

        if (this.Style.Hot == null)
        {
            this.Style.Hot = new Style();
        }
        style.Editor.ApplyToStyle(this.Style.Hot);
        style.Editor.Hot.ApplyToStyle(this.Style.Hot);

        if (this.Style.Pressed == null)
        {
            this.Style.Pressed = new Style();
        }
        style.Editor.ApplyToStyle(this.Style.Pressed);
        style.Editor.Selected.ApplyToStyle(this.Style.Pressed);

        if (this.Style.HotPressed == null)
        {
            this.Style.HotPressed = new Style();
        }
        style.Editor.ApplyToStyle(this.Style.HotPressed);
        style.Editor.HotSelected.ApplyToStyle(this.Style.HotPressed);

        if (this.Style.Disabled == null)
        {
            this.Style.Disabled = new Style();
        }
        style.Editor.ApplyToStyle(this.Style.Disabled);
        style.Editor.Disabled.ApplyToStyle(this.Style.Disabled);

        base.ApplyStyle(style);
    }

    public override void ApplyStyle(BaseTheme style)
    {
        // Direct cast: a theme that is not a FilterEditorTheme throws InvalidCastException.
        this.ApplyStyle((FilterEditorTheme)style);
    }

    /// <summary>
    /// Themes the calendar with the host theme's provider.
    /// </summary>
    protected override void PrepareCalendar()
    {
        ApplyTheme(HostTheme.GetThemeProvider());
    }

    protected override C1.DataFilter.CalendarSettings GetCalendarSettings()
    {
        return ((FilterNodePresenter)GetParentOfType(typeof(FilterNodePresenter))).GetCalendarSettings();
    }

    /// <summary>
    /// Minimum and maximum are left at the full DateTime range.
    /// </summary>
    protected override DateTime GetMaxDate()
    {
        return DateTime.MaxValue;
    }

    protected override DateTime GetMinDate()
    {
        return DateTime.MinValue;
    }

    #region IValueEditor Enabled
    bool IValueEditor.Enabled
    {
        get { return this.Enabled; }
        set { this.Enabled = value; }
    }
    #endregion
}
