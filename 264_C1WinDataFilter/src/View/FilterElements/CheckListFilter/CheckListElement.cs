/*
 * Holds one CheckListItemElement per item of a ChecklistFilter and decides which are visible and
 * where they go. Visibility combines a case-insensitive substring filter on item text with a count
 * limit that ShowItems(true) lifts. Layout measures the visible items, picks a column count, and
 * fills columns top to bottom, left to right or right to left. Any item's check change is raised
 * as SelectionChanged, and a visible count that differs after layout is raised as
 * VisibleCountChanged.
 */
using C1.DataFilter;
using C1.Framework;
using C1.Win.C1Themes;
using C1.Win.DataFilter.Styles;
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace C1.Win.DataFilter.View.FilterElements.CheckListFilter
{
    // element with different layout
    // for multiselect - item has check box and can arrange its in multiple columns accordingly to MultiSelect and MultiColumns
    // for single select - item has no check box and arranged in single column
    // item can be displayed by part (when loading more item on button click)
    // item can be filtered when filter text is entered
    internal class CheckListElement : BasePanel
    {
        #region ** methods

        public void ApplyStyle(DataFilterTheme theme)
        {
            foreach (CheckListItemElement item in Children)
            {
                item.ApplyStyle(theme);
            }
        }

        internal void ApplyFilter(string filterText)
        {
            // Lowercased once under the current culture; a null or empty filter matches every
            // item.
            _filterText = filterText?.ToLower(System.Globalization.CultureInfo.CurrentCulture);
            SetVisibleItems();
        }

        /// <summary>
        /// The limit counts matching items only: with _maxCount 3 and ten items of which five
        /// match, the first three matches are visible and the other two are hidden.
        /// </summary>
        private void SetVisibleItems()
        {
            int visibleCount = 0;
            for (int i = 0; i < Children.Count; i++)
            {
                // filter
                string itemText = ((CheckListItemElement)(Children[i])).ItemText?.ToLower(System.Globalization.CultureInfo.CurrentCulture);
                // An item is visible when it matches and either ShowAll is set or fewer than
                // _maxCount items have been shown so far.
                Children[i].Visible = (ShowAll || visibleCount < _maxCount) && (string.IsNullOrEmpty(_filterText) || itemText.Contains(_filterText));

                if (Children[i].Visible)
                {
                    visibleCount++;
                }
            }
        }

        /// <summary>
        /// Counts items matching the filter, ignoring the _maxCount limit.
        /// </summary>
        public int CanShowItems()
        {
            int visibleCount = 0;
            for (int i = 0; i < Children.Count; i++)
            {
                // filter
                string itemText = ((CheckListItemElement)(Children[i])).ItemText?.ToLower(System.Globalization.CultureInfo.CurrentCulture);
                if (string.IsNullOrEmpty(_filterText) || itemText.Contains(_filterText))
                {
                    visibleCount++;
                }
            }
            return visibleCount;
        }

        internal void ResetFilter()
        {
            // An empty filter text shows items again, subject only to the count limit.
            _filterText = string.Empty;
            SetVisibleItems();
        }

        internal void SetItems(ChecklistFilter filter, int maxCount)
        {
            // Detaching handlers and clearing Item on old children stops discarded elements from
            // reacting to their items' changes.
            _maxCount = maxCount;
            foreach (CheckListItemElement li in Children)
            {
                li.CheckedChanged -= Item_CheckedChanged;
                li.Item = null;
            }
            Children.Clear();

            // add items
            foreach (ChecklistItem item in filter.Items)
            {
                CheckListItemElement li = new CheckListItemElement(this, filter, item);
                li.CheckedChanged += Item_CheckedChanged;
                Children.Add(li);
            }
            // Visibility is applied before theming, so new items start with the current filter and
            // limit.
            SetVisibleItems();

            // need apply theme on load
            var dataFilterView = (DataFilterView)GetParentOfType(typeof(DataFilterView));
            // The theme is applied only when a DataFilterView ancestor is found.
            if (dataFilterView != null)
            {
                DataFilterTheme theme = dataFilterView.Theme;
                ApplyStyle(theme);
            }
        }

        internal void ShowItems(bool more)
        {
            // True shows every matching item; false brings back the _maxCount limit.
            ShowAll = more;
            SetVisibleItems();
        }

        public void UpdateSummaries()
        {
            foreach (CheckListItemElement li in Children)
            {
                li.UpdateSummary();
            }
        }

        #endregion ** methods

        #region ** SelectionChanged

        private void Item_CheckedChanged(object sender, EventArgs e)
        {
            if (_updating)
                return; // use when updating filter

            // Each item's check change is raised as one SelectionChanged.
            OnSelectionChanged();
        }

        public event EventHandler SelectionChanged;

        private void OnSelectionChanged()
        {
            SelectionChanged?.Invoke(this, EventArgs.Empty);
        }

        #endregion ** SelectionChanged

        #region ** VisibleCountChanged

        public event EventHandler VisibleCountChanged;

        private void OnVisibleCountChanged()
        {
            VisibleCountChanged?.Invoke(this, EventArgs.Empty);
        }

        #endregion ** VisibleCountChanged

        #region ** properties

        public bool MultiColumns
        {
            get
            {
                return _isMultiColumns;
            }
            set
            {
                // Marks the layout dirty only when the value actually changes.
                if (_isMultiColumns != value)
                {
                    _isMultiColumns = value;
                    SetDirty(true);
                }
            }
        }

        public bool IsMultiselected
        {
            get
            {
                return _isMultiSelect;
            }
            set
            {
                if (_isMultiSelect != value)
                {
                    // Items read this through IsRadio, so changing it switches them between check
                    // box and radio behaviour after relayout.
                    _isMultiSelect = value;
                    SetDirty(true);
                }
            }
        }

        public bool ShowAll { get; private set; }

        public int VisibleCount
        {
            get
            {
                return _visibleCount;
            }
            private set
            {
                // VisibleCountChanged fires only when the count differs from the last one.
                if (value != _visibleCount)
                {
                    _visibleCount = value;
                    OnVisibleCountChanged();
                }
            }
        }

        #endregion ** properties

        #region ** layout

        public override void Layout(Graphics g)
        {
            if (IsDirty)
            {
                base.Layout(g);
                // After a dirty layout, the visible count is recounted from each child's
                // IsVisible.
                VisibleCount = Children.ToArray().Count(x => ((Element)x).IsVisible);
            }
        }

        protected override void LayoutChildren(Graphics g)
        {
            if (IsDirty)
            {
                bool isRTL = RightToLeft;
                // Inside a ListScrollBarPanel the panel's content bounds are used; nMaxWidth loses
                // a visible vertical scroll bar's width, and in right-to-left mode the arrangement
                // width does too.
                Rectangle rect = ContentBounds;
                int nMaxWidth = 0;

                ListScrollBarPanel panel = (ListScrollBarPanel)GetParentOfType(typeof(ListScrollBarPanel));
                if (panel != null)
                {
                    rect = panel.ContentBounds;
                    nMaxWidth = rect.Width;
                    ScrollBarElement vertScrolBar = panel.ScrollBarVertical;

                    if (isRTL && vertScrolBar.IsVisible)
                    {
                        rect.Width -= vertScrolBar.Width;
                    }

                    if (vertScrolBar.IsVisible)
                    {
                        nMaxWidth -= vertScrolBar.Width;
                    }
                }

                Point pos = rect.Location;
                int maxWidth = 0;

                pos.Y += RenderStyle.Margins.Top + RenderStyle.Padding.Top;

                int spacingX = RenderStyle.ChildSpacing.Width;
                int spacingY = RenderStyle.ChildSpacing.Height;
                int colCount = 1;
                int visitems = 0;
                int maxItemWidth = 0;
                foreach (Element el in Children)
                {
                    if (el.Visible)
                    {
                        // calc ColCount
                        visitems++;
                        // measure
                        el.Children[2].Width = -1;
                        // Each visible item is laid out with its third child's width set to -1,
                        // and the widest result sets the column width.
                        el.Layout(g);
                        maxItemWidth = Math.Max(maxItemWidth, el.Width);
                    }
                }

                // The column slot is the widest item plus horizontal spacing, and nMaxWidth is
                // raised to at least that.
                int elementWidth = maxItemWidth + spacingX;
                if (elementWidth > nMaxWidth)
                {
                    nMaxWidth = elementWidth;
                }

                if (MultiColumns && maxItemWidth > 0)
                {
                    // For example a 500 wide area with items at most 140 wide and spacing 10 gives
                    // 500 / 150 = 3 columns; a result of 0 is raised to 1.
                    colCount = rect.Width / elementWidth;
                }

                if (colCount == 0)
                    colCount++;

                if (colCount == 1)
                {
                    foreach (Element el in Children)
                    {
                        if (el.Visible)
                        {
                            int fixedWidth = el.Width - el.Children[2].Width;
                            // In one column each item's third child is stretched so the item fills
                            // nMaxWidth: an item 140 wide whose third child is 100 has 40 fixed,
                            // so with nMaxWidth 300 the third child becomes 260.
                            el.Children[2].Width = nMaxWidth - fixedWidth;
                            el.Layout(g);
                        }
                    }
                }

                // For example 7 visible items in 3 columns give 3 rows, filled column by column as
                // 3, 3 and 1.
                int rowCount = (int)Math.Ceiling((double)visitems / colCount);
                int rowIndex = 0;

                // arrange items
                if (!isRTL)
                {
                    // left-to-right
                    foreach (Element el in Children)
                    {
                        if (el.Visible)
                        {
                            el.Layout(g);
                            // Once a column holds rowCount items, placement moves one slot right
                            // and back to the top.
                            if (rowIndex >= rowCount)
                            {
                                // got to next row
                                pos.X += elementWidth;
                                pos.Y = rect.Location.Y + RenderStyle.Margins.Top + RenderStyle.Padding.Top;
                                rowIndex = 0;
                            }

                            el.Location = pos;
                            pos.Y += spacingY + el.Height;
                            rowIndex++;
                        }
                    }
                }
                else
                {
                    // right-to-left
                    pos.X += rect.Width - elementWidth;
                    // Right to left starts in the rightmost slot and moves left; each item is
                    // right-aligned in its slot, and borderLeft tracks the leftmost item edge.
                    int borderLeft = pos.X;
                    foreach (Element el in Children)
                    {
                        if (el.Visible)
                        {
                            el.Layout(g);

                            if (rowIndex >= rowCount)
                            {
                                // got to next row
                                pos.X -= elementWidth;
                                pos.Y = rect.Location.Y + RenderStyle.Margins.Top + RenderStyle.Padding.Top;
                                rowIndex = 0;
                            }

                            Point pt = new Point(pos.X + (elementWidth - el.Width), pos.Y);
                            el.Location = pt;

                            if (el.Location.X < borderLeft)
                            {
                                borderLeft = el.Location.X;
                            }

                            pos.Y += spacingY + el.Height;
                            rowIndex++;
                        }
                    }

                    if (AutoWidth)
                    {
                        // With AutoWidth, all visible items shift by rect.X minus borderLeft so
                        // the leftmost item starts at rect.X; with rect.X 0 and borderLeft 40
                        // everything moves 40 to the left.
                        int nRightDelta = rect.X - borderLeft;
                        if (nRightDelta != 0)
                        {
                            foreach (Element el in Children)
                            {
                                if (el.Visible)
                                {
                                    el.Location = new Point(el.Left + nRightDelta, el.Top);
                                }
                            }
                        }
                    }
                }
            }
        }

        #endregion ** layout

        #region ** fields

        /// <summary>
        /// Lowercased filter text; null or empty means no filtering.
        /// </summary>
        private string _filterText;

        /// <summary>
        /// How many matching items show while ShowAll is false.
        /// </summary>
        private int _maxCount;
        private bool _updating;
        private int _visibleCount;

        private bool _isMultiSelect;
        private bool _isMultiColumns;

        #endregion ** fields
    }
}
