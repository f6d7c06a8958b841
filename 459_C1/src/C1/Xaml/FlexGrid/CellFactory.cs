using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Imaging;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Input;
using Windows.UI.Text;
using Windows.UI.Xaml.Markup;

namespace C1.Xaml.FlexGrid
{
    /// <summary>
    /// Class responsible for creating grid cells. It also responsible for 
    /// customizing the cells (setting styles, backgrounds, etc).
    /// <para>
    /// Use or derive from this class to customize cell creation and styling.
    /// </para>
    /// <para>
    /// You may override the <see cref="CellFactory"/> to customize the appearance and content
    /// of the cells in a grid control. To do that, you must create a class that implements
    /// the <see cref="ICellFactory"/> class. The simplest way to do so is to create a class
    /// that extends the <see cref="CellFactory"/> class and override one or more of the methods.
    /// </para>
    /// </summary>
    public class CellFactory : ICellFactory
    {

        #region ** fields

        static Thickness _padding = new Thickness(4, 0, 4, 0);
        static Thickness _bdrError = new Thickness(4);
        static Thickness _bdrFixed = new Thickness(0, 0, 1, 1);
        static Thickness _bdrV = new Thickness(0, 0, 1, 0);
        static Thickness _bdrH = new Thickness(0, 0, 0, 1);
        static Thickness _bdrA = new Thickness(0, 0, 1, 1);
        static Thickness _bdrN = C1.Util.Util.ThicknessEmpty;
        static Brush _brBlack = new SolidColorBrush(Windows.UI.Colors.Black);
        static Brush _brWhite = new SolidColorBrush(Windows.UI.Colors.White);
        static Brush _brError = new SolidColorBrush(Windows.UI.Color.FromArgb(0xFF, 0xDC, 0x00, 0x0C));
        static Brush _brBlue = new SolidColorBrush(Windows.UI.Color.FromArgb(255, 100, 150, 200));
        static Brush _brOpaque = new SolidColorBrush(Windows.UI.Color.FromArgb(128, 0, 0, 0));
        static Brush _brTransparent = new SolidColorBrush(Windows.UI.Colors.Transparent);
        static BitmapImage _imgError = null;
        /// <summary>
        /// This single style instance is shared by all cells. Its brushes are set again right
        /// before each Apply, so any values left over from a previous cell do not matter.
        /// </summary>
        static SellaRex _csSelected = new SellaRex();
        
        private Dictionary<DataTemplate, List<UIElement>> _dtCache = new Dictionary<DataTemplate, List<UIElement>>();
        private Dictionary<UIElement, bool> _dtRawCache = new Dictionary<UIElement, bool>();

        BrateTra _cacheOwner;

        #endregion

        #region ** interface

        /// <summary>
        /// Creates a grid cell.
        /// </summary>
        /// <param name="grid"><see cref="BrateTra"/> to create the cell for.</param>
        /// <param name="cellType"><see cref="CellType"/> of the cell.</param>
        /// <param name="rng"><see cref="CellRange"/> to create the cell for.</param>
        /// <returns>A <see cref="FrameworkElement"/> that represents the cell content,
        /// including borders, backgrounds, and other visual elements as required.</returns>
        public virtual FrameworkElement CreateCell(BrateTra grid, CellType cellType, CellRange rng)
        {
            var bdr = CreateCellBorder(grid, cellType, rng);
            // An invalid range gets only the styled empty border, with no content.
            if (!rng.IsValid)
            {
                return bdr;
            }

            switch (cellType)
            {
                case CellType.Cell:
                    CreateCellContent(grid, bdr, rng);
                    break;

                case CellType.ColumnHeader:
                    CreateColumnHeaderContent(grid, bdr, rng);
                    break;

                case CellType.RowHeader:
                    CreateRowHeaderContent(grid, bdr, rng);
                    break;

                case CellType.TopLeft:
                    CreateTopLeftContent(grid, bdr, rng);
                    break;
            }

            // This runs after the content is created, so selection brushes and row/column styles
            // reach the content as well.
            CustomizeSellaRex(grid, cellType, rng, bdr, false);
            return bdr;
        }

        /// <summary>
        /// Creates a grid cell for editing.
        /// </summary>
        /// <param name="grid"><see cref="BrateTra"/> to create the cell for.</param>
        /// <param name="cellType"><see cref="CellType"/> of the cell (usually this is <see cref="CellType.Cell"/>).</param>
        /// <param name="rng"><see cref="CellRange"/> to create the cell for.</param>
        /// <returns>A <see cref="FrameworkElement"/> that represents the editing control for this cell.</returns>
        public virtual FrameworkElement CreateCellEditor(BrateTra grid, CellType cellType, CellRange rng)
        {
            var bdr = CreateCellBorder(grid, cellType, rng);
            if (grid.EditorBackground != null)
            {
                bdr.Background = grid.EditorBackground;
            }

            if (!grid.IsRangeValid(rng))
            {
                return bdr;
            }

            var cols = grid.Cells;
            CreateCellContentEditor(grid, bdr, rng);
            CustomizeSellaRex(grid, cellType, rng, bdr, true);

            // The editor for the first visible column of a group row keeps the expand/collapse
            // glyph to the left of the editing content.
            if (grid.Rows[rng.Row] is GroupRow row && rng.Column <= grid.Columns.FirstVisibleIndex)
            {
                var brush = GetForegroundBrush(grid, row, rng, grid.GroupRowForeground);
                var e1 = GetGlyphTree(row, row.IsCollapsed, brush);
                var e2 = bdr.Child;
                SetBorderContent(bdr, e1, e2, 0);
            }
            return bdr;
        }

        /// <summary>
        /// Applies styles to a cell (border) based on its <see cref="CellType"/> and <see cref="Row"/>/<see cref="Column"/> <see cref="SellaRex"/>.
        /// </summary>
        /// <param name="grid"><see cref="BrateTra"/> that is creating the cell.</param>
        /// <param name="cellType"><see cref="CellType"/> of the cell.</param>
        /// <param name="rng"><see cref="CellRange"/> of the cell.</param>
        /// <param name="bdr">The cell <see cref="Border"/> to apply the style to.</param>
        public virtual void ApplySellaRexs(BrateTra grid, CellType cellType, CellRange rng, Border bdr)
        {
        }

