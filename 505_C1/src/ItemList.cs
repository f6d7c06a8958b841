/*
 * Panel of checklist rows built from a ChecklistFilter's items, with search filtering, a cap on
 * how many rows show, and a one- or multi-column layout that also supports right-to-left.
 * LoadItems replaces all rows and wires their check changes to ItemSelectionChanged.
 * SetFilterText, ClearFilterText and SetShowAll re-run the visibility pass. Layout recounts
 * visible rows after each dirty layout and raises VisibleItemCountChanged when the number changes.
 * Every child is cast to SelectAllElement.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Linq;
using C1.Framework;
using C1.Win.DataFilter.Styles;
using C1.Win.C1Themes;
using System.Globalization;

internal class ItemList : BasePanel
{
    private string _searchTerm;
    private int _maxresult;
    private bool _suspendEvent;
    private int _count;
    private bool _isInteractive;
    private bool _multiColumn;
    private bool _isSearch;

    /// <summary>
    /// Changing either property marks the panel dirty so the next layout pass reflects it.
    /// </summary>
    public bool IsInteractive
    {
        get { return _isInteractive; }
        set
        {
            if (_isInteractive != value)
            {
                _isInteractive = value;
                SetDirty(true);
            }
        }
    }
    public bool MultiColumn
    {
        get { return _multiColumn; }
        set
        {
            if (_multiColumn != value)
            {
                _multiColumn = value;
                SetDirty(true);
            }
        }
    }

    /// <summary>
    /// When true, Seach ignores the result cap.
    /// </summary>
    public bool ShowAll
    {
        get { return _isSearch; }
        private set { _isSearch = value; }
    }

    /// <summary>
    /// Updated by Layout; raises VisibleItemCountChanged only when the number actually changes.
    /// </summary>
    public int VisibleCount
    {
        get { return _count; }
        private set
        {
            if (value != _count)
            {
                _count = value;
                OnVisibleCountChanged();
            }
        }
    }

    public void ApplyTheme(DataFilterTheme style)
    {
        foreach (SelectAllElement item in this.Children)
        {
            item.ApplyStyle(style);
        }
    }

    /// <summary>
    /// The term is lower-cased with the current culture, the same way display values are lowered in
    /// Seach.
    /// </summary>
    internal void SetFilterText(string term)
    {
        _searchTerm = term?.ToLower(CultureInfo.CurrentCulture);
        Seach();
    }

    /// <summary>
    /// Visibility pass: a row shows when its lower-cased display text contains the term (or the
    /// term is null or empty) and the cap allows it. Only matching rows count toward the cap: with
    /// _maxresult 3, ShowAll false and five matches, the first three matches show and the other two
    /// are hidden.
    /// </summary>
    private void Seach()
    {
        int count = 0;
        for (int i = 0; i < Children.Count; i++)
        {
            string s = ((SelectAllElement)Children[i])._displayValue?.ToLower(CultureInfo.CurrentCulture);
            Children[i].Visible = (ShowAll || count < _maxresult) && 
                (string.IsNullOrEmpty(_searchTerm) || s.Contains(_searchTerm));
            if (Children[i].Visible)
            {
                count++;
            }
        }
    }

    /// <summary>
    /// Counts matches for the current term while ignoring both the cap and ShowAll, so the result
    /// can exceed VisibleCount.
    /// </summary>
    public int CountMatchingItems()
    {
        int count = 0;
        for (int i = 0; i < Children.Count; i++)
        {
            string s = ((SelectAllElement)Children[i])._displayValue?.ToLower(CultureInfo.CurrentCulture);
            if (string.IsNullOrEmpty(_searchTerm) || s.Contains(_searchTerm))
            {
                count++;
            }
        }
        return count;
    }

    internal void ClearFilterText()
    {
        _searchTerm = string.Empty;
        Seach();
    }

    /// <summary>
    /// Old rows are unhooked from the check handler and released from their items before the list
    /// is cleared; releasing the item also detaches the row's PropertyChanged handler.
    /// </summary>
    internal void LoadItems(C1.Win.DataFilter.ChecklistFilter filter, int maxresult)
    {
        _maxresult = maxresult;
        foreach (SelectAllElement child in Children)
        {
            child.CheckChanged -= new EventHandler(NotifyCheckedChanged);
            child.Item = null;
        }
        Children.Clear();

        foreach (var item in filter.Items)
        {
            SelectAllElement elem = new SelectAllElement(this, filter, item);
            elem.CheckChanged += new EventHandler(NotifyCheckedChanged);
            Children.Add(elem);
        }

        // Applies the stored cap and the current term to the new rows, then themes them from a
        // FilterEditorContainer ancestor if one exists.
        Seach();

        var p = GetParentOfType(typeof(FilterEditorContainer));
        if (p != null)
        {
            var style = ((FilterEditorContainer)p).Theme;
            this.ApplyTheme(style);
        }
    }

    internal void SetShowAll(bool value)
    {
        ShowAll = value;
        Seach();
    }

    public void RefreshSummaries()
    {
        foreach (SelectAllElement child in Children)
        {
            child.UpdateSummary();
        }
    }

    /// <summary>
    /// Forwards any row's check change as ItemSelectionChanged unless _suspendEvent is set.
    /// </summary>
    private void NotifyCheckedChanged(object sender, EventArgs e)
    {
        if (_suspendEvent)
        {
            return;
        }

        OnSelectionChanged();
    }

    public event EventHandler ItemSelectionChanged;

    private void OnSelectionChanged()
    {
        if (ItemSelectionChanged != null)
        {
            ItemSelectionChanged(this, EventArgs.Empty);
        }
    }

    public event EventHandler VisibleItemCountChanged;

    private void OnVisibleCountChanged()
    {
        if (VisibleItemCountChanged != null)
        {
            VisibleItemCountChanged(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Work happens only when the panel is dirty; the visible count is read after layout so it
    /// matches what was placed.
    /// </summary>
    public override void Layout(Graphics g)
    {
        if (IsDirty)
        {
            base.Layout(g);
            
            VisibleCount = ((ArrayList)Children).ToArray().Count(x => ((Element) x).IsVisible);
        }
    }

    protected override void LayoutChildren(Graphics g)
    {
        if (IsDirty)
        {
            bool reversed = RightToLeft;
            Rectangle bounds = ContentBounds;
            int foolWidth = 0;
            // Inside a ScrollContainer the rows use the container's content bounds. foolWidth
            // becomes the single-column row width, less the vertical scrollbar's border width and,
            // when the bar is visible, its own width.
            ScrollContainer container = (ScrollContainer)GetParentOfType(typeof(ScrollContainer));
            if (container != null)
            {
                bounds = container.ContentBounds;
                ScrollBarElement vscroll = container.ScrollBarVertical;
                foolWidth = bounds.Width - vscroll.Style.Border.Width;

                if (reversed && vscroll.IsVisible)
                {
                    bounds.Width -= vscroll.Width;
                }

                if (vscroll.IsVisible)
                {
                    foolWidth = foolWidth - vscroll.Width;
                }
            }

            Point pos = bounds.Location;
            pos.Y += RenderStyle.Margins.Top + RenderStyle.Padding.Top;

            int hs = RenderStyle.ChildSpacing.Width, vs = RenderStyle.ChildSpacing.Height;

            int cols = 1, count = 0;

            int maxChildWidth, childWidth = 0;

            // First pass: each visible row's third sub-element is reset to width -1 and the row is
            // laid out to measure it; childWidth ends as the widest row.
            foreach (Element child in Children)
            {
                if (child.Visible)
                {
                    count++;

                    child.Children[2].Width = -1;
                    child.Layout(g);

                    childWidth = Math.Max(childWidth, child.Width);
                }
            }
            // A column slot is the widest row plus horizontal spacing, and the single-column width
            // never drops below one slot.
            maxChildWidth = childWidth + hs;
            if (maxChildWidth > foolWidth)
            {
                foolWidth = maxChildWidth;
            }

            // For example, bounds 500 wide and a slot of 120 give 4 columns; a slot wider than the
            // bounds gives 0, which is raised to 1 below.
            if (MultiColumn && childWidth > 0)
            {
                cols = bounds.Width / maxChildWidth;
            }
            if (cols == 0)
            {
                cols++;
            }

            // Single column: each row's third sub-element is widened so the whole row reaches
            // foolWidth. For example, a row of 150 with a sub-element of 100 gives dif 50, and a
            // foolWidth of 300 sets the sub-element to 250.
            if (cols == 1)
            {
                foreach (Element child in Children)
                {
                    if (child.Visible)
                    {
                        int dif = child.Width - child.Children[2].Width;
                        child.Children[2].Width = foolWidth - dif;
                        child.Layout(g);
                    }
                }
            }

            // Rows per column: 10 visible rows in 4 columns gives 3, filling columns of 3, 3, 3
            // and 1.
            int rowLength = (int)Math.Ceiling((double)count / (double)cols);
            int rowCount = 0;

            if (!reversed)
            {
                foreach (Element child in Children)
                {
                    if (child.Visible)
                    {
                        child.Layout(g);

                        if (rowCount >= rowLength)
                        {
                            pos.X += maxChildWidth;
                            pos.Y = bounds.Location.Y + RenderStyle.Margins.Top + RenderStyle.Padding.Top;
                            rowCount = 0;
                        }

                        child.Location = pos;

                        pos.Y += vs + child.Height;
                        rowCount++;
                    }
                }
            }
            else
            {
                // Right-to-left: the first column sits at the right edge, later columns step left,
                // and each row is right-aligned in its slot; originX tracks the leftmost row.
                pos.X += bounds.Width - maxChildWidth;
                int originX = pos.X;
                foreach (Element child in Children)
                {
                    if (child.Visible)
                    {
                        child.Layout(g);
                        if (rowCount >= rowLength)
                        {
                            pos.X -= maxChildWidth;
                            pos.Y = bounds.Location.Y + RenderStyle.Margins.Top + RenderStyle.Padding.Top;
                            rowCount = 0;
                        }

                        Point loc = new Point(pos.X + (maxChildWidth - child.Width), pos.Y);

                        child.Location = loc;
                        if (child.Location.X < originX)
                        {
                            originX = child.Location.X;
                        }
                        pos.Y += vs + child.Height;
                        rowCount++;
                    }
                }

                //Adjust the reverse
                if (AutoWidth)
                {
                    // For example, bounds.X 0 with the leftmost row at -40 shifts every visible
                    // row 40 to the right.
                    int shift = bounds.X - originX;
                    if(shift != 0)
                    {
                        foreach (Element child in Children)
                        {
                            if (child.Visible)
                            {
                                child.Location = new Point(child.Left + shift, child.Top);
                            }
                        }
                    }
                   
                }
            }
        }
    }
}
