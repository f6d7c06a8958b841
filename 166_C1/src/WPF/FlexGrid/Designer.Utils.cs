/*
 * Implements a text-box autocomplete drop-down, the argument classes for grid range and edit
 * events, a hit test that maps a point to a grid panel, row and column, and the rule that decides
 * which neighbouring cells are drawn merged. In DropDownProvider, text-box events run a prefix
 * search, and Select moves the list selection. SetText then writes the item text back through the
 * dispatcher, while the _updatingText and _updatingSelection flags stop the resulting events from
 * starting the cycle again. HitTestInfo finds the GridPanel under a grid point, converts the point
 * to panel coordinates, removes scrolling outside the frozen area and looks up the row and column.
 * MergeManager sends each cell type to one panel routine that widens the range while neighbouring
 * formatted values are equal.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls.Primitives;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;

namespace C1.WPF.FlexGrid
{
    /// <summary>
    /// Implements the DropDown feature;
    /// </summary>
    internal class DropDownProvider
    {
        TextBox _tb;
        Popup _popup;
        ListBox _lb;
        /// <summary>
        /// Re-entrancy guards. SetText raises _updatingText and the next TextChanged consumes it,
        /// so text copied from the list does not restart the search. _updatingSelection is raised
        /// around Select's SelectedIndex assignment so that _lbSelChanged does not treat it as a
        /// user pick and close the popup.
        /// </summary>
        bool _updatingText, _updatingSelection;

        /// <summary>
        /// The defaults are an editable box, an enabled drop-down and a 150-unit maximum popup
        /// height. The handlers are attached here once, and this class never detaches them.
        /// </summary>
        public DropDownProvider(TextBox tb)
        {
            IsEditable = true;
            IsDropDownEnabled = true;
            MaxDropDownHeight = 150;
            _tb = tb;
            tb.TextChanged += new TextChangedEventHandler(_tbTextChanged);
            tb.LostFocus += new RoutedEventHandler(_tbLostFocus);
            tb.PreviewKeyDown += new KeyEventHandler(_tbKeyDown);
        }

        /// <summary>
        /// Reading returns the list's Items. Setting replaces ItemsSource, so the list then shows
        /// the given collection.
        /// </summary>
        public System.Collections.ICollection DropDownItems
        {
            get
            {
                return ListBox.Items;
            }
            set
            {
                ListBox.ItemsSource = (IEnumerable)value;
            }
        }
        /// <summary>
        /// The setter goes through Select, which also copies the chosen item's text into the box.
        /// </summary>
        public int SelectedIndex
        {
            get
            {
                return ListBox.SelectedIndex;
            }
            set
            {
                Select(value);
            }
        }

        /// <summary>
        /// Closing first selects all the text and then hides the popup; exceptions in that step are
        /// swallowed. Opening calls ShowDropDown, which does nothing when there are no items, so
        /// the change event fires only when the open state really changed.
        /// </summary>
        public bool IsDroppedDown
        {
            get
            {
                return _popup != null && _popup.IsOpen;
            }
            set
            {
                var oldisdroppeddown = IsDroppedDown;
                if (IsDroppedDown && !value)
                {
                    try
                    {
                        _tb.SelectAll();
                        CloseDropDown();
                    }
                    catch
                    {
                    }
                }
                else if (value)
                    ShowDropDown();

                if (oldisdroppeddown != IsDroppedDown) OnIsDroppedDownChanged(EventArgs.Empty);
            }
        }

        #region Events

        /// <summary>
        /// Backing delegate for IsDroppedDownChanged; it is null until a handler is added.
        /// </summary>
        event EventHandler dh;

        public event EventHandler IsDroppedDownChanged { add { dh += value; } remove { dh -= value; } }

        protected virtual void OnIsDroppedDownChanged(EventArgs e)
        {
            if (dh != null)
                dh(this, e);
        }
        #endregion

        public double MaxDropDownHeight { get; set; }
        public bool IsEditable { get; set; }
        public bool IsDropDownEnabled { get; set; }
        /// <summary>
        /// Created on first access with a gray border, no tab stop and no horizontal scrolling;
        /// later accesses return the same instance.
        /// </summary>
        public ListBox ListBox
        {
            get
            {
                if (_lb == null)
                {
                    _lb = new ListBox();
                    _lb.BorderBrush = _ddBrush;
                    _lb.IsTabStop = false;
                    _lb.SelectionChanged += new SelectionChangedEventHandler(_lbSelChanged);
                    _lb.SetValue(ScrollViewer.HorizontalScrollBarVisibilityProperty, ScrollBarVisibility.Disabled);
                    // A left click on an item selects it in the preview stage and marks the event
                    // handled; the SelectionChanged that follows copies the text and closes the
                    // popup. A click on the already selected item, or outside any item, is left to
                    // the ListBox.
                    _lb.PreviewMouseLeftButtonDown += (s, e) =>
                    {
                        var item = C1.Util.Util.GetParentOfType<ListBoxItem>((DependencyObject)e.OriginalSource);
                        if (item != null)
                        {
                            var obj = ListBox.ItemContainerGenerator.ItemFromContainer(item);
                            if (obj.Equals(ListBox.SelectedItem))
                                return;

                            ListBox.SelectedItem = obj;
                            e.Handled = true;
                        }
                    };
                }
                return _lb;
            }
        }
        /// <summary>
        /// Unlike the ListBox property, this never creates the list, and it returns false while the
        /// list is unbuilt or empty.
        /// </summary>
        internal bool HasItems()
        {
            return _lb != null && _lb.Items != null && _lb.Items.Count > 0;
        }
        /// <summary>
        /// Keeps the selected item in view. When the change came from Select, the flag is consumed
        /// and nothing else happens. A user pick instead copies the item text, selects all of it
        /// and closes the popup.
        /// </summary>
        private void _lbSelChanged(object sender, SelectionChangedEventArgs e)
        {
            if (ListBox.SelectedItem != null)
                ListBox.ScrollIntoView(ListBox.SelectedItem);

            if (_updatingSelection)
            {
                _updatingSelection = false;
                return;
            }

            if (ListBox.SelectedItem != null)
            {
                SetText(ListBox.SelectedItem.ToString());
                _tb.SelectAll();
            }
            IsDroppedDown = false;
        }
        /// <summary>
        /// Autocomplete step. A change caused by SetText only clears _updatingText. In editable
        /// mode the search runs only if a key other than Back or Delete came before the change, so
        /// deleting characters does not refill them. Example: with items "Apple" and "Banana",
        /// typing "ap" makes SearchItem return 0 and Select(0) queue the text "Apple". The queued
        /// selection then covers characters 2 to 4 ("ple"), so further typing replaces the
        /// suggested tail.
        /// </summary>
        private void _tbTextChanged(object sender, TextChangedEventArgs e)
        {
            if (_updatingText)
            {
                _updatingText = false;
                return;
            }

            if (!HasItems())
                return;

            // The flag is read and reset, so each key press allows at most one search.
            var skey = _keyDown;
            _keyDown = false;

            if (IsEditable && !skey)
                return;

            int l = _tb.Text.Length;
            int si = SearchItem();
            // A non-editable box with no match falls back to the current selection, or to item 0.
            // Setting l to 0 makes the whole restored text end up selected.
            if (si < 0 && !IsEditable)
            { // not found, reset text
                l = 0;
                if (ListBox.Items.Count > 0)
                    si = Math.Max(0, SelectedIndex);
                else
                    SetText(string.Empty);
            }
            Select(si);
            // Queued after the SetText call made inside Select, so the dispatcher replaces the
            // text before applying this selection.
            if (si > -1)
                _tb.Dispatcher.BeginInvoke(new Action(() => _tb.Select(l, Math.Max(0, _tb.Text.Length - l))));
        }
        /// <summary>
        /// The flag is set before the enabled and items check, so it affects the next TextChanged
        /// even when list navigation is off.
        /// </summary>
        private void _tbKeyDown(object sender, KeyEventArgs e)
        {
            var noe = e.Key != Key.Back && e.Key != Key.Delete;
            if (noe) _keyDown = true;

            if (!IsDropDownEnabled || _lb == null || _lb.Items == null || _lb.Items.Count == 0)
                return;
            var index = SelectedIndex;
            switch (e.Key)
            {
                case Key.Up:
                    // Up wraps: no selection goes to 0, 0 goes to the last item, and any other
                    // index moves up one. With 3 items, index 0 becomes 2.
                    Select(index < 0 ? 0 : index > 0 ? index - 1 : ListBox.Items.Count - 1);
                    e.Handled = true;
                    break;
                case Key.Down:
                    // Ctrl+Down or Shift+Down opens a closed popup. Plain Down, or Down while the
                    // popup is open, moves to the next item and wraps from the last to 0; with 3
                    // items, index 2 becomes 0.
                    if (!IsDroppedDown && (C1.Util.Kbd.IsControlPressed() || C1.Util.Kbd.IsShiftPressed()))
                        IsDroppedDown = true;
                    else
                        Select(index < ListBox.Items.Count - 1 ? index + 1 : 0);
                    e.Handled = true;
                    break;
                case Key.Return:
                    // Collapses the selection to the end of the text, dropping the suggested tail.
                    // The key is handled only when it closed an open popup, so otherwise it
                    // reaches the containing control.
                    _tb.Select(int.MaxValue, 0);
                    if (IsDroppedDown)
                    {
                        IsDroppedDown = false;
                        e.Handled = true;
                    }
                    break;
                case Key.Escape:
                    _tb.Select(int.MaxValue, 0);
                    if (IsDroppedDown)
                    {
                        IsDroppedDown = false;
                        e.Handled = true;
                    }
                    break;
                case Key.Tab:
                    // Tab closes the popup but is left unhandled, so focus still moves on.
                    IsDroppedDown = false;
                    break;
                case Key.Right:
                    break;
            }
        }
        private void _tbLostFocus(object sender, EventArgs e)
        {
            // Closes only when focus has left the text box and everything inside it.
            if (IsDroppedDown && !C1.Util.Util.ContainsFocus(_tb))
                IsDroppedDown = false;
        }

        /// <summary>
        /// Shared handler for the root element's size changes and the window's deactivation, resize
        /// and move; each of them closes the popup.
        /// </summary>
        void DropDownProvider_SizeChanged(object sender, EventArgs e)
        {
            CloseDropDown();
        }
        /// <summary>
        /// The popup and its event hooks are created once, on the first opening that finds a
        /// non-null last element from UIElementEx.GetParents, and later openings reuse them. The
        /// list copies the box's font, colors and width.
        /// </summary>
        private void ShowDropDown()
        {
            if (ListBox.Items.Count == 0)
                return;
            
            var fr = UIElementEx.GetParents(_tb, true, false).LastOrDefault() as FrameworkElement;
            if (fr != null)
            {
                if (_popup == null)
                {
                    _popup = new Popup();
                    _popup.Child = ListBox;
                    fr.SizeChanged += DropDownProvider_SizeChanged;

                    // hook deactivate event for current window
                    var w = Application.Current != null ? Application.Current.MainWindow : fr as Window;
                    if (w != null)
                    {
                        w.Deactivated += DropDownProvider_SizeChanged;
                        w.SizeChanged += DropDownProvider_SizeChanged;
                        w.LocationChanged += DropDownProvider_SizeChanged;
                    }
                }

                var tb = _tb;
                // Preselects the item equal to the current text; when no item is equal, nothing is
                // selected.
                ListBox.SelectedItem = _tb.Text;
                ListBox.FontFamily = _tb.FontFamily;
                ListBox.FontSize = _tb.FontSize;
                ListBox.MinWidth = tb.ActualWidth;
                ListBox.MaxHeight = MaxDropDownHeight;
                // A NaN width lets the list size to its content, and MinWidth keeps it at least as
                // wide as the box.
                ListBox.Width = double.NaN;
                ListBox.Foreground = _tb.Foreground;
                if (_tb.Background != null)
                    ListBox.Background = _tb.Background;

                // If the first positioning throws, the popup stays closed.
                try
                {
                    C1.Util.Util.PositionPopup(_popup, tb);
                }
                catch
                {
                    return;
                }
                _popup.IsOpen = true;
                // Layout is forced after opening so that ActualWidth holds the measured width. The
                // width is then fixed to the larger of box and content, and the popup is
                // positioned again for that width.
                ListBox.UpdateLayout();
                ListBox.Width = Math.Max(_tb.ActualWidth, ListBox.ActualWidth);
                
                C1.Util.Util.PositionPopup(_popup, tb);

                if (ListBox.SelectedItem != null)
                    ListBox.ScrollIntoView(ListBox.SelectedItem);
            }
        }
        private void CloseDropDown()
        {
            // Returns focus to the text box after hiding the popup, and does nothing when the
            // popup is already closed.
            if (_popup != null && _popup.IsOpen)
            {
                _popup.IsOpen = false;
                C1.Util.Util.SetFocus(_tb);
            }
        }
        /// <summary>
        /// Case-insensitive prefix search that starts at the current selection and wraps, so the
        /// current item wins while it still matches. Example: with items "a1", "b", "a2", selection
        /// 1 and text "a", j=1 fails and j=2 matches, giving 2. Empty text matches the start item,
        /// and no match gives -1.
        /// </summary>
        private int SearchItem()
        {
            var index = Math.Max(0, SelectedIndex); // search from current index
            for (int i = 0; i < ListBox.Items.Count; i++)
            {
                var j = (index + i) % ListBox.Items.Count;
                var text = ListBox.Items[j].ToString();
                if (text.StartsWith(_tb.Text, StringComparison.OrdinalIgnoreCase))
                    return j;
            }
            return -1;
        }

        private void Select(int index)
        {
            // With items present, index -1 clears the selection and leaves the text unchanged.
            if (ListBox.Items.Count > 0)
            {
                _updatingSelection = true;
                ListBox.SelectedIndex = index;
                _updatingSelection = false;
            }
            if (ListBox.SelectedItem != null)
            {
                SetText(ListBox.SelectedItem.ToString());
                _tb.SelectAll();
            }
        }
        /// <summary>
        /// The write is deferred through the dispatcher, but _updatingText is raised at once so
        /// that the TextChanged caused by the write is ignored. Equal text causes neither a write
        /// nor the flag, since no TextChanged would come to clear it.
        /// </summary>
        private void SetText(string text)
        {
            if (_tb.Text != text)
            {
                _updatingText = true;
                _tb.Dispatcher.BeginInvoke(new Action(() => _tb.Text = text));
            }
        }
        /// <summary>
        /// Starts true so that the first text change in editable mode is searched.
        /// </summary>
        private bool _keyDown = true;

        /// <summary>
        /// One static gray border brush shared by every drop-down list.
        /// </summary>
        static Brush _ddBrush = new SolidColorBrush(Color.FromArgb(255, 192, 192, 192));
    }

    /// <summary>
    /// Provides data for range-related events.
    /// </summary>
    public class CellRangeEventArgs : System.ComponentModel.CancelEventArgs
    {
        /// <summary>
        /// The range and panel are fixed at construction; Row and Column read the range's Row and
        /// Column, and CellType reads the panel's. The class derives from CancelEventArgs, so
        /// handlers can set Cancel.
        /// </summary>
        CellRange _range;
        GridPanel _panel;

        /// <summary>
        /// Initializes a new instance of the <see cref="CellRangeEventArgs"/> class.
        /// </summary>
        /// <param name="rng">CellRange associated with the event.</param>
        public CellRangeEventArgs(GridPanel panel, CellRange rng)
        {
            _panel = panel;
            _range = rng;
        }
        /// <summary>
        /// Gets the <see cref="GridPanel"/> containing the edited cell.
        /// </summary>
        public GridPanel Panel
        {
            get
            {
                return _panel;
            }
        }
        /// <summary>
        /// Gets the <see cref="CellType"/> of the panel.
        /// </summary>
        public CellType CellType
        {
            get
            {
                return _panel.CellType;
            }
        }
        /// <summary>
        /// Gets the <see cref="CellRange"/> that is being edited.
        /// </summary>
        public CellRange CellRange
        {
            get
            {
                return _range;
            }
        }
        /// <summary>
        /// Gets the row index of the edited cell.
        /// </summary>
        public int Row
        {
            get
            {
                return _range.Row;
            }
        }
        /// <summary>
        /// Gets the column index of the edited cell.
        /// </summary>
        public int Column
        {
            get
            {
                return _range.Column;
            }
        }
    }

    /// <summary>
    /// Provides data for cell editing-related events.
    /// </summary>
    public class CellEditEventArgs : CellRangeEventArgs
    {
        /// <summary>
        /// Editor can be replaced only inside the assembly; CancelEdits keeps the value passed at
        /// construction.
        /// </summary>
        FrameworkElement _editor;
        bool _cancelEdits;

        /// <summary>
        /// Initializes a new instance of the <see cref="CellEditEventArgs"/> class.
        /// </summary>
        /// <param name="rng">CellRange associated with the event.</param>
        public CellEditEventArgs(GridPanel panel, CellRange rng, FrameworkElement editor, bool cancelEdits)
            : base(panel, rng)
        {
            _editor = editor;
            _cancelEdits = cancelEdits;
        }

        public bool CancelEdits
        {
            get
            {
                return _cancelEdits;
            }
        }

        /// <summary>
        /// Gets the control used to edit the cell value.
        /// </summary>
        public FrameworkElement Editor
        {
            get
            {
                return _editor;
            }
            internal set
            {
                _editor = value;
            }
        }
    }

    /// <summary>
    /// Provides data for CustomAggregate events.
    /// </summary>
    public class CustomAggregateEventArgs : CellRangeEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CustomAggregateEventArgs"/> class.
        /// </summary>
        /// <param name="rng">CellRange associated with the event.</param>
        public CustomAggregateEventArgs(GridPanel panel, CellRange rng)
            : base(panel, rng)
        {
        }
        /// <summary>
        /// Gets or sets the value of the aggregate.
        /// </summary>
        public decimal Result { get; set; }
    }

    /// <summary>
    /// Provides information about the grid's response to mouse events.
    /// </summary>
    public class HitTestInfo
    {
        /// <summary>
        /// Row and column start at -1 and keep that value when no panel or cell is found; _me stays
        /// null when the object is built from a point.
        /// </summary>
        BrateTra _grid;
        GridPanel _panel;
        Point _pt;
        int _row, _col;
        RoutedEventArgs _me;

        /// <summary>
        /// The position is taken relative to the grid through GaldaZoEventArgs.GetPosition and then
        /// resolved to a panel.
        /// </summary>
        internal HitTestInfo(BrateTra grid, RoutedEventArgs e)
        {
            _me = e;
            Point pt = default(Point);
            pt = GaldaZoEventArgs.GetPosition(e, grid);
            Initialize(grid, pt);
        }

        /// <summary>
        /// The position is taken relative to the panel itself, so no visual-tree search is needed.
        /// </summary>
        internal HitTestInfo(GridPanel panel, RoutedEventArgs e)
        {
            _me = e;
            Point pt = default(Point);
            pt = GaldaZoEventArgs.GetPosition(e, panel);
            Initialize(panel, pt);
        }
        internal HitTestInfo(BrateTra grid, Point pt)
        {
            Initialize(grid, pt);
        }

        /// <summary>
        /// Gets the <see cref="CellType"/> at the hit test point.
        /// </summary>
        public CellType CellType
        {
            get
            {
                if (_panel == null)
                    return CellType.None;

                return _panel.CellType;
            }
        }

        /// <summary>
        /// Gets the <see cref="GridPanel"/> at the hit test point.
        /// </summary>
        public GridPanel Panel
        {
            get
            {
                return _panel;
            }
        }

        /// <summary>
        /// Gets the point that was tested.
        /// </summary>
        public Point Point
        {
            get
            {
                return _pt;
            }
        }

        /// <summary>
        /// Gets the row index at the hit test position.
        /// </summary>
        public int Row
        {
            get
            {
                return _row;
            }
        }

        /// <summary>
        /// Gets the column index at the hit test position.
        /// </summary>
        public int Column
        {
            get
            {
                return _col;
            }
        }

        /// <summary>
        /// Gets the range of the cell at the hit test position.
        /// </summary>
        public CellRange CellRange
        {
            get
            {
                // Built even when the row or column is -1.
                return new CellRange(_row, _col);
            }
        }

        /// <summary>
        /// Gets the rectangle of the cell at the hit test position.
        /// </summary>
        public Rect Rect
        {
            get
            {
                // Returns an empty rectangle when nothing was hit.
                if (_panel == null || _row < 0 || _col < 0)
                    return Rect.Empty;
                return _panel.GetCellRect(_row, _col);
            }
        }

        public RoutedEventArgs MouseEventArgs
        {
            get
            {
                return _me;
            }
        }
        
        /// <summary>
        /// Layout is forced so that RenderSize and hit testing reflect the current state, and a
        /// zero size leaves the panel null and row and column at -1. The loop walks from the hit
        /// element up the visual tree to the first GridPanel. It then converts the point into that
        /// panel's coordinates and continues there, so Point ends up relative to the panel.
        /// </summary>
        void Initialize(BrateTra grid, Point pt)
        {
            _grid = grid;
            _pt = pt;
            _row = _col = -1;

            grid.UpdateLayout();
            // bail out if uninitialized (when opening in the WPF designer)
            var sz = grid.RenderSize;
            if (sz.Width == 0 || sz.Height == 0)
                return;

            GridPanel panel = null;
            for (var e = grid.InputHitTest(pt) as System.Windows.Media.Visual; e != null && panel == null; e = VisualTreeHelper.GetParent(e) as Visual)
                panel = e as GridPanel;

            if (panel != null)
            {
                pt = grid.TransformToVisual(panel).Transform(pt);
                Initialize(panel, pt);
            }
        }

        /// <summary>
        /// Frozen rows and columns do not scroll, so the scroll offset is subtracted only outside
        /// the band from 0 to the frozen size. Example: with frozenX 50 and sp.X -80, an X of 30
        /// stays 30, while an X of 120 becomes 200 before the column lookup. Point keeps the
        /// unadjusted value.
        /// </summary>
        void Initialize(GridPanel panel, Point pt)
        {
            _grid = panel.Grid;
            _panel = panel;
            _pt = pt;
            _row = _col = -1;

            // adjust point to match cell array
            var frozenX = _panel.Columns.GetFrozenSize();
            var frozenY = _panel.Rows.GetFrozenSize();
            var sp = _panel.ScrollPosition;
            if (pt.X < 0 || pt.X > frozenX)
                pt.X -= sp.X;
            if (pt.Y < 0 || pt.Y > frozenY)
                pt.Y -= sp.Y;

            // get cell location from cell array
            _row = _panel.Rows.GetItemAt(pt.Y);
            _col = _panel.Columns.GetItemAt(pt.X);
        }

        Point EnsurePointForLandscape(Point pt)
        {
            return pt;
        }
    }

    /// <summary>
    /// Decides which block of equal neighbouring cells a cell is drawn merged with; GetMergedRange
    /// is virtual so it can be overridden.
    /// </summary>
    public class MergeManager : IMergeManager
    {
        /// <summary>
        /// Specifies if and how the given range of cell should be merged.
        /// </summary>
        /// <param name="grid"><see cref="BrateTra"/> that owns the cell.</param>
        /// <param name="cellType">The <see cref="CellType"/> of the cell.</param>
        /// <param name="rng">Cell range index.</param>
        /// <returns>A <see cref="CellRange"/> object that specifies the range to be merged.</returns>
        public virtual CellRange GetMergedRange(BrateTra grid, CellType cellType, CellRange rng)
        {
            // While an editor is active, any range inside the editor's range is reported as the
            // editor range, so the edited block stays one piece. If GetChildItemsPropertyInfo
            // returns a non-null value, no merging happens, and unknown cell types are returned
            // unchanged.
            FrameworkElement eCtl;
            switch (cellType)
            {
                case CellType.Cell:
                    eCtl = grid.ActiveEditor;
                    if (eCtl != null)
                    {
                        if (grid.EditorRange.Contains(rng))
                            return grid.EditorRange;
                    }
                    if (grid.GetChildItemsPropertyInfo() != null)
                        return rng;
                    return GetMergedRange(grid, grid.Cells, rng);
                case CellType.ColumnHeader:
                    return GetMergedRange(grid, grid.ColumnHeaders, rng);
                case CellType.RowHeader:
                    return GetMergedRange(grid, grid.RowHeaders, rng);
                case CellType.TopLeft:
                    return GetMergedRange(grid, grid.TopLeftCells, rng);
                default:
                    return rng;
            }
        }

        #region GetMergedRange IMPLEMENTATION
        private CellRange GetMergedRange(BrateTra grid, GridPanel panel, CellRange rng)
        {
            // Widens rng from its top-left cell (rmin, cmin) within the panel's view range, and
            // never merges the new-row template or the item being added.
            int rmin = rng.Row;
            int cmin = rng.Column;

            var rows = panel.Rows;
            var cols = panel.Columns;
            var rv = panel.ViewRange;

            // bail out on empty new row
            var row = panel.Rows[rmin];
            if (row is NewRowTemplate)
                return rng;

            // bail out on the item that is being added
            var cv = grid.CollectionView as System.ComponentModel.IEditableCollectionView;
            var newItem = cv != null ? cv.CurrentAddItem : null;
            if (newItem != null && object.Equals(newItem, row.DataItem))
                return rng;

            // limit the view range to the frozen area
            bool f = cols.IsFrozen(rng.Column);
            // For a frozen cell, the search is limited to the frozen block, so merges never cross
            // the frozen boundary. For example, Frozen 2 and Count 5 give columns 0 to 1; rows
            // work the same way.
            if (f)
            {
                rv.Column = 0;
                rv.Column2 = Math.Min(cols.Frozen - 1, cols.Count - 1);
            }
            bool r = rows.IsFrozen(rng.Row);
            if (r)
            {
                rv.Row = 0;
                rv.Row2 = Math.Min(rows.Frozen - 1, rows.Count - 1);
            }

            // if we're merging group rows, merge whole row
            if (row is GroupRow)
            {
                // visual merge
                while (rng.Column > 0 && cols[rng.Column - 1].GroupAggregate == AggregateEx.None && cols.IsFrozen(rng.Column - 1) == f)
                {
                    // The leftward step checks the cell at the current left edge, not the column
                    // about to be added.
                    if (panel[rmin, rng.Column] != null) // don't merge left onto non-null cell (aggregate columns can add contents)
                        break;
                    rng.Column--;
                }
                // Grows to the right while the edge column and the next column both lack a group
                // aggregate, share the frozen state and the next cell is null. Group rows return
                // here without any vertical or horizontal merging.
                while (rng.Column2 < panel.Columns.Count - 1 && cols[rng.Column2].GroupAggregate == AggregateEx.None
                    && cols[rng.Column2 + 1].GroupAggregate == AggregateEx.None && cols.IsFrozen(rng.Column2 + 1) == f && panel[rmin, rng.Column2 + 1] == null)
                {
                    rng.Column2++;
                }
                return rng;
            }

            // not a group row, virtical merge
            if (panel.Columns[cmin].AllowMerging)
            {
                // Bool columns merge even when the formatted value is null or empty, while other
                // columns need a non-empty value. The code then scans up to TopRow and down to
                // BottomRow while formatted values are equal. Example: rows 2 to 6 hold
                // "C","A","A","A","B", so starting at row 4 gives rows 3 to 5.
                bool isBool = panel.Columns[cmin].DataType.GetNonNullableType() == typeof(bool);
                var v = panel.GetDataFormatted(rmin, cmin);
                if (isBool || v != null && !object.Equals(v, string.Empty))
                {
                    // look at preceeding cells
                    for (int i = rmin - 1; i >= rv.TopRow && rows.IsFrozen(i) == r; i--)
                    {
                        // stop at group rows and at the item that is being added
                        if (rows[i] is GroupRow || (newItem != null && object.Equals(rows[i].DataItem, newItem)))
                            break;

                        var x = panel.GetDataFormatted(i, cmin);
                        if (!object.Equals(v, x))
                            break;
                        rng.Row = i;
                    }

                    // look at trailing cells
                    for (int i = rmin + 1; i <= rv.BottomRow && rows.IsFrozen(i) == r; i++)
                    {
                        // stop at group rows and at the item that is being added
                        if (rows[i] is GroupRow || (newItem != null && object.Equals(rows[i].DataItem, newItem)))
                            break;

                        var x = panel.GetDataFormatted(i, cmin);
                        if (!object.Equals(v, x))
                            break;
                        rng.Row2 = i;
                    }
                }
            }

            // horizontal merge
            if (rng.IsSingleCell && row.AllowMerging)
            {
                // Horizontal merging runs only when the vertical pass left a single cell and the
                // row allows merging. It scans row rmin across view columns with the same frozen
                // state and stops at the first different value.
                var v = panel.GetDataFormatted(rng.Row, rng.Column);
                if (v != null && !object.Equals(v, string.Empty))
                {
                    for (int i = cmin - 1; i >= rv.LeftColumn && cols.IsFrozen(i) == f; i--)
                    {
                        var x = panel.GetDataFormatted(rmin, i);
                        if (!object.Equals(v, x))
                            break;
                        rng.Column = i;
                    }
                    for (int i = cmin + 1; i <= rv.RightColumn && cols.IsFrozen(i) == f; i++)
                    {
                        var x = panel.GetDataFormatted(rmin, i);
                        if (!object.Equals(v, x))
                            break;
                        rng.Column2 = i;
                    }
                }
            }

            // Returned unchanged when no rule widened it.
            return rng;
        }
        #endregion
    }
}