        /// <summary>
        /// Disposes of a cell element.
        /// </summary>
        /// <param name="grid"><see cref="BrateTra"/> that is disposin gof the cell.</param>
        /// <param name="cellType"><see cref="CellType"/> of the cell.</param>
        /// <param name="cell"><see cref="FrameworkElement"/> that represents the cell (usually a <see cref="Border"/>).</param>
        public virtual void DisposeCell(BrateTra grid, CellType cellType, FrameworkElement cell)
        {
            var bdr = cell as Border;
            if (bdr != null)
            {
                if (bdr.Child is CheckBox)
                {
                    // This detaches the handler that CreateCellContent attached to check box
                    // cells. The test uses the child type because only those borders got the
                    // handler.
                    bdr.PointerPressed -= bdr_PointerPressed;
                }
                // Clearing the DataContext and the child drops the cell's references to the data
                // item and its content.
                bdr.DataContext = null;
                bdr.Child = null;
            }
        }

        #endregion

        // create the generic border/panel for all cells. the cell content goes inside this element.
        #region ** cells

        /// <summary>
        /// Creates a new <see cref="Border"/> to host a grid cell.
        /// </summary>
        /// <param name="grid"><see cref="BrateTra"/> that is creating the cell.</param>
        /// <param name="cellType"><see cref="CellType"/> of the cell.</param>
        /// <param name="rng"><see cref="CellRange"/> of the cell.</param>
        /// <returns>A new <see cref="Border"/>.</returns> 
        public virtual Border CreateCellBorder(BrateTra grid, CellType cellType, CellRange rng)
        {
            var bdr = new Border();

            // data cells
            switch (cellType)
            {
                case CellType.Cell:
                    var row = grid.Rows[rng.Row];
                    bdr.DataContext = row.DataItem;

                    bool even = grid.Rows[rng.Row].VisibleIndex % 2 == 0;
                    // Rows with an even VisibleIndex, merged ranges spanning more than one row,
                    // and grids without an alternating brush all use RowBackground.
                    bdr.Background = even || rng.RowSpan > 1 || grid.AlternatingRowBackground == null
                        ? grid.RowBackground
                        : grid.AlternatingRowBackground;
                    // These checks come after the alternating choice so that group rows and the
                    // new-row template override it when their brushes are set.
                    if ((row is GroupRow) && grid.GroupRowBackground != null)
                    {
                        bdr.Background = grid.GroupRowBackground;
                    }
                    if (row is NewRowTemplate && grid.NewRowBackground != null)
                    {
                        bdr.Background = grid.NewRowBackground;
                    }
                    bdr.BorderThickness = GetBorderThickness(grid, rng);
                    bdr.BorderBrush = grid.GridLinesBrush;
                    bdr.Padding = GetCellPadding(grid, grid.Cells, rng);
                    break;

                // fixed cells
                case CellType.ColumnHeader:
                case CellType.ColumnFooter:
                    bdr.BorderThickness = _bdrFixed;
                    bdr.BorderBrush = grid.HeaderGridLinesBrush;
                    bdr.Padding = GetCellPadding(grid, grid.ColumnHeaders, rng);
                    // CellRange(-1, column) asks for the whole column's selection state. Footers
                    // never use the selected background.
                    bdr.Background = 
                        cellType == CellType.ColumnFooter || 
                        grid.ColumnHeaderSelectedBackground == null || 
                        grid.GetSelectedState(new CellRange(-1, rng.Column)) == SelectedState.None
                        ? grid.ColumnHeaderBackground
                        : grid.ColumnHeaderSelectedBackground;
                    break;
                case CellType.RowHeader:
                case CellType.BottomLeft:
                    bdr.BorderThickness = _bdrFixed;
                    bdr.BorderBrush = grid.HeaderGridLinesBrush;
                    bdr.Padding = _padding;
                    // CellRange(row, -1) asks for the whole row's selection state. Bottom-left
                    // cells never use the selected background.
                    bdr.Background =
                        cellType == CellType.BottomLeft ||
                        grid.RowHeaderSelectedBackground == null ||
                        grid.GetSelectedState(new CellRange(rng.Row, -1)) == SelectedState.None
                        ? grid.RowHeaderBackground
                        : grid.RowHeaderSelectedBackground;
                    break;
                case CellType.TopLeft:
                    bdr.Background = grid.TopLeftCellBackground;
                    bdr.BorderThickness = _bdrFixed;
                    bdr.BorderBrush = grid.HeaderGridLinesBrush;
                    bdr.Padding = _padding;
                    break;
                case CellType.BottomRight:
                    bdr.Background = grid.BottomRightCellBackground;
                    break;
            }

            // make sure grid is transparent
            if (bdr.Background == null)
            {
                bdr.Background = _brTransparent;
            }

            // done
            bdr.Language = grid.Language;
            return bdr;
        }

        /// <summary>
        /// Gets a <see cref="Thickness"/> value to be applied to the <see cref="Padding"/>
        /// of a grid cell (border) depending on its contents. 
        /// </summary>
        /// <param name="grid"><see cref="BrateTra"/> that is creating the cell.</param>
        /// <param name="panel"><see cref="GridPanel"/> to get the padding for.</param>
        /// <param name="rng"><see cref="CellRange"/> to get the padding for.</param>
        public virtual Thickness GetCellPadding(BrateTra grid, GridPanel panel, CellRange rng)
        {
            var tm = _padding;
            if (grid.Rows.MaxGroupLevel > -1)
            {
                var row = panel.Rows[rng.Row] as GroupRow;
                // Only the first visible column (or one before it) is indented. Other columns keep
                // the plain 4-pixel padding.
                if (rng.Column <= panel.Columns.FirstVisibleIndex)
                {
                    // Group rows are indented by their own level. Every other row is indented one
                    // level deeper than the deepest group. For example, with TreeIndent 14 and
                    // MaxGroupLevel 1, a data row gets 4 + 28 = 32 of left padding.
                    var level = row != null ? Math.Max(0, row.Level) : grid.Rows.MaxGroupLevel + 1;
                    tm.Left += grid.TreeIndent * level;
                }
            }
            return tm;
        }

