/*
 * Pairs one Filter with a column whose first child is a FilterHeader and whose second child is the
 * filter's editor, and keeps header and filter in step in both directions. When the filter's
 * Expanded, HeaderText or ShowHeader properties change, the new values are pushed into the header.
 * When the header is toggled, Expanded is written back to the filter and the editor is shown or
 * hidden. The header's clear button resets the filter. SyncExpanded, ApplyTheme and the toggle
 * handler all dereference Editor, so it must be assigned before any of them runs.
 */
using System;
using C1.DataFilter;
using C1.Framework;
using C1.Win.DataFilter;
using C1.Win.DataFilter.Styles;

internal class FilterColumn2 : ColumnPanel
{
    private FilterHeader _folder;
    private Filter _filter;

    public FilterColumn2(Filter filter)
    {
        _filter = filter;
        _filter.PropertyChanged += FilterPropertyChanged;

        // The header starts from the filter's current state, so a column built for a collapsed or
        // untitled filter matches it immediately.
        _folder = new FilterHeader
        {
            Expanded = _filter.Expanded,
            HeaderText = _filter.HeaderText,
            Visible = _filter.ShowHeader
        };
        _folder.ExpandedStateChanged += FolderExpandedChanged;
        _folder.ClearRequested += FolderClearClick;
        Children.Add(_folder);
        Style = new Style { HorizontalAlignment = Alignment.Spread };
    }

    public FilterHeader Header
    {
        get { return _folder; }
        private set { _folder = value; }
    }

    public Filter Filter
    {
        get { return _filter; }
        private set { _filter = value; }
    }

    public Element Editor
    {
        // Index 1 holds the editor because the constructor puts the header at index 0.
        get { return Children.Count > 1 ? Children[1] : null; }
        set
        {
            // An existing editor is replaced rather than followed by a second one.
            if (Children.Count > 1)
            {
                Children[1] = value;
            }
            else
            {
                Children.Add(value);
            }
        }
    }

    public override void Layout(System.Drawing.Graphics g)
    {
        base.Layout(g);
    }

    public virtual void ApplyTheme(C1.Win.Themes.BaseThemeProvider themeProvider, bool recur)
    {
        var theme = (DataFilterTheme)themeProvider.CurrentTheme;
        _folder.ApplyTheme(theme);
        theme.Filter.ApplyToStyle(Editor.Style);
        Style.BackColor = theme.Filter.BackColor;
        Style.Margins = new Thickness(2);

        // Editors can opt into extra styling through IFilterPanel and into their own theming
        // through IThemeAware. The second is only used when recur is true.
        var etm = Editor as IFilterPanel;
        if (etm != null)
        {
            etm.ApplyStyle(theme);
        }
        var filterEditorThemeProvider = Editor as IThemeAware;
        if (recur && filterEditorThemeProvider != null)
        {
            filterEditorThemeProvider.ApplyTheme(themeProvider);
        }
    }

    public void SyncExpanded()
    {
        // Here the filter is the source of truth: its Expanded value flows to the header and then
        // to the editor's visibility.
        Editor.Visible = _folder.Expanded = _filter.Expanded;
    }

    private void FolderClearClick(object sender, EventArgs e)
    {
        _filter.Reset(true);
    }

    private void FolderExpandedChanged(object sender, EventArgs e)
    {
        // This runs in the opposite direction: the header's new state goes to the filter. If the
        // filter then raises PropertyChanged for Expanded, the header setter sees an unchanged
        // value and raises nothing, so the exchange stops.
        Editor.Visible = _filter.Expanded = _folder.Expanded;
    }

    private void FilterPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        string propertyName = e.PropertyName;
        // Property names other than these three are ignored.
        if (propertyName == "Expanded")
        {
            _folder.Expanded = _filter.Expanded;
        }
        else if (propertyName == "HeaderText")
        {
            _folder.HeaderText = _filter.HeaderText;
        }
        else if (propertyName == "ShowHeader")
        {
            _folder.Visible = _filter.ShowHeader;
        }
    }
}
