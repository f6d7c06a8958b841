/*
 * The top-level filter view: a caption text element above a FilterColumnContainer that holds one
 * FilterColumn2 per filter. AddFilter picks an editor from the filter's runtime type, syncs its
 * expanded state, themes it and inserts it. Theme and GetImage read through the owner given to
 * SetOwner, so SetOwner must be called before any filter is added. Keyboard navigation steps
 * between visible headers, and GetVisibleElements lists headers plus the parts of shown editors in
 * display order. In Grow mode, Layout may widen the host's parent so the content fits.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using C1.DataFilter;
using C1.Framework;
using C1.Win.DataFilter;
using C1.Win.DataFilter.Styles;

internal class FilterEditorContainer : ColumnPanel, FilterView
{
    /// <summary>
    /// This decides whether Layout resizes against the host's parent. Only Grow triggers that
    /// logic.
    /// </summary>
    private AutoWidthMode _autoWidthMode;
    private TextElement _headerText;
    private FilterViewBinder _filterControlView;
    private FilterColumnContainer _columns;
    /// <summary>
    /// The flag is kept so that filters added later get the same clear-button visibility as the
    /// existing ones.
    /// </summary>
    private bool _clearCaptionButtonsVisible;

    public FilterEditorContainer()
    {
        _headerText = new TextElement() { Style = new Style() };
        Children.Add(_headerText);

        _columns = new FilterColumnContainer();
        Children.Add(_columns);

        Style = new Style { HorizontalAlignment = Alignment.Spread };
    }

    public void SetAutoWidthMode(AutoWidthMode mode)
    {
        _autoWidthMode = mode;
        SetDirty();
    }

    public bool CaptionVisible
    {
        get { return _headerText.Visible; }
        set { _headerText.Visible = value; }
    }

    public void SetAllExpanded(bool visible)
    {
        _columns.SetAllFilterVisible(visible);
        _clearCaptionButtonsVisible = visible;
    }

    public void SetOwner(FilterViewBinder filterControlView)
    {
        _filterControlView = filterControlView;
    }

    public void AddFilter(Filter filter, int index)
    {
        FilterColumn2 row = new FilterColumn2(filter);
        // The first type that matches decides which editor element the column gets.
        var boolFilter = filter as BoolFilter;
        if (boolFilter != null)
        {
            row.Editor = new BoolFilterElement(boolFilter);
        }
        else
        {
            {
                var rangeFilter = filter as RangeFilter;
                if (rangeFilter != null)
                {
                    row.Editor = new RangeFilterPanel(rangeFilter);
                }
                else
                {
                    {
                        var dateRangeFilter = filter as DateRangeFilter;
                        if (dateRangeFilter != null)
                        {
                            row.Editor = new DateRangeFilterPanel(dateRangeFilter);
                        }
                        else
                        {
                            {
                                var checklistFilter = filter as ChecklistFilter;
                                if (checklistFilter != null)
                                {
                                    row.Editor = new ChecklistFilterPanel(checklistFilter);
                                }
                                else
                                {
                                    {
                                        var customFilter = filter as CustomFilter;
                                        if (customFilter != null)
                                        {
                                            row.Editor = new CustomFilterHost(customFilter);
                                        }
                                        else
                                        {
                                            {
                                                var calendarFilter = filter as CalendarFilter;
                                                if (calendarFilter != null)
                                                {
                                                    row.Editor = new CalendarFilterElement(calendarFilter);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        // This must come after the editor is assigned, because SyncExpanded and ApplyTheme both
        // use row.Editor.
        row.SyncExpanded();
        row.ApplyTheme(Theme.GetThemeProvider(), true);
        // New columns follow the last SetAllExpanded call rather than the header's default.
        row.Header.ClearVisible = _clearCaptionButtonsVisible;
        _columns.InsertColumn(row, index);
    }

    public void RemoveFilterAt(int index)
    {
        _columns.RemoveColumnAt(index);
    }

    public void MoveFilter(int from, int to)
    {
        // from is the column's current index. MoveColumn ignores a target that is out of range or
        // equal to from.
        var row = (FilterColumn2)_columns.Children[from];
        _columns.MoveColumn(row, to);
    }

    public void ClearFilters()
    {
        _columns.ClearColumns();
    }

    public void SetCaption(string headerText)
    {
        _headerText.Text = headerText;
    }

    public void ApplyTheme(C1.Win.Themes.BaseThemeProvider theme, bool recur)
    {
        var caption = (DataFilterTheme)theme.CurrentTheme;
        caption.Common.ApplyToStyle(Style);
        caption.Header.ApplyToStyle(_headerText.Style);

        // recur is passed down to every column, which then also themes its IThemeAware editor.
        _columns.ApplyTheme(theme, recur);
        Invalidate();
    }

    /// <summary>
    /// Raised by RaiseBeforeTooltipShow when a header builds its tooltip text, so handlers can
    /// change or cancel it.
    /// </summary>
    public event System.EventHandler<C1.DataFilter.BeforeTooltipShowEventArgs> TooltipShowing;

    public DataFilterTheme Theme
    {
        get { return _filterControlView.Theme; }
    }

    public int ColumnCount
    {
        get { return _columns.Children.Count; }
    }

    /// <summary>
    /// Glyph drawing is delegated to the owner. Headers and nested editors reach this method by
    /// finding this container as an ancestor.
    /// </summary>
    public System.Drawing.Image GetImage(Glyphs glyph, System.Drawing.Color backColor, System.Drawing.Color borderColor, System.Drawing.Color innerColor, GlyphSize glyphSize = GlyphSize.Small)
    {
        return _filterControlView.GetImage(glyph, backColor, borderColor, innerColor, glyphSize);
    }

    public void RaiseBeforeTooltipShow(C1.DataFilter.BeforeTooltipShowEventArgs e)
    {
        if (TooltipShowing != null)
        {
            TooltipShowing(this, e);
        }
    }

    /// <summary>
    /// Returns the header of the next visible column after the column that holds editor. If none
    /// follows, it returns that column's own header. If editor is null or not inside a column, it
    /// returns the first visible header, or null if there is none.
    /// </summary>
    public Element GetNextElement(Element editor)
    {
        // get current filter editor
        if (editor != null)
        {
            var filterRow = editor.GetParentOfType(typeof(FilterColumn2)) as FilterColumn2;
            if (filterRow != null)
            {
                // find current index
                var index = _columns.Children.IndexOf(filterRow);

                // skip invisible elements
                int idx = index + 1;
                // Example: with four headers where header 2 is hidden, starting from column 1 sets
                // idx to 2, which is skipped, then 3, which is visible, so header 3 is returned.
                while (idx < _columns.Children.Count && !_columns.GetHeader(idx).Visible)
                    idx++;

                if (idx < _columns.Children.Count)
                {
                    index = idx;
                }
                return _columns.GetHeader(index);
            }
        }

        return _columns.Children.Cast<FilterColumn2>().FirstOrDefault(x => x.Header.Visible)?.Header;
    }

    /// <summary>
    /// This moves back one visible column only when editor is the header itself. From inside an
    /// editor it returns the editor's own column header, and with no current column it falls back
    /// to the last visible header.
    /// </summary>
    public Element GetPreviousElement(Element editor)
    {
        // get current filter editor
        if (editor != null)
        {
            var filterRow = editor.GetParentOfType(typeof(FilterColumn2)) as FilterColumn2;
            if (filterRow != null)
            {
                var index = _columns.Children.IndexOf(filterRow);

                // is editor is on first position?
                if (editor == filterRow.Header)
                {
                    // skip invisible elements
                    int idx = index - 1;
                    // Example: from header 3 with header 2 hidden, idx goes to 2 and then 1, so
                    // header 1 is returned. If every earlier header is hidden, idx reaches -1 and
                    // header 3 stays current.
                    while (idx >= 0 && !_columns.GetHeader(idx).Visible)
                        idx--;

                    if (idx >= 0)
                    {
                        index = idx;
                    }
                }
                return _columns.GetHeader(index);
            }
        }

        return _columns.Children.Cast<FilterColumn2>().LastOrDefault(x => x.Header.Visible)?.Header;
    }

    public List<Element> GetVisibleElements()
    {
        var list = new List<Element>();
        // Each header is added before its editor's parts, so the list follows top-to-bottom order.
        // A hidden, collapsed editor adds nothing even when its header is visible.
        foreach (FilterColumn2 row in _columns.Children)
        {
            if (row.Header.Visible)
            {
                list.Add(row.Header);
            }

            var container = row.Editor as IFilterElement;
            if (row.Editor.Visible && container != null)
            {
                var containerList = container.GetVisibleElements();
                list.AddRange(containerList);
            }
        }

        return list;
    }

    public override void Layout(Graphics g)
    {
        // Nothing is recomputed unless the panel has been marked dirty, for example by
        // SetAutoWidthMode.
        if (IsDirty)
        {
            var parent = HostControl?.Parent;
            if (_autoWidthMode == AutoWidthMode.Grow && parent != null && parent.Dock != System.Windows.Forms.DockStyle.Fill)
            {
                // to get the desired size of this panel.
                base.Layout(g);

                // diff is how much wider the parent is than the host's client area.
                var diff = parent.Width - HostControl.ClientRectangle.Width;

                // change width to Auto(-1), this panel will take desired width.
                this.Width = -1;
                base.Layout(g);

                // Worked example: a parent of 300 with a client width of 280 gives a diff of 20. A
                // desired width of 310 needs 330, so the parent grows to 330. A desired width of
                // 200 needs only 220, so the panel is stretched to 280.
                var needed = this.Width + diff;
                if (parent.Width < needed)
                {
                    parent.Width = needed;
                }
                else
                {
                    this.Width = parent.Width - diff;
                }
            }

            // This is the final pass with the width settled above, and the only pass when the Grow
            // branch is skipped.
            base.Layout(g);
        }
    }
}