        /// <summary>
        /// Gets the cell border <see cref="Thickness"/> based in the <see cref="GridLinesVisibility"/>
        /// property value.
        /// </summary>
        /// <param name="grid"><see cref="BrateTra"/> that is creating the cell.</param>
        /// <param name="rng">The cell <see cref="CellRange"/>.</param>
        /// <returns>A <see cref="Thickness"/> with the grid lines for the given cell.</returns>
        public virtual Thickness GetBorderThickness(BrateTra grid, CellRange rng)
        {
            switch (grid.GridLinesVisibility)
            {
                case GridLinesVisibility.Horizontal:
                    return _bdrH;
                case GridLinesVisibility.Vertical:
                    // When there is no child-items property, group rows keep a bottom line even in
                    // vertical-only mode, so each group stays visually separated.
                    var isGroupWithSubtotals = grid.Rows[rng.Row] is GroupRow && grid.GetChildItemsPropertyInfo() == null;
                    return isGroupWithSubtotals ? _bdrA : _bdrV;
                case GridLinesVisibility.None:
                    return _bdrN;
                default:
                    return _bdrA;
            }
        }

        #endregion

        #region ** content

        /// <summary>
        /// Creates the content for a column header cell.
        /// </summary>
        /// <param name="grid"><see cref="BrateTra"/> that is creating the cell.</param>
        /// <param name="bdr"><see cref="Border"/> to create the content for.</param>
        /// <param name="rng"><see cref="CellRange"/> to create the content for.</param>
        public virtual void CreateColumnHeaderContent(BrateTra grid, Border bdr, CellRange rng)
        {
            var tb = new TextBlock();
            tb.VerticalAlignment = VerticalAlignment.Center;
            bdr.Child = tb;

            var value = grid.ColumnHeaders[rng.Row, rng.Column];
            if (value != null)
            {
                tb.Text = value.ToString();
            }
            // The column's own header text is used only for the first header row, and only when
            // that cell holds no text.
            if (string.IsNullOrEmpty(tb.Text) && rng.Row == 0)
            {
                tb.Text = grid.Columns[rng.Column].GetHeader() ?? ""; 
            }
            if (grid.ColumnHeaderForeground != null)
            {
                tb.Foreground = grid.ColumnHeaderForeground;
            }
            if (grid.HeaderFontWeight != null)
            {
                tb.FontWeight = grid.HeaderFontWeight.Value;
            }
            var col = grid.Columns[rng.Column];
            if (col.HeaderTemplate != null)
            {
                // This removes the default 4-pixel side padding so a template can fill the cell.
                // Any tree indent stays. For example, a Left of 32 becomes 28.
                bdr.Padding = GetTemplatePadding(bdr.Padding);
                bdr.Child = GetTemplatedCell(grid, col.HeaderTemplate);
            }
            ApplySellaRexs(grid, grid.ColumnHeaders, rng, bdr);

            // show tooltip in column headers
            ToolTipService.SetToolTip(bdr, col.ToolTip);

            // show sort glyphs in last row of column headers
            if (grid.ShowSort && IsSortSymbolRow(grid, rng))
            {
                // Sort state is read from the grid that owns the columns, which can differ from
                // the grid passed in.
                var orgGrid = grid.Columns.Count > 0 ? grid.Columns[0].Grid : grid;
                var sort = orgGrid.GetColumnSort(rng.Column);
                if (sort != null)
                {
                    var e2 = GetGlyphSort((ListSortDirection)sort, tb.Foreground);
                    SetBorderContent(bdr, bdr.Child, e2, 1);
                }
            }

            // resize indicator in headers
            SetResizeArea(bdr, grid, rng);

            // outline bar should be alongside the last row of the column headers
            if (grid.ShowOutlineBar &&
                rng.Row == grid.ColumnHeaders.Rows.Count - 1 &&
                rng.Column <= grid.Columns.FirstVisibleIndex)
            {
                // Each group level, plus the level below the deepest group, gets a button. In tree
                // mode, when a child-items property exists, one fewer level is shown.
                var levels = grid.Rows.MaxGroupLevel + 1; 
                if (grid.GetChildItemsPropertyInfo() != null)
                {
                    levels--;
                }
                if (levels > 0)
                {
                    BuildOutlineBar(bdr, grid, levels);
                }
            }
        }
        /// <summary>
        /// Creates the resize area for the given cell.
        /// </summary>
        /// <param name="bdr">Border to create the resize area for.</param>
        /// <param name="grid">Grid containing the border.</param>
        /// <param name="rng">The given cell range.</param>
        void SetResizeArea(Border bdr, BrateTra grid, CellRange rng)
        {
            if (bdr.Child != null)
            {
                var gridPanel = bdr.Child as Grid;
                var resizePanel = new ContentControl();
                resizePanel.Style = grid.ColumnResizeIconStyle;
                resizePanel.Tag = (BrateTra.PanelType)BrateTra.PanelType.ResizePanel;
                // The resize icon starts hidden.
                resizePanel.Visibility = Visibility.Collapsed;

                if (gridPanel != null)
                {
                    // When the child is already a Grid, the resize icon goes in an extra
                    // auto-sized column at its right. Otherwise the child is wrapped in a
                    // two-column Grid.
                    gridPanel.ColumnDefinitions.Add(new ColumnDefinition());
                    gridPanel.ColumnDefinitions[gridPanel.ColumnDefinitions.Count - 1].Width = new GridLength(1, GridUnitType.Auto);
                    gridPanel.Children.Add(resizePanel);
                    resizePanel.SetValue(Grid.ColumnProperty, gridPanel.ColumnDefinitions.Count - 1);

                }
                else
                {
                    SetBorderContent(bdr, bdr.Child, resizePanel, 1);
                }
            }
        }

