/*
 * A check-box editor that exposes its checked state as an object Value and raises ValueChanged
 * whenever that state changes. Its styling comes from the filter theme's check-box settings,
 * applied both to the control and to its first child. Glyph images and glyph styles are read from
 * the nearest enclosing FilterNodePresenter, so the editor has to sit inside one before it is
 * drawn.
 */
using System;
using C1.Framework;
using C1.Win.DataFilter;
using C1.Win.DataFilter.Styles;

internal class BooleanValueEditor : SelectAllControl, IValueEditor
{
    public BooleanValueEditor()
    {
        AutoWidth = true;
        AutoHeight = true;
        Style = new Style();
    }

    public object Value
    {
        get { return Checked; }
        set
        {
            // Any value that is not a bool, including null, leaves the box unchecked instead of
            // failing.
            if (value is bool)
            {
                Checked = (bool)value;
            }
            else
            {
                Checked = false;
            }
        }
    }

    public event EventHandler ValueChanged;

    /// <summary>
    /// There is nothing to release, so the method body is empty.
    /// </summary>
    public void Dispose() { }

    protected override void OnCheckedChanged()
    {
        // The base handling runs first, so listeners see the updated Checked value.
        base.OnCheckedChanged();

        if (ValueChanged != null)
        {
            ValueChanged(this, EventArgs.Empty);
        }
    }

    public void ApplyStyle(FilterEditorTheme theme)
    {
        theme.CheckBox.ApplyToStyle(Style);
        // The theme's glyph settings go to the first child, which is taken to be the check glyph
        // element.
        theme.CheckBox.Glyph.ApplyToStyle(Children[0].Style);
        // Vertical centering is set after the theme, so it overrides any alignment the theme
        // applied.
        Style.VerticalAlignment = Alignment.Center;
    }

    public override void ApplyStyle(C1.Win.Themes.BaseTheme theme)
    {
        ApplyStyle((FilterEditorTheme)theme);
    }

    protected override System.Drawing.Image GetCheckboxImage()
    {
        Glyphs glyph;
        System.Drawing.Color backColor, borderColor, innerColor;
        ResolveGlyph(out glyph, out backColor, out borderColor, out innerColor);
        var bt = (FilterNodePresenter)GetParentOfType(typeof(FilterNodePresenter));
        return bt.GetImage(glyph, backColor, borderColor, innerColor, GlyphSize.Small);
    }

    /// <summary>
    /// All four outputs are read from the enclosing presenter's EditorTheme, so the glyphs follow
    /// that presenter's current theme.
    /// </summary>
    protected override void GetItemStyles(out BaseItemStyle checkedTheme, out BaseItemStyle indeterminateTheme, out BaseItemStyle uncheckedTheme, out GlyphSize size)
    {
        var filterTheme = ((FilterNodePresenter)GetParentOfType(typeof(FilterNodePresenter))).EditorTheme;
        checkedTheme = filterTheme.CheckBox.Glyph.Checked;
        indeterminateTheme = filterTheme.CheckBox.Glyph.Indeterminate;
        uncheckedTheme = filterTheme.CheckBox.Glyph.Unchecked;
        size = filterTheme.CheckBox.Glyph.GlyphSize;
    }

    bool IValueEditor.Enabled
    {
        get { return Enabled; }
        set { Enabled = value; }
    }
}