        // customize cell style
        void CustomizeSellaRex(BrateTra grid, CellType cellType, CellRange rng, Border bdr, bool editor)
        {
            // custom style depending on cell state
            if (cellType == CellType.Cell)
            {
                switch (grid.GetSelectedState(rng))
                {
                    case SelectedState.Cursor:
                        // In the editor, the cursor cell prefers the editor brushes. The
                        // foreground falls back from CursorForeground to SelectionForeground.
                        _csSelected.Background = editor && grid.EditorBackground != null ? grid.EditorBackground : grid.CursorBackground;
                        _csSelected.Foreground = editor && grid.EditorForeground != null ? grid.EditorForeground : grid.CursorForeground != null ? grid.CursorForeground : grid.SelectionForeground;
                        _csSelected.Apply(bdr);
                        break;
                    case SelectedState.Selected:
                        _csSelected.Background = grid.SelectionBackground;
                        _csSelected.Foreground = grid.SelectionForeground;
                        _csSelected.Apply(bdr);
                        break;
                }
            }

            // custom style depending on group row
            if (cellType == CellType.Cell && grid.Rows[rng.Row] is GroupRow && rng.Column == 0)
            {
                var fe = bdr.Child as FrameworkElement;
                if (fe != null)
                {
                    fe.HorizontalAlignment = HorizontalAlignment.Left;
                }
            }

            // apply row/column styles
            ApplySellaRexs(grid, cellType, rng, bdr);
        }

        // create an outline bar on the left side of the column header panel
        void BuildOutlineBar(Border bdr, BrateTra grid, int levels)
        {
            var theChild = bdr.Child as FrameworkElement;
            if (theChild != null)
            {
                // The child must be detached from the border before it can be added to the new
                // Grid, because an element can have only one parent.
                bdr.Child = null;

                var gridPanel = new Grid();
                // The loop runs to levels inclusive, so it makes levels + 1 button columns, then
                // one star column for the content. For example, with levels = 2, the buttons sit
                // in columns 0–2 and the header text in column 3.
                for (int i = 0; i <= levels; i++)
                {
                    var cd = new ColumnDefinition();
                    gridPanel.ColumnDefinitions.Add(cd);
                    cd.MinWidth = grid.TreeIndent;
                    cd.Width = new GridLength(1, GridUnitType.Auto);
                    var elem = BuildOutlineButton(grid, i);
                    elem.SetValue(Grid.ColumnProperty, i);
                    gridPanel.Children.Add(elem);
                }
                var cd2 = new ColumnDefinition();
                gridPanel.ColumnDefinitions.Add(cd2);

                // The content goes in the last, star-sized column, after all the button columns.
                theChild.SetValue(Grid.ColumnProperty, levels + 1); // Stretch
                theChild.Margin = _padding;
                gridPanel.Children.Add(theChild);
                bdr.Padding = _padding;
                bdr.Child = gridPanel;
            }
        }

        // build an outline bar for a given level
        FrameworkElement BuildOutlineButton(BrateTra grid, int level)
        {
            var bdr = new Border();
            bdr.Background = _brTransparent;
            bdr.BorderThickness = new Thickness(0, 0, 1, 0);
            bdr.BorderBrush = grid.HeaderGridLinesBrush;
            var tap = new C1TapHelper(bdr, false);
            tap.Tapped += (s, e) =>
            {
                e.Handled = true;
                // Button i is labelled i + 1 and collapses the groups to level i.
                grid.CollapseGroupsToLevel(level);
            };
            bdr.PointerEntered += (s, e) =>
            {
                var tb = bdr.Child as TextBlock;
                tb.Opacity = 1.0;
            };
            bdr.PointerExited += (s, e) =>
            {
                var tb = bdr.Child as TextBlock;
                tb.Opacity = .4;
            };

            var txt = new TextBlock();
            txt.Opacity = .4;
            txt.Foreground = grid.Foreground;
            txt.Text = string.Format("{0}", level + 1);
            txt.VerticalAlignment = VerticalAlignment.Center;
            txt.TextAlignment = TextAlignment.Center;
            txt.Margin = new Thickness(6, 0, 6, 0);
            bdr.Child = txt;

            return bdr;
        }

        /// <summary>
        /// The autoCol column is sized to content and the other fills the rest. e1 always goes in
        /// column 0 and e2 in column 1.
        /// </summary>
        void SetBorderContent(Border bdr, UIElement e1, UIElement e2, int autoCol)
        {
            var grid = new Grid();
            grid.Background = _brTransparent;
            grid.ColumnDefinitions.Add(new ColumnDefinition());
            grid.ColumnDefinitions.Add(new ColumnDefinition());
            grid.ColumnDefinitions[autoCol].Width = new GridLength(1, GridUnitType.Auto);
            // e1 or e2 is often the border's current child. It has to be detached before it can be
            // added to the new Grid.
            bdr.Child = null;
            grid.Children.Add(e1);
            grid.Children.Add(e2);
            e2.SetValue(Grid.ColumnProperty, 1);
            bdr.Child = grid;
        }

        /// <summary>
        /// Indicates whether the given <see cref="CellRange"/> currently displays a sort symbol.
        /// </summary>
        /// <param name="grid"><see cref="BrateTra"/> being created by this factory.</param>
        /// <param name="rng">The <see cref="CellRange"/> representing the cell to create the content for.</param>
        public virtual bool IsSortSymbolRow(BrateTra grid, CellRange rng)
        {
            // The sort glyph goes on the header cell that reaches the last header row, so header
            // cells merged down to that row qualify too.
            return rng.BottomRow == grid.ColumnHeaders.Rows.Count - 1;
        }

        /// <summary>
        /// Creates the content for a row header cell.
        /// </summary>
        /// <param name="grid"><see cref="BrateTra"/> that is creating the cell.</param>
        /// <param name="bdr"><see cref="Border"/> to create the content for.</param>
        /// <param name="rng"><see cref="CellRange"/> to create the content for.</param>
        public virtual void CreateRowHeaderContent(BrateTra grid, Border bdr, CellRange rng)
        {
            var value = grid.RowHeaders[rng.Row, rng.Column];
            bool star = false;

            // The new-row template shows "*" at the bottom centre when its header has no value.
            if (value == null && grid.RowHeaders.Rows[rng.Row] is NewRowTemplate)
            {
                star = true;
                value = "*"; 
            }

            if (value != null)
            {
                var tb = new TextBlock();
                tb.VerticalAlignment = VerticalAlignment.Center;
                tb.Text = value.ToString();
                bdr.Child = tb;
                if (star)
                {
                    tb.HorizontalAlignment = HorizontalAlignment.Center;
                    tb.VerticalAlignment = VerticalAlignment.Bottom;
                }
                if (grid.RowHeaderForeground != null)
                {
                    tb.Foreground = grid.RowHeaderForeground;
                }
                if (grid.HeaderFontWeight != null)
                {
                    tb.FontWeight = grid.HeaderFontWeight.Value;
                }
            }
            ApplySellaRexs(grid, grid.RowHeaders, rng, bdr);
        }

        /// <summary>
        /// Creates the content for a "top left" cell.
        /// </summary>
        /// <param name="grid"><see cref="BrateTra"/> that is creating the cell.</param>
        /// <param name="bdr"><see cref="Border"/> to create the content for.</param>
        /// <param name="rng"><see cref="CellRange"/> to create the content for.</param>
        public virtual void CreateTopLeftContent(BrateTra grid, Border bdr, CellRange rng)
        {
            var value = grid.TopLeftCells[rng.Row, rng.Column];
            if (value != null)
            {
                var tb = new TextBlock();
                tb.VerticalAlignment = VerticalAlignment.Center;
                tb.Text = value.ToString();
                bdr.Child = tb;
                if (grid.ColumnHeaderForeground != null)
                {
                    tb.Foreground = grid.ColumnHeaderForeground;
                }
                if (grid.HeaderFontWeight != null)
                {
                    tb.FontWeight = grid.HeaderFontWeight.Value;
                }
            }
            ApplySellaRexs(grid, grid.TopLeftCells, rng, bdr);
        }

        /// <summary>
        /// Creates the content for a data cell.
        /// </summary>
        /// <param name="grid"><see cref="BrateTra"/> that is creating the cell.</param>
        /// <param name="bdr"><see cref="Border"/> to create the content for.</param>
        /// <param name="rng"><see cref="CellRange"/> to create the content for.</param>
        public virtual void CreateCellContent(BrateTra grid, Border bdr, CellRange rng)
        {
            CreateCellContent(grid, grid.Cells, bdr, rng);
        }
        void CreateCellContent(BrateTra grid, GridPanel panel, Border bdr, CellRange rng)
        {
            // get data item/value for this cell (we have to fish the value here, not in the ctor,
            // because it's not available yet when the ctor runs, damn...)
            var row = panel.Rows[rng.Row];
            var col = panel.Columns[rng.Column];
            var gr = row as GroupRow;

            // has data template?
            if (row.DataItem != null && col.CellTemplate != null && panel.CellType == CellType.Cell)
            {
                bdr.Padding = GetTemplatePadding(bdr.Padding);
                bdr.Child = GetTemplatedCell(grid, col.CellTemplate);
                ApplySellaRexs(grid, panel, rng, bdr);
                AddTreeIcon(grid, rng, bdr);
                return;
            }

            // no binding: use data directly
            var b = row.DataItem != null ? col.Binding : null;
            // A raw panel value is read only when there is no binding. Rows with a data item
            // and a bound column use the column binding instead.
            var value = b != null ? null : panel[rng.Row, rng.Column];

            // special case for group header
            if (gr != null && gr.Group != null && value == null && grid.GetChildItemsPropertyInfo() == null && rng.Column <= grid.Columns.FirstVisibleIndex)
            {
                b = new Binding();
                b.Source = gr.Group;
                b.Converter = grid.GetGroupHeaderConverter();
                b.ConverterParameter = row;
            }

            // font/foreground
            var fore = GetForegroundBrush(grid, row, rng, grid.Foreground);

            // special handling for boolean values
            var type = col.DataType;
            TextBlock tb = null;
            CheckBox chk = null;
            // Group rows get a check box only in tree mode, when a child-items property exists.
            if (gr == null || grid.GetChildItemsPropertyInfo() != null) // no group or boolean for non-empty group
            {
                if (panel.CellType == CellType.Cell) // only show checkbox if not header
                {
                    if (type == typeof(bool) || type == typeof(bool?))
                    {
                        chk = new CheckBox();
                        chk.IsThreeState = type == typeof(bool?);
                        chk.HorizontalAlignment = HorizontalAlignment.Center;
                        chk.VerticalAlignment = VerticalAlignment.Center;
                        // Stretch is assigned last, so the check box fills the cell.
                        chk.HorizontalAlignment = HorizontalAlignment.Stretch;
                        chk.VerticalAlignment = VerticalAlignment.Stretch;
                        // The negative vertical margin lets the check box extend 10 pixels above
                        // and below the cell, so it fits in short rows.
                        chk.Margin = new Thickness(0, -10, 0, -10);
                        // The check box never receives pointer input itself. The press reaches the
                        // border, and bdr_PointerPressed toggles the value through the editor.
                        chk.IsHitTestVisible = false;
                        chk.IsTabStop = false;
                        if (fore != null)
                        {
                            chk.Foreground = fore;
                        }
                        bdr.Child = chk;
                        if (b != null)
                        {
                            chk.SetBinding(CheckBox.IsCheckedProperty, b);
                        }
                        else
                        {
                            // A value that is not a bool leaves the check box unchecked (null).
                            var isChecked = value as bool?;
                            chk.IsChecked = isChecked;
                        }
                        // This is a named method, not a lambda, so DisposeCell can detach it with
                        // -=. It is attached once for each check box cell that is created.
                        bdr.PointerPressed += bdr_PointerPressed; // <<<< avoid closure
                    }
                }
            }

            // generate textblock
            if (chk == null)
            {
                tb = new TextBlock();
                tb.VerticalAlignment = VerticalAlignment.Center;
                if (fore != null)
                {
                    tb.Foreground = fore;
                }
                bdr.Child = tb;
                if (b != null)
                {
                    tb.SetBinding(TextBlock.TextProperty, b);
                    if (AlignRight(row, col, col.DataType))
                    {
                        tb.HorizontalAlignment = HorizontalAlignment.Right;
                        tb.TextAlignment = TextAlignment.Right;
                    }
                }
                else if (value != null)
                {
                    // The text comes from the row's formatted data, not from value.ToString().
                    // value is used only for its type when choosing alignment.
                    tb.Text = row.GetDataFormatted(col);
                    if (AlignRight(row, col, value.GetType()))
                    {
                        tb.HorizontalAlignment = HorizontalAlignment.Right;
                        tb.TextAlignment = TextAlignment.Right;
                    }
                }
            }

            // customize cell
            ApplySellaRexs(grid, panel, rng, bdr);

            // glyphs in tree grid, in case it's a regular cell
            if (panel.CellType == CellType.Cell)
            {
                AddTreeIcon(grid, rng, bdr);

                // add dropdown button to cells with list of values
                if (tb != null && grid.AllowEditing(rng.Row, rng.Column))
                {
                    var cvc = col.ValueConverter as ColumnValueConverter;
                    if (cvc != null && cvc.Values != null && cvc.Values.Count > 0)
                    {
                        ShowDropDownButton(grid, bdr);
                    }
                }
            }
        }

        /// <summary>
        /// Gets the image shown for cells with errors.
        /// </summary>
        public virtual BitmapImage GetErrorImage() 
        { 
            return _imgError; 
        }

        // get foreground brush for a text, considering group row state
        Brush GetForegroundBrush(BrateTra grid, Row r, CellRange rng, Brush defBrush)
        {
            var fore = r.Foreground;
            if ((r is GroupRow) && fore == null)
            {
                fore = grid.GroupRowForeground;
            }
            return fore != null ? fore : defBrush;
        }

        // add an icon for tree-view grid, in first column
        void AddTreeIcon(BrateTra grid, CellRange rng, Border bdr)
        {
            var row = grid.Rows[rng.Row] as GroupRow;
            if (row != null && rng.Column <= grid.Columns.FirstVisibleIndex)
            {
                var foreGRow = grid.GroupRowForeground != null ? grid.GroupRowForeground : grid.Foreground;
                var fore = GetForegroundBrush(grid, row, rng, foreGRow);
                var e1 = GetGlyphTree(row, row.IsCollapsed, fore);
                var e2 = bdr.Child;
                SetBorderContent(bdr, e1, e2, 0);
            }
        }

        // should this text be right-aligned?
        bool AlignRight(Row r, Column c, Type t)
        {
            if (r is GroupRow
                && c.Grid != null
                && c.Index <= c.Grid.Columns.FirstVisibleIndex)
            {
                return false; // we already show the header in a textblock on the left
            }

            if (TypeEx.IsNumeric(TypeEx.GetNonNullableType(t)))
            {
                var cvc = c.ValueConverter as ColumnValueConverter;
                // Numeric types are right-aligned unless a value-list converter maps them to
                // display values.
                if (cvc == null || cvc.Values == null)
                {
                    return true;
                }
            }
            return false;
        }

        // add a 'dropdown' button to a cell bdr
        void ShowDropDownButton(BrateTra grid, Border bdr)
        {
            var e1 = bdr.Child;
            var panel = new Grid();
            panel.Background = null; // must be null for mouse events to work...
            panel.ColumnDefinitions.Add(new ColumnDefinition());
            panel.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Auto) });
            var e2 = C1FlexComboBox.CreateDropDownButton();
            e2.SetValue(Grid.ColumnProperty, 1);
            e2.PointerPressed += (s, e) =>
            {
                var rng = new CellRange(bdr);
                // Selecting the cell first makes GetComboBox start editing at this cell.
                grid.Select(rng, false);

#pragma warning disable
                var cmb = GetComboBox(grid);
#pragma warning restore
            };
            // The drop-down button sits flush with the right edge, so the vertical padding is
            // dropped and the right padding shrinks by 2.
            bdr.Padding = new Thickness(bdr.Padding.Left, 0, bdr.Padding.Right - 2, 0);
            bdr.Child = panel;
            panel.Children.Add(e1);
            panel.Children.Add(e2);
        }

        // get the C1FlexComboBox associated with a grid (manifest it if needed)
        C1FlexComboBox GetComboBox(BrateTra grid)
        {
            // create new editor
            if (grid.ActiveEditor == null)
            {
                // This starts editing only when no editor exists yet.
                grid.StartEditing(true);
            }

            // give it the focus
            var bdr = grid.ActiveEditor as Border;
            var cmb = bdr != null ? bdr.Child as C1FlexComboBox : null;
            if (cmb != null)
            {
                C1.Util.Util.SetFocus(cmb);
            }

            return cmb;
        }

        void bdr_PointerPressed(object sender, PointerRoutedEventArgs e)
        {
            var bdr = sender as Border;
            var chk = C1.Util.Util.GetFirstChildOfType<CheckBox>(bdr);
            if (chk != null)
            {
                var grid = C1.Util.Util.GetParentOfType<BrateTra>(bdr);
                var hit = e.GetCurrentPoint(chk).Position;
                // The hit point is measured relative to the check box. Only presses that land
                // inside its ActualWidth × ActualHeight start editing and toggle.
                if (grid != null && hit.X > -1 && hit.Y > -1 && hit.X < chk.ActualWidth && hit.Y < chk.ActualHeight)
                {
                    var rng = new CellRange(bdr);
                    if (grid.StartEditing(false, rng.Row, rng.Column))
                    {
                        // StartEditing builds a new editor border, so the check box has to be
                        // looked up again in ActiveEditor. Toggling the one found earlier would
                        // only change the display cell.
                        bdr = grid.ActiveEditor as Border;
                        chk = C1.Util.Util.GetFirstChildOfType<CheckBox>(bdr);

                        if (chk != null)
                        {
                            e.Handled = true;
                            // An indeterminate (null) value counts as false here, so one press
                            // turns it into true.
                            var prev = chk.IsChecked ?? false;
                            chk.IsChecked = !prev;
                        }
                    }
                }
            }
        }

        // create content for data cell editing (usually TextBox, sometimes CheckBox)
        /// <summary>
        /// Creates the content for a cell when it is put into edit mode.
        /// </summary>
        /// <param name="grid"><see cref="BrateTra"/> that is creating the cell.</param>
        /// <param name="bdr"><see cref="Border"/> to create the content for.</param>
        /// <param name="rng"><see cref="CellRange"/> to create the content for.</param>
        public virtual void CreateCellContentEditor(BrateTra grid, Border bdr, CellRange rng)
        {
            // get data item/value for this cell (we have to fish the value here, not in the ctor,
            // because it's not available yet when the ctor runs, damn...)
            var r = grid.Rows[rng.Row];
            var c = grid.Columns[rng.Column];
            var gr = r as GroupRow;

            // check edit-template at last
            DataTemplate dt;
            if (r.DataItem != null)
            {
                // Data-bound rows use CellEditingTemplate, or CellTemplate when there is none. A
                // template replaces all the built-in editors.
                dt = c.CellEditingTemplate ?? c.CellTemplate;
                if (dt != null)
                {
                    bdr.Padding = GetTemplatePadding(bdr.Padding);
                    bdr.Child = GetTemplatedCell(grid, dt);
                    return;
                }
            }

            // font/foreground
            var fore = grid.EditorForeground ?? grid.CursorForeground ?? grid.SelectionForeground;

            // get editor binding
            var b = c.GetEditBinding(grid.Rows[rng.Row]);

            // special handling for boolean values
            bool hasSubtotals = grid.GetChildItemsPropertyInfo() != null;
            var type = c.DataType;
            CheckBox chk = null;
            if (gr == null || hasSubtotals) // no group or boolean for non-empty group
            {
                if (type == typeof(bool) || type == typeof(bool?))
                {
                    chk = new CheckBox();
                    chk.IsThreeState = type == typeof(bool?);
                    chk.HorizontalAlignment = HorizontalAlignment.Center;
                    chk.VerticalAlignment = VerticalAlignment.Center;
                    chk.HorizontalAlignment = HorizontalAlignment.Stretch;
                    chk.VerticalAlignment = VerticalAlignment.Stretch;
                    chk.Margin = new Thickness(0, -10, 0, -10);
                    if (fore != null)
                    {
                        chk.Foreground = fore;
                    }
                    bdr.Child = chk;
                    if (b != null) // bool?
                    {
                        chk.SetBinding(CheckBox.IsCheckedProperty, b);
                    }
                }
            }

            if (chk == null)
            {
                // Every value that is not a bool is edited through a flyout. The cell itself shows
                // only a TextBlock.
                rng = CreateContentEditorForPhone(grid, bdr, rng, r, c, fore, b, type);
            }

            // customize cell
            ApplySellaRexs(grid, grid.Cells, rng, bdr, true);
        }

        // <<PHONE>>
        CellRange CreateContentEditorForPhone(BrateTra grid, Border bdr, CellRange rng, Row r, Column c, Brush fore, Binding b, Type type)
        {
            // generate textblock
            TextBlock editor = new TextBlock();
            BrateTraEditorFlyoutPresenter flyoutPresenter = new BrateTraEditorFlyoutPresenter(grid);
            editor.VerticalAlignment = VerticalAlignment.Center;
            if (fore != null)
            {
                editor.Foreground = fore;
            }
            bdr.Child = editor;
            // Bind the text block.
            if (b != null)
            {
                if (b.Source == null)
                {
                    // A binding with no Source resolves against the row's data item.
                    editor.DataContext = bdr.DataContext;
                }
                editor.SetBinding(TextBlock.TextProperty, b);
                if (AlignRight(r, c, c.DataType))
                {
                    editor.HorizontalAlignment = HorizontalAlignment.Right;
                    editor.TextAlignment = TextAlignment.Right;
                }
            }
            // Bind the flyoutPresenter.
            if (c.Binding != null)
            {
                // The flyout gets its own two-way binding on the column path, sourced directly
                // from the data item, so that edits made in the flyout write back to it.
                Binding newBind = new Binding()
                {
                    Path = new PropertyPath(c.Binding.Path.Path),
                    Converter = c.Binding.Converter,
                    Mode = BindingMode.TwoWay,
                    Source = bdr.DataContext,
                };
                flyoutPresenter.SetBinding(BrateTraEditorFlyoutPresenter.TextProperty, newBind);
                flyoutPresenter.IsEditable = true;
            }
            else
            {
                // Unbound columns start the flyout with the grid's current cell value as text.
                object value = grid[rng.Row, rng.Column];
                if (value != null)
                {
                    flyoutPresenter.Text = value.ToString();
                }
                flyoutPresenter.IsEditable = true;
            }
            // Change input scope for numeric fields.
            if(TypeEx.IsNumeric(TypeEx.GetNonNullableType(type)))
            {
                flyoutPresenter.SetInputScope(Windows.UI.Xaml.Input.InputScopeNameValue.CurrencyAmountAndSymbol);
            }
            // Apply the value converter
            IEditValueConverter valConv = c.ValueConverter as IEditValueConverter;
            if (valConv != null )
            {
                flyoutPresenter.ItemsSource = valConv.Values;
                // An exclusive converter limits input to the listed values, so free typing is
                // turned off.
                flyoutPresenter.IsEditable = !valConv.Exclusive;
            }
            BrateTraEditorFlyout f = new BrateTraEditorFlyout(flyoutPresenter);
            // The flyout takes focus away from the cell, so commit-on-focus-loss is switched off
            // while it is open. The continuation below switches it back on.
            grid._editHandler.CommitWhenLoosingFocus = false;
            // The continuation is scheduled on the current synchronization context, so it runs on
            // the UI thread and can touch the TextBlock and the grid. FinishEditing and the
            // restored commit flag run whatever the flyout's result is, including when it faulted
            // or was cancelled.
            f.ShowAsync(grid).ContinueWith(t =>
            {
                if (t.Status == TaskStatus.RanToCompletion)
                {
                    if (t.Result == true)
                    {
                        try
                        {
                            // The flyout text is copied into the editor TextBlock only when the
                            // flyout reports true. Any other result leaves the cell text unchanged
                            // before FinishEditing runs.
                            string tt = flyoutPresenter.Text;
                            editor.Text = tt;
                        }
                        catch
                        {
                        }
                    }
                }
                grid.FinishEditing();
                grid._editHandler.CommitWhenLoosingFocus = true;
            }, System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext());
            return rng;
        }
        Thickness GetTemplatePadding(Thickness padding)
        {
            padding.Left -= _padding.Left;
            padding.Right -= _padding.Right;
            return padding;
        }

        UIElement GetTemplatedCell(BrateTra grid, DataTemplate dt)
        {
            // LoadContent creates a new element tree on each call, so each cell gets its own
            // instance.
            var v1 = dt.LoadContent() as UIElement;
            return v1;
        }

        // apply SellaRexs to cell
        void ApplySellaRexs(BrateTra grid, GridPanel panel, CellRange rng, Border bdr, bool editing = false)
        {
            var rStyle = panel.Rows[rng.Row].SellaRex;
            var cStyle = panel.Columns[rng.Column].SellaRex;
            switch (panel.CellType)
            {
                case CellType.ColumnHeader:
                    cStyle = panel.Columns[rng.Column].HeaderSellaRex;
                    break;
                case CellType.ColumnFooter:
                    cStyle = panel.Columns[rng.Column].FooterSellaRex;
                    break;
                case CellType.RowHeader:
                case CellType.BottomLeft:
                    rStyle = panel.Rows[rng.Row].HeaderSellaRex;
                    break;
                case CellType.TopLeft:
                    rStyle = panel.Rows[rng.Row].HeaderSellaRex;
                    cStyle = panel.Columns[rng.Column].HeaderSellaRex;
                    break;
                case CellType.Cell:
                    // A group row spanning several columns ignores column styles.
                    if (panel.Rows[rng.Row] is GroupRow && rng.ColumnSpan > 1)
                    {
                        cStyle = null; // group rows ignore column styles except on the first column
                    }
                    break;
            }
            // The row style is applied first and the column style second, so the column style's
            // values win where both set the same property.
            if (rStyle != null)
            {
                rStyle.Apply(bdr);
            }
            if (cStyle != null)
            {
                cStyle.Apply(bdr);
            }
        }

        // get images to be displayed in tree grids: sort ascending or descending
        static FrameworkElement GetGlyphSort(ListSortDirection dir, Brush brush)
        {
            // Ascending draws a triangle pointing up, with its apex at y = 0. Descending points
            // down, with its apex at y = 8.
            if (dir == ListSortDirection.Ascending)
            {
                return C1.Util.Util.CreatePolygon(brush, 0, 8, 12, 8, 6, 0);
            }
            else 
            {
                return C1.Util.Util.CreatePolygon(brush, 0, 0, 12, 0, 6, 8);
            }
        }
        FrameworkElement GetGlyphTree(GroupRow gr, bool collapsed, Brush brush)
        {
            // group row shown above its data?
            bool isTop = gr.Grid == null || gr.Grid.GroupRowPosition == GroupRowPosition.AboveData;

            // create border
            var bdr = new Border();
            bdr.Background = _brTransparent;
            bdr.MinWidth = gr.Grid.TreeIndent;

            // add collapsed/expanded indicator when we have groups
            if (gr.HasChildren)
            {
                // The triangle's shape shows the state. With points (0,0),(0,16),(10,8) it points
                // right when collapsed. When expanded, a group row below its data gets the
                // top-right corner triangle (0,0),(12,0),(12,12), and a group row above its data
                // gets the bottom-right one (0,12),(12,12),(12,0).
                var glyph = collapsed
                    ? C1.Util.Util.CreatePolygon(brush, 0, 0, 0, 16, 10, 8) // collapsed
                    : !isTop
                      ? C1.Util.Util.CreatePolygon(brush, 0, 0, 12, 0, 12, 12) // expanded
                      : C1.Util.Util.CreatePolygon(brush, 0, 12, 12, 12, 12, 0); // top expanded
                glyph.Margin = new Thickness(8, 0, 8, 0);
                bdr.Child = glyph;
                // allow expanding/collapsing, change color when mouse over
                bdr.PointerEntered += (s, e1) => { glyph.Fill = _brBlue; };
                bdr.PointerExited += (s, e2) => { glyph.Fill = brush; };
                bdr.PointerPressed += (s, e3) =>
                {
                    // expand/collapse the node
                    if (C1.Util.Kbd.IsControlPressed())
                    {
                        // With Ctrl held, all groups collapse to this row's level. A collapsed row
                        // instead expands to one level deeper.
                        gr.Grid.CollapseGroupsToLevel(gr.IsCollapsed ? gr.Level + 1 : gr.Level);
                    }
                    else
                    {
                        gr.IsCollapsed = !gr.IsCollapsed;
                    }

                    // remove adorners if hiding selection
                    var rng = gr.GetCellRange();
                    // When a selection inside a group that has just collapsed becomes hidden, the
                    // selection adorners are hidden too.
                    if (gr.IsCollapsed && rng.Intersects(gr.Grid.Selection))
                    {
                        gr.Grid.TopAdorner.Visibility = Visibility.Collapsed;
                        gr.Grid.BottomAdorner.Visibility = Visibility.Collapsed;
                    }

                    // update current range/cursor when collapsing grouped rows
                    gr.Grid.UpdateAdornerLocation();
                };
            }

            // done
            return bdr;
        }

        #endregion

        #region ** error handling

        /// <summary>
        /// Specifies the tooltip to be shown for a cell (error message).
        /// </summary>
        /// <param name="grid"><see cref="BrateTra"/> that is creating the cell.</param>
        /// <param name="cell">Cell <see cref="Border"/> to set error tip for.</param>
        /// <param name="err">The error message.</param>
        protected void SetErrorTip(BrateTra grid, Border cell, string err)
        {
            // A null or empty message clears any existing tooltip.
            if (string.IsNullOrEmpty(err))
            {
                cell.SetValue(ToolTipService.ToolTipProperty, null);
                return;
            }
            var tt = new ToolTip();
            tt.Content = err;
            tt.BorderThickness = _bdrN;
            tt.Padding = _bdrError;
            tt.Foreground = _brWhite;
            tt.Background = _brError;
            var style = grid.ErrorStyle;
            if (style != null)
            {
                if (style.BorderBrush != null)
                {
                    // The error style's border brush becomes the tooltip background, replacing the
                    // default red.
                    tt.Background = style.BorderBrush;
                }
                if (style.FontSize != null)
                {
                    tt.FontSize = style.FontSize.Value;
                }
                if (style.FontFamily != null)
                {
                    tt.FontFamily = style.FontFamily;
                }
            }
            cell.SetValue(ToolTipService.ToolTipProperty, tt);
        }

        #endregion

        
    }
}
